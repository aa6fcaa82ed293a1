/*
 * Checks that one query returns a known, exact set of image rows. The test passes a single-space
 * string to QueryData, then reads the resulting DataView from Bl.Images. It sorts that view by
 * Filename so it can look up each expected file by its full path. Finally it compares the row
 * count with the number of lookups, so both missing and extra rows fail the test. QueryData, Bl
 * and ImagePath belong to other parts of this partial class, and the only contract relied on here
 * is that Bl.Images yields a DataView with a Filename column.
 */
using System.Data;
using NUnit.Framework;

namespace AlvaDor
{
    public partial class BusinessLogicTests : AssertionHelper
    {
        /// <summary>
        /// The method is stateful across two calls: QueryData must run first, because Bl.Images is
        /// read only afterwards and is expected to reflect that query. Every lookup below depends
        /// on the Sort set on that same view object, so reusing another view, or resetting Sort
        /// before the lookups, would change the outcome.
        /// </summary>
        [Test]
        public void ImageFilter_All()
        {
            // The argument is a single space, not an empty string, and the expected result is all
            // 123 files listed below. How a blank query is treated is decided inside QueryData, so
            // a change there is the first thing to check if this count moves.
            QueryData(" ");
            DataView dataView = Bl.Images;
            // DataView.Find searches on the view's sort key and throws an
            // InvalidOperationException when no Sort is set, so this line must precede every Find.
            // Sorting on Filename alone makes each lookup key a single string value.
            dataView.Sort = "Filename";
            // Each key is ImagePath, a backslash, then a bare file name, so the Filename column
            // must store the full joined path for Find to match. Find returns the row index, or -1
            // when nothing matches, which is why the test checks >= 0. Case matching follows the
            // underlying table's CaseSensitive setting. NUnit formats the message with the
            // argument, so a failure reads, for example, "Filename: 0IENKQ00.JIF".
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IENKQ00.JIF") >= 0, "Filename: {0}", "0IENKQ00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IENKQ01.JIF") >= 0, "Filename: {0}", "0IENKQ01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IENKQ02.JIF") >= 0, "Filename: {0}", "0IENKQ02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IENKQ03.JIF") >= 0, "Filename: {0}", "0IENKQ03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML00.JIF") >= 0, "Filename: {0}", "0IF5ML00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML01.JIF") >= 0, "Filename: {0}", "0IF5ML01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML02.JIF") >= 0, "Filename: {0}", "0IF5ML02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML03.JIF") >= 0, "Filename: {0}", "0IF5ML03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML04.JIF") >= 0, "Filename: {0}", "0IF5ML04.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML05.JIF") >= 0, "Filename: {0}", "0IF5ML05.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML06.JIF") >= 0, "Filename: {0}", "0IF5ML06.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML07.JIF") >= 0, "Filename: {0}", "0IF5ML07.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML08.JIF") >= 0, "Filename: {0}", "0IF5ML08.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IF5ML09.JIF") >= 0, "Filename: {0}", "0IF5ML09.JIF");
            // Files are grouped by a shared six-character prefix with a two-character suffix, and
            // this group has only the suffixes 00 and 01. The suffixes are hexadecimal-looking in
            // the larger groups further down, so after 09 the next entry is 0A, not 10.
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IFPBB00.JIF") >= 0, "Filename: {0}", "0IFPBB00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IFPBB01.JIF") >= 0, "Filename: {0}", "0IFPBB01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G400.JIF") >= 0, "Filename: {0}", "0IG4G400.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G401.JIF") >= 0, "Filename: {0}", "0IG4G401.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G402.JIF") >= 0, "Filename: {0}", "0IG4G402.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G403.JIF") >= 0, "Filename: {0}", "0IG4G403.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G404.JIF") >= 0, "Filename: {0}", "0IG4G404.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G405.JIF") >= 0, "Filename: {0}", "0IG4G405.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G406.JIF") >= 0, "Filename: {0}", "0IG4G406.JIF");
            // Suffix 07 is skipped in this group: the sequence goes 06 then 08. The test only
            // asserts the names it lists, so it does not check whether 07 is absent; only the
            // final count would catch an extra row.
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G408.JIF") >= 0, "Filename: {0}", "0IG4G408.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG4G409.JIF") >= 0, "Filename: {0}", "0IG4G409.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG6K400.JIF") >= 0, "Filename: {0}", "0IG6K400.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG6K401.JIF") >= 0, "Filename: {0}", "0IG6K401.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG6K402.JIF") >= 0, "Filename: {0}", "0IG6K402.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IG6K403.JIF") >= 0, "Filename: {0}", "0IG6K403.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IHTL600.JIF") >= 0, "Filename: {0}", "0IHTL600.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IHTL601.JIF") >= 0, "Filename: {0}", "0IHTL601.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IHTL602.JIF") >= 0, "Filename: {0}", "0IHTL602.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IHTL603.JIF") >= 0, "Filename: {0}", "0IHTL603.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IHTL604.JIF") >= 0, "Filename: {0}", "0IHTL604.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IHTL605.JIF") >= 0, "Filename: {0}", "0IHTL605.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKEVG00.JIF") >= 0, "Filename: {0}", "0IKEVG00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKEVG01.JIF") >= 0, "Filename: {0}", "0IKEVG01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKEVG02.JIF") >= 0, "Filename: {0}", "0IKEVG02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKEVG03.JIF") >= 0, "Filename: {0}", "0IKEVG03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKEVG04.JIF") >= 0, "Filename: {0}", "0IKEVG04.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ00.JIF") >= 0, "Filename: {0}", "0IKMSJ00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ01.JIF") >= 0, "Filename: {0}", "0IKMSJ01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ02.JIF") >= 0, "Filename: {0}", "0IKMSJ02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ03.JIF") >= 0, "Filename: {0}", "0IKMSJ03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ04.JIF") >= 0, "Filename: {0}", "0IKMSJ04.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ05.JIF") >= 0, "Filename: {0}", "0IKMSJ05.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ06.JIF") >= 0, "Filename: {0}", "0IKMSJ06.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ07.JIF") >= 0, "Filename: {0}", "0IKMSJ07.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ08.JIF") >= 0, "Filename: {0}", "0IKMSJ08.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ09.JIF") >= 0, "Filename: {0}", "0IKMSJ09.JIF");
            // After 09 this group continues with 0A and 0B. The same pattern runs through 0F and
            // then 10 and 11 in the next group, matching the sort order of a text column.
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ0A.JIF") >= 0, "Filename: {0}", "0IKMSJ0A.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKMSJ0B.JIF") >= 0, "Filename: {0}", "0IKMSJ0B.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC00.JIF") >= 0, "Filename: {0}", "0IKRGC00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC01.JIF") >= 0, "Filename: {0}", "0IKRGC01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC02.JIF") >= 0, "Filename: {0}", "0IKRGC02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC03.JIF") >= 0, "Filename: {0}", "0IKRGC03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC04.JIF") >= 0, "Filename: {0}", "0IKRGC04.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC05.JIF") >= 0, "Filename: {0}", "0IKRGC05.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC06.JIF") >= 0, "Filename: {0}", "0IKRGC06.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC07.JIF") >= 0, "Filename: {0}", "0IKRGC07.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC08.JIF") >= 0, "Filename: {0}", "0IKRGC08.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC09.JIF") >= 0, "Filename: {0}", "0IKRGC09.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC0A.JIF") >= 0, "Filename: {0}", "0IKRGC0A.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC0B.JIF") >= 0, "Filename: {0}", "0IKRGC0B.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC0C.JIF") >= 0, "Filename: {0}", "0IKRGC0C.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC0D.JIF") >= 0, "Filename: {0}", "0IKRGC0D.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC0E.JIF") >= 0, "Filename: {0}", "0IKRGC0E.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC0F.JIF") >= 0, "Filename: {0}", "0IKRGC0F.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC10.JIF") >= 0, "Filename: {0}", "0IKRGC10.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IKRGC11.JIF") >= 0, "Filename: {0}", "0IKRGC11.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IMONK00.JIF") >= 0, "Filename: {0}", "0IMONK00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IMONK01.JIF") >= 0, "Filename: {0}", "0IMONK01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IN8VH00.JIF") >= 0, "Filename: {0}", "0IN8VH00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IN8VH01.JIF") >= 0, "Filename: {0}", "0IN8VH01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ00.JIF") >= 0, "Filename: {0}", "0INRQQ00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ01.JIF") >= 0, "Filename: {0}", "0INRQQ01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ02.JIF") >= 0, "Filename: {0}", "0INRQQ02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ03.JIF") >= 0, "Filename: {0}", "0INRQQ03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ04.JIF") >= 0, "Filename: {0}", "0INRQQ04.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ05.JIF") >= 0, "Filename: {0}", "0INRQQ05.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ06.JIF") >= 0, "Filename: {0}", "0INRQQ06.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ07.JIF") >= 0, "Filename: {0}", "0INRQQ07.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ08.JIF") >= 0, "Filename: {0}", "0INRQQ08.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ09.JIF") >= 0, "Filename: {0}", "0INRQQ09.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ0A.JIF") >= 0, "Filename: {0}", "0INRQQ0A.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ0B.JIF") >= 0, "Filename: {0}", "0INRQQ0B.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ0C.JIF") >= 0, "Filename: {0}", "0INRQQ0C.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ0D.JIF") >= 0, "Filename: {0}", "0INRQQ0D.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ0E.JIF") >= 0, "Filename: {0}", "0INRQQ0E.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ0F.JIF") >= 0, "Filename: {0}", "0INRQQ0F.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ10.JIF") >= 0, "Filename: {0}", "0INRQQ10.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ11.JIF") >= 0, "Filename: {0}", "0INRQQ11.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ12.JIF") >= 0, "Filename: {0}", "0INRQQ12.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ13.JIF") >= 0, "Filename: {0}", "0INRQQ13.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ14.JIF") >= 0, "Filename: {0}", "0INRQQ14.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0INRQQ15.JIF") >= 0, "Filename: {0}", "0INRQQ15.JIF");
            // This group lists 00 and then jumps straight to 0A, 0B and 0C; suffixes 01 to 09 are
            // not asserted. If those files are added to the data, each needs its own Find
            // assertion and the total on the final line must rise by the same amount.
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IO7AE00.JIF") >= 0, "Filename: {0}", "0IO7AE00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IO7AE0A.JIF") >= 0, "Filename: {0}", "0IO7AE0A.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IO7AE0B.JIF") >= 0, "Filename: {0}", "0IO7AE0B.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IO7AE0C.JIF") >= 0, "Filename: {0}", "0IO7AE0C.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR00.JIF") >= 0, "Filename: {0}", "0IVGUR00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR01.JIF") >= 0, "Filename: {0}", "0IVGUR01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR02.JIF") >= 0, "Filename: {0}", "0IVGUR02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR03.JIF") >= 0, "Filename: {0}", "0IVGUR03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR04.JIF") >= 0, "Filename: {0}", "0IVGUR04.JIF");
            // The suffix sequence breaks here, going from 04 to 17. The gap does not affect the
            // Find calls but is part of why the final count is the only guard against unexpected
            // rows.
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR17.JIF") >= 0, "Filename: {0}", "0IVGUR17.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR18.JIF") >= 0, "Filename: {0}", "0IVGUR18.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0IVGUR19.JIF") >= 0, "Filename: {0}", "0IVGUR19.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J006000.JIF") >= 0, "Filename: {0}", "0J006000.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J006001.JIF") >= 0, "Filename: {0}", "0J006001.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J006002.JIF") >= 0, "Filename: {0}", "0J006002.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J006003.JIF") >= 0, "Filename: {0}", "0J006003.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J006004.JIF") >= 0, "Filename: {0}", "0J006004.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J5AFK00.JIF") >= 0, "Filename: {0}", "0J5AFK00.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J5AFK01.JIF") >= 0, "Filename: {0}", "0J5AFK01.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0J5AFK02.JIF") >= 0, "Filename: {0}", "0J5AFK02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\0JAAH300.JIF") >= 0, "Filename: {0}", "0JAAH300.JIF");
            // From this point the list mixes the .TIF and .JIF extensions under one prefix. The
            // view is expected to hold both kinds, so lookups rely on the full file name including
            // the extension; changing an extension in the data breaks only that one assertion.
            Assert.IsTrue(dataView.Find(ImagePath + @"\7JHGKT00.TIF") >= 0, "Filename: {0}", "7JHGKT00.TIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\7JHGKT01.TIF") >= 0, "Filename: {0}", "7JHGKT01.TIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\7JHGKT02.JIF") >= 0, "Filename: {0}", "7JHGKT02.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\7JHGKT03.JIF") >= 0, "Filename: {0}", "7JHGKT03.JIF");
            Assert.IsTrue(dataView.Find(ImagePath + @"\7JHGKT04.JIF") >= 0, "Filename: {0}", "7JHGKT04.JIF");
            // This is the last of the 123 Find assertions, counting from the first lookup after
            // the sort. Together with the count check below, it pins the exact contents of the
            // view.
            Assert.IsTrue(dataView.Find(ImagePath + @"\7JHGKT05.TIF") >= 0, "Filename: {0}", "7JHGKT05.TIF");

            // The expected value equals the number of Find assertions above. Because every listed
            // name is different and each was found, a count of exactly 123 means the view holds
            // these files and nothing else; one stray or duplicated row makes it 124 and fails
            // here. Adding or removing an expected file means updating this number in the same
            // edit.
            Assert.AreEqual(123, dataView.Count);
        }

    }
}
