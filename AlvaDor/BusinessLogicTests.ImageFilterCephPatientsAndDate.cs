/*
 * Tests that filter expressions passed to QueryData narrow the image list in Bl.Images to exactly
 * the expected files. Every test follows the same sequence: run QueryData with a filter on type,
 * patient ID or creation date, read Bl.Images as a DataView, sort it by Filename so DataView.Find
 * can be used, then check that each expected full path is present. Each test ends by asserting the
 * exact row count, so it fails on extra rows as well as on missing ones. ImagePath, Bl and
 * QueryData are used by every test in the same way.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using NUnit.Framework;
using DraleNor;

namespace AlvaDor {
	/// <summary>
	/// Business Logic Tests
	/// </summary>
	public partial class BusinessLogicTests : AssertionHelper {
		#region Test Filters

		[Test]
		public void ImageFilter_Type_Ceph() {
			// The filter uses the expression syntax of DataView.RowFilter: quoted strings, numeric
			// and date literals, combined with OR and AND.
			QueryData("(Type=5)");
			DataView dv = Bl.Images;
			// Find searches on the sort key, so Sort must be set before any Find; DataView.Find
			// throws when the view has no sort order. Find returns the matching row index or -1,
			// which is why each assertion tests for >= 0.
			dv.Sort = "Filename";
			// Keys are full paths, ImagePath plus a backslash and the file name, so they only
			// match if Filename stores the same directory prefix. The trailing arguments put the
			// missing file's name into the failure message.
			Assert.IsTrue(dv.Find(ImagePath + @"\0J006004.JIF") >= 0, "Filename: {0}", "0J006004.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT00.TIF") >= 0, "Filename: {0}", "7JHGKT00.TIF");
			// The count of two means the type filter returns one JIF and one TIF file and nothing
			// else, so it selects across file extensions.
			Assert.AreEqual(2, dv.Count);
		}

		[Test]
		public void ImageFilter_NoPatients() {
			// Checks the empty case: this filter must leave the view with no rows at all.
			QueryData("(PatID='')");
			DataView dv = Bl.Images;
			// Sort is set here although no Find follows; Count does not depend on it.
			dv.Sort = "Filename";
			Assert.AreEqual(0, dv.Count);
		}

		[Test]
		public void ImageFilter_SinglePatient() {
			// A single equality on PatID; every expected file name starts with that ID.
			QueryData("(PatID='0INRQQ')");
			DataView dv = Bl.Images;
			dv.Sort = "Filename";
			// Suffixes run 00–09, then 0A–0F, then 10–15, giving 10 + 6 + 6 = 22 files, which the
			// count at the end confirms.
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ00.JIF") >= 0, "Filename: {0}", "0INRQQ00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ01.JIF") >= 0, "Filename: {0}", "0INRQQ01.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ02.JIF") >= 0, "Filename: {0}", "0INRQQ02.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ03.JIF") >= 0, "Filename: {0}", "0INRQQ03.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ04.JIF") >= 0, "Filename: {0}", "0INRQQ04.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ05.JIF") >= 0, "Filename: {0}", "0INRQQ05.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ06.JIF") >= 0, "Filename: {0}", "0INRQQ06.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ07.JIF") >= 0, "Filename: {0}", "0INRQQ07.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ08.JIF") >= 0, "Filename: {0}", "0INRQQ08.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ09.JIF") >= 0, "Filename: {0}", "0INRQQ09.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ0A.JIF") >= 0, "Filename: {0}", "0INRQQ0A.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ0B.JIF") >= 0, "Filename: {0}", "0INRQQ0B.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ0C.JIF") >= 0, "Filename: {0}", "0INRQQ0C.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ0D.JIF") >= 0, "Filename: {0}", "0INRQQ0D.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ0E.JIF") >= 0, "Filename: {0}", "0INRQQ0E.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ0F.JIF") >= 0, "Filename: {0}", "0INRQQ0F.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ10.JIF") >= 0, "Filename: {0}", "0INRQQ10.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ11.JIF") >= 0, "Filename: {0}", "0INRQQ11.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ12.JIF") >= 0, "Filename: {0}", "0INRQQ12.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ13.JIF") >= 0, "Filename: {0}", "0INRQQ13.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ14.JIF") >= 0, "Filename: {0}", "0INRQQ14.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0INRQQ15.JIF") >= 0, "Filename: {0}", "0INRQQ15.JIF");
			// Checks that a path built from another patient ID is not in the view.
			Assert.IsTrue(dv.Find(ImagePath + @"\7VWZYZ02") < 0);
			Assert.AreEqual(22, dv.Count);
		}

		[Test]
		public void ImageFilter_FirstName() {
			// Each patient ID appears twice in the OR chain. A row matching several terms still
			// appears once, so the count stays at the three 0J5AFK files, and 0IUHRI contributes
			// none.
			QueryData("(PatID='0J5AFK' OR PatID='0IUHRI' OR PatID='0J5AFK' OR PatID='0IUHRI')");
			DataView dv = Bl.Images;
			dv.Sort = "Filename";
			Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK00.JIF") >= 0, "Filename: {0}", "0J5AFK00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK01.JIF") >= 0, "Filename: {0}", "0J5AFK01.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK02.JIF") >= 0, "Filename: {0}", "0J5AFK02.JIF");
			Assert.AreEqual(3, dv.Count);
		}

		[Test]
		public void ImageFilter_LastName() {
			// Two IDs joined by OR; the result is the union of both patients' files.
			QueryData("(PatID='0IG4G4' OR PatID='0IKMSJ')");
			DataView dv = Bl.Images;
			dv.Sort = "Filename";
			// 0IG4G4 lists 00–06, 08 and 09 (nine files, 07 absent) and 0IKMSJ lists 00–0B
			// (twelve), giving 21. Because the count is exact, a row for 0IG4G407 would make this
			// test fail.
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G400.JIF") >= 0, "Filename: {0}", "0IG4G400.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G401.JIF") >= 0, "Filename: {0}", "0IG4G401.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G402.JIF") >= 0, "Filename: {0}", "0IG4G402.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G403.JIF") >= 0, "Filename: {0}", "0IG4G403.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G404.JIF") >= 0, "Filename: {0}", "0IG4G404.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G405.JIF") >= 0, "Filename: {0}", "0IG4G405.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G406.JIF") >= 0, "Filename: {0}", "0IG4G406.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G408.JIF") >= 0, "Filename: {0}", "0IG4G408.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG4G409.JIF") >= 0, "Filename: {0}", "0IG4G409.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ00.JIF") >= 0, "Filename: {0}", "0IKMSJ00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ01.JIF") >= 0, "Filename: {0}", "0IKMSJ01.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ02.JIF") >= 0, "Filename: {0}", "0IKMSJ02.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ03.JIF") >= 0, "Filename: {0}", "0IKMSJ03.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ04.JIF") >= 0, "Filename: {0}", "0IKMSJ04.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ05.JIF") >= 0, "Filename: {0}", "0IKMSJ05.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ06.JIF") >= 0, "Filename: {0}", "0IKMSJ06.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ07.JIF") >= 0, "Filename: {0}", "0IKMSJ07.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ08.JIF") >= 0, "Filename: {0}", "0IKMSJ08.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ09.JIF") >= 0, "Filename: {0}", "0IKMSJ09.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ0A.JIF") >= 0, "Filename: {0}", "0IKMSJ0A.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKMSJ0B.JIF") >= 0, "Filename: {0}", "0IKMSJ0B.JIF");
			Assert.AreEqual(21, dv.Count);
		}

		[Test]
		public void ImageFilter_FirstName_Partial() {
			// IDs are duplicated again. The expected 14 is 4 files of 0IG6K4, 6 of 0IHTL6 and 4 of
			// 0IO7AE, whose suffixes jump from 00 to 0A.
			QueryData("(PatID='0IG6K4' OR PatID='0IHTL6' OR PatID='0IO7AE' OR PatID='0IG6K4' OR PatID='0IHTL6' OR PatID='0IO7AE')");
			DataView dv = Bl.Images;
			dv.Sort = "Filename";
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG6K400.JIF") >= 0, "Filename: {0}", "0IG6K400.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG6K401.JIF") >= 0, "Filename: {0}", "0IG6K401.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG6K402.JIF") >= 0, "Filename: {0}", "0IG6K402.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IG6K403.JIF") >= 0, "Filename: {0}", "0IG6K403.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IHTL600.JIF") >= 0, "Filename: {0}", "0IHTL600.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IHTL601.JIF") >= 0, "Filename: {0}", "0IHTL601.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IHTL602.JIF") >= 0, "Filename: {0}", "0IHTL602.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IHTL603.JIF") >= 0, "Filename: {0}", "0IHTL603.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IHTL604.JIF") >= 0, "Filename: {0}", "0IHTL604.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IHTL605.JIF") >= 0, "Filename: {0}", "0IHTL605.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE00.JIF") >= 0, "Filename: {0}", "0IO7AE00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE0A.JIF") >= 0, "Filename: {0}", "0IO7AE0A.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE0B.JIF") >= 0, "Filename: {0}", "0IO7AE0B.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE0C.JIF") >= 0, "Filename: {0}", "0IO7AE0C.JIF");
			Assert.AreEqual(14, dv.Count);
		}

		[Test]
		public void ImageFilter_LastName_Partial() {
			// 5 + 4 + 3 = 12 rows. 0IO7AE and 0J5AFK also appear in earlier tests, so a change to
			// their data affects several tests at once.
			QueryData("(PatID='0IKEVG' OR PatID='0IO7AE' OR PatID='0J5AFK' OR PatID='0IKEVG' OR PatID='0IO7AE' OR PatID='0J5AFK')");
			DataView dv = Bl.Images;
			dv.Sort = "Filename";
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG00.JIF") >= 0, "Filename: {0}", "0IKEVG00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG01.JIF") >= 0, "Filename: {0}", "0IKEVG01.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG02.JIF") >= 0, "Filename: {0}", "0IKEVG02.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG03.JIF") >= 0, "Filename: {0}", "0IKEVG03.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG04.JIF") >= 0, "Filename: {0}", "0IKEVG04.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE00.JIF") >= 0, "Filename: {0}", "0IO7AE00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE0A.JIF") >= 0, "Filename: {0}", "0IO7AE0A.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE0B.JIF") >= 0, "Filename: {0}", "0IO7AE0B.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IO7AE0C.JIF") >= 0, "Filename: {0}", "0IO7AE0C.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK00.JIF") >= 0, "Filename: {0}", "0J5AFK00.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK01.JIF") >= 0, "Filename: {0}", "0J5AFK01.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK02.JIF") >= 0, "Filename: {0}", "0J5AFK02.JIF");
			Assert.AreEqual(12, dv.Count);
		}

		[Test]
		public void ImageFilter_SinceBeginningOfYear() {
			// The range runs from midnight on the first day of the year to the last whole second
			// of its last day, with both ends inclusive. A CreationDate a fraction of a second
			// past 23:59:59 on that day would fall outside it.
			QueryData("(CreationDate>=#1/1/07 00:00:00# AND CreationDate<=#12/31/07 23:59:59#)");
			DataView dv = Bl.Images;
			dv.Sort = "Filename";
			Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR17.JIF") >= 0, "Filename: {0}", "0IVGUR17.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR18.JIF") >= 0, "Filename: {0}", "0IVGUR18.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR19.JIF") >= 0, "Filename: {0}", "0IVGUR19.JIF");
			// The results mix JIF and TIF files from two patient IDs. 7JHGKT02 is not listed, so
			// with the exact count of 7 it must not match this range.
			Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT00.TIF") >= 0, "Filename: {0}", "7JHGKT00.TIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT01.TIF") >= 0, "Filename: {0}", "7JHGKT01.TIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT03.JIF") >= 0, "Filename: {0}", "7JHGKT03.JIF");
			Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT04.JIF") >= 0, "Filename: {0}", "7JHGKT04.JIF");
			Assert.AreEqual(7, dv.Count);
		}

		#endregion
	}
}
