/*
 * Each test copies data/ to a fresh temporary folder, makes it the current directory and opens the
 * host through Program.Open, so tests that change files leave the others untouched. Dispose closes
 * the host and removes the copy.
 */
using System;
using System.IO;
using System.Net;
using System.ServiceModel.Web;
using Xunit;

namespace RestTutorial
{
    // Each test serves a fresh copy of data/ from a temporary folder, opened as the host's Main opens it.
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// Each test's host binds this fixed port in the constructor and releases it in Dispose.
        /// </summary>
        const string BaseAddress = "http://127.0.0.1:8734/";
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly WebClient client = new WebClient();
        readonly WebServiceHost host;

        public ServiceTests()
        {
            // The path climbs four folders from the test binary's folder to reach data/.
            string data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data"));
            foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                // The Substring keeps the leading separator, so "/r/data/x/a.xml" under data
                // "/r/data" becomes dir + "/x/a.xml".
                string target = dir + file.Substring(data.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Relative paths resolve against the current directory, so this points them into the
            // copy.
            Directory.SetCurrentDirectory(dir);
            host = Program.Open(BaseAddress);
        }

        public void Dispose()
        {
            host.Close();
            // Leaves dir first, so the current directory never names the folder deleted next.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GetData1AnswersTheContactsOfDetails1AsJson()
        {
            string json = client.DownloadString(BaseAddress + "getdata1/");
            Assert.StartsWith("[{", json);
            Assert.Contains("\"Firstname\":\"Asha\"", json);
            Assert.Contains("\"Lati\":13.0827,\"Location\":\"Chennai\",\"Longi\":80.2707,\"Mobile\":9123456780", json);
        }

        [Fact]
        public void GetData2AnswersTheContactsOfDetails2AsJson()
        {
            string json = client.DownloadString(BaseAddress + "getdata2/");
            Assert.Contains("\"Email\":\"meera.shah@example.com\",\"Firstname\":\"Meera\"", json);
            Assert.Contains("\"Location\":\"Goa\"", json);
            Assert.DoesNotContain("Asha", json);
        }

        [Fact]
        public void UpdateAppendsTheContactAndAnswersTheListOfGetData1()
        {
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            string json = client.UploadString(BaseAddress + "update/", "PUT",
                "{\"Firstname\":\"Lena\",\"Lastname\":\"Ivanova\",\"Email\":\"lena@example.org\",\"Mobile\":5550101,\"Location\":\"Riga\",\"Lati\":56.9496,\"Longi\":24.1052}");
            // The PUT answers the same JSON as a later getdata1, so the added contact stays in
            // that list.
            Assert.Equal(client.DownloadString(BaseAddress + "getdata1/"), json);
            Assert.StartsWith("[{\"Email\":\"asha.rao@example.com\"", json);
            // The new contact comes last, with its members in the same alphabetical order as the
            // others.
            Assert.EndsWith("{\"Email\":\"lena@example.org\",\"Firstname\":\"Lena\",\"Lastname\":\"Ivanova\",\"Lati\":56.9496,\"Location\":\"Riga\",\"Longi\":24.1052,\"Mobile\":5550101}]", json);
        }

        [Fact]
        public void AContactWithoutOneOfItsSevenChildrenIsAFault()
        {
            string file = Path.Combine(dir, "E:/REST with Lati and Longi/details2.xml");
            // Dropping Longi leaves that contact with six children.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<Longi>74.124</Longi>", ""));
            // WebClient throws on the error status, and the exception's Response carries the 500.
            WebException ex = Assert.Throws<WebException>(() => client.DownloadString(BaseAddress + "getdata2/"));
            Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)ex.Response).StatusCode);
        }
    }
}
