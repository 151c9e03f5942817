/*
 * Runs the device information and communication screen on a Windows CE handheld or a desktop
 * build. It shows the device ID from Settings.xml, how many route files are loaded and completed,
 * and the last replication time. Its three buttons work as follows: Sync runs an export and/or
 * import through the modal frmImportExportStatus, Start opens the route selection screen, and Back
 * closes the form. The form shares state with the rest of the application only through static
 * Config and Constants fields. The constructor builds the bottom button bar, then Load fills the
 * labels and calls UpdateRouteStatus. The count labels it writes then decide which path
 * imgOK_Click takes and which button checkFocusStatus focuses.
 */
#region Namespace Inclusions
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.ComponentModel;
#endregion

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for frmDeviceInfo.
	/// </summary>
	public class frmDeviceInfo : System.Windows.Forms.Form
	{
     
        #region WindowsControls
        /// <summary>
        /// Sync button in the bottom bar, built in the constructor. Its click runs export and
        /// import through frmImportExportStatus, and while enabled its image switches between
        /// export.gif and export_focus.gif.
        /// </summary>
        private ImageButton imgOK;
        /// <summary>
        /// Start-route button, which opens the route selection screen. UpdateRouteStatus and
        /// DisableControls enable or disable it together with mnuStartRoute, and swap in
        /// Start_disable.gif when it is disabled.
        /// </summary>
        private ImageButton imgCancel;
        /// <summary>
        /// Back button. Its click, the Escape key and the Back menu item all clear
        /// Config.blnSyncForm and close this form.
        /// </summary>
        private ImageButton imgBack;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MainMenu mnuStartScreen;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.Label lblResDeviceId;
        private System.Windows.Forms.Label lblDeviceId;
        private System.Windows.Forms.MenuItem mnuExportFiles;
        private System.Windows.Forms.MenuItem mnuStartRoute;
        private System.Windows.Forms.Label lblResDeviceInfoCommunication;
        private System.Windows.Forms.Label lblResLastReplication;
        private System.Windows.Forms.Label lblResDIStatus;
        private System.Windows.Forms.Label lblResStatusCompleted;
        private System.Windows.Forms.Label lblResStatusloaded;
        /// <summary>
        /// Holds the number of route files as plain digits. imgOK_Click and checkFocusStatus parse
        /// it back with Convert.ToInt32 and compare it with lblStatusCompleted as text, so it is
        /// only ever set to a number.
        /// </summary>
        private System.Windows.Forms.Label lblStatusloaded;
        /// <summary>
        /// Holds the count of route files whose first row has Status "2". Equal text in both count
        /// labels means every loaded route is completed.
        /// </summary>
        private System.Windows.Forms.Label lblStatusCompleted;
        /// <summary>
        /// Shows Config.gvarLastTimerReplication, or stays blank when that value's year is before
        /// 2000.
        /// </summary>
        private System.Windows.Forms.Label lblLastReplication;
        /// <summary>
        /// Used only by the desktop layout. pResizeScrollBar shows both bars while the input panel
        /// is enabled, and their ValueChanged handlers shift pnlMain by the negated value.
        /// </summary>
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.VScrollBar vScrollBar;
        /// <summary>
        /// Soft input panel. Its EnabledChanged event drives CallSIP on Windows CE and
        /// pResizeScrollBar elsewhere, and both the Closing handler and the Dispose override
        /// dispose it.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        /// <summary>
        /// Parent of every label, the heading strip and pnlBottom, so changing its Top and Left
        /// moves all screen content at once.
        /// </summary>
        private System.Windows.Forms.Panel pnlMain;
        /// <summary>
        /// Created in the constructor, not in InitializeComponent. It is the 48-pixel grey bar at
        /// the foot of pnlMain that carries the three image buttons.
        /// </summary>
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlheading;
        /// <summary>
        /// Its text "-" makes it a separator between Back and Exit in the application menu.
        /// </summary>
        private System.Windows.Forms.MenuItem mnuSep1;
        private System.Windows.Forms.MenuItem mnuback;
        #endregion

        #region WindowsFormDesignerInitialization

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain			= new System.Windows.Forms.Panel();
            this.lblStatusCompleted = new System.Windows.Forms.Label();
            this.lblStatusloaded	= new System.Windows.Forms.Label();
            this.lblDeviceId		= new System.Windows.Forms.Label();
            this.lblResStatusCompleted = new System.Windows.Forms.Label();
            this.lblResStatusloaded = new System.Windows.Forms.Label();
            this.lblLastReplication = new System.Windows.Forms.Label();
            this.lblResDeviceId		= new System.Windows.Forms.Label();
            this.lblResDIStatus		= new System.Windows.Forms.Label();
            this.lblResLastReplication = new System.Windows.Forms.Label();
            this.pnlheading			= new System.Windows.Forms.Panel();
            this.lblResDeviceInfoCommunication = new System.Windows.Forms.Label();
            this.mnuExportFiles		= new System.Windows.Forms.MenuItem();
            this.mnuActions			= new System.Windows.Forms.MenuItem();
            this.mnuStartRoute		= new System.Windows.Forms.MenuItem();
            this.mnuStartScreen		= new System.Windows.Forms.MainMenu();
            this.mnuApp				= new System.Windows.Forms.MenuItem();
            this.mnuExit			= new System.Windows.Forms.MenuItem();
            this.mnuHelp			= new System.Windows.Forms.MenuItem();
            this.mnuAbout			= new System.Windows.Forms.MenuItem();
            this.hScrollBar			= new System.Windows.Forms.HScrollBar();
            this.vScrollBar			= new System.Windows.Forms.VScrollBar();
            this.pnlInput			= new Microsoft.WindowsCE.Forms.InputPanel();
            this.mnuSep1			= new System.Windows.Forms.MenuItem();
            this.mnuback			= new System.Windows.Forms.MenuItem();
            this.pnlMain.Parent					= this;
            this.hScrollBar.Parent				= this;
            this.vScrollBar.Parent				= this;
            this.pnlMain.SuspendLayout();
            this.pnlheading.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 

            this.pnlMain.BackColor				= System.Drawing.Color.White;
            this.lblStatusCompleted.Parent		= this.pnlMain;
            this.lblStatusloaded.Parent			= this.pnlMain;
            this.lblDeviceId.Parent				= this.pnlMain;
            this.lblResStatusCompleted.Parent	= this.pnlMain;
            this.lblResStatusloaded.Parent		= this.pnlMain;
            this.lblLastReplication.Parent		= this.pnlMain;
            this.lblResDeviceId.Parent			= this.pnlMain;
            this.lblResDIStatus.Parent			= this.pnlMain;
            this.lblResLastReplication.Parent	= this.pnlMain;
            this.pnlheading.Parent				= this.pnlMain;
            
			if (Constants.isWINCE)
			{
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
			}
			else
			{
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
			}

			this.pnlMain.Name					= "pnlMain";
            
            // 
            // lblStatusCompleted
            // 
            this.lblStatusCompleted.Font		= new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblStatusCompleted.Bounds		= new System.Drawing.Rectangle(88, 96, 24, 16);
            this.lblStatusCompleted.Name		= "lblStatusCompleted";
            // 
            // lblStatusloaded
            // 
            this.lblStatusloaded.Font			= new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblStatusloaded.Bounds			= new System.Drawing.Rectangle(88, 72, 24, 16);
            this.lblStatusloaded.Name			= "lblStatusloaded";
            // 
            // lblDeviceId
            // 
            this.lblDeviceId.Font				= new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblDeviceId.Bounds				= new System.Drawing.Rectangle(88, 40, 144, 16);
            this.lblDeviceId.Name				= "lblDeviceId";
            // 
            // lblResStatusCompleted
            // 
            this.lblResStatusCompleted.Font		= new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResStatusCompleted.Bounds	= new System.Drawing.Rectangle(111, 96, 121, 32);
            this.lblResStatusCompleted.Name		= "lblResStatusCompleted";
            this.lblResStatusCompleted.Text		= "Routes Completed";
            // 
            // lblResStatusloaded
            // 
            this.lblResStatusloaded.Font		= new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResStatusloaded.Bounds		= new System.Drawing.Rectangle(111, 72, 128, 16);
            this.lblResStatusloaded.Name		= "lblResStatusloaded";
            this.lblResStatusloaded.Text		= "Routes Loaded";
            // 
            // lblLastReplication
            // 
            this.lblLastReplication.Font		= new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblLastReplication.Bounds		= new System.Drawing.Rectangle(24, 152, 213, 16);
            this.lblLastReplication.Name		= "lblLastReplication";
            // 
            // lblResDeviceId
            // 
            this.lblResDeviceId.Bounds			= new System.Drawing.Rectangle(8, 40, 72, 16);
            this.lblResDeviceId.Name			= "lblResDeviceId";
            // 
            // lblResDIStatus
            // 
            this.lblResDIStatus.Bounds			= new System.Drawing.Rectangle(8, 72, 75, 16);
            this.lblResDIStatus.Name			= "lblResDIStatus";
            // 
            // lblResLastReplication
            // 
            this.lblResLastReplication.Bounds	= new System.Drawing.Rectangle(8, 128, 229, 16);
            this.lblResLastReplication.Name		= "lblResLastReplication";

			// 
			// pnlheading
			// 
			this.pnlheading.BackColor			= System.Drawing.Color.Gray;
			this.pnlheading.Controls.Add(this.lblResDeviceInfoCommunication);
			this.pnlheading.Bounds				= new System.Drawing.Rectangle(0,0,240,24);
			this.pnlheading.Name = "pnlheading";
			// 
			// lblResDeviceInfoCommunication
			// 
			this.lblResDeviceInfoCommunication.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResDeviceInfoCommunication.ForeColor = System.Drawing.Color.White;
			this.lblResDeviceInfoCommunication.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblResDeviceInfoCommunication.Name = "lblResDeviceInfoCommunication";
			this.lblResDeviceInfoCommunication.Text = "Device Info && Communication";
			this.lblResDeviceInfoCommunication.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // mnuExportFiles
            // 
            this.mnuExportFiles.Text			= "";
            this.mnuExportFiles.Click			+= new System.EventHandler(this.mnuExportFiles_Click);
            // 
            // mnuActions
            // 
            this.mnuActions.MenuItems.Add(this.mnuExportFiles);
            this.mnuActions.MenuItems.Add(this.mnuStartRoute);
            this.mnuActions.Text				= "";
            // 
            // mnuStartRoute
            // 
            this.mnuStartRoute.Text				= "";
            this.mnuStartRoute.Click			+= new System.EventHandler(this.mnuStartRoute_Click);
            // 
            // mnuStartScreen
            // 
            this.mnuStartScreen.MenuItems.Add(this.mnuApp);
            this.mnuStartScreen.MenuItems.Add(this.mnuActions);
            this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
            // 
            // mnuApp
            // 
            this.mnuApp.MenuItems.Add(this.mnuback);
            this.mnuApp.MenuItems.Add(this.mnuSep1);
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text					= "";
			this.mnuSep1.Text					= "-";
            // 
            // mnuExit
            // 
            this.mnuExit.Text					= "";
            this.mnuExit.Click					+= new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuHelp.Text					= "";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Text					= "";
            this.mnuAbout.Click					+= new System.EventHandler(this.mnuAbout_Click);

			// 
			// mnuback
			// 
			this.mnuback.Text					= "";
			this.mnuback.Click					+= new System.EventHandler(this.mnuback_Click);


			// 
			// hScrollBar
			// 
			this.hScrollBar.Bounds				= new System.Drawing.Rectangle(0, 249, 236, 17);
			this.hScrollBar.Maximum				= 91;
			this.hScrollBar.Name				= "hScrollBar";
			this.hScrollBar.SmallChange			= 5;
			this.hScrollBar.TabIndex			= 2;
			this.hScrollBar.Visible				= false;
			this.hScrollBar.ValueChanged		+=new EventHandler(hScrollBar_ValueChanged);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Bounds				= new System.Drawing.Rectangle(224, 0, 16, 176);
			this.vScrollBar.Maximum				= 91;
			this.vScrollBar.Name				= "vScrollBar";
			this.vScrollBar.SmallChange			= 5;
			this.vScrollBar.TabIndex			= 1;
			this.vScrollBar.ValueChanged		+=new EventHandler(vScrollBar_ValueChanged);

			// 
			// pnlInput
			//  
			this.pnlInput.EnabledChanged		+=new EventHandler(pnlInput_EnabledChanged);

			// 
			// frmDeviceInfo
			// 
			this.AutoScaleMode					= System.Windows.Forms.AutoScaleMode.Inherit;

			if (Constants.isWINCE)
			{
				this.ClientSize					= new System.Drawing.Size(240, 298);
				this.FormBorderStyle			= System.Windows.Forms.FormBorderStyle.None;
				this.AutoScroll					= true;
			}
			else
			{
				this.ClientSize					= new System.Drawing.Size(240, 272);
				this.FormBorderStyle			= System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.AutoScroll					= false;
			}

			this.ControlBox						= false;
			this.KeyPreview						= true;
			this.Menu							= this.mnuStartScreen;
			this.MinimizeBox					= false;
			this.Name							= "frmDeviceInfo";
			this.Activated			+=new System.EventHandler(this.frmDeviceInfo_Activated);
			this.Closing			+=new System.ComponentModel.CancelEventHandler(this.frmDeviceInfo_Closing);
			this.KeyPress			+=new KeyPressEventHandler(frmDeviceInfo_KeyPress);
			this.Load				+=new System.EventHandler(this.frmDeviceInfo_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlheading.ResumeLayout(false);
			this.ResumeLayout(false);
        }
        #endregion

		/// <summary>
		/// Shared parser for Settings.xml, Config.xml and the route XML files. Every method here
		/// uses this one instance, apart from the separate parser created in frmDeviceInfo_Load.
		/// </summary>
		XMLParser objXMLParser					= new XMLParser();
		/// <summary>
		/// One-element path and name arrays passed together to UIUtil.FileExsitsFunction in
		/// frmDeviceInfo_Load, with Config.xml at index 0. The local fileNameWithPath strings
		/// inside imgOK_Click hide this field within their own blocks.
		/// </summary>
		string[] fileNameWithPath				= new string[1];
		string[] fileName						= new string[1];

		#region Private Variables

		/// <summary>
		/// Variable to store the value of device id.
		/// </summary>
		private string _DeviceId;

		/// <summary>
		/// Variable to store the value of plant id.
		/// </summary>
		private string _PlantId;
		
		/// <summary>
		/// Variable to store the value of WebService URL.
		/// </summary>
		private string _WSURL;

		/// <summary>
		/// Visible desktop area while the input panel is shown.
		/// </summary>
		private Rectangle VisibleRect;

		/// <summary>
		/// Original screen height of the form.
		/// </summary>
		private int PanelOriginalHeight;

		#endregion

        #region Form Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public frmDeviceInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The bar is built after InitializeComponent so that its buttons exist before Load
			// calls checkFocusStatus, which reads their Enabled state and focuses them.
			this.pnlBottom			= new System.Windows.Forms.Panel();
            // 224 + 48 = 272, so the bar fills the last 48 pixels of pnlMain's 272-pixel height.
            this.pnlBottom.Bounds = new System.Drawing.Rectangle(0,224,240,48);
			// SendToBack is called both before and after the parent is set. The second call orders
			// the bar behind the labels already inside pnlMain.
			this.pnlBottom.BackColor			= Color.FromArgb(204,204,204);
			this.pnlBottom.SendToBack();
			this.pnlBottom.Parent				= this.pnlMain;
			this.pnlBottom.SendToBack();

			// The three 42x42 buttons sit at x = 2, 47 and 92, leaving 3 pixels between them.
			// Their images are loaded from resources embedded in the executing assembly.
			this.imgOK								= new ImageButton();
            this.imgOK.Image						= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.export.gif"));
			this.imgOK.Bounds						= new Rectangle(2, 2, 42, 42);
			this.imgOK.Click						+= new EventHandler(imgOK_Click);
			// The GotFocus and LostFocus handlers swap between the normal and _focus images, so
			// the image shows which button holds focus.
			this.imgOK.GotFocus						+= new EventHandler(imgOK_GotFocus);
			this.imgOK.LostFocus					+= new EventHandler(imgOK_LostFocus);

			this.imgOK.Parent						= this.pnlBottom;
			this.imgCancel							= new ImageButton();
            this.imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
			this.imgCancel.Bounds					= new Rectangle(47, 2, 42, 42);
			this.imgCancel.Click					+= new EventHandler(imgCancel_Click);
			this.imgCancel.GotFocus					+= new EventHandler(imgCancel_GotFocus);
			this.imgCancel.LostFocus				+= new EventHandler(imgCancel_LostFocus);

			this.imgCancel.Parent					= this.pnlBottom;
			this.imgBack							= new ImageButton();
            this.imgBack.Image						= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
			this.imgBack.Bounds						= new Rectangle(92, 2, 42, 42);
			this.imgBack.Click						+= new EventHandler(this.imgBack_Click);
			this.imgBack.GotFocus					+= new EventHandler(imgBack_GotFocus);
			this.imgBack.LostFocus					+= new EventHandler(imgBack_LostFocus);

            this.imgBack.Parent = this.pnlBottom;
            this.imgBack.Parent						= this.pnlBottom;

			this.pnlBottom.Enabled					= true;
			// The full screen height is captured once here. CallSIP restores the form to it when
			// the input panel is hidden.
			PanelOriginalHeight						= Screen.PrimaryScreen.Bounds.Height;

			// Tab order is OK, Start, Back, matching the buttons' left-to-right positions.
			SetTabIndex();
		}

		#endregion

		#region Control events

		/// <summary>
		/// Handles Event Click of Export button
		/// </summary>
		private void imgOK_Click(object sender, EventArgs e)
		{
			// Any exception not caught by an inner block ends up in the outer catch, is logged and
			// leaves Start disabled. This includes a FormatException when lblStatusloaded holds no
			// number.
			try
			{
				// Stays 0 unless a branch reads SyncTimer from Config.xml. The import-only branch
				// never reads it, so that branch always closes the form after a successful
				// refresh.
				int TimeFreq						= 0;

                // The pending files in the Export folder decide, together with the route counts,
                // whether a sync must export before it imports.
                FileInfo[] xmlFiles                 = UIUtil.GetXMLFilesAll(UIUtil.Location + @"ABSXML_EU\Export");
				
				// The branch is chosen from the counts set by UpdateRouteStatus. No routes loaded,
				// or every loaded route completed (for example "3" and "3"), takes this branch.
				// Otherwise, such as 3 loaded and 1 completed, the outer else always exports
				// first.
				if ( Convert.ToInt32(lblStatusloaded.Text) <= 0
					|| lblStatusloaded.Text == lblStatusCompleted.Text)
				{

                    // With nothing to export, only an import runs. When export files exist, the
                    // inner else branch exports them first, the same way the outer else does.
                    if (xmlFiles.Length == 0)
                    {
                        // The three settings are read fresh on every click. Each must be non-null
                        // and non-empty before any dialog opens, checked in the order plant,
                        // device, URL, and the first empty one shows its message and returns.
                        _DeviceId = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "MainSetting", "DeviceId");
                        _PlantId = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "MainSetting", "PlantID");
                        _WSURL = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "WSSetting", "webserver");

                        if (_PlantId == null || _PlantId.Length.Equals(0))
                        {
                            MessageBox.Show(Config.gvardrResource["WSPlantEmptyMSG"].ToString(),
                                Config.gvardrResource["messageBoxTitle"].ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        if (_DeviceId == null || _DeviceId.Length.Equals(0))
                        {
                            MessageBox.Show(Config.gvardrResource["WSDeviceEmptyMSG"].ToString(),
                                Config.gvardrResource["messageBoxTitle"].ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        if (_WSURL == null || _WSURL.Length.Equals(0))
                        {
                            MessageBox.Show(Config.gvardrResource["WSURLEmptyMSG"].ToString(),
                                Config.gvardrResource["messageBoxTitle"].ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    

                    // The wait cursor covers the import dialog, and the finally block restores it
                    // whether the dialog returns or throws.
                    Cursor.Current						= Cursors.WaitCursor;
					
					try
					{
						// Start and its menu item are disabled before the import.
						// UpdateRouteStatus re-enables them only if route files exist afterwards.
						imgCancel.Image						= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
						this.mnuStartRoute.Enabled			= false;
						imgCancel.Enabled					= false;
						imgCancel.Refresh();

						// DATA_CODE is 1 only while the import dialog is open and is reset to 0
						// once ShowDialog returns.
						Config.DATA_CODE					= 1;

						// If the input panel was enabled, disabling it raises EnabledChanged,
						// which resizes the form or scroll bars before the dialog opens.
						pnlInput.Enabled					= false;

						// The dialog receives plant, device and URL through these fields and is
						// shown modally, so the lines after ShowDialog run only once it closes.
						frmImportExportStatus frmIES = new frmImportExportStatus();
						
						frmIES.strPlantId					= _PlantId;
						frmIES.strDeviceId					= _DeviceId;
						frmIES.strWSURL						= _WSURL;

						frmIES.ShowDialog();
						
						Config.DATA_CODE					= 0;
						
						// Moves focus to the button that suits the counts and export files as they
						// now stand.
						checkFocusStatus();
					}
					catch(Exception ex)
					{
						// A failure while showing the dialog is reported to the user and logged.
						// Execution then still continues to the Config.blnIsSuccess check below.
						MessageBox.Show(Config.gvardrResource["WSOPFailedImportMSG"].ToString(),
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

						CustomException appEx			= new CustomException("Components.Webservice.DownloadRouteData",
															ex.Message,
															ex.StackTrace,
                            "Exception occured while accessing webservice");
					}
					finally
					{
						Cursor.Current					= Cursors.Default;
					}
					
					// The post-import refresh below runs only when Config.blnIsSuccess is true
					// after the dialog closes.
					if(Config.blnIsSuccess)
					{
						try
						{
							// Recounts the routes from the files now on disk. With no route files,
							// or one that cannot be loaded, the handler stops here and the form
							// stays open.
							if(!UpdateRouteStatus()) return;

							/////////////////Reload configuration file
							DataSet objDataSet			= objXMLParser.LoadXML(UIUtil.FileName(@"ABSXML_EU\Config.xml"));
									
							// A null DataSet for Config.xml stops the handler after a warning,
							// before any Config global is changed.
							if(objDataSet==null)
							{
								string strError			= Convert.ToString(Config.gvardrResource["vldFileNotExists"]);
								CustomException appEx	= new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",
															strError, string.Empty, strError);

								MessageBox.Show(strError, Config.gvardrResource["messageBoxTitleError"].ToString(),
									MessageBoxButtons.OK,
									System.Windows.Forms.MessageBoxIcon.Warning,
									System.Windows.Forms.MessageBoxDefaultButton.Button1);
								return;
							}

							// Laundry is upper-cased, while AutoSyncStop and AutoSyncRoute below
							// must equal "Y" exactly, so a lower-case "y" there counts as false.
							Config.gvarLaundryType		= Convert.ToString(
								objDataSet.Tables[0].Rows[0]["Laundry"]
								).ToUpper();
							Config.gvarEditDeliveryQty	= Convert.ToString (
								objDataSet.Tables[0].Rows[0]["EditDelQty"]
								);
							if (Convert.ToString(
								objDataSet.Tables[0].Rows[0]["AutoSyncStop"]
								) == "Y")
							{
								Config.blnAutoSyncStop	= true;
							}
							else
							{
								Config.blnAutoSyncStop	= false;
							}
							if (Convert.ToString(
								objDataSet.Tables[0].Rows[0]["AutoSyncRoute"]
								) == "Y")
							{
								Config.blnAutoSyncRoute	= true;
							}
							else
							{
								Config.blnAutoSyncRoute	= false;
							}
							
							// The keyboard setting is compared case-insensitively and only ever
							// sets the flag to true here, never back to false.
							string strOnScreenKeyBoard	= objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","OnScreenKeyboard");
							if(strOnScreenKeyBoard.ToUpper().Equals("Y"))
								Constants.OnScreenKeyBoard =true;

							// An empty setting becomes the current time and is written back to
							// Settings.xml when that file exists. A non-empty one is parsed with
							// Config.commCulture, and any failure in either path falls back to
							// DateTime.Now.
							string tempLastReplication = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","LastReplicationDateTime");
							DateTime tempLastReplicationDtTime;
							try
							{
								if(tempLastReplication.Trim().Equals(string.Empty))
								{
									tempLastReplicationDtTime = Convert.ToDateTime (DateTime.Now, Config.commCulture);
									string fileNameWithPath = UIUtil.ApplicationFileName(@"Config\Settings.xml");
									if(File.Exists(fileNameWithPath))
									{
										// A false result from UpdateXML is only logged through
										// CustomException. The in-memory time is used either way.
										bool blnLogin = objXMLParser.UpdateXML(fileNameWithPath, "MainSetting", "LastReplicationDateTime", tempLastReplicationDtTime.ToString());
										if(!blnLogin)
										{
											new CustomException("PPCApp.Import.UpdateLastReplocationTime",
												string.Empty,
												string.Empty,
												string.Empty);
										}
									}
								}
								else
								{
									tempLastReplicationDtTime = Convert.ToDateTime(tempLastReplication, Config.commCulture);
								}
							}
							catch
							{
								tempLastReplicationDtTime = DateTime.Now;
							}
							// frmDeviceInfo_Load and frmDeviceInfo_Activated read this value back
							// for lblLastReplication.
							Config.gvarLastTimerReplication			= tempLastReplicationDtTime;

							// Both globals are set just before the form closes after a successful
							// import.
							Config.blnSyncForm						= false;
							Config.gvarblnImportData				= true;

							// Dispose runs before Close, and the Dispose override also disposes
							// the input panel.
							this.Dispose();
							Close();
						}
						catch(Exception ex)
						{
							// Any failure in the refresh is shown and logged, and it leaves Start
							// disabled with the form still open.
							MessageBox.Show(Config.gvardrResource["UpdateRouteStatus"].ToString(),
								Config.gvardrResource["messageBoxTitle"].ToString(),
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

							CustomException appEx			= new CustomException("PPCApp.frmDeviceInfo.imgOK_Click",
															ex.Message,
															ex.StackTrace,
                                "Exception occured while accessing webservice");

							imgCancel.Enabled				= false;
						}
					}
                    }
                   
                    else
                    {

                        // Export-then-import path, taken when export files exist even though no
                        // unfinished routes are loaded. The settings are read and checked exactly
                        // as in the branch above.
                        _DeviceId = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "MainSetting", "DeviceId");
                        _PlantId = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "MainSetting", "PlantID");
                        _WSURL = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "WSSetting", "webserver");

                        if (_PlantId == null || _PlantId.Length.Equals(0))
                        {
                            MessageBox.Show(Config.gvardrResource["WSPlantEmptyMSG"].ToString(),
                                Config.gvardrResource["messageBoxTitle"].ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        if (_DeviceId == null || _DeviceId.Length.Equals(0))
                        {
                            MessageBox.Show(Config.gvardrResource["WSDeviceEmptyMSG"].ToString(),
                                Config.gvardrResource["messageBoxTitle"].ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        if (_WSURL == null || _WSURL.Length.Equals(0))
                        {
                            MessageBox.Show(Config.gvardrResource["WSURLEmptyMSG"].ToString(),
                                Config.gvardrResource["messageBoxTitle"].ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return;
                        }


                        // DATA_CODE is 2 and blnSyncAllData is true only while the export dialog
                        // is shown. Both are reset as soon as ShowDialog returns.
                        Config.DATA_CODE = 2;
                        Config.blnSyncAllData = true;

                        pnlInput.Enabled = false;

                        // This first ShowDialog runs before strPlantId, strDeviceId and strWSURL
                        // are assigned. The same instance is shown again for the import after they
                        // are set.
                        frmImportExportStatus frmIES = new frmImportExportStatus();
                        frmIES.ShowDialog();
                        Config.blnSyncAllData = false;
                        Config.DATA_CODE = 0;

                        // If the export did not succeed, no import follows: focus is reset and the
                        // handler returns.
                        if (!Config.blnIsExportSuccess)
                        {
                            
                            checkFocusStatus();
                            return;
                        }
                        // The flag is cleared once read, so the next click starts from false.
                        Config.blnIsExportSuccess = false;

                        Cursor.Current = Cursors.WaitCursor;

                        try
                        {
							// Second pass on the same dialog instance, now with DATA_CODE 1 and
							// the settings assigned.
							Config.DATA_CODE						= 1;
							pnlInput.Enabled						= false;

							frmIES.strPlantId						= _PlantId;
							frmIES.strDeviceId						= _DeviceId;
							frmIES.strWSURL							= _WSURL;

							frmIES.ShowDialog();
							
							Config.DATA_CODE						= 0;
							
							checkFocusStatus();
						}
						catch(Exception ex)
						{
							MessageBox.Show(Config.gvardrResource["WSOPFailedImportMSG"].ToString(),
								Config.gvardrResource["messageBoxTitle"].ToString(),
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

							CustomException appEx			= new CustomException("Components.Webservice.DownloadRouteData",
															ex.Message,
															ex.StackTrace,
                                "Exception occured while accessing webservice");
						}
						finally
						{
							Cursor.Current					= Cursors.Default;
						}

						// Same post-import refresh as the import-only path, plus reading
						// SyncTimer.
						if(Config.blnIsSuccess)
						{
							try
							{
								if(!UpdateRouteStatus()) return;

								/////////////////Reload configuration file
								DataSet objDataSet			= objXMLParser.LoadXML(UIUtil.FileName(@"ABSXML_EU\Config.xml"));
									
								if(objDataSet==null)
								{
									string strError			= Convert.ToString(Config.gvardrResource["vldFileNotExists"]);
									CustomException appEx	= new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",
															strError, string.Empty, strError);

									MessageBox.Show(strError, Config.gvardrResource["messageBoxTitleError"].ToString(),
										MessageBoxButtons.OK,
										System.Windows.Forms.MessageBoxIcon.Warning,
										System.Windows.Forms.MessageBoxDefaultButton.Button1);
									return;
								}

								Config.gvarLaundryType		= Convert.ToString(
									objDataSet.Tables[0].Rows[0]["Laundry"]
									).ToUpper();
								Config.gvarEditDeliveryQty	= Convert.ToString (
									objDataSet.Tables[0].Rows[0]["EditDelQty"]
									);
								// SyncTimer is read as an integer here. A non-numeric value throws
								// into the catch below, and the form stays open.
								TimeFreq					= Convert.ToInt32(
									objDataSet.Tables[0].Rows[0]["SyncTimer"]
									);

								if (Convert.ToString(
									objDataSet.Tables[0].Rows[0]["AutoSyncStop"]
									) == "Y")
								{
									Config.blnAutoSyncStop	= true;
								}
								else
								{
									Config.blnAutoSyncStop	= false;
								}
								if (Convert.ToString(
									objDataSet.Tables[0].Rows[0]["AutoSyncRoute"]
									) == "Y")
								{
									Config.blnAutoSyncRoute	= true;
								}
								else
								{
									Config.blnAutoSyncRoute	= false;
								}
							
								string strOnScreenKeyBoard	= objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","OnScreenKeyboard");
								if(strOnScreenKeyBoard.ToUpper().Equals("Y"))
									Constants.OnScreenKeyBoard =true;

								string tempLastReplication = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","LastReplicationDateTime");
								DateTime tempLastReplicationDtTime;
								try
								{
									if(tempLastReplication.Trim().Equals(string.Empty))
									{
										tempLastReplicationDtTime = Convert.ToDateTime (DateTime.Now, Config.commCulture);
										string fileNameWithPath = UIUtil.ApplicationFileName(@"Config\Settings.xml");
										if(File.Exists(fileNameWithPath))
										{
											bool blnLogin = objXMLParser.UpdateXML(fileNameWithPath, "MainSetting", "LastReplicationDateTime", tempLastReplicationDtTime.ToString());
											if(!blnLogin)
											{
												new CustomException("PPCApp.Import.UpdateLastReplocationTime",
													string.Empty,
													string.Empty,
													string.Empty);
											}
										}
									}
									else
									{
										tempLastReplicationDtTime = Convert.ToDateTime(tempLastReplication, Config.commCulture);
									}
								}
								catch
								{
									tempLastReplicationDtTime = DateTime.Now;
								}
								Config.gvarLastTimerReplication			= tempLastReplicationDtTime; 

								Config.blnSyncForm						= false;
								Config.gvarblnImportData				= true;


								// The form closes only when the configured interval differs from
								// Config.gvarSyncTimeFreq. With equal values, for example both 15,
								// it stays open with the refreshed globals.
								if (TimeFreq != Config.gvarSyncTimeFreq)
								{
									this.Dispose();
									this.Close();
								}
							}
							catch(Exception ex)
							{
								MessageBox.Show(Config.gvardrResource["UpdateRouteStatus"].ToString(),
									Config.gvardrResource["messageBoxTitle"].ToString(),
									MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

								CustomException appEx			= new CustomException("PPCApp.frmDeviceInfo.imgOK_Click",
															ex.Message,
															ex.StackTrace,
                                    "Exception occured while accessing webservice");

								imgCancel.Enabled				= false;
							}
						}
					}
				}
				else
				{

					// Routes are loaded and not all completed, so this path always exports first
					// and then imports, whatever the Export folder holds. The steps repeat the
					// inner else branch above.
					_DeviceId = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "MainSetting", "DeviceId");
					_PlantId = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "MainSetting", "PlantID");
					_WSURL = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"), "WSSetting", "webserver");

					if (_PlantId == null || _PlantId.Length.Equals(0))
					{
						MessageBox.Show(Config.gvardrResource["WSPlantEmptyMSG"].ToString(),
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						return;
					}

					if (_DeviceId == null || _DeviceId.Length.Equals(0))
					{
						MessageBox.Show(Config.gvardrResource["WSDeviceEmptyMSG"].ToString(),
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						return;
					}

					if (_WSURL == null || _WSURL.Length.Equals(0))
					{
						MessageBox.Show(Config.gvardrResource["WSURLEmptyMSG"].ToString(),
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						return;
					}


					// Export pass; both values are reset as soon as the dialog closes.
					Config.DATA_CODE					= 2;
					Config.blnSyncAllData				= true;

					pnlInput.Enabled					= false;

					frmImportExportStatus frmIES = new frmImportExportStatus();
					frmIES.ShowDialog();
					Config.blnSyncAllData				= false;
					Config.DATA_CODE					= 0;

					// Without a successful export the import is skipped and only focus is reset.
					if(!Config.blnIsExportSuccess)
					{
						checkFocusStatus();
						return;
					}

					Config.blnIsExportSuccess = false;

					Cursor.Current						= Cursors.WaitCursor;
					
					try
					{
						Config.DATA_CODE				= 1;
						pnlInput.Enabled				= false;

						frmIES.strPlantId				= _PlantId;
						frmIES.strDeviceId				= _DeviceId;
						frmIES.strWSURL					= _WSURL;

						// Import pass on the same dialog instance, now carrying plant, device and
						// URL.
						frmIES.ShowDialog();
						
						Config.DATA_CODE				= 0;
						
						checkFocusStatus();
					}
					catch(Exception ex)
					{
						MessageBox.Show(Config.gvardrResource["WSOPFailedImportMSG"].ToString(),
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

						CustomException appEx			= new CustomException("Components.Webservice.DownloadRouteData",
															ex.Message,
															ex.StackTrace,
                            "Exception occured while accessing webservice");
					}
					finally
					{
						Cursor.Current					= Cursors.Default;
					}

					if(Config.blnIsSuccess)
					{
						try
						{
							// A false result means no route files were found or one could not be
							// loaded; the form stays open.
							if(!UpdateRouteStatus()) return;

							/////////////////Reload configuration file
							DataSet objDataSet			= objXMLParser.LoadXML(UIUtil.FileName(@"ABSXML_EU\Config.xml"));
									
							if(objDataSet==null)
							{
								string strError			= Convert.ToString(Config.gvardrResource["vldFileNotExists"]);
								CustomException appEx	= new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",
														strError, string.Empty, strError);

								MessageBox.Show(strError, Config.gvardrResource["messageBoxTitleError"].ToString(),
									MessageBoxButtons.OK,
									System.Windows.Forms.MessageBoxIcon.Warning,
									System.Windows.Forms.MessageBoxDefaultButton.Button1);
								return;
							}

							Config.gvarLaundryType		= Convert.ToString(
								objDataSet.Tables[0].Rows[0]["Laundry"]
								).ToUpper();
							Config.gvarEditDeliveryQty	= Convert.ToString (
								objDataSet.Tables[0].Rows[0]["EditDelQty"]
								);
							// As in the branch above, a non-numeric SyncTimer throws into the
							// catch below.
							TimeFreq					= Convert.ToInt32(
								objDataSet.Tables[0].Rows[0]["SyncTimer"]
								);

							if (Convert.ToString(
								objDataSet.Tables[0].Rows[0]["AutoSyncStop"]
								) == "Y")
							{
								Config.blnAutoSyncStop	= true;
							}
							else
							{
								Config.blnAutoSyncStop	= false;
							}
							if (Convert.ToString(
								objDataSet.Tables[0].Rows[0]["AutoSyncRoute"]
								) == "Y")
							{
								Config.blnAutoSyncRoute	= true;
							}
							else
							{
								Config.blnAutoSyncRoute	= false;
							}
							
							string strOnScreenKeyBoard	= objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","OnScreenKeyboard");
							if(strOnScreenKeyBoard.ToUpper().Equals("Y"))
								Constants.OnScreenKeyBoard =true;

							string tempLastReplication = objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","LastReplicationDateTime");
							DateTime tempLastReplicationDtTime;
							try
							{
								if(tempLastReplication.Trim().Equals(string.Empty))
								{
									tempLastReplicationDtTime = Convert.ToDateTime (DateTime.Now, Config.commCulture);
									string fileNameWithPath = UIUtil.ApplicationFileName(@"Config\Settings.xml");
									if(File.Exists(fileNameWithPath))
									{
										bool blnLogin = objXMLParser.UpdateXML(fileNameWithPath, "MainSetting", "LastReplicationDateTime", tempLastReplicationDtTime.ToString());
										if(!blnLogin)
										{
											new CustomException("PPCApp.Import.UpdateLastReplocationTime",
												string.Empty,
												string.Empty,
												string.Empty);
										}
									}
								}
								else
								{
									tempLastReplicationDtTime = Convert.ToDateTime(tempLastReplication, Config.commCulture);
								}
							}
							catch
							{
								tempLastReplicationDtTime = DateTime.Now;
							}
							Config.gvarLastTimerReplication			= tempLastReplicationDtTime; 

							Config.blnSyncForm						= false;
							Config.gvarblnImportData				= true;


							// As above, the form closes only when SyncTimer differs from
							// Config.gvarSyncTimeFreq.
							if (TimeFreq != Config.gvarSyncTimeFreq)
							{
								this.Dispose();
								this.Close();
							}
						}
						catch(Exception ex)
						{
							MessageBox.Show(Config.gvardrResource["UpdateRouteStatus"].ToString(),
								Config.gvardrResource["messageBoxTitle"].ToString(),
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

							CustomException appEx			= new CustomException("PPCApp.frmDeviceInfo.imgOK_Click",
								ex.Message,
								ex.StackTrace,
                                "Exception occured while accessing webservice");

							imgCancel.Enabled				= false;
						}
					}
				}

			}
			catch(Exception ex)
			{
                                
				// Errors that escape the inner blocks, such as label parsing, file listing or
				// settings reads, are logged without a message box, and Start is disabled.
				CustomException appEx					= new CustomException("PPCApp.frmDeviceInfo.imgOK_Click",
														ex.Message,
														ex.StackTrace,
                    "Exception occured while accessing webservice");

				imgCancel.Enabled						= false;

			}

		}

		/// <summary>
		/// Handles Event Click of Cancel Button
		/// </summary>
		private void imgCancel_Click(object sender, EventArgs e)
		{
			// Config.xml is loaded at most once while Config.isConfig stays true. A failure resets
			// the flag, so the next click tries again.
			if (Config.isConfig == false)
			{
				try
				{
					DataSet objConfigDataSet				= new DataSet();
					// The empty DataSet created above is replaced by the LoadXML result, and a
					// null result is reported as a missing file.
					objConfigDataSet						= objXMLParser.LoadXML(UIUtil.FileName(@"ABSXML_EU\Config.xml"));
						
					if(objConfigDataSet==null)
					{
						string strError						= Convert.ToString(Config.gvardrResource["vldFileNotExists"]);
						CustomException appEx				= new CustomException("PPCApp.frmDeviceInfo.imgCancel_Click",
																strError, string.Empty, strError);

						MessageBox.Show(strError, Config.gvardrResource["messageBoxTitleError"].ToString(),
							MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Warning,
							System.Windows.Forms.MessageBoxDefaultButton.Button1);
						// Returning here leaves this form open and does not open route selection.
						return;
					}

					Config.gvarLaundryType					= Convert.ToString(
						objConfigDataSet.Tables[0].Rows[0]["Laundry"]
						).ToUpper();
					Config.gvarEditDeliveryQty				= Convert.ToString (
						objConfigDataSet.Tables[0].Rows[0]["EditDelQty"]
						);
					if (Convert.ToString(
						objConfigDataSet.Tables[0].Rows[0]["AutoSyncStop"]
						) == "Y")
					{
						Config.blnAutoSyncStop				= true;
					}
					else
					{
						Config.blnAutoSyncStop				= false;
					}
					if (Convert.ToString(
						objConfigDataSet.Tables[0].Rows[0]["AutoSyncRoute"]
						) == "Y")
					{
						Config.blnAutoSyncRoute				= true;
					}
					else
					{
						Config.blnAutoSyncRoute				= false;
					}
							
					string strOnScreenKeyBoard				= objXMLParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","OnScreenKeyboard");
					if(strOnScreenKeyBoard.ToUpper().Equals("Y"))
						Constants.OnScreenKeyBoard = true;

					// Set only after every value has been read, so a load that throws partway is
					// retried on the next click.
					Config.isConfig							= true;
				}
				catch(Exception ex)
				{
					Config.isConfig							= false;
					CustomException appEx					= new CustomException("PPCApp.frmDeviceInfo.imgCancel_Click",
															ex.Message, ex.StackTrace, string.Empty);
				}
			}
			// The route selection form is opened non-modally before this one is disposed and
			// closed. This happens even when the config load above threw and was caught.
			Config.blnSyncForm								= false;
			Form frmRo										= UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
			frmRo.Show();

			this.Dispose();
			Close();
		}

        /// <summary>
        /// The menu items forward to the matching button handlers, so menu, button and key all run
        /// one code path.
        /// </summary>
        private void mnuExportFiles_Click(object sender, System.EventArgs e)
		{
			imgOK_Click(sender, e);
		}

		private void mnuStartRoute_Click(object sender, System.EventArgs e)
		{
			imgCancel_Click(sender, e);		
		}

		private void mnuback_Click(object sender, System.EventArgs e)
		{
			imgBack_Click(sender, e);		
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Exit ends the whole application, not just this screen.
			Application.Exit();
		}

        protected override void Dispose(bool disposing)
        {
            // The input panel is disposed here as well as in the Closing handler.
            this.pnlInput.Dispose();		
            base.Dispose(disposing);
        }


        private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			// The input panel is disabled before the modal About dialog opens.
			this.pnlInput.Enabled					= false;
			frmAbout objfrmAbout					= new frmAbout();
			objfrmAbout.ShowDialog();
		}

		/// <summary>
		/// Handles Load of  Form
		/// </summary>
		private void frmDeviceInfo_Load(object sender, EventArgs e)
		{
			try
			{
				// Desktop builds lay out the scroll bars, while Windows CE fits the form to the
				// visible desktop.
				if (!Constants.isWINCE)
				{
					
					pResizeScrollBar();
				}
				else
				{
					CallSIP();
				}

                // Menu and label texts come from Config.gvardrResource and are mostly empty until
                // this call.
                SetLabelValues();

				Config.blnIsRouteFilesDeleted	= false;
				// blnSyncForm stays true while this screen is open. Closing, Back and Start set it
				// back to false.
				Config.blnSyncForm				= true;

				fileNameWithPath[0]				= UIUtil.FileName(@"ABSXML_EU\Config.xml");
				fileName[0]						= "Config.xml";
				// A result of -1 is treated as a missing data folder: controls are disabled, a
				// warning is shown and the application exits.
				int iRet						= UIUtil.FileExsitsFunction(fileNameWithPath, fileName);
				
				if(iRet == -1) 
				{
					string sMessageBoxValue		= Config.gvardrResource["DataFolderNotExists"].ToString();
					
					DisableControls();
					
					MessageBox.Show(sMessageBoxValue,
						Config.gvardrResource["messageBoxTitleError"].ToString(),
						MessageBoxButtons.OK, 
						MessageBoxIcon.Warning, 
						MessageBoxDefaultButton.Button1);

					Application.Exit();
					return;
				}

				XMLParser objXmlParser			= new XMLParser();
				string deviceID					= objXmlParser.ReadXML(UIUtil.ApplicationFileName(@"Config\Settings.xml"),"MainSetting","DeviceId");
				// Ampersands are doubled, the same escaping the heading text uses for its "&&".
				lblDeviceId.Text				= deviceID.Replace("&", "&&");

				// With no route files, or one that cannot be loaded, the replication label and
				// focus are left unset.
				if (!UpdateRouteStatus()) return;

				// A year before 2000, such as an unset DateTime.MinValue in year 1, shows as
				// blank.
				if(Config.gvarLastTimerReplication.Year < 2000)
				{
					lblLastReplication.Text			= "";
				}
				else
					lblLastReplication.Text			= Config.gvarLastTimerReplication.ToString();

				this.checkFocusStatus();
			}
			catch(Exception ex)
			{
				// Any other load error is logged and shown, and the form stays open.
				string sMessageBoxValue				= Config.gvardrResource["vldDeviceInfoLoadErr"].ToString();

				CustomException appEx				= new CustomException("PPCApp.frmDeviceInfo.frmDeviceInfo_Load"
														, ex.Message, ex.StackTrace, sMessageBoxValue);

				MessageBox.Show(sMessageBoxValue,
								Config.gvardrResource["messageBoxTitleError"].ToString(),
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// To set focus on the button sequencially depending on the user action
		/// </summary>
		private void checkFocusStatus()
		{
			// Net effect: OK gets focus if enabled, otherwise Start. The one exception is routes
			// loaded, not all completed and no export files, where only Start can take focus. Both
			// sub-branches of the first case give the same result.
			try
			{
                FileInfo[] xmlFiles = UIUtil.GetXMLFilesAll(UIUtil.Location + @"ABSXML_EU\Export");

                // Same test as in imgOK_Click. For example, 2 loaded and 2 completed takes this
                // branch, while 2 loaded and 0 completed takes the else.
                if (Convert.ToInt32(lblStatusloaded.Text) <= 0
					|| lblStatusloaded.Text == lblStatusCompleted.Text)
				{
                    if (xmlFiles.Length == 0)
                    {
                        if (this.imgOK.Enabled)
                        {
                            this.imgOK.Focus();
                        }
                        else if (this.imgCancel.Enabled)
                        {
                            this.imgCancel.Focus();
                        }
                    }
                    else
                    {
                        if (this.imgOK.Enabled)
                        {
                            this.imgOK.Focus();
                        }
                        else if (this.imgCancel.Enabled)
                        {
                            this.imgCancel.Focus();
                        }
                    }
				}
				else
				{
                    if (xmlFiles.Length > 0)
                    {
                        if (this.imgOK.Enabled)
                        {
                            this.imgOK.Focus();
                        }
                        else if (this.imgCancel.Enabled)
                        {
                            this.imgCancel.Focus();
                        }
                    }
                    else
                    {
                        if (this.imgCancel.Enabled)
                        {
                            this.imgCancel.Focus();
                        }
                    }
					
				}
			}
			catch(Exception ex)
			{
				// On any error the default order applies: OK first, then Start.
				CustomException appEx				= new CustomException("PPCApp.frmDeliveryScreen.checkFocusStatus"
														, ex.Message, ex.StackTrace, string.Empty);

				if (this.imgOK.Enabled)
				{
					this.imgOK.Focus();
				}
				else if (this.imgCancel.Enabled)
				{
					this.imgCancel.Focus();
				}
			}
		}

		/// <summary>
		/// Handles Closing event of frmDeviceInfo
		/// </summary>
		private void frmDeviceInfo_Closing(object sender, CancelEventArgs e)
		{
			// Runs on every close of this form, whichever handler calls Close.
			Config.blnSyncForm					= false;
			this.pnlInput.Dispose();
            
		}

		/// <summary>
		/// Handles LostFocus event of Cancel button
		/// </summary>
		private void imgCancel_LostFocus(object sender, System.EventArgs e)
		{
			// Restores the normal Start image when focus leaves.
			imgCancel.Image						= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
			imgCancel.Refresh();
		}

		/// <summary>
		/// Handles GotFocus event of Cancel button
		/// </summary>
		private void imgCancel_GotFocus(object sender, System.EventArgs e)
		{
			// Shows the focused Start image; Refresh repaints it at once.
			imgCancel.Image						= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
			imgCancel.Refresh();
		}

		/// <summary>
		/// Handles LostFocus event of OK button
		/// </summary>
		private void imgOK_LostFocus(object sender, System.EventArgs e)
		{
			// Only the enabled OK button swaps images, so a disabled one keeps its current image.
			if(imgOK.Enabled)
			{
                imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.export.gif"));
				imgOK.Refresh();
			}
		}

		/// <summary>
		/// Handles GotFocus event of OK button
		/// </summary>
		private void imgOK_GotFocus(object sender, System.EventArgs e)
		{
			if(imgOK.Enabled)
			{
                imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.export_focus.gif"));
				imgOK.Refresh();
			}
		}

		/// <summary>
		/// Handles Activated event of frmDeviceInfo
		/// </summary>
		private void frmDeviceInfo_Activated(object sender, System.EventArgs e)
		{
			try
			{
				// Runs each time the form is activated again, for example after a modal dialog
				// closes, so the label follows the current Config value.
				if(Config.gvarLastTimerReplication.Year < 2000)
				{
					lblLastReplication.Text			= "";
				}
				else
					lblLastReplication.Text			= Config.gvarLastTimerReplication.ToString();

				// The flag is cleared before the recount, so each time it is set triggers one
				// recount.
				if(Config.blnIsRouteFilesDeleted)
				{
					Config.blnIsRouteFilesDeleted	= false;

					UpdateRouteStatus();
					checkFocusStatus();
				}
			}
			catch
			{
				// Any error blanks the label.
				lblLastReplication.Text							= "";
			}
		}

		/// <summary>
		/// Handles Event Click of Back Button
		/// </summary>
		private void imgBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Cleared first, so the global is false even if Dispose or Close throws.
				Config.blnSyncForm								= false;
				this.Dispose();
				Close();
			}
			catch(Exception ex)
			{
				CustomException appEx							= new CustomException("PPCApp.frmDeliveryScreen.imgBack_Click", 
																ex.Message, ex.StackTrace, string.Empty);
			}
		}

		/// <summary>
		/// Handles GotFocus event of Back button
		/// </summary>
		private void imgBack_GotFocus(object sender, System.EventArgs e)
		{
			if(imgBack.Enabled)
			{
                imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
				imgBack.Refresh();
			}
		}

		/// <summary>
		/// Handles LostFocus event of Back button
		/// </summary>
		private void imgBack_LostFocus(object sender, System.EventArgs e)
		{
			if(imgBack.Enabled)
			{
                imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
				imgBack.Refresh();
			}
		}

		/// <summary>
		/// Handles KeyPress event of Form
		/// </summary>
        private void frmDeviceInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 27 is Escape, which acts as Back whatever has focus.
            if (e.KeyChar == 27)
            {
                this.imgBack_Click(sender, e);
                return;
            }

            // Focus is captured before any handler runs, because a click handler may move focus or
            // close the form.
            bool b_OK = this.imgOK.Focused;
            bool b_Cancel = this.imgCancel.Focused;
            bool b_Back = this.imgBack.Focused;


            // Enter (13) or space (32) activates the focused button. The checks run OK, Start,
            // Back and stop at the first match.
            if (e.KeyChar == 13 || e.KeyChar== 32 ) /*Space is for smartphone*/

            {

                if (b_OK == true)
                {
                    this.imgOK_Click(sender, e);
                    return;
                }
                if (b_Cancel == true)
                {
                    this.imgCancel_Click(sender, e);
                    return;
                }
                if (b_Back == true)
                {
                    this.imgBack_Click(sender, e);
                    return;
                }
            }
        }
		#endregion

		#region Core fuctions
		


		/// <summary>
		/// Updates the Route stats
		/// </summary>
		private bool UpdateRouteStatus()
		{
			// Returns true only when at least one route file exists and every one of them loads.
			DataSet objData						= new DataSet();

			string sEventStatusValue			= string.Empty;
			int iCountEventStatusValue			= 0;
			
			try
			{
				// The list comes from UIUtil.GetRoutesPaths, but each file is reloaded by name
				// from ABSXML_EU, so only the names are used.
				FileInfo[] _filearr				= UIUtil.GetRoutesPaths();
				if(_filearr.Length <= 0)
				{
					// No routes: disable Start and its menu item, show 0 and 0, and return false.
					imgCancel.Image				= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
					this.mnuStartRoute.Enabled	= false;
					imgCancel.Enabled			= false;
					imgCancel.Refresh();
					lblStatusloaded.Text		= "0";
					lblStatusCompleted.Text		= "0";
					return false;
				}

				imgCancel.Image					= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
				this.mnuStartRoute.Enabled		= true;
				imgCancel.Enabled				= true;
				imgCancel.Refresh();

				// The array is used only for its length, which equals the number of route files.
				object[] obj					= new object[_filearr.Length];
                
				int cRouteCount					= obj.Length;
				
				int i;
				for (i = 0; i < cRouteCount; i++)
				{
					string strfileLocation		= @"ABSXML_EU\"+_filearr[i].Name;
					objData						= objXMLParser.LoadXML(UIUtil.FileName(strfileLocation));
					if(objData==null)
					{
						string strError			= Config.gvardrResource["vldFileNotExists"].ToString();
						CustomException appEx	= new CustomException("PPCApp.frmDeviceInfo.frmDeviceInfo_Load",
												strError, string.Empty, strError);

						MessageBox.Show(strError, Config.gvardrResource["messageBoxTitle"].ToString(),
                            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
						// A single file that cannot be loaded stops the count and leaves both
						// labels at their previous values.
						return false;
					}
					// Each route file's first row carries its Status, and "2" counts as completed.
					// For statuses "1", "2", "2" the labels read 3 loaded and 2 completed.
					DataRow dRow			= objData.Tables[0].Rows[0];
					sEventStatusValue		= Convert.ToString(dRow["Status"]);
					if(sEventStatusValue.Equals("2"))
					{
						iCountEventStatusValue++;
					}
					objData					= null;
				}

				// After the loop, i equals the file count.
				lblStatusloaded.Text		= Convert.ToString(i);
				lblStatusCompleted.Text		= iCountEventStatusValue.ToString();
				return true;
			}
			catch(DirectoryNotFoundException ex)
			{
				 // A missing data folder disables Start, warns, logs and exits the application.
				 string sMessageBoxValue	= Config.gvardrResource["DataFolderNotExists"].ToString();
					
				 DisableControls();
					
				 MessageBox.Show(sMessageBoxValue,
					 Config.gvardrResource["messageBoxTitleError"].ToString(),
					 MessageBoxButtons.OK, 
					 System.Windows.Forms.MessageBoxIcon.Warning, 
					 System.Windows.Forms.MessageBoxDefaultButton.Button1);

				 CustomException appEx		= new CustomException("PPCApp.frmDeviceInfo.UpdateRouteStatus", ex.Message, ex.StackTrace, sMessageBoxValue);

				 Application.Exit();
				return false;
			}
			catch(Exception ex)
			{
				// Other errors are logged only. Start and its image keep whatever state was set
				// before the failure.
				CustomException appEx		= new CustomException("PPCApp.frmDeviceInfo.UpdateRouteStatus", ex.Message, ex.StackTrace, string.Empty);
				return false;
			}
		}

		/// <summary>
		/// Disables controls of screen
		/// </summary>
		private void DisableControls()
		{
			// Same disabled state and 0/0 counts as the no-routes case in UpdateRouteStatus.
			imgCancel.Image				= new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
			this.mnuStartRoute.Enabled	= false;
			imgCancel.Enabled			= false;
			imgCancel.Refresh();
			lblStatusloaded.Text		= "0";
			lblStatusCompleted.Text		= "0";
		}

		/// <summary>
		/// Sets display text for labels
		/// </summary>
		private void SetLabelValues()
		{
            
            // The title and About text are fixed strings, and every other text is looked up by key
            // in Config.gvardrResource.
            this.Text = "Route Assistant Europe";
			this.mnuAbout.Text			= "About Route Assistant";
			this.mnuHelp.Text			= Config.gvardrResource["Helpmnu"].ToString();
			this.mnuExit.Text			= Config.gvardrResource["exitmnu"].ToString();
			this.mnuback.Text			= Config.gvardrResource["Backmnu"].ToString();
			this.mnuApp.Text			= Config.gvardrResource["Appmnu"].ToString(); 
			this.mnuStartRoute.Text		= Config.gvardrResource["StartRoutemnu"].ToString();
			this.mnuExportFiles.Text	= Config.gvardrResource["ExportFilesmnu"].ToString();
			this.mnuActions.Text		= Config.gvardrResource["Actionsmnu"].ToString();
			
			this.lblResDeviceInfoCommunication.Text	=Config.gvardrResource["lblResDeviceInfoCommunication"].ToString();
			this.lblResDeviceId.Text				=Config.gvardrResource["lblResDeviceId"].ToString();
			this.lblResDIStatus.Text				=Config.gvardrResource["lblResDIStatus"].ToString();
			this.lblResStatusloaded.Text			=Config.gvardrResource["lblResStatusloaded"].ToString();
			this.lblResStatusCompleted.Text			=Config.gvardrResource["lblResStatusCompleted"].ToString();
			this.lblResLastReplication.Text			=Config.gvardrResource["lblResLastReplication"].ToString();
		}
		/// <summary>
		/// Sets TabIndex of buttons
		/// </summary>
		private void SetTabIndex()
		{
			// Matches the buttons' left-to-right order in the bottom bar.
			this.imgOK.TabIndex						= 1;
			this.imgCancel.TabIndex					= 2;
			this.imgBack.TabIndex					= 3;
		}
        /// <summary>
        /// Handles change of Input Panel Event
        /// </summary>   
 
        private void pnlInput_EnabledChanged(object sender, EventArgs e)
        {
            
            /*if config exports are going on , Exit code! */
            if (Config.blnExpImpProcess_Running == true) return;
            
			// An exception in either layout routine is logged with the InputSip message and
			// otherwise ignored.
			try
			{
				if (Constants.isWINCE)
				{
					CallSIP();
				}
				else
				{
					pResizeScrollBar();
				}
			}
			catch(Exception ex)
			{
				CustomException appEx				= new CustomException("PPCApp.frmDeviceInfo.pnlInput_EnabledChanged", ex.Message, ex.StackTrace,
                    Config.gvardrResource["InputSip"].ToString());

			}
		}
		private void pResizeScrollBar()
		{
			// pnlMain is reset to 256x272 on every call, so the width change below starts from a
			// fixed base and does not accumulate.
			pnlMain.Width								= 256;
			pnlMain.Height								= 272;

			if(this.pnlInput.Enabled)
			{
                // Input panel shown: the vertical bar becomes 188 tall and the horizontal bar 223
                // wide.
                vScrollBar.Height = 188;
				hScrollBar.Width						= 223;

				// 272 - 188 + 17 = 101 pixels of vertical travel.
				vScrollBar.Maximum						= (pnlMain.Height-188+17);
				vScrollBar.Visible						= true;
				hScrollBar.Visible						= true;

				vScrollBar.BringToFront();
				hScrollBar.BringToFront();
				// 256 - 16 = 240 wide while the vertical bar is shown.
				pnlMain.Width							= pnlMain.Width - vScrollBar.Width;
			}
			else
			{
				vScrollBar.Visible						= false;
				hScrollBar.Visible						= false;

				vScrollBar.Height						= 268;
				// 272 - 268 = 4 pixels of travel while the input panel is hidden.
				vScrollBar.Maximum						= (pnlMain.Height-268);

				vScrollBar.SendToBack();
				hScrollBar.SendToBack();
				// 256 + 16 = 272 wide when hidden.
				pnlMain.Width							= pnlMain.Width + vScrollBar.Width;
			}

			// LargeChange becomes Maximum + 1 and Maximum becomes twice that minus 2. The largest
			// value reachable by scrolling (Maximum - LargeChange + 1) therefore equals the first
			// Maximum: 202 - 102 + 1 = 101 when shown, and 8 - 5 + 1 = 4 when hidden.
			vScrollBar.LargeChange						= (int)vScrollBar.Maximum/1 + 1;
			vScrollBar.Maximum							= (int)vScrollBar.LargeChange*2-2;

			hScrollBar.Maximum							= (int)65;
			// 240 - 191 = 49 with the input panel shown, and 272 - 191 = 81 when hidden. With
			// Maximum 65, the shown case reaches 65 - 49 + 1 = 17.
			hScrollBar.LargeChange						= (pnlMain.Width-191);


			hScrollBar.Left								= 0;
			// The horizontal bar is moved to y = 171 on every call, replacing its designer
			// position at 249.
			hScrollBar.Top								= 171;

			// Applies the current scroll values at once, so pnlMain is placed correctly without
			// waiting for a ValueChanged event.
			pnlMain.Top									= -vScrollBar.Value;
			pnlMain.Left								= -hScrollBar.Value;
		}

		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// The value is negated: scrolling down to 20 moves pnlMain to Top = -20, revealing
			// content further down.
			pnlMain.Top									= -vScrollBar.Value;
		}

		private void hScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Same as the vertical case, along the x axis.
			pnlMain.Left								= -hScrollBar.Value;
		}

		private void CallSIP()
		{
			// VisibleDesktop is read before the Enabled check, but only the shown case uses it.
			VisibleRect									= pnlInput.VisibleDesktop;

			if(!this.pnlInput.Enabled)
			{
                // Input panel hidden: the form returns to the screen height captured in the
                // constructor.
                this.Height = PanelOriginalHeight;
				return;
			}

			// The form takes the height of the visible desktop, which already leaves out the input
			// panel.
			this.Height			=	VisibleRect.Height;
		}
		#endregion
	}
}
