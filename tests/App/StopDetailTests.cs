/*
 * Copies the shipped RouteServer data for plant 100 into a temp card: first the DEV1 device
 * folder, then the plant files beside it. It then selects route 1 and stop 11 and opens the stop
 * detail forms through UIUtil.LoadDialogForm, checking both their controls and the files they
 * write. Forms that a handler shows modally, such as the speed-word list or a message box, are
 * answered by a timer in Answering, which runs on the message loop the modal form pumps. Results
 * are read back from Work/StopTransactions_1.xml, from the Call files in the data root and from
 * Stops_1.xml.
 */
using System;
using System.Data;
using System.Drawing;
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
    /// The stop screen's detail jobs on DEV1's imported data (the route web service stand-in's
    /// files for plant 100 and device DEV1, as an import writes them): contact persons, stop info
    /// and business hours, the contact manager's calls, and signing for a delivery.
    /// </summary>
    public class StopDetailTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own card folder, so files written by one test never reach
        /// another.
        /// </summary>
        private readonly string strCard = Path.Combine(Path.GetTempPath(), "StopDetailTests_" + Guid.NewGuid().ToString("N"));
        private readonly string strData;
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;
        /// <summary>
        /// Tests change the recorder file path, so the previous value is kept for Dispose.
        /// </summary>
        private readonly string strOldRecorder = Constants.VoiceRecording_DLLFILE;

        public StopDetailTests()
        {
            // The shipped data sits three folders above the test assembly's folder; GetFullPath
            // resolves the ".." parts.
            string strShipped = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StopDetailTests).Assembly.Location), "../../../stubs/RouteServer/data/100"));
            strData = Path.Combine(strCard, "ABSXML_EU");
            // The device's files go straight into the data root and the plant-level files are
            // copied next; File.Copy without overwrite throws if a device file already has the
            // same name.
            RouteServerTests.CopyFolder(Path.Combine(strShipped, "DEV1"), strData);
            foreach (string strFile in Directory.GetFiles(strShipped))
                File.Copy(strFile, Path.Combine(strData, Path.GetFileName(strFile)));
            // Work receives the transactions, the signature image and the voice note that the
            // forms write.
            Directory.CreateDirectory(Path.Combine(strData, "Work"));
            Directory.CreateDirectory(Path.Combine(strData, "Export"));
            Config.gvarStorageLocation = "SD Card";
            Config.gvarStorageCardPath = strCard;
            Config.gstrCurrentLanguage = "ENGLISH";
            UIUtil.LoadResourceData();
            Config.gvardtStop = null;
            Config.blnOpenContactManagerOrNot = false;
            // Route 1's ID picks Stops_1.xml and StopTransactions_1.xml for every form below.
            Config.gvarROUTE_ID = "1";
            Config.gvarROUTE_DATE = new DateTime(2026, 12, 14);
            // Stop 11 with customer number 1001 is the current stop unless a test picks another.
            Stop("11", "Hotel De Linde", "1001");
        }

        public void Dispose()
        {
            foreach (Form frmOpen in new System.Collections.ArrayList(Application.OpenForms))
                frmOpen.Dispose();
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            Constants.VoiceRecording_DLLFILE = strOldRecorder;
            Config.gvardtStop = null;
            Directory.Delete(strCard, true);
        }

        // The stop state the stop listing sets when a stop is chosen.
        private static void Stop(string strID, string strName, string strCustNr)
        {
            Config.gvarCustID = strID;
            Config.gvarCustName = strName;
            Config.gvarCustNr = strCustNr;
            Config.gvarCustNumber = strCustNr;
            // The customer number is left-padded with zeros to 12 characters, so "1001" becomes
            // "000000001001".
            Config.gvarStopCustomerID = strCustNr.PadLeft(12, '0');
        }

        /// <summary>
        /// The form is shown without a modal loop, so the test continues and can inspect it at
        /// once.
        /// </summary>
        private static Form Open(UIUtil.PELSANIAFormType formType)
        {
            Form frm = UIUtil.LoadDialogForm(formType);
            frm.Show();
            return frm;
        }

        /// <summary>
        /// Finds forms that handlers opened themselves; a disposed form still listed is skipped,
        /// and null means none is open.
        /// </summary>
        private static T OpenForm<T>() where T : Form
        {
            foreach (Form frm in Application.OpenForms)
                if (frm is T && !frm.IsDisposed)
                    return (T)frm;
            return null;
        }

        // Runs act; a form of the named type opened meanwhile (a message box, a modal list) is
        // handed to answer, which closes it.
        private static void Answering(string strForm, Action<Form> answer, Action act)
        {
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, so it
            // fires inside the modal loop that act starts, not after act returns.
            Timer tmrAnswer = new Timer();
            tmrAnswer.Interval = 50;
            tmrAnswer.Tick += delegate
            {
                // Forms are matched by type name rather than by type, so a form such as the
                // message box can be named as text; only a visible form counts.
                foreach (Form frm in Application.OpenForms)
                    if (frm.GetType().Name == strForm && frm.Visible)
                    {
                        // The timer is stopped before answering so that a later tick cannot hand
                        // the same form over twice.
                        tmrAnswer.Stop();
                        answer(frm);
                        return;
                    }
            };
            tmrAnswer.Start();
            // Disposing in finally keeps the timer from firing later in the test, even when act
            // throws or no form ever appears.
            try { act(); }
            finally { tmrAnswer.Dispose(); }
        }

        // The text of the message box act shows (null when none is shown).
        private static string Message(Action act)
        {
            string strText = null;
            Answering("MessageBoxForm", delegate(Form frm)
            {
                // The message box keeps its text in the private field msgbox_text, which is read
                // before the box is closed so act can return.
                strText = (string)frm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                frm.Close();
            }, act);
            return strText;
        }

        private XmlElement[] Transactions(string strID)
        {
            XmlDocument doc = new XmlDocument();
            // Throws if the Work file has not been written yet, so call it only after a form has
            // stored a transaction.
            doc.Load(Path.Combine(strData, "Work", "StopTransactions_1.xml"));
            // Several transactions can share an ID value, so all matches are returned and a test
            // can count them.
            XmlNodeList nodes = doc.DocumentElement.SelectNodes("Transaction[@ID='" + strID + "']");
            XmlElement[] arrNodes = new XmlElement[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
                arrNodes[i] = (XmlElement)nodes[i];
            return arrNodes;
        }

        private XmlElement CallOf(string strCallID)
        {
            XmlDocument doc = new XmlDocument();
            // Call files live in the data root, named "Call_" plus the call ID, with the call as a
            // child of the root element.
            doc.Load(Path.Combine(strData, "Call_" + strCallID + ".xml"));
            return (XmlElement)doc.DocumentElement.SelectSingleNode("Call");
        }

        [Fact]
        public void ContactPersonsListTheStopsPersonsWithTheirFunctions()
        {
            ListView lvwPersons = FormsTests.Get<ListView>(Open(UIUtil.PELSANIAFormType.PersonFunction), "lvwPersonFunction");
            // The two contact persons of stop 11 in the shipped data, each with its function in
            // the second column.
            Assert.Equal(2, lvwPersons.Items.Count);
            Assert.Equal(new[] { "Anna Bakker", "Housekeeping", "Piet Smit", "Manager" },
                new[] { lvwPersons.Items[0].Text, lvwPersons.Items[0].SubItems[1].Text, lvwPersons.Items[1].Text, lvwPersons.Items[1].SubItems[1].Text });
        }

        [Fact]
        public void StopInfoShowsFlagsAndInstructionAndItsBusinessHoursTheWeek()
        {
            Form frmInfo = Open(UIUtil.PELSANIAFormType.InfoScreen);
            Assert.Equal(new[] { "Yes", "Yes", "Deliver at the back door" }, new[] { FormsTests.Get<Label>(frmInfo, "lblCustomerYes").Text,
                FormsTests.Get<Label>(frmInfo, "lblSignatureYes").Text, FormsTests.Get<TextBox>(frmInfo, "txtRemarks").Text });
            // The business-hours button is enabled because stop 11 has hours.
            Assert.True(FormsTests.Get<Control>(frmInfo, "imgBusiness").Enabled);

            Form frmHours = Open(UIUtil.PELSANIAFormType.BusinessHours);
            // The values are Monday's start, Friday's end, Saturday's start and end, Sunday's
            // start and the break's start and end; an unset time such as Sunday's start shows as
            // an empty label.
            Assert.Equal(new[] { "07:00", "17:00", "08:00", "12:00", "", "12:00", "13:00" }, new[] {
                FormsTests.Get<Label>(frmHours, "lblMonStartTime").Text, FormsTests.Get<Label>(frmHours, "lblFriEndTime").Text,
                FormsTests.Get<Label>(frmHours, "lblSatStartTime").Text, FormsTests.Get<Label>(frmHours, "lblSatEndTime").Text,
                FormsTests.Get<Label>(frmHours, "lblSunStartTime").Text,
                FormsTests.Get<Label>(frmHours, "lblbreakStartTime").Text, FormsTests.Get<Label>(frmHours, "lblbreakEndTime").Text });
        }

        [Fact]
        public void StopWithoutBusinessHoursHasTheButtonAndMenuDisabled()
        {
            // Stop 12 has no business hours in the shipped data, so both the button and the menu
            // item into them are disabled.
            Stop("12", "Garage Verhoef", "1002");
            Form frmInfo = Open(UIUtil.PELSANIAFormType.InfoScreen);
            Assert.Equal("No", FormsTests.Get<Label>(frmInfo, "lblCustomerYes").Text);
            Assert.False(FormsTests.Get<Control>(frmInfo, "imgBusiness").Enabled);
            Assert.False(FormsTests.Get<MenuItem>(frmInfo, "mnuBusinessHours").Enabled);
        }

        [Fact]
        public void NewCallFromTheStopScreenWritesTheCallFileTheStopsCallAndTransaction7()
        {
            frmStopScreen frmStop = new frmStopScreen();
            frmStop.Show();
            // The menu handler opens the contact manager itself, and OpenForm finds it afterwards.
            FormsTests.Call(frmStop, "mnuContactManager_Click");
            frmContactManager frm = OpenForm<frmContactManager>();
            TextBox txtRemarks = FormsTests.Get<TextBox>(frm, "txtRemarks");
            txtRemarks.Text = "Needs more towels ";
            // The cursor sits after the trailing space, so the speed word is inserted there:
            // "Needs more towels " plus "Please call back.".
            txtRemarks.SelectionStart = txtRemarks.Text.Length;
            // Person index 2 is stored as "2" and category index 1 as "2", as the assertions on
            // the call file and the transaction show.
            FormsTests.Get<ComboBox>(frm, "cmbPersons").SelectedIndex = 2;
            FormsTests.Get<ComboBox>(frm, "cmbCategory").SelectedIndex = 1;
            // A speed word is inserted at the cursor.
            Answering("frmListOfSpeedwords", delegate(Form frmWords)
            {
                FormsTests.Get<ListView>(frmWords, "lvwSpeedWords").Items[1].Selected = true;
                FormsTests.Call(frmWords, "imgOK_Click");
            }, delegate { FormsTests.Call(frm, "imgSpeedWords_Click"); });
            Assert.Equal("Needs more towels Please call back.", txtRemarks.Text);

            // Saving writes the call file, adds the call to stop 11 in Stops_1.xml, and appends
            // transaction 7 in Work.
            FormsTests.Call(frm, "imgOk_Click");
            // The expected call ID starts with today's date, so it is built from the clock rather
            // than fixed.
            string strCallID = DateTime.Now.ToString("yyyyMMdd") + "000001" + "001001" + "000000001001" + "01";
            XmlElement call = CallOf(strCallID);
            Assert.Equal(new[] { DateTime.Now.ToString("yyyyMMdd"), "2", "2", "1", "Needs more towels Please call back." },
                new[] { call.GetAttribute("NewDate"), call.GetAttribute("Person"), call.GetAttribute("Category"), call.GetAttribute("Status"), call.GetAttribute("Notes") });
            Assert.True(new XMLParser().ReadCallXML(Path.Combine(strData, "Stops_1.xml"), "Call", "ID", strCallID, "Stop", "ID", "11"));
            XmlElement transaction = Transactions("7")[0];
            Assert.Equal(new[] { "11", strCallID, "2", "2", "Needs more towels Please call back." }, new[] { transaction.GetAttribute("StopID"),
                transaction.GetAttribute("CallID"), transaction.GetAttribute("Person"), transaction.GetAttribute("Category"), transaction.GetAttribute("Notes") });

            // The stop's calls follow, the new one chosen; back goes to the stop screen.
            frmContactManagerEdit frmCalls = OpenForm<frmContactManagerEdit>();
            ListView lvwCalls = FormsTests.Get<ListView>(frmCalls, "lvwCalls");
            // The shipped call 5001 comes first and the new call second, already selected.
            Assert.Equal(new[] { "5001", "1" }, new[] { lvwCalls.Items[0].Text, lvwCalls.Items[1].Text });
            Assert.True(lvwCalls.Items[1].Selected);
            Assert.False(Config.blnOpenasDialogContactManager);
            // Going back leaves a stop screen open.
            FormsTests.Call(frmCalls, "imgBack_Click");
            Assert.NotNull(OpenForm<frmStopScreen>());
        }

        [Fact]
        public void EditingACallUpdatesTheCallFileAndOneTransaction8()
        {
            Form frm = Open(UIUtil.PELSANIAFormType.ContactInformationEdit);
            ListView lvwCalls = FormsTests.Get<ListView>(frm, "lvwCalls");
            Assert.Equal("5001", lvwCalls.Items[0].Text);
            lvwCalls.Items[0].Selected = true;
            TextBox txtFollowUp = FormsTests.Get<TextBox>(frm, "txtFollowUpNotes");
            // The same call is saved twice with status index 2, stored as "3"; the call keeps its
            // original notes and ends with the second follow-up text.
            foreach (string strNotes in new[] { "Called back", "Two more from next week" })
            {
                txtFollowUp.Text = strNotes;
                FormsTests.Get<ComboBox>(frm, "cmbStatus").SelectedIndex = 2;
                FormsTests.Call(frm, "imgOk_Click");
            }

            XmlElement call = CallOf("5001");
            Assert.Equal(new[] { DateTime.Now.ToString("yyyyMMdd"), "3", "Wants two more chef jackets a week", "Two more from next week" },
                new[] { call.GetAttribute("NewDate"), call.GetAttribute("Status"), call.GetAttribute("Notes"), call.GetAttribute("FollowupNotes") });
            // A second save of the same call updates its transaction.
            XmlElement[] arrEdits = Transactions("8");
            // Only one transaction 8 remains after two saves of the same call.
            Assert.Single(arrEdits);
            Assert.Equal(new[] { "11", "5001", "3", "Two more from next week" }, new[] { arrEdits[0].GetAttribute("StopID"),
                arrEdits[0].GetAttribute("CallID"), arrEdits[0].GetAttribute("Status"), arrEdits[0].GetAttribute("FollowupNotes") });
        }

        [Fact]
        public void ContactManagerAndCallsOpenWhenThePlantSetsNoVoiceRecording()
        {
            string strConfig = Path.Combine(strData, "Config.xml");
            // Removing the VoiceRecord attribute from Config.xml leaves the plant with no
            // voice-recording setting.
            File.WriteAllText(strConfig, File.ReadAllText(strConfig).Replace(" VoiceRecord=\"Y\"", ""));
            // With that attribute gone, both contact forms still open, the calls list keeps tab
            // index 1, and the back button exists.
            Assert.True(Open(UIUtil.PELSANIAFormType.ContactInformation).Visible);
            Form frmCalls = Open(UIUtil.PELSANIAFormType.ContactInformationEdit);
            Assert.Equal(1, FormsTests.Get<ListView>(frmCalls, "lvwCalls").TabIndex);
            Assert.NotNull(FormsTests.Get<Control>(frmCalls, "imgBack"));
        }

        [Fact]
        public void VoiceNoteIsRecordedOnlyWhenTheDeviceHasTheRecorder()
        {
            // Points the recorder at a file that does not exist yet, so the record button starts
            // disabled.
            Constants.VoiceRecording_DLLFILE = Path.Combine(strCard, "voicectl.dll");
            Form frm = Open(UIUtil.PELSANIAFormType.ContactInformation);
            Assert.False(FormsTests.Get<Control>(frm, "imgVoiceRecording").Enabled);
            frm.Dispose();

            // An empty file is enough to enable the button; its content is not needed.
            File.WriteAllBytes(Constants.VoiceRecording_DLLFILE, new byte[0]);
            frm = Open(UIUtil.PELSANIAFormType.ContactInformation);
            Assert.True(FormsTests.Get<Control>(frm, "imgVoiceRecording").Enabled);
            FormsTests.Call(frm, "imgVoiceRecording_Click");
            FormsTests.Call(frm, "imgOk_Click");
            string strCallID = DateTime.Now.ToString("yyyyMMdd") + "000001" + "001001" + "000000001001" + "01";
            // The recording is saved in Work as "Call_" plus the call ID plus ".wav" and must be
            // larger than a bare 44-byte WAV header; with no typed notes, the transaction's notes
            // become "Voice Message".
            Assert.True(new FileInfo(Path.Combine(strData, "Work", "Call_" + strCallID + ".wav")).Length > 44);
            Assert.Equal("Voice Message", Transactions("7")[0].GetAttribute("Notes"));
        }

        [Fact]
        public void SigningWritesTransaction10AndThePadAndReopeningShowsThem()
        {
            Form frm = Open(UIUtil.PELSANIAFormType.SignInvoice);
            Signature objPad = FormsTests.Get<Signature>(frm, "cSignature");
            Button btnOK = FormsTests.Get<Button>(frm, "btnOK");
            // OK stays disabled until something is drawn on the pad.
            Assert.False(btnOK.Enabled);
            // A stroke from 10,10 through 60,40 to 120,20, so the point 60,40 is drawn and can be
            // checked in the saved image.
            Pen(objPad, "OnMouseDown", 10, 10);
            Pen(objPad, "OnMouseMove", 60, 40);
            Pen(objPad, "OnMouseUp", 120, 20);
            Assert.True(btnOK.Enabled);
            FormsTests.Get<TextBox>(frm, "txtSign").Text = "ABC";
            // Accepting writes transaction 10 with the stop ID and initials, saves the pad as
            // Work/Stop_11.png, and closes the form.
            FormsTests.Call(frm, "btnOK_Click");

            Assert.True(frm.IsDisposed);
            Assert.Equal(new[] { "11", "ABC" }, new[] { Transactions("10")[0].GetAttribute("StopID"), Transactions("10")[0].GetAttribute("Initials") });
            string strPng = Path.Combine(strData, "Work", "Stop_11.png");
            using (Bitmap bmpSaved = new Bitmap(strPng))
                Assert.Equal(Color.Black.ToArgb(), bmpSaved.GetPixel(60, 40).ToArgb());

            // Reopening for the same stop reloads the initials and the saved drawing, so OK is
            // enabled at once; the pad is then saved to a second file to check the same pixel.
            frm = Open(UIUtil.PELSANIAFormType.SignInvoice);
            Assert.Equal("ABC", FormsTests.Get<TextBox>(frm, "txtSign").Text);
            Assert.True(FormsTests.Get<Button>(frm, "btnOK").Enabled);
            string strReloaded = Path.Combine(strCard, "reloaded.png");
            FormsTests.Get<Signature>(frm, "cSignature").Save(strReloaded);
            using (Bitmap bmpReloaded = new Bitmap(strReloaded))
                Assert.Equal(Color.Black.ToArgb(), bmpReloaded.GetPixel(60, 40).ToArgb());
        }

        [Fact]
        public void InitialsMissingOrShorterThan3LettersAreRefusedWithTheirMessage()
        {
            Form frm = Open(UIUtil.PELSANIAFormType.SignInvoice);
            Signature objPad = FormsTests.Get<Signature>(frm, "cSignature");
            Pen(objPad, "OnMouseDown", 10, 10);
            Pen(objPad, "OnMouseUp", 120, 20);
            TextBox txtSign = FormsTests.Get<TextBox>(frm, "txtSign");
            // An empty box gets the missing-initials message and two letters get the length
            // message, while the form stays open.
            foreach (string strInitials in new[] { "", "AB" })
            {
                txtSign.Text = strInitials;
                Assert.Equal(Config.gvardrResource[strInitials.Length == 0 ? "vldSignByDeliveryNote" : "vldSignByDeliveryNotelength"].ToString(),
                    Message(delegate { FormsTests.Call(frm, "btnOK_Click"); }));
            }
            Assert.False(frm.IsDisposed);
            // A refused signing writes neither the transaction file nor the image.
            Assert.False(File.Exists(Path.Combine(strData, "Work", "StopTransactions_1.xml")));
            Assert.False(File.Exists(Path.Combine(strData, "Work", "Stop_11.png")));
        }

        private static void Pen(Signature objPad, string strEvent, int intX, int intY)
        {
            // The method is looked up on Control because the mouse handlers are protected members
            // declared there; Invoke dispatches virtually, so an override in Signature runs.
            typeof(Control).GetMethod(strEvent, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(objPad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, intX, intY, 0) });
        }
    }
}
