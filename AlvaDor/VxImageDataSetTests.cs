/*
 * NUnit fixture that checks the data set DraleNor.VxImageDataSet builds from a folder of test
 * images. It covers the set's name, locale and namespace, its three tables and their exact
 * columns, and its single relation. It also checks which image files become rows, patient listing
 * and search, the image and image type rows, and turning a row into a VxImage. Init runs before
 * every test, works out the folder from the run directory and builds a new data set, so each test
 * starts from a fresh copy. The private helpers scan rows by column position, not by column name,
 * so the tests also depend on column order.
 */
using System;
using NUnit.Framework;
using System.Data;

namespace AlvaDor
{
    /// <summary>
    /// NUnit runs Init before each test here, so the two fields below are rebuilt every time and no
    /// test sees rows or changes left by another.
    /// </summary>
    [TestFixture]
    public class VxImageDataSetTests
    {
        /// <summary>
        /// Folder path given to the data set. DataSetImagesLoaded also uses it as the prefix of the
        /// Images keys, so it must be the same string the constructor received.
        /// </summary>
        string imageDirectory = "";
        /// <summary>
        /// Rebuilt in Init before every test, and read by every test and by none of the helpers.
        /// </summary>
        DraleNor.VxImageDataSet data;

        [SetUp]
        public void Init()
        {
            // Starting point is the directory the test assembly runs from, so the folder found
            // below moves with wherever the tests are run.
            imageDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Remove(index, Length - index) cuts everything from the last separator to the end.
            // For a base directory of C:\p\bin\Debug\ with a trailing separator, this first cut
            // only drops that separator, giving C:\p\bin\Debug. If the path has no separator at
            // all, LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
            imageDirectory = imageDirectory.Remove(imageDirectory.LastIndexOf(System.IO.Path.DirectorySeparatorChar),
                                                    imageDirectory.Length - imageDirectory.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
            // Same cut again. It drops the last folder name, so the example becomes C:\p\bin. A
            // base directory without a trailing separator loses one more level across the two
            // cuts.
            imageDirectory = imageDirectory.Remove(imageDirectory.LastIndexOf(System.IO.Path.DirectorySeparatorChar),
                                                    imageDirectory.Length - imageDirectory.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
            // Joined with a literal backslash, which matches the backslash-joined file names the
            // key checks in DataSetImagesLoaded expect, so both must keep using the same
            // separator.
            imageDirectory += @"\Test";
            // The tests below expect this constructor to fill the Patients, Images and Types
            // tables from the folder's contents. Every test depends on this call succeeding.
            data = new DraleNor.VxImageDataSet(imageDirectory);
        }

        [Test]
        public void DefaultConstructorDataSetName()
        {
            Assert.AreEqual("JalroTraXRayLogBook", data.DataSetName);
        }

        [Test]
        public void DefaultConstructorLocale()
        {
            // Compares CultureInfo.Name, so a specific culture such as en-US would fail this
            // check. Only the neutral name passes.
            Assert.AreEqual("en", data.Locale.Name);
        }

        [Test]
        public void DefaultConstructorNamespace()
        {
            Assert.AreEqual("http://www.jalrotra.example/ent/ds/xraylogbook", data.Namespace);
        }

        [Test]
        public void OnlyContainsThreeTables()
        {
            // An exact count, so any extra table added to the set breaks this test even when the
            // three named tables below are still present.
            Assert.AreEqual(3, data.Tables.Count);
        }

        [Test]
        public void ContainsPatientsTable()
        {
            Assert.IsTrue(data.Tables.Contains("Patients"));
        }

        [Test]
        public void ContainsImagesTable()
        {
            Assert.IsTrue(data.Tables.Contains("Images"));
        }

        [Test]
        public void ContainsImageTypesTable()
        {
            // The image type table is looked up under the name Types, not ImageTypes, and
            // CorrectTypesTableColumns and GetImageTypes index it the same way.
            Assert.IsTrue(data.Tables.Contains("Types"));
        }

        [Test]
        public void CorrectPatientsTableColumns()
        {
            // These checks go by column name only. The helper methods at the end instead read the
            // patient first and last names at ordinals 1 and 2, so reordering columns can break
            // them while this test still passes.
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("ID"));
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("FirstName"));
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("LastName"));
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("BirthDate"));
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("Sex"));
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("IsPregnant"));
            Assert.IsTrue(data.Tables["Patients"].Columns.Contains("LastImageNumber"));
            // Together with the seven checks above, the count pins the table to exactly these
            // columns and no others.
            Assert.AreEqual(7, data.Tables["Patients"].Columns.Count);
        }

        [Test]
        public void CorrectTypesTableColumns()
        {
            Assert.IsTrue(data.Tables["Types"].Columns.Contains("ID"));
            // One column in all. FindImageTypesInArray reads it at ordinal 0 and casts it to
            // VxImageType.
            Assert.AreEqual(1, data.Tables["Types"].Columns.Count);
        }
        [Test]
        public void CorrectImagesTableColumns()
        {
            // PatID must also sit at ordinal 0, because FindImageByPATIDInArray matches on that
            // position.
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("PatID"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("Filename"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("CreationDate"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("Teeth"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("ChildLayout"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("Type"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("Source"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("Note"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("ExposureVoltage"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("ExposureCurrent"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("ExposureTime"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("ExposureDose"));
            // The Images table carries its own name, birth date, sex and pregnancy columns
            // alongside those in Patients. They are checked here by name only.
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("FirstName"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("LastName"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("BirthDate"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("Sex"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("IsPregnant"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("IsRealXRay"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("DentistName"));
            Assert.IsTrue(data.Tables["Images"].Columns.Contains("LastTouched"));
            // Exact count of the twenty columns named above. Adding or dropping any Images column
            // means updating both the list and this number.
            Assert.AreEqual(20, data.Tables["Images"].Columns.Count);
        }

        [Test]
        public void DataRelations()
        {
            // Only the number of relations is asserted. Which tables and columns it joins is not
            // checked here.
            Assert.AreEqual(1, data.Relations.Count);
        }

        [Test]
        public void DataSetImagesLoaded()
        {
            // DataRowCollection.Contains(object) looks a row up by primary key and throws
            // MissingPrimaryKeyException if the table has none. So this test also requires Images
            // to have a key, whose values are the folder path, a backslash and the file name.
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IENKQ00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IENKQ01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IENKQ02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IENKQ03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML05.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML06.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML07.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML08.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IF5ML09.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IFPBB00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IFPBB01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G400.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G401.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G402.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G403.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G404.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G405.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G406.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G408.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG4G409.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG6K400.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG6K401.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG6K402.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IG6K403.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IHTL600.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IHTL601.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IHTL602.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IHTL603.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IHTL604.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IHTL605.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKEVG00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKEVG01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKEVG02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKEVG03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKEVG04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ05.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ06.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ07.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ08.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ09.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ0A.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKMSJ0B.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC05.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC06.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC07.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC08.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC09.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC0A.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC0B.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC0C.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC0D.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC0E.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC0F.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC10.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IKRGC11.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IMONK00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IMONK01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IN8VH00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IN8VH01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ05.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ06.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ07.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ08.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ09.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ0A.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ0B.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ0C.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ0D.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ0E.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ0F.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ10.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ11.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ12.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ13.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ14.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0INRQQ15.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IO7AE00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IO7AE0A.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IO7AE0B.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IO7AE0C.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR17.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR18.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0IVGUR19.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J006000.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J006001.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J006002.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J006003.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J006004.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J5AFK00.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J5AFK01.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0J5AFK02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\0JAAH300.JIF"));
            // Files with the upper-case .TIF extension are expected as rows alongside the .JIF
            // ones.
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\7JHGKT00.TIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\7JHGKT01.TIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\7JHGKT02.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\7JHGKT03.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\7JHGKT04.JIF"));
            Assert.IsTrue(data.Tables["Images"].Rows.Contains(imageDirectory + @"\7JHGKT05.TIF"));

            // These three names must not become rows. The last has a lower-case .tif extension,
            // unlike the upper-case .TIF files accepted above.
            Assert.IsFalse(data.Tables["Images"].Rows.Contains(imageDirectory + @"\1.JIF"));
            Assert.IsFalse(data.Tables["Images"].Rows.Contains(imageDirectory + @"\Test1.JIF"));
            Assert.IsFalse(data.Tables["Images"].Rows.Contains(imageDirectory + @"\BadTIF00.tif"));

        }

        [Test]
        public void GetAllPatients()
        {
                                    // GetPatients returns a DataView, but .Table.Rows is the whole
                                    // underlying table and ignores any row filter the view
                                    // applies. So this test checks table contents, not what the
                                    // view shows.
                                    DataRowCollection rows = data.GetPatients("").Table.Rows;
            // Each check is an exact, case-sensitive match on first and last name, so names stored
            // in lower case must be asserted in lower case.
            Assert.IsTrue(FindPatientInArray("Cole", "Ashford", rows));
            Assert.IsTrue(FindPatientInArray("Pia", "Ashford", rows));
            Assert.IsTrue(FindPatientInArray("Tobin", "Brackett", rows));
            Assert.IsTrue(FindPatientInArray("Mina R.", "Bellweather", rows));
            Assert.IsTrue(FindPatientInArray("Jory", "Blanchette", rows));
            Assert.IsTrue(FindPatientInArray("Jules", "Corrado", rows));
            Assert.IsTrue(FindPatientInArray("jed", "esterhold", rows));
            Assert.IsTrue(FindPatientInArray("Milo", "Eversley", rows));
            Assert.IsTrue(FindPatientInArray("Pregnant", "Female", rows));
            Assert.IsTrue(FindPatientInArray("Alden", "Fairbrook", rows));
            Assert.IsTrue(FindPatientInArray("Niles", "Garrowby", rows));
            Assert.IsTrue(FindPatientInArray("Gideon", "Kestrelman", rows));
            Assert.IsTrue(FindPatientInArray("Rowan", "Marchetti", rows));
            Assert.IsTrue(FindPatientInArray("Maisie", "O'Dowd", rows));
            Assert.IsTrue(FindPatientInArray("Zoranka", "Radovic", rows));
            Assert.IsTrue(FindPatientInArray("Nikos", "Stavrou", rows));
            Assert.IsTrue(FindPatientInArray("tamsin", "wexley", rows));
            Assert.IsTrue(FindPatientInArray("Colby", "Whitlock", rows));

            // Names that must be absent from the table. A false result also means no row has that
            // exact first and last pair.
            Assert.IsFalse(FindPatientInArray("Nolan", "Fenwright", rows));
            Assert.IsFalse(FindPatientInArray("Test", "Patient", rows));

        }

        [Test]
        public void GetAllPatientsCount()
        {
            DataView view = data.GetPatients("");
            // DataView.Count counts only the rows the view exposes. An empty argument is expected
            // to show all 18 patients, the same number as the positive checks in GetAllPatients.
            Assert.AreEqual(18, view.Count);
            
        }

        [Test]
        public void FindSinglePatientExists()
        {
            // FindPatients takes the last name first and the first name second, the reverse of the
            // helper's first, last order.
            DataRow[] rows = data.FindPatients("wexley","tamsin");
            Assert.IsTrue(FindPatientInArray("tamsin", "wexley", rows));
            // Exactly one match, so this surname and first name pair must be unique in the test
            // data.
            Assert.AreEqual(1, rows.Length);
        }

        [Test]
        public void FindMultiplePatients()
        {
            // Passing an empty first name is expected to leave that field unconstrained: both rows
            // with this surname come back, and nothing else.
            DataRow[] rows = data.FindPatients("Ashford","");
            Assert.IsTrue(FindPatientInArray("Cole", "Ashford", rows));
            Assert.IsTrue(FindPatientInArray("Pia", "Ashford", rows));
            Assert.AreEqual(2, rows.Length);
        }

        [Test]
        public void FindPatientThatDoesNotExist()
        {
            // A surname with no rows gives an empty array. Reading Length on a null result would
            // throw instead, so this also requires a non-null return.
            DataRow[] rows = data.FindPatients("Fenwright", "");
            Assert.AreEqual(0, rows.Length);
        }

        [Test]
        public void FindPatientByFirstName()
        {
            // Here the empty string is the last name, and matching is done on the first name
            // alone.
            DataRow[] rows = data.FindPatients("", "tamsin");
            Assert.IsTrue(FindPatientInArray("tamsin", "wexley", rows));
            Assert.AreEqual(1, rows.Length);
            
        }

        [Test]
        public void FindPatientByPartialFirstName()
        {
            // A two-letter first-name fragment is expected to match by prefix. Exactly the two
            // first names starting with it come back, and no other row.
            DataRow[] rows = data.FindPatients("", "Co");
            Assert.IsTrue(FindPatientInArray("Cole", "Ashford", rows));
            Assert.IsTrue(FindPatientInArray("Colby", "Whitlock", rows));
            Assert.AreEqual(2, rows.Length);
        }

        [Test]
        public void GetAllImages()
        {
            // As in GetAllPatients, .Table.Rows reads the full Images table, not the view's
            // filtered rows.
            DataRowCollection rows = data.GetImages("").Table.Rows;
            // Each ID asserted here is the first six characters of file names checked in
            // DataSetImagesLoaded. The test only requires at least one Images row per ID and
            // asserts no count.
            Assert.IsTrue(FindImageByPATIDInArray("0IENKQ", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IF5ML", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IFPBB", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IG4G4", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IG6K4", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IHTL6", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IKEVG", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IKMSJ", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IKRGC", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IMONK", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IN8VH", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0INRQQ", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IO7AE", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0IVGUR", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0J0060", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0J5AFK", rows));
            Assert.IsTrue(FindImageByPATIDInArray("0JAAH3", rows));
            Assert.IsTrue(FindImageByPATIDInArray("7JHGKT", rows));
        }

        [Test]
        public void GetVxImage()
        {
            // Rows[0] needs the Images table to be non-empty, or it throws
            // IndexOutOfRangeException. Only a non-null result is checked, not any of the image's
            // content.
            DraleNor.VxImage image = data.GetVxImage(data.Tables["Images"].Rows[0]);
            Assert.IsNotNull(image);
        }

        [Test]
        public void GetImageTypes()
        {
            // Reads the whole Types table through the returned view.
            DataRowCollection rows = data.GetImageTypes("").Table.Rows;
            Assert.IsTrue(FindImageTypesInArray(DraleNor.VxImageType.Ceph, rows));
            Assert.IsTrue(FindImageTypesInArray(DraleNor.VxImageType.Intraoral, rows));
            Assert.IsTrue(FindImageTypesInArray(DraleNor.VxImageType.Panoramic, rows));
            Assert.IsTrue(FindImageTypesInArray(DraleNor.VxImageType.Unassigned_XRay, rows));
            Assert.IsTrue(FindImageTypesInArray(DraleNor.VxImageType.Unassigned_Color, rows));
            // With five enum values found and exactly five rows, each row holds a different one of
            // these values and there is nothing else.
            Assert.AreEqual(5, rows.Count);
        }

        #region Helper Methods
        /// <summary>
        /// Linear scan that stops at the first row whose ordinal 1 and 2 values equal first and
        /// last. It returns false for an empty collection.
        /// </summary>
        private bool FindPatientInArray(string first, string last, DataRowCollection rows)
        {
            bool ret = false;
            foreach (DataRow row in rows)
            {
                // ItemArray builds a new object array on each call, and both reads here go by
                // position. A DBNull cell turns into an empty string through ToString, so it
                // matches only an empty search name.
                if (row.ItemArray.GetValue(1).ToString() == first &&
                    row.ItemArray.GetValue(2).ToString() == last)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true at the first row whose ordinal 0 value equals patID exactly, and false if
        /// there is none or the collection is empty.
        /// </summary>
        private bool FindImageByPATIDInArray(string patID, DataRowCollection rows)
        {
            bool ret = false;
            foreach (DataRow row in rows)
            {
                // Compares by position 0, so it relies on PatID being the first Images column, as
                // CorrectImagesTableColumns checks only by name.
                if (row.ItemArray.GetValue(0).ToString() == patID)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same scan as the DataRowCollection overload, taking the array FindPatients returns. Both
        /// overloads must change together if the patient column positions move.
        /// </summary>
        private bool FindPatientInArray(string first, string last, DataRow[] rows)
        {
            bool ret = false;
            foreach (DataRow row in rows)
            {
                if (row.ItemArray.GetValue(1).ToString() == first &&
                    row.ItemArray.GetValue(2).ToString() == last)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true when any Types row holds the given enum value at ordinal 0.
        /// </summary>
        private bool FindImageTypesInArray(DraleNor.VxImageType type, DataRowCollection rows)
        {
            bool ret = false;
            foreach (DataRow row in rows)
            {
                // This unboxing cast needs the cell to hold a VxImageType or its underlying
                // integer type. A DBNull, string or other boxed type throws InvalidCastException
                // and fails the test, rather than returning false.
                if ((DraleNor.VxImageType)row.ItemArray.GetValue(0) == type)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
        #endregion
    }
}
