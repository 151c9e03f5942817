/*
 * Downloads route data for one plant and device from a web service through a
 * PELSANIARouteAssistant proxy, stores it on disk as XML files under FolderName, and uploads
 * collected trip data back through the same proxy. DownloadRouteData copies the response strings
 * into instance fields, then ImportRouteFiles and ImportFiles split the record-based blocks into
 * one file per record (naming them with PartFileName and writing them with WriteDifferentialData),
 * while WriteRawXML stores the remaining blocks whole. The import methods set ImportencodingType
 * before WriteDifferentialData reads it, so that order must be kept. FolderName and WSTimeOut must
 * be set before any call, and results come back as status strings rather than exceptions.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Components.SyncData;

namespace PELSANIA.TorreVan.PPC.Components
{
	public class WebService 
	{

		/// <summary>
		/// Route through ContactCategory hold the XML blocks from the latest download; null
		/// response fields are stored as empty strings, so the later Replace and IndexOf calls
		/// never receive null.
		/// </summary>
		string Route;
		string Stop;
		string DeliveryNotes;
		string Call;
		string BussHours;
		string Config;
		string Reason;
		string ProvisionGrps;
		string ContactCategory;
		/// <summary>
		/// Status number from the latest download response; only 0 leads to files being written.
		/// </summary>
		int StatusCode;
		/// <summary>
		/// Base folder that FileName combines with every file name; it is null until the FolderName
		/// property is set.
		/// </summary>
		string _FolderName;
		/// <summary>
		/// Copied into the proxy's Timeout before each download and upload; it is 0 until WSTimeOut
		/// is set.
		/// </summary>
		int _WSTimeOut;
		/// <summary>
		/// Controls the trace CustomException constructions, but the exception handlers construct a
		/// detailed CustomException whether or not it is set.
		/// </summary>
		bool _blnDebug;
		/// <summary>
		/// Text that appears before "&lt;ImportData&gt;" in the last block handled by
		/// ImportRouteFiles or ImportFiles; WriteDifferentialData writes it at the start of every
		/// split file.
		/// </summary>
		string ImportencodingType;
		#region "Constructor"
		/// <summary>
		/// Leaves FolderName null, WSTimeOut 0 and isDebug false, so callers set the properties
		/// before downloading or uploading.
		/// </summary>
		public WebService()
		{

		}
		#endregion "Construction"
		
		/// <summary>
		/// Returns a status string. It is "OperationCompleted" only after all nine files are
		/// written, a service-status name for codes 1 to 4, a "WSOPI...Empty" code for the first
		/// file step that fails, and "WSOperationAccessService" if anything throws.
		/// </summary>
		public string DownloadRouteData(string PlantID,string DeviceID,string appVersion,string WSURL)
		{
			string strWSProcess;
			string strFileName;

			if (_blnDebug)
			{
				// Each trace object is built and discarded at once, so whatever it does happens
				// inside its constructor.
				new CustomException ("Import Calling Started","");
			}

			if (this._blnDebug ) { new CustomException("Object of PELSANIARouteAssistant created", "PELSANIARouteAssistant oPELSANIARouteAssistant;"); }  			
			PELSANIARouteAssistant oPELSANIARouteAssistant = new PELSANIARouteAssistant();
			if (this._blnDebug ) { new CustomException("Object of PELSANIARouteAssistant Instantiated", "oPELSANIARouteAssistant = new PELSANIARouteAssistant();");}  

			if (this._blnDebug ) { new CustomException("Object of DownloadRouteData Created", "DownloadRouteData oDownloadRouteData ;"  ); }  
			DownloadRouteData oDownloadRouteData = new DownloadRouteData();
			if (this._blnDebug ) { new CustomException("Object of DownloadRouteData Instantiated", "oDownloadRouteData = new DownloadRouteData();" ); }  
			
			ImportData oImportData;
		
			try
			{
				if (this._blnDebug ) { new CustomException("Values assign to local variable: PlantID--DeviceID--appVersion:: ",PlantID + "--" + DeviceID + "--" + appVersion); }  
				oDownloadRouteData.plantID = PlantID;					
				oDownloadRouteData.deviceID = DeviceID;					
				oDownloadRouteData.version = appVersion;	
				if (this._blnDebug ) { new CustomException("Values assigned to oDownloadRouteData: oDownloadRouteData.plantID --oDownloadRouteData.deviceID--oDownloadRouteData.version :: ",oDownloadRouteData.plantID + "--" + oDownloadRouteData.deviceID + "--" + oDownloadRouteData.version); }  

				oPELSANIARouteAssistant.Url = WSURL;
				if (this._blnDebug ) { new CustomException("oPELSANIARouteAssistant.Url = ", oPELSANIARouteAssistant.Url); }  
				oPELSANIARouteAssistant.Timeout = _WSTimeOut;
				if (this._blnDebug ) { new CustomException("oPELSANIARouteAssistant.Timeout = ", oPELSANIARouteAssistant.Timeout.ToString()); }  	

				if (this._blnDebug ) { new CustomException("Object of ImportData Created", "ImportData oImportData "); }  
				oImportData = new ImportData();
				if (this._blnDebug ) { new CustomException("Object of ImportData Instantiated", "oImportData = new ImportData()"); }  

				if (this._blnDebug ) { new CustomException("Import Web service called will now start after this line",""); }  
				// This call replaces the ImportData built just above, so that earlier instance is
				// never used.
				oImportData = oPELSANIARouteAssistant.downloadRouteData(oDownloadRouteData);
				if (this._blnDebug ) { new CustomException("Import Web service called will Ended",""); }  

				// A null response returns "WSOPObjectNull" without touching the stored fields, so
				// they keep the values from any earlier download.
				if (oImportData == null ) 
				{
					if (this._blnDebug ) { new CustomException("Null Object received",""); }  
					strWSProcess = "WSOPObjectNull";
				}
				else
				{
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service Stated now",""); }  
					
					// Null becomes empty. For an empty route block, IndexOf("<ImportData>")
					// returns -1 in ImportRouteFiles, Substring throws, and the result is
					// "WSOPIRouteEmpty".
					if (oImportData.routeXml == null)
					{
						Route = string.Empty;
					}
					else
					{
						Route = oImportData.routeXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:Route: ",Route); }  

					if (oImportData.stopsRouteIDXml == null)
					{
						Stop = string.Empty;
					}
					else
					{
						Stop = oImportData.stopsRouteIDXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:Stop: ",Stop); }  
					
					
					if (oImportData.deliveryPointStopIdXml == null)
					{
						DeliveryNotes = string.Empty;
					}
					else
					{
						DeliveryNotes = oImportData.deliveryPointStopIdXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:DeliveryNotes: ",DeliveryNotes); }  
					
					
					
					if (oImportData.callCallIDXml == null)
					{
						Call = string.Empty;
					}
					else
					{
						Call = oImportData.callCallIDXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:Call : ",Call); }  
					
					
					if (oImportData.bussHoursXml == null)
					{
						BussHours = string.Empty;
					}
					else
					{
						BussHours = oImportData.bussHoursXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:BussHours: ",BussHours); }  
					
					
					if (oImportData.configXml == null)
					{
						Config = string.Empty;
					}
					else
					{
						Config = oImportData.configXml; 
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:Config : ",Config); }  
					
					
					if (oImportData.reasoncodesXml == null)
					{
						Reason = string.Empty;
					}
					else
					{
						Reason = oImportData.reasoncodesXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:Reason : ",Reason); }  
					
					if (oImportData.provisiongroupsXml == null)
					{
						ProvisionGrps = string.Empty;
					}
					else
					{
						ProvisionGrps = oImportData.provisiongroupsXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:ProvisionGrps : ",ProvisionGrps); }  
					
					if (oImportData.contactCategoriesXml == null)
					{
						ContactCategory = string.Empty;
					}
					else
					{
						ContactCategory = oImportData.contactCategoriesXml;
					}
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:ContactCategory : ",ContactCategory); }  
					
					// Any status other than 0 to 4 ends up in the final else branch as
					// "OperationFailed".
					StatusCode = oImportData.statusCode;
					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed:StatusCode : ",StatusCode.ToString()); }  

					if (this._blnDebug ) { new CustomException("Assignment to local variable from web service completed",""); }  

					
					bool blnInsertFile = false;

					// The steps run in a fixed order and return at the first failure. Files
					// written by earlier steps stay on disk, and later files are not refreshed.
					if(StatusCode == 0)
					{
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Route file-->"); }  
						strFileName = FileName("RouteData.xml");
						// Route records are split on the "Route" element and keyed by its ID
						// attribute. For example, ID="42" becomes Route_42.xml, and the attribute
						// is removed from the written copy.
						blnInsertFile = this.ImportRouteFiles(strFileName,Route,"Route","ID");
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIRouteEmpty";
							return strWSProcess;
						}

						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Stop file-->"); }  
						strFileName = FileName("StopData.xml");
						// Each StopData element with RouteID="7" writes Stops_7.xml, which holds
						// the element's inner XML wrapped in a Stops element.
						blnInsertFile = this.ImportFiles(strFileName,Stop,"StopData","RouteID","Stops","Stops");
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIStopEmpty";
							return strWSProcess;
						}
						
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Delivery file-->"); }  
						strFileName = FileName("DeliveryData.xml");
						// With an empty root name no wrapper is written, so
						// DeliveryNotes_<StopID>.xml holds only the element's children.
						blnInsertFile = this.ImportFiles(strFileName,DeliveryNotes,"DelNotesData","StopID","DeliveryNotes",System.String.Empty);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIDeliveryEmpty";
							return strWSProcess;
						}

						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Call file-->"); }  
						strFileName = FileName("CallData.xml");
						// Files are keyed by CallID, giving Call_<CallID>.xml.
						blnInsertFile = this.ImportFiles(strFileName,Call,"CallData","CallID","Call",System.String.Empty);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPICallEmpty";
							return strWSProcess;
						}
						
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Bussiness Hour file-->"); }  
						strFileName = FileName("BussHoursData.xml");
						// Files are keyed by StopID, giving BussHours_<StopID>.xml.
						blnInsertFile = this.ImportFiles(strFileName,BussHours,"BussHoursData","StopID","BussHours",System.String.Empty);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIBussEmpty";
							return strWSProcess;
						}
						
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Config file-->"); }  
						strFileName = FileName("Config.xml");
						// Config, reasons, provision groups and contact categories are stored as
						// single files with backslashes removed. An empty block still produces an
						// empty file and counts as success.
						Config = Config.Replace(@"\",string.Empty);
						blnInsertFile = WriteRawXML(strFileName,Config);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIConfigEmpty";
							return strWSProcess;
						}
						
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Adj Reason file-->"); }  
						strFileName = FileName("AdjReason.xml");
						Reason = Reason.Replace(@"\",string.Empty);
						blnInsertFile = WriteRawXML(strFileName,Reason);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIAdjReasonEmpty";
							return strWSProcess;
						}
						
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","Prov Group file-->"); }  
						strFileName = FileName("Provisiongroup.xml");
						//Replace the \ with an empty value, it throws an error while inserting the xml file
						ProvisionGrps = ProvisionGrps.Replace (@"\",string.Empty);
						blnInsertFile = WriteRawXML(strFileName,ProvisionGrps);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIProviGrpEmpty";
							return strWSProcess;
						}
						
						if (this._blnDebug ) { new CustomException("Generating of Data files started ","ContactCategory file-->"); }  
						strFileName = FileName("ContactCategory.xml");
						ContactCategory = ContactCategory.Replace(@"\",string.Empty);
						blnInsertFile = WriteRawXML(strFileName,ContactCategory);
						if(blnInsertFile == false )
						{
							strWSProcess = "WSOPIContactCatEmpty";
							return strWSProcess;
						}

						if (this._blnDebug ) { new CustomException("Function end. ", " Result return -->OperationCompleted"); }  
						// Reached only when every one of the nine file steps returned true.
						strWSProcess = "OperationCompleted";

					}
					else if(StatusCode.Equals(1))
					{
						if (this._blnDebug ) { new CustomException("Function end. ", " Result return -->PlantUnknown"); }  
						strWSProcess = "PlantUnknown";
					}
					else if(StatusCode.Equals(2))
					{
						if (this._blnDebug ) { new CustomException("Function end. ", " Result return -->DeviceUnknown"); }  
						strWSProcess = "DeviceUnknown";
					}
					else if(StatusCode.Equals(3))
					{
						if (this._blnDebug ) { new CustomException("Function end. ", " Result return -->DeviceNotAssigned"); }  
						strWSProcess = "DeviceNotAssigned";
					}
					else if(StatusCode.Equals(4))
					{
						if (this._blnDebug ) { new CustomException("Function end. ", " Result return -->NoNewInformation"); }  
						strWSProcess = "NoNewInformation";
					}
					else
					{
						if (this._blnDebug ) { new CustomException("Function end. ", " Result return -->OperationFailed"); }  
						strWSProcess = "OperationFailed";						
					}
				}
			}
			catch(System.Net.WebException wsex)
			{
				new CustomException("Components.Webservice.DownloadRouteData", wsex.Message, wsex.StackTrace, "Exception occured while accessing webservice");
				strWSProcess = "WSOperationAccessService";
			}
			catch(Exception ex)
			{
				if (this._blnDebug ) { new CustomException("Components.Webservice.DownloadRouteData", "Error occurred while accessing the web service. Please check the availability of internet or web service. Now in the Exception block"); }  
				new CustomException("Components.Webservice.DownloadRouteData", ex.Message, ex.StackTrace, "Exception occured while accessing webservice");
				strWSProcess = "WSOperationAccessService";
			}

			return strWSProcess;
		}

		/// <summary>
		/// Deletes the combined files, the per-record split files found by wildcard, and
		/// ABSXML_EU\TravelMinutes.xml. It returns "done", or "DeleteFailed" on the first
		/// exception, which leaves the remaining files in place.
		/// </summary>
		string DeleteAllFiles1()
		{
			string strFileName=string.Empty;
			try
			{
				strFileName = FileName("RouteData.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("StopData.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);
			
				strFileName = FileName("DeliveryData.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("CallData.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("BussHoursData.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("Config.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);
				
				strFileName = FileName("AdjReason.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("Provisiongroup.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("ContactCategory.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				int j = 0;
				// GetFiles matches names inside FolderName only, without subfolders. It throws if
				// FolderName is null or missing, which lands in the catch.
				string[] files = System.IO.Directory.GetFiles(FolderName,"Route_*");
				for (j = 0;j < files.Length ;j++ )
				{
					if (System.IO.File.Exists(files[j]))
					{
						System.IO.File.Delete(files[j]);
					}
				}
				
				string[] filea = System.IO.Directory.GetFiles(FolderName,"Stops_*");
				for (j = 0;j < filea.Length ;j++ )
				{
					if (System.IO.File.Exists(filea[j]))
					{
						System.IO.File.Delete(filea[j]);
					}
				}

				// "Delivery*" also matches DeliveryData.xml and the DeliveryNotes_ files, and
				// "Call*" matches CallData.xml as well as the Call_ files.
				string[] fileb = System.IO.Directory.GetFiles(FolderName,"Delivery*");
				for (j = 0;j < fileb.Length ;j++ )
				{
					if (System.IO.File.Exists(fileb[j]))
					{
						System.IO.File.Delete(fileb[j]);
					}
				}

				string[] filec = System.IO.Directory.GetFiles(FolderName,"Call*");
				for (j = 0;j < filec.Length ;j++ )
				{
					if (System.IO.File.Exists(filec[j]))
					{
						System.IO.File.Delete(filec[j]);
					}
				}

				string[] filed = System.IO.Directory.GetFiles(FolderName,"Buss*");
				for (j = 0;j < filed.Length ;j++ )
				{
					if (System.IO.File.Exists(filed[j]))
					{
						System.IO.File.Delete(filed[j]);
					}
				}
				
				string[] filee = System.IO.Directory.GetFiles(FolderName,"Provision_*");
				for (j = 0;j < filee.Length ;j++ )
				{
					if (System.IO.File.Exists(filee[j]))
					{
						System.IO.File.Delete(filee[j]);
					}
				}
				
				strFileName = FileName("Config.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);
				
				strFileName = FileName("AdjReason.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);
				
				strFileName = FileName("Provisiongroup.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				strFileName = FileName("ContactCategory.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);


				// Builds a path in an ABSXML_EU subfolder of FolderName; only that one file is
				// removed there.
				strFileName = FileName(@"ABSXML_EU\TravelMinutes.xml");
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);


				// Reached only if every delete and directory listing succeeded.
				return "done";
			}
			catch(Exception ex)
			{
				new CustomException("Components.Webservice.DownloadRouteData", ex.Message, ex.StackTrace, "Exception occured while accessing webservice");
				return "DeleteFailed";
			}

		}


		/// <summary>
		/// Returns "Y" only when the service answers exactly "Y". Any other answer, including null,
		/// gives "N", and any exception gives "WSOperationAccessService". StopId lines up with
		/// Signature and CallId with Voice by position.
		/// </summary>
		public string UploadData(string PlantID,string DeviceID,string appVersion,string WSURL,string routeId,
			string routeXML,string stopXML,string deliveryXML,string[] StopId,byte[][] Signature,string[] CallId,byte[][] Voice)
		{
			string strwstatus;
			
			if (_blnDebug)
			{
				new CustomException ("Export Calling Started","");
			}

			if (this._blnDebug ) { new CustomException("Object of PELSANIARouteAssistant created", "PELSANIARouteAssistant oPELSANIARouteAssistant;"); }  
			PELSANIARouteAssistant oPELSANIARouteAssistant = new PELSANIARouteAssistant();
			if (this._blnDebug ) { new CustomException("Object of PELSANIARouteAssistant Instantiated", "oPELSANIARouteAssistant = new PELSANIARouteAssistant();");}  

			SyncTransData oSyncTransData = new SyncTransData();
			if (this._blnDebug ) { new CustomException("Object of SyncTransData Instantiated", "SyncTransData oSyncTransData = new SyncTransData();");}  
			

			try
			{
				#region "Side channel part"
				// Code is re-used from downloading
				oPELSANIARouteAssistant.Timeout = _WSTimeOut;
				if (this._blnDebug ) { new CustomException("oPELSANIARouteAssistant.Timeout = ", oPELSANIARouteAssistant.Timeout.ToString()); }  
				// Same proxy setup as the download, so WSTimeOut and the URL apply to both
				// directions.
				oPELSANIARouteAssistant.Url = WSURL;
				if (this._blnDebug ) { new CustomException("oPELSANIARouteAssistant.Url = ", oPELSANIARouteAssistant.Url); }  
				#endregion "Side channel part"
				
				// The arrays are handed to the request object as they are; no length check pairs
				// the IDs with their byte arrays.
				oSyncTransData.voice = Voice;
				oSyncTransData.signature = Signature;
				oSyncTransData.stopXML = stopXML;
				oSyncTransData.stopID = StopId;
				oSyncTransData.routeXML = routeXML;
				oSyncTransData.plantID = PlantID;
				oSyncTransData.deviceID = DeviceID;
				oSyncTransData.deliveryXML = deliveryXML;
				oSyncTransData.callID = CallId;
				if (this._blnDebug ) { new CustomException("SyncTransData.stopXML = ", oSyncTransData.stopXML); }  
				if (this._blnDebug ) { new CustomException("SyncTransData.routeXML = ", oSyncTransData.routeXML); }  
				if (this._blnDebug ) { new CustomException("SyncTransData.plantID = ", oSyncTransData.plantID); }  
				if (this._blnDebug ) { new CustomException("SyncTransData.deviceID = ", oSyncTransData.deviceID); }  
				if (this._blnDebug ) { new CustomException("SyncTransData.deliveryXML = ", oSyncTransData.deliveryXML); }  


				if (this._blnDebug ) { new CustomException("Export Web service called will now start after this line",""); }  
				// Any exception from the service call is caught below, so callers never see an
				// exception from UploadData.
				strwstatus = oPELSANIARouteAssistant.uploadData(oSyncTransData);
				if (this._blnDebug ) { new CustomException("Export Web service ended with Status",strwstatus); }  

				if(strwstatus == "Y")
					return "Y";
				else
					return "N";


			}
			catch(System.Net.WebException wsex)
			{
				new CustomException("Components.Webservice.UploadData", wsex.Message, wsex.StackTrace, "Exception occured while accessing export webservice");
				return "WSOperationAccessService";
			}
			catch(Exception ex)
			{
				if (this._blnDebug ) { new CustomException("Exception Occurred in Export Web Service. Now in the Exception block. ", ""); }  
				new CustomException("Components.Webservice.UploadData", ex.Message, ex.StackTrace, "Exception occured while accessing export webservice");
				return "WSOperationAccessService";
			}
			finally
			{
				// Clearing the locals happens on every path, after the return value has already
				// been decided.
				oSyncTransData = null;
				oPELSANIARouteAssistant = null;
			}				
		}

		/// <summary>
		/// Splits a block into one file per strElementName element, named by its strFindName
		/// attribute. It writes each element's outer XML without that attribute, then deletes the
		/// combined file. It returns false on any failure, including a missing "&lt;ImportData&gt;"
		/// marker.
		/// </summary>
		bool ImportRouteFiles(string strFileName,string strXML,string strElementName,string strFindName)
		{
			int i;
			string strFileVal = string.Empty;

			try
			{
				// Backslashes are removed before parsing, so the combined file and every split
				// file are written without them.
				strXML = strXML.Replace(@"\","");
				int startIndex = strXML.IndexOf("<ImportData>");
				// Keeps everything before "<ImportData>" (for example an XML declaration) so that
				// each split file can begin with the same text.
				ImportencodingType = strXML.Substring (0,startIndex);
				//Write the whole Complete XML
				WriteRawXML(strFileName,strXML);

				
				//Create XML reader and spilt it
				XmlDocument xdTmpXML = new XmlDocument()  ;

				XmlTextReader xmlVldRW = null;

				// The text is parsed as an element fragment with no resolver, so no external DTD
				// or entity is fetched.
				XmlParserContext xmlCntx = new XmlParserContext(null,null,null,XmlSpace.Default,System.Text.Encoding.Default);
				xmlVldRW = new XmlTextReader(strXML.ToString(),XmlNodeType.Element,xmlCntx);
				xmlVldRW.XmlResolver = null;
				xdTmpXML.Load(xmlVldRW);
				
				
				XmlNodeList oNodeList;
				// Matching elements at any depth are returned in document order.
				oNodeList = xdTmpXML.GetElementsByTagName(strElementName);
				for(i=0;i < oNodeList.Count ;i++ )
				{
					XmlNode oXmlNode = oNodeList.Item(i);
					try
					{
						// An ID containing a backslash, slash or colon makes PartFileName throw,
						// which the catch turns into false.
						strFileVal = PartFileName(strElementName, ((XmlElement)oXmlNode).GetAttribute(strFindName).ToString());
						((XmlElement)oXmlNode).RemoveAttribute(strFindName);
						// XmlTextWriter truncates an existing file, so a later element with the
						// same ID overwrites the earlier record.
						if (!WriteDifferentialData(strFileVal,oXmlNode,oXmlNode.OuterXml,string.Empty))
							return false;
					}
					catch
					{
						return false;
					}
				}
				xdTmpXML = null;
				// Only the split files are kept; the combined copy written above is removed after
				// a full pass.
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Like ImportRouteFiles, but it names files with FileStart, keeps the key attribute, and
		/// writes only the element's inner XML, wrapped in RootNode when RootNode is not empty.
		/// </summary>
		bool ImportFiles(string strFileName,string strXML,string strElementName,string strFindName,string FileStart,string RootNode)
		{
			int i;
			string strFileVal = string.Empty;

			try
			{
				strXML = strXML.Replace(@"\","");
				int startIndex = strXML.IndexOf("<ImportData>");
				ImportencodingType = strXML.Substring (0,startIndex);
				//Write the whole Complete XML
				WriteRawXML(strFileName,strXML);

				
				//Create XML reader and spilt it
				XmlDocument xdTmpXML = new XmlDocument()  ;

				XmlTextReader xmlVldRW = null;

				XmlParserContext xmlCntx = new XmlParserContext(null,null,null,XmlSpace.Default,System.Text.Encoding.Default);
				xmlVldRW = new XmlTextReader(strXML.ToString(),XmlNodeType.Element,xmlCntx);
				xmlVldRW.XmlResolver = null;
				xdTmpXML.Load(xmlVldRW);
				
				
				XmlNodeList oNodeList;
				oNodeList = xdTmpXML.GetElementsByTagName(strElementName);
				for(i=0;i < oNodeList.Count ;i++ )
				{
					XmlNode oXmlNode = oNodeList.Item(i);
					try
					{
						// A missing attribute gives an empty ID. For example, "Call" with no
						// CallID becomes Call_.xml, so every element lacking the attribute writes
						// to that one file.
						strFileVal = PartFileName(FileStart, ((XmlElement)oXmlNode).GetAttribute(strFindName).ToString());
						// InnerXml drops the element's own tag and attributes. The RootNode
						// wrapper, if given, stands in for it.
						if (!WriteDifferentialData(strFileVal,oXmlNode,oXmlNode.InnerXml,RootNode))
							return false;
					}
					catch
					{
						return false;
					}
				}
				xdTmpXML = null;
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes ImportencodingType, an optional StartElement wrapper, and strXML as raw text to
		/// strFileName. It returns false on any exception and depends on an import method having
		/// set ImportencodingType first.
		/// </summary>
		bool WriteDifferentialData(string strFileName,XmlNode node,string strXML,string StartElement)
		{
			XmlTextWriter xtwTmpXML ;
			
			try
			{
				// Creates or truncates the file, using the system default encoding.
				xtwTmpXML = new XmlTextWriter(strFileName,System.Text.Encoding.Default );
				
				// Raw writes are not checked, so the declaration text and fragments pass through
				// exactly as received.
				xtwTmpXML.WriteRaw(ImportencodingType);

				// The empty-string check decides whether a wrapper is written. Delivery, call and
				// business-hour files get none, while stop files get a Stops element.
				if (!StartElement.Equals(System.String.Empty) )
					xtwTmpXML.WriteStartElement(StartElement);
				
				xtwTmpXML.WriteRaw(strXML);
				
				if (!StartElement.Equals(System.String.Empty) )
					xtwTmpXML.WriteEndElement();

				xtwTmpXML.Close();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Replaces strFileName with strXML written raw in the default encoding. It returns false
		/// if the delete, create or write throws.
		/// </summary>
		bool WriteRawXML(string strFileName,string strXML)
		{
			XmlTextWriter xtwTmpXML ;
			
			try
			{
				//Delete the file if exists.
				if (System.IO.File.Exists(strFileName)) 
					System.IO.File.Delete(strFileName);

				// The file is created even for an empty string, so an empty block yields a
				// zero-length file and true.
				xtwTmpXML = new XmlTextWriter(strFileName,System.Text.Encoding.Default );
				xtwTmpXML.WriteRaw(strXML);
				
				xtwTmpXML.Close();
				return true;
			}
			catch
			{
				return false;
			}
		}

		#region "Properties"
		/// <summary>
		/// Every path in the class is built from this value, so it must be set before downloading
		/// or deleting.
		/// </summary>
		public string FolderName
		{
			get{return _FolderName;}
			set{_FolderName  = value;}
		}

		/// <summary>
		/// Copied into the proxy's Timeout at the start of each download and upload.
		/// </summary>
		public int WSTimeOut
		{
			get{return _WSTimeOut;}
			set{_WSTimeOut = value;}
		}


		/// <summary>
		/// Turns the step-by-step trace objects on or off for downloads and uploads.
		/// </summary>
		public bool isDebug
		{
			get{return _blnDebug;}
			set{_blnDebug = value;}
		}
		#endregion "Properties"

		#region "Private Function"
		/// <summary>
		/// Path.Combine throws ArgumentNullException while FolderName is null.
		/// </summary>
		string FileName(string fileName)
		{
			return System.IO.Path.Combine( FolderName, fileName );

		}

		/// <summary>
		/// Builds prefix_id.xml under FolderName, so prefix "Route" and id "42" give Route_42.xml.
		/// An id containing a backslash, slash or colon is rejected with ArgumentException.
		/// </summary>
		string PartFileName(string prefix, string id)
		{
			if (id.IndexOfAny(new char[] { '\\', '/', ':' }) >= 0)
				throw new ArgumentException("Invalid identifier", "id");
			return FileName(prefix + "_" + id + ".xml");
		}

		/// <summary>
		/// Writes the whole byte array to strFileName; File.Create overwrites any existing file.
		/// </summary>
		void ByteToImage(string strFileName,byte[] outByte)
		{

		// Create file for writing
		System.IO.FileStream fs = System.IO.File.Create(strFileName);
	    
		// Writes a block of bytes to this stream using data from
		// a byte array.
		fs.Write( outByte, 0, outByte.Length );
			
		// close file stream
		fs.Close();
		return ;

		}
	}
	#endregion "Private Function"
}
