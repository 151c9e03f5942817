/*
 * Runs a one-shot import or export of route data against a web service from a borderless status
 * form, and logs each step into a read-only multiline text box. Loading the form sets the shared
 * running flag and starts a work timer. Its first tick checks connectivity, calls ImportData or
 * ExportData according to Config.DATA_CODE, and then disables itself. Export gathers a route's
 * transaction, stop, delivery, signature and call files, uploads them, moves the sent files to a
 * Done folder and may delete the route's files. A successful run starts a second timer that closes
 * the form; otherwise a Close button is shown. The optional connection manager is created only
 * when a device library file exists, and every use of it is guarded by isCellCore.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Net;
using OpenNETCF.Net;
namespace PELSANIA.TorreVan.PPC.PPCApp 
{
	public class frmImportExportStatus : System.Windows.Forms.Form
	{
		/// <summary>
		/// Plant, device and service address that ImportData uses. They are public so the caller
		/// can fill them before showing the form; export reads the same values from Settings.xml
		/// instead.
		/// </summary>
		public string strDeviceId;
		public string strPlantId;
		public string strWSURL;
		/// <summary>
		/// Filled by SyncDeliveryTransaction and passed to the upload call. exp_StopID[k] names the
		/// stop whose signature file bytes are in exp_Signature[k], and exp_CallID and exp_Voice
		/// pair up call files the same way.
		/// </summary>
		private string[] exp_StopID;
		private byte[][] exp_Signature;
		private string[] exp_CallID;
		private byte[][] exp_Voice;
		private Panel pnlMain;
		private Button btnClose;
		/// <summary>
		/// Holds the last result of IsConnectedToInternet and starts true.
		/// </summary>
		private bool valres=true;
		private System.Windows.Forms.Timer tmrImportExportStatus;
		/// <summary>
		/// Base folder that MoveToDoneFolder joins to "ABSXML_EU\\Done" by plain string
		/// concatenation, so it must end with a path separator.
		/// </summary>
		private string strPath=UIUtil.Location;
		private DataTransfer objDataTransfer=new DataTransfer();
		private PELSANIA.TorreVan.PPC.Components.XMLParser  objXmlParser= new PELSANIA.TorreVan.PPC.Components.XMLParser();
		/// <summary>
		/// The timeout setting as read from Settings.xml, and its value in milliseconds after the
		/// Load handler converts it; the millisecond value is handed to each WebService instance
		/// this form creates.
		/// </summary>
		private string str_WsTimeOut;
		private int int_WsTimeOut;
		/// <summary>
		/// True when the device library file was found at construction. cmgr is only created in
		/// that case, so every cmgr access checks this flag first through a short-circuit
		/// condition.
		/// </summary>
		private bool isCellCore;
		private ConnectionManager cmgr;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Native connectivity check used by IsConnectedToInternet; the description flags come back
		/// in a local variable and are discarded.
		/// </summary>
		[DllImport("wininet.dll")]
		private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
		bool IsConnectedToInternet() 
		{
			try 
			{
				int Desc;
				valres = InternetGetConnectedState(out Desc,0);
			} 
			catch(Exception ex) 
			{
				// If the native call throws, the error text is appended to the status box and the
				// method returns valres unchanged, which is true if no earlier call set it.
				ShowStatus(ex.ToString());
			}
			return valres;
		}

		/// <summary>
		/// This class is used to show Import Export Status
		/// </summary>
		public frmImportExportStatus()
		{
			// Checking whether the CellCore DLL File is Present to IsTrue this check is used if the device is GPRS then call methods(ON and OFF) in connection manager.class
			try
			{
				// Whether this file exists decides if GPRS connect and disconnect go through the
				// connection manager. Any exception while checking leaves the form in the mode
				// without the manager.
				string strCellCoreDLLFile = Components.Constants.CellCORE_DLLFILE;
				if (File.Exists(strCellCoreDLLFile))
				{
					cmgr = new ConnectionManager();
					isCellCore = true;
				}
				else
				{
					isCellCore = false;
				}
			}
			catch(Exception ex)
			{
				isCellCore = false;
			}
			InitializeComponent();
		}
		private  Panel pnlContaner;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private TextBox lblStatus;
		private System.Windows.Forms.Timer tmrAutoClose;


		/// <summary>
		/// The shared running flag is cleared here as well as in tmrAutoClose_Tick, so both ways of
		/// leaving the form release it.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Config.blnExpImpProcess_Running = false;
			this.Close();
		}

		private void frmImportExportStatus_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Pressing Enter on Close button
			bool blnKeyAssigned = btnClose.Focused;
			// KeyPreview is on, so the form sees every key first. Enter (character 13) closes the
			// form only while the Close button has focus; other keys pass through untouched.
			if (e.KeyChar==13)
			{
				if (blnKeyAssigned == true)
				{
					btnClose_Click(sender,e);
				}
			}

		}

		/// <summary>
		/// The start-up order matters: mark the process running, bring the status box to the front,
		/// hide Close until a result is known, read the timeout, reset both success flags, and only
		/// then start the work timer, so the first tick sees the fresh values.
		/// </summary>
		private void frmImportExportStatus_Load(object sender, System.EventArgs e)
		{
			Config.blnExpImpProcess_Running = true;
			pnlContaner.SendToBack();
			lblStatus.BringToFront();
			btnClose.Visible = false;
			#region Show timeout from config file incase if its modified
			Components.XMLParser objParser = new PELSANIA.TorreVan.PPC.Components.XMLParser();
			str_WsTimeOut = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "WSSetting", "Timeout");
			// The timeout setting is taken as minutes, so "5" gives 5 * 60000 = 300000 ms. An
			// empty or non-numeric value falls back to 1000000 ms, about 16.7 minutes.
			if (!str_WsTimeOut.Trim().Equals(string.Empty))
			{
				if (FormValidator.isAnyNumeric(str_WsTimeOut))
				{
					int_WsTimeOut = Convert.ToInt32(str_WsTimeOut) * 60000;
				}
				else
				{
					int_WsTimeOut = 1000000;
				}
			}
			else
			{
				int_WsTimeOut = 1000000;
			}
			#endregion
			// Both flags start false, so a run that fails part-way leaves them false. Only the
			// completed-import, accepted-upload and nothing-to-send paths set them.
			Config.blnIsSuccess = false;
			Config.blnIsExportSuccess = false;
				
			this.Text = "Route Assistant Europe"+" ";			

			// The work timer ticks every 2000 ms. Its handler disables it on every path, including
			// its catch, so the import or export runs once per form.
			tmrImportExportStatus.Enabled = true;
		}

		/// <summary>
		/// Runs 1500 ms after a success path enables it.
		/// </summary>
		private void tmrAutoClose_Tick(object sender, System.EventArgs e)
		{	//Delay the Auto Closing of this form
			try
			{
				// Both timers are stopped first, so neither fires again while the form sleeps for
				// a second and then closes.
				tmrAutoClose.Enabled = false;
				tmrImportExportStatus.Enabled = false;
				System.Threading.Thread.Sleep(1000);
			
				this.Close();
			}
			catch(Exception ex)
			{
				// If closing throws, the error is logged, any open connection-manager link is
				// dropped, and the close is tried again after the same pause.
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmImportExportStatus.tmrAutoClose_Tick",ex.Message.ToString(), ex.StackTrace.ToString(),string.Empty);
				tmrAutoClose.Enabled = false;					
				if (isCellCore &&(cmgr.Status).Equals(ConnectionStatus.Connected))
				{
					//management class disconnect
					cmgr.Disconnect();
				}
				tmrImportExportStatus.Enabled = false;
				System.Threading.Thread.Sleep(1000);
				this.Close();
			}
			finally
			{
				// The running flag is cleared whether or not the close succeeded.
				Config.blnExpImpProcess_Running = false;
			}

		}

		/// <summary>
		/// Performs the whole transfer inside one tick. A Windows Forms timer ticks on the UI
		/// thread, so the form is blocked until ImportData or ExportData returns; ShowStatus forces
		/// repaints so the log still updates meanwhile. Each branch disables this timer and drops a
		/// manager connection if one is open.
		/// </summary>
		private void tmrImportExportStatus_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// IsConnected may open a GPRS connection through the manager, which the branches
				// below disconnect again once the work is done.
				if (IsConnected == true)
				{
					//if Import
					if (Config.DATA_CODE == 1)
					{
						// Config.DATA_CODE 1 selects import. Close is shown afterwards whatever
						// the result, and only a completed import also starts the auto-close
						// timer.
						Cursor.Current = Cursors.WaitCursor;
						ImportData();
						Cursor.Current = Cursors.Default;

						tmrImportExportStatus.Enabled = false;							
						btnClose.Visible = true;
						if (isCellCore &&(cmgr.Status).Equals(ConnectionStatus.Connected))
						{
							//management class disconnect
							cmgr.Disconnect();
						}
						btnClose.Focus();
					}
						//if Export
					else if (Config.DATA_CODE == 2)
					{
						Cursor.Current = Cursors.WaitCursor;
						ExportData();
						Cursor.Current = Cursors.Default;
						// For export, Close appears only on failure. A success has already enabled
						// tmrAutoClose, which can only tick after this handler returns, and it
						// then closes the form.
						tmrImportExportStatus.Enabled = false;
						// The close button is shown only when the export did not succeed
						if (!Config.blnIsExportSuccess)
						{
							btnClose.Visible = true;
						}
						if (isCellCore &&(cmgr.Status).Equals(ConnectionStatus.Connected))
						{
							//management class disconnect
							cmgr.Disconnect();
						}
						if (!Config.blnIsExportSuccess)
						{
							btnClose.Focus();
						}
					}
						//if neither
					else
					{
						// Any other DATA_CODE does no transfer and just ends the run with Close
						// shown.
						btnClose.Visible = true;
						if (isCellCore &&(cmgr.Status).Equals(ConnectionStatus.Connected))
						{
							//management class disconnect
							cmgr.Disconnect();
						}
						btnClose.Focus();
						tmrImportExportStatus.Enabled = false;
						Cursor.Current = Cursors.Default;
					}
				}
					//if not connected to internet
				else
				{
					btnClose.Visible = true;
					btnClose.Focus();
					if (isCellCore &&(cmgr.Status).Equals(ConnectionStatus.Connected))
					{
						//management class disconnect
						cmgr.Disconnect();
					}
					tmrImportExportStatus.Enabled = false;
					// When not connected, the run ends with the no-connection message and the
					// Close button, and no transfer is attempted.
					ShowStatus(Config.gvardrResource["ImportExportStatusInternet"].ToString());
					Cursor.Current = Cursors.Default;
				}
			}
			catch(Exception ex)
			{
				// Any exception from the transfer is logged and its message is also appended to
				// the status box.
				btnClose.Visible = true;
				btnClose.Focus();
				if (isCellCore &&(cmgr.Status).Equals(ConnectionStatus.Connected))
				{
					//management class disconnect
					cmgr.Disconnect();
				}
				tmrImportExportStatus.Enabled = false;
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmImportExportStatus.tmrImportExportStatus_Tick",ex.Message.ToString(), ex.StackTrace.ToString(),string.Empty);
				ShowStatus(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}
		

		/// <summary>
		/// Downloads route data for strPlantId and strDeviceId from strWSURL into the ABSXML_EU
		/// folder, then turns the service's result string into a message looked up in
		/// Config.gvardrResource. Only "OperationCompleted" counts as success: it sets
		/// Config.blnIsSuccess, records the replication time, stamps Config.xml and starts the
		/// auto-close timer.
		/// </summary>
		private void ImportData()
		{
			ShowStatus(Config.gvardrResource["ImportExportStatusConnected"].ToString());
			PELSANIA.TorreVan.PPC.Components.WebService objWebService = new PELSANIA.TorreVan.PPC.Components.WebService ();
			// The timeout comes from the Load handler, so this must not run before the form has
			// loaded.
			objWebService.WSTimeOut = int_WsTimeOut;
			objWebService.isDebug = Config.blnIsDebug;
			ShowStatus(Config.gvardrResource["ImportExportStatusConnectToLaundry"].ToString());
			ShowStatus(Config.gvardrResource["ImportExportStatusReceivingData"].ToString());
			objWebService.FolderName = Path.Combine(UIUtil.Location, "ABSXML_EU");
			// The literal "1.27" passed here is the same value AddConfigVerion writes into
			// Config.xml after a completed download.
			string strResult = objWebService.DownloadRouteData(strPlantId, strDeviceId, "1.27", strWSURL);
			switch (strResult)
			{
				case "DeleteFailed":
					ShowStatus(Config.gvardrResource["WSDeleteFailed"].ToString());
					break;
				case"WSOPObjectNull":
					ShowStatus(Config.gvardrResource["WSObjectNullMSG"].ToString());
					break;
				case "OperationCompleted":
					ShowStatus(Config.gvardrResource["WSOPCompletedImportMSG"].ToString());
					Config.blnIsSuccess = true;
					// The completion time is kept in Config.gvarLastTimerReplication and, when
					// Settings.xml exists, saved under MainSetting/LastReplicationDateTime; a
					// failed save is logged but the import still counts as completed.
					DateTime dtLastReplicationDate = Convert.ToDateTime(DateTime.Now,Config.commCulture);;
					Config.gvarLastTimerReplication= Convert.ToDateTime(DateTime.Now,Config.commCulture);;
					string applicationXMLFile = UIUtil.ApplicationFileName("Config\\Settings.xml");
					if (File.Exists(applicationXMLFile))
					{
						bool blnIsSaved = objXmlParser.UpdateXML(applicationXMLFile, "MainSetting", "LastReplicationDateTime", dtLastReplicationDate.ToString());
						if (!blnIsSaved)
						{
							new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.Import.UpdateLastReplocationTime", string.Empty, string.Empty, string.Empty);
						}
					}
					// Config.xml is stamped only when it exists. An error while stamping is logged
					// and does not undo the success.
					string configFileName = UIUtil.FileName("ABSXML_EU\\Config.xml");
					if (File.Exists(configFileName))
					{
						try
						{
							AddConfigVerion(configFileName);
						}
						catch(Exception ex)
						{
							new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.Import.AddConfigVerion", ex.Message.ToString(), ex.StackTrace.ToString(), string.Empty);
						}
					}
					ShowStatus(Config.gvardrResource["ImportExportStatusDisconnecting"].ToString());												
					tmrAutoClose.Enabled = true;												
					break;
				case "PlantUnknown":
					ShowStatus(Config.gvardrResource["WSOPPlantUnknownMSG"].ToString());
					break;
				case "DeviceUnknown":
					ShowStatus(Config.gvardrResource["WSOPDeviceUnknownMSG"].ToString());
					break;
				case "DeviceNotAssigned":
					ShowStatus(Config.gvardrResource["WSOPDeviceNotAssignedMSG"].ToString());
					break;
				case "NoNewInformation":
					ShowStatus(Config.gvardrResource["WSOPNoNewInformationMSG"].ToString());
					break;
				case "OperationFailed":
					ShowStatus(Config.gvardrResource["WSOPFailedImportMSG"].ToString());
					break;
				case "WSOPIRouteEmpty":
					ShowStatus(Config.gvardrResource["WSOPIRouteEmpty"].ToString());
					break;
				case "WSOPIStopEmpty":
					ShowStatus(Config.gvardrResource["WSOPIStopEmpty"].ToString());
					break;
				case "WSOPIDeliveryEmpty":
					ShowStatus(Config.gvardrResource["WSOPIDeliveryEmpty"].ToString());
					break;
				case "WSOPIBussEmpty":
					ShowStatus(Config.gvardrResource["WSOPIBussEmpty"].ToString());
					break;
				case "WSOPICallEmpty":
					ShowStatus(Config.gvardrResource["WSOPICallEmpty"].ToString());
					break;
				case "WSOPIConfigEmpty":
					ShowStatus(Config.gvardrResource["WSOPIConfigEmpty"].ToString());
					break;
				case "WSOPIAdjReasonEmpty":
					ShowStatus(Config.gvardrResource["WSOPIAdjReasonEmpty"].ToString());
					break;
				case "WSOPIProviGrpEmpty":
					ShowStatus(Config.gvardrResource["WSOPIProviGrpEmpty"].ToString());
					break;
				case "WSOPIContactCatEmpty":
					ShowStatus(Config.gvardrResource["WSOPIContactCatEmpty"].ToString());
					break;
				case "WSOperationAccessService":
					ShowStatus(Config.gvardrResource["WSOperationAccessService"].ToString());
					break;
				default:
					// A result string not matched above is shown exactly as the service returned
					// it.
					ShowStatus(strResult);
					break;
			}


			// Close is shown after every result, including success, where the auto-close timer
			// will also close the form.
			btnClose.Visible = true;
		}
		/// <summary>
		/// If the config file exists then add new attribute for the Config node in the
		/// file after the replication
		/// </summary>
		/// <param name="strPassFileName">Config.xml full path</param>

		private void AddConfigVerion(string strPassFileName) 
		{
			try
			{
				// Adds a Version attribute set to "1.27" on each Config element, then writes the
				// document back to the same path with the system default encoding. Errors are
				// logged and swallowed here.
				if (File.Exists(strPassFileName)==true)
				{
					using (StreamReader srRead = new StreamReader(strPassFileName, System.Text.Encoding.Default))
					{
						// Add new attribute to the Config node
						XmlTextReader tReader=new XmlTextReader(srRead);
						// With no resolver, external resources the file refers to, such as a DTD,
						// are not fetched while loading.
						tReader.XmlResolver = null;
						XmlDocument config=new XmlDocument();
						config.Load(tReader);
                        XmlNodeList node = config.GetElementsByTagName("Config");
						XmlNode configNode;
						XmlAttribute configAttribute;
						for (int i=0; i < node.Count; i++)
						{
							configNode = node.Item(i);
							configAttribute = config.CreateAttribute("Version");
							configAttribute.Value = "1.27";
							// Appending an attribute whose name is already present replaces the
							// old one, so stamping the same file twice leaves a single Version
							// attribute.
							configNode.Attributes.Append(configAttribute);
						}
						// The reader is closed before the writer reopens the same path for
						// writing.
						tReader.Close();
						XmlTextWriter xTWriter=null;
						xTWriter=new XmlTextWriter(strPassFileName, Encoding.Default);
						// WriteRaw copies the document's markup as it stands, so an XML
						// declaration appears only if the loaded file had one.
						xTWriter.WriteRaw(config.InnerXml);
						xTWriter.Close();
						config=null;
					}
				}
			}
			catch(Exception ex)
			{
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.Import.AddConfigVerion", ex.Message.ToString(), ex.StackTrace.ToString(), string.Empty);
			}
		}
		/// <summary>
		/// Config.blnSyncAllData chooses between sending every pending route found on disk and
		/// sending only Config.gvarROUTE_ID. Only the single-route path prunes old Done files, and
		/// only when Config.blnEndRoute is set.
		/// </summary>
		private void ExportData()
		{
			//if Completely Sync all data
			if (Config.blnSyncAllData)
			{
				SyncAll();
				return;
			}

			SyncRouteTransaction(Config.gvarROUTE_ID);
            if (Config.blnEndRoute)
            {
                DeleteOlderFiles();
            }
		}

		/// <summary>
		/// Derives route IDs from pending file names and sends each one through
		/// SyncRouteTransaction, stopping at the first failure. RowCount only records whether any
		/// file was found. With none in either group, the no-new-files message is shown and the run
		/// counts as an export success, though the method returns false.
		/// </summary>
		private bool SyncAll()
		{
			int RowCount = 0;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				FileInfo[] fInfo1;
				//Sync Route transaction
				fInfo1 = UIUtil.GetRouteSyncFile("RouteTransactions_");
				if (fInfo1.Length > 0)
				{
					for (int i=0; i<=fInfo1.Length-1; i++)
					{
						RowCount = RowCount + 1;
						// The ID is the second '_' segment: "RouteTransactions_42_x.xml" splits
						// into RouteTransactions, 42 and x.xml, so route 42 is sent. A name
						// without an underscore makes index 1 throw, and the catch turns that into
						// false.
						string[] strFileName1 = fInfo1[i].Name.Split('_');
						if (SyncRouteTransaction(strFileName1[1]) == false)
						{
							return false;
						}
					}
				}
				//Sync Stop Transaction
				FileInfo[] fInfo2;
				// Stop transaction files are mapped to a route ID the same way and sent through
				// the same method.
				fInfo2 = UIUtil.GetRouteSyncFile("StopTransactions_");
				if (fInfo2.Length > 0)
				{
					for (int i=0; i<=fInfo2.Length-1; i++)
					{
						RowCount = RowCount + 1;
						string[] strFileName2 = fInfo2[i].Name.Split('_');
						if (SyncRouteTransaction(strFileName2[1]) == false)
						{
							return false;
						}
					}
				}
				else
				{
					// Reached only when there are no stop files and no route transaction file was
					// counted before.
					if(RowCount == 0)
					{
						ShowStatus(Config.gvardrResource["WSOPNoNewFilesMSG"].ToString());
						Config.blnIsExportSuccess = true;
						tmrAutoClose.Enabled = true;		
						return false;
					}
				}
				// Reached when every send returned true, or when route files existed but no stop
				// files did.
				return true;
			}
			catch(Exception ex)
			{
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.DataTransfer.SyncAll", ex.Message.ToString(), ex.StackTrace.ToString(), string.Empty);
				return false ;
			}
			finally
			{
				Cursor.Current = Cursors.Default; 	
			}
		}

		/// <summary>
		/// Builds and uploads one route's pending data. The route transaction XML, the joined stop
		/// transactions and the joined delivery notes are each prefixed with header text from the
		/// route's Route_ or Stops_ file. They are then sent with the signature and call arrays
		/// that SyncDeliveryTransaction fills as a side effect, so that call must come before the
		/// upload. Returns true only when the service answers "Y".
		/// </summary>
		private bool SyncRouteTransaction(string RouteID)
		{
			System.Text.StringBuilder sbRouteTransaction = new System.Text.StringBuilder();
			System.Text.StringBuilder sbStopTransation = new System.Text.StringBuilder();
			System.Text.StringBuilder sbDelivery=new System.Text.StringBuilder();
			string strRouteTransaction=string.Empty;
			string strStopTransaction=string.Empty;
			string strDelivery=string.Empty;
			PELSANIA.TorreVan.PPC.Components.XMLParser obXMLParser=new PELSANIA.TorreVan.PPC.Components.XMLParser();
			try
			{
				// Reset on every call, so that a success for an earlier route in SyncAll does not
				// hide a failure of this one.
				Config.blnIsExportSuccess = false;
				FileInfo[] fInfo1;

				fInfo1 = UIUtil.GetRouteSyncFile("RouteTransactions_" + RouteID);
				if (fInfo1.Length > 0)
				{
					// Only the first matching route transaction file is read, and a DataSet with
					// no tables adds nothing.
					DataSet objDataSet1=obXMLParser.LoadXML(fInfo1[0].FullName);
					if (objDataSet1.Tables.Count>0)
					{
						sbRouteTransaction.Append(objDataSet1.GetXml());	
					}
					objDataSet1=null;
				}
				//Sync Stop and Delivery Transaction
				sbStopTransation.Append(SyncStopTransaction(RouteID));
				sbDelivery.Append(SyncDeliveryTransaction(RouteID));
				strRouteTransaction = sbRouteTransaction.ToString();
				strStopTransaction = sbStopTransation.ToString();
				strDelivery=sbDelivery.ToString();
				// Removes the boundary between delivery documents that were joined back to back,
				// leaving a single Transactions block. It matches the line break GetXml writes
				// after the opening tag (CRLF on the device).
				strDelivery=strDelivery.Trim().Replace("</Transactions><Transactions>" + Environment.NewLine,"");
								
				//Check if route data exists in ABSXML folder then export the Header info as well
				string strFullPath=string.Empty;
				int iPos=0;
				// Whatever text comes before the first "<Route" in Route_<id>.xml is put in front
				// of the transaction XML. If the marker is missing, the XML is sent without a
				// prefix.
				if (strRouteTransaction.Length > 0)
				{
					strFullPath = UIUtil.FileName("ABSXML_EU\\Route_"+ RouteID +".xml");
					string strRoute=obXMLParser.ReadTextFile(strFullPath);
					iPos=strRoute.IndexOf("<Route");
					if (iPos>=0)
					{
						strRoute=strRoute.Substring(0,iPos);
						strRouteTransaction=strRoute + strRouteTransaction;
					}
				}
				//Check if stop data exists in ABSXML folder then export the Header info as well
				if (strStopTransaction.Length > 0)
				{
					// Stop data and delivery data both take their prefix from the text before
					// "<Stops>" in the Stops_ file.
					strFullPath = UIUtil.FileName("ABSXML_EU\\Stops_") + RouteID +".xml";
					string strStop=obXMLParser.ReadTextFile(strFullPath);
					iPos=strStop.IndexOf("<Stops>");
					if (iPos>=0)
					{
						strStop=strStop.Substring(0,iPos);
						strStopTransaction=strStop + strStopTransaction;
					}
				}
				//Check if delivery data exists in ABSXML folder then export the Header info as well
				if(strDelivery.Length>0)
				{
					strFullPath = UIUtil.FileName("ABSXML_EU\\Stops_") + RouteID +".xml";
					string strStop=obXMLParser.ReadTextFile(strFullPath);
					iPos=strStop.IndexOf("<Stops>");
					if (iPos>=0)
					{
						strStop=strStop.Substring(0,iPos);
						strDelivery=strStop + strDelivery;
					}
				}
				//Check if any updates is availabe to sync to main server
				if(strRouteTransaction.Equals(string.Empty) && strStopTransaction.Equals(string.Empty) && strDelivery.Equals(string.Empty))
				{
					// With nothing to send, the run is treated as a successful export that closes
					// itself, but false is returned, so SyncAll stops looping.
					ShowStatus(Config.gvardrResource["WSOPNoNewFilesMSG"].ToString());
					Config.blnIsExportSuccess = true;
					tmrAutoClose.Enabled = true;
					return false;
				}
				//Insert route transaction to main data base via webservice
				Components.XMLParser obj=new Components.XMLParser();
				System.Threading.Thread.Sleep(500);
				ShowStatus(Config.gvardrResource["ImportExportStatusConnected"].ToString());
				Components.WebService objWebService = new Components.WebService();
				objWebService.WSTimeOut = int_WsTimeOut;
				objWebService.isDebug = Config.blnIsDebug;
				ShowStatus(Config.gvardrResource["ImportExportStatusConnectToLaundry"].ToString());
				ShowStatus(Config.gvardrResource["ImportExportStatusTransmitingdata"].ToString());								
				string strSettingsFile = UIUtil.ApplicationFileName("Config\\Settings.xml");
				// Plant, device and URL are read from Settings.xml rather than from the public
				// fields. If any of them is empty, the export ends with that value's message
				// before anything is sent.
				string strDevice = obj.ReadXML(strSettingsFile, "MainSetting", "DeviceId");
				string strPlantid = obj.ReadXML(strSettingsFile, "MainSetting", "PlantID");
				string strURL = obj.ReadXML(strSettingsFile, "WSSetting", "webserver");
				if (strPlantid == null || strPlantid.Length.Equals(0))
				{
					ShowStatus(Config.gvardrResource["WSPlantEmptyMSG"].ToString());
					return false;
				}
				if (strDevice == null || strDevice.Length.Equals(0))
				{
					ShowStatus(Config.gvardrResource["WSDeviceEmptyMSG"].ToString());
					return false;
				}
				if(strURL == null || strURL.Length.Equals(0))
				{
					ShowStatus(Config.gvardrResource["WSURLEmptyMSG"].ToString());
					return false;
				}
				bool blnReturn = false;
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					string strResult = objWebService.UploadData(strPlantid, strDevice, "1.27", strURL, RouteID, strRouteTransaction, strStopTransaction, strDelivery, this.exp_StopID, this.exp_Signature, exp_CallID, exp_Voice);
					// A "Y" answer means the service accepted the data. The replication time is
					// recorded and the sent files move to Done. If the route file's Route/Status
					// reads "2", all of the route's files are then deleted and
					// Config.blnIsRouteFilesDeleted is set.
					if (strResult == "Y")
					{
						// Update the Last replication Date Time
						DateTime dtLastReplicationDate = System.DateTime.Now;
						Config.gvarLastTimerReplication= dtLastReplicationDate;
						string applicationXMLFile = UIUtil.ApplicationFileName("Config\\Settings.xml");
						if (File.Exists(applicationXMLFile))
						{
							bool blnIsSaved = obXMLParser.UpdateXML(applicationXMLFile, "MainSetting", "LastReplicationDateTime", dtLastReplicationDate.ToString());
							if (!blnIsSaved)
							{
								new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.Import.UpdateLastReplocationTime", string.Empty, string.Empty, string.Empty);
							}
						}

						// MoveToDoneFolder reads Stops_<id>.xml to find the stop IDs, so
						// DeleteRouteFiles, which removes that file, has to come after it.
						MoveToDoneFolder(RouteID);
						// if last transmission the delete the route file and stop file
						string routeFileName = UIUtil.FileName("ABSXML_EU\\Route_" + RouteID + ".xml");
						if (File.Exists(routeFileName))
						{
							string strStatus = obj.ReadXML(routeFileName, "Route", "Status");
							if (strStatus == "2")
							{
								DeleteRouteFiles(RouteID);
								Config.blnIsRouteFilesDeleted = true;
							}
						}
						Config.blnIsExportSuccess = true;
						ShowStatus(Config.gvardrResource["ImportExportStatusSucessLaundryReturns"].ToString());											
						tmrAutoClose.Enabled = true;
					}
					else if (strResult == "N")
					{
						// "N" shows the rejection message followed by the raw answer; any other
						// answer gets the access-service message. In both cases no files are
						// moved, so the data is still pending for a later run.
						ShowStatus(Config.gvardrResource["ImportExportStatusLaundryReturns"].ToString() + strResult);												
						return false;
					}
					else
					{
						ShowStatus(Config.gvardrResource["WSOperationAccessService"].ToString());
						return false;
					}
					blnReturn = true;
				}
					//  Insert Failed : err->webservice
				catch( Exception ex)
				{
					ShowStatus(ex.Message.ToString());
					new PELSANIA.TorreVan.PPC.Components.CustomException("Components.Webservice.UploadData", ex.Message.ToString(), ex.StackTrace.ToString(), "Exception occured while accessing webservice");
					return false;
				}
				finally
				{
					Cursor.Current = Cursors.Default; 			
				}
				// Reached only after the "Y" path, because the other answers return early.
				return blnReturn ;
			}
				//Any Exception
			catch(Exception e)
			{
				// The outer catch covers file reading and header building. It shows a generic
				// export failure and leaves out the exception text.
				ShowStatus(Config.gvardrResource["ImportExportStatusFailedToExport"].ToString());
                string strMessage=Config.gvardrResource["vldErr"].ToString();
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.DataTransfer.SyncRouteTransaction", e.Message.ToString(), string.Empty, strMessage);
				return false;
			}
		}

		/// <summary>
		///  Gets the XML data of StopTransaction for perticular RouteId from Res\ABSXML\  folder
		/// </summary>
		/// <param name="RouteID">Route</param>
		/// <returns>StringBuilder containing Xml Data for StopTransaction for perticular Route </returns>
		private System.Text.StringBuilder SyncStopTransaction(string RouteID)
		{
			// Get all stop transactions from the Res/ABSXML forlder and append the string in to a StringBuilder
			string strStopTransaction=string.Empty;
			System.Text.StringBuilder sbStopTransaction = new System.Text.StringBuilder();
			FileInfo[] fInfo;
			// Concatenates the GetXml output of each stop sync file for the route. With no files
			// the result is empty, which SyncRouteTransaction treats as having no stop data.
			fInfo = UIUtil.GetStopSyncFile(RouteID);
			Components.XMLParser obXMLParser=new Components.XMLParser();

			for (int i=0; i<=fInfo.Length-1; i++)
			{
				DataSet objDataSet=obXMLParser.LoadXML(fInfo[i].FullName);
				sbStopTransaction.Append(objDataSet.GetXml());
				objDataSet=null;
			}
												
			return sbStopTransaction;
		}
		/// <summary>
		/// Gets the XML data of DeliveryTransaction for perticular RouteId from Res\ABSXML\  folder
		/// </summary>
		/// <param name="RouteID">RouteID</param>
		/// <returns>StringBuilder contains XMLData of DeliveryTransaction</returns>
		private System.Text.StringBuilder SyncDeliveryTransaction(string RouteID)
		{
			#region Get all delivery and call transaction from the Res/ABSXML forlder and append the string in to a StringBuilder
				
			string strFileToRead=string.Empty;
			string strStopFile=UIUtil.FileName("ABSXML_EU\\Stops_") + RouteID +".xml";
			string strStopID=string.Empty;
			string strCallID=string.Empty;
			Components.XMLParser obXMLParser=new Components.XMLParser();
			// Reads the stop list from Stops_<RouteID>.xml. The DataSet relations Stop_Calls and
			// Calls_Call lead from each stop to its calls. Delivery notes are returned as XML,
			// while signature and call files are only loaded into the exp_ fields.
			DataTable dtStop=obXMLParser.LoadXML(strStopFile,"Stop");
            System.Text.StringBuilder sbDeliveryTransaction = new System.Text.StringBuilder();
			int i;
			int SignatureRows=0;
			int VoiceRows=0;
			// First pass counts the signature and voice files of stops and calls so the arrays can be
			// sized. Each file counts once, so a stop or call with several files gets several slots.
			foreach(DataRow drStop in dtStop.Rows)
			{
				strStopID=drStop["ID"].ToString();
				FileInfo[] fDelivery=UIUtil.GetRouteSyncFile("Stop_"+ strStopID);
				if (fDelivery.Length >0)
				{
					SignatureRows =SignatureRows + fDelivery.Length;
				}
				foreach (DataRow drBussHours in drStop.GetChildRows("Stop_Calls"))
				{
					foreach(DataRow drCall in drBussHours.GetChildRows("Calls_Call"))
					{
						strCallID = drCall["ID"].ToString();
						FileInfo[]	fCall=UIUtil.GetRouteSyncFile("Call_" + strCallID);
						if (fCall.Length > 0)
						{
							VoiceRows = VoiceRows + fCall.Length;
						}
					}
				}
			}
				
			// Arrays are sized by the number of files, and the second pass stores one entry per
			// file, so every file has a slot.
			exp_StopID = new string[SignatureRows];
			exp_Signature = new byte[SignatureRows][];
			exp_CallID = new string[VoiceRows];
			exp_Voice = new byte[VoiceRows][];
			

			//Check For Record Count
			FileInfo[] fInfo;
			// Both counters run across all stops, so entries are packed in stop order. For
			// example, stop A with two signature files and stop B with one give exp_StopID = A, A,
			// B.
			int RecordCount=0;
			int RecordCount1=0;
			foreach(DataRow drStop in dtStop.Rows)
			{
				strStopID=drStop["ID"].ToString();
				// Each delivery note file of the stop adds its DataSet XML, so several files leave
				// back-to-back Transactions blocks that SyncRouteTransaction later joins.
				fInfo=UIUtil.GetDeliverySyncFile(strStopID);
				for (i=0; i<=fInfo.Length-1; i++)
				{
					DataSet dsDelivery=obXMLParser.LoadXML(fInfo[i].FullName);
					sbDeliveryTransaction.Append(dsDelivery.GetXml());
					dsDelivery=null;
				}
				FileInfo[] fSignature=UIUtil.GetRouteSyncFile("Stop_"+ strStopID);
				if (fSignature.Length >0)
				{
					for (i=0; i<=fSignature.Length-1; i++)
					{
						strFileToRead=fSignature[i].FullName;
						exp_StopID[RecordCount] = strStopID;
                        exp_Signature[RecordCount] = ImageToByte(strFileToRead);
						RecordCount++;
					}
				}
				foreach (DataRow drBussHours in drStop.GetChildRows("Stop_Calls"))
				{
					foreach(DataRow drCall in drBussHours.GetChildRows("Calls_Call"))
					{
						strCallID = drCall["ID"].ToString();
						FileInfo[]	fCall=UIUtil.GetRouteSyncFile("Call_" + strCallID);
						for (i=0; i<=fCall.Length-1; i++)
						{
							strFileToRead=fCall[i].FullName;
							exp_CallID[RecordCount1] = strCallID;
                            exp_Voice[RecordCount1] = ImageToByte(strFileToRead);
                            RecordCount1++;
						}
					}
				}
			}

			return sbDeliveryTransaction;
			#endregion
		}
        /// <summary>
        /// This function is used to convert the physical file to array of bytes
        /// This is optimise the server side memory to save the image
        /// </summary>
        /// <param name="strFileName">Fill path of the file</param>
        /// <returns>Contents of the file as bytes</returns>
        private byte[] ImageToByte(string strFileName)
        {
            // Opens the file read-only and sizes the buffer to the file's length, so an empty file
            // yields an empty array.
            FileStream oFileStream = File.Open(strFileName, FileMode.Open, FileAccess.Read);
            byte[] Fileinbyte = new byte[oFileStream.Length];
            oFileStream.Read(Fileinbyte, 0, Fileinbyte.Length);
            oFileStream.Close();
            return Fileinbyte;
        }
		/// <summary>
		/// For each stop listed in Stops_&lt;RouteID&gt;.xml, deletes its DeliveryNotes_,
		/// BussHours_ and call files, then deletes the Stops_, Provision_ and Route_ files. The
		/// stop file is read before it is deleted because it supplies the IDs. If it lists no stops
		/// or cannot be loaded, nothing is deleted and false is returned.
		/// </summary>
		private bool DeleteRouteFiles(string RouteID)
		{
			/* Delete all files after completion of work 
			 * - Route File
			 * - Stop File 
			 * - Provision File
			 **/
			string strOperYN=string.Empty;
			string strResult=string.Empty;
			string strDelStop=string.Empty;
			string strStop=string.Empty;
			string strCall=string.Empty;
			Components.XMLParser obXMLParser=new Components.XMLParser();
			try
			{
				string strRouteFileName = UIUtil.FileName("ABSXML_EU\\Route_" + RouteID + ".xml");
				string strStopFile = UIUtil.FileName("ABSXML_EU\\Stops_") + RouteID + ".xml";

				//get all the Stop details
				DataTable dtStop = obXMLParser.LoadXML(strStopFile, "Stop");
				if (dtStop != null && dtStop.Rows.Count > 0)
				{
					foreach (DataRow drStop in dtStop.Rows)
					{
						strStop = drStop["ID"].ToString();
						//Delete the Delivery file
						string strDeliveryFile = UIUtil.FileName("ABSXML_EU\\DeliveryNotes_") + strStop + ".xml";
						if (File.Exists(strDeliveryFile))
						{
							File.Delete(strDeliveryFile);
						}
						//Get all Call details for perticular stop
						//Delete the BussHour file
						string strBussHoursFile = UIUtil.FileName("ABSXML_EU\\BussHours.xml".Replace(".xml", "_" + strStop + ".xml"));
						if (File.Exists(strBussHoursFile))
						{
							File.Delete(strBussHoursFile);
						}
						foreach (DataRow drBussHours in drStop.GetChildRows("Stop_Calls"))
						{
							foreach (DataRow drCall in drBussHours.GetChildRows("Calls_Call"))
							{
								strCall = drCall["ID"].ToString();
								//Delete the call file
								string strCallFile = UIUtil.FileName("ABSXML_EU\\Call_" + strCall + ".xml");
								if (File.Exists(strCallFile))
								{
									File.Delete(strCallFile);
								}
							}
						}
					}
					obXMLParser = null;
					if (File.Exists(strStopFile))
					{
						File.Delete(strStopFile);
					}

                    string strProvisionFile = UIUtil.FileName("ABSXML_EU\\Provision_" + RouteID + ".xml");
                    if (File.Exists(strProvisionFile))
                    {
                        File.Delete(strProvisionFile);
                    }


					if (File.Exists(strRouteFileName))
					{
						File.Delete(strRouteFileName);
					}
					return true;
				}
				return false;
			}
			catch(Exception ex)
			{
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.DataTransfer.DeleteRouteFiles", ex.Message.ToString(), ex.StackTrace.ToString(), string.Empty);
				return false;
			}
		}

		/// <summary>
		/// Archives a route's sent data into ABSXML_EU\\Done. Route and stop transaction files are
		/// handed to objDataTransfer together with a Done target path, and the per-stop delivery,
		/// signature and call files are moved into Done by name. An error is logged, and the
		/// remaining moves are then skipped.
		/// </summary>
		private void MoveToDoneFolder(string RouteID)
		{
			string strFileName1 = string.Empty;
			string strFileName2 = string.Empty;
			int i;
			string strFileNames=string.Empty;
			DirectoryInfo sourceDir;
			try
			{
				sourceDir=new DirectoryInfo(strPath + "ABSXML_EU\\Done");
				FileInfo[] fRoute;
				FileInfo[] fStop;
				FileInfo[] fInfo;
				fRoute = UIUtil.GetRouteSyncFile("RouteTransactions_" + RouteID);
				fStop=UIUtil.GetStopSyncFile(RouteID);
				if (fRoute.Length>0)
				{
					fInfo=sourceDir.GetFiles("RouteTransactions_" + RouteID + "*");
					strFileNames=strPath + "ABSXML_EU\\Done\\" + fRoute[0].Name;
					foreach(FileInfo sifile in fInfo)
					{
						// Older Done files for this route whose name differs from the target are
						// copied onto the target name and deleted. For example,
						// Done\\RouteTransactions_42_a.xml becomes ..._42_b.xml when the pending
						// file is ..._42_b.xml, so the new data goes into a file carrying the
						// current name.
						if (File.Exists(strPath + "ABSXML_EU\\Done\\" + sifile.Name) && strPath + "ABSXML_EU\\Done\\" + sifile.Name != strFileNames)
						{
							File.Copy(strPath + "ABSXML_EU\\Done\\" + sifile.Name,strFileNames);
							File.Delete(strPath + "ABSXML_EU\\Done\\" + sifile.Name);
						}
					}
					fInfo=null;
					objDataTransfer.TransferDiffData_Stop(fRoute[0].FullName,strFileNames,"Transaction","RouteID",RouteID);
				}
				for (i=0; i<=fStop.Length-1; i++)
				{
					strFileName2 = strPath + "ABSXML_EU\\Done\\" + fStop[i].Name;
					// The same renaming runs once for each stop sync file, each time against that
					// file's own Done name.
					fInfo=sourceDir.GetFiles("StopTransactions_" + RouteID + "*");
					foreach(FileInfo sifile in fInfo)
					{
						if (File.Exists(strPath + "ABSXML_EU\\Done\\" + sifile.Name) && strPath + "ABSXML_EU\\Done\\" + sifile.Name != strFileName2)
						{
							File.Copy(strPath + "ABSXML_EU\\Done\\" + sifile.Name,strFileName2);
							File.Delete(strPath + "ABSXML_EU\\Done\\" + sifile.Name);
						}
					}
					fInfo=null;
					objDataTransfer.TransferDiffData_Stop_Route(RouteID,fStop [i].FullName,strFileName2);
				}

				string strStopFile=UIUtil.FileName("ABSXML_EU\\Stops_") + RouteID +".xml";
				string strStopid=string.Empty;
				string strCallId=string.Empty;
				Components.XMLParser obXMLParser=new Components.XMLParser();
				DataTable dtStop=obXMLParser.LoadXML(strStopFile,"Stop");

				// Delivery, signature and call files are moved rather than copied. File.Move
				// throws if a file of the same name is already in Done, which ends the method
				// through the catch.
				foreach(DataRow drStop in dtStop.Rows)
				{
					strStopid=drStop["ID"].ToString();
					FileInfo[] fDelivery=UIUtil.GetDeliverySyncFile(strStopid);
					for (i=0; i<=fDelivery.Length-1; i++)
					{
						strFileName1=strPath + "ABSXML_EU\\Done\\" + fDelivery[i].Name;
						System.IO.File.Move(fDelivery[i].FullName,strFileName1);
					}
					FileInfo[] fSignature=UIUtil.GetRouteSyncFile("Stop_"+ strStopid);
					for (i=0; i<=fSignature.Length-1; i++)
					{
						strFileName1=strPath + "ABSXML_EU\\Done\\" + fSignature[i].Name;
						System.IO.File.Move(fSignature[i].FullName,strFileName1);
					}
					foreach (DataRow drBussHours in drStop.GetChildRows("Stop_Calls"))
					{
						foreach(DataRow drCall in drBussHours.GetChildRows("Calls_Call"))
						{
							strCallId = drCall["ID"].ToString();
							FileInfo[]	fCall=UIUtil.GetRouteSyncFile("Call_" + strCallId);
							for (i=0; i<=fCall.Length-1; i++)
							{
								strFileName2=strPath + "ABSXML_EU\\Done\\" + fCall[i].Name;
								System.IO.File.Move(fCall[i].FullName,strFileName2);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				string strMessage=Config.gvardrResource["vldErr"].ToString();
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.DataTransfer.MoveToDoneFolder",ex.Message,ex.StackTrace.ToString(), strMessage);
			}
		}

		/// <summary>
		/// Removes Done files whose name stamp is at or before the cutoff. The stamp is the last
		/// '_' segment without ".xml", parsed by Utilities.ConvertToDateTime_DTStamp. The cutoff is
		/// midnight today minus 24 hours, which is the start of yesterday, so a file stamped
		/// yesterday afternoon is kept. If parsing throws, the catch ends the whole loop.
		/// </summary>
		private void DeleteOlderFiles()
		{
			try
			{
				FileInfo[] fInfoDoneFolder=UIUtil.GetAllDoneFolderFiles();
				Array[] arrFileName=new Array[fInfoDoneFolder.Length];
				Components.XMLParser xmlObj=new Components.XMLParser();
				int RecordCount=arrFileName.Length;
                DateTime dtBackUptill = Convert.ToDateTime(System.DateTime.Today.AddHours(-24), Config.commCulture);
				foreach (FileInfo sifile in fInfoDoneFolder)
				{
					string[] strsFileNameExplode= sifile.Name.Split('_');
					string strFileNameExplode=strsFileNameExplode[strsFileNameExplode.Length-1].Replace(".xml","");
					DateTime dtFileDate=PELSANIA.TorreVan.PPC.Components.Utilities.ConvertToDateTime_DTStamp(strFileNameExplode);
					if (dtBackUptill >= dtFileDate)
					{
						xmlObj.DeleteFileTimeStamp(sifile.FullName); 
					}
				}
			}
			catch(Exception ex)
			{
				new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.DataTransfer.DeleteOlderFiles", ex.Message.ToString(), ex.StackTrace.ToString(), string.Empty);
			}
		}

		/// <summary>
		/// Inserts slashes after the second and fourth characters, so "123456" becomes "12/34/56".
		/// An empty string comes back empty, and a non-empty input shorter than four characters
		/// makes the second Insert throw.
		/// </summary>
		private string GetDateFormatHours(string strDate)
		{
			string strDateFormatted=string.Empty;
			if (strDate!="")
			{
				strDateFormatted=strDate.Insert(2,"/");
				strDateFormatted=strDateFormatted.Insert(5,"/");
			}
			return strDateFormatted;
		}

		/// <summary>
		/// Appends a line to the status box, separated by CRLF unless the box is empty or only
		/// whitespace. Once the text holds more than four line breaks (six or more lines), a
		/// vertical scroll bar is turned on and stays on. The box and both panels are repainted at
		/// once because the caller is blocking the UI thread.
		/// </summary>
		private void ShowStatus(string message)
		{
			if (!this.lblStatus.Text.Trim().Equals(string.Empty))
			{
				lblStatus.Text = lblStatus.Text + "\r\n" + message;
			}
			else
			{
				lblStatus.Text = message;
			}
			//to activate scrolling for the messages
				
			int currLength = FindOccurancesImportExportStatus(lblStatus.Text.Trim(), "\r\n");
				
			if (currLength > 4)
			{
				lblStatus.ScrollBars = ScrollBars.Vertical;
			}
				
			lblStatus.SelectionStart = lblStatus.Text.Trim().Length;
			lblStatus.Update();
			pnlContaner.Update();
			pnlMain.Update();
		}

		/// <summary>
		/// Counts occurrences of strChr by searching again one character past each hit, and reports
		/// 1 when there are none: "a\r\nb\r\nc" gives 2 and "abc" gives 1. ShowStatus only compares
		/// the count with 4, so the floor of 1 does not change its result.
		/// </summary>
		private int FindOccurancesImportExportStatus( string strTxt,string strChr )
		{
			int index = 0;
			int occurCount=0;
			do
			{
				index = strTxt.IndexOf(strChr, index);
				if (index > -1)
				{
					occurCount = occurCount + 1;
					index = index + 1;
				}
			}while(index > -1);
			if (occurCount == 0)
			{
				occurCount = occurCount+ 1;
			}
			return occurCount;
		}

		/// <summary>
		/// Decides whether to attempt the transfer. In manager mode it first requests a GPRS
		/// connection to the mapped service URL and returns true at once if the manager then
		/// reports Connected. Otherwise, and in the mode without the manager, AppState.GotInternet
		/// is asked. If that says no, the device is still treated as online unless the first
		/// address DNS lists for its own host name is loopback.
		/// </summary>
		private bool IsConnected 
		{
			get
			{
				try
				{
					// The service URL is read fresh from Settings.xml on each access, not taken
					// from strWSURL.
					string strURL = objXmlParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "WSSetting", "webserver");
					try 
					{
						if (isCellCore)
						{
							//call methods ON and OFF in connection manager.class
							cmgr.Connect(cmgr.MapUrl(strURL),false,ConnectionMode.GPRS);
							 
							//Check whether device has got connection or not
							if (!(cmgr.Status).Equals(ConnectionStatus.Connected))
							{
								string returnString = string.Empty;

								//check for connection
								bool netAvail = PELSANIA.TorreVan.PPC.Components.AppState.GotInternet(strURL, ref returnString);
								if (netAvail == false)
								{	//if no connection then check for the ip address
									string strHostName = Dns.GetHostName();
									IPHostEntry ip = Dns.GetHostEntry(strHostName);
									if (ip.AddressList[0].ToString() == IPAddress.Loopback.ToString())
									{
										return false;
									}
									else
									{
										return true;									
									}
								}
								return true;
							}
							return true;
						}
						else
						{
							string returnString = string.Empty;
							if (PELSANIA.TorreVan.PPC.Components.AppState.GotInternet(strURL, ref returnString) == false)
							{	//if no connection then check for the ip address
								string strHostName2 = Dns.GetHostName();
								IPHostEntry ip = Dns.GetHostEntry(strHostName2);
								if (ip.AddressList[0].ToString() == IPAddress.Loopback.ToString())
								{
									return false;
								}
								else
								{
									return true;									
								}
							}
							return true;

						}
					}
						//if exception then check for the ip address
					catch 
					{
						// An exception in the first attempt, such as a failing Connect, falls back
						// to the same GotInternet and host-address test.
						string returnString = string.Empty;
						if (PELSANIA.TorreVan.PPC.Components.AppState.GotInternet(strURL, ref returnString) == false)
						{	//if no connection then check for the ip address
							string strHostName = Dns.GetHostName();
							IPHostEntry ip = Dns.GetHostEntry(strHostName);
							if (ip.AddressList[0].ToString() == IPAddress.Loopback.ToString())
							{
								return false;
							}
							else
							{
								return true;									
							}
						}
						return true;
					}
				}
				catch (Exception ex)
				{
					// Reached when reading the URL or the fallback test throws. The failure is
					// logged and false is returned, so the tick reports no connection.
					new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmImportExportStatus.Properties.IsConnected", ex.Message, ex.StackTrace, string.Empty);
					return false;
				}
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.pnlMain = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.pnlContaner = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.TextBox();
			this.tmrImportExportStatus = new System.Windows.Forms.Timer();
			this.tmrAutoClose = new System.Windows.Forms.Timer();
			this.pnlMain.SuspendLayout();
			this.pnlContaner.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.btnClose);
			this.pnlMain.Controls.Add(this.pnlContaner);
			this.pnlMain.Location = new System.Drawing.Point(3, 3);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(237, 170);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(75, 144);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 20);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
			this.btnClose.Visible = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// pnlContaner
			// 
			this.pnlContaner.BackColor = System.Drawing.SystemColors.HotTrack;
			this.pnlContaner.Controls.Add(this.lblStatus);
			this.pnlContaner.Location = new System.Drawing.Point(3, 3);
			this.pnlContaner.Name = "pnlContaner";
			this.pnlContaner.Size = new System.Drawing.Size(228, 136);
			// 
			// lblStatus
			// 
			this.lblStatus.BackColor = System.Drawing.SystemColors.GrayText;
			this.lblStatus.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblStatus.ForeColor = System.Drawing.Color.Black;
			this.lblStatus.Location = new System.Drawing.Point(1, 1);
			this.lblStatus.Multiline = true;
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.ReadOnly = true;
			this.lblStatus.Size = new System.Drawing.Size(226, 134);
			this.lblStatus.TabIndex = 0;
			// 
			// tmrImportExportStatus
			// 
			this.tmrImportExportStatus.Interval = 2000;
			this.tmrImportExportStatus.Tick += new System.EventHandler(this.tmrImportExportStatus_Tick);
			// 
			// tmrAutoClose
			// 
			this.tmrAutoClose.Interval = 1500;
			this.tmrAutoClose.Tick += new System.EventHandler(this.tmrAutoClose_Tick);
			// 
			// frmImportExportStatus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
            if (PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
            this.ClientSize = new System.Drawing.Size(240, 164);
            else this.ClientSize = new System.Drawing.Size(240, 176);
			this.ControlBox = false;
			this.Controls.Add(this.pnlMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 55);
			this.Name = "frmImportExportStatus";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmImportExportStatus_KeyPress);
			this.Load += new System.EventHandler(this.frmImportExportStatus_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlContaner.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
