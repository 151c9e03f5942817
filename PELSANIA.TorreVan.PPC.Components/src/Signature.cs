using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace PELSANIA.TorreVan.PPC.Components
{
	/// <summary>
	/// Signature pad: the pen draws while it is down (between MouseDown and MouseUp). The strokes
	/// are kept in a bitmap of the control's size, which is saved as PNG.
	/// </summary>
	public class Signature : Control
	{
		Bitmap bmpSignature;
		bool blnPenDown;
		Point ptLast;

		#region "Constructor"
		public Signature()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
		#endregion "Constructor"

		#region "Public Function"
		/// <summary>
		/// Wipes the signature; blnRepaint shows the empty pad at once.
		/// </summary>
		public void Clear(bool blnRepaint)
		{
			using (Graphics objGraphics = Graphics.FromImage(Canvas))
			{
				objGraphics.Clear(this.BackColor);
			}
			if (blnRepaint)
				this.Invalidate();
		}

		/// <summary>
		/// Writes the signature to strFileName as PNG (through a FileStream, so the device's "\"
		/// paths resolve as every other file of the program does).
		/// </summary>
		public void Save(string strFileName)
		{
			using (FileStream fsImage = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
				Canvas.Save(fsImage, ImageFormat.Png);
		}

		/// <summary>
		/// Shows a saved signature. The image is copied, so the file stays free to be saved over.
		/// </summary>
		public void LoadImage(string strFileName)
		{
			using (FileStream fsImage = new FileStream(strFileName, FileMode.Open, FileAccess.Read))
			using (Image imgSaved = Image.FromStream(fsImage))
			using (Graphics objGraphics = Graphics.FromImage(Canvas))
			{
				objGraphics.Clear(this.BackColor);
				objGraphics.DrawImage(imgSaved, 0, 0, imgSaved.Width, imgSaved.Height);
			}
			this.Invalidate();
		}
		#endregion "Public Function"

		#region "Events"
		protected override void OnMouseDown(MouseEventArgs e)
		{
			blnPenDown = true;
			ptLast = new Point(e.X, e.Y);
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (blnPenDown)
			{
				DrawTo(new Point(e.X, e.Y));
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (blnPenDown)
			{
				DrawTo(new Point(e.X, e.Y));
				blnPenDown = false;
			}
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImage(Canvas, 0, 0);
			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			// A new size starts a new, empty pad.
			if (bmpSignature != null)
			{
				bmpSignature.Dispose();
				bmpSignature = null;
			}
			base.OnResize(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && bmpSignature != null)
			{
				bmpSignature.Dispose();
				bmpSignature = null;
			}
			base.Dispose(disposing);
		}
		#endregion "Events"

		#region "Private Function"
		/// <summary>
		/// The bitmap behind the pad, created empty at the control's size on first use.
		/// </summary>
		Bitmap Canvas
		{
			get
			{
				if (bmpSignature == null)
				{
					bmpSignature = new Bitmap(Math.Max(this.Width, 1), Math.Max(this.Height, 1));
					using (Graphics objGraphics = Graphics.FromImage(bmpSignature))
					{
						objGraphics.Clear(this.BackColor);
					}
				}
				return bmpSignature;
			}
		}

		void DrawTo(Point ptNext)
		{
			using (Graphics objGraphics = Graphics.FromImage(Canvas))
			using (Pen objPen = new Pen(this.ForeColor, 2))
			{
				objGraphics.DrawLine(objPen, ptLast, ptNext);
			}
			ptLast = ptNext;
			this.Invalidate();
		}
		#endregion "Private Function"
	}
}
