/*
 * Lets the user view and edit the handheld app's settings on up to three tabs: General (Plant ID,
 * Device ID, storage location, language, on-screen keyboard), Web Service (server address) and,
 * only when Config.gvarLaundryType is "BDE", Printer (port and page layout numbers). Every value
 * is read from and written back to Config\Settings.xml through one XMLParser instance.
 * frmSettings_Load fills the controls and remembers the starting storage location. Every OK
 * button, the OK menu item and Enter on a focused OK button lead to mnuOK_Click, which runs the
 * per-tab check-and-save methods starting with the visible tab and closes only when all pass. A
 * change of storage location makes btnGeneralOKClick move the ABSXML_EU data folders from the old
 * location to the new one. Two ID boxes upper-case typed letters in TextChanged, and the input
 * panel either resizes the form on Windows CE or drives two scroll bars elsewhere.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Data.SqlTypes;
using Microsoft.WindowsCE.Forms;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    ///  Summary description:
    ///  This class is used for Displaying Settings Screen
    /// </summary>
    public class frmSettings : System.Windows.Forms.Form
    {
        #region "Private Variables"
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MainMenu mnuStartScreen;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        private System.Windows.Forms.Panel pnlsetting;
        private System.Windows.Forms.TabPage tabSetting;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.ComboBox cmbStorageLocation;
        private System.Windows.Forms.Label lblResLanguage;
        private System.Windows.Forms.TextBox txtDeviceId;
        private System.Windows.Forms.CheckBox chkResOnscreenKeyboard;
        private System.Windows.Forms.Label lblResStorageLocation;
        private System.Windows.Forms.Label lblResDeviceId;
        private System.Windows.Forms.TabPage tabWebService;
        private System.Windows.Forms.Panel pnlWebservice;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TextBox txtServerUrl;
        private System.Windows.Forms.Label lblWSServerUrl;
        /// <summary>
        /// The Printer tab and every control on it are created only when Config.gvarLaundryType is
        /// "BDE". Otherwise these fields stay null, which is why each use further down sits behind
        /// the same laundry-type test.
        /// </summary>
        private System.Windows.Forms.TabPage tabPrinter;
        private System.Windows.Forms.Panel pnlPrinter;
        private System.Windows.Forms.TextBox txtleftMargin;
        private System.Windows.Forms.Label lblResPrinterTopLineFeeds;
        private System.Windows.Forms.TextBox txtTopLineFeed;
        private System.Windows.Forms.TextBox txtBottomMargin;
        private System.Windows.Forms.TextBox txtPageStart;
        private System.Windows.Forms.TextBox txtPageLength;
        private System.Windows.Forms.Label lblResPrinterUseDsr;
        private System.Windows.Forms.Label lblResPrinterLeftMargin;
        private System.Windows.Forms.Label lblResPrinterBottomMargin;
        private System.Windows.Forms.Button btnPrinterCancel;
        private System.Windows.Forms.Button btnPrinterOk;
        private System.Windows.Forms.Label lblResPrinterPageStart;
        private System.Windows.Forms.Label lblResPrinterPageLength;
        private System.Windows.Forms.Label lblResPrinterDevice;
        private System.Windows.Forms.CheckBox chkUseDsr;
        /// <summary>
        /// Scroll bars used only outside Windows CE. pResizeScrollBar sizes them, and moving either
        /// one shifts pnlsetting by the bar's value.
        /// </summary>
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.Panel pnlHeading;
        private System.Windows.Forms.Panel pnlHeadingWebService;
        private System.Windows.Forms.Panel pnlHeadingPrinter;
        private System.Windows.Forms.Label lblResWebService;
        private System.Windows.Forms.Label lblResPrinterSettings;
        private System.Windows.Forms.Button btnGeneralCancel;
        private System.Windows.Forms.Button btnGeneralOk;
        private System.Windows.Forms.Label lblURLEg;
        private System.Windows.Forms.TextBox txtPlantId;
        private System.Windows.Forms.Label lblResPlantId;
        private System.Windows.Forms.Label lblResSettings;
        private System.Windows.Forms.ComboBox cmbPrinterDevice;
        /// <summary>
        /// Storage location name as read from Settings.xml at load. It is updated after a finished
        /// move or an IOException. btnGeneralOKClick compares the combo choice with it to decide
        /// whether data must move.
        /// </summary>
        private string strInitialLocation = string.Empty;
        /// <summary>
        /// Device ID read at load. It is held here and copied into txtDeviceId near the end of
        /// frmSettings_Load.
        /// </summary>
        private string DeviceId;
        /// <summary>
        /// OnScreenKeyboard setting kept as text: the raw value read at load, then "Y" or "N" once
        /// SaveData has run.
        /// </summary>
        private string chkOnScreenKeyBoard;
        /// <summary>
        /// UseDSR value read at load. SaveDataPrinter writes it back upper-cased.
        /// </summary>
        private string strchkUsrdsr;
        /// <summary>
        /// Set just before a TextChanged handler rewrites its box, so the TextChanged raised by
        /// that rewrite only restores the caret. The matching KeyPress handler clears the flag
        /// again on the next typed key.
        /// </summary>
        private bool blnDeviceIdflag = false;
        private bool blnPlantIdflag = false;
        /// <summary>
        /// Caret positions saved by the two TextChanged handlers and restored after they replace
        /// the text.
        /// </summary>
        private int selIndexDevice;
        private int selIndexPlant;
        /// <summary>
        /// Full card paths from the last FillStorageCardCombo call. Null when no card was reported.
        /// </summary>
        private string[] SCardFullName;
        /// <summary>
        /// One parser instance does every read and write of Config\Settings.xml in this form.
        /// </summary>
        private PELSANIA.TorreVan.PPC.Components.XMLParser objXMLParser = new XMLParser();
        /// <summary>
        /// Texts stored for the keyboard setting. Load upper-cases the saved value and compares it
        /// only with the "N" string.
        /// </summary>
        private string strChkOnScreenYes = "Y";
        private string strChkOnScreenNo = "N";
        /// <summary>
        /// Visible desktop of the input panel, refreshed on every CallSIP.
        /// </summary>
        private Rectangle VisibleRect;
        private int PanelOriginalHeight;
        #endregion

        #region "Constructors"
        public frmSettings()
        {
            InitializeComponent();
            // The screen height is taken once here, as the full height that CallSIP shrinks from
            // and restores.
            PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
            // Runs after InitializeComponent because it writes to controls created there. Its tab
            // order replaces the TabIndex values set inside InitializeComponent.
            SetTabIndex();
        }
        #endregion

        #region "Windows Designer Controll Generated Code"
        /// <summary>
        /// Builds the menu, the tab control and the tab pages in code, giving each control its
        /// parent explicitly. The laundry-type condition is true only for the exact string "BDE",
        /// so the Printer tab and its fields are built only then. On Windows CE the settings panel
        /// starts 24 pixels down and the borderless form is 298 tall with AutoScroll. Elsewhere the
        /// panel starts at the top and the fixed-border form is 272 tall. Menu clicks, control
        /// events and the form's Closing, KeyPress and Load events are all wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.mnuStartScreen = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlsetting = new System.Windows.Forms.Panel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabSetting = new System.Windows.Forms.TabPage();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.txtPlantId = new System.Windows.Forms.TextBox();
            this.lblResPlantId = new System.Windows.Forms.Label();
            this.btnGeneralCancel = new System.Windows.Forms.Button();
            this.btnGeneralOk = new System.Windows.Forms.Button();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.cmbStorageLocation = new System.Windows.Forms.ComboBox();
            this.lblResLanguage = new System.Windows.Forms.Label();
            this.txtDeviceId = new System.Windows.Forms.TextBox();
            this.chkResOnscreenKeyboard = new System.Windows.Forms.CheckBox();
            this.lblResStorageLocation = new System.Windows.Forms.Label();
            this.lblResDeviceId = new System.Windows.Forms.Label();
            this.pnlHeading = new System.Windows.Forms.Panel();
            this.lblResSettings = new System.Windows.Forms.Label();
            this.tabWebService = new System.Windows.Forms.TabPage();
            this.pnlWebservice = new System.Windows.Forms.Panel();
            this.lblURLEg = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.txtServerUrl = new System.Windows.Forms.TextBox();
            this.lblWSServerUrl = new System.Windows.Forms.Label();
            this.pnlHeadingWebService = new System.Windows.Forms.Panel();
            this.lblResWebService = new System.Windows.Forms.Label();

            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {

                this.tabPrinter = new System.Windows.Forms.TabPage();
                this.pnlPrinter = new System.Windows.Forms.Panel();
                this.cmbPrinterDevice = new System.Windows.Forms.ComboBox();
                this.txtleftMargin = new System.Windows.Forms.TextBox();
                this.lblResPrinterTopLineFeeds = new System.Windows.Forms.Label();
                this.txtTopLineFeed = new System.Windows.Forms.TextBox();
                this.txtBottomMargin = new System.Windows.Forms.TextBox();
                this.txtPageStart = new System.Windows.Forms.TextBox();
                this.txtPageLength = new System.Windows.Forms.TextBox();
                this.lblResPrinterUseDsr = new System.Windows.Forms.Label();
                this.lblResPrinterLeftMargin = new System.Windows.Forms.Label();
                this.lblResPrinterBottomMargin = new System.Windows.Forms.Label();
                this.btnPrinterCancel = new System.Windows.Forms.Button();
                this.btnPrinterOk = new System.Windows.Forms.Button();
                this.lblResPrinterPageStart = new System.Windows.Forms.Label();
                this.lblResPrinterPageLength = new System.Windows.Forms.Label();
                this.lblResPrinterDevice = new System.Windows.Forms.Label();
                this.pnlHeadingPrinter = new System.Windows.Forms.Panel();
                this.lblResPrinterSettings = new System.Windows.Forms.Label();
                this.chkUseDsr = new System.Windows.Forms.CheckBox();
            }
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.pnlsetting.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabSetting.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlHeading.SuspendLayout();
            this.tabWebService.SuspendLayout();
            this.pnlWebservice.SuspendLayout();
            this.pnlHeadingWebService.SuspendLayout();
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                this.tabPrinter.SuspendLayout();
                this.pnlPrinter.SuspendLayout();
                this.pnlHeadingPrinter.SuspendLayout();
            }
            this.SuspendLayout();

            //
            // Parenting the panels with tabs 
            //
            this.pnlsetting.Parent = this;
            this.hScrollBar.Parent = this;
            this.vScrollBar.Parent = this;

            //
            // mnuOK
            //
            this.mnuOK.Text = "OK";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);

            //
            // mnuActions
            //
            this.mnuActions.MenuItems.Add(this.mnuOK);
            this.mnuActions.MenuItems.Add(this.mnuCancel);
            this.mnuActions.Text = "Actions";
            

            //
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);

            //
            // mnuStartScreen
            //
            this.mnuStartScreen.MenuItems.Add(this.mnuApp);
            this.mnuStartScreen.MenuItems.Add(this.mnuActions);
            this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
            //
            // mnuApp
            //
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text = "App";

            //
            //mnuExit
            //
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);

            //
            // mnuHelp
            //
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuHelp.Text = "Help";
            
            //
            // mnuAbout
            //
            this.mnuAbout.Text = "About Route Assistant";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);

            //
            // pnlInput
            //
            this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);

            //
            // pnlsetting
            //
            this.tabControlMain.Parent = this.pnlsetting;

            if (PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
            {
                this.pnlsetting.Bounds = new System.Drawing.Rectangle(0, 24, 240, 268);

            }
            else
            {
                this.pnlsetting.Bounds = new System.Drawing.Rectangle(0, 0, 240, 268);
            }
            this.pnlsetting.Name = "pnlsetting";

            //
            //tabsetting
            //
            this.tabSetting.Parent = this.tabControlMain;

            //
            // tabWebService
            //
            this.tabWebService.Parent = this.tabControlMain;
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                // tabPrinter
                this.tabPrinter.Parent = this.tabControlMain;
            }

            //
            // tabControlMain
            //
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tabControlMain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.tabControlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 268);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.TabIndex = 0;

            //
            // Parenting the panel with tabSetting
            //
            this.pnlMain.Parent = this.tabSetting;

            //
            //tabSetting
            //
            this.tabSetting.Bounds = new System.Drawing.Rectangle(0, 0, 239, 244);
            this.tabSetting.Name = "tabSetting";
            this.tabSetting.Text = "General";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;

            //
            // Parenting the controles with pnlMain
            //
            this.txtPlantId.Parent = this.pnlMain;
            this.lblResPlantId.Parent = this.pnlMain;
            this.btnGeneralCancel.Parent = this.pnlMain;
            this.btnGeneralOk.Parent = this.pnlMain;
            this.cmbLanguage.Parent = this.pnlMain;
            this.cmbStorageLocation.Parent = this.pnlMain;
            this.lblResLanguage.Parent = this.pnlMain;
            this.txtDeviceId.Parent = this.pnlMain;
            this.chkResOnscreenKeyboard.Parent = this.pnlMain;
            this.lblResStorageLocation.Parent = this.pnlMain;
            this.lblResDeviceId.Parent = this.pnlMain;
            this.pnlHeading.Parent = this.pnlMain;

            this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 268);
            this.pnlMain.Name = "pnlMain";

            //
            // txtPlantId
            //
            this.txtPlantId.Bounds = new System.Drawing.Rectangle(112, 31, 99, 21);
            this.txtPlantId.MaxLength = 6;
            this.txtPlantId.Name = "txtPlantId";
            this.txtPlantId.TabIndex = 0;
            this.txtPlantId.LostFocus += new System.EventHandler(this.txtPlantId_LostFocus);
            this.txtPlantId.GotFocus += new System.EventHandler(this.txtPlantId_GotFocus);
            this.txtPlantId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPlantId_KeyPress);
            this.txtPlantId.TextChanged += new System.EventHandler(this.txtPlantId_TextChanged);

            //
            // lblResPlantId
            //
            this.lblResPlantId.Bounds = new System.Drawing.Rectangle(8, 35, 102, 16);
            this.lblResPlantId.Name = "lblResPlantId";

            //
            // btnGeneralCancel
            //
            this.btnGeneralCancel.Bounds = new System.Drawing.Rectangle(120, 192, 72, 20);
            this.btnGeneralCancel.Name = "btnGeneralCancel";
            this.btnGeneralCancel.TabIndex = 2;
            this.btnGeneralCancel.Text = "Cancel";
            this.btnGeneralCancel.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnGeneralCancel.LostFocus += new System.EventHandler(this.btnGeneralCancel_LostFocus);
            this.btnGeneralCancel.Click += new System.EventHandler(this.btnGeneralCancel_Click);
            this.btnGeneralCancel.GotFocus += new System.EventHandler(this.btnGeneralCancel_GotFocus);

            //
            // btnGeneralOk
            //
            this.btnGeneralOk.Bounds = new System.Drawing.Rectangle(40, 192, 72, 20);
            this.btnGeneralOk.Name = "btnGeneralOk";
            this.btnGeneralOk.TabIndex = 3;
            this.btnGeneralOk.Text = "OK";
            this.btnGeneralOk.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnGeneralOk.LostFocus += new System.EventHandler(this.btnGeneralOk_LostFocus);
            this.btnGeneralOk.Click += new System.EventHandler(this.btnGeneralOk_Click);
            this.btnGeneralOk.GotFocus += new System.EventHandler(this.btnGeneralOk_GotFocus);

            //
            // cmbLanguage
            //
            this.cmbLanguage.DisplayMember = "English";
            this.cmbLanguage.Bounds = new System.Drawing.Rectangle(110, 134, 122, 22);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.TabIndex = 4;
            this.cmbLanguage.ValueMember = "English";
            this.cmbLanguage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbLanguage_KeyPress);

            //
            // cmbStorageLocation
            //
            this.cmbStorageLocation.DisplayMember = "Main Memory";
            this.cmbStorageLocation.Bounds = new System.Drawing.Rectangle(110, 86, 120, 22);
            this.cmbStorageLocation.Name = "cmbStorageLocation";
            this.cmbStorageLocation.TabIndex = 5;
            this.cmbStorageLocation.ValueMember = "Main Memory";
            this.cmbStorageLocation.SelectedIndexChanged += new System.EventHandler(this.cmbStorageLocation_SelectedIndexChanged);
            this.cmbStorageLocation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbStorageLocation_KeyPress);

            //
            // lblResLanguage
            //
            this.lblResLanguage.Bounds = new System.Drawing.Rectangle(8, 136, 100, 16);
            this.lblResLanguage.Name = "lblResLanguage";

            //
            // txtDeviceId
            //
            this.txtDeviceId.Bounds = new System.Drawing.Rectangle(112, 56, 99, 21);
            this.txtDeviceId.MaxLength = 6;
            this.txtDeviceId.Name = "txtDeviceId";
            this.txtDeviceId.TabIndex = 7;
            this.txtDeviceId.LostFocus += new System.EventHandler(this.txtDeviceId_LostFocus);
            this.txtDeviceId.GotFocus += new System.EventHandler(this.txtDeviceId_GotFocus);
            this.txtDeviceId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDeviceId_KeyPress);
            this.txtDeviceId.TextChanged += new System.EventHandler(this.txtDeviceId_TextChanged);

            //
            // chkResOnscreenKeyboard
            // 
            this.chkResOnscreenKeyboard.Bounds = new System.Drawing.Rectangle(8, 166, 228, 16);
            this.chkResOnscreenKeyboard.Name = "chkResOnscreenKeyboard";
            this.chkResOnscreenKeyboard.TabIndex = 8;
            this.chkResOnscreenKeyboard.LostFocus += new System.EventHandler(this.chkResOnscreenKeyboard_LostFocus);
            this.chkResOnscreenKeyboard.GotFocus += new System.EventHandler(this.chkResOnscreenKeyboard_GotFocus);
            this.chkResOnscreenKeyboard.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkResOnscreenKeyboard_KeyPress);

            //
            // lblResStorageLocation
            //
            this.lblResStorageLocation.Bounds = new System.Drawing.Rectangle(8, 86, 100, 40);
            this.lblResStorageLocation.Name = "lblResStorageLocation";

            //
            // lblResDeviceId
            //
            this.lblResDeviceId.Bounds = new System.Drawing.Rectangle(8, 60, 102, 16);
            this.lblResDeviceId.Name = "lblResDeviceId";

            //
            // pnlHeading
            //
            this.pnlHeading.BackColor = System.Drawing.Color.Gray;
            this.lblResSettings.Parent = this.pnlHeading;
            this.pnlHeading.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeading.Name = "pnlHeading";
            this.lblResSettings.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResSettings.ForeColor = System.Drawing.Color.White;
            this.lblResSettings.Bounds = new System.Drawing.Rectangle(7, 3, 233, 17);
            this.lblResSettings.Name = "lblResSettings";
            this.lblResSettings.Text = "Settings";
            this.lblResSettings.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            //
            // Parenting the panel with tabWebService
            //
            this.pnlWebservice.Parent = this.tabWebService;

            //
            // tabWebService
            //
            this.tabWebService.Bounds = new System.Drawing.Rectangle(0, 0, 231, 242);
            this.tabWebService.Name = "tabWebService";
            this.tabWebService.Text = "Web Service";
            // 
            // pnlWebservice
            // 
            this.pnlWebservice.BackColor = System.Drawing.Color.White;

            //
            // Parenting the controls with pnlWebservice
            //
            this.lblURLEg.Parent = this.pnlWebservice;
            this.btnCancel.Parent = this.pnlWebservice;
            this.btnOk.Parent = this.pnlWebservice;
            this.txtServerUrl.Parent = this.pnlWebservice;
            this.lblWSServerUrl.Parent = this.pnlWebservice;
            this.pnlHeadingWebService.Parent = this.pnlWebservice;

            this.pnlWebservice.Bounds = new System.Drawing.Rectangle(0, -1, 240, 272);
            this.pnlWebservice.Name = "pnlWebservice";

            //
            // lblURLEg
            //
            this.lblURLEg.Bounds = new System.Drawing.Rectangle(6, 52, 230, 16);
            this.lblURLEg.Name = "lblURLEg";
            this.lblURLEg.Text = "http://";

            //
            // btnCancel
            //
            this.btnCancel.Bounds = new System.Drawing.Rectangle(128, 142, 72, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnCancel.LostFocus += new System.EventHandler(this.btnCancel_LostFocus);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.GotFocus += new System.EventHandler(this.btnCancel_GotFocus);

            //
            // btnOk
            //
            this.btnOk.Bounds = new System.Drawing.Rectangle(48, 142, 72, 20);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnOk.LostFocus += new System.EventHandler(this.btnOk_LostFocus);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnOk.GotFocus += new System.EventHandler(this.btnOk_GotFocus);

            //
            // txtServerUrl
            //
            this.txtServerUrl.Bounds = new System.Drawing.Rectangle(8, 72, 223, 21);
            this.txtServerUrl.Name = "txtServerUrl";
            this.txtServerUrl.TabIndex = 5;
            this.txtServerUrl.LostFocus += new System.EventHandler(this.txtServerUrl_LostFocus);
            this.txtServerUrl.GotFocus += new System.EventHandler(this.txtServerUrl_GotFocus);
            this.txtServerUrl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtServerUrl_KeyPress);

            //
            // lblWSServerUrl
            //
            this.lblWSServerUrl.Bounds = new System.Drawing.Rectangle(6, 32, 231, 16);
            this.lblWSServerUrl.Name = "lblWSServerUrl";
            this.lblWSServerUrl.Text = "Server URL";

            //
            // pnlHeadingWebService
            //
            this.pnlHeadingWebService.BackColor = System.Drawing.Color.Gray;
            this.lblResWebService.Parent = this.pnlHeadingWebService;
            this.pnlHeadingWebService.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeadingWebService.Name = "pnlHeadingWebService";
            this.lblResWebService.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResWebService.ForeColor = System.Drawing.Color.White;
            this.lblResWebService.Bounds = new System.Drawing.Rectangle(5, 3, 232, 17);
            this.lblResWebService.Name = "lblResWebService";
            this.lblResWebService.Text = "Web Service";
            this.lblResWebService.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                //
                // Parenting the panel with tabPrinter
                //
                this.pnlPrinter.Parent = this.tabPrinter;

                //
                // tabPrinter
                //
                this.tabPrinter.Bounds = new System.Drawing.Rectangle(0, 0, 239, 244);
                this.tabPrinter.Name = "tabPrinter";
                this.tabPrinter.Text = "Printer";
                // 
                // pnlPrinter
                //
                this.pnlPrinter.BackColor = System.Drawing.Color.White;

                //
                // Parenting the controls with pnlPrinter
                //
                this.cmbPrinterDevice.Parent = this.pnlPrinter;
                this.txtleftMargin.Parent = this.pnlPrinter;
                this.lblResPrinterTopLineFeeds.Parent = this.pnlPrinter;
                this.txtTopLineFeed.Parent = this.pnlPrinter;
                this.txtBottomMargin.Parent = this.pnlPrinter;
                this.txtPageStart.Parent = this.pnlPrinter;
                this.txtPageLength.Parent = this.pnlPrinter;
                this.lblResPrinterUseDsr.Parent = this.pnlPrinter;
                this.lblResPrinterLeftMargin.Parent = this.pnlPrinter;
                this.lblResPrinterBottomMargin.Parent = this.pnlPrinter;
                this.btnPrinterCancel.Parent = this.pnlPrinter;
                this.btnPrinterOk.Parent = this.pnlPrinter;
                this.lblResPrinterPageStart.Parent = this.pnlPrinter;
                this.lblResPrinterPageLength.Parent = this.pnlPrinter;
                this.lblResPrinterDevice.Parent = this.pnlPrinter;
                this.pnlHeadingPrinter.Parent = this.pnlPrinter;
                this.chkUseDsr.Parent = this.pnlPrinter;

                this.pnlPrinter.Bounds = new System.Drawing.Rectangle(-1, -1, 240, 272);
                this.pnlPrinter.Name = "pnlPrinter";

                //
                // cmbPrinterDevice
                //
                this.cmbPrinterDevice.Bounds = new System.Drawing.Rectangle(107, 29, 123, 21);
                this.cmbPrinterDevice.Name = "cmbPrinterDevice";
                this.cmbPrinterDevice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPrinterDevice_KeyPress);

                //
                // txtleftMargin
                //
                this.txtleftMargin.Bounds = new System.Drawing.Rectangle(107, 153, 32, 21);
                this.txtleftMargin.MaxLength = 2;
                this.txtleftMargin.Name = "txtleftMargin";
                this.txtleftMargin.TabIndex = 0;
                this.txtleftMargin.LostFocus += new System.EventHandler(this.txtleftMargin_LostFocus);
                this.txtleftMargin.GotFocus += new System.EventHandler(this.txtleftMargin_GotFocus);
                this.txtleftMargin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtleftMargin_KeyPress);

                //
                // lblResPrinterTopLineFeeds
                //
                this.lblResPrinterTopLineFeeds.Bounds = new System.Drawing.Rectangle(6, 127, 98, 29);
                this.lblResPrinterTopLineFeeds.Name = "lblResPrinterTopLineFeeds";
                this.lblResPrinterTopLineFeeds.Text = "Top Line Feeds";

                //
                // txtTopLineFeed
                //
                this.txtTopLineFeed.Bounds = new System.Drawing.Rectangle(107, 129, 32, 21);
                this.txtTopLineFeed.MaxLength = 2;
                this.txtTopLineFeed.Name = "txtTopLineFeed";
                this.txtTopLineFeed.TabIndex = 3;
                this.txtTopLineFeed.LostFocus += new System.EventHandler(this.txtTopLineFeed_LostFocus);
                this.txtTopLineFeed.GotFocus += new System.EventHandler(this.txtTopLineFeed_GotFocus);
                this.txtTopLineFeed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTopLineFeed_KeyPress);

                //
                // txtBottomMargin
                //
                this.txtBottomMargin.Bounds = new System.Drawing.Rectangle(107, 101, 32, 21);
                this.txtBottomMargin.MaxLength = 2;
                this.txtBottomMargin.Name = "txtBottomMargin";
                this.txtBottomMargin.TabIndex = 4;
                this.txtBottomMargin.LostFocus += new System.EventHandler(this.txtBottomMargin_LostFocus);
                this.txtBottomMargin.GotFocus += new System.EventHandler(this.txtBottomMargin_GotFocus);
                this.txtBottomMargin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBottomMargin_KeyPress);

                //
                // txtPageStart
                //
                this.txtPageStart.Bounds = new System.Drawing.Rectangle(107, 77, 32, 21);
                this.txtPageStart.MaxLength = 2;
                this.txtPageStart.Name = "txtPageStart";
                this.txtPageStart.TabIndex = 5;
                this.txtPageStart.LostFocus += new System.EventHandler(this.txtPageStart_LostFocus);
                this.txtPageStart.GotFocus += new System.EventHandler(this.txtPageStart_GotFocus);
                this.txtPageStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPageStart_KeyPress);

                //
                // txtPageLength
                //
                this.txtPageLength.Bounds = new System.Drawing.Rectangle(107, 53, 32, 21);
                this.txtPageLength.MaxLength = 4;
                this.txtPageLength.Name = "txtPageLength";
                this.txtPageLength.TabIndex = 6;
                this.txtPageLength.LostFocus += new System.EventHandler(this.txtPageLength_LostFocus);
                this.txtPageLength.GotFocus += new System.EventHandler(this.txtPageLength_GotFocus);
                this.txtPageLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPageLength_KeyPress);

                //
                // lblResPrinterUseDsr
                //
                this.lblResPrinterUseDsr.Bounds = new System.Drawing.Rectangle(6, 203, 94, 17);
                this.lblResPrinterUseDsr.Name = "lblResPrinterUseDsr";
                this.lblResPrinterUseDsr.Text = "UseDSR";
                this.lblResPrinterUseDsr.Visible = false;

                //
                // lblResPrinterLeftMargin
                //
                this.lblResPrinterLeftMargin.Bounds = new System.Drawing.Rectangle(6, 156, 99, 16);
                this.lblResPrinterLeftMargin.Name = "lblResPrinterLeftMargin";
                this.lblResPrinterLeftMargin.Text = "LeftMargin";

                //
                // lblResPrinterBottomMargin
                //
                this.lblResPrinterBottomMargin.Bounds = new System.Drawing.Rectangle(6, 105, 99, 16);
                this.lblResPrinterBottomMargin.Name = "lblResPrinterBottomMargin";
                this.lblResPrinterBottomMargin.Text = "Bottom Margin";

                //
                //  btnPrinterCancel
                //
                this.btnPrinterCancel.Bounds = new System.Drawing.Rectangle(136, 180, 72, 20);
                this.btnPrinterCancel.Name = "btnPrinterCancel";
                this.btnPrinterCancel.TabIndex = 12;
                this.btnPrinterCancel.Text = "Cancel";
                this.btnPrinterCancel.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
                this.btnPrinterCancel.LostFocus += new System.EventHandler(this.btnPrinterCancel_LostFocus);
                this.btnPrinterCancel.Click += new System.EventHandler(this.btnPrinterCancel_Click);
                this.btnPrinterCancel.GotFocus += new System.EventHandler(this.btnPrinterCancel_GotFocus);

                //
                // btnPrinterOk
                //
                this.btnPrinterOk.Bounds = new System.Drawing.Rectangle(60, 180, 72, 20);
                this.btnPrinterOk.Name = "btnPrinterOk";
                this.btnPrinterOk.TabIndex = 13;
                this.btnPrinterOk.Text = "OK";
                this.btnPrinterOk.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
                this.btnPrinterOk.LostFocus += new System.EventHandler(this.btnPrinterOk_LostFocus);
                this.btnPrinterOk.Click += new System.EventHandler(this.btnPrinterOk_Click);
                this.btnPrinterOk.GotFocus += new System.EventHandler(this.btnPrinterOk_GotFocus);

                //
                // lblResPrinterPageStart
                //
                this.lblResPrinterPageStart.Bounds = new System.Drawing.Rectangle(6, 81, 99, 16);
                this.lblResPrinterPageStart.Name = "lblResPrinterPageStart";
                this.lblResPrinterPageStart.Text = "Page Start";

                //
                // lblResPrinterPageLength
                //
                this.lblResPrinterPageLength.Bounds = new System.Drawing.Rectangle(6, 57, 99, 16);
                this.lblResPrinterPageLength.Name = "lblResPrinterPageLength";
                this.lblResPrinterPageLength.Text = "Page Length";

                //
                // lblResPrinterDevice
                //
                this.lblResPrinterDevice.Bounds = new System.Drawing.Rectangle(6, 33, 99, 16);
                this.lblResPrinterDevice.Name = "lblResPrinterDevice";
                this.lblResPrinterDevice.Text = "Device";

                //
                // pnlHeadingPrinter
                //
                this.pnlHeadingPrinter.BackColor = System.Drawing.Color.Gray;
                this.lblResPrinterSettings.Parent = this.pnlHeadingPrinter;
                this.pnlHeadingPrinter.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
                this.pnlHeadingPrinter.Name = "pnlHeadingPrinter";
                this.lblResPrinterSettings.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                this.lblResPrinterSettings.ForeColor = System.Drawing.Color.White;
                this.lblResPrinterSettings.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
                this.lblResPrinterSettings.Name = "lblResPrinterSettings";
                this.lblResPrinterSettings.Text = "Printer Setting";
                this.lblResPrinterSettings.TextAlign = System.Drawing.ContentAlignment.TopCenter;

                //
                // chkUseDsr
                //
                this.chkUseDsr.Bounds = new System.Drawing.Rectangle(107, 203, 125, 15);
                this.chkUseDsr.Name = "chkUseDsr";
                this.chkUseDsr.TabIndex = 18;
                this.chkUseDsr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkUseDsr_KeyPress);
                this.chkUseDsr.Visible = false;

            }


            // 
            // vScrollBar
            //
            this.vScrollBar.Bounds = new System.Drawing.Rectangle(224, 0, 16, 176);
            this.vScrollBar.Maximum = 91;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 2;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);

            // 
            // hScrollBar
            //
            this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 272, 240, 17);
            this.hScrollBar.Maximum = 91;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Visible = false;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);

            //
            //frmSettings
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            if (PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
            {
                this.ClientSize = new System.Drawing.Size(240, 298);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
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
            this.Menu = this.mnuStartScreen;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.Text = "Route Assistant";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSettings_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmSettings_KeyPress);
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.pnlsetting.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabSetting.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeading.ResumeLayout(false);
            this.tabWebService.ResumeLayout(false);
            this.pnlWebservice.ResumeLayout(false);
            this.pnlHeadingWebService.ResumeLayout(false);
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                this.tabPrinter.ResumeLayout(false);
                this.pnlPrinter.ResumeLayout(false);
                this.pnlHeadingPrinter.ResumeLayout(false);
            }
            this.ResumeLayout(false);
        }


        #endregion

        #region "Private Methods"

        #region "btnGeneralOk" Event handlers
        /// <summary>
        /// this functions gets triggered when GeneralOK action is clicked.Sends to btnGeneralOKClick
        /// </summary>
        private void btnGeneralOk_Click(object sender, System.EventArgs e)
        {
            // OK on the General tab runs the whole multi-tab save in mnuOK_Click, not only the
            // General checks. The form closes only if every step succeeds.
            mnuOK_Click(sender, e);
        }
        /// <summary>
        /// Generic OK button clicked,validates the entries,save the data to Settings.xml
        /// </summary>
        private bool btnGeneralOKClick()
        {
            // Returns true when the General values are saved and, if the location changed, the
            // data has moved. It returns false after a message or an error. The steps are: require
            // both IDs, confirm the chosen card, refuse a destination that already holds
            // Config.xml, call SaveData, then check free space, list the source files, build the
            // destination folders, move the files and remove the emptied source folders.
            try
            {
                //Wait cursor 
                Cursor.Current = Cursors.WaitCursor;

                // Plant ID and Device ID are both required. On failure the General tab is shown
                // and the empty field gets focus.
                if (txtPlantId.Text.Trim() == string.Empty)
                {
                    // Because of Trim, a Plant ID made only of spaces is treated as empty as well.
                    MessageBox.Show(Config.gvardrResource["vldPlantId"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    string strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    // Index 0 is the General tab, so the message and the focused box end up on the
                    // same page whichever tab OK came from.
                    tabControlMain.SelectedIndex = 0;
                    txtPlantId.Focus();
                    return false;
                }

                // Checked only after Plant ID passes, so at most one message appears per attempt.
                if (txtDeviceId.Text.Trim() == string.Empty)
                {
                    MessageBox.Show(Config.gvardrResource["vldDeviceId"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    string strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 0;
                    txtDeviceId.Focus();
                    return false;
                }
                // SelectedItem is always set, because FillStorageCardCombo selects index 0 after
                // every refill.
                Config.gvarStorageLocation = cmbStorageLocation.SelectedItem.ToString();
                // Compared upper-cased, so any casing of "Main Memory" skips the card checks. For
                // main memory, Config.gvarStorageCardPath is left as it was here.
                if (!Config.gvarStorageLocation.ToUpper().Equals("MAIN MEMORY"))
                {
                    // A card that was listed when the combo was filled may have been removed
                    // since, so presence is asked again at save time.
                    if (!UIUtil.StorageCardExists(Config.gvarStorageLocation))
                    {
                        MessageBox.Show(Config.gvardrResource["vldStorageCardExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        // The card list is rebuilt, so a card that was taken out disappears from
                        // the choices.
                        FillStorageCardCombo();
                        tabControlMain.SelectedIndex = 0;
                        cmbStorageLocation.Focus();
                        return false;
                    }
                    // The card path is stored only after the card is confirmed present.
                    Config.gvarStorageCardPath = UIUtil.StorageCardPath(Config.gvarStorageLocation);
                }

                /*if file is exists in location,message will show to user
                 * for selection of new location and the files will be copied there
                 */
                string fileNameConfig = UIUtil.StorageCardPath(strInitialLocation) + "\\ABSXML_EU\\Config.xml";
                // && binds tighter than ||, so this reads: old location is main memory, or (old
                // card is present and its Config.xml exists). Files are moved only in those cases.
                if (strInitialLocation.ToUpper().Equals("MAIN MEMORY") || UIUtil.StorageCardExists(strInitialLocation) && File.Exists(fileNameConfig))
                {
                    // A move needs an empty target. If Config.xml already exists at the new
                    // location, the change is refused before anything is written or moved.
                    if (!strInitialLocation.Equals(Config.gvarStorageLocation))
                    {
                        string fileName = UIUtil.FileName("ABSXML_EU\\Config.xml");
                        if (File.Exists(fileName))
                        {
                            // The data stays where it is, so the program goes on using it there.
                            Config.gvarStorageLocation = strInitialLocation;
                            Config.gvarStorageCardPath = UIUtil.StorageCardPath(strInitialLocation);
                            MessageBox.Show(Config.gvardrResource["vldDestinationNotEmpty"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            tabControlMain.SelectedIndex = 0;
                            cmbStorageLocation.Focus();
                            return false;
                        }
                    }
                }

                // SaveData writes the new StorageLocation before the files move. Every failure
                // after this point has to write the old location back, as the free-space branch
                // does.
                if (SaveData())
                {
                    //is the path is changed then move the files
                    if (strInitialLocation.ToUpper().Equals("MAIN MEMORY") || UIUtil.StorageCardExists(strInitialLocation) && File.Exists(fileNameConfig))
                    {
                        // These are the same two tests as before SaveData. The move runs only when
                        // the chosen location differs from the starting one.
                        if (!strInitialLocation.Equals(Config.gvarStorageLocation))
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            // The destination name is kept in a local because Config is about to
                            // be switched back to the old location.
                            string strDestinationCard = Config.gvarStorageLocation;
                            string strDestPath = UIUtil.Location + "ABSXML_EU";
                            // Config is pointed back at the old location so strSourcePath and the
                            // file lists are taken from the old place. strDestPath was taken
                            // before this switch.
                            Config.gvarStorageLocation = strInitialLocation;
                            Config.gvarStorageCardPath = UIUtil.StorageCardPath(Config.gvarStorageLocation);
                            string strSourcePath = UIUtil.Location + "ABSXML_EU";

                            /*check of the free space porovided by the
                             * destination card is more than required
                             * if yes simply move the folder or continue
                             * else display a warning message
                             */
                            long fldrLength = UIUtil.GetFolderSize(strSourcePath, true);
                            // Free space is read from the destination card's path, taken from the
                            // saved name rather than from Config.
                            StorageCard.DiskFreeSpace diskSpace = StorageCard.GetDiskFreeSpace(UIUtil.StorageCardPath(strDestinationCard));

                            // Example: a 5,000,000-byte source tree and 3,000,000 free bytes make
                            // freeSpace smaller than fldrLength, so the warning shows and no file
                            // moves.
                            long freeSpace = diskSpace.FreeBytesAvailable;
                            if (freeSpace < fldrLength)
                            {
                                MessageBox.Show(Config.gvardrResource["vldCheckSufficientMemory"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                // The starting location is selected again. Writing it back undoes
                                // the StorageLocation that SaveData stored a moment ago.
                                cmbStorageLocation.SelectedItem = strInitialLocation;
                                // Only StorageLocation is put back. DeviceId, PlantID,
                                // LanguageName and OnScreenKeyboard keep the values SaveData
                                // wrote.
                                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "StorageLocation", strInitialLocation);
                                return false;
                            }

                            FileInfo[] MainFilesList;
                            FileInfo[] WorkFilesList;
                            FileInfo[] ExportFilesList;
                            FileInfo[] DoneFilesList;
                            // Output is optional. The list stays null when the folder is missing,
                            // and every later use is behind the same Directory.Exists test.
                            FileInfo[] OutputFilesList = null;
                            MainFilesList = UIUtil.GetXMLFiles(UIUtil.Location + "ABSXML_EU");
                            WorkFilesList = UIUtil.GetXMLFilesAll(UIUtil.Location + "ABSXML_EU\\Work");
                            ExportFilesList = UIUtil.GetXMLFilesAll(UIUtil.Location + "ABSXML_EU\\Export");
                            DoneFilesList = UIUtil.GetXMLFilesAll(UIUtil.Location + "ABSXML_EU\\Done");
                            if (Directory.Exists(strSourcePath + "\\Output"))
                            {
                                OutputFilesList = UIUtil.GetXMLFilesAll(UIUtil.Location + "ABSXML_EU\\Output");
                            }
                             

                            // From here on Config points at the destination, so CreateDataFolders
                            // builds the folder tree there before any file is moved into it.
                            Config.gvarStorageLocation = strDestinationCard;
                            Config.gvarStorageCardPath = UIUtil.StorageCardPath(Config.gvarStorageLocation);
                            UIUtil.CreateDataFolders();
                            foreach (FileInfo FileMove in MainFilesList)
                            {
                                // A file is moved only if it is still at the source when the loop
                                // reaches it.
                                if (File.Exists(strSourcePath + "\\" + FileMove.Name))
                                {
                                    // FileInfo.MoveTo throws IOException when a file with that
                                    // name already exists at the target. That ends the whole move
                                    // in the IOException catch, and the files moved so far stay at
                                    // the destination.
                                    FileMove.MoveTo(strDestPath + "\\" + FileMove.Name);
                                }
                            }
                            // Work, Export and Done are handled the same way as the top folder,
                            // each with its own subfolder in both the test and the target path.
                            foreach (FileInfo FileMove in WorkFilesList)
                            {
                                if (File.Exists(strSourcePath + "\\Work\\" + FileMove.Name))
                                {
                                    FileMove.MoveTo(strDestPath + "\\Work\\" + FileMove.Name);
                                }
                            }
                            foreach (FileInfo FileMove in ExportFilesList)
                            {
                                if (File.Exists(strSourcePath + "\\Export\\" + FileMove.Name))
                                {
                                    FileMove.MoveTo(strDestPath + "\\Export\\" + FileMove.Name);
                                }
                            }
                            foreach (FileInfo FileMove in DoneFilesList)
                            {
                                if (File.Exists(strSourcePath + "\\Done\\" + FileMove.Name))
                                {
                                    FileMove.MoveTo(strDestPath + "\\Done\\" + FileMove.Name);
                                }
                            }
                            if (Directory.Exists(strSourcePath + "\\Output"))
                            {
                                foreach (FileInfo FileMove in OutputFilesList)
                                {
                                    if (File.Exists(strSourcePath + "\\Output\\" + FileMove.Name))
                                    {
                                        // The Output folder is created at the destination only
                                        // when at least one Output file is actually moved.
                                        if (!Directory.Exists(strDestPath + "\\Output"))
                                        {
                                            Directory.CreateDirectory(strDestPath + "\\Output");
                                        }

                                        FileMove.MoveTo(strDestPath + "\\Output\\" + FileMove.Name);
                                    }
                                }
                            }
                            // These deletes are not recursive, so they succeed only when the moves
                            // have emptied each folder. An IOException is caught below.
                            Directory.Delete(strSourcePath + "\\Work");
                            Directory.Delete(strSourcePath + "\\Export");
                            Directory.Delete(strSourcePath + "\\Done");
                            if (Directory.Exists(strSourcePath + "\\Output"))
                            {
                                // Output is removed only when it exists, matching the optional
                                // listing above.
                                Directory.Delete(strSourcePath + "\\Output");
                            }
                            // The parent folder must be removed last, after its Work, Export, Done
                            // and Output subfolders.
                            Directory.Delete(strSourcePath);
                            Cursor.Current = Cursors.Default;
                            // The new location becomes the starting point, so a second OK in the
                            // same session does not try the move again.
                            strInitialLocation = cmbStorageLocation.Text.Trim();
                            return true;
                        }
                    }
                }
                return true;
            }
            catch (IOException ex)
            {
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.btnGeneralOk_Click", ex.Message, ex.StackTrace, String.Empty);
                // After an IOException, the combo text becomes the starting location even though
                // the move stopped part way, and the user is told.
                strInitialLocation = cmbStorageLocation.Text.Trim();
                MessageBox.Show(Config.gvardrResource["vldSaveErr"].ToString(), Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // False keeps the form open, since mnuOK_Click and frmSettings_Closing stop at the
                // first false.
                return false;
            }
            catch (Exception ex)
            {
                // Any other error is only logged. No message is shown, and false keeps the form
                // open.
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.btnGeneralOk_Click", ex.Message, ex.StackTrace, String.Empty);
                return false;
            }
            finally
            {
                // Resets the cursor on every return path, the early validation returns included.
                Cursor.Current = Cursors.Default;
            }

        }
        #endregion

        #region "btnGeneralCancel" Event handlers
        /// <summary>
        /// Cancel button is clicked. Closes the screen.
        /// </summary>
        private void btnGeneralCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel disposes the form before Close, so Closing does not run its checks and
            // nothing is saved.
            this.pnlInput.Dispose();
            this.Dispose();
            this.Close();
        }
        #endregion

        #region "Destructors"
        /// <summary>
        /// The input panel is disposed with the form, and also before Dispose by the Cancel
        /// handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.pnlInput.Dispose();
            base.Dispose(disposing);

        }
        #endregion

        #region "Menu Exit"
        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            // Disposed first, as by Cancel, so Exit does not raise Closing and save the edits.
            this.Dispose();
            // Ends the whole application, not just this form.
            Application.Exit();
        }
        #endregion

        #region "Menu Ok"
        private void mnuOK_Click(object sender, System.EventArgs e)
        {
            // Each tab first runs its own check and save, so an error on the visible tab is the
            // first one the user sees. Then the other tabs are checked. The form closes only when
            // all of them pass.
            if (this.tabControlMain.SelectedIndex == 0)
            {
                // Each check-and-save method shows its own message and switches to its own tab on
                // failure, so a plain return here is enough.
                if (!btnGeneralOKClick())
                {
                    return;
                }
                if (!btnokClick())
                {
                    return;
                }
                // The printer step runs only where the Printer tab exists.
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!btnPrinterOkClick())
                    {
                        return;
                    }
                }
            }
            else if (this.tabControlMain.SelectedIndex == 1)
            {
                // From the Web Service tab, the URL is saved first, then General, then the printer
                // values.
                if (!btnokClick())
                {
                    return;
                }
                if (!btnGeneralOKClick())
                {
                    return;
                }
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!btnPrinterOkClick())
                    {
                        return;
                    }
                }
            }
            else if (this.tabControlMain.SelectedIndex == 2)
            {
                // The printer tab exists only for laundry type "BDE", so index 2 can only come up
                // in that case.
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!btnPrinterOkClick())
                    {
                        return;
                    }
                }
                // From the Printer tab, the order is printer values, then General, then the URL.
                if (!btnGeneralOKClick())
                {
                    return;
                }
                if (!btnokClick())
                {
                    return;
                }
            }


            // Dispose runs before Close, so frmSettings_Closing does not run the checks a second
            // time.
            this.Dispose();
            this.Close();

        }
        #endregion

        #region "Menu Cancel"
        private void mnuCancel_Click(object sender, System.EventArgs e)
        {
            // Same as the General Cancel button: the input panel and the form are disposed, and
            // nothing is written.
            pnlInput.Dispose();
            this.Dispose();
            this.Close();
        }
        #endregion

        #region "Menu About"
        /// <summary>
        /// The input panel is turned off while About is open. It comes back only if a text field
        /// still has focus and the on-screen keyboard is on.
        /// </summary>
        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            this.pnlInput.Enabled = false;

            frmAbout objAbout = new frmAbout();
            // ShowDialog blocks until About closes, so the focus test below sees the state after
            // the dialog.
            objAbout.ShowDialog();

            bool blnInputpanel = (this.txtPlantId.Focused || this.txtDeviceId.Focused || this.txtServerUrl.Focused);
            if (blnInputpanel && PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                this.pnlInput.Enabled = true;
            }
        }
        #endregion


        #region "txtDeviceId" Event handlers
        private void txtDeviceId_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // 13 is the carriage return that Enter produces.
            if (e.KeyChar != 13)
            {
                // Typing clears the flag so the next TextChanged upper-cases again. Enter moves
                // focus to the storage combo instead of being typed.
                this.blnDeviceIdflag = false;
                // Handled takes the validator's result. True means the key never reaches the box.
                e.Handled = FormValidator.isNotAllChar_Upper(e.KeyChar);
            }
            else
            {
                // On Enter, Handled is left unset, and only focus moves.
                this.cmbStorageLocation.Focus();
            }

        }
        #endregion

        #region "txtPlantId" Event handlers
        private void txtPlantId_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar != 13)
            {
                // Same as for Device ID: the flag is cleared on each key, and Enter moves to
                // Device ID.
                this.blnPlantIdflag = false;
                // Plant ID uses the same key filter as Device ID.
                e.Handled = FormValidator.isNotAllChar_Upper(e.KeyChar);

            }
            else
            {
                // Enter walks the General tab in order: Plant ID, Device ID, storage combo,
                // language combo, keyboard box, then the General OK button.
                this.txtDeviceId.Focus();
            }

        }

        #endregion

        #region "Languages and Labels"
        /// <summary>
        /// Fills the language combo from the language files. The "PELSANIA_" prefix and the ".xml"
        /// extension are removed, so "PELSANIA_English.xml" shows as "English".
        /// </summary>
        private void LoadLanguage()
        {
            try
            {
                // An exception while reading the files or names is only logged. The combo then
                // keeps whatever was added before it.
                FileInfo[] arrLanguage = UIUtil.GetLanguagesPath();

                // The array is used only for its length, which equals the number of language
                // files.
                Array[] arrAppSmartClientSettings = new Array[arrLanguage.Length];
                for (int i = 0; i < arrAppSmartClientSettings.Length; i++)
                {
                    // Replace removes every occurrence of each piece, not only a leading prefix or
                    // a trailing extension.
                    string strLanguageNamefile = arrLanguage[i].Name.Replace("PELSANIA_", "").Replace(".xml", "");
                    this.cmbLanguage.Items.Add(strLanguageNamefile);
                }
            }
            catch (Exception ex)
            {
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.LoadLanguage", ex.Message, ex.StackTrace, String.Empty);
            }
        }

        private void SetLabelValues()
        {
            // Called once from frmSettings_Load, before any value is read. Every visible text here
            // comes from Config.gvardrResource for the current language.
            this.lblResSettings.Text = Config.gvardrResource["lblResSettings"].ToString();
            this.lblResDeviceId.Text = Config.gvardrResource["lblResDeviceId"].ToString();
            this.lblResPlantId.Text = Config.gvardrResource["lblResPlantId"].ToString();
            this.lblResStorageLocation.Text = Config.gvardrResource["lblResStorageLocation"].ToString();
            this.lblResLanguage.Text = Config.gvardrResource["lblResLanguage"].ToString();
            this.chkResOnscreenKeyboard.Text = Config.gvardrResource["chkResOnscreenKeyboard"].ToString();
            this.btnGeneralOk.Text = Config.gvardrResource["btnOK"].ToString();
            this.btnGeneralCancel.Text = Config.gvardrResource["btnCancel"].ToString();

            // The printer labels exist only for "BDE", so they are set only then.
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                this.lblResPrinterBottomMargin.Text = Config.gvardrResource["lblResPrinterBottomMargin"].ToString();
                this.lblResPrinterDevice.Text = Config.gvardrResource["lblResPrinterDevice"].ToString();
                this.lblResPrinterLeftMargin.Text = Config.gvardrResource["lblResPrinterLeftMargin"].ToString();
                this.lblResPrinterPageLength.Text = Config.gvardrResource["lblResPrinterPageLength"].ToString();
                this.lblResPrinterPageStart.Text = Config.gvardrResource["lblResPrinterPageStart"].ToString();
                this.lblResPrinterTopLineFeeds.Text = Config.gvardrResource["lblResPrinterTopLineFeeds"].ToString();
                this.lblResPrinterUseDsr.Text = Config.gvardrResource["lblResPrinterUseDsr"].ToString();
                this.lblResPrinterSettings.Text = Config.gvardrResource["lblResPrinterSettings"].ToString();
                this.btnPrinterCancel.Text = Config.gvardrResource["btnCancel"].ToString();
            }
            this.lblWSServerUrl.Text = Config.gvardrResource["lblWSServerUrl"].ToString();
            this.lblResWebService.Text = Config.gvardrResource["lblResWebService"].ToString();
            this.btnOk.Text = Config.gvardrResource["btnOK"].ToString();
            this.btnCancel.Text = Config.gvardrResource["btnCancel"].ToString();
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                this.tabPrinter.Text = Config.gvardrResource["tabPrinter"].ToString();
            }
            this.tabSetting.Text = Config.gvardrResource["tabSetting"].ToString();
            this.tabWebService.Text = Config.gvardrResource["tabWebService"].ToString();
            // The window title and the About item keep fixed text in every language.
            this.Text = "Route Assistant Europe";
            this.mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            this.mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            this.mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            this.mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            this.mnuAbout.Text = "About Route Assistant";
            this.mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
            this.mnuCancel.Text = Config.gvardrResource["Cancelmnu"].ToString();

        }
        #endregion

        #region "frmSettings_Load It triggered when this form is started"
        private void frmSettings_Load(object sender, System.EventArgs e)
        {
            // Fills the controls from Settings.xml in a fixed order: input panel layout, labels,
            // IDs, languages, storage list, printer ports, saved storage choice, URL, printer
            // values, keyboard box, then focus. Any exception shows the vldErr message, and
            // controls not yet reached keep their designer values.
            try
            {
                //check whether is it Wince or not
                if (!Constants.isWINCE)
                {
                    //load scrollbars
                    pResizeScrollBar();
                }
                else
                {
                    // On CE the form height matches the input panel's current state from the
                    // start.
                    CallSIP();
                }

                //set the respective labels
                SetLabelValues();

                DeviceId = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "DeviceId");//return the deviceId
                txtPlantId.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "PlantID");//return the PlantId
                // Languages must be listed before a saved one can be selected below.
                LoadLanguage();
                // SelectedItem and SelectedValue are both set from the same saved name. An unknown
                // name leaves the current selection as it is.
                this.cmbLanguage.SelectedItem = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "LanguageName").ToUpper();
                this.cmbLanguage.SelectedValue = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "LanguageName");
                // Kept as text. The checkbox is set from it near the end of Load.
                chkOnScreenKeyBoard = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "OnScreenKeyboard");

                //Fill the Storage Location combo
                FillStorageCardCombo();

                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    // The port list is filled before the saved Device is set into the Text.
                    this.cmbPrinterDevice.Items.Add("COM1");
                    this.cmbPrinterDevice.Items.Add("COM2");
                    // COM1 is the default until the saved Device is written into the Text below.
                    this.cmbPrinterDevice.SelectedIndex = 0;
                }

                // FillStorageCardCombo left "Main Memory" selected. This switches to the saved
                // name if that name is still in the list.
                this.cmbStorageLocation.SelectedItem = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "StorageLocation");
                this.cmbStorageLocation.SelectedValue = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "StorageLocation");
                // Kept as the starting location, so btnGeneralOKClick can tell whether the data
                // files must move.
                strInitialLocation = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "StorageLocation");

                // Example: a stored value made of the scheme, host:8080 and the service path shows
                // as host:8080 after the two removals below.
                this.txtServerUrl.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "WSSetting", "webserver");
                if (!txtServerUrl.Text.Trim().Equals(string.Empty))
                {
                    // The length test keeps Substring(0, 7) from throwing on values shorter than
                    // seven characters.
                    if (txtServerUrl.Text.Trim().Length >= 7)
                    {
                        if (txtServerUrl.Text.Trim().Substring(0, 7).ToLower().Equals("http://"))
                        {
                            txtServerUrl.Text = txtServerUrl.Text.Replace("http://", "");
                        }
                    }
                }
                // Load shows the address without the scheme and the service path, so that saving
                // adds them back only once. A port added on an earlier save stays in the box, and
                // the colon it brings stops a second port from being added.
                this.txtServerUrl.Text = this.txtServerUrl.Text.Replace("/absrouteassistant/PELSANIARouteAssistant", "");
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    this.txtBottomMargin.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "BottomMargin");
                    this.cmbPrinterDevice.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "Device");
                    this.txtPageLength.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "PageLength");
                    this.txtPageStart.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "PageStart");
                    this.txtTopLineFeed.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "TopLineFeeds");
                    this.txtleftMargin.Text = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "LeftMargin");

                    strchkUsrdsr = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "UseDSR");
                    // Any saved value other than "N", empty included, turns DSR on.
                    if (strchkUsrdsr.ToUpper() != strChkOnScreenNo)
                    {
                        this.chkUseDsr.Checked = true;
                    }
                    else
                    {
                        this.chkUseDsr.Checked = false;
                    }
                }
                this.txtDeviceId.Text = DeviceId.ToString();
                // Reset to unchecked first, then turned on for any value other than "N" after
                // upper-casing. So "n" also means off, and an empty value means on.
                this.chkResOnscreenKeyboard.Checked = false;
                if (chkOnScreenKeyBoard.ToUpper() != strChkOnScreenNo)
                {
                    this.chkResOnscreenKeyboard.Checked = true;
                }

                // The flag opens the form on the Web Service tab. It is cleared here, so only this
                // one opening is affected.
                if (!Config.blnWebServiceURL)
                {
                    // Without the flag, Plant ID gets focus when both IDs are filled or when Plant
                    // ID is empty. Device ID gets it only when Plant ID is filled and Device ID is
                    // empty.
                    if (!this.txtPlantId.Text.Trim().Equals(string.Empty) && !this.txtDeviceId.Text.Trim().Equals(string.Empty))
                    {
                        this.txtPlantId.Focus();
                    }
                    else if (this.txtPlantId.Text.Trim().Equals(string.Empty))
                    {
                        this.txtPlantId.Focus();
                    }
                    else if (this.txtDeviceId.Text.Trim().Equals(string.Empty))
                    {
                        this.txtDeviceId.Focus();
                    }
                }

                else
                {
                    Config.blnWebServiceURL = false;
                    // Index 1 is the Web Service tab.
                    tabControlMain.SelectedIndex = 1;
                    this.txtServerUrl.Focus();
                }
            }
            catch (Exception ex)
            {

                string strMessage = Config.gvardrResource["vldErr"].ToString();
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.frmSettings_Load", ex.Message, ex.StackTrace, strMessage);
                MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion

        #region "frmSettings_Closing  It invokes whenever this window is about to close"
        /// <summary>
        /// Closing runs the same tab-ordered check and save as mnuOK_Click. Any failed step cancels
        /// the close.
        /// </summary>
        private void frmSettings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Unlike mnuOK_Click, a failure here sets e.Cancel. That keeps the form open with the
            // failing tab shown by the method that failed.
            if (tabControlMain.SelectedIndex == 0)
            {
                if (!btnGeneralOKClick())
                {
                    e.Cancel = true;
                    return;
                }
                if (!btnokClick())
                {
                    e.Cancel = true;
                    return;
                }
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!btnPrinterOkClick())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            else if (tabControlMain.SelectedIndex == 1)
            {
                if (!btnokClick())
                {
                    e.Cancel = true;
                    return;
                }
                if (!btnGeneralOKClick())
                {
                    e.Cancel = true;
                    return;
                }
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!btnPrinterOkClick())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            else if (tabControlMain.SelectedIndex == 2)
            {
                if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!btnPrinterOkClick())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                if (!btnGeneralOKClick())
                {
                    e.Cancel = true;
                    return;
                }
                if (!btnokClick())
                {
                    e.Cancel = true;
                    return;
                }

            }
        }
        #endregion

        #region "btnOk" Event handlers
        /// <summary>
        /// This function gets triggered when btnOk_Click is clicked.Sends to btnokClick.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Same as the other OK buttons: the save of every tab runs through mnuOK_Click.
            mnuOK_Click(sender, e);
        }
        /// <summary>
        /// This function validates the web service URL and saves it
        /// </summary>
        private bool btnokClick()
        {
            // Returns true only when the URL box is not blank, holds more than the bare scheme,
            // and SaveDataWebService writes it.
            try
            {
             string strUrlName = this.txtServerUrl.Text.Trim();

             // A trimmed length of 0 covers an empty box and one made only of spaces.
             if (strUrlName.Length <= 0)
             {
                 string strMessage = Config.gvardrResource["vldBlankUrl"].ToString();
                 MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                 string strKey = mnuHelp.Text;
                 mnuHelp.Text = strKey;
                 tabControlMain.SelectedIndex = 1;
                 this.txtServerUrl.Focus();
                 return false;

             }
             
                if (strUrlName.Length >= 7 && strUrlName.Substring(0, 7).ToLower() == "http://")
                    this.txtServerUrl.Text = strUrlName.Substring(7);
                else
                    strUrlName = "http://" + strUrlName;

                if (strUrlName.Length > 7)
                {
                    
                    //For webservice  and update the settings
                    if (SaveDataWebService())
                    {
                        return true;
                    }
                    else
                    {
                        string strMessage = Config.gvardrResource["vldInvalidURL"].ToString();
                        MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        tabControlMain.SelectedIndex = 1;
                        this.txtServerUrl.Focus();
                        return false;
                    }
                }
                else
                {
                    string strMessage = Config.gvardrResource["vldInvalidURL"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    tabControlMain.SelectedIndex = 1;
                    this.txtServerUrl.Focus();
                    return false;
                }


            }

            catch (Exception ex)
            {
                // An exception is only logged, and false keeps the form open.
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.btnOk_Click", ex.Message, ex.StackTrace, String.Empty);
                return false;
            }
        }

        #endregion

        #region "btnPrinterOk" Event handlers
        /// <summary>
        /// This function gets triggered when PrinterOK clicked.Sends to btnPrinterOkClick.
        /// </summary>
        private void btnPrinterOk_Click(object sender, System.EventArgs e)
        {
            // Printer OK also runs every tab's save, through mnuOK_Click.
            mnuOK_Click(sender, e);
        }
        /// <summary>
        /// This function writes the data present in the Printer settings to Settings.xml
        /// </summary>
        private bool btnPrinterOkClick()
        {
            // A wrapper only: SaveDataPrinter does all the checks, messages and writes.
            if (SaveDataPrinter())
            {
                return true;
            }
            return false;

        }
        #endregion

        #region "btnPrinterCancel" Event handlers
        //when Printer settings Cancel is clicked. Closes the screen
        private void btnPrinterCancel_Click(object sender, System.EventArgs e)
        {
            // Like the other Cancel buttons, this closes without saving.
            pnlInput.Dispose();
            this.Dispose();
            this.Close();
        }

        private void cmbStorageLocation_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            pnlInput.Dispose();
            this.Dispose();
            this.Close();
        }

        #region "txtDeviceId" textchanged event


        /// <summary>
        /// Upper-cases the character just typed, at the caret. The flag is set before Text is
        /// changed because that change raises TextChanged again. That second call takes the else
        /// branch and puts the caret back, since setting Text resets it.
        /// </summary>
        private void txtDeviceId_TextChanged(object sender, System.EventArgs e)
        {
            if (this.txtDeviceId.Text.Length > 0 && blnDeviceIdflag == false)
            {
                selIndexDevice = this.txtDeviceId.SelectionStart;
                
                string restString = string.Empty;
                string startString = string.Empty;
                // Example: "AB" plus "c" typed at the end gives caret 3. startString is "AB",
                // restString is empty, 'c' (99) minus 32 is 'C' (67), and the new text is "ABC".
                if (selIndexDevice > 1)
                {
                    // With the caret at 1, the typed letter is the first character, so startString
                    // stays empty.
                    startString = txtDeviceId.Text.Substring(0, selIndexDevice - 1);
                }
                if (this.txtDeviceId.Text.Length == selIndexDevice)
                {
                    restString = string.Empty;
                }
                else
                {
                    // Everything after the caret is kept. Example: typing "x" between "AB" and
                    // "CD" gives caret 3, startString "AB" and restString "CD". 'x' (120) minus 32
                    // is 'X' (88), so the text becomes "ABXCD".
                    restString = txtDeviceId.Text.Substring(selIndexDevice, this.txtDeviceId.Text.Length - selIndexDevice);
                }
                 string testString = txtDeviceId.Text;
                int charCode = 0;
                // Caret 0 means there is nothing before it, so charCode stays 0 and the text is
                // left alone.
                if (selIndexDevice > 0)
                    charCode = Convert.ToChar(testString.Substring(selIndexDevice-1, 1));
                // Only ASCII a-z (97-122) is shifted. Other characters are left as typed.
                if (charCode >= 97 && charCode <= 122)
                {
                    charCode = charCode - 32;
                    if (charCode > 0)
                    {
                        blnDeviceIdflag = true;
                        txtDeviceId.Text = startString + Convert.ToString(Convert.ToChar(charCode)) + restString;
                    }
                }
            }
            else
            {
                if (blnDeviceIdflag == true)
                {
                    txtDeviceId.SelectionStart = selIndexDevice;
                }
            }
        }
        #endregion

        #region "Set TabIndex" function
        /// <summary>
        /// Sets the tab order of the fields. The printer fields are set only when they exist.
        /// </summary>
        private void SetTabIndex()
        {
           
            // The order runs through General (1 to 7), then Web Service (8 to 10), then Printer
            // (11 to 19).
            this.tabControlMain.TabIndex = 0;

            //General
            this.txtPlantId.TabIndex = 1;
            this.txtDeviceId.TabIndex = 2;
            this.cmbStorageLocation.TabIndex = 3;
            this.cmbLanguage.TabIndex = 4;
            this.chkResOnscreenKeyboard.TabIndex = 5;
            this.btnGeneralOk.TabIndex = 6;
            this.btnGeneralCancel.TabIndex = 7;

            //webservice
            this.txtServerUrl.TabIndex = 8;
            this.btnOk.TabIndex = 9;
            this.btnCancel.TabIndex = 10;

            //printer
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                this.cmbPrinterDevice.TabIndex = 11;
                this.txtPageLength.TabIndex = 12;
                this.txtPageStart.TabIndex = 13;
                this.txtBottomMargin.TabIndex = 14;
                this.txtTopLineFeed.TabIndex = 15;
                this.txtleftMargin.TabIndex = 16;
                this.chkUseDsr.TabIndex = 17;
                this.btnPrinterOk.TabIndex = 18;
                this.btnPrinterCancel.TabIndex = 19;
            }


           
        }
        #endregion

        #region "txtPlantId" Event handlers

        /// <summary>
        /// Same upper-casing as txtDeviceId_TextChanged, using its own flag and caret field.
        /// </summary>
        private void txtPlantId_TextChanged(object sender, System.EventArgs e)
        {
            if (this.txtPlantId.Text.Length > 0 && blnPlantIdflag == false)
            {
                selIndexPlant = this.txtPlantId.SelectionStart;

                string restString = string.Empty;
                string startString = string.Empty;
                if (selIndexPlant > 1)
                {
                    startString = txtPlantId.Text.Substring(0, selIndexPlant - 1);
                }
                if (this.txtPlantId.Text.Length == selIndexPlant)
                {
                    restString = string.Empty;
                }
                else
                {
                    restString = txtPlantId.Text.Substring(selIndexPlant, this.txtPlantId.Text.Length - selIndexPlant);
                }

                string testString = txtPlantId.Text;
                int charCode = 0;

                if(selIndexPlant > 0)
                    charCode = Convert.ToChar(testString.Substring(selIndexPlant-1, 1));
                

                if (charCode >= 97 && charCode <= 122)
                {
                    charCode = charCode - 32;
                    if (charCode > 0)
                    {
                        blnPlantIdflag = true;
                        txtPlantId.Text = startString + Convert.ToString(Convert.ToChar(charCode)) + restString;
                    }
                }
            }
            else
            {
                if (blnPlantIdflag == true)
                {
                    txtPlantId.SelectionStart = selIndexPlant;
                }
            }
        }
        #endregion

        /// <summary>
        /// A focused button shows blue text and returns to black when it loses focus. The same pair
        /// is repeated for each OK and Cancel button.
        /// </summary>
        private void btnGeneralOk_GotFocus(object sender, System.EventArgs e)
        {
            btnGeneralOk.ForeColor = Color.Blue;
        }

        private void btnGeneralOk_LostFocus(object sender, System.EventArgs e)
        {
            btnGeneralOk.ForeColor = Color.Black;
        }

        /// <summary>
        /// The keyboard check box shows focus with a dark gray background and goes white again when
        /// focus leaves.
        /// </summary>
        private void chkResOnscreenKeyboard_GotFocus(object sender, System.EventArgs e)
        {
            chkResOnscreenKeyboard.BackColor = Color.DarkGray;
        }

        private void chkResOnscreenKeyboard_LostFocus(object sender, System.EventArgs e)
        {
            chkResOnscreenKeyboard.BackColor = Color.White;
        }

        private void btnOk_GotFocus(object sender, System.EventArgs e)
        {
            btnOk.ForeColor = Color.Blue;
        }

        private void btnOk_LostFocus(object sender, System.EventArgs e)
        {
            btnOk.ForeColor = Color.Black;
        }

        private void btnCancel_GotFocus(object sender, System.EventArgs e)
        {
            btnCancel.ForeColor = Color.Blue;
        }

        private void btnCancel_LostFocus(object sender, System.EventArgs e)
        {
            btnCancel.ForeColor = Color.Black;
        }

        private void btnGeneralCancel_GotFocus(object sender, System.EventArgs e)
        {
            btnGeneralCancel.ForeColor = Color.Blue;
        }

        private void btnGeneralCancel_LostFocus(object sender, System.EventArgs e)
        {
            btnGeneralCancel.ForeColor = Color.Black;
        }

        private void txtPlantId_GotFocus(object sender, System.EventArgs e)
        {
            // The soft keyboard is shown on focus and hidden on leaving only while the setting is
            // on. These handlers read the flag each time, so a change made by SaveData applies at
            // once.
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);                
            }
        }

        private void txtPlantId_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtDeviceId_GotFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtDeviceId_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtServerUrl_GotFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtServerUrl_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        /// <summary>
        /// KeyPreview sends every key here first. Escape acts as General Cancel on any tab. Enter
        /// clicks whichever OK or Cancel button has focus, unless an input control has focus.
        /// </summary>
        private void frmSettings_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Checked before any focus test, so Escape cancels even while a text box or combo has
            // focus.
            if (e.KeyChar == (int)Keys.Escape)
            {
                this.btnGeneralCancel_Click(sender, e);
                return;
            }

            // The focus states are read once, before any handler can move focus.
            bool blnbtnGeneralOk = btnGeneralOk.Focused;
            bool blnbtnGeneralCancel = btnGeneralCancel.Focused;
            bool blnbtnOk = btnOk.Focused;
            bool blnbtnCancel = btnCancel.Focused;
            bool blnbtnPrinterOk = false;
            bool blnbtnPrinterCancel = false;
            // The printer buttons exist only for "BDE", so their focus is read only then.
            if (!Config.gvarLaundryType.Equals(string.Empty) && Config.gvarLaundryType.Equals("BDE"))
            {
                 blnbtnPrinterOk = btnPrinterOk.Focused;
                 blnbtnPrinterCancel = btnPrinterCancel.Focused;
            }

            bool blnInControls = false;
            // With an empty laundry type neither branch runs, so Enter on a focused button is not
            // handled here.
            if (!Config.gvarLaundryType.Equals(string.Empty))
            {
                if (Config.gvarLaundryType.Equals("BDE"))
                {
                    // For "BDE", the printer inputs count as well, so Enter in any of them is left
                    // to that control's own KeyPress handler.
                    blnInControls = (txtDeviceId.Focused || txtPlantId.Focused || cmbLanguage.Focused ||
                                     cmbStorageLocation.Focused || chkResOnscreenKeyboard.Focused ||
                                     txtServerUrl.Focused || txtleftMargin.Focused || cmbPrinterDevice.Focused ||
                                     txtPageLength.Focused || txtPageStart.Focused || txtTopLineFeed.Focused ||
                                     chkUseDsr.Focused || txtBottomMargin.Focused);
                    if (!blnInControls && e.KeyChar == 13)
                    {

                        if (blnbtnGeneralOk)
                        {
                            this.btnGeneralOk_Click(sender, e);
                            return;
                        }
                        else if (blnbtnGeneralCancel)
                        {
                            this.btnGeneralCancel_Click(sender, e);
                            return;
                        }
                        else if (blnbtnOk)
                        {
                            this.btnOk_Click(sender, e);
                            return;
                        }
                        else if (blnbtnCancel)
                        {
                            this.btnCancel_Click(sender, e);
                            return;
                        }
                        else if (blnbtnPrinterOk)
                        {
                            this.btnPrinterOk_Click(sender, e);
                            return;
                        }
                        else if (blnbtnPrinterCancel)
                        {
                            this.btnPrinterCancel_Click(sender, e);
                            return;
                        }
                    }
                }
                else
                {
                    // Same rule without the printer controls. Printer OK and Cancel cannot be
                    // reached through this branch.
                    blnInControls = (txtDeviceId.Focused || txtPlantId.Focused || cmbLanguage.Focused ||
                                    cmbStorageLocation.Focused || chkResOnscreenKeyboard.Focused ||
                                    txtServerUrl.Focused);
                    if (!blnInControls)
                    {
                        if (e.KeyChar == 13)
                        {
                            if (blnbtnGeneralOk)
                            {
                                this.btnGeneralOk_Click(sender, e);
                                return;
                            }
                            else if (blnbtnGeneralCancel)
                            {
                                this.btnGeneralCancel_Click(sender, e);
                                return;
                            }
                            else if (blnbtnOk)
                            {
                                this.btnOk_Click(sender, e);
                                return;
                            }
                            else if (blnbtnCancel)
                            {
                                this.btnCancel_Click(sender, e);
                                return;
                            }
                        }
                    }
                }
            }

        }

        private void cmbStorageLocation_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
               this.cmbLanguage.Focus();
            }
        }
        private void cmbLanguage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.chkResOnscreenKeyboard.Focus();
            }
        }
        private void chkResOnscreenKeyboard_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.btnGeneralOk.Focus();
            }
        }
        private void txtServerUrl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter in the URL box goes straight to the Web Service OK button.
            if (e.KeyChar == 13)
            {
               this.btnOk.Focus();
            }
        }

        private void btnPrinterOk_GotFocus(object sender, System.EventArgs e)
        {
            btnPrinterOk.ForeColor = Color.Blue;
        }

        private void btnPrinterOk_LostFocus(object sender, System.EventArgs e)
        {
            btnPrinterOk.ForeColor = Color.Black;
        }

        private void btnPrinterCancel_GotFocus(object sender, System.EventArgs e)
        {
            btnPrinterCancel.ForeColor = Color.Blue;
        }

        private void btnPrinterCancel_LostFocus(object sender, System.EventArgs e)
        {
            btnPrinterCancel.ForeColor = Color.Black;
        }

        private void txtPageLength_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.txtPageStart.Focus();

            }
            // Runs on Enter as well. Enter gets no special handling here, only the move of focus.
            e.Handled = FormValidator.isNotNumeric(e.KeyChar);
        }

        private void cmbPrinterDevice_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter walks the Printer tab in order: Device, Page Length, Page Start, Bottom
            // Margin, Top Line Feeds, Left Margin, then Printer OK.
            if (e.KeyChar == 13)
            {
                this.txtPageLength.Focus();

            }
        }

        private void txtPageStart_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.txtBottomMargin.Focus();

            }
            e.Handled = FormValidator.isNotNumeric(e.KeyChar);
        }

        private void txtBottomMargin_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.txtTopLineFeed.Focus();

            }
            e.Handled = FormValidator.isNotNumeric(e.KeyChar);
        }

        private void txtTopLineFeed_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.txtleftMargin.Focus();

            }
            e.Handled = FormValidator.isNotNumeric(e.KeyChar);
        }

        private void txtleftMargin_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.btnPrinterOk.Focus();

            }
            e.Handled = FormValidator.isNotNumeric(e.KeyChar);
        }

        private void chkUseDsr_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.btnPrinterOk.Focus();
            }

        }

        private void txtPageLength_GotFocus(object sender, System.EventArgs e)
        {
            // The printer text boxes follow the same input panel rule as the General and URL
            // boxes.
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtPageStart_GotFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtBottomMargin_GotFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtTopLineFeed_GotFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtleftMargin_GotFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtPageLength_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtPageStart_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtBottomMargin_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtTopLineFeed_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtleftMargin_LostFocus(object sender, System.EventArgs e)
        {
            if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }


        #endregion

        #region "General Settings Methods"

        /// <summary>
        /// Rebuilds the storage list: "Main Memory" always first, then one entry per card, by
        /// folder name. Index 0 is selected each time, so callers that want a saved location must
        /// set it afterwards.
        /// </summary>
        private void FillStorageCardCombo()
        {
            try
            {
                int i = 0;
                // Clearing first stops repeated calls, from Load and after a missing card, from
                // listing entries twice.
                cmbStorageLocation.Items.Clear();
                cmbStorageLocation.Items.Add("Main Memory");
                StorageCard Card = new StorageCard();
                SCardFullName = Card.GetStorageCardFullName();
                // A null result means no card. Only "Main Memory" is offered then.
                if (SCardFullName != null)
                {
                    for (i = 0; i < SCardFullName.Length; i++)
                        cmbStorageLocation.Items.Add(new DirectoryInfo(SCardFullName[i]).Name);
                }
                // The count is at least 1 because of "Main Memory", so index 0 is always selected.
                if (cmbStorageLocation.Items.Count > 0)
                    cmbStorageLocation.SelectedIndex = 0;
                Card = null;
            }
            catch (Exception ex)
            {
                // On error, the list keeps whatever was added before the failure.
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.FillStorageCardCombo", ex.Message, ex.StackTrace, String.Empty);
            }
        }

        #region "btnGeneralOk It writes all the data to Settings.xml"
        /// <summary>
        /// Writes the General tab to Settings.xml. Only the DeviceId and OnScreenKeyboard writes
        /// are checked for failure, and the read-only message is shown only for those two.
        /// </summary>
        private bool SaveData()
        {
            string strMessage;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The first write doubles as a test that Settings.xml can be written, before the
                // other General values are stored.
                if (!objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "DeviceId", txtDeviceId.Text))
                {
                    Cursor.Current = Cursors.Default;
                    // When the first write fails, none of the other General values are written.
                    MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
                // These three results are not checked. If no language is selected, SelectedItem is
                // null and ToString throws. The catch then reports vldSaveErr, after DeviceId,
                // PlantID and StorageLocation were already written.
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "PlantID", txtPlantId.Text);
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "StorageLocation", cmbStorageLocation.SelectedItem.ToString());
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "LanguageName", cmbLanguage.SelectedItem.ToString());
                

                if (chkResOnscreenKeyboard.Checked)
                {
                    // Stored as "Y" or "N". Load treats any value other than "N" as on.
                    chkOnScreenKeyBoard = strChkOnScreenYes;
                    //Input panel will enabled from next time.
                    PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard = true;

                }
                else
                {
                    chkOnScreenKeyBoard = strChkOnScreenNo;
                    PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard = false;
                }
                // The resources are reloaded here, so every message shown later in this save
                // already uses the newly chosen language.
                Config.gstrCurrentLanguage = cmbLanguage.SelectedItem.ToString().ToUpper();
                UIUtil.LoadResourceData();
                // Upper-casing "Y" or "N" changes nothing, so the value is stored as set above.
                if (!objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "MainSetting", "OnScreenKeyboard", chkOnScreenKeyBoard.ToUpper()))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged with this message and also shown. False keeps the form
                // open.
                strMessage = Config.gvardrResource["vldSaveErr"].ToString();
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.SaveData", ex.Message, ex.StackTrace, strMessage);
                MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

        }

        


        #endregion

        #region "Web Service Settings Methodss"
        /// <summary>
        /// This function writes the Webservice URL to Settings.xml.
        /// </summary>
        private bool SaveDataWebService()
        {
            // Builds the full service address from the box. It adds the scheme if missing, adds
            // port 8080 after the host when no colon is present, then appends the service path.
            // Example: host/app becomes the scheme plus host:8080/app plus the path. A plain host
            // becomes the scheme plus host:8080 plus the path.
            try
            {

                //Checks the data entered in the txtServerUrl control and saves the valid url to the configuration file


                string strtemp = string.Empty;
                if (txtServerUrl.Text.Length >= 7)
                {
                    if (!txtServerUrl.Text.Substring(0, 7).ToLower().Equals("http://"))
                    {
                        strtemp = "http://";
                        strtemp += txtServerUrl.Text.Trim();
                    }
                    else
                    {
                        strtemp += txtServerUrl.Text.Trim();
                    }
                }
                else
                {
                    // Text shorter than seven characters cannot hold the scheme, so the scheme is
                    // always added.
                    strtemp = "http://";
                    strtemp += txtServerUrl.Text.Trim();
                }
                string temp = strtemp;
                // The scheme is removed from the working copy only, so its own colon does not
                // count as a port. temp keeps the prefixed form.
                strtemp = strtemp.Replace("http://", "");
                // A colon that is left means a port was given, and the prefixed address is used
                // unchanged.
                if (strtemp.IndexOf(":") < 0)
                {
                    string[] strUrlparts = strtemp.Trim().Split('/');
                    string address = string.Empty;
                    int j = 0;
                    // With a slash present, the port goes after the first segment, and the other
                    // segments are joined back with slashes.
                    if (strUrlparts.Length > 1)
                    {
                        for (j = 0; j < strUrlparts.Length; j++)
                        {
                            if (j == 0)
                            {
                                address += strUrlparts[j] + ":8080";
                            }
                            else
                            {
                                address += strUrlparts[j];
                            }
                            if (j != strUrlparts.Length - 1)
                            {
                                address += "/";
                            }
                        }
                        strtemp = "http://" + address;
                    }
                    else
                    {
                        // With no slash, the port is appended to the whole prefixed address.
                        strtemp = temp + ":8080";
                    }
                }

                else
                {

                    strtemp = temp;
                }
                // Appended on every save. frmSettings_Load removes it again before showing the
                // box.
                strtemp += "/absrouteassistant/PELSANIARouteAssistant";


                // RelativeOrAbsolute accepts relative strings too, so this test rejects only
                // strings that are malformed in either form.
                if (!Uri.IsWellFormedUriString(strtemp, UriKind.RelativeOrAbsolute))
                {
                    return false;
                }


                else
                {
                    // A failed write is reported as a read-only settings file.
                    if (!objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "WSSetting", "webserver", strtemp))
                    {
                        MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown with the errSavingWS text.
                string errmsg = Config.gvardrResource["errSavingWS"].ToString();
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.SaveDataWebService", ex.Message, ex.StackTrace, errmsg);
                MessageBox.Show(errmsg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

        }


        #endregion

        #region "Printer Settings Methods"
        /// <summary>
        /// This function gets triggered when Printer Setting is set to the configfile.
        /// </summary>
        private bool SaveDataPrinter()
        {
            // Checks the five numeric printer fields in the same order as the Enter chain. Each is
            // tested first for blank and then with FormValidator.isNumeric, and all are written
            // only when every test passes.
            try
            {
                string strKey;

                if (this.txtPageLength.Text.Trim() == string.Empty)
                {

                    string strMessage = Config.gvardrResource["vldPrinterPageLen"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    // Index 2 is the Printer tab.
                    tabControlMain.SelectedIndex = 2;
                    this.txtPageLength.Focus();
                    return false;
                }

                // Each printer field must be present and numeric. The first one that fails opens
                // the Printer tab (index 2) and takes focus.
                if (!FormValidator.isNumeric(txtPageLength.Text.Trim()))
                {
                    string strMessage = Config.gvardrResource["vldNumericPageLength"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtPageLength.Focus();
                    return false;
                }

                if (this.txtPageStart.Text.Trim() == string.Empty)
                {
                    string strMessage = Config.gvardrResource["selectPrinterPage"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtPageStart.Focus();
                    return false;
                }
                if (!FormValidator.isNumeric(txtPageStart.Text.Trim()))
                {

                    string strMessage = Config.gvardrResource["vldNumericPageStart"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtPageStart.Focus();
                    return false;
                }

                if (this.txtBottomMargin.Text.Trim() == string.Empty)
                {
                    string strMessage = Config.gvardrResource["vldBlankBottomMargin"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtBottomMargin.Focus();
                    return false;
                }
                if (!FormValidator.isNumeric(txtBottomMargin.Text.Trim()))
                {
                    string strMessage = Config.gvardrResource["vldNumericBottomMargin"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtBottomMargin.Focus();
                    return false;
                }

                if (this.txtTopLineFeed.Text.Trim() == string.Empty)
                {
                    string strMessage = Config.gvardrResource["vldBlankTopLineFeed"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtTopLineFeed.Focus();
                    return false;
                }
                if (!FormValidator.isNumeric(txtTopLineFeed.Text.Trim()))
                {
                    string strMessage = Config.gvardrResource["vldNumericTopLineFeed"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtTopLineFeed.Focus();
                    return false;
                }

                if (this.txtleftMargin.Text.Trim() == string.Empty)
                {
                    string strMessage = Config.gvardrResource["vldBlankLeftMargin"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtleftMargin.Focus();
                    return false;
                }

                if (!FormValidator.isNumeric(txtleftMargin.Text.Trim()))
                {
                    string strMessage = Config.gvardrResource["vldNumericLeftMargin"].ToString();
                    MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    strKey = mnuHelp.Text;
                    mnuHelp.Text = strKey;
                    tabControlMain.SelectedIndex = 2;
                    this.txtleftMargin.Focus();
                    return false;
                }

                // Only the Device write is checked. A failure there stops the save without a
                // message.
                if (!objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "Device", cmbPrinterDevice.Text.Trim()))
                {
                    return false;
                }
                // The remaining writes are not checked.
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "PageLength", txtPageLength.Text.Trim());
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "PageStart", txtPageStart.Text.Trim());
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "BottomMargin", txtBottomMargin.Text.Trim());
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "TopLineFeeds", txtTopLineFeed.Text.Trim());
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "LeftMargin", txtleftMargin.Text.Trim());
                // UseDSR is written from the value read at load.
                objXMLParser.UpdateXML(UIUtil.ApplicationFileName("Config\\Settings.xml"), "PrinterSetting", "UseDSR", strchkUsrdsr.ToUpper());
                return true;
            }
            catch (Exception ex)
            {

                // Exceptions show their raw message under the normal title and are not logged.
                MessageBox.Show(ex.Message, Config.gvardrResource["messageBoxTitle"].ToString());
                return false;
            }



        }
        #endregion
        #endregion

        #region "ScrollBar Code"

        /// <summary>
        /// Reacts to the input panel opening or closing: on CE the form height is changed;
        /// otherwise the scroll bars are used.
        /// </summary>
        private void pnlInput_EnabledChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (Constants.isWINCE)
                {
                    CallSIP();
                }
                else
                {
                    //load scrollbars
                    pResizeScrollBar();
                }

            }
            catch (Exception ex)
            {
                // The error is logged with the InputSip text but not shown.
                new PELSANIA.TorreVan.PPC.Components.CustomException("PPCApp.frmSettings.pnlInput_EnabledChanged", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }

        /// <summary>
        /// Sets up the scroll bars for the desktop layout. With the input panel on, the panel gets
        /// 256 - 16 = 240 wide and the vertical maximum becomes 272 - 188 + 17 = 101. Both bars are
        /// shown then.
        /// </summary>
        private void pResizeScrollBar()
        {
            //Set the Width and Height of panel
            pnlsetting.Width = 238 + 18;
            // The panel starts 256 wide. The branch below narrows or widens it by the 16-pixel
            // scroll bar.
            pnlsetting.Height = 272;

            //when the input panel is visible
            if (pnlInput.Enabled)
            {
                // With the input panel up, the vertical bar is shortened to 188 pixels.
                vScrollBar.Height = 188;
                hScrollBar.Width = 223;

                //whilestretching the form the maxmimum should increase with stretching
                vScrollBar.Maximum = pnlsetting.Height - 188 + 17;

                //Make the scrollbars visible return back
                vScrollBar.Visible = true;
                hScrollBar.Visible = true;

                //bring to front
                vScrollBar.BringToFront();
                hScrollBar.BringToFront();
                pnlsetting.Width = pnlsetting.Width - vScrollBar.Width;
            }
            else
            {
                vScrollBar.Visible = false;
                hScrollBar.Visible = false;
                vScrollBar.Height = 268;
                // With the panel off, both bars are hidden and the maximum is 272 - 268 = 4.
                vScrollBar.Maximum = pnlsetting.Height - 268;
                vScrollBar.SendToBack();
                hScrollBar.SendToBack();
                pnlsetting.Width = pnlsetting.Width + vScrollBar.Width;
            }

            //Verticle Scrollbar value changes
            vScrollBar.LargeChange = (vScrollBar.Maximum / 1) + 1;
            vScrollBar.Maximum = (vScrollBar.LargeChange * 2) - 2;


            //Horizontal Scrollbar value changes
            hScrollBar.Maximum = 65;
            // With the panel on, the width is 240, so LargeChange is 49. With it off, the width is
            // 272, so LargeChange is 81. The maximum is 65 in both cases.
            hScrollBar.LargeChange = pnlsetting.Width - 191;
            // With the panel on, Maximum 65 and LargeChange 49 allow a horizontal value of up to
            // 65 - 49 + 1 = 17.
            hScrollBar.Left = 0;
            hScrollBar.Top = 171;


            //set at the poition of left top corner of panel to scrollbar value
            pnlsetting.Top = -vScrollBar.Value;
            // The panel is placed to match the current values, so an earlier scroll position still
            // applies after resizing.
            pnlsetting.Left = -hScrollBar.Value;
        }

        private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            // Example: a value of 40 puts the panel's top at -40, showing it from 40 pixels down.
            pnlsetting.Top = -vScrollBar.Value;
        }

        private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            // Same as the vertical bar, applied to the panel's left edge.
            pnlsetting.Left = -hScrollBar.Value;
        }
        #endregion

        /// <summary>
        /// Shrinks the form so it ends where the input panel starts, at the height of the visible
        /// desktop. With the panel off, the full screen height comes back.
        /// </summary>
        private void CallSIP()
        {
            // VisibleDesktop is the part of the screen the input panel does not cover.
            VisibleRect = pnlInput.VisibleDesktop;
            if (pnlInput.Enabled == false)
            {
                // PanelOriginalHeight is the screen height read in the constructor.
                this.Height = PanelOriginalHeight;

            }
            else
            {
                //Current form's Height
                this.Height = VisibleRect.Height;
            }

        }
        #endregion


    }
}
