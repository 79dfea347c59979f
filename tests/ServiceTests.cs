using System;
using System.Net;
using System.ServiceModel.Web;
using Xunit;

namespace RestWCFServiceLibrary.Tests
{
    public class HostedTests : IDisposable
    {
        const string Address = "http://localhost:8734/";
        readonly WebServiceHost host = new WebServiceHost(typeof(RestWCFServiceLibrary), new Uri(Address));

        public HostedTests()
        {
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
        }

        [Fact]
        public void XMLDataAnswersDataWithTheId()
        {
            string answer = new WebClient().DownloadString(Address + "xml/42");
            Assert.Contains("<XMLDataResult>Data: 42</XMLDataResult>", answer);
        }
    }

    public class InProcessTests
    {
        [Fact]
        public void RouteListGivesTheJsonOfItsTwoRoutes()
        {
            Assert.Equal("[{\"Descr\":\"Route 1\",\"RouteID\":\"1\"},{\"Descr\":\"Route 2\",\"RouteID\":\"2\"}]",
                new RestWCFServiceLibrary().RouteList());
        }

        [Fact]
        public void AuthSplitsTheDetailsIntoFourFields()
        {
            ResponseData resp = new RestWCFServiceLibrary().Auth(new RequestData { details = "Ann|30|5|C#" });
            Assert.Equal(new[] { "Ann", "30", "5", "C#" }, new[] { resp.Name, resp.Age, resp.Exp, resp.Technology });
        }
    }
}
