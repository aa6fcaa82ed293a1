/*
 * Loads the metadata of one dental radiograph image file into a plain object through a native
 * header library. The path constructor checks the file and its name. ReadImage then asks the
 * library to load the header as TIF or else as JPG, and pulls each tag in turn through ReadIntTag,
 * ReadStringTag, ReadDateTag and ReadTimeTag, which all depend on the header the library has
 * loaded. Each value then passes through a property setter, which either throws on an over-long
 * string or coerces an out-of-range number to a fallback, so the read helpers trim strings first.
 * Number and LastTouched come from the file name and the file system, not from the header.
 */
using System;

using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;

namespace DraleNor
{
    /// <summary>
    /// Holds one image's header fields as properties. The parameterless constructor leaves the
    /// field defaults declared at the bottom, while the path constructor fills them from the file.
    /// </summary>
    public class VxImage
    {
        #region DLL calls
        /// <summary>
        /// All four entry points below come from this one native library, which must be loadable at
        /// run time or the first call fails with DllNotFoundException.
        /// </summary>
        private const string LIBNAME = "vic32.dll";
        /// <summary>
        /// Loads the header of the file at the path as a TIF. ReadImage treats a return of 0 as
        /// success and any other value as failure.
        /// </summary>
        [DllImport(LIBNAME, EntryPoint = "readTIFHeader")]
        private static extern int ReadTIFHeader(string ImagePath);

        /// <summary>
        /// Same contract as ReadTIFHeader for JPG files. It is only called when the TIF attempt
        /// returned non-zero.
        /// </summary>
        [DllImport(LIBNAME, EntryPoint = "readJPGHeader")]
        private static extern int ReadJPGHeader(string ImagePath);

        /// <summary>
        /// Copies the named tag's text into the caller's StringBuilder and returns its length. It
        /// takes no path, so it reads from whichever header the last readTIFHeader or readJPGHeader
        /// call loaded.
        /// </summary>
        [DllImport(LIBNAME, EntryPoint = "getHeaderStringItem")]
        private static extern int GetHeaderStringItem(string Label, StringBuilder Value);

        /// <summary>
        /// Returns the named integer tag directly as the result. Like the string call, it reads the
        /// header that was loaded last.
        /// </summary>
        [DllImport(LIBNAME, EntryPoint = "getHeaderIntItem")]
        private static extern int GetHeaderIntItem(string Label);
        #endregion

        #region constructors
        /// <summary>
        /// Leaves every property at its field default with ImageFileName empty, so Number returns
        /// -1 and LastTouched has no file path to inspect until ImageFileName is set.
        /// </summary>
        public VxImage()
        {
        }

