/*
 * Builds one window by hand and runs it. Each control is created, sized and placed at fixed
 * coordinates, then added to the form before Application.Run starts the message loop. The picker's
 * handler and the button's handler both write to the bottom label, so each overwrites the other's
 * text. The scrolling demo puts a 400-pixel-tall row panel inside a 140-pixel viewport panel, next
 * to a VScroller that is given the row panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYROLIO.PPCCustomControls.Example
{
    /// <summary>
    /// One form showing the library's controls: a DateTimePicker, a ColourButton, a ConfigField
    /// and a VScroller that scrolls a panel of rows.
    /// </summary>
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Form frmMain = new Form();
            frmMain.Text = "CYROLIO.PPCCustomControls";
            frmMain.ClientSize = new Size(240, 300);

            Label lblDate = new Label();
            lblDate.Location = new Point(10, 250);
            lblDate.Size = new Size(220, 20);
            lblDate.Text = "No date";

            DateTimePicker dtpDate = new DateTimePicker();
            dtpDate.Location = new Point(10, 10);
            // An empty Text from the picker shows as "No date", the same as the label's starting
            // text.
            dtpDate.ValueChanged += delegate { lblDate.Text = dtpDate.Text == string.Empty ? "No date" : "Date: " + dtpDate.Text; };

            ColourButton btnPress = new ColourButton();
            btnPress.Location = new Point(10, 40);
            btnPress.Size = new Size(80, 24);
            btnPress.Text = "Press";
            // The anonymous handler below captures this local, so the count keeps growing across
            // clicks for as long as the form lives.
            int intClicks = 0;
            btnPress.Click += delegate { intClicks++; lblDate.Text = "Clicked " + intClicks; };

            ConfigField cfgField = new ConfigField();
            cfgField.Location = new Point(10, 70);
            cfgField.Size = new Size(210, 26);
            cfgField.FieldName = "Customer";
            cfgField.FieldTitle = "Cust. No";
            cfgField.Mandatory = true;

            // The panel is taller than its viewport; the scroller moves it up and down inside it.
            Panel pnlView = new Panel();
            pnlView.Location = new Point(10, 105);
            pnlView.Size = new Size(220, 140);
            pnlView.BorderStyle = BorderStyle.FixedSingle;

            Panel pnlRows = new Panel();
            pnlRows.Location = new Point(0, 0);
            pnlRows.Size = new Size(200, 400);
            // 20 rows of 20 pixels exactly fill the 400-pixel height of pnlRows: row i sits at y =
            // i*20, so the last row starts at 380.
            for (int i = 0; i < 20; i++)
            {
                Label lblRow = new Label();
                lblRow.Location = new Point(4, i * 20);
                lblRow.Size = new Size(190, 20);
                lblRow.Text = "Row " + (i + 1);
                pnlRows.Controls.Add(lblRow);
            }

            // The scroller sits at x=200, just right of the 200-wide row panel. It is 138 high:
            // the 140-pixel viewport less its one-pixel border at top and bottom, so 200+18 fills
            // the 218-pixel inner width.
            VScroller vsRows = new VScroller();
            vsRows.Location = new Point(200, 0);
            vsRows.Size = new Size(18, 138);
            // This matches the 20-pixel spacing of the rows above.
            vsRows.RowHeight = 20;
            vsRows.ScrollRows = 3;
            vsRows.ScrollingPanel = pnlRows;

            pnlView.Controls.Add(pnlRows);
            pnlView.Controls.Add(vsRows);

            frmMain.Controls.Add(dtpDate);
            frmMain.Controls.Add(btnPress);
            frmMain.Controls.Add(cfgField);
            frmMain.Controls.Add(pnlView);
            frmMain.Controls.Add(lblDate);
            Application.Run(frmMain);
        }
    }
}
