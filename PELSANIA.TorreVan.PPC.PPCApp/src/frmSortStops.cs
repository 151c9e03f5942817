/*
 * Lets the user reorder the stops of the current route and saves the new stop numbers. On load,
 * FillStops reads the route's Stops XML file into lvwStops, sorted by stop number. The user can
 * swap a row with its neighbour (MoveStopUp, MoveStopDown) or type a number and press Set
 * (SetNewStopNo), which moves the row to where that number sorts. Every change sets blnChangeMade.
 * Done and Back then go through SaveData. SaveData writes a transaction line and the new Number
 * for each stop whose new-number column differs from its old one, and the form returns to the stop
 * listing or route selection screen. The image buttons and menu items share the same handlers, and
 * Config holds the shared resource strings and stop table.
 */
using System;
using System.Drawing;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Xml; 
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for frmSortStops.
	/// </summary>
	public class frmSortStops :System.Windows.Forms.Form
	{
        /// <summary>
        /// Built in the constructor rather than in InitializeComponent. Each button swaps between
        /// normal, focus and disable bitmaps loaded from embedded resources.
        /// </summary>
        private ImageButton imgDone;
        private ImageButton imgMoveUp;
        private ImageButton imgMoveDown;
        private ImageButton imgBack;
		private System.Windows.Forms.ColumnHeader colStop;
		private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.Label lblResNewStop;
        private System.Windows.Forms.TextBox txtNewStop;
        private System.Windows.Forms.Label lblSortStops;
        private System.Windows.Forms.Label lblStopName;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.VScrollBar vScrollBar;
        /// <summary>
        /// The code reads Enabled on this input panel as whether the soft keyboard is up. Its
        /// EnabledChanged handler lays the form out again, either by resizing (CallSIP) or by
        /// showing scroll bars (pResizeScrollBar).
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        private System.Windows.Forms.Panel pnlMain;
        /// <summary>
        /// This and the other zero-width columns are hidden but still hold data. Each row's
        /// sub-items sit in column order: 0 ID (the item text), 1 number, 2 name, 3 address, 4
        /// customer ID, 5 address 2, 6 city, 7 zip, 8 old number, 9 new number.
        /// </summary>
        private System.Windows.Forms.ColumnHeader colStopID;
		private System.Windows.Forms.ColumnHeader colCustId;
		private System.Windows.Forms.ColumnHeader colStopAddress2;
		private System.Windows.Forms.ColumnHeader colStopCity;
		private System.Windows.Forms.ColumnHeader colStopZip;
        /// <summary>
        /// Single-select, full-row details list. The code finds the selected stop through
        /// SelectedIndices[0] and, when moving rows, rewrites item texts in place.
        /// </summary>
        private System.Windows.Forms.ListView lvwStops;
        private System.Windows.Forms.Label lblAddress1;
        private System.Windows.Forms.Label lblAddress2;
		private System.Windows.Forms.ColumnHeader colAddress1;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuActions;
		private System.Windows.Forms.MenuItem mnuBack;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.Panel pnlBottom;
		/// <summary>
		/// Starts empty for every row. Swaps and SetNewStopNo fill it, and the save routines write
		/// only rows where it is non-empty and differs from colOldStopNo.
		/// </summary>
		private System.Windows.Forms.ColumnHeader colNewStopNo;
		/// <summary>
		/// Holds the number the stop had when the file was loaded, for comparison with colNewStopNo
		/// at save time.
		/// </summary>
		private System.Windows.Forms.ColumnHeader colOldStopNo;
        private System.Windows.Forms.Button btnSet;
		private System.Windows.Forms.MenuItem mnuOk;
		private System.Windows.Forms.MenuItem mnuMoveUp;
		private System.Windows.Forms.MenuItem mnuMoveDown;
        private System.Windows.Forms.Panel pnlHeadingSortStops;
        private System.Windows.Forms.Label lblLine;
		private System.Windows.Forms.MenuItem mnuSep1;
		private System.Windows.Forms.MainMenu mnuSortStops;
		/// <summary>
		/// Set only after a successful move or Set. SaveData returns true at once while it is
		/// false, and Back asks about saving only when it is true.
		/// </summary>
		private bool blnChangeMade = false;
		/// <summary>
		/// Last visible-desktop rectangle read from the input panel in CallSIP.
		/// </summary>
		private System.Drawing.Rectangle VisibleRect;
		/// <summary>
		/// Full screen height captured in the constructor, so CallSIP can restore the form height
		/// after the keyboard closes.
		/// </summary>
		int PanelOriginalHeight;

        private string[] fileNameWithPath = new string[1]; 
        private string[] fileName = new string[1];       
		/// <summary>
		/// The order matters: InitializeComponent must run first, because the bottom panel is
		/// parented to pnlMain and SetTabIndex touches designer controls.
		/// </summary>
		public frmSortStops()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Toolbar panel at y 224 inside the 272-high pnlMain. Its 48 pixels hold the 42-pixel
			// buttons with a 2-pixel margin.
			pnlBottom = new Panel();
			pnlBottom.Bounds = new Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
			// SendToBack is called both before and after parenting, so the panel ends up behind
			// the other pnlMain controls once it belongs to pnlMain.
			pnlBottom.SendToBack();
			pnlBottom.Parent = pnlMain;
			pnlBottom.SendToBack();
            
			// The buttons sit 45 pixels apart (x = 2, 47, 92, 137): each is 42 pixels wide with a
			// 3-pixel gap.
			imgDone = new ImageButton();
            imgDone.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
			imgDone.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
			imgDone.Click += new System.EventHandler(imgDone_Click);
            imgDone.GotFocus += new EventHandler(imgDone_GotFocus);
            imgDone.LostFocus += new EventHandler(imgDone_LostFocus);
			imgDone.Parent = this.pnlBottom;


			imgMoveUp = new ImageButton();
            imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp.gif"));
			imgMoveUp.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
			imgMoveUp.Click += new System.EventHandler(imgMoveUp_Click);
            imgMoveUp.GotFocus += new EventHandler(imgMoveUp_GotFocus);
            imgMoveUp.LostFocus += new EventHandler(imgMoveUp_LostFocus);
            imgMoveUp.Parent = this.pnlBottom;


            imgMoveDown = new ImageButton();
            imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown.gif"));
			imgMoveDown.Bounds = new System.Drawing.Rectangle(92, 2, 42, 42);
			imgMoveDown.Click += new System.EventHandler(imgMoveDown_Click);
            imgMoveDown.GotFocus += new EventHandler(imgMoveDown_GotFocus);
            imgMoveDown.LostFocus += new EventHandler(imgMoveDown_LostFocus);
            imgMoveDown.Parent = this.pnlBottom;

			imgBack = new ImageButton();
            imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
			imgBack.Bounds = new System.Drawing.Rectangle(137, 2, 42, 42);
			imgBack.Click += new System.EventHandler(imgBack_Click);
            imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
            imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
            imgBack.Parent = this.pnlBottom;
            // Kept for CallSIP, which puts the form back to this height when the input panel is
            // disabled.
            PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
            // Overrides the designer tab indices so focus runs list, text box, Set, then the four
            // image buttons.
            SetTabIndex();
		}

        #region Image Button Handling		
	    private void imgBack_LostFocus(object sender, System.EventArgs e)
		{
			// Skipping a disabled button keeps its disable bitmap from being replaced. The same
			// check guards every focus handler below.
			if(imgBack.Enabled)
			{
                imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
				imgBack.Refresh();
			}
		}

		private void imgBack_GotFocus(object sender, System.EventArgs e)
		{
			if(imgBack.Enabled)
			{
                // Focus is shown only by the alternate bitmap, and the LostFocus handler puts the
                // normal one back.
                imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
				imgBack.Refresh();
			}
		}
		
		private void imgMoveDown_LostFocus(object sender, System.EventArgs e)
		{
			if(imgMoveDown.Enabled)
			{
                imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown.gif"));
				imgMoveDown.Refresh();
			}
		}

		private void imgMoveDown_GotFocus(object sender, System.EventArgs e)
		{
			if(imgMoveDown.Enabled)
            {
                imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown_focus.gif"));
				imgMoveDown.Refresh();
			}
		}

		private void imgMoveUp_LostFocus(object sender, System.EventArgs e)
		{
			if(imgMoveUp.Enabled)
			{
                imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp.gif"));
				imgMoveUp.Refresh();
			}
		}

		private void imgMoveUp_GotFocus(object sender, System.EventArgs e)
		{
			if(imgMoveUp.Enabled)
			{
                imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp_focus.gif"));
				imgMoveUp.Refresh();
			}
		}
        
		private void imgDone_LostFocus(object sender, System.EventArgs e)
		{
			if(imgDone.Enabled)
			{
                imgDone.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
				imgDone.Refresh();
			}
		}
		
		/// <summary>
		/// The focus bitmap name for Done uses a capital F ("Ok_Focus"), unlike the other buttons.
		/// The resource lookup must match that spelling.
		/// </summary>
		private void imgDone_GotFocus(object sender, System.EventArgs e)
		{
			if(imgDone.Enabled)
			{
                imgDone.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_Focus.gif"));
				imgDone.Refresh();
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
	
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
            this.btnSet = new System.Windows.Forms.Button();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.txtNewStop = new System.Windows.Forms.TextBox();
            this.lblResNewStop = new System.Windows.Forms.Label();
            this.lblAddress1 = new System.Windows.Forms.Label();
            this.lblStopName = new System.Windows.Forms.Label();
            this.lvwStops = new System.Windows.Forms.ListView();
            this.colStopID = new System.Windows.Forms.ColumnHeader();
            this.colStop = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colAddress1 = new System.Windows.Forms.ColumnHeader();
            this.colCustId = new System.Windows.Forms.ColumnHeader();
            this.colStopAddress2 = new System.Windows.Forms.ColumnHeader();
            this.colStopCity = new System.Windows.Forms.ColumnHeader();
            this.colStopZip = new System.Windows.Forms.ColumnHeader();
            this.colOldStopNo = new System.Windows.Forms.ColumnHeader();
            this.colNewStopNo = new System.Windows.Forms.ColumnHeader();
            this.pnlHeadingSortStops = new System.Windows.Forms.Panel();
            this.lblSortStops = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mnuSortStops = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuSep1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuOk = new System.Windows.Forms.MenuItem();
            this.mnuMoveUp = new System.Windows.Forms.MenuItem();
            this.mnuMoveDown = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.pnlMain.SuspendLayout();
            this.pnlHeadingSortStops.SuspendLayout();
            this.SuspendLayout();
			// 
			// pnlMain
			// 
            this.pnlMain.Parent = this;
            this.vScrollBar.Parent = this;
			this.hScrollBar.Parent = this;
            if (Constants.isWINCE)
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            }
            else
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            }
			this.pnlMain.Name = "pnlMain";
            this.pnlMain.BackColor = System.Drawing.Color.White;
			// 
			// btnSet
			// 
			this.btnSet.Parent = pnlMain;
			this.btnSet.Bounds = new System.Drawing.Rectangle(152, 138, 40, 22);
			this.btnSet.Name = "btnSet";
			this.btnSet.TabIndex = 0;
			this.btnSet.Text = "Set";
			this.btnSet.LostFocus += new System.EventHandler(this.btnSet_LostFocus);
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			this.btnSet.GotFocus += new System.EventHandler(this.btnSet_GotFocus);
			// 
			// lblAddress2
			// 
			this.lblAddress2.Parent = pnlMain;
			this.lblAddress2.Bounds = new System.Drawing.Rectangle(8, 203, 224, 16);
			this.lblAddress2.Name = "lblAddress2";
			// 
			// txtNewStop
			// 
			this.txtNewStop.Parent = pnlMain;
			this.txtNewStop.Bounds = new System.Drawing.Rectangle(93, 138, 48, 21);
			this.txtNewStop.MaxLength = 6;
			this.txtNewStop.Name = "txtNewStop";
			this.txtNewStop.TabIndex = 2;
			this.txtNewStop.LostFocus += new System.EventHandler(this.txtNewStop_LostFocus);
			this.txtNewStop.GotFocus += new System.EventHandler(this.txtNewStop_GotFocus);
			this.txtNewStop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNewStop_KeyPress);
			// 
			// lblResNewStop
			// 
			this.lblResNewStop.Parent = pnlMain;
			this.lblResNewStop.Bounds = new System.Drawing.Rectangle(8, 141, 84, 16);
			this.lblResNewStop.Name = "lblResNewStop";
			this.lblResNewStop.Text = "New Stop#";
			// 
			// lblAddress1
			// 
			this.lblAddress1.Parent = pnlMain;
			this.lblAddress1.Bounds = new System.Drawing.Rectangle(8, 185, 232, 16);
			this.lblAddress1.Name = "lblAddress1";
			// 
			// lblStopName
			// 
			this.lblStopName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblStopName.Parent = pnlMain;
			this.lblStopName.Bounds = new System.Drawing.Rectangle(8, 169, 232, 16);
			this.lblStopName.Name = "lblStopName";
			// 
			// lvwStops
			// 
            this.lvwStops.Columns.Add((ColumnHeader)colStopID);
            this.lvwStops.Columns.Add((ColumnHeader)colStop);
            this.lvwStops.Columns.Add((ColumnHeader)colName);
            this.lvwStops.Columns.Add((ColumnHeader)colAddress1);
            this.lvwStops.Columns.Add((ColumnHeader)colCustId);
            this.lvwStops.Columns.Add((ColumnHeader)colStopAddress2);
            this.lvwStops.Columns.Add((ColumnHeader)colStopCity);
            this.lvwStops.Columns.Add((ColumnHeader)colStopZip);
            this.lvwStops.Columns.Add((ColumnHeader)colOldStopNo);
            this.lvwStops.Columns.Add((ColumnHeader)colNewStopNo);
			this.lvwStops.FullRowSelect = true;
			this.lvwStops.MultiSelect = false;
            this.lvwStops.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwStops.Parent = pnlMain;
			this.lvwStops.Bounds = new System.Drawing.Rectangle(0, 24, 240, 112);
			this.lvwStops.Name = "lvwStops";
			this.lvwStops.TabIndex = 6;
			this.lvwStops.View = System.Windows.Forms.View.Details;
			this.lvwStops.SelectedIndexChanged += new System.EventHandler(this.lvwStops_SelectedIndexChanged);
			this.lvwStops.LostFocus += new System.EventHandler(this.lvwStops_LostFocus);
			// 
			// colStopID
			// 
			this.colStopID.Text = "Stop ID";
			this.colStopID.Width = 0;
			// 
			// colStop
			// 
			this.colStop.Text = "Stop";
			this.colStop.Width = 40;
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 100;
			// 
			// colAddress1
			// 
			this.colAddress1.Text = "Address";
			this.colAddress1.Width = 98;
			// 
			// colCustId
			// 
			this.colCustId.Text = "CustID";
			this.colCustId.Width = 0;
			// 
			// colStopAddress2
			// 
			this.colStopAddress2.Text = "Stop Address2";
			this.colStopAddress2.Width = 0;
			// 
			// colStopCity
			// 
			this.colStopCity.Text = "Stop City";
			this.colStopCity.Width = 0;
			// 
			// colStopZip
			// 
			this.colStopZip.Text = "Zip";
			this.colStopZip.Width = 0;
			// 
			// colOldStopNo
			// 
			this.colOldStopNo.Text = "Old Stop No";
			this.colOldStopNo.Width = 0;
			// 
			// colNewStopNo
			// 
			this.colNewStopNo.Text = "NewStopNo";
			this.colNewStopNo.Width = 0;
			// 
			// pnlHeadingSortStops
			// 
			this.pnlHeadingSortStops.Parent = pnlMain;
			this.pnlHeadingSortStops.BackColor = System.Drawing.Color.Gray;
            this.pnlHeadingSortStops.Controls.Add((System.Windows.Forms.Control)lblSortStops);
			this.pnlHeadingSortStops.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlHeadingSortStops.Name = "pnlHeadingSortStops";
			// 
			// lblSortStops
			// 
			this.lblSortStops.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblSortStops.ForeColor = System.Drawing.Color.White;
			this.lblSortStops.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblSortStops.Name = "lblSortStops";
			this.lblSortStops.Text = "Sort Stops";
			this.lblSortStops.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblLine
			// 
			this.lblLine.Parent = pnlMain;
			this.lblLine.Bounds = new System.Drawing.Rectangle(-1, 149, 248, 16);
			this.lblLine.Name = "lblLine";
			this.lblLine.Text = "___________________________________";
			// 
			// hScrollBar
			// 
			this.hScrollBar.Parent = this;
			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 240, 17);
            this.hScrollBar.Maximum = 91;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.Visible = false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Parent = this;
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
			// mnuSortStops
			// 
			this.mnuSortStops.MenuItems.Add(this.mnuApp);
			this.mnuSortStops.MenuItems.Add(this.mnuActions);
			this.mnuSortStops.MenuItems.Add(this.mnuHelp);
			// 
			// mnuApp
			// 
			this.mnuApp.MenuItems.Add(this.mnuBack);
			this.mnuApp.MenuItems.Add(this.mnuSep1);
			this.mnuApp.MenuItems.Add(this.mnuExit);
			this.mnuApp.Text = "App";
			// 
			// mnuBack
			// 
			this.mnuBack.Text = "Back";
			this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
			// 
			// mnuSep1
			// 
			this.mnuSep1.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuActions
			// 
			this.mnuActions.MenuItems.Add(this.mnuOk);
			this.mnuActions.MenuItems.Add(this.mnuMoveUp);
			this.mnuActions.MenuItems.Add(this.mnuMoveDown);
			this.mnuActions.Text = "Actions";
			// 
			// mnuOk
			// 
			this.mnuOk.Text = "Ok";
			this.mnuOk.Click += new System.EventHandler(this.mnuOK_Click);
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Text = "Move Up";
			this.mnuMoveUp.Click += new System.EventHandler(this.mnuMoveUp_Click);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Text = "Move Down";
			this.mnuMoveDown.Click += new System.EventHandler(this.mnuMoveDown_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.MenuItems.Add(this.mnuAbout);
			this.mnuHelp.Text = "Help";
            // 
            // mnuAbout
            //
            this.mnuAbout.Text = "";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            if (Constants.isWINCE)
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
			this.Menu = this.mnuSortStops;
			this.MinimizeBox = false;
			this.Name = "frmSortStops";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSortStops_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmSortStops_KeyPress);
			this.Load += new System.EventHandler(this.frmSortStops_Load);
			this.pnlMain.ResumeLayout(false);
            this.pnlHeadingSortStops.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
        #region Private Methods
		/// <summary>
		/// Saves and leaves the screen. Nothing happens unless a row is selected, and the form
		/// stays open when SaveData returns false (save failed, no rows, or the user chose Cancel).
		/// </summary>
		private void imgDone_Click(object sender, System.EventArgs e)
		{
			if(lvwStops.SelectedIndices.Count<=0)
			{
				string msg = Config.gvardrResource["vldSelectFromList"].ToString();    
				MessageBox.Show
				    (msg,
				    Config.gvardrResource["messageBoxTitle"].ToString(),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Asterisk,
				    MessageBoxDefaultButton.Button1);
				return;
			}
			// With nothing changed, SaveData returns true without asking, so Done still leaves the
			// screen.
			if(SaveData(true))
			{
                // Chooses the return screen. Only the stop-listing path reloads the shared stop
                // table here, because that screen reads Config.gvardtStop.
                if (Config.blnRetrunIfBDE)
                {
                    #region Reload Stop Details
                    // The old table is cleared and dropped before the file, now holding the saved
                    // numbers, is parsed again. A copy of the parsed table is stored.
                    Config.gvardtStop.Clear();
                    Config.gvardtStop = null;
                    string strFilePath = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";
                    Config.gvardtStop = new XMLParser().LoadXML(strFilePath, "Stop").Copy();
					#endregion
					// The next screen is shown before this form is disposed and closed.
					Form frmStop = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
					frmStop.Show();
					base.Dispose();
					this.Close();
				}
				else
				{
                    Form frmRO = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen); 
					frmRO.Show();
					base.Dispose();
					this.Close();
				}
			}
		}
		
		/// <summary>
		/// The menu item reuses the button handler, so the same selection check and save prompt
		/// apply.
		/// </summary>
		private void mnuOK_Click(object sender, System.EventArgs e)
		{
			imgDone_Click(sender, e);
		}

		private void imgMoveUp_Click(object sender, System.EventArgs e)
		{
			// Move Up needs a selected row. MoveStopUp repeats the check itself, because it is
			// also reached when the button is disabled for the top row.
			if(lvwStops.SelectedIndices.Count<=0)
			{
				string msg = Config.gvardrResource["vldSelectFromList"].ToString();    
				MessageBox.Show
				    (msg,
				    Config.gvardrResource["messageBoxTitle"].ToString(),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Asterisk,
				    MessageBoxDefaultButton.Button1);
				return;
			}
			MoveStopUp();
		}
		
		private void imgMoveDown_Click(object sender, System.EventArgs e)
		{
			if(lvwStops.SelectedIndices.Count<=0)
			{
				string msg = Config.gvardrResource["vldSelectFromList"].ToString();    
				MessageBox.Show
				    (msg,
				    Config.gvardrResource["messageBoxTitle"].ToString(),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Asterisk,
				    MessageBoxDefaultButton.Button1);
				return;
			}
			MoveStopDown();
		}
		
		/// <summary>
		/// Leaves without the Yes/No/Cancel prompt. If there are changes, a Yes/No confirmation
		/// defaulting to No decides whether to save first.
		/// </summary>
		private void imgBack_Click(object sender, System.EventArgs e)
		{
			if(blnChangeMade)
			{
				string msg = Config.gvardrResource["vldSortStopBack"].ToString();    
				DialogResult result = MessageBox.Show
				    (msg,
				    Config.gvardrResource["messageBoxTitleConfirm"].ToString(),
				    MessageBoxButtons.YesNo,
				    MessageBoxIcon.Question,
				    MessageBoxDefaultButton.Button2);
				if(result == DialogResult.Yes) 
				{
					// With blnShowMsg false, SaveData skips its own prompt and takes the Yes path
					// (transaction code 6). Its return value is not checked, so the reload and
					// navigation below run either way.
					SaveData(false);
                    #region Reload Stop Details
                    Config.gvardtStop.Clear();
                    Config.gvardtStop = null;
                    string strFilePath = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";
                    Config.gvardtStop = new XMLParser().LoadXML(strFilePath, "Stop").Copy();
					#endregion
				}
			}
            // Navigation runs on every path, including when there were no changes or the user
            // answered No.
            if (Config.blnRetrunIfBDE)
			{
				Form frmStop = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
				frmStop.Show();
				base.Dispose();
				this.Close();
			}
			else
			{
                Form frmRO = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen); 
				frmRO.Show();
				base.Dispose();
				this.Close();
			}
		}

		/// <summary>
		/// Escape from the form's KeyPress and the App menu both end here, so all exits share the
		/// same confirmation.
		/// </summary>
		private void mnuBack_Click(object sender, System.EventArgs e)
		{
			imgBack_Click(sender, e);
		}
		
		private void mnuMoveUp_Click(object sender, System.EventArgs e)
		{
			imgMoveUp_Click(sender, e);
		}
		
		private void mnuMoveDown_Click(object sender, System.EventArgs e)
		{
			imgMoveDown_Click(sender, e);
		}

		/// <summary>
		/// Ends the whole application, not just this form, and skips the save prompt.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
            Application.Exit();
		}
		
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
            // The input panel is switched off while the modal About box is up, and switched back
            // on afterwards only if the stop-number box still has focus and the on-screen keyboard
            // option is set.
            pnlInput.Enabled = false;
            frmAbout frm = new frmAbout();
			frm.ShowDialog();
            if (txtNewStop.Focused && Constants.OnScreenKeyBoard)
            {
                pnlInput.Enabled = true;
            }
		}

		/// <summary>
		/// The input panel is disposed before the base form. The Closing handler disposes it as
		/// well.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			pnlInput.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// The soft keyboard appears only while the new-stop text box has focus, and only when the
		/// on-screen keyboard option is on.
		/// </summary>
		private void txtNewStop_GotFocus(object sender, System.EventArgs e)
		{
            if (Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
		}
		
        private void txtNewStop_LostFocus(object sender, System.EventArgs e)
        {
            if (Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }
        
        #endregion
        
		#region Form, Controls Events
		/// <summary>
		/// Enter hides the keyboard and moves focus to Set, so a second Enter (handled by the
		/// form's KeyPress) applies the number.
		/// </summary>
		private void txtNewStop_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == ((char)Keys.Enter))
			{
                if (Constants.OnScreenKeyBoard)
                {
                    UIUtil.SIPShowHide(false);
                }
				btnSet.Focus();
			}
			// Marking the event handled suppresses the character, so characters that
			// FormValidator.isNotNumeric rejects never reach the box. MaxLength 6 keeps values
			// within Int32 range.
			e.Handled = FormValidator.isNotNumeric(e.KeyChar);
		}
		
		/// <summary>
		/// Layout depends on the platform: a desktop run shows scroll bars, while Windows CE
		/// resizes the form to the visible desktop. Both happen before the list is filled.
		/// </summary>
		private void frmSortStops_Load(object sender, System.EventArgs e)
		{
			string msg = string.Empty;
			try
			{
                if (!Constants.isWINCE)
                {
                    pResizeScrollBar();
                }
                else
                {
                    CallSIP();
                }
				SetLabelValues();
                // When the stop file cannot be loaded, FillStops has already disabled the controls
                // and shown a message, so column sizing is skipped.
                if (!FillStops())
				{
					return;
				}
                // Narrows the Name column (index 2) once more than six stops are listed.
                SetGridWidth(6, 2);
 
			}
			catch(Exception ex)
			{
				// Any other failure during load is logged through CustomException and reported
				// with a generic error text. The form stays open.
				msg = Config.gvardrResource["vldErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.frmSortStops_Load", ex.Message, ex.StackTrace, msg);
				MessageBox.Show
				    (msg,
                     Config.gvardrResource["messageBoxTitleError"].ToString(),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Exclamation,
				    MessageBoxDefaultButton.Button1);
			}
		}
		
		/// <summary>
		/// Disposes the input panel during Closing, so the Dispose override disposes it a second
		/// time.
		/// </summary>
		private void frmSortStops_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			pnlInput.Dispose();
		}
		
		/// <summary>
		/// Fills the three detail labels for the selected stop and enables or greys out Move Up and
		/// Move Down at the list ends. Selecting row 0 in FillStops triggers this handler, so Move
		/// Up starts disabled.
		/// </summary>
		private void lvwStops_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(lvwStops.SelectedIndices.Count>0)
				{
                    int intSelected = lvwStops.SelectedIndices[0];
                    // Doubling & keeps a label from reading it as a mnemonic prefix, so names such
                    // as "A & B" show the ampersand.
                    lblStopName.Text = lvwStops.Items[intSelected].SubItems[2].Text.Replace("&", "&&");
                    lblAddress1.Text = lvwStops.Items[intSelected].SubItems[3].Text.Replace("&", "&&");
                    // The second detail line joins city (sub-item 6) and zip (sub-item 7).
                    lblAddress2.Text = lvwStops.Items[intSelected].SubItems[6].Text.Replace("&", "&&") + " " + lvwStops.Items[intSelected].SubItems[7].Text.Replace("&", "&&");
					// Focus goes back to the list and the row is marked focused, so arrow keys
					// continue from the selected stop.
					lvwStops.Focus();
					lvwStops.Items[intSelected].Focused = true;
					// With one stop, both branches below disable: index 0 is also Count-1, so
					// neither move is offered.
					if(intSelected == 0)
					{
                        imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp_disable.gif"));
						imgMoveUp.Enabled = false;
						imgMoveUp.Refresh();
						mnuMoveUp.Enabled = false;
					}
					else
					{
                        imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp.gif"));
						imgMoveUp.Refresh();
						imgMoveUp.Enabled = true;
						mnuMoveUp.Enabled = true;
					}
					if(intSelected == lvwStops.Items.Count-1)
					{
                        imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown_disable.gif"));
						imgMoveDown.Refresh();
						imgMoveDown.Enabled = false;
						mnuMoveDown.Enabled = false;
					}
					else
					{
                        imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown.gif"));
						imgMoveDown.Refresh();
						imgMoveDown.Enabled = true;
						mnuMoveDown.Enabled = true;
					}
				}
			}
			catch(Exception ex)
			{
                // Errors here are only logged (empty user message), so a failed label update never
                // shows a dialog.
                new CustomException("PPCApp.frmSortStops.lvwStops_SelectedIndexChanged", ex.Message, ex.StackTrace, string.Empty);
			}
		}

		/// <summary>
		/// Checks the typed stop number and then calls SetNewStopNo. Each failed check shows a
		/// message and returns focus to the text box.
		/// </summary>
		private void btnSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				string msg = string.Empty;
				if(lvwStops.SelectedIndices.Count>0)
				{
					// Trimming is written back into the box, so "  12 " becomes "12" before the
					// checks and before the duplicate comparison in SetNewStopNo.
					txtNewStop.Text = txtNewStop.Text.Trim();
					if(txtNewStop.Text==string.Empty)
					{
						msg = Config.gvardrResource["vdrBlank"].ToString() + Config.gvardrResource["lblResNewStop"].ToString();
						MessageBox.Show
							(msg,
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk,
							MessageBoxDefaultButton.Button1);
                        string strUpdateScreen = mnuAbout.Text;
                        mnuAbout.Text = strUpdateScreen;
						txtNewStop.Focus();
						return;
					}
					if(!FormValidator.isNumeric(txtNewStop.Text))
					{
						msg = Config.gvardrResource["vdrNumeric"].ToString() + Config.gvardrResource["lblResNewStop"].ToString();
						MessageBox.Show
							(msg,
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk,
							MessageBoxDefaultButton.Button1);
						txtNewStop.Focus();
						return;
					}
					// Zero and negative values are refused. For example "0" fails here even though
					// it passed the numeric check.
					if(Convert.ToDouble(txtNewStop.Text)<=0)
					{
						msg = Config.gvardrResource["lblResNewStop"].ToString() + Config.gvardrResource["vdrGreaterthanZero"].ToString();
						MessageBox.Show
							(msg,
							Config.gvardrResource["messageBoxTitle"].ToString(),
							MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk,
							MessageBoxDefaultButton.Button1);
						txtNewStop.Focus();
						return;
					}
					SetNewStopNo();
				}
				else
				{
					msg = Config.gvardrResource["vldSelectFromList"].ToString();
					MessageBox.Show
						(msg,
						Config.gvardrResource["messageBoxTitle"].ToString(),
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk,
						MessageBoxDefaultButton.Button1);
				}
			}
			catch(Exception ex)
			{
                new CustomException("PPCApp.frmSortStops.btnSet_Click", ex.Message, ex.StackTrace, string.Empty);
			}
		}
		
		private void frmSortStops_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 27 is Escape, which acts like Back.
			if(e.KeyChar == 27)
			{
				imgBack_Click(sender, e);
				return;
			}
			// Focus is read before any handler runs, because the handlers move focus (for example
			// to the list) and would change which branch applies.
			bool isImageDoneFocused = imgDone.Focused;
			bool isImageMoveDownFocused = imgMoveDown.Focused;
			bool isImageMoveUpFocused = imgMoveUp.Focused;
			bool isImageBackFocused = imgBack.Focused;
			bool isLvwStopsFocused = lvwStops.Focused;
			bool isBtnSetFocused = btnSet.Focused;
            if (e.KeyChar == '\r' || e.KeyChar == ' ')
			{
				// On the list only Enter acts, as Done. Space there is left to the list's own
				// selection behaviour.
				if (isLvwStopsFocused)
				{
					if(e.KeyChar == '\r')
					{
						imgDone_Click(sender, e);
					}
				}
				else
				{
					if(isImageDoneFocused)
					{
						imgDone_Click(sender, e);
					}
					else
					{
						if(isImageMoveUpFocused)
						{
							imgMoveUp_Click(sender, e);
						}
						else
						{
							if(isImageMoveDownFocused)
							{
								imgMoveDown_Click(sender, e);
							}
							else
							{
								if(isImageBackFocused)
								{
									imgBack_Click(sender, e);
								}
								else
								{
									// Set reacts only to Enter through this path. Space is left to
									// the button's own handling.
									if(isBtnSetFocused)
									{
										if(e.KeyChar == '\r')
										{
											btnSet_Click(sender, e);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Blue text is the only focus cue for Set, since it is a plain button.
		/// </summary>
		private void btnSet_GotFocus(object sender, System.EventArgs e)
		{
			btnSet.ForeColor = System.Drawing.Color.Blue;
		}

		private void btnSet_LostFocus(object sender, System.EventArgs e)
		{
			btnSet.ForeColor = System.Drawing.Color.Black;
		}
		
		/// <summary>
		/// If the list loses focus with nothing selected, both move buttons and menu items are
		/// disabled, so they cannot act on no selection.
		/// </summary>
		private void lvwStops_LostFocus(object sender, System.EventArgs e)
		{
			if(lvwStops.SelectedIndices.Count <=0)
			{
                imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp_disable.gif"));
				imgMoveUp.Enabled = false;
				imgMoveUp.Refresh();
				mnuMoveUp.Enabled = false;
                imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown_disable.gif"));
				imgMoveDown.Refresh();
				imgMoveDown.Enabled = false;
				mnuMoveDown.Enabled = false;
			}
		}
		#endregion
		
		#region Private Functions

		/// <summary>
		/// Fills the visible texts from the Config.gvardrResource lookup, apart from the title and
		/// About menu text, which are set directly. Every key used must exist there.
		/// </summary>
		private void SetLabelValues()
		{
			lblResNewStop.Text = Config.gvardrResource["lblResNewStop"].ToString();
			this.Text = "Route Assistant Europe";
			mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
			mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
			mnuAbout.Text = "About Route Assistant";
			mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
			mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
			mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
			mnuOk.Text = Config.gvardrResource["Okmnu"].ToString();
			mnuMoveUp.Text = Config.gvardrResource["MoveUpmnu"].ToString();
			mnuMoveDown.Text = Config.gvardrResource["MoveDownmnu"].ToString();
			btnSet.Text = Config.gvardrResource["btnSet"].ToString();
			colAddress1.Text = Config.gvardrResource["colAddress1"].ToString();
			colStop.Text = Config.gvardrResource["colStop"].ToString();
			colName.Text = Config.gvardrResource["colName"].ToString();
			// The heading comes from a shared Config value, not from the resource lookup.
			lblSortStops.Text = Config.gvarSortStop;	
		}
		
        /// <summary>
        /// Loads the route's stop file into the list and returns false on any failure, after
        /// disabling the edit controls and showing a message.
        /// </summary>
        private bool FillStops()
        {
            string msg = string.Empty;
            try
            {
                #region XML Processing
                ListViewItem lvwItemStop;
                DataTable dtStops;
                string strFilePath = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";

                XMLParser xmlParser = new XMLParser();
                dtStops = xmlParser.LoadXML(strFilePath, "Stop");

                // A null table means the file could not be loaded. The list stays empty and only
                // Back remains usable.
                if (dtStops == null)
                {
                    DisableControls();
                    msg = Config.gvardrResource["vldFileNotExists"].ToString();
                    MessageBox.Show
                        (msg,
                        Config.gvardrResource["messageBoxTitleError"].ToString(),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }
                // Rebuilding with typed columns makes Number sort numerically. As strings "10"
                // would come before "2", but as Int32 the order is 2, 10.
                DataView dataView = this.CreateDataTable(dtStops);

                // Sort "Number" column
                dataView.Sort = "Number";

                int count = dataView.Count;
                for (int i = 0; i < count; i++)
                {
                    // The item text is the stop ID and becomes sub-item 0. The adds below fill
                    // sub-items 1 to 9 in the same order as the column headers.
                    lvwItemStop = new ListViewItem(dataView[i]["ID"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["Number"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["CustName"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["Addr1"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["CustID"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["Addr2"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["City"].ToString());
                    lvwItemStop.SubItems.Add(dataView[i]["Zip"].ToString());
                    // The number is stored twice: sub-item 1 is edited as rows move, and this copy
                    // in the old-number column stays fixed for the save comparison.
                    lvwItemStop.SubItems.Add(dataView[i]["Number"].ToString());
                    // New number starts empty, so rows that were never moved or set are skipped
                    // when saving.
                    lvwItemStop.SubItems.Add(String.Empty);
                    lvwStops.Items.Add(lvwItemStop);
                }
                #endregion

                // Selecting the first row fires SelectedIndexChanged, which fills the labels and
                // disables Move Up.
                if (lvwStops.Items.Count > 0)
                {
                    lvwStops.Focus();
                    lvwStops.Items[0].Selected = true;
                    lvwStops.Items[0].Focused = true;
                }

                return true;
            }
            catch (FormatException ex)
            {
                msg = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";


                new CustomException("PPCApp.frmSortStops.FillStops", ex.Message, ex.StackTrace, msg);
                DisableControls();
                MessageBox.Show
                    (msg,
                    Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (XmlException xmlEx)
            {
                msg = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";


                new CustomException("PPCApp.frmSortStops.FillStops", xmlEx.Message, xmlEx.StackTrace, msg);
                DisableControls();
                MessageBox.Show
                    (msg,
                     Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (ArgumentException argEx)
            {
                msg = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";


                new CustomException("PPCApp.frmSortStops.FillStops", argEx.Message, argEx.StackTrace, msg);
                DisableControls();
                MessageBox.Show
                    (msg,
                    Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (Exception ex)
            {
                msg = Config.gvardrResource["vldSortStopErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.FillStops", ex.Message, ex.StackTrace, msg);
                DisableControls();
                MessageBox.Show
                    (msg,
                     Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
        }
		
		/// <summary>
		/// Leaves only Back usable. Done, both moves and Set are disabled, and the text box is made
		/// read-only.
		/// </summary>
		private void DisableControls()
		{
            imgDone.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
			imgDone.Enabled = false;
			imgDone.Refresh();
			mnuOk.Enabled = false;
            imgMoveUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveUp_disable.gif"));
			imgMoveUp.Enabled = false;
			imgMoveUp.Refresh();
			mnuMoveUp.Enabled = false;
            imgMoveDown.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.MoveDown_disable.gif"));
			imgMoveDown.Enabled = false;
			imgMoveDown.Refresh();
			mnuMoveDown.Enabled = false;
			btnSet.Enabled = false;
			txtNewStop.ReadOnly = true;
		}
		
        /// <summary>
        /// Copies the parsed stop rows into a table whose ID and Number columns are Int32 and
        /// returns its default view for sorting. Missing columns or non-numeric values throw to the
        /// caller's handlers.
        /// </summary>
        private DataView CreateDataTable(DataTable dtStops)
        {
            DataView dataView;
            DataTable dataTableSortStops = new DataTable();
            dataTableSortStops.Columns.Add("ID", typeof(System.Int32));
            dataTableSortStops.Columns.Add("Number", typeof(System.Int32));
            dataTableSortStops.Columns.Add("CustName", typeof(System.String));
            dataTableSortStops.Columns.Add("Addr1", typeof(System.String));
            dataTableSortStops.Columns.Add("CustID", typeof(System.String));
            dataTableSortStops.Columns.Add("Addr2", typeof(System.String));
            dataTableSortStops.Columns.Add("City", typeof(System.String));
            dataTableSortStops.Columns.Add("Zip", typeof(System.String));
            
            DataRow dataRowSortStops;
            int count = dtStops.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                dataRowSortStops = dataTableSortStops.NewRow();
                dataRowSortStops[0] = Convert.ToInt32(dtStops.Rows[i]["ID"]);
                dataRowSortStops[1] = Convert.ToInt32(dtStops.Rows[i]["Number"]);
                dataRowSortStops[2] = Convert.ToString(dtStops.Rows[i]["CustName"]);
                dataRowSortStops[3] = Convert.ToString(dtStops.Rows[i]["Addr1"]);
                dataRowSortStops[4] = Convert.ToString(dtStops.Rows[i]["CustID"]);
                dataRowSortStops[5] = Convert.ToString(dtStops.Rows[i]["Addr2"]);
                dataRowSortStops[6] = Convert.ToString(dtStops.Rows[i]["City"]);
                dataRowSortStops[7] = Convert.ToString(dtStops.Rows[i]["Zip"]);
                dataTableSortStops.Rows.Add(dataRowSortStops);
            }
            dataView = dataTableSortStops.DefaultView;
            return dataView;
        }

        /// <summary>
        /// Exchanges the stops in two list rows while each row position keeps its stop number. Each
        /// moved stop gets the number of its new position in both the number and new-number
        /// columns. Example: row 0 is ID 7 number 1 and row 1 is ID 9 number 2. Moving row 1 up
        /// leaves row 0 as ID 9, number 1, new 1, old 2, and row 1 as ID 7, number 2, new 2, old 1.
        /// </summary>
        private void SwapListViewItem(int intSelected, int intNewSelected, ListViewItem lvtSource, ListViewItem lvtDest)
        {
            int i;
            // One slot larger than the sub-item count. Slot 0 holds the item text, and slots
            // 1..Count hold sub-items 0..Count-1.
            string[] strTemp = new string[lvtSource.SubItems.Count + 1];
            strTemp[0] = lvtSource.Text;
            int count = lvtSource.SubItems.Count;
            for (i = 0; i < count; i++)
            {
                strTemp[i + 1] = lvtSource.SubItems[i].Text;
            }
            // The last slot (new number) is overwritten with the destination row's number, the
            // number the source stop takes at its new position.
            strTemp[lvtSource.SubItems.Count] = lvtDest.SubItems[1].Text;
            lvwStops.Items[intSelected].Text = lvtDest.Text;

            int count1 = lvtDest.SubItems.Count;
            for (i = 0; i < count1; i++)
            {
                lvwStops.Items[intSelected].SubItems[i].Text = lvtDest.SubItems[i].Text;
            }

            // Row intSelected now holds the destination stop. Its number and new-number cells take
            // the source row's original number, kept in strTemp[2].
            lvwStops.Items[intSelected].SubItems[lvtSource.SubItems.Count - 1].Text = strTemp[2];
            lvwStops.Items[intSelected].SubItems[1].Text = strTemp[2];
            // strTemp[2] (source number) is replaced by the destination number before the copy
            // back, so the source stop takes the number of the row it moves into.
            strTemp[2] = lvtDest.SubItems[1].Text;

            lvwStops.Items[intNewSelected].Text = strTemp[0];

            for (i = 0; i < count; i++)
            {
                lvwStops.Items[intNewSelected].SubItems[i].Text = strTemp[i + 1];
            }
        }
		
		/// <summary>
		/// Returns true, after a warning box, if any row other than intSelected already shows
		/// strTxt as its stop number. The comparison is on text, so "07" and "7" count as
		/// different.
		/// </summary>
		private bool HasDuplicateStopNo(int intSelected, string strTxt)
		{
            int count = lvwStops.Items.Count;
            for (int i = 0; i < count; i++)
            {
                if (i != intSelected && strTxt == lvwStops.Items[i].SubItems[1].Text)
                {
                    MessageBox.Show
                        (Config.gvardrResource["vldDuplicateStopErr"].ToString(),
                        Config.gvardrResource["messageBoxTitleWarning"].ToString(),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1);
                    return true;
                }
            }
			return false;
		}
		
		/// <summary>
		/// Swaps the selected row with the one above and keeps that stop selected. Returns false
		/// with no change at the top row, with no selection, or on a duplicate number.
		/// </summary>
		private bool MoveStopUp()
		{
			try
			{
				if(lvwStops.SelectedIndices.Count<=0)
				{
					return false;
				}
				int intSelected = lvwStops.SelectedIndices[0];
				if(intSelected <= 0) 
				{
					return false;
				}
				ListViewItem lvwStop1 = lvwStops.Items[intSelected];
				ListViewItem lvwStop2 = lvwStops.Items[intSelected-1];
				// The selected row's own number is checked against every other row. If another row
				// shares it, the move is refused.
				if(HasDuplicateStopNo(intSelected, lvwStops.Items[intSelected].SubItems[1].Text))
				{
					lvwStops.Focus();
					return false;
				}
				SwapListViewItem(intSelected, intSelected-1, lvwStop1, lvwStop2);
				lvwStops.Focus();
				lvwStops.Items[intSelected-1].Selected = true;
				lvwStops.Items[intSelected-1].Focused = true;
				// Only a completed swap marks the form as changed.
				blnChangeMade = true;
				return true;
			}
			catch(Exception ex)
			{
				string msg = Config.gvardrResource["vldSortStopErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.MoveStopUp", ex.Message, ex.StackTrace, msg);
				MessageBox.Show
				    (msg,
				    Config.gvardrResource["messageBoxTitleError"].ToString(),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Exclamation,
				    MessageBoxDefaultButton.Button1);
				return false;
			}
		}
		
		/// <summary>
		/// Mirrors MoveStopUp: swaps with the row below, and the last row (Count-1) cannot move.
		/// </summary>
		private bool MoveStopDown()
		{
			try
			{
				if(lvwStops.SelectedIndices.Count<=0)
				{
					return false;
				}
				int intSelected = lvwStops.SelectedIndices[0];
				if(intSelected >= (lvwStops.Items.Count-1)) 
				{
					return false;
				}
				ListViewItem lvwStop1 = lvwStops.Items[intSelected];
				ListViewItem lvwStop2 = lvwStops.Items[intSelected+1];
				if(HasDuplicateStopNo(intSelected, lvwStops.Items[intSelected].SubItems[1].Text))
				{
					lvwStops.Focus();
					return false;
				}
				SwapListViewItem(intSelected, intSelected+1, lvwStop1, lvwStop2);
				lvwStops.Focus();
				lvwStops.Items[intSelected+1].Selected = true;
				lvwStops.Items[intSelected+1].Focused = true;
				blnChangeMade = true;
				return true;
			}
			catch(Exception ex)
			{
				string msg = Config.gvardrResource["vldSortStopErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.MoveStopDown", ex.Message, ex.StackTrace, msg);
				MessageBox.Show
				    (msg,
				    
                        Config.gvardrResource["messageBoxTitleError"].ToString(),
				    MessageBoxButtons.OK,
				    MessageBoxIcon.Exclamation,
				    MessageBoxDefaultButton.Button1);
				return false;
			}
		}
		
		/// <summary>
		/// Gives the selected stop the typed number and moves it to where that number sorts. A new
		/// item carrying the number replaces the old row: it is inserted at intInsert, the old row
		/// is removed at intSwap2, and the row at intSwap1 is selected. For rows numbered
		/// 10,20,30,40,50, setting the fourth row (40) to 15 gives intInsert 1 and intSwap2 4:
		/// insert at 1, remove the old row now at 4, select row 1.
		/// </summary>
		private bool SetNewStopNo()
		{
            try
            {
                // Parsed before the checks, so an unparsable value goes straight to the catch and
                // its error message.
                int newValue = Convert.ToInt32(txtNewStop.Text);
                int intSwap1 = 0, intSwap2 = 0, intInsert = 0;
                if (lvwStops.SelectedIndices.Count <= 0) 
                {
                    return false;
                }
                int intSelected = lvwStops.SelectedIndices[0];
                int subItemCount = lvwStops.Items[intSelected].SubItems.Count;
                string[] str = new string[subItemCount + 1];

                // The typed number may equal the selected row's own number, but not any other
                // row's number.
                if (HasDuplicateStopNo(intSelected, txtNewStop.Text))
                {
                    txtNewStop.Focus();
                    return false;
                }
                int intOldStopNo = Convert.ToInt32(lvwStops.Items[intSelected].SubItems[1].Text);
                str[0] = lvwStops.Items[intSelected].Text;

                for (int j = 0; j < subItemCount; j++)
                {
                    str[j + 1] = lvwStops.Items[intSelected].SubItems[j].Text;
                }
                
                // A number at or below the first row's number goes to the top. The old row moves
                // down one when the new item is inserted, so it is removed at intSelected + 1.
                if (newValue <= Convert.ToInt32(lvwStops.Items[0].SubItems[1].Text))
                {
                    intInsert = 0;
                    intSwap2 = intSelected + 1;
                }
                else
                {
                    // A number at or above the last row's number is appended. Inserting after the
                    // old row leaves its index unchanged, so it is removed at intSelected.
                    if (newValue >= Convert.ToInt32(lvwStops.Items[lvwStops.Items.Count - 1].SubItems[1].Text))
                    {
                        intInsert = lvwStops.Items.Count;
                        intSwap2 = intSelected;
                    }
                    else
                    {
                        int itemCount = lvwStops.Items.Count;
                        // Searches for adjacent rows i and i+1 whose numbers bracket the new
                        // value. Rows that do not match leave the fallback below: insert at the
                        // selected index and remove the old row at intSelected + 1, which replaces
                        // it in place. For rows 10,20,30, setting row 1 (20) to 25 finds no
                        // bracket outside row 1 and stays in place.
                        for (int i = 0; i <= itemCount - 2; i++)
                        {
                            if (intSelected != i && newValue >= Convert.ToInt32(lvwStops.Items[i].SubItems[1].Text) && newValue <= Convert.ToInt32(lvwStops.Items[i + 1].SubItems[1].Text))
                            {
                                intInsert = i + 1;
                                intSwap2 = intSelected + 1;
                                if (intSelected == 0)
                                {
                                    intSwap2 = 0;
                                    break;
                                }
                                // When the insert point is below the old row, the insert does not
                                // shift the old row, so it is removed at its own index.
                                if (intSelected < intInsert)
                                {
                                    intSwap2 = intSelected;
                                }
                                break;
                            }
                            else if (i == 0 && newValue >= Convert.ToInt32(lvwStops.Items[i].SubItems[1].Text) && newValue <= Convert.ToInt32(lvwStops.Items[i + 1].SubItems[1].Text))
                            {
                                // The top row set to a value between its own number and the next
                                // one: both indices stay 0. The later adjustment then inserts at 1
                                // and removes row 0, replacing it in place. For example 10 set to
                                // 15 with 20 next.
                                if (intSelected == i)
                                {
                                    intInsert = intSelected;
                                    intSwap2 = intSelected;

                                    break;
                                }
                            }
                            else
                            {
                                intInsert = intSelected;
                                intSwap2 = intSelected + 1;
                            }
                        }
                    }
                }
                // The replacement keeps the stop ID and carries the new number in sub-item 1.
                // Sub-items 2 through Count-2 (name up to the old number) are copied, and the new
                // number is added again as the last sub-item.
                ListViewItem lvItem = new ListViewItem(lvwStops.Items[intSelected].Text);
                lvItem.SubItems.Add(txtNewStop.Text);
                int subItemCount1 = lvwStops.Items[intSelected].SubItems.Count;
                for (int j = 2; j <= subItemCount1 - 2; j++)
                {
                    lvItem.SubItems.Add(lvwStops.Items[intSelected].SubItems[j].Text);
                }
                intSwap1 = intInsert;
                // At the top, if the old number is not above the new one, the item goes in after
                // row 0 so that removing index 0 drops the original. Selection stays on row 0.
                if (intInsert == 0 && intOldStopNo <= newValue)
                {
                    intInsert += 1;
                    intSwap1 = 0;
                }
                lvItem.SubItems.Add(txtNewStop.Text);
                // The insert comes before the removal. Both intInsert and intSwap2 were computed
                // against the list before any change.
                lvwStops.Items.Insert(intInsert, lvItem);
                lvwStops.Items.RemoveAt(intSwap2);
                // After appending, intInsert equals the old count, which is past the end once a
                // row is removed, so selection moves to the last row.
                if (intInsert >= lvwStops.Items.Count)
                {
                    intSwap1 = lvwStops.Items.Count - 1;
                }
                lvwStops.Items[intSwap1].Focused = true;
                lvwStops.Items[intSwap1].Selected = true;
                lvwStops.Focus();
                txtNewStop.Text = "";
                blnChangeMade = true;
                return true;
            }
            catch (Exception ex)
            {
                string msg = Config.gvardrResource["vldSortStopErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.SetNewStopNo", ex.Message, ex.StackTrace, msg);
                MessageBox.Show
                    (msg,
                    Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
        }

		/// <summary>
		/// Writes pending changes. Returns true when nothing changed or the save succeeded, and
		/// false for an empty list, a failed write, or Cancel. With blnShowMsg false the prompt is
		/// skipped and the Yes path runs.
		/// </summary>
		private bool SaveData(bool blnShowMsg)
		{
			try
			{
				if(!blnChangeMade)
				{
					return true;
				}
				string msg = Config.gvardrResource["vldSortStopSaveAlert"].ToString();    
				DialogResult result = DialogResult.Yes;
				// Both writers read the sub-item count from Items[0], so an empty list is stopped
				// here before they run.
				if(lvwStops.Items.Count <= 0)
				{
					msg = Config.gvardrResource["vldSortStopNoData"].ToString();    
					MessageBox.Show
						(msg,
						Config.gvardrResource["messageBoxTitle"].ToString(),
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk,
						MessageBoxDefaultButton.Button1);
					return false;
				}
				// The prompt defaults to Yes. When no prompt is shown, result keeps its initial
				// Yes.
				if(blnShowMsg)
				{
					result = MessageBox.Show
						(msg,
						Config.gvardrResource["messageBoxTitleConfirm"].ToString(),
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button1);
				}
				if(result == DialogResult.Yes)
				{
					// Yes writes the transactions with code 6 and then the numbers. Because of the
					// short-circuit, a failed transaction write skips updating the stop file.
					if(CreateSortStopTransaction(0) && SaveNewStopNos())
					{
                        return true;
					}
					msg = Config.gvardrResource["vldSaveErr"].ToString();    
					MessageBox.Show
					    (msg,
                        Config.gvardrResource["messageBoxTitleError"].ToString(),
					    MessageBoxButtons.OK,
					    MessageBoxIcon.Exclamation,
					    MessageBoxDefaultButton.Button1);
					return false;
				}
				else if(result == DialogResult.No)
				{
					// No writes the transactions with code 11, and a failure there does not stop
					// the stop-file update. Cancel falls through and returns false.
					CreateSortStopTransaction(1);
					if(!SaveNewStopNos())
					{
						msg = Config.gvardrResource["vldSaveErr"].ToString();    
						MessageBox.Show
						    (msg,
						    Config.gvardrResource["messageBoxTitleError"].ToString(),
						    MessageBoxButtons.OK,
						    MessageBoxIcon.Exclamation,
						    MessageBoxDefaultButton.Button1);
						return false;
					}
                    return true;
                }
				return false;
			}
			catch(Exception ex)
			{
                new CustomException("PPCApp.frmSortStops.SaveData", ex.Message, ex.StackTrace, string.Empty);
				return false;
			}
		}
		
        /// <summary>
        /// Appends a line to the route's StopTransactions file in the Work folder for each changed
        /// stop. The fields are the code, the stop ID and the stop's current number. The code is 11
        /// when permanent is above 0, otherwise 6. It returns false and shows a message if any
        /// write throws, and lines already written stay in the file.
        /// </summary>
        private bool CreateSortStopTransaction(int permanent)
        {
            XMLParser xmlParser;
            int len;
            string strFileName, columnName, columnValue;
            int i, count;

            try
            {
                xmlParser = new XMLParser();
                // Index of the new-number sub-item (9 for the ten-column layout). The one before
                // it holds the old number.
                len = lvwStops.Items[0].SubItems.Count - 1;
                strFileName = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_") + Config.gvarROUTE_ID + ".xml";
                columnName = "ID~StopID~NewStopNr";
                columnValue = string.Empty;

                count = lvwStops.Items.Count;
                for (i = 0; i < count; i++)
                {
                    // A row counts as changed only if its new-number cell was filled and differs
                    // from the loaded number. A stop moved back to its original number writes
                    // nothing.
                    if (lvwStops.Items[i].SubItems[len].Text != "" && lvwStops.Items[i].SubItems[len].Text != lvwStops.Items[i].SubItems[len - 1].Text)
                    {
                        if (permanent > 0)
                        {
                            columnValue = "11~" + lvwStops.Items[i].Text + '~' + lvwStops.Items[i].SubItems[1].Text;
                        }
                        else
                        {
                            columnValue = "6~" + lvwStops.Items[i].Text + '~' + lvwStops.Items[i].SubItems[1].Text;
                        }
                        xmlParser.WriteTransaction(strFileName, columnName, columnValue);
                    }
                }
                xmlParser = null;
                return true;
            }
            catch (Exception ex)
            {
                string msg = Config.gvardrResource["vldSaveErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.CreateSortStopTransaction", ex.Message, ex.StackTrace, msg);
                MessageBox.Show
                    (msg,
                    Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Updates the Number field of each changed stop in the route's Stops file, matched by ID,
        /// using the same changed-row test as the transaction writer. It stops at the first update
        /// that reports failure, and earlier rows stay updated.
        /// </summary>
        private bool SaveNewStopNos()
        {
            XMLParser xmlParser;
            int len;
            int i, count;
            string strFilePath, columnName, strID, value;

            try
            {
                xmlParser = new XMLParser();
                len = lvwStops.Items[0].SubItems.Count - 1;
                strFilePath = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";
                columnName = "ID";
                strID = string.Empty;
                value = string.Empty;
                count = lvwStops.Items.Count;
                for (i = 0; i < count; i++)
                {
                    if (lvwStops.Items[i].SubItems[len].Text != "" && lvwStops.Items[i].SubItems[len].Text != lvwStops.Items[i].SubItems[len - 1].Text)
                    {
                        strID = lvwStops.Items[i].Text;
                        value = lvwStops.Items[i].SubItems[1].Text;
                        // A false return from UpdateXML is reported with the read-only file
                        // message.
                        if (!xmlParser.UpdateXML(strFilePath, "Stop", columnName, strID, "Number", value))
                            {
                                MessageBox.Show
                                    (Config.gvardrResource["vldFileReadOnly"].ToString(),
                                    Config.gvardrResource["messageBoxTitleWarning"].ToString(),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation,
                                    MessageBoxDefaultButton.Button1);
                            return false;
                        }
                    }
                }
                xmlParser = null;
                return true;
            }
            catch (Exception ex)
            {
                string msg = Config.gvardrResource["vldSaveErr"].ToString();    
                new CustomException("PPCApp.frmSortStops.SaveNewStopNos", ex.Message, ex.StackTrace, msg);
                MessageBox.Show
                    (msg,
                    Config.gvardrResource["messageBoxTitleError"].ToString(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
        }
        
        /// <summary>
        /// Narrows column intColNo by 13 pixels when there are more than intDisplayCnt items. As
        /// called from load, Name goes from 100 to 87 once there are seven or more stops. It runs
        /// only once, after FillStops.
        /// </summary>
        private void SetGridWidth(int intDisplayCnt, int intColNo)
		{
			// column 'Stop ID', 'Stop', 'Name', 'Address', 'CustID', 'Stop Address2', 'Stop City', 'Zip', 'OldStopNo', 'NewStopNo'  
			int itemCnt = lvwStops.Items.Count;
			if(itemCnt > intDisplayCnt)
			{
				lvwStops.Columns[intColNo].Width = lvwStops.Columns[intColNo].Width-13;
				lvwStops.Refresh();
			}
		}
		
        private void SetTabIndex()
		{
			this.lvwStops.TabIndex = 1;
			this.txtNewStop.TabIndex = 2;
			this.btnSet.TabIndex = 3;
			this.imgDone.TabIndex = 4;
			this.imgMoveUp.TabIndex = 5;
			this.imgMoveDown.TabIndex = 6;
			this.imgBack.TabIndex = 7;
		}

        /// <summary>
        /// The same platform split as in load: Windows CE resizes the form around the keyboard, and
        /// other platforms show or hide scroll bars over pnlMain.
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
                    pResizeScrollBar();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, with the InputSip resource text as the message.
                new CustomException("PPCApp.frmSortStops.pnlInput_EnabledChanged", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }		

		/// <summary>
		/// Lays pnlMain out under manual scroll bars for the keyboard state. The form is shorter
		/// while the keyboard is up, so the panel becomes scrollable, and the bars are hidden
		/// otherwise. The panel is then placed at the current scroll offsets.
		/// </summary>
		private void pResizeScrollBar()
		{
            pnlMain.Width = 256;
            pnlMain.Height = 272;
            vScrollBar.Visible = false;
            hScrollBar.Visible = false;
            // With the keyboard up: vertical bar 188 high, range 272 - 188 + 17 = 101, panel width
            // 256 - 16 = 240.
            if (pnlInput.Enabled)		// SIP is visible
			{
                vScrollBar.Height = 188;
                hScrollBar.Width = 223;
                vScrollBar.Maximum = pnlMain.Height-188+17;
				vScrollBar.Visible = true;
				hScrollBar.Visible = true;
				vScrollBar.BringToFront();
				hScrollBar.BringToFront();
				pnlMain.Width = pnlMain.Width-vScrollBar.Width; 
			}
			else		// SIP is not visible
			{
				vScrollBar.Visible = false;
				hScrollBar.Visible = false;
				vScrollBar.Height = 268;
				vScrollBar.Maximum = pnlMain.Height-268;
				vScrollBar.SendToBack();
				hScrollBar.SendToBack();
				pnlMain.Width = pnlMain.Width+vScrollBar.Width; 
			}
            // LargeChange becomes range + 1 and Maximum 2 * LargeChange - 2. A scroll bar's top
            // value is Maximum - LargeChange + 1, so with the keyboard up LargeChange is 102,
            // Maximum 202, and the panel scrolls exactly 202 - 102 + 1 = 101 pixels.
            vScrollBar.LargeChange = (vScrollBar.Maximum / 1) + 1;
            vScrollBar.Maximum = vScrollBar.LargeChange * 2 - 2;
            hScrollBar.Maximum = 65;
            // With the panel 240 wide this gives LargeChange 49, so the horizontal bar reaches 65
            // - 49 + 1 = 17 pixels.
            hScrollBar.LargeChange = pnlMain.Width-191;
			hScrollBar.Left = 0;
            hScrollBar.Top = 171;
			// Negative offsets move the panel up and left by the scroll amounts, the same rule the
			// ValueChanged handlers apply.
			pnlMain.Top = -vScrollBar.Value;
			pnlMain.Left = -hScrollBar.Value;
		}

		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// A value of 30 puts the panel's top at -30, so its content shifts up 30 pixels inside
			// the form.
			pnlMain.Top = -vScrollBar.Value;
		}
		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			pnlMain.Left = -hScrollBar.Value;
        }

        /// <summary>
        /// Shrinks the form so it ends above the input panel, at the height of the visible desktop.
        /// </summary>
        private void CallSIP()
        {
            VisibleRect = pnlInput.VisibleDesktop;
            // When the panel is disabled, the form goes back to the screen height captured in the
            // constructor.
            if (!pnlInput.Enabled)
            {
                this.Height = PanelOriginalHeight;
            }
            else
            {
                this.Height = VisibleRect.Height;
            }
        }
		#endregion
	}
}
