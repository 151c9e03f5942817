using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYROLIO.PPCCustomControls {
/// <summary>
/// Represents a Windows day picker control.
/// </summary>
public class DateTimePicker : System.Windows.Forms.Control
{
#region Constants
    private class Const
    {
        internal const string DefaultStartDate = "January 1, 2005";
        internal const DateTimePickerFormat DefaultFormat = DateTimePickerFormat.Short;
        /// <summary>
        /// Width of the clear ("X") area at the right edge. Painting, the arrow position and the
        /// mouse hit test all share this value.
        /// </summary>
        internal const int Close_Width = 20;
        /// <summary>
        /// Height is one line of 8.25pt Courier New measured on the screen device context. It is
        /// computed once, when Const is first used.
        /// </summary>
        internal static System.Drawing.Size DefaultDateTimePickerSize = new Size(206, (int)Graphics.FromHwnd(new IntPtr(0)).MeasureString("tmp", new System.Drawing.Font("Courier New", 8.25F)).ToSize().Height);
		internal static Size DropArrowSize = new Size(8, 5);
    }
#endregion

#region Gui

    private Bitmap m_bmp = null;
    private Graphics m_graphics = null;
    private Point[] m_arrowPoints = new Point[3];

    private SolidBrush m_brushFore = null;
    private SolidBrush m_brushDisabled = null;
    private SolidBrush m_brushFrame = null;
    private Pen m_penFrame = null;

    private DayPickerPopup m_dayPicker = new DayPickerPopup();
	
	/// <summary>
	/// The constructor replaces this initial value with Const.DefaultFormat.
	/// </summary>
	private DateTimePickerFormat m_format = DateTimePickerFormat.Long; 	// The display format.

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
    public event EventHandler DropDown
    {
        add { m_dropDown += value; }
        remove { m_dropDown -= value; }
    }
    event EventHandler m_dropDown;
#endregion
#region Ctor

    public DateTimePicker()
    {
        m_dayPicker.CloseUp += new EventHandler(OnDayPickerCloseUp);
        m_dayPicker.ValueChanged += new EventHandler(OnDayPickerValueChanged);

        // An empty Text stores DateTime(0), which serves as the "no date" marker.
        Text = string.Empty;
		Format = Const.DefaultFormat;

		Size = Const.DefaultDateTimePickerSize;
    }

#endregion
    public static DateTime MaxDateTime
    {
        get
        {
            return DateTime.MaxValue;
        }
    }
    public static DateTime MinDateTime
    {
        get
        {
            return DateTime.MinValue;
        }
    }
    /// <summary>
    /// Gets or sets the format in which the date and time are displayed. 
    /// </summary>
	public DateTimePickerFormat Format
	{
		get
		{
			return m_format;
		}
		set	
		{
            
            m_format=value;
            Invalidate();
		}
	}
    
    /// <summary>
    /// Gets or sets the selected value. 
    /// </summary>
    public System.DateTime Value 
    {
        get
        {
            return m_dayPicker.Value;
        }
        set
        {
            m_dayPicker.Value = value;
        }
    }
    
    /// <summary>
    /// Resets the bound value of the control the DateTimePickerControl's default binding property. 
    ///<remarks>This property hides the control inherited property.</remarks>
    /// </summary>
    public override string Text
    {
        get
        {
            // Zero ticks (DateTime(0), which equals DateTime.MinValue) is shown as empty text.
            if (Value.Ticks == 0)
                return string.Empty;

            if (m_format == DateTimePickerFormat.Short)
            {
                return Value.ToShortDateString();
            }
            else
            {
                return Value.ToLongDateString();
            }
        }
        set
        {
            if (value.Equals(string.Empty)) {
                Value = new DateTime(0);
                return;
            }

            // DateTime.Parse uses the current culture. It throws FormatException on text it cannot
            // read.
            Value = DateTime.Parse(value);
        }
    }
	

#region Overrides

    protected override void OnPaint(PaintEventArgs e)
    {
        CreateMemoryBitmap();
        CreateGdiObjects();

        m_graphics.Clear(BackColor);

        Size sizeFore;
        
        // Empty text is measured as "tmp", so the vertical centring still uses a normal line
        // height.
        if (Text.Equals(string.Empty))
            sizeFore = m_graphics.MeasureString("tmp", Font).ToSize();
        else
            sizeFore = m_graphics.MeasureString(Text, Font).ToSize();

		m_graphics.DrawString(Text, Font, Enabled ? m_brushFore : m_brushDisabled, 
            					4, (Height - sizeFore.Height) / 2);

        m_graphics.FillPolygon(m_brushFrame, m_arrowPoints);	

        //Draw Date resetter (fake button)
	    m_graphics.DrawString("X",Font,m_brushFore,this.Width-Const.Close_Width/2-2, (Height - sizeFore.Height) / 2);

        // draw frame
        m_graphics.DrawRectangle(m_penFrame, 0, 0, Width - Const.Close_Width, Height - 1);
        m_graphics.DrawRectangle(m_penFrame, Width - Const.Close_Width, 0, Const.Close_Width - 1, Height - 1);

        // draw result

        e.Graphics.DrawImage(m_bmp, 0, 0);
    }

    /// <summary>
    /// Painting nothing here avoids flicker, since OnPaint covers every pixel from the memory
    /// bitmap.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // OnPaint draws the whole control from the memory bitmap.
    }
#region Events
    /// <summary>
    /// Reports as soon as mouse key got down.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // A click inside the clear area resets the value and closes the calendar without opening
        // it.
        if ((e.X < this.Width) && (e.X > (this.Width - Const.Close_Width)))
        {
            //reset date
            Value = new DateTime(0);

            if (m_dayPicker.Visible)
            {
                //if day picker is visible then close it.
                m_dayPicker.Visible = false;
            }
            return;
        }

        // Opening with no date starts the calendar at the current date and time.
        if (Text.Equals(string.Empty))
		{
			//If Date hasn't been set - set to now 
			Value = System.DateTime.Now;
		}

        // Adding day picker control to toplevel window if it hasn't been added yet.
        if (m_dayPicker.Parent == null)
            TopLevelControl.Controls.Add(m_dayPicker);

        Point pt = new Point(Left, Bottom + 1);
        // The two screen points differ by the parent's client origin relative to the top-level
        // client area. Offsetting by that difference moves pt from parent coordinates into
        // top-level coordinates.
        Point ControlPos = (this.Parent.PointToScreen(this.Parent.Location));
        Point FormPos = (this.TopLevelControl.PointToScreen(this.Parent.Location));
        pt.Offset(ControlPos.X - FormPos.X, ControlPos.Y - FormPos.Y);


        //Shift pt if it's better
        if (pt.Y + m_dayPicker.Size.Height > this.TopLevelControl.ClientRectangle.Height)
        {
            /*
           the mini-cal is going to be partially off the screen because of its position
           -> move it upwards so that it is fully visible.
           First - attempt to move it up.
        */
            pt.Y -= (this.Height + m_dayPicker.Size.Height + 2);

            if (pt.Y < 0)
            {
                // If it still starts above the top, it is aligned with the window's bottom edge
                // instead.
                pt.Y = this.TopLevelControl.ClientRectangle.Height - m_dayPicker.Size.Height;
            }
        }

        //try to fit on x axis from right of control
        if (pt.X + m_dayPicker.Size.Width > this.TopLevelControl.ClientRectangle.Width)
        {
            // Right-aligns with the window. A popup wider than the window gets a negative X.
            pt.X = this.TopLevelControl.ClientRectangle.Width - m_dayPicker.Size.Width;
        }

        // position day picker
        m_dayPicker.Display(!m_dayPicker.Visible, pt.X, pt.Y, this.BackColor, this.ForeColor);

        // DropDown or CloseUp is chosen from the visibility after the toggle.
        if (m_dayPicker.Visible && m_dropDown != null)
        {
            m_dropDown(this, EventArgs.Empty);
        }

        if (!m_dayPicker.Visible && m_closeUp != null)
        {
            m_closeUp(this, EventArgs.Empty);
        }
    }
    private void OnDayPickerCloseUp(object sender, EventArgs e)
    {
        if (m_closeUp != null)
        {
            m_closeUp(this, EventArgs.Empty);
		}
	}
	private void OnDayPickerValueChanged(object sender, EventArgs e)
	{
        Invalidate();

		if(m_valueChanged != null) {
			// Forwards the popup's event args with this control as sender.
			m_valueChanged(this, e);
		}
	}
