// Stand-in for the route web service ("PELSANIARouteAssistant") the van program talks to: SOAP 1.1
// document/literal, namespace http://syncdata.components/, operations downloadRouteData and
// uploadData, served from a data folder:
//   <data>/<plant>/Config.xml, AdjReason.xml, Provisiongroup.xml, ContactCategory.xml
//   <data>/<plant>/<device>/Route_<route>.xml, Stops_<route>.xml, DeliveryNotes_<stop>.xml,
//                           Call_<call>.xml, BussHours_<stop>.xml (the files as the program keeps
//                           them), optionally Config.xml (replaces the plant's for this device)
//   <data>/<plant>/<device>/.lastdownload    newest data file time served to the device
//   <data>/<plant>/<device>/upload/<time>/   what the device sent
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs.RouteServer
{
	public class RouteAssistantServer
	{
		public const string SERVICE_PATH = "/absrouteassistant/PELSANIARouteAssistant";
		const string SOAP_NS = "http://schemas.xmlsoap.org/soap/envelope/";
		const string SERVICE_NS = "http://syncdata.components/";
		const string MARKER_FILE = ".lastdownload";
		const string UPLOAD_FOLDER = "upload";

		// statusCode of downloadRouteData
		const int STATUS_OK = 0;
		const int STATUS_PLANT_UNKNOWN = 1;
		const int STATUS_DEVICE_UNKNOWN = 2;
		const int STATUS_NO_ROUTE = 3;
		const int STATUS_NO_NEW_INFORMATION = 4;

		// downloadRouteData answer parts, in the order of ImportData
		static readonly string[] PART_NAMES = { "routeXml", "stopsRouteIDXml", "deliveryPointStopIdXml",
			"callCallIDXml", "bussHoursXml", "configXml", "reasoncodesXml", "provisiongroupsXml", "contactCategoriesXml" };

		int intPort;
		string strDataFolder;
		HttpListener objListener;

		public RouteAssistantServer(int port, string dataFolder)
		{
			intPort = port;
			strDataFolder = Path.GetFullPath(dataFolder);
		}

		public string Url
		{
			get { return "http://127.0.0.1:" + intPort + SERVICE_PATH; }
		}

		public string DataFolder
		{
			get { return strDataFolder; }
		}

		public void Start()
		{
			objListener = new HttpListener();
			objListener.Prefixes.Add("http://127.0.0.1:" + intPort + "/");
			objListener.Start();
			Thread thrListen = new Thread(Listen);
			thrListen.IsBackground = true;
			thrListen.Start();
		}

		public void Stop()
		{
			objListener.Close();
		}

		void Listen()
		{
			while (objListener.IsListening)
			{
				HttpListenerContext objContext;
				try
				{
					objContext = objListener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(objContext);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
					try { Send(objContext, 500, Fault("soap:Server", ex.Message)); } catch (Exception) { }
				}
			}
		}

		void Answer(HttpListenerContext objContext)
		{
			// A plain GET only tells the caller the server is there.
			if (objContext.Request.HttpMethod != "POST")
			{
				byte[] arrText = Encoding.UTF8.GetBytes("Route web service stand-in\n");
				objContext.Response.ContentType = "text/plain";
				objContext.Response.OutputStream.Write(arrText, 0, arrText.Length);
				objContext.Response.Close();
				return;
			}
			if (!objContext.Request.Url.AbsolutePath.TrimEnd('/').Equals(SERVICE_PATH))
			{
				Send(objContext, 404, Fault("soap:Client", "No service at " + objContext.Request.Url.AbsolutePath));
				return;
			}

			XmlDocument xdRequest = new XmlDocument();
			xdRequest.Load(objContext.Request.InputStream);
			XmlElement xeBody = Child(xdRequest.DocumentElement, "Body");
			XmlElement xeOperation = xeBody == null ? null : FirstElement(xeBody);
			XmlElement xeArg = xeOperation == null ? null : Child(xeOperation, "arg0");
			if (xeArg == null || xeOperation.NamespaceURI != SERVICE_NS)
			{
				Send(objContext, 500, Fault("soap:Client", "Not a request of " + SERVICE_NS));
				return;
			}

			if (xeOperation.LocalName == "downloadRouteData")
			{
				string[] arrParts = new string[PART_NAMES.Length];
				string strPlantID = Text(xeArg, "plantID");
				string strDeviceID = Text(xeArg, "deviceID");
				int intStatus = Download(strPlantID, strDeviceID, arrParts);
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " downloadRouteData plant=" + strPlantID + " device=" + strDeviceID + " -> statusCode " + intStatus);
				Send(objContext, 200, Response("downloadRouteDataResponse", delegate(XmlWriter xwReturn)
				{
					for (int i = 0; i < PART_NAMES.Length; i++)
					{
						if (arrParts[i] != null)
							xwReturn.WriteElementString(PART_NAMES[i], arrParts[i]);
					}
					xwReturn.WriteElementString("statusCode", intStatus.ToString());
				}));
			}
			else if (xeOperation.LocalName == "uploadData")
			{
				string strResult = Upload(xeArg);
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " uploadData plant=" + Text(xeArg, "plantID") + " device=" + Text(xeArg, "deviceID") + " -> " + strResult);
				Send(objContext, 200, Response("uploadDataResponse", delegate(XmlWriter xwReturn)
				{
					xwReturn.WriteString(strResult);
				}));
			}
			else
			{
				Send(objContext, 500, Fault("soap:Client", "Unknown operation " + xeOperation.LocalName));
			}
		}

		#region "downloadRouteData"
		/// <summary>
		/// Fills arrParts from the device's folder and returns the statusCode.
		/// </summary>
		int Download(string strPlantID, string strDeviceID, string[] arrParts)
		{
			string strPlantFolder = SubFolder(strDataFolder, strPlantID);
			if (strPlantFolder == null)
				return STATUS_PLANT_UNKNOWN;
			string strDeviceFolder = SubFolder(strPlantFolder, strDeviceID);
			if (strDeviceFolder == null)
				return STATUS_DEVICE_UNKNOWN;
			if (Directory.GetFiles(strDeviceFolder, "Route_*.xml").Length == 0)
				return STATUS_NO_ROUTE;

			// "Changed" = a data file of the plant or the device written after the last download.
			long lngNewest = 0;
			foreach (string strFile in Directory.GetFiles(strPlantFolder))
				lngNewest = Math.Max(lngNewest, File.GetLastWriteTimeUtc(strFile).Ticks);
			foreach (string strFile in Directory.GetFiles(strDeviceFolder))
			{
				if (Path.GetFileName(strFile) != MARKER_FILE)
					lngNewest = Math.Max(lngNewest, File.GetLastWriteTimeUtc(strFile).Ticks);
			}
			string strMarker = Path.Combine(strDeviceFolder, MARKER_FILE);
			if (File.Exists(strMarker) && lngNewest <= Convert.ToInt64(File.ReadAllText(strMarker).Trim()))
				return STATUS_NO_NEW_INFORMATION;

			arrParts[0] = Parts(strDeviceFolder, "Route", null, null);
			arrParts[1] = Parts(strDeviceFolder, "Stops", "StopData", "RouteID");
			arrParts[2] = Parts(strDeviceFolder, "DeliveryNotes", "DelNotesData", "StopID");
			arrParts[3] = Parts(strDeviceFolder, "Call", "CallData", "CallID");
			arrParts[4] = Parts(strDeviceFolder, "BussHours", "BussHoursData", "StopID");
			string strConfig = Path.Combine(strDeviceFolder, "Config.xml");
			if (!File.Exists(strConfig))
				strConfig = Path.Combine(strPlantFolder, "Config.xml");
			arrParts[5] = File.ReadAllText(strConfig);
			arrParts[6] = File.ReadAllText(Path.Combine(strPlantFolder, "AdjReason.xml"));
			arrParts[7] = File.ReadAllText(Path.Combine(strPlantFolder, "Provisiongroup.xml"));
			arrParts[8] = File.ReadAllText(Path.Combine(strPlantFolder, "ContactCategory.xml"));

			File.WriteAllText(strMarker, lngNewest.ToString());
			return STATUS_OK;
		}

		/// <summary>
		/// "&lt;ImportData&gt;" + one element per file &lt;strPrefix&gt;_&lt;id&gt;.xml + "&lt;/ImportData&gt;".
		/// Routes go as the Route element itself with ID="id" added; the others as
		/// &lt;strElement strIDName="id"&gt; around the file's content (Stops: inside its Stops root).
		/// </summary>
		string Parts(string strFolder, string strPrefix, string strElement, string strIDName)
		{
			string[] arrFiles = Directory.GetFiles(strFolder, strPrefix + "_*.xml");
			Array.Sort(arrFiles, StringComparer.Ordinal);
			StringBuilder sbParts = new StringBuilder("<ImportData>");
			foreach (string strFile in arrFiles)
			{
				string strID = Path.GetFileNameWithoutExtension(strFile).Substring(strPrefix.Length + 1);
				XmlDocument xdFile = new XmlDocument();
				xdFile.Load(strFile);
				XmlElement xeRoot = xdFile.DocumentElement;
				if (strElement == null)
				{
					XmlAttribute xaID = xdFile.CreateAttribute("ID");
					xaID.Value = strID;
					xeRoot.Attributes.Prepend(xaID);
					sbParts.Append(xeRoot.OuterXml);
					continue;
				}
				XmlElement xePart = xdFile.CreateElement(strElement);
				xePart.SetAttribute(strIDName, strID);
				if (strPrefix == "Stops")
					xePart.InnerXml = xeRoot.InnerXml;
				else
					xePart.AppendChild(xeRoot.CloneNode(true));
				sbParts.Append(xePart.OuterXml);
			}
			sbParts.Append("</ImportData>");
			return sbParts.ToString();
		}
		#endregion

		#region "uploadData"
		/// <summary>
		/// Keeps what the device sent under &lt;device&gt;/upload/&lt;time&gt;/: Route.xml, Stops.xml,
		/// Delivery.xml, Stop_&lt;stop&gt;.png, Call_&lt;call&gt;.wav. "Y" once kept, else "N".
		/// </summary>
		string Upload(XmlElement xeArg)
		{
			string strPlantFolder = SubFolder(strDataFolder, Text(xeArg, "plantID"));
			string strDeviceFolder = strPlantFolder == null ? null : SubFolder(strPlantFolder, Text(xeArg, "deviceID"));
			if (strDeviceFolder == null)
				return "N";
			try
			{
				string strStamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
				string strFolder = Path.Combine(Path.Combine(strDeviceFolder, UPLOAD_FOLDER), strStamp);
				for (int intNext = 1; Directory.Exists(strFolder); intNext++)
					strFolder = Path.Combine(Path.Combine(strDeviceFolder, UPLOAD_FOLDER), strStamp + "_" + intNext);
				Directory.CreateDirectory(strFolder);

				SaveText(strFolder, "Route.xml", Text(xeArg, "routeXML"));
				SaveText(strFolder, "Stops.xml", Text(xeArg, "stopXML"));
				SaveText(strFolder, "Delivery.xml", Text(xeArg, "deliveryXML"));
				SaveBinaries(strFolder, xeArg, "stopID", "signature", "Stop_", ".png");
				SaveBinaries(strFolder, xeArg, "callID", "voice", "Call_", ".wav");
				return "Y";
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				return "N";
			}
		}

		void SaveText(string strFolder, string strName, string strText)
		{
			if (strText != null && strText.Length > 0)
				File.WriteAllText(Path.Combine(strFolder, strName), strText);
		}

		/// <summary>
		/// The ids and the base64 contents come as two parallel lists of repeated elements.
		/// </summary>
		void SaveBinaries(string strFolder, XmlElement xeArg, string strIDName, string strDataName, string strPrefix, string strExtension)
		{
			XmlNodeList xnlIDs = xeArg.SelectNodes("*[local-name()='" + strIDName + "']");
			XmlNodeList xnlData = xeArg.SelectNodes("*[local-name()='" + strDataName + "']");
			if (xnlIDs.Count != xnlData.Count)
				throw new InvalidDataException(strIDName + " and " + strDataName + " differ in number");
			for (int i = 0; i < xnlIDs.Count; i++)
			{
				string strID = xnlIDs[i].InnerText;
				if (!IsPlainName(strID))
					throw new InvalidDataException("Bad " + strIDName + " " + strID);
				File.WriteAllBytes(Path.Combine(strFolder, strPrefix + strID + strExtension), Convert.FromBase64String(xnlData[i].InnerText));
			}
		}
		#endregion

		#region "SOAP and helpers"
		/// <summary>
		/// The folder of a plant or a device; null when the id names none.
		/// </summary>
		string SubFolder(string strParent, string strID)
		{
			if (!IsPlainName(strID) || strID == UPLOAD_FOLDER)
				return null;
			string strFolder = Path.Combine(strParent, strID);
			return Directory.Exists(strFolder) ? strFolder : null;
		}

		static bool IsPlainName(string strID)
		{
			return strID != null && strID.Length > 0 && !strID.StartsWith(".") && strID.IndexOfAny(new char[] { '/', '\\', ':' }) < 0;
		}

		static XmlElement Child(XmlElement xeParent, string strLocalName)
		{
			foreach (XmlNode xnChild in xeParent.ChildNodes)
			{
				if (xnChild.NodeType == XmlNodeType.Element && xnChild.LocalName == strLocalName)
					return (XmlElement)xnChild;
			}
			return null;
		}

		static XmlElement FirstElement(XmlElement xeParent)
		{
			foreach (XmlNode xnChild in xeParent.ChildNodes)
			{
				if (xnChild.NodeType == XmlNodeType.Element)
					return (XmlElement)xnChild;
			}
			return null;
		}

		static string Text(XmlElement xeParent, string strLocalName)
		{
			XmlElement xeChild = Child(xeParent, strLocalName);
			return xeChild == null ? null : xeChild.InnerText;
		}

		delegate void ReturnWriter(XmlWriter xwReturn);

		/// <summary>
		/// Envelope with &lt;strWrapper xmlns=SERVICE_NS&gt;&lt;return&gt;...&lt;/return&gt; (return and
		/// its children unqualified).
		/// </summary>
		static byte[] Response(string strWrapper, ReturnWriter objReturn)
		{
			return Envelope(delegate(XmlWriter xwBody)
			{
				xwBody.WriteStartElement("ns", strWrapper, SERVICE_NS);
				xwBody.WriteStartElement("return", "");
				objReturn(xwBody);
				xwBody.WriteEndElement();
				xwBody.WriteEndElement();
			});
		}

		static byte[] Fault(string strCode, string strMessage)
		{
			return Envelope(delegate(XmlWriter xwBody)
			{
				xwBody.WriteStartElement("soap", "Fault", SOAP_NS);
				xwBody.WriteElementString("faultcode", "", strCode);
				xwBody.WriteElementString("faultstring", "", strMessage);
				xwBody.WriteEndElement();
			});
		}

		static byte[] Envelope(ReturnWriter objBody)
		{
			XmlWriterSettings objSettings = new XmlWriterSettings();
			objSettings.Encoding = new UTF8Encoding(false);
			MemoryStream msAnswer = new MemoryStream();
			using (XmlWriter xwAnswer = XmlWriter.Create(msAnswer, objSettings))
			{
				xwAnswer.WriteStartDocument();
				xwAnswer.WriteStartElement("soap", "Envelope", SOAP_NS);
				xwAnswer.WriteStartElement("soap", "Body", SOAP_NS);
				objBody(xwAnswer);
				xwAnswer.WriteEndElement();
				xwAnswer.WriteEndElement();
			}
			return msAnswer.ToArray();
		}

		static void Send(HttpListenerContext objContext, int intStatus, byte[] arrAnswer)
		{
			objContext.Response.StatusCode = intStatus;
			objContext.Response.ContentType = "text/xml; charset=utf-8";
			objContext.Response.ContentLength64 = arrAnswer.Length;
			objContext.Response.OutputStream.Write(arrAnswer, 0, arrAnswer.Length);
			objContext.Response.Close();
		}
		#endregion
	}
}
