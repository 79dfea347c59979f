/*
 * Hosts the RestWCFServiceLibrary service as a web endpoint on localhost port 8733 until Enter is
 * pressed, then closes the host.
 */
using System;
using System.ServiceModel.Web;

namespace RestWCFServiceLibrary.Example
{
    class Program
    {
        static void Main()
        {
            var host = new WebServiceHost(typeof(RestWCFServiceLibrary), new Uri("http://localhost:8733/"));
            host.Open();
            Console.WriteLine("Serving at http://localhost:8733/ - press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }
    }
}
