/*
 * Shows the application's start screen on Windows CE or desktop Windows and sets up global
 * configuration before the user can open the Settings or Device Info screens. Main records the
 * platform in Constants.isWINCE, which InitializeComponent, the load and activation handlers and
 * SetFullScreen all read to choose layout, window chrome and input-panel handling. The Load
 * handler reads Settings.xml and Config.xml through one XMLParser into static Config fields, loads
 * language resources, checks storage and version, fills the plant labels and starts the sync
 * timer. Activated repeats the plant load until Config.isConfig is set and re-arms the timer after
 * an import. On most caught failures the screen disables its two image buttons and the matching
 * menu items instead of closing.
 */
namespace PELSANIA.TorreVan.PPC.PPCApp
{
	using System ;
	using System.Drawing ;
	using System.ComponentModel ;
	using System.Diagnostics ;
	using System.Data ;
	using System.IO ;
	using System.Runtime.InteropServices ;
	using System.Threading ;
	using System.Windows.Forms ;
	using System.Reflection;
	using PELSANIA.TorreVan.PPC.Components;
	
	/// <summary>
	/// Start form with a bottom bar of two image buttons, mirrored by the Actions menu; button,
	/// menu item and key press all reach the same click handlers.
	/// </summary>
	public class frmStartScreen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Windows CE shell call that changes the full-screen state of a window; SetFullScreen
		/// passes it a combination of the SHFS_ flags below.
		/// </summary>
		[DllImport("aygshell.dll")]
		private static extern int SHFullScreen(IntPtr hWnd, int dWstate);
		/// <summary>
		/// Bit flags combined with | and passed to SHFullScreen.
		/// </summary>
		private	const	int	SHFS_SHOWTASKBAR		=	0x0001;
		private	const	int	SHFS_HIDETASKBAR		=	0x0002;
		private	const	int	SHFS_SHOWSIPBUTTON		=	0x0004;
		private	const	int	SHFS_HIDESIPBUTTON		=	0x0008;
		private	const	int	SHFS_SHOWSTARTICON		=	0x0010;
		private	const	int	SHFS_HIDESTARTICON		=	0x0020;

		/// <summary>
		/// Single parser used for every read and write of Settings.xml and Config.xml in this form.
		/// </summary>
		private XMLParser objXMLParser = new XMLParser();
		private ImageButton imgSettings;
		private ImageButton imgStart;
		private MenuItem mnuAbout;
		private Label lblVersion;
		private MainMenu mnuStartScreen;
		private MenuItem mnuApp;
		private MenuItem mnuExit;
		private MenuItem mnuActions;
		private MenuItem mnuSettings;
		private MenuItem mnuStart;
		private MenuItem mnuHelp;
		private Label lblResVersion;
		private Panel pnlMain;
		private Label lblResLicensedTo;
		private Label lblResLicensedBy;
		private Label lblResStartScreen;
		private PictureBox imgNameLogo;
		private PictureBox imgBanner;
		private Label lblPlantAddress;
		private Label lblPlantName;
		private Label lblPlantZip;
		private Label lblPlantCity;
		private Panel pnlBottom;
		private VScrollBar vScrollBar;
		private HScrollBar hScrollBar;
		private Panel pnlHeadingStartScreen;
		/// <summary>
		/// Sync timer whose interval SetSyncTimer sets from minutes; each tick forwards to
		/// objTimer.
		/// </summary>
		public System.Windows.Forms.Timer tmrSync;
		/// <summary>
		/// Holds the interval and enabled state mirrored into tmrSync and does the work on each
		/// tick.
		/// </summary>
		private PELSANIATimer objTimer = new PELSANIATimer();
		private Label lblStartScreenInputPanel;
		/// <summary>
		/// Soft input panel; its Enabled state decides the form height on WinCE (CallSIP) and the
		/// scroll bar layout on desktop (pResizeScrollBar).
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel pnlInputStartScreen;
		private PictureBox picStartScreen;
		/// <summary>
		/// One-shot 1 ms timer that the Load handler starts to open the Settings screen after
		/// loading has returned.
		/// </summary>
		private System.Windows.Forms.Timer tmrSettings;		
		/// <summary>
		/// Language name read from Settings.xml; empty or null falls back to ENGLISH.
		/// </summary>
		private string curruntLanguage;
		/// <summary>
		/// Visible desktop area last reported by the input panel, captured in CallSIP.
		/// </summary>
		private Rectangle VisibleRect;
		/// <summary>
		/// Full screen height captured in the constructor; CallSIP restores the form to it when the
		/// input panel is closed.
		/// </summary>
		private int PanelOriginalHeight;

		#region Constructor
		public frmStartScreen()
		{
			// InitializeComponent must run first: it creates pnlMain, which the bottom panel below
			// is parented to.
			InitializeComponent();
            
			#region Panel Bottom
			// Grey bar across the bottom of pnlMain (y 224, height 48) that hosts the two image
			// buttons.
			pnlBottom = new System.Windows.Forms.Panel();
			pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
			pnlBottom.BackColor = System.Drawing.Color.FromArgb(204,204,204);
			pnlBottom.SendToBack();
			pnlBottom.Parent = pnlMain;		
			pnlBottom.SendToBack();
			#endregion

			#region Settings menu item
			//Settings button
			this.imgSettings = new PELSANIA.TorreVan.PPC.PPCApp.ImageButton();
			// Images come from embedded resources; the focus handlers swap them for the _focus
			// variants and DisableControls for the _disable variants.
			this.imgSettings.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Configuration.gif"));
			this.imgSettings.Bounds = new System.Drawing.Rectangle(3, 2, 42, 42);
			this.imgSettings.Click += new System.EventHandler(this.imgSettings_Click);
			this.imgSettings.GotFocus += new System.EventHandler(this.imgSettings_GotFocus);
			this.imgSettings.LostFocus += new System.EventHandler(this.imgSettings_LostFocus);
			this.imgSettings.BringToFront();
			this.imgSettings.Parent = pnlBottom;
			#endregion

			#region Start Button			
			this.imgStart = new PELSANIA.TorreVan.PPC.PPCApp.ImageButton();
			this.imgStart.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
			this.imgStart.Bounds = new System.Drawing.Rectangle(49, 2, 42, 42);
			this.imgStart.Click += new System.EventHandler(this.imgStart_Click);						
			this.imgStart.GotFocus += new System.EventHandler(this.imgStart_GotFocus);
			this.imgStart.LostFocus += new System.EventHandler(this.imgStart_LostFocus);
			this.imgStart.Parent = pnlBottom;
			this.imgStart.BringToFront();
			#endregion

			// Captured before any SIP resize changes the form's height, so CallSIP has a height to
			// restore.
			PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
            
			// Settings gets tab index 1 and Start 2, so keyboard focus moves from Settings to
			// Start.
			SetTabIndex();
		}

