using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.PPCApp;
using Stubs.RouteServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The export (frmImportExportStatus with DATA_CODE 2) against the route web service
    /// stand-in started on a free port: DEV1 imported onto a storage card, transactions written
    /// and moved to Export by the program's own code, then sent.
    /// </summary>
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so the tests' cards and server data stay apart.
        /// </summary>
        private readonly string strRoot = Path.Combine(Path.GetTempPath(), "ExportTests_" + Guid.NewGuid().ToString("N"));
        private readonly string strSettings = UIUtil.ApplicationFileName(Path.Combine("Config", "Settings.xml"));
        /// <summary>
        /// Settings.xml as it was before the test, or null when it did not exist, so Dispose
        /// deletes it instead of restoring it.
        /// </summary>
        private readonly string strOldSettings;
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;
        private readonly RouteAssistantServer objServer;
        private readonly string strData;

        public ExportTests()
        {
            // Started first, because the settings written below need its Url, which carries the
            // free port.
            objServer = RouteServerTests.StartServer(strRoot);
            strOldSettings = File.Exists(strSettings) ? File.ReadAllText(strSettings) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(strSettings));
            File.WriteAllText(strSettings, "<Settings><MainSetting PlantID=\"100\" DeviceId=\"DEV1\" StorageLocation=\"SD Card\" LanguageName=\"ENGLISH\" LastReplicationDateTime=\"\" />"
                + "<WSSetting webserver=\"" + objServer.Url + "\" Timeout=\"1\" isDebug=\"N\" /></Settings>");
            Config.gvarStorageLocation = "SD Card";
            Config.gvarStorageCardPath = Path.Combine(strRoot, "Card");
            Config.gstrCurrentLanguage = "ENGLISH";
            UIUtil.LoadResourceData();
            // These Config values are statics shared by every test, so they are set here and reset
            // again in Dispose.
            Config.blnIsDebug = false;
            Config.blnSyncAllData = false;
            Config.blnEndRoute = false;
            Config.blnIsRouteFilesDeleted = false;
            Config.gvarROUTE_ID = "1";

            // The card's data folder, with the Work, Export and Done folders that the transfers
            // move files between.
            strData = Path.Combine(strRoot, "Card", "ABSXML_EU");
            foreach (string strFolder in new[] { "Work", "Export", "Done" })
                Directory.CreateDirectory(Path.Combine(strData, strFolder));
            WebService objWebService = new WebService();
            objWebService.FolderName = strData;
            objWebService.WSTimeOut = 20000;
            // Every test relies on this download having put Route_1.xml and the plant's files into
            // strData.
            Assert.Equal("OperationCompleted", objWebService.DownloadRouteData("100", "DEV1", "1.27", objServer.Url));
        }

        public void Dispose()
        {
            // Copied into a list first, because disposing a form takes it out of
            // Application.OpenForms while that collection is being enumerated.
            foreach (Form frmOpen in new ArrayList(Application.OpenForms))
                frmOpen.Dispose();
            objServer.Stop();
            if (strOldSettings == null)
                File.Delete(strSettings);
            else
                File.WriteAllText(strSettings, strOldSettings);
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            Config.DATA_CODE = 0;
            Config.blnSyncAllData = false;
            Config.blnEndRoute = false;
            Config.blnIsRouteFilesDeleted = false;
            Config.blnExpImpProcess_Running = false;
            // Removes the card and the server's data and upload folders together.
            Directory.Delete(strRoot, true);
        }

        private void Work(string strFile, string strFields, string strValues)
        {
            // Fields and values are tilde-separated lists in the same order, and the tests read
            // them back as attributes of a Transaction, as with StartMileage 12500.
            Assert.True(new XMLParser().WriteTransaction(Path.Combine(strData, "Work", strFile), strFields, strValues));
        }

        /// <summary>
        /// Route 1 started, stop 11 (signed, one delivery) and stop 12 (one delivery) visited.
        /// </summary>
        private void VisitTheStops()
        {
            Work("RouteTransactions_1.xml", "ID~RouteID~StartTime~StartMileage", "1~1~08:00~12500");
            foreach (string strStop in new[] { "11", "12" })
            {
                // Each stop adds an arrival and a departure to the one StopTransactions_1.xml,
                // which gives the four stop transactions checked after the export. Each stop also
                // gets its own delivery file, with ID 70 followed by the stop: 7011 or 7012.
                Work("StopTransactions_1.xml", "ID~StopID~ArrivalTime", "3~" + strStop + "~12/14/2026 08:" + strStop + ":00");
                Work("DeliveryTransactions_" + strStop + ".xml", "ID~Freq~Del~Pick", "70" + strStop + "~2~40~36");
                Work("StopTransactions_1.xml", "ID~StopID~DepartTime~VisitMinutes", "4~" + strStop + "~08:" + strStop + "~5");
            }
            // Only stop 11 is signed, and these bytes must come back unchanged as the server's
            // Stop_11.png.
            File.WriteAllBytes(Path.Combine(strData, "Work", "Stop_11.png"), new byte[] { 137, 80, 78, 71, 1, 2, 3 });
        }

        /// <summary>
        /// The status dialog's export, as its timer runs it once the dialog is shown.
        /// </summary>
        private string Export()
        {
            Config.DATA_CODE = 2;
            frmImportExportStatus frm = new frmImportExportStatus();
            frm.Show();
            // Calls the tick handler by name instead of waiting for the timer, then reads the
            // status text it left.
            PrintSettingsTests.Click(frm, "tmrImportExportStatus_Tick");
            return FormsTests.Get<TextBox>(frm, "lblStatus").Text;
        }

        private string Upload()
        {
            string[] arrUploads = Directory.GetDirectories(Path.Combine(strRoot, "data", "100", "DEV1", "upload"));
            // Exactly one upload folder is expected, because the server makes a new one for each
            // uploadData call.
            Assert.Single(arrUploads);
            return arrUploads[0];
        }

        private static XmlNodeList Transactions(string strFile)
        {
            XmlDocument xdSent = new XmlDocument();
            xdSent.Load(strFile);
            return xdSent.DocumentElement.SelectNodes("Transaction");
        }

        private string[] Names(string strFolder)
        {
            string[] arrNames = Array.ConvertAll(Directory.GetFiles(Path.Combine(strData, strFolder)), Path.GetFileName);
            Array.Sort(arrNames, StringComparer.Ordinal);
            return arrNames;
        }

        [Fact]
        public void DeviceScreenExportSendsTheDepartedStopsAndMovesTheFilesToDone()
        {
            VisitTheStops();
            foreach (string strStop in new[] { "11", "12" })
            {
                Config.gvarCustID = strStop;
                Assert.True(new DataTransfer().DepartStop_Transfer(false));
            }
            // Route, stops, the two delivery files and the signature.
            Assert.Equal(5, Names("Export").Length);

            Config.blnSyncAllData = true;
            Assert.Contains(Config.gvardrResource["ImportExportStatusSucessLaundryReturns"].ToString(), Export());

            Assert.True(Config.blnIsExportSuccess);
            string strUpload = Upload();
            Assert.Equal("12500", ((XmlElement)Transactions(Path.Combine(strUpload, "Route.xml"))[0]).GetAttribute("StartMileage"));
            Assert.Equal(4, Transactions(Path.Combine(strUpload, "Stops.xml")).Count);
            // the two stops' delivery files go as one document
            XmlNodeList xnlDeliveries = Transactions(Path.Combine(strUpload, "Delivery.xml"));
            Assert.Equal(new[] { "7011", "7012" }, new[] { ((XmlElement)xnlDeliveries[0]).GetAttribute("ID"), ((XmlElement)xnlDeliveries[1]).GetAttribute("ID") });
            Assert.Equal(new byte[] { 137, 80, 78, 71, 1, 2, 3 }, File.ReadAllBytes(Path.Combine(strUpload, "Stop_11.png")));

            Assert.Empty(Names("Export"));
            // File names in Done carry a suffix after a final underscore, so only the part up to
            // and including that underscore is compared; for the signature that is Stop_11_.
            Assert.Equal(new[] { "DeliveryTransactions_11_", "DeliveryTransactions_12_", "RouteTransactions_1_", "StopTransactions_1_", "Stop_11_" },
                Array.ConvertAll(Names("Done"), s => s.Substring(0, s.LastIndexOf('_') + 1)));
            // The route was not ended, so its imported file stays on the card.
            Assert.True(File.Exists(Path.Combine(strData, "Route_1.xml")));
        }

        [Fact]
        public void StopDepartedTwiceBeforeASyncSendsBothVisits()
        {
            VisitTheStops();
            Config.gvarCustID = "11";
            Assert.True(new DataTransfer().DepartStop_Transfer(false));
            // back at the stop a second later: another delivery and another signature
            string strStamp = Utilities.DateTimeString(true);
            // Waits for the stamp to change, so the second departure is stamped differently from
            // the first and its signature lands in Done as a second file.
            while (Utilities.DateTimeString(true) == strStamp)
                System.Threading.Thread.Sleep(50);
            Work("DeliveryTransactions_11.xml", "ID~Freq~Del~Pick", "7111~2~5~0");
            File.WriteAllBytes(Path.Combine(strData, "Work", "Stop_11.png"), new byte[] { 137, 80, 78, 71, 4 });
            Assert.True(new DataTransfer().DepartStop_Transfer(false));
            // The second departure also moved stop 11's new delivery file out of Work.
            Assert.Empty(Directory.GetFiles(Path.Combine(strData, "Work"), "DeliveryTransactions_11*"));

            Config.blnSyncAllData = true;
            Assert.Contains(Config.gvardrResource["ImportExportStatusSucessLaundryReturns"].ToString(), Export());

            XmlNodeList xnlDeliveries = Transactions(Path.Combine(Upload(), "Delivery.xml"));
            // Both visits of stop 11 are sent, 7011 and then 7111; stop 12 was never departed in
            // this test, so 7012 is not sent.
            Assert.Equal(new[] { "7011", "7111" }, new[] { ((XmlElement)xnlDeliveries[0]).GetAttribute("ID"), ((XmlElement)xnlDeliveries[1]).GetAttribute("ID") });
            Assert.Empty(Names("Export"));
            Assert.Equal(2, Array.FindAll(Names("Done"), s => s.StartsWith("Stop_11_")).Length);
        }

        [Fact]
        public void EndedRouteIsSentAndItsFilesAreDeleted()
        {
            VisitTheStops();
            Work("RouteTransactions_1.xml", "ID~RouteID~EndTime~EndMileage", "2~1~09:00~12540");
            Assert.True(new XMLParser().UpdateXML(Path.Combine(strData, "Route_1.xml"), "Route", "Status", "2"));
            Config.gvarCustID = "12";
            Assert.True(new DataTransfer().EndRoute_Transfer(true));

            Config.blnEndRoute = true;
            Export();

            // The end transaction is the second one in Route.xml, after the start that
            // VisitTheStops wrote.
            Assert.Equal("12540", ((XmlElement)Transactions(Path.Combine(Upload(), "Route.xml"))[1]).GetAttribute("EndMileage"));
            Assert.Empty(Names("Export"));
            // only the plant's files stay
            Assert.True(Config.blnIsRouteFilesDeleted);
            // Names(".") lists only files directly in strData, not the Work, Export and Done
            // folders, so every route file that the constructor's download put there must be gone.
            Assert.Equal(new[] { "AdjReason.xml", "Config.xml", "ContactCategory.xml", "Provisiongroup.xml" }, Names("."));
        }

        [Fact]
        public void RefusedUploadLeavesTheFilesInExport()
        {
            // The server has no DEV9 folder, so its uploadData answers N; the constructor's
            // download already ran as DEV1.
            File.WriteAllText(strSettings, File.ReadAllText(strSettings).Replace("DEV1", "DEV9"));
            VisitTheStops();
            Config.gvarCustID = "11";
            Assert.True(new DataTransfer().DepartStop_Transfer(false));

            Config.blnSyncAllData = true;
            // The failure text is followed by the server's answer, N.
            Assert.Contains(Config.gvardrResource["ImportExportStatusLaundryReturns"].ToString() + "N", Export());

            Assert.False(Config.blnIsExportSuccess);
            // Route, stops, stop 11's delivery and its signature all stay for a later export.
            Assert.Equal(4, Names("Export").Length);
            Assert.Empty(Names("Done"));
        }
    }
}
