/*
 * Checks the support code without a full route: the FormValidator key and string filters, the
 * timer's export decision through a subclass that only counts, Control+Z undo through SendKeys,
 * the banner image in two forms' resources, and the provision list template. The card folder holds
 * only Export, which the timer inspects. The provision test also rewrites the program's
 * Settings.xml and restores it afterwards. Dispose resets the static storage and sync flags so
 * later tests see no transfer running and no sync form.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.PPCApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PPCApp's support classes and files: the key and string checks, the automatic sync, undo in
    /// the focused box, the banner resource and the provision list template.
    /// </summary>
    public class SupportTests : IDisposable
    {
        /// <summary>
        /// Backspace is character 8; every filter below lets it pass so the user can delete.
        /// </summary>
        private const char BACKSPACE = (char)8;
        private readonly string strCard = Path.Combine(Path.GetTempPath(), "SupportTests_" + Guid.NewGuid().ToString("N"));
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;

        public SupportTests()
        {
            Directory.CreateDirectory(Path.Combine(strCard, "ABSXML_EU", "Export"));
            Config.gvarStorageLocation = "SD Card";
            Config.gvarStorageCardPath = strCard;
        }

        public void Dispose()
        {
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            // The timer test leaves these flags set, and other code reads them, so they are
            // cleared here.
            Config.blnExpImpProcess_Running = false;
            Config.blnSyncForm = false;
            Directory.Delete(strCard, true);
        }

        [Fact]
        public void CharacterFiltersBlockWhatTheFieldCannotHoldAndLetBackspacePass()
        {
            // A filter returns true for a key to block: digits pass, while letters, punctuation,
            // space and Enter (13) are blocked.
            foreach (char chr in new char[] { '0', '7', BACKSPACE })
                Assert.False(FormValidator.isNotNumeric(chr));
            foreach (char chr in new char[] { 'a', '.', '-', ' ', (char)13 })
                Assert.True(FormValidator.isNotNumeric(chr));

            // Letters of either case pass; digits, space and dot are blocked.
            foreach (char chr in new char[] { 'a', 'Z', BACKSPACE })
                Assert.False(FormValidator.isAlpha_UpperSign(chr));
            foreach (char chr in new char[] { '1', ' ', '.' })
                Assert.True(FormValidator.isAlpha_UpperSign(chr));

            // Letters and digits pass; underscore, dot, space and hyphen are blocked.
            foreach (char chr in new char[] { 'a', 'Z', '5', BACKSPACE })
                Assert.False(FormValidator.isNotAllChar_Upper(chr));
            foreach (char chr in new char[] { '_', '.', ' ', '-' })
                Assert.True(FormValidator.isNotAllChar_Upper(chr));

            // Letters, digits and the hyphen pass; space, apostrophe, dot and star are blocked.
            foreach (char chr in new char[] { 'p', 'O', '3', '-', BACKSPACE })
                Assert.False(FormValidator.isNotBarcode(chr));
            foreach (char chr in new char[] { ' ', '\'', '.', '*' })
                Assert.True(FormValidator.isNotBarcode(chr));
        }

        [Fact]
        public void DecimalFilterAllowsOnePointAndOneDecimal()
        {
            // The third argument is the insertion position; after "123" a digit or the first point
            // passes.
            Assert.False(FormValidator.isNotNumericDecimal('5', "123", 3));
            Assert.False(FormValidator.isNotNumericDecimal('.', "123", 3));
            Assert.False(FormValidator.isNotNumericDecimal(BACKSPACE, "12.5", 4));
            Assert.True(FormValidator.isNotNumericDecimal('x', "123", 3));
            // a second point
            Assert.True(FormValidator.isNotNumericDecimal('.', "12.5", 2));
            // a second decimal behind the point, while a digit in front of it passes
            Assert.True(FormValidator.isNotNumericDecimal('7', "12.5", 4));
            // At position 4 of "12.5" the digit would be a second decimal and is blocked; at
            // position 1 it lands before the point and passes.
            Assert.False(FormValidator.isNotNumericDecimal('7', "12.5", 1));
        }

        [Fact]
        public void LessThanFilterKeepsTheValueUnderItsMaximum()
        {
            // The key is appended, and the result must stay strictly under the maximum: "9998"
            // passes, while "9999" and "10000" are blocked.
            Assert.False(FormValidator.isNotNumericLessThan('8', "999", 9999));
            Assert.True(FormValidator.isNotNumericLessThan('9', "999", 9999));
            Assert.True(FormValidator.isNotNumericLessThan('0', "1000", 9999));
            // A text too long for a number is blocked rather than throwing, and "0005" counts as 5
            // and passes.
            Assert.True(FormValidator.isNotNumericLessThan('1', "99999999999999999999", 9999));
            Assert.False(FormValidator.isNotNumericLessThan('5', "000", 9999));
            Assert.False(FormValidator.isNotNumericLessThan(BACKSPACE, "9999", 9999));
            Assert.True(FormValidator.isNotNumericLessThan('a', "", 9999));
        }

        [Fact]
        public void StringChecksAcceptOnlyWhatTheCallersConvert()
        {
            // isNumeric accepts only digits, leading zeros included; an empty string, a sign, a
            // point, a space or a letter fails.
            Assert.True(FormValidator.isNumeric("0123"));
            foreach (string str in new string[] { "", "-1", "1.5", " 1", "1a" })
                Assert.False(FormValidator.isNumeric(str));

            // isAnyNumeric accepts an optional sign and surrounding spaces up to the long maximum,
            // and ToInt64 converts each accepted string without throwing.
            foreach (string str in new string[] { "42", "-7", "+3", " 12 ", "9223372036854775807" })
            {
                Assert.True(FormValidator.isAnyNumeric(str));
                Convert.ToInt64(str);
            }
            // One past the long maximum, exponent notation, a lone sign, blanks and null are all
            // refused.
            foreach (string str in new string[] { "", " ", "-", "1.5", "1e3", "12a", "9223372036854775808", null })
                Assert.False(FormValidator.isAnyNumeric(str));
        }

        /// <summary>
        /// Counts StartExport calls instead of exporting, so the tick's decision is visible without
        /// any transfer.
        /// </summary>
        private class CountingTimer : PELSANIATimer
        {
            public int intExports;
            protected override void StartExport() { intExports++; }
        }

        [Fact]
        public void TimerStartsAnExportOnlyWhenFilesWaitAndNoTransferRuns()
        {
            CountingTimer objTimer = new CountingTimer();
            objTimer.TimerEnabled = true;
            Config.blnSyncAskUser = false;
            Config.blnSyncForm = false;
            Config.blnExpImpProcess_Running = false;

            // No file waits in Export, so no export starts.
            objTimer.Timer_tick(null, EventArgs.Empty);
            Assert.Equal(0, objTimer.intExports);

            // A waiting export file is not enough while a transfer runs.
            File.WriteAllText(Path.Combine(strCard, "ABSXML_EU", "Export", "StopTransactions_1_20261214101010.xml"), "<StopTransactions />");
            Config.blnExpImpProcess_Running = true;
            objTimer.Timer_tick(null, EventArgs.Empty);
            Assert.Equal(0, objTimer.intExports);

            Config.blnExpImpProcess_Running = false;
            // An open sync form also holds the export back.
            Config.blnSyncForm = true;
            objTimer.Timer_tick(null, EventArgs.Empty);
            Assert.Equal(0, objTimer.intExports);

            Config.blnSyncForm = false;
            // With a file waiting, no transfer running and no sync form, one export starts.
            objTimer.Timer_tick(null, EventArgs.Empty);
            Assert.Equal(1, objTimer.intExports);

            // A disabled timer starts nothing, even though the file still waits.
            objTimer.TimerEnabled = false;
            objTimer.Timer_tick(null, EventArgs.Empty);
            Assert.Equal(1, objTimer.intExports);
        }

        [Fact]
        public void ControlZUndoesTheLastEditOfTheFocusedBox()
        {
            using (Form frm = new Form())
            {
                // The box to undo sits inside a panel, while the other box sits on the form
                // itself, so the undo must reach a nested focused control.
                Panel pnl = new Panel();
                TextBox txtOther = new TextBox();
                TextBox txtCount = new TextBox();
                pnl.Controls.Add(txtCount);
                frm.Controls.Add(pnl);
                frm.Controls.Add(txtOther);
                frm.Show();
                // The other box is edited first, so an undo sent to the wrong box would show.
                txtOther.Paste("5");
                txtCount.Focus();
                // DoEvents lets the focus change be processed before the edit and the key press.
                Application.DoEvents();
                txtCount.Paste("12");

                // Undo clears "12" from the focused box and leaves "5" in the other.
                PELSANIA.TorreVan.PPC.PPCApp.SendKeys.SendControlZ();

                Assert.Equal("", txtCount.Text);
                Assert.Equal("5", txtOther.Text);
            }
        }

        [Fact]
        public void StartAndAboutScreensFindTheirBanner()
        {
            Assert.NotNull(new ComponentResourceManager(typeof(frmStartScreen)).GetObject("imgBanner.Image"));
            Assert.NotNull(new ComponentResourceManager(typeof(frmAbout)).GetObject("imgBanner.Image"));
        }

        [Fact]
        public void ProvisionListTemplatePrintsTheGroupsAndTheirTotal()
        {
            // Settings.xml lives in the program folder and is shared, so its old text is kept and
            // restored in finally, or the file is deleted when there was none.
            string strSettings = UIUtil.ApplicationFileName(Path.Combine("Config", "Settings.xml"));
            string strOldSettings = File.Exists(strSettings) ? File.ReadAllText(strSettings) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(strSettings));
            // Zero top line feeds and margins, so the title is expected on the first line and each
            // line starts at its first column.
            File.WriteAllText(strSettings, "<Settings><MainSetting DeviceId=\"DEV1\" /><PrinterSetting PageLength=\"30\" TopLineFeeds=\"0\" BottomMargin=\"0\" LeftMargin=\"0\" /></Settings>");
            try
            {
                Config.gstrCurrentLanguage = "ENGLISH";
                UIUtil.LoadResourceData();
                // Route ID 1 selects Route_1.xml and Provision_1.xml; the report prints the
                // route's Number attribute (7), not the ID, and the week and weekday are expected
                // to follow the route date.
                Config.gvarROUTE_ID = "1";
                Config.gvarCustID = string.Empty;
                Config.gvarROUTE_DATE = new DateTime(2026, 12, 15);
                string strData = Path.Combine(strCard, "ABSXML_EU");
                File.WriteAllText(Path.Combine(strData, "Route_1.xml"), "<Route Number=\"7\" Mileage=\"100\" Status=\"1\" />");
                // The file lists group 2 before group 1, yet the report is expected to print group
                // 1 first.
                File.WriteAllText(Path.Combine(strData, "Provision_1.xml"), "<Provision><Route StartMileage=\"100\" EndMileage=\"\" />"
                    + "<PGGrp pgID=\"2\" pGDESC=\"Linen\" QTY=\"40\" /><PGGrp pgID=\"1\" pGDESC=\"Workwear\" QTY=\"25\" /></Provision>");

                string strReport = new PELSANIAReports().Provisional_Report(UIUtil.ApplicationFileName(Path.Combine("Templates", "ProvisionList_ENGLISH.txt")), Path.Combine(strData, "ProvisionList.txt"));

                string[] arrLines = strReport.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                Assert.StartsWith("PROVISION LIST", arrLines[0]);
                Assert.EndsWith("Page 1", arrLines[0]);
                Assert.Contains("Route 7 Week 50 Tuesday", strReport);
                // no end mileage yet: the end mileage and distance lines are blank
                Assert.DoesNotContain("End mileage", strReport);
                Assert.DoesNotContain("Total distance", strReport);
                // Group lines start with their ID; the total, 25 + 40 = 65, is three lines below
                // the first group, with one line between it and the second group.
                int intFirst = Array.FindIndex(arrLines, s => s.StartsWith("1 "));
                Assert.Matches(@"^1 +Workwear +25$", arrLines[intFirst]);
                Assert.Matches(@"^2 +Linen +40$", arrLines[intFirst + 1]);
                Assert.Matches(@"^Total +65$", arrLines[intFirst + 3]);
            }
            finally
            {
                if (strOldSettings == null)
                    File.Delete(strSettings);
                else
                    File.WriteAllText(strSettings, strOldSettings);
            }
        }
    }
}
