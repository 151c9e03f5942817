/*
 * Moves a route's recorded transactions from the Work folder into timestamped files in the Export
 * folder, either for one departing stop or for the whole route at its end. DepartStop_Transfer and
 * EndRoute_Transfer each take one stamp. They first fold earlier Export files with the same prefix
 * into the newly stamped name, then move matching Transaction elements out of the Work XML through
 * TransferDiffData_Stop, which appends them one at a time with WriteDifferentialData before
 * removing them from the source. Delivery files are moved whole or appended through
 * MoveOrAppendFile, and stop images and call recordings are moved last. The public methods report
 * failure as false after building a CustomException instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.UIControls;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
namespace PELSANIA.TorreVan.PPC.PPCApp
{
	public class DataTransfer
	{
		/// <summary>
		/// Base folder prefix read once when the instance is created; every path below is built by
		/// plain string concatenation onto it, so it is used exactly as UIUtil.Location returns it.
		/// </summary>
		string strPath = UIUtil.Location;


		public DataTransfer()
		{
			
		}







		/// <summary>
		/// Exports the current stop: route transactions whose RouteID is Config.gvarROUTE_ID, stop
		/// transactions whose StopID is Config.gvarCustID, the delivery file for Config.gvarCustID,
		/// and that stop's image and call recordings. blnSync is not read. Returns false only if
		/// something throws directly in this method, since the called steps catch their own errors.
		/// </summary>
		public bool DepartStop_Transfer(bool blnSync)
		{
			//RouteTransactions_ROUTE_ID.XML            ->        RouteTransactions_ROUTE_ID_Date.XML

			try
			{
				DirectoryInfo objDir=new DirectoryInfo(strPath+"ABSXML_EU\\Export");
				// One stamp is shared by every file exported in this call, so they all carry the
				// same suffix.
				string strDTStamp="_"+Utilities.DateTimeString(true);
				// Replace inserts the route ID before the extension, e.g. route 7 gives
				// Work\RouteTransactions_7.xml; the Export name then gets the stamp the same way,
				// giving RouteTransactions_7_<stamp>.xml.
				string strRouteTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\RouteTransactions_.xml".Replace(".xml",Config.gvarROUTE_ID + ".xml"));
				string strRouteTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\RouteTransactions_.xml".Replace(".xml",Config.gvarROUTE_ID + ".xml"));
				strRouteTransactions_DestFile=strRouteTransactions_DestFile.Replace(".xml",strDTStamp + ".xml");
				// Earlier exports for this route still in Export are renamed to the new stamped
				// name, so the transactions appended below join them in one file; a file already
				// carrying that name is skipped by the path comparison.
				FileInfo[] objFiles=objDir.GetFiles("RouteTransactions_" + Config.gvarROUTE_ID + "*");
				foreach (FileInfo objFile in objFiles)
				{
					if(File.Exists(strPath + "ABSXML_EU\\Export\\" + objFile.Name) && strPath + "ABSXML_EU\\Export\\" + objFile.Name != strRouteTransactions_DestFile)
					{
						// Copy then delete acts as a rename; File.Copy without overwrite throws if
						// the destination already exists, which lands in the catch below.
						File.Copy(strPath + "ABSXML_EU\\Export\\" + objFile.Name,strRouteTransactions_DestFile);
						File.Delete(strPath + "ABSXML_EU\\Export\\" + objFile.Name);
					}
				}
				objFiles=null;
				// Moves Transaction elements whose RouteID matches, ignoring case, from the Work
				// file into the stamped Export file.
				TransferDiffData_Stop(strRouteTransactions_SourceFile,strRouteTransactions_DestFile,"Transaction","RouteID",Config.gvarROUTE_ID);



				//StopTransactions_ROUTE_ID.XML            ->        StopTransactions_ROUTE_ID_Date.XML
				string strStopTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_") + Config.gvarROUTE_ID + ".xml";
				string strStopTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\StopTransactions_") + Config.gvarROUTE_ID + ".xml";
				strStopTransactions_DestFile=strStopTransactions_DestFile.Replace(".xml",strDTStamp + ".xml");
				objFiles=objDir.GetFiles("StopTransactions_" + Config.gvarROUTE_ID + "*");
				foreach (FileInfo objFile in objFiles)
				{
					if(File.Exists(strPath + "ABSXML_EU\\Export\\" + objFile.Name)  && strPath + "ABSXML_EU\\Export\\" + objFile.Name != strStopTransactions_DestFile)
					{
						File.Copy(strPath + "ABSXML_EU\\Export\\" + objFile.Name,strStopTransactions_DestFile);
						File.Delete(strPath + "ABSXML_EU\\Export\\" + objFile.Name);
					}
				}
				objFiles=null;
				// Stop transactions are selected by matching the current customer ID against their
				// StopID attribute.
				TransferDiffData_Stop(strStopTransactions_SourceFile,strStopTransactions_DestFile,"Transaction","StopID",Config.gvarCustID);



				//DeliveryTransactions_StopID.XML            ->         DeliveryTransactions_StopID_Date.XML
				string strDeliveryTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_") + Config.gvarCustID + ".xml";
				string strDeliveryTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\DeliveryTransactions_") + Config.gvarCustID + ".xml";
				strDeliveryTransactions_DestFile=strDeliveryTransactions_DestFile.Replace(".xml",strDTStamp + ".xml");
				objFiles=objDir.GetFiles("DeliveryTransactions_" + Config.gvarCustID  + "*");
				foreach (FileInfo objFile in objFiles)
				{
					if(File.Exists(strPath + "ABSXML_EU\\Export\\" + objFile.Name) && strPath + "ABSXML_EU\\Export\\" + objFile.Name != strDeliveryTransactions_DestFile)
					{
						File.Copy(strPath + "ABSXML_EU\\Export\\" + objFile.Name,strDeliveryTransactions_DestFile);
						File.Delete(strPath + "ABSXML_EU\\Export\\" + objFile.Name);
					}
				}
				objFiles=null;
				// The delivery file is moved whole rather than filtered; its path is rebuilt from
				// the same stop ID and stamp as the rename above.
				TransferDiffData_DP_Stop(Config.gvarCustID,strDTStamp);



				// Passing the customer ID limits the image and recording moves to that one stop.
				Transfer_ImageVoiceFiles(strDTStamp,Config.gvarROUTE_ID,Config.gvarCustID);
				


				return true;

			}
			catch(Exception ex)
			{
				CustomException ce = new CustomException("PPCApp.DataTransfer.DepartStop_Transfer",ex.Message,ex.StackTrace,string.Empty);
				return false;
			}
		}






		/// <summary>
		/// Moves every strElementName element whose strFindName attribute equals strFindValue,
		/// ignoring case, from strFileName into strDestFileName, then rewrites the source without
		/// them and deletes it once its root is empty. A missing source counts as success. An
		/// element lacking the attribute yields an empty string, so it matches only an empty
		/// strFindValue.
		/// </summary>
		public bool TransferDiffData_Stop(string strFileName,string strDestFileName,string strElementName,string strFindName,string strFindValue)
		{
			int nIndex;
			XmlTextReader objReader = null;
			XmlDocument objDoc = null;
			XmlNodeList ndltTarget = null;
			XmlNode ndeTemp = null;
			XmlTextWriter objWriter = null;

			

			try
			{
				//Check for path availablility
				if (!File.Exists(strFileName))
				{
					return true;
				}

				//Create Doucment from XML
				using(StreamReader objXmlReader = new StreamReader(strFileName,System.Text.Encoding.Default))
				{
					objReader = new XmlTextReader(objXmlReader);
					objDoc = new XmlDocument();
					objDoc.Load(objReader);

					//Find the element based on given element name and find name & its value
					ndltTarget= objDoc.GetElementsByTagName(strElementName);
					// All matches are copied before any is removed, so a failed append returns
					// before the removal pass and leaves the source unchanged; matches already
					// appended stay in the destination.
					for(nIndex=0;nIndex<ndltTarget.Count;nIndex++)
					{
						ndeTemp=ndltTarget.Item(nIndex);
						if(((XmlElement)ndeTemp).GetAttribute(strFindName).ToLower() == strFindValue.ToLower())
						{
						
							//Write data to different file
							try
							{
								// Each match is appended separately, so the destination is
								// reopened and saved once per element.
								if(!WriteDifferentialData(strDestFileName,ndeTemp))
									return false;
							}
							catch
							{
								return false;
							}
						
						}
					
					}
					ndltTarget=null;

					//Remove the transferred elements from the source
					ndltTarget= objDoc.GetElementsByTagName(strElementName);
					// GetElementsByTagName returns a live list, so removing a node shifts the next
					// one into the current index, and nIndex-- revisits it. With matches at 0 and
					// 1, removing index 0 makes the old 1 the new 0, which the decrement checks
					// next.
					for(nIndex=0;nIndex<ndltTarget.Count;nIndex++)
					{
						ndeTemp=ndltTarget.Item(nIndex);
						
						if(((XmlElement)ndeTemp).GetAttribute(strFindName).ToLower() == strFindValue.ToLower())
						{
							try
							{
								// RemoveChild on the root accepts only direct children; a matching
								// element nested deeper makes it throw, which is returned as
								// failure.
								objDoc.DocumentElement.RemoveChild(ndeTemp);
								nIndex--;
							}
							catch
							{
								return false;
							}
						}
					}

					// The reader is closed before the same path is reopened for writing below.
					objReader.Close();

					//Saving...
					objWriter = null;
					objWriter=new XmlTextWriter(strFileName, System.Text.Encoding.Default);
					// WriteRaw writes the document's markup as it stands, without adding an XML
					// declaration.
					objWriter.WriteRaw(objDoc.InnerXml);
					objWriter.Close();


					// Once the root has no children left the emptied work file is removed, so a
					// later call finds no file and returns true at once.
					if(objDoc.DocumentElement.ChildNodes.Count==0)
						File.Delete(strFileName);
					objDoc=null;


				}


				return true;
			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.TransferDiffData_Stop",ex.Message,ex.StackTrace,strErrMsg);
				return false;
			}
			
		}





		/// <summary>
		/// Appends one node to the Transactions file at strFileName, creating the file with a
		/// Transactions root if it is missing; otherwise it loads the file, deep-imports the node
		/// and saves the whole document back. Three matches arriving in turn create the file with
		/// one Transaction, then twice load it, add one and save.
		/// </summary>
		private bool WriteDifferentialData(string strFileName, XmlNode node)
		{
			XmlTextWriter objWriterNew=null;
			XmlTextReader objReader = null;

			XmlDocument objDoc;
			XmlNode ndeNew;
			XmlTextWriter objWriter=null;

			

			try
			{
				if(!File.Exists(strFileName))
				{
					objWriterNew=null;
					objWriterNew=new XmlTextWriter(strFileName, System.Text.Encoding.Default);
					objWriterNew.WriteStartElement("Transactions");
					// The node's markup is written raw, so the writer neither re-encodes nor
					// checks it.
					objWriterNew.WriteRaw(node.OuterXml);
					objWriterNew.WriteEndElement();	
					objWriterNew.Close();
				}
				else
				{
					//Create Doucment from XML
					using(StreamReader objXmlReader = new StreamReader(strFileName,System.Text.Encoding.Default))
					{
						objReader = new XmlTextReader(objXmlReader);
						objDoc = new XmlDocument();
						objDoc.Load(objReader);
						// ImportNode makes a deep copy owned by this document; the source document
						// keeps its node, so callers remove it themselves.
						ndeNew=objDoc.ImportNode(node,true);

						objDoc.DocumentElement.AppendChild(ndeNew);

						objReader.Close();

						objWriter=null;
						objWriter=new XmlTextWriter(strFileName, System.Text.Encoding.Default);
						objWriter.WriteRaw(objDoc.InnerXml);
						objWriter.Close();
						objDoc=null;


					}
				}
				


				return true;
			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldSaveErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.WriteDifferentialData",ex.Message,ex.StackTrace,strErrMsg);
				return false;
			}
		}






		/// <summary>
		/// Returns the XML of the DataSet that XMLParser.LoadXML builds from the file, or an empty
		/// string when that DataSet is null, has no tables, or anything throws.
		/// </summary>
		private string GenerateXMLString(string strFileName)
		{
			string strRet = string.Empty;
			XMLParser objXmlParser = new XMLParser();
			
			try
			{
				DataSet objDS;
				objDS = objXmlParser.LoadXML(strFileName);

				if (objDS != null && objDS.Tables.Count > 0)
				{
					strRet = objDS.GetXml();
				}
				objDS = null;
				return strRet;

			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.GenerateXMLString",ex.Message,ex.StackTrace,strErrMsg);
				return string.Empty;
			}
			finally
			{
				objXmlParser =null;
			}			
		}



		/// <summary>
		/// Moves the whole delivery file for one stop into Export under the stop ID plus the stamp.
		/// If that target already exists, the records are appended to it instead.
		/// </summary>
		private bool TransferDiffData_DP_Stop(string strStopID,string strDTStamp)
		{
			try
			{
				//DeliveryTransactions_	StopID	.XML            ->         DeliveryTransactions_	StopID	_Date.XML
				string strDeliveryTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_") + strStopID + ".xml";
				string strDeliveryTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\DeliveryTransactions_") + strStopID + strDTStamp + ".xml";
				if(File.Exists(strDeliveryTransactions_SourceFile))
				{
					return MoveOrAppendFile(strDeliveryTransactions_SourceFile,strDeliveryTransactions_DestFile);
				}
				// A stop without a delivery file counts as success.
				return true;

			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.TransferDiffData_DP_Stop",ex.Message,ex.StackTrace,strErrMsg);
				return false;
			}
		}

		/// <summary>
		/// Does a plain move when the destination is free. Otherwise each child of the source root
		/// is appended to the destination one at a time, and the source is deleted only after all
		/// succeed, so a failed append leaves it in Work. Exceptions are not caught here and reach
		/// the caller's handler.
		/// </summary>
		private bool MoveOrAppendFile(string strSourceFile,string strDestFile)
		{
			if(!File.Exists(strDestFile))
			{
				File.Move(strSourceFile,strDestFile);
				return true;
			}
			XmlDocument objDoc = new XmlDocument();
			using(StreamReader objXmlReader = new StreamReader(strSourceFile,System.Text.Encoding.Default))
			{
				objDoc.Load(new XmlTextReader(objXmlReader));
			}
			// Child nodes include any comments or text directly under the root, and each is
			// appended like an element.
			foreach(XmlNode ndeChild in objDoc.DocumentElement.ChildNodes)
			{
				if(!WriteDifferentialData(strDestFile,ndeChild))
					return false;
			}
			File.Delete(strSourceFile);
			return true;
		}






		/// <summary>
		/// Moves each selected stop's Work\Stop_&lt;id&gt;.png and each of its calls'
		/// Work\Call_&lt;id&gt;.wav to Export with the stamp before the extension, skipping files
		/// that do not exist. Stops come from Stops_&lt;route&gt;.xml; an empty strStopID selects
		/// every stop, otherwise only the row with that ID.
		/// </summary>
		private bool Transfer_ImageVoiceFiles(string strDTStamp,string strRouteID,string strStopID)
		{
			string strFilter = string.Empty;
			if(strStopID!=string.Empty)
			{
				// Single quotes are doubled so the ID stays one string literal in the
				// DataTable.Select expression, e.g. A'1 becomes ID='A''1'.
				strFilter = "ID='" + strStopID.Replace("'","''") + "'";
			}
			string strStop_XMLFile = UIUtil.FileName("ABSXML_EU\\Stops_") + strRouteID + ".xml";

			string strImage_SourceFile=string.Empty;
			string strImage_DestFile=string.Empty;

			string strSound_SourceFile=string.Empty;
			string strSound_DestFile=string.Empty;
			string strCallID=string.Empty;

			XMLParser objMyParser = new XMLParser();
			DataSet myXml;


			
			try
			{
				myXml=objMyParser.LoadXML(strStop_XMLFile);
				
				foreach(DataRow drStop in myXml.Tables["Stop"].Select(strFilter))
				{
					// The parameter is reused to hold each row's own ID.
					strStopID=drStop["ID"].ToString();
					strImage_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\Stop_") + strStopID + ".png";
					strImage_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\Stop_") + strStopID + strDTStamp + ".png";
					if(File.Exists(strImage_SourceFile))
					{
						// File.Move throws if the destination exists, which ends the loop through
						// the catch, with earlier moves already done.
						File.Move(strImage_SourceFile,strImage_DestFile);
					}
					// Calls are reached through two relations, Stop_Calls then Calls_Call, so a
					// stop without such child rows moves no recordings.
					foreach(DataRow drCallsChildRow in drStop.GetChildRows("Stop_Calls"))
					{
						foreach(DataRow drChildRow in drCallsChildRow.GetChildRows("Calls_Call"))
						{
							strCallID=drChildRow["ID"].ToString();
							strSound_SourceFile = UIUtil.FileName("ABSXML_EU\\Work\\Call_") + strCallID + ".wav";
							strSound_DestFile = UIUtil.FileName("ABSXML_EU\\Export\\Call_") + strCallID + strDTStamp + ".wav";

							if(File.Exists(strSound_SourceFile))
							{
								File.Move(strSound_SourceFile,strSound_DestFile);
							}
						}
					}
				}

				
				return true;
			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.Transfer_ImageVoiceFiles",ex.Message,ex.StackTrace,strErrMsg);
				return false;
			}
		}







		/// <summary>
		/// Exports the whole route at its end: route transactions as in DepartStop_Transfer, stop
		/// transactions and delivery files for every stop in the route's stops file, and the images
		/// and recordings of all stops. blnSync is not read.
		/// </summary>
		public bool EndRoute_Transfer(bool blnSync)
		{

			try
			{
				DirectoryInfo objDir=new DirectoryInfo(strPath+"ABSXML_EU\\Export");
				string strDTStamp="_"+Utilities.DateTimeString(true);

				//RouteTransactions_ROUTE_ID.XML            ->        RouteTransactions_ROUTE_ID_Date.XML
				string strRouteTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\RouteTransactions_.xml".Replace(".xml",Config.gvarROUTE_ID + ".xml"));
				string strRouteTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\RouteTransactions_.xml".Replace(".xml",Config.gvarROUTE_ID + ".xml"));
				strRouteTransactions_DestFile=strRouteTransactions_DestFile.Replace(".xml",strDTStamp + ".xml");
				FileInfo[] objFiles=objDir.GetFiles("RouteTransactions_" + Config.gvarROUTE_ID + "*");
				foreach (FileInfo objFile in objFiles)
				{
					if(File.Exists(strPath + "ABSXML_EU\\Export\\" + objFile.Name) && strPath + "ABSXML_EU\\Export\\" + objFile.Name != strRouteTransactions_DestFile)
					{
						File.Copy(strPath + "ABSXML_EU\\Export\\" + objFile.Name,strRouteTransactions_DestFile);
						File.Delete(strPath + "ABSXML_EU\\Export\\" + objFile.Name);
					}
				}
				objFiles=null;
				TransferDiffData_Stop(strRouteTransactions_SourceFile,strRouteTransactions_DestFile,"Transaction","RouteID",Config.gvarROUTE_ID);
				
				//StopTransactions_ROUTE_ID.XML            ->        StopTransactions_ROUTE_ID_Date.XML
				string strStopTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_") + Config.gvarROUTE_ID + ".xml";
				string strStopTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\StopTransactions_") + Config.gvarROUTE_ID + ".xml";
				strStopTransactions_DestFile=strStopTransactions_DestFile.Replace(".xml",strDTStamp + ".xml");
				objFiles=objDir.GetFiles("StopTransactions_" + Config.gvarROUTE_ID + "*");
				foreach (FileInfo objFile in objFiles)
				{
					if(File.Exists(strPath + "ABSXML_EU\\Export\\" + objFile.Name) && strPath + "ABSXML_EU\\Export\\" + objFile.Name != strStopTransactions_DestFile)
					{
						File.Copy(strPath + "ABSXML_EU\\Export\\" + objFile.Name,strStopTransactions_DestFile);
						File.Delete(strPath + "ABSXML_EU\\Export\\" + objFile.Name);
					}
				}
				objFiles=null;
				// Filters the stop transactions once per stop of the route instead of by the
				// current customer ID.
				TransferDiffData_Stop_Route(Config.gvarROUTE_ID,strStopTransactions_SourceFile,strStopTransactions_DestFile);

				

				//DeliveryTransactions_StopID.XML            ->         DeliveryTransactions_StopID_Date.XML
				string strDeliveryTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_") + Config.gvarCustID + ".xml";
				string strDeliveryTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\DeliveryTransactions_") + Config.gvarCustID + ".xml";
				strDeliveryTransactions_DestFile=strDeliveryTransactions_DestFile.Replace(".xml",strDTStamp + ".xml");
				// The rename of earlier delivery exports still uses the current customer ID, so
				// only that stop's older Export file is folded into the new stamped name.
				objFiles=objDir.GetFiles("DeliveryTransactions_" + Config.gvarCustID  + "*");
				foreach (FileInfo objFile in objFiles)
				{
					if(File.Exists(strPath + "ABSXML_EU\\Export\\" + objFile.Name) && strPath + "ABSXML_EU\\Export\\" + objFile.Name != strDeliveryTransactions_DestFile)
					{
						File.Copy(strPath + "ABSXML_EU\\Export\\" + objFile.Name,strDeliveryTransactions_DestFile);
						File.Delete(strPath + "ABSXML_EU\\Export\\" + objFile.Name);
					}
				}
				objFiles=null;
				TransferDiffData_DP_Route(Config.gvarROUTE_ID,strDTStamp);

				//MoveImage
				Transfer_ImageVoiceFiles(strDTStamp,Config.gvarROUTE_ID,string.Empty);



				return true;

			}
			catch(Exception ex)
			{
				CustomException ce = new CustomException("PPCApp.DataTransfer.EndRoute_Transfer",ex.Message,ex.StackTrace,string.Empty);
				return false;
			}
		}













		/// <summary>
		/// Runs TransferDiffData_Stop once for each Stop row in the route's stops file, moving the
		/// Transaction elements whose StopID matches that row. Each call re-reads and rewrites the
		/// work file, and once it empties and is deleted, the remaining calls return true at once.
		/// </summary>
		public bool TransferDiffData_Stop_Route(string strRouteID,string strStop_FileName,string strStop_strExFileName)
		{
			string strStopId;
			string strFileName;
			XMLParser objMyParser = new XMLParser();


			
			try
			{
				strFileName = UIUtil.FileName("ABSXML_EU\\Stops_") + strRouteID + ".xml";
				strStopId=string.Empty;


				// LoadXML with a table name returns that DataTable, whose ID column supplies the
				// stop IDs.
				DataTable myXml = objMyParser.LoadXML(strFileName,"Stop");
				foreach(DataRow dr in myXml.Rows)
				{
					strStopId=dr["ID"].ToString();
					TransferDiffData_Stop(strStop_FileName,strStop_strExFileName,"Transaction","StopID",strStopId);
				}


				
				return true;

			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.TransferDiffData_Stop_Route",ex.Message,ex.StackTrace,strErrMsg);
				return false;
			}



		}






		/// <summary>
		/// Moves or appends the delivery file of each stop in the route's stops file to Export
		/// under that stop's ID and the stamp, skipping stops without one. The first failed append
		/// returns false and leaves the files of later stops in Work.
		/// </summary>
		private bool TransferDiffData_DP_Route(string strRouteID,string strDTStamp)
		{
			string strFileName;
			string strDeliveryTransactions_SourceFile;
			string strDeliveryTransactions_DestFile;
			string strStopID;
			XMLParser objMyParser = new XMLParser();
			
			try
			{
				strFileName = UIUtil.FileName("ABSXML_EU\\Stops_") + strRouteID + ".xml";
				strDeliveryTransactions_SourceFile=string.Empty;
				strDeliveryTransactions_DestFile=string.Empty;
				strStopID=string.Empty;

				DataTable myXml = objMyParser.LoadXML(strFileName,"Stop");
				foreach (DataRow myRow in myXml.Rows)
				{
					strStopID=myRow["ID"].ToString();
					//DeliveryTransactions_	StopID	.XML            ->         DeliveryTransactions_	StopID	_Date.XML
					strDeliveryTransactions_SourceFile=UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_") + strStopID + ".xml";
					strDeliveryTransactions_DestFile=UIUtil.FileName("ABSXML_EU\\Export\\DeliveryTransactions_") + strStopID + strDTStamp + ".xml";
					if(File.Exists(strDeliveryTransactions_SourceFile))
					{
						if(!MoveOrAppendFile(strDeliveryTransactions_SourceFile,strDeliveryTransactions_DestFile))
							return false;
					}
				}

				return true;

			}
			catch(Exception ex)
			{
				string strErrMsg = Config.gvardrResource["vldErr"].ToString();
				CustomException ce = new CustomException("PPCApp.DataTransfer.TransferDiffData_DP_Route",ex.Message,ex.StackTrace,strErrMsg);
				return false;
			}
		}
	}
}
