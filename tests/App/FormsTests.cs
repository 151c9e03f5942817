/*
 * Builds a throwaway storage card in the temp folder with two route files and a stop file for
 * route 2, then points the static Config at it and loads the English resources. It then drives the
 * route summary, stop listing, stop screen and speed-word list the way a user would. The forms'
 * private controls and handlers are reached through the reflection helpers Get and Call, so a
 * renamed field or handler breaks these tests at run time, not at compile time. Config is static
 * and shared by every form and test, so the constructor sets what the forms read, and Dispose
 * closes every open form and restores the card settings before deleting the folder.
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
    /// The route summary, stop listing, stop screen and speed-word list on a small data folder
    /// (a storage card in a temporary folder), with the English language file.
    /// </summary>
    public class FormsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own uniquely named
        /// card folder.
        /// </summary>
        private readonly string strCard = Path.Combine(Path.GetTempPath(), "FormsTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The previous storage settings are kept so Dispose can hand the static Config back
        /// unchanged to other test classes.
        /// </summary>
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;

        public FormsTests()
        {
            // The stop screen writes arrivals into Work and moves departed stops into Export, so
            // both folders must exist before any form runs.
            Directory.CreateDirectory(Path.Combine(strCard, "ABSXML_EU", "Work"));
            Directory.CreateDirectory(Path.Combine(strCard, "ABSXML_EU", "Export"));
            Config.gvarStorageLocation = "SD Card";
            Config.gvarStorageCardPath = strCard;
            Config.gstrCurrentLanguage = "ENGLISH";
            // Fills Config.gvardrResource, whose texts the listing assertions compare against; it
            // runs after the language is set so that the English file is the one read.
            UIUtil.LoadResourceData();
            // Cleared so that no stop table left by an earlier test is taken for route 2's.
            Config.gvardtStop = null;
            Config.blnAutoSyncStop = false;
            Config.gvarLaundryType = string.Empty;
            // Route 1 has status 0 and route 2 has status 1; the summary shows route 2 as in
            // progress, and only route 2 may be ended.
            Data("Route_1.xml", "<Route Date=\"12/14/2026\" Number=\"1\" Desc=\"North\" Mileage=\"100\" Status=\"0\" VisitedStops=\"0\" />");
            Data("Route_2.xml", "<Route Date=\"12/15/2026\" Number=\"2\" Desc=\"South\" Mileage=\"200\" Status=\"1\" VisitedStops=\"0\" />");
            // Stop 11 has number 10, status 1 and type 1; stop 12 has number 9, no status and type
            // 3, so in number order stop 12 comes first.
            Data("Stops_2.xml", "<Stops>"
                + Stop("11", "10", "Hotel Aurora", "1", "1")
                + Stop("12", "9", "Bakery Smit", "", "3")
                + "</Stops>");
        }

        public void Dispose()
        {
            // OpenForms is copied first because disposing a form removes it from that collection,
            // which would break the enumeration.
            foreach (Form frmOpen in new System.Collections.ArrayList(Application.OpenForms))
                frmOpen.Dispose();
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            Config.gvardtStop = null;
            Directory.Delete(strCard, true);
        }

        /// <summary>
        /// Builds one Stop element with a single contact person and call. The customer ID is "C"
        /// plus the stop ID and the customer number is "N" plus it, so stop 11 yields CustID C11
        /// and CustNr N11, which the stop-state test expects in gvarStopCustomerID and gvarCustNr.
        /// </summary>
        private static string Stop(string strID, string strNumber, string strName, string strStatus, string strType)
        {
            return "<Stop ID=\"" + strID + "\" Number=\"" + strNumber + "\" CustID=\"C" + strID + "\" CustNr=\"N" + strID
                + "\" CustName=\"" + strName + "\" Addr1=\"Street " + strID + "\" Addr2=\"\" Zip=\"1000\" City=\"Town\" SignatureReq=\"N\" StopType=\""
                + strType + "\" Status=\"" + strStatus + "\"><ContactPersons><ContactPerson Number=\"1\" Name=\"A\" Function=\"B\" /></ContactPersons>"
                + "<Calls><Call ID=\"1\" /></Calls></Stop>";
        }

        private void Data(string strName, string strXml)
        {
            File.WriteAllText(Path.Combine(strCard, "ABSXML_EU", strName), strXml);
        }

        /// <summary>
        /// GetField returns null when no non-public instance field has that name, so a wrong name
        /// ends in a NullReferenceException, and a field of another type fails the cast.
        /// </summary>
        internal static T Get<T>(object objForm, string strField)
        {
            return (T)objForm.GetType().GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm);
        }

        /// <summary>
        /// A method with parameters is treated as an event handler and gets the form as sender and
        /// empty event args; a parameterless method gets none, and its return value is passed back.
        /// </summary>
        internal static object Call(object objForm, string strMethod)
        {
            MethodInfo method = objForm.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance);
            return method.Invoke(objForm, method.GetParameters().Length == 0 ? null : new object[] { objForm, EventArgs.Empty });
        }

        private XmlNodeList Transactions(string strFolder, string strPattern)
        {
            XmlDocument doc = new XmlDocument();
            // Takes the first file matching the pattern, so each pattern must match exactly one
            // file, such as the export whose name carries a suffix after the route number.
            doc.Load(Directory.GetFiles(Path.Combine(strCard, "ABSXML_EU", strFolder), strPattern)[0]);
            return doc.DocumentElement.SelectNodes("Transaction");
        }

        [Fact]
        public void RouteSummaryListsTheRoutesAndChoosingOneSetsTheRouteState()
        {
            frmRouteSummary frm = new frmRouteSummary();
            // Showing the form raises its Load, which fills the lists read below.
            frm.Show();
            ListView lvwRoutes = Get<ListView>(frm, "lvwRoutes");
            Assert.Equal(2, lvwRoutes.Items.Count);

            // The row order is not asserted, so route 2's row is picked by its number.
            ListViewItem lvwItem = lvwRoutes.Items[0].Text == "2" ? lvwRoutes.Items[0] : lvwRoutes.Items[1];
            Assert.Equal(new[] { "2", "2", "South", "12/15/2026", "In progress" },
                new[] { lvwItem.Text, lvwItem.SubItems[1].Text, lvwItem.SubItems[2].Text, lvwItem.SubItems[3].Text, lvwItem.SubItems[4].Text });

            // Selecting the row runs the selection handler, which sets the route state: the sort
            // key is number and description ("2 South"), and the stop table holds route 2's two
            // stops.
            lvwItem.Selected = true;
            Assert.Equal("2", Config.gvarROUTE_ID);
            Assert.Equal(new DateTime(2026, 12, 15), Config.gvarROUTE_DATE);
            Assert.Equal("2 South", Config.gvarSortStop);
            Assert.Equal(2, Config.gvardtStop.Rows.Count);
            // A route in progress can be ended; one not started cannot.
            Assert.True(Get<MenuItem>(frm, "mnuEndRoute").Enabled);
            (lvwRoutes.Items[0] == lvwItem ? lvwRoutes.Items[1] : lvwRoutes.Items[0]).Selected = true;
            // Selecting the route that has not started replaces the route state and disables
            // ending.
            Assert.Equal("1", Config.gvarROUTE_ID);
            Assert.False(Get<MenuItem>(frm, "mnuEndRoute").Enabled);
        }

        [Fact]
        public void StopListingShowsTheStopsInNumberOrderAndChoosingOneSetsTheStopState()
        {
            // The route ID must be set before the listing opens, because it decides which Stops
            // file the listing reads.
            Config.gvarROUTE_ID = "2";
            frmStopListing frm = new frmStopListing();
            frm.Show();
            ListView lvwStops = Get<ListView>(frm, "lvwStops");
            // Stop 12 (number 9) is listed before stop 11 (number 10).
            Assert.Equal(new[] { "12", "11" }, new[] { lvwStops.Items[0].Text, lvwStops.Items[1].Text });
            // Status 1 of stop 11 shows as the done text, and type 3 of stop 12 shows as the
            // pickup-delivery text.
            Assert.Equal(Config.gvardrResource["StatusDone"].ToString(), lvwStops.Items[1].SubItems[5].Text);
            Assert.Equal(Config.gvardrResource["cnstPickupDelivery"].ToString(), lvwStops.Items[0].SubItems[6].Text);

            lvwStops.Items[1].Selected = true;
            // SetStopState takes no arguments and returns true after copying the chosen stop's
            // fields into Config.
            Assert.True((bool)Call(frm, "SetStopState"));
            Assert.Equal(new[] { "11", "Hotel Aurora", "N11", "N11", "C11" },
                new[] { Config.gvarCustID, Config.gvarCustName, Config.gvarCustNr, Config.gvarCustNumber, Config.gvarStopCustomerID });
        }

        [Fact]
        public void ArrivingWritesTheArrivalAndDepartingExportsTheStopAndMarksItDone()
        {
            // The stop screen takes its stop from Config, as the listing would leave it; stop 12
            // starts with no status.
            Config.gvarROUTE_ID = "2";
            Config.gvarCustID = "12";
            Config.gvarCustName = "Bakery Smit";
            frmStopScreen frm = new frmStopScreen();
            frm.Show();
            // Departure stays disabled until an arrival is recorded.
            Assert.False(Get<MenuItem>(frm, "mnuDeparted").Enabled);

            Call(frm, "imgArrived_Click");
            XmlElement arrival = (XmlElement)Transactions("Work", "StopTransactions_2.xml")[0];
            // The arrival is one Transaction with ID 3 in the route's Work file, carrying the stop
            // ID and an arrival time that is parsed with Config.commCulture and must fall within
            // the last minute.
            Assert.Equal("3", arrival.GetAttribute("ID"));
            Assert.Equal("12", arrival.GetAttribute("StopID"));
            Assert.InRange(Convert.ToDateTime(arrival.GetAttribute("ArrivalTime"), Config.commCulture), DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.True(Get<MenuItem>(frm, "mnuDeparted").Enabled);

            Call(frm, "imgDeparted_Click");
            // Departing moves the stop's transactions into an Export file named with a suffix
            // after the route number: the arrival (3) followed by the departure (4).
            XmlNodeList exported = Transactions("Export", "StopTransactions_2_*.xml");
            Assert.Equal(new[] { "3", "4" }, new[] { ((XmlElement)exported[0]).GetAttribute("ID"), ((XmlElement)exported[1]).GetAttribute("ID") });
            // The stop's transactions left Work (the emptied file is removed).
            Assert.False(File.Exists(Path.Combine(strCard, "ABSXML_EU", "Work", "StopTransactions_2.xml")));
            // The stop's Status becomes 1 both in Stops_2.xml and in the in-memory stop table, and
            // the screen closes.
            Assert.Equal("1", new XMLParser().ReadXML(Path.Combine(strCard, "ABSXML_EU", "Stops_2.xml"), "Stop", "Status", "Stop", "ID", "12"));
            Assert.Equal("1", Config.gvardtStop.Select("ID=12")[0]["Status"]);
            Assert.True(frm.IsDisposed);
        }

        [Fact]
        public void SpeedWordPickComesBackAndCancelGivesEmpty()
        {
            frmListOfSpeedwords frm = new frmListOfSpeedwords();
            frm.Show();
            ListView lvwSpeedWords = Get<ListView>(frm, "lvwSpeedWords");
            Assert.True(lvwSpeedWords.Items.Count > 1);
            lvwSpeedWords.Items[1].Selected = true;
            Call(frm, "imgOK_Click");
            Assert.Equal(lvwSpeedWords.Items[1].Text, Config.gvarSpeedWords);

            Config.gvarSpeedWords = null;
            frm = new frmListOfSpeedwords();
            frm.Show();
            Call(frm, "imgCancel_Click");
            Assert.Equal(string.Empty, Config.gvarSpeedWords);
        }
    }
}
