/*
 * Lets the user record delivered and picked-up counts for each product line at the current
 * customer stop. On load it rebuilds Config.dtDelivery from the stop's delivery-notes XML. Lines
 * that already have a record in the stop's DeliveryTransactions file are marked done. Selecting a
 * row copies its values into the quantity boxes, and OK writes that row's record and moves on to
 * the next row. In the BDE variant, OK also writes a provisional group report, and Confirm All
 * saves every row before returning to the stop screen or recording the departure. Nearly every
 * method reassigns the RowFilter of Config.dtDelivery's shared DefaultView before reading it.
 */
namespace PELSANIA.TorreVan.PPC.PPCApp
{
    #region Namespace Import
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using System.Data;	
    using System.IO;
    using System.Reflection;
    using PELSANIA.TorreVan.PPC.Components;
    #endregion

    /// <summary>
    /// Config.gvarLaundryType chooses between two layouts. In the BDE variant the bottom bar holds
    /// OK, Confirm All and Back, and the Actions menu gains a Confirm All item. Otherwise only OK
    /// and Back exist. imgConfirmAll is created only in the BDE variant, so each place that touches
    /// it checks for BDE first, and any new use of it needs the same check.
    /// </summary>
    public class frmProductSelectionStop : System.Windows.Forms.Form
    {
        #region Member Variables :
        /// <summary>
        /// These three hold the selected row's Nr, ID and Pickqty text, written by
        /// lvwProducts_SelectedIndexChanged. Nr and ID must both be numeric for the delivered
        /// inputs to be shown, and an empty Pickqty hides the pick-up inputs.
        /// </summary>
        private string strDelNoteNr = string.Empty;
        private string strDelLineId = string.Empty;
        private string strPickQty = string.Empty;
        /// <summary>
        /// Row index that tmrProduct_Tick scrolls into view. FillProductGrid sets it to the row it
        /// selected.
        /// </summary>
        private int intProductSelectedLoad;
        /// <summary>
        /// FillDeliveryData loads this only when the stop's DeliveryTransactions file exists.
        /// GetDeliveryQty and GetPickupQty read it while rows are built, and while it is null both
        /// return 0. CreateDeliveryTransaction and CreateDeliveryTransactionALL declare a local of
        /// the same name, so their reloads leave this field unchanged.
        /// </summary>
        private DataTable dtDelTrans = null;
        /// <summary>
        /// Holds the route's stop transactions, loaded by FillDeliveryData when the file exists.
        /// GetEnteredBarcode searches it and returns an empty string while it is null.
        /// </summary>
        private DataTable dtStopTrans = null;
        /// <summary>
        /// These carry data from CreateDeliveryTransaction to ProvisionaGroupRpt. blnUpdate is true
        /// when the line already had a stored transaction, and intUpdateDelQty then holds entered
        /// minus planned delivery. Only blnUpdate is reset on each save, so both are meaningful
        /// only right after CreateDeliveryTransaction runs for the same row.
        /// </summary>
        private bool blnUpdate = false;
        private int intUpdateDelQty;
        /// <summary>
        /// This is true while a quantity box has focus, but only in the BDE variant.
        /// frmProductSelectionStop_KeyPress leaves the screen on Escape only while it is false, so
        /// in the other variant Escape always goes back, even from a text box.
        /// </summary>
        private bool blnFocus = false;
        /// <summary>
        /// These record whether the delivered and picked-up inputs are shown, and are kept by
        /// DisplayDeliveryArea and DisplayPickUpArea. Focus after a selection, and the Return path
        /// from the delivered box to the picked-up box and then to saving, skip any input whose
        /// flag is false.
        /// </summary>
        private bool blnDeliveryDisplay = true;
        private bool blnPickupDisplay = true;
        private ImageButton imgOK;
        private ImageButton imgBack;
        private ImageButton imgConfirmAll;
        private System.Windows.Forms.ColumnHeader colProduct;
        private System.Windows.Forms.ColumnHeader colDeliv;
        private System.Windows.Forms.ColumnHeader colPickUp;
        private System.Windows.Forms.Label lblResToDeliver;
        private System.Windows.Forms.Label lblResToPickUp;
        private System.Windows.Forms.Label lblToDeliver;
        private System.Windows.Forms.Label lblToPickUp;
        private System.Windows.Forms.Label lblResDelivered;
        private System.Windows.Forms.Label lblResPickedUp;
        private System.Windows.Forms.Button btnDeliveredAdd;
        private System.Windows.Forms.Button btnDeliveredSubtract;
        private System.Windows.Forms.TextBox txtDelivered;
        private System.Windows.Forms.Button btnPickedUpAdd;
        private System.Windows.Forms.Button btnPickedUpSubtract;
        private System.Windows.Forms.Label lblResCode;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label lblTube;
        private System.Windows.Forms.Label lblResTube;
        private System.Windows.Forms.Label lblResFreq;
        private System.Windows.Forms.Label lblResProdSelection;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        private System.Windows.Forms.Label lblFreq;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlProductSelection;
        private System.Windows.Forms.TextBox txtPickedUp;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.ListView lvwProducts;
        private System.Windows.Forms.MainMenu mnuStartScreen;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuBack;
        private System.Windows.Forms.MenuItem mnuSep1;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.MenuItem mnuOKConFirm;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlHeading;        
        private System.Windows.Forms.Timer tmrProduct;

        private string[] fileNameWithPath = new string[2];
        private string[] fileName = new string[2];

        /// <summary>
        /// Starts true, and FillProductGrid clears it in the BDE variant whenever it draws an open
        /// line red. Only imgOK_Click sets it back to true, just before it saves and refills.
        /// Confirm All therefore turns on only after a refill finds no red open line.
        /// </summary>
        private bool blnConfirmAllColor = true;
        int[] delqtys;
        int[] pickqtys;


        /// <summary>
        /// Visible desktop rectangle last read from the input panel by CallSIP.
        /// </summary>
        private Rectangle VisibleRect;
        private int PanelOriginalHeight;
        #endregion
        #region Constructor & Win OverLoadings :
        public frmProductSelectionStop()
        {
            //Windows Form Designer support
            InitializeComponent();

            // The bottom bar is built after InitializeComponent because it is parented to pnlMain,
            // which must already exist. It starts at y 224 and is 48 high, so it ends at 272, the
            // bottom of pnlMain. The buttons inside are 42 pixels square and 45 pixels apart, at x
            // 2, 47 and 92.
            pnlBottom = new Panel();
            pnlBottom.Bounds = new Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);            
            pnlBottom.SendToBack();
            pnlBottom.Parent = this.pnlMain;
            pnlBottom.SendToBack();

            imgOK = new ImageButton();
			imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
            imgOK.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
            imgOK.Click += new System.EventHandler(imgOK_Click);
            imgOK.GotFocus += new EventHandler(imgOK_GotFocus);
            imgOK.LostFocus += new EventHandler(imgOK_LostFocus);
            imgOK.Parent = this.pnlBottom;

            // In the BDE variant the bar holds OK, Confirm All and Back at x 2, 47 and 92.
            // Otherwise Back moves to x 47, beside OK. Each button switches to a focus image on
            // GotFocus and back again on LostFocus.
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                imgConfirmAll = new ImageButton();
                imgConfirmAll.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
                imgConfirmAll.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
                imgConfirmAll.Click += new EventHandler(imgConfirmAll_Click);
                imgConfirmAll.GotFocus += new EventHandler(imgConfirmAll_GotFocus);
                imgConfirmAll.LostFocus += new EventHandler(imgConfirmAll_LostFocus);
                // Confirm All and its menu item start disabled, showing the disabled image.
                // FillProductGrid or imgOK_Click enables them once a refill finds no red open
                // line.
                imgConfirmAll.Enabled = false;

                mnuOKConFirm.Enabled = false;                
                imgConfirmAll.Parent = this.pnlBottom;                
                
                imgConfirmAll.Parent = this.pnlBottom;

                imgBack = new ImageButton();
                imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
                imgBack.Bounds = new System.Drawing.Rectangle(92, 2, 42, 42);
                imgBack.Click += new System.EventHandler(imgBack_Click);
                imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
                imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
                imgBack.Parent = this.pnlBottom;

                imgBack.Parent = this.pnlBottom;

            }
            else
            {
                imgBack = new ImageButton();
                imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
                imgBack.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
                imgBack.Click += new System.EventHandler(imgBack_Click);
                imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
                imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
                imgBack.Parent = this.pnlBottom;

                imgBack.Parent = this.pnlBottom;

            }
        
            // The full screen height is stored as the baseline for CallSIP.
            PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;


