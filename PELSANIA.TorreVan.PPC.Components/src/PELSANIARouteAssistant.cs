/*
 * Calls two operations of a SOAP route service through the inherited Invoke: downloadRouteData
 * sends a DownloadRouteData and gets back an ImportData, and uploadData sends a SyncTransData and
 * gets back a string. The three data classes define the XML shape of those messages. No Url is set
 * here, so callers give the endpoint through the inherited Url property before calling.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Components.SyncData
{
	/// <summary>
	/// Client of the route web service (SOAP 1.1, document/literal, wrapped).
	/// Namespace "http://syncdata.components/", SOAPAction "" for both operations.
	/// </summary>
	[WebServiceBinding(Name = "PELSANIARouteAssistantSoapBinding", Namespace = PELSANIARouteAssistant.NS)]
	public class PELSANIARouteAssistant : SoapHttpClientProtocol
	{
		/// <summary>
		/// The binding, the request and response wrappers and all three data types use this
		/// namespace, so changing it changes every message on the wire.
		/// </summary>
		public const string NS = "http://syncdata.components/";

		/// <summary>
		/// The empty first argument sends an empty SOAPAction. Wrapped puts arg0 inside an element
		/// named after the operation in NS, and Unqualified leaves arg0 and the "return" element
		/// without a namespace.
		/// </summary>
		[SoapDocumentMethod("", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ImportData downloadRouteData([XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] DownloadRouteData arg0)
		{
			// The string passed to Invoke must match this method's name, because the proxy uses it
			// to find the method's serialization attributes. results[0] is the deserialized
			// "return" element.
			object[] results = this.Invoke("downloadRouteData", new object[] { arg0 });
			return (ImportData)results[0];
		}

		[SoapDocumentMethod("", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string uploadData([XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] SyncTransData arg0)
		{
			object[] results = this.Invoke("uploadData", new object[] { arg0 });
			return (string)results[0];
		}
	}

	/// <summary>
	/// The type is in NS, but each field is an unqualified child element.
	/// </summary>
	[XmlType(Namespace = PELSANIARouteAssistant.NS)]
	public class DownloadRouteData
	{
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string plantID;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string deviceID;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string version;
	}

	[XmlType(Namespace = PELSANIARouteAssistant.NS)]
	public class ImportData
	{
		/// <summary>
		/// Every payload except statusCode arrives as a plain string, so any XML in it must be
		/// parsed separately after deserialization.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string routeXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string stopsRouteIDXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string deliveryPointStopIdXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string callCallIDXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string bussHoursXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string configXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string reasoncodesXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string provisiongroupsXml;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string contactCategoriesXml;
		/// <summary>
		/// If the response has no statusCode element, the int keeps its default of 0.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public int statusCode;
	}

	[XmlType(Namespace = PELSANIARouteAssistant.NS)]
	public class SyncTransData
	{
		/// <summary>
		/// XmlElement on an array writes one repeated "voice" element per byte array, each
		/// base64-encoded, with no wrapping element. signature, stopID and callID below follow the
		/// same pattern.
		/// </summary>
		[XmlElement("voice", DataType = "base64Binary", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public byte[][] voice;
		[XmlElement("signature", DataType = "base64Binary", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public byte[][] signature;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string stopXML;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string routeXML;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string plantID;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string deviceID;
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string deliveryXML;
		[XmlElement("stopID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string[] stopID;
		[XmlElement("callID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string[] callID;
	}
}
