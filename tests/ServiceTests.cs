/*
 * Tests the RestWCFServiceLibrary service in two ways. HostedTests run a real web host on port
 * 8734 over a fresh temporary folder with load and unload subfolders, and call its routes over
 * HTTP. InProcessTests call service methods directly. xUnit creates a new HostedTests instance for
 * each test, so each test gets its own folder and host: the constructor opens them and Dispose
 * removes them.
 */
using System;
using System.IO;
using System.Net;
using System.ServiceModel.Web;
using Xunit;

namespace RestWCFServiceLibrary.Tests
{
    public class HostedTests : IDisposable
    {
        const string Address = "http://localhost:8734/";
        readonly WebServiceHost host = new WebServiceHost(typeof(RestWCFServiceLibrary), new Uri(Address));
        /// <summary>
        /// A GUID-named temp folder keeps each test's files apart from other tests and earlier
        /// runs.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public HostedTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "load"));
            Directory.CreateDirectory(Path.Combine(folder, "unload"));
            // The hosted tests rely on the service finding its load and unload folders through
            // this variable, so it is set before the host opens.
            Environment.SetEnvironmentVariable("CURRENT_FOLDER", folder);
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
            // Reset so the variable no longer points at the folder deleted on the next line.
            Environment.SetEnvironmentVariable("CURRENT_FOLDER", null);
            Directory.Delete(folder, true);
        }

        string Get(string path)
        {
            // WebClient throws WebException on an error status, and the failure assertions below
            // depend on that.
            return new WebClient().DownloadString(Address + path);
        }

        string Post(string path, string body)
        {
            var client = new WebClient();
            // Marks the body as XML to match the XmlRequestData element the posts send.
            client.Headers[HttpRequestHeader.ContentType] = "application/xml";
            return client.UploadString(Address + path, body);
        }

        [Fact]
        public void XMLDataAnswersDataWithTheId()
        {
            Assert.Contains("<XMLDataResult>Data: 42</XMLDataResult>", Get("xml/42"));
        }

        [Fact]
        public void XMLLoadFileExistTellsWhetherLoadXmlWaits()
        {
            Assert.Contains("FileExist:false", Get("XMLLoadFileExist"));
            // Only the presence of load.xml is checked, so writing it turns the answer from false
            // to true.
            File.WriteAllText(Path.Combine(folder, "load", "load.xml"), "first");
            Assert.Contains("FileExist:true", Get("XMLLoadFileExist"));
        }

        [Fact]
        public void XMLLoadFileAnswersTheTextAndRenamesToTheFirstFreeNumber()
        {
            string load = Path.Combine(folder, "load", "load.xml");
            File.WriteAllText(load, "first");
            // Each read answers the text and renames load.xml to the lowest free two-digit number:
            // first goes to load01.xml, then second to load02.xml.
            Assert.Contains("first", Get("XMLLoadFile"));
            File.WriteAllText(load, "second");
            Assert.Contains("second", Get("XMLLoadFile"));
            Assert.Equal("first", File.ReadAllText(Path.Combine(folder, "load", "load01.xml")));
            Assert.Equal("second", File.ReadAllText(Path.Combine(folder, "load", "load02.xml")));
            // With load01 through load99 taken, one more read still succeeds, and the read after
            // it fails.
            for (int i = 3; i < 100; i++) File.WriteAllText(Path.Combine(folder, "load", "load" + i.ToString("D2") + ".xml"), "");
            File.WriteAllText(load, "hundredth");
            Assert.Contains("hundredth", Get("XMLLoadFile"));
            File.WriteAllText(load, "kept");
            Assert.Throws<WebException>(() => Get("XMLLoadFile"));
            // A failed read leaves load.xml in place with its text unchanged.
            Assert.Equal("kept", File.ReadAllText(load));
        }

        [Fact]
        public void XMLPostUnLoadFileWritesTheNextUnloadFileWithBracesTurned()
        {
            // Braces in the posted xmldoc become angle brackets in the written file, and the
            // response echoes the two-digit number used.
            Assert.Contains("<Response>OK.01</Response>", Post("XMLPostUnLoadFile", "<XmlRequestData><xmldoc>{a}1{/a}</xmldoc></XmlRequestData>"));
            Assert.Contains("<Response>OK.02</Response>", Post("XMLPostUnLoadFile", "<XmlRequestData><xmldoc>{b}2{/b}</xmldoc></XmlRequestData>"));
            Assert.Equal("<a>1</a>", File.ReadAllText(Path.Combine(folder, "unload", "unload01.xml")));
            Assert.Equal("<b>2</b>", File.ReadAllText(Path.Combine(folder, "unload", "unload02.xml")));
            for (int i = 3; i < 100; i++) File.WriteAllText(Path.Combine(folder, "unload", "unload" + i.ToString("D2") + ".xml"), "");
            // Once unload01 to unload99 exist, the post fails and no three-digit file is created.
            Assert.Throws<WebException>(() => Post("XMLPostUnLoadFile", "<XmlRequestData><xmldoc>{c}3{/c}</xmldoc></XmlRequestData>"));
            Assert.False(File.Exists(Path.Combine(folder, "unload", "unload100.xml")));
        }
    }

    public class InProcessTests
    {
        [Fact]
        public void RouteListGivesTheJsonOfItsTwoRoutes()
        {
            // This is an exact string comparison, so field order and spacing of the serialized
            // routes matter.
            Assert.Equal("[{\"Descr\":\"Route 1\",\"RouteID\":\"1\"},{\"Descr\":\"Route 2\",\"RouteID\":\"2\"}]",
                new RestWCFServiceLibrary().RouteList());
        }

        [Fact]
        public void AuthSplitsTheDetailsIntoFourFields()
        {
            // The pipe-separated details string maps in order onto Name, Age, Exp and Technology.
            ResponseData resp = new RestWCFServiceLibrary().Auth(new RequestData { details = "Ann|30|5|C#" });
            Assert.Equal(new[] { "Ann", "30", "5", "C#" }, new[] { resp.Name, resp.Age, resp.Exp, resp.Technology });
        }
    }
}
