// Stands in for IIS/WcfSvcHost, which host Service1 where it comes from: the shortest self-host.
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace RestTutorial
{
    public class Program
    {
        public static WebServiceHost Open(string baseAddress)
        {
            WebServiceHost host = new WebServiceHost(typeof(Service1), new Uri(baseAddress));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IService1), new WebHttpBinding(), "");
            // Mono's web formatter reads WebInvoke from the contract's method; the attributes stand on Service1's.
            foreach (OperationDescription operation in endpoint.Contract.Operations)
                operation.SyncMethod = typeof(Service1).GetMethod(operation.Name);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            string baseAddress = args.Length > 0 ? args[0] : "http://localhost:8733/";
            WebServiceHost host = Open(baseAddress);
            Console.WriteLine("Listening at " + baseAddress + "; press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }
    }
}
