/*
 * Runs the stop-level screens (deliveries, product selection at a stop, departing) against a fresh
 * temporary storage card, invoking private handlers and reading private fields by reflection. The
 * constructor points the static Config at that card and loads resources; Dispose disposes every
 * open form, restores the saved statics and deletes the card. Each test calls Import first, which
 * copies the plant and device files, sets the Config values the screens read when they load and
 * writes the arrival transaction. Modal product selection is handled by WhenShown, registered
 * before the call that opens it. Results are read back from Work, Export, the provision file and
 * Config.dtDelivery.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.PPCApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stop jobs on the route web service stand-in's data as an import writes it (plant 100;
    /// DEV1: route 1, stops 11 and 12, laundry STD; DEV2: route 2, stop 21, laundry BDE): the
    /// deliveries of a stop, product selection at a stop and departing.
    /// </summary>
    public class StopJobsTests : IDisposable
    {
        /// <summary>
        /// A unique folder per instance, so tests never share or collide on files; deleted in
        /// Dispose.
        /// </summary>
        private readonly string strCard = Path.Combine(Path.GetTempPath(), "StopJobsTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Process-wide statics captured here are restored in Dispose so later tests see the values
        /// from before.
        /// </summary>
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;
        private readonly bool blnOldWinCE = Constants.isWINCE;

        public StopJobsTests()
        {
            // As frmStartScreen.Main sets it off the device.
            Constants.isWINCE = false;
            // Data builds every path under ABSXML_EU; Work and Export exist beforehand so
            // transaction writes and exports have somewhere to go.
            Directory.CreateDirectory(Path.Combine(strCard, "ABSXML_EU", "Work"));
            Directory.CreateDirectory(Path.Combine(strCard, "ABSXML_EU", "Export"));
            // With the card path set to the temporary folder, data paths the app builds point into
            // it.
            Config.gvarStorageLocation = "SD Card";
            Config.gvarStorageCardPath = strCard;
            Config.gstrCurrentLanguage = "ENGLISH";
            // Loaded after the language is chosen.
            UIUtil.LoadResourceData();
            // Clears a stop table and flag an earlier test may have left set.
            Config.gvardtStop = null;
            Config.blnOpenFromProductSelection = false;
        }

        public void Dispose()
        {
            // Copied first because disposing a form removes it from OpenForms, and changing a
            // collection while enumerating it throws.
            foreach (Form frmOpen in new System.Collections.ArrayList(Application.OpenForms))
                frmOpen.Dispose();
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            Constants.isWINCE = blnOldWinCE;
            Config.gvardtStop = null;
            // Reset because tests here and in RouteJobsTests set the laundry type.
            Config.gvarLaundryType = string.Empty;
            // Recursive delete of the whole temporary card.
            Directory.Delete(strCard, true);
        }

        /// <summary>
        /// The files an import of this device writes, then the plant settings and stop the
        /// program takes from them (frmStartScreen, frmStopListing), with the arrival written.
        /// </summary>
        private void Import(string strDevice, string strRoute, string strStop)
        {
            // Resolved three folders up from the test assembly; plant files are copied first, then
            // the device's, overwriting, so a device file replaces a plant file of the same name.
            string strShipped = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StopJobsTests).Assembly.Location), "../../../stubs/RouteServer/data/100"));
            foreach (string strFolder in new[] { strShipped, Path.Combine(strShipped, strDevice) })
                foreach (string strFile in Directory.GetFiles(strFolder))
                    File.Copy(strFile, Data(Path.GetFileName(strFile)), true);
            XMLParser objParser = new XMLParser();
            // Laundry is upper-cased before it is stored.
            Config.gvarLaundryType = objParser.ReadXML(Data("Config.xml"), "Config", "Laundry").ToUpper();
            Config.gvarEditDeliveryQty = objParser.ReadXML(Data("Config.xml"), "Config", "EditDelQty");
            Config.blnAutoSyncStop = false;
            Config.gvarROUTE_ID = strRoute;
            Config.gvarCustID = strStop;
            Config.gvarCustName = objParser.ReadXML(Data("Stops_" + strRoute + ".xml"), "Stop", "CustName", "Stop", "ID", strStop);
            Config.gvarCustNumber = objParser.ReadXML(Data("Stops_" + strRoute + ".xml"), "Stop", "CustNr", "Stop", "ID", strStop);
            // Arrival transaction ID 3, dated 12 minutes back in the app's culture; it is the 3 in
            // the exported "3;4;" when a stop departs.
            objParser.WriteTransaction(Data(@"Work\StopTransactions_" + strRoute + ".xml"), "ID~StopID~ArrivalTime",
                "3~" + strStop + "~" + DateTime.Now.AddMinutes(-12).ToString("MM/dd/yyyy HH:mm:ss", Config.commCulture));
        }

        private string Data(string strName)
        {
            // Tests write Work\name with a backslash; it is converted so the path also works where
            // the separator is '/'.
            return Path.Combine(strCard, "ABSXML_EU", strName.Replace('\\', Path.DirectorySeparatorChar));
        }

        private static T Get<T>(object objForm, string strField)
        {
            // GetField returns null for an unknown name, so a misspelled field ends in a
            // NullReferenceException.
            return (T)objForm.GetType().GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm);
        }

        private static object Call(object objForm, string strMethod)
        {
            MethodInfo method = objForm.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance);
            // Parameterless methods get no arguments, others the event-handler pair (form,
            // EventArgs.Empty); an exception inside surfaces wrapped in a
            // TargetInvocationException.
            return method.Invoke(objForm, method.GetParameters().Length == 0 ? null : new object[] { objForm, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action on the form of type T once it shows (a modal one, from inside its
        /// ShowDialog), and closes it afterwards if the action left it open.
        /// </summary>
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            // Declared before assignment so the delegate can unhook itself; Idle fires inside
            // ShowDialog's message loop, when the modal form is visible.
            EventHandler idle = null;
            idle = delegate
            {
                foreach (Form frmOpen in Application.OpenForms)
                {
                    if (frmOpen is T && frmOpen.Visible)
                    {
                        // Unhooked before the action so it runs only once even if the action pumps
                        // messages; the finally closes the form so ShowDialog returns and the test
                        // does not hang.
                        Application.Idle -= idle;
                        try { act((T)frmOpen); }
                        finally { if (!frmOpen.IsDisposed && frmOpen.Visible) frmOpen.Close(); }
                        return;
                    }
                }
            };
            // Must be registered before the call that shows the dialog, since that call blocks
            // until it closes.
            Application.Idle += idle;
        }

        // Scans a location into the delivery screen's scan box.
        private static void Scan(Form frm, string strLocation)
        {
            Get<TextBox>(frm, "txtScanLocation").Text = strLocation;
            // A digit key is passed as the KeyUp arguments.
            frm.GetType().GetMethod("txtScanLocation_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { frm, new KeyEventArgs(Keys.D1) });
        }

        // Types the quantities of the selected line and confirms it with OK.
        private static void Count(Form frm, string strDelivered, string strPickedUp)
        {
            Get<TextBox>(frm, "txtDelivered").Text = strDelivered;
            Get<TextBox>(frm, "txtPickedUp").Text = strPickedUp;
            // OK saves the counts for the line selected in the list.
            Call(frm, "imgOK_Click");
        }

        private string Rows(string strFile, string strRow, params string[] arrFields)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Data(strFile));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (XmlElement row in doc.DocumentElement.SelectNodes(strRow))
            {
                foreach (string strField in arrFields)
                    sb.Append(row.GetAttribute(strField)).Append(strField == arrFields[arrFields.Length - 1] ? ";" : "/");
            }
            return sb.ToString();
        }

        private static string[] Column(ListView lvw, int intColumn)
        {
            string[] arrTexts = new string[lvw.Items.Count];
            for (int i = 0; i < arrTexts.Length; i++)
                arrTexts[i] = lvw.Items[i].SubItems[intColumn].Text;
            return arrTexts;
        }

        // The delivered and picked-up counts the program holds for each line.
        private static string Counts()
        {
            string strCounts = string.Empty;
            // Table order, e.g. "19/18;50/50;12/10;" for three lines.
            foreach (DataRow drLine in Config.dtDelivery.Rows)
                strCounts += drLine["Delivered"] + "/" + drLine["PickedUp"] + ";";
            return strCounts;
        }

        [Fact]
        public void DeliveryScreenScanOfTheDepartmentAndCountedLinesAreWritten()
        {
            Import("DEV1", "1", "11");
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.DeliveryScreen);
            frm.Show();
            ListView lvwDepartments = Get<ListView>(frm, "lvwConsumptionPoints");
            // Two consumption points, shown as department-point.
            Assert.Equal(new[] { "10-101", "20-201" }, Column(lvwDepartments, 0));

            // The kitchen is scanned; its instruction shows before the products are counted.
            Scan(frm, "POV101");
            Call(frm, "imgOK_Click");
            Assert.True(Get<Panel>(frm, "pnlDeliveryInsruction").Visible);
            // The scan alone writes transaction ID 9 with department 10, point 101 and the
            // barcode, before any product is counted.
            Assert.Equal("9/11/10/101/POV101;", Rows(@"Work\StopTransactions_1.xml", "Transaction[@ID='9']", "ID", "StopID", "Dpt", "Cons", "Barcode"));

            // The two Counts land on consecutive lines, as the rows with IDs 1 and 2 below show.
            WhenShown<frmProductSelection>(delegate(frmProductSelection frmProducts)
            {
                Count(frmProducts, "9", "7");
                Count(frmProducts, "15", "15");
            });
            Call(frm, "btnConsumptionPont_Click");

            Assert.Equal("1/1/9/7;2/1/15/15;", Rows(@"Work\DeliveryTransactions_11.xml", "Transaction", "ID", "Freq", "Del", "Pick"));
            // Column 2 of the first department now shows StatusDone.
            Assert.Equal(Config.gvardrResource["StatusDone"].ToString(), lvwDepartments.Items[0].SubItems[2].Text);
            // A standard laundry writes no provision report.
            Assert.False(File.Exists(Data("Provision_1.xml")));
        }

        [Fact]
        public void BdeDeliveryScreenConfirmsAllLinesOfEachDepartmentAndReturnsToTheStop()
        {
            Import("DEV2", "2", "21");
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.DeliveryScreen);
            frm.Show();
            Assert.StartsWith("2001 ", Get<Label>(frm, "lblResDeptSelection").Text);

            // Starts true so the assertion fails if the action never ran.
            bool blnConfirmBeforeCount = true;
            Scan(frm, "POV501");
            WhenShown<frmProductSelection>(delegate(frmProductSelection frmProducts)
            {
                // The tunic's pick-up differs from its delivery: counted one by one first.
                blnConfirmBeforeCount = Get<ImageButton>(frmProducts, "imgConfirmAll").Enabled;
                Count(frmProducts, "19", "18");
                // Confirm All settles the remaining line at 50/50, as the rows below show.
                Call(frmProducts, "imgConfirmAll_Click");
            });
            Call(frm, "imgOK_Click");
            Assert.False(blnConfirmBeforeCount);

            // The selection is cleared first so only the second department is selected when its
            // point is scanned.
            Get<ListView>(frm, "lvwConsumptionPoints").SelectedItems.Clear();
            Get<ListView>(frm, "lvwConsumptionPoints").Items[1].Selected = true;
            Scan(frm, "POV601");
            WhenShown<frmProductSelection>(delegate(frmProductSelection frmProducts)
            {
                Count(frmProducts, "12", "10");
                Call(frmProducts, "imgConfirmAll_Click");
            });
            Call(frm, "imgOK_Click");

            // IDs 7, 8, 9 with their counts; the in-memory table agrees. Workwear is 19 + 12 = 31,
            // flat linen 50.
            Assert.Equal("7/1/19/18;8/2/50/50;9/1/12/10;", Rows(@"Work\DeliveryTransactions_21.xml", "Transaction", "ID", "Freq", "Del", "Pick"));
            Assert.Equal("19/18;50/50;12/10;", Counts());
            Assert.Equal("1/Workwear/31;2/Flat linen/50;", Rows("Provision_2.xml", "PGGrp", "pgID", "pGDESC", "QTY"));
            // Every department done: a BDE driver is back on the stop screen.
            Assert.True(frm.IsDisposed);
            Assert.IsType<frmStopScreen>(Application.OpenForms[Application.OpenForms.Count - 1]);
        }

        [Fact]
        public void DeliveriesChooseTheDepartmentFirstOnlyWhenTheStopHasSeveralConsumptionPoints()
        {
            Import("DEV2", "2", "21");
            Form frmStop = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
            frmStop.Show();
            Call(frmStop, "imgDeliveries_Click");
            // Stop 21 has two consumption points, so deliveries open the delivery screen; with
            // one, product selection at the stop opens instead.
            Assert.IsType<frmDeliveryScreen>(Application.OpenForms[Application.OpenForms.Count - 1]);

            OneConsumptionPoint();
            frmStop = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
            frmStop.Show();
            Call(frmStop, "imgDeliveries_Click");
            Assert.IsType<frmProductSelectionStop>(Application.OpenForms[Application.OpenForms.Count - 1]);
        }

        /// <summary>
        /// Stop 21 cut down to one consumption point, departed from product selection (no
        /// signature asked).
        /// </summary>
        private void OneConsumptionPoint()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Data("DeliveryNotes_21.xml"));
            // Department code 60 is removed, leaving one consumption point; SignatureReq N is set
            // for stop 21.
            XmlNode objKitchen = doc.SelectSingleNode("//Dpt[@Code='60']");
            objKitchen.ParentNode.RemoveChild(objKitchen);
            doc.Save(Data("DeliveryNotes_21.xml"));
            new XMLParser().UpdateXML(Data("Stops_2.xml"), "Stop", "ID", "21", "SignatureReq", "N");
        }

        [Fact]
        public void ProductSelectionAtTheStopCountsReportsProvisionAndDeparts()
        {
            Import("DEV2", "2", "21");
            OneConsumptionPoint();
            Form frmStop = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
            frmStop.Show();
            Call(frmStop, "imgDeliveries_Click");
            frmProductSelectionStop frm = (frmProductSelectionStop)Application.OpenForms[Application.OpenForms.Count - 1];
            // Two product lines remain.
            Assert.Equal(2, Get<ListView>(frm, "lvwProducts").Items.Count);

            // Counting a line updates the provision at once: Workwear 18.
            Count(frm, "18", "18");
            Assert.Equal("1/Workwear/18;", Rows("Provision_2.xml", "PGGrp", "pgID", "pGDESC", "QTY"));
            // Confirm All departs: the delivery and stop transactions are moved to Export with a
            // suffix, and [0] takes the first match found.
            Call(frm, "imgConfirmAll_Click");

            Assert.Equal("7/1/18/18;8/2/50/50;", Rows(@"Export\" + Path.GetFileName(Directory.GetFiles(Data("Export"), "DeliveryTransactions_21_*.xml")[0]), "Transaction", "ID", "Freq", "Del", "Pick"));
            Assert.Equal("1/Workwear/18;2/Flat linen/50;", Rows("Provision_2.xml", "PGGrp", "pgID", "pGDESC", "QTY"));
            Assert.Equal("18/18;50/50;", Counts());
            // Arrival 3 from Import, then departure 4; stop status 1 and a VisitedStops count of 1
            // follow.
            Assert.Equal("3;4;", Rows(@"Export\" + Path.GetFileName(Directory.GetFiles(Data("Export"), "StopTransactions_2_*.xml")[0]), "Transaction", "ID"));
            Assert.Equal("1", new XMLParser().ReadXML(Data("Stops_2.xml"), "Stop", "Status", "Stop", "ID", "21"));
            Assert.Equal("1", new XMLParser().ReadXML(Data("Route_2.xml"), "Route", "VisitedStops"));
            Assert.True(frm.IsDisposed);
            Assert.IsType<frmStopListing>(Application.OpenForms[Application.OpenForms.Count - 1]);
        }

        /// <summary>
        /// The product selection of the department the delivery screen selected first, shown
        /// over it as a screen of its own (not modal).
        /// </summary>
        private Form ProductsOfFirstDepartment()
        {
            // The delivery screen is shown first; product selection is shown non-modal so its
            // handlers can be called directly.
            UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.DeliveryScreen).Show();
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.ProductSelectionScreen);
            frm.Show();
            return frm;
        }

        private static void Press(Form frm, Control ctlBox, char chrKey)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(chrKey);
            // Form handler first, then the box's, sharing one args object, so a Handled set by the
            // first is seen by the second.
            frm.GetType().GetMethod(frm.GetType().Name + "_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { frm, e });
            frm.GetType().GetMethod(ctlBox.Name + "_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { ctlBox, e });
        }

        [Fact]
        public void BdeEscapeInAQuantityBoxUndoesTheTypingAndStaysOnTheScreen()
        {
            Import("DEV2", "2", "21");
            Form frm = ProductsOfFirstDepartment();
            TextBox txtDelivered = Get<TextBox>(frm, "txtDelivered");
            // Prefilled with 20 before typing.
            Assert.Equal("20", txtDelivered.Text);
            txtDelivered.Focus();
            Application.DoEvents();
            txtDelivered.SelectAll();
            // Paste replaces the selected text as typing would, giving 5.
            txtDelivered.Paste("5");
            Assert.Equal("5", txtDelivered.Text);

            // Escape (27) restores 20, and the screen stays open and visible.
            Press(frm, txtDelivered, (char)27);

            Assert.Equal("20", txtDelivered.Text);
            Assert.False(frm.IsDisposed);
            Assert.True(frm.Visible);
        }

        [Fact]
        public void RecountingALineUpdatesItsTransactionAndAddsOnlyTheDifferenceToTheProvision()
        {
            Import("DEV2", "2", "21");
            Form frm = ProductsOfFirstDepartment();
            Count(frm, "19", "18");
            Get<ListView>(frm, "lvwProducts").SelectedItems.Clear();
            Get<ListView>(frm, "lvwProducts").Items[0].Selected = true;
            // The same line (index 0) is recounted: its transaction goes from 19 to 21 rather than
            // a second one being added, and the provision becomes 19 + (21 - 19) = 21.
            Count(frm, "21", "18");

            Assert.Equal("7/1/21/18;", Rows(@"Work\DeliveryTransactions_21.xml", "Transaction", "ID", "Freq", "Del", "Pick"));
            Assert.Equal("1/21;", Rows("Provision_2.xml", "PGGrp", "pgID", "QTY"));
        }

        [Fact]
        public void WithoutDeliveryEditingOnlyThePickUpIsTypedAndThePlannedDeliveryIsSaved()
        {
            Import("DEV1", "1", "12");
            // Set after Import read the config, so N is in effect when the screen loads.
            Config.gvarEditDeliveryQty = "N";
            Form frm = ProductsOfFirstDepartment();
            Assert.False(Get<TextBox>(frm, "txtDelivered").Visible);
            Assert.True(Get<TextBox>(frm, "txtPickedUp").Visible);

            Get<TextBox>(frm, "txtPickedUp").Text = "5";
            Call(frm, "imgOK_Click");

            // Del 6 is the planned quantity, saved unchanged; only Pick 5 was typed.
            Assert.Equal("5/1/6/5;", Rows(@"Work\DeliveryTransactions_12.xml", "Transaction", "ID", "Freq", "Del", "Pick"));
        }
    }
}
