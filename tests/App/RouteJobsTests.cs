/*
 * Drives the route-level screens through their private click handlers, on device data that the
 * PrintSettingsTests fixture prepares. Each test writes the route's Status into Route_<n>.xml and
 * opens the route summary. It then clicks into the screen under test and follows each change of
 * screen with Next, which requires the clicked form to dispose itself and picks its successor out
 * of Application.OpenForms. Results are checked against what the app persisted: the route, stop,
 * travel and provision XML files, and the transactions that Transactions gathers from Export and
 * Work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.PPCApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The route and stop jobs from the route summary on: start route, sort stops, stop listing and
    /// delivery information, mark undeliverable, end route, on the imported data of the route web
    /// service stand-in (the storage card, settings and printer of PrintSettingsTests).
    /// </summary>
    public class RouteJobsTests : IDisposable
    {
        /// <summary>
        /// Owned fixture: Data returns a prepared data folder for a card and device, Pages returns
        /// what was printed on a port, and Dispose below tears it down.
        /// </summary>
        private readonly PrintSettingsTests objPrint = new PrintSettingsTests();

        public RouteJobsTests()
        {
            // Config is static and shared by every test, and xUnit builds a new instance per test,
            // so these flags are reset here to give each test the same start whatever an earlier
            // test left.
            Config.blnAutoSyncStop = false;
            Config.blnAutoSyncRoute = false;
            Config.blnRetrunIfBDE = false;
            Config.blnFromStopScreen = false;
        }

        public void Dispose()
        {
            // All cleanup is delegated to the fixture that created the data.
            objPrint.Dispose();
        }

        private static string Resource(string strKey)
        {
            // Expected messages are built from the app's loaded resource table, so they match
            // whatever language the fixture loaded rather than hard-coded texts.
            return Config.gvardrResource[strKey].ToString();
        }

        /// <summary>
        /// The device's data with its route started or not; the route summary shown, its one route
        /// selected, and the given action clicked: the screen it opens.
        /// </summary>
        private T FromRouteSummary<T>(string strData, string strRoute, string strStatus, string strHandler) where T : Form
        {
            // The status is written before the summary loads so the screen sees the route as not
            // started ("0") or started ("1"); with imgStart_Click, "0" leads to frmStartRoute and
            // "1" straight to frmStopListing, as the tests show.
            new XMLParser().UpdateXML(Path.Combine(strData, "Route_" + strRoute + ".xml"), "Route", "Status", strStatus);
            // Show is non-modal and returns at once, so the handler can be invoked directly
            // afterwards.
            Form frmSummary = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
            frmSummary.Show();
            return Next<T>(frmSummary, strHandler);
        }

        /// <summary>
        /// Clicks the handler of the form, which goes on to the next screen: that screen.
        /// </summary>
        private static T Next<T>(Form frm, string strHandler) where T : Form
        {
            PrintSettingsTests.Click(frm, strHandler);
            // A handler that only hides the current screen fails here; every step must close it.
            Assert.True(frm.IsDisposed);
            // If several open forms are of type T, the last match in OpenForms is kept.
            T frmNext = null;
            foreach (Form frmOpen in Application.OpenForms)
                if (frmOpen is T)
                    frmNext = (T)frmOpen;
            Assert.NotNull(frmNext);
            return frmNext;
        }

        /// <summary>
        /// The transactions of Work\&lt;name&gt;.xml and of those already moved to Export, oldest first.
        /// </summary>
        private static List<XmlElement> Transactions(string strData, string strName)
        {
            List<string> lstFiles = new List<string>(Directory.GetFiles(Path.Combine(strData, "Export"), strName + "_*.xml"));
            // The ordinal sort gives a fixed, culture-independent order of the exported files; the
            // Work file is appended last since it holds what has not been moved yet.
            lstFiles.Sort(StringComparer.Ordinal);
            lstFiles.Add(Path.Combine(strData, "Work", strName + ".xml"));
            List<XmlElement> lstTransactions = new List<XmlElement>();
            foreach (string strFile in lstFiles)
            {
                // Before anything is written the Work file may not exist, so an empty list means
                // nothing was recorded, which the refusal checks rely on.
                if (!File.Exists(strFile))
                    continue;
                XmlDocument xdFile = new XmlDocument();
                xdFile.Load(strFile);
                // Only Transaction elements directly under the root are collected.
                foreach (XmlElement xeTransaction in xdFile.DocumentElement.SelectNodes("Transaction"))
                    lstTransactions.Add(xeTransaction);
            }
            return lstTransactions;
        }

        private static string[] Values(XmlElement xeTransaction, params string[] arrNames)
        {
            // Values come back in the order the names are given; an absent attribute reads as an
            // empty string, per XmlElement.GetAttribute.
            return Array.ConvertAll(arrNames, xeTransaction.GetAttribute);
        }

        private static string[] Column(ListView lvw, int intColumn)
        {
            // Rows are read top to bottom, so comparisons also check order; a column index beyond
            // an item's sub-items throws.
            string[] arrTexts = new string[lvw.Items.Count];
            for (int i = 0; i < arrTexts.Length; i++)
                arrTexts[i] = lvw.Items[i].SubItems[intColumn].Text;
            return arrTexts;
        }

        [Fact]
        public void StartingARouteWritesItsStartMileageAndAnEmptyMileageIsRefused()
        {
            string strData = objPrint.Data("CardA", "DEV1");
            frmStartRoute frm = FromRouteSummary<frmStartRoute>(strData, "1", "0", "imgStart_Click");
            TextBox txtMileage = PrintSettingsTests.Get<TextBox>(frm, "txtMileage");
            // The start screen fills in the mileage before anything is typed.
            Assert.Equal("12500", txtMileage.Text);

            // Whitespace alone counts as blank: the vdrBlank and lblResMileage texts are shown,
            // the screen stays open and no transaction is written.
            txtMileage.Text = " ";
            // Message boxes raised inside this block are captured and their texts collected in
            // Texts.
            using (PrintSettingsTests.Modals objBoxes = new PrintSettingsTests.Modals())
            {
                PrintSettingsTests.Click(frm, "imgOK_Click");
                Assert.Equal(new[] { Resource("vdrBlank") + Resource("lblResMileage") }, objBoxes.Texts);
            }
            Assert.False(frm.IsDisposed);
            Assert.Empty(Transactions(strData, "RouteTransactions_1"));

            // Stored with one decimal, rounded: 12510.46 becomes 12510.5 in both the transaction
            // and Route_1.xml.
            txtMileage.Text = "12510.46";
            Next<frmStopListing>(frm, "imgOK_Click");
            List<XmlElement> lstStart = Transactions(strData, "RouteTransactions_1");
            Assert.Single(lstStart);
            // Starting a route writes transaction ID 1; ending one writes ID 2 (see the end-route
            // test).
            Assert.Equal(new[] { "1", "1", "12510.5" }, Values(lstStart[0], "ID", "RouteID", "StartMileage"));
            // StartTime holds hours and minutes only.
            Assert.Matches(@"^\d\d:\d\d$", lstStart[0].GetAttribute("StartTime"));
            string strRoute = Path.Combine(strData, "Route_1.xml");
            Assert.Equal("12510.5", new XMLParser().ReadXML(strRoute, "Route", "Mileage"));
            Assert.Equal("1", new XMLParser().ReadXML(strRoute, "Route", "Status"));
            // Only that a travel-minutes record for route 1 exists is checked, since its value
            // depends on the clock.
            Assert.NotEqual(string.Empty, new XMLParser().ReadXML(Path.Combine(strData, "TravelMinutes.xml"), "TravelMinute", "TMinutes", "TravelMinute", "RouteID", "1"));
        }

        [Fact]
        public void SortingStopsRenumbersThemForThisRouteOrPermanentlyAndListsThemInTheNewOrder()
        {
            string strData = objPrint.Data("CardA", "DEV1");
            string strStops = Path.Combine(strData, "Stops_1.xml");
            frmStopListing frmListing = FromRouteSummary<frmStopListing>(strData, "1", "1", "imgStart_Click");

            // move Garage Verhoef (stop 2) up, for this route only
            frmSortStops frmSort = Next<frmSortStops>(frmListing, "mnuSortStops_Click");
            ListView lvwStops = PrintSettingsTests.Get<ListView>(frmSort, "lvwStops");
            // Selecting stop 12 (second row) and moving it up swaps the two rows, and the
            // selection follows the moved row to index 0.
            lvwStops.Items[1].Selected = true;
            PrintSettingsTests.Click(frmSort, "imgMoveUp_Click");
            Assert.Equal(new[] { "12", "11" }, Column(lvwStops, 0));
            Assert.Equal(1, lvwStops.SelectedIndices.Count);
            Assert.Equal(0, lvwStops.SelectedIndices[0]);
            // Answering Yes to the save alert renumbers for this route only, which writes an ID 6
            // transaction per renumbered stop.
            using (PrintSettingsTests.Modals objBoxes = new PrintSettingsTests.Modals(DialogResult.Yes))
            {
                frmListing = Next<frmStopListing>(frmSort, "imgDone_Click");
                Assert.Equal(new[] { Resource("vldSortStopSaveAlert") }, objBoxes.Texts);
            }
            // After the move, stop 12 is number 1 and stop 11 number 2.
            Assert.Equal(new[] { "1", "2" }, new[] { new XMLParser().ReadXML(strStops, "Stop", "Number", "Stop", "ID", "12"), new XMLParser().ReadXML(strStops, "Stop", "Number", "Stop", "ID", "11") });
            Assert.Equal(new[] { "12", "11" }, Column(PrintSettingsTests.Get<ListView>(frmListing, "lvwStops"), 0));

            // type number 7 for it, kept for the next routes too
            frmSort = Next<frmSortStops>(frmListing, "mnuSortStops_Click");
            // The typed number goes to stop 12; answering No below keeps it permanently, written
            // as one ID 11 transaction.
            PrintSettingsTests.Get<TextBox>(frmSort, "txtNewStop").Text = "7";
            PrintSettingsTests.Click(frmSort, "btnSet_Click");
            using (new PrintSettingsTests.Modals(DialogResult.No))
                frmListing = Next<frmStopListing>(frmSort, "imgDone_Click");
            Assert.Equal("7", new XMLParser().ReadXML(strStops, "Stop", "Number", "Stop", "ID", "12"));
            // Listing follows stop numbers: 11 (number 2) now comes before 12 (number 7).
            Assert.Equal(new[] { "11", "12" }, Column(PrintSettingsTests.Get<ListView>(frmListing, "lvwStops"), 0));

            List<XmlElement> lstSorts = Transactions(strData, "StopTransactions_1");
            // Two ID 6 transactions from the first sort, in list order, then the ID 11 transaction
            // for the typed number.
            Assert.Equal(new[] { "6~12~1", "6~11~2", "11~12~7" }, lstSorts.ConvertAll(xe => string.Join("~", Values(xe, "ID", "StopID", "NewStopNr"))).ToArray());
        }

        [Fact]
        public void DeliveryInformationShowsTheStopsLinesAndOkGoesToTheStopScreen()
        {
            string strData = objPrint.Data("CardA", "DEV2");
            // Set directly in Config, since the screens read the laundry type from there.
            Config.gvarLaundryType = "BDE";
            frmStopListing frmListing = FromRouteSummary<frmStopListing>(strData, "2", "1", "imgStart_Click");
            frmDeliveryInformation frmInfo = Next<frmDeliveryInformation>(frmListing, "imgOK_Click");

            // on BDE the heading starts with the customer number, and the tube is shown
            Assert.Equal("2001 " + Resource("lblResProdSelectionDeliveryInfo"), PrintSettingsTests.Get<Label>(frmInfo, "lblResProdSelection").Text);
            ListView lvwProducts = PrintSettingsTests.Get<ListView>(frmInfo, "lvwProducts");
            // Columns 1 and 2 differ for the tunic and the apron (20/18 and 12/10) and agree for
            // the sheets.
            Assert.Equal(new[] { "200x260 Bed sheet", "M Nurse tunic", "M Apron" }, Column(lvwProducts, 0));
            Assert.Equal(new[] { "50", "20", "12" }, Column(lvwProducts, 1));
            Assert.Equal(new[] { "50", "18", "10" }, Column(lvwProducts, 2));
            Assert.Equal(new[] { "BS01", "2", "0" }, new[] { PrintSettingsTests.Get<Label>(frmInfo, "lblCode").Text,
                PrintSettingsTests.Get<Label>(frmInfo, "lblFreq").Text, PrintSettingsTests.Get<Label>(frmInfo, "lblTube").Text });

            Next<frmStopScreen>(frmInfo, "imgOK_Click");
            // Going on to the stop screen leaves stop 21 as the current customer ID.
            Assert.Equal("21", Config.gvarCustID);
        }

        [Fact]
        public void MarkingAStopUndeliverableWritesItsReasonAndOnBdePrintsTheNotice()
        {
            string strData = objPrint.Data("CardA", "DEV2");
            Config.gvarLaundryType = "BDE";
            frmStopListing frmListing = FromRouteSummary<frmStopListing>(strData, "2", "1", "imgStart_Click");
            frmMarkUndeliverable frm = Next<frmMarkUndeliverable>(frmListing, "imgUndeliverable_Click");
            ComboBox cmbReason = PrintSettingsTests.Get<ComboBox>(frm, "cmbUndeliverReason");
            // Two reasons are offered; index 1 is written as ReasonID 2.
            Assert.Equal(2, cmbReason.Items.Count);
            cmbReason.SelectedIndex = 1;

            // Yes answers the print prompt, after which one page is printed.
            using (PrintSettingsTests.Modals objBoxes = new PrintSettingsTests.Modals(DialogResult.Yes))
            {
                frmListing = Next<frmStopListing>(frm, "imgOK_Click");
                Assert.Equal(new[] { Resource("rptMarkUndeliveryMessageBox") }, objBoxes.Texts);
            }
            List<XmlElement> lstStop = Transactions(strData, "StopTransactions_2");
            Assert.Single(lstStop);
            // ID 5 is the undeliverable transaction; stop status 2 and the route's UndeliverStops
            // count of 1 follow from it, and column 5 of the listing shows the status text.
            Assert.Equal(new[] { "5", "21", "2" }, Values(lstStop[0], "ID", "StopID", "ReasonID"));
            Assert.Equal("2", new XMLParser().ReadXML(Path.Combine(strData, "Stops_2.xml"), "Stop", "Status", "Stop", "ID", "21"));
            Assert.Equal("1", new XMLParser().ReadXML(Path.Combine(strData, "Route_2.xml"), "Route", "UndeliverStops"));
            Assert.Equal(new[] { Resource("StatusUndeliverable") }, Column(PrintSettingsTests.Get<ListView>(frmListing, "lvwStops"), 5));

            string[] arrPages = objPrint.Pages("COM1");
            Assert.Single(arrPages);
            Assert.Contains("UNABLE TO DELIVER", arrPages[0]);
            Assert.Contains("Care Home Rozenhof", arrPages[0]);

            // Marked again twice through the menu, which sends nothing: one undeliverable
            // transaction waits in Work.
            for (int i = 0; i < 2; i++)
            {
                frm = Next<frmMarkUndeliverable>(frmListing, "imgUndeliverable_Click");
                PrintSettingsTests.Get<ComboBox>(frm, "cmbUndeliverReason").SelectedIndex = 0;
                frmListing = Next<frmStopListing>(frm, "mnuOK_Click");
            }
            // Two in all: the first mark and a single one for both menu marks, so a repeated mark
            // does not add a transaction.
            Assert.Equal(2, Transactions(strData, "StopTransactions_2").Count);
        }

        [Fact]
        public void EndingARouteWritesItsEndMileageAndASmallerOneIsRefused()
        {
            string strData = objPrint.Data("CardA", "DEV1");
            string strRoute = Path.Combine(strData, "Route_1.xml");
            // A known start mileage of 12510 is set before the screen opens, so the label and the
            // comparison below use it.
            new XMLParser().UpdateXML(strRoute, "Route", "Mileage", "12510");
            frmEndRoute frm = FromRouteSummary<frmEndRoute>(strData, "1", "1", "mnuEndRoute_Click");
            Assert.Equal("12510", PrintSettingsTests.Get<Label>(frm, "lblStartMileage").Text);
            TextBox txtEndMileage = PrintSettingsTests.Get<TextBox>(frm, "txtEndMileage");

            // 12400 is below the 12510 start: refused with the end-greater-than-start message,
            // status stays 1 and nothing is written.
            txtEndMileage.Text = "12400";
            using (PrintSettingsTests.Modals objBoxes = new PrintSettingsTests.Modals())
            {
                PrintSettingsTests.Click(frm, "imgOK_Click");
                Assert.Equal(new[] { Resource("lblResEndMileage") + Resource("vdrGreaterthan") + Resource("lblResStartMileage") }, objBoxes.Texts);
            }
            Assert.False(frm.IsDisposed);
            Assert.Equal("1", new XMLParser().ReadXML(strRoute, "Route", "Status"));
            Assert.Empty(Transactions(strData, "RouteTransactions_1"));

            // 12590 is accepted: an ID 2 transaction, route status 2, and both mileages copied to
            // Provision_1.xml.
            txtEndMileage.Text = "12590";
            Next<frmRouteSummary>(frm, "imgOK_Click");
            List<XmlElement> lstEnd = Transactions(strData, "RouteTransactions_1");
            Assert.Single(lstEnd);
            Assert.Equal(new[] { "2", "1", "12590" }, Values(lstEnd[0], "ID", "RouteID", "EndMileage"));
            Assert.Equal("2", new XMLParser().ReadXML(strRoute, "Route", "Status"));
            string strProvision = Path.Combine(strData, "Provision_1.xml");
            Assert.Equal(new[] { "12510", "12590" }, new[] { new XMLParser().ReadXML(strProvision, "Route", "StartMileage"), new XMLParser().ReadXML(strProvision, "Route", "EndMileage") });
        }
    }
}
