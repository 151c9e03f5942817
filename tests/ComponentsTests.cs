/*
 * Exercises the XMLParser file helpers, the Utilities date stamps, the CustomException log writer
 * and the Signature control against real files in a temporary folder for each test. xUnit creates
 * a new class instance for each test, so the constructor makes a fresh folder and Dispose deletes
 * it with everything inside. Write is how tests seed an XML file there. Most tests seed or create
 * a file, change it through the parser and read it back through LoadXML or ReadXML, so each
 * assertion checks a write and a read together. The error-log test alone uses a shared location,
 * Constants.LOG_PATH, so it searches for a unique message instead of counting entries.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PELSANIA.TorreVan.PPC.Components;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Components library: the XML files the jobs keep, the date stamps in file names,
    /// the error log and the signature pad.
    /// </summary>
    public class ComponentsTests : IDisposable
    {
        /// <summary>
        /// A GUID suffix keeps each test's folder separate, so files of the same name, such as
        /// Stops_1.xml, seeded by different tests never meet.
        /// </summary>
        readonly string strDir = Path.Combine(Path.GetTempPath(), "ComponentsTests_" + Guid.NewGuid().ToString("N"));
        readonly XMLParser objParser = new XMLParser();

        public ComponentsTests() { Directory.CreateDirectory(strDir); }
        /// <summary>
        /// The recursive delete removes every XML and PNG file a test leaves behind. It runs after
        /// each test because xUnit disposes the per-test instance.
        /// </summary>
        public void Dispose() { Directory.Delete(strDir, true); }

        /// <summary>
        /// Writes the text to a file of that name in the test folder and returns the full path,
        /// overwriting any earlier file of the same name.
        /// </summary>
        string Write(string strName, string strXml)
        {
            string strFile = Path.Combine(strDir, strName);
            File.WriteAllText(strFile, strXml);
            return strFile;
        }

        [Fact]
        public void MissingFileOrAttributeGivesEmptyNullOrFalse()
        {
            // This file is never created. The last assertion of the block checks that neither the
            // reads nor the failed update creates it.
            string strMissing = Path.Combine(strDir, "Missing.xml");
            Assert.Equal("", objParser.ReadXML(strMissing, "Route", "Mileage"));
            Assert.Null(objParser.LoadXML(strMissing));
            Assert.Null(objParser.LoadXML(strMissing, "Stop"));
            Assert.False(objParser.UpdateXML(strMissing, "Route", "Status", "1"));
            Assert.Equal("", objParser.ReadTextFile(strMissing));
            Assert.False(File.Exists(strMissing));

            // The lookups below miss on an absent attribute (DeviceId) or an absent element
            // (Config) and return an empty string, while a present pair (PrinterSetting Timeout)
            // returns its text "2".
            string strSettings = Write("Settings.xml", "<Settings><MainSetting PlantID=\"P1\"/><WSSetting Timeout=\"15\"/><PrinterSetting Timeout=\"2\"/></Settings>");
            Assert.Equal("", objParser.ReadXML(strSettings, "MainSetting", "DeviceId"));
            Assert.Equal("", objParser.ReadXML(strSettings, "Config", "Version"));
            Assert.Equal("2", objParser.ReadXML(strSettings, "PrinterSetting", "Timeout"));
            Assert.False(objParser.UpdateXML(strSettings, "Config", "Version", "1"));
        }

        [Fact]
        public void KeyedUpdatesChangeOnlyTheMatchingRow()
        {
            // Rows come in pairs that share keys. Two rows with ID 8 and StopID 5 differ only by
            // CallID, and two with ID 10 differ only by StopID, so an update matching too few keys
            // would change the wrong row.
            string strFile = Write("StopTransactions_1.xml", "<Transactions>"
                + "<Transaction ID=\"8\" StopID=\"5\" CallID=\"A\" Date=\"old\"/>"
                + "<Transaction ID=\"8\" StopID=\"5\" CallID=\"B\" Date=\"old\"/>"
                + "<Transaction ID=\"10\" StopID=\"5\" Initials=\"x\"/>"
                + "<Transaction ID=\"10\" StopID=\"6\" Initials=\"x\"/></Transactions>");

            // All three key pairs must match, which selects only the second row. Its Date becomes
            // new while the first row keeps old.
            Assert.True(objParser.UpdateXML_3Params(strFile, "Transaction", "ID", "8", "StopID", "5", "CallID", "B", "Date", "new"));
            Assert.True(objParser.UpdateXML_2Params(strFile, "Transaction", "ID", "10", "StopID", "6", "Initials", "JD"));
            // The single key CallID=A adds a Person attribute the row lacked. LoadXML then shows
            // Person as a column that is DBNull in the rows without it.
            Assert.True(objParser.UpdateXML_1Params(strFile, "Transaction", "CallID", "A", "Person", "P1"));
            // StopID 7 matches no row, so the update returns false and the file keeps its earlier
            // changes.
            Assert.False(objParser.UpdateXML_2Params(strFile, "Transaction", "ID", "10", "StopID", "7", "Initials", "JD"));

            DataTable dtRows = objParser.LoadXML(strFile, "Transaction");
            Assert.Equal("old", dtRows.Rows[0]["Date"]);
            Assert.Equal("new", dtRows.Rows[1]["Date"]);
            Assert.Equal("x", dtRows.Rows[2]["Initials"]);
            Assert.Equal("JD", dtRows.Rows[3]["Initials"]);
            Assert.Equal("P1", dtRows.Rows[0]["Person"]);
            Assert.Equal(DBNull.Value, dtRows.Rows[1]["Person"]);

            string strStops = Write("Stops_1.xml", "<Stops><Stop ID=\"5\" Number=\"1\" SignatureReq=\"Y\"/><Stop ID=\"6\" Number=\"2\" SignatureReq=\"N\"/></Stops>");
            // The six-argument ReadXML reads Number from the Stop whose ID matches. An unmatched
            // ID such as 7 gives an empty string, as a missing file does.
            Assert.True(objParser.UpdateXML(strStops, "Stop", "ID", "6", "Number", "9"));
            Assert.Equal("9", objParser.ReadXML(strStops, "Stop", "Number", "Stop", "ID", "6"));
            Assert.Equal("1", objParser.ReadXML(strStops, "Stop", "Number", "Stop", "ID", "5"));
            Assert.Equal("", objParser.ReadXML(strStops, "Stop", "Number", "Stop", "ID", "7"));
        }

        [Fact]
        public void TransactionAppendCreatesTheFileThenAddsRows()
        {
            string strFile = Path.Combine(strDir, "RouteTransactions_1.xml");
            // Column names and values are tilde-separated lists in matching order. The first call
            // creates the file with a Transactions root.
            Assert.True(objParser.WriteTransaction(strFile, "ID~RouteID~StartTime", "1~R1~08:00"));
            // This row has columns the first lacks (EndTime, EndMileage). It is still read back by
            // name, and its values stay strings such as "1250.5".
            Assert.True(objParser.WriteTransaction(strFile, "ID~RouteID~EndTime~EndMileage", "2~R1~17:00~1250.5"));

            DataSet dsFile = objParser.LoadXML(strFile);
            Assert.Equal("Transactions", dsFile.DataSetName);
            DataTable dtRows = dsFile.Tables["Transaction"];
            Assert.Equal(2, dtRows.Rows.Count);
            Assert.Equal("1", dtRows.Rows[0]["ID"]);
            Assert.Equal("1250.5", dtRows.Rows[1]["EndMileage"]);
        }

        [Fact]
        public void ProvisionalReportAddsTheDeltaToAnExistingGroup()
        {
            string strFile = Path.Combine(strDir, "Provision_1.xml");
            objParser.WriteProvisionalReport(strFile, "100.5", "", "pgID~pGDESC~QTY", "G1~Towels~5");
            objParser.WriteProvisionalReport(strFile, "100.5", "", "pgID~pGDESC~QTY", "G2~Sheets~3");
            // A repeat write for an existing pgID adds the quantity to that group instead of
            // adding a row. G1 becomes 5 + (-2) = 3, and G2 stays a separate row, giving two rows.
            objParser.WriteProvisionalReport(strFile, "100.5", "", "pgID~pGDESC~QTY", "G1~Towels~-2");

            Assert.Equal("100.5", objParser.ReadXML(strFile, "Route", "StartMileage"));
            DataTable dtGroups = objParser.LoadXML(strFile, "PGGrp");
            Assert.Equal(2, dtGroups.Rows.Count);
            // The first two columns are read by position, so the group ID and description must
            // come out in the order they were given.
            Assert.Equal(new object[] { "G1", "Towels", "3" }, new object[] { dtGroups.Rows[0][0], dtGroups.Rows[0][1], dtGroups.Rows[0]["QTY"] });
            Assert.Equal("3", dtGroups.Rows[1]["QTY"]);
        }

        [Fact]
        public void NewCallIsAddedToItsStopOnly()
        {
            // Stop 5 has ContactPersons but no Calls element, and stop 6 already has a Call. The
            // new Call must land under stop 5 alone.
            string strStops = Write("Stops_1.xml", "<Stops><Stop ID=\"5\"><ContactPersons><ContactPerson Number=\"1\"/></ContactPersons></Stop>"
                + "<Stop ID=\"6\"><Calls><Call ID=\"OLD\"/></Calls></Stop></Stops>");
            Assert.False(objParser.ReadCallXML(strStops, "Call", "ID", "NEW", "Stop", "ID", "5"));
            Assert.True(objParser.AppendCallInfo(strStops, "5", "ID", "NEW"));
            Assert.True(objParser.ReadCallXML(strStops, "Call", "ID", "NEW", "Stop", "ID", "5"));
            Assert.False(objParser.ReadCallXML(strStops, "Call", "ID", "NEW", "Stop", "ID", "6"));
            Assert.True(objParser.ReadCallXML(strStops, "Call", "ID", "OLD", "Stop", "ID", "6"));
        }

        [Fact]
        public void DateStampsRoundTripThroughFileNamesAndCallDates()
        {
            DateTime dtBefore = DateTime.Now.AddSeconds(-1);
            // The stamp holds no underscore or dot. That lets it sit as the last
            // underscore-separated part of a file name and be cut out again.
            string strStamp = Utilities.DateTimeString(true);
            Assert.True(strStamp.IndexOfAny(new[] { '_', '.' }) < 0);
            foreach (string strName in new[] { "RouteTransactions_12_" + strStamp + ".xml", "Stop_5_" + strStamp + ".png" })
            {
                // As frmImportExportStatus.DeleteOlderFiles takes the stamp apart.
                string[] arrParts = strName.Split('_');
                // Only .xml is removed, so for the .png name the part passed in still ends in
                // .png. The range check shows the converter still yields the stamp's time.
                DateTime dtStamp = Utilities.ConvertToDateTime_DTStamp(arrParts[arrParts.Length - 1].Replace(".xml", ""));
                Assert.InRange(dtStamp, dtBefore, DateTime.Now);
            }

            // As frmContactManagerEdit.GetDateFormat reads a Call's NewDate back.
            string strDate = Utilities.DateTimeString(false);
            // The date-only form is eight digits, yyyyMMdd. Inserting a slash at 4 and then at 7,
            // after the first insert has shifted the text, gives yyyy/MM/dd for the invariant
            // parser.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(strDate.Insert(4, "/").Insert(7, "/"), CultureInfo.InvariantCulture));
        }

        [Fact]
        public void CustomExceptionWritesOneEntry()
        {
            string strMessage = "Test " + Guid.NewGuid().ToString("N");
            // The constructor itself writes the log entry. The object is neither thrown nor kept.
            new CustomException("Tests.ComponentsTests", strMessage, "at Here()", "User <text>");

            int intFound = 0;
            // With fragment conformance, the reader accepts a log written as a run of top-level
            // elements without one root.
            XmlReaderSettings xrsFragment = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
            using (XmlReader xrLog = XmlReader.Create(Path.Combine(Constants.LOG_PATH, "ErrorLog.xml"), xrsFragment))
            {
                while (xrLog.ReadToFollowing(Constants.ERROR_LOG_TABLE_NAME))
                {
                    if (xrLog.GetAttribute(Constants.EX_ERRORCODE) == strMessage)
                    {
                        intFound++;
                        Assert.Equal("Tests.ComponentsTests", xrLog.GetAttribute("Source"));
                        // The angle brackets come back intact, so they were stored as escaped
                        // attribute text.
                        Assert.Equal("User <text>", xrLog.GetAttribute(Constants.EX_CUSTOMMESSAGE));
                    }
                }
            }
            // Exactly one match shows that one constructor call writes one entry.
            Assert.Equal(1, intFound);
        }

        [Fact]
        public void SignatureSavesThePenStrokesAsPng()
        {
            string strFile = Path.Combine(strDir, "Stop_5.png");
            using (Signature objPad = new Signature { Size = new Size(100, 50), BackColor = Color.White })
            {
                // The mouse handlers are protected, so they are called by reflection to draw a
                // horizontal stroke along y 25 from x 10 to x 90 without real input.
                Invoke(objPad, "OnMouseDown", 10, 25);
                Invoke(objPad, "OnMouseMove", 90, 25);
                Invoke(objPad, "OnMouseUp", 90, 25);
                objPad.Save(strFile);
                objPad.Clear(true);
                objPad.Save(strFile + ".empty.png");
            }
            using (Bitmap bmpSigned = new Bitmap(strFile))
            using (Bitmap bmpEmpty = new Bitmap(strFile + ".empty.png"))
            {
                // Pixel (50, 25) lies on the stroke. Pixel (50, 10) is 15 pixels above it and must
                // stay white, like the whole pad after Clear(true).
                Assert.Equal(Color.Black.ToArgb(), bmpSigned.GetPixel(50, 25).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmpSigned.GetPixel(50, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmpEmpty.GetPixel(50, 25).ToArgb());
            }
        }

        /// <summary>
        /// Looks up a non-public instance method by name on the control's runtime type and calls it
        /// with a left-button press at (x, y). If GetMethod finds nothing, it returns null and the
        /// call throws.
        /// </summary>
        static void Invoke(Control ctl, string strMethod, int x, int y)
        {
            ctl.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(ctl, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }
    }
}
