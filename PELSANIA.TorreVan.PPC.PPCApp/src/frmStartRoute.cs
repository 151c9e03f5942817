/*
 * Collects a starting mileage for the selected route, records the route start in several XML
 * files, and then moves on to the stop listing screen. The constructor adds a bottom panel holding
 * Start and Cancel image buttons. On load, the form either sets up scrollbars (PC) or sizes itself
 * around the soft input panel (Windows CE). SetLabelValues then fills texts from the resource
 * table, shows the current time and prefills the mileage from the route file. Start, whether from
 * the button, the menu or Enter/Space on the focused button, runs CreateStartRouteTransaction and
 * leaves the form only when it returns true. Cancel or Escape opens the route selection screen
 * without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for frmStartRoute.
	/// </summary>
	public class frmStartRoute : System.Windows.Forms.Form
	{
		#region Variable declerations
        /// <summary>
        /// Fixed en-US culture used to parse and format the mileage, so '.' is the decimal
        /// separator whatever the device culture is; the '.' rule in txtMileage_KeyPress relies on
        /// the same separator.
        /// </summary>
        CultureInfo ci = new CultureInfo("en-US");
		private string[] fileNameWithPath = new string[1];
        private string[] fileName = new string[1];
        private ImageButton imgOK;
        private ImageButton imgCancel;
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MainMenu mnuStartScreen;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.TextBox txtMileage;
        private System.Windows.Forms.Label lblResMileage;
        private System.Windows.Forms.Label lblStartRouteTime;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblStartRoute;
        private System.Windows.Forms.Panel pnlHeadingStartRoute;
        private System.Windows.Forms.MenuItem menuAp;
         /// <summary>
         /// Last input-panel visible desktop rectangle, refreshed on each CallSIP call.
         /// </summary>
         System.Drawing.Rectangle VisibleRect;
         /// <summary>
         /// Full primary screen height captured in the constructor; CallSIP restores the form to it
         /// when the input panel is disabled.
         /// </summary>
         int PanelOriginalHeight;
		#endregion

		/// <summary>
		/// Builds the designer layout first, because the code below parents new controls into
		/// pnlMain, which must already exist.
		/// </summary>
		public frmStartRoute()
		{
			InitializeComponent();

			//Add bottom panel to the form panel start
			pnlBottom = new Panel();
			// 224 + 48 = 272, the full height of pnlMain, so the panel sits on the bottom edge and
			// holds two 42x42 buttons with a 2-pixel margin.
			pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
			pnlBottom.SendToBack();
			     
            // Parenting to pnlMain makes the buttons move with the panel when the scrollbars shift
            // it; the second SendToBack orders it behind pnlMain's other children.
            pnlBottom.Parent = pnlMain; //Add bottom panel to Panel
			
            pnlBottom.SendToBack(); 
            //Add bottom panel to the form panel end

            //Set images to controls start
			imgOK = new ImageButton();
			// Lookup is by full manifest resource name, so this string must match the embedded
			// file's namespace, folder and file name exactly.
			imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
			imgOK.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
			// Focus handlers swap the normal and focus bitmaps, which is the only visible focus
			// cue these image buttons have.
			imgOK.Click += new System.EventHandler(imgOK_Click);
            imgOK.GotFocus += new System.EventHandler(imgOK_GotFocus);
            imgOK.LostFocus += new System.EventHandler(imgOK_LostFocus);
			imgOK.Parent = pnlBottom;

			imgCancel = new ImageButton();
            imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
			imgCancel.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
			imgCancel.Click += new System.EventHandler(imgCancel_Click);
            imgCancel.GotFocus += new System.EventHandler(imgCancel_GotFocus);
            imgCancel.LostFocus += new System.EventHandler(imgCancel_LostFocus);
			imgCancel.Parent = pnlBottom;

            // Recorded before any input-panel change, so it reflects the full screen height that
            // CallSIP later restores.
            PanelOriginalHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            
            // Overrides the designer's TabIndex 0 on txtMileage so tabbing runs mileage, Start,
            // Cancel.
            SetTabIndex();
		}
        //Below event is added to change iamge when focus change to Cancel button start
        private void imgCancel_LostFocus(object sender, EventArgs e)
        {
            // A fresh bitmap is read from the resource on each focus change, then Refresh repaints
            // at once.
            imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
            imgCancel.Refresh();
        }

        private void imgCancel_GotFocus(object sender, EventArgs e)
        {
            imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_focus.gif"));
            imgCancel.Refresh();
        }
        //Below event is added to change iamge when focus change to Cancel button end

        //Below event is added to change iamge when focus change to OK button start
        private void imgOK_LostFocus(object sender, EventArgs e)
        {
            // Skipped while Start is disabled, so a disabled button keeps the plain image set by
            // DisableControls.
            if (imgOK.Enabled)
            { 
                imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
                imgOK.Refresh();
            }
        }

        private void imgOK_GotFocus(object sender, EventArgs e)
        {
            // Same Enabled guard as LostFocus: a disabled Start never shows the focus image.
            if (imgOK.Enabled)
            { 
                imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
                imgOK.Refresh();
            }
        }
        //Below event is added to change iamge when focus change to OK button end
        #region Windows Form Designer generated code
        /// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlMain = new System.Windows.Forms.Panel();
            this.txtMileage = new System.Windows.Forms.TextBox();
            this.lblResMileage = new System.Windows.Forms.Label();
            this.lblStartRouteTime = new System.Windows.Forms.Label();
            this.pnlHeadingStartRoute = new System.Windows.Forms.Panel();
            this.lblStartRoute = new System.Windows.Forms.Label();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.mnuStartScreen = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.menuAp = new System.Windows.Forms.MenuItem();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlHeadingStartRoute.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.txtMileage);
            this.pnlMain.Controls.Add(this.lblResMileage);
            this.pnlMain.Controls.Add(this.lblStartRouteTime);
            this.pnlMain.Controls.Add(this.pnlHeadingStartRoute);
            if (Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            else
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            this.pnlMain.Name = "pnlMain";
            // 
            // txtMileage
            // 
            this.txtMileage.Location = new System.Drawing.Point(104, 101);
            this.txtMileage.MaxLength = 13;
            this.txtMileage.Name = "txtMileage";
            this.txtMileage.Size = new System.Drawing.Size(80, 21);
            this.txtMileage.TabIndex = 0;
            this.txtMileage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMileage_KeyPress);
            this.txtMileage.LostFocus += new System.EventHandler(this.txtMileage_LostFocus);
            this.txtMileage.GotFocus += new System.EventHandler(this.txtMileage_GotFocus);
            // 
            // lblResMileage
            // 
            this.lblResMileage.Location = new System.Drawing.Point(3, 104);
            this.lblResMileage.Name = "lblResMileage";
            this.lblResMileage.Size = new System.Drawing.Size(99, 16);
            this.lblResMileage.Text = "Mileage";
            this.lblResMileage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblStartRouteTime
            // 
            this.lblStartRouteTime.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold);
            this.lblStartRouteTime.Location = new System.Drawing.Point(5, 40);
            this.lblStartRouteTime.Name = "lblStartRouteTime";
            this.lblStartRouteTime.Size = new System.Drawing.Size(231, 40);
            this.lblStartRouteTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlHeadingStartRoute
            // 
            this.pnlHeadingStartRoute.BackColor = System.Drawing.Color.Gray;
            this.pnlHeadingStartRoute.Controls.Add(this.lblStartRoute);
            this.pnlHeadingStartRoute.Location = new System.Drawing.Point(0, 0);
            this.pnlHeadingStartRoute.Name = "pnlHeadingStartRoute";
            this.pnlHeadingStartRoute.Size = new System.Drawing.Size(240, 24);
            // 
            // lblStartRoute
            // 
            this.lblStartRoute.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblStartRoute.ForeColor = System.Drawing.Color.White;
            this.lblStartRoute.Location = new System.Drawing.Point(2, 3);
            this.lblStartRoute.Name = "lblStartRoute";
            this.lblStartRoute.Size = new System.Drawing.Size(232, 17);
            this.lblStartRoute.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // mnuOK
            // 
            this.mnuOK.Text = "";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
            // 
            // mnuActions
            // 
            this.mnuActions.MenuItems.Add(this.mnuOK);
            this.mnuActions.MenuItems.Add(this.mnuCancel);
            this.mnuActions.Text = "";
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // mnuStartScreen
            // 
            this.mnuStartScreen.MenuItems.Add(this.mnuApp);
            this.mnuStartScreen.MenuItems.Add(this.mnuActions);
            this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
            this.mnuStartScreen.MenuItems.Add(this.menuAp);
            // 
            // mnuApp
            // 
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text = "";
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
            // mnuAbout
            // 
            this.mnuAbout.Text = "";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // menuAp
            // 
            this.menuAp.Text = "";
            // 
            // vScrollBar
            // 
            this.vScrollBar.Location = new System.Drawing.Point(224, 0);
            this.vScrollBar.Maximum = 91;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.Size = new System.Drawing.Size(16, 176);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Location = new System.Drawing.Point(0, 249);
            this.hScrollBar.Maximum = 91;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.Size = new System.Drawing.Size(236, 17);
            this.hScrollBar.TabIndex = 2;
            this.hScrollBar.Visible = false;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // pnlInput
            // 
            this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
            // 
            // frmStartRoute
            // 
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
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.hScrollBar);
            this.KeyPreview = true;
            this.Menu = this.mnuStartScreen;
            this.MinimizeBox = false;
            this.Name = "frmStartRoute";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmStartRoute_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmStartRoute_KeyPress);
            this.Load += new System.EventHandler(this.frmStartRoute_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeadingStartRoute.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        protected override void Dispose(bool disposing)
		{
			// pnlInput is created in InitializeComponent without a components container, so it is
			// disposed here by hand before the base form.
			pnlInput.Dispose();
			base.Dispose(disposing);
		}       
		#region Event of all controls
		//Below function is called by menu's OK click event
		private void mnuOK_Click(object sender, System.EventArgs e)
		{
            // Routes the menu through the button handler so validation and the transaction behave
            // the same either way.
            imgOK_Click(sender, e);
		}

		//Below function is called by menu's Cancel click event
		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
            // Same as the button: goes back to route selection and writes nothing.
            imgCancel_Click(sender, e);
		}

		//Below function is called by menu's Exit click event
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Ends the application directly; no route transaction is written.
			Application.Exit();
        }
		
		//It executes after 'Mileage' text box got focus	
		private void txtMileage_GotFocus(object sender, System.EventArgs e)
		{
			// Constants.OnScreenKeyBoard decides whether the soft keyboard is raised. SelectAll
			// means the first keystroke replaces a mileage prefilled from the route file.
			if(Constants.OnScreenKeyBoard) //if device is without keyboard then show InputPanel
				UIUtil.SIPShowHide(true);
            txtMileage.SelectAll();
		}
		//It executes on any key will be pressed in 'Mileage' text box
		private void txtMileage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter does not start the route; it hides the input panel and moves focus to Start. A
			// second Enter or Space is then handled by frmStartRoute_KeyPress. Enter also falls
			// through to the numeric check below.
			if (e.KeyChar == (char)13)
			{
				if(Constants.OnScreenKeyBoard) //if device is without keyboard then hide InputPanel
					UIUtil.SIPShowHide(false);
                imgOK.Focus();
			}
            // Escape is left unfiltered here; with KeyPreview on, the form handler has already
            // treated it as Cancel.
            if (e.KeyChar != (char)27)
            {
                // The validator's result becomes e.Handled, so true drops the key. It is given the
                // key, the current text and the caret position.
                Boolean CancelControlKeys = FormValidator.isNotNumericDecimal(e.KeyChar, txtMileage.Text, txtMileage.SelectionStart);
                if (CancelControlKeys == false && e.KeyChar == '.')
                {
                    // This counts the characters after the caret, not the dot's index; a dot is
                    // refused when more than one character follows. Example: "1234" with the caret
                    // at 2 leaves "34" (length 2), so the dot is refused; with the caret at 3 only
                    // "4" follows, giving "123.4". This keeps entry to one decimal place, matching
                    // the rounding applied on save.
                    int IndexOfDot = txtMileage.Text.Substring(txtMileage.SelectionStart).Length;
                    if (IndexOfDot > 1)
                        CancelControlKeys = true;
                }
                // Handled = true discards the keystroke before it reaches the text box.
                e.Handled = CancelControlKeys;
            }
        }

		//It executes on after 'Mileage' text box lost focus
		private void txtMileage_LostFocus(object sender, System.EventArgs e)
		{
			if(Constants.OnScreenKeyBoard) //if device is without keyboard then hide InputPanel
				UIUtil.SIPShowHide(false);
		}
        #endregion

        #region Form's Events

		//It executes on form's loading 
		private void frmStartRoute_Load(object sender, System.EventArgs e)
		{
            try
            {
                // On a PC the panel scrolls inside a fixed form; on a device the form height
                // follows the input panel instead.
                if (!Constants.isWINCE) //If device is a PC then it will execute. 
                {
                    pResizeScrollBar();
                }
                else
                {
                    CallSIP();
                }
                // Labels are filled after sizing. Any exception here is logged through
                // CustomException and the form stays open.
                SetLabelValues();
            }
            catch(Exception ex)
            {
                //To Write exception in file
                CustomException objCustomException = new CustomException("PPCApp.frmStartRoute.frmStartRoute_Load", ex.Message, ex.StackTrace, string.Empty);
            }
        }

		//It executes form's closing 
		private void frmStartRoute_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Releases the input panel as the form closes.
            pnlInput.Dispose();
        }
        #endregion
		//Below function is called by menu's About 'click' event 
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{ 
			// Disabling raises EnabledChanged, which resizes the form (CallSIP) or the scrollbars
			// while the modal About dialog is open. The panel is re-enabled only if the mileage
			// box still has focus and the device uses the on-screen keyboard.
			pnlInput.Enabled = false;
			frmAbout frmAboutForm = new frmAbout();
			frmAboutForm.ShowDialog();			
			if(txtMileage.Focused )
			{
				if(Constants.OnScreenKeyBoard)			
					pnlInput.Enabled = true;
			}			
		}

		#region Button's Events
        //Below function is called by 'Start' button's 'click' event
        //It would execute Start button's click event
        private void imgOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                //it checks that mileage value has been entered or not
                if (txtMileage.Text.Trim() == string.Empty)
                {
                    // The message is the "vdrBlank" resource text followed by the mileage label
                    // text; focus returns to the box so the user can type.
                    string message = Config.gvardrResource["vdrBlank"].ToString() + Config.gvardrResource["lblResMileage"].ToString();
                    MessageBox.Show(message, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    txtMileage.Focus();
                }
                else if (CreateStartRouteTransaction()) //It would create route's transaction
                {
                    // Reached only when every write succeeded. The stop listing form is shown
                    // before this one is disposed and closed.
                    Form frmStoplstng = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
                    frmStoplstng.Show();
                    this.Dispose();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                //To Write exception in file
                CustomException objCustomException = new CustomException("PPCApp.frmStartRoute.imgOK_Click", ex.Message, ex.StackTrace, string.Empty);
            }
        }
		// It would execute Cancel button's click event , then this screen's instance would be closed
		private void imgCancel_Click(object sender, System.EventArgs e)
		{
            // Cancel path: the route selection screen opens and no file is touched.
            Form frmStoplstng = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
            frmStoplstng.Show();
            this.Dispose();
            this.Close();
		}
        // If OK button has focus it would call imgOK_Click event on 'Enter' , it would call imgCancel_Click event , if cancel button will have focus and user will press 'Enter'
        private void frmStartRoute_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyPreview is on, so the form sees Escape first and cancels from any control,
            // including the mileage box.
            if (e.KeyChar == (char)27)
            {
                imgCancel_Click(sender, e);
            }
            else
            {
                // Focus is read before acting. Enter or Space activates whichever image button is
                // focused; with neither focused, the form ignores them.
                bool focusOK = imgOK.Focused;
                bool focusCancel = imgCancel.Focused;
                if (e.KeyChar == (char)13 || e.KeyChar == ' ')
                {
                    if (focusOK)
                    {
                        imgOK_Click(sender, e);
                    }
                    else if (focusCancel)
                    {
                        imgCancel_Click(sender, e);
                    }
                }
            }
        }
        #endregion

		#region user defined functions 
        //it would create the Start Route transaction
        private bool CreateStartRouteTransaction()
        {
            try
            {
                // Also checked here, so the method never writes a blank mileage even when it is
                // reached without the button's own check.
                if (txtMileage.Text.Trim() == string.Empty)
                {
                    string message = Config.gvardrResource["vdrBlank"].ToString() + Config.gvardrResource["lblResMileage"].ToString();
                    MessageBox.Show(message, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    txtMileage.Focus();
                    return false;
                }
                // The parser is shared by every read and write below; it is set to null on each
                // exit path of the route branch.
                XMLParser objXMLParser = new XMLParser();
                string filePath, columnList, columnValues;
                
                //check that a route is selected, then route transaction should be created
                if ((Config.gvarROUTE_ID != string.Empty))
                {

                    //it writes route transcation
               
                    filePath = UIUtil.FileName("ABSXML_EU\\Work\\RouteTransactions_.xml".Replace(".xml", Config.gvarROUTE_ID + ".xml"));
                    // The column list and the values are '~'-delimited and must match in count and
                    // order; ID is always "1". For route "R7" the file becomes
                    // RouteTransactions_R7.xml. Mileage "1234.56" parses with en-US to 1234.56,
                    // rounds to one decimal as 1234.6, and is written as "1234.6".
                    columnList = "ID~RouteID~StartTime~StartMileage"; //create route XML
                    columnValues = string.Empty;
                    // The time is taken as HH:mm (24-hour) in Config.commCulture.
                    columnValues = "1" + "~" + Config.gvarROUTE_ID +
                        "~" + DateTime.Now.ToString("HH:mm", Config.commCulture) + "~" + Convert.ToString(Math.Round(Convert.ToDouble(txtMileage.Text.Trim(), ci),1) , ci);
                    // On failure it returns false with no message here, and the route file is not
                    // touched yet.
                    if (!objXMLParser.WriteTransaction(filePath, columnList, columnValues))
                        return false;                                        

                    //updating mileage and status into route file
                    filePath = UIUtil.FileName(@"ABSXML_EU\Route_" + Config.gvarROUTE_ID + ".xml");
                    // Mileage and Status are written as two separate updates, Mileage first. If
                    // the Status update fails, the new mileage is already stored and false is
                    // returned.
                    if (!objXMLParser.UpdateXML(filePath, "Route", "Mileage", Convert.ToString(Math.Round(Convert.ToDouble(txtMileage.Text.Trim(), ci), 1), ci)))
                    {
                        //"Access denied, file might be read only"
                        MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    if (!objXMLParser.UpdateXML(filePath, "Route", "Status", "1")) //1 For Route Start
                    {
                        //"Access denied, file might be read only"
                        MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    // One shared travel-minutes file holds one record per RouteID, unlike the
                    // per-route transaction file.
                    filePath = UIUtil.FileName("ABSXML_EU\\TravelMinutes.xml");  //Create Travel Minute XML
                    columnList = "RouteID~TMinutes";
                    columnValues = string.Empty;
                    // GetDateTimeFormats lists now in every standard format for
                    // Config.commCulture. The same index 49 entry is used again in the update
                    // below, so new and updated records hold the same form.
                    columnValues = Config.gvarROUTE_ID + "~" + DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString(); // 49 For To Get Hour + ":" + Minute
                    // An existing file means either an append (no record for this route) or an
                    // update of TMinutes. If LoadXML returns null, neither happens and the method
                    // still returns true at the end.
                    if (File.Exists(filePath)) //Check Weather File Exists
                    {
                        System.Data.DataTable dtbTravelMinute = objXMLParser.LoadXML(filePath, "TravelMinute");
                        if (dtbTravelMinute != null)
                        {
                            // Apostrophes are doubled so a route id containing ' cannot break the
                            // DataTable.Select filter expression.
                            System.Data.DataRow[] CurrRow = dtbTravelMinute.Select("RouteID='" + Config.gvarROUTE_ID.Replace("'", "''") + "'");
                            if (CurrRow.Length <= 0) //Check Weqather Travel Minute Record Exists
                            {
                                if (!objXMLParser.WriteTravelMinutes(filePath, columnList, columnValues)) //Write Travel Minute
                                {
                                    objXMLParser = null;
                                    return false;
                                }
                            }
                            else
                            {
                                if (!objXMLParser.UpdateXML_1Params(filePath, "TravelMinute", "RouteID", Config.gvarROUTE_ID, "TMinutes", DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString())) // Update Travel  Minutes 
                                {
                                    objXMLParser = null;
                                    return false;
                                }
                                else
                                {
                                    objXMLParser = null;
                                    // A successful update returns here, with the same result as
                                    // falling through to the final return.
                                    return true;
                                }                                
                            }    
                      
                        }//End If Date Table != null
                    
                    }
                    else //Create Travel Minute File And Write Travel Minute
                    {
                        // No file yet: the first record for any route goes through the same
                        // writer.
                        if (!objXMLParser.WriteTravelMinutes(filePath, columnList, columnValues)) //Write Travel Minute
                        {
                            objXMLParser = null;
                            return false;
                        }
                    }
                    objXMLParser = null;
                    return true;
                }
                // No route selected (empty Config.gvarROUTE_ID): nothing is written and no message
                // is shown, so the user stays on this form.
                return false;
            }
            catch (Exception ex)
            {
                string messageBoxErrorMessage = Config.gvardrResource["vldSaveErr"].ToString();
                //To Write exception in file
                CustomException objCustomException = new CustomException("PPCApp.frmStartRoute.CreateStartRouteTransaction", ex.Message, ex.StackTrace, messageBoxErrorMessage);

                MessageBox.Show(messageBoxErrorMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
        }
		//It Set lablel values on form load
        private void SetLabelValues()
		{
            // Menu and label captions come from the resource table at load time, so their designer
            // texts stay empty until this runs.
            lblResMileage.Text = Config.gvardrResource["lblResMileage"].ToString();
            mnuCancel.Text = Config.gvardrResource["Cancelmnu"].ToString();
            mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
            this.Text = "Route Assistant Europe";
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuAbout.Text = "About Route Assistant";
            #region Start Route Time
            // Both separators come from the device's current culture, and they decide which branch
            // parses the clock text.
            string sTime = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
            string sDate = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
            // Now.ToString() uses the default general format, and splitting on spaces gives date,
            // time and, on 12-hour cultures, an AM/PM field.
            string sCurrTime = System.DateTime.Now.ToLocalTime().ToString();
            string[] arrCurrTime = (sCurrTime.Trim()).Split(' ');
            string sTime1 = string.Empty;
            string sTime2 = string.Empty;
            try
            {
                if (!sTime.Trim().Equals(string.Empty))
                {
                    // Three or more fields means an AM/PM field exists. The time field (index 1)
                    // is split on the time separator.
                    if (arrCurrTime.Length > 2)
                    {
                        string[] arrTime = UIUtil.SplitByStringForTimeSeprator(arrCurrTime[1], sTime);
                        if (arrTime.Length > 0)
                        {
                            // An hour above 12 means a 24-hour clock, so only hour:minute is
                            // shown. Otherwise the AM/PM field is appended. Example: pieces 2, 05,
                            // 07 with "PM" show "2:05 PM", while pieces 14, 05 show "14:05".
                            if (System.Convert.ToInt32(arrTime[0].ToString()) > 12)
                            {
                                sTime2 = arrTime[0].ToString() + ":" + arrTime[1].ToString();
                                sTime1 = sTime2;
                            }
                            else
                            {
                                sTime2 = arrTime[0].ToString() + ":" + arrTime[1].ToString();
                                sTime1 = sTime2 + " " + arrCurrTime[2];
                            }
                        }
                        else
                        {
                            sTime2 = arrTime[0].ToString() + ":" + arrTime[1].ToString();
                            sTime1 = sTime2;
                        }
                    }
                    else
                    {
                        // With two fields there is no AM/PM field, so hour:minute is shown on its
                        // own.
                        string[] arrTime = UIUtil.SplitByStringForTimeSeprator(arrCurrTime[1], sTime);
                        sTime2 = arrTime[0].ToString() + ":" + arrTime[1].ToString();
                        sTime1 = sTime2;
                    }
                }
                else
                {
                    // With an empty time separator the whole string is split, and the hour sits at
                    // index 1 or 3 depending on whether a date separator exists; the AM/PM field
                    // index shifts the same way.
                    string[] arrTime = UIUtil.SplitByStringForTimeSeprator(sCurrTime, sTime);
                    if (!sDate.Trim().Equals(string.Empty))
                    {
                        if (System.Convert.ToInt32(arrTime[1].ToString()) > 12)
                        {
                            sTime2 = arrTime[1].ToString() + ":" + arrTime[2].ToString();
                            sTime1 = sTime2;
                        }
                        else
                        {
                            sTime2 = arrTime[1].ToString() + ":" + arrTime[2].ToString();
                            sTime1 = sTime2 + " " + arrCurrTime[4];
                        }
                    }
                    else
                    {
                        if (System.Convert.ToInt32(arrTime[3].ToString()) > 12)
                        {
                            sTime2 = arrTime[3].ToString() + ":" + arrTime[4].ToString();
                            sTime1 = sTime2;
                        }
                        else
                        {
                            sTime2 = arrTime[3].ToString() + ":" + arrTime[4].ToString();
                            sTime1 = sTime2 + " " + arrCurrTime[6];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //To Write exception in file
                CustomException objCustomException = new CustomException("PPCApp.frmStartRoute.SetLabelValues", ex.Message, ex.StackTrace, "");
            }
            // If parsing threw, sTime1 is still empty, so the label is blank rather than wrong.
            lblStartRouteTime.Text = sTime1;
            #endregion
            // The heading shows the stop sorting text held in Config.gvarSortStop.
            lblStartRoute.Text = Config.gvarSortStop;

            // The mileage is prefilled from the route file's Mileage when the file exists.
            // Focusing the box then raises GotFocus, which shows the keyboard and selects the
            // text.
            XMLParser objXMLRead = new XMLParser();
            string strRoute = UIUtil.FileName("ABSXML_EU\\Route_") + Config.gvarROUTE_ID + ".xml";
            if (System.IO.File.Exists(strRoute))
            {
                string strMileage = objXMLRead.ReadXML(strRoute, "Route", "Mileage");
                txtMileage.Text = strMileage;
                txtMileage.Focus();
            }
		}

        //Disable controls while form is loading, It was before form load
		private void DisableControls()
		{		
            // Resets Start to its plain image before disabling it, because the focus handlers stop
            // swapping images once Enabled is false.
            imgOK.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
			imgOK.Enabled = false;imgOK.Refresh();
			mnuOK.Enabled = false;
		}
        /// <summary>
        /// Values start at 1, so the mileage box comes first in the tab order, then Start, then
        /// Cancel.
        /// </summary>
        private void SetTabIndex()
        {
            txtMileage.TabIndex = 1;
            imgOK.TabIndex = 2;
            imgCancel.TabIndex = 3;
        }
		#endregion
        #region Scrollbar's functions and events
        //Event execute when SIP's visible or hide
        private void pnlInput_EnabledChanged(object sender, EventArgs e)
        {
            // Raised whenever the input panel is shown or hidden; errors are logged with the
            // "InputSip" resource text.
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
                //To Write exception in file
                CustomException objCustomException = new CustomException("PPCApp.frmStartRoute.pnlInput_EnabledChanged", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }           
        }

        //It would resize panel(pnlMain) and scrollbar's width and height , then it would show/hide Scrollbar(based on SIP)
        private void pResizeScrollBar()
        {
            // 256 = 240 + 16, the form width plus one vertical scrollbar width. The code below
            // narrows or widens it by the scrollbar width.
            pnlMain.Width = 256;
            pnlMain.Height = 272; //Max height of pnlMain.
            if (pnlInput.Enabled)
            {
                vScrollBar.Height = 188; //176 + (HScrollBar.Height(17)) = 192 , Total visible area(272) - 192 = 80 which is minimun height for form
                hScrollBar.Width = 223; //220 + (VerticalScrollBar.Width(16)) = 236

                // 272 - 188 + 17 = 101. After the two lines below, LargeChange is 102 and Maximum
                // is 202. A scrollbar's highest reachable value is Maximum - LargeChange + 1 =
                // 101, so pnlMain can move up by at most 101 pixels.
                vScrollBar.Maximum = pnlMain.Height - 188 + 17;
                vScrollBar.Visible = true; //Show Scrollbar
                hScrollBar.Visible = true;

                //Added to bring ScrollBar on top of Panel (pnlMain)
                vScrollBar.BringToFront();
                hScrollBar.BringToFront();
                pnlMain.Width = pnlMain.Width - vScrollBar.Width;
            }
            else
            {
                vScrollBar.Visible = false; //Hide Scrollbar
                hScrollBar.Visible = false;

                vScrollBar.Height = 268; //16+ 256 = 272 Form's height - pnlMain.Height + Extra
                // 272 - 268 = 4. After the lines below, LargeChange is 5 and Maximum is 8, so the
                // reachable range is 0 to 4.
                vScrollBar.Maximum = pnlMain.Height - 268; //+17 = 289- extra 17 , Added Extra becase if it will set to 256 then scrollbar could not show arrow at bottom
                

                //Added to push down Scrollbar behind (pnlMain)
                vScrollBar.SendToBack();
                hScrollBar.SendToBack();
                pnlMain.Width = pnlMain.Width + vScrollBar.Width;
            }
            // Dividing by 1 leaves the value unchanged; LargeChange becomes one more than the
            // range computed above.
            vScrollBar.LargeChange = vScrollBar.Maximum / 1 + 1;
            vScrollBar.Maximum = (vScrollBar.LargeChange * 2) - 2;
            hScrollBar.Maximum = 65; //91 - 25(it's hide area)
            // With the input panel on, the width is 256 - 16 = 240, so LargeChange is 49. The
            // reachable horizontal value is then 65 - 49 + 1 = 17 pixels.
            hScrollBar.LargeChange = (pnlMain.Width - 191);
            // Moves the horizontal bar up to y = 171, replacing the designer position of 249.
            hScrollBar.Left = 0;hScrollBar.Top = 171;
            // Re-applies the current scroll values so the panel keeps its offset after a resize.
            pnlMain.Top = -vScrollBar.Value;
            pnlMain.Left = -hScrollBar.Value;
        }

        //Event execute on scrollbar scroll.
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            //Assign scrollbar's value into panel's top
            pnlMain.Top = -vScrollBar.Value;
        }

        //Event execute on scrollbar scroll.
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            //Assign scrollbar's value into panel's left
            pnlMain.Left = -hScrollBar.Value;
        }
        #endregion

        //Below function is called when pnlInput is visible and hide on form, This function would resize the form to the visible area
        private void CallSIP()
        {
            // VisibleDesktop is re-read on every call. When the panel is disabled, the form
            // returns to the screen height saved in the constructor.
            VisibleRect = pnlInput.VisibleDesktop;
            if(pnlInput.Enabled == false)
            {
                this.Height = PanelOriginalHeight;
                return;
            }
            // VisibleDesktop already excludes the input panel, so its height is used directly as
            // the form height.
            this.Height = VisibleRect.Height;
        }
    }
}
