using System.Drawing;

namespace JalroTra.DS.DigeXam.Classes
{
	/// <summary>
	/// Snapshots of the screen.
	/// </summary>
	public class CaptureScreen
	{
		/// <summary>
		/// Returns a bitmap of the given screen rectangle.
		/// </summary>
		public static Image GetDesktopPane(int x, int y, int width, int height)
		{
			if (width <= 0 || height <= 0)
				return null;
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
				g.CopyFromScreen(x, y, 0, 0, new Size(width, height));
			return bmp;
		}
	}
}
