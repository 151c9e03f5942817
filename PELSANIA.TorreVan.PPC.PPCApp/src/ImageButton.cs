/*
 * Draws an owner-drawn button that shows a centred image and reacts to touch. Each paint builds
 * the picture in an offscreen bitmap and then copies it to the screen in one call. The background
 * erase is suppressed because the offscreen bitmap covers the whole client area. Mouse down and
 * mouse up toggle a pushed flag and invalidate the control. The repaint then shifts the image one
 * pixel and may draw a border. The image's top-left pixel is treated as transparent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for ImageButton. 
	/// Custom User Control which raises Events.
	/// Create a Windows User control. 
	/// Add Click, MouseDown and MouseUp Events.
	/// Add the Dll to the Custom Control Library user control files.
	/// Note: Control should have been created with Visual Studio2003.
	/// </summary>
	public class ImageButton : System.Windows.Forms.Control
    {
        /// <summary>
        /// When this is null, only the focus fill or the parent colour is drawn.
        /// </summary>
        private Image image;
        /// <summary>
        /// True between OnMouseDown and OnMouseUp.
        /// </summary>
        private Boolean bPushed;
        /// <summary>
        /// Created from ClientSize on the first paint and reused afterwards.
        /// </summary>
        private Bitmap m_gifOffscreen;

        public Image Image
        {
            get { return this.image; }
            set { image = value; }
        }

        public ImageButton()
        {
            this.bPushed = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.m_gifOffscreen == null)
                this.m_gifOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);

            Graphics gBitmap = Graphics.FromImage(this.m_gifOffscreen);

            if (this.Focused)
            {
                Brush brush = new SolidBrush(Color.Black);
                gBitmap.FillRectangle(brush, this.ClientRectangle);
                brush.Dispose();
            }
            else
            {
                // When not focused, the parent's background colour is used so the control blends
                // into its container.
                gBitmap.Clear(Parent.BackColor);
            }

            if (this.image != null)
            {
                // Centres the image, for example 60 - 40 = 40 / 2... for a 60-pixel control and a
                // 40-pixel image, x = (60 - 40) / 2 = 10. A larger image gives a negative offset
                // and is cropped evenly on both sides.
                int x = (this.Width - this.image.Width) / 2;
                int y = (this.Height - this.image.Height) / 2;

                Rectangle rcImage;
                // While pushed, the image moves one pixel right and down to look pressed.
                if (!this.bPushed)
                    rcImage = new Rectangle(x, y, this.image.Width, this.image.Height);
                else
                    rcImage = new Rectangle(x + 1, y + 1, this.image.Width, this.image.Height);

                ImageAttributes imgAttributes = new ImageAttributes();
                // The low and high colour keys are the same, so only that exact colour becomes
                // transparent.
                imgAttributes.SetColorKey(this.BackgroundImageColor(this.image),
                                          this.BackgroundImageColor(this.image));
                gBitmap.DrawImage(this.image, rcImage, 0, 0,
                    this.image.Width, this.image.Height, GraphicsUnit.Pixel, imgAttributes);
            }

            // The border is drawn only when pushed and not focused, because a focused button is
            // already filled black.
            if (this.bPushed && !this.Focused)
            {
                Rectangle rcClient = this.ClientRectangle;
                // Width and height are reduced by one because DrawRectangle covers width + 1
                // pixels.
                rcClient.Width -= 1;
                rcClient.Height -= 1;
                Pen pen = new Pen(Color.Black);
                gBitmap.DrawRectangle(pen, rcClient);
                pen.Dispose();
            }

            // The bitmap's Graphics is released before the buffer is copied to the screen.
            gBitmap.Dispose();
            e.Graphics.DrawImage(this.m_gifOffscreen, 0, 0);

            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty so the default erase does not flash before the buffered image is drawn.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.bPushed = true;
            // Invalidate schedules the repaint that shows the pressed state.
            this.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.bPushed = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        private Color BackgroundImageColor(Image image)
        {
            // Copies the image into a new Bitmap to read its pixel at (0,0). OnPaint calls this
            // twice for each paint.
            using (Bitmap imgBkGround = new Bitmap(image))
            {
                return imgBkGround.GetPixel(0, 0);
            }
        }
    }
}
