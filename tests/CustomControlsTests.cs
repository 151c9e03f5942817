/*
 * Drives the custom date picker, colour button, config field and vertical scroller by calling
 * their protected mouse, paint and message handlers directly, so no real input is needed. The
 * nested subclasses open OnMouseDown, WndProc and OnPaint to the tests. MouseDown reaches
 * Control.OnMouseDown by reflection for the popup. Tests that need a handle or a popup put the
 * control on a shown Form. The config field and scroller are checked through their properties
 * alone.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using CYROLIO.PPCCustomControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The custom controls library driven through its own mouse, paint and value handlers.
    /// </summary>
    public class CustomControlsTests
    {
        class TestPicker : CYROLIO.PPCCustomControls.DateTimePicker
        {
            /// <summary>
            /// Presses at x on row 5 of the picker. The test uses x 10 to open the calendar and a
            /// point near the right edge to clear the value.
            /// </summary>
            public void Down(int x) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0)); }
        }

        class TestButton : ColourButton
        {
            public void Send(int intMsg)
            {
                // lParam packs the point (5, 5) with y in the high word and x in the low word.
                // wParam is 1 only for the button-down message.
                Message msg = Message.Create(Handle, intMsg, (IntPtr)(intMsg == 0x201 ? 1 : 0), (IntPtr)((5 << 16) | 5));
                WndProc(ref msg);
            }
            public Color Painted()
            {
                // Paints into an off-screen bitmap the size of the button and returns pixel (3,
                // 3), which the test compares with the face colour.
                Bitmap bmp = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(bmp))
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
                return bmp.GetPixel(3, 3);
            }
        }

        static void MouseDown(Control ctl, int x, int y)
        {
            // The method is found on Control, not on the runtime type, so any override on the
            // popup still runs through virtual dispatch.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(ctl, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Returns the first DayPickerPopup among the form's controls, or null if there is none.
        /// </summary>
        static DayPickerPopup Popup(Form frm)
        {
            foreach (Control ctl in frm.Controls)
                if (ctl is DayPickerPopup)
                    return (DayPickerPopup)ctl;
            return null;
        }

        [Fact]
        public void PickingADayInTheCalendarSetsTheValueAndClearingEmptiesIt()
        {
            using (Form frm = new Form())
            {
                TestPicker dtp = new TestPicker();
                frm.Controls.Add(dtp);
                frm.Show();
                int intChanged = 0, intCloseUp = 0;
                dtp.ValueChanged += delegate (object sender, EventArgs e) { Assert.Same(dtp, sender); intChanged++; };
                dtp.CloseUp += delegate { intCloseUp++; };

                // Opening with no date starts at today and drops the calendar down.
                dtp.Down(10);
                DayPickerPopup popup = Popup(frm);
                Assert.True(popup.Visible);
                Assert.Equal(DateTime.Today, dtp.Value.Date);

                // Next month's arrow, then day 1 in its column of the first week row.
                MouseDown(popup, popup.Width - 5, 5);
                DateTime datFirst = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
                // Counts the day's column from the culture's first weekday. Adding 7 before % 7
                // keeps the result non-negative: with Monday first, a Sunday (0) gives (0 - 1 + 7)
                // % 7 = 6.
                int intCol = ((int)datFirst.DayOfWeek - (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek + 7) % 7;
                // The count is reset so it covers only the day click, whatever the opening and the
                // month change fired.
                intChanged = 0;
                // Each day column is 28 pixels wide, so x = column × 28 + 14 is a column's centre.
                // y = 20 + 18 + 9 falls 9 pixels into the first week row.
                MouseDown(popup, intCol * 28 + 14, 20 + 18 + 9);
                Assert.Equal(datFirst, dtp.Value);
                Assert.Equal(datFirst.ToShortDateString(), dtp.Text);
                Assert.Equal(1, intChanged);
                Assert.False(popup.Visible);
                Assert.Equal(1, intCloseUp);

                // The "X" area clears the value and closes an open calendar.
                dtp.Down(10);
                Assert.True(popup.Visible);
                dtp.Down(dtp.Width - 5);
                // A cleared value is a DateTime of zero ticks and shows as empty text.
                Assert.Equal(0, dtp.Value.Ticks);
                Assert.Equal(string.Empty, dtp.Text);
                // Two changes: the day click and the clear.
                Assert.Equal(2, intChanged);
                Assert.False(popup.Visible);
            }
        }

        [Fact]
        public void ColourButtonShowsPushedColoursWhileDownAndClicks()
        {
            using (Form frm = new Form())
            {
                TestButton btn = new TestButton();
                btn.Size = new Size(80, 24);
                frm.Controls.Add(btn);
                frm.Show();
                int intClicks = 0;
                btn.Click += delegate { intClicks++; };

                btn.Send(0x201); // WM_LBUTTONDOWN
                Assert.Equal(btn.PushedBtnColour.ToArgb(), btn.Painted().ToArgb());
                btn.Send(0x202); // WM_LBUTTONUP
                Assert.Equal(btn.NormalBtnColour.ToArgb(), btn.Painted().ToArgb());
                Assert.Equal(1, intClicks);
            }
        }

        [Fact]
        public void MandatoryConfigFieldTicksAndLocksItsCheckbox()
        {
            ConfigField cfg = new ConfigField();
            // Setting Mandatory after ShowField = false turns ShowField back on and disables the
            // checkbox.
            cfg.ShowField = false;
            cfg.Mandatory = true;
            Assert.True(cfg.ShowField);
            foreach (Control ctl in cfg.Controls)
                if (ctl is CheckBox)
                    Assert.False(ctl.Enabled);
        }

        [Fact]
        public void VScrollerStepsItsPanelAndSnapsAtTheEnds()
        {
            Panel pnl = new Panel();
            pnl.Size = new Size(200, 400);
            VScroller vs = new VScroller();
            vs.Size = new Size(18, 138);
            vs.RowHeight = 20;
            vs.ScrollRows = 3;
            vs.ScrollingPanel = pnl;
            // The overflow is 400 - 138 = 262 pixels and one step is 3 × 20 = 60, so five steps,
            // rounded up, cover it.
            Assert.Equal(5, vs.Maximum);

            vs.Value = 1;
            Assert.Equal(-60, pnl.Top);
            vs.Value = 2;
            Assert.Equal(-120, pnl.Top);
            // Top follows the value in both directions, at -60 per step.
            vs.Value = 1;
            Assert.Equal(-60, pnl.Top);
            vs.Value = 5;
            // The last step snaps the panel to -262, so its bottom meets the scroller's instead of
            // moving a full 300 pixels.
            Assert.Equal(138 - 400, pnl.Top);
            vs.Value = 0;
            Assert.Equal(0, pnl.Top);
        }
    }
}
