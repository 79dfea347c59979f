/*
 * Declares the WCF REST contract: three GET operations answer with wrapped XML strings, one
 * echoing an id from the URI and two that take or check a pending load file. One POST operation
 * takes a bare XML request body and returns a result object.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace RestWCFServiceLibrary
{
    [ServiceContract]
    public interface IRestWCFServiceLibrary
    {
        [OperationContract]
        [WebInvoke(Method = "GET",ResponseFormat = WebMessageFormat.Xml,BodyStyle = WebMessageBodyStyle.Wrapped, UriTemplate = "xml/{id}")]
        string XMLData(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/XMLLoadFile",
         Method = "GET",
         ResponseFormat = WebMessageFormat.Xml,
         BodyStyle = WebMessageBodyStyle.Wrapped)]
        string XMLLoadFile();

        [OperationContract]
        [WebInvoke(UriTemplate = "/XMLLoadFileExist",
         Method = "GET",
         ResponseFormat = WebMessageFormat.Xml,
         BodyStyle = WebMessageBodyStyle.Wrapped)]
        string XMLLoadFileExist();

        /// <summary>
        /// Bare body style means the POST body is the serialized XmlRequestData itself, with no
        /// wrapper element around it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST" ,ResponseFormat = WebMessageFormat.Xml, RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/XMLPostUnLoadFile")]
        XMLUnLoadFileResult XMLPutUnLoadFile(XmlRequestData rData);
    }


}
