/*
 * Checks that querying with the IsRealXray filter yields exactly a known set of images. The test
 * passes the filter to QueryData, reads Bl.Images and sorts it by Filename so rows can be looked
 * up by key. It then asserts that every expected file is present, checks the total row count, and
 * asserts that a list of other files is absent.
 */
using System;
using System.Data;
using NUnit.Framework;

namespace AlvaDor
{
    public partial class BusinessLogicTests : AssertionHelper
    {
        [Test]
        public void ImageFilter_RealXray()
        {
            QueryData("(IsRealXray)");
            DataView images = Bl.Images;
            // DataView.Find searches on the Sort columns, so Sort must be set before any Find
            // call; without it Find throws.
            images.Sort = "Filename";

            // The array holds 104 names, the same number the count assertion below requires.
            string[] expected = new string[]
            {
                "0IENKQ00.JIF", "0IENKQ01.JIF", "0IENKQ02.JIF", "0IENKQ03.JIF",
                "0IF5ML00.JIF", "0IF5ML01.JIF", "0IF5ML02.JIF", "0IF5ML03.JIF", "0IF5ML04.JIF",
                "0IF5ML05.JIF", "0IF5ML06.JIF", "0IF5ML07.JIF", "0IF5ML08.JIF", "0IF5ML09.JIF",
                "0IFPBB00.JIF", "0IFPBB01.JIF",
                "0IG4G400.JIF", "0IG4G401.JIF", "0IG4G402.JIF", "0IG4G403.JIF", "0IG4G404.JIF",
                "0IG4G405.JIF", "0IG4G406.JIF", "0IG4G408.JIF", "0IG4G409.JIF",
                "0IG6K400.JIF", "0IG6K401.JIF", "0IG6K402.JIF", "0IG6K403.JIF",
                "0IHTL600.JIF", "0IHTL601.JIF", "0IHTL602.JIF", "0IHTL603.JIF", "0IHTL604.JIF", "0IHTL605.JIF",
                "0IKEVG03.JIF", "0IKEVG04.JIF",
                "0IKMSJ00.JIF", "0IKMSJ01.JIF", "0IKMSJ02.JIF", "0IKMSJ03.JIF", "0IKMSJ04.JIF", "0IKMSJ05.JIF",
                "0IKMSJ06.JIF", "0IKMSJ07.JIF", "0IKMSJ08.JIF", "0IKMSJ09.JIF", "0IKMSJ0A.JIF", "0IKMSJ0B.JIF",
                "0IKRGC00.JIF", "0IKRGC01.JIF", "0IKRGC02.JIF", "0IKRGC03.JIF", "0IKRGC04.JIF", "0IKRGC05.JIF",
                "0IKRGC06.JIF", "0IKRGC07.JIF", "0IKRGC08.JIF", "0IKRGC09.JIF", "0IKRGC0A.JIF", "0IKRGC0B.JIF",
                "0IKRGC0C.JIF", "0IKRGC0D.JIF", "0IKRGC0E.JIF", "0IKRGC0F.JIF", "0IKRGC10.JIF", "0IKRGC11.JIF",
                "0IMONK00.JIF", "0IMONK01.JIF",
                "0IN8VH00.JIF", "0IN8VH01.JIF",
                "0INRQQ00.JIF", "0INRQQ01.JIF", "0INRQQ02.JIF", "0INRQQ03.JIF", "0INRQQ04.JIF", "0INRQQ05.JIF",
                "0INRQQ06.JIF", "0INRQQ07.JIF", "0INRQQ08.JIF", "0INRQQ09.JIF", "0INRQQ0A.JIF", "0INRQQ0B.JIF",
                "0INRQQ0C.JIF", "0INRQQ0D.JIF", "0INRQQ0E.JIF", "0INRQQ0F.JIF", "0INRQQ10.JIF", "0INRQQ11.JIF",
                "0INRQQ12.JIF", "0INRQQ13.JIF", "0INRQQ14.JIF", "0INRQQ15.JIF",
                "0IO7AE00.JIF", "0IO7AE0A.JIF", "0IO7AE0B.JIF", "0IO7AE0C.JIF",
                "0IVGUR00.JIF", "0IVGUR01.JIF", "0IVGUR04.JIF",
                "0J006004.JIF",
                "0J5AFK00.JIF", "0J5AFK01.JIF",
                "0JAAH300.JIF"
            };

            foreach (string filename in expected)
            {
                // Find returns the matching row index or -1. The key is ImagePath, a backslash and
                // the name, so a row matches only if its Filename holds that full path, not just
                // the bare name.
                bool found = images.Find(ImagePath + "\\" + filename) >= 0;
                Assert.IsTrue(found, "Filename: {0}", filename);
            }

            // Every one of the 104 expected names was found above, so this count leaves no room
            // for any further row.
            Assert.AreEqual(104, images.Count);

            // Several of these share name stems with expected files, such as 0IKEVG, 0IVGUR and
            // 0J5AFK, so files with the same stem must fall on both sides of the filter. The list
            // also includes TIF files.
            string[] excluded = new string[]
            {
                "0IKEVG00.JIF", "0IKEVG01.JIF", "0IKEVG02.JIF",
                "0IVGUR02.JIF", "0IVGUR03.JIF", "0IVGUR17.JIF", "0IVGUR18.JIF", "0IVGUR19.JIF",
                "0J006000.JIF", "0J006001.JIF", "0J006002.JIF", "0J006003.JIF",
                "0J5AFK02.JIF",
                "7JHGKT00.TIF", "7JHGKT01.TIF", "7JHGKT02.JIF", "7JHGKT03.JIF", "7JHGKT04.JIF", "7JHGKT05.TIF"
            };

            foreach (string filename in excluded)
            {
                bool found = images.Find(ImagePath + "\\" + filename) >= 0;
                Assert.IsFalse(found, "Filename: {0}", filename);
            }
        }
    }
}
