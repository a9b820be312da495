/*
 * Serves contact records kept in XML files as JSON over HTTP. UpdateData appends one contact to
 * details1.xml and returns the refreshed list. SendData1 returns every contact in details1.xml,
 * and SendData2 does the same for details2.xml. Both readers turn each Details element into a
 * details object, parsing Mobile, Lati and Longi as doubles. The static fileLock keeps a read of
 * details1.xml from overlapping the load-and-save in UpdateData.
 */
using System;
using System.Linq;

using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Linq;

namespace RestTutorial
{
    public class Service1 : IService1
    {
        /// <summary>
        /// Static, so one lock covers every Service1 instance in the process.
        /// </summary>
        static readonly object fileLock = new object();

        [WebInvoke(Method = "PUT",
ResponseFormat = WebMessageFormat.Json,
UriTemplate = "update/")]
        public details[] UpdateData(details data)
        {
            try
            {
                // The whole file is loaded and saved again, so the new contact is appended after
                // the existing ones; the lock keeps concurrent calls from losing each other's contact.
                lock (fileLock)
                {
                    // The root must be named DocumentElement, or Element returns null and Add
                    // throws a NullReferenceException.
                    XDocument doc = XDocument.Load(@"E:\REST with Lati and Longi\details1.xml");
                    // All seven children are written, as SendData1 reads each of them.
                    XElement newEle = new XElement("Details",
                                new XElement("Firstname", data.Firstname),
                                new XElement("Lastname", data.Lastname),
                                new XElement("Email", data.Email),
                                new XElement("Mobile", data.Mobile),
                                new XElement("Location", data.Location),
                                new XElement("Lati", data.Lati),
                                new XElement("Longi", data.Longi));
                    doc.Element("DocumentElement").Add(newEle);
                    doc.Save(@"E:\REST with Lati and Longi\details1.xml");
                }
                // Runs after the lock is released, so the returned list can already hold contacts
                // appended by other calls.
                return SendData1();
            }
            catch (FaultException ex)
            {
                // Only FaultException is caught here, so load, save or null-root errors escape
                // unwrapped; a fault from SendData1 derives from it and is wrapped again with its
                // message.
                throw new FaultException<string>(ex.Message);
            }
        }
        [WebInvoke(Method = "GET",
ResponseFormat = WebMessageFormat.Json,
UriTemplate = "getdata1/")]
        public details[] SendData1()
        {
            try
            {
                XDocument doc;
                // Only the load is locked; the query below works on the in-memory copy.
                lock (fileLock)
                    doc = XDocument.Load(@"E:\REST with Lati and Longi\details1.xml");
                // Matches Details at any depth under any DocumentElement, which includes those
                // UpdateData adds directly under the root.
                var elements = from result in doc.Descendants("DocumentElement").Descendants("Details")
                               select result;
                // Count and foreach both enumerate the same unchanged document, so the array is
                // filled exactly; no Details gives an empty array.
                var count = elements.Count();
                var item = new details[count];
                int i = 0;
                foreach (XElement e in elements)
                {
                    item[i] = new details();
                    // All seven children must exist; a missing one makes Element return null, and
                    // the throw reaches the client as a FaultException<string>.
                    item[i].Firstname = e.Element("Firstname").Value;
                    item[i].Lastname = e.Element("Lastname").Value;
                    item[i].Email = e.Element("Email").Value;
                    // Parsed with the current culture, so "0123" becomes 123 and an empty value
                    // throws FormatException.
                    item[i].Mobile = Convert.ToDouble(e.Element("Mobile").Value);
                    item[i].Location = e.Element("Location").Value;
                    item[i].Lati = Convert.ToDouble(e.Element("Lati").Value);
                    item[i].Longi = Convert.ToDouble(e.Element("Longi").Value);
                    i++;
                }
                return item;
            }
            catch (Exception ex)
            {
                // Any exception, parse errors included, reaches the client as a fault carrying
                // only its message.
                throw new FaultException<string>(ex.Message);
            }
        }

        [WebInvoke(Method = "GET",
ResponseFormat = WebMessageFormat.Json,
UriTemplate = "getdata2/")]

        public details[] SendData2()
        {
            try
            {
                // Reads without fileLock; the parsing rules match SendData1.
                XDocument doc = XDocument.Load(@"E:\REST with Lati and Longi\details2.xml");
                var elements = from result in doc.Descendants("DocumentElement").Descendants("Details")
                               select result;
                var count = elements.Count();
                var item = new details[count];
                int i = 0;
                foreach (XElement e in elements)
                {
                    item[i] = new details();
                    item[i].Firstname = e.Element("Firstname").Value;
                    item[i].Lastname = e.Element("Lastname").Value;
                    item[i].Email = e.Element("Email").Value;
                    item[i].Mobile = Convert.ToDouble(e.Element("Mobile").Value);
                    item[i].Location = e.Element("Location").Value;
                    item[i].Lati = Convert.ToDouble(e.Element("Lati").Value);
                    item[i].Longi = Convert.ToDouble(e.Element("Longi").Value);
                    i++;
                }
                return item;
            }
            catch (Exception ex)
            {
                throw new FaultException<string>(ex.Message);
            }
        }
    }
    /// <summary>
    /// Plain data holder whose seven public read-write properties form the request and response
    /// contacts.
    /// </summary>
    public class details
    {
        string fname;
        string lname;
        double mobile;
        string email;
        string location;
        double lati;
        double longi;

        public string Firstname { get { return fname; } set { fname = value; } }
        public string Lastname { get { return lname; } set { lname = value; } }
        public double Mobile { get { return mobile; } set { mobile = value; } }
        public string Email { get { return email; } set { email = value; } }
        public string Location { get { return location; } set { location = value; } }
        public double Lati { get { return lati; } set { lati = value; } }
        public double Longi { get { return longi; } set { longi = value; } }
    }
}
