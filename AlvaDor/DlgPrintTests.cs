using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using DraleNor;

namespace AlvaDor
{
	/// <summary>
	/// The print dialog over the business logic tests' sample folder: Brackett, Tobin (0IKEVG: three
	/// Unassigned_XRay images, two Intraoral) and Barlow, Jory (0J5AFK: two Intraoral, one colour image).
	/// </summary>
	[TestFixture]
	public class DlgPrintTests
	{
		private const string REG_VIXWIN_DB = @"Software\Caldavo\VixWin32\Database";
		private const string TWO_PATIENTS = "PatID='0IKEVG' OR PatID='0J5AFK'";
		private object savedDbmode;
		private object savedLastPath;
		private DataHandler dataHandler;

		public BusinessLogic Bl
		{
			get { return BusinessLogic.Instance; }
		}

		[TestFixtureSetUp]
		public void Initialize()
		{
			// The folder the business logic tests read, set as they set it.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_VIXWIN_DB);
			savedDbmode = key.GetValue("Dbmode");
			savedLastPath = key.GetValue("LastPath");
			key.SetValue("Dbmode", 0);
			key.SetValue("LastPath", Path.GetFullPath(@"..\..\Test"));
			key.Close();
			dataHandler = new DataHandler();
			dataHandler.LoadData();
		}

		[TestFixtureTearDown]
		public void Dispose()
		{
			dataHandler.QueryData("");
			RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_VIXWIN_DB);
			if (savedDbmode != null)
				key.SetValue("Dbmode", savedDbmode);
			if (savedLastPath != null)
				key.SetValue("LastPath", savedLastPath);
			key.Close();
		}

		[Test]
		public void GroupByPatient_OneHeaderPerPatientAndOneLinePerImage()
		{
			dataHandler.QueryData(TWO_PATIENTS);
			using (DlgPrint dlg = new DlgPrint())
			{
				Page[] pages = Preview(dlg);
				Assert.AreEqual(1, pages.Length);
				// 2 patient headers + 8 images; all but the colour image show kV, mA and s.
				Assert.AreEqual(10, pages[0].Body.Count, pages[0].ToString());
				Assert.AreEqual(7, pages[0].LinesWithExposure, pages[0].ToString());
			}
		}

		[Test]
		public void GroupByImageType_OneHeaderPerTypeAndOneLinePerImage()
		{
			dataHandler.QueryData(TWO_PATIENTS);
			using (DlgPrint dlg = new DlgPrint())
			{
				Radio(dlg, "m_rdoGroupByImageType").Checked = true;
				Page[] pages = Preview(dlg);
				Assert.AreEqual(1, pages.Length);
				// Unassigned_XRay, Intraoral and Unassigned_Color headers + 8 images.
				Assert.AreEqual(11, pages[0].Body.Count, pages[0].ToString());
				Assert.AreEqual(7, pages[0].LinesWithExposure, pages[0].ToString());
			}
		}

		[Test]
		public void PatientWithoutFirstName_HeaderIsTheLastNameAlone()
		{
			dataHandler.QueryData("PatID='0J5AFK'");
			DataView patients = Bl.Patients;
			patients.RowFilter = "ID = '0J5AFK'";
			DataRow patient = patients[0].Row;
			object firstName = patient["FirstName"];
			patient["FirstName"] = DBNull.Value;
			try
			{
				using (DlgPrint dlg = new DlgPrint())
				using (Font header = new Font(dlg.Font.Name, 11, FontStyle.Bold))
				using (Graphics g = dlg.CreateGraphics())
				{
					Page page = Preview(dlg)[0];
					Band band = (Band)page.Body[0];
					Assert.LessOrEqual(band.Right - page.Left, g.MeasureString("Barlow", header).Width, page.ToString());
				}
			}
			finally
			{
				patient["FirstName"] = firstName;
			}
		}

		[Test]
		public void CountingPass_GivesThePagesDrawn_AlsoAfterRegrouping()
		{
			dataHandler.QueryData("");
			using (DlgPrint dlg = new DlgPrint())
			{
				PrintDocument document = Document(dlg);
				Page[] byPatient = Preview(dlg);
				Assert.Greater(byPatient.Length, 1);
				Assert.AreEqual(byPatient.Length, document.PrinterSettings.MaximumPage);

				Radio(dlg, "m_rdoGroupByImageType").Checked = true;
				Page[] byType = Preview(dlg);
				Assert.AreEqual(byType.Length, document.PrinterSettings.MaximumPage);
				int lines = 0;
				foreach (Page page in byType)
					lines += page.Body.Count;
				// Every image once, and a type header for each of the 5 types and each page a type goes on.
				Assert.AreEqual(Bl.Images.Count + 5 + byType.Length - 1, lines);
				// A second run, as Print after the preview, counts and numbers the pages anew.
				Assert.AreEqual(byType[0].Heading, Preview(dlg)[0].Heading);
			}
		}

		[Test]
		public void PagesBeforeFromPage_AreNotEmitted()
		{
			dataHandler.QueryData("");
			using (DlgPrint dlg = new DlgPrint())
			{
				Page[] all = Preview(dlg);
				Document(dlg).PrinterSettings.FromPage = 2;
				Page[] fromSecond = Preview(dlg);
				Assert.AreEqual(all.Length - 1, fromSecond.Length);
				Assert.AreEqual(all[1].Heading, fromSecond[0].Heading);
			}
		}

