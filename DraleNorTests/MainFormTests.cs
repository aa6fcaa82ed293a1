/*
 * Tests the main window end to end. The fixture starts a helper process that writes sample images
 * and registry settings into a temporary folder, shows MainForm once, and records its first filter
 * and patient selection. Each test reads the form's private controls by reflection through Get and
 * Raise and changes a list check, filter, date picker or text box. It then checks the filter
 * string that BusinessLogic.Instance received and, through AssertListed, that the grid shows as
 * many rows as that condition selects. The form and the business logic are shared by all tests, so
 * SelectAll resets every filter before each one, and Stop kills the process and deletes the
 * folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using DraleNor;
using JalroTra.DS.DigeXam.Controls;
using JalroTra.DS.DigeXam.Controls.ListView;
using JalroTra.DS.DigeXam.Controls.Tests;
using Microsoft.Win32;
using NUnit.Framework;

namespace DraleNorTests {
	/// <summary>
	/// The main window's jobs, driven through its controls on the window Main shows, over a copy
	/// of the sample images; each test starts from Select all.
	/// </summary>
	[TestFixture]
	public class MainFormTests {
		// The patient of VixWin's newest sample image, pre-selected as VixWin runs.
		private const string LastPatient = "0INRQQ";

		private Process vixWin;
		private string folder;
		private MainForm form;
		/// <summary>
		/// State right after the first load, taken in Start before any SetUp runs Select all, so
		/// LastPatientOfVixWinIsPreselected can check it later.
		/// </summary>
		private string startFilter;
		private object[] startChecked;
		private object startSelected;
		private string startName;

		private BusinessLogic Bl {
			get { return BusinessLogic.Instance; }
		}

		/// <summary>
		/// Reads a private instance field of the form by name. If the name is wrong, GetField
		/// returns null and the call throws, so these names must match MainForm's fields.
		/// </summary>
		private T Get<T>(string name) {
			return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Raise(Control control, string method, EventArgs e) {
			// Looks up the protected handler that takes exactly the argument's runtime type, such
			// as OnMouseDown(MouseEventArgs), and calls it as the control's own event would. A
			// missing overload throws.
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null).Invoke(control, new object[] { e });
		}

		private static void Pump(int milliseconds) {
			// Runs the message loop for about the given time in 10 ms steps, so timers and calls
			// marshalled onto the form's thread get processed.
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		private static bool PumpUntil(Func<bool> done) {
			// Polls about every 50 ms for at most 30 seconds and returns the condition's final
			// value, so a timed-out wait gives false instead of throwing.
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < end)
				Pump(50);
			return done();
		}

		private EXamListView Grid {
			get { return Get<EXamListView>("eXamList"); }
		}

		/// <summary>
		/// The filter MainForm hands Bl, and the grid lists exactly the images it selects (once Bl
		/// has applied it in the background).
		/// </summary>
		private void AssertListed(string filter, string condition) {
			// The filter is checked at once, and only then does the test wait for the grid. An
			// empty condition selects every row of the table.
			Assert.AreEqual(filter, Bl.ImageFilter);
			int count = Bl.Images.Table.Select(condition).Length;
			PumpUntil(delegate { return Grid.Items.Count == count; });
			// The condition serves as the failure message, so a mismatch names the selection that
			// failed.
			Assert.AreEqual(count, Grid.Items.Count, condition);
		}

		[TestFixtureSetUp]
		public void Start() {
			// VixWin runs and has written its sample images and settings (LastPath, Patient\Last):
			// the stand-in under make's link to mono named VixWin, the name IsRunning looks for.
			string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/VixWin/");
			// The process ID keeps concurrent runs from sharing a folder.
			folder = Path.Combine(Path.GetTempPath(), "DraleNorTests." + Process.GetCurrentProcess().Id);
			// Passes the built program, the temporary folder and the sample CSV as quoted
			// arguments, so paths containing spaces survive.
			ProcessStartInfo info = new ProcessStartInfo(stubs + "bin/VixWin", string.Format("\"{0}bin/Debug/VixWin.exe\" \"{1}\" \"{0}TestImages.csv\"", stubs, folder));
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			vixWin = Process.Start(info);
			// Blocks until the helper prints its ready line. Any other output fails the fixture
			// before the form exists, so the form always finds its images and settings in place.
			Assert.AreEqual("VixWin ready", vixWin.StandardOutput.ReadLine());

			form = new MainForm();
			form.Show();
			// The form lists its images in the background. Waiting for the first rows makes the
			// snapshot below reflect a finished load.
			Assert.IsTrue(PumpUntil(delegate { return Grid.Items.Count > 0; }), "images listed");
			startFilter = Bl.ImageFilter;
			startChecked = new object[Get<CheckedListBox>("listPatients").CheckedItems.Count];
			Get<CheckedListBox>("listPatients").CheckedItems.CopyTo(startChecked, 0);
			startSelected = Get<CheckedListBox>("listPatients").SelectedItem;
			startName = Get<Label>("lblPatName").Text;
		}

		[TestFixtureTearDown]
		public void Stop() {
			// The form is disposed before the folder is deleted, so the form no longer uses the
			// folder when it goes.
			form.Dispose();
			vixWin.Kill();
			Directory.Delete(folder, true);
		}

		[SetUp]
		public void SelectAll() {
			// Select all also clears the checks and filters a previous test left behind. A null
			// filter means no restriction, and AssertListed waits until the grid shows every
			// image.
			Get<Button>("buttonFilterAll").PerformClick();
			AssertListed(null, "");
		}

		[Test]
		public void SecondStartTakesVixWinsLanguageAndHandsOver() {
			// Main as a second start, with VixWin's language German, this window being the first:
			// it hands over its command line, which the first's timer answers here, and ends. The
			// first stays open to the end of the run.
			RegistryKey preferences = Registry.CurrentUser.CreateSubKey(@"Software\Caldavo\VixWin32\Preferences");
			preferences.SetValue("Language", "lnggermn.dll");
			// Invoked on the open window before the second start, so that start finds a first
			// window to hand over to.
			typeof(MainForm).GetMethod("CreateSelfConnection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
			string culture = null;
			try {
				// Main runs on its own thread so this thread can keep pumping messages, which the
				// first window's timer needs in order to answer. The culture is read afterwards on
				// that same thread, because the language is applied to the thread that ran Main.
				Thread second = new Thread(delegate() {
					typeof(MainForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
					culture = Thread.CurrentThread.CurrentCulture.Name;
				});
				second.Start();
				// There is no timeout, so a hand-over that never ends hangs the test.
				while (second.IsAlive)
					Pump(10);
			} finally {
				preferences.SetValue("Language", "lngengls.dll");
				preferences.Close();
			}
			Assert.AreEqual("de-DE", culture);
		}

		[Test]
		public void LastPatientOfVixWinIsPreselected() {
			// At start, the filter holds the newest image's patient and real X-rays only. The
			// checked item, the selected item and the name label all show that same patient.
			Assert.AreEqual(string.Format("(PatID='{0}') AND (IsRealXRay)", LastPatient), startFilter);
			Assert.AreEqual(1, startChecked.Length);
			Assert.AreEqual(startChecked[0], startSelected);
			Assert.AreEqual(startChecked[0], startName);
		}

		[Test]
		public void ImagesAreListedAndSortedByAHeaderClick() {
			Assert.AreEqual(11, Grid.Columns.Count);
			AssertListed(null, "");
			Assert.AreEqual(Bl.Images.Table.Rows.Count, Grid.Items.Count);

			// A click on the acquisition date header sorts by it, a second one reverses the order.
			int x = Grid.Columns[0].Width + Grid.Columns[1].Width + Grid.Columns[2].Width + 5;
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, x, Grid.TitleHeight + 5, 0);
			bool[] ascending = new bool[2];
			for (int n = 0; n < 2; n++) {
				Raise(Grid, "OnMouseDown", click);
				Raise(Grid, "OnMouseUp", click);
				Assert.AreEqual(3, Grid.SortIndex);
				// The direction is taken from the first and last rows. Every neighbouring pair
				// must then agree with it, with ties allowed by <=.
				ascending[n] = Grid.Items[0].SubItems[3].Timestamp < Grid.Items[Grid.Items.Count - 1].SubItems[3].Timestamp;
				for (int i = 1; i < Grid.Items.Count; i++)
					Assert.AreEqual(ascending[n], Grid.Items[i - 1].SubItems[3].Timestamp <= Grid.Items[i].SubItems[3].Timestamp, "row " + i);
			}
			// The two clicks must give opposite directions, whichever comes first.
			Assert.AreNotEqual(ascending[0], ascending[1]);
		}

		[Test]
		public void PatientChecksAndTheirMenuFilter() {
			CheckedListBox patients = Get<CheckedListBox>("listPatients");
			Get<MenuItem>("menuFilterListPatientsNone").PerformClick();
			AssertListed("(PatID='')", "PatID=''");

			// A click checks a patient and selects it.
			int index = Array.IndexOf(Get<string[]>("_PatientIDs"), LastPatient);
			patients.ClearSelected();
			patients.SetItemChecked(index, true);
			patients.SelectedIndex = index;
			AssertListed(string.Format("(PatID='{0}')", LastPatient), string.Format("PatID='{0}'", LastPatient));

			Get<MenuItem>("menuFilterListPatientsAll").PerformClick();
			AssertListed(null, "");
			Assert.AreEqual(patients.Items.Count, patients.CheckedItems.Count);
		}

		[Test]
		public void TypeChecksAndTheirMenuFilter() {
			CheckedListBox types = Get<CheckedListBox>("listTypes");
			Get<MenuItem>("menuFilterListTypesNone").PerformClick();
			AssertListed("(Type=-1)", "Type=-1");

			// _TypeIDs runs parallel to listTypes in the same way.
			int index = Array.IndexOf(Get<VxImageType[]>("_TypeIDs"), VxImageType.Panoramic);
			types.ClearSelected();
			types.SetItemChecked(index, true);
			types.SelectedIndex = index;
			Assert.AreEqual("Panoramic", types.SelectedItem);
			// The type filter compares the enum's numeric value, so the expected strings hold
			// numbers; Panoramic appears as 4.
			AssertListed("(Type=4)", "Type=4");

			Get<MenuItem>("menuFilterListTypesAll").PerformClick();
			AssertListed(null, "");
		}

		[Test]
		public void DateRangeFromThePickersButtonsAndLabels() {
			DateTimePicker lower = Get<DateTimePicker>("periodLower"), upper = Get<DateTimePicker>("periodUpper");
			Assert.AreEqual(Bl.MinCreationDate, lower.Value);
			Assert.AreEqual(Bl.MaxCreationDate, upper.Value);

			lower.Value = new DateTime(2007, 1, 1);
			// Raising OnCloseUp after each Value change imitates closing the drop-down, which is
			// when the form applies the range.
			Raise(lower, "OnCloseUp", EventArgs.Empty);
			upper.Value = new DateTime(2007, 12, 31);
			Raise(upper, "OnCloseUp", EventArgs.Empty);
			// The form widens the upper bound to 23:59:59 of that day. The check condition uses
			// "before the next midnight" to select the same images.
			AssertListed("(CreationDate>=#1/1/2007 00:00:00# AND CreationDate<=#12/31/2007 23:59:59#)", "CreationDate>=#1/1/2007# AND CreationDate<#1/1/2008#");
			Assert.Greater(Grid.Items.Count, 0);

			// A bound before 1930 keeps its century.
			lower.Value = new DateTime(1920, 1, 1);
			Raise(lower, "OnCloseUp", EventArgs.Empty);
			upper.Value = new DateTime(2001, 12, 31);
			Raise(upper, "OnCloseUp", EventArgs.Empty);
			// The condition leaves out the lower bound, so the test expects every sample image to
			// be dated after 1920.
			AssertListed("(CreationDate>=#1/1/1920 00:00:00# AND CreationDate<=#12/31/2001 23:59:59#)", "CreationDate<#1/1/2002#");
			Assert.Greater(Grid.Items.Count, 0);

			// Latest resets the upper picker, and a click on the From label resets the lower one.
			// With both back at the full range, the form drops the date filter (null).
			Get<Button>("buttonFilterDateLatest").PerformClick();
			Assert.AreEqual(Bl.MaxCreationDate, upper.Value);
			Raise(Get<Label>("m_lblFrom"), "OnClick", EventArgs.Empty);
			Assert.AreEqual(Bl.MinCreationDate, lower.Value);
			AssertListed(null, "");
		}

		[Test]
		public void DatePickedInTheCalendarAppliesAtOnce() {
			// The day after the earliest image's, picked with the pointer in From's drop-down
			// calendar (Mono's is a MonthCalendar that the picker shows).
			DateTimePicker lower = Get<DateTimePicker>("periodLower");
			// Reads the picker's private month_calendar field, so this test relies on Mono's
			// DateTimePicker.
			MonthCalendar calendar = (MonthCalendar)typeof(DateTimePicker).GetField("month_calendar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lower);
			DateTime day = Bl.MinCreationDate.Date.AddDays(1);
			// A click near the right edge opens the drop-down calendar before its cells are
			// searched.
			ControlInput.Click(lower, lower.Width - 8, lower.Height / 2);
			Point cell = Point.Empty;
			// Scans pixel by pixel until the hit test reports the wanted day, then clicks 3 pixels
			// further in to stay off the cell border. If the day is never found, cell stays at
			// (0,0) and the click misses.
			for (int y = 0; y < calendar.Height && cell.IsEmpty; y++)
				for (int x = 0; x < calendar.Width && cell.IsEmpty; x++) {
					MonthCalendar.HitTestInfo hit = calendar.HitTest(x, y);
					if (hit.HitArea == MonthCalendar.HitArea.Date && hit.Time == day)
						cell = new Point(x + 3, y + 3);
				}
			ControlInput.Click(calendar, cell.X, cell.Y);
			Assert.AreEqual(day, lower.Value.Date);
			// The expected filter is built with the form's formats: month/day/year, 00:00:00 on
			// the picked day and 23:59:59 on the latest creation date.
			AssertListed(string.Format("(CreationDate>=#{0}# AND CreationDate<=#{1}#)", day.ToString(@"M\/d\/yyyy 00:00:00"), Bl.MaxCreationDate.ToString(@"M\/d\/yyyy 23:59:59")), string.Format("CreationDate>=#{0}#", day.ToString(@"M\/d\/yyyy")));
		}

		[Test]
		public void PregnancyCheckHasThreeStates() {
			CheckBox pregnant = Get<CheckBox>("chkFilterPregnant");
			// Indeterminate is the unfiltered state after Select all. Checked and Unchecked filter
			// on IsPregnant and on its negation.
			Assert.AreEqual(CheckState.Indeterminate, pregnant.CheckState);
			pregnant.CheckState = CheckState.Checked;
			AssertListed("(IsPregnant)", "IsPregnant");
			Assert.Greater(Grid.Items.Count, 0);
			pregnant.CheckState = CheckState.Unchecked;
			AssertListed("(NOT IsPregnant)", "NOT IsPregnant");
			pregnant.CheckState = CheckState.Indeterminate;
			AssertListed(null, "");
		}

		[Test]
		public void RealXRaysOnly() {
			CheckBox real = Get<CheckBox>("checkRealXRays");
			Assert.IsFalse(real.Checked);
			real.Checked = true;
			AssertListed("(IsRealXRay)", "IsRealXRay");
			// A count below the total shows that some sample images are not real X-rays.
			Assert.Less(Grid.Items.Count, Bl.Images.Table.Rows.Count);
		}

		[Test]
		public void SelectNoneThenAll() {
			Get<Button>("buttonFilterNone").PerformClick();
			// Select none puts an empty patient test and an empty type test into the filter; the
			// patient part alone decides the count.
			AssertListed("(PatID='') AND (Type=-1)", "PatID=''");
			Assert.AreEqual(0, Get<CheckedListBox>("listPatients").CheckedItems.Count);
			Get<Button>("buttonFilterAll").PerformClick();
			AssertListed(null, "");
			// Select all also clears the real X-ray check.
			Assert.AreEqual(CheckState.Unchecked, Get<CheckBox>("checkRealXRays").CheckState);
		}

		[Test]
		public void PatientSearchAppliesWhenTypingStops() {
			TextBox last = Get<TextBox>("txtPatientLastnameFilter"), first = Get<TextBox>("txtPatientFirstnameFilter");
			last.Text = "whi";
			first.Text = "c";
			// Typing alone has not applied anything yet; the filter stays null until the pause
			// below has passed.
			Assert.IsNull(Bl.ImageFilter);
			// The wait lets the form's delayed search run. Afterwards, the checked patients must
			// equal what FindPatients returns for the same texts.
			Pump(400);
			Assert.AreEqual(Bl.FindPatients("whi", "c").Count, Get<CheckedListBox>("listPatients").CheckedItems.Count);
			string id = (string)Bl.FindPatients("whi", "c")[0];
			// The filter names a single ID, so these texts are expected to match exactly one
			// patient.
			AssertListed(string.Format("(PatID='{0}')", id), string.Format("PatID='{0}'", id));

			// Emptied boxes go back to Select all.
			last.Text = "";
			first.Text = "";
			AssertListed(null, "");
		}

		[Test]
		public void PatientAndImagePanelsFollowTheSelection() {
			CheckedListBox patients = Get<CheckedListBox>("listPatients");
			patients.SelectedIndex = Array.IndexOf(Get<string[]>("_PatientIDs"), "7JHGKT");
			Assert.AreEqual("Female, Pregnant", Get<Label>("lblPatName").Text);
			// The label shows the date in the current culture's short format, so the expected text
			// is built the same way.
			Assert.AreEqual(new DateTime(1900, 1, 1).ToShortDateString(), Get<Label>("lblPatBirthdate").Text);
			Assert.AreEqual("female", Get<Label>("lblPatSex").Text);

			// A click on the second row shows its image and patient.
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 5, Grid.TitleHeight + Grid.HeaderHeight + Grid.ItemHeight + 2, 0);
			Raise(Grid, "OnMouseDown", click);
			Raise(Grid, "OnMouseUp", click);
			// Each grid item's Tag holds its VxImage, which the detail labels are compared
			// against.
			VxImage image = (VxImage)Grid.Items[1].Tag;
			Assert.IsTrue(Grid.Items[1].Selected);
			Assert.AreEqual(image.ImageFileName, Get<Label>("lblImgFilename").Text);
			Assert.AreEqual(image.ImageType.ToString(), Get<Label>("lblImgType").Text);
			Assert.AreEqual(image.ExposureVoltage.ToString(), Get<Label>("lblImageVoltage").Text);
			// Selecting a row switches the patient panel to that image's patient, replacing the
			// list selection made above.
			Assert.AreEqual(string.Format("{0}, {1}", image.PatientLastName, image.PatientFirstName), Get<Label>("lblPatName").Text);
		}

		[Test]
		public void NewImagesAreListed() {
			// An image of a known patient is added to the grid and selected.
			int rows = Grid.Items.Count;
			// The copy keeps the header of an existing image under a new file name. The form is
			// expected to notice the file, list it and select it.
			File.Copy(Path.Combine(folder, "0IENKQ00.jif"), Path.Combine(folder, "0IENKQ0Z.JIF"));
			Assert.IsTrue(PumpUntil(delegate { return Grid.Items.Count == rows + 1; }), "image listed");
			// The extra pumping lets the selection and the detail labels catch up after the row
			// appears.
			Pump(200);
			Assert.AreEqual(1, Grid.SelectedItems.Count);
			foreach (EXamItem item in Grid.SelectedItems)
				StringAssert.EndsWith("0IENKQ0Z.JIF", ((VxImage)item.Tag).ImageFileName);
			StringAssert.EndsWith("0IENKQ0Z.JIF", Get<Label>("lblImgFilename").Text);

			// An image of a new patient adds the patient; the lists start over, and so does the
			// filter they show.
			CheckedListBox patients = Get<CheckedListBox>("listPatients");
			int count = patients.Items.Count;
			// The new file name starts with an ID not yet listed, and the test expects a new
			// patient ZZZZZZ with one real X-ray.
			File.Copy(Path.Combine(folder, "0IENKQ00.jif"), Path.Combine(folder, "ZZZZZZ00.JIF"));
			Assert.IsTrue(PumpUntil(delegate { return patients.Items.Count == count + 1; }), "patient listed");
			// Once the new patient arrives, the form rebuilds its lists and its filter, which goes
			// back to real X-rays only as at start. The wait ends when the filter is set again and
			// the grid holds every image the view shows.
			Assert.IsTrue(PumpUntil(delegate { return Bl.ImageFilter != null && Grid.Items.Count == Bl.Images.Count; }), "grid reloaded");
			AssertListed("(IsRealXRay)", "IsRealXRay");
			Assert.AreEqual(1, Bl.Images.Table.Select("PatID='ZZZZZZ' AND IsRealXRay").Length);
		}

		[Test]
		public void QuitClosesTheWindow() {
			bool closing = false;
			// The handler cancels the close, so the shared form stays open for the remaining tests
			// while the test still proves that Quit tried to close it.
			FormClosingEventHandler keepOpen = delegate(object sender, FormClosingEventArgs e) { closing = true; e.Cancel = true; };
			form.FormClosing += keepOpen;
			Get<Button>("buttonQuit").PerformClick();
			form.FormClosing -= keepOpen;
			Assert.IsTrue(closing);
		}
	}
}
