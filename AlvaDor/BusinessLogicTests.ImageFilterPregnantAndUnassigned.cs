/*
 * Tests that passing a filter expression to QueryData narrows the Bl.Images view to an exact set
 * of image files under ImagePath. Each test applies one expression and sorts the resulting
 * DataView by Filename. It then checks that each expected file's full path is present and asserts
 * the row count, so no extra rows slip through. The counts are tied to the test data, so adding or
 * removing matching images there breaks these tests.
 */
using System;
using System.Windows.Forms;
using System.Data;
using DraleNor;
using NUnit.Framework;

namespace AlvaDor
{
    public partial class BusinessLogicTests : AssertionHelper
    {
        [Test]
        public void ImageFilter_Pregnant()
        {
            QueryData("(IsPregnant)");
            DataView dv = Bl.Images;
            // Find searches on the Sort key and returns -1 when no row matches, so the sort must
            // be set before the lookups; without a sort Find throws.
            dv.Sort = "Filename";

            Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT00.TIF") >= 0, "Filename: {0}", "7JHGKT00.TIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT01.TIF") >= 0, "Filename: {0}", "7JHGKT01.TIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT02.JIF") >= 0, "Filename: {0}", "7JHGKT02.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT03.JIF") >= 0, "Filename: {0}", "7JHGKT03.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT04.JIF") >= 0, "Filename: {0}", "7JHGKT04.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\7JHGKT05.TIF") >= 0, "Filename: {0}", "7JHGKT05.TIF");

            // Six found names plus a count of six means the view holds exactly these files and
            // nothing else.
            Assert.AreEqual(6, dv.Count);
        }


        [Test]
        public void ImageFilter_Type_Undefined()
        {
            QueryData("(Type=-1)");
            DataView dv = Bl.Images;
            dv.Sort = "Filename";

            // Zero rows: no image in the test data matches this type value.
            Assert.AreEqual(0, dv.Count);
        }

        [Test]
        public void ImageFilter_Type_Unassigned()
        {
            QueryData("(Type=0)");
            DataView dv = Bl.Images;
            dv.Sort = "Filename";

            Assert.AreEqual(0, dv.Count);
        }

        [Test]
        public void ImageFilter_Type_UnassignedXray()
        {
            QueryData("(Type=1)");
            DataView dv = Bl.Images;
            dv.Sort = "Filename";

            Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG00.JIF") >= 0, "Filename: {0}", "0IKEVG00.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG01.JIF") >= 0, "Filename: {0}", "0IKEVG01.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0IKEVG02.JIF") >= 0, "Filename: {0}", "0IKEVG02.JIF");

            Assert.AreEqual(3, dv.Count);
        }

        [Test]
        public void ImageFilter_Type_UnassignedColor()
        {
            QueryData("(Type=2)");
            DataView dv = Bl.Images;
            dv.Sort = "Filename";

            Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR02.JIF") >= 0, "Filename: {0}", "0IVGUR02.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR03.JIF") >= 0, "Filename: {0}", "0IVGUR03.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR17.JIF") >= 0, "Filename: {0}", "0IVGUR17.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR18.JIF") >= 0, "Filename: {0}", "0IVGUR18.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0IVGUR19.JIF") >= 0, "Filename: {0}", "0IVGUR19.JIF");

            Assert.IsTrue(dv.Find(ImagePath + @"\0J006000.JIF") >= 0, "Filename: {0}", "0J006000.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0J006001.JIF") >= 0, "Filename: {0}", "0J006001.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0J006002.JIF") >= 0, "Filename: {0}", "0J006002.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0J006003.JIF") >= 0, "Filename: {0}", "0J006003.JIF");
            Assert.IsTrue(dv.Find(ImagePath + @"\0J5AFK02.JIF") >= 0, "Filename: {0}", "0J5AFK02.JIF");

            // The ten expected names span several filename prefixes, which shows the match comes
            // from the Type expression rather than from the names.
            Assert.AreEqual(10, dv.Count);
        }
    }
}
