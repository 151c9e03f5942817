/*
 * Owner-drawn button that paints itself in one of two colour schemes and switches between them as
 * the mouse goes down and up. The mouse handlers set the shared _state field and invalidate.
 * OnPaint reads _state, the colour fields and _buttonStyle to pick background, text and border
 * colours, then fills the control, outlines it and draws Text centred. The inherited BackColor and
 * ForeColor are neutralised, so only the custom colour properties affect painting.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace CYROLIO.PPCCustomControls
{
    public class ColourButton : System.Windows.Forms.Control
    {


        //Private Member Variables
        private States _state;
        private Color _normalBtnColour = Color.CornflowerBlue;
        private Color _normalTxtColour = Color.White;
        private Color _pushedBtnColour = Color.White;
        private Color _pushedTxtColour = Color.CornflowerBlue;
        /// <summary>
        /// Color.Empty means no explicit border colour. In Button style, OnPaint then falls back to
        /// the matching text colour.
        /// </summary>
        private Color _normalBorderColour = Color.Empty;
        private Color _pushedBorderColour = Color.Empty;
        /// <summary>
        /// The Font override returns this field, so MeasureString and DrawString in OnPaint use it
        /// rather than the inherited font.
        /// </summary>
        private Font _font = new Font("Tahoma", 8F, FontStyle.Regular);
        private Style _buttonStyle = Style.Button;


        //Overriden Properties   
        public override Color BackColor
        {
            get
            {
                // The getter always reports Color.Empty and the setter discards the value, so
                // assigning BackColor has no visual effect; the fill comes from NormalBtnColour or
                // PushedBtnColour.
                return Color.Empty;
            }
            set
            {
            }
        }
        public override Color ForeColor
        {
            get
            {
                // The getter always reports Color.Empty and the setter discards the value; text
                // colour comes from NormalTxtColour or PushedTxtColour.
                return Color.Empty;
            }
            set
            {
            }
        }

        public Color NormalBorderColor
        {
            get
            {
                return _normalBorderColour;
            }
            set
            {
                // Unlike the colour properties below, this setter does not invalidate, so the new
                // border colour shows only on the next repaint.
                _normalBorderColour = value;
            }
        }

        public Color PushedBorderColour
        {
            get
            {
                return _pushedBorderColour;
            }
            set
            {
                _pushedBorderColour = value;
            }
        }

        public override Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                // No Invalidate here, so a new font takes effect only when the control next
                // repaints for another reason.
                _font = value;
            }
        }


        //Custom Properties
        public Color NormalBtnColour
        {
            get
            {
                return _normalBtnColour;
            }
            set
            {
                _normalBtnColour = value;
                this.Invalidate();
            }
        }

        public Color NormalTxtColour
        {
            get
            {
                return _normalTxtColour;
            }
            set
            {
                _normalTxtColour = value;
                this.Invalidate();
            }
        }


        public Color PushedBtnColour
        {
            get
            {
                return _pushedBtnColour;
            }
            set
            {
                _pushedBtnColour = value;
                this.Invalidate();
            }
        }


        public Color PushedTxtColour
        {
            get
            {
                return _pushedTxtColour;
            }
            set
            {
                _pushedTxtColour = value;
                this.Invalidate();
            }
        }

        public Style ButtonStyle
        {
            get
            {
                return _buttonStyle;
            }
            set
            {
                // Flat draws the border in the background colour, so the outline blends into the
                // fill. Button draws a contrasting outline. The setter does not repaint.
                _buttonStyle = value;
            }
        }


        public ColourButton()
        {
            _state = ColourButton.States.Normal;
            // Assigns the same default value as the field initializer.
            _buttonStyle = ColourButton.Style.Button;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The pressed state is recorded before MouseDown is raised, so handlers see it.
            // Invalidate then makes OnPaint use the pushed colours.
            _state = States.Pushed;
            Focus();
            base.OnMouseDown(e);
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Returns to Normal before raising MouseUp, then repaints with the normal colours.
            _state = States.Normal;
            base.OnMouseUp(e);
            this.Invalidate();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Painting depends on Width and Height for both the fill and the text centring, so any
            // size change needs a full redraw.
            this.Invalidate();
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            //Get Colours
            Graphics g = e.Graphics;
            Color BackgroundColour;
            Color TextColour;
            Color BorderColour;

            if (_state == States.Normal)
            {
                BackgroundColour = _normalBtnColour;
                TextColour = _normalTxtColour;

                if (_buttonStyle == Style.Flat)
                {
                    BorderColour = _normalBtnColour;
                }
                else
                {
                    // Example: with NormalBorderColour left as Color.Empty and NormalTxtColour
                    // White, the outline is drawn in White.
                    if (Color.Empty == _normalBorderColour)
                        BorderColour = _normalTxtColour;
                    else
                        BorderColour = _normalBorderColour;
                }
            }
            else //Pushed
            {
                BackgroundColour = _pushedBtnColour;
                TextColour = _pushedTxtColour;

                if (_buttonStyle == Style.Flat)
                {
                    BorderColour = _pushedBtnColour;
                }
                else
                {
                    if (Color.Empty == _pushedBorderColour)
                        BorderColour = _pushedTxtColour;
                    else
                        BorderColour = _pushedBorderColour;
                }
            }


            //Draw Button
            SolidBrush brush = new SolidBrush(BackgroundColour);
            Pen pen = new Pen(BorderColour);
            SolidBrush TxtBrush = new SolidBrush(TextColour);

            //Draw Rectangles
            g.FillRectangle(brush, 0, 0, this.Width, this.Height);
            // Subtracting 1 keeps the right and bottom edges inside the control. For example, a
            // 100x30 button gets an outline from (0,0) to (99,29).
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);


            //Render Text Centred
            SizeF TxtSize = new SizeF();
            TxtSize = e.Graphics.MeasureString(Text, Font);

            float TxtX = 0.0F;
            float TxtY = 0.0F;

            // When the text is at least as wide as the control, TxtX stays 0, so the text starts
            // at the left edge and is cut off on the right. Example: Width 100 and text width 40
            // give TxtX 30.
            if (TxtSize.Width < this.Width)
            {
                TxtX = ((this.Width - TxtSize.Width) / 2);
            }
            if (TxtSize.Height < this.Height)
            {
                TxtY = ((this.Height - TxtSize.Height) / 2);
            }

            g.DrawString(Text, Font, TxtBrush, TxtX, TxtY);

            // The brushes and pen are created on every paint, so they are released here each time.
            brush.Dispose();
            pen.Dispose();
            TxtBrush.Dispose();
        }



        //Enumerations
        public enum Style
        {
            Flat,
            Button
        }

        public enum States
        {
            Normal,
            Pushed
        }

    }

}
