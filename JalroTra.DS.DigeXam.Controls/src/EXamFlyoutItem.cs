/*
 * Draws the item's image as a square at the left of its text area, then narrows that area so later
 * drawing starts past it. The constructor sets up buffered owner painting, and PaintSymbol changes
 * the inherited _rectText in place.
 */
#region Using directives

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Resources;

#endregion

namespace JalroTra.DS.DigeXam.Controls
{
	public class EXamFlyoutItem : EXamMenuBoxItem
	{
        /// <summary>
		/// CodeCtor
		/// </summary>
		public EXamFlyoutItem()
		{
            // Repaints on resize because the symbol size follows Height; the next styles give
            // buffered owner drawing.
            SetStyle(ControlStyles.ResizeRedraw,true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ContainerControl, true);
			Name = "EXamFlyoutItem";
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

        protected override void PaintSymbol(PaintEventArgs e)
        {
            //  Symbol
            if (Image != null)
            {
                int offset = 4;
                // Square inset by offset on each side: with Height 24, size is 16, drawn at
                // _rectText.Left + 8, top 4.
                int size = Height - (2 * offset);
                Rectangle rectSymbol = new Rectangle(_rectText.Left + 2 * offset, offset, size, size);

                if (!this.Selected)
                {
                    // Unselected items clear a strip size + 12 wide in the parent's color behind
                    // the symbol.
                    SolidBrush brBack = new SolidBrush(this.Parent.BackColor);
                    Rectangle rectBack = new Rectangle(_rectText.Left, _rectText.Top, size + 3 * offset, _rectText.Height);
                    e.Graphics.FillRectangle(brBack, rectBack);
                    brBack.Dispose();
                }
                
                if (this.Enabled)
                { 
                    e.Graphics.DrawImage(Image, rectSymbol); 
                }
                else
                {
                    ImageAttributes ia = new ImageAttributes();
                    // Disabled items draw the image through a 0.3 gamma adjustment rather than as
                    // is.
                    ia.SetGamma(0.3f, ColorAdjustType.Bitmap);
                    e.Graphics.DrawImage(Image, rectSymbol, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, ia);
                    ia.Dispose();
                }

                // Moves the text start past the symbol strip, 28 pixels when Height is 24; skipped
                // entirely when there is no Image.
                _rectText.X += size + 3 * offset;
                _rectText.Width -= size + 3 * offset;
            }
        }
    }
}
