// Example program of the controls library: an EXamMainForm showing one of each control.
using System;
using System.Drawing;
using System.Windows.Forms;
using JalroTra.DS.DigeXam.Controls.ListView;

namespace JalroTra.DS.DigeXam.Controls.Example
{
	public class ExampleForm : EXamMainForm
	{
		private Label status = new Label();
		private EXamTabPages tabs = new EXamTabPages();
		private EXamButton buttonPage;

		public ExampleForm()
		{
			Text = "JalroTra.DS.DigeXam.Controls";
			ClientSize = new Size(1000, 600);
			BackColor = Color.FromArgb(243, 239, 233);

			EXamMenuBoxContainer menu = new EXamMenuBoxContainer();
			menu.Dock = DockStyle.Left;
			menu.Width = 200;
			menu.Spacing = 4;
			EXamMenuBox box = Box(menu, "&Tabs");
			Item(box, new EXamMenuBoxItem(), "Tab &1").Click += delegate { tabs.SelectedTab = 0; };
			Item(box, new EXamMenuBoxItem(), "Tab &2").Click += delegate { tabs.SelectedTab = 1; };
			box = Box(menu, "&More");
			Item(box, new EXamFlyoutItem(), "&Flyout item");
			EXamInfoItem info = new EXamInfoItem();
			info.Height = 24;
			info.Controls.Add(new Label());
			info.Controls[0].Text = "EXamInfoItem";
			info.Controls[0].Dock = DockStyle.Fill;
			box.Controls.Add(info);
			Controls.Add(menu);

			tabs.SetBounds(210, 10, 400, 120);
			Controls.Add(tabs);
			for (int i = 1; i <= 2; i++)
			{
				Panel panel = new Panel();
				panel.BackColor = i == 1 ? Color.SteelBlue : Color.SeaGreen;
				tabs.AddPanel(panel);
				panel.Controls.Add(new Label());
				panel.Controls[0].Text = "EXamTabPages: panel " + i;
				panel.Controls[0].ForeColor = Color.White;
				panel.Controls[0].SetBounds(10, 10, 300, 20);
			}
			tabs.SelectedTab = 0;

			EXamCheckbox checkbox = new EXamCheckbox();
			checkbox.Location = new Point(210, 140);
			checkbox.Color = Color.White;
			checkbox.PictureUnchecked = Picture(48, 48, Color.White, "?");
			checkbox.PictureCheckedOK = Picture(48, 48, Color.LimeGreen, "OK");
			checkbox.PictureCheckedNotOK = Picture(48, 48, Color.Red, "X");
			checkbox.StateChanged += delegate { status.Text = "EXamCheckbox state " + checkbox.State; };
			Controls.Add(checkbox);

			EXamStatebox statebox = new EXamStatebox();
			statebox.Location = new Point(270, 140);
			statebox.Color = Color.White;
			statebox.PictureUnchecked = Picture(48, 48, Color.White, "?");
			statebox.PictureState1 = Picture(48, 48, Color.Khaki, "1");
			statebox.PictureState2 = Picture(48, 48, Color.Orange, "2");
			statebox.PictureState3 = Picture(48, 48, Color.Tomato, "3");
			statebox.PictureState4 = Picture(48, 48, Color.Plum, "4");
			statebox.StateChanged += delegate { status.Text = "EXamStatebox state " + statebox.State; };
			Controls.Add(statebox);

			buttonPage = Button("Page", 330);
			buttonPage.Click += delegate { ShowPage(); };
			Button("Password", 404).Click += delegate { SetPassword(); };

			EXamChildWindowCaption caption = new EXamChildWindowCaption();
			caption.SetBounds(680, 10, 300, 28);
			caption.CurveRadius = 8;
			caption.Active = true;
			caption.CheckedChanged += delegate { status.Text = "EXamChildWindowCaption checked " + caption.Checked; };
			caption.MaximizeClicked += delegate { status.Text = "EXamChildWindowCaption maximize"; };
			Controls.Add(caption);
			EXamChildWindowClient client = new EXamChildWindowClient();
			client.SetBounds(680, 38, 300, 216);
			client.BackColor = Color.White;
			client.HelpText = "EXamChildWindowClient";
			client.DiscardClicked += delegate { status.Text = "EXamChildWindowClient discard"; };
			Controls.Add(client);

			EXamListView list = new EXamListView();
			list.SetBounds(210, 400, 440, 150);
			list.Text = "EXamListView";
			foreach (string name in new string[] { "Name", "Value" })
			{
				EXamColumn column = new EXamColumn();
				column.Name = column.Text = name;
				column.Width = 200;
				list.Columns.Add(column);
			}
			foreach (string name in new string[] { "Charlie", "Alpha", "Bravo" })
				list.Items.Add(name).SubItems[1].Text = name.Length.ToString();
			Controls.Add(list);

			status.SetBounds(210, 560, 600, 20);
			status.Text = "Click outside the page to close it.";
			Controls.Add(status);
		}

