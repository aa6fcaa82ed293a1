/*
 * Builds an in-memory DataSet of the image files in one folder, reading each file's header once
 * while the object is constructed. The constructor first defines the Patients, Images and Types
 * tables, their primary keys and the PatientImages relation, and only then scans the folder. Every
 * file goes through AddImage, which also creates the patient and type rows the image needs.
 * Calling AddImage again for a file already present does nothing. GetPatients, GetImages and
 * GetImageTypes wrap the tables in filtered views, FindPatients searches by name prefix, and
 * GetVxImage rebuilds a VxImage from an Images row without opening the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace DraleNor
{
    /// <summary>
    /// The images of one VixWin image folder (its *.JIF and *.TIF files whose header can be read),
    /// in three tables: Patients (one row per patient ID, details from the patient's latest image),
    /// Images (keyed by Filename, the folder as given + "\" + file name) and Types (the image types
    /// present).
    /// </summary>
    public class VxImageDataSet : DataSet
    {
        /// <summary>
        /// vic32 keeps one current header for the whole process, so headers are read one at a time.
        /// </summary>
        private static readonly object s_headerLock = new object();

        /// <summary>
        /// The folder exactly as given, with backslashes. AddImage joins it with a backslash to
        /// build the Filename key, so lookups must use the same folder string.
        /// </summary>
        private string m_imageDirectory;

        public VxImageDataSet(string imageDirectory)
        {
            DataSetName = "JalroTraXRayLogBook";
            // Locale sets the culture for string comparison in row filters and for FindPatients'
            // case-insensitive matching, independent of the user's culture.
            Locale = new CultureInfo("en");
            Namespace = "http://www.jalrotra.example/ent/ds/xraylogbook";
            m_imageDirectory = imageDirectory;

            DataTable patients = Tables.Add("Patients");
            patients.Columns.Add("ID", typeof(string));
            patients.Columns.Add("FirstName", typeof(string));
            patients.Columns.Add("LastName", typeof(string));
            patients.Columns.Add("BirthDate", typeof(DateTime));
            patients.Columns.Add("Sex", typeof(PatientGender));
            patients.Columns.Add("IsPregnant", typeof(bool));
            patients.Columns.Add("LastImageNumber", typeof(int));
            // With ID as the key, AddImage can use Rows.Find, and the table holds at most one row
            // per patient.
            patients.PrimaryKey = new DataColumn[] { patients.Columns["ID"] };

            DataTable images = Tables.Add("Images");
            images.Columns.Add("PatID", typeof(string));
            images.Columns.Add("Filename", typeof(string));
            images.Columns.Add("CreationDate", typeof(DateTime));
            images.Columns.Add("Teeth", typeof(string));
            images.Columns.Add("ChildLayout", typeof(bool));
            images.Columns.Add("Type", typeof(VxImageType));
            images.Columns.Add("Source", typeof(VxImageSource));
            images.Columns.Add("Note", typeof(string));
            images.Columns.Add("ExposureVoltage", typeof(int));
            images.Columns.Add("ExposureCurrent", typeof(int));
            images.Columns.Add("ExposureTime", typeof(int));
            images.Columns.Add("ExposureDose", typeof(int));
            images.Columns.Add("FirstName", typeof(string));
            images.Columns.Add("LastName", typeof(string));
            images.Columns.Add("BirthDate", typeof(DateTime));
            images.Columns.Add("Sex", typeof(PatientGender));
            images.Columns.Add("IsPregnant", typeof(bool));
            images.Columns.Add("IsRealXRay", typeof(bool));
            images.Columns.Add("DentistName", typeof(string));
            images.Columns.Add("LastTouched", typeof(DateTime));
            // Filename holds the full path built in AddImage, so each file can be added only once.
            images.PrimaryKey = new DataColumn[] { images.Columns["Filename"] };

            DataTable types = Tables.Add("Types");
            types.Columns.Add("ID", typeof(VxImageType));
            types.PrimaryKey = new DataColumn[] { types.Columns["ID"] };

            // By default the relation also creates a foreign-key constraint, so every Images.PatID
            // must already exist in Patients. That is why AddImage adds the patient row before the
            // image row.
            Relations.Add("PatientImages", patients.Columns["ID"], images.Columns["PatID"]);

            // Backslashes become the platform separator only for the directory scan, so the scan
            // also works where '/' is the separator. The stored paths keep the form that was
            // given.
            string folder = imageDirectory.Replace('\\', Path.DirectorySeparatorChar);
            // A missing folder leaves all three tables empty instead of throwing.
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder))
                    AddImage(Path.GetFileName(file));
        }

        /// <summary>
        /// Reads the image file of that name in the folder and adds it with its patient and type.
        /// Returns null for a file that is no image, cannot be read or is already there.
        /// </summary>
        internal VxImage AddImage(string fileName)
        {
            // The extension test ignores case, so scan.jif and SCAN.JIF both pass. Any other file
            // is skipped and null is returned.
            string extension = Path.GetExtension(fileName).ToUpper(CultureInfo.InvariantCulture);
            string path = m_imageDirectory + @"\" + fileName;
            // The duplicate check runs before the file is opened, so re-adding a known file costs
            // no header read.
            if (((extension != ".JIF") && (extension != ".TIF")) || Tables["Images"].Rows.Contains(path))
                return null;

            VxImage image;
            try
            {
                lock (s_headerLock)
                    image = new VxImage(path);
            }
            catch (FileLoadException)
            {
                return null;
            }
            catch (InvalidImageException)
            {
                return null;
            }

            // On the first sight of an ID, a patient row is created with only its key set. The
            // check below then always succeeds, because LastImageNumber is still null.
            DataRow patient = Tables["Patients"].Rows.Find(image.PatientID);
            if (patient == null)
            {
                patient = Tables["Patients"].NewRow();
                patient["ID"] = image.PatientID;
                Tables["Patients"].Rows.Add(patient);
            }
            // The patient keeps the details of the image with the highest Number. For example,
            // images numbered 3 and then 1 leave the details of 3; on a tie, the first image read
            // wins.
            if (patient.IsNull("LastImageNumber") || ((int)patient["LastImageNumber"] < image.Number))
            {
                patient["FirstName"] = image.PatientFirstName;
                patient["LastName"] = image.PatientLastName;
                patient["BirthDate"] = image.PatientBirthdate;
                patient["Sex"] = image.PatientGender;
                patient["IsPregnant"] = image.PatientIsPregnant;
                patient["LastImageNumber"] = image.Number;
            }

            // The values must follow the column order of the Images table. Changing the column
            // list or this array alone would put values into the wrong columns or fail the typed
            // column conversion.
            Tables["Images"].Rows.Add(new object[] {
                image.PatientID, path, image.ImageCaptureDate, image.Teeth.Teeth, image.DisplayAsChildTeeth,
                image.ImageType, image.ImageSource, image.ImageNotes, image.ExposureVoltage, image.ExposureCurrent,
                image.ExposureTime, image.ExposureDose, image.PatientFirstName, image.PatientLastName,
                image.PatientBirthdate, image.PatientGender, image.PatientIsPregnant, image.IsRealXray,
                image.DentistName, image.LastTouched });

            // A type row is added only on its first occurrence, because the Types key rejects
            // duplicates.
            if (!Tables["Types"].Rows.Contains(image.ImageType))
                Tables["Types"].Rows.Add(new object[] { image.ImageType });
            return image;
        }

        public DataView GetPatients(string filter)
        {
            // The filter uses DataColumn expression syntax, such as "(IsRealXRay)", and an invalid
            // expression throws here. The empty sort keeps table order. The view stays live, so
            // rows added later by AddImage appear in it.
            return new DataView(Tables["Patients"], filter, "", DataViewRowState.CurrentRows);
        }

        public DataView GetImages(string filter)
        {
            // Built the same way as GetPatients, over the Images table.
            return new DataView(Tables["Images"], filter, "", DataViewRowState.CurrentRows);
        }

        public DataView GetImageTypes(string filter)
        {
            // Built the same way as GetPatients, over the Types table.
            return new DataView(Tables["Types"], filter, "", DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// The patients whose last and first names start with the given texts, ignoring case; an
        /// empty text matches every name.
        /// </summary>
        public DataRow[] FindPatients(string lastName, string firstName)
        {
            List<DataRow> found = new List<DataRow>();
            // Checks every patient in turn. A DBNull name becomes "" through ToString, so it
            // matches only an empty search text.
            foreach (DataRow row in Tables["Patients"].Rows)
                if (row["LastName"].ToString().StartsWith(lastName, true, Locale) &&
                    row["FirstName"].ToString().StartsWith(firstName, true, Locale))
                    found.Add(row);
            return found.ToArray();
        }

        /// <summary>
        /// The image of an Images row, built from the row without reading the file again.
        /// </summary>
        public VxImage GetVxImage(DataRow row)
        {
            // Each cast needs the cell to hold a value of that column's type; a DBNull cell makes
            // the cast throw InvalidCastException.
            VxImage image = new VxImage();
            image.ImageFileName = (string)row["Filename"];
            image.PatientID = (string)row["PatID"];
            image.ImageCaptureDate = (DateTime)row["CreationDate"];
            image.DisplayAsChildTeeth = (bool)row["ChildLayout"];
            // Teeth is created from the ChildLayout flag read just above and only then given its
            // text, so that flag must be set first.
            image.Teeth = new VxTeeth(0, image.DisplayAsChildTeeth);
            image.Teeth.Teeth = (string)row["Teeth"];
            image.ImageType = (VxImageType)row["Type"];
            image.ImageSource = (VxImageSource)row["Source"];
            image.IsRealXray = (bool)row["IsRealXRay"];
            image.ImageNotes = (string)row["Note"];
            image.ExposureVoltage = (int)row["ExposureVoltage"];
            image.ExposureCurrent = (int)row["ExposureCurrent"];
            image.ExposureTime = (int)row["ExposureTime"];
            image.ExposureDose = (int)row["ExposureDose"];
            image.PatientFirstName = (string)row["FirstName"];
            image.PatientLastName = (string)row["LastName"];
            image.PatientBirthdate = (DateTime)row["BirthDate"];
            image.PatientGender = (PatientGender)row["Sex"];
            image.PatientIsPregnant = (bool)row["IsPregnant"];
            image.DentistName = (string)row["DentistName"];
            return image;
        }
    }
}