		/// <summary>
		/// Restores the normal Settings image when focus leaves; paired with imgSettings_GotFocus
		/// to show which button Enter or Space will trigger.
		/// </summary>
		private void imgSettings_LostFocus(object sender, EventArgs e)
		{
			this.imgSettings.Refresh();
			this.imgSettings.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Configuration.gif"));
			this.imgSettings.Refresh();			
		}

		/// <summary>
		/// Restores the normal Start image when focus leaves.
		/// </summary>
		private void imgStart_LostFocus(object sender, EventArgs e)
		{
			this.imgStart.Refresh();
			this.imgStart.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));				
			this.imgStart.Refresh();			
		}

		/// <summary>
		/// Shows the focus image so the user can see that Enter or Space in frmStartScreen_KeyPress
		/// will open Settings.
		/// </summary>
		private void imgSettings_GotFocus(object sender, EventArgs e)
		{
			imgSettings.Refresh();
			imgSettings.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Configuration_focus.gif"));
			imgSettings.Refresh();
		}

		/// <summary>
		/// Shows the focus image so the user can see that Enter or Space will open the Device Info
		/// screen.
		/// </summary>
		private void imgStart_GotFocus(object sender, EventArgs e)
		{
			imgStart.Refresh();
			imgStart.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
			imgStart.Refresh();	
		}
			

		#endregion 

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Builds the controls; layout depends on Constants.isWINCE, so Main must set it before
		/// constructing the form. On WinCE pnlMain starts 24 pixels down and the borderless client
		/// area is 240x298; on desktop pnlMain starts at 0 in a fixed 240x272 window. Menu captions
		/// are left empty here and filled from language resources by SetLabelValues.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStartScreen));
			this.pnlMain = new System.Windows.Forms.Panel();
			this.lblStartScreenInputPanel = new System.Windows.Forms.Label();
			this.lblPlantZip = new System.Windows.Forms.Label();
			this.lblPlantName = new System.Windows.Forms.Label();
			this.lblPlantCity = new System.Windows.Forms.Label();
			this.lblPlantAddress = new System.Windows.Forms.Label();			
			this.imgBanner = new System.Windows.Forms.PictureBox();			
			this.imgNameLogo = new System.Windows.Forms.PictureBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblResVersion = new System.Windows.Forms.Label();
			this.pnlHeadingStartScreen = new System.Windows.Forms.Panel();
			this.lblResStartScreen = new System.Windows.Forms.Label();
			this.lblResLicensedBy = new System.Windows.Forms.Label();
			this.lblResLicensedTo = new System.Windows.Forms.Label();
			this.picStartScreen = new System.Windows.Forms.PictureBox();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuStartScreen = new System.Windows.Forms.MainMenu();
			this.mnuApp = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuActions = new System.Windows.Forms.MenuItem();
			this.mnuSettings = new System.Windows.Forms.MenuItem();
			this.mnuStart = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.tmrSync = new System.Windows.Forms.Timer();
			this.pnlInputStartScreen = new Microsoft.WindowsCE.Forms.InputPanel();
			this.tmrSettings = new System.Windows.Forms.Timer();
			
			#region Suspend Layout
			this.pnlMain.SuspendLayout();
			this.pnlHeadingStartScreen.SuspendLayout();
			this.SuspendLayout();
			#endregion

			#region Parent Set
			this.pnlMain.Parent = this;
			this.vScrollBar.Parent = this;
			this.hScrollBar.Parent = this;
			this.lblStartScreenInputPanel.Parent = this.pnlMain;            
			this.lblPlantZip.Parent = pnlMain;
			this.lblPlantName.Parent = pnlMain;
			this.lblPlantCity.Parent = pnlMain;
			this.lblPlantAddress.Parent = pnlMain;			
			this.imgBanner.Parent = pnlMain;			
			this.imgNameLogo.Parent = pnlMain;
			this.lblVersion.Parent = pnlMain;
			this.lblResVersion.Parent = pnlMain;
			this.pnlHeadingStartScreen.Parent = pnlMain;
			this.lblResLicensedBy.Parent = pnlMain;
			this.lblResLicensedTo.Parent = pnlMain;
			#endregion 

			#region pnlMain
			this.pnlMain.BackColor = Color.White;
			if(Constants.isWINCE) 
			{
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
			}
			else
			{
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);

			}			
			this.pnlMain.Name = "pnlMain";
			#endregion

			#region lblStartScreenInputPanel
			this.lblStartScreenInputPanel.Bounds = new System.Drawing.Rectangle(0, 256, 8, 8);
			this.lblStartScreenInputPanel.Name = "lblStartScreenInputPanel";
			this.lblStartScreenInputPanel.Visible = false;
			#endregion

			#region lblPlantZip
			this.lblPlantZip.Bounds = new System.Drawing.Rectangle(69, 139, 120, 16);
			this.lblPlantZip.Name = "lblPlantZip";
			#endregion

			#region lblPlantName

			this.lblPlantName.Bounds = new System.Drawing.Rectangle(31, 112, 206, 16);
			this.lblPlantName.Name = "lblPlantName";
			#endregion

			#region lblPlantCity
			this.lblPlantCity.Bounds = new System.Drawing.Rectangle(31, 139, 54, 16);
			this.lblPlantCity.Name = "lblPlantCity";
			#endregion

			#region lblPlantAddress
			this.lblPlantAddress.Bounds = new System.Drawing.Rectangle(31, 125, 176, 16);
			this.lblPlantAddress.Name = "lblPlantAddress";
			#endregion

			#region imgBanner
			this.imgBanner.Image = (System.Drawing.Image)resources.GetObject("imgBanner.Image");
			this.imgBanner.Bounds = new System.Drawing.Rectangle(2, 24, 240, 48);
			this.imgBanner.Name = "imgBanner";
			#endregion
			
			#region imgNameLogo
			this.imgNameLogo.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.PELSANIALogoAndName.gif"));
			this.imgNameLogo.Bounds = new System.Drawing.Rectangle(57, 180, 180, 37);
			this.imgNameLogo.Name = "imgNameLogo";
			#endregion

			#region lblVersion
			this.lblVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblVersion.Bounds = new System.Drawing.Rectangle(87, 72, 143, 20);
			this.lblVersion.Name = "lblVersion";
			#endregion

			#region lblResVersion
			this.lblResVersion.Bounds = new System.Drawing.Rectangle(4, 72, 74, 20);
			this.lblResVersion.Name = "lblResVersion";
			#endregion

			#region pnlHeadingStartScreen
			this.pnlHeadingStartScreen.BackColor = System.Drawing.Color.Gray;
			this.pnlHeadingStartScreen.Controls.Add(this.lblResStartScreen);
			this.pnlHeadingStartScreen.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlHeadingStartScreen.Name = "pnlHeadingStartScreen";
			#endregion

			#region lblResStartScreen
			this.lblResStartScreen.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResStartScreen.ForeColor = System.Drawing.Color.White;
			this.lblResStartScreen.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblResStartScreen.Name = "lblResStartScreen";
			this.lblResStartScreen.Text = "Start Screen";
			this.lblResStartScreen.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			#endregion

			#region lblResLicensedBy
			this.lblResLicensedBy.Bounds = new System.Drawing.Rectangle(4, 163, 232, 16);
			this.lblResLicensedBy.Name = "lblResLicensedBy";
			#endregion

			#region lblResLicensedTo
			this.lblResLicensedTo.Bounds = new System.Drawing.Rectangle(4, 96, 232, 20);
			this.lblResLicensedTo.Name = "lblResLicensedTo";
			#endregion

			#region picStartScreen
			this.picStartScreen.Bounds = new System.Drawing.Rectangle(0, 0, 100, 50);
			this.picStartScreen.Name = "picStartScreen";
			#endregion			

			#region mnuAbout
			this.mnuAbout.Text = "";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			#endregion

			#region mnuStartScreen
			this.mnuStartScreen.MenuItems.Add(this.mnuApp);
			this.mnuStartScreen.MenuItems.Add(this.mnuActions);
			this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
			#endregion

			#region mnuApp
			this.mnuApp.MenuItems.Add(this.mnuExit);
			this.mnuApp.Text = "";
			#endregion

			#region mnuExit
			this.mnuExit.Text = "";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			#endregion

			#region mnuActions
			this.mnuActions.MenuItems.Add(this.mnuSettings);
			this.mnuActions.MenuItems.Add(this.mnuStart);
			this.mnuActions.Text = "";
			#endregion

			#region mnuSettings
			this.mnuSettings.Text = "";
			this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
			#endregion

			#region mnuStart
			this.mnuStart.Text = "";
			this.mnuStart.Click += new System.EventHandler(this.mnuStart_Click);
			#endregion

			#region mnuHelp
			this.mnuHelp.MenuItems.Add(this.mnuAbout);
			this.mnuHelp.Text = "";
			#endregion

			#region vScrollBar
			this.vScrollBar.Bounds = new System.Drawing.Rectangle(224,0,16,176);
			this.vScrollBar.Maximum = 66+17+8;
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.SmallChange = 5;
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
			#endregion

			#region hScrollBar
			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 236, 17);
			this.hScrollBar.Maximum = 66+17+8;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.Visible = false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			#endregion

			#region tmrSync
			this.tmrSync.Interval = 1;
			this.tmrSync.Tick += new System.EventHandler(this.tmrSync_Tick);
			#endregion

			#region pnlInputStartScreen
			this.pnlInputStartScreen.EnabledChanged += new System.EventHandler(this.pnlInputStartScreen_EnabledChanged);
			#endregion

			#region tmrSettings
			this.tmrSettings.Interval = 1;
			this.tmrSettings.Tick += new System.EventHandler(this.tmrSettings_Tick);
			#endregion

			#region Form
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			if(Constants.isWINCE) 
			{
				this.ClientSize = new System.Drawing.Size(240, 298);
				this.FormBorderStyle = FormBorderStyle.None;
				this.AutoScroll = true;
			}
			else
			{
				this.ClientSize = new System.Drawing.Size(240, 272);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.AutoScroll = false;
				
			}
			this.ControlBox = false;
			this.KeyPreview = true;			
			this.MaximizeBox = false;
			this.Menu = this.mnuStartScreen;
			this.Name = "frmStartScreen";
			this.Deactivate += new System.EventHandler(this.frmStartScreen_Deactivate);
			this.Activated += new System.EventHandler(this.frmStartScreen_Activated);			
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmStartScreen_KeyPress);
			this.Load += new System.EventHandler(this.frmStartScreen_Load);

			this.pnlMain.ResumeLayout(false);
			this.pnlHeadingStartScreen.ResumeLayout(false);
			this.ResumeLayout(false);
			#endregion

		}
		#endregion 

		#region Main
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main()
		{
			try
			{
				// Set before the form is constructed because InitializeComponent already reads it.
				Constants.isWINCE = Environment.OSVersion.Platform == PlatformID.WinCE;
				System.Windows.Forms.Application.Run(new frmStartScreen());
			}
			catch(Exception exp)
			{
				// Any exception escaping the message loop is logged through CustomException rather
				// than shown.
				new CustomException("PPCApp.frmStartScreen.Static_main", exp.Message, exp.StackTrace,"Static Main Error");
			}
		}
		#endregion 
		
		#region Event Methods
		private void imgSettings_Click(object sender, System.EventArgs e)
		{
			// Opens the Settings screen modelessly through UIUtil; the menu item, Enter or Space
			// on the focused button, and tmrSettings all reuse this handler.
			System.Windows.Forms.Form objStartScreen = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.SettingsScreen);
			objStartScreen.Show();
		}

		private void imgStart_Click(object sender, System.EventArgs e)
		{
			// Opens the Device Info screen the same way; also reached from mnuStart and the key
			// handler.
			Form objStartScreen = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.DeviceInfoScreen);
			objStartScreen.Show();
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Ends the message loop for the whole application, not only this form.
			Application.Exit();
		}
		
		private void mnuSettings_Click(object sender, System.EventArgs e)
		{
			// Delegates so menu and button behave the same; DisableControls disables both
			// together.
			this.imgSettings_Click(sender,e);
		}

		private void mnuStart_Click(object sender, System.EventArgs e)
		{
			this.imgStart_Click(sender,e);
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			// Closes the input panel before the modal About dialog; if it was open, EnabledChanged
			// fires and the screen is re-laid out for a closed panel.
			this.pnlInputStartScreen.Enabled = false;
			frmAbout objFrmAbout = new frmAbout();
			objFrmAbout.ShowDialog();					
		}
		
		/// <summary>
		/// Startup sequence in which order matters: Settings.xml must exist before it is read, the
		/// language must be set before UIUtil.LoadResourceData, and resources must be loaded before
		/// any label or message uses Config.gvardrResource. The resource and version checks call
		/// Application.Exit; the other failures are caught below and disable the buttons.
		/// </summary>
		private void frmStartScreen_Load(object sender, System.EventArgs e)
		{			
			string strMessage = string.Empty;
			DataSet dsPlant = new DataSet();
			string input;
			Form objStart;   
            string sLastReplicationDateTime;
			DateTime datLastReplicationDateTime;
			string sFilePath;
			bool blCheck;

			try 
			{				
				// added for SIP functionality - start				
				if(!Constants.isWINCE)
				{
					// Desktop has no screen resize for the SIP, so the content is scrolled
					// instead; WinCE resizes the form to the visible area.
					pResizeScrollBar();					
				}
				else
				{
					this.CallSIP();	
				}
				
				// added for SIP functionality - end

				Config.commCulture.DateTimeFormat.TimeSeparator = ":";
				// Fixed separators so dates parsed with Config.commCulture below use ':' and '/'
				// whatever the device culture.
				Config.commCulture.DateTimeFormat.DateSeparator = "/"; 
				// Marks the start screen as active; Deactivate clears it, and the desktop
				// input-panel handler ignores changes while it is false.
				Config.gvarblnStartScreen = true;
				//Added for display old record askin messagebox.
				Config.blnSyncAskUser = true;
				
				// Runs before the Settings.xml check below, which may write a new file under the
				// application folder.
				UIUtil.CreateApplicationFolders();

				// Version shown on screen; the same literal is compared with Config.xml further
				// down.
				lblVersion.Text = "1.27";

				//Added for Settings XML file is not exist at the time Creating Settings file
				if(!File.Exists(UIUtil.ApplicationFileName("Config\\Settings.xml")))
				{
					// Writes defaults, so a first run continues with empty PlantID, DeviceId and
					// webserver, Main Memory storage and English.
					CreateSettingsFile();
				}

	            //Retrieve resource string data from Settings.xml file
	            
				dsPlant = new DataSet();

				this.curruntLanguage = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"MainSetting","LanguageName");

				// Both empty and null fall back to ENGLISH, so LoadResourceData always gets a
				// language name.
				if(curruntLanguage == string.Empty || curruntLanguage == null)
				{
					Config.gstrCurrentLanguage = "ENGLISH";
				}
				else
				{
					Config.gstrCurrentLanguage = curruntLanguage;
				}

			
				// Load language resource data
				UIUtil.LoadResourceData();

				// Only 'Y' after trimming enables debug; empty or any other value disables it.
				// Debug mode makes the missing-config path below also log a CustomException.
				input = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"WSSetting","isDebug");
				if (!input.Trim().Equals(string.Empty))
				{
					if (input.Trim().Equals("Y"))
					{
						Config.blnIsDebug = true;
					}
					else
					{
						Config.blnIsDebug = false;
					}
				}
				else
				{
					Config.blnIsDebug = false;
				}

				// read storage location name from Settings.xml file
				Config.gvarStorageLocation = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"MainSetting","StorageLocation");		
	
				// Any location other than 'Main Memory' (case-insensitive) is treated as a storage
				// card name; if that card is missing, the buttons are disabled, a message is shown
				// and loading stops before the data folders are created.
				if(Config.gvarStorageLocation.ToUpper() != "MAIN MEMORY")
				{
					// Check Storage Card Exists at given location
					if (!UIUtil.StorageCardExists(Config.gvarStorageLocation))
					{
						DisableControls();
						MessageBox.Show(Config.gvardrResource["vldStorageCardExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						objStart = new frmStartScreen();						
						frmStartScreen.SetFullScreen(objStart,true);
						return;
					}

					// Get Storage Card path
					Config.gvarStorageCardPath = UIUtil.StorageCardPath(Config.gvarStorageLocation);
				}
				// Create Data folders
				UIUtil.CreateDataFolders();
	            
				#region Check and update Last Replcation DateTime
				// An empty value in Settings.xml becomes the current time and is written back, so
				// the next start has a value; a stored value that fails to parse also becomes now
				// but is not rewritten. The result seeds Config.gvarLastTimerReplication.
				sLastReplicationDateTime = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"MainSetting","LastReplicationDateTime");
				try
				{
					if(sLastReplicationDateTime.Trim().Equals(string.Empty))
					{
						datLastReplicationDateTime =  Convert.ToDateTime(DateTime.Now, Config.commCulture);
						sFilePath = UIUtil.ApplicationFileName("Config\\Settings.xml");
						if( System.IO.File.Exists(sFilePath) == true)
						{
							blCheck = objXMLParser.UpdateXML(sFilePath, "MainSetting", "LastReplicationDateTime", datLastReplicationDateTime.ToString());
							if(!blCheck)
							{
								// A failed write is only logged; loading continues.
								new CustomException("PPCApp.Import.UpdateLastReplocationTime", string.Empty, string.Empty, string.Empty);										
							}
						}	
					}
					else
					{
						datLastReplicationDateTime  = Convert.ToDateTime(sLastReplicationDateTime, Config.commCulture);
					}
				}
				catch
				{
					datLastReplicationDateTime = DateTime.Now;
				}
				Config.gvarLastTimerReplication = datLastReplicationDateTime;
				#endregion 
								
				// Check the loaded Resource data values
				if(Config.gvardrResource == null || Config.gvardrResource.ItemArray.Length <= 0) 
				{
					// Without resource strings no message can be shown, so the application exits
					// without one; an empty ItemArray counts as not loaded.
					System.Windows.Forms.Application.Exit();
					return;
				}

				#region Check  TorreVan Mobile Application version and Web site version
                                
				// check for version of the web site and PPC application
				try
				{
					// Only the first dot-separated part is compared: against the literal 1.27, a
					// Config.xml version 1.30 passes while 2.0 shows the mismatch message and
					// exits. No check runs when Config.xml is absent.
					if(File.Exists(UIUtil.FileName("ABSXML_EU\\Config.xml")))
					{
						string tempVersion = objXMLParser.ReadXML(UIUtil.FileName("ABSXML_EU\\Config.xml"),"Config","Version");
						string[] appVersion = tempVersion.Split('.');					
						string[] webVersion = "1.27".Split('.');
						if(!appVersion[0].Trim().Equals(webVersion[0].Trim()))
						{
							string msg = Config.gvardrResource["vldStartScreenversionPart1"].ToString() + "1.27" + Config.gvardrResource["vldStartScreenversionPart2"].ToString() + tempVersion;
							MessageBox.Show(msg, Config.gvardrResource["MessageBoxStartScrrenTitel"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
							Application.Exit();
						}
					}

				}
				catch(NullReferenceException)
				{
					// A NullReferenceException during the read or split is reported as a config
					// version problem and also exits.
					MessageBox.Show(Config.gvardrResource["configFileVersionCheck"].ToString(), Config.gvardrResource["MessageBoxStartScrrenTitel"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					Application.Exit();
				}
				# endregion 

				// If any error occurred while loading initail data
				if(Config.gvardrResource == null) return;

				// Captions are set only after the resource checks above have passed.
				SetLabelValues();

				// Load plant information from the XML file which was already saved
				dsPlant = objXMLParser.LoadXML(UIUtil.FileName("ABSXML_EU\\Config.xml"));
				// A null DataSet means the plant file could not be loaded; the message is shown,
				// and if the file is absent entirely the settings are checked for missing values.
				if(dsPlant == null) 
				{
					strMessage = System.Convert.ToString(Config.gvardrResource["vldFileNotExists"]);
					if(Config.blnIsDebug) new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",strMessage,string.Empty,strMessage);
					MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					if(!File.Exists(UIUtil.FileName("ABSXML_EU\\Config.xml")))
					{
						#region Check from setting file
						string sDeviceID = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"MainSetting","DeviceId"); 										
						string sPlantID = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"MainSetting","PlantID"); 
						string sWebServiceURL = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"WSSetting","webserver");
						try
						{
							// Opens Settings automatically if any of DeviceId, PlantID or
							// webserver is blank. Example: DeviceId and PlantID set but webserver
							// blank also sets Config.blnWebServiceURL; a blank DeviceId opens
							// Settings without that flag. The 1 ms tmrSettings delays the open
							// until Load has returned.
							if(sDeviceID.Trim().Equals(string.Empty) || sPlantID.Trim().Equals(string.Empty) || sWebServiceURL.Trim().Equals(string.Empty))
							{
								if(!sDeviceID.Trim().Equals(string.Empty) && !sPlantID.Trim().Equals(string.Empty) && sWebServiceURL.Trim().Equals(string.Empty))
								{
									Config.blnWebServiceURL = true;
								}								
								objStart = new frmStartScreen();						
								frmStartScreen.SetFullScreen(objStart,true);
								tmrSettings.Enabled = true;
								return;
							}
						}
						catch(Exception exp)
						{					
							new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load", exp.Message, exp.StackTrace,strMessage);											
						}
						#endregion
					}
					objStart = new frmStartScreen();						
					frmStartScreen.SetFullScreen(objStart,true);
					return;
				}
				else
				{
					// Plant fields come from the first row of the first table; '&' is doubled so
					// the label shows it literally instead of as an access-key marker. A missing
					// column throws ArgumentException, handled below.
					lblPlantName.Text    = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Name"]).Replace("&","&&");
					lblPlantAddress.Text = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Address"]).Replace("&","&&");
					lblPlantCity.Text	 = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["City"]).Replace("&","&&");
					lblPlantZip.Text	 = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Zip"]).Replace("&","&&");	
					Config.gvarLaundryType		= System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Laundry"]).ToUpper();					
					Config.gvarEditDeliveryQty	= System.Convert.ToString(dsPlant.Tables[0].Rows[0]["EditDelQty"]);					
					// Auto-sync flags are true only for an exact, case-sensitive 'Y'.
					if(System.Convert.ToString(dsPlant.Tables[0].Rows[0]["AutoSyncStop"]) == "Y")
					Config.blnAutoSyncStop = true;
					else
					Config.blnAutoSyncStop = false;					
					if(System.Convert.ToString(dsPlant.Tables[0].Rows[0]["AutoSyncRoute"]) == "Y")
					Config.blnAutoSyncRoute = true;
					else
					Config.blnAutoSyncRoute = false;
					// Any case of 'Y' turns the on-screen keyboard on; other values leave
					// Constants.OnScreenKeyBoard as it was.
					input = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "OnScreenKeyboard");					
					if (input.ToUpper().Equals("Y"))
					{
						Constants.OnScreenKeyBoard = true;
					}

                    
					objStart = new frmStartScreen();						
					frmStartScreen.SetFullScreen(objStart,true);
					// SyncTimer is in minutes, and a non-numeric value throws FormatException,
					// caught below. Config.isConfig marks the plant data as loaded, so Activated
					// does not reload it.
					int intSyncTimer = Convert.ToInt32(dsPlant.Tables[0].Rows[0]["SyncTimer"]);
					this.SetSyncTimer(intSyncTimer);
					Config.isConfig = true;
				}																
			}
			catch(FormatException exp)           
			{
				// Format, XML and argument errors all name Config.xml in the message; each one
				// logs, disables the buttons and stops loading.
				strMessage = Config.gvardrResource["ArgumentException"].ToString()+"Config.xml";
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",exp.Message,exp.StackTrace, strMessage);																								
				this.DisableControls();
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(System.Xml.XmlException exp)
			{
				strMessage = Config.gvardrResource["ArgumentException"].ToString()+"Config.xml";
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",exp.Message,exp.StackTrace, strMessage);																								
				this.DisableControls();
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(ArgumentException exp)
			{
				strMessage = Config.gvardrResource["ArgumentException"].ToString()+"Config.xml";
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load", exp.Message, exp.StackTrace, strMessage);																								
				this.DisableControls();
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}			
			catch(Exception exp)
			{
				// Other errors fall back to the raw exception text and the application name when
				// resources never loaded.
				strMessage = Config.gvardrResource != null ? Config.gvardrResource["vldErr"].ToString() : exp.Message;
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load", exp.Message, exp.StackTrace, strMessage);								
				this.DisableControls();
				MessageBox.Show(strMessage, Config.gvardrResource != null ? Config.gvardrResource["messageBoxTitleError"].ToString() : Config.APP_NAME,MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			finally
			{				
				Form objstart = new frmStartScreen();						
				frmStartScreen.SetFullScreen(objstart,true);
			}			
		}

		/// <summary>
		/// Puts both actions into their disabled look and blocks button and menu item together.
		/// </summary>
		private void DisableControls()
		{
			#region "Settings menu item"
			this.imgSettings.Image  = new  Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Configuration_disable.gif"));
			this.imgSettings.Enabled = false;
			this.mnuSettings.Enabled = false;
			#endregion

			#region "Start Button"
			this.imgStart.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
			this.imgStart.Enabled = false;
			this.mnuStart.Enabled = false;
			#endregion
		}

		/// <summary>
		/// Applies the current language to each resource-driven caption; a key missing from
		/// Config.gvardrResource makes the DataRow indexer throw ArgumentException. Called from
		/// Load and on each activation, so captions are re-read whenever the form comes back to the
		/// front.
		/// </summary>
		private void SetLabelValues()
		{
			lblResStartScreen.Text	 = Config.gvardrResource["lblResStartScreen"].ToString();
			lblResVersion.Text		 = Config.gvardrResource["lblResVersion"].ToString();
			lblResLicensedTo.Text	 = Config.gvardrResource["lblResLicensedTo"].ToString();			
			lblResLicensedBy.Text	 = Config.gvardrResource["lblResLicensedBy"].ToString();
			this.Text				 = "Route Assistant Europe";
			mnuHelp.Text			 = Config.gvardrResource["Helpmnu"].ToString();
			mnuActions.Text			 = Config.gvardrResource["Actionsmnu"].ToString();
			mnuStart.Text			 = Config.gvardrResource["Startmnu"].ToString();
			mnuSettings.Text		 = Config.gvardrResource["Settingsmnu"].ToString();
			mnuExit.Text			 = Config.gvardrResource["exitmnu"].ToString();
			mnuApp.Text				 = Config.gvardrResource["Appmnu"].ToString();
			mnuAbout.Text			 = "About Route Assistant";
		}

		/// <summary>
		/// To create setting file
		/// </summary>
		private void CreateSettingsFile()
		{
			// Writes the default Settings.xml; errors are only logged, so later reads run without
			// the file.
			try
			{
				// Setting Data
				objXMLParser.WriteRawXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"<Settings><MainSetting PlantID=\"\" DeviceId =\"\" StorageLocation=\"Main Memory\" LanguageName=\"English\" OnScreenKeyboard=\"N\" LastReplicationDateTime=\"\" /><WSSetting webserver=\"\" Timeout=\"15\" isDebug=\"N\"/><PrinterSetting Device=\"\" PageLength=\"72\" PageStart=\"0\" BottomMargin=\"0\" LeftMargin=\"1\" TopLineFeeds=\"1\" Speed=\"9600\" UseDSR= \"N\" Parity=\"0\" Stopbits=\"0\" Timeout=\"2\"/></Settings>");			
			}
			catch(Exception exp)
			{
				// Log error into the file
				new CustomException("PPCApp.frmStartScreen.CreateSettingsFile", exp.Message, exp.StackTrace, string.Empty);															
			}
		}

		private void frmStartScreen_Deactivate(object sender, System.EventArgs e)
		{
			// Cleared so the desktop input-panel handler stops re-laying out this form while
			// another form is in front.
			Config.gvarblnStartScreen = false;
		}

		private void frmStartScreen_Activated(object sender, System.EventArgs e)
		{
			string strMessage = string.Empty;
			// Skipped while resources are not loaded, since SetLabelValues reads from them.
			if(Config.gvardrResource != null) 
			{
				SetLabelValues();
			}
			// added for SIP functionality - start			
			if(!Constants.isWINCE) 
			{
				pResizeScrollBar();
			} 
			else
			{
				CallSIP();
			}
			// added for SIP functionality - end
			
			Config.gvarblnStartScreen = true;
			DataSet dsPlant ;
			try
			{				
				// Repeats Load's plant-data read until it succeeds once; Config.isConfig stays
				// false after a failed Load, so each activation retries. The last-replication
				// handling matches Load.
				if(!Config.isConfig)
				{
					dsPlant = new DataSet();
					dsPlant = objXMLParser.LoadXML(UIUtil.FileName("ABSXML_EU\\Config.xml"));
					if(dsPlant == null) 
					{
						strMessage = System.Convert.ToString(Config.gvardrResource["vldFileNotExists"]);
						if(Config.blnIsDebug) new CustomException("PPCApp.frmStartScreen.frmStartScreen_Load",strMessage,string.Empty,strMessage);
						Form objstart = new frmStartScreen();						
						frmStartScreen.SetFullScreen(objstart,true);
						return;						
					}
					else
					{
						lblPlantName.Text    = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Name"]).Replace("&","&&");
						lblPlantAddress.Text = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Address"]).Replace("&","&&");
						lblPlantCity.Text	 = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["City"]).Replace("&","&&");
						lblPlantZip.Text	 = System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Zip"]).Replace("&","&&");
						Config.gvarLaundryType		= System.Convert.ToString(dsPlant.Tables[0].Rows[0]["Laundry"]).ToUpper();
						Config.gvarEditDeliveryQty	= System.Convert.ToString(dsPlant.Tables[0].Rows[0]["EditDelQty"]);						
						if(System.Convert.ToString(dsPlant.Tables[0].Rows[0]["AutoSyncStop"]) == "Y")
						Config.blnAutoSyncStop = true;
						else
						Config.blnAutoSyncStop = false;						
						if(System.Convert.ToString(dsPlant.Tables[0].Rows[0]["AutoSyncRoute"]) == "Y")
						Config.blnAutoSyncRoute = true;
						else
						Config.blnAutoSyncRoute = false;
						string input = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "OnScreenKeyboard");						
						if (input.ToUpper().Equals("Y"))
						{
							Constants.OnScreenKeyBoard = true;
						}

						#region Check and update Last Replcation DateTime

						string sLastReplicationDateTime = string.Empty;
						DateTime datLastReplicationDateTime;
						string sFilePath;
						bool blCheck;
						
						sLastReplicationDateTime = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"),"MainSetting","LastReplicationDateTime");
						try
						{
							if(sLastReplicationDateTime.Trim().Equals(string.Empty))
							{
								datLastReplicationDateTime =  Convert.ToDateTime(DateTime.Now, Config.commCulture);
								sFilePath = UIUtil.ApplicationFileName("Config\\Settings.xml");
								if( System.IO.File.Exists(sFilePath) == true)
								{
									blCheck = objXMLParser.UpdateXML(sFilePath, "MainSetting", "LastReplicationDateTime", datLastReplicationDateTime.ToString());
									if(!blCheck)
									{
										new CustomException("PPCApp.Import.UpdateLastReplocationTime", string.Empty, string.Empty, string.Empty);										
									}
								}	
							}
							else
							{
								datLastReplicationDateTime  = Convert.ToDateTime(sLastReplicationDateTime, Config.commCulture);
							}
						}
						catch
						{
							datLastReplicationDateTime = DateTime.Now;
						}
						Config.gvarLastTimerReplication = datLastReplicationDateTime;
						#endregion 

						int intSyncTimer = Convert.ToInt32(dsPlant.Tables[0].Rows[0]["SyncTimer"]);						
						this.SetSyncTimer(intSyncTimer);
						Config.isConfig = true;
					}						
				}				
			}
			catch(Exception exp)
			{				
				strMessage = Config.gvardrResource["vldErr"].ToString();
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Activate", exp.Message, exp.StackTrace, strMessage);
				DisableControls();
                // Clearing the import flag here also skips the timer update in the next block.
                Config.gvarblnImportData = false;
			}			

			try
			{
				// After an import the sync interval is re-read from Config.xml: blank becomes 0,
				// which stops tmrSync, while '10' gives a 600000 ms interval.
				if(Config.gvarblnImportData)
				{
                //To update time interval value for SyncData
				string sSyncTimeFreq = objXMLParser.ReadXML(UIUtil.FileName("ABSXML_EU\\Config.xml"),"Config","SyncTimer");

					int SyncTimeFreq = 0;
					if (!sSyncTimeFreq.Equals(string.Empty)) 
					{
						SyncTimeFreq = Convert.ToInt32(sSyncTimeFreq);
					}
					this.SetSyncTimer(SyncTimeFreq);
				}
			}
			catch(FormatException exp)           
			{
				strMessage = Config.gvardrResource["ArgumentException"].ToString()+"Config.xml";
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Activated",exp.Message,exp.StackTrace,strMessage);																								
				this.DisableControls();
                Config.gvarblnImportData = false;
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(System.Xml.XmlException exp)
			{
				strMessage = Config.gvardrResource["ArgumentException"].ToString()+"Config.xml";
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Activated",exp.Message,exp.StackTrace, strMessage);																								
				this.DisableControls();
                Config.gvarblnImportData = false;
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(ArgumentException exp)
			{
				strMessage = Config.gvardrResource["ArgumentException"].ToString()+"Config.xml";
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Activated", exp.Message, exp.StackTrace, strMessage);																								
				this.DisableControls();
                Config.gvarblnImportData = false;
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}			
			catch(Exception exp)
			{
				strMessage = Config.gvardrResource["vldErr"].ToString();
				new CustomException("PPCApp.frmStartScreen.frmStartScreen_Activated", exp.Message, exp.StackTrace, strMessage);					
				DisableControls();
                Config.gvarblnImportData = false;
				MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			finally
			{
                // The import flag is always cleared, so the interval is applied once per import.
                Config.gvarblnImportData = false;
			}
		}

		/// <summary>
		/// WinCE resizes the form to the area the input panel leaves free; desktop re-lays out the
		/// scroll bars, but only while the start screen is active. Errors are logged, never shown.
		/// </summary>
		private void pnlInputStartScreen_EnabledChanged(object sender, System.EventArgs e)
		{
			if(Constants.isWINCE) 
			{
				#region WinCE
				try
				{
					this.CallSIP();	
				}
				catch(Exception exp)
				{
					new CustomException("PPCApp.frmStartScreen.pnlInput_EnabledChanged", exp.Message, exp.StackTrace, "Error occured while SIP enable");
				}				
				#endregion 
			}
			else
			{
				#region Windows platform
				if(!Config.gvarblnStartScreen) return;
				try
				{
					this.lblStartScreenInputPanel.Text = "";
					pResizeScrollBar();
				}
				catch(Exception exp)
				{
					new CustomException("PPCApp.frmStartScreen.pnlInput_EnabledChanged", exp.Message, exp.StackTrace, "Error occured while SIP enable");
				}					
				#endregion 
			}
		}

		private void SetTabIndex()
		{
			this.imgSettings.TabIndex = 1;
			this.imgStart.TabIndex = 2;
		}

		/// <summary>
		/// With KeyPreview on, the form sees Enter or Space first and triggers whichever image
		/// button has focus; other keys, or no focused button, do nothing.
		/// </summary>
		private void frmStartScreen_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//Enter or Space clicked
			bool blStart = this.imgStart.Focused;
			bool blSettings = this.imgSettings.Focused;
			if(e.KeyChar == '\r' || e.KeyChar == ' ')
			{
				if(blStart)
				{
					this.imgStart_Click(sender,e);
				}
				else if(blSettings)
				{
					this.imgSettings_Click(sender,e);
				}
			}
		}

		#endregion end of Event Methods

		#region Functions
		/// <summary>
		/// Desktop layout: pnlMain is made 256x272 and scrolled inside the form. With the input
		/// panel open, the vertical bar is 188 high, Maximum is 272-188+17 = 101, then LargeChange
		/// 102 and final Maximum 202, and the panel narrows to 240. With it closed, Maximum 4
		/// becomes LargeChange 5 and final Maximum 8, and the hidden bars let the panel widen to
		/// 272.
		/// </summary>
		private void pResizeScrollBar()
		{
			this.pnlMain.Width = 256;
			this.pnlMain.Height = 272;

			if(pnlInputStartScreen.Enabled) 
			{
				this.vScrollBar.Height = 188;
				this.hScrollBar.Width = 223;
				this.vScrollBar.Maximum = pnlMain.Height - 188 + 17;
				this.vScrollBar.Visible = true;
				this.hScrollBar.Visible = true;
				this.vScrollBar.BringToFront();
				this.hScrollBar.BringToFront();
				pnlMain.Width = pnlMain.Width - vScrollBar.Width;
			}
			else 
			{
				this.vScrollBar.Visible = false;
				this.hScrollBar.Visible = false;
				this.vScrollBar.Height = 268;
				this.vScrollBar.Maximum = pnlMain.Height - 268 ;
				this.vScrollBar.SendToBack();
				this.hScrollBar.SendToBack();
				pnlMain.Width = pnlMain.Width + vScrollBar.Width;
			}
			// The highest reachable value is Maximum - LargeChange + 1, so LargeChange = range + 1
			// and Maximum = 2*LargeChange - 2 keep the scroll distance equal to the range just
			// computed, e.g. 202-102+1 = 101 pixels.
			vScrollBar.LargeChange = vScrollBar.Maximum + 1;
			vScrollBar.Maximum = vScrollBar.LargeChange * 2 - 2;

			hScrollBar.Maximum = 65 ;
			// With the panel open, Maximum 65 and LargeChange 240-191 = 49 allow 65-49+1 = 17
			// pixels of horizontal scroll.
			hScrollBar.LargeChange = pnlMain.Width - 191;
			hScrollBar.Left = 0;
			hScrollBar.Top = 171;
				
			// Reapplies the current offsets so the panel position matches the bars after relayout.
			pnlMain.Top = - vScrollBar.Value;
			pnlMain.Left = - hScrollBar.Value;
		}

		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// The panel moves opposite to the bar: value 30 puts its top at -30.
			pnlMain.Top = - vScrollBar.Value;
		}

		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			pnlMain.Left = - hScrollBar.Value;
		}

		/// <summary>
		/// Stores the interval in Config.gvarSyncTimeFreq and keeps objTimer and tmrSync in step.
		/// </summary>
		private void SetSyncTimer(int intSyncTimer)
		{
			// Setting sync timeFreq to global variable.
			
			Config.gvarSyncTimeFreq = intSyncTimer;
			
			// 0 minutes disables syncing; otherwise minutes become milliseconds, e.g. 5 gives
			// 300000. The int product fits only up to 35791 minutes.
			if(intSyncTimer == 0)
			{
				objTimer.TimeInterVal	 = 1;
				tmrSync.Interval=objTimer.TimeInterVal;
				objTimer.TimerEnabled	 = false;
				tmrSync.Enabled			 = false;
			}
			else
			{
				objTimer.TimeInterVal=intSyncTimer*60*1000;
				tmrSync.Interval=objTimer.TimeInterVal;
				objTimer.TimerEnabled=true;
				tmrSync.Enabled=true;				
			}
		}

		private void tmrSync_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Exceptions from the sync work are logged, and the timer stays enabled.
				objTimer.Timer_tick( sender,e);
			}
			catch (Exception exp )
			{
				new CustomException("PPCApp.frmStartScreen.tmrSync_Tick",exp.Message,exp.StackTrace, string.Empty);
			}
		}

		private void tmrSettings_Tick(object sender, EventArgs e)
		{
			// Disabled first so it fires only once; then Settings opens as if the button had been
			// pressed.
			tmrSettings.Enabled = false;
			this.imgSettings_Click(sender,e);
		}
        
		#endregion end of Functions

		#region Full Screen
		/// <summary>
		/// Reading Handle creates the window handle if needed. On WinCE, true hides the Start icon
		/// and shows the SIP button, and false shows the Start icon and taskbar; on desktop nothing
		/// else happens.
		/// </summary>
		private static void SetFullScreen(Form frm, bool bFullScreen) 
		{
			IntPtr parent = frm.Handle;
			if(Constants.isWINCE)
				SHFullScreen(parent, (bFullScreen)? (SHFS_HIDESTARTICON | SHFS_SHOWSIPBUTTON):(SHFS_SHOWSTARTICON | SHFS_SHOWTASKBAR));
		}
		#endregion 
		
		#region Call SIP
		private void CallSIP()
		{			
			// VisibleDesktop is the screen area the input panel leaves free, so the form is
			// shortened to it when the panel is open and restored to the full screen height when
			// it is closed.
			VisibleRect = pnlInputStartScreen.VisibleDesktop;

			if(!pnlInputStartScreen.Enabled)
			{
				this.Height = this.PanelOriginalHeight;
				return;
			}
			// The visible desktop already leaves out the input panel.
			this.Height = VisibleRect.Height;
		}
		#endregion 
	}
}
