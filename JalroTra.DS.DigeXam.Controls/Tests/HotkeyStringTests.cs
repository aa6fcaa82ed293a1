using System.Drawing;
using JalroTra.DS.DigeXam.Classes;
using NUnit.Framework;

namespace JalroTra.DS.DigeXam.Controls.Tests
{
	[TestFixture]
	public class HotkeyStringTests
	{
		[Test]
		public void ParsesHotkeyAndSkipsDoubledAmpersand()
		{
			HotkeyString s = new HotkeyString();
			s.Text = "Save && &Quit";
			Assert.AreEqual("Q", s.Hotkey);
			s.Text = "No hotkey &&";
			Assert.AreEqual("", s.Hotkey);
			s.Text = "";
			using (Bitmap bmp = new Bitmap(40, 20))
			using (Graphics g = Graphics.FromImage(bmp))
				s.Draw(g, SystemFonts.DefaultFont, Brushes.Black, new Rectangle(0, 0, 40, 20));
		}
	}
}