		private EXamMenuBox Box(EXamMenuBoxContainer menu, string title)
		{
			EXamMenuBox box = new EXamMenuBox();
			box.Spacing = 2;
			box.PaneLeftColor = Color.White;
			box.PaneRightColor = Color.FromArgb(201, 198, 164);
			EXamMenuBoxCaption caption = new EXamMenuBoxCaption();
			caption.Text = title;
			caption.CurveRadius = 6;
			box.Controls.Add(caption);
			menu.Controls.Add(box);
			return box;
		}

		private EXamMenuBoxItem Item(EXamMenuBox box, EXamMenuBoxItem item, string text)
		{
			item.Text = text;
			item.Height = 28;
			item.Image = Picture(16, 16, Color.SteelBlue, "");
			item.Click += delegate { status.Text = text.Replace("&", "") + (item.Selected ? " selected" : " deselected"); };
			box.Controls.Add(item);
			return item;
		}

		private EXamButton Button(string text, int x)
		{
			EXamButton button = new EXamButton();
			button.SetBounds(x, 140, 64, 64);
			button.Image = Picture(64, 64, Color.Gainsboro, text);
			button.ImagePressed = Picture(64, 64, Color.DarkGray, text);
			button.ImageOver = Picture(64, 64, Color.White, text);
			Controls.Add(button);
			return button;
		}

		private static Bitmap Picture(int width, int height, Color color, string text)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(color);
				g.DrawRectangle(Pens.Black, 0, 0, width - 1, height - 1);
				TextRenderer.DrawText(g, text, SystemFonts.DefaultFont, new Rectangle(0, 0, width, height), Color.Black);
			}
			return bmp;
		}

		private void ShowPage()
		{
			EXamPage page = new EXamPage();
			page.BackColor = Color.LightYellow;
			page.Size = new Size(240, 120);
			page.Controls.Add(new Label());
			page.Controls[0].Text = "EXamPage: click outside it to close it";
			page.Controls[0].SetBounds(10, 10, 220, 40);
			page.Location = PointToScreen(new Point(680, 280));
			ActivePage = page;

			EXamAlphaContainer alpha = new EXamAlphaContainer();
			alpha.BackColor = Color.CornflowerBlue;
			alpha.Size = new Size(240, 80);
			alpha.Caller = buttonPage;
			alpha.Controls.Add(new Label());
			alpha.Controls[0].Text = "EXamAlphaContainer (sub-menu)";
			alpha.Controls[0].SetBounds(10, 10, 220, 20);
			alpha.Location = PointToScreen(new Point(680, 410));
			page.SubMenu = alpha;
		}

		private void SetPassword()
		{
			using (EXamDialogSetPassword dialog = new EXamDialogSetPassword())
				if (dialog.ShowDialog(this) == DialogResult.OK)
					status.Text = "EXamDialogSetPassword: new password \"" + dialog.NewPassword + "\"";
		}

		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			ShowPage();
			BeginInvoke(new MethodInvoker(SetPassword));
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
