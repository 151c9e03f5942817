/*
 * Lets the user finish the current route by entering an end mileage, then records it and moves on
 * to another screen. On load, the form shows the current time, a header text and the start mileage
 * read from the route XML file. As the user types, KeyUp recomputes the route total. Confirming
 * calls EndRouteProcess, which validates the mileage and writes the transaction, route and
 * provision XML files. For laundry type BDE it can also produce a provision report. It then runs
 * the end-route transfer, optionally shows the sync dialog, opens route selection or device info,
 * and disposes itself. State is shared through static Config fields such as the route ID, keyed
 * text and flags. On WinCE the form height follows the input panel; elsewhere scroll bars shift
 * pnlMain.
 */
#region using directives
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Globalization;
using System.Reflection;
using PELSANIA.TorreVan.PPC.Components;
#endregion

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// EndRoute View
    /// </summary>
    public class frmEndRoute : System.Windows.Forms.Form
    {
        #region "control initialize - START" 
        private System.Windows.Forms.MenuItem mnuOK;
        private ImageButton imgOK;
        private ImageButton imgCancel;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MainMenu mnuStartScreen;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.Label lblEndRouteTime;
        private System.Windows.Forms.TextBox txtEndMileage;
        private System.Windows.Forms.Label lblResStartMileage;
        private System.Windows.Forms.Label lblResEndMileage;
        private System.Windows.Forms.Label lblStartMileage;
        private System.Windows.Forms.Label lblTotalThisRoute;
        private System.Windows.Forms.Label lblResTotalThisRoute;
        private System.Windows.Forms.Label lblResEndRoute;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlEndRoute;
        private System.Windows.Forms.Panel pnlHeading;
        private System.Windows.Forms.Panel pnlBottom;
        /// <summary>
        /// All mileage parsing and formatting uses this fixed en-US culture, so "1250.4" means
        /// 1250.4 whatever the device culture is.
        /// </summary>
        private CultureInfo ci = new CultureInfo("en-US");
        /// <summary>
        /// Set by CallSIP from the input panel's VisibleDesktop each time the layout is recomputed.
        /// </summary>
        private Rectangle VisibleRect;
        /// <summary>
        /// Screen height captured in the constructor; CallSIP restores the form to it when the
        /// input panel is disabled.
        /// </summary>
        private int PanelOriginalHeight;

        /// <summary>
        /// Creates and parents the designer controls. On WinCE, pnlMain starts 24 px lower and the
        /// form is borderless, 240x298, with AutoScroll. Otherwise pnlMain starts at the origin and
        /// the form is 240x272 with a fixed border. Menu texts are left empty here and filled by
        /// SetLabelValues on Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeading = new System.Windows.Forms.Panel();
            this.lblTotalThisRoute = new System.Windows.Forms.Label();
            this.lblResTotalThisRoute = new System.Windows.Forms.Label();
            this.lblStartMileage = new System.Windows.Forms.Label();
            this.lblResEndMileage = new System.Windows.Forms.Label();
            this.txtEndMileage = new System.Windows.Forms.TextBox();
            this.lblResStartMileage = new System.Windows.Forms.Label();
            this.lblEndRouteTime = new System.Windows.Forms.Label();
            this.pnlEndRoute = new System.Windows.Forms.Panel();
            this.lblResEndRoute = new System.Windows.Forms.Label();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.mnuStartScreen = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlEndRoute.SuspendLayout();
            this.SuspendLayout();
            this.pnlMain.Parent = this;
            this.vScrollBar.Parent = this;
            this.hScrollBar.Parent = this;
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlHeading.Parent = this.pnlMain;
            this.lblTotalThisRoute.Parent = this.pnlMain;
            this.lblResTotalThisRoute.Parent = this.pnlMain;
            this.lblStartMileage.Parent = this.pnlMain;
            this.lblResEndMileage.Parent = this.pnlMain;
            this.txtEndMileage.Parent = this.pnlMain;
            this.lblResStartMileage.Parent = this.pnlMain;
            this.lblEndRouteTime.Parent = this.pnlMain;
            this.pnlEndRoute.Parent = this.pnlMain;
            if (Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            else
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            this.pnlMain.Name = "pnlMain";
            this.pnlHeading.BackColor = System.Drawing.SystemColors.HotTrack;
            this.pnlHeading.Bounds = new System.Drawing.Rectangle(112, 157, 113, 1);
            this.pnlHeading.Name = "pnlHeading";
            this.lblTotalThisRoute.Bounds = new System.Drawing.Rectangle(110, 171, 115, 16);
            this.lblTotalThisRoute.Name = "lblTotalThisRoute";
            this.lblTotalThisRoute.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblResTotalThisRoute.Bounds = new System.Drawing.Rectangle(4, 171, 100, 16);
            this.lblResTotalThisRoute.Name = "lblResTotalThisRoute";
            this.lblResTotalThisRoute.Text = "Total This Route";
            this.lblResTotalThisRoute.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblStartMileage.Bounds = new System.Drawing.Rectangle(113, 96, 110, 16);
            this.lblStartMileage.Name = "lblStartMileage";
            this.lblStartMileage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblResEndMileage.Bounds = new System.Drawing.Rectangle(3, 128, 106, 16);
            this.lblResEndMileage.Name = "lblResEndMileage";
            this.lblResEndMileage.Text = "End Mileage";
            this.lblResEndMileage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.txtEndMileage.Bounds = new System.Drawing.Rectangle(110, 125, 110, 21);
            this.txtEndMileage.MaxLength = 13;
            this.txtEndMileage.Name = "txtEndMileage";
            this.txtEndMileage.TabIndex = 5;
            this.txtEndMileage.LostFocus += new System.EventHandler(this.txtEndMileage_LostFocus);
            this.txtEndMileage.GotFocus += new System.EventHandler(this.txtEndMileage_GotFocus);
            this.txtEndMileage.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtEndMileage_KeyUp);
            this.txtEndMileage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEndMileage_KeyPress);
            this.lblResStartMileage.Bounds = new System.Drawing.Rectangle(4, 96, 105, 16);
            this.lblResStartMileage.Name = "lblResStartMileage";
            this.lblResStartMileage.Text = "Start Mileage";
            this.lblResStartMileage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblEndRouteTime.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold);
            this.lblEndRouteTime.Bounds = new System.Drawing.Rectangle(2, 40, 235, 40);
            this.lblEndRouteTime.Name = "lblEndRouteTime";
            this.lblEndRouteTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pnlEndRoute.BackColor = System.Drawing.Color.Gray;
            this.lblResEndRoute.Parent = this.pnlEndRoute;
            this.pnlEndRoute.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlEndRoute.Name = "pnlEndRoute";
            this.lblResEndRoute.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResEndRoute.ForeColor = System.Drawing.Color.White;
            this.lblResEndRoute.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblResEndRoute.Name = "lblResEndRoute";
            this.lblResEndRoute.Text = "End Route";
            this.lblResEndRoute.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.mnuOK.Text = "";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
            this.mnuActions.MenuItems.Add(this.mnuOK);
            this.mnuActions.MenuItems.Add(this.mnuCancel);
            this.mnuActions.Text = "";
            this.mnuCancel.Text = "";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            this.mnuStartScreen.MenuItems.Add(this.mnuApp);
            this.mnuStartScreen.MenuItems.Add(this.mnuActions);
            this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text = "";
            this.mnuExit.Text = "";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuHelp.Text = "";
            this.mnuAbout.Text = "";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            this.vScrollBar.Bounds = new System.Drawing.Rectangle(224, 0, 16, 176);
            this.vScrollBar.Maximum = 91;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 236, 17);
            this.hScrollBar.Maximum = 91;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.TabIndex = 2;
            this.hScrollBar.Visible = false;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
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
            this.Menu = this.mnuStartScreen;
            this.MinimizeBox = false;
            this.Name = "frmEndRoute";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEndRoute_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmEndRoute_KeyPress);
            this.Load += new System.EventHandler(this.frmEndRoute_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlEndRoute.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private string[] fileNameWithPath = new String[1];
        private string[] fileName = new String[1];
      
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>            
        public frmEndRoute()
        {
            // Designer controls must exist first, because pnlBottom and both image buttons are
            // parented into pnlMain and pnlBottom below.
            InitializeComponent();
            // End Route Message
            this.pnlBottom = new System.Windows.Forms.Panel();
            // At y 224 with height 48, the bar fills the bottom 48 px of the 272 px high pnlMain.
            this.pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            this.pnlBottom.BackColor = Color.FromArgb(204, 204, 204);
            this.pnlBottom.SendToBack();
            this.pnlBottom.Parent = this.pnlMain;
            // Called again once the panel is a child of pnlMain, so it ends up behind pnlMain's
            // other controls in z-order.
            this.pnlBottom.SendToBack();

            // Image Button OK
            this.imgOK = new ImageButton();
            // The resource name must match the embedded image's full manifest name exactly; the
            // same names are reloaded by the focus handlers.
            this.imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
            this.imgOK.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
            // Click starts the whole end-route flow; focus changes only swap the normal and
            // focused images.
            this.imgOK.Click += new System.EventHandler(this.imgOK_Click);
            this.imgOK.GotFocus += new System.EventHandler(this.imgOK_GotFocus);
            this.imgOK.LostFocus += new System.EventHandler(this.imgOK_LostFocus);
            this.imgOK.Parent = this.pnlBottom;

            // Image Button Cancel
            this.imgCancel = new ImageButton();
            this.imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
            this.imgCancel.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
            this.imgCancel.Click += new System.EventHandler(this.imgCancel_Click);
            this.imgCancel.GotFocus += new System.EventHandler(this.imgCancel_GotFocus);
            this.imgCancel.LostFocus += new System.EventHandler(this.imgCancel_LostFocus);
            this.imgCancel.Parent = this.pnlBottom;
            // Recorded once here, so later resizes of the form cannot change the height that
            // CallSIP restores.
            PanelOriginalHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            // Replaces the designer TabIndex of 5 on the text box, giving the order text box, OK,
            // Cancel.
            SetTabIndex();
        }
        #endregion

        #region "Control Events"
        /// <summary>
        /// press enter on imgOk
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgOK_Click(object sender, EventArgs e)
        {
            // Any exception in the flow is wrapped in CustomException and the form stays open;
            // finally always resets the cursor.
            try
            {
                // A false result means a message was already shown, or route ID was empty, and
                // nothing further runs.
                if (EndRouteProcess())
                {
                    // Only for laundry type "BDE" is the user asked whether to produce the
                    // provision report; the transfer below runs either way.
                    if (Config.gvarLaundryType.Equals("BDE"))
                    {
                        DialogResult dr = MessageBox.Show(Config.gvardrResource["rptProvisionReportMessageBox"].ToString(), Config.gvardrResource["messageBoxTitleConfirm"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        if (dr == DialogResult.Yes)
                        {

                            Cursor.Current = Cursors.WaitCursor;
                            // The current language, uppercased, selects the file, e.g. language
                            // "en" gives ProvisionList_EN.txt for both the template and the
                            // output.
                            string templatePath = UIUtil.ApplicationFileName("Templates\\ProvisionList_") + Config.gstrCurrentLanguage.ToUpper() + ".txt";
                            string outputPath = UIUtil.FileName("ABSXML_EU\\Output\\ProvisionList_") + Config.gstrCurrentLanguage.ToUpper() + ".txt";

                            if (File.Exists(templatePath))
                            {
                                PELSANIAReports absreports = new PELSANIAReports();
                                // An empty result means there was no data to report; a success
                                // message appears only in debug mode.
                                string result = absreports.Provisional_Report(templatePath, outputPath);
                                Cursor.Current = Cursors.Default;
                                if (result.Equals(string.Empty))
                                {
                                    MessageBox.Show(Config.gvardrResource["vldNoDataForReport"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                }
                                else if (Config.blnIsDebug)
                                {
                                    MessageBox.Show(Config.gvardrResource["ProvisionalReportSucess"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                }
                            }
                            else
                            {
                                Cursor.Current = Cursors.Default;
                                // A missing template skips the report but does not stop the
                                // end-route flow.
                                MessageBox.Show(Config.gvardrResource["vldNoTemplateFileExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                        }
                    }
                    DataTransfer objDataTransfer = new DataTransfer();
                    // The sync dialog opens only when the transfer returns true and auto-sync is
                    // on; the same flag is passed to the transfer.
                    if (objDataTransfer.EndRoute_Transfer(Config.blnAutoSyncRoute) && Config.blnAutoSyncRoute)
                    {
                        // These Config values hold only for the life of the modal dialog and are
                        // set back right after it closes.
                        Config.blnSyncAllData = false;
                        Config.blnEndRoute = true;
                        Config.DATA_CODE = 2;
                        // Disabling the input panel fires pnlInput_EnabledChanged, which
                        // recomputes the layout before the dialog opens.
                        pnlInput.Enabled = false;

                        frmImportExportStatus objfrmSyncDataStatus = new frmImportExportStatus();
                        objfrmSyncDataStatus.ShowDialog();

                        Config.blnEndRoute = false;
                        Config.DATA_CODE = 0;
                    }

                    #region 'After Deleting the files the route selection screen is displaying if the routes are existing else Device Info screen is displaying.' -START
                    // The flag is consumed and reset here: no remaining route files leads to the
                    // device info screen, otherwise to route selection.
                    if (Config.blnIsRouteFilesDeleted == true)
                    {
                        Config.blnIsRouteFilesDeleted = false;
                        FileInfo[] fileNames = UIUtil.GetRoutesPaths();
                        if (fileNames.Length <= 0)
                        {
                            Form frmLogin = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.DeviceInfoScreen);
                            frmLogin.Show();
                            // The next form is shown before this one is disposed, so the
                            // application always keeps a visible form.
                            this.Dispose();
                            this.Close();
                        }
                        else
                        {
                            Form frmRouteSelection = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
                            frmRouteSelection.Show();
                            this.Dispose();
                            this.Close();
                        }
                    }
                    # endregion
                    else
                    {
                        // Route files were not deleted, so the user goes straight back to route
                        // selection.
                        Form frmRouteSelection = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
                        frmRouteSelection.Show();
                        this.Dispose();
                        this.Close();
                    }
                }
            }
            catch (Exception oException)
            {
                // The CustomException is constructed, not thrown, so the click handler returns
                // normally after a failure.
                CustomException _customException =
                 new CustomException("PPCApp.frmEndRoute.imgOK_Click",
                 oException.Message, oException.StackTrace, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// press enter on imgCancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgCancel_Click(object sender, EventArgs e)
        {
            // Leaves without validating or writing anything; the typed mileage is discarded.
            Form frmRouteSelection = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
            frmRouteSelection.Show();
            this.Dispose();
            this.Close();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The input panel component is disposed along with the form.
            pnlInput.Dispose();
            base.Dispose(disposing);
        }

        #region Menu Events
        private void mnuOK_Click(object sender, System.EventArgs e)
        {
            // The menu item and the image button run the same code.
            imgOK_Click(sender, e);
        }

        private void mnuCancel_Click(object sender, System.EventArgs e)
        {
            // Same cancel path as the image button and the Escape key.
            imgCancel_Click(sender, e);
        }

        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            // To Disable Inputpanel I have used pnlInput.Enabled = false;
            pnlInput.Enabled = false;
            // The input panel stays disabled while About is open and is re-enabled only if the
            // text box still has focus and the on-screen keyboard is configured.
            frmAbout objfrmAbout = new frmAbout();
            objfrmAbout.ShowDialog();
            if (this.txtEndMileage.Focused == true)
            {
                if (Constants.OnScreenKeyBoard == true)
                {
                    pnlInput.Enabled = true;
                }
            }
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            // Exits the application directly; no mileage is validated or saved.
            Application.Exit();
        }
        #endregion

        /// <summary>
        /// KeyPreview is true, so this runs before the focused control's own KeyPress handler.
        /// </summary>
        private void frmEndRoute_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Escape cancels from any control, including the text box.
            if (e.KeyChar == (char)27)  // press escape
            {
                imgCancel_Click(sender, e);
                return;
            }
            // The OK button counts only while enabled; DisableControls turns it off.
            bool isOKFocus = (imgOK.Focused) && (imgOK.Enabled);
            bool isCancelFocus = imgCancel.Focused;
            // Enter (13) and Space (32) are ignored here while the text box has focus. Enter is
            // then handled by txtEndMileage_KeyPress, which moves focus to OK, so one Enter press
            // never confirms; a second Enter does.
            if (!txtEndMileage.Focused) // Press Enter to redirect to some actions
            {
                if (e.KeyChar == (Char)13 || e.KeyChar == (Char)32)
                {
                    if (isOKFocus)
                    {
                        imgOK_Click(sender, e);
                    }
                    else if (isCancelFocus)
                    {
                        imgCancel_Click(sender, e);
                    }
                }
            }
        }
      
        #region "OK Image - START"

        private void imgOK_GotFocus(object sender, EventArgs e)
        {
            // A new bitmap is loaded from the resource on each focus change.
            imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
            imgOK.Refresh();
        }

        private void imgOK_LostFocus(object sender, EventArgs e)
        {
            imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
            imgOK.Refresh();
        }
        #endregion

        #region "Cancel Image - START"
        private void imgCancel_GotFocus(object sender, EventArgs e)
        {
            imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_focus.gif"));
            imgCancel.Refresh();
        }

        private void imgCancel_LostFocus(object sender, EventArgs e)
        {
            imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
            imgCancel.Refresh();
        }
        #endregion

        #region Mileage Events
        private void txtEndMileage_GotFocus(object sender, System.EventArgs e)
        {
            // The input panel is shown or hidden only when the on-screen keyboard is configured.
            if (Constants.OnScreenKeyBoard == true)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtEndMileage_LostFocus(object sender, System.EventArgs e)
        {
            if (Constants.OnScreenKeyBoard == true)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtEndMileage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter hides the input panel and moves focus to OK, then still falls through to the
            // character filter below.
            if (e.KeyChar == (char)13)
            {
                if (Constants.OnScreenKeyBoard == true)
                {
                    UIUtil.SIPShowHide(false);
                }
                this.imgOK.Focus();
            }
            // Escape is not filtered, because the form's own KeyPress handler treats it as cancel.
            if (e.KeyChar != (char)27)
            {
                // A true result rejects the character; setting Handled to true keeps it out of the
                // text box.
                bool flag = FormValidator.isNotNumericDecimal(e.KeyChar, this.txtEndMileage.Text, this.txtEndMileage.SelectionStart);
                if (!flag)
                {
                    // A dot is also rejected when more than one character follows the caret. For
                    // text "12345", a caret at 2 leaves 3 characters after it and the dot is
                    // rejected; a caret at 4 leaves 1, giving "1234.5".
                    if (e.KeyChar == '.')
                    {
                        int len = this.txtEndMileage.Text.Substring(this.txtEndMileage.SelectionStart).Length;
                        if (len > 1)
                        {
                            flag = true;
                        }
                    }
                }
                e.Handled = flag;
            }
        }

        /// <summary>
        /// Recomputes the total after every key release, so the label tracks the text as it is
        /// typed.
        /// </summary>
        private void txtEndMileage_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A lone "." would not parse as a double, so it is cleared instead.
            if (!this.txtEndMileage.Text.Equals("."))
            {
                double endMileage = 0;
                double totalThisRoute = 0;
                if (lblStartMileage.Text.Trim().Equals(string.Empty))
                {
                    // A blank start mileage counts as 0 from here on, including for
                    // EndRouteProcess.
                    lblStartMileage.Text = "0";
                }
                if (!this.txtEndMileage.Text.Trim().Equals(string.Empty))
                {
                    // Empty text leaves the end mileage at 0, which can give a negative total
                    // while typing.
                    endMileage = Convert.ToDouble(this.txtEndMileage.Text, ci);
                }
                // Difference rounded to one decimal, e.g. start 1200 and end 1250.37 gives 50.37,
                // shown as 50.4.
                totalThisRoute = Convert.ToDouble(Math.Round((endMileage - Convert.ToDouble(lblStartMileage.Text, ci)), 1));
                lblTotalThisRoute.Text = totalThisRoute.ToString(ci);
            }
            else
            {
                txtEndMileage.Text = string.Empty;
            }
        }
      
        #endregion

        #region "frmEndRoute Events - START"

        private void frmEndRoute_Load(object sender, System.EventArgs e)
        {
            // Scroll-bar layout is used on non-WinCE devices and input-panel height on WinCE;
            // labels are filled afterwards in both cases.
            if (!Constants.isWINCE)
                this.pResizeScrollBar();
            else
                CallSIP();
            SetLabelValues();
        }

        private void frmEndRoute_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the input panel when the form closes.
            pnlInput.Dispose();
        }
        #endregion

        #region "pSetLabels - START"

        /// <summary>
        /// Fills the captions from the keyed text in Config.gvardrResource, formats the current
        /// time into lblEndRouteTime, and loads the start mileage.
        /// </summary>
        private void SetLabelValues()
        {
            lblResEndMileage.Text = Config.gvardrResource["lblResEndMileage"].ToString();
            lblResStartMileage.Text = Config.gvardrResource["lblResStartMileage"].ToString();
            lblResTotalThisRoute.Text = Config.gvardrResource["lblResTotalThisRoute"].ToString();

            this.Text = "Route Assistant Europe";
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuAbout.Text = "About Route Assistant";
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuCancel.Text = Config.gvardrResource["Cancelmnu"].ToString();
            mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
            // The device's time separator is used to split the time part of the default date-time
            // string.
            string timeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
            System.DateTime oBJ_DATETIME = System.DateTime.Now;
            string times_str = oBJ_DATETIME.ToLocalTime().ToString();
            string time_str = times_str.Trim();
            // The current-culture string is split on spaces into a date, a time and, in 12-hour
            // cultures, an AM/PM designator.
            string[] time = time_str.Split(new char[] { ' ' });
            string actual_Time = string.Empty;
            string time_strs = string.Empty;
            try
            {
                // Three or more parts means a designator is present in time[2].
                if (time.Length > 2)
                {

                    string[] mid_time = UIUtil.SplitByStringForTimeSeprator(time[1], timeSeparator);
                    if (mid_time.Length > 0)
                    {
                        // An hour above 12 is shown as hour:minute alone, e.g. "14:05"; otherwise
                        // the designator is appended, e.g. "2:05 PM".
                        if (Convert.ToInt32(mid_time[0].ToString()) > 12)
                        {
                            time_strs = (mid_time[0].ToString()) + ":" + mid_time[1].ToString();
                            actual_Time = time_strs;
                        }
                        else
                        {
                            time_strs = (mid_time[0].ToString()) + ":" + mid_time[1].ToString();
                            actual_Time = time_strs + " " + time[2];
                        }

                    }
                    else
                    {
                        time_strs = (mid_time[0].ToString()) + ":" + mid_time[1].ToString();
                        actual_Time = time_strs;
                    }
                }
                else
                {
                    // With only a date and a time part, hour:minute is shown with no designator.
                    string[] mid_time = UIUtil.SplitByStringForTimeSeprator(time[1], timeSeparator);
                    time_strs = (mid_time[0].ToString()) + ":" + mid_time[1].ToString();
                    actual_Time = time_strs;
                } 
            }
            catch (Exception oe)
            {
                // On a parsing failure the exception is wrapped, not thrown, and the label is set
                // to an empty time.
                CustomException _customException = new CustomException("PPCApp.frmEndRoute.SetLabelValues", oe.Message, oe.StackTrace, string.Empty);
            }
            lblEndRouteTime.Text = actual_Time;
            // The header caption is replaced by Config.gvarSortStop.
            lblResEndRoute.Text = Config.gvarSortStop;
            #region "Set Start Mileage - START"

            XMLParser objXML = new XMLParser();
            string routeFilePath = UIUtil.FileName("ABSXML_EU\\Route_" + Config.gvarROUTE_ID + ".xml");
            // If the route file is missing, lblStartMileage stays empty until KeyUp sets it to
            // "0".
            if (File.Exists(routeFilePath))
            {
                // The start mileage is the Route/Mileage value, parsed and shown in en-US form.
                string strResult = objXML.ReadXML(routeFilePath, "Route", "Mileage");
                double startMileage = Convert.ToDouble(strResult, ci);
                this.lblStartMileage.Text = startMileage.ToString(ci);
                txtEndMileage.Focus();
            }
            #endregion
        }
        #endregion

        #region "EndRouteProcess - START"

        /// <summary>
        /// Method that validate EndMileage    
        /// </summary>
        /// <returns></returns>
        private bool EndRouteProcess()
        {

            // -- Check Mileage: Blank/Decimal/Numeric -- 
            string strErrMessage = string.Empty;
            // A blank mileage is rejected with a message made from two keyed texts, and focus
            // returns to the text box.
            if (txtEndMileage.Text.Trim() == string.Empty)
            {
                strErrMessage = Config.gvardrResource["vdrBlank"].ToString() + Config.gvardrResource["lblResEndMileage"].ToString();
                MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                this.txtEndMileage.Focus();
                return false;
            }
            // Text that does not parse throws a FormatException here, which is caught by
            // imgOK_Click's handler.
            double dblStartMileage = Convert.ToDouble(lblStartMileage.Text, ci);
            double dblEndMileage = Convert.ToDouble(txtEndMileage.Text, ci);
            // The end mileage must be strictly greater than the start mileage, so 1200 to 1200 is
            // rejected.
            if (dblStartMileage >= dblEndMileage)
            {
                strErrMessage = Config.gvardrResource["lblResEndMileage"].ToString() + Config.gvardrResource["vdrGreaterthan"].ToString() + Config.gvardrResource["lblResStartMileage"].ToString();
                MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                this.txtEndMileage.Focus();
                return false;
            }
            // Save Transaction
            if (!CreateEndRouteTransaction())
                return false;

            return true;
        }
        /// <summary>
        /// Create Transaction file for Endroute
        /// </summary>
        /// <returns></returns>
        private bool CreateEndRouteTransaction()
        {
            string strMessage;
            try
            {
                XMLParser objXML = new XMLParser();
                string filePath;
                // With no route ID nothing is written and false is returned without a message.
                if (Config.gvarROUTE_ID != string.Empty)
                {
                    // Inserts the route ID before the extension, e.g. ID 17 gives
                    // RouteTransactions_17.xml.
                    filePath = UIUtil.FileName("ABSXML_EU\\Work\\RouteTransactions_.xml".Replace(".xml", Config.gvarROUTE_ID + ".xml"));
                    // The names and values are tilde-separated in the same order. For ID 17 at
                    // 09:30 with end mileage 1250.37, the values are "2~17~09:30~1250.4".
                    string columnNames = "ID~RouteID~EndTime~EndMileage";
                    string columnValues = "";
                    columnValues = "2~"
                    + Config.gvarROUTE_ID
                    + "~" + DateTime.Now.ToString("HH:mm", Config.commCulture) + "~"
                    + Convert.ToString(Math.Round(Convert.ToDouble(txtEndMileage.Text.Trim(), ci), 1), ci);
                    // Writing into the transaction file
                    objXML.WriteTransaction(filePath, columnNames, columnValues);

                    filePath = UIUtil.FileName("ABSXML_EU\\Route_" + Config.gvarROUTE_ID + ".xml");
                    // The route file's Status is set to "2". On failure a read-only warning is
                    // shown and false is returned, but the transaction written above remains.
                    if (!objXML.UpdateXML(filePath, "Route", "Status", "2"))
                    {
                        MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return false;
                    }

                    // Provisional-xml and Provisional report
                    // For Mileage
                    filePath = UIUtil.FileName("ABSXML_EU\\Provision_" + Config.gvarROUTE_ID + ".xml");
                    // An existing provision file only gets its EndMileage updated, rounded to one
                    // decimal.
                    if (File.Exists(filePath))
                    {
                        if (!objXML.UpdateXML(filePath, "Route", "EndMileage", Convert.ToString(Math.Round(Convert.ToDouble(txtEndMileage.Text.Trim(), ci), 1), ci)))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Otherwise a new provision file is created from the route file's start
                        // mileage, the end mileage, and one row of empty pgID, pGDESC and QTY
                        // values.
                        string changedFilePath = UIUtil.FileName("ABSXML_EU\\Provision_" + Config.gvarROUTE_ID + ".xml");

                        filePath = UIUtil.FileName("ABSXML_EU\\Route_") + Config.gvarROUTE_ID + ".xml";
                        string strStartMileage = objXML.ReadXML(filePath, "Route", "Mileage");

                        objXML.WriteProvisionalReport(changedFilePath, strStartMileage, Convert.ToString(Math.Round(Convert.ToDouble(txtEndMileage.Text.Trim(), ci), 1), ci), "pgID~pGDESC~QTY",
                            string.Empty + "~" + string.Empty + "~" + string.Empty);
                    }
                    objXML = null;
                    return true;
                }
                else
                    return false;
            }
            catch (Exception oEx)
            {
                // Any failure while writing shows the save-error text and returns false, so
                // imgOK_Click stops there.
                strMessage = Config.gvardrResource["vldSaveErr"].ToString();
                CustomException oCustEx = new CustomException("PPCApp.frmEndRoute.CreateEndRouteTransaction", oEx.Message, oEx.StackTrace, strMessage);
                MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return false;
            }
        }
        #endregion

        #region "Common Methods - START"

        /// <summary>
        /// Called from the constructor after the image buttons exist, since they receive TabIndex
        /// values here.
        /// </summary>
        private void SetTabIndex()
        {
            this.txtEndMileage.TabIndex = 1;
            this.imgOK.TabIndex = 2;
            this.imgCancel.TabIndex = 3;
        }

        /// <summary>
        /// Resets OK to its unfocused image and disables both the button and its menu item;
        /// frmEndRoute_KeyPress then ignores OK.
        /// </summary>
        private void DisableControls()
        {
            imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
            imgOK.Enabled = false;
            imgOK.Refresh();
            mnuOK.Enabled = false;
        }
        #endregion // 'Common Methods - END'


        #region "ScrollBar Controls - START"
        /// <summary>
        /// Runs when the input panel is enabled or disabled and repeats the platform's layout step;
        /// errors are wrapped with keyed text.
        /// </summary>
        private void pnlInput_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (Constants.isWINCE)
                    CallSIP();
                else
                    pResizeScrollBar();
            }
            catch (Exception oe)
            {
                CustomException _customException =
                    new CustomException("PPCApp.frmEndRoute.pnlInput_EnabledChanged",
                    oe.Message, oe.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }
   
        private void pResizeScrollBar()
        {
            // Starts from a fixed 256x272 panel, then narrows or widens it by the 16 px vertical
            // bar width.
            this.pnlMain.Width = 256;
            this.pnlMain.Height = 272;
            // With the input panel enabled, the bars are shown at height 188 and width 223. The
            // vertical Maximum becomes (272-188)+17 = 101, and pnlMain is narrowed to 240.
            if (this.pnlInput.Enabled)
            {
                this.vScrollBar.Height = 188;
                this.hScrollBar.Width = 223;
                this.vScrollBar.Maximum = (this.pnlMain.Height - 188) + 17;
                this.vScrollBar.Visible = true;
                this.hScrollBar.Visible = true;
                this.vScrollBar.BringToFront();
                this.hScrollBar.BringToFront();

                this.pnlMain.Width = this.pnlMain.Width - this.vScrollBar.Width;
            }
            else
            {
                // With the input panel disabled, the bars are hidden, the Maximum becomes 272-268
                // = 4, and pnlMain is widened to 272.
                this.vScrollBar.Visible = false;
                this.hScrollBar.Visible = false;
                this.vScrollBar.Height = 268;
                this.vScrollBar.Maximum = this.pnlMain.Height - 268;
                this.vScrollBar.SendToBack();
                this.hScrollBar.SendToBack();

                this.pnlMain.Width = this.pnlMain.Width + this.vScrollBar.Width;
            }
            // LargeChange is Maximum+1 and the new Maximum is twice that minus 2. Enabled this
            // gives 102 and 202; disabled, 5 and 8.
            this.vScrollBar.LargeChange = (this.vScrollBar.Maximum / 1) + 1;
            this.vScrollBar.Maximum = this.vScrollBar.LargeChange * 2 - 2;
            this.hScrollBar.Maximum = 65;
            // The horizontal page size follows the panel width: 240-191 = 49 when enabled, 272-191
            // = 81 when disabled.
            this.hScrollBar.LargeChange = this.pnlMain.Width - 191;
            this.hScrollBar.Left = 0;
            this.hScrollBar.Top = 171;
            // Reapplies the current scroll values so the panel position matches the recomputed
            // bars.
            this.pnlMain.Top = -vScrollBar.Value;
            this.pnlMain.Left = -hScrollBar.Value;
        }

        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // A negative offset moves the content up by the scrolled amount.
            this.pnlMain.Top = -vScrollBar.Value;
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // A negative offset moves the content left by the scrolled amount.
            this.pnlMain.Left = -hScrollBar.Value;
        }
        #endregion
        /// <summary>
        /// On WinCE, sizes the form to the visible desktop while the input panel is enabled and
        /// back to the screen height captured in the constructor when it is disabled.
        /// </summary>
        private void CallSIP()
        {
            VisibleRect = pnlInput.VisibleDesktop;
            if (!pnlInput.Enabled)
            {
                this.Height = PanelOriginalHeight;
            }
            else
            {
                // The visible desktop already leaves out the input panel.
                this.Height = VisibleRect.Height;
            }
        }

    }
}
