/*
 * Shows the current route's stops in a list ordered by stop number and sends the user on to other
 * screens from it. On load, texts come from the resource row Config.gvardrResource, the stop table
 * is read from XML when Config holds none, and the first stop is selected. Selecting or marking a
 * stop goes through SetStopState, which copies the chosen row's ID, name and customer fields into
 * Config before the next screen opens. Each navigation goes through LoadNext, which shows the next
 * form and disposes this one, so the next screen reads the stop from Config. The bottom button bar
 * is built in the constructor after InitializeComponent, which must run first because the bar is
 * parented to pnlMain.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// The stops of the chosen route (Config.gvardtStop) in stop order. Choosing a stop sets the
    /// stop state the stop screens read and opens its delivery information; a stop can also be
    /// marked undeliverable, and the stops sorted.
    /// </summary>
    public class frmStopListing : System.Windows.Forms.Form
    {
        #region Variable declerations
        /// <summary>
        /// The three image buttons and pnlBottom are created in the constructor, not in
        /// InitializeComponent.
        /// </summary>
        private ImageButton imgOK;
        private ImageButton imgUndeliverable;
        private ImageButton imgBack;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlHeadingStopListing;
        private System.Windows.Forms.Label lblStopListing;
        private System.Windows.Forms.ListView lvwStops;
        private System.Windows.Forms.ColumnHeader colStopID;
        private System.Windows.Forms.ColumnHeader colStop;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colAddress1;
        private System.Windows.Forms.ColumnHeader colCity;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colStopType;
        private System.Windows.Forms.MainMenu mnuStopListing;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuBack;
        private System.Windows.Forms.MenuItem mnuSep1;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuSelectStop;
        private System.Windows.Forms.MenuItem mnuUndeliverable;
        private System.Windows.Forms.MenuItem mnuSortStops;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        /// <summary>
        /// Soft input panel: it is disabled before the About dialog and disposed with the form.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        #endregion

        public frmStopListing()
        {
            // Must run first: pnlMain and lvwStops, used below, are created there.
            InitializeComponent();

            pnlBottom = new Panel();
            // The bar sits at y=224 inside pnlMain, just under lvwStops, which spans y 24 to 224
            // (24 + 200), and takes the remaining 48 of pnlMain's 272 pixels.
            pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            pnlBottom.SendToBack();
            pnlBottom.Parent = pnlMain;
            // This call, made after setting Parent, places the bar behind pnlMain's other
            // controls.
            pnlBottom.SendToBack();

            imgOK = new ImageButton();
            imgOK.Image = GetImage("Ok.gif");
            // Buttons are 42 pixels square and 45 apart (x = 2, 47, 92), 2 pixels below the bar's
            // top.
            imgOK.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
            imgOK.Click += new System.EventHandler(imgOK_Click);
            imgOK.Parent = pnlBottom;

            imgUndeliverable = new ImageButton();
            imgUndeliverable.Image = GetImage("Cancel_new.gif");
            imgUndeliverable.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
            imgUndeliverable.Click += new System.EventHandler(imgUndeliverable_Click);
            imgUndeliverable.Parent = pnlBottom;

            imgBack = new ImageButton();
            imgBack.Image = GetImage("back.gif");
            imgBack.Bounds = new System.Drawing.Rectangle(92, 2, 42, 42);
            imgBack.Click += new System.EventHandler(imgBack_Click);
            imgBack.Parent = pnlBottom;

            // Tab order runs list, OK, Undeliverable, Back; the key handler acts on whichever of
            // these has focus.
            lvwStops.TabIndex = 1;
            imgOK.TabIndex = 2;
            imgUndeliverable.TabIndex = 3;
            imgBack.TabIndex = 4;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout depends on Constants.isWINCE: there pnlMain starts 24 pixels down and the form is
        /// borderless, scrollable and 298 high; otherwise pnlMain is at the top of a 272-high
        /// fixed-border form.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeadingStopListing = new System.Windows.Forms.Panel();
            this.lblStopListing = new System.Windows.Forms.Label();
            this.lvwStops = new System.Windows.Forms.ListView();
            this.colStopID = new System.Windows.Forms.ColumnHeader();
            this.colStop = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colAddress1 = new System.Windows.Forms.ColumnHeader();
            this.colCity = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colStopType = new System.Windows.Forms.ColumnHeader();
            this.mnuStopListing = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuSep1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuSelectStop = new System.Windows.Forms.MenuItem();
            this.mnuUndeliverable = new System.Windows.Forms.MenuItem();
            this.mnuSortStops = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlHeadingStopListing.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.lvwStops);
            this.pnlMain.Controls.Add(this.pnlHeadingStopListing);
            if (Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            else
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlHeadingStopListing
            // 
            this.pnlHeadingStopListing.BackColor = System.Drawing.Color.Gray;
            this.pnlHeadingStopListing.Controls.Add(this.lblStopListing);
            this.pnlHeadingStopListing.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeadingStopListing.Name = "pnlHeadingStopListing";
            // 
            // lblStopListing
            // 
            this.lblStopListing.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblStopListing.ForeColor = System.Drawing.Color.White;
            this.lblStopListing.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblStopListing.Name = "lblStopListing";
            this.lblStopListing.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lvwStops
            // 
            // Column 0 holds the stop id and is hidden.
            this.lvwStops.Columns.Add(this.colStopID);
            this.lvwStops.Columns.Add(this.colStop);
            this.lvwStops.Columns.Add(this.colName);
            this.lvwStops.Columns.Add(this.colAddress1);
            this.lvwStops.Columns.Add(this.colCity);
            this.lvwStops.Columns.Add(this.colStatus);
            this.lvwStops.Columns.Add(this.colStopType);
            this.lvwStops.FullRowSelect = true;
            this.lvwStops.MultiSelect = false;
            this.lvwStops.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwStops.Bounds = new System.Drawing.Rectangle(0, 24, 240, 200);
            this.lvwStops.Name = "lvwStops";
            this.lvwStops.View = System.Windows.Forms.View.Details;
            this.lvwStops.ItemActivate += new System.EventHandler(this.imgOK_Click);
            this.colStopID.Width = 0;
            this.colStop.Width = 32;
            this.colName.Width = 90;
            this.colAddress1.Width = 90;
            this.colCity.Width = 70;
            this.colStatus.Width = 50;
            this.colStopType.Width = 80;
            // 
            // mnuStopListing
            // 
            this.mnuStopListing.MenuItems.Add(this.mnuApp);
            this.mnuStopListing.MenuItems.Add(this.mnuActions);
            this.mnuStopListing.MenuItems.Add(this.mnuHelp);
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
            this.mnuActions.MenuItems.Add(this.mnuSelectStop);
            this.mnuActions.MenuItems.Add(this.mnuUndeliverable);
            this.mnuActions.MenuItems.Add(this.mnuSortStops);
            this.mnuSelectStop.Click += new System.EventHandler(this.imgOK_Click);
            this.mnuUndeliverable.Click += new System.EventHandler(this.imgUndeliverable_Click);
            this.mnuSortStops.Click += new System.EventHandler(this.mnuSortStops_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // frmStopListing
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
            this.Menu = this.mnuStopListing;
            this.MinimizeBox = false;
            this.Name = "frmStopListing";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmStopListing_KeyPress);
            this.Load += new System.EventHandler(this.frmStopListing_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeadingStopListing.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // pnlInput is not in the form's Controls, so it is disposed here by hand before the
            // base disposes the rest.
            pnlInput.Dispose();
            base.Dispose(disposing);
        }

        #region Form's Events
        private void frmStopListing_Load(object sender, System.EventArgs e)
        {
            try
            {
                SetLabelValues();
                // The first stop is selected and focused only when the list filled and has rows,
                // so Enter acts on stop one at once.
                if (FillStops() && lvwStops.Items.Count > 0)
                {
                    lvwStops.Focus();
                    lvwStops.Items[0].Selected = true;
                    lvwStops.Items[0].Focused = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is wrapped in a CustomException and not rethrown, so the form
                // still opens.
                new CustomException("PPCApp.frmStopListing.frmStopListing_Load", ex.Message, ex.StackTrace, string.Empty);
            }
        }

        private void frmStopListing_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Escape (27) goes back; Enter (13) or space triggers the focused button, but on the
            // list only Enter selects a stop, so space there does nothing.
            if (e.KeyChar == (char)27)
            {
                imgBack_Click(sender, e);
            }
            else if (e.KeyChar == (char)13 || e.KeyChar == ' ')
            {
                if (imgOK.Focused || (lvwStops.Focused && e.KeyChar == (char)13))
                    imgOK_Click(sender, e);
                else if (imgUndeliverable.Focused)
                    imgUndeliverable_Click(sender, e);
                else if (imgBack.Focused)
                    imgBack_Click(sender, e);
            }
        }
        #endregion

        #region Button's Events
        private void imgOK_Click(object sender, System.EventArgs e)
        {
            // Also the handler for the list's ItemActivate and the Select Stop menu; nothing opens
            // unless a stop is selected.
            if (SetStopState())
                LoadNext(UIUtil.PELSANIAFormType.DeliveryInformationScreen);
        }

        private void imgUndeliverable_Click(object sender, System.EventArgs e)
        {
            if (!SetStopState())
                return;
            // Cancel on the undeliverable screen then comes back to this list.
            Config.blnFromStopScreen = false;
            LoadNext(UIUtil.PELSANIAFormType.MarkUndeliverable);
        }

        private void mnuSortStops_Click(object sender, System.EventArgs e)
        {
            // Sort Stops comes back to this list.
            Config.blnRetrunIfBDE = true;
            // No stop state is set, so this works with nothing selected.
            LoadNext(UIUtil.PELSANIAFormType.SortStops);
        }

        private void imgBack_Click(object sender, System.EventArgs e)
        {
            // Reached from this button, Escape and the Back menu item.
            LoadNext(UIUtil.PELSANIAFormType.RouteSelectionScreen);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            pnlInput.Enabled = false;
            frmAbout frmAboutForm = new frmAbout();
            // ShowDialog blocks until the About form closes.
            frmAboutForm.ShowDialog();
        }
        #endregion

        #region user defined functions
        private static Bitmap GetImage(string strName)
        {
            // The resource name is the fixed prefix plus the file name, e.g. "back.gif" gives
            // PELSANIA.TorreVan.PPC.PPCApp.images.back.gif.
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images." + strName));
        }

        // The next screen is shown before this one is disposed, so a form is always open.
        private void LoadNext(UIUtil.PELSANIAFormType formType)
        {
            Form frmNext = UIUtil.LoadDialogForm(formType);
            frmNext.Show();
            this.Dispose();
            this.Close();
        }

        private void SetLabelValues()
        {
            // The heading shows Config.gvarSortStop; menu and column texts come from the resource
            // row by key, and only the About text is fixed.
            this.Text = Config.APP_NAME;
            lblStopListing.Text = Config.gvarSortStop;
            colStop.Text = Config.gvardrResource["colStop"].ToString();
            colName.Text = Config.gvardrResource["colName"].ToString();
            colAddress1.Text = Config.gvardrResource["colAddress1"].ToString();
            colCity.Text = Config.gvardrResource["colCity"].ToString();
            colStatus.Text = Config.gvardrResource["colStatus"].ToString();
            colStopType.Text = Config.gvardrResource["colStopType"].ToString();
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuSelectStop.Text = Config.gvardrResource["SelectStopmnu"].ToString();
            mnuUndeliverable.Text = Config.gvardrResource["Undeliverablemnu"].ToString();
            mnuSortStops.Text = Config.gvardrResource["SortStopmnu"].ToString();
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            mnuAbout.Text = "About Route Assistant";
        }

        /// <summary>
        /// Lists the route's stops sorted on their number, loading Stops_&lt;route&gt;.xml when
        /// no stop table is held yet.
        /// </summary>
        private bool FillStops()
        {
            try
            {
                // A table already held is shown as it is; only a null one triggers the XML load,
                // and a null after loading means the file is missing.
                if (Config.gvardtStop == null)
                {
                    LoadStopTable();
                }
                if (Config.gvardtStop == null)
                {
                    string msg = Config.gvardrResource["vldFileNotExists"].ToString();
                    new CustomException("PPCApp.frmStopListing.FillStops", msg, string.Empty, msg);
                    MessageBox.Show(msg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
                // Numbers are compared as numbers, so stop 10 comes after stop 9.
                DataRow[] drStops = Config.gvardtStop.Select();
                // Select() with no filter returns all rows as an array, so sorting leaves the
                // DataTable's order untouched; a stop number that Convert.ToInt32 cannot read
                // throws, and the catch then shows vldErr and returns false.
                Array.Sort(drStops, delegate(DataRow drX, DataRow drY)
                {
                    return Convert.ToInt32(drX[Constants.STOP_NUMBER]).CompareTo(Convert.ToInt32(drY[Constants.STOP_NUMBER]));
                });
                foreach (DataRow drStop in drStops)
                {
                    // Sub-items follow the column order set in InitializeComponent; the item's own
                    // Text is the stop ID in the hidden column, which SetStopState reads back.
                    ListViewItem lvwItemStop = new ListViewItem(drStop[Constants.STOP_ID].ToString());
                    lvwItemStop.SubItems.Add(drStop[Constants.STOP_NUMBER].ToString());
                    lvwItemStop.SubItems.Add(drStop[Constants.STOP_CUSTNAME].ToString());
                    lvwItemStop.SubItems.Add(drStop["Addr1"].ToString());
                    lvwItemStop.SubItems.Add(drStop[Constants.STOP_CITY].ToString());
                    // The status column shows translated text, while the colour check below
                    // compares the raw status value.
                    lvwItemStop.SubItems.Add(GetStatusText(drStop[Constants.STOP_STATUS].ToString()));
                    lvwItemStop.SubItems.Add(UIUtil.GetStopType(drStop[Constants.STOP_STOPTYPE].ToString()));
                    // Done stops are grey, undeliverable ones red.
                    if (drStop[Constants.STOP_STATUS].ToString().Equals(Constants.VAR_STOP_COMPLETE))
                        lvwItemStop.ForeColor = System.Drawing.Color.Gray;
                    else if (drStop[Constants.STOP_STATUS].ToString().Equals(Constants.VAR_STOP_UNDELIVERED))
                        lvwItemStop.ForeColor = System.Drawing.Color.Red;
                    lvwStops.Items.Add(lvwItemStop);
                }
                // True even when the table has no rows; the load handler checks the item count
                // itself.
                return true;
            }
            catch (Exception ex)
            {
                string msg = Config.gvardrResource["vldErr"].ToString();
                new CustomException("PPCApp.frmStopListing.FillStops", ex.Message, ex.StackTrace, msg);
                MessageBox.Show(msg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Loads the route's stop table from Stops_&lt;route&gt;.xml into Config.gvardtStop (null
        /// when the file is missing).
        /// </summary>
        internal static void LoadStopTable()
        {
            // The path is UIUtil.FileName of the folder prefix plus route ID and ".xml", e.g.
            // route ID 7 gives a name ending Stops_7.xml; "Stop" names the table to read.
            DataTable dtStops = new XMLParser().LoadXML(UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml", "Stop");
            // Held as a copy outside its DataSet, as Sort Stops reloads it, so that its Clear() is allowed.
            Config.gvardtStop = dtStops == null ? null : dtStops.Copy();
        }

        internal static string GetStatusText(string strStatus)
        {
            // Anything that is neither complete nor undeliverable, empty string included, is shown
            // as to do.
            if (strStatus.Equals(Constants.VAR_STOP_COMPLETE))
                return Config.gvardrResource["StatusDone"].ToString();
            if (strStatus.Equals(Constants.VAR_STOP_UNDELIVERED))
                return Config.gvardrResource["StatusUndeliverable"].ToString();
            return Config.gvardrResource["StatusToDo"].ToString();
        }

        /// <summary>
        /// Sets the stop state from the selected row: gvarCustID is the stop's ID, gvarCustNr and
        /// gvarCustNumber its customer number, gvarStopCustomerID its customer ID. False (after a
        /// message) when no stop is selected.
        /// </summary>
        private bool SetStopState()
        {
            // With MultiSelect off, at most one index is selected, so index 0 is the chosen stop.
            if (lvwStops.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(Config.gvardrResource["vldSelectFromList"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return false;
            }
            // The hidden column's text becomes a filter such as "ID=15", and the first matching
            // row is taken; the row that filled the item is expected to still be in gvardtStop.
            DataRow drStop = Config.gvardtStop.Select("ID=" + lvwStops.Items[lvwStops.SelectedIndices[0]].Text)[0];
            Config.gvarCustID = drStop[Constants.STOP_ID].ToString();
            Config.gvarCustName = drStop[Constants.STOP_CUSTNAME].ToString();
            Config.gvarCustNr = drStop[Constants.STOP_CUSTNR].ToString();
            Config.gvarCustNumber = Config.gvarCustNr;
            Config.gvarStopCustomerID = drStop[Constants.STOP_CUSTID].ToString();
            return true;
        }
        #endregion
    }
}
