using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace PELSANIA.TorreVan.PPC.Components
{
	/// <summary>
	/// Reads and writes the program's XML files: rows are elements, fields are attributes.
	/// Every call loads, changes and saves the file at once, because other code rewrites the
	/// same files between calls. Field and value lists are joined with '~'.
	/// </summary>
	public class XMLParser
	{
		#region "Constructor"
		public XMLParser()
		{

		}
		#endregion "Constructor"

		#region "Read"
		/// <summary>
		/// Attribute strColumn of the first strTable element; "" when the file, element or
		/// attribute is missing.
		/// </summary>
		public string ReadXML(string strFileName, string strTable, string strColumn)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
					return string.Empty;
				XmlElement objElement = (XmlElement)objDoc.GetElementsByTagName(strTable).Item(0);
				if (objElement == null)
					return string.Empty;
				return objElement.GetAttribute(strColumn);
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.ReadXML", ex.Message, ex.StackTrace, strFileName);
				return string.Empty;
			}
		}

		/// <summary>
		/// Attribute strColumn of the strTable element inside (or being) the strFilterTable element
		/// whose strFilterColumn equals strFilterValue; "" when there is none.
		/// </summary>
		public string ReadXML(string strFileName, string strTable, string strColumn, string strFilterTable, string strFilterColumn, string strFilterValue)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
					return string.Empty;
				foreach (XmlElement objFilter in FindElements(objDoc.GetElementsByTagName(strFilterTable), new string[] { strFilterColumn }, new string[] { strFilterValue }))
				{
					XmlElement objElement = objFilter.Name == strTable ? objFilter : (XmlElement)objFilter.GetElementsByTagName(strTable).Item(0);
					if (objElement != null)
						return objElement.GetAttribute(strColumn);
				}
				return string.Empty;
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.ReadXML", ex.Message, ex.StackTrace, strFileName);
				return string.Empty;
			}
		}

		/// <summary>
		/// The whole file as a DataSet (schema inferred, DataSetName = root); null when the file is
		/// missing or unreadable.
		/// </summary>
		public DataSet LoadXML(string strFileName)
		{
			try
			{
				if (!File.Exists(strFileName))
					return null;
				DataSet dsData = new DataSet();
				using (StreamReader srReader = new StreamReader(strFileName, Encoding.Default))
				{
					dsData.ReadXml(srReader);
				}
				return dsData;
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.LoadXML", ex.Message, ex.StackTrace, strFileName);
				return null;
			}
		}

		/// <summary>
		/// One table of LoadXML(strFileName); null when the file or the table is missing.
		/// </summary>
		public DataTable LoadXML(string strFileName, string strTable)
		{
			DataSet dsData = LoadXML(strFileName);
			if (dsData == null)
				return null;
			return dsData.Tables[strTable];
		}

		/// <summary>
		/// True when a strCallTable element with strCallKey = strCallValue exists inside the
		/// strStopTable element with strStopKey = strStopValue.
		/// </summary>
		public bool ReadCallXML(string strFileName, string strCallTable, string strCallKey, string strCallValue, string strStopTable, string strStopKey, string strStopValue)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
					return false;
				foreach (XmlElement objStop in FindElements(objDoc.GetElementsByTagName(strStopTable), new string[] { strStopKey }, new string[] { strStopValue }))
				{
					if (FindElements(objStop.GetElementsByTagName(strCallTable), new string[] { strCallKey }, new string[] { strCallValue }).Length > 0)
						return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.ReadCallXML", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		/// <summary>
		/// Whole text of the file; "" when it is missing.
		/// </summary>
		public string ReadTextFile(string strFileName)
		{
			string strText = string.Empty;
			try
			{
				if (File.Exists(strFileName))
				{
					using (StreamReader srText = new StreamReader(strFileName, Encoding.Default))
					{
						strText = srText.ReadToEnd();
					}
				}
				return strText;
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.ReadTextFile", ex.Message, ex.StackTrace, strFileName);
				return strText;
			}
		}
		#endregion "Read"

		#region "Update"
		/// <summary>
		/// Sets the attribute on the first strTable element; false when there is none or the file
		/// cannot be written.
		/// </summary>
		public bool UpdateXML(string strFileName, string strTable, string strColumn, string strValue)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
					return false;
				XmlElement objElement = (XmlElement)objDoc.GetElementsByTagName(strTable).Item(0);
				if (objElement == null)
					return false;
				objElement.SetAttribute(strColumn, strValue);
				return SaveDocument(objDoc, strFileName);
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.UpdateXML", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		public bool UpdateXML(string strFileName, string strTable, string strKey, string strKeyValue, string strColumn, string strValue)
		{
			return UpdateKeyed(strFileName, strTable, new string[] { strKey }, new string[] { strKeyValue }, strColumn, strValue);
		}

		public bool UpdateXML_1Params(string strFileName, string strTable, string strKey1, string strValue1, string strColumn, string strValue)
		{
			return UpdateKeyed(strFileName, strTable, new string[] { strKey1 }, new string[] { strValue1 }, strColumn, strValue);
		}

		public bool UpdateXML_2Params(string strFileName, string strTable, string strKey1, string strValue1, string strKey2, string strValue2, string strColumn, string strValue)
		{
			return UpdateKeyed(strFileName, strTable, new string[] { strKey1, strKey2 }, new string[] { strValue1, strValue2 }, strColumn, strValue);
		}

		public bool UpdateXML_3Params(string strFileName, string strTable, string strKey1, string strValue1, string strKey2, string strValue2, string strKey3, string strValue3, string strColumn, string strValue)
		{
			return UpdateKeyed(strFileName, strTable, new string[] { strKey1, strKey2, strKey3 }, new string[] { strValue1, strValue2, strValue3 }, strColumn, strValue);
		}
		#endregion "Update"

		#region "Write"
		/// <summary>
		/// Appends a Transaction row under the Transactions root, creating the file when missing.
		/// </summary>
		public bool WriteTransaction(string strFileName, string strFields, string strValues)
		{
			return AppendRow(strFileName, Constants.TRANS_MAINTRNTAG, Constants.TRANS_TRNTAG, strFields, strValues);
		}

		/// <summary>
		/// Appends a TravelMinute row, creating the file when missing.
		/// </summary>
		public bool WriteTravelMinutes(string strFileName, string strFields, string strValues)
		{
			return AppendRow(strFileName, "TravelMinutes", Constants.TRAVELMINUTES_TRNTAG, strFields, strValues);
		}

		/// <summary>
		/// Writes a new call file: Calls root with one Call row.
		/// </summary>
		public bool WriteCallXML(string strFileName, string strFields, string strValues)
		{
			return AppendRow(strFileName, Constants.CALLS_MAINTAG, Constants.CALLS_TAG, strFields, strValues);
		}

		/// <summary>
		/// Provision_&lt;route&gt;.xml: a Route element (StartMileage, EndMileage, set when the file
		/// is created) and PGGrp rows. The last value is a quantity delta: it is added to the row
		/// whose first field matches, else a new row is appended.
		/// </summary>
		public bool WriteProvisionalReport(string strFileName, string strStartMileage, string strEndMileage, string strFields, string strValues)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
				{
					objDoc = new XmlDocument();
					objDoc.AppendChild(objDoc.CreateElement("Provision"));
					XmlElement objRoute = objDoc.CreateElement("Route");
					objRoute.SetAttribute("StartMileage", strStartMileage);
					objRoute.SetAttribute("EndMileage", strEndMileage);
					objDoc.DocumentElement.AppendChild(objRoute);
				}
				string[] arrFields = strFields.Split('~');
				string[] arrValues = strValues.Split('~');
				string strQtyField = arrFields[arrFields.Length - 1];
				XmlElement[] arrRows = FindElements(objDoc.GetElementsByTagName("PGGrp"), new string[] { arrFields[0] }, new string[] { arrValues[0] });
				if (arrRows.Length > 0)
				{
					int intQty = Convert.ToInt32(arrRows[0].GetAttribute(strQtyField)) + Convert.ToInt32(arrValues[arrFields.Length - 1]);
					arrRows[0].SetAttribute(strQtyField, intQty.ToString());
				}
				else
				{
					objDoc.DocumentElement.AppendChild(CreateRow(objDoc, "PGGrp", arrFields, arrValues));
				}
				return SaveDocument(objDoc, strFileName);
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.WriteProvisionalReport", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		/// <summary>
		/// Adds a Call row to the Calls element (created when missing) of the Stop whose ID is
		/// strStopID.
		/// </summary>
		public bool AppendCallInfo(string strFileName, string strStopID, string strFields, string strValues)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
					return false;
				XmlElement[] arrStops = FindElements(objDoc.GetElementsByTagName(Constants.STOP_XMLSTOPTAG), new string[] { "ID" }, new string[] { strStopID });
				if (arrStops.Length == 0)
					return false;
				XmlElement objCalls = null;
				foreach (XmlNode objNode in arrStops[0].ChildNodes)
				{
					if (objNode.Name == Constants.CALLS_MAINTAG)
					{
						objCalls = (XmlElement)objNode;
						break;
					}
				}
				if (objCalls == null)
					objCalls = (XmlElement)arrStops[0].AppendChild(objDoc.CreateElement(Constants.CALLS_MAINTAG));
				objCalls.AppendChild(CreateRow(objDoc, Constants.CALLS_TAG, strFields.Split('~'), strValues.Split('~')));
				return SaveDocument(objDoc, strFileName);
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.AppendCallInfo", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		/// <summary>
		/// Replaces the file with the text as it is.
		/// </summary>
		public bool WriteRawXML(string strFileName, string strXML)
		{
			XmlTextWriter xtwTmpXML;

			try
			{
				if (File.Exists(strFileName))
					File.Delete(strFileName);

				xtwTmpXML = new XmlTextWriter(strFileName, Encoding.Default);
				xtwTmpXML.WriteRaw(strXML);
				xtwTmpXML.Close();
				return true;
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.WriteRawXML", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		/// <summary>
		/// Deletes the file; the caller has already compared its time stamp.
		/// </summary>
		public bool DeleteFileTimeStamp(string strFileName)
		{
			try
			{
				if (File.Exists(strFileName))
					File.Delete(strFileName);
				return true;
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.DeleteFileTimeStamp", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}
		#endregion "Write"

		#region "Private Function"
		/// <summary>
		/// null when the file is missing.
		/// </summary>
		XmlDocument LoadDocument(string strFileName)
		{
			if (!File.Exists(strFileName))
				return null;
			XmlDocument objDoc = new XmlDocument();
			objDoc.XmlResolver = null;
			using (StreamReader srReader = new StreamReader(strFileName, Encoding.Default))
			{
				objDoc.Load(srReader);
			}
			return objDoc;
		}

		bool SaveDocument(XmlDocument objDoc, string strFileName)
		{
			XmlTextWriter xtwTmpXML = new XmlTextWriter(strFileName, Encoding.Default);
			xtwTmpXML.WriteRaw(objDoc.InnerXml);
			xtwTmpXML.Close();
			return true;
		}

		/// <summary>
		/// The elements of nlElements whose key attributes all match (ignoring case, as the
		/// callers' DataView filters do).
		/// </summary>
		XmlElement[] FindElements(XmlNodeList nlElements, string[] arrKeys, string[] arrValues)
		{
			System.Collections.ArrayList alFound = new System.Collections.ArrayList();
			foreach (XmlElement objElement in nlElements)
			{
				bool blnMatch = true;
				for (int i = 0; i < arrKeys.Length && blnMatch; i++)
					blnMatch = string.Compare(objElement.GetAttribute(arrKeys[i]), arrValues[i], true) == 0;
				if (blnMatch)
					alFound.Add(objElement);
			}
			return (XmlElement[])alFound.ToArray(typeof(XmlElement));
		}

		bool UpdateKeyed(string strFileName, string strTable, string[] arrKeys, string[] arrKeyValues, string strColumn, string strValue)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
					return false;
				XmlElement[] arrRows = FindElements(objDoc.GetElementsByTagName(strTable), arrKeys, arrKeyValues);
				if (arrRows.Length == 0)
					return false;
				foreach (XmlElement objRow in arrRows)
					objRow.SetAttribute(strColumn, strValue);
				return SaveDocument(objDoc, strFileName);
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.UpdateXML", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		/// <summary>
		/// Appends one row under the root, creating the file with that root when missing.
		/// </summary>
		bool AppendRow(string strFileName, string strRoot, string strTable, string strFields, string strValues)
		{
			try
			{
				XmlDocument objDoc = LoadDocument(strFileName);
				if (objDoc == null)
				{
					objDoc = new XmlDocument();
					objDoc.AppendChild(objDoc.CreateElement(strRoot));
				}
				objDoc.DocumentElement.AppendChild(CreateRow(objDoc, strTable, strFields.Split('~'), strValues.Split('~')));
				return SaveDocument(objDoc, strFileName);
			}
			catch (Exception ex)
			{
				new CustomException("Components.XMLParser.AppendRow", ex.Message, ex.StackTrace, strFileName);
				return false;
			}
		}

		/// <summary>
		/// An element with one attribute per field, in field order; a missing value is "".
		/// </summary>
		XmlElement CreateRow(XmlDocument objDoc, string strTable, string[] arrFields, string[] arrValues)
		{
			XmlElement objRow = objDoc.CreateElement(strTable);
			for (int i = 0; i < arrFields.Length; i++)
				objRow.SetAttribute(arrFields[i], i < arrValues.Length ? arrValues[i] : string.Empty);
			return objRow;
		}
		#endregion "Private Function"
	}
}