		[Test]
		public void Print_SendsOneDocumentToTheDefaultPrinter()
		{
			dataHandler.QueryData(TWO_PATIENTS);
			using (DlgPrint dlg = new DlgPrint())
			{
				// Shown, the dialog draws its preview first, as the user sees it.
				dlg.Show();
				Application.DoEvents();
				string printer = new PrinterSettings().PrinterName;
				ArrayList before = Jobs(printer);
				((Button)dlg.Controls["m_btnPrint"]).PerformClick();
				ArrayList after = Jobs(printer);
				foreach (string job in before)
					after.Remove(job);
				Assert.AreEqual(1, after.Count);
				Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
			}
		}

		[Test]
		public void PrinterSettings_KeepTheDialogOpenUntilClose()
		{
			dataHandler.QueryData(TWO_PATIENTS);
			using (DlgPrint dlg = new DlgPrint())
			using (Timer user = new Timer())
			{
				// As the user, a step a tick of the modal loop that runs: printer settings, OK in the
				// printer dialog, then Close.
				int step = 0;
				bool openAfterSettings = false;
				user.Interval = 200;
				user.Tick += delegate
				{
					switch (step++)
					{
						case 0:
							// Queued, so that the printer dialog's loop runs outside this tick (Mono
							// does not tick a timer again while its Tick runs).
							dlg.BeginInvoke(new MethodInvoker(((Button)dlg.Controls["m_btnPrintConfig"]).PerformClick));
							break;
						case 1:
							Application.OpenForms[Application.OpenForms.Count - 1].AcceptButton.PerformClick();
							break;
						case 2:
							openAfterSettings = dlg.Visible;
							((Button)dlg.Controls["m_btnClose"]).PerformClick();
							break;
					}
				};
				user.Start();
				Assert.AreEqual(DialogResult.OK, dlg.ShowDialog());
				Assert.IsTrue(openAfterSettings);
			}
		}

		private static RadioButton Radio(DlgPrint dlg, string name)
		{
			return (RadioButton)dlg.Controls[name];
		}

		private static PrintDocument Document(DlgPrint dlg)
		{
			return ((PrintPreviewControl)dlg.Controls["m_printPreview"]).Document;
		}

		/// <summary>
		/// The pages of the dialog's document as its preview draws them.
		/// </summary>
		private static Page[] Preview(DlgPrint dlg)
		{
			PrintDocument document = Document(dlg);
			PreviewPrintController preview = new PreviewPrintController();
			document.PrintController = preview;
			document.Print();
			PreviewPageInfo[] infos = preview.GetPreviewPageInfo();
			Page[] pages = new Page[infos.Length];
			for (int i = 0; i < infos.Length; i++)
				pages[i] = new Page((Bitmap)infos[i].Image, document.DefaultPageSettings.Margins.Left);
			return pages;
		}

		/// <summary>
		/// The printer's jobs, by lpstat.
		/// </summary>
		private static ArrayList Jobs(string printer)
		{
			ProcessStartInfo info = new ProcessStartInfo("lpstat", "-W all -o " + printer);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			ArrayList jobs = new ArrayList();
			using (Process lpstat = Process.Start(info))
			{
				string line;
				while ((line = lpstat.StandardOutput.ReadLine()) != null)
					jobs.Add(line.Split(' ')[0]);
				lpstat.WaitForExit();
			}
			return jobs;
		}

		private class Band
		{
			public int Top, Bottom, Right;
		}

		/// <summary>
		/// A previewed page as rows of ink: the title, the page number line, the body of group headers
		/// and image lines, then the footer rule and the footer.
		/// </summary>
		private class Page
		{
			public ArrayList Body = new ArrayList();
			public int Left;
			public int LinesWithExposure;
			/// <summary>
			/// The pixels of the title and the page number line, as a number.
			/// </summary>
			public int Heading;

			public Page(Bitmap bitmap, int left)
			{
				Left = left;
				Rectangle all = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				BitmapData data = bitmap.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				int[] pixels = new int[bitmap.Width * bitmap.Height];
				Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
				bitmap.UnlockBits(data);
				Band band = null;
				for (int y = 0; y < bitmap.Height; y++)
				{
					int right = -1;
					for (int x = 0; x < bitmap.Width; x++)
					{
						Color c = Color.FromArgb(pixels[y * bitmap.Width + x]);
						if (c.A > 0 && c.GetBrightness() < 0.5)
							right = x;
					}
					if (right >= 0 && band == null)
					{
						band = new Band();
						band.Top = y;
						Body.Add(band);
					}
					if (band != null)
					{
						if (right < 0)
							band = null;
						else
						{
							band.Bottom = y;
							band.Right = Math.Max(band.Right, right);
						}
					}
				}
				for (int i = 0; i < ((Band)Body[1]).Bottom * bitmap.Width; i++)
					Heading = Heading * 31 + pixels[i];
				Body.RemoveRange(0, 2);
				Body.RemoveRange(Body.Count - 2, 2);
				// The exposure follows the type or patient name, which starts 200 in.
				foreach (Band line in Body)
					if (line.Right > Left + 320)
						LinesWithExposure++;
			}

			public override string ToString()
			{
				string s = "";
				foreach (Band band in Body)
					s += string.Format("[{0}-{1} to {2}] ", band.Top, band.Bottom, band.Right);
				return s;
			}
		}
	}
}
