using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CYROLIO.PPCCustomControls {
/// <summary>
/// Month calendar that DateTimePicker drops down: a header with the month, the year and two
/// arrows, then a row of day names and six weeks of days. A click on a day sets Value and closes.
/// </summary>
public class DayPickerPopup : System.Windows.Forms.Control
{
#region Constants
    private class Const
    {
        internal const int CellWidth = 28;
        internal const int CellHeight = 18;
        /// <summary>
        /// Height of the month/year header. The arrows take ArrowWidth at each end of it.
        /// </summary>
        internal const int HeaderHeight = 20;
        internal const int ArrowWidth = 20;
    }
#endregion

#region Gui
    private DateTime m_value = new DateTime(0);
    /// <summary>
    /// First day of the month on show.
    /// </summary>
    private DateTime m_month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

    event EventHandler m_valueChanged;
    public event EventHandler ValueChanged
    {
        add { m_valueChanged += value; }
        remove { m_valueChanged -= value; }
    }
    event EventHandler m_closeUp;
    public event EventHandler CloseUp
    {
        add { m_closeUp += value; }
        remove { m_closeUp -= value; }
    }
#endregion
#region Ctor

    public DayPickerPopup()
    {
        Visible = false;
        Font = new Font("Tahoma", 8F, FontStyle.Regular);
        Size = new Size(7 * Const.CellWidth + 1, Const.HeaderHeight + 7 * Const.CellHeight + 1);
    }

#endregion

    /// <summary>
    /// The picked date. new DateTime(0) means no date. Setting a different value shows its month
    /// and raises ValueChanged.
    /// </summary>
    public DateTime Value
    {
        get
        {
            return m_value;
        }
        set
        {
            if (value == m_value)
                return;

            m_value = value;
            if (m_value.Ticks != 0)
                m_month = new DateTime(m_value.Year, m_value.Month, 1);
            Invalidate();

            if (m_valueChanged != null)
                m_valueChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Shows the calendar at (x, y) of its parent in the given colours, or hides it.
    /// </summary>
    public void Display(bool visible, int x, int y, Color back, Color fore)
    {
        if (visible)
        {
            Location = new Point(x, y);
            BackColor = back;
            ForeColor = fore;
            BringToFront();
        }
        Visible = visible;
    }

    /// <summary>
    /// Grid column of the month's first day, counted from the culture's first day of the week.
    /// </summary>
    private int FirstColumn
    {
        get
        {
            return ((int)m_month.DayOfWeek - (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek + 7) % 7;
        }
    }

#region Overrides

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        SolidBrush brushFore = new SolidBrush(ForeColor);
        SolidBrush brushBack = new SolidBrush(BackColor);
        Pen penFrame = new Pen(SystemColors.WindowFrame);
        StringFormat format = new StringFormat();
        format.Alignment = StringAlignment.Center;
        format.LineAlignment = StringAlignment.Center;

        // header: month and year between the two arrows
        g.DrawString(m_month.ToString("MMMM yyyy"), Font, brushFore, new RectangleF(0, 0, Width, Const.HeaderHeight), format);
        int yMid = Const.HeaderHeight / 2;
        g.FillPolygon(brushFore, new Point[] { new Point(6, yMid), new Point(12, yMid - 5), new Point(12, yMid + 5) });
        g.FillPolygon(brushFore, new Point[] { new Point(Width - 7, yMid), new Point(Width - 13, yMid - 5), new Point(Width - 13, yMid + 5) });

        // day names, then the days of the month
        string[] strDayNames = DateTimeFormatInfo.CurrentInfo.ShortestDayNames;
        int intFirstDay = (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
        for (int i = 0; i < 7; i++)
            g.DrawString(strDayNames[(intFirstDay + i) % 7], Font, brushFore,
                new RectangleF(i * Const.CellWidth, Const.HeaderHeight, Const.CellWidth, Const.CellHeight), format);
        g.DrawLine(penFrame, 0, Const.HeaderHeight + Const.CellHeight - 1, Width, Const.HeaderHeight + Const.CellHeight - 1);

        int intDays = DateTime.DaysInMonth(m_month.Year, m_month.Month);
        for (int intDay = 1; intDay <= intDays; intDay++)
        {
            int intCell = FirstColumn + intDay - 1;
            Rectangle rect = new Rectangle((intCell % 7) * Const.CellWidth,
                Const.HeaderHeight + (intCell / 7 + 1) * Const.CellHeight, Const.CellWidth, Const.CellHeight);
            bool blnSelected = m_value.Ticks != 0 && m_value.Date == m_month.AddDays(intDay - 1);
            if (blnSelected)
                g.FillRectangle(brushFore, rect);
            g.DrawString(intDay.ToString(), Font, blnSelected ? brushBack : brushFore, rect, format);
        }

        g.DrawRectangle(penFrame, 0, 0, Width - 1, Height - 1);
    }

    /// <summary>
    /// The header arrows page the month; a click on a day picks it and closes the calendar.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Y < Const.HeaderHeight)
        {
            if (e.X < Const.ArrowWidth)
                m_month = m_month.AddMonths(-1);
            else if (e.X >= Width - Const.ArrowWidth)
                m_month = m_month.AddMonths(1);
            Invalidate();
            return;
        }

        int intRow = (e.Y - Const.HeaderHeight) / Const.CellHeight - 1;
        int intDay = intRow * 7 + e.X / Const.CellWidth - FirstColumn + 1;
        if (intRow < 0 || e.X >= 7 * Const.CellWidth || intDay < 1 || intDay > DateTime.DaysInMonth(m_month.Year, m_month.Month))
            return;

        Value = m_month.AddDays(intDay - 1);
        Visible = false;
        if (m_closeUp != null)
            m_closeUp(this, EventArgs.Empty);
    }
#endregion
}
}