#endregion
	private void CreateMemoryBitmap()
	{
		// The bitmap and arrow points are rebuilt only when the control size changes.
		if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height) 
		{
			m_bmp = new Bitmap(Width, Height);
            
			m_graphics = Graphics.FromImage(m_bmp);
			
			// The arrow sits 4 px left of the clear area. At width 206 the points have X values
			// 174, 182 and 178.
			m_arrowPoints[0].X = Width - Const.DropArrowSize.Width - 4 - Const.Close_Width;
			m_arrowPoints[0].Y = (Height - Const.DropArrowSize.Height + 1) / 2;
			m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
			m_arrowPoints[1].Y = m_arrowPoints[0].Y;
			m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width / 2;
			m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;
		}
	}
	private void CreateGdiObjects()
	{
		if (m_brushFrame == null)
			m_brushFrame = new SolidBrush(SystemColors.WindowFrame);

		if (m_penFrame == null)
			m_penFrame = new Pen(SystemColors.WindowFrame);

		// Only the fore brush follows a property and is rebuilt when ForeColor changes. The others
		// use fixed system colours and are created once.
		if (m_brushFore == null || m_brushFore.Color != ForeColor)
			m_brushFore = new SolidBrush(ForeColor);

		if (m_brushDisabled == null)
			m_brushDisabled = new SolidBrush(SystemColors.GrayText);
	}
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        Invalidate();
    }
#endregion
}
}
