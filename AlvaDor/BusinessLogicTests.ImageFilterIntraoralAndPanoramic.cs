/*
 * Checks that filtering images by their Type value yields exactly the expected set of files. Each
 * test passes a filter expression to QueryData and takes the Bl.Images view. It sorts the view by
 * Filename so that DataView.Find can look rows up by that column, asserts that each expected file
 * is present, and then compares the view's row count with the number of expected files. The
 * presence checks and the count together pin down the result: presence alone would pass if the
 * filter let extra rows through, and the count alone would pass with the wrong rows.
 */
using System;
using System.Data;
using NUnit.Framework;
using DraleNor;

namespace AlvaDor
{
    public partial class BusinessLogicTests : AssertionHelper
    {
        #region Public Methods

        /// <summary>
        /// Expects Type=3 to select 106 files. The presence checks below number exactly 106, one
        /// per distinct filename. When all of them pass and the count is also 106, the view holds
        /// those files and nothing else. The names are not a continuous run: 0IG4G407 is absent
        /// between 0IG4G406 and 0IG4G408, and 0IO7AE jumps from 00 to 0A. Check the data before
        /// filling such gaps, because any listed file missing from the view fails the test.
        /// </summary>
        [Test]
        public void ImageFilter_Type_Interoral()
        {
            // QueryData is called before Bl.Images is read. The assertions below depend on the
            // view already reflecting the Type=3 selection when it is fetched.
            QueryData( "(Type=3)" );

            // The checks run against the rows visible through this DataView, including any row
            // filter it carries, rather than against the underlying table.
            DataView imageView = Bl.Images;

            // DataView.Find searches on the Sort columns and throws when Sort is empty, so this
            // assignment must come before any Find call. Sorting on the single Filename column
            // also means each Find takes one key value, the full path.
            imageView.Sort = "Filename";

            // Each key is ImagePath joined to the file name with a backslash, and Find matches the
            // whole Filename value. The stored column must therefore hold the same full path with
            // the same separator; a trailing separator on ImagePath would produce a doubled
            // backslash and no match. Find returns a row index or -1, hence the >= 0 test. The
            // message repeats only the short name, so a failure report names the missing file
            // without the directory.
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IENKQ00.JIF" ) >= 0, "Filename: {0}", "0IENKQ00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IENKQ01.JIF" ) >= 0, "Filename: {0}", "0IENKQ01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IENKQ02.JIF" ) >= 0, "Filename: {0}", "0IENKQ02.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IENKQ03.JIF" ) >= 0, "Filename: {0}", "0IENKQ03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML00.JIF" ) >= 0, "Filename: {0}", "0IF5ML00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML01.JIF" ) >= 0, "Filename: {0}", "0IF5ML01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML02.JIF" ) >= 0, "Filename: {0}", "0IF5ML02.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML03.JIF" ) >= 0, "Filename: {0}", "0IF5ML03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML04.JIF" ) >= 0, "Filename: {0}", "0IF5ML04.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML05.JIF" ) >= 0, "Filename: {0}", "0IF5ML05.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML06.JIF" ) >= 0, "Filename: {0}", "0IF5ML06.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML07.JIF" ) >= 0, "Filename: {0}", "0IF5ML07.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML08.JIF" ) >= 0, "Filename: {0}", "0IF5ML08.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IF5ML09.JIF" ) >= 0, "Filename: {0}", "0IF5ML09.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IFPBB00.JIF" ) >= 0, "Filename: {0}", "0IFPBB00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IFPBB01.JIF" ) >= 0, "Filename: {0}", "0IFPBB01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G400.JIF" ) >= 0, "Filename: {0}", "0IG4G400.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G401.JIF" ) >= 0, "Filename: {0}", "0IG4G401.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G402.JIF" ) >= 0, "Filename: {0}", "0IG4G402.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G403.JIF" ) >= 0, "Filename: {0}", "0IG4G403.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G404.JIF" ) >= 0, "Filename: {0}", "0IG4G404.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G405.JIF" ) >= 0, "Filename: {0}", "0IG4G405.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G406.JIF" ) >= 0, "Filename: {0}", "0IG4G406.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G408.JIF" ) >= 0, "Filename: {0}", "0IG4G408.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG4G409.JIF" ) >= 0, "Filename: {0}", "0IG4G409.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG6K400.JIF" ) >= 0, "Filename: {0}", "0IG6K400.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG6K401.JIF" ) >= 0, "Filename: {0}", "0IG6K401.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG6K402.JIF" ) >= 0, "Filename: {0}", "0IG6K402.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IG6K403.JIF" ) >= 0, "Filename: {0}", "0IG6K403.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IHTL600.JIF" ) >= 0, "Filename: {0}", "0IHTL600.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IHTL601.JIF" ) >= 0, "Filename: {0}", "0IHTL601.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IHTL602.JIF" ) >= 0, "Filename: {0}", "0IHTL602.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IHTL603.JIF" ) >= 0, "Filename: {0}", "0IHTL603.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IHTL604.JIF" ) >= 0, "Filename: {0}", "0IHTL604.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IHTL605.JIF" ) >= 0, "Filename: {0}", "0IHTL605.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKEVG03.JIF" ) >= 0, "Filename: {0}", "0IKEVG03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKEVG04.JIF" ) >= 0, "Filename: {0}", "0IKEVG04.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ00.JIF" ) >= 0, "Filename: {0}", "0IKMSJ00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ01.JIF" ) >= 0, "Filename: {0}", "0IKMSJ01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ02.JIF" ) >= 0, "Filename: {0}", "0IKMSJ02.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ03.JIF" ) >= 0, "Filename: {0}", "0IKMSJ03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ04.JIF" ) >= 0, "Filename: {0}", "0IKMSJ04.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ05.JIF" ) >= 0, "Filename: {0}", "0IKMSJ05.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ06.JIF" ) >= 0, "Filename: {0}", "0IKMSJ06.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ07.JIF" ) >= 0, "Filename: {0}", "0IKMSJ07.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ08.JIF" ) >= 0, "Filename: {0}", "0IKMSJ08.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ09.JIF" ) >= 0, "Filename: {0}", "0IKMSJ09.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ0A.JIF" ) >= 0, "Filename: {0}", "0IKMSJ0A.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKMSJ0B.JIF" ) >= 0, "Filename: {0}", "0IKMSJ0B.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC00.JIF" ) >= 0, "Filename: {0}", "0IKRGC00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC01.JIF" ) >= 0, "Filename: {0}", "0IKRGC01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC02.JIF" ) >= 0, "Filename: {0}", "0IKRGC02.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC03.JIF" ) >= 0, "Filename: {0}", "0IKRGC03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC04.JIF" ) >= 0, "Filename: {0}", "0IKRGC04.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC05.JIF" ) >= 0, "Filename: {0}", "0IKRGC05.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC06.JIF" ) >= 0, "Filename: {0}", "0IKRGC06.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC07.JIF" ) >= 0, "Filename: {0}", "0IKRGC07.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC08.JIF" ) >= 0, "Filename: {0}", "0IKRGC08.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC09.JIF" ) >= 0, "Filename: {0}", "0IKRGC09.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC0A.JIF" ) >= 0, "Filename: {0}", "0IKRGC0A.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC0B.JIF" ) >= 0, "Filename: {0}", "0IKRGC0B.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC0C.JIF" ) >= 0, "Filename: {0}", "0IKRGC0C.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC0D.JIF" ) >= 0, "Filename: {0}", "0IKRGC0D.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC0E.JIF" ) >= 0, "Filename: {0}", "0IKRGC0E.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC0F.JIF" ) >= 0, "Filename: {0}", "0IKRGC0F.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC10.JIF" ) >= 0, "Filename: {0}", "0IKRGC10.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IKRGC11.JIF" ) >= 0, "Filename: {0}", "0IKRGC11.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IMONK00.JIF" ) >= 0, "Filename: {0}", "0IMONK00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IMONK01.JIF" ) >= 0, "Filename: {0}", "0IMONK01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IN8VH00.JIF" ) >= 0, "Filename: {0}", "0IN8VH00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IN8VH01.JIF" ) >= 0, "Filename: {0}", "0IN8VH01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ00.JIF" ) >= 0, "Filename: {0}", "0INRQQ00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ01.JIF" ) >= 0, "Filename: {0}", "0INRQQ01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ02.JIF" ) >= 0, "Filename: {0}", "0INRQQ02.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ03.JIF" ) >= 0, "Filename: {0}", "0INRQQ03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ04.JIF" ) >= 0, "Filename: {0}", "0INRQQ04.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ05.JIF" ) >= 0, "Filename: {0}", "0INRQQ05.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ06.JIF" ) >= 0, "Filename: {0}", "0INRQQ06.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ07.JIF" ) >= 0, "Filename: {0}", "0INRQQ07.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ08.JIF" ) >= 0, "Filename: {0}", "0INRQQ08.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ09.JIF" ) >= 0, "Filename: {0}", "0INRQQ09.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ0A.JIF" ) >= 0, "Filename: {0}", "0INRQQ0A.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ0B.JIF" ) >= 0, "Filename: {0}", "0INRQQ0B.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ0C.JIF" ) >= 0, "Filename: {0}", "0INRQQ0C.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ0D.JIF" ) >= 0, "Filename: {0}", "0INRQQ0D.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ0E.JIF" ) >= 0, "Filename: {0}", "0INRQQ0E.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ0F.JIF" ) >= 0, "Filename: {0}", "0INRQQ0F.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ10.JIF" ) >= 0, "Filename: {0}", "0INRQQ10.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ11.JIF" ) >= 0, "Filename: {0}", "0INRQQ11.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ12.JIF" ) >= 0, "Filename: {0}", "0INRQQ12.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ13.JIF" ) >= 0, "Filename: {0}", "0INRQQ13.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ14.JIF" ) >= 0, "Filename: {0}", "0INRQQ14.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0INRQQ15.JIF" ) >= 0, "Filename: {0}", "0INRQQ15.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IO7AE00.JIF" ) >= 0, "Filename: {0}", "0IO7AE00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IO7AE0A.JIF" ) >= 0, "Filename: {0}", "0IO7AE0A.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IO7AE0B.JIF" ) >= 0, "Filename: {0}", "0IO7AE0B.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IO7AE0C.JIF" ) >= 0, "Filename: {0}", "0IO7AE0C.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IVGUR00.JIF" ) >= 0, "Filename: {0}", "0IVGUR00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IVGUR01.JIF" ) >= 0, "Filename: {0}", "0IVGUR01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0J5AFK00.JIF" ) >= 0, "Filename: {0}", "0J5AFK00.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0J5AFK01.JIF" ) >= 0, "Filename: {0}", "0J5AFK01.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\0JAAH300.JIF" ) >= 0, "Filename: {0}", "0JAAH300.JIF" );
            // This entry ends in .TIF while its neighbours 7JHGKT02 to 7JHGKT04 end in .JIF.
            // Because Find compares the full name, the extension here must agree with the stored
            // value exactly.
            Assert.IsTrue( imageView.Find( ImagePath + @"\7JHGKT01.TIF" ) >= 0, "Filename: {0}", "7JHGKT01.TIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\7JHGKT02.JIF" ) >= 0, "Filename: {0}", "7JHGKT02.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\7JHGKT03.JIF" ) >= 0, "Filename: {0}", "7JHGKT03.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\7JHGKT04.JIF" ) >= 0, "Filename: {0}", "7JHGKT04.JIF" );

            // Count is the number of rows visible through the view after the filter. If a presence
            // check is added or removed above, change 106 to match; otherwise the test fails even
            // when every listed file is found.
            Assert.AreEqual( 106, imageView.Count );
        }

        /// <summary>
        /// Expects Type=4 to select only two files, 0IVGUR04.JIF and 7JHGKT05.TIF. Neither is in
        /// the Type=3 list, while other names from the 0IVGUR and 7JHGKT groups are. Since both
        /// tests demand exact counts, together they check that rows sharing a name prefix are split
        /// by their Type value, not grouped by name.
        /// </summary>
        [Test]
        public void ImageFilter_Type_Panoramic()
        {
            // Each test calls QueryData itself instead of relying on state left by the other test,
            // because NUnit does not guarantee an order between tests in a fixture.
            QueryData( "(Type=4)" );

            DataView imageView = Bl.Images;

            // Find needs Sort set on this view as well; the sort applied in the other test is not
            // relied on here.
            imageView.Sort = "Filename";

            // Same full-path key rule as in the test above: ImagePath, one backslash, then the
            // exact stored file name including its extension.
            Assert.IsTrue( imageView.Find( ImagePath + @"\0IVGUR04.JIF" ) >= 0, "Filename: {0}", "0IVGUR04.JIF" );
            Assert.IsTrue( imageView.Find( ImagePath + @"\7JHGKT05.TIF" ) >= 0, "Filename: {0}", "7JHGKT05.TIF" );

            // The exact count of 2 rules out any other row passing the Type=4 filter, in the same
            // way the 106 check does for Type=3.
            Assert.AreEqual( 2, imageView.Count );
        }

        #endregion
    }
}