            // SetTabIndex sets TabIndex on the image buttons, so it must run after they are
            // created above. It touches imgConfirmAll only in the BDE variant, where that button
            // exists.
            SetTabIndex();
        }

        private void imgBack_LostFocus(object sender, System.EventArgs e)
        {
            imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
            imgBack.Refresh();
        }

        /// <summary>
        /// Each focus change loads a new Bitmap from the embedded resources and repaints. That
        /// image swap is the only sign of keyboard focus on these buttons.
        /// </summary>
        private void imgBack_GotFocus(object sender, System.EventArgs e)
        {
            imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
            imgBack.Refresh();
        }

        /// <summary>
        /// The image changes only while OK is enabled. This keeps the disabled image set by
        /// FillDeliveryData or DisableControls in place when focus passes over the button.
        /// </summary>
        private void imgOK_LostFocus(object sender, System.EventArgs e)
        {
            if (imgOK.Enabled)
            {
                imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
                imgOK.Refresh();
            }
        }

        private void imgOK_GotFocus(object sender, System.EventArgs e)
        {
            if (imgOK.Enabled)
            {
                imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
                imgOK.Refresh();
            }
        }

        private void imgOK_Click(object sender, System.EventArgs e)
        {
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Reset first, so FillProductGrid can clear the flag again if any open line is
                // still red.
                this.blnConfirmAllColor = true;
                // This check is needed because Return-key handlers and the menu call this method
                // directly, not only a click on the enabled button.
                if (imgOK.Enabled == false)
                {
                    return;
                }

                // With no selected row there is nothing to save, so the user sees the
                // vldSelectFromList message and nothing is written.
                if (lvwProducts.SelectedIndices.Count <= 0)
                {
                    string strMsg = Config.gvardrResource["vldSelectFromList"].ToString();
                    MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    return;
                }
                // The transaction must be written before the provisional report, because
                // ProvisionaGroupRpt reads blnUpdate and intUpdateDelQty set by this call.
                if (!CreateDeliveryTransaction())
                {
                    return;
                }

                // Only the BDE variant writes the provisional group report. If it fails, the
                // method returns with the delivery transaction already written and the row already
                // marked done in memory.
                if (Config.gvarLaundryType.Equals("BDE"))
                {
                    if (!ProvisionaGroupRpt())
                    {
                        return;
                    }
                }

                // After saving, selection moves to the next row. Refilling the grid clears the
                // selection, so the target index is captured before FillProductGrid runs.
                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    // Check is there any next data to select
                    int i = lvwProducts.SelectedIndices[0];
                    // Example with five rows: saving row 2 refills the grid, selects row 3 and
                    // returns, so the screen stays open. Saving row 4, the last row, refills only
                    // in the BDE variant and then falls through. In the other variant it falls
                    // through to the code below, which opens the stop screen.
                    if (i < (lvwProducts.Items.Count - 1))
                    {
                        int j = i + 1;
                        this.FillProductGrid();
                        lvwProducts.Items[j].Selected = true;
                        return;
                    }
                    else if (i == (lvwProducts.Items.Count - 1))
                    {
                        if (Config.gvarLaundryType.Trim().Equals("BDE"))
                        {
                            this.FillProductGrid();
                        }
                    }
                }
                else
                {
                    FillProductGrid();
                    return;
                }

                // Reached only after saving the last row. In the BDE variant it lights Confirm All
                // when the refill found no red open line, and the form stays open.
                if (Config.gvarLaundryType.Trim().Equals("BDE"))
                {
                    if (blnConfirmAllColor)
                    {
						imgConfirmAll.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));

                        imgConfirmAll.Enabled = true;

                        mnuOKConFirm.Enabled = true;
                        imgConfirmAll.Refresh();
                    }
                }
                else
                {
                    // In the non-BDE variant, saving the last row leaves this screen for the stop
                    // screen. This path does not run the count check that imgBack_Click runs.
                    Form frmStopScreen = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
                    frmStopScreen.Show();
                    // The next form is shown before this one is disposed. Closing an already
                    // disposed form follows the same pattern used in imgBack_Click.
                    this.Dispose();
                    Cursor.Current = Cursors.Default;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged through CustomException. The user sees no message, and
                // the finally block restores the cursor.
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.imgOK_Click", ex.Message, ex.StackTrace);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }            
        }

        /// <summary>
        /// Records leaving the current stop, in this order: append a type 4 row to the route's
        /// StopTransactions file, set Status to 1 for the stop in Config.gvardtStop and in the
        /// Stops file, increment VisitedStops in the Route file, then create or refresh the route's
        /// TravelMinutes row. It returns false at the first failing step, and steps already written
        /// stay written. Being static, it reads only Config values and no form state.
        /// </summary>
        internal static bool Departed()
        {
            int diffDepartMinutes = 0;
            XMLParser objparser = new XMLParser();
            string strPath, strSearch, strValues;
            string strMsg;
            DataTable dtppl;
            string arrivalTime;
            TimeSpan ts;
            DataRow[] drs;
            string tmpID;
            int LastID;
            DataTable dtCounter;
            DataRow[] drsCounter;
            string strKeysCounter;
            string strValuesCounter;

            try
            {
                strPath = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                strSearch = string.Empty;
                // strMsg is the tilde-separated list of field names that WriteTransaction pairs
                // with strValues by position. Both lists must keep the same order and count.
                strMsg = "ID" + "~" + "StopID" + "~" + "DepartTime" + "~" + "VisitMinutes";
                    
                string path = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                dtppl = objparser.LoadXML(path, "Transaction");
                arrivalTime = string.Empty;

                if (dtppl != null)
                {
                    // ID holds the transaction type. Type 3 rows for this stop supply the
                    // ArrivalTime. ID and StopID are both compared as quoted strings.
                    foreach (DataRow dr in dtppl.Select("ID='3' AND StopID='" + Config.gvarCustID + "'"))
                    {
                        // ArrivalTime is parsed with Config.commCulture. A value that does not
                        // parse throws FormatException, and the catch below turns it into false
                        // before anything is written.
                        ts = DateTime.Now - Convert.ToDateTime(dr["ArrivalTime"].ToString(), Config.commCulture);

                        DateTime arrivalTt = Convert.ToDateTime(dr["ArrivalTime"].ToString(), Config.commCulture);
                        arrivalTime = arrivalTt.ToString();

                        // Whole minutes spent at the stop, with seconds dropped. Example: 1 day, 2
                        // hours and 5 minutes gives 1440 + 120 + 5 = 1565. If several arrival rows
                        // match, the last one wins. If none match, it stays 0.
                        diffDepartMinutes = ts.Days * 1440 + ts.Hours * 60 + ts.Minutes;
                    }
                }

                // Transaction type 4 records the departure. Its time is only hours and minutes,
                // while the visit length comes from the arrival row read above.
                strValues = "4" + "~" + Config.gvarCustID + "~" + DateTime.Now.ToString("HH:mm", Config.commCulture) + "~" + diffDepartMinutes;
                objparser.WriteTransaction(strPath, strMsg, strValues);
                // Logging has its own try block so a failure there cannot stop the departure from
                // being recorded.
                try
                {

                    string strLoggingMesg = string.Empty;
                    strLoggingMesg = "Stop" + "ID" + ":: " + Config.gvarCustID + ". " + "ArrivalTime" + ":: " + arrivalTime + ". " + "DepartTime" + ":: " + DateTime.Now.ToString() + ". " + "VisitMinutes" + ":: " + diffDepartMinutes + ". ";
                    CustomException objLog = new CustomException("Logging At Stop Departed", strLoggingMesg);
                }
                catch { }

                strPath = UIUtil.FileName(@"ABSXML_EU\Stops_" + Config.gvarROUTE_ID + ".xml");
                // Config.gvardtStop is loaded here only when no other code has loaded it yet. The
                // in-memory rows are set to 1 before the Stops file is updated, so both show the
                // stop as departed when the update succeeds.
                if (Config.gvardtStop == null)
                {
                    Config.gvardtStop = objparser.LoadXML(strPath, "Stop");
                }

                // ID is compared unquoted here, unlike the quoted string comparisons elsewhere in
                // this method.
                drs = Config.gvardtStop.Select("ID=" + Config.gvarCustID);

                foreach (DataRow dr12 in drs)
                {
                    dr12["Status"] = "1";
                }

                if (!objparser.UpdateXML(strPath, "Stop", "ID", Config.gvarCustID, "Status", "1"))
                {
                    string strMesg = Config.gvardrResource["vldFileReadOnly"].ToString();
                    MessageBox.Show(strMesg, Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                // Example: a VisitedStops value of "3" is written back as "4". A non-numeric value
                // makes int.Parse throw FormatException, which the catch below turns into false
                // after the stop is already marked departed.
                strPath = UIUtil.FileName(@"ABSXML_EU\Route_" + Config.gvarROUTE_ID + ".xml");
                tmpID = objparser.ReadXML(strPath, "Route", "VisitedStops");
                LastID = 1;

                // An empty VisitedStops value gives 1, as this stop is the first one visited.
                if (!tmpID.Equals(string.Empty))
                {
                    LastID = int.Parse(tmpID);
                    LastID++;
                }

                if (!objparser.UpdateXML(strPath, "Route", "VisitedStops", LastID.ToString()))
                {
                    string strMesg = Config.gvardrResource["vldFileReadOnly"].ToString();
                    MessageBox.Show(strMesg, Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                // TravelMinutes.xml keeps one row per route. The row is created when the file or
                // the route's row is missing, and the update below then sets TMinutes to now.
                strPath = UIUtil.FileName(@"ABSXML_EU\TravelMinutes.xml");

                if (!File.Exists(strPath))
                {
                    strKeysCounter = "RouteID" + "~" + "TMinutes";
                    strValuesCounter = string.Empty;
                    // Index 49 of the culture's date/time format list is used as the stored
                    // timestamp. Its layout depends on Config.commCulture, and reading it back
                    // must use the same culture.
                    strValuesCounter = Config.gvarROUTE_ID + "~" + DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString();
                    if (!objparser.WriteTravelMinutes(strPath, strKeysCounter, strValuesCounter))
                    {
                        return false;
                    }
                }
                else
                {
                    dtCounter = objparser.LoadXML(strPath, "TravelMinute");

                    // When the file exists but LoadXML returns null, no row is written here and
                    // only the update below runs.
                    if (dtCounter != null)
                    {
                        drsCounter = dtCounter.Select("RouteID='" + Config.gvarROUTE_ID + "'");

                        if (drsCounter.Length <= 0)
                        {
                            strKeysCounter = "RouteID" + "~" + "TMinutes";
                            strValuesCounter = string.Empty;
                            strValuesCounter = Config.gvarROUTE_ID + "~" + DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString();
                            if (!objparser.WriteTravelMinutes(strPath, strKeysCounter, strValuesCounter))
                            {
                                return false;
                            }
                        }
                    }
                }

                // This runs whether the row was just created or already existed, so the timestamp
                // is always refreshed to now.
                if (!objparser.UpdateXML_1Params(strPath, "TravelMinute", "RouteID", Config.gvarROUTE_ID, "TMinutes", DateTime.Now.GetDateTimeFormats(Config.commCulture)[49].ToString()))
                {
                    return false;
                }
                objparser = null;

                return true;
            }
            catch (System.FormatException ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmStopScreen.Departed", ex.Message, ex.StackTrace);
                return false;
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmStopScreen.Departed", ex.Message, ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Returns to the stop screen once CheckCountings allows it. Escape and the Back menu item
        /// also come here. Config.blnOpenFromProductSelection is set only on this path, not when OK
        /// or Confirm All leave the screen.
        /// </summary>
        private void imgBack_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // When some lines are still not done, the user must confirm before leaving.
                // Answering No keeps the form open.
                if (!CheckCountings())
                {
                    return;
                }

                Config.blnOpenFromProductSelection = true;

                Form frmStopScreen = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
                frmStopScreen.Show();

                this.Dispose();
                Cursor.Current = Cursors.Default;
                this.Close();
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.imgBack_Click", ex.Message, ex.StackTrace);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves every listed row through CreateDeliveryTransactionALL, then reads the stop's
        /// SignatureReq from the Stops file to decide where to go next. It is reached only in the
        /// BDE variant, because its button and menu item exist only there. If the save fails, the
        /// form stays open, and rows saved before the failure stay saved.
        /// </summary>
        private void imgConfirmAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (!CreateDeliveryTransactionALL())
                {
                    return;
                }

                XMLParser objParser = new XMLParser();
                string filename = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";
                string signreq = objParser.ReadXML(filename, "Stop", "SignatureReq", "Stop", "ID", Config.gvarCustID);
                string deliveryinstr = objParser.ReadXML(filename, "Stop", "DeliveryInstr", "Stop", "ID", Config.gvarCustID);

                // An empty SignatureReq leaves the form as it is even after all lines were saved.
                // A "Y" sends the driver to the stop screen, presumably to sign, without
                // departing. Any other value departs and can sync.
                if (!signreq.Trim().Equals(string.Empty))
                {
                    if (signreq.ToString().ToUpper().Equals("Y"))
                    {
                        Form frmStopScreen = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
                        frmStopScreen.Show();
                        this.Dispose();
                        Cursor.Current = Cursors.Default;
                        this.Close();
                        return;
                    }

                    // If Departed returns false, the form stays open with every row already saved.
                    if (Departed())
                    {

                        DataTransfer objDataTrans = new DataTransfer();
                        // The status dialog opens only when the transfer reports success and
                        // auto-sync is on. DATA_CODE is set to 2 for the dialog and back to 0
                        // afterwards.
                        if (objDataTrans.DepartStop_Transfer(Config.blnAutoSyncStop))
                        {
                            if (Config.blnAutoSyncStop == true)
                            {
                                Config.blnSyncAllData = false;
                                Config.DATA_CODE = 2;
                                // Disabling the input panel raises pnlInput_EnabledChanged, which
                                // resizes the form before the modal status dialog opens.
                                pnlInput.Enabled = false;
                                frmImportExportStatus frmObj = new frmImportExportStatus();
                                frmObj.ShowDialog();
                                Config.DATA_CODE = 0;
                            }
                        }

                    
                        // After a successful departure the stop listing opens, whether or not the
                        // transfer succeeded or auto-sync is on.
                        Form frmStopListingScreen = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
                        frmStopListingScreen.Show();
                        Cursor.Current = Cursors.Default;

                        this.Dispose();
                        this.Close();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.imgConfirmAll_Click", ex.Message, ex.StackTrace);
            }
        }

        private void imgConfirmAll_LostFocus(object sender, System.EventArgs e)
        {
            imgConfirmAll.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
            imgConfirmAll.Refresh();
        }

        private void imgConfirmAll_GotFocus(object sender, System.EventArgs e)
        {
            imgConfirmAll.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_Focus.gif"));
            imgConfirmAll.Refresh();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            pnlInput.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout. Each control's Parent is set directly. On Windows CE, pnlMain sits 24
        /// pixels lower and the form is 298 high, borderless and auto-scrolling; elsewhere the form
        /// is 272 high with a fixed border. Menu texts start empty and SetLabelValues fills them.
        /// mnuOKConFirm is created in every variant, but it is added to the Actions menu and wired
        /// to its handler only in BDE. KeyPreview is on, so the form's key handlers see keys before
        /// the focused control does.
        /// </summary>
        private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlHeading = new System.Windows.Forms.Panel();
			this.lblFreq = new System.Windows.Forms.Label();
			this.lblResFreq = new System.Windows.Forms.Label();
			this.lblCode = new System.Windows.Forms.Label();
			this.btnPickedUpSubtract = new System.Windows.Forms.Button();
			this.btnPickedUpAdd = new System.Windows.Forms.Button();
			this.txtPickedUp = new System.Windows.Forms.TextBox();
			this.btnDeliveredSubtract = new System.Windows.Forms.Button();
			this.btnDeliveredAdd = new System.Windows.Forms.Button();
			this.lblResDelivered = new System.Windows.Forms.Label();
			this.lblResToDeliver = new System.Windows.Forms.Label();
			this.txtDelivered = new System.Windows.Forms.TextBox();
			this.lblResCode = new System.Windows.Forms.Label();
			this.lvwProducts = new System.Windows.Forms.ListView();
			this.colProduct = new System.Windows.Forms.ColumnHeader();
			this.colDeliv = new System.Windows.Forms.ColumnHeader();
			this.colPickUp = new System.Windows.Forms.ColumnHeader();
			this.pnlProductSelection = new System.Windows.Forms.Panel();
			this.lblResProdSelection = new System.Windows.Forms.Label();
			this.lblToPickUp = new System.Windows.Forms.Label();
			this.lblResToPickUp = new System.Windows.Forms.Label();
			this.lblResPickedUp = new System.Windows.Forms.Label();
			this.lblToDeliver = new System.Windows.Forms.Label();
			this.lblTube = new System.Windows.Forms.Label();
			this.lblResTube = new System.Windows.Forms.Label();
			this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.mnuStartScreen = new System.Windows.Forms.MainMenu();
			this.mnuApp = new System.Windows.Forms.MenuItem();
			this.mnuBack = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuActions = new System.Windows.Forms.MenuItem();
			this.mnuOK = new System.Windows.Forms.MenuItem();
			this.mnuOKConFirm = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.tmrProduct = new System.Windows.Forms.Timer();
			this.pnlMain.SuspendLayout();
			this.pnlProductSelection.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.White;
			this.pnlMain.Parent = this;
			this.vScrollBar.Parent = this;
			this.hScrollBar.Parent = this;
			this.pnlHeading.Parent = this.pnlMain;
			this.lblFreq.Parent = this.pnlMain;
			this.lblResFreq.Parent = this.pnlMain;
			this.lblCode.Parent = this.pnlMain;
			this.btnPickedUpSubtract.Parent = this.pnlMain;
			this.btnPickedUpAdd.Parent = this.pnlMain;
			this.txtPickedUp.Parent = this.pnlMain;
			this.btnDeliveredSubtract.Parent = this.pnlMain;
			this.btnDeliveredAdd.Parent = this.pnlMain;
			this.lblResDelivered.Parent = this.pnlMain;
			this.lblResToDeliver.Parent = this.pnlMain;
			this.txtDelivered.Parent = this.pnlMain;
			this.lblResCode.Parent = this.pnlMain;
			this.lvwProducts.Parent = this.pnlMain;
			this.pnlProductSelection.Parent = this.pnlMain;
			this.lblToPickUp.Parent = this.pnlMain;
			this.lblResToPickUp.Parent = this.pnlMain;
			this.lblResPickedUp.Parent = this.pnlMain;
			this.lblToDeliver.Parent = this.pnlMain;
			this.lblTube.Parent = this.pnlMain;
			this.lblResTube.Parent = this.pnlMain;
            if (Constants.isWINCE)
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            }
            else
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            }
			this.pnlMain.Name = "pnlMain";
			// 
			// pnlHeading
			// 
			this.pnlHeading.BackColor = System.Drawing.SystemColors.HotTrack;
            this.pnlHeading.Bounds = new System.Drawing.Rectangle(121, 105, 2, 77);
			this.pnlHeading.Name = "pnlHeading";
			// 
			// lblFreq
			// 
			this.lblFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblFreq.Bounds = new System.Drawing.Rectangle(208, 192, 32, 16);
			this.lblFreq.Name = "lblFreq";
			// 
			// lblResFreq
			// 
			this.lblResFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblResFreq.Bounds = new System.Drawing.Rectangle(176, 192, 32, 16);
			this.lblResFreq.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblResFreq.Name = "lblResFreq";
			// 
			// lblCode
			// 
			this.lblCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblCode.Bounds = new System.Drawing.Rectangle(42, 192, 42, 16);
			this.lblCode.Name = "lblCode";
			// 
			// btnPickedUpSubtract
			// 
			this.btnPickedUpSubtract.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnPickedUpSubtract.Bounds = new System.Drawing.Rectangle(205, 160, 24, 20);            
			this.btnPickedUpSubtract.Name = "btnPickedUpSubtract";
			this.btnPickedUpSubtract.TabIndex = 0;
			this.btnPickedUpSubtract.TabStop = false;
			this.btnPickedUpSubtract.Text = "-";
			this.btnPickedUpSubtract.Click += new System.EventHandler(this.btnPickedUpSubtract_Click);
			// 
			// btnPickedUpAdd
			// 
			this.btnPickedUpAdd.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnPickedUpAdd.Bounds = new System.Drawing.Rectangle(205, 136, 24, 20);            
			this.btnPickedUpAdd.Name = "btnPickedUpAdd";
			this.btnPickedUpAdd.TabIndex = 0;
			this.btnPickedUpAdd.TabStop = false;
			this.btnPickedUpAdd.Text = "+";
			this.btnPickedUpAdd.Click += new System.EventHandler(this.btnPickedUpAdd_Click);
			// 
			// txtPickedUp
			// 
			this.txtPickedUp.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.txtPickedUp.Bounds = new System.Drawing.Rectangle(152, 158, 40, 22);
			this.txtPickedUp.MaxLength = 4;
			this.txtPickedUp.Name = "txtPickedUp";
			this.txtPickedUp.TabIndex = 10;
			this.txtPickedUp.LostFocus += new System.EventHandler(this.txtPickedUp_LostFocus);
			this.txtPickedUp.GotFocus += new System.EventHandler(this.txtPickedUp_GotFocus);
            this.txtPickedUp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPickedUp_KeyPress);
			// 
			// btnDeliveredSubtract
			// 
			this.btnDeliveredSubtract.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnDeliveredSubtract.Bounds = new System.Drawing.Rectangle(90, 160, 24, 20);
			this.btnDeliveredSubtract.Name = "btnDeliveredSubtract";
			this.btnDeliveredSubtract.TabIndex = 0;
			this.btnDeliveredSubtract.TabStop = false;
			this.btnDeliveredSubtract.Text = "-";
			this.btnDeliveredSubtract.Click += new System.EventHandler(this.btnDeliveredSubtract_Click);
			// 
			// btnDeliveredAdd
			// 
			this.btnDeliveredAdd.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnDeliveredAdd.Bounds = new System.Drawing.Rectangle(90, 136, 24, 20);
			this.btnDeliveredAdd.Name = "btnDeliveredAdd";
			this.btnDeliveredAdd.TabIndex = 0;
			this.btnDeliveredAdd.TabStop = false;
			this.btnDeliveredAdd.Text = "+";
			this.btnDeliveredAdd.Click += new System.EventHandler(this.btnDeliveredAdd_Click);
			// 
			// lblResDelivered
			// 
			this.lblResDelivered.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResDelivered.Bounds = new System.Drawing.Rectangle(6, 136, 81, 16);
			this.lblResDelivered.Name = "lblResDelivered";
			// 
			// lblResToDeliver
			// 
            this.lblResToDeliver.Bounds = new System.Drawing.Rectangle(2, 112, 78, 16);
			this.lblResToDeliver.Name = "lblResToDeliver";
			// 
			// txtDelivered
			// 
			this.txtDelivered.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.txtDelivered.Bounds = new System.Drawing.Rectangle(24, 158, 40, 22);
			this.txtDelivered.MaxLength = 4;
			this.txtDelivered.Name = "txtDelivered";
			this.txtDelivered.TabIndex = 15;
			this.txtDelivered.LostFocus += new System.EventHandler(this.txtDelivered_LostFocus);
			this.txtDelivered.GotFocus += new System.EventHandler(this.txtDelivered_GotFocus);
            this.txtDelivered.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDelivered_KeyPress);
			// 
			// lblResCode
			// 
			this.lblResCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblResCode.Bounds = new System.Drawing.Rectangle(1, 192, 40, 16);
			this.lblResCode.Name = "lblResCode";
			this.lblResCode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lvwProducts
			// 
            this.lvwProducts.Bounds = new System.Drawing.Rectangle(0, 24, 240, 82);
			this.lvwProducts.Columns.Add(this.colProduct);
			this.lvwProducts.Columns.Add(this.colDeliv);
			this.lvwProducts.Columns.Add(this.colPickUp);
			this.lvwProducts.FullRowSelect = true;
			this.lvwProducts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwProducts.Name = "lvwProducts";
			this.lvwProducts.TabStop = false;
			this.lvwProducts.View = System.Windows.Forms.View.Details;
            this.lvwProducts.SelectedIndexChanged += new System.EventHandler(this.lvwProducts_SelectedIndexChanged);
			// 
			// colProduct
			// 
			this.colProduct.Text = "Product";
            this.colProduct.Width = 146;
			// 
			// colDeliv
			// 
			this.colDeliv.Text = "Deliv";
			this.colDeliv.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colDeliv.Width = 37;
			// 
			// colPickUp
			// 
			this.colPickUp.Text = "Pick Up";
			this.colPickUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colPickUp.Width = 54;
			// 
			// pnlProductSelection
			// 
			this.pnlProductSelection.BackColor = System.Drawing.Color.Gray;
			this.lblResProdSelection.Parent = this.pnlProductSelection;
            this.pnlProductSelection.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlProductSelection.Name = "pnlProductSelection";
			// 
			// lblResProdSelection
			// 
			this.lblResProdSelection.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResProdSelection.ForeColor = System.Drawing.Color.White;
            this.lblResProdSelection.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblResProdSelection.Name = "lblResProdSelection";
			this.lblResProdSelection.Text = "Product Selection";
			this.lblResProdSelection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblToPickUp
			// 
            this.lblToPickUp.Bounds = new System.Drawing.Rectangle(200, 112, 32, 16);
			this.lblToPickUp.Name = "lblToPickUp";
			this.lblToPickUp.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblResToPickUp
			// 
            this.lblResToPickUp.Bounds = new System.Drawing.Rectangle(131, 112, 61, 16);
			this.lblResToPickUp.Name = "lblResToPickUp";
			// 
			// lblResPickedUp
			// 
			this.lblResPickedUp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResPickedUp.Bounds = new System.Drawing.Rectangle(136, 136, 73, 16);
			this.lblResPickedUp.Name = "lblResPickedUp";
			// 
			// lblToDeliver
			// 
            this.lblToDeliver.Bounds = new System.Drawing.Rectangle(84, 112, 30, 16);
			this.lblToDeliver.Name = "lblToDeliver";
			this.lblToDeliver.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTube
			// 
			this.lblTube.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTube.Bounds = new System.Drawing.Rectangle(120, 192, 56, 16);
			this.lblTube.Name = "lblTube";
			// 
			// lblResTube
			// 
			this.lblResTube.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblResTube.Bounds = new System.Drawing.Rectangle(79, 192, 43, 16);
			this.lblResTube.Name = "lblResTube";
			this.lblResTube.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnlInput
			// 
			this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
			// 
			// hScrollBar
			// 
			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 248, 236, 17);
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
			// mnuStartScreen
			// 
			this.mnuStartScreen.MenuItems.Add(this.mnuApp);
			this.mnuStartScreen.MenuItems.Add(this.mnuActions);
			this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
			// 
			// mnuApp
			// 
			this.mnuApp.MenuItems.Add(this.mnuBack);
			this.mnuApp.MenuItems.Add(this.mnuSep1);
			this.mnuApp.MenuItems.Add(this.mnuExit);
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
			// mnuActions
			// 
			this.mnuActions.MenuItems.Add(this.mnuOK);
			this.mnuActions.Text = "";
			if (Config.gvarLaundryType.Equals("BDE"))
			{
				this.mnuActions.MenuItems.Add(this.mnuOKConFirm);
				this.mnuActions.Text = "";
				this.mnuOKConFirm.Text = "";
				this.mnuOKConFirm.Click += new System.EventHandler(this.mnuOKConfirmAll_Click);
			}
			this.mnuOK.Text = "";
			this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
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
			// tmrProduct
			// 
			this.tmrProduct.Tick += new System.EventHandler(this.tmrProduct_Tick);
			// 
			// frmProductSelectionStop
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            if (Constants.isWINCE)
            {
                this.ClientSize = new System.Drawing.Size(240, 298);
                this.FormBorderStyle = FormBorderStyle.None;
                this.AutoScroll = true;
            }
            else
            {
                this.ClientSize = new System.Drawing.Size(240, 272);
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.AutoScroll = false;
            }
			this.ControlBox = false;
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.hScrollBar);
			this.KeyPreview = true;
			this.Menu = this.mnuStartScreen;
			this.MinimizeBox = false;
			this.Name = "frmProductSelectionStop";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProductSelectionStop_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmProductSelectionStop_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProductSelectionStop_KeyDown);
			this.Load += new System.EventHandler(this.frmProductSelection_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlProductSelection.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Escape is ignored here because frmProductSelectionStop_KeyPress handles it. Selecting
        /// another row raises lvwProducts_SelectedIndexChanged, which loads that row and moves
        /// focus to its first visible input. Up on the first row and Down on the last leave the
        /// selection unchanged, and the key is marked handled in both cases.
        /// </summary>
        private void frmProductSelectionStop_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string strMsg = string.Empty;

            if (e.KeyCode == Keys.Escape)
            {
                return;
            }

            // Up and Down move the list selection from anywhere except the list itself, which
            // handles arrow keys on its own.
            if (!lvwProducts.Focused)
            {
                if (e.KeyCode == Keys.Up)
                {
                    if (lvwProducts.SelectedIndices.Count <= 0)
                    {
                        e.Handled = true;
                        strMsg = Config.gvardrResource["vldSelectFromList"].ToString();
                        MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (lvwProducts.SelectedIndices.Count > 0)
                    {
                        int i = lvwProducts.SelectedIndices[0];
                        if (i != 0)
                        {
                            lvwProducts.Items[i - 1].Selected = true;
                        }
                    }

                    e.Handled = true;
                }

                if (e.KeyCode == Keys.Down)
                {
                    if (lvwProducts.SelectedIndices.Count <= 0)
                    {
                        e.Handled = true;
                        strMsg = Config.gvardrResource["vldSelectFromList"].ToString();
                        MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (lvwProducts.SelectedIndices.Count > 0)
                    {
                        int i = lvwProducts.SelectedIndices[0];
                        if (i != (lvwProducts.Items.Count - 1))
                        {
                            lvwProducts.Items[i + 1].Selected = true;
                        }
                    }
                    e.Handled = true;
                }
            }
        }

        private void mnuBack_Click(object sender, System.EventArgs e)
        {
            imgBack_Click(sender, e);
        }

        private void mnuOK_Click(object sender, System.EventArgs e)
        {
            imgOK_Click(sender, e);
        }

        private void mnuOKConfirmAll_Click(object sender, System.EventArgs e)
        {
            imgConfirmAll_Click(sender, e);
        }

        /// <summary>
        /// Exits the application directly, without the prompt about uncounted lines that Back
        /// shows.
        /// </summary>
        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// The input panel is turned off while About is open. It is turned back on only when a
        /// quantity box still has focus and the on-screen keyboard is configured. Each change of
        /// Enabled resizes the form through pnlInput_EnabledChanged.
        /// </summary>
        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            pnlInput.Enabled = false;
            frmAbout frm = new frmAbout();
            frm.ShowDialog();
            if ((txtDelivered.Focused) || (txtPickedUp.Focused))
            {
                if (Constants.OnScreenKeyBoard == true)
                {
                    pnlInput.Enabled = true;
                }
            }

            return;
        }

        /// <summary>
        /// Scrolls once after load. The timer disables itself first so it fires only once, then
        /// scrolls the row chosen by FillProductGrid into view. Any error just stops the timer.
        /// </summary>
        private void tmrProduct_Tick(object sender, System.EventArgs e)
        {
            try
            {
                tmrProduct.Enabled = false;
                lvwProducts.EnsureVisible(intProductSelectedLoad);
                lvwProducts.Refresh();
            }
            catch
            {
                tmrProduct.Enabled = false;
            }
        }

        /// <summary>
        /// Loads the selected row into the detail area. Values come from Config.dtDelivery, except
        /// the two quantity boxes, which take the list's columns 1 and 2.
        /// </summary>
        private void lvwProducts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            long delnoteno;
            long dellineid;
            int index;
            DataView dataView;
            int i;

            try
            {               
                delnoteno = -1;
                dellineid = -1;
                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    index = lvwProducts.SelectedIndices[0];
                    
                    dataView = Config.dtDelivery.DefaultView;
                    // LineIdFreq is "ID-Freq" and is stored in each list item's Tag, so this
                    // filter finds exactly the row behind the selected item. Assigning RowFilter
                    // also changes the shared DefaultView of Config.dtDelivery for every other
                    // user of that view.
                    dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "' AND LineIdFreq='" + lvwProducts.Items[index].Tag + "'";
                    if (dataView.Count > 0)
                    {
                        // lblToDeliver shows the planned Delqty. CreateDeliveryTransaction later
                        // parses this label as the planned quantity when it computes the change
                        // for an update.
                        lblToDeliver.Text = dataView[0]["Delqty"].ToString();
                        strPickQty = dataView[0]["Pickqty"].ToString();
                        lblToPickUp.Text = dataView[0]["Pickqty"].ToString();
                        // Column 1 holds the planned Delqty for an open row and the stored
                        // Delivered for a done row. The box therefore starts at the planned count
                        // or at the count saved earlier.
                        txtDelivered.Text = lvwProducts.Items[index].SubItems[1].Text;
                        txtDelivered.SelectAll();
                        
                        strDelNoteNr = dataView[0]["Nr"].ToString();
                        strDelLineId = dataView[0]["ID"].ToString();

                        if (!strDelNoteNr.Equals(string.Empty) && FormValidator.isAnyNumeric(strDelNoteNr))
                        {
                            delnoteno = Convert.ToInt64(strDelNoteNr);
                        }

                        if (!strDelLineId.Equals(string.Empty) && FormValidator.isAnyNumeric(strDelLineId))
                        {
                            dellineid = Convert.ToInt64(strDelLineId);
                        }

                        // The delivered quantity can only be edited when both the note number and
                        // the line ID are numeric. A value of -1 marks a missing or non-numeric
                        // field.
                        if (delnoteno < 0 || dellineid < 0)
                        {
                            DisplayDeliveryArea(false);
                        }
                        else
                        {
                            if ((Config.gvarEditDeliveryQty.ToUpper()) == "Y")
                            {
                                DisplayDeliveryArea(true);
                            }
                            else
                            {
                                DisplayDeliveryArea(false);
                            }
                        }
                        
                        // An empty Pickqty means the line has no pick-up, so its inputs are
                        // hidden. A "0" still shows them.
                        if (strPickQty.Trim().Length <= 0)
                        {
                            DisplayPickUpArea(false);
                        }
                        else
                        {                            
                            DisplayPickUpArea(true);
                        }

                        txtPickedUp.Text = lvwProducts.Items[index].SubItems[2].Text;
                        txtPickedUp.SelectAll();
                        // lblFreq also carries data: CreateDeliveryTransaction uses its text as
                        // the Freq key of the transaction record.
                        lblCode.Text = dataView[0]["Code"].ToString();
                        lblFreq.Text = dataView[0]["Freq"].ToString();

                        // The tube value and its caption are shown only in the BDE variant.
                        if (Config.gvarLaundryType.Equals("BDE"))
                        {
                            lblTube.Visible = true;
                            lblResTube.Visible = true;
                            lblTube.Text = dataView[0]["Tube"].ToString();
                        }
                        else
                        {
                            lblTube.Visible = false;
                            lblResTube.Visible = false;
                            lblTube.Text = "";
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.lvwProducts_SelectedIndexChanged", ex.Message, ex.StackTrace);
            }
            finally
            {
                // The selected row is scrolled into view and repainted after every selection
                // change, even when loading it failed.
                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    i = lvwProducts.SelectedIndices[0];
                    lvwProducts.EnsureVisible(i);
                    lvwProducts.Refresh();
                }
                               

                // This runs even when the selection is empty or an exception occurred, moving
                // focus to the first visible input. The display flags come from the last line that
                // was shown.
                if (blnDeliveryDisplay)
                {
                    txtDelivered.Focus();
                }
                else if (blnPickupDisplay)
                {
                    txtPickedUp.Focus();
                }
                else
                {
                    imgOK.Focus();
                }
            }
        }

        /// <summary>
        /// Load order: captions and status strings, then the layout for the platform, then the
        /// delivery table, the list, the column width and the scroll timer. The first two steps
        /// each have their own try, so a failure there is logged without stopping the data load.
        /// SetLabelValues must run before FillDeliveryData because it sets the status strings that
        /// the row status check compares against.
        /// </summary>
        private void frmProductSelection_Load(object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    SetLabelValues();
                }
                catch (Exception ex)
                {
                    CustomException excLog = new CustomException("PPCApp.frmProductSelection.frmProductSelectionStop_Load_SetLabelValues", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
                }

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
                }
                catch (Exception ex)
                {
                    CustomException excLog = new CustomException("PPCApp.frmProductSelection.frmProductSelectionStop_Load_pResizeScrollBar", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
                }

                // When FillDeliveryData fails, it has already shown a message and disabled OK, so
                // the list stays empty.
                if (!FillDeliveryData())
                {
                    return;
                }

                if ((Config.dtDelivery != null) && (Config.dtDelivery.Rows.Count > 0))
                {
                    FillProductGrid();
                    SetGridWidth(4, 0);
                    tmrProduct.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.frmProductSelectionStop_Load", ex.Message, ex.StackTrace);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        /// <summary>
        /// The input panel is also disposed in Dispose, so it is released on both paths.
        /// </summary>
        private void frmProductSelectionStop_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            pnlInput.Dispose();
        }

        /// <summary>
        /// Each quantity box selects all its text on focus, so a new count replaces the old one. It
        /// shows the on-screen keyboard when Constants.OnScreenKeyBoard is set, and losing focus
        /// hides it again.
        /// </summary>
        private void txtDelivered_GotFocus(object sender, System.EventArgs e)
        {
            txtDelivered.SelectAll();

            if (Config.gvarLaundryType.Equals("BDE"))
            {
                blnFocus = true;
            }

            if (Constants.OnScreenKeyBoard == true)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtDelivered_LostFocus(object sender, System.EventArgs e)
        {
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                blnFocus = false;
            }

            if (Constants.OnScreenKeyBoard == true)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        private void txtPickedUp_GotFocus(object sender, System.EventArgs e)
        {
            txtPickedUp.SelectAll();

            if (Config.gvarLaundryType.Equals("BDE"))
            {
                blnFocus = true;
            }

            if (Constants.OnScreenKeyBoard == true)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtPickedUp_LostFocus(object sender, System.EventArgs e)
        {
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                blnFocus = false;
            }

            if (Constants.OnScreenKeyBoard == true)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        /// <summary>
        /// Because KeyPreview is on, frmProductSelectionStop_KeyPress sees each key before this
        /// handler does. Return moves to the picked-up box when it is shown, or else saves the row
        /// through imgOK_Click. Any exception is swallowed, so typing cannot crash the form.
        /// </summary>
        private void txtDelivered_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                if (Config.gvarLaundryType.Equals("BDE"))
                {
                    // In the BDE variant, Escape inside a quantity box sends an undo keystroke.
                    // blnFocus stops the form-level Escape handler from leaving the screen.
                    if (e.KeyChar == ((Char)27))
                    {
                        if (Constants.isWINCE)
                        {
                            SendKeys.SendControlZIsWinCE();
                        }
                        else
                        {
                            SendKeys.SendControlZ();
                        }
                    }
                }

                // Undo-related characters pass straight through to the text box, skipping the
                // numeric check.
                if (e.KeyChar == ((Char)26) || e.KeyChar == ((Char)11) || e.KeyChar == 'Z')
                {
                    return;
                }

                // Characters are blocked when they are not digits or would push the value to 9999
                // or above. Together with MaxLength 4, this keeps the entry within four digits.
                e.Handled = FormValidator.isNotNumericLessThan(e.KeyChar, txtDelivered.Text, 9999);

                // Return first hides the on-screen keyboard when it is in use, then moves focus or
                // saves.
                if (e.KeyChar == ((char)Keys.Return) && Constants.OnScreenKeyBoard == true)
                {
                    UIUtil.SIPShowHide(false);
                }

                if (e.KeyChar == (char)Keys.Return)
                {
                    if (blnPickupDisplay)
                    {
                        txtPickedUp.Focus();
                    }
                    else
                    {
                        imgOK_Click(sender, e);
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Filters keys the same way as txtDelivered_KeyPress. Return always saves the row here,
        /// because the picked-up box is the last input.
        /// </summary>
        private void txtPickedUp_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                if (Config.gvarLaundryType.Equals("BDE"))
                {
                    if (e.KeyChar == ((Char)27))
                    {
                        if (Constants.isWINCE)
                        {
                            SendKeys.SendControlZIsWinCE();
                        }
                        else
                        {
                            SendKeys.SendControlZ();
                        }
                    }
                }

                if (e.KeyChar == ((Char)26) || e.KeyChar == ((Char)11) || e.KeyChar == 'Z')
                {
                    return;
                }

                e.Handled = FormValidator.isNotNumericLessThan(e.KeyChar, txtPickedUp.Text, 9999);

                if (e.KeyChar == ((char)Keys.Return) && Constants.OnScreenKeyBoard == true)
                {
                    UIUtil.SIPShowHide(false);
                }

                if (e.KeyChar == (char)Keys.Return)
                {
                    imgOK_Click(sender, e);
                }


            }
            catch
            {
            }

        }

        /// <summary>
        /// Examples: empty text becomes "0" and then "1", and "9999" stays unchanged. The subtract
        /// buttons mirror this with a floor of 0, so "0" stays "0".
        /// </summary>
        private void btnDeliveredAdd_Click(object sender, System.EventArgs e)
        {
            int dblValue;

            if (txtDelivered.Text.Equals(string.Empty))
            {
                txtDelivered.Text = "0";
            }
            dblValue = Convert.ToInt32(txtDelivered.Text);

            // The plus and minus buttons clamp the value to 0..9999. They assume the box holds
            // only digits, so any other text would throw in Convert.ToInt32.
            if (dblValue < 9999)
            {
                txtDelivered.Text = Convert.ToString(dblValue = dblValue + 1);
            }
        }

        private void btnDeliveredSubtract_Click(object sender, System.EventArgs e)
        {
            int dblValue;

            if (txtDelivered.Text.Equals(string.Empty))
            {
                txtDelivered.Text = "0";
            }
            dblValue = Convert.ToInt32(txtDelivered.Text);

            if (dblValue > 0)
            {
                txtDelivered.Text = Convert.ToString(dblValue = dblValue - 1);
            }

        }

        /// <summary>
        /// The picked-up steppers use the same 0 to 9999 clamp as the delivered ones.
        /// </summary>
        private void btnPickedUpAdd_Click(object sender, System.EventArgs e)
        {
            int dblValue;

            if (txtPickedUp.Text.Equals(string.Empty))
            {
                txtPickedUp.Text = "0";
            }

            dblValue = Convert.ToInt32(txtPickedUp.Text);

            if (dblValue < 9999)
            {
                txtPickedUp.Text = Convert.ToString(dblValue = dblValue + 1);
            }
        }

        private void btnPickedUpSubtract_Click(object sender, System.EventArgs e)
        {
            int dblValue;

            if (txtPickedUp.Text.Equals(string.Empty))
            {
                txtPickedUp.Text = "0";
            }

            dblValue = Convert.ToInt32(txtPickedUp.Text);

            if (dblValue > 0)
            {
                txtPickedUp.Text = Convert.ToString(dblValue = dblValue - 1);
            }

        }

        /// <summary>
        /// Handles keys at form level, before the focused control's handler, because KeyPreview is
        /// on. Return on the list saves the selected row. Return or Space on Back, OK or Confirm
        /// All runs that button. On the four stepper buttons only Return acts: from a delivered
        /// stepper it moves to the picked-up box when shown, and otherwise it saves. Other keys
        /// pass through unchanged.
        /// </summary>
        private void frmProductSelectionStop_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Exit From ProductSelection & Goto the Stop Screen when Escape is pressed (Back)
            if (e.KeyChar == ((Char)27) && blnFocus == false)
            {
                blnFocus = false;
                imgBack_Click(sender, e);
                return;
            }
            else
            {
                bool focus = lvwProducts.Focused;
                bool focusok = imgOK.Focused;
                bool focusback = imgBack.Focused;
                bool focusdelAdd = btnDeliveredAdd.Focused;
                bool focusdelSub = btnDeliveredSubtract.Focused;
                bool focuspickupAdd = btnPickedUpAdd.Focused;
                bool focuspickupSub = btnPickedUpSubtract.Focused;
                bool focusConfirmAll = false;

                // imgConfirmAll exists only in the BDE variant, so its focus is read only there.
                if (Config.gvarLaundryType.Equals("BDE"))
                {
                    focusConfirmAll = imgConfirmAll.Focused;
                }

                // Space activates a focused button, but on the quantity steppers only Return moves
                // on.
                if (e.KeyChar == ((char)Keys.Return) || e.KeyChar == ' ')
                {
                    if (e.KeyChar == ((char)Keys.Return))
                    {
                        if (focus == true)
                        {
                            imgOK_Click(sender, e);
                            return;
                        }
                    }

                    if (focusback == true)
                    {
                        imgBack_Click(sender, e);
                        return;
                    }

                    if (focusok == true)
                    {
                        imgOK_Click(sender, e);
                        return;
                    }

                    if (focusdelAdd == true)
                    {
                        if (e.KeyChar == ((char)Keys.Return))
                        {
                            if (blnPickupDisplay)
                            {
                                txtPickedUp.Focus();
                            }
                            else
                            {
                                imgOK_Click(sender, e);
                            }
                            return;
                        }
                    }
                    else if (focusdelSub == true)
                    {
                        if (e.KeyChar == ((char)Keys.Return))
                        {
                            if (blnPickupDisplay)
                            {
                                txtPickedUp.Focus();
                            }
                            else
                            {
                                imgOK_Click(sender, e);
                            }
                            return;
                        }
                    }
                    else if (focuspickupAdd == true)
                    {
                        if (e.KeyChar == ((char)Keys.Return))
                        {
                            imgOK_Click(sender, e);
                            return;
                        }
                    }
                    else if (focuspickupSub == true)
                    {
                        if (e.KeyChar == ((char)Keys.Return))
                        {
                            imgOK_Click(sender, e);
                            return;
                        }
                    }
                    else if (focusConfirmAll == true)
                    {
                        imgConfirmAll_Click(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// Fills captions and menu texts from Config.gvardrResource. It also sets the three shared
        /// delivery-note status strings in Constants. GetProductStatus, FillProductGrid and
        /// CheckCountings compare against these, so this must run before any of them. In the BDE
        /// variant the heading starts with Config.gvarCustNumber.
        /// </summary>
        private void SetLabelValues()
        {
            lblResCode.Text = Config.gvardrResource["lblResCode"].ToString();
            lblResDelivered.Text = Config.gvardrResource["lblResDelivered"].ToString();
            lblResFreq.Text = Config.gvardrResource["lblResFreq"].ToString();
            lblResPickedUp.Text = Config.gvardrResource["lblResPickedUp"].ToString();
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                lblResProdSelection.Text = Config.gvarCustNumber.ToString() + " " + Config.gvardrResource["lblResProdSelection"].ToString();
            }
            else
            {
                lblResProdSelection.Text = Config.gvardrResource["lblResProdSelection"].ToString();
            }
            lblResToDeliver.Text = Config.gvardrResource["lblResToDeliver"].ToString();
            lblResToPickUp.Text = Config.gvardrResource["lblResToPickUp"].ToString();
            lblResTube.Text = Config.gvardrResource["lblResTube"].ToString();
            colProduct.Text = Config.gvardrResource["colProduct"].ToString();
            colDeliv.Text = Config.gvardrResource["colDeliv"].ToString();
            colPickUp.Text = Config.gvardrResource["colPickUp"].ToString();
            this.Text = "Route Assistant Europe";
            mnuAbout.Text = "About Route Assistant";
            mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
            mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                mnuOKConFirm.Text = Config.gvardrResource["OkConfirmAllmnu"].ToString();

            }
            mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            txtDelivered.TextAlign = HorizontalAlignment.Right;
            txtPickedUp.TextAlign = HorizontalAlignment.Right;
            Constants.DELIVERYNOTES_STATUS_TODO = Config.gvardrResource["StatusToDo"].ToString();
            Constants.DELIVERYNOTES_STATUS_INPROGRESS = Config.gvardrResource["StatusInProgress"].ToString();
            Constants.DELIVERYNOTES_STATUS_DONE = Config.gvardrResource["StatusDone"].ToString();
        }

        /// <summary>
        /// Rebuilds the list from the Config.dtDelivery rows for the current delivery point and
        /// department, colours each row by status, and selects the first open row. It resets the
        /// shared RowFilter and clears the current selection, which is why imgOK_Click captures the
        /// next index before calling it.
        /// </summary>
        private void FillProductGrid()
        {
            ListViewItem item;
            DataView dataView;
            int j, k;
            string delivered, pickedup;
            int selectedRow;
            string status;
            string tempPickedup;
            string strException;

            try
            {
                dataView = Config.dtDelivery.DefaultView;
                dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "'";

                j = 0;
                k = 0;
                delivered = string.Empty;
                pickedup = string.Empty;
                selectedRow = -1;
                status = string.Empty;

                lvwProducts.Items.Clear();

                for (j = 0; j < (dataView.Count); j++)
                {
                    //Create item to add to the ListView
                    item = new ListViewItem(dataView[j]["Product"].ToString());
                    item.Tag = dataView[j]["LineIdFreq"].ToString();

                    // For open lines, column 1 shows the planned Delqty and column 2 the raw
                    // Pickqty, which may be empty. For done lines they show the stored Delivered
                    // and PickedUp values. CreateDeliveryTransactionALL later reads these cells
                    // back as quantities.
                    if (dataView[j]["Status"].ToString() != Constants.DELIVERYNOTES_STATUS_DONE)
                    {
                        // Delqty is stored as a string. An empty or non-numeric value throws here,
                        // and the general catch below logs it, leaving the list filled only up to
                        // that row.
                        k = Convert.ToInt32(dataView[j]["Delqty"]);
                        delivered = dataView[j]["Pickqty"].ToString();
                        tempPickedup = delivered;

                        if (tempPickedup.Equals(string.Empty))
                        {
                            tempPickedup = "0";
                        }

                        if (Config.gvarLaundryType.Equals("BDE"))
                        {
                            // In the BDE variant, an open line is red when it has no pick-up
                            // value, or when the planned delivery differs from the pick-up, or
                            // when both are 0. Any red line clears blnConfirmAllColor, which keeps
                            // Confirm All from being enabled below.
                            if (k != 0 && delivered.Equals(string.Empty))
                            {
                                item.ForeColor = System.Drawing.Color.Black;
                            }                            
                            else if (k != (Convert.ToInt32(tempPickedup)) || (k == 0 && (Convert.ToInt32(tempPickedup) == 0)))
                            {
                                item.ForeColor = System.Drawing.Color.Red;
                                blnConfirmAllColor = false;
                            }
                            else if (k == (Convert.ToInt32(tempPickedup)) || (k != 0 && (Convert.ToInt32(tempPickedup) != 0)))
                            {
                                item.ForeColor = System.Drawing.Color.Black;
                            }
                        }
                        else
                        {
                            // Outside BDE, every open row is red and every done row is green, and
                            // blnConfirmAllColor is left unchanged.
                            item.ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    else
                    {
                        // For done rows, column 1 shows Delivered. FillDeliveryData takes that
                        // value from the stored transaction, and later saves overwrite it in
                        // memory.
                        k = Convert.ToInt32(dataView[j]["Delivered"]);

                        // An empty planned Pickqty keeps the pick-up cell empty even if PickedUp
                        // holds a value. That keeps hidden pick-up fields out of the list.
                        if (dataView[j]["Pickqty"].ToString().Equals(string.Empty))
                        {
                            delivered = "";
                        }
                        else
                        {
                            delivered = dataView[j]["PickedUp"].ToString();
                        }

                        tempPickedup = delivered;

                        if (tempPickedup.Equals(string.Empty))
                        {
                            tempPickedup = "0";
                        }

                        if (Config.gvarLaundryType.Equals("BDE"))
                        {
                            // For done lines, green marks any mismatch or a 0/0 pair, and blue
                            // marks an equal, non-zero delivery and pick-up.
                            if (k != 0 && delivered.Equals(string.Empty))
                            {
                                item.ForeColor = System.Drawing.Color.Green;
                            }                            
                            else if (k != (Convert.ToInt32(tempPickedup)) || (k == 0 && (Convert.ToInt32(tempPickedup) == 0)))
                            {
                                item.ForeColor = System.Drawing.Color.Green;
                            }
                            else if (k == (Convert.ToInt32(tempPickedup)) || (k != 0 && (Convert.ToInt32(tempPickedup) != 0)))
                            {
                                item.ForeColor = System.Drawing.Color.Blue;
                            }

                        }
                        else
                        {
                            item.ForeColor = System.Drawing.Color.Green;
                        }
                    }

                    status = dataView[j]["Status"].ToString();
                    if (status != Constants.DELIVERYNOTES_STATUS_DONE)
                    {
                        // The first line that is not done becomes the initial selection. When
                        // every line is done, the first row is used.
                        if (selectedRow == -1)
                        {
                            selectedRow = j;
                        }
                    }

                    // Column 1 always holds the number k, and column 2 holds the pick-up text.
                    // lvwProducts_SelectedIndexChanged and CreateDeliveryTransactionALL both read
                    // these cells back.
                    item.SubItems.Add(k.ToString());
                    item.SubItems.Add(delivered.ToString());
                    lvwProducts.Items.Add(item);
                }

                if (Config.gvarLaundryType.Trim().Equals("BDE"))
                {
                    // blnConfirmAllColor is never set back to true here, so a red line found on an
                    // earlier fill keeps Confirm All off until imgOK_Click resets the flag.
                    if (blnConfirmAllColor)
                    {
						imgConfirmAll.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
						imgConfirmAll.Enabled = true;

                        mnuOKConFirm.Enabled = true;
                        imgConfirmAll.Refresh();
                    }
                }

                // Focus goes to the list before the row is selected. Selecting raises
                // lvwProducts_SelectedIndexChanged, which then moves focus on to the row's first
                // visible input.
                if (lvwProducts.Items.Count > 0)
                {
                    lvwProducts.Focus();
                    if (selectedRow == -1)
                    {
                        selectedRow = 0;
                    }


                    lvwProducts.Items[selectedRow].Selected = true;
                    lvwProducts.Items[selectedRow].Focused = true;
                    
                    // The timer scrolls to this row after loading, once the list has been laid
                    // out.
                    intProductSelectedLoad = selectedRow;

                }
            }
            catch (System.NullReferenceException ex)
            {
                strException = Config.gvardrResource["ArgumentException"].ToString();
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillProductGrid", ex.Message, ex.StackTrace, strException);
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillProductGrid", ex.Message, ex.StackTrace);
            }

        }

        /// <summary>
        /// Load calls this with 4 and 0, so with five or more rows the Product column narrows from
        /// 146 to 133 pixels.
        /// </summary>
        private void SetGridWidth(int intDisplayCnt, int intColNo)
        {
            int itemCount;

            itemCount = lvwProducts.Items.Count;
            if (itemCount > intDisplayCnt)
            {
                // With more than the given number of rows a vertical list scrollbar appears, so
                // the column shrinks by 13 pixels to make room. This runs once at load.
                lvwProducts.Columns[intColNo].Width = lvwProducts.Columns[intColNo].Width - 13;
                lvwProducts.Refresh();
            }

        }

        /// <summary>
        /// Returns whether leaving may go ahead. It asks only when a row is selected and some row
        /// at this delivery point and department is not done, and No is the default answer. With no
        /// selection it allows leaving without asking. Any exception blocks leaving.
        /// </summary>
        private bool CheckCountings()
        {
            string strMsg = string.Empty;
            DialogResult dlgResult;
            int intSelected;
            DataView dataView;

            try
            {
                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    intSelected = lvwProducts.SelectedIndices[0];

                    dataView = Config.dtDelivery.DefaultView;
                    dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "' AND Status<>'" + Constants.DELIVERYNOTES_STATUS_DONE + "'";
                    if (dataView.Count > 0)
                    {
                        strMsg = Config.gvardrResource["vldProductNotAllCounted"].ToString();
                        dlgResult = MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
                        if (dlgResult == DialogResult.Yes)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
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
        /// Saves the selected row, using the values lvwProducts_SelectedIndexChanged placed in the
        /// boxes and labels. The row is marked done in memory first. Then a transaction record
        /// keyed by ID and Freq is appended to, or updated in, the stop's DeliveryTransactions
        /// file. Returns true also when nothing is selected or no row matches, and false when the
        /// delivered update fails or an exception escapes.
        /// </summary>
        private bool CreateDeliveryTransaction()
        {
            XMLParser objParser = new XMLParser();
            string strPath = string.Empty;
            int orgQty = 0;
            DataView dataView;
            DataView dataTransView;
            string tmpID;
            string tmpPath;
            string tmpKeys;
            string tmpValues;
            int i;
            DataTable dtDelTrans;

            try
            {
                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    blnUpdate = false;
                    i = lvwProducts.SelectedIndices[0];
                    dataView = Config.dtDelivery.DefaultView;
                    dataTransView = null;
                    dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "' AND LineIdFreq='" + lvwProducts.Items[i].Tag + "'";

                    if (dataView.Count > 0)
                    {
                        if (txtDelivered.Text.Equals(string.Empty))
                        {
                            txtDelivered.Text = "0";
                        }

                        if (!lblToDeliver.Text.Equals(string.Empty))
                        {
                            // orgQty is the planned Delqty shown in lblToDeliver. It stays 0 when
                            // the label is empty.
                            orgQty = Convert.ToInt32(lblToDeliver.Text.ToString());
                        }


                        //Update the delivery Data
                        dataView[0]["Delivered"] = txtDelivered.Text;
                        dataView[0]["PickedUp"] = txtPickedUp.Text;
                        dataView[0]["Status"] = Constants.DELIVERYNOTES_STATUS_DONE;

                        tmpID = dataView[0]["ID"].ToString();
                        tmpPath = UIUtil.FileName(@"ABSXML_EU\Work\DeliveryTransactions_" + Config.gvarCustID + ".xml");
                        tmpKeys = "ID" + "~" + "Freq" + "~" + "Del" + "~" + "Pick";
                        // Del and Pick take the raw text of the boxes, so an empty picked-up box
                        // is written as an empty Pick.
                        tmpValues = tmpID + "~" + lblFreq.Text + "~" + txtDelivered.Text + "~" + txtPickedUp.Text;

                        // The returned table is not checked for null. A null here raises an
                        // exception, which the catch below handles by writing a new record.
                        dtDelTrans = objParser.LoadXML(tmpPath, "Transaction");

                        try
                        {
                            dataTransView = dtDelTrans.DefaultView;
                            dataTransView.RowFilter = "ID='" + tmpID + "' AND Freq='" + lblFreq.Text + "'";
                            // The transaction table is filtered on both ID and Freq, the same pair
                            // GetProductStatus uses to decide that a line is done.
                            if ((dataTransView == null) || (dataTransView.Count <= 0))
                            {
                                objParser.WriteTransaction(tmpPath, tmpKeys, tmpValues);
                            }
                            else
                            {
                                blnUpdate = true;
                                // On an update the provisional report gets only the change against
                                // the planned quantity, not the full count. Example: planned 10,
                                // entered 12, so 2 is passed on; entered 8 gives -2.
                                intUpdateDelQty = (Convert.ToInt32(txtDelivered.Text) - orgQty);
                                if (!objParser.UpdateXML_2Params(tmpPath, "Transaction", "ID", tmpID, "Freq", lblFreq.Text, "Del", txtDelivered.Text))
                                {
                                    return false;
                                }
                                // The result of the pick-up update is ignored. Only a failure on
                                // the delivered update aborts the save.
                                objParser.UpdateXML_2Params(tmpPath, "Transaction", "ID", tmpID, "Freq", lblFreq.Text, "Pick", txtPickedUp.Text);
                            }
                        }
                        catch
                        {
                            objParser.WriteTransaction(tmpPath, tmpKeys, tmpValues);
                        }

                        objParser = null;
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
        /// Confirm All walks every list row. For each one it marks the row done in memory and
        /// appends or updates its transaction record. In the BDE variant, each newly appended
        /// record also gets a provisional report entry with the planned Delqty. A failed delivered
        /// update or report entry returns false and stops the walk, leaving earlier rows saved.
        /// </summary>
        private bool CreateDeliveryTransactionALL()
        {
            Cursor.Current = Cursors.WaitCursor;

            XMLParser objParser = new XMLParser();
            string strPath = string.Empty;
            int orgQty = 0;
            DataView dataView;
            DataView dataTransView;
            string tmpID;
            string tmpFreq;
            string tmpPath;
            string tmpKeys;
            string tmpValues;
            int i;
            DataTable dtDelTrans;
            string delqty;
            string pickqty;

            try
            {

                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    blnUpdate = false;

                    // Every list row is saved using that row's planned Delqty and Pickqty for new
                    // transactions. The in-memory Delivered and PickedUp columns take the row's
                    // own listed counts. All of this runs only when some row is selected.
                    for (i = 0; i < lvwProducts.Items.Count; i++)
                    {
                        dataView = Config.dtDelivery.DefaultView;
                        dataTransView = null;
                        dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "' AND LineIdFreq='" + lvwProducts.Items[i].Tag + "'";

                        if (dataView.Count > 0)
                        {
                            // orgQty is carried over between iterations when a row's cell is
                            // empty.
                            if (txtDelivered.Text.Equals(string.Empty))
                            {
                                txtDelivered.Text = "0";
                            }

                            if (!lvwProducts.Items[i].SubItems[1].Text.Equals(string.Empty))
                            {
                                orgQty = Convert.ToInt32(lvwProducts.Items[i].SubItems[1].Text);
                            }


                            //Update the delivery Data
                            dataView[0]["Delivered"] = lvwProducts.Items[i].SubItems[1].Text;
                            dataView[0]["PickedUp"] = lvwProducts.Items[i].SubItems[2].Text;
                            dataView[0]["Status"] = Constants.DELIVERYNOTES_STATUS_DONE;

                            tmpID = dataView[0]["ID"].ToString();
                            tmpFreq = dataView[0]["Freq"].ToString();
                            delqty = dataView[0]["Delqty"].ToString();
                            pickqty = dataView[0]["Pickqty"].ToString();

                            tmpPath = UIUtil.FileName(@"ABSXML_EU\Work\DeliveryTransactions_" + Config.gvarCustID + ".xml");
                            tmpKeys = "ID" + "~" + "Freq" + "~" + "Del" + "~" + "Pick";
                            tmpValues = tmpID + "~" + tmpFreq + "~" + delqty + "~" + pickqty;

                            dtDelTrans = objParser.LoadXML(tmpPath, "Transaction");

                            try
                            {
                                dataTransView = dtDelTrans.DefaultView;
                                dataTransView.RowFilter = "ID='" + tmpID + "' AND Freq='" + tmpFreq + "'";
                                // The provisional report is written only for lines that had no
                                // transaction yet, so lines confirmed one by one earlier are not
                                // counted twice.
                                if ((dataTransView == null) || (dataTransView.Count <= 0))
                                {
                                    objParser.WriteTransaction(tmpPath, tmpKeys, tmpValues);

                                    if (Config.gvarLaundryType.Equals("BDE"))
                                    {
                                        if (!ProvisionaGroupForConfirmAllRpt(i, Convert.ToInt32(delqty)))
                                        {
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    blnUpdate = true;
                                    // Rows that already had a record are updated with the listed
                                    // counts from columns 1 and 2, not with the planned quantities
                                    // used for new records. Only the result of the Del update is
                                    // checked.
                                    if (!objParser.UpdateXML_2Params(tmpPath, "Transaction", "ID", tmpID, "Freq", tmpFreq, "Del", lvwProducts.Items[i].SubItems[1].Text))
                                    {
                                        return false;
                                    }
                                    objParser.UpdateXML_2Params(tmpPath, "Transaction", "ID", tmpID, "Freq", tmpFreq, "Pick", lvwProducts.Items[i].SubItems[2].Text);
                                }
                            }
                            catch
                            {
                                // As in CreateDeliveryTransaction, a null or failing transaction
                                // table ends up here, and the row is appended as new.
                                objParser.WriteTransaction(tmpPath, tmpKeys, tmpValues);

                                if (Config.gvarLaundryType.Equals("BDE"))
                                {
                                    if (!ProvisionaGroupForConfirmAllRpt(i, Convert.ToInt32(delqty)))
                                    {
                                        return false;
                                    }
                                }
                            }

                        }

                    }

                }

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception)
            {
                Cursor.Current = Cursors.Default;
                return false;
            }

        }

        /// <summary>
        /// Appends one line to the route's Provision file for the selected row. The line holds the
        /// row's ProvGrp, that group's Desc from Provisiongroup.xml and a quantity, and the route's
        /// Mileage is passed along. Example: a first save with 7 delivered writes 7, and re-saving
        /// a planned 10 as 12 writes 2. Any exception returns false without logging.
        /// </summary>
        private bool ProvisionaGroupRpt()
        {
            string strProvisionalPath = UIUtil.FileName(@"ABSXML_EU\Provision_" + Config.gvarROUTE_ID + ".xml");
            int intQty = 0;
            XMLParser objParser = new XMLParser();

            string groupName = string.Empty;
            string groupDesc;
            DataView dataView;
            string mileage;
            string filepath;
            string filename;
            int i;

            try
            {

                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    i = lvwProducts.SelectedIndices[0];

                    dataView = Config.dtDelivery.DefaultView;
                    dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "' AND LineIdFreq='" + lvwProducts.Items[i].Tag + "'";

                    if (dataView.Count > 0)
                    {
                        // Delivered is written again from the box, the same text
                        // CreateDeliveryTransaction has just stored.
                        dataView[0]["Delivered"] = txtDelivered.Text;


                        groupName = dataView[0]["ProvGrp"].ToString();
                        filepath = UIUtil.FileName(@"ABSXML_EU\Route_") + Config.gvarROUTE_ID + ".xml";
                        mileage = objParser.ReadXML(filepath, "Route", "Mileage");

                        filename = UIUtil.FileName(@"ABSXML_EU\Provisiongroup.xml");
                        groupDesc = objParser.ReadXML(filename, "Grp", "Desc", "Grp", "ID", groupName);
                        // blnUpdate and intUpdateDelQty are set by CreateDeliveryTransaction, so
                        // this must run after it for the same line. When the line already had a
                        // transaction, only the difference is reported; otherwise the whole
                        // delivered count is.
                        if (blnUpdate)
                        {
                            intQty = intUpdateDelQty;
                        }
                        else
                        {
                            intQty = Convert.ToInt32(txtDelivered.Text);
                        }

                        objParser.WriteProvisionalReport(strProvisionalPath, mileage, string.Empty, "pgID~pGDESC~QTY", groupName + "~" + groupDesc + "~" + intQty.ToString());
                        objParser = null;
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
        /// Writes the report entry for one row during Confirm All. intSelected is the list row
        /// being confirmed, not the list's selection, but a selection must still exist for anything
        /// to be written. Unlike ProvisionaGroupRpt, this method logs its failures.
        /// </summary>
        private bool ProvisionaGroupForConfirmAllRpt(int intSelected, int intDelQty)
        {
            string strProvisionalPath = UIUtil.FileName(@"ABSXML_EU\Provision_" + Config.gvarROUTE_ID + ".xml");
            XMLParser objParser = new XMLParser();

            string groupName = string.Empty;
            string groupDesc;
            DataView dataView;
            string mileage;
            string filepath;
            string filename;

            try
            {

                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    dataView = Config.dtDelivery.DefaultView;
                    dataView.RowFilter = "DelPntDesc='" + Config.strDelPoint + "' AND DeptId='" + Config.strDeptID + "' AND LineIdFreq='" + lvwProducts.Items[intSelected].Tag + "'";

                    if (dataView.Count > 0)
                    {

                        // This sets the in-memory Delivered of the confirmed row to its planned
                        // quantity, overwriting what the loop wrote from the text box.
                        dataView[0]["Delivered"] = intDelQty;

                        groupName = dataView[0]["ProvGrp"].ToString();
                        filepath = UIUtil.FileName(@"ABSXML_EU\Route_") + Config.gvarROUTE_ID + ".xml";
                        mileage = objParser.ReadXML(filepath, "Route", "Mileage");

                        filename = UIUtil.FileName(@"ABSXML_EU\Provisiongroup.xml");
                        groupDesc = objParser.ReadXML(filename, "Grp", "Desc", "Grp", "ID", groupName);
                        // The quantity written is the planned Delqty passed in by the Confirm All
                        // loop.
                        objParser.WriteProvisionalReport(strProvisionalPath, mileage, string.Empty, "pgID~pGDESC~QTY", groupName + "~" + groupDesc + "~" + intDelQty.ToString());

                        objParser = null;

                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelection.ProvisionaGroupRpt", ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Shows or hides the delivered box, its caption and its steppers together, and records the
        /// choice for the focus and Return-key logic.
        /// </summary>
        private void DisplayDeliveryArea(bool blnDisplay)
        {
            try
            {
                blnDeliveryDisplay = blnDisplay;
                txtDelivered.Visible = blnDisplay;
                lblResDelivered.Visible = blnDisplay;
                btnDeliveredAdd.Visible = blnDisplay;
                btnDeliveredSubtract.Visible = blnDisplay;
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.DisplayDeliveryArea", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Does the same for the picked-up group. blnPickupDisplay decides whether Return in the
        /// delivered box moves here or saves.
        /// </summary>
        private void DisplayPickUpArea(bool blnDisplay)
        {
            try
            {
                blnPickupDisplay = blnDisplay;
                txtPickedUp.Visible = blnDisplay;
                lblResPickedUp.Visible = blnDisplay;
                btnPickedUpAdd.Visible = blnDisplay;
                btnPickedUpSubtract.Visible = blnDisplay;
            }
            catch (Exception ex)
            {
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.DisplayPickUpArea", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Tab order: delivered box, picked-up box, OK, then Confirm All and Back in BDE, or Back
        /// alone otherwise. The steppers are kept out of it by TabStop false.
        /// </summary>
        private void SetTabIndex()
        {
            txtDelivered.TabIndex = 1;
            txtPickedUp.TabIndex = 2;
            imgOK.TabIndex = 3;
            if (Config.gvarLaundryType.Equals("BDE"))
            {
                imgConfirmAll.TabIndex = 4;
                imgBack.TabIndex = 5;
            }
            else
            {
                imgBack.TabIndex = 4;
            }
            
        }

        /// <summary>
        /// Runs on every change of pnlInput.Enabled, including the ones in mnuAbout_Click and
        /// imgConfirmAll_Click. On Windows CE it resizes the form through CallSIP; on other
        /// platforms it rearranges the scroll bars.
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
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.inputPanel_EnabledChanged", ex.Message, ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }

        /// <summary>
        /// Lays out the desktop view for the input panel. pnlMain.Width is reset to 256 at the
        /// start, so repeated calls do not keep widening or narrowing it.
        /// </summary>
        private void pResizeScrollBar()
        {
            pnlMain.Width = 256;
            // Desktop layout with the input panel open: scroll bars appear, and the panel is
            // narrowed by the bar width so content is not hidden under it.
            pnlMain.Height = 272;

            if (pnlInput.Enabled)
            {
                vScrollBar.Height = 188;
                hScrollBar.Width = 223;
                vScrollBar.Maximum = pnlMain.Height - 188 + 17;
                vScrollBar.Visible = true;
                hScrollBar.Visible = true;
                vScrollBar.BringToFront();
                hScrollBar.BringToFront();
                pnlMain.Width = pnlMain.Width - vScrollBar.Width;
            }
            else
            {
                // With the panel closed, the bars are hidden. Maximum is 272 - 268 = 4, which
                // gives LargeChange 5 and Maximum 8 below, and the panel widens to 256 + 16 = 272.
                vScrollBar.Visible = false;
                hScrollBar.Visible = false;
                vScrollBar.Height = 268;
                vScrollBar.Maximum = pnlMain.Height - 268;
                vScrollBar.SendToBack();
                hScrollBar.SendToBack();
                pnlMain.Width = pnlMain.Width + vScrollBar.Width;
            }

            // LargeChange becomes Maximum + 1, then Maximum becomes 2*LargeChange - 2. Example:
            // 272 - 188 + 17 = 101 gives LargeChange 102 and Maximum 202, so Value can reach 202 -
            // 102 + 1 = 101.
            vScrollBar.LargeChange = (int)(vScrollBar.Maximum / 1) + 1;
            vScrollBar.Maximum = (vScrollBar.LargeChange * 2) - 2;
            
            // The horizontal bar's Maximum is fixed at 65. With the panel closed, its step below
            // is 272 - 191 = 81.
            hScrollBar.Maximum = 65;

            // The horizontal scroll step is the panel width minus 191. Example: 256 - 16 = 240
            // gives 49.
            hScrollBar.LargeChange = pnlMain.Width - 191;
            hScrollBar.Left = 0;
            hScrollBar.Top = 171;


            // The panel moves by the negative scroll values, so a Value of 20 puts its top at -20
            // and shows the content from 20 pixels down. The two ValueChanged handlers below do
            // the same on each scroll.
            pnlMain.Top = -vScrollBar.Value;
            pnlMain.Left = -hScrollBar.Value;
        }

        private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            pnlMain.Top = -vScrollBar.Value;
        }

        private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            pnlMain.Left = -hScrollBar.Value;
        }

        /// <summary>
        /// Builds Config.dtDelivery for the current customer. It first loads the stop's
        /// DeliveryTransactions and the route's StopTransactions into fields, because
        /// GetDeliveryQty, GetPickupQty and GetEnteredBarcode read them while rows are built. Each
        /// line in the DeliveryNotes file then becomes one row. When the notes file is missing or
        /// cannot be read, it disables OK, shows a message and returns false.
        /// </summary>
        private bool FillDeliveryData()
        {
            DataRow drow = null;
            // The delivery table is rebuilt from scratch on every load, so rows never pile up
            // across visits.
            Config.dtDelivery = null;
            DataSet dsDelNote;
            int intSrNo = 0;
            string strMsg = string.Empty;
            XMLParser objParser = new XMLParser();

            try
            {

                string FilePath = UIUtil.FileName(@"ABSXML_EU\Work\DeliveryTransactions_") + Config.gvarCustID + ".xml";
                if (File.Exists(FilePath))
                {
                    //Loading DeliveryTransactions
                    dtDelTrans = objParser.LoadXML(FilePath, "Transaction");
                }

                FilePath = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                if (File.Exists(FilePath))
                {
                    //Loading StopTransactions
                    dtStopTrans = objParser.LoadXML(FilePath, "Transaction");
                }

                // Without a DeliveryNotes file, the OK button and menu item are disabled, the load
                // stops with an empty list, and the delivery table stays null.
                FilePath = UIUtil.FileName(@"ABSXML_EU\DeliveryNotes_") + Config.gvarCustID + ".xml";
                if (!File.Exists(FilePath))
                {
                    imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
                    imgOK.Enabled = false;
                    mnuOK.Enabled = false;
                    imgOK.Refresh();
                    strMsg = Config.gvardrResource["vldFileNotExists"].ToString();
                    CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", strMsg, string.Empty, strMsg);
                    MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                // Config.dtDelivery was set to null at the top, so this always creates a new
                // table.
                if (Config.dtDelivery == null)
                {
                    CreateDataTable();
                }

                // The loops follow the nesting of the notes XML: delivery point, departments,
                // department, consumer points, consumer point, delivery note, lines, line. They
                // use the relation names the DataSet creates for those nested elements, and each
                // innermost line adds exactly one row.
                dsDelNote = objParser.LoadXML(FilePath);
                foreach (DataRow dr in dsDelNote.Tables[0].Rows)
                {
                    foreach (DataRow drDelPosts in dr.GetChildRows("Delpnt_Dpts"))
                    {
                        foreach (DataRow drDepts in drDelPosts.GetChildRows("Dpts_Dpt"))
                        {
                            foreach (DataRow drCons in drDepts.GetChildRows("Dpt_Conspnts"))
                            {
                                foreach (DataRow drCnspnt in drCons.GetChildRows("Conspnts_Conspnt"))
                                {
                                    foreach (DataRow drPnote in drCnspnt.GetChildRows("Conspnt_Delnte"))
                                    {
                                        foreach (DataRow drPnoteLines in drPnote.GetChildRows("Delnte_Lines"))
                                        {
                                            foreach (DataRow drLine in drPnoteLines.GetChildRows("Lines_Line"))
                                            {
                                                // The drow indices follow the column order in
                                                // CreateDataTable, so adding or moving a column
                                                // there means renumbering here.
                                                drow = Config.dtDelivery.NewRow();
                                                drow[0] = dr["Desc"].ToString(); // "DelPntDesc"
                                                Config.strDelPoint = dr["Desc"].ToString();
                                                drow[1] = drDepts["Code"].ToString();// "DptCode"
                                                drow[2] = drDepts["Desc"].ToString(); // "DptDesc"
                                                drow[3] = drCnspnt["Code"].ToString(); // "ConsCode"
                                                drow[4] = drCnspnt["Desc"].ToString(); // "ConsDesc"
                                                drow[5] = drCnspnt["POV"].ToString(); // "POV"
                                                drow[6] = drCnspnt["Instr"].ToString(); // "Instr"
                                                drow[7] = drPnote["Nr"].ToString(); // "Nr"
                                                drow[8] = drLine["ID"].ToString(); // "ID"
                                                drow[9] = drLine["Code"].ToString(); // "Code"
                                                drow[10] = drLine["Desc"].ToString(); // "Desc"
                                                drow[11] = drLine["Size"].ToString(); // "Size"
                                                drow[12] = drLine["Fin"].ToString(); // "Fin"
                                                drow[13] = drLine["Delqty"].ToString(); // "Delqty"
                                                drow[14] = drLine["Pickqty"].ToString(); // "Pickqty"
                                                drow[15] = drLine["Tube"].ToString(); // "Tube"
                                                drow[16] = drLine["Freq"].ToString(); // "Freq"
                                                drow[17] = drLine["ProvGrp"].ToString(); // "ProvGrp"

                                                // DeptId is "DptCode-ConsCode". It must match
                                                // Config.strDeptID, which every grid filter uses.
                                                // Only the last line read sets Config.strDelPoint
                                                // and Config.strDeptID, so the grid shows just that
                                                // department and delivery point.
                                                drow[18] = drDepts["Code"].ToString() + "-" + drCnspnt["Code"].ToString();
                                                Config.strDeptID = drDepts["Code"].ToString() + "-" + drCnspnt["Code"].ToString();
                                                if (drCnspnt["Desc"].ToString() == "-")
                                                {
                                                    drow[19] = drDepts["Desc"].ToString();
                                                }
                                                else
                                                {
                                                    drow[19] = drDepts["Desc"].ToString() + " " + drCnspnt["Desc"].ToString();
                                                }
                                                // A line counts as done when DeliveryTransactions
                                                // already holds a record with the same ID and Freq.
                                                drow[20] = GetProductStatus(drLine["ID"].ToString(), drLine["Freq"].ToString());
                                                // SrNo numbers rows in reading order, starting at 0.
                                                drow[21] = intSrNo++;
                                                drow[22] = GetEnteredBarcode(drDepts["Code"].ToString(), drCnspnt["Code"].ToString());


                                                if (Config.gvarLaundryType.Equals("BDE"))
                                                {
                                                    string spaceChar = string.Empty;
                                                    if (!drLine["Size"].ToString().Equals(string.Empty))
                                                    {
                                                        spaceChar = " ";
                                                    }
                                                    // The BDE variant puts size before the description
                                                    // and adds a space only when a size exists. The
                                                    // other variant always appends a space and the size.
                                                    drow[23] = drLine["Size"].ToString() + spaceChar + drLine["Desc"].ToString();
                                                }
                                                else
                                                {
                                                    drow[23] = drLine["Desc"].ToString() + " " + drLine["Size"].ToString();
                                                }

                                                // Delivered and PickedUp start at the stored
                                                // transaction counts, or at 0 when the line has no
                                                // record yet.
                                                drow[24] = GetDeliveryQty(drLine["ID"].ToString(), drLine["Freq"].ToString());
                                                drow[25] = GetPickupQty(drLine["ID"].ToString(), drLine["Freq"].ToString());
                                                // LineIdFreq is the unique key used as the list item
                                                // Tag. The same ID can appear once for each
                                                // frequency.
                                                drow[26] = drLine["ID"].ToString() + "-" + drLine["Freq"].ToString();

                                                Config.dtDelivery.Rows.Add(drow);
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
            catch (System.FormatException ex)
            {
                strMsg = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";

                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", ex.Message, ex.StackTrace, strMsg);
                DisableControls();
                MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (XmlException ex)
            {
                strMsg = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";

                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", ex.Message, ex.StackTrace, strMsg);
                DisableControls();
                MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (ArgumentException ex)
            {
                strMsg = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";

                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", ex.Message, ex.StackTrace, strMsg);
                DisableControls();
                MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (Exception ex)
            {
                strMsg = Config.gvardrResource["vldErr"].ToString();
                CustomException excLog = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", ex.Message, ex.StackTrace, strMsg);
                DisableControls();
                MessageBox.Show(strMsg, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

        }

        /// <summary>
        /// Blocks saving by disabling OK, its menu item and the list. Confirm All and Back keep
        /// their current state.
        /// </summary>
        private void DisableControls()
        {
            imgOK.Enabled = false;
            imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
            mnuOK.Enabled = false;
            imgOK.Refresh();
            lvwProducts.Enabled = false;
        }

        /// <summary>
        /// FillDeliveryData's numeric drow indices rely on this column order. All columns except
        /// SrNo are strings, so quantities are stored as text and converted wherever they are
        /// compared.
        /// </summary>
        private void CreateDataTable()
        {
            DataTable dtDelivery;

            dtDelivery = new DataTable();

            dtDelivery.Columns.Add("DelPntDesc", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("DptCode", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("DptDesc", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("ConsCode", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("ConsDesc", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("POV", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Instr", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Nr", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("ID", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Code", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Desc", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Size", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Fin", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Delqty", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Pickqty", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Tube", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Freq", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("ProvGrp", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("DeptId", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Name", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Status", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("SrNo", System.Type.GetType("System.Int32"));
            dtDelivery.Columns.Add("Barcode", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Product", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("Delivered", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("PickedUp", System.Type.GetType("System.String"));
            dtDelivery.Columns.Add("LineIdFreq", System.Type.GetType("System.String"));

            Config.dtDelivery = dtDelivery;
        }

        /// <summary>
        /// Example: Dpt "A1" and Cons "7" match a type 9 row for this stop with those values, and
        /// that row's Barcode is returned. No match, no table or an error all give an empty string.
        /// </summary>
        private string GetEnteredBarcode(string Dpt, string Cons)
        {
            string sReturn;
            DataRow[] drows;

            try
            {
                sReturn = string.Empty;
                if (dtStopTrans != null)
                {
                    // Transaction type 9 holds the barcode entered for this stop, department and
                    // consumer point. The first match is used.
                    drows = dtStopTrans.Select("StopID='" + Config.gvarCustID + "' AND ID='9' AND Dpt='" + Dpt + "' AND Cons='" + Cons + "'");
                    if (drows.Length > 0)
                    {
                        sReturn = drows[0]["Barcode"].ToString();
                    }
                }
                return sReturn;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the shared done string when the DeliveryTransactions file holds a record for
        /// this ID and Freq, and the to-do string otherwise. Both strings come from the resources
        /// loaded by SetLabelValues.
        /// </summary>
        private string GetProductStatus(string LineID, string Freq)
        {
            XMLParser objXML = new XMLParser();
            string sFilePath = UIUtil.FileName(@"ABSXML_EU\Work\DeliveryTransactions_") + Config.gvarCustID + ".xml";
            string sReturn = Constants.DELIVERYNOTES_STATUS_TODO;

            if (File.Exists(sFilePath))
            {
                DataTable dtTable = objXML.LoadXML(sFilePath, "Transaction");

                // The file is reloaded for every line, and its rows are matched on both ID and
                // Freq.
                if (dtTable.Select("ID='" + LineID + "' AND Freq='" + Freq + "'").Length > 0)
                {
                    sReturn = Constants.DELIVERYNOTES_STATUS_DONE;
                }
            }

            objXML = null;
            return sReturn;
        }

        /// <summary>
        /// Returns the stored Del count of the first record matching ID and Freq. It returns 0 when
        /// dtDelTrans is null or nothing matches.
        /// </summary>
        private int GetDeliveryQty(string LineID, string Freq)
        {
            int sReturn = 0;

            if (dtDelTrans != null)
            {
                DataRow[] drs;

                drs = dtDelTrans.Select("ID='" + LineID + "' AND Freq='" + Freq + "'");
                if (drs.Length > 0)
                {
                    // The stored Del value must be numeric. Pick is checked first, because it may
                    // be empty.
                    sReturn = Convert.ToInt32(drs[0]["Del"]);
                }
            }
            return sReturn;
        }

        /// <summary>
        /// Works like GetDeliveryQty, except that an empty or non-numeric Pick also gives 0. A line
        /// saved while its pick-up box was empty has an empty Pick.
        /// </summary>
        private int GetPickupQty(string LineID, string Freq)
        {
            int sReturn = 0;

            if (dtDelTrans != null)
            {
                DataRow[] drs;

                drs = dtDelTrans.Select("ID='" + LineID + "' AND Freq='" + Freq + "'");
                if (drs.Length > 0)
                {

                    if (FormValidator.isAnyNumeric(drs[0]["Pick"].ToString()))
                    {
                        sReturn = Convert.ToInt32(drs[0]["Pick"]);
                    }
                }
            }
            return sReturn;
        }

        /// <summary>
        /// Sizes the form on Windows CE. The height follows the visible desktop while the input
        /// panel is open, and goes back to the full screen height taken in the constructor when it
        /// closes.
        /// </summary>
        private void CallSIP()
        {
            VisibleRect = pnlInput.VisibleDesktop;

            if (pnlInput.Enabled)
            {
                // The visible desktop already leaves out the input panel.
                this.Height = VisibleRect.Height;
            }
            else
                this.Height = (PanelOriginalHeight);
        }

    }
}
