/*
 * Lists the routes found as files and lets the driver act on the selected one. Load fills the list
 * through FillRoutes; selecting a row fires lvwRoutes_SelectedIndexChanged, which copies the row
 * into the shared Config route state through SetRouteState and enables the actions for the row's
 * hidden status code through EnableActions. Every action calls SetRouteState again first, then
 * either replaces this screen with the next one through LoadNext or prints through PrintReport,
 * which other screens call too. Only About opens as a modal dialog; the other screens replace this
 * one.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// Route selection: lists the Route_* files of the data folder. Choosing a route sets the
    /// route state every later screen reads (gvarROUTE_ID, gvarROUTE_DATE, gvarSortStop,
    /// gvardtStop); from here the route is started or continued, its stops sorted, the route
    /// ended or its lists printed.
    /// </summary>
    public class frmRouteSummary : System.Windows.Forms.Form
    {
        #region Variable declerations
        private ImageButton imgStart;
        private ImageButton imgPrint;
        private ImageButton imgBack;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlHeadingRouteSummary;
        private System.Windows.Forms.Label lblRouteSummary;
        private System.Windows.Forms.ListView lvwRoutes;
        private System.Windows.Forms.ColumnHeader colRouteID;
        private System.Windows.Forms.ColumnHeader colNumber;
        private System.Windows.Forms.ColumnHeader colDesc;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colStatusCode;
        private System.Windows.Forms.MainMenu mnuRouteSummary;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuBack;
        private System.Windows.Forms.MenuItem mnuSep1;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuStartRoute;
        private System.Windows.Forms.MenuItem mnuSortStops;
        private System.Windows.Forms.MenuItem mnuEndRoute;
        private System.Windows.Forms.MenuItem mnuSep2;
        private System.Windows.Forms.MenuItem mnuRouteList;
        private System.Windows.Forms.MenuItem mnuRoutePutUpList;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        #endregion

        public frmRouteSummary()
        {
            InitializeComponent();

            // The strip is built here rather than by the designer and sits at y 224, under the
            // list.
            pnlBottom = new Panel();
            pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            pnlBottom.SendToBack();
            // The SendToBack after the parent is set puts the strip behind pnlMain's other
            // controls.
            pnlBottom.Parent = pnlMain;
            pnlBottom.SendToBack();

            imgStart = new ImageButton();
            // GetImage takes the file part of the embedded image name, so its case must match the
            // resource, e.g. "print.gif" but "Start.gif".
            imgStart.Image = GetImage("Start.gif");
            imgStart.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
            imgStart.Click += new System.EventHandler(imgStart_Click);
            imgStart.Parent = pnlBottom;

            imgPrint = new ImageButton();
            imgPrint.Image = GetImage("print.gif");
            imgPrint.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
            // The print button runs the Route List menu handler; the put-up list is only reachable
            // from the menu.
            imgPrint.Click += new System.EventHandler(mnuRouteList_Click);
            imgPrint.Parent = pnlBottom;

            imgBack = new ImageButton();
            imgBack.Image = GetImage("back.gif");
            imgBack.Bounds = new System.Drawing.Rectangle(92, 2, 42, 42);
            imgBack.Click += new System.EventHandler(imgBack_Click);
            imgBack.Parent = pnlBottom;

            // Tab order is list, Start, Print, Back.
            lvwRoutes.TabIndex = 1;
            imgStart.TabIndex = 2;
            imgPrint.TabIndex = 3;
            imgBack.TabIndex = 4;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeadingRouteSummary = new System.Windows.Forms.Panel();
            this.lblRouteSummary = new System.Windows.Forms.Label();
            this.lvwRoutes = new System.Windows.Forms.ListView();
            this.colRouteID = new System.Windows.Forms.ColumnHeader();
            this.colNumber = new System.Windows.Forms.ColumnHeader();
            this.colDesc = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colStatusCode = new System.Windows.Forms.ColumnHeader();
            this.mnuRouteSummary = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuSep1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuStartRoute = new System.Windows.Forms.MenuItem();
            this.mnuSortStops = new System.Windows.Forms.MenuItem();
            this.mnuEndRoute = new System.Windows.Forms.MenuItem();
            this.mnuSep2 = new System.Windows.Forms.MenuItem();
            this.mnuRouteList = new System.Windows.Forms.MenuItem();
            this.mnuRoutePutUpList = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlHeadingRouteSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.lvwRoutes);
            this.pnlMain.Controls.Add(this.pnlHeadingRouteSummary);
            if (Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            else
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlHeadingRouteSummary
            // 
            this.pnlHeadingRouteSummary.BackColor = System.Drawing.Color.Gray;
            this.pnlHeadingRouteSummary.Controls.Add(this.lblRouteSummary);
            this.pnlHeadingRouteSummary.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeadingRouteSummary.Name = "pnlHeadingRouteSummary";
            // 
            // lblRouteSummary
            // 
            this.lblRouteSummary.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblRouteSummary.ForeColor = System.Drawing.Color.White;
            this.lblRouteSummary.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblRouteSummary.Name = "lblRouteSummary";
            this.lblRouteSummary.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lvwRoutes
            // 
            // Column 0 holds the route id and column 5 the status code; both are hidden.
            this.lvwRoutes.Columns.Add(this.colRouteID);
            this.lvwRoutes.Columns.Add(this.colNumber);
            this.lvwRoutes.Columns.Add(this.colDesc);
            this.lvwRoutes.Columns.Add(this.colDate);
            this.lvwRoutes.Columns.Add(this.colStatus);
            this.lvwRoutes.Columns.Add(this.colStatusCode);
            this.lvwRoutes.FullRowSelect = true;
            this.lvwRoutes.MultiSelect = false;
            this.lvwRoutes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwRoutes.Bounds = new System.Drawing.Rectangle(0, 24, 240, 200);
            this.lvwRoutes.Name = "lvwRoutes";
            this.lvwRoutes.View = System.Windows.Forms.View.Details;
            this.lvwRoutes.SelectedIndexChanged += new System.EventHandler(this.lvwRoutes_SelectedIndexChanged);
            this.lvwRoutes.ItemActivate += new System.EventHandler(this.imgStart_Click);
            this.colRouteID.Width = 0;
            this.colNumber.Width = 34;
            this.colDesc.Width = 78;
            this.colDate.Width = 64;
            this.colStatus.Width = 56;
            this.colStatusCode.Width = 0;
            // 
            // mnuRouteSummary
            // 
            this.mnuRouteSummary.MenuItems.Add(this.mnuApp);
            this.mnuRouteSummary.MenuItems.Add(this.mnuActions);
            this.mnuRouteSummary.MenuItems.Add(this.mnuHelp);
            // 
            // mnuApp
            // 
            this.mnuApp.MenuItems.Add(this.mnuBack);
            this.mnuApp.MenuItems.Add(this.mnuSep1);
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuBack.Click += new System.EventHandler(this.imgBack_Click);
            this.mnuSep1.Text = "-";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuActions
            // 
            this.mnuActions.MenuItems.Add(this.mnuStartRoute);
            this.mnuActions.MenuItems.Add(this.mnuSortStops);
            this.mnuActions.MenuItems.Add(this.mnuEndRoute);
            this.mnuActions.MenuItems.Add(this.mnuSep2);
            this.mnuActions.MenuItems.Add(this.mnuRouteList);
            this.mnuActions.MenuItems.Add(this.mnuRoutePutUpList);
            this.mnuStartRoute.Click += new System.EventHandler(this.imgStart_Click);
            this.mnuSortStops.Click += new System.EventHandler(this.mnuSortStops_Click);
            this.mnuEndRoute.Click += new System.EventHandler(this.mnuEndRoute_Click);
            this.mnuSep2.Text = "-";
            this.mnuRouteList.Click += new System.EventHandler(this.mnuRouteList_Click);
            this.mnuRoutePutUpList.Click += new System.EventHandler(this.mnuRoutePutUpList_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // frmRouteSummary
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
            this.KeyPreview = true;
            this.Menu = this.mnuRouteSummary;
            this.MinimizeBox = false;
            this.Name = "frmRouteSummary";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmRouteSummary_KeyPress);
            this.Load += new System.EventHandler(this.frmRouteSummary_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeadingRouteSummary.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // pnlInput is not in the form's Controls, so it is disposed here before the base form.
            pnlInput.Dispose();
            base.Dispose(disposing);
        }

        #region Form's Events
        private void frmRouteSummary_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Captions come first, then the rows.
                SetLabelValues();
                FillRoutes();
                if (lvwRoutes.Items.Count > 0)
                {
                    lvwRoutes.Focus();
                    // Selecting row 0 raises SelectedIndexChanged, which sets the route state and
                    // the enabled actions for that route.
                    lvwRoutes.Items[0].Selected = true;
                    lvwRoutes.Items[0].Focused = true;
                }
                else
                {
                    // With no routes the empty status disables start, sort, end and both print
                    // actions.
                    EnableActions(string.Empty);
                }
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmRouteSummary.frmRouteSummary_Load", ex.Message, ex.StackTrace, string.Empty);
            }
        }

        // Escape goes back; Enter or Space acts on the focused image button, Enter on the list
        // starts or continues the selected route.
        private void frmRouteSummary_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
            {
                imgBack_Click(sender, e);
            }
            else if (e.KeyChar == (char)13 || e.KeyChar == ' ')
            {
                // Space on the list does nothing here; only Enter there starts or continues the
                // route.
                if (imgStart.Focused || (lvwRoutes.Focused && e.KeyChar == (char)13))
                    imgStart_Click(sender, e);
                else if (imgPrint.Focused)
                    mnuRouteList_Click(sender, e);
                else if (imgBack.Focused)
                    imgBack_Click(sender, e);
            }
        }

        private void lvwRoutes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // An event with nothing selected is skipped, so the last route state and button
                // states stay.
                if (lvwRoutes.SelectedIndices.Count > 0)
                {
                    // Merely moving through the list rewrites Config's route and reloads its
                    // stops, before any action is chosen.
                    SetRouteState();
                    // Sub-item 5 is the hidden raw status code, not the translated text in column
                    // 4.
                    EnableActions(lvwRoutes.Items[lvwRoutes.SelectedIndices[0]].SubItems[5].Text);
                }
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmRouteSummary.lvwRoutes_SelectedIndexChanged", ex.Message, ex.StackTrace, string.Empty);
            }
        }
        #endregion

        #region Button's Events
        // A route not yet started goes to the start screen, a started one to its stops.
        private void imgStart_Click(object sender, System.EventArgs e)
        {
            // ItemActivate and Enter reach here even for a closed route, so the disabled button is
            // checked first; the short-circuit keeps SetRouteState from running for it.
            if (!imgStart.Enabled || !SetRouteState())
                return;
            // Start is only enabled for not-started or in-progress codes, so the else branch gets
            // a route that was in progress when its row was selected.
            if (lvwRoutes.Items[lvwRoutes.SelectedIndices[0]].SubItems[5].Text.Equals(Constants.ROUTE_STATUSCD_NOTSTARTED))
                LoadNext(UIUtil.PELSANIAFormType.StartRoute);
            else
                LoadNext(UIUtil.PELSANIAFormType.StopListingScreen);
        }

        private void mnuSortStops_Click(object sender, System.EventArgs e)
        {
            // Unlike Start, no Enabled check is made here; the menu item itself is disabled for a
            // closed route.
            if (!SetRouteState())
                return;
            // Sort Stops comes back here, not to the stop list.
            Config.blnRetrunIfBDE = false;
            // The flag is cleared before the screen opens so Sort Stops can read it on the way
            // back.
            LoadNext(UIUtil.PELSANIAFormType.SortStops);
        }

        private void mnuEndRoute_Click(object sender, System.EventArgs e)
        {
            if (SetRouteState())
                LoadNext(UIUtil.PELSANIAFormType.EndRouteScreen);
        }

        private void mnuRouteList_Click(object sender, System.EventArgs e)
        {
            // The anonymous method picks which report method PrintReport calls; template and
            // output names are passed without their language suffix.
            if (SetRouteState())
                PrintReport(Constants.RPT_ROUTELIST_XMLFILE, Constants.RPT_ROUTELIST_OUTPUTXMLFILE,
                    delegate(PELSANIAReports objReports, string strTemplate, string strOutput) { return objReports.RouteList_Report(strTemplate, strOutput); });
        }

        private void mnuRoutePutUpList_Click(object sender, System.EventArgs e)
        {
            if (SetRouteState())
                PrintReport(Constants.RPT_ROUTEPUTUPLIST_XMLFILE, Constants.RPT_ROUTEPUTUPLIST_OUTPUTXMLFILE,
                    delegate(PELSANIAReports objReports, string strTemplate, string strOutput) { return objReports.RoutePutUpList_Report(strTemplate, strOutput); });
        }

        private void imgBack_Click(object sender, System.EventArgs e)
        {
            // Back replaces this screen with the device info screen.
            LoadNext(UIUtil.PELSANIAFormType.DeviceInfoScreen);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            // Disabling the input panel hides the soft keyboard before About opens as a modal
            // dialog.
            pnlInput.Enabled = false;
            frmAbout frmAboutForm = new frmAbout();
            frmAboutForm.ShowDialog();
        }
        #endregion

        #region user defined functions
        private static Bitmap GetImage(string strName)
        {
            // The prefix is the assembly's embedded images folder; only the file name varies.
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images." + strName));
        }

        // The next screen is shown before this one is disposed, so a form is always open.
        private void LoadNext(UIUtil.PELSANIAFormType formType)
        {
            Form frmNext = UIUtil.LoadDialogForm(formType);
            frmNext.Show();
            // This form is disposed and closed only after the next screen is showing.
            this.Dispose();
            this.Close();
        }

        private void SetLabelValues()
        {
            this.Text = Config.APP_NAME;
            lblRouteSummary.Text = Config.gvardrResource["lblResRouteSummary"].ToString();
            colNumber.Text = Config.gvardrResource["colRouteNr"].ToString();
            colDesc.Text = Config.gvardrResource["colDesc"].ToString();
            colDate.Text = Config.gvardrResource["colDate"].ToString();
            colStatus.Text = Config.gvardrResource["colStatus"].ToString();
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuStartRoute.Text = Config.gvardrResource["StartRoutemnu"].ToString();
            mnuSortStops.Text = Config.gvardrResource["SortStopmnu"].ToString();
            mnuEndRoute.Text = Config.gvardrResource["EndRoutemnu"].ToString();
            mnuRouteList.Text = Config.gvardrResource["RouteListmnu"].ToString();
            mnuRoutePutUpList.Text = Config.gvardrResource["RoutePutUpListmnu"].ToString();
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            // The About caption is fixed text, not taken from the language resources.
            mnuAbout.Text = "About Route Assistant";
        }

        /// <summary>
        /// One row per Route_&lt;id&gt;.xml: id (hidden), Number, Desc, Date, status text and
        /// status code (hidden).
        /// </summary>
        private void FillRoutes()
        {
            try
            {
                XMLParser objXMLParser = new XMLParser();
                // Rows appear in the order GetRoutesPaths returns the files.
                foreach (FileInfo fileRoute in UIUtil.GetRoutesPaths())
                {
                    // Only the first row of the Route table is read; a file without that table or
                    // with no rows gives no list row.
                    DataTable dtRoute = objXMLParser.LoadXML(fileRoute.FullName, "Route");
                    if (dtRoute == null || dtRoute.Rows.Count <= 0)
                        continue;
                    DataRow drRoute = dtRoute.Rows[0];
                    string strStatus = Convert.ToString(drRoute[Constants.ROUTE_STATUS]);
                    // The route id comes from the file name, not from the XML content.
                    ListViewItem lvwItemRoute = new ListViewItem(UIUtil.GetRouteID(fileRoute.Name));
                    lvwItemRoute.SubItems.Add(Convert.ToString(drRoute[Constants.ROUTE_NUMBER]));
                    lvwItemRoute.SubItems.Add(Convert.ToString(drRoute[Constants.ROUTE_DESC]));
                    lvwItemRoute.SubItems.Add(Convert.ToString(drRoute[Constants.ROUTE_DATE]));
                    // The translated text is shown while the raw code is kept in the hidden last
                    // column for EnableActions and imgStart_Click.
                    lvwItemRoute.SubItems.Add(GetStatusText(strStatus));
                    lvwItemRoute.SubItems.Add(strStatus);
                    lvwRoutes.Items.Add(lvwItemRoute);
                }
            }
            catch (Exception ex)
            {
                // One failing file ends the loop; rows added before it stay, and the error is
                // shown once.
                string msg = Config.gvardrResource["vldErr"].ToString();
                new CustomException("PPCApp.frmRouteSummary.FillRoutes", ex.Message, ex.StackTrace, msg);
                MessageBox.Show(msg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        private static string GetStatusText(string strStatus)
        {
            // A code matching none of the three constants is shown as it is, untranslated.
            switch (strStatus)
            {
                case Constants.ROUTE_STATUSCD_NOTSTARTED:
                    return Config.gvardrResource[Constants.VAR_ROUTE_NOTSTARTED].ToString();
                case Constants.ROUTE_STATUSCD_INPROGRESS:
                    return Config.gvardrResource[Constants.VAR_ROUTE_INPROGRESS].ToString();
                case Constants.ROUTE_STATUSCD_COMPLETED:
                    return Config.gvardrResource[Constants.VAR_ROUTE_COMPLETED].ToString();
            }
            return strStatus;
        }

        /// <summary>
        /// Sets the route state from the selected row and loads its stop table. False (after a
        /// message) when no route is selected.
        /// </summary>
        private bool SetRouteState()
        {
            // Every caller relies on this message, so actions with nothing selected report rather
            // than fail.
            if (lvwRoutes.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(Config.gvardrResource["vldSelectFromList"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return false;
            }
            try
            {
                ListViewItem lvwItemRoute = lvwRoutes.Items[lvwRoutes.SelectedIndices[0]];
                Config.gvarROUTE_ID = lvwItemRoute.Text;
                // The sort caption is number and description with one space, e.g. "12" and "North"
                // give "12 North".
                Config.gvarSortStop = lvwItemRoute.SubItems[1].Text + " " + lvwItemRoute.SubItems[2].Text;
                frmStopListing.LoadStopTable();
                // The date is parsed with Config.commCulture; if it fails, false is returned but
                // the id, caption and stop table set above keep their new values.
                Config.gvarROUTE_DATE = Convert.ToDateTime(lvwItemRoute.SubItems[3].Text, Config.commCulture);
                return true;
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmRouteSummary.SetRouteState", ex.Message, ex.StackTrace, string.Empty);
                return false;
            }
        }

        // Start or continue while the route is not completed; sorting only before the end, and
        // ending only once started.
        private void EnableActions(string strStatus)
        {
            // Example: the in-progress code gives blnOpen true and also enables End Route; the
            // completed code disables start, sort and end but leaves printing on.
            bool blnOpen = strStatus.Equals(Constants.ROUTE_STATUSCD_NOTSTARTED) || strStatus.Equals(Constants.ROUTE_STATUSCD_INPROGRESS);
            imgStart.Enabled = blnOpen;
            // The picture is swapped to the disabled image and Refresh redraws it at once.
            imgStart.Image = GetImage(blnOpen ? "Start.gif" : "Start_disable.gif");
            imgStart.Refresh();
            mnuStartRoute.Enabled = blnOpen;
            mnuSortStops.Enabled = blnOpen;
            mnuEndRoute.Enabled = strStatus.Equals(Constants.ROUTE_STATUSCD_INPROGRESS);
            // Printing only needs a non-empty status, so any listed route can be printed,
            // including a completed one.
            imgPrint.Enabled = mnuRouteList.Enabled = mnuRoutePutUpList.Enabled = strStatus.Length > 0;
        }

        /// <summary>
        /// Prints a document from Templates\&lt;name&gt;_&lt;LANG&gt;.txt as the other documents
        /// are printed (route list, route put-up list; the stop screen's delivery note).
        /// </summary>
        internal static void PrintReport(string strTemplate, string strOutput, Func<PELSANIAReports, string, string, string> report)
        {
            try
            {
                // Example: language "en" gives the suffix "EN.txt", added to both the template
                // path and the output file name.
                string strLanguage = Config.gstrCurrentLanguage.ToUpper() + ".txt";
                string strTemplatePath = UIUtil.ApplicationFileName(strTemplate) + strLanguage;
                if (!File.Exists(strTemplatePath))
                {
                    // Without a template for the current language nothing is printed and the wait
                    // cursor is never set.
                    MessageBox.Show(Config.gvardrResource["vldNoTemplateFileExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                PELSANIAReports objReports = new PELSANIAReports();
                // The report method returns the printed content; an empty string means there was
                // nothing to print.
                string strResult = report(objReports, strTemplatePath, UIUtil.FileName(strOutput) + strLanguage);
                Cursor.Current = Cursors.Default;
                if (strResult.Equals(string.Empty))
                {
                    MessageBox.Show(Config.gvardrResource["vldNoDataForReport"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here too, so an exception in the report does not leave the
                // wait cursor on.
                Cursor.Current = Cursors.Default;
                new CustomException("PPCApp.frmRouteSummary.PrintReport", ex.Message, ex.StackTrace, string.Empty);
            }
        }
        #endregion
    }
}
