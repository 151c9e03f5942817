using System;
using System.Collections;
using System.Collections.Generic;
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
    /// Printing (the stop's documents, the route's reports, the provision list) to the printer
    /// stand-in, the settings screen and the about screen, on the route web service stand-in's
    /// data for plant 100 copied to a storage card, as an import writes it.
    /// </summary>
    public class PrintSettingsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own folder tree; Dispose deletes the whole
        /// tree.
        /// </summary>
        private readonly string strRoot = Path.Combine(Path.GetTempPath(), "PrintSettingsTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The same Config\Settings.xml that CommDevice.Init reads for the printer port, so this
        /// file decides which .prn file gets the pages.
        /// </summary>
        private readonly string strSettings = UIUtil.ApplicationFileName(Path.Combine("Config", "Settings.xml"));
        /// <summary>
        /// Null means no settings file existed before the test, and Dispose then deletes the file
        /// instead of writing it back.
        /// </summary>
        private readonly string strOldSettings;
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values from before
        /// the constructor overwrites them.
        /// </summary>
        private readonly string strOldPrinter = Environment.GetEnvironmentVariable(CommDevice.PRINTER_DIR_VARIABLE);
        private readonly string strOldCards = Environment.GetEnvironmentVariable(StorageCard.STORAGECARDS_VARIABLE);
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;
        private readonly bool blnOldWinCE = Constants.isWINCE;
        private readonly bool blnOldKeyboard = Constants.OnScreenKeyBoard;

        public PrintSettingsTests()
        {
            // as frmStartScreen.Main sets it off the device
            Constants.isWINCE = false;
            // Read before WriteSettings overwrites the file a few lines below; reversing the two
            // steps would save the test's own settings as the "old" ones.
            strOldSettings = File.Exists(strSettings) ? File.ReadAllText(strSettings) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(strSettings));
            Directory.CreateDirectory(Path.Combine(strRoot, "Printer"));
            // CommDevice.Init appends to <Device>.prn in this folder, and Pages reads it from the
            // same folder.
            Environment.SetEnvironmentVariable(CommDevice.PRINTER_DIR_VARIABLE, Path.Combine(strRoot, "Printer"));
            // The Cards folder is not created here, so StorageCard reports no card until Data
            // creates one under it.
            Environment.SetEnvironmentVariable(StorageCard.STORAGECARDS_VARIABLE, Path.Combine(strRoot, "Cards"));
            // The default card, device and port: CardA, DEV1 and COM1, which most tests read back
            // with Pages("COM1").
            WriteSettings("CardA", "DEV1", "COM1");
            Config.gvarStorageLocation = "CardA";
            // Points at the same card folder that Data("CardA", ...) fills.
            Config.gvarStorageCardPath = Path.Combine(strRoot, "Cards", "CardA");
            Config.gstrCurrentLanguage = "ENGLISH";
            // Runs after the language is set; the tests compare message box texts against
            // Config.gvardrResource entries.
            UIUtil.LoadResourceData();
            // Clears the stop, laundry type and report data, so a value set by one test does not
            // carry into the next.
            Config.gvardtStop = null;
            Config.gvarLaundryType = string.Empty;
            Config.blnIsDebug = false;
            PELSANIAReports.objDSStop = null;
        }

        public void Dispose()
        {
            // Disposing a form removes it from Application.OpenForms, so the loop walks an
            // ArrayList copy instead of the live collection.
            foreach (Form frmOpen in new ArrayList(Application.OpenForms))
                frmOpen.Dispose();
            if (strOldSettings == null)
                File.Delete(strSettings);
            else
                File.WriteAllText(strSettings, strOldSettings);
            // Setting a variable to null removes it, so a variable that was unset before the test
            // is unset again.
            Environment.SetEnvironmentVariable(CommDevice.PRINTER_DIR_VARIABLE, strOldPrinter);
            Environment.SetEnvironmentVariable(StorageCard.STORAGECARDS_VARIABLE, strOldCards);
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            Constants.isWINCE = blnOldWinCE;
            Constants.OnScreenKeyBoard = blnOldKeyboard;
            Config.gvardtStop = null;
            Config.gvarLaundryType = string.Empty;
            PELSANIAReports.objDSStop = null;
            // Recursive delete of the printer output and all card folders. It runs last, after the
            // forms that used them are disposed.
            Directory.Delete(strRoot, true);
        }

        /// <summary>
        /// Writes exactly one MainSetting, WSSetting and PrinterSetting. The test for long delivery
        /// notes edits the literal text PageLength="72", so that attribute text must stay exactly
        /// as written.
        /// </summary>
        private void WriteSettings(string strLocation, string strDevice, string strPrinter)
        {
            File.WriteAllText(strSettings, "<Settings><MainSetting PlantID=\"100\" DeviceId=\"" + strDevice + "\" StorageLocation=\"" + strLocation
                + "\" LanguageName=\"ENGLISH\" OnScreenKeyboard=\"N\" LastReplicationDateTime=\"\" /><WSSetting webserver=\"http://127.0.0.1:8080/absrouteassistant/PELSANIARouteAssistant\" Timeout=\"15\" isDebug=\"N\" />"
                + "<PrinterSetting Device=\"" + strPrinter + "\" PageLength=\"72\" PageStart=\"0\" BottomMargin=\"0\" LeftMargin=\"0\" TopLineFeeds=\"0\" UseDSR=\"N\" /></Settings>");
        }

        /// <summary>
        /// The files an import of the device writes (the plant's, then the device's own) on the
        /// card, in its ABSXML_EU folder with the Work, Export and Done folders.
        /// </summary>
        internal string Data(string strCard, string strDevice)
        {
            // Goes up three folders from the test assembly to the shipped route server data for
            // plant 100, the PlantID the settings give. Plant files sit in that folder and each
            // device's files sit in a sub-folder named by the device.
            string strShipped = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(PrintSettingsTests).Assembly.Location), "../../../stubs/RouteServer/data/100"));
            string strData = Path.Combine(strRoot, "Cards", strCard, "ABSXML_EU");
            foreach (string strFolder in new[] { "Work", "Export", "Done" })
                Directory.CreateDirectory(Path.Combine(strData, strFolder));
            // The plant's files are copied first and the device's files second, both with
            // overwrite, so a device file with the same name as a plant file wins. Calling Data
            // again for another device lays that device's files over the earlier ones.
            foreach (string strFile in Directory.GetFiles(strShipped))
                File.Copy(strFile, Path.Combine(strData, Path.GetFileName(strFile)), true);
            foreach (string strFile in Directory.GetFiles(Path.Combine(strShipped, strDevice)))
                File.Copy(strFile, Path.Combine(strData, Path.GetFileName(strFile)), true);
            // The card's ABSXML_EU folder, which the tests then read from or write into.
            return strData;
        }

        /// <summary>
        /// Sets the route and stop globals that the forms read. The fixed route date keeps each run
        /// independent of the current date.
        /// </summary>
        private void Stop(string strRoute, string strStop, string strName)
        {
            Config.gvarROUTE_ID = strRoute;
            Config.gvarROUTE_DATE = new DateTime(2026, 12, 14);
            Config.gvarCustID = strStop;
            Config.gvarCustName = strName;
        }

        /// <summary>
        /// The pages the printer received on the port, each ended by a form feed.
        /// </summary>
        internal string[] Pages(string strPort)
        {
            // The same path CommDevice.Init builds: the printer folder plus the port name plus
            // ".prn".
            string strFile = Path.Combine(strRoot, "Printer", strPort + ".prn");
            // No file means nothing was sent on that port since the last read.
            if (!File.Exists(strFile))
                return new string[0];
            string strText = File.ReadAllText(strFile);
            // CommDevice opens the file in Append mode, so deleting it here is what lets each call
            // return only the pages printed since the previous call.
            File.Delete(strFile);
            // Cutting at the last form feed drops text after it and avoids an empty last entry.
            // Example: "A\fB\f" becomes "A\fB", which splits into the two pages "A" and "B".
            return strText.Substring(0, strText.LastIndexOf('\f')).Split('\f');
        }

        internal static T Get<T>(object objForm, string strField)
        {
            // Looks only for non-public instance fields of the form's own type, so the name must
            // match the private field exactly, case included.
            return (T)objForm.GetType().GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm);
        }

        internal static void Click(object objForm, string strHandler)
        {
            // Calls the handler on this thread, with the form as sender and EventArgs.Empty, as a
            // click would. A handler that opens a modal dialog does not return until the dialog
            // closes, which is why Modals exists.
            objForm.GetType().GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objForm, new object[] { objForm, EventArgs.Empty });
        }

        /// <summary>
        /// Answers the modal windows the program opens while a handler runs (a timer ticking in
        /// the window's own message loop): a message box with the next of the given buttons,
        /// keeping its text; another window is closed, keeping its name and its labels' texts.
        /// </summary>
        internal sealed class Modals : IDisposable
        {
            /// <summary>
            /// Holds the texts in the order the dialogs were answered.
            /// </summary>
            public readonly List<string> Texts = new List<string>();
            /// <summary>
            /// When the queue is empty, each further message box is answered with OK.
            /// </summary>
            private readonly Queue<DialogResult> answers;
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread from whichever message loop is running.
            /// That includes the nested loop a modal dialog runs, so it can answer a dialog while
            /// Click is still blocked.
            /// </summary>
            private readonly Timer tmrAnswer = new Timer();

            public Modals(params DialogResult[] arrAnswers)
            {
                answers = new Queue<DialogResult>(arrAnswers);
                tmrAnswer.Interval = 50;
                tmrAnswer.Tick += delegate
                {
                    // Setting DialogResult closes forms, which changes OpenForms, so the loop
                    // walks a copy.
                    foreach (Form frmModal in new ArrayList(Application.OpenForms))
                    {
                        // Skips the forms the test opened itself, which are not modal. It also
                        // skips dialogs already answered but not yet closed, so a later tick does
                        // not record them twice.
                        if (!frmModal.Visible || !frmModal.Modal || frmModal.DialogResult != DialogResult.None)
                            continue;
                        // MessageBoxForm and its msgbox_text field are how Mono's Windows Forms
                        // builds a MessageBox, so a message box's text is read through this
                        // private field.
                        if (frmModal.GetType().Name == "MessageBoxForm")
                        {
                            Texts.Add((string)frmModal.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmModal));
                            // Setting DialogResult on a modal form closes it and makes ShowDialog
                            // return that value to the program.
                            frmModal.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                        }
                        else
                        {
                            string strText = frmModal.Name;
                            // Only labels one level down, inside the form's child controls, are
                            // collected. A label placed directly on the form is not included in
                            // the text.
                            foreach (Control ctlChild in frmModal.Controls)
                                foreach (Control ctlLabel in ctlChild.Controls)
                                    if (ctlLabel is Label)
                                        strText += "|" + ctlLabel.Text;
                            Texts.Add(strText);
                            frmModal.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                // The timer starts in the constructor, so a Modals must be created before the
                // Click that opens the dialog. Once it is disposed, dialogs are no longer
                // answered.
                tmrAnswer.Start();
            }

            public void Dispose()
            {
                tmrAnswer.Dispose();
            }
        }

        [Fact]
        public void PrintDocumentsPrintTheStopAndPlantValuesAndAMissingTemplateIsSaid()
        {
            Data("CardA", "DEV1");
            Stop("1", "11", "Hotel De Linde");
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.PrintDocument);
            frm.Show();
            ListBox lstPrintDocument = Get<ListBox>(frm, "lstPrintDocument");

            // This order must follow the order of the entries in lstPrintDocument, because each
            // title is chosen by its index.
            string[] arrTitles = { "CONTRACT AMENDMENT", "DAMAGED ITEMS", "LOST ITEMS" };
            for (int i = 0; i < arrTitles.Length; i++)
            {
                lstPrintDocument.SelectedIndex = i;
                Click(frm, "imgPrint_Click");
                // Pages deletes the file, so each pass of the loop sees only its own single page.
                string[] arrPages = Pages("COM1");
                Assert.Single(arrPages);
                Assert.StartsWith(arrTitles[i] + "\r\nPlant Ridderkerk & Co ", arrPages[0]);
                Assert.Contains("Customer Hotel De Linde ", arrPages[0]);
                Assert.Contains("Number   1001\r\n", arrPages[0]);
                Assert.Contains("Address  Lindelaan 4 ", arrPages[0]);
                Assert.Contains("         2981 CD      Ridderkerk ", arrPages[0]);
                Assert.Contains("Route 1\r\n", arrPages[0]);
            }

            // The list still has index 2 selected, the last document printed, so the next Click
            // prints that document, now without its template. The try/finally puts the template
            // back in the program folder even if an assert fails, because other tests use it.
            string strTemplate = UIUtil.ApplicationFileName(Path.Combine("Templates", "LostItems.txt"));
            File.Move(strTemplate, strTemplate + ".away");
            try
            {
                using (Modals objBoxes = new Modals())
                {
                    Click(frm, "imgPrint_Click");
                    Assert.Equal(new[] { Config.gvardrResource["vldNoTemplateFileExists"].ToString() }, objBoxes.Texts);
                }
                // The missing template is reported with a message box, and nothing reaches the
                // port.
                Assert.Empty(Pages("COM1"));
            }
            finally
            {
                File.Move(strTemplate + ".away", strTemplate);
            }
        }

        [Fact]
        public void RouteListAndPutUpListPrintTheRoutesStopsAndLines()
        {
            Data("CardA", "DEV1");
            // With no route or stop chosen, the route selection screen lists the routes; the test
            // then selects the first one.
            Config.gvarROUTE_ID = string.Empty;
            Config.gvarCustID = string.Empty;
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.RouteSelectionScreen);
            frm.Show();
            Get<ListView>(frm, "lvwRoutes").Items[0].Selected = true;

            Click(frm, "mnuRouteList_Click");
            string[] arrPages = Pages("COM1");
            Assert.Single(arrPages);
            Assert.StartsWith("ROUTE LIST ", arrPages[0]);
            // Columns are padded with spaces and the address is cut at the column width:
            // "Lindelaan 4 2981 CD Rid" ends in the middle of the town name.
            Assert.Matches(@"\r\n1 +1001 +Hotel De Linde +Lindelaan 4 2981 CD Rid\r\n2 +1002 +Garage Verhoef +Industrieweg 8 2983 EF \r\n", arrPages[0]);

            Click(frm, "mnuRoutePutUpList_Click");
            arrPages = Pages("COM1");
            Assert.Single(arrPages);
            Assert.Contains("Route 1 Week 50 Monday\r\nDriver Jan de Vries ", arrPages[0]);
            Assert.Contains("Device DEV1\r\n", arrPages[0]);
            // the lines of both stops, by stop and note
            Assert.Matches(@"\r\n1 +700011 +KJ01 +Chef jacket +1 +10\r\n1 +700011 +SC02 +Apron +1 +15\r\n", arrPages[0]);
            // The second stop's line with 0 and 2 still appears, so a line whose first figure is
            // zero is still printed.
            Assert.Matches(@"\r\n2 +700021 +MT01 +Floor mat +0 +2\r\n", arrPages[0]);
        }

        [Fact]
        public void DeliveryNotePrintsOnePagePerNoteOfTheStop()
        {
            Data("CardA", "DEV1");
            Stop("1", "11", "Hotel De Linde");
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
            frm.Show();

            // The stop has two delivery notes, and each one ends with a form feed, so Pages
            // returns two entries.
            Click(frm, "mnuDeliveryNote_Click");
            string[] arrPages = Pages("COM1");
            Assert.Equal(2, arrPages.Length);
            Assert.StartsWith("DELIVERY NOTE 700011\r\nPlant Ridderkerk & Co ", arrPages[0]);
            Assert.Contains("\r\nHotel De Linde ", arrPages[0]);
            Assert.Contains("Department     Kitchen\r\nCons. point    Kitchen store\r\n", arrPages[0]);
            Assert.Matches(@"\r\nKJ01 +Chef jacket +L +10 +8\r\nSC02 +Apron +M +15 +15\r\n", arrPages[0]);
            Assert.StartsWith("DELIVERY NOTE 700012\r\n", arrPages[1]);
            Assert.Matches(@"\r\nBS01 +Bed sheet +200x260 +40 +36\r\n", arrPages[1]);

            // the next stop's documents, on another route, hold that stop's values
            Data("CardA", "DEV2");
            Stop("2", "21", "Care Home Rozenhof");
            Form frmDocuments = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.PrintDocument);
            frmDocuments.Show();
            Click(frmDocuments, "imgPrint_Click");
            Assert.Contains("Customer Care Home Rozenhof ", Pages("COM1")[0]);
        }

        [Fact]
        public void DeliveryNoteLongerThanAPageIsPrintedOverSeveralPages()
        {
            Data("CardA", "DEV1");
            // A page length of 7 lines is far shorter than one note, so each note has to break
            // over several pages.
            File.WriteAllText(strSettings, File.ReadAllText(strSettings).Replace("PageLength=\"72\"", "PageLength=\"7\""));
            Stop("1", "11", "Hotel De Linde");
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
            frm.Show();

            // No box is expected while printing; Modals is there to record one and keep the
            // handler from blocking if a box appears.
            using (Modals objBoxes = new Modals())
            {
                Click(frm, "mnuDeliveryNote_Click");
                Assert.Empty(objBoxes.Texts);
            }
            string[] arrPages = Pages("COM1");
            Assert.True(arrPages.Length > 2);
            Assert.StartsWith("DELIVERY NOTE 700011\r\n", arrPages[0]);
            // The pages are joined because where a page break falls decides which page holds this
            // line.
            Assert.Matches(@"BS01 +Bed sheet +200x260 +40 +36\r\n", string.Join("", arrPages));
        }

        [Fact]
        public void EndingABdeRouteOffersTheProvisionListAndPrintsItsGroups()
        {
            string strData = Data("CardA", "DEV2");
            // Port COM2 sends this test's pages to COM2.prn instead of the default COM1.prn.
            WriteSettings("CardA", "DEV2", "COM2");
            Config.gvarLaundryType = "BDE";
            Config.blnAutoSyncRoute = false;
            Stop("2", string.Empty, string.Empty);
            // Changes the Status attribute of the Route element in the card's Route_2.xml.
            new XMLParser().UpdateXML(Path.Combine(strData, "Route_2.xml"), "Route", "Status", "1");
            // the groups the deliveries of the route add up (frmProductSelectionStop.ProvisionaGroupRpt)
            string strProvision = UIUtil.FileName(@"ABSXML_EU\Provision_2.xml");
            // Three rows, with group 1 written twice: the printout should add them to 20 + 12 = 32
            // for group 1 and 50 for group 2, a total of 82. The value 48200 comes back as the
            // start mileage.
            new XMLParser().WriteProvisionalReport(strProvision, "48200", string.Empty, "pgID~pGDESC~QTY", "1~Workwear~20");
            new XMLParser().WriteProvisionalReport(strProvision, "48200", string.Empty, "pgID~pGDESC~QTY", "2~Flat linen~50");
            new XMLParser().WriteProvisionalReport(strProvision, "48200", string.Empty, "pgID~pGDESC~QTY", "1~Workwear~12");
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.EndRouteScreen);
            frm.Show();
            // The end mileage 48262.5 less the start 48200 should print as a total distance of
            // 62.5.
            Get<TextBox>(frm, "txtEndMileage").Text = "48262.5";

            // The first message box, the offer to print the provision report, is answered Yes so
            // that printing goes ahead.
            using (Modals objBoxes = new Modals(DialogResult.Yes))
            {
                Click(frm, "imgOK_Click");
                Assert.Equal(new[] { Config.gvardrResource["rptProvisionReportMessageBox"].ToString() }, objBoxes.Texts);
            }
            string[] arrPages = Pages("COM2");
            Assert.Single(arrPages);
            Assert.Contains("Route 2 Week 50 Monday\r\nDriver Ria Jansen ", arrPages[0]);
            Assert.Contains("Device DEV2\r\n", arrPages[0]);
            Assert.Matches(@"\r\nStart mileage: +48200\r\nEnd mileage: +48262.5\r\nTotal distance: +62.5\r\n", arrPages[0]);
            Assert.Matches(@"\r\n1 +Workwear +32\r\n2 +Flat linen +50\r\n", arrPages[0]);
            Assert.Matches(@"\r\nTotal +82\r\n", arrPages[0]);
        }

        [Fact]
        public void SettingsAreSavedToSettingsXmlAndReadBackOnReopening()
        {
            // the settings file the program writes on its first start
            File.Delete(strSettings);
            // Calls the start screen's private CreateSettingsFile on the freshly deleted file, so
            // the settings screen starts from the file a first start writes.
            using (frmStartScreen frmStart = new frmStartScreen())
                frmStart.GetType().GetMethod("CreateSettingsFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frmStart, null);
            Config.gvarLaundryType = "BDE";
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.SettingsScreen);
            frm.Show();
            Assert.Equal("ENGLISH", Get<ComboBox>(frm, "cmbLanguage").SelectedItem);
            Get<TextBox>(frm, "txtPlantId").Text = "100";
            Get<TextBox>(frm, "txtDeviceId").Text = "DEV2";
            Get<CheckBox>(frm, "chkResOnscreenKeyboard").Checked = true;
            // Only host and port are typed in. The stored webserver attribute adds the scheme and
            // the service path, and the reopened screen shows the short form again.
            Get<TextBox>(frm, "txtServerUrl").Text = "127.0.0.1:18075";
            Get<ComboBox>(frm, "cmbPrinterDevice").SelectedItem = "COM2";
            Get<TextBox>(frm, "txtPageLength").Text = "40";
            Get<TextBox>(frm, "txtTopLineFeed").Text = "2";
            Get<TextBox>(frm, "txtBottomMargin").Text = "1";
            Get<TextBox>(frm, "txtleftMargin").Text = "3";
            Click(frm, "mnuOK_Click");
            // The form is disposed only once the settings have been accepted and saved.
            Assert.True(frm.IsDisposed);

            XmlDocument objSettings = new XmlDocument();
            objSettings.Load(strSettings);
            XmlElement objMain = (XmlElement)objSettings.SelectSingleNode("//MainSetting");
            XmlElement objPrinter = (XmlElement)objSettings.SelectSingleNode("//PrinterSetting");
            // This test creates no card folder, so the storage location stays Main Memory.
            Assert.Equal(new[] { "100", "DEV2", "Main Memory", "ENGLISH", "Y" }, new[] { objMain.GetAttribute("PlantID"), objMain.GetAttribute("DeviceId"),
                objMain.GetAttribute("StorageLocation"), objMain.GetAttribute("LanguageName"), objMain.GetAttribute("OnScreenKeyboard") });
            Assert.Equal("http://127.0.0.1:18075/absrouteassistant/PELSANIARouteAssistant", ((XmlElement)objSettings.SelectSingleNode("//WSSetting")).GetAttribute("webserver"));
            Assert.Equal(new[] { "COM2", "40", "2", "1", "3" }, new[] { objPrinter.GetAttribute("Device"), objPrinter.GetAttribute("PageLength"),
                objPrinter.GetAttribute("TopLineFeeds"), objPrinter.GetAttribute("BottomMargin"), objPrinter.GetAttribute("LeftMargin") });

            frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.SettingsScreen);
            frm.Show();
            Assert.Equal(new[] { "100", "DEV2", "Main Memory", "ENGLISH", "127.0.0.1:18075", "COM2", "40", "2", "1", "3" }, new[] {
                Get<TextBox>(frm, "txtPlantId").Text, Get<TextBox>(frm, "txtDeviceId").Text, Get<ComboBox>(frm, "cmbStorageLocation").Text,
                Get<ComboBox>(frm, "cmbLanguage").Text, Get<TextBox>(frm, "txtServerUrl").Text, Get<ComboBox>(frm, "cmbPrinterDevice").Text,
                Get<TextBox>(frm, "txtPageLength").Text, Get<TextBox>(frm, "txtTopLineFeed").Text, Get<TextBox>(frm, "txtBottomMargin").Text,
                Get<TextBox>(frm, "txtleftMargin").Text });
            Assert.True(Get<CheckBox>(frm, "chkResOnscreenKeyboard").Checked);

            // Exit leaves the edits unsaved.
            Get<TextBox>(frm, "txtDeviceId").Text = "DEV9";
            // Answers with OK any box that Exit raises. DoEvents runs pending messages while the
            // timer is still running.
            using (new Modals())
            {
                Click(frm, "mnuExit_Click");
                Application.DoEvents();
            }
            // The DEV9 edit never reaches the file, which still holds the DEV2 saved before.
            Assert.Equal("DEV2", new XMLParser().ReadXML(strSettings, "MainSetting", "DeviceId"));
        }

        /// <summary>
        /// Returns the form so the caller can tell the outcome: disposed means OK saved and closed
        /// the screen, and open means the choice was refused.
        /// </summary>
        private Form ChooseStorage(string strLocation)
        {
            Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.SettingsScreen);
            frm.Show();
            Get<ComboBox>(frm, "cmbStorageLocation").SelectedItem = strLocation;
            Click(frm, "mnuOK_Click");
            return frm;
        }

        [Fact]
        public void StorageLocationMovesTheDataToTheChosenCardAndBackButNotOntoACardHoldingData()
        {
            string strCardA = Data("CardA", "DEV1");
            // An extra file in the Work sub-folder checks that nested folders move along with the
            // data.
            File.WriteAllText(Path.Combine(strCardA, "Work", "StopTransactions_1.xml"), "<Transactions />");
            // Only the CardB card folder is created, with no ABSXML_EU inside, so it shows as a
            // card that holds no data.
            string strCardB = Path.Combine(strRoot, "Cards", "CardB", "ABSXML_EU");
            Directory.CreateDirectory(Path.GetDirectoryName(strCardB));
            // Paths relative to the data folder, so the lists from two different cards can be
            // compared.
            string[] arrFiles = Array.ConvertAll(Directory.GetFiles(strCardA, "*", SearchOption.AllDirectories), s => s.Substring(strCardA.Length));

            Assert.True(ChooseStorage("CardB").IsDisposed);
            Assert.False(Directory.Exists(strCardA));
            Assert.Equal(arrFiles, Array.ConvertAll(Directory.GetFiles(strCardB, "*", SearchOption.AllDirectories), s => s.Substring(strCardB.Length)));
            Assert.Equal("CardB", new XMLParser().ReadXML(strSettings, "MainSetting", "StorageLocation"));
            // After the move, file names resolve to the new card.
            Assert.Equal(UIUtil.StorageCardPath("CardB") + @"\ABSXML_EU\Stops_1.xml", UIUtil.FileName(@"ABSXML_EU\Stops_1.xml"));

            Assert.True(ChooseStorage("CardA").IsDisposed);
            Assert.False(Directory.Exists(strCardB));
            Assert.Equal(arrFiles, Array.ConvertAll(Directory.GetFiles(strCardA, "*", SearchOption.AllDirectories), s => s.Substring(strCardA.Length)));
            Assert.Equal("CardA", new XMLParser().ReadXML(strSettings, "MainSetting", "StorageLocation"));

            // a card that already holds data is refused: nothing moves and, cancelled, the
            // program goes on with the data where it is
            Data("CardB", "DEV2");
            Form frm;
            using (Modals objBoxes = new Modals())
            {
                frm = ChooseStorage("CardB");
                Assert.False(frm.IsDisposed);
                Assert.Equal(new[] { Config.gvardrResource["vldDestinationNotEmpty"].ToString() }, objBoxes.Texts);
            }
            // Cancel closes the screen without changing anything, and the checks below find the
            // data, the settings and the file paths still on CardA.
            Click(frm, "mnuCancel_Click");
            Assert.True(File.Exists(Path.Combine(strCardA, "Stops_1.xml")));
            Assert.False(File.Exists(Path.Combine(strCardB, "Stops_1.xml")));
            Assert.Equal(UIUtil.StorageCardPath("CardA") + @"\ABSXML_EU\Stops_1.xml", UIUtil.FileName(@"ABSXML_EU\Stops_1.xml"));
            Assert.Equal("CardA", new XMLParser().ReadXML(strSettings, "MainSetting", "StorageLocation"));
        }

        [Fact]
        public void AboutOpensFromTheStartScreen()
        {
            using (frmStartScreen frmStart = new frmStartScreen())
            using (Modals objWindows = new Modals())
            {
                // The about window opens modally; Modals closes it with Cancel and records
                // "frmAbout|" followed by its label texts, among which the expected version text
                // must appear.
                Click(frmStart, "mnuAbout_Click");
                Assert.Single(objWindows.Texts);
                Assert.StartsWith("frmAbout|", objWindows.Texts[0]);
                Assert.Contains("1.27", objWindows.Texts[0]);
            }
        }
    }
}
