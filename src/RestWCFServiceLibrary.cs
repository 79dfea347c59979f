/*
 * Implements the REST contract as one service object that moves XML files through "load" and
 * "unload" subfolders of a base folder. The base folder comes from the CURRENT_FOLDER environment
 * variable, or a fixed path when it is unset. XMLLoadFile returns load/load.xml and renames it to
 * the first unused loadNN.xml. XMLPutUnLoadFile turns brace-encoded text into XML and writes it to
 * the first unused unloadNN.xml. The remaining public methods are not in the interface and return
 * fixed or echoed data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

namespace RestWCFServiceLibrary
{
 
    /// <summary>
    /// An empty namespace keeps the XML elements for this type free of any namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class RequestData
    {
        [DataMember]
        public string details { get; set; }

    }

    /// <summary>
    /// Root element of the POST body for XMLPutUnLoadFile; xmldoc carries the document with braces
    /// standing in for angle brackets.
    /// </summary>
    [DataContract(Namespace = "")]
    public class XmlRequestData
    {
        [DataMember]
        public string xmldoc { get; set; }

    }

    //A DataContract is a formal agreement between a 
    //service and a client that abstractly describes
    //the data to be exchanged. To define a DataContract,
    //use the DataContractAttribute attribute.
    [DataContract()]
    public class ResponseData
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Age { get; set; }
        [DataMember]
        public string Exp { get; set; }
        [DataMember]
        public string Technology { get; set; }
    }

    [DataContract()]
    public class XMLUnLoadFileResult
    {
        [DataMember]
        public string Response { get; set; }

    }
    /// <summary>
    /// Route id and description pair that RouteList serializes to JSON.
    /// </summary>
    public class clsRoute
    {
        private string _RouteID;
        private string _Descr;

        [DataMember]
        public string RouteID {
            get { return _RouteID; }
            set { _RouteID = value; }          
        }

        [DataMember]
        public string Descr
        {
            get { return _Descr; }
            set { _Descr = value; }
        }

        public clsRoute()
        { }

        public clsRoute(string routeid, string descr)
        {
            _RouteID = routeid;
            _Descr = descr;
        }
    }

    /// <summary>
    /// One instance serves every call; the class keeps no instance fields, so calls share only the
    /// file system.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class RestWCFServiceLibrary : IRestWCFServiceLibrary
    {
        /// <summary>
        /// Read on each access, so a changed environment variable applies from the next call.
        /// </summary>
        private static string CurrentFolder
        {
            get { return Environment.GetEnvironmentVariable("CURRENT_FOLDER") ?? @"C:\Boson\current"; }
        }

        public string XMLData(string id)
        {
            return Data(id);
        }

        public string XMLLoadFile()
        {
            string filename, file0;
            int itemp;
            string[] tempFileArray;
            bool fileexist;


            string loadFolder = Path.Combine(CurrentFolder, "load");
            // The listing is taken once, before the search, and holds full paths, so the loop
            // compares it against Path.Combine results.
            tempFileArray = Directory.GetFiles(loadFolder, "load??.xml");
            // Finds the lowest unused number from 01 to 99. Example: load01.xml and load02.xml
            // exist, so numbers 1 and 2 match and 3 breaks with itemp 3. If all 99 exist, itemp
            // ends at 100.
            for (itemp = 1; itemp < 100; itemp++)
            {
                filename = "load" + itemp.ToString("D2") + ".xml";
                fileexist = false;
                foreach (string item in tempFileArray)
                {
                    file0 = Path.Combine(loadFolder, filename);
                    if (file0 == item)
                    {
                        fileexist = true;
                        break;
                    }
                }
                if (!fileexist)
                {
                    break;

                }
            }


            // Reads before the move, so the returned text comes from load.xml; a missing load.xml
            // makes this throw. XMLLoadFileExist checks the same path.
            string output = File.ReadAllText(Path.Combine(loadFolder, "load.xml"));
            // Rebuilt from itemp so the name matches it even when the loop ran to its end, giving
            // load100.xml.
            filename = "load" + itemp.ToString("D2") + ".xml";
            File.Move(Path.Combine(loadFolder, "load.xml"), Path.Combine(loadFolder, filename));
            return output;
        }

        public string XMLLoadFileExist ()
        {
            if (File.Exists(Path.Combine(CurrentFolder, "load", "load.xml")))
                return "FileExist:true";
            else
                return "FileExist:false";
        }

        public string JSONData(string id)
        {
            return Data(id);
        }

        /// <summary>
        /// Shared by XMLData and JSONData; id "7" gives "Data: 7".
        /// </summary>
        string Data(string id)
        {
            return string.Format("Data: {0}", id);
        }

        public string[] RouteListString()
        {
            string[] templist = { "1", "2", "3", "4"};
            return templist;
        }

        public string RouteList()
        {

            List<clsRoute> routeList = new List<clsRoute>();
            clsRoute objroute = new clsRoute("1", "Route 1");
            clsRoute objroute1 = new clsRoute("2", "Route 2");

            routeList.Add(objroute);
            routeList.Add(objroute1);
            DataContractJsonSerializer oSerializer = new DataContractJsonSerializer(typeof(List<clsRoute>));
            var ms = new MemoryStream();
            oSerializer.WriteObject(ms, routeList);
            // Rewinds the stream after writing so the reader returns the whole JSON text.
            ms.Position = 0;
            StreamReader oReader;
            oReader = new StreamReader(ms);

            return oReader.ReadToEnd();
        }

        /// <summary>
        /// Splits on '|' and needs at least four fields: "Ann|30|5|C#" gives Name Ann, Age 30, Exp
        /// 5, Technology C#. Fewer fields throw IndexOutOfRangeException, and extra fields are
        /// ignored.
        /// </summary>
        public ResponseData Auth(RequestData rData)
        {
            string[] details;
            details = rData.details.Split('|');
            ResponseData resp = new ResponseData { Name = details[0], Age = details[1], Exp = details[2], Technology = details[3] };
            return resp;
        }

        /// <summary>
        /// Returns the same JSON text for any argument.
        /// </summary>
        public string tdi(string str)
        {
            string strResponse = "{\"user\":\"test\",\"password\":\"bla\"}";
            return strResponse;
        }

        public XMLUnLoadFileResult XMLPutUnLoadFile(XmlRequestData rData)
        {
            XMLUnLoadFileResult result = new XMLUnLoadFileResult();

            // Every brace becomes an angle bracket, including braces in text content: "{a}1{/a}"
            // becomes "<a>1</a>".
            string xmlresp = rData.xmldoc.Replace("{", "<");
            xmlresp = xmlresp.Replace("}", ">");
            
            int itemp;
            string filename, file0;
            bool fileexist;

            string[] tempFileArray;

            string unloadFolder = Path.Combine(CurrentFolder, "unload");
            tempFileArray = Directory.GetFiles(unloadFolder, "unload??.xml");
            for (itemp = 1; itemp < 100; itemp++)
            {
                filename = "unload" + itemp.ToString("D2") + ".xml";
                fileexist = false;
                foreach (string item in tempFileArray)
                {
                    file0 = Path.Combine(unloadFolder, filename);
                    if (file0 == item)
                    {
                        fileexist = true;
                        break;
                    }
                }
                if (!fileexist)
                {
                    break;

                }
            }

            // Reached only when unload01.xml to unload99.xml all exist; nothing is written then.
            if (itemp == 100)
                throw new IOException("unload01.xml to unload99.xml are all taken");

            filename = "unload" + itemp.ToString("D2") + ".xml";

            File.WriteAllText(Path.Combine(unloadFolder, filename), xmlresp);

            // Reports the slot used, such as "OK.03".
            xmlresp = "OK." + itemp.ToString("D2");

            result.Response = xmlresp;
            return result;
        }
    }
}