        /// <summary>
        /// Throws FileNotFoundException when no file exists at the path and FileLoadException when
        /// the name without extension is shorter than 8 characters. Otherwise it loads every header
        /// field through ReadImage. The 8-character minimum lets ReadImage take a 6-character
        /// patient ID and lets Number read two trailing characters from the same name.
        /// </summary>
        public VxImage(string a_filepath)
        {
            // VixWin's paths use backslashes, which are no separators on Linux.
            a_filepath = a_filepath.Replace('\\', Path.DirectorySeparatorChar);
            // File.Exists returns false rather than throwing for a missing or malformed path, so
            // every such path ends in the FileNotFoundException at the bottom.
            if (File.Exists(a_filepath))
            {
                // Stored before the name check, so ReadImage, Number and LastTouched all read the
                // normalised path.
                ImageFileName = a_filepath;

                //Completely invalid filenames throw exception
                if (Path.GetFileNameWithoutExtension(ImageFileName).Length < 8)
                    throw new FileLoadException();

                // Any exception from the header load or from a property setter propagates out of
                // the constructor, so the caller never receives a half-filled object.
                ReadImage();
                return;
            }

            throw new FileNotFoundException();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Fills every property from the loaded header in a fixed order. If neither format loads,
        /// InvalidImageException is thrown before any property is touched.
        /// </summary>
        private void ReadImage()
        {
            try
            {
                // The && short-circuits: the JPG load runs only when the TIF load returned
                // non-zero, and the exception is thrown only when both fail. Whichever load
                // succeeded leaves its header in the library for all the tag reads that follow.
                if ((ReadTIFHeader(ImageFileName) != 0) && (ReadJPGHeader(ImageFileName) != 0))
                    throw new InvalidImageException();

                // The patient ID is the first 6 characters of the file name, not a header tag; the
                // last two characters are the image Number.
                PatientID = Path.GetFileNameWithoutExtension(ImageFileName).Substring(0, 6);
                // String tags are trimmed to the same maximum as the matching setter (31 here), so
                // an over-long header value is cut rather than making the setter throw.
                PatientLastName = ReadStringTag("PATLASTNAME", 31);
                PatientFirstName = ReadStringTag("PATFIRSTNAME", 31);
                // An empty, all-zero or unparsable birth date becomes DateTime.MinValue, replacing
                // the DateTime.Today field default.
                PatientBirthdate = ReadDateTag("PATBIRTHDATE");
                // Only the first character of the tag is kept and it is upper-cased, so "m" and
                // "M" both map to Male. An empty tag or any other letter gives Unknown.
                switch (ReadStringTag("PATSEX", 1).ToUpper())
                {
                    case "M":
                        PatientGender = PatientGender.Male;
                        break;
                    case "F":
                        PatientGender = PatientGender.Female;
                        break;
                    default:
                        PatientGender = PatientGender.Unknown;
                        break;
                }

                // Integer flags are read as booleans here and below: zero is false and any other
                // value is true.
                if (ReadIntTag("PATPREGNANCY") == 0)
                    PatientIsPregnant = false;
                else
                    PatientIsPregnant = true;

                // The lengths passed here and for DentistName (3 and 64) mirror the limits in
                // those two setters.
                PatientOrientation = ReadStringTag("PATORIENTATION", 3);

                DentistName = ReadStringTag("DENTISTNAME", 64);
                // Date and time come from separate tags. If the date is empty or invalid it is
                // DateTime.MinValue, so the capture date falls on DateTime.MinValue's day plus
                // whatever time was read.
                DateTime imageDate = ReadDateTag("IMAGEDATE");
                TimeSpan imageTime = ReadTimeTag("IMAGETIME");
                // Only year, month and day are taken from imageDate, and only hours, minutes and
                // seconds from imageTime. For example, a time tag of 093005 gives 09:30:05 on the
                // day read from IMAGEDATE.
                ImageCaptureDate =
                    new DateTime(imageDate.Year, imageDate.Month, imageDate.Day,
                        imageTime.Hours, imageTime.Minutes, imageTime.Seconds);
                // Cast without a range check, so an integer with no named VxProjection member is
                // stored as it is.
                Projection = (VxProjection)ReadIntTag("PROJECTION");

                // These go through range-checked setters. A voltage above 250, a current above 150
                // or a time above 30000 is stored as 0 rather than rejected; the dose is stored
                // unchecked.
                ExposureVoltage = ReadIntTag("KV");
                ExposureCurrent = ReadIntTag("MA");
                ExposureTime = ReadIntTag("MS");
                ExposureDose = ReadIntTag("MGY");

                // SoftTissueFilter must be set before the three STF values below, because their
                // setters fall back to a non-zero default only when the filter is on.
                if (ReadIntTag("STF") == 0)
                    SoftTissueFilter = false;
                else
                    SoftTissueFilter = true;

                // Example: with STF non-zero and STFTRANSITION 5, the setter rejects 5 (it is
                // neither 0 nor in 10..50) and stores 20. With STF zero it stores 0.
                SoftTissueFilterTransition = ReadIntTag("STFTRANSITION");
                SoftTissueFilterBone = ReadIntTag("STFBONE");
                SoftTissueFilterSoft = ReadIntTag("STFSOFT");
                PositionerType = ReadIntTag("POSITIONERTYPE");
                Laterality = ReadIntTag("LATERALITY");

                // DisplayAsChildTeeth must be set here first, because its value is passed into the
                // VxTeeth constructor.
                if (ReadIntTag("CHILDTEETH") == 0)
                    DisplayAsChildTeeth = false;
                else
                    DisplayAsChildTeeth = true;

                Teeth = new VxTeeth(ReadIntTag("TOOTHID"), DisplayAsChildTeeth);

                // Optimizer values outside 0..100 and despeckle values outside 0..14 are stored as
                // 0 by their setters.
                OptimizerIntensity = ReadIntTag("INTENSITY");
                OptimizerDetails = ReadIntTag("DETAILS");
                OptimizerNoise = ReadIntTag("NOISE");
                Despeckle_0 = ReadIntTag("DESPECKLE_0");
                Despeckle_1 = ReadIntTag("DESPECKLE_1");
                Despeckle_2 = ReadIntTag("DESPECKLE_2");

                if (ReadIntTag("SPINE") == 0)
                    Spine = false;
                else
                    Spine = true;

                // Trimmed to 200, the ImageNotes setter's limit.
                ImageNotes = ReadStringTag("NOTES", 200);

                // The treatment flags and the spatial value have no range check and are stored
                // exactly as read.
                TreatmentFlags1 = ReadIntTag("TREATFLAGS1");
                TreatmentFlags2 = ReadIntTag("TREATFLAGS2");
                TreatmentSpatial = ReadIntTag("TREATSPATIAL");
                // A brightness outside -50..50 falls back to 0, and a contrast outside 40..250
                // falls back to 100.
                Brightness = ReadIntTag("BRIGHTNESS");
                Contrast = ReadIntTag("CONTRAST");
                
                // As with PATSEX, only the upper-cased first character decides the type. An empty
                // tag or an unlisted letter maps to Unassigned.
                switch (ReadStringTag("IMAGETYPE", 1).ToUpper())
                {
                    case "G":
                        ImageType = VxImageType.Unassigned_XRay;
                        break;
                    case "C":
                        ImageType = VxImageType.Unassigned_Color;
                        break;
                    case "I":
                        ImageType = VxImageType.Intraoral;
                        break;
                    case "P":
                        ImageType = VxImageType.Panoramic;
                        break;
                    case "H":
                        ImageType = VxImageType.Ceph;
                        break;
                    default:
                        ImageType = VxImageType.Unassigned;
                        break;
                }

                
                // Letter codes map to TIF, compressed TIF, and three JFIF and three JPG quality
                // levels; any other letter gives Unknown. The value comes from the tag and is not
                // compared with which load succeeded above.
                switch (ReadStringTag("FILEFORMAT", 1).ToUpper())
                {
                    case "T":
                        FileFormat = VxFileFormat.TIF;
                        break;
                    case "C":
                        FileFormat = VxFileFormat.TIFcompressed;
                        break;
                    case "J":
                        FileFormat = VxFileFormat.JFIF100;
                        break;
                    case "K":
                        FileFormat = VxFileFormat.JFIF75;
                        break;
                    case "L":
                        FileFormat = VxFileFormat.JFIF50;
                        break;
                    case "M":
                        FileFormat = VxFileFormat.JPG100;
                        break;
                    case "N":
                        FileFormat = VxFileFormat.JPG75;
                        break;
                    case "O":
                        FileFormat = VxFileFormat.JPG50;
                        break;
                    default:
                        FileFormat = VxFileFormat.Unknown;
                        break;
                }
                // Resolution is stored unchecked.
                Resolution = ReadIntTag("RESOLUTION");
                
                // A gamma outside 20..200 becomes 100. UL and LL are stored unchecked.
                Gamma = ReadIntTag("GAMMA");
                UL = ReadIntTag("UL");
                LL = ReadIntTag("LL");

                if (ReadIntTag("RAWIMAGE") == 0)
                    RawImage = false;
                else
                    RawImage = true;
                // A magnification outside 40..200 and a histogram distribution outside 0..100 both
                // become 100.
                MagnificationFactor = ReadIntTag("MAGFACTOR");
                HistogramDistribution = ReadIntTag("HISTODISTR");
                // An unchecked cast, like Projection. IsRealXray later classifies this value.
                ImageSource = (VxImageSource)ReadIntTag("IMAGESOURCE");
                CRC = ReadIntTag("CRC");   
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Routes every integer tag through one place. The result is whatever the library returns
        /// for that label.
        /// </summary>
        private int ReadIntTag(string TagName)
        {
            return GetHeaderIntItem(TagName);
        }

        /// <summary>
        /// The 1024 capacity sets the size of the buffer marshalled to the library. When the
        /// reported length exceeds MaxLen, everything from index MaxLen on is removed. For example,
        /// a 40-character name with MaxLen 31 loses its last 9 characters. Shorter values are
        /// returned whole, and an empty tag gives an empty string.
        /// </summary>
        private string ReadStringTag(string TagName, int MaxLen)
        {
            StringBuilder value = new StringBuilder(1024);
            int length = GetHeaderStringItem(TagName, value);
            if (length > MaxLen)
                value.Remove(MaxLen, length - MaxLen);
            return value.ToString();
        }

        /// <summary>
        /// Returns DateTime.MinValue for an empty tag, for the all-zero string, or for text that
        /// does not match yyyyMMdd. Only the first 8 characters are parsed, so any trailing text
        /// after the date is ignored.
        /// </summary>
        private DateTime ReadDateTag(string TagName)
        {
            DateTime result = DateTime.MinValue;
            StringBuilder value = new StringBuilder(1024);
            int length = GetHeaderStringItem(TagName, value);
            if (length > 0)
            {
                if (length > 8)
                    value = value.Remove(8, value.Length - 8);

                if (value.ToString() == "00000000")
                    result = DateTime.MinValue;
                else
                {
                    // A freshly constructed DateTimeFormatInfo is culture-independent, so the
                    // parse does not vary with the machine's culture settings.
                    IFormatProvider provider = new DateTimeFormatInfo();
                    try
                    {
                        // ParseExact throws on a mismatch, such as non-digits or month 13. The
                        // catch turns that into MinValue, so a bad date never aborts loading.
                        result = DateTime.ParseExact(value.ToString(), new string[] { "yyyyMMdd" }, provider, DateTimeStyles.NoCurrentDateDefault);
                    }
                    catch
                    {
                        result = DateTime.MinValue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works the same way as ReadDateTag, but for an HHmmss time. Empty, all-zero or unparsable
        /// text gives TimeSpan.Zero, and only the first 6 characters are used.
        /// </summary>
        private TimeSpan ReadTimeTag(string TagName)
        {
            TimeSpan result = TimeSpan.Zero;
            StringBuilder value = new StringBuilder(1024);
            int length = GetHeaderStringItem(TagName, value);
            if (length > 0)
            {
                if (length > 6)
                    value = value.Remove(6, value.Length - 6);

                if (value.ToString() == "000000")
                    result = TimeSpan.Zero;
                else
                {
                    IFormatProvider provider = new DateTimeFormatInfo();
                    try
                    {
                        // With NoCurrentDateDefault and no date in the pattern, the parsed
                        // DateTime falls on DateTime.MinValue's day. Subtracting DateTime.MinValue
                        // therefore leaves just the time of day; for example, 093005 gives 9 hours
                        // 30 minutes 5 seconds. An hour above 23 fails the parse and gives zero.
                        result = DateTime.ParseExact(value.ToString(), new string[] { "HHmmss" }, provider, DateTimeStyles.NoCurrentDateDefault).Subtract(DateTime.MinValue);
                    }
                    catch
                    {
                        result = TimeSpan.Zero;
                    }
                }
            }
            return result;
        }

        #endregion

        #region properties

        /// <summary>
        /// The 6-character limit matches the Substring in ReadImage. A longer value throws
        /// InvalidImageException rather than being cut.
        /// </summary>
        public string PatientID
        {
            get
            {
                return m_patID;
            }
            set
            {
                if (value.Length > 6)
                    throw new InvalidImageException("Patient ID cannot be larger than 6 characters.");
                m_patID = value;
            }
        }

        /// <summary>
        /// String setters like this one reject over-long values with InvalidImageException instead
        /// of trimming them. ReadStringTag trims to the same limits first, so loading from a header
        /// does not hit these throws.
        /// </summary>
        public string PatientLastName
        {
            get
            {
                return m_patLastName;
            }
            set
            {
                if (value.Length > 31)
                    throw new InvalidImageException("Patient Lastname cannot be larger than 31 characters.");
                m_patLastName = value;
            }
        }
        public string PatientFirstName
        {
            get
            {
                return m_patFirstName;
            }
            set
            {
                if (value.Length > 31)
                    throw new InvalidImageException("Patient Firstname cannot be larger than 31 characters.");
                m_patFirstName = value;
            }
        }

        public DateTime PatientBirthdate
        {
            get
            {
                return m_patBirthdate;
            }
            set
            {
                m_patBirthdate = value;
            }
        }

        public bool PatientIsPregnant
        {
            get
            {
                return m_patIsPregnant;
            }
            set
            {
                m_patIsPregnant = value;
            }
        }

        public string PatientOrientation
        {
            get
            {
                return m_patOrientation;
            }
            set
            {
                if (value.Length > 3)
                    throw new InvalidImageException("Patient Orientation cannot be larger than 3 characters.");
                m_patOrientation = value;
            }
        }
        public PatientGender PatientGender
        {
            get
            {
                return m_patGender;
            }
            set
            {
                m_patGender = value;
            }
        }

        public bool DisplayAsChildTeeth
        {
            get
            {
                return m_displayAsChildTeeth;
            }
            set
            {
                m_displayAsChildTeeth = value;
            }
        }

        public string DentistName
        {
            get
            {
                return m_dentistName;
            }
            set
            {
                if (value.Length > 64)
                    throw new InvalidImageException("Dentist Name cannot be larger than 64 characters.");
                m_dentistName = value;
            }
        }
        /// <summary>
        /// Holds both the date and the time of capture. ReadImage builds it from the IMAGEDATE and
        /// IMAGETIME tags.
        /// </summary>
        public DateTime ImageCaptureDate
        {
            get
            {
                return m_imageCreationDate;
            }
            set
            {
                m_imageCreationDate = value;
            }
        }

        public VxProjection Projection
        {
            get
            {
                return m_projection;
            }
            set
            {
                m_projection = value;
            }
        }

        /// <summary>
        /// Numeric setters from here on coerce rather than reject: a value outside the accepted
        /// range is silently replaced. Here anything outside 0..250 is stored as 0.
        /// </summary>
        public int ExposureVoltage
        {
            get
            {
                return m_exposureVoltage;
            }
            set
            {
                if ((value >= 0) && (value <= 250))
                    m_exposureVoltage = value;
                else
                    m_exposureVoltage = 0;
            }
        }
        public int ExposureCurrent
        {
            get
            {
                return m_exposureCurrent;
            }
            set
            {
                if ((value >= 0) && (value <= 150))
                    m_exposureCurrent = value;
                else
                    m_exposureCurrent = 0;
            }
        }
        public int ExposureTime
        {
            get
            {
                return m_exposureTime;
            }
            set
            {
                if ((value >= 0) && (value <= 30000))
                    m_exposureTime = value;
                else
                    m_exposureTime = 0;
            }
        }
        public int ExposureDose
        {
            get
            {
                return m_exposureDose;
            }
            set
            {
                m_exposureDose = value;
            }
        }

        public bool SoftTissueFilter
        {
            get
            {
                return m_softTissueFilter;
            }
            set
            {
                m_softTissueFilter = value;
            }
        }
        /// <summary>
        /// Accepts 0 or 10..50. Any other value becomes 20 when SoftTissueFilter is true and 0 when
        /// it is false. The outcome depends on SoftTissueFilter at the moment of the set; changing
        /// the filter afterwards does not revisit it.
        /// </summary>
        public int SoftTissueFilterTransition
        {
            get
            {
                return m_softTissueFilterTransition;
            }
            set
            {
                if ((value == 0) || ((value >= 10) && (value <= 50)))
                    m_softTissueFilterTransition = value;
                else
                    if (SoftTissueFilter)
                        m_softTissueFilterTransition = 20;
                    else
                        m_softTissueFilterTransition = 0;
            }
        }

        /// <summary>
        /// Same rule as SoftTissueFilterTransition, with the range 10..70 and a fallback of 25.
        /// </summary>
        public int SoftTissueFilterBone
        {
            get
            {
                return m_softTissueFilterBone;
            }
            set
            {
                if ((value == 0) || ((value >= 10) && (value <= 70)))
                    m_softTissueFilterBone = value;
                else
                    if (SoftTissueFilter)
                        m_softTissueFilterBone = 25;
                    else
                        m_softTissueFilterBone = 0;
            }
        }

        /// <summary>
        /// Same rule, with the range 80..300 and a fallback of 150. For example, 50 with the filter
        /// on becomes 150.
        /// </summary>
        public int SoftTissueFilterSoft
        {
            get
            {
                return m_softTissueFilterSoft;
            }
            set
            {
                if ((value == 0) || ((value >= 80) && (value <= 300)))
                    m_softTissueFilterSoft = value;
                else
                    if (SoftTissueFilter)
                        m_softTissueFilterSoft = 150;
                    else
                        m_softTissueFilterSoft = 0;
            }
        }

        /// <summary>
        /// Only 0, 1 and 2 are kept; anything else becomes 0.
        /// </summary>
        public int PositionerType
        {
            get
            {
                return m_positionerType;
            }
            set
            {
                if ((value >= 0) && (value <= 2))
                        m_positionerType = value;
                    else
                        m_positionerType = 0;
            }
        }

        /// <summary>
        /// Only 0 to 3 are kept; anything else becomes 0.
        /// </summary>
        public int Laterality
        {
            get
            {
                return m_laterality;
            }
            set
            {
                if ((value >= 0) && (value <= 3))
                    m_laterality = value;
                else
                    m_laterality = 0;
            }
        }
        /// <summary>
        /// Built by ReadImage from the TOOTHID tag and DisplayAsChildTeeth. It stays null for an
        /// object made with the parameterless constructor until it is set.
        /// </summary>
        public VxTeeth Teeth
        {
            get
            {
                return m_teeth;
            }
            set
            {
                m_teeth = value;
            }
        }


        public int OptimizerIntensity
        {
            get
            {
                return m_optimizerIntensity;
            }
            set
            {
                if ((value >= 0) && (value <= 100))
                    m_optimizerIntensity = value;
                else
                    m_optimizerIntensity = 0;
            }
        }
        public int OptimizerDetails
        {
            get
            {
                return m_optimizerDetails;
            }
            set
            {
                if ((value >= 0) && (value <= 100))
                    m_optimizerDetails = value;
                else
                    m_optimizerDetails = 0;
            }
        }
        public int OptimizerNoise
        {
            get
            {
                return m_optimizerNoise;
            }
            set
            {
                if ((value >= 0) && (value <= 100))
                    m_optimizerNoise = value;
                else
                    m_optimizerNoise = 0;
            }
        }
        public int Despeckle_0
        {
            get
            {
                return m_despeckle_0;
            }
            set
            {
                if ((value >= 0) && (value <= 14))
                    m_despeckle_0 = value;
                else
                    m_despeckle_0 = 0;
            }
        }
        public int Despeckle_1
        {
            get
            {
                return m_despeckle_1;
            }
            set
            {
                if ((value >= 0) && (value <= 14))
                    m_despeckle_1 = value;
                else
                    m_despeckle_1 = 0;
            }
        }
        public int Despeckle_2
        {
            get
            {
                return m_despeckle_2;
            }
            set
            {
                if ((value >= 0) && (value <= 14))
                    m_despeckle_2 = value;
                else
                    m_despeckle_2 = 0;
            }
        }
        public bool Spine
        {
            get
            {
                return m_spine;
            }
            set
            {
                m_spine = value;
            }
        }

        public string ImageNotes
        {
            get
            {
                return m_notes;
            }
            set
            {
                if (value.Length > 200)
                    throw new InvalidImageException("Image Notes cannot be larger than 200 characters.");
                m_notes = value;
            }
        }

        public int TreatmentFlags1
        {
            get
            {
                return m_treatmentFlags1;
            }
            set
            {
                m_treatmentFlags1 = value;
            }
        }
        public int TreatmentFlags2
        {
            get
            {
                return m_treatmentFlags2;
            }
            set
            {
                m_treatmentFlags2 = value;
            }
        }
        public int TreatmentSpatial
        {
            get
            {
                return m_treatmentSpacial;
            }
            set
            {
                m_treatmentSpacial = value;
            }
        }
        public int Brightness
        {
            get
            {
                return m_brightness;
            }
            set
            {
                if ((value >= -50) && (value <= 50))
                    m_brightness = value;
                else
                    m_brightness = 0;
            }
        }
        /// <summary>
        /// Unlike most setters here, the fallback is 100 rather than 0, so a contrast of 0 reads
        /// back as 100.
        /// </summary>
        public int Contrast
        {
            get
            {
                return m_contrast;
            }
            set
            {
                if ((value >= 40) && (value <= 250))
                    m_contrast = value;
                else
                    m_contrast = 100;
            }
        }
        public VxImageType ImageType
        {
            get
            {
                return m_imageType;
            }
            set
            {
                m_imageType = value;
            }
        }
        public VxFileFormat FileFormat
        {
            get
            {
                return m_fileformat;
            }
            set
            {
                m_fileformat = value;
            }
        }
        public int Resolution
        {
            get
            {
                return m_resolution;
            }
            set
            {
                m_resolution = value;
            }
        }
        /// <summary>
        /// Anything outside 20..200 falls back to 100, so a gamma of 0 reads back as 100.
        /// </summary>
        public int Gamma
        {
            get
            {
                return m_gamma;
            }
            set
            {
                if ((value >= 20) && (value <= 200))
                    m_gamma = value;
                else
                    m_gamma = 100;
            }
        }
        public int UL
        {
            get
            {
                return m_UL;
            }
            set
            {
                m_UL = value;
            }
        }
        public int LL
        {
            get
            {
                return m_LL;
            }
            set
            {
                m_LL = value;
            }
        }
        public bool RawImage
        {
            get
            {
                return m_rawImage;
            }
            set
            {
                m_rawImage = value;
            }
        }
        public int MagnificationFactor
        {
            get
            {
                return m_magnificationFactor;
            }
            set
            {
                if ((value >= 40) && (value <= 200))
                    m_magnificationFactor = value;
                else
                    m_magnificationFactor = 100;
            }
        }
        /// <summary>
        /// Accepts 0..100 but falls back to 100 outside that range. For example, 150 and -1 both
        /// become 100.
        /// </summary>
        public int HistogramDistribution
        {
            get
            {
                return m_histogramDistribution;
            }
            set
            {
                if ((value >= 0) && (value <= 100))
                    m_histogramDistribution = value;
                else
                    m_histogramDistribution = 100;
            }
        }
        public VxImageSource ImageSource
        {
            get
            {
                return m_imageSource;
            }
            set
            {
                m_imageSource = value;
            }
        }
        public int CRC
        {
            get
            {
                return m_crc;
            }
            set
            {
                m_crc = value;
            }
        }


        /// <summary>
        /// Decodes the last two characters of the file name as base-36 digits (0-9 then A-Z), most
        /// significant first. For example, "1B" gives 1*36 + 11 = 47 and "ZZ" gives 1295. Returns
        /// -1 when no name is set or the name is shorter than 2 characters. IndexOf is
        /// case-sensitive, so a lowercase letter or any other character outside that alphabet
        /// counts as -1 in the sum.
        /// </summary>
        public int Number
        {
            get
            {
                if (ImageFileName == null) return -1;
                string filename = Path.GetFileNameWithoutExtension(ImageFileName);
                if (filename.Length < 2) return -1;
                char[] id = filename.ToCharArray(filename.Length - 2, 2);
                int index1 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(id[0]);
                int index2 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(id[1]);
                return index1 * 36 + index2;
            }
        }

        //Image file name
        private string m_fileName = "";
        /// <summary>
        /// Set by the path constructor after separator normalisation. ReadImage, Number and
        /// LastTouched all read it.
        /// </summary>
        public string ImageFileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }

        /// <summary>
        /// The IsRealXray getter overwrites this field for the sources it lists. For any other
        /// source it keeps its last value, which starts as false or is whatever the setter stored.
        /// </summary>
        private bool m_realXray = false;
        /// <summary>
        /// The getter classifies ImageSource: Unknown, CaldavoCamera and Twain give false, and the
        /// long list of device sources below gives true. A value stored through the setter is
        /// returned only while ImageSource matches neither group; reading with a listed source
        /// replaces it.
        /// </summary>
        public bool IsRealXray
        {
            get
            {
                switch (ImageSource)
                {

                    case VxImageSource.Unknown:
                    case VxImageSource.CaldavoCamera:
                    case VxImageSource.Twain:
                        m_realXray = false;
                        break;

                    case VxImageSource.Visualix_CCDS2:
                    case VxImageSource.Visualix_CCDS3:
                    case VxImageSource.Visualix_CCDSL3:
                    case VxImageSource.Visualix_CCDS3b:
                    case VxImageSource.Visualix_CCDSL3b:
                    case VxImageSource.Visualix_CCDL3_HDI:
                    case VxImageSource.Visualix_CCDLL3_HDI:
                    case VxImageSource.Visualix_CCDL3b_HDI:
                    case VxImageSource.Visualix_CCDLL3b_HDI:
                    case VxImageSource.Visualix_CCDH3_HDI:
                    case VxImageSource.Visualix_CCDHL3_HDI:
                    case VxImageSource.Visualix_CCDH3b_HDI:
                    case VxImageSource.Visualix_CCDHL3b_HDI:
                    case VxImageSource.Visualix_NoSensor:
                    case VxImageSource.Visualix_FG:
                    case VxImageSource.Orthoralix_DPI:
                    case VxImageSource.Orthoralix_DDE:
                    case VxImageSource.Orthoralix_DDE_2_Tiles:
                    case VxImageSource.Orthoralix_DDE_3_Tiles:
                    case VxImageSource.Denoptix:
                    case VxImageSource.Denoptix_Intraoral_0:
                    case VxImageSource.Denoptix_Intraoral_1:
                    case VxImageSource.Denoptix_Intraoral_2:
                    case VxImageSource.Denoptix_Intraoral_3:
                    case VxImageSource.Denoptix_Intraoral_4:
                    case VxImageSource.Denopix_Pano:
                    case VxImageSource.Denoptix_Ceph_178x238:
                    case VxImageSource.Denoptix_Ceph_8x10:
                    case VxImageSource.Denoptix_Intraoral:
                    case VxImageSource.Denoptix_Ceph:
                    case VxImageSource.Visualix_eHD:
                    case VxImageSource.DenoptixQS:
                    case VxImageSource.DenoptixQS_Intraoral:
                    case VxImageSource.DenoptixQS_Pan:
                    case VxImageSource.DenoptixQS_Ceph:
                    case VxImageSource.DigeXam:
                    case VxImageSource.ScaneXam:
                    case VxImageSource.GXS700:
                    case VxImageSource.GXDP300:
                    case VxImageSource.GXPS500:
                    case VxImageSource.GXDP700:
                    case VxImageSource.GXDP700_3D:
                    case VxImageSource.GXDP700_SCOUT:
                    case VxImageSource.INSTRUMENTARIUM_EXPRESS:
                        m_realXray = true;
                        break;
                }
                return m_realXray;
            }
            set
            {
                m_realXray = value;
            }
        }

        /// <summary>
        /// Reads the file's last access time from the file system on every call, not from the
        /// header, so ImageFileName must name a path.
        /// </summary>
        public DateTime LastTouched
        {
            get
            {
                FileInfo info = new FileInfo(ImageFileName);
                return info.LastAccessTime;
            }
        }
        #endregion

        #region private members
        //Patient Details
        private string m_patID = "";
        private string m_patLastName = "";
        private string m_patFirstName = "";
        /// <summary>
        /// Default for the parameterless constructor. ReadImage always overwrites it, with
        /// DateTime.MinValue when the tag is empty or invalid.
        /// </summary>
        private DateTime m_patBirthdate = DateTime.Today;
        private bool m_patIsPregnant;
        private string m_patOrientation = "";
        private PatientGender m_patGender = PatientGender.Unknown;

        //Dentist Details
        private bool m_displayAsChildTeeth = false;
        private string m_dentistName = "";

        //Image Details
        private DateTime m_imageCreationDate = DateTime.Today;
        private TimeSpan m_imageCreationTime = TimeSpan.Zero;
        private VxProjection m_projection = VxProjection.Unknown;
        private int m_exposureVoltage = 0;
        private int m_exposureCurrent = 0;
        private int m_exposureTime = 0;
        private int m_exposureDose = 0;

        private bool m_softTissueFilter = false;
        private int m_softTissueFilterTransition = 0;
        private int m_softTissueFilterBone = 0;
        private int m_softTissueFilterSoft = 0;
        private int m_positionerType = 0;

        //Image infomation
        private int m_laterality = 0;
        /// <summary>
        /// Null until ReadImage or the Teeth setter assigns it.
        /// </summary>
        private VxTeeth m_teeth = null;
        private int m_optimizerIntensity = 0;
        private int m_optimizerDetails = 0;
        private int m_optimizerNoise = 0;
        private int m_despeckle_0 = 0;
        private int m_despeckle_1 = 0;
        private int m_despeckle_2 = 0;
        private bool m_spine = false;
        private string m_notes = "";
        private int m_treatmentFlags1;
        private int m_treatmentFlags2;
        private int m_treatmentSpacial;

        //Image Format
        private int m_brightness = 0;
        private int m_contrast = 0;
        private VxImageType m_imageType = VxImageType.Unassigned;
        private VxFileFormat m_fileformat = VxFileFormat.Unknown;
        private int m_resolution = 0;
        /// <summary>
        /// Gamma and magnification start at 100, the same value their setters fall back to.
        /// </summary>
        private int m_gamma = 100;
        private int m_UL = 0;
        private int m_LL = 0;
        private bool m_rawImage = false;
        private int m_magnificationFactor = 100;
        private int m_histogramDistribution = 0;
        /// <summary>
        /// Unknown makes IsRealXray return false until a source is read or set.
        /// </summary>
        private VxImageSource m_imageSource = VxImageSource.Unknown;
        private int m_crc;

        #endregion
    }
}
