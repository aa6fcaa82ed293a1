/*
 * Runs a query with the expression "(not IsPregnant)" and then checks the image view that the
 * business-logic object exposes. The view is first sorted by its Filename column so that
 * DataView.Find can look rows up by full path. Each of 117 expected image files is then looked up
 * in turn, and the test fails with the bare file name when a lookup returns -1. A final count
 * check ties the two halves together: the 117 names are distinct and each was found, so a count of
 * 117 means the view holds exactly those rows and nothing else. The method relies on the
 * BusinessLogicTests members QueryData, Bl and ImagePath, and on Sort being set before any Find
 * call.
 */
namespace AlvaDor {
    using System;
    using System.Data;
    using NUnit.Framework;
    using DraleNor;

    public partial class BusinessLogicTests : AssertionHelper {
        /// <summary>
        /// NUnit discovers this method through the Test attribute. It takes no parameters and
        /// reports only through asserts. A failed NUnit assert throws, so the first missing file
        /// ends the run, and later names in the list are not checked on that run.
        /// </summary>
        [Test]
        public void ImageFilter_NotPregnant() {
            // The filter expression is handed to QueryData before Images is read, so every check
            // below sees the view as it stands after that call. The 117 names and the final count
            // are the expected outcome for this exact string, so changing the expression means
            // revisiting both.
            this.QueryData("(not IsPregnant)");

            // The local holds whatever DataView Bl.Images returns, and no copy is made here.
            // Setting Sort on the next line therefore changes that view object itself, not a
            // private one.
            DataView  imgs = this.Bl.Images;
            // DataView.Find searches on the view's sort key and throws when Sort is empty, so this
            // assignment must come before the first Find. With this single-column key, each Find
            // call takes one value, and that value is compared against the Filename column.
            imgs.Sort = "Filename";

            // The key is built from ImagePath, a literal backslash and the bare name, so the
            // Filename column must store exactly that full string. For instance, if ImagePath were
            // X, this lookup would search for X\0IENKQ00.JIF. Find returns the row's index in the
            // sorted view, or -1 when no row has that key.
            var matches = imgs.Find(this.ImagePath + "\\0IENKQ00.JIF");
            // Any index from 0 upward counts as found. The message format fills {0} with the bare
            // file name, so a failure reads "Filename: 0IENKQ00.JIF" rather than showing the full
            // path. Every later pair repeats this pattern with a new name and reuses the same
            // matches variable.
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IENKQ00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IENKQ01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IENKQ01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IENKQ02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IENKQ02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IENKQ03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IENKQ03.JIF");
            // Names come in groups that share a six-character prefix and differ only in the last
            // two characters; this group runs from 00 through 09. The ascending order of the list
            // serves readability only, because each Find searches the whole sorted view on its
            // own.
            matches = imgs.Find(this.ImagePath + "\\0IF5ML00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML03.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML04.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML04.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML05.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML05.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML06.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML06.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML07.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML07.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML08.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML08.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IF5ML09.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IF5ML09.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IFPBB00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IFPBB00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IFPBB01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IFPBB01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G400.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G400.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G401.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G401.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G402.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G402.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G403.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G403.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G404.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G404.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G405.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G405.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G406.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G406.JIF");
            // The name 0IG4G407, which would fall between 06 and 08, is not in the list. The final
            // count must equal the number of names checked. If a row with that name were in the
            // filtered view, the count would reach 118 and the test would fail, so this gap is
            // itself part of what is asserted.
            matches = imgs.Find(this.ImagePath + "\\0IG4G408.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G408.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG4G409.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG4G409.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG6K400.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG6K400.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG6K401.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG6K401.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG6K402.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG6K402.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IG6K403.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IG6K403.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IHTL600.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IHTL600.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IHTL601.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IHTL601.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IHTL602.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IHTL602.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IHTL603.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IHTL603.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IHTL604.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IHTL604.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IHTL605.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IHTL605.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKEVG00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKEVG00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKEVG01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKEVG01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKEVG02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKEVG02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKEVG03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKEVG03.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKEVG04.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKEVG04.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ03.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ04.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ04.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ05.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ05.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ06.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ06.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ07.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ07.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ08.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ08.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ09.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ09.JIF");
            // From here the suffixes go on past 09 with 0A and 0B. They are ordinary strings, and
            // Find matches the whole key exactly, so where these rows land in the sorted view does
            // not affect the lookup.
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ0A.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ0A.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKMSJ0B.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKMSJ0B.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC03.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC04.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC04.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC05.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC05.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC06.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC06.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC07.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC07.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC08.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC08.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC09.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC09.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC0A.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC0A.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC0B.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC0B.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC0C.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC0C.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC0D.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC0D.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC0E.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC0E.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC0F.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC0F.JIF");
            // After 0F this group continues with 10 and 11 and ends at 0IKRGC11. That makes
            // eighteen names for this prefix: ten from 00 to 09, six from 0A to 0F, and these two.
            matches = imgs.Find(this.ImagePath + "\\0IKRGC10.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC10.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IKRGC11.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IKRGC11.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IMONK00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IMONK00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IMONK01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IMONK01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IN8VH00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IN8VH00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IN8VH01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IN8VH01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ03.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ04.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ04.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ05.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ05.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ06.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ06.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ07.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ07.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ08.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ08.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ09.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ09.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ0A.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ0A.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ0B.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ0B.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ0C.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ0C.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ0D.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ0D.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ0E.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ0E.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ0F.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ0F.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ10.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ10.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ11.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ11.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ12.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ12.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ13.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ13.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ14.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ14.JIF");
            matches = imgs.Find(this.ImagePath + "\\0INRQQ15.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0INRQQ15.JIF");
            // For the prefix 0IO7AE only 00 and 0A through 0C are checked, and 01 through 09 are
            // skipped. Because of the count check at the end, none of the skipped names may appear
            // in the filtered view.
            matches = imgs.Find(this.ImagePath + "\\0IO7AE00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IO7AE00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IO7AE0A.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IO7AE0A.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IO7AE0B.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IO7AE0B.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IO7AE0C.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IO7AE0C.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR02.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR03.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR03.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR04.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR04.JIF");
            // The prefix 0IVGUR jumps from 04 to 17, leaving eight names in all for this prefix.
            // Under the final count, any other 0IVGUR row in the view, such as one ending in 05 or
            // 16, would raise the count above 117 and fail the test.
            matches = imgs.Find(this.ImagePath + "\\0IVGUR17.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR17.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR18.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR18.JIF");
            matches = imgs.Find(this.ImagePath + "\\0IVGUR19.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0IVGUR19.JIF");
            // The prefix family changes from 0I to 0J here. There is no check on ordering across
            // prefixes, and none is needed, because each lookup stands alone against the same
            // sorted view.
            matches = imgs.Find(this.ImagePath + "\\0J006000.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J006000.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J006001.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J006001.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J006002.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J006002.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J006003.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J006003.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J006004.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J006004.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J5AFK00.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J5AFK00.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J5AFK01.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J5AFK01.JIF");
            matches = imgs.Find(this.ImagePath + "\\0J5AFK02.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0J5AFK02.JIF");
            // 0JAAH300 is the 117th and last lookup. It is also the only name checked for its
            // prefix, so no other row with that prefix may pass the filter.
            matches = imgs.Find(this.ImagePath + "\\0JAAH300.JIF");
            Assert.IsTrue(matches >= 0, "Filename: {0}", "0JAAH300.JIF");
            // Find alone proves only that each expected name is present, and this count covers the
            // other direction. DataView.Count gives the number of rows visible through the view,
            // and setting Sort does not change it. Since the 117 checked names are distinct and
            // all were found, a count of exactly 117 leaves room for no further rows. This literal
            // and the list above must be changed together: removing one lookup pair means
            // expecting 116 here, and adding one means 118.
            Assert.AreEqual(117, imgs.Count);
        }
    }
}
