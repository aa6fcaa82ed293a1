using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace JalroTra.DS.DigeXam.Controls.Tests
{
	[TestFixture]
	public class EXamWindowTests
	{
		private Form form;

		[TearDown]
		public void TearDown()
		{
			if (form != null)
				form.Dispose();
		}

		private static void Type(Control box, string text)
		{
			foreach (char c in text)
				ControlInput.Key(box, c);
		}

		[Test]
		public void DialogSetPasswordReturnsThePasswordsTypedAndMasksThem()
		{
			Bitmap[] shots = null;
			using (EXamDialogSetPassword dialog = new EXamDialogSetPassword())
			{
				dialog.StartPosition = FormStartPosition.Manual;
				dialog.Shown += delegate
				{
					Type(dialog.Controls["textBoxExistingPassword"], "old");
					Type(dialog.Controls["textBoxNewPassword"], "new");
					Type(dialog.Controls["textBoxNewApprove"], "new");
					shots = new Bitmap[] { Shot(dialog.Controls["textBoxExistingPassword"]), Shot(dialog.Controls["textBoxNewPassword"]) };
					ControlInput.Click(dialog.Controls["buttonYes"], 30, 30);
					if (dialog.Visible)
						dialog.Close();
				};
				Assert.AreEqual(DialogResult.OK, dialog.ShowDialog());
				Assert.AreEqual("old", dialog.ExistingPassword);
				Assert.AreEqual("new", dialog.NewPassword);
			}
			// Masked, "old" and "new" look the same.
			for (int x = 0; x < shots[0].Width; x++)
				for (int y = 0; y < shots[0].Height; y++)
					Assert.AreEqual(shots[0].GetPixel(x, y), shots[1].GetPixel(x, y));
		}

		private static Bitmap Shot(Control control)
		{
			Bitmap bmp = new Bitmap(control.Width, control.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
			return bmp;
		}

		[Test]
		public void ChildWindowRaisesItsClickEvents()
		{
			EXamChildWindowCaption caption = new EXamChildWindowCaption();
			EXamChildWindowClient client = new EXamChildWindowClient();
			client.Top = 40;
			caption.Active = true;
			form = ControlInput.Show(null, caption, client);
			object discarded = null, maximized = null, checkedBox = null;
			client.DiscardClicked += delegate(object sender) { discarded = sender; };
			caption.MaximizeClicked += delegate(object sender) { maximized = sender; };
			caption.CheckedChanged += delegate(object sender) { checkedBox = sender; };

			ControlInput.Click(client.Controls["buttonDiscard"], 30, 30);
			Assert.AreSame(client, discarded);
			ControlInput.Click(caption.Controls["pictureMaximizeActive"], 8, 8);
			Assert.AreSame(caption.Controls["pictureMaximizeActive"], maximized);
			ControlInput.Click(caption.Controls["checkBox"], 8, 8);
			Assert.AreSame(caption.Controls["checkBox"], checkedBox);
			Assert.IsTrue(caption.Checked);
		}

		[Test]
		public void TabPagesShowOnePanelAtATime()
		{
			EXamTabPages tabs = new EXamTabPages();
			form = ControlInput.Show(null, tabs);
			Panel[] panels = { new Panel(), new Panel(), new Panel() };
			foreach (Panel panel in panels)
				tabs.AddPanel(panel);
			AssertOnlyVisible(tabs, panels[2]);
			tabs.SelectedTab = 0;
			AssertOnlyVisible(tabs, panels[0]);
			tabs.RemovePanel(0);
			Assert.AreEqual(0, tabs.SelectedTab);
			AssertOnlyVisible(tabs, panels[1]);
		}

		private static void AssertOnlyVisible(EXamTabPages tabs, Panel panel)
		{
			Assert.AreSame(panel, tabs.ActiveTab);
			foreach (Panel p in tabs.TabPages)
				Assert.AreEqual(p == panel, p.Visible);
		}
	}
}
