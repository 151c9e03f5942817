/*
 * Shows one customer's weekly business hours and break time on a small form, reading them from a
 * per-customer XML file. The constructor builds the designer controls, then adds a grey bottom
 * panel holding an image back button. On load, labels first get resource texts and then the times
 * from the file's DataSet, with the break and Sunday rows hidden when their times are blank. Every
 * change to the input panel re-lays out the form: when Constants.isWINCE is set, the form height
 * follows the visible desktop; otherwise two scroll bars move pnlMain by negative offsets. The
 * back button, the Back menu and the Escape key close the form, and Exit ends the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.ComponentModel;
using System.Reflection;
using PELSANIA.TorreVan.PPC.Components;
using System.Data;
using OpenNETCF.Net;
using PELSANIA.TorreVan.ClientComponents.PPC;
namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Apart from the back button, the form is read-only: day names on the left, then start time, a
	/// "-" label and end time for each row.
	/// </summary>
	public class frmBuisnesshours : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so the designer does not
        /// know about it.
        /// </summary>
        private ImageButton imgBack;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.MainMenu mnuStartScreen;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuback;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Label lblResBusinessHours;
		private System.Windows.Forms.Label lblbreakEndTime;
		private System.Windows.Forms.Label lblbreakStartTime;
		private System.Windows.Forms.Label lblResBreak;
		private System.Windows.Forms.Label lblResSunDay;
		private System.Windows.Forms.Label lblSatEndTime;
		private System.Windows.Forms.Label lblSatStartTime;
		private System.Windows.Forms.Label lblresSaturDay;
		private System.Windows.Forms.Label lblFriEndTime;
		private System.Windows.Forms.Label lblFriStartTime;
		private System.Windows.Forms.Label lblThuEndTime;
		private System.Windows.Forms.Label lblThuStartTime;
		private System.Windows.Forms.Label lblResThursDay;
		private System.Windows.Forms.Label lblWedEndTime;
		private System.Windows.Forms.Label lblWedStartTime;
		private System.Windows.Forms.Label lblResWednesDay;
		private System.Windows.Forms.Label lblTueEndTime;
		private System.Windows.Forms.Label lblTueStartTime;
		private System.Windows.Forms.Label lblResTuesDay;
		private System.Windows.Forms.Label lblMonEndTime;
		private System.Windows.Forms.Label lblMonStartTime;
		private System.Windows.Forms.Label lblresMonday;
		private System.Windows.Forms.Label lblResFriDay;
		private System.Windows.Forms.Label lblSunEndTime;
		private System.Windows.Forms.Label lblSunStartTime;
		/// <summary>
		/// Both scroll bars are shown and sized only by pResizeScrollBar, which runs only on the
		/// non-CE layout.
		/// </summary>
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;
		/// <summary>
		/// The soft input panel. Its Enabled state decides the layout in pResizeScrollBar and
		/// CallSIP, and it is disposed in Dispose, in Closing and in imgBack_Click.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
		private System.Windows.Forms.Label lblSep3;
		private System.Windows.Forms.Label lblSep2;
		private System.Windows.Forms.Label lblSep1;
		private System.Windows.Forms.Label lblSep6;
		private System.Windows.Forms.Label lblSep5;
		private System.Windows.Forms.Label lblSep4;
		private System.Windows.Forms.Label lblSep7;
		private System.Windows.Forms.Label lblSep8;
		/// <summary>
		/// Created in the constructor and parented to pnlMain, so it scrolls together with the
		/// labels.
		/// </summary>
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlCustomerName;
		private System.Windows.Forms.MenuItem mnuSep1;
		private System.Windows.Forms.Label lblCustomerName;

		/// <summary>
		/// Each day row puts its name at x≈7, start time at x=121, separator at x≈162 and end time
		/// at x≈178, with rows about 15 pixels apart. On CE pnlMain starts 26 pixels lower. The
		/// menu texts are left empty here and filled by SetLabelValues.
		/// </summary>
		private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblSep7 = new System.Windows.Forms.Label();
            this.lblSunEndTime = new System.Windows.Forms.Label();
            this.lblSunStartTime = new System.Windows.Forms.Label();
            this.lblSep8 = new System.Windows.Forms.Label();
            this.lblbreakEndTime = new System.Windows.Forms.Label();
            this.lblbreakStartTime = new System.Windows.Forms.Label();
            this.lblResBreak = new System.Windows.Forms.Label();
            this.lblResSunDay = new System.Windows.Forms.Label();
            this.lblSep6 = new System.Windows.Forms.Label();
            this.lblSatEndTime = new System.Windows.Forms.Label();
            this.lblSatStartTime = new System.Windows.Forms.Label();
            this.lblresSaturDay = new System.Windows.Forms.Label();
            this.lblSep5 = new System.Windows.Forms.Label();
            this.lblFriEndTime = new System.Windows.Forms.Label();
            this.lblFriStartTime = new System.Windows.Forms.Label();
            this.lblResFriDay = new System.Windows.Forms.Label();
            this.lblSep4 = new System.Windows.Forms.Label();
            this.lblThuEndTime = new System.Windows.Forms.Label();
            this.lblThuStartTime = new System.Windows.Forms.Label();
            this.lblResThursDay = new System.Windows.Forms.Label();
            this.lblWedEndTime = new System.Windows.Forms.Label();
            this.lblSep3 = new System.Windows.Forms.Label();
            this.lblWedStartTime = new System.Windows.Forms.Label();
            this.lblResWednesDay = new System.Windows.Forms.Label();
            this.lblSep2 = new System.Windows.Forms.Label();
            this.lblTueEndTime = new System.Windows.Forms.Label();
            this.lblTueStartTime = new System.Windows.Forms.Label();
            this.lblResTuesDay = new System.Windows.Forms.Label();
            this.lblMonEndTime = new System.Windows.Forms.Label();
            this.lblSep1 = new System.Windows.Forms.Label();
            this.lblMonStartTime = new System.Windows.Forms.Label();
            this.lblResBusinessHours = new System.Windows.Forms.Label();
            this.lblresMonday = new System.Windows.Forms.Label();
            this.pnlCustomerName = new System.Windows.Forms.Panel();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.mnuStartScreen = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuback = new System.Windows.Forms.MenuItem();
            this.mnuSep1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlCustomerName.SuspendLayout();
            this.SuspendLayout();
            // 
            // frmBuisnesshours
            // 
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.hScrollBar);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblSep7);
            this.pnlMain.Controls.Add(this.lblSunEndTime);
            this.pnlMain.Controls.Add(this.lblSunStartTime);
            this.pnlMain.Controls.Add(this.lblSep8);
            this.pnlMain.Controls.Add(this.lblbreakEndTime);
            this.pnlMain.Controls.Add(this.lblbreakStartTime);
            this.pnlMain.Controls.Add(this.lblResBreak);
            this.pnlMain.Controls.Add(this.lblResSunDay);
            this.pnlMain.Controls.Add(this.lblSep6);
            this.pnlMain.Controls.Add(this.lblSatEndTime);
            this.pnlMain.Controls.Add(this.lblSatStartTime);
            this.pnlMain.Controls.Add(this.lblresSaturDay);
            this.pnlMain.Controls.Add(this.lblSep5);
            this.pnlMain.Controls.Add(this.lblFriEndTime);
            this.pnlMain.Controls.Add(this.lblFriStartTime);
            this.pnlMain.Controls.Add(this.lblResFriDay);
            this.pnlMain.Controls.Add(this.lblSep4);
            this.pnlMain.Controls.Add(this.lblThuEndTime);
            this.pnlMain.Controls.Add(this.lblThuStartTime);
            this.pnlMain.Controls.Add(this.lblResThursDay);
            this.pnlMain.Controls.Add(this.lblWedEndTime);
            this.pnlMain.Controls.Add(this.lblSep3);
            this.pnlMain.Controls.Add(this.lblWedStartTime);
            this.pnlMain.Controls.Add(this.lblResWednesDay);
            this.pnlMain.Controls.Add(this.lblSep2);
            this.pnlMain.Controls.Add(this.lblTueEndTime);
            this.pnlMain.Controls.Add(this.lblTueStartTime);
            this.pnlMain.Controls.Add(this.lblResTuesDay);
            this.pnlMain.Controls.Add(this.lblMonEndTime);
            this.pnlMain.Controls.Add(this.lblSep1);
            this.pnlMain.Controls.Add(this.lblMonStartTime);
            this.pnlMain.Controls.Add(this.lblResBusinessHours);
            this.pnlMain.Controls.Add(this.lblresMonday);
            this.pnlMain.Controls.Add(this.pnlCustomerName);
            this.pnlMain.BackColor = System.Drawing.Color.White;
            if (PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 26, 240, 268);
            else
            this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 268);
            this.pnlMain.Name = "pnlMain";
            this.lblSep7.Bounds = new System.Drawing.Rectangle(163, 156, 8, 20);
            this.lblSep7.Name = "lblSep7";
            this.lblSep7.Text = "-";
            this.lblSunEndTime.Bounds = new System.Drawing.Rectangle(178, 156, 40, 20);
            this.lblSunEndTime.Name = "lblSunEndTime";
            this.lblSunStartTime.Bounds = new System.Drawing.Rectangle(121, 156, 40, 20);
            this.lblSunStartTime.Name = "lblSunStartTime";
            this.lblSep8.Bounds = new System.Drawing.Rectangle(168, 200, 8, 20);
            this.lblSep8.Name = "lblSep8";
            this.lblSep8.Text = "-";
            this.lblbreakEndTime.Bounds = new System.Drawing.Rectangle(178, 200, 40, 20);
            this.lblbreakEndTime.Name = "lblbreakEndTime";
            this.lblbreakStartTime.Bounds = new System.Drawing.Rectangle(121, 200, 40, 20);
            this.lblbreakStartTime.Name = "lblbreakStartTime";
            this.lblResBreak.Bounds = new System.Drawing.Rectangle(8, 200, 109, 20);
            this.lblResBreak.Name = "lblResBreak";
            this.lblResSunDay.Bounds = new System.Drawing.Rectangle(8, 156, 109, 20);
            this.lblResSunDay.Name = "lblResSunDay";
            this.lblSep6.Bounds = new System.Drawing.Rectangle(163, 132, 8, 20);
            this.lblSep6.Name = "lblSep6";
            this.lblSep6.Text = "-";
            this.lblSatEndTime.Bounds = new System.Drawing.Rectangle(178, 132, 40, 20);
            this.lblSatEndTime.Name = "lblSatEndTime";
            this.lblSatStartTime.Bounds = new System.Drawing.Rectangle(121, 133, 40, 20);
            this.lblSatStartTime.Name = "lblSatStartTime";
            this.lblresSaturDay.Bounds = new System.Drawing.Rectangle(7, 135, 109, 20);
            this.lblresSaturDay.Name = "lblresSaturDay";
            this.lblSep5.Bounds = new System.Drawing.Rectangle(163, 117, 8, 20);
            this.lblSep5.Name = "lblSep5";
            this.lblSep5.Text = "-";
            this.lblFriEndTime.Bounds = new System.Drawing.Rectangle(178, 117, 40, 20);
            this.lblFriEndTime.Name = "lblFriEndTime";
            this.lblFriStartTime.Bounds = new System.Drawing.Rectangle(121, 118, 40, 20);
            this.lblFriStartTime.Name = "lblFriStartTime";
            this.lblResFriDay.Bounds = new System.Drawing.Rectangle(8, 120, 109, 20);
            this.lblResFriDay.Name = "lblResFriDay";
            this.lblSep4.Bounds = new System.Drawing.Rectangle(163, 102, 8, 20);
            this.lblSep4.Name = "lblSep4";
            this.lblSep4.Text = "-";
            this.lblThuEndTime.Bounds = new System.Drawing.Rectangle(178, 103, 40, 20);
            this.lblThuEndTime.Name = "lblThuEndTime";
            this.lblThuStartTime.Bounds = new System.Drawing.Rectangle(121, 103, 40, 20);
            this.lblThuStartTime.Name = "lblThuStartTime";
            this.lblResThursDay.Bounds = new System.Drawing.Rectangle(7, 105, 109, 20);
            this.lblResThursDay.Name = "lblResThursDay";
            this.lblWedEndTime.Bounds = new System.Drawing.Rectangle(177, 88, 40, 20);
            this.lblWedEndTime.Name = "lblWedEndTime";
            this.lblSep3.Bounds = new System.Drawing.Rectangle(162, 87, 8, 20);
            this.lblSep3.Name = "lblSep3";
            this.lblSep3.Text = "-";
            this.lblWedStartTime.Bounds = new System.Drawing.Rectangle(121, 89, 40, 20);
            this.lblWedStartTime.Name = "lblWedStartTime";
            this.lblResWednesDay.Bounds = new System.Drawing.Rectangle(7, 90, 109, 19);
            this.lblResWednesDay.Name = "lblResWednesDay";
            this.lblSep2.Bounds = new System.Drawing.Rectangle(162, 73, 8, 20);
            this.lblSep2.Name = "lblSep2";
            this.lblSep2.Text = "-";
            this.lblTueEndTime.Bounds = new System.Drawing.Rectangle(178, 75, 40, 20);
            this.lblTueEndTime.Name = "lblTueEndTime";
            this.lblTueStartTime.Bounds = new System.Drawing.Rectangle(121, 75, 40, 20);
            this.lblTueStartTime.Name = "lblTueStartTime";
            this.lblResTuesDay.Bounds = new System.Drawing.Rectangle(6, 75, 109, 20);
            this.lblResTuesDay.Name = "lblResTuesDay";
            this.lblMonEndTime.Bounds = new System.Drawing.Rectangle(178, 61, 40, 20);
            this.lblMonEndTime.Name = "lblMonEndTime";
            this.lblSep1.Bounds = new System.Drawing.Rectangle(162, 60, 8, 20);
            this.lblSep1.Name = "lblSep1";
            this.lblSep1.Text = "-";
            this.lblMonStartTime.Bounds = new System.Drawing.Rectangle(121, 61, 40, 20);
            this.lblMonStartTime.Name = "lblMonStartTime";
            this.lblResBusinessHours.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblResBusinessHours.Bounds = new System.Drawing.Rectangle(3, 32, 231, 20);
            this.lblResBusinessHours.Name = "lblResBusinessHours";
            this.lblResBusinessHours.Text = "Business Hours";
            this.lblresMonday.Bounds = new System.Drawing.Rectangle(7, 61, 109, 19);
            this.lblresMonday.Name = "lblresMonday";
            // 
            // pnlCustomerName
            // 
            this.pnlCustomerName.BackColor = System.Drawing.Color.Gray;
            this.pnlCustomerName.Controls.Add(this.lblCustomerName);
            this.pnlCustomerName.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlCustomerName.Name = "pnlCustomerName";
            this.lblCustomerName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCustomerName.ForeColor = System.Drawing.Color.White;
            this.lblCustomerName.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Text = "<Customer Name>";
            this.lblCustomerName.TextAlign = ContentAlignment.TopCenter;
            // 
            // mnuAbout
            // 
            this.mnuAbout.Text = "";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuStartScreen
            // 
            this.mnuStartScreen.MenuItems.Add(this.mnuApp);
            this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
            // 
            // mnuApp
            // 
            this.mnuApp.MenuItems.Add(this.mnuback);
            this.mnuApp.MenuItems.Add(this.mnuSep1);
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text = "";
            // 
            // mnuback
            // 
            this.mnuback.Text = "";
            this.mnuback.Click += new System.EventHandler(this.mnuback_Click);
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
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuHelp.Text = "";
            // 
            // hScrollBar
            // 
            this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 236, 17);
            this.hScrollBar.Maximum = 91;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.TabIndex = 2;
            this.hScrollBar.Visible = false;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // vScrollBar
            // 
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
            // frmBuisnesshours
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            if (PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
            {
                this.ClientSize = new System.Drawing.Size(240, 298);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.AutoScroll = true;
            }
            else
            {
                this.ClientSize = new System.Drawing.Size(240, 272);
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                AutoScroll = false;
            }
            
            this.ControlBox = false;
            this.KeyPreview = true;
            this.Menu = this.mnuStartScreen;
            this.MinimizeBox = false;
            this.Name = "frmBuisnesshours";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmBuisnesshours_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmBuisnesshours_KeyPress);
            this.Load += new System.EventHandler(this.frmBuisnesshours_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlCustomerName.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#endregion
        /// <summary>
        /// The desktop area reported by pnlInput when CallSIP last ran.
        /// </summary>
        private Rectangle VisibleRect;
        /// <summary>
        /// Screen height captured once at construction. CallSIP restores the form to this height
        /// when the keyboard is hidden.
        /// </summary>
        private int PanelOriginalHeight;
        public frmBuisnesshours()
        {
            // Must run first, because the lines below parent new controls to pnlMain.
            InitializeComponent();

            pnlBottom = new Panel();
            // The bottom edge at 224 + 48 = 272 matches the height pResizeScrollBar gives pnlMain.
            pnlBottom.Bounds = new Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = Color.FromArgb(204, 204, 204);
            // SendToBack is called before and after setting Parent. Only the second call orders
            // the panel within pnlMain, behind the labels.
            pnlBottom.SendToBack();
            pnlBottom.Parent = pnlMain;
            pnlBottom.SendToBack();

            imgBack = new ImageButton();
            // The resource name must match the embedded file exactly. Otherwise
            // GetManifestResourceStream returns null and no bitmap can be built from it.
            imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
            imgBack.Bounds = new Rectangle(2, 2, 42, 42);
            imgBack.Click += new EventHandler(imgBack_Click);
            imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
            imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
            // Parent is set last, after the image, bounds and handlers are in place.
            imgBack.Parent = pnlBottom;

            // Taken from the primary screen, not from the form, so it holds the full display
            // height.
            PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
            // Tab order is set after imgBack exists, because SetTabIndex touches it.
            SetTabIndex();
        }
        /// <summary>
        /// Counterpart of imgBack_GotFocus. It restores the plain back image.
        /// </summary>
        private void imgBack_LostFocus(object sender, EventArgs e)
        {
            if (imgBack.Enabled)
            {
                // Both focus handlers reload the bitmap from the resource stream each time,
                // switching between the plain and focused images. Images are shown only while the
                // button is enabled.
                imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
                imgBack.Refresh();
            }
        }

        /// <summary>
        /// Swaps in the focused image so the keyboard user can see that Enter or space will go
        /// back.
        /// </summary>
        private void imgBack_GotFocus(object sender, EventArgs e)
        {
            if (imgBack.Enabled)
            {
                imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
                imgBack.Refresh();
            }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // The input panel is disposed before the base form releases its own controls.
            pnlInput.Dispose();
			base.Dispose( disposing );
		}    
        
        /// <summary>
        /// Shared back action, used by the button, the Back menu item and the Escape, Enter and
        /// space keys in frmBuisnesshours_KeyPress.
        /// </summary>
        private void imgBack_Click(object sender, EventArgs e)
        {
            Close();
            // pnlInput is disposed here, again in Closing and again in Dispose, so each path
            // relies on disposing it twice being harmless.
            pnlInput.Dispose();
		}



		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Ends the whole application, not only this form.
			Application.Exit();
		}

        /// <summary>
        /// Handle click event for "Back" button
        /// </summary>
        /// 
        private void mnuback_Click(object sender, EventArgs e)
        {
            // Routes the menu choice through the same code as the back button, so both close the
            // form the same way.
            imgBack_Click(sender, e);
        }

        /// <summary>
        /// click event for About menuitem
        /// </summary>
        /// 
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            // The keyboard is turned off before the modal About dialog opens. This fires
            // EnabledChanged, which re-lays out this form first.
            pnlInput.Enabled = false;//Hide InputPanel on Aboutscreen
            frmAbout frmH = new frmAbout();
            // Modal, so this method returns only after the About dialog closes.
            frmH.ShowDialog();
        }
		/// <summary>
		/// This function take care of all string ,image resource ,tooltip and
		/// messgagebox reading to support localization
		/// </summary>
		/// <param name=sender></param>
		/// <param name=e></param>
		private void frmBuisnesshours_Load(object sender, System.EventArgs e)
		{
			//variable declarations...
			 DataSet xmlDs;
			// Used once in this method to turn the hours file into a DataSet.
			XMLParser objXMLParser=new XMLParser();

            // Only the non-CE layout uses the manual scroll bars. On CE the form scrolls itself
            // (AutoScroll) and is resized around the keyboard instead.
            if (!PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
            {
                pResizeScrollBar();
            }
            else
            {
                CallSIP();
            }
			
			// Holds the message text shown by whichever branch reports a problem.
			string strTemp=string.Empty;

			//loading controls with values from _XX.xml file...
			try
			{
                    // Runs before the file is read, so the day names and menus are filled even
                    // when loading the hours fails.
                    SetLabelValues();
										
		            // The per-customer file name is built by inserting "_" plus the customer id
		            // before ".xml". The result is passed through UIUtil.FileName again on the
		            // next line.
		            string FileLoc = UIUtil.FileName("ABSXML_EU\\BussHours.xml".Replace(".xml", "_" + Config.gvarCustID + ".xml"));

					xmlDs = objXMLParser.LoadXML(UIUtil.FileName(FileLoc));
					// A null DataSet from LoadXML goes to the warning branch below instead of
					// throwing.
					if (xmlDs != null)
					{
						if (xmlDs.Tables.Contains("Hrs"))
						{
							// Tables[0] is read as the break row and Tables[1] as the weekday
							// rows. The check above tests only that "Hrs" exists, not which index
							// it has or that a second table exists.
							foreach (DataRow row in xmlDs.Tables[0].Rows)
							{
								// DBNull converts to an empty string, so a missing break value
								// counts as blank in the check below.
								this.lblbreakStartTime.Text = row["BreakStart"].ToString();
								this.lblbreakEndTime.Text = row["BreakEnd"].ToString();
								// The break row is hidden when either end is blank, so a
								// half-filled break is never shown.
								if (lblbreakEndTime.Text.Trim().Equals(string.Empty) || lblbreakStartTime.Text.Trim().Equals(string.Empty))
								{
									this.lblResBreak.Visible=false;
									this.lblbreakEndTime.Visible=false;
									this.lblSep8.Visible=false;
									this.lblbreakStartTime.Visible=false;
								}
						
								// This loop is nested inside the break loop, so it runs once for
								// each row of Tables[0]. With several break rows the weekday table
								// is applied again, and the last break row's times stay on screen.
								foreach(DataRow WorkHrs in xmlDs.Tables[1].Rows)
								{								
									// Day values "1" to "7" map Monday to Sunday. Any other value
									// is ignored, and a repeated day overwrites the earlier one.
									switch(WorkHrs["Day"].ToString())
									{
										// Example: a row with Day "1", Start "08:00" and End
										// "17:00" sets the Monday labels to those two strings
										// exactly as stored.
										case "1":
											this.lblMonStartTime.Text = WorkHrs["Start"].ToString();
											this.lblMonEndTime.Text = WorkHrs["End"].ToString();
											break;
										case "2":
											this.lblTueStartTime.Text = WorkHrs["Start"].ToString();
											this.lblTueEndTime.Text = WorkHrs["End"].ToString();
											break;
										case "3":
											this.lblWedStartTime.Text = WorkHrs["Start"].ToString();
											this.lblWedEndTime.Text = WorkHrs["End"].ToString();
											break;
										case "4":
											this.lblThuStartTime.Text = WorkHrs["Start"].ToString();
											this.lblThuEndTime.Text = WorkHrs["End"].ToString();
											break;
										case "5":
											this.lblFriStartTime.Text = WorkHrs["Start"].ToString();
											this.lblFriEndTime.Text = WorkHrs["End"].ToString();
											break;
										case "6":
											this.lblSatStartTime.Text = WorkHrs["Start"].ToString();
											this.lblSatEndTime.Text = WorkHrs["End"].ToString();
											break;
										case "7":
											this.lblSunStartTime.Text = WorkHrs["Start"].ToString();
											this.lblSunEndTime.Text = WorkHrs["End"].ToString();
											break;
									}
								}
								// Only Sunday's row is hidden when its times are blank. Weekdays
								// and Saturday stay visible with empty times.
								if (lblSunStartTime.Text.Trim().Equals(string.Empty) || lblSunEndTime.Text.Trim().Equals(string.Empty))
								{
									this.lblSunStartTime.Visible=false;
									this.lblSunEndTime.Visible=false;
									this.lblSep7.Visible=false;
								}
							}
						}
					}
					else
					{
						// A null DataSet is treated as a missing file and only a warning is shown.
						// The labels keep their resource texts.
						strTemp = Config.gvardrResource["vldFileNotExists"].ToString();
						
						// The title comes from the error key even though the icon is a warning.
						MessageBox.Show(strTemp,Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
			}
			catch(System.FormatException exp)
			{
				// Format, XML and argument errors all name the customer's hours file in the
				// message. Any other error gets the generic text and a different title key.
				strTemp = Config.gvardrResource["ArgumentException"].ToString() + "BussHours_" + Config.gvarCustID + ".xml";
				// Gets the method name, the exception's message and stack trace, and the text
				// shown to the user.
				CustomException objerror = new CustomException("PPCApp.frmBuisnesshours.frmBuisnesshours_Load",exp.Message,exp.StackTrace,strTemp);
				MessageBox.Show(strTemp,Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			catch(System.Xml.XmlException exp)
			{
				strTemp = Config.gvardrResource["ArgumentException"].ToString() + "BussHours_" + Config.gvarCustID + ".xml";
				CustomException objerror = new CustomException("PPCApp.frmBuisnesshours.frmBuisnesshours_Load",exp.Message,exp.StackTrace,strTemp);
				MessageBox.Show(strTemp,Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			catch(System.ArgumentException exp)
			{
				strTemp = Config.gvardrResource["ArgumentException"].ToString() + "BussHours_" + Config.gvarCustID + ".xml";
				CustomException objerror = new CustomException("PPCApp.frmBuisnesshours.frmBuisnesshours_Load",exp.Message,exp.StackTrace,strTemp);
				MessageBox.Show(strTemp,Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			catch(Exception exp)
			{
				// The fallback for anything not caught above. It uses the plain title key rather
				// than the error title.
				strTemp = Config.gvardrResource["vldErr"].ToString();

				CustomException objerror = new CustomException("PPCApp.frmBuisnesshours.frmBuisnesshours_Load",exp.Message,exp.StackTrace,strTemp);
				MessageBox.Show(strTemp,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}

		private void frmBuisnesshours_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
                // Runs whenever the form closes, including when it closes through imgBack_Click.
                pnlInput.Dispose();
		}

		/// <summary>
		/// Receives keys before the focused control because KeyPreview is set to true in
		/// InitializeComponent.
		/// </summary>
		private void frmBuisnesshours_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Escape (27) always goes back. Enter or space go back only while the back button has
			// focus.
			if (e.KeyChar == 27)
			{
                imgBack_Click(sender, e);
                return;
            }

            else if (e.KeyChar == '\r' || e.KeyChar == ' ')
            {
                if (imgBack.Focused)
                {
                    imgBack_Click(sender, e);
                }
            }
		}

        #region Private functions...

        /// <summary>
        /// Function for setting the tabindex for controls
        /// </summary>
        private void SetTabIndex()
        {
            // imgBack is the only control given a tab index, so it is the first focus stop.
            this.imgBack.TabIndex = 1;
        }
        /// <summary>
        /// This method loads all the labels with resource string values
        /// </summary>
        private void SetLabelValues()
        {
            // Each resource key has the same name as the label it fills.
            this.lblresMonday.Text = Config.gvardrResource["lblresMonday"].ToString();
            this.lblResTuesDay.Text = Config.gvardrResource["lblResTuesDay"].ToString();
            this.lblResWednesDay.Text = Config.gvardrResource["lblResWednesDay"].ToString();
            this.lblResThursDay.Text = Config.gvardrResource["lblResThursDay"].ToString();
            this.lblResFriDay.Text = Config.gvardrResource["lblResFriDay"].ToString();
            this.lblresSaturDay.Text = Config.gvardrResource["lblresSaturDay"].ToString();
            this.lblResSunDay.Text = Config.gvardrResource["lblResSunDay"].ToString();
            this.lblResBreak.Text = Config.gvardrResource["lblResBreak"].ToString();
            this.lblResBusinessHours.Text = Config.gvardrResource["lblResBusinessHours"].ToString();

            //Labels other than specified in specification document
            this.Text = "Route Assistant Europe";            

            // Menu texts are filled here because InitializeComponent leaves them empty.
            this.mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            this.mnuback.Text = Config.gvardrResource["Backmnu"].ToString();
            this.mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            this.mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            this.mnuAbout.Text = "About Route Assistant";
            this.lblCustomerName.Text = Config.gvarCustName;
        }
       
        #endregion

        #region SIP
        /// <summary>
        /// Fired when the keyboard is shown or hidden, and also when mnuAbout_Click turns it off.
        /// </summary>
        private void pnlInput_EnabledChanged(object sender, EventArgs e)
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
                // Layout errors from keyboard changes are only recorded in a CustomException and
                // never shown to the user.
                CustomException objCustomException = new CustomException("PPCApp.frmBusinessHours.pnlInput_EnabledChanged", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }

        /// <summary>
        /// Lays out the non-CE view for the current keyboard state, moving pnlMain by the scroll
        /// bar values.
        /// </summary>
        private void pResizeScrollBar()
        {
            // Width is reset to 256 on every call, so the later -= or += never builds up: the
            // result is always 256 - 16 = 240 or 256 + 16 = 272.
            pnlMain.Width = 256;
            pnlMain.Height = 272;

            if (pnlInput.Enabled)
            {
                // With the keyboard up, 268 - 80 = 188 pixels of height stay visible above it.
                vScrollBar.Height = 268 - 80;
                hScrollBar.Width = 240 - 17;
                // The range is how far the 272-high panel overflows the 188-pixel visible strip,
                // plus 17 for the horizontal bar that now covers the bottom: 272 - 188 + 17 = 101.
                vScrollBar.Maximum = pnlMain.Height - (268 - 80) + 17;
                vScrollBar.Visible = true;
                hScrollBar.Visible = true;
                vScrollBar.BringToFront();
                hScrollBar.BringToFront();
                // The panel narrows by the bar width so the vertical bar does not cover the right
                // column of end times. The else branch adds the same width back, so the two
                // branches must stay paired.
                pnlMain.Width -= vScrollBar.Width;
            }
            else
            {

                vScrollBar.Visible = false;
                hScrollBar.Visible = false;
                vScrollBar.Height = 268;
                // With the keyboard hidden this gives 272 - 268 = 4, so a few pixels of scroll
                // range remain even though both bars are hidden.
                vScrollBar.Maximum = pnlMain.Height - 268;
                vScrollBar.SendToBack();
                hScrollBar.SendToBack();
                pnlMain.Width += vScrollBar.Width;
            }
            // LargeChange is Maximum + 1, then Maximum is reset to 2 * LargeChange - 2, so the
            // reachable range (Maximum - LargeChange + 1) equals the original Maximum. Example
            // with the keyboard up: 272 - 188 + 17 = 101, LargeChange 102, Maximum 202, top value
            // 101.
            vScrollBar.LargeChange = vScrollBar.Maximum / 1 + 1;
            vScrollBar.Maximum = vScrollBar.LargeChange * 2 - 2;

            hScrollBar.Maximum = 65;
            // With the keyboard up pnlMain is 256 - 16 = 240 wide, giving LargeChange 49 and a
            // reachable offset of 65 - 49 + 1 = 17. Without the keyboard it is 256 + 16 = 272
            // wide, giving LargeChange 81, which is larger than Maximum.
            hScrollBar.LargeChange = pnlMain.Width - 191;

            hScrollBar.Left = 0;
            // 171 + 17 = 188, so the horizontal bar sits at the bottom of the visible strip just
            // above the keyboard.
            hScrollBar.Top = 171;

            // Reapplies the current scroll offsets, because resizing the panel and the bars does
            // not move the panel on its own.
            pnlMain.Top = -vScrollBar.Value;
            pnlMain.Left = -hScrollBar.Value;
        }
        /// <summary>
        /// Value runs from 0 up to Maximum - LargeChange + 1, and the panel moves up by that many
        /// pixels.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            pnlMain.Top = -vScrollBar.Value;
        }

        /// <summary>
        /// Moves the panel left by the bar value, at most 17 pixels with the keyboard up.
        /// </summary>
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            pnlMain.Left = -hScrollBar.Value;
        }

        /// <summary>
        /// CE-only layout: resizes the form to fit the keyboard instead of using scroll bars, with
        /// AutoScroll handling any overflow.
        /// </summary>
        private void CallSIP()
        {
            // Read again on every call, so the height follows the panel's latest position.
            VisibleRect = this.pnlInput.VisibleDesktop;        

            if (!pnlInput.Enabled)
            {
                // PanelOriginalHeight is the full screen height taken in the constructor, not the
                // panel height, so hiding the keyboard restores the form to screen height.
                this.Height = PanelOriginalHeight;
            }
            else 
            {
                // The visible desktop already leaves out the input panel.
                this.Height = VisibleRect.Height;
            }
        }
        #endregion SIP
    }
}
