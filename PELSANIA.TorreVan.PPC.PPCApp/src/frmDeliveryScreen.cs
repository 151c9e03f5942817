/*
 * Lets the user pick a delivery point and a consumption point at the current stop, optionally
 * check a scanned location code, record a proof-of-visit transaction and then open the product
 * selection screen. On load it binds the delivery-point combo from the customer's DeliveryNotes
 * XML and flattens that nested XML into the shared Config.dtDelivery table, one row per product
 * line, with status and quantities taken from the DeliveryTransactions file. It then lists the
 * consumption points of the chosen delivery point. Most methods reuse
 * Config.dtDelivery.DefaultView and overwrite its RowFilter, so whatever filter the last call left
 * is what the next reader of that view sees. Layout depends on Constants.isWINCE: one variant
 * resizes the form to the input panel, the other scrolls pnlMain with two scroll bars.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using PELSANIA.TorreVan.PPC.Components;
using Microsoft.WindowsCE.Forms;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for frmDeliveryScreen.
	/// </summary>
	public class frmDeliveryScreen : System.Windows.Forms.Form
	{
		#region "Windows Form Designer generated code"

		private ImageButton imgOK;
		private ImageButton imgBack;
		private System.Windows.Forms.MenuItem mnuActions;
		private System.Windows.Forms.MainMenu mnuStartScreen;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.ColumnHeader colName;
		/// <summary>
		/// Its text is replaced from resources in SetLabelValues, and for the BDE laundry type it
		/// is prefixed with the customer number.
		/// </summary>
		private System.Windows.Forms.Label lblResDeptSelection;
		private System.Windows.Forms.Label lblResScanLocation;
		/// <summary>
		/// Holds the scanned or typed location code, at most 12 characters, which is compared with
		/// the selected consumption point's POV value.
		/// </summary>
		private System.Windows.Forms.TextBox txtScanLocation;
		private System.Windows.Forms.Label lblResDeliveryPoint;
		/// <summary>
		/// One row per distinct consumption point name of the current delivery point; the first
		/// column holds DeptId, which is the key used in every RowFilter on Config.dtDelivery.
		/// </summary>
		private System.Windows.Forms.ListView lvwConsumptionPoints;
		private System.Windows.Forms.ColumnHeader colDeptID;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.MenuItem mnuBack;
		/// <summary>
		/// Enabled and disabled together with imgOK by EnableStartButton and DisableControls, so
		/// the menu entry and the button accept the same input.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuSelectPoint;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;
		/// <summary>
		/// Not part of Controls, so it is disposed explicitly in Dispose and in the Closing
		/// handler.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.ComboBox cmbDelPoint;
		/// <summary>
		/// Created in the constructor rather than here, because it hosts the two ImageButton
		/// controls.
		/// </summary>
		private System.Windows.Forms.Panel pnlBottom;
		/// <summary>
		/// Black frame that serves as the instruction popup; it stays hidden until imgOK_Click
		/// finds instruction text, and btnConsumptionPont_Click hides it again.
		/// </summary>
		private System.Windows.Forms.Panel pnlDeliveryInsruction;
		private System.Windows.Forms.Panel pnlInstruction;
		private System.Windows.Forms.TextBox txtDelivryInstruction;
		private System.Windows.Forms.Label lblDeliveryInstruction;
		private System.Windows.Forms.Button btnConsumptionPont;
		/// <summary>
		/// Fires every 500 ms once enabled; its handler disables it on the first tick, so it opens
		/// the stop screen only once.
		/// </summary>
		private System.Windows.Forms.Timer tmrAutomatic;
		private System.Windows.Forms.MenuItem mnuSep1;
		private System.Windows.Forms.Panel pnlDepartmentSelection;

		/// <summary>
		/// Creates and lays out the controls. Children of pnlMain are attached through their Parent
		/// property. On Windows CE, pnlMain starts 26 pixels lower and the form is borderless and
		/// auto-scrolling; otherwise it uses a fixed border with the manual scroll bars. Menu
		/// captions are left empty here and are filled from the resource table by SetLabelValues
		/// during Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.cmbDelPoint = new System.Windows.Forms.ComboBox();
			this.lblResDeliveryPoint = new System.Windows.Forms.Label();
			this.txtScanLocation = new System.Windows.Forms.TextBox();
			this.lblResScanLocation = new System.Windows.Forms.Label();
			this.lvwConsumptionPoints = new System.Windows.Forms.ListView();
			this.colDeptID = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.pnlDepartmentSelection = new System.Windows.Forms.Panel();
			this.lblResDeptSelection = new System.Windows.Forms.Label();
			this.pnlDeliveryInsruction = new System.Windows.Forms.Panel();
			this.pnlInstruction = new System.Windows.Forms.Panel();
			this.btnConsumptionPont = new System.Windows.Forms.Button();
			this.lblDeliveryInstruction = new System.Windows.Forms.Label();
			this.txtDelivryInstruction = new System.Windows.Forms.TextBox();
			this.mnuSelectPoint = new System.Windows.Forms.MenuItem();
			this.mnuActions = new System.Windows.Forms.MenuItem();
			this.mnuStartScreen = new System.Windows.Forms.MainMenu();
			this.mnuApp = new System.Windows.Forms.MenuItem();
			this.mnuBack = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
			this.tmrAutomatic = new System.Windows.Forms.Timer();
			this.pnlMain.SuspendLayout();
			this.pnlDepartmentSelection.SuspendLayout();
			this.pnlDeliveryInsruction.SuspendLayout();
			this.pnlInstruction.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Parent = this;
			this.hScrollBar.Parent = this;
			this.vScrollBar.Parent = this;
			this.pnlMain.BackColor = System.Drawing.Color.White;
			this.cmbDelPoint.Parent = this.pnlMain;
			this.lblResDeliveryPoint.Parent = this.pnlMain;
			this.txtScanLocation.Parent = this.pnlMain;
			this.lblResScanLocation.Parent = this.pnlMain;
			this.lvwConsumptionPoints.Parent = this.pnlMain;
			this.pnlDepartmentSelection.Parent = this.pnlMain;
			this.pnlDeliveryInsruction.Parent = this.pnlMain;
			// Resize Panel Implementation
			if(Components.Constants.isWINCE)
			{
				//The Inputpanel control always visible... make panel height equal to device screen height
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 26, 240, 268);	
			}
			else
			{
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 268);	
			}
			this.pnlMain.Name = "pnlMain";

			this.cmbDelPoint.Bounds = new System.Drawing.Rectangle(93, 29, 142, 22);
			this.cmbDelPoint.Name = "cmbDelPoint";
			this.cmbDelPoint.TabIndex = 0;
			this.cmbDelPoint.SelectedIndexChanged += new System.EventHandler(this.cmbDelPoint_SelectedIndexChanged);

			this.lblResDeliveryPoint.Bounds = new System.Drawing.Rectangle(0, 32, 92, 16);
			this.lblResDeliveryPoint.Name = "lblResDeliveryPoint";
			this.lblResDeliveryPoint.Text = "Delivery Point";

			this.txtScanLocation.BackColor = System.Drawing.Color.White;
			this.txtScanLocation.Bounds = new System.Drawing.Rectangle(104, 144, 134, 21);
			this.txtScanLocation.Name = "txtScanLocation";
			this.txtScanLocation.TabIndex = 2;
			this.txtScanLocation.MaxLength = 12;
			this.txtScanLocation.LostFocus += new System.EventHandler(this.txtScanLocation_LostFocus);
			this.txtScanLocation.GotFocus += new System.EventHandler(this.txtScanLocation_GotFocus);
			this.txtScanLocation.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtScanLocation_KeyUp);
			this.txtScanLocation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtScanLocation_KeyPress);

			this.txtScanLocation.TextChanged += new System.EventHandler(this.txtScanLocation_TextChanged);
			this.lblResScanLocation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResScanLocation.Bounds = new System.Drawing.Rectangle(0, 147, 104, 16);
			this.lblResScanLocation.Name = "lblResScanLocation";
			this.lblResScanLocation.Text = "Scan Location";

			this.lvwConsumptionPoints.Columns.Add(this.colDeptID);
			this.lvwConsumptionPoints.Columns.Add(this.colName);
			this.lvwConsumptionPoints.Columns.Add(this.colStatus);
			this.lvwConsumptionPoints.FullRowSelect = true;
			this.lvwConsumptionPoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwConsumptionPoints.Bounds = new System.Drawing.Rectangle(0, 56, 240, 85);
			this.lvwConsumptionPoints.Name = "lvwConsumptionPoints";
			this.lvwConsumptionPoints.TabIndex = 5;
			this.lvwConsumptionPoints.TabStop = false;
			this.lvwConsumptionPoints.View = System.Windows.Forms.View.Details;
			this.lvwConsumptionPoints.SelectedIndexChanged += new System.EventHandler(this.lvwConsumptionPoints_SelectedIndexChanged);

			// 
			// colDeptID
			// 
			this.colDeptID.Text = "Dept#";
			this.colDeptID.Width = 50;
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 105;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 80;		

			this.pnlDepartmentSelection.BackColor = System.Drawing.Color.Gray;
			this.pnlDepartmentSelection.Controls.Add(this.lblResDeptSelection);
			this.pnlDepartmentSelection.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlDepartmentSelection.Name = "pnlDepartmentSelection";

			this.lblResDeptSelection.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResDeptSelection.ForeColor = System.Drawing.Color.White;
			this.lblResDeptSelection.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblResDeptSelection.Name = "lblResDeptSelection";
			this.lblResDeptSelection.Text = "Department Selection";
			this.lblResDeptSelection.TextAlign = System.Drawing.ContentAlignment.TopCenter;

			this.pnlDeliveryInsruction.BackColor = System.Drawing.Color.Black;
			this.pnlDeliveryInsruction.Controls.Add(this.pnlInstruction);
			this.pnlDeliveryInsruction.Bounds = new System.Drawing.Rectangle(23, 100, 196, 110);
			this.pnlDeliveryInsruction.Name = "pnlDeliveryInsruction";
			this.pnlDeliveryInsruction.Visible = false;

			this.pnlInstruction.Controls.Add(this.btnConsumptionPont);
			this.pnlInstruction.Controls.Add(this.lblDeliveryInstruction);
			this.pnlInstruction.Controls.Add(this.txtDelivryInstruction);
			this.pnlInstruction.Bounds = new System.Drawing.Rectangle(1, 1, 194, 108);
			this.pnlInstruction.Name = "pnlInstruction";

			this.btnConsumptionPont.Bounds = new System.Drawing.Rectangle(63, 83, 66, 20);
			this.btnConsumptionPont.Name = "btnConsumptionPont";
			this.btnConsumptionPont.TabIndex = 9;
			this.btnConsumptionPont.Text = "OK";
			this.btnConsumptionPont.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
			this.btnConsumptionPont.Click += new System.EventHandler(this.btnConsumptionPont_Click);

			this.lblDeliveryInstruction.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lblDeliveryInstruction.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblDeliveryInstruction.ForeColor = System.Drawing.Color.White;
			this.lblDeliveryInstruction.Bounds = new System.Drawing.Rectangle(1, 1, 192, 20);
			this.lblDeliveryInstruction.Name = "lblDeliveryInstruction";

			this.txtDelivryInstruction.BackColor = System.Drawing.Color.White;
			this.txtDelivryInstruction.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtDelivryInstruction.Bounds = new System.Drawing.Rectangle(1, 20, 192, 21);
			this.txtDelivryInstruction.Multiline = true;
			this.txtDelivryInstruction.Name = "txtDelivryInstruction";
			this.txtDelivryInstruction.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtDelivryInstruction.TabIndex = 0;
			this.txtDelivryInstruction.TabStop = false;
			this.txtDelivryInstruction.GotFocus += new System.EventHandler(this.txtDelivryInstruction_GotFocus);
			// 
			// mnuSelectPoint
			// 
			this.mnuSelectPoint.Text = "";
			this.mnuSelectPoint.Click += new System.EventHandler(this.mnuSelectPoint_Click);
			//
			// mnuActions
			// 
			this.mnuActions.MenuItems.Add(mnuSelectPoint);
			this.mnuActions.Text = "";
			//
			// mnuStartScreen
			// 
			this.mnuStartScreen.MenuItems.Add(mnuApp);
			this.mnuStartScreen.MenuItems.Add(mnuActions);
			this.mnuStartScreen.MenuItems.Add(mnuHelp);
			//
			// mnuApp
			// 
			this.mnuApp.MenuItems.Add(mnuBack);
			this.mnuApp.MenuItems.Add(mnuSep1);
			this.mnuApp.MenuItems.Add(mnuExit);
			this.mnuApp.Text = "";
			//
			// mnuBack
			// 
			this.mnuBack.Text = "";
			this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
			//
			// mnuSep1
			// 
			this.mnuSep1.Text = "-";
			//
			// mnuExit
			// 
			this.mnuExit.Text = "";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.MenuItems.Add(mnuAbout);
			this.mnuHelp.Text = "";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);

			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 248, 236, 17);
			this.hScrollBar.Maximum = 91;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.Visible = false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);

			this.vScrollBar.Bounds = new System.Drawing.Rectangle(224, 0, 16, 176);
			this.vScrollBar.Maximum = 91;
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.SmallChange = 5;
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);

			// 
			// pnlInput
			//
			this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
						
			// 
			// tmrAutomatic
			// 
			
			this.tmrAutomatic.Interval = 500;
			this.tmrAutomatic.Tick += new System.EventHandler(this.tmrAutomatic_Tick);
			// 
			// frmDeliveryScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			//Resize scrollbar implementation.
			if(Components.Constants.isWINCE)
			{
				//DevicePocketPC2003 using Platfrom builder settings
				this.ClientSize = new System.Drawing.Size(240, 298);
				FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.AutoScroll = true;
			}
			else
			{
				//DeviceSmartphone2003  using Platfrom builder settings
				this.ClientSize = new System.Drawing.Size(240, 272);
				FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.AutoScroll = false;
			}
			
			this.ControlBox = false;
			this.KeyPreview = true;
			this.Menu = mnuStartScreen;
			this.MinimizeBox = false;
			this.Name = "frmDeliveryScreen";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDeliveryScreen_Closing);
			this.KeyPress += new KeyPressEventHandler(frmDeliveryScreen_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDeliveryScreen_KeyDown);
			this.Activated += new EventHandler(this.frmDeliveryScreen_Activated);
			this.Load += new System.EventHandler(this.frmDeliveryScreen_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlDepartmentSelection.ResumeLayout(false);
			this.pnlDeliveryInsruction.ResumeLayout(false);
			this.pnlInstruction.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	
        /// <summary>
        /// Instruction remarks of the selected consumption point, set by ChangeConsumptionPoint;
        /// when it is blank, imgOK_Click goes straight to the product screen without showing the
        /// popup.
        /// </summary>
        private string strInstrConsumptionPoint = string.Empty;
        private string[] fileNameWithPath = new string[1];
        private string[] fileName = new string[1];

        /// <summary>
        /// True only while the product screen is shown modally, so that pnlInput_EnabledChanged
        /// does not relayout this form in the meantime.
        /// </summary>
        bool blnProductScreen = false;
		/// <summary>
		/// True when the scan location text was completed within two seconds of its first
		/// character, which is treated as a barcode scan; it is recorded as "Y" or "N" in the
		/// proof-of-visit transaction.
		/// </summary>
		bool blnScan = false;
		/// <summary>
		/// Moment the first character was entered. The default value (year 1) marks it as unset,
		/// which the Year &lt;= 2000 checks detect; FillConspntsData resets it to that default.
		/// </summary>
		DateTime dtStartTime;
		/// <summary>
		/// Set just before TextChanged rewrites the text with an upper-case letter, so the nested
		/// TextChanged only restores the caret; the next KeyPress clears it.
		/// </summary>
		bool blnScanLocationflag=false;
		/// <summary>
		/// Caret position saved before the upper-case rewrite and restored by the nested
		/// TextChanged call.
		/// </summary>
		int selIndexScanLocation = 0;
		/// <summary>
		/// Tracks whether the selected consumption point has a POV value, in which case the scan
		/// box is shown and the start button needs text in it.
		/// </summary>
		bool blnTxtBoxVisible;
		/// <summary>
		/// Delivery transactions for this customer; when the file is not found it is not loaded,
		/// and lines then count as to-do with zero quantities.
		/// </summary>
		DataTable dtDelTrans;
		/// <summary>
		/// Stop transactions for the route, read by GetEnteredBarcode to restore a barcode entered
		/// on an earlier visit to this screen.
		/// </summary>
		DataTable dtStopTrans;
		Rectangle VisibleRect;
		/// <summary>
		/// Full primary screen height captured in the constructor; CallSIP restores the form to it
		/// when the input panel is disabled.
		/// </summary>
		int PanelOriginalHeight;
		/// <summary>
		/// Minutes between the stop's arrival time and now, computed by Departed; if several
		/// arrival rows match, the last one wins.
		/// </summary>
		int diffDepartMinutes;
		
		public frmDeliveryScreen()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
			// Bottom bar, 48 pixels high, at y 224 inside pnlMain.
			pnlBottom = new Panel();
			pnlBottom.Bounds = new Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = Color.FromArgb(204, 204, 204);
	        pnlBottom.SendToBack();
			pnlBottom.Parent = this.pnlMain;
			pnlBottom.SendToBack(); 
			
			// Start button; its image is swapped by the focus handlers and by EnableStartButton
			// between the normal, focus and disabled pictures, all embedded resources.
			imgOK= new ImageButton();
			imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));	
			imgOK.Bounds = new Rectangle(2, 2, 42, 42);		
			imgOK.Click +=new EventHandler(imgOK_Click);
			imgOK.GotFocus += new EventHandler(imgOK_GotFocus);
			imgOK.LostFocus += new EventHandler(imgOK_LostFocus);
			imgOK.Parent = pnlBottom;
			
			// Back button
			imgBack= new ImageButton();
			// Back button, placed 45 pixels to the right of the start button on the same bar.
			imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));	
			imgBack.Bounds = new Rectangle(47, 2, 42, 42);		
			imgBack.Click +=new EventHandler(imgBack_Click);
			imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
			imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
			imgBack.Parent = pnlBottom;
			imgBack.Parent = pnlBottom;

			// Read once here, before any input panel resize can shrink the form.
			PanelOriginalHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            // Set Tab Index
            SetTabIndex();
        }
 
        /// <summary>
        /// Handles the start action from the button, the menu, the Enter key in the scan box and
        /// Enter on the list view. Checks run in order: button enabled, a consumption point
        /// selected, scan location valid (only when the box is shown), proof-of-visit written. It
        /// then either shows the instruction popup or opens the product screen; any failing check
        /// returns and leaves the screen as it is.
        /// </summary>
        private void imgOK_Click(Object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Needed because keyboard paths such as Enter on the list view call this handler
                // directly, even while the button is disabled.
                if (!imgOK.Enabled)
                {
                    return;
                }
                if (lvwConsumptionPoints.SelectedIndices.Count <= 0)
                {
                    MessageBox.Show(Config.gvardrResource["vldSelectConsPoint"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                // A hidden scan box means the consumption point has no POV value, so there is
                // nothing to validate.
                if (txtScanLocation.Visible == true)
                {
                    if (!ScanLocationValidate())
                    {
                        return;
                    }
                }
                // A false result leaves the user on this screen without opening the product
                // screen.
                if (!CreateProofVisitTransaction())
                {
                    return;
                }
                if (!strInstrConsumptionPoint.Trim().Equals(string.Empty))
                {
					// Locks navigation while the popup is open; btnConsumptionPont_Click undoes
					// exactly these six settings before it continues to the product screen.
					imgBack.Enabled = false;
					imgOK.Enabled = false;
					lvwConsumptionPoints.Enabled = false;
					cmbDelPoint.Enabled = false;
					mnuSelectPoint.Enabled = false;
					mnuBack.Enabled = false;

					// CR - ResizeWinddowFromInstructionalText Implementation
					strInstrConsumptionPoint = UIUtil.ReplaceNewLineChars(strInstrConsumptionPoint);
					// More than 50 characters after trimming selects the tall popup, 195 pixels
					// high and near the top; shorter text uses the 110-pixel popup. For example, a
					// 40-character note with three line breaks gets the small popup without scroll
					// bars.
					if (strInstrConsumptionPoint.Trim().Length > 50)
					{
						pnlDeliveryInsruction.Location = new Point(23, 25);
						btnConsumptionPont.Location = new Point(63, 171);
						pnlDeliveryInsruction.Height = 195;
						pnlInstruction.Height = 193;

						///
						///CR - Change for Wrapping notes when there are more than 195 chars in the instruction text.
						///
						int intCharCnt = FindOccurancesInfoRemarks(strInstrConsumptionPoint, "\r\n");
						// In the tall popup, text under 230 characters with fewer than 9 line
						// breaks fits without scroll bars; for example, 200 characters with 10
						// breaks or any text of 230 characters or more gets both bars.
						if (strInstrConsumptionPoint.Trim().Length < 230)
						{
							if (intCharCnt < 9)
							{
								this.txtDelivryInstruction.ScrollBars = ScrollBars.None;
							}
							else
							{
								this.txtDelivryInstruction.ScrollBars = ScrollBars.Both;
							}
						}
						else
						{
							this.txtDelivryInstruction.ScrollBars = ScrollBars.Both;
						}
						Cursor.Current = Cursors.Default;

						txtDelivryInstruction.Height = 150;
					}
					else
					{
                        //change for Delivery instruction popup unbound error
                        pnlDeliveryInsruction.Location = new Point(23, 100);
                        btnConsumptionPont.Location = new Point(63, 84);
						pnlDeliveryInsruction.Height = 110;
						pnlInstruction.Height = 108;
						///
						///CR - Change for Wrapping notes when there are more than 195 chars in the instruction text.
						///
						int intCharCnt = FindOccurancesInfoRemarks(strInstrConsumptionPoint, "\r\n");
						// FindOccurancesInfoRemarks returns at least 1, so text with no breaks or
						// one break both count as 1; four or more breaks turn the scroll bars on.
						if (intCharCnt < 4)
						{
							this.txtDelivryInstruction.ScrollBars = ScrollBars.None;
						}
						else
						{
							this.txtDelivryInstruction.ScrollBars = ScrollBars.Both;
						}
						txtDelivryInstruction.Height = 63;
					}
					// CR - ResizeWinddowFromInstructionalText Implementation - END

					pnlDeliveryInsruction.BringToFront();
                    pnlDeliveryInsruction.Visible = true;
					// The popup title shows the customer name rather than the consumption point.
					lblDeliveryInstruction.Text = Config.gvarCustName;

                    Cursor.Current = Cursors.Default;
                    
                    txtDelivryInstruction.Text=strInstrConsumptionPoint.ToString();
					// Focus on the popup's OK button lets Enter close it through the form's
					// KeyPress handler.
					btnConsumptionPont.Focus();
				}
				else 
				{
					// No instructions: the controls stay usable and the product screen opens at
					// once.
					imgBack.Enabled = true;
					imgOK.Enabled = true;
					
					ProductScreenStatusUpdate();
					return;
				}
			}
			catch (Exception ex)
			{
				// Errors are handed to CustomException with the method name and are not rethrown,
				// so the user stays on this screen.
				new CustomException("PPCApp.frmDeliveryScreen.imgOK_Click", ex.Message, ex.StackTrace, string.Empty); 
			}
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

		/// <summary>
		/// Leaves this screen for the stop screen after CheckCountings has had the chance to warn
		/// about uncounted notes and let the user cancel.
		/// </summary>
		private void imgBack_Click(Object sender, System.EventArgs e)
		{
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                if (!CheckCountings())
                {
                    return;
                }

                // show 'Stop Form' after user click 'BACK' button on 'Product-Selection' screen
                Config.blnOpenFromProductSelection = true;
                // The stop screen is shown modeless before this form is disposed and closed, so it
                // stays on top once this one is gone.
                Form objForm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
                objForm.Show();
                this.Dispose();
                Cursor.Current = Cursors.Default;

                this.Close();
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmDeliveryScreen.imgBack_Click", ex.Message, ex.StackTrace, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
		}

		#region "Dispose"
		/// <summary>
		/// Disposes pnlInput explicitly, because it is a component and not in the Controls
		/// collection that base.Dispose walks.
		/// </summary>
		protected override void Dispose( bool disposing )
		{			
			if ( disposing )
			{
				pnlInput.Dispose();
			}
			
			base.Dispose( disposing );
		}

		#endregion
        
        /// <summary>
        /// Routes the menu through the button handler, so the menu and the button run the same
        /// checks.
        /// </summary>
        private void mnuBack_Click(object sender, System.EventArgs e)
        {
			imgBack_Click(sender,e);
        }
        /// <summary>
        /// Same path as the start button, including the check that the button is enabled.
        /// </summary>
        private void mnuSelectPoint_Click(object sender, System.EventArgs e)
        {
			imgOK_Click(sender,e);
        }
        private void mnuExit_Click(object sender, System.EventArgs e)
        {
			Application.Exit();
        }

        /// <summary>
        /// Turns off the input panel while the modal About box is open; it turns it back on only
        /// when the scan box still has focus and the on-screen keyboard setting is on.
        /// </summary>
        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            try
            {
                pnlInput.Enabled = false;
                frmAbout ObjfrmAbt = new frmAbout();
                ObjfrmAbt.ShowDialog();
                if (this.txtScanLocation.Focused)
                {
                    if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard == true ) 
                    {
                        this.pnlInput.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmDeliveryScreen.mnuAbout_Click", ex.Message, ex.StackTrace, string.Empty);
            }
        }

		/// <summary>
		/// Event generated while clicking "OK" button on the instruction alert form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnConsumptionPont_Click(object sender, System.EventArgs e)
		{
			// Reverses the lock-out that imgOK_Click applied before showing the popup, then
			// continues to the product screen just as the no-instruction path does.
			imgBack.Enabled = true;
			imgOK.Enabled = true;
			lvwConsumptionPoints.Enabled = true;
			cmbDelPoint.Enabled = true;
			mnuSelectPoint.Enabled = true;
			mnuBack.Enabled = true;
			pnlDeliveryInsruction.Visible = false;
			ProductScreenStatusUpdate();
		}
		/// <summary>
		/// Keeps focus off the read-only instruction text so Enter still reaches the popup's OK
		/// button.
		/// </summary>
		private void txtDelivryInstruction_GotFocus(object sender, System.EventArgs e)
        {
            btnConsumptionPont.Focus();
        }

        /// <summary>
        /// Rebuilds Config.dtDelivery from the XML files on every activation, so line statuses
        /// reflect transactions written by other screens; the list view itself is refilled by
        /// FillConspntsData elsewhere.
        /// </summary>
        private void frmDeliveryScreen_Activated(object sender, System.EventArgs e)
        {
			FillDeliveryData();
        }
        /// <summary>
        /// Moves the list view selection one row up or down by hand and marks the key handled.
        /// Escape is ignored here because the KeyPress handler treats character 27 as Back.
        /// </summary>
        private void frmDeliveryScreen_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                return;
            }

			#region "Up Key"

			if (e.KeyCode == Keys.Up)
			{
				e.Handled = true;
				if (lvwConsumptionPoints.SelectedIndices.Count <= 0)
				{
					MessageBox.Show(Config.gvardrResource["vldSelectConsPoint"].ToString(),Config.gvardrResource["messageBoxTitle"].ToString() ,System.Windows.Forms.MessageBoxButtons.OK ,System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}


				if (lvwConsumptionPoints.SelectedIndices.Count > 0) 
				{ 
					// At the first row Up does nothing; there is no wrap to the end.
					int i = lvwConsumptionPoints.SelectedIndices[0];
					if (i != 0)
					{
						lvwConsumptionPoints.Items[i-1].Selected=true;
					}
				}
			}
			#endregion

			
			#region "Down Key"
			if (e.KeyCode == Keys.Down)
			{
				e.Handled = true;
				if (lvwConsumptionPoints.SelectedIndices.Count <= 0)
				{
					MessageBox.Show(Config.gvardrResource["vldSelectConsPoint"].ToString(),Config.gvardrResource["messageBoxTitle"].ToString() ,System.Windows.Forms.MessageBoxButtons.OK ,System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}
				if (lvwConsumptionPoints.SelectedIndices.Count > 0) 
				{ 
					int i = lvwConsumptionPoints.SelectedIndices[0];
					// At the last row Down does nothing.
					if (i != lvwConsumptionPoints.Items.Count-1)
					{
						lvwConsumptionPoints.Items[i+1].Selected=true;
					}
				}
			}
			#endregion

		}

		/// <summary>
		/// The swap happens only while the button is enabled, so a disabled start button keeps its
		/// disabled image.
		/// </summary>
		private void imgOK_GotFocus(object sender, System.EventArgs e)
		{
			if (imgOK.Enabled == true)
			{
				imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));	
				imgOK.Refresh();
			}
		}

		private void imgOK_LostFocus(object sender, System.EventArgs e)
		{
			if(imgOK.Enabled == true)
			{
				imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));	
				imgOK.Refresh();
			}
		}

		/// <summary>
		/// Same focus image swap as the start button, using the back button's pictures.
		/// </summary>
		private void imgBack_GotFocus(object sender, System.EventArgs e)
		{
			if(imgBack.Enabled == true)
			{
				imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));	
				imgBack.Refresh();
			}
		}

		private void imgBack_LostFocus(object sender, System.EventArgs e)
		{
			if(imgBack.Enabled == true)
			{
				imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));	
				imgBack.Refresh();
			}
		}
		/// <summary>
		/// With KeyPreview on, every key reaches this handler first. Escape acts as Back. Enter or
		/// Space triggers whichever of the start button, the back button, the list view or the
		/// popup's OK button has focus; the list view and the popup respond to Enter only. Nothing
		/// happens while the read-only scan box has focus.
		/// </summary>
		private void frmDeliveryScreen_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)27)
			{
				imgBack_Click(sender, e);
			}
			else
			{
				// Focus alone is not enough for the start button; it must also be enabled.
				bool blnOK=(imgOK.Focused && imgOK.Enabled);
				bool blnBack=imgBack.Focused ;
				bool blnListView=lvwConsumptionPoints.Focused;
				bool blnDelInstPonitsOK=false ;
				blnDelInstPonitsOK = btnConsumptionPont.Focused ; 
				if (!(txtScanLocation.Focused && txtScanLocation.ReadOnly))
				{
					if (e.KeyChar == (char)13 || e.KeyChar == (char)32)
					{
						if (blnOK) 
						{
							imgOK_Click(sender, e);
						} 
						else if (blnBack) 
						{
							imgBack_Click(sender, e);
						} 
						else if (blnListView)
						{
							if (e.KeyChar == (char)13 ) 
							{
								imgOK_Click(sender, e);
							}
						}
						else if (blnDelInstPonitsOK)
						{
							if (e.KeyChar==13)
							{
								btnConsumptionPont_Click(sender,e);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The soft keyboard follows focus only when the OnScreenKeyBoard setting is on.
		/// </summary>
		private void txtScanLocation_GotFocus(object sender, System.EventArgs e)
		{
			if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard == true)
			{
				UIUtil.SIPShowHide(true);
			}	
		}

		private void txtScanLocation_LostFocus(object sender, System.EventArgs e)
		{
			if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard == true)
			{
				UIUtil.SIPShowHide(false);
			}	
		}


		/// <summary>
		/// Clearing blnScanLocationflag lets TextChanged upper-case the character being typed.
		/// Characters for which FormValidator.isNotBarcode returns true are suppressed. Enter hides
		/// the soft keyboard and starts the same path as the start button.
		/// </summary>
		private void txtScanLocation_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar != (char)27)
			{
				if (!txtScanLocation.ReadOnly)
				{
					blnScanLocationflag = false;
					e.Handled = FormValidator.isNotBarcode(e.KeyChar);

					if (e.KeyChar == (char)13)
					{
						if (PELSANIA.TorreVan.PPC.Components.Constants.OnScreenKeyBoard == true)
						{
							UIUtil.SIPShowHide(false);
						}
						imgOK_Click(sender, e);
					}
				}
			}
		}

		/// <summary>
		/// Times the entry to tell a scan from typing: the clock starts at the first character, and
		/// the text counts as scanned while no more than two whole seconds have passed. For
		/// example, a fourth character arriving 1.5 s after the first gives 1 and blnScan true; at
		/// 3.2 s it gives 3 and blnScan false. Because the sum drops fractions, 2.9 s still counts
		/// as a scan.
		/// </summary>
		private void txtScanLocation_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				return;
			}
			
			if (!txtScanLocation.ReadOnly)
			{
				#region "Verifying Departed time ..."
				if(txtScanLocation.Text.Length == 1)
				{
					dtStartTime = System.DateTime.Now;
					blnScan = true;
				}
				else if (txtScanLocation.Text.Length > 1)
				{

					// Covers text that reaches two or more characters without a timed first
					// character, such as a barcode already filled in by ChangeConsumptionPoint.
					if(dtStartTime.Year <= 2000)
					{
						dtStartTime = System.DateTime.Now;
						blnScan = true;
					}

					TimeSpan span = System.DateTime.Now-dtStartTime;
					int seconds = span.Days * 86400 + span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
					
					if (seconds > 2)
					{
						blnScan = false;
					}
					else
					{
						blnScan = true;
					}
				}

				// The start button needs a non-empty scan box here; ChangeConsumptionPoint applies
				// the same rule when the selection changes.
				if (txtScanLocation.Text.Length <= 0)
				{
					EnableStartButton(false);
				}
				else
				{
					EnableStartButton(true);
				}
				//Changing the background color when the location is changed.
				SetScanColor(txtScanLocation.Text);
				#endregion
			}
		}

		/// <summary>
		/// Converts the last typed lower case letter of the scan location to upper case.
		/// </summary>
		private void txtScanLocation_TextChanged(object sender, System.EventArgs e)
		{
			if (txtScanLocation.Text.Length > 0 && !blnScanLocationflag)
			{
				selIndexScanLocation = txtScanLocation.SelectionStart;
				string strAfter = string.Empty;
				string strBefore = string.Empty;
				// With the caret at 1 the replaced character is at index 0, so strBefore stays
				// empty.
				if (selIndexScanLocation > 1)
				{
					strBefore = txtScanLocation.Text.Substring(0, selIndexScanLocation - 1);
				}
				if (txtScanLocation.Text.Length == selIndexScanLocation)
				{
					strAfter = string.Empty;
				}
				else
				{
					strAfter = txtScanLocation.Text.Substring(selIndexScanLocation, txtScanLocation.Text.Length - selIndexScanLocation);
				}
				string strText = txtScanLocation.Text;
				int intChar = 0;
				if (selIndexScanLocation > 0)
				{
					intChar = Convert.ToChar(strText.Substring(selIndexScanLocation - 1, 1));
				}
				if (intChar >= 97 && intChar <= 122)
				{
					intChar = intChar - 32;
					if (intChar > 0)
					{
						blnScanLocationflag = true;
						txtScanLocation.Text = strBefore + Convert.ToString(Convert.ToChar(intChar)) + strAfter;
						return;
					}
				}
			}
			else if (blnScanLocationflag)
			{
				txtScanLocation.SelectionStart = selIndexScanLocation;
			}
		}

		private void tmrAutomatic_Tick(object sender, System.EventArgs e)
		{
			// Disabled first, so the timer's stop screen transition runs only once.
			tmrAutomatic.Enabled = false;
			Form objForm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
			objForm.Show();
			this.Dispose();
			this.Close();
		}

        /// <summary>
        /// Config.strDelPoint set here is the delivery point used by every RowFilter in this form,
        /// so it must be updated before the list is refilled.
        /// </summary>
        private void cmbDelPoint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbDelPoint.Items.Count > 0)
            {
                Config.strDelPoint = cmbDelPoint.Text;
                FillConspntsData();
            }
        }

        private void lvwConsumptionPoints_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			try
			{
				ChangeConsumptionPoint();
			}
			catch (Exception ex)
			{
				new CustomException("PPCApp.frmDeliveryScreen.ChangeConsumptionPoint", ex.Message, ex.StackTrace, string.Empty);
			}
        }
		/// <summary>
		/// Changing the consumption point..
		/// </summary>
		private void ChangeConsumptionPoint()
		{
            // Also fires when the selection is cleared, for example by Items.Clear in
            // FillConspntsData, hence the count check.
            if (lvwConsumptionPoints.SelectedIndices.Count > 0)
            {
                int SelectedIndex1 = this.lvwConsumptionPoints.SelectedIndices[0];
                DataView drvDelivery = Config.dtDelivery.DefaultView;
                Config.strDeptID = lvwConsumptionPoints.Items[SelectedIndex1].Text;
                drvDelivery.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "'";

                if (drvDelivery.Count > 0)
                {
                    strInstrConsumptionPoint = drvDelivery[0]["Instr"].ToString();
                    // Barcode holds the value entered on an earlier visit (from
                    // GetEnteredBarcode), so a returning user sees the earlier scan.
                    txtScanLocation.Text = drvDelivery[0]["Barcode"].ToString();

					if ( drvDelivery[0]["POV"].ToString().Trim().Length == 0)
                    {
						lblResScanLocation.Visible = false;
						txtScanLocation.Visible = false;
						blnTxtBoxVisible = false;
                        this.EnableStartButton(true);
					}
                    else
                    {
						txtScanLocation.BackColor = Color.White;
						lblResScanLocation.Visible = true;
						txtScanLocation.Visible = true;
						blnTxtBoxVisible = true;
						
                        if (txtScanLocation.Text == string.Empty)
                        {
                            EnableStartButton(false);
                        }
						else
						{
							EnableStartButton(true);
						}
                    }
					if (blnTxtBoxVisible == true && txtScanLocation.Text == string.Empty)
					{
						EnableStartButton(false);
					}
					else
					{
						EnableStartButton(true);
					}
                    this.txtScanLocation.ReadOnly = false;
                    //Change the ScanLocation Color
                    SetScanColor(txtScanLocation.Text);
                }
            }
        }
        /// <summary>
        /// Order matters. Layout comes first, then SetLabelValues, which also sets the status
        /// constants that FillDeliveryData compares against. Then the combo, then the table, and
        /// only then the list. Each load step stops the sequence when it reports failure.
        /// </summary>
        private void frmDeliveryScreen_Load(object sender, System.EventArgs e)
        {
            try
			{
				//Checking for Resize scrollbar
				if(Components.Constants.isWINCE == false)
				{
					pResizeScrollBar();
				}
				else
				{
					CallSIP();
				}

				SetLabelValues();
				if (!FillDelpntCombo())
				{
					return;
				}
				if (!FillDeliveryData())
				{

					return;
				}
				FillConspntsData();
			}
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmDeliveryScreen.frmDeliveryScreen_Load", ex.Message, ex.StackTrace, string.Empty);
            }
			finally
			{
				Cursor.Current = Cursors.Default;
			}

        }

        /// <summary>
        /// Disposes the input panel when the form closes as well as in Dispose.
        /// </summary>
        private void frmDeliveryScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			pnlInput.Dispose();
        }

        #region "Methods"

		/// <summary>
		/// Counts occurrences of strChr by searching again one character past each hit. For
		/// example, "a\r\nb\r\nc" gives 2. It returns 1 rather than 0 when there is no hit, so no
		/// breaks and one break give the same result.
		/// </summary>
		private int FindOccurancesInfoRemarks(string strTxt, string strChr)
		{
			int intCharCnt = 0;
			int intLoopCount=0;
			
			do
			{
				intCharCnt = strTxt.IndexOf(strChr, intCharCnt);
				if (intCharCnt > -1)
				{
					intLoopCount++;
					intCharCnt++;
				}
			}while (intCharCnt > -1);

			if (intLoopCount==0)
			{
				intLoopCount++;
			}

			return intLoopCount;
		}

		/// <summary>
		/// Setting the labels with values from the resources
		/// </summary>
		private void SetLabelValues()
		{
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                lblResDeptSelection.Text = Config.gvarCustNumber.ToString() + " " + Config.gvardrResource["lblResDeptSelection"].ToString();
            }
            else
            {
                lblResDeptSelection.Text = Config.gvardrResource["lblResDeptSelection"].ToString();
            }
            lblResDeliveryPoint.Text = Config.gvardrResource["lblResDeliveryPoint"].ToString();
            lblResScanLocation.Text = Config.gvardrResource["lblResScanLocation"].ToString();
            colDeptID.Text = Config.gvardrResource["colDeptID"].ToString();
            colName.Text = Config.gvardrResource["colName"].ToString();
            colStatus.Text = Config.gvardrResource["colStatus"].ToString();
            Text = "Route Assistant Europe";
            mnuAbout.Text = "About Route Assistant";
            mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuSelectPoint.Text = Config.gvardrResource["SelectPointmnu"].ToString();
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();

            // Status values are stored as localized text, so row statuses written under one
            // resource set only match constants loaded from the same set.
            Constants.DELIVERYNOTES_STATUS_TODO = Config.gvardrResource["StatusToDo"].ToString();
            Constants.DELIVERYNOTES_STATUS_INPROGRESS = Config.gvardrResource["StatusInProgress"].ToString();
            Constants.DELIVERYNOTES_STATUS_DONE = Config.gvardrResource["StatusDone"].ToString();
		}

		/// <summary>
		/// Enabling the start button depending upon the text in the lookup.
		/// </summary>
		/// <param name="blnValue"></param>
		private void EnableStartButton(bool blnValue)
		{
			if(blnValue)
			{
				imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));

				imgOK.Enabled = true;
				mnuSelectPoint.Enabled = true;
			}
			else
			{
				imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
				imgOK.Enabled = false;
				mnuSelectPoint.Enabled = false;
			}
			imgOK.Refresh();

		}

		/// <summary>
		/// Validating the contents of the ScanLocation Textbox
		/// Returns True if the ScanLocation matches with the 
		/// barcode in the xml
		/// </summary>
		/// <returns></returns>
		private bool ScanLocationValidate()
		{
			string errorString=string.Empty;
			if (lvwConsumptionPoints.SelectedIndices.Count > 0) 
			{
                DataView drvDelivery = Config.dtDelivery.DefaultView;
				// Relies on Config.strDeptID left by ChangeConsumptionPoint rather than reading
				// the list view again.
				drvDelivery.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "'";
                if (drvDelivery.Count > 0)
                {
					if(drvDelivery[0]["POV"].ToString() != string.Empty && txtScanLocation.Text == string.Empty)
					{
						errorString = Config.gvardrResource["vdrBlank"].ToString() + Config.gvardrResource["lblResScanLocation"].ToString();
						MessageBox.Show(errorString, 
							Config.gvardrResource["messageBoxTitle"].ToString(), System.Windows.Forms.MessageBoxButtons.OK ,
							System.Windows.Forms.MessageBoxIcon.Asterisk ,System.Windows.Forms.MessageBoxDefaultButton.Button1
							);

						if (!txtScanLocation.ReadOnly)
						{
							txtScanLocation.Focus();
						}
						return false;
					}
					if ((drvDelivery[0]["POV"].ToString()) == (txtScanLocation.Text))
					{
						txtScanLocation.BackColor = Color.Green;
						return true;
					}
					else 
					{
						errorString = Config.gvardrResource["vldDeliveryWrong"].ToString();
						DialogResult getInput = MessageBox.Show(errorString
							,Config.gvardrResource["messageBoxTitle"].ToString()
							,System.Windows.Forms.MessageBoxButtons.OKCancel ,
							System.Windows.Forms.MessageBoxIcon.Asterisk ,System.Windows.Forms.MessageBoxDefaultButton.Button1);
						if(getInput == DialogResult.OK )
						{
							txtScanLocation.BackColor = Color.Yellow;
							return true;
						}
						else 
						{
							//when user enters any scanlocation and cancels the msgbox, clear txtscanlocation's text.
							txtScanLocation.Text="";
							txtScanLocation.BackColor = Color.White;
							if (!txtScanLocation.ReadOnly)
							{
								txtScanLocation.Focus();
							}
							EnableStartButton(false);
							return false;
						}
					}
				}
			}
			return true;

		}

		/// <summary>
		/// Setting the Scan color for respective delivery point
		/// </summary>
		/// <param name="ScanLocation"></param>
		private void SetScanColor(string ScanLocation)
        {
            string scan;

			try 
			{
				int SelectedIndex1 = this.lvwConsumptionPoints.SelectedIndices[0];
                DataView drvDelivery = Config.dtDelivery.DefaultView;
				drvDelivery.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + lvwConsumptionPoints.Items[SelectedIndex1].Text + "'";

                if (drvDelivery.Count > 0)
                {
                    scan = drvDelivery[0]["POV"].ToString();
					if(scan == 	string.Empty ||ScanLocation == string.Empty)
					{						
						txtScanLocation.BackColor = Color.White;
						return;
					}
				
					if (scan.Equals(ScanLocation))
                    {
                        txtScanLocation.BackColor = Color.Green; 
                    }
                    else
                    {
                        txtScanLocation.BackColor = Color.Yellow; 
                    }
                }
            }
			catch
			{
            }
        }

        private void FillConspntsData()
        {
            int i = 0;
            int h = -1;
            string delStatus = string.Empty;

            ListViewItem objItm;
			DataView drvDelivery = new DataView();
            try
            {
                //Filling up the data..
                drvDelivery = Config.dtDelivery.DefaultView;
                //Distinct lvwConsumptionPoints..
                DataTable dtConsNames = SelectDistinct(Config.dtDelivery,  "Name", "DelPntDesc='" + Config.strDelPoint + "'");
                int rowCount = dtConsNames.Rows.Count;

                lvwConsumptionPoints.Items.Clear();

                for (i = 0; i < rowCount; i++)
                {
                    // GetConspPntStatus changes the same shared view's filter on each pass, so the
                    // filter is set again at the start of every iteration.
                    drvDelivery.RowFilter = "";
                    drvDelivery.RowFilter = "SrNo=" + dtConsNames.Rows[i]["SrNo"];
                    if (drvDelivery.Count > 0)
                    {

                        objItm = new ListViewItem(drvDelivery[0]["DeptId"].ToString());
                        objItm.SubItems.Add(drvDelivery[0]["Name"].ToString());
                        delStatus = GetConspPntStatus(Config.strDelPoint, drvDelivery[0]["DeptId"].ToString());
                        objItm.SubItems.Add(delStatus);
                        if (delStatus != Constants.DELIVERYNOTES_STATUS_DONE && h == -1)
                        {
                            h = i;
                        }
                        lvwConsumptionPoints.Items.Add(objItm);
                    }

                }
                // No unfinished consumption point: the start button is disabled and the first row
                // is still selected.
                if (h == -1)
                {
                    h = 0;
                    this.EnableStartButton(false);

                    //Make the scan location number box read only when the driver has already visited all consumption points.
                    txtScanLocation.ReadOnly = true;
                }

                if (lvwConsumptionPoints.Items.Count > 0)
                {
                    // The list gets focus before the selection is set, then focus moves to the
                    // scan box for the next scan.
                    lvwConsumptionPoints.Focus();
                    lvwConsumptionPoints.Items[h].Selected = true;

                    txtScanLocation.Focus();
					// The Name column is 92 pixels wide for more than four rows and 105 for four
					// or fewer.
					SetGridWidth(4, 1);
                }
                // Resets scan timing so the next typed character starts a new measurement.
                dtStartTime = new DateTime();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Rebuilds Config.dtDelivery from DeliveryNotes_&lt;customer&gt;.xml by walking the XML
        /// relations from delivery point down to product line, adding one row per line. Transaction
        /// files are loaded first, because each row's status, quantities and stored barcode are
        /// looked up in them. Format, XML and argument errors show a message naming the file; other
        /// errors show a generic one. Every failure disables the controls and returns false.
        /// </summary>
        private bool FillDeliveryData()
        {
            DataRow PresentRow = null;
            int SrNumber = 0;
            // Cleared so that CreateDataTable below always starts a fresh table instead of
            // appending to the previous one.
            Config.dtDelivery = null;
            string errorString = string.Empty;
            XMLParser objXMLDoc = new XMLParser();

			try
			{
				string strFileName;
				// Each transaction file is loaded only when it exists; a missing file leaves the
				// matching field as it was.
				strFileName = UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_") + Config.gvarCustID + ".xml";
				if(System.IO.File.Exists(strFileName))
				dtDelTrans = objXMLDoc.LoadXML(strFileName,"Transaction");

				strFileName = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
				if(System.IO.File.Exists(strFileName))
				dtStopTrans = objXMLDoc.LoadXML(strFileName,"Transaction");

				if (Config.dtDelivery == null) 
				{
					CreateDataTable();
				}

				strFileName = UIUtil.FileName("ABSXML_EU\\DeliveryNotes_") + Config.gvarCustID + ".xml";
				DataSet dsDelivery = objXMLDoc.LoadXML(strFileName);	

				foreach (DataRow delpnt in dsDelivery.Tables[0].Rows)
				{
					foreach (DataRow dept in delpnt.GetChildRows("Delpnt_Dpts"))
					{
						foreach (DataRow dpt in dept.GetChildRows("Dpts_Dpt"))
						{
							foreach (DataRow cons in dpt.GetChildRows("Dpt_Conspnts"))
							{
								foreach (DataRow cons1 in cons.GetChildRows("Conspnts_Conspnt"))
								{
									foreach (DataRow dlnte in cons1.GetChildRows("Conspnt_Delnte"))
									{
										foreach (DataRow lines in dlnte.GetChildRows("Delnte_Lines"))
										{
											foreach (DataRow line in lines.GetChildRows("Lines_Line"))
											{
												// Each index written below must match the column
												// order in CreateDataTable.
												PresentRow = Config.dtDelivery.NewRow();
												PresentRow[0] = delpnt["Desc"].ToString();	//'Del pnt desc
												PresentRow[1] = dpt["Code"].ToString();			//'Dpt code
												PresentRow[2] = dpt["Desc"].ToString();			//'Dpt desc
												PresentRow[3] = cons1["Code"].ToString();						//'Cons  code
												PresentRow[4] = cons1["Desc"].ToString();						//'Cons  desc
												PresentRow[5] = cons1["POV"].ToString();						//'Poof of visit  code
												PresentRow[6] = cons1["Instr"].ToString();					//'Instructional remarks
												PresentRow[7] = dlnte["Nr"].ToString();						//'Delivery notes NR
												PresentRow[8] = line["ID"].ToString();							//'lineid
												PresentRow[9] = line["Code"].ToString();							//'Product Code
												PresentRow[10] = line["Desc"].ToString();							//'Product Description
												PresentRow[11] = line["Size"].ToString();							//'Product Size
												PresentRow[12] = line["Fin"].ToString();							//'Product Finishing
												PresentRow[13] = line["Delqty"].ToString();						//'Delivery Quantity
												PresentRow[14] = line["Pickqty"].ToString();						//'Pickup Quantity
												PresentRow[15] = line["Tube"].ToString();							//'Tube Provision Group
												PresentRow[16] = line["Freq"].ToString();							//'Frequency
												PresentRow[17] = line["ProvGrp"].ToString();						//'Provision Group
											
												// DeptId joins department and consumption point
												// codes, for example "12" and "3" give "12-3"; it is
												// the key used by the list view and every filter on
												// this table.
												PresentRow[18] = dpt["Code"].ToString() + "-" + cons1["Code"].ToString();						//"Dpt code + "-" + Cons code
												// A consumption point description of "-" is left out
												// of the display name, so only the department
												// description remains.
												if(cons1["Desc"].ToString() == "-")
												{
													PresentRow[19] = dpt["Desc"].ToString();						//"Dpt Desc"  
												}
												else
												{
													PresentRow[19] = dpt["Desc"].ToString() + " " + cons1["Desc"].ToString();						//"Dpt Desc + Cons Desc"  
												}
												PresentRow[20] = GetProductStatus(line["ID"].ToString(), line["Freq"].ToString());							//Status
												// SrNo increases across all rows in XML order, so it
												// is a unique row key and the sort order used by
												// SelectDistinct.
												PresentRow[21] = SrNumber++;
												PresentRow[22] = GetEnteredBarcode(dpt["Code"].ToString(), cons1["Code"].ToString());
                                                // BDE puts the size first and adds a space only when
                                                // a size exists, giving "L Towel" or just "Towel".
                                                // Other laundry types give "Towel L", or "Towel "
                                                // with a trailing space when there is no size.
                                                if (Config.gvarLaundryType.Equals("BDE"))
                                                {
                                                    string strBlank = string.Empty;
                                                    if (!line["Size"].ToString().Equals(string.Empty))
                                                    {
                                                        strBlank = " ";
                                                    }
                                                    PresentRow[23] = line["Size"].ToString() + strBlank + line["Desc"].ToString(); //size + " " + desc
                                                }
                                                else
                                                {
                                                    PresentRow[23] = line["Desc"].ToString() + " " + line["Size"].ToString();						//desc + " " + size
                                                }
												PresentRow[24] = GetDeliveryQty(line["ID"].ToString(), line["Freq"].ToString());						//delivered quantity
												PresentRow[25] = GetPickupQty(line["ID"].ToString(), line["Freq"].ToString());							//pickup quantity
												PresentRow[26] = line["ID"].ToString() + "-" + line["Freq"].ToString();						//Id - freq
												
												Config.dtDelivery.Rows.Add(PresentRow);
											}
										}
									}
								}
							}
						}
					}
				}
				return true;
			}
			catch(FormatException ex)
			{
				errorString = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";
				//"Error reading xml input file"
				new CustomException("PPCApp.frmDeliveryScreen.FillDelilveryData", ex.Message, ex.StackTrace, errorString);
				DisableControls();
				MessageBox.Show(errorString, 
					Config.gvardrResource["messageBoxTitleError"].ToString(), System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return false;
			}
			catch(System.Xml.XmlException ex)
			{
				errorString = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";
				//"Error reading xml input file"
				new CustomException("PPCApp.frmDeliveryScreen.FillDelilveryData", ex.Message, ex.StackTrace, errorString);
				DisableControls();
				MessageBox.Show(errorString, 
					Config.gvardrResource["messageBoxTitleError"].ToString(), System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return false;
			}
			catch(ArgumentException ex)
			{
				errorString = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";
				//"Error reading xml input file"
				new CustomException("PPCApp.frmDeliveryScreen.FillDelilveryData", ex.Message, ex.StackTrace, errorString);
				DisableControls();
				MessageBox.Show(errorString, 
					Config.gvardrResource["messageBoxTitleError"].ToString(), System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return false;
			}
			catch(Exception ex)
			{
				errorString = Config.gvardrResource["vldErr"].ToString();
				//"An error occured while readng the DeliveryNotes_xxxxx.Please contact Support"
				new CustomException("PPCApp.frmDeliveryScreen.FillDelilveryData", ex.Message, ex.StackTrace, errorString);
				DisableControls();
				MessageBox.Show(errorString, 
					Config.gvardrResource["messageBoxTitleError"].ToString(), System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return false;
			}
		}
		/// <summary>
		/// Function to disable controls
		/// </summary>
		private void DisableControls()
		{
			imgOK.Enabled = false;
			imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));	
			mnuSelectPoint.Enabled = false;
			imgOK.Refresh();
			lvwConsumptionPoints.Enabled = false;
			txtScanLocation.Enabled = false;
		}

		/// <summary>
		/// Creating a Data table on hold all the delivery information 
		/// that is read from the "DeliveryNotes_xxxxx.xml"file
		/// </summary>
		private void CreateDataTable()
		{
            DataTable dtDelivery = new DataTable();

            dtDelivery.Columns.Add("DelPntDesc", typeof(string));   //Desc of the delivery point
            dtDelivery.Columns.Add("DptCode", typeof(string));      //Code of the Department
            dtDelivery.Columns.Add("DptDesc", typeof(string));      //Desc of the Department
            dtDelivery.Columns.Add("ConsCode", typeof(string));     //Consumption point code
            dtDelivery.Columns.Add("ConsDesc", typeof(string));     //Consumption point Desc
            dtDelivery.Columns.Add("POV", typeof(string));          //Scan location
            dtDelivery.Columns.Add("Instr", typeof(string));        //Instructional remarks
            dtDelivery.Columns.Add("Nr", typeof(string));           //Delivery notes number
            dtDelivery.Columns.Add("ID", typeof(string));           //Line ID
            dtDelivery.Columns.Add("Code", typeof(string));         //Product code
            dtDelivery.Columns.Add("Desc", typeof(string));         //Product Description
            dtDelivery.Columns.Add("Size", typeof(string));         //Product Size 
            dtDelivery.Columns.Add("Fin", typeof(string));          //Product Finishing
            dtDelivery.Columns.Add("Delqty", typeof(string));       //Delivery quantity
            dtDelivery.Columns.Add("Pickqty", typeof(string));      //Pickup Quantity
            dtDelivery.Columns.Add("Tube", typeof(string));         //Tube provison group
            dtDelivery.Columns.Add("Freq", typeof(string));         //Frequency
            dtDelivery.Columns.Add("ProvGrp", typeof(string));      //ProvisionGroup
            dtDelivery.Columns.Add("DeptId", typeof(string));       //DeptID
            dtDelivery.Columns.Add("Name", typeof(string));         //DeptName
            dtDelivery.Columns.Add("Status", typeof(string));       //Consumption point status
            dtDelivery.Columns.Add("SrNo", typeof(int));            //Html serial number
            dtDelivery.Columns.Add("Barcode", typeof(string));      //ScanLocation barcode
            dtDelivery.Columns.Add("Product", typeof(string));      //Dept+ConPnt+Cons+Description
            dtDelivery.Columns.Add("Delivered", typeof(string));    //Delivered(Delivery)
            dtDelivery.Columns.Add("PickedUp", typeof(string));     //PickedUp(Delivery)
            dtDelivery.Columns.Add("LineIdFreq", typeof(string));   //ID-Freq

            Config.dtDelivery = dtDelivery;
        }

        /// <summary>
        /// Finds the ID '9' stop transaction for this customer, department and consumption point,
        /// the row that CreateProofVisitTransaction writes, and returns its barcode. It returns an
        /// empty string when the file was not loaded, nothing matches, or the lookup throws.
        /// </summary>
        private string GetEnteredBarcode(string Dpt, string Cons)
        {
			string Barcode;
			try
			{
				Barcode = string.Empty;
				if(dtStopTrans != null)
				{
					DataRow[] drwStopTrans = dtStopTrans.Select("StopID='" + Config.gvarCustID + "' AND ID='9' AND Dpt='" + Dpt + "' AND Cons='" + Cons + "'");
					if(drwStopTrans.Length > 0)
					{
						Barcode = drwStopTrans[0]["Barcode"].ToString();
					}
				}
				return Barcode;
			}
			catch
			{
				return string.Empty;
			}
        }

        /// <summary>
        /// Line level status only ever becomes to-do or done: done when any delivery transaction
        /// has the same line ID and frequency. In progress arises only from aggregation in
        /// GetConspPntStatus.
        /// </summary>
        private string GetProductStatus(string LineID, string Freq)
        {
           string Status = Constants.DELIVERYNOTES_STATUS_TODO ;

            //Delivery transaction check for completion
            if (dtDelTrans != null)
            {
                DataRow[] drwDelTrans = dtDelTrans.Select("ID='" + LineID + "' AND Freq='" + Freq + "'");
                if (drwDelTrans.Length > 0)
                {
                    Status = Constants.DELIVERYNOTES_STATUS_DONE;
                }
            }
            return Status;
        }

        /// <summary>
        /// Delivered quantity of the first matching delivery transaction, or 0 when there is none.
        /// </summary>
        private int GetDeliveryQty(string LineID, string Freq)
        {
            int Del = 0;

            if (dtDelTrans != null)
            {
                DataRow[] drwDelTrans = dtDelTrans.Select("ID='" + LineID + "' AND Freq='" + Freq + "'");
                if (drwDelTrans.Length > 0)
                {
                    Del = Convert.ToInt32(drwDelTrans[0]["Del"]);
                }
            }
            return Del;
        }

        /// <summary>
        /// Like GetDeliveryQty, but a non-numeric Pick value, judged by FormValidator.isAnyNumeric,
        /// gives 0 instead of being converted.
        /// </summary>
        private int GetPickupQty(string LineID, string Freq)
        {
            int Del = 0;
            if (dtDelTrans != null)
            {
                DataRow[] drwDelTrans = dtDelTrans.Select("ID='" + LineID + "' AND Freq='" + Freq + "'");
                if (drwDelTrans.Length > 0)
                {
                    if (FormValidator.isAnyNumeric(drwDelTrans[0]["Pick"].ToString()))
                    {
                        Del = Convert.ToInt32(drwDelTrans[0]["Pick"]);
                    }
                }
            }
            return Del;
        }

        /// <summary>
        /// Combines the line statuses of one consumption point, filtered by Config.strDelPoint and
        /// DeptID. All done gives done, all to-do gives to-do, and any mix gives in progress. For
        /// example, two done lines and one to-do line give in progress. No rows gives to-do, and a
        /// status matching no constant counts toward neither total, which also ends in progress.
        /// </summary>
        private string GetConspPntStatus(string DelPnt, string DeptID)
        {
            int todo = 0;
            int inprogress = 0;
            int done = 0;
            int count = 0;

            string tempStatus = string.Empty;
            string Status = Constants.DELIVERYNOTES_STATUS_TODO;

            DataView drv = Config.dtDelivery.DefaultView;
            drv.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + DeptID + "'";
            count = drv.Count;

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    tempStatus = drv[i]["Status"].ToString();

                    if (tempStatus == Constants.DELIVERYNOTES_STATUS_TODO)
                    {
                        todo = todo + 1;
                    }
                    else if (tempStatus == Constants.DELIVERYNOTES_STATUS_INPROGRESS)
                    {
                        inprogress = inprogress + 1;
                    }
                    else if (tempStatus == Constants.DELIVERYNOTES_STATUS_DONE)
                    {
                        done = done + 1;
                    }
                }
                if (count == done)
                {
                    Status = Constants.DELIVERYNOTES_STATUS_DONE;
                }
                else if (count == todo)
                {
                    Status = Constants.DELIVERYNOTES_STATUS_TODO;
                }
                else
                {
                    Status = Constants.DELIVERYNOTES_STATUS_INPROGRESS;
                }
            }
            return Status;
        }

        /// <summary>
        /// Finding the distinct contents of the column
        /// </summary>
        /// <param name="SourceTable"></param>
        /// <param name="FieldName"></param>
        /// <param name="filterExpression"></param>
        /// <returns></returns>
        private DataTable SelectDistinct(DataTable SourceTable, string FieldName, string filterExpression)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("SrNo", SourceTable.Columns["SrNo"].DataType);
            dt.Columns.Add(FieldName, SourceTable.Columns[FieldName].DataType);
            object LastValue = null;
            object LastSrNo = null;
            foreach (DataRow dr in SourceTable.Select(filterExpression, "SrNo"))
            {
                if (LastValue == null || !(ColumnEqual(LastValue, dr[FieldName])))
                {
                    LastValue = dr[FieldName];
                    LastSrNo = dr["SrNo"];
                    dt.Rows.Add(new object[] { LastSrNo, LastValue });
                }
            }
            return dt;
        }
 
        /// <summary>
        /// Two DBNull values count as equal and one DBNull never equals a value; otherwise
        /// object.Equals decides, so values of different boxed types do not match.
        /// </summary>
        private bool ColumnEqual(object A, object B)
        {

            if (A == System.DBNull.Value && B == System.DBNull.Value) //'both are DBNull.Value
                return true;
            if (A == System.DBNull.Value || B == System.DBNull.Value) // 'only one is DBNull.Value
                return false;
            return (A.Equals(B));  // 'value type standard comparison
        }

        /// <summary>
        /// Binds the combo to the Delpnt elements, with Desc as both display and value. A null
        /// table is reported as a missing file. Binding the data source can raise
        /// SelectedIndexChanged, which sets Config.strDelPoint.
        /// </summary>
        private bool FillDelpntCombo()
        {
            DataTable Delpnts;
            string errorString = string.Empty;
            XMLParser objParse = new XMLParser();
			try
			{
				string strFileName = UIUtil.FileName("ABSXML_EU\\DeliveryNotes_") + Config.gvarCustID + ".xml";
				Delpnts = objParse.LoadXML(strFileName, "Delpnt");

				if (Delpnts != null) 
				{
					cmbDelPoint.DisplayMember = Delpnts.Columns["Desc"].ColumnName;
					cmbDelPoint.ValueMember = Delpnts.Columns["Desc"].ColumnName;
					cmbDelPoint.DataSource = Delpnts;
				}
				else
				{
					errorString = Config.gvardrResource["vldFileNotExists"].ToString();
					//"File DeliveryNotes_123456.xml not exists."
					MessageBox.Show(errorString, 
						Config.gvardrResource["messageBoxTitleError"].ToString(), System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				errorString= Config.gvardrResource["vldErr"].ToString();
				//"An error occured while filling the data , Please contact Support."
				new CustomException("PPCApp.frmDeliveryScreen.FillDelpntCombo", ex.Message, ex.StackTrace, errorString);
				MessageBox.Show(errorString, 
					Config.gvardrResource["messageBoxTitleError"].ToString(), System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return false;
			}
		}

		/// <summary>
		/// Records a proof-of-visit for the selected consumption point only when it has a POV
		/// value; otherwise there is nothing to write and it returns true. The barcode is stored in
		/// the in-memory row, then an ID '9' transaction for this customer, department and
		/// consumption point is added or updated in StopTransactions, carrying the barcode, the
		/// start time and the Y/N scan flag. It returns false on any error, or when the barcode
		/// update reports failure.
		/// </summary>
		private bool CreateProofVisitTransaction()
		{
			XMLParser xmlParser1 = new XMLParser();
			string strCurrentScan = string.Empty;
			try
			{
				if (lvwConsumptionPoints.SelectedIndices.Count > 0) 
				{
					int SelectedIndex1 = this.lvwConsumptionPoints.SelectedIndices[0];
					DataView drvDelivery = Config.dtDelivery.DefaultView;
					DataView mview = null;
					drvDelivery.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + lvwConsumptionPoints.Items[SelectedIndex1].Text + "'";
					if (drvDelivery.Count > 0 && drvDelivery[0]["POV"].ToString() != string.Empty ) 
					{
						///drvDelivery[0]["POV"].ToString() != string.Empty added to avoid duplicate insertion of transaction in the xml
						drvDelivery[0]["Barcode"] = txtScanLocation.Text;
						
						string strDptCode= drvDelivery[0]["DptCode"].ToString();
						string strConsCode = drvDelivery[0]["ConsCode"].ToString();

						string strFileName = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_" + Config.gvarROUTE_ID + ".xml");

						string strValue ="";
						// Column names and values are "~"-separated and must stay in the same
						// order for WriteTransaction.
						string strColumns = "ID~StopID~Dpt~Cons" + "~" + "Barcode" + "~" + "Time" + "~" + "Scan";

						if(blnScan == true)
							strCurrentScan="Y";
						else
							strCurrentScan="N";
						// With no timed entry, for example a barcode reused from an earlier visit,
						// the current time is recorded instead of the default date.
						if(dtStartTime.Year <= 2000)
							dtStartTime = System.DateTime.Now;

						strValue = "9" + "~" + Config.gvarCustID + "~" + strDptCode + "~" + strConsCode + "~" + txtScanLocation.Text + "~" + dtStartTime.ToString("yyyyMMddHHmmss",Config.commCulture)+ "~" +strCurrentScan;

						DataTable dt;
						dt = xmlParser1.LoadXML(strFileName, "Transaction");

						// An existing matching row is updated field by field; otherwise a new row
						// is appended. If filtering throws, the inner catch appends a new row.
						if (dt != null && dt.Rows.Count > 0)
						{
							mview = dt.DefaultView;
							try
							{
								mview.RowFilter = "StopID='" + Config.gvarCustID + "' AND ID='9' AND Dpt='" + strDptCode + "' AND Cons='" + strConsCode + "'";
								if (mview == null || mview.Count <= 0) 
								{
									xmlParser1.WriteTransaction(strFileName, strColumns, strValue);
								}
								else
								{
									if (!xmlParser1.UpdateXML_3Params(strFileName, "Transaction", "StopID", Config.gvarCustID, "Dpt", strDptCode, "Cons", strConsCode, "Barcode", txtScanLocation.Text))
									{
										return false;
									}
									xmlParser1.UpdateXML_3Params(strFileName, "Transaction", "StopID", Config.gvarCustID, "Dpt", strDptCode, "Cons", strConsCode, "Time", dtStartTime.ToString("yyyyMMddHHmmss",Config.commCulture));
									xmlParser1.UpdateXML_3Params(strFileName, "Transaction", "StopID", Config.gvarCustID, "Dpt", strDptCode, "Cons", strConsCode, "Scan", strCurrentScan);
								}
							}
							catch
							{
								xmlParser1.WriteTransaction(strFileName, strColumns, strValue);
							}
						}
						xmlParser1 = null;
					}
				}
			
				return true;
			}
			catch
			{
				return false;
			}
		}
        
        /// <summary>
		/// Function to check and countings of all the delivery notes are done
		/// </summary>
		/// <returns></returns>
        private bool CheckCountings()
        {
            string errorString = string.Empty;
            DialogResult result;
            DataView drvDelivery;

            try
            {
                drvDelivery = Config.dtDelivery.DefaultView;

                drvDelivery.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND Status<>'" + Constants.DELIVERYNOTES_STATUS_DONE + "'";
                if (drvDelivery.Count > 0)
                {
                    errorString = Config.gvardrResource["vldDeliveryNotCounted"].ToString();
                    result = MessageBox.Show(errorString, 
                        Config.gvardrResource["messageBoxTitleWarning"].ToString(), System.Windows.Forms.MessageBoxButtons.YesNo, 
                        System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    //At least one delivery notes of the xxxxx delivery point has not been (re-)counted yet.  Do you want to leave this delivery point ?

					this.mnuHelp.Text = this.mnuHelp.Text;
						
                    if (result == DialogResult.Yes)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                drvDelivery.RowFilter = "DelPntDesc<>'" + Config.strDelPoint + "' AND Status<>'" + Constants.DELIVERYNOTES_STATUS_DONE + "'";
                if (drvDelivery.Count > 0)
                {
                    errorString = Config.gvardrResource["vldDeliveryNotAllCounted"].ToString();
                    //Not all delivery notes of all delivery points have been (re-)counted yet.  Do you want to leave this delivery point ?
                    result = MessageBox.Show(errorString, 
                        Config.gvardrResource["messageBoxTitleWarning"].ToString(), System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button2);
						
					this.mnuHelp.Text = this.mnuHelp.Text;
                    if (result == DialogResult.Yes)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

				return true;
			}
            catch
            {
                return false;
            }


        }

		/// <summary>
		/// Function to set Grid width
		/// </summary>
		private void SetGridWidth(int intDisplayCnt, int intColNo)
		{
			int intRows = lvwConsumptionPoints.Items.Count;
			if (intRows > intDisplayCnt)
			{
				lvwConsumptionPoints.Columns[intColNo].Width = 92;
			}
			else
			{
				lvwConsumptionPoints.Columns[intColNo].Width = 105;
			}
			lvwConsumptionPoints.Refresh();
		}

        /// <summary>
		/// Method for opening the Product screen and updating the status afterwards
		/// </summary>
		private void ProductScreenStatusUpdate()
		{

			XMLParser xmlParser1;
			string fileName;
			try
			{
                // Set around the modal call so input panel changes made on the product screen do
                // not relayout this form; the layout is redone right after it returns.
                blnProductScreen = true;

				Form objForm1=UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.ProductSelectionScreen);
				objForm1.ShowDialog();
                Cursor.Current = Cursors.WaitCursor;

                blnProductScreen = false;

                //Checking for Resize scrollbar
                if (Components.Constants.isWINCE == false)
                {
                    pResizeScrollBar();
                }
                else
                {
                    CallSIP();
                }

				//Recaluclate the FillConspntsData() to populate the consumption points whose status has been changed on product screen.
				FillConspntsData();
				//calculating whethe the delivery point has been completely delivered or not..
				if (Config.blnSelectNextDel== false)
				{
                    Cursor.Current = Cursors.Default;
                    return;
				}

                DataView drvDelivery = Config.dtDelivery.DefaultView;
				drvDelivery.RowFilter = "DelPntDesc='" + cmbDelPoint.Text.ToString() + "' AND Status<>'" + Constants.DELIVERYNOTES_STATUS_DONE + "'";
				if(drvDelivery.Count > 0)
				{
					FillConspntsData();
                    Cursor.Current = Cursors.Default;
                    return;
				}
				
				//If there are any other delivery points for which there are consumption points which are not delivered(Delpointstatus<>complete).


                drvDelivery = Config.dtDelivery.DefaultView;
				for(int i= 0; i<cmbDelPoint.Items.Count ; i++ )
				{
					// Compares each combo entry's bound row value at column index 1 with
					// DelPntDesc.
					drvDelivery.RowFilter = "DelPntDesc='" + ((System.Data.DataRowView)cmbDelPoint.Items[i]).Row[1].ToString() + "' AND Status<>'" + Constants.DELIVERYNOTES_STATUS_DONE+ "'";
					if(drvDelivery.Count > 0)
					{
						cmbDelPoint.SelectedIndex = i;
                        Cursor.Current = Cursors.Default;
						return;
					}//if
				}//for
				Cursor.Current = Cursors.Default;
				
				imgBack.Enabled = false;
				imgOK.Enabled = false;

                if (Config.gvarLaundryType.Trim().Equals("BDE"))
                {
                    xmlParser1 = new XMLParser();
                    fileName = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID + ".xml";

                    xmlParser1.ReadXML(fileName, "Stop", "SignatureReq", "Stop", "ID", Config.gvarCustID);
                    xmlParser1.ReadXML(fileName, "Stop", "DeliveryInstr", "Stop", "ID", Config.gvarCustID);
                    Form objForm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
                    objForm.Show();
                    this.Dispose();
                    Cursor.Current = Cursors.Default;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmDeliveryScreen.imgOK_Click", ex.Message, ex.StackTrace, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

		}

        /// <summary>
        /// Changes the stop status to "Departed"
        /// </summary>
        /// <returns> "True" if successfuly changed</returns>
        private bool Departed()
        {

            XMLParser objParser = new XMLParser();
            string fileName, newValues, columns;
            DataTable dt;
            try
            {
                #region "Difference between arrival time and departure time"

                fileName = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                newValues = String.Empty;
                columns = "ID~StopID~DepartTime~VisitMinutes";

                fileName = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                dt = objParser.LoadXML(fileName, "Transaction");
                string strTestArrTime = "";
                if (dt != null)
                {
                    DataRow[] rows = dt.Select("ID='3' AND StopID='" + Config.gvarCustID + "'");
                    foreach (DataRow row in rows)
                    {
                        TimeSpan diffResult = System.DateTime.Now - Convert.ToDateTime(row["ArrivalTime"].ToString(), Config.commCulture);
                        DateTime dtCall = Convert.ToDateTime(row["ArrivalTime"].ToString(), Config.commCulture);
                        strTestArrTime = dtCall.ToString() ;


                        // Whole minutes across days; for example, arrival at 09:10 and now 10:35
                        // on the same day give 0*1440 + 1*60 + 25 = 85.
                        diffDepartMinutes = diffResult.Days * 1440 + diffResult.Hours * 60 + diffResult.Minutes;
                    }
                }

				newValues = "4" + "~" + Config.gvarCustID + "~" + System.DateTime.Now.ToString("HH:mm",Config.commCulture) + "~" + diffDepartMinutes.ToString();
				objParser.WriteTransaction(fileName, columns, newValues);
                try
                {
					string strLongRun =string.Empty;
					strLongRun = "Stop" + "ID" + ":: " + Config.gvarCustID + ". " + "ArrivalTime" + ":: " + strTestArrTime + ". "
										+ "DepartTime" + ":: " + System.DateTime.Now.ToString() + ". "+"VisitMinutes" + ":: " + diffDepartMinutes.ToString()+ ". ";
					
					new CustomException("Logging At Stop Departed", strLongRun);
				}
				catch
				{ 
				}
                //////////////////2nd: update Stop status to DEPARTED////////////////
                fileName = UIUtil.FileName("ABSXML_EU\\Stops_" + Config.gvarROUTE_ID + ".xml");
                // Loads the stop table only when it has not been cached yet; the cached rows are
                // updated in memory so other screens see the new status.
                if (Config.gvardtStop== null)
                {
					Config.gvardtStop = objParser.LoadXML(fileName, "Stop");
                }
                DataRow[] drStop = Config.gvardtStop.Select("ID=" + Config.gvarCustID);
                foreach (DataRow dr in drStop)
                {
					dr["Status"] = "1";
				}
                if (!objParser.UpdateXML(fileName, "Stop", "ID", Config.gvarCustID, "Status", "1"))
                {
                    MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), 
					Config.gvardrResource["messageBoxTitleWarning"].ToString(),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);

                    return false;
                }

                //update visited stops
                fileName = UIUtil.FileName("ABSXML_EU\\Route_" + Config.gvarROUTE_ID + ".xml");
                string Value = objParser.ReadXML(fileName, "Route", "VisitedStops");
                // A stored "4" becomes 5; a blank value becomes 1.
                int iValue = 1;
                // When VisitedStops is blank, 1 is written, as this stop is the first one visited.
                if (!Value.Equals(string.Empty))
                {
                    iValue = Convert.ToInt32(Value);
                    iValue++;
                }
                if (!objParser.UpdateXML(fileName, "Route", "VisitedStops", iValue.ToString()))
                {
                    MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), 
					Config.gvardrResource["messageBoxTitleWarning"].ToString(),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }
                //TravelTime calculation
                //set/stop timestamp for travel time calculation
                fileName = UIUtil.FileName("ABSXML_EU\\TravelMinutes.xml");
                // A missing file is created with this route's row; an existing file gets the row
                // only when none exists for the route. Either way, TMinutes is then overwritten
                // with the current time.
                if (System.IO.File.Exists(fileName) == false)
                {
                    columns = "RouteID~TMinutes";
                    newValues = string.Empty;
                    newValues = Config.gvarROUTE_ID + "~" + System.DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString();		//yyyyMMdd HH:mm:ss
					//Writing the data to a new file and returning
                    if (objParser.WriteTravelMinutes(fileName, columns, newValues))            //'1st  header fields seperated by delimiter & 2nd Rows values seperated by delimiter
                    {
                        ;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    dt = objParser.LoadXML(fileName, "TravelMinute");
                    if (dt != null)
                    {
                        DataRow[] rows = dt.Select("RouteID='" + Config.gvarROUTE_ID + "'");
                        if (rows.Length <= 0)
                        {
                            columns = "RouteID~TMinutes";
                            newValues = string.Empty;
							newValues = Config.gvarROUTE_ID + "~" + System.DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString();		//yyyyMMdd HH:mm:ss
                            if (!objParser.WriteTravelMinutes(fileName, columns, newValues))            //'1st  header fields seperated by delimiter & 2nd Rows values seperated by delimiter
                            {
                                return false;
                            }
                        }
                    }
                }
                if (!objParser.UpdateXML_1Params(fileName, "TravelMinute", "RouteID", Config.gvarROUTE_ID, "TMinutes", System.DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString()))
                {
                    return false;
                }
                #endregion
                objParser = null;
                return true;
            }
            catch (FormatException ex)
            {
				new CustomException("PPCApp.frmStopScreen.Departed", ex.Message, ex.StackTrace, string.Empty); 
                return false;
            }
            catch (Exception ex)
            {
				new CustomException("PPCApp.frmStopScreen.Departed", ex.Message, ex.StackTrace, string.Empty); 
                return false;
            }
        }
        
        #endregion

		/// <summary>
		/// Overrides the designer's tab order once the image buttons exist: delivery point, scan
		/// box, start, back.
		/// </summary>
		private void SetTabIndex()
		{
			this.cmbDelPoint.TabIndex = 1;
			this.txtScanLocation.TabIndex = 2;
			this.imgOK.TabIndex = 3;
			this.imgBack.TabIndex = 4;
		}
        #region "ShowSIP"

		/// <summary>
		/// Relayouts the form whenever the soft keyboard is enabled or disabled, except while the
		/// product screen is open.
		/// </summary>
		private void pnlInput_EnabledChanged(object sender, System.EventArgs e)
        {
            if (blnProductScreen == true)
            {
                return;
            }
			try
			{
				if (Components.Constants.isWINCE == false)
				{
					pResizeScrollBar();
				}
				else
				{
					CallSIP();
				}
			}
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmDeliveryScreen.inputPanel_EnabledChanged", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }
        #endregion
        #region "Resizing form with scrollbar property implementation"
		/// <summary>
		/// Sizes pnlMain and the scroll bars for the non-CE layout. With the input panel on, the
		/// vertical range is 272 - 188 + 17 = 101; LargeChange becomes 102 and Maximum 202, so the
		/// highest reachable value, Maximum - LargeChange + 1, is 101 again. With the panel off,
		/// the range is 4, LargeChange 5 and Maximum 8. The panel width goes from 256 to 240 with
		/// the bars shown and to 272 without them.
		/// </summary>
		private void pResizeScrollBar()
		{
			this.pnlMain.Width = 240+16;
			this.pnlMain.Height = 272;
			if (this.pnlInput.Enabled)
			{
				this.vScrollBar.Height = 188;
				this.hScrollBar.Width = 236-16+3;
				this.vScrollBar.Maximum = (pnlMain.Height) - 188 + 17;
				this.vScrollBar.Visible = true;
				this.hScrollBar.Visible = true;
				this.vScrollBar.BringToFront();
				this.hScrollBar.BringToFront();
				this.pnlMain.Width = this.pnlMain.Width - this.vScrollBar.Width;
			}
			else
			{
				this.vScrollBar.Visible = false;
				this.hScrollBar.Visible = false;
				this.vScrollBar.Height = 268;
				this.vScrollBar.Maximum =  (pnlMain.Height) - 268;
				this.vScrollBar.SendToBack();
				this.hScrollBar.SendToBack();
				this.pnlMain.Width = this.pnlMain.Width + this.vScrollBar.Width;
			}

			this.vScrollBar.LargeChange = this.vScrollBar.Maximum / 1 + 1;
			this.vScrollBar.Maximum = this.vScrollBar.LargeChange * 2 - 2;
			this.hScrollBar.Maximum = 65;
			// Page size follows the panel width: 240 - 191 = 49 with the bars shown, so the
			// reachable horizontal range is 65 - 49 + 1 = 17.
			this.hScrollBar.LargeChange = this.pnlMain.Width - (240 - 49);
			this.hScrollBar.Left = 0;
			this.hScrollBar.Top = 171;
			// Reapplies the current scroll offsets, because the resize may have changed the
			// panel's position.
			this.pnlMain.Top = -this.vScrollBar.Value;
			this.pnlMain.Left = -this.hScrollBar.Value;	
		}

        #region "Scroll Events..."
        /// <summary>
        /// The panel moves up by the scroll value, so value 0 shows its top edge.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            this.pnlMain.Top = -this.vScrollBar.Value;
        }

        private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            this.pnlMain.Left = -this.hScrollBar.Value;
        }
		#endregion
        #endregion
        #region "SIP IMPLEMENTATION"

		/// <summary>
		/// Used on Windows CE: the form's height follows the area left by the input panel when the
		/// panel is on, and goes back to the full screen height captured in the constructor when it
		/// is off.
		/// </summary>
		private void CallSIP()
		{
			VisibleRect = this.pnlInput.VisibleDesktop;
			if (this.pnlInput.Enabled)
			{
				// The visible desktop already leaves out the input panel.
				this.Height = VisibleRect.Height;
			}
			else
			{
				this.Height = PanelOriginalHeight;
			}
		}

        #endregion         

    }
}
