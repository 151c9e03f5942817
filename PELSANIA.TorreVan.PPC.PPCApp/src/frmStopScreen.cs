/*
 * Drives one stop of the route on a handheld screen. It reads the stop's row from the shared stop
 * table and the stop's arrival from the route's transaction file, shows them, and enables arrive,
 * deliveries and depart to match. Actions either write to that transaction file and redraw through
 * FillStop, open a dialog over the form and redraw when it closes (ShowOver), or replace the form
 * with the next screen (LoadNext), which disposes this one. The bottom buttons, the menu and the
 * keyboard share the same handlers. The stop is identified only by Config.gvarROUTE_ID and
 * Config.gvarCustID, which must be set before the form loads.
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
    /// One stop (Config.gvarCustID of route Config.gvarROUTE_ID): arrive, the deliveries, depart
    /// or mark it undeliverable, and the stop's info, persons, contacts, signature and documents.
    /// Rebuilt from the stop table and the transaction file every time it is shown.
    /// </summary>
    public class frmStopScreen : System.Windows.Forms.Form
    {
        #region Variable declerations
        private ImageButton imgArrived;
        private ImageButton imgDeliveries;
        private ImageButton imgDeparted;
        private ImageButton imgPrint;
        private ImageButton imgBack;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlHeadingStop;
        private System.Windows.Forms.Label lblCustomerName;
        private System.Windows.Forms.Label lblStopNr;
        private System.Windows.Forms.Label lblAddress1;
        private System.Windows.Forms.Label lblAddress2;
        private System.Windows.Forms.Label lblZipCity;
        private System.Windows.Forms.Label lblStopType;
        private System.Windows.Forms.Label lblResStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblResArrival;
        private System.Windows.Forms.Label lblArrival;
        private System.Windows.Forms.MainMenu mnuStopScreen;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuBack;
        private System.Windows.Forms.MenuItem mnuSep1;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuArrived;
        private System.Windows.Forms.MenuItem mnuDeliveries;
        private System.Windows.Forms.MenuItem mnuDeparted;
        private System.Windows.Forms.MenuItem mnuUndeliverable;
        private System.Windows.Forms.MenuItem mnuSep2;
        private System.Windows.Forms.MenuItem mnuInfo;
        private System.Windows.Forms.MenuItem mnuPersons;
        private System.Windows.Forms.MenuItem mnuContactManager;
        private System.Windows.Forms.MenuItem mnuSign;
        private System.Windows.Forms.MenuItem mnuPrintDocument;
        private System.Windows.Forms.MenuItem mnuDeliveryNote;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        #endregion

        public frmStopScreen()
        {
            InitializeComponent();

            // The button bar is built here, after InitializeComponent, and must exist before
            // NewImageButton runs because each button is parented to it; at y 224 and 48 high it
            // fills the bottom of the 272-high main panel.
            pnlBottom = new Panel();
            pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            pnlBottom.SendToBack();
            pnlBottom.Parent = pnlMain;
            pnlBottom.SendToBack();

            // Buttons sit 45 pixels apart (42 wide plus a 3-pixel gap), so the last one ends at
            // 182 + 42 = 224 of the 240 width. The print button reuses the menu's print handler.
            imgArrived = NewImageButton("Start.gif", 2, new System.EventHandler(imgArrived_Click));
            imgDeliveries = NewImageButton("Ok.gif", 47, new System.EventHandler(imgDeliveries_Click));
            imgDeparted = NewImageButton("export.gif", 92, new System.EventHandler(imgDeparted_Click));
            imgPrint = NewImageButton("print.gif", 137, new System.EventHandler(mnuPrintDocument_Click));
            imgBack = NewImageButton("back.gif", 182, new System.EventHandler(imgBack_Click));
        }

        /// <summary>
        /// TabIndex is the left edge, so tabbing moves through the buttons from left to right; the
        /// 42-pixel button at y 2 leaves a 2-pixel margin in the 48-high bar.
        /// </summary>
        private ImageButton NewImageButton(string strImage, int intLeft, System.EventHandler click)
        {
            ImageButton imgButton = new ImageButton();
            imgButton.Image = GetImage(strImage);
            imgButton.Bounds = new System.Drawing.Rectangle(intLeft, 2, 42, 42);
            imgButton.Click += click;
            imgButton.TabIndex = intLeft;
            imgButton.Parent = pnlBottom;
            return imgButton;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// With Constants.isWINCE the main panel starts 24 pixels down in a 298-high, borderless,
        /// scrolling client area; otherwise it starts at the top of a fixed 272-high window.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeadingStop = new System.Windows.Forms.Panel();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.lblStopNr = new System.Windows.Forms.Label();
            this.lblAddress1 = new System.Windows.Forms.Label();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.lblZipCity = new System.Windows.Forms.Label();
            this.lblStopType = new System.Windows.Forms.Label();
            this.lblResStatus = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblResArrival = new System.Windows.Forms.Label();
            this.lblArrival = new System.Windows.Forms.Label();
            this.mnuStopScreen = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuSep1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuArrived = new System.Windows.Forms.MenuItem();
            this.mnuDeliveries = new System.Windows.Forms.MenuItem();
            this.mnuDeparted = new System.Windows.Forms.MenuItem();
            this.mnuUndeliverable = new System.Windows.Forms.MenuItem();
            this.mnuSep2 = new System.Windows.Forms.MenuItem();
            this.mnuInfo = new System.Windows.Forms.MenuItem();
            this.mnuPersons = new System.Windows.Forms.MenuItem();
            this.mnuContactManager = new System.Windows.Forms.MenuItem();
            this.mnuSign = new System.Windows.Forms.MenuItem();
            this.mnuPrintDocument = new System.Windows.Forms.MenuItem();
            this.mnuDeliveryNote = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlHeadingStop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.pnlHeadingStop);
            this.pnlMain.Controls.Add(this.lblStopNr);
            this.pnlMain.Controls.Add(this.lblAddress1);
            this.pnlMain.Controls.Add(this.lblAddress2);
            this.pnlMain.Controls.Add(this.lblZipCity);
            this.pnlMain.Controls.Add(this.lblStopType);
            this.pnlMain.Controls.Add(this.lblResStatus);
            this.pnlMain.Controls.Add(this.lblStatus);
            this.pnlMain.Controls.Add(this.lblResArrival);
            this.pnlMain.Controls.Add(this.lblArrival);
            if (Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            else
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlHeadingStop
            // 
            this.pnlHeadingStop.BackColor = System.Drawing.Color.Gray;
            this.pnlHeadingStop.Controls.Add(this.lblCustomerName);
            this.pnlHeadingStop.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeadingStop.Name = "pnlHeadingStop";
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCustomerName.ForeColor = System.Drawing.Color.White;
            this.lblCustomerName.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // stop details
            // 
            this.lblStopNr.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblStopNr.Bounds = new System.Drawing.Rectangle(8, 34, 226, 18);
            this.lblStopNr.Name = "lblStopNr";
            this.lblAddress1.Bounds = new System.Drawing.Rectangle(8, 56, 226, 18);
            this.lblAddress1.Name = "lblAddress1";
            this.lblAddress2.Bounds = new System.Drawing.Rectangle(8, 74, 226, 18);
            this.lblAddress2.Name = "lblAddress2";
            this.lblZipCity.Bounds = new System.Drawing.Rectangle(8, 92, 226, 18);
            this.lblZipCity.Name = "lblZipCity";
            this.lblStopType.Bounds = new System.Drawing.Rectangle(8, 118, 226, 18);
            this.lblStopType.Name = "lblStopType";
            this.lblResStatus.Bounds = new System.Drawing.Rectangle(8, 144, 90, 18);
            this.lblResStatus.Name = "lblResStatus";
            this.lblStatus.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblStatus.Bounds = new System.Drawing.Rectangle(100, 144, 134, 18);
            this.lblStatus.Name = "lblStatus";
            this.lblResArrival.Bounds = new System.Drawing.Rectangle(8, 166, 90, 18);
            this.lblResArrival.Name = "lblResArrival";
            this.lblArrival.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblArrival.Bounds = new System.Drawing.Rectangle(100, 166, 134, 18);
            this.lblArrival.Name = "lblArrival";
            // 
            // mnuStopScreen
            // 
            this.mnuStopScreen.MenuItems.Add(this.mnuApp);
            this.mnuStopScreen.MenuItems.Add(this.mnuActions);
            this.mnuStopScreen.MenuItems.Add(this.mnuHelp);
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
            this.mnuActions.MenuItems.Add(this.mnuArrived);
            this.mnuActions.MenuItems.Add(this.mnuDeliveries);
            this.mnuActions.MenuItems.Add(this.mnuDeparted);
            this.mnuActions.MenuItems.Add(this.mnuUndeliverable);
            this.mnuActions.MenuItems.Add(this.mnuSep2);
            this.mnuActions.MenuItems.Add(this.mnuInfo);
            this.mnuActions.MenuItems.Add(this.mnuPersons);
            this.mnuActions.MenuItems.Add(this.mnuContactManager);
            this.mnuActions.MenuItems.Add(this.mnuSign);
            this.mnuActions.MenuItems.Add(this.mnuPrintDocument);
            this.mnuActions.MenuItems.Add(this.mnuDeliveryNote);
            this.mnuArrived.Click += new System.EventHandler(this.imgArrived_Click);
            this.mnuDeliveries.Click += new System.EventHandler(this.imgDeliveries_Click);
            this.mnuDeparted.Click += new System.EventHandler(this.imgDeparted_Click);
            this.mnuUndeliverable.Click += new System.EventHandler(this.mnuUndeliverable_Click);
            this.mnuSep2.Text = "-";
            this.mnuInfo.Click += new System.EventHandler(this.mnuInfo_Click);
            this.mnuPersons.Click += new System.EventHandler(this.mnuPersons_Click);
            this.mnuContactManager.Click += new System.EventHandler(this.mnuContactManager_Click);
            this.mnuSign.Click += new System.EventHandler(this.mnuSign_Click);
            this.mnuPrintDocument.Click += new System.EventHandler(this.mnuPrintDocument_Click);
            this.mnuDeliveryNote.Click += new System.EventHandler(this.mnuDeliveryNote_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // frmStopScreen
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
            this.Menu = this.mnuStopScreen;
            this.MinimizeBox = false;
            this.Name = "frmStopScreen";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmStopScreen_KeyPress);
            this.Load += new System.EventHandler(this.frmStopScreen_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeadingStop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The input panel is never added to a Controls collection, so it is disposed here by
            // hand before the base class disposes the controls.
            pnlInput.Dispose();
            base.Dispose(disposing);
        }

        #region Form's Events
        private void frmStopScreen_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Back from the deliveries, Depart is where the driver goes next.
                bool blnFromDeliveries = Config.blnOpenFromProductSelection;
                // The flag is read into a local and cleared at once, so a later showing of this
                // screen that does not come from the deliveries does not move the focus again.
                Config.blnOpenFromProductSelection = false;
                SetLabelValues();
                FillStop();
                // Focus is set only after FillStop, because FillStop decides whether Depart is
                // enabled.
                if (blnFromDeliveries && imgDeparted.Enabled)
                    imgDeparted.Focus();
            }
            catch (Exception ex)
            {
                // Errors are handed to CustomException with the method name and no user message;
                // the screen stays up as far as it was filled.
                new CustomException("PPCApp.frmStopScreen.frmStopScreen_Load", ex.Message, ex.StackTrace, string.Empty);
            }
        }

        private void frmStopScreen_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyPreview lets the form see keys before the focused button does; character 27 is
            // Escape and acts as Back.
            if (e.KeyChar == (char)27)
            {
                imgBack_Click(sender, e);
            }
            else if (e.KeyChar == (char)13 || e.KeyChar == ' ')
            {
                // Enter or space runs the handler of whichever bar button has the focus; the
                // handlers re-check their own Enabled state.
                if (imgArrived.Focused)
                    imgArrived_Click(sender, e);
                else if (imgDeliveries.Focused)
                    imgDeliveries_Click(sender, e);
                else if (imgDeparted.Focused)
                    imgDeparted_Click(sender, e);
                else if (imgPrint.Focused)
                    mnuPrintDocument_Click(sender, e);
                else if (imgBack.Focused)
                    imgBack_Click(sender, e);
            }
        }
        #endregion

        #region Button's Events
        /// <summary>
        /// Writes the arrival (StopTransactions ID 3) with the full date and time in
        /// Config.commCulture, which the departure reads back to count the visit minutes.
        /// </summary>
        private void imgArrived_Click(object sender, System.EventArgs e)
        {
            // The keyboard and menu paths also reach this handler, and the guard keeps a disabled
            // Arrive from writing another arrival.
            if (!imgArrived.Enabled)
                return;
            try
            {
                string strPath = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                // The values follow the field list order, joined by '~': for customer 42 this is
                // "3~42~" followed by the time as MM/dd/yyyy HH:mm:ss. FillStop and the departure
                // parse it back with the same culture.
                string strValues = "3" + "~" + Config.gvarCustID + "~" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", Config.commCulture);
                // On a failed write the screen is left as it was, so Arrive stays enabled for
                // another try.
                if (!new XMLParser().WriteTransaction(strPath, "ID~StopID~ArrivalTime", strValues))
                {
                    MessageBox.Show(Config.gvardrResource["vldSaveErr"].ToString(), Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
                // FillStop now finds the arrival, so Arrive is disabled and the deliveries and
                // Depart are enabled before the focus moves on.
                FillStop();
                imgDeliveries.Focus();
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmStopScreen.imgArrived_Click", ex.Message, ex.StackTrace, string.Empty);
            }
        }

        // A stop with one consumption point counts its products at once (frmProductSelectionStop
        // takes that point itself); with more, the driver picks the delivery point and department.
        private void imgDeliveries_Click(object sender, System.EventArgs e)
        {
            if (!imgDeliveries.Enabled)
                return;
            // Only the folder prefix goes through UIUtil.FileName; the customer ID and ".xml" are
            // appended after it.
            DataSet dsNotes = new XMLParser().LoadXML(UIUtil.FileName(@"ABSXML_EU\DeliveryNotes_") + Config.gvarCustID + ".xml");
            // A missing file, a missing Conspnt table, or 0 or 1 rows all go to the single-point
            // product screen; 3 rows, for example, go to the delivery point choice.
            if (dsNotes == null || !dsNotes.Tables.Contains("Conspnt") || dsNotes.Tables["Conspnt"].Rows.Count <= 1)
                LoadNext(UIUtil.PELSANIAFormType.ProductSelectionStopScreen);
            else
                LoadNext(UIUtil.PELSANIAFormType.DeliveryScreen);
        }

        /// <summary>
        /// Departs the stop once it is signed where a signature is required: the departure
        /// transaction and stop status (frmProductSelectionStop.Departed), then the stop's
        /// transactions go to Export and, with auto sync, are sent.
        /// </summary>
        private void imgDeparted_Click(object sender, System.EventArgs e)
        {
            if (!imgDeparted.Enabled)
                return;
            try
            {
                string strStops = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";
                // Reads SignatureReq from the Stop element whose ID is this customer.
                string strSignReq = new XMLParser().ReadXML(strStops, "Stop", "SignatureReq", "Stop", "ID", Config.gvarCustID);
                // "y" or " Y " also count as required; then a signature transaction (ID 10) must
                // exist for this stop, or departure is refused.
                if (strSignReq.Trim().ToUpper().Equals("Y") && GetStopTransaction("10") == null)
                {
                    MessageBox.Show(Config.gvardrResource["vldSignatureRequired"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }
                // The wait cursor is reset in the finally block, so the early return after a
                // failed Departed does not leave it showing.
                Cursor.Current = Cursors.WaitCursor;
                // When Departed fails, the driver stays on this screen.
                if (!frmProductSelectionStop.Departed())
                    return;
                DataTransfer objDataTrans = new DataTransfer();
                // DepartStop_Transfer runs first and always runs; the sync dialog opens only when
                // it succeeds and auto sync is on.
                if (objDataTrans.DepartStop_Transfer(Config.blnAutoSyncStop) && Config.blnAutoSyncStop)
                {
                    Config.blnSyncAllData = false;
                    // Config.DATA_CODE is 2 only while the modal status dialog is open and is set
                    // back to 0 after it closes.
                    Config.DATA_CODE = 2;
                    // Disabling the input panel hides the soft keyboard before the modal dialog
                    // opens.
                    pnlInput.Enabled = false;
                    frmImportExportStatus frmObj = new frmImportExportStatus();
                    frmObj.ShowDialog();
                    Config.DATA_CODE = 0;
                }
                // After departing, the driver returns to the stop list whether or not a sync ran.
                LoadNext(UIUtil.PELSANIAFormType.StopListingScreen);
            }
            catch (Exception ex)
            {
                new CustomException("PPCApp.frmStopScreen.imgDeparted_Click", ex.Message, ex.StackTrace, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void mnuUndeliverable_Click(object sender, System.EventArgs e)
        {
            // Cancel on the undeliverable screen comes back to this screen.
            Config.blnFromStopScreen = true;
            LoadNext(UIUtil.PELSANIAFormType.MarkUndeliverable);
        }

        private void mnuInfo_Click(object sender, System.EventArgs e)
        {
            ShowOver(UIUtil.PELSANIAFormType.InfoScreen);
        }

        private void mnuPersons_Click(object sender, System.EventArgs e)
        {
            ShowOver(UIUtil.PELSANIAFormType.PersonFunction);
        }

        private void mnuContactManager_Click(object sender, System.EventArgs e)
        {
            // Back on the contact manager then comes back to this screen.
            Config.blnOpenasDialogContactManager = true;
            LoadNext(UIUtil.PELSANIAFormType.ContactInformation);
        }

        private void mnuSign_Click(object sender, System.EventArgs e)
        {
            ShowOver(UIUtil.PELSANIAFormType.SignInvoice);
        }

        private void mnuPrintDocument_Click(object sender, System.EventArgs e)
        {
            ShowOver(UIUtil.PELSANIAFormType.PrintDocument);
        }

        private void mnuDeliveryNote_Click(object sender, System.EventArgs e)
        {
            // The report takes the stop's customer and address from this data set.
            PELSANIAReports.objDSStop = new XMLParser().LoadXML(UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml");
            // PrintReport gets the template and output file names, and the anonymous method builds
            // the delivery note from them with the report object that PrintReport passes in.
            frmRouteSummary.PrintReport(Constants.RPT_DELIVERYNOTE_XMLFILE, Constants.RPT_DELIVERYNOTE_OUTPUTXMLFILE,
                delegate(PELSANIAReports objReports, string strTemplate, string strOutput) { return objReports.DeliveryNote_Report(strTemplate, strOutput); });
            // Left set, the other documents would keep reading this route's stops.
            PELSANIAReports.objDSStop = null;
        }

        private void imgBack_Click(object sender, System.EventArgs e)
        {
            // Leaves without writing any transaction for the stop.
            LoadNext(UIUtil.PELSANIAFormType.StopListingScreen);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            // Hides the soft keyboard so it does not cover the modal About box.
            pnlInput.Enabled = false;
            frmAbout frmAboutForm = new frmAbout();
            frmAboutForm.ShowDialog();
        }
        #endregion

        #region user defined functions
        private static Bitmap GetImage(string strName)
        {
            // Names are looked up among the embedded images, so "Start_disable.gif" and
            // "Ok_disable.gif" built by SetEnabled must be embedded too; an unknown name gives a
            // null stream, and the Bitmap constructor then throws.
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

        // Screens that close themselves on back are shown over this one; the stop is read again
        // afterwards (signing, for one, changes what Depart needs).
        private void ShowOver(UIUtil.PELSANIAFormType formType)
        {
            // ShowDialog blocks, so FillStop runs only once the screen over this one has closed.
            pnlInput.Enabled = false;
            Form frmOver = UIUtil.LoadDialogForm(formType);
            frmOver.ShowDialog();
            FillStop();
        }

        private void SetLabelValues()
        {
            this.Text = Config.APP_NAME;
            // A label shows a single '&' as a mnemonic marker, so each one is doubled: "A & B"
            // becomes "A && B" and shows as "A & B".
            lblCustomerName.Text = Config.gvarCustName.Replace("&", "&&");
            lblResStatus.Text = Config.gvardrResource["lblResStatus"].ToString();
            lblResArrival.Text = Config.gvardrResource["lblResArrival"].ToString();
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuArrived.Text = Config.gvardrResource["Arrivedmnu"].ToString();
            mnuDeliveries.Text = Config.gvardrResource["Deliveriesmnu"].ToString();
            mnuDeparted.Text = Config.gvardrResource["Departedmnu"].ToString();
            mnuUndeliverable.Text = Config.gvardrResource["Undeliverablemnu"].ToString();
            mnuInfo.Text = Config.gvardrResource["Instructionmnu"].ToString();
            mnuPersons.Text = Config.gvardrResource["Personsmnu"].ToString();
            mnuContactManager.Text = Config.gvardrResource["ContactManagermnu"].ToString();
            mnuSign.Text = Config.gvardrResource["Signmnu"].ToString();
            mnuPrintDocument.Text = Config.gvardrResource["printdocumentmnu"].ToString();
            mnuDeliveryNote.Text = Config.gvardrResource["DeliveryNotemnu"].ToString();
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            // This one menu text is fixed and not taken from the resources.
            mnuAbout.Text = "About Route Assistant";
        }

        /// <summary>
        /// Shows the stop and its arrival, and enables what the stop's state allows: arriving
        /// once, then the deliveries and departing; nothing of that once it is done or
        /// undeliverable.
        /// </summary>
        private void FillStop()
        {
            try
            {
                if (Config.gvardtStop == null)
                {
                    // The stop table is loaded on first need and then shared through
                    // Config.gvardtStop.
                    frmStopListing.LoadStopTable();
                }
                // The filter compares the ID without quotes; when no row matches, [0] throws and
                // the catch below shows the error.
                DataRow drStop = Config.gvardtStop.Select("ID=" + Config.gvarCustID)[0];
                string strStatus = drStop[Constants.STOP_STATUS].ToString();
                // Three spaces separate the stop number and customer number, for example "Stop 5
                // 1234".
                lblStopNr.Text = Config.gvardrResource["colStop"].ToString() + " " + drStop[Constants.STOP_NUMBER].ToString() + "   " + drStop[Constants.STOP_CUSTNR].ToString();
                lblAddress1.Text = drStop["Addr1"].ToString().Replace("&", "&&");
                lblAddress2.Text = drStop["Addr2"].ToString().Replace("&", "&&");
                lblZipCity.Text = (drStop[Constants.STOP_ZIP].ToString() + " " + drStop[Constants.STOP_CITY].ToString()).Replace("&", "&&");
                lblStopType.Text = UIUtil.GetStopType(drStop[Constants.STOP_STOPTYPE].ToString());
                lblStatus.Text = frmStopListing.GetStatusText(strStatus);

                DataRow drArrival = GetStopTransaction("3");
                // The stored arrival is parsed with the culture it was written in and shown as
                // hours and minutes, so "…14:05:09" shows "14:05".
                lblArrival.Text = drArrival == null ? string.Empty : Convert.ToDateTime(drArrival["ArrivalTime"].ToString(), Config.commCulture).ToString("HH:mm");

                // A stop is open unless its status is complete or undelivered.
                bool blnOpen = !strStatus.Equals(Constants.VAR_STOP_COMPLETE) && !strStatus.Equals(Constants.VAR_STOP_UNDELIVERED);
                // Before arrival only Arrive is enabled; after arrival the deliveries and Depart
                // are enabled and Arrive is not; a closed stop enables none of them. Undeliverable
                // depends only on the stop being open, so it is available before arrival too.
                SetEnabled(imgArrived, mnuArrived, "Start", blnOpen && drArrival == null);
                SetEnabled(imgDeliveries, mnuDeliveries, "Ok", blnOpen && drArrival != null);
                SetEnabled(imgDeparted, mnuDeparted, "export", blnOpen && drArrival != null);
                mnuUndeliverable.Enabled = blnOpen;
            }
            catch (Exception ex)
            {
                // The labels may be partly filled when this path runs; the error is logged and
                // then shown to the driver.
                string msg = Config.gvardrResource["vldErr"].ToString();
                new CustomException("PPCApp.frmStopScreen.FillStop", ex.Message, ex.StackTrace, msg);
                MessageBox.Show(msg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        // The images without a disabled version are greyed by the button being disabled.
        private void SetEnabled(ImageButton imgButton, MenuItem mnuItem, string strImage, bool blnEnabled)
        {
            // The button and its menu item always change together, so the bar, the keyboard and
            // the menu agree.
            imgButton.Enabled = blnEnabled;
            mnuItem.Enabled = blnEnabled;
            // Only Start and Ok swap to a disabled image; the export image stays as it is and only
            // the button's Enabled state changes.
            if (strImage.Equals("Start") || strImage.Equals("Ok"))
                imgButton.Image = GetImage(strImage + (blnEnabled ? ".gif" : "_disable.gif"));
            // Refresh repaints the button now, so the swapped image shows at once.
            imgButton.Refresh();
        }

        /// <summary>
        /// The last transaction with this ID for this stop in Work\StopTransactions_&lt;route&gt;,
        /// or null.
        /// </summary>
        private static DataRow GetStopTransaction(string strID)
        {
            // This is the same file that imgArrived_Click writes the arrival to.
            string strPath = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
            // With no file yet there are no transactions, so the stop reads as not arrived and not
            // signed.
            if (!File.Exists(strPath))
                return null;
            DataTable dtStopTrans = new XMLParser().LoadXML(strPath, "Transaction");
            if (dtStopTrans == null)
                return null;
            // ID and StopID are compared as quoted strings, so only this stop's rows with that
            // exact transaction ID match.
            DataRow[] drTrans = dtStopTrans.Select("ID='" + strID + "' AND StopID='" + Config.gvarCustID + "'");
            // When several rows match, the last one in the file wins: after two arrivals, the
            // later time is used.
            return drTrans.Length > 0 ? drTrans[drTrans.Length - 1] : null;
        }
        #endregion
    }
}
