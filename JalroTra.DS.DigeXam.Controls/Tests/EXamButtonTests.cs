/*
 * Tests EXamButton's click and hover behaviour with real input sent through ControlInput to a
 * shown 64×64 button that has all three images set. SetUp builds a new button and resets the click
 * counter for every test, and TearDown disposes the form, so no state carries over between tests.
 */
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace JalroTra.DS.DigeXam.Controls.Tests
{
	[TestFixture]
	public class EXamButtonTests
	{
		private Form form;
		private EXamButton button;
		private int clicks;

		[SetUp]
		public void SetUp()
		{
			button = new EXamButton();
			button.Size = new Size(64, 64);
			button.Image = new Bitmap(64, 64);
			button.ImageOver = new Bitmap(64, 64);
			button.ImagePressed = new Bitmap(64, 64);
			button.Click += delegate { clicks++; };
			clicks = 0;
			form = ControlInput.Show(null, button);
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		[Test]
		public void RaisesClickOnSpaceAndOnMouseUpInside()
		{
			// 0x20 is the space key, and one press counts as one click.
			ControlInput.Key(button, 0x20);
			Assert.AreEqual(1, clicks);
			ControlInput.Click(button, 30, 30);
			Assert.AreEqual(2, clicks);
			ControlInput.MoveTo(button, 30, 30);
			ControlInput.Button(true);
			Assert.AreEqual(ButtonState.Pressed, button.ButtonState);
			// Pressing inside and releasing after moving outside must not click, even though the
			// button showed Pressed.
			ControlInput.MoveTo(button, 200, 30);
			ControlInput.Button(false);
			Assert.AreEqual(2, clicks);
		}

		[Test]
		public void ClearingTheHoverImageUnderTheMouseShowsTheNormalImage()
		{
			ControlInput.MoveTo(button, 30, 30);
			Assert.AreEqual(ButtonState.Over, button.ButtonState);
			// Removing the hover image while the mouse is over the button drops the state to
			// Normal, and painting afterwards must not throw.
			button.ImageOver = null;
			Assert.AreEqual(ButtonState.Normal, button.ButtonState);
			using (Bitmap bmp = new Bitmap(64, 64))
				Assert.DoesNotThrow(delegate { button.DrawToBitmap(bmp, new Rectangle(0, 0, 64, 64)); });
		}

		[Test]
		public void ClickRegionBoundsHoverAndClicks()
		{
			// Only the 32×32 top-left area counts for hover and clicks, so (50,50) lies outside
			// it.
			button.SetClickRegion(0, 0, 32, 32);
			ControlInput.MoveTo(button, 10, 10);
			Assert.AreEqual(ButtonState.Over, button.ButtonState);
			ControlInput.MoveTo(button, 50, 50);
			Assert.AreEqual(ButtonState.Normal, button.ButtonState);
			ControlInput.Click(button, 50, 50);
			Assert.AreEqual(0, clicks);
			ControlInput.Click(button, 10, 10);
			Assert.AreEqual(1, clicks);
		}
	}
}
