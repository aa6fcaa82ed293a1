/*
 * Checks that, after QueryData runs with a single-space argument, the business layer's Images view
 * holds exactly a known set of image files. The test sorts the view by its Filename column, looks
 * up each expected file by its full path built from ImagePath, and on a miss fails with the short
 * file name. A closing row count of 123 equals the number of distinct lookups. That turns the
 * separate membership checks into an exact-set check: no listed file may be missing and no
 * unlisted row may be present. QueryData is called before Bl.Images is read, so the assertions
 * describe the state that call leaves behind.
 */
using System;
using System.Linq;
using NUnit.Framework;
using DraleNor;

namespace AlvaDor
{
    public partial class BusinessLogicTests : AssertionHelper
    {
        /// <summary>
        /// NUnit runs this method as a test case. A failing Assert throws, so a run stops at the
        /// first missing file and the names after it go unchecked in that run.
        /// </summary>
        [Test]
        public void Images()
        {
            // The argument is a single space, not an empty string. The expected names and the
            // count below hold for the state this call leaves, so changing the argument or the
            // test data means updating both the list and the count together.
            QueryData(" ");
            // The view is read only after the query call. Sort and Find below both act on this
            // same DataView instance.
            var dataView = Bl.Images;
            // DataView.Find searches the index built from Sort and throws if no sort order is set,
            // so this line must come before every Find. With a single sort column, Find takes one
            // key and compares it to the whole Filename value, not to a prefix or suffix of it.
            dataView.Sort = "Filename";

            // Each key is ImagePath, a backslash and the file name. With ImagePath as some folder
            // D, the key is D\0IENKQ00.JIF, so the stored Filename must be that exact full path.
            // Find returns the row index, or -1 when the key is absent, so ">= 0" means found. On
            // failure the message arguments format into "Filename: 0IENKQ00.JIF".
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IENKQ00.JIF")>= 0), "Filename: {0}", "0IENKQ00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IENKQ01.JIF")>= 0), "Filename: {0}", "0IENKQ01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IENKQ02.JIF")>= 0), "Filename: {0}", "0IENKQ02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IENKQ03.JIF")>= 0), "Filename: {0}", "0IENKQ03.JIF");
            // Names share a six-character stem followed by a two-character suffix. This stem's
            // group runs from 00 through 09, ten files in all.
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML00.JIF")>= 0), "Filename: {0}", "0IF5ML00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML01.JIF")>= 0), "Filename: {0}", "0IF5ML01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML02.JIF")>= 0), "Filename: {0}", "0IF5ML02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML03.JIF")>= 0), "Filename: {0}", "0IF5ML03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML04.JIF")>= 0), "Filename: {0}", "0IF5ML04.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML05.JIF")>= 0), "Filename: {0}", "0IF5ML05.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML06.JIF")>= 0), "Filename: {0}", "0IF5ML06.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML07.JIF")>= 0), "Filename: {0}", "0IF5ML07.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML08.JIF")>= 0), "Filename: {0}", "0IF5ML08.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IF5ML09.JIF")>= 0), "Filename: {0}", "0IF5ML09.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IFPBB00.JIF")>= 0), "Filename: {0}", "0IFPBB00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IFPBB01.JIF")>= 0), "Filename: {0}", "0IFPBB01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G400.JIF")>= 0), "Filename: {0}", "0IG4G400.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G401.JIF")>= 0), "Filename: {0}", "0IG4G401.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G402.JIF")>= 0), "Filename: {0}", "0IG4G402.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G403.JIF")>= 0), "Filename: {0}", "0IG4G403.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G404.JIF")>= 0), "Filename: {0}", "0IG4G404.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G405.JIF")>= 0), "Filename: {0}", "0IG4G405.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G406.JIF")>= 0), "Filename: {0}", "0IG4G406.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G408.JIF")>= 0), "Filename: {0}", "0IG4G408.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG4G409.JIF")>= 0), "Filename: {0}", "0IG4G409.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG6K400.JIF")>= 0), "Filename: {0}", "0IG6K400.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG6K401.JIF")>= 0), "Filename: {0}", "0IG6K401.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG6K402.JIF")>= 0), "Filename: {0}", "0IG6K402.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IG6K403.JIF")>= 0), "Filename: {0}", "0IG6K403.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IHTL600.JIF")>= 0), "Filename: {0}", "0IHTL600.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IHTL601.JIF")>= 0), "Filename: {0}", "0IHTL601.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IHTL602.JIF")>= 0), "Filename: {0}", "0IHTL602.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IHTL603.JIF")>= 0), "Filename: {0}", "0IHTL603.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IHTL604.JIF")>= 0), "Filename: {0}", "0IHTL604.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IHTL605.JIF")>= 0), "Filename: {0}", "0IHTL605.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKEVG00.JIF")>= 0), "Filename: {0}", "0IKEVG00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKEVG01.JIF")>= 0), "Filename: {0}", "0IKEVG01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKEVG02.JIF")>= 0), "Filename: {0}", "0IKEVG02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKEVG03.JIF")>= 0), "Filename: {0}", "0IKEVG03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKEVG04.JIF")>= 0), "Filename: {0}", "0IKEVG04.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ00.JIF")>= 0), "Filename: {0}", "0IKMSJ00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ01.JIF")>= 0), "Filename: {0}", "0IKMSJ01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ02.JIF")>= 0), "Filename: {0}", "0IKMSJ02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ03.JIF")>= 0), "Filename: {0}", "0IKMSJ03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ04.JIF")>= 0), "Filename: {0}", "0IKMSJ04.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ05.JIF")>= 0), "Filename: {0}", "0IKMSJ05.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ06.JIF")>= 0), "Filename: {0}", "0IKMSJ06.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ07.JIF")>= 0), "Filename: {0}", "0IKMSJ07.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ08.JIF")>= 0), "Filename: {0}", "0IKMSJ08.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ09.JIF")>= 0), "Filename: {0}", "0IKMSJ09.JIF");
            // Suffixes continue past 09 with letters, 0A then 0B. Within a stem the lines
            // therefore follow ascending string order rather than decimal counting.
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ0A.JIF")>= 0), "Filename: {0}", "0IKMSJ0A.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKMSJ0B.JIF")>= 0), "Filename: {0}", "0IKMSJ0B.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC00.JIF")>= 0), "Filename: {0}", "0IKRGC00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC01.JIF")>= 0), "Filename: {0}", "0IKRGC01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC02.JIF")>= 0), "Filename: {0}", "0IKRGC02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC03.JIF")>= 0), "Filename: {0}", "0IKRGC03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC04.JIF")>= 0), "Filename: {0}", "0IKRGC04.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC05.JIF")>= 0), "Filename: {0}", "0IKRGC05.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC06.JIF")>= 0), "Filename: {0}", "0IKRGC06.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC07.JIF")>= 0), "Filename: {0}", "0IKRGC07.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC08.JIF")>= 0), "Filename: {0}", "0IKRGC08.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC09.JIF")>= 0), "Filename: {0}", "0IKRGC09.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC0A.JIF")>= 0), "Filename: {0}", "0IKRGC0A.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC0B.JIF")>= 0), "Filename: {0}", "0IKRGC0B.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC0C.JIF")>= 0), "Filename: {0}", "0IKRGC0C.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC0D.JIF")>= 0), "Filename: {0}", "0IKRGC0D.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC0E.JIF")>= 0), "Filename: {0}", "0IKRGC0E.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC0F.JIF")>= 0), "Filename: {0}", "0IKRGC0F.JIF");
            // After 0F the suffix goes on to 10 and 11, so this stem has eighteen checked files:
            // ten from 00 to 09, six from 0A to 0F, and two more.
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC10.JIF")>= 0), "Filename: {0}", "0IKRGC10.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IKRGC11.JIF")>= 0), "Filename: {0}", "0IKRGC11.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IMONK00.JIF")>= 0), "Filename: {0}", "0IMONK00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IMONK01.JIF")>= 0), "Filename: {0}", "0IMONK01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IN8VH00.JIF")>= 0), "Filename: {0}", "0IN8VH00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IN8VH01.JIF")>= 0), "Filename: {0}", "0IN8VH01.JIF");
            // This stem is the largest group: twenty-two files from 00 through 15, in the same
            // digit-then-letter suffix order as above.
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ00.JIF")>= 0), "Filename: {0}", "0INRQQ00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ01.JIF")>= 0), "Filename: {0}", "0INRQQ01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ02.JIF")>= 0), "Filename: {0}", "0INRQQ02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ03.JIF")>= 0), "Filename: {0}", "0INRQQ03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ04.JIF")>= 0), "Filename: {0}", "0INRQQ04.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ05.JIF")>= 0), "Filename: {0}", "0INRQQ05.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ06.JIF")>= 0), "Filename: {0}", "0INRQQ06.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ07.JIF")>= 0), "Filename: {0}", "0INRQQ07.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ08.JIF")>= 0), "Filename: {0}", "0INRQQ08.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ09.JIF")>= 0), "Filename: {0}", "0INRQQ09.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ0A.JIF")>= 0), "Filename: {0}", "0INRQQ0A.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ0B.JIF")>= 0), "Filename: {0}", "0INRQQ0B.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ0C.JIF")>= 0), "Filename: {0}", "0INRQQ0C.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ0D.JIF")>= 0), "Filename: {0}", "0INRQQ0D.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ0E.JIF")>= 0), "Filename: {0}", "0INRQQ0E.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ0F.JIF")>= 0), "Filename: {0}", "0INRQQ0F.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ10.JIF")>= 0), "Filename: {0}", "0INRQQ10.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ11.JIF")>= 0), "Filename: {0}", "0INRQQ11.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ12.JIF")>= 0), "Filename: {0}", "0INRQQ12.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ13.JIF")>= 0), "Filename: {0}", "0INRQQ13.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ14.JIF")>= 0), "Filename: {0}", "0INRQQ14.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0INRQQ15.JIF")>= 0), "Filename: {0}", "0INRQQ15.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IO7AE00.JIF")>= 0), "Filename: {0}", "0IO7AE00.JIF");
            // The checks are exact-name lookups only. A file whose name falls between two listed
            // ones, such as another suffix of this stem, is never looked up here; the count
            // assertion at the end is what rejects any such extra row.
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IO7AE0A.JIF")>= 0), "Filename: {0}", "0IO7AE0A.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IO7AE0B.JIF")>= 0), "Filename: {0}", "0IO7AE0B.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IO7AE0C.JIF")>= 0), "Filename: {0}", "0IO7AE0C.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR00.JIF")>= 0), "Filename: {0}", "0IVGUR00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR01.JIF")>= 0), "Filename: {0}", "0IVGUR01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR02.JIF")>= 0), "Filename: {0}", "0IVGUR02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR03.JIF")>= 0), "Filename: {0}", "0IVGUR03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR04.JIF")>= 0), "Filename: {0}", "0IVGUR04.JIF");
            // Each lookup is independent of the others, so the order of these lines has no effect
            // on the result. Only the set of names and the final count matter.
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR17.JIF")>= 0), "Filename: {0}", "0IVGUR17.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR18.JIF")>= 0), "Filename: {0}", "0IVGUR18.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0IVGUR19.JIF")>= 0), "Filename: {0}", "0IVGUR19.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J006000.JIF")>= 0), "Filename: {0}", "0J006000.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J006001.JIF")>= 0), "Filename: {0}", "0J006001.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J006002.JIF")>= 0), "Filename: {0}", "0J006002.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J006003.JIF")>= 0), "Filename: {0}", "0J006003.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J006004.JIF")>= 0), "Filename: {0}", "0J006004.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J5AFK00.JIF")>= 0), "Filename: {0}", "0J5AFK00.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J5AFK01.JIF")>= 0), "Filename: {0}", "0J5AFK01.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0J5AFK02.JIF")>= 0), "Filename: {0}", "0J5AFK02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\0JAAH300.JIF")>= 0), "Filename: {0}", "0JAAH300.JIF");
            // The view holds .TIF files alongside .JIF ones. Any filtering of the Images view by
            // extension must keep both, or the checks for 7JHGKT00, 7JHGKT01 and 7JHGKT05 fail.
            Assert.IsTrue((dataView.Find(ImagePath + @"\7JHGKT00.TIF")>= 0), "Filename: {0}", "7JHGKT00.TIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\7JHGKT01.TIF")>= 0), "Filename: {0}", "7JHGKT01.TIF");
            // Within this stem the extension alternates between TIF and JIF, so each key carries
            // its own extension. Using the wrong one makes Find miss, since the whole path is
            // compared.
            Assert.IsTrue((dataView.Find(ImagePath + @"\7JHGKT02.JIF")>= 0), "Filename: {0}", "7JHGKT02.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\7JHGKT03.JIF")>= 0), "Filename: {0}", "7JHGKT03.JIF");
            Assert.IsTrue((dataView.Find(ImagePath + @"\7JHGKT04.JIF")>= 0), "Filename: {0}", "7JHGKT04.JIF");
            // This is the last of the 123 lookups, one per line from the first Find onward. Adding
            // or removing a lookup requires changing the count below by the same amount.
            Assert.IsTrue((dataView.Find(ImagePath + @"\7JHGKT05.TIF")>= 0), "Filename: {0}", "7JHGKT05.TIF");

            // DataView.Count gives the number of rows visible through the view. The 123 listed
            // names are distinct and each was found, so a count of exactly 123 means the view
            // holds those files and nothing else. One extra row makes the count 124 and fails
            // here, even though every lookup passed.
            Assert.AreEqual(123, dataView.Count);
        }
    }
}
