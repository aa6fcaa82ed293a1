using System;
using System.IO;
using NUnit.Framework;

using DraleNor;


namespace AlvaDor
{
    [TestFixture]
    public class VxImageTests
    {
        #region class VxImage
        public VxImageTests()
        {
        }

        /// <summary>
        /// Runs before every test and puts each property of the shared image back to a known
        /// baseline. Tests that check fallback values rely on this, because a value left over from
        /// an earlier test could otherwise hide a setter that ignores input.
        /// </summary>
        [SetUp]
        public void Init()
        {
            // Brightness 0 is inside the accepted range of -50 to 50 and is also the value that
            // out-of-range input falls back to.
            image.Brightness					= 0;
            // Contrast 40 is the lowest accepted value, so the setter keeps it. A value of 39
            // would be replaced by the fallback of 100.
            image.Contrast						= 40;
            image.CRC							= 0;
            image.DentistName					= "Dentist Name";
            image.DisplayAsChildTeeth			= false;
            image.ExposureCurrent				= 0;
            image.ExposureDose					= 0;
            image.ExposureTime					= 0;
            image.ExposureVoltage				= 0;
            image.FileFormat					= VxFileFormat.Unknown;
            // Gamma 20 is the lowest accepted value and is kept. A value of 19 would be replaced
            // by 100.
            image.Gamma							= 20;
            // HistogramDistribution 0 is the lowest accepted value. This field falls back to 100
            // rather than 0, so a baseline of 0 can only come from the setter keeping it.
            image.HistogramDistribution			= 0;
            image.ImageCaptureDate				= DateTime.MinValue;
            image.ImageFileName					= "FileName";
            image.ImageNotes					= "Notes";
            // The source is set to Unknown before IsRealXray is set. The IsRealXray tests show
            // that Unknown is not a real X-ray source.
            image.ImageSource					= VxImageSource.Unknown;
            image.ImageType						= VxImageType.Unassigned;
            image.IsRealXray					= false;
            image.Laterality					= 0;
            image.LL							= 0;
            // MagnificationFactor 40 is the lowest accepted value and is kept. A value of 39 would
            // be replaced by 100.
            image.MagnificationFactor			= 40;
            image.PatientBirthdate				= DateTime.MinValue;
            image.PatientFirstName				= "Patient First Name";
            image.PatientGender					= PatientGender.Unknown;
            // This five-character ID is within the length the setter accepts. The tests below show
            // that eight characters raise InvalidImageException.
            image.PatientID						= "00000";
            image.PatientIsPregnant				= false;
            image.PatientLastName				= "Patient Last Name";
            // The empty string is within the orientation limit of three characters.
            image.PatientOrientation			= "";
            image.PositionerType				= 0;
            image.Projection					= VxProjection.Unknown;
            image.RawImage						= false;
            image.Resolution					= 0;
            // SoftTissueFilter is switched off before its three sub-values are set. With the
            // filter off, a sub-value the setter rejects becomes 0 rather than a filter default,
            // and 0 itself is always kept.
            image.SoftTissueFilter				= false;
            image.SoftTissueFilterTransition	= 0;
            image.SoftTissueFilterSoft			= 0;
            image.SoftTissueFilterBone			= 0;
            image.TreatmentFlags1				= 0;
            image.TreatmentFlags2				= 0;
            image.TreatmentSpatial				= 0;
            image.UL							= 0;
            image.OptimizerDetails				= 0;
            image.OptimizerIntensity			= 0;
            image.OptimizerNoise				= 0;
            image.Spine							= false;
            image.Despeckle_0					= 0;
            image.Despeckle_1					= 0;
            image.Despeckle_2					= 0;
        }
 

        #region ReadTestImage
        /// <summary>
        /// A test on reading of an actual image.
        /// Should not raise any exceptions.
        /// </summary>
        [Test]
        public void ReadRealImage()
        {
            // The path is resolved relative to the test's working directory. Two levels up from
            // the build output is where the Test folder with sample images is expected.
            VxImage image = new VxImage(Path.GetFullPath(@"..\..\Test\0IENKQ00.jif"));
            Assert.IsNotNull(image);            
        }
        #endregion ReadTestImage

        
        #region ReadFromInvalidPath
        /// <summary>
        /// A test reading an image from a bad path.
        /// Should raise a file not found exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.IO.FileNotFoundException))]
        public void InvalidPathToFile()
        {
            // A path that does not exist must raise FileNotFoundException. This keeps a missing
            // file distinct from a file that exists but is rejected.
            VxImage image = new VxImage("Bad Path to File");
        }
        #endregion ReadFromInvalidPath

        
        #region ReadTooShortFilename
        /// <summary>
        /// A test to read a file with an invalid image filename.
        /// Filename is too short.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.IO.FileLoadException))]
        public void ToShortOfImageFilename()
        {
            // The file exists, but its name is shorter than the loader accepts, so
            // FileLoadException is raised instead of an image error. Compare 0IENKQ00.jif, which
            // loads.
            VxImage image = new VxImage(Path.GetFullPath(@"..\..\Test\Test1.jif"));
        }
        #endregion ReadTooShortFilename


        #region ReadInvalidImage
        /// <summary>
        /// A test to read a file that is not a valid image.
        /// Should raise an invalid image exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void InvalidImage()
        {
            // This file exists and has an acceptable name, but its contents are not a valid image,
            // so the loader raises its own InvalidImageException.
            VxImage image = new VxImage(Path.GetFullPath(@"..\..\Test\badtif00.tif"));
        }
        #endregion ReadInvalidImage

        
        #region PatientIDTests
        /// <summary>
        /// Set a Patient ID of length 5.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetPatientIDLengthFive()
        {
            image.PatientID = "01234";
            Assert.AreEqual("01234", image.PatientID);
        }

        
        /// <summary>
        /// Set a Patient ID of length 6.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetPatientIDLengthSix()
        {
            image.PatientID = "012345";
            Assert.AreEqual("012345", image.PatientID);
        }

        
        /// <summary>
        /// Set a Patient ID of length 8.
        /// Should raise an exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void SetPatientIDLengthSeven()
        {
            // Eight characters is over the limit, so the setter throws InvalidImageException
            // rather than truncating. Six characters was accepted above.
            image.PatientID = "01234567";
        }
        #endregion PatientIDTests


        #region PatientLastname
        /// <summary>
        /// Sets the Patient's Last Name to a length 30 = maximum-1
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetPatientLastNameLength30()
        {
            // Thirty characters is below the last-name limit of 31 and is stored unchanged.
            image.PatientLastName = "012345678901234567890123456789";
            Assert.IsTrue(image.PatientLastName.Length == 30);
        }

        
        /// <summary>
        /// Sets the Patient's Last Name to a length 31 = maximum
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetPatientLastNameLength31()
        {
            image.PatientLastName = "0123456789012345678901234567890";
            Assert.IsTrue(image.PatientLastName.Length == 31);
        }

        
        /// <summary>
        /// Sets the Patient's Last Name to a length 32 = maximum+1
        /// Should raise an exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void SetPatientLastNameLength32()
        {
            // Thirty-two characters is one over the limit of 31, so the setter throws and does not
            // shorten the text.
            image.PatientLastName = "01234567890123456789012345678901";
        }
        #endregion PatientLastname

        #region PatientFirstname
        /// <summary>
        /// Sets the Patient's First Name to a length 30 = maximum-1
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetPatientFirstNameLength30()
        {
            image.PatientFirstName = "012345678901234567890123456789";
            Assert.IsTrue(image.PatientFirstName.Length == 30);
        }

        
        /// <summary>
        /// Sets the Patient's First Name to a length 31 = maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetPatientFirstNameLength31()
        {
            image.PatientFirstName = "0123456789012345678901234567890";
            Assert.IsTrue(image.PatientFirstName.Length == 31);
        }

        
        /// <summary>
        /// Sets the Patient's First Name to a length 32 = maximum+1
        /// Should raise an exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void SetPatientFirstNameLength32()
        {
            // The first name has the same limit of 31 as the last name, so 32 characters throws.
            image.PatientFirstName = "01234567890123456789012345678901";
        }
        #endregion PatientFirstname


        #region PatientBirthdate
        /// <summary>
        /// Sets the Patient's birthdate to a valid valud.
        /// </summary>
        [Test]
        public void SetPatientBirthdate()
        {
            image.PatientBirthdate = new DateTime(1980,1,1);
            Assert.AreEqual(new DateTime(1980,1,1), image.PatientBirthdate);
        }
        #endregion PatientBirthdate

        #region Pregnant
        /// <summary>
        /// Sets the Patient is not pregnant.
        /// </summary>
        [Test]
        public void SetPatientIsNotPregnant()
        {
            image.PatientIsPregnant	= false;
            Assert.IsFalse(image.PatientIsPregnant);
        }


        /// <summary>
        /// Sets the Patient is pregnant.
        /// </summary>
        [Test]
        public void SetPatientIsPregnant()
        {
            image.PatientIsPregnant = true;
            Assert.IsTrue(image.PatientIsPregnant);
        }
        
        #endregion Pregnant

        #region PatientOrientation
        /// <summary>
        /// Sets the PatientOrientation to a valid length.
        /// </summary>
        [Test]
        public void PatientorientationLength2()
        {
            image.PatientOrientation = "LF";
            Assert.AreEqual("LF", image.PatientOrientation);
        }

        
        /// <summary>
        /// Sets the PatientOrientation to a valid length.
        /// </summary>
        [Test]
        public void PatientOrientationLength3()
        {
            // Three characters is the longest accepted orientation. The slash counts toward the
            // length.
            image.PatientOrientation = "L/F";
            Assert.AreEqual("L/F", image.PatientOrientation);
        }

        
        /// <summary>
        /// Sets the PatientOrientation to an invalid length.
        /// Should raise an exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void PatientorientationLength4()
        {
            // Four characters is one over the orientation limit, so the setter throws.
            image.PatientOrientation = "0123";
        }
        #endregion PatientOrientation


        #region PatientGender
        /// <summary>
        /// Sets PatientGender to unknown.
        /// </summary>
        [Test]
        public void PatientGenderUnknown()
        {
            image.PatientGender = PatientGender.Unknown;
            Assert.AreEqual(PatientGender.Unknown, image.PatientGender);
        }

        
        /// <summary>
        /// Sets PatientGender to Female.
        /// </summary>
        [Test]
        public void PatientGenderFemale()
        {
            image.PatientGender = PatientGender.Female;
            Assert.AreEqual(PatientGender.Female, image.PatientGender);
        }

        
        /// <summary>
        /// Sets PatientGender to Male.
        /// </summary>
        [Test]
        public void PatientGenderMale()
        {
            image.PatientGender = PatientGender.Male;
            Assert.AreEqual(PatientGender.Male, image.PatientGender);
        }
        #endregion PatientGender


        #region DisplayAsChildTeeth
        /// <summary>
        /// Sets DisplayAsChildTeeth = adult.
        /// </summary>
        [Test]
        public void SetDisplayAsChildTeethAdult()
        {
            image.DisplayAsChildTeeth = false;
            Assert.IsFalse(image.DisplayAsChildTeeth);
        }

        
        /// <summary>
        /// Sets DisplayAsChildTeeth = children.
        /// </summary>
        [Test]
        public void SetDisplayAsChildTeethChild()
        {
            image.DisplayAsChildTeeth = true;
            Assert.IsTrue(image.DisplayAsChildTeeth);
        }
        #endregion DisplayAsChildTeeth


        #region DentistName
        /// <summary>
        /// Sets the length of the dentists name to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetDentistNameLength63()
        {
            image.DentistName = "012345678901234567890123456789012345678901234567890123456789012";
            Assert.IsTrue(image.DentistName.Length == 63);
        }

        
        /// <summary>
        /// Sets the length of the dentists name to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetDentistNameLength64()
        {
            image.DentistName = "0123456789012345678901234567890123456789012345678901234567890123";
            Assert.IsTrue(image.DentistName.Length == 64);
        }

        
        /// <summary>
        /// Sets the length of the dentists name to maximum+1.
        /// Should raise an exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void SetDentistNameLength65()
        {
            // The dentist name allows up to 64 characters, so 65 throws InvalidImageException.
            image.DentistName = "01234567890123456789012345678901234567890123456789012345678901234";
        }
        #endregion DentistName


        #region ImageCaptureDate
        /// <summary>
        /// Sets the ImageCaptureDate to a valid value.
        /// </summary>
        [Test]
        public void ImageCaptureDate()
        {
            image.ImageCaptureDate = new DateTime(2007,1,1,12,40,0);
            Assert.AreEqual(new DateTime(2007,1,1,12,40,0), image.ImageCaptureDate);
        }
        #endregion ImageCaptureDate


        #region ImageProtection
        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_RR_Posterior()
        {
            image.Projection = VxProjection.RR_Posterior;
            Assert.AreEqual(VxProjection.RR_Posterior, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_RR_Incisor()
        {
            image.Projection = VxProjection.RR_Incisor;
            Assert.AreEqual(VxProjection.RR_Incisor, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_LL_Incisor()
        {
            image.Projection = VxProjection.LL_Incisor;
            Assert.AreEqual(VxProjection.LL_Incisor, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Frontal_TMJ()
        {
            image.Projection = VxProjection.Frontal_TMJ;
            Assert.AreEqual(VxProjection.Frontal_TMJ, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Lat_TMJ_Central()
        {
            image.Projection = VxProjection.Lat_TMJ_Central;
            Assert.AreEqual(VxProjection.Lat_TMJ_Central, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Stnd_Panoramic()
        {
            image.Projection = VxProjection.Stnd_Panoramic;
            Assert.AreEqual(VxProjection.Stnd_Panoramic, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Child_Panoramic()
        {
            image.Projection = VxProjection.Child_Panoramic;
            Assert.AreEqual(VxProjection.Child_Panoramic, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Orth_Dentition()
        {
            image.Projection = VxProjection.Orth_Dentition;
            Assert.AreEqual(VxProjection.Orth_Dentition, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Front_Dentition()
        {
            image.Projection = VxProjection.Front_Dentition;
            Assert.AreEqual(VxProjection.Front_Dentition, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Right_Jaw()
        {
            image.Projection = VxProjection.Right_Jaw;
            Assert.AreEqual(VxProjection.Right_Jaw, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Left_Jaw()
        {
            image.Projection = VxProjection.Left_Jaw;
            Assert.AreEqual(VxProjection.Left_Jaw, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Half_Orthogon_RR()
        {
            image.Projection = VxProjection.Half_Orthogon_RR;
            Assert.AreEqual(VxProjection.Half_Orthogon_RR, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Half_orthogon_LL()
        {
            image.Projection = VxProjection.Half_orthogon_LL;
            Assert.AreEqual(VxProjection.Half_orthogon_LL, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Frontal_Sinus()
        {
            image.Projection = VxProjection.Frontal_Sinus;
            Assert.AreEqual(VxProjection.Frontal_Sinus, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Right_Lat_Sinus()
        {
            image.Projection = VxProjection.Right_Lat_Sinus;
            Assert.AreEqual(VxProjection.Right_Lat_Sinus, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Left_Lat_Sinus()
        {
            image.Projection = VxProjection.Left_Lat_Sinus;
            Assert.AreEqual(VxProjection.Left_Lat_Sinus, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Density_Test()
        {
            image.Projection = VxProjection.Density_Test;
            Assert.AreEqual(VxProjection.Density_Test, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Limit_Edge_Path()
        {
            image.Projection = VxProjection.Limit_Edge_Path;
            Assert.AreEqual(VxProjection.Limit_Edge_Path, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_APPA_V()
        {
            image.Projection = VxProjection.Ceph_APPA_V;
            Assert.AreEqual(VxProjection.Ceph_APPA_V, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_APPA_Max()
        {
            image.Projection = VxProjection.Ceph_APPA_Max;
            Assert.AreEqual(VxProjection.Ceph_APPA_Max, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_Max_F0()
        {
            image.Projection = VxProjection.Ceph_LL_Max_F0;
            Assert.AreEqual(VxProjection.Ceph_LL_Max_F0, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_H_F0()
        {
            image.Projection = VxProjection.Ceph_LL_H_F0;
            Assert.AreEqual(VxProjection.Ceph_LL_H_F0, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_F0()
        {
            image.Projection = VxProjection.Ceph_LL_F0;
            Assert.AreEqual(VxProjection.Ceph_LL_F0, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_Max_F1()
        {
            image.Projection = VxProjection.Ceph_LL_Max_F1;
            Assert.AreEqual(VxProjection.Ceph_LL_Max_F1, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_H_F1()
        {
            image.Projection = VxProjection.Ceph_LL_H_F1;
            Assert.AreEqual(VxProjection.Ceph_LL_H_F1, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_F1()
        {
            image.Projection = VxProjection.Ceph_LL_F1;
            Assert.AreEqual(VxProjection.Ceph_LL_F1, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_Max_F2()
        {
            image.Projection = VxProjection.Ceph_LL_Max_F2;
            Assert.AreEqual(VxProjection.Ceph_LL_Max_F2, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_H_F2()
        {
            image.Projection = VxProjection.Ceph_LL_H_F2;
            Assert.AreEqual(VxProjection.Ceph_LL_H_F2, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_F2()
        {
            image.Projection = VxProjection.Ceph_LL_F2;
            Assert.AreEqual(VxProjection.Ceph_LL_F2, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_Max_F3()
        {
            image.Projection = VxProjection.Ceph_LL_Max_F3;
            Assert.AreEqual(VxProjection.Ceph_LL_Max_F3, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_H_F3()
        {
            image.Projection = VxProjection.Ceph_LL_H_F3;
            Assert.AreEqual(VxProjection.Ceph_LL_H_F3, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_F3()
        {
            image.Projection = VxProjection.Ceph_LL_F3;
            Assert.AreEqual(VxProjection.Ceph_LL_F3, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_Max_F4()
        {
            image.Projection = VxProjection.Ceph_LL_Max_F4;
            Assert.AreEqual(VxProjection.Ceph_LL_Max_F4, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_H_F4()
        {
            image.Projection = VxProjection.Ceph_LL_H_F4;
            Assert.AreEqual(VxProjection.Ceph_LL_H_F4, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Ceph_LL_F4()
        {
            image.Projection = VxProjection.Ceph_LL_F4;
            Assert.AreEqual(VxProjection.Ceph_LL_F4, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_XRay_Alignment()
        {
            image.Projection = VxProjection.XRay_Alignment;
            Assert.AreEqual(VxProjection.XRay_Alignment, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_CARPO()
        {
            image.Projection = VxProjection.CARPO;
            Assert.AreEqual(VxProjection.CARPO, image.Projection);
        }


        /// <summary>
        /// Sets the ImageProjection to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageProjection_Unknown()
        {
            image.Projection = VxProjection.Unknown;
            Assert.AreEqual(VxProjection.Unknown, image.Projection);
        }
        #endregion ImageProtection


        #region ExposureVoltage
        /// <summary>
        /// Sets ExposureVoltage to minimum-1.
        /// </summary>
        [Test]
        public void ExposureVoltageBelowMinimum()
        {
            // Out-of-range exposure values do not throw. The stored value becomes 0. Voltage is
            // accepted from 0 to 250.
            image.ExposureVoltage = -1;
            Assert.AreEqual(0, image.ExposureVoltage);
        }

        
        /// <summary>
        /// Sets ExposureVoltage to minimum.
        /// </summary>
        [Test]
        public void ExposureVoltageMinimum()
        {
            image.ExposureVoltage = 0;
            Assert.AreEqual(0, image.ExposureVoltage);
        }

        
        /// <summary>
        /// Sets ExposureVoltage to minimum+1.
        /// </summary>
        [Test]
        public void ExposureVoltageAboveMinimum()
        {
            image.ExposureVoltage = 1;
            Assert.AreEqual(1, image.ExposureVoltage);
        }

        
        /// <summary>
        /// Sets ExposureVoltage to maximum+1.
        /// </summary>
        [Test]
        public void ExposureVoltageAboveMaximum()
        {
            // 251 is one above the maximum of 250, so the value is replaced with 0 rather than
            // clamped to 250.
            image.ExposureVoltage = 251;
            Assert.AreEqual(0, image.ExposureVoltage);
        }

        
        /// <summary>
        /// Sets ExposureVoltage to maximum.
        /// </summary>
        [Test]
        public void ExposureVoltageMaximum()
        {
            image.ExposureVoltage = 250;
            Assert.AreEqual(250, image.ExposureVoltage);
        }
        

        /// <summary>
        /// Sets ExposureVoltage to maximum-1.
        /// </summary>
        [Test]
        public void ExposureVoltageBelowMaximum()
        {
            image.ExposureVoltage = 249;
            Assert.AreEqual(249, image.ExposureVoltage);
        }
        #endregion ExposureVoltage

        #region ExposureCurrent
        /// <summary>
        /// Sets ExposureCurrent to minimum-1.
        /// </summary>
        [Test]
        public void ExposureCurrentBelowMinimum()
        {
            image.ExposureCurrent = -1;
            Assert.AreEqual(0, image.ExposureCurrent);
        }

        
        /// <summary>
        /// Sets ExposureCurrent to minimum.
        /// </summary>
        [Test]
        public void ExposureCurrentMinimum()
        {
            image.ExposureCurrent = 0;
            Assert.AreEqual(0, image.ExposureCurrent);
        }

        
        /// <summary>
        /// Sets ExposureCurrent to minimum+1.
        /// </summary>
        [Test]
        public void ExposureCurrentAboveMinimum()
        {
            image.ExposureCurrent = 1;
            Assert.AreEqual(1, image.ExposureCurrent);
        }
      

        /// <summary>
        /// Sets ExposureCurrent to maximum+1.
        /// </summary>
        [Test]
        public void ExposureCurrentAboveMaximum()
        {
            // Current is accepted from 0 to 150. A value of 151 becomes 0 rather than 150.
            image.ExposureCurrent = 151;
            Assert.AreEqual(0, image.ExposureCurrent);
        }

        
        /// <summary>
        /// Sets ExposureCurrent to maximum.
        /// </summary>
        [Test]
        public void ExposureCurrentMaximum()
        {
            image.ExposureCurrent = 150;
            Assert.AreEqual(150, image.ExposureCurrent);
        }
        

        /// <summary>
        /// Sets ExposureCurrent to maximum-1.
        /// </summary>
        [Test]
        public void ExposureCurrentBelowMaximum()
        {
            image.ExposureCurrent = 149;
            Assert.AreEqual(149, image.ExposureCurrent);
        }
        #endregion ExposureCurrent

        #region ExposureTime
        /// <summary>
        /// Sets ExposureTime to minimum-1.
        /// </summary>
        [Test]
        public void ExposureTimeBelowMinimum()
        {
            image.ExposureTime = -1;
            Assert.AreEqual(0, image.ExposureTime);
        }

        
        /// <summary>
        /// Sets ExposureTime to minimum.
        /// </summary>
        [Test]
        public void ExposureTimeMinimum()
        {
            image.ExposureTime = 0;
            Assert.AreEqual(0, image.ExposureTime);
        }

        
        /// <summary>
        /// Sets ExposureTime to minimum+1.
        /// </summary>
        [Test]
        public void ExposureTimeAboveMinimum()
        {
            image.ExposureTime = 1;
            Assert.AreEqual(1, image.ExposureTime);
        }

        
        /// <summary>
        /// Sets ExposureTime to maximum+1.
        /// </summary>
        [Test]
        public void ExposureTimeAboveMaximum()
        {
            // Time is accepted from 0 to 30000. A value of 30001 becomes 0 rather than 30000.
            image.ExposureTime = 30001;
            Assert.AreEqual(0, image.ExposureTime);
        }
        

        /// <summary>
        /// Sets ExposureTime to maximum
        /// </summary>
        [Test]
        public void ExposureTimeMaximum()
        {
            image.ExposureTime = 30000;
            Assert.AreEqual(30000, image.ExposureTime);
        }


        /// <summary>
        /// Sets ExposureTime to maximum-1.
        /// </summary>
        [Test]
        public void ExposureTimeBelowMaximum()
        {
            image.ExposureTime = 29999;
            Assert.AreEqual(29999, image.ExposureTime);
        }
        #endregion ExposureTime


        #region ExposureDose
        /// <summary>
        /// Tests ExposureDose of 0 since this value is a derived value.
        /// </summary>
        [Test]
        public void ExposureDose()
        {
            // ExposureDose is a derived value, so only 0 is checked here.
            image.ExposureDose = 0;
            Assert.AreEqual(0, image.ExposureDose);
        }
        #endregion ExposureDose


        #region SoftTissueFilter
        /// <summary>
        /// Tests SoftTissueFilter = false (off).
        /// </summary>
        [Test]
        public void SetSoftTissueFilterFalse()
        {
            image.SoftTissueFilter = false;
            Assert.IsFalse(image.SoftTissueFilter);
        }

        
        /// <summary>
        /// Tests SoftTissueFilter = true (on).
        /// </summary>
        [Test]
        public void SetSoftTissueFilter()
        {
            image.SoftTissueFilter = true;
            Assert.IsTrue(image.SoftTissueFilter);
        }
        #endregion SoftTissueFilter


        #region SoftTissueFilterTransition
        /// <summary>
        /// Tests that a SoftTissueFilterTransition of -1
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionBelowZeroSTFOFF()
        {
            // The order of these two lines matters. The fallback for a rejected transition depends
            // on the filter state at the moment the value is set: 0 when the filter is off and 20
            // when it is on.
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = -1;
            Assert.AreEqual(0, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition of -1
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionBelowZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = -1;
            // -1 is outside the range 10 to 50. With the filter on, the setter replaces it with
            // the default of 20.
            Assert.AreEqual(20, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to 0.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionZeroSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 0;
            Assert.AreEqual(0, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to 0.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionZeroSTFON()
        {
            // 0 is kept even with the filter on, although it lies below the minimum of 10. Zero is
            // treated as a special value and not as out of range.
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 0;
            Assert.AreEqual(0, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition of 1
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionAboveZeroSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 1;
            Assert.AreEqual(0, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition of 1
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionAboveZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 1;
            Assert.AreEqual(20, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to minimum-1 = 9
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionBelowMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 9;
            Assert.AreEqual(0, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to minimum-1 = 9
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionBelowMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 9;
            Assert.AreEqual(20, image.SoftTissueFilterTransition);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to minimum = 10
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionMinimumSTFOFF()
        {
            // 10 is the lowest accepted transition, and it is kept whether the filter is on or
            // off.
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 10;
            Assert.AreEqual(10, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to minimum = 10
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 10;
            Assert.AreEqual(10, image.SoftTissueFilterTransition);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to minimum+1 = 11
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionAboveMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 11;
            Assert.AreEqual(11, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to minimum+1 = 11
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionAboveMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 11;
            Assert.AreEqual(11, image.SoftTissueFilterTransition);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to maximum+1 = 51
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionAboveMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
			// 51 is one above the maximum of 50. With the filter off, it becomes 0.
			image.SoftTissueFilterTransition     = 51;
            Assert.AreEqual(0, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to maximum+1 = 51
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionAboveMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 51;
            // 51 is out of range, so with the filter on it falls back to 20.
            Assert.AreEqual(20, image.SoftTissueFilterTransition);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to maximum = 50
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 50;
            Assert.AreEqual(50, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to maximum = 50
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 50;
            Assert.AreEqual(50, image.SoftTissueFilterTransition);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to maximum-1 = 49
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionBelowMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterTransition     = 49;
            Assert.AreEqual(49, image.SoftTissueFilterTransition);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterTransition equal to maximum-1 = 49
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterTransitionBelowMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterTransition     = 49;
            Assert.AreEqual(49, image.SoftTissueFilterTransition);
        }
        #endregion SoftTissueFilterTransition


        #region SoftTissueFilterBone
        /// <summary>
        /// Tests that a SoftTissueFilterBone of -1
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneBelowZeroSTFOFF()
        {
            // Bone follows the same rules as transition, with a range of 10 to 70. A rejected
            // value becomes 0 when the filter is off and 25 when it is on.
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone  = -1;
            Assert.AreEqual(0, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone of -1
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneBelowZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone  = -1;
            // -1 is out of range with the filter on, so the value falls back to 25.
            Assert.AreEqual(25, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to 0.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneZeroSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone  = 0;
            Assert.AreEqual(0, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to 0.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone  = 0;
            // 0 is kept with the filter on, even though it is below the minimum of 10.
            Assert.AreEqual(0, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone of 1
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneAboveZeroSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone  = 1;
            Assert.AreEqual(0, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone of 1
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneAboveZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone  = 1;
            Assert.AreEqual(25, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to minimum-1 = 9
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneBelowMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone  = 9;
            Assert.AreEqual(0, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to minimum-1 = 9
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneBelowMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone  = 9;
            Assert.AreEqual(25, image.SoftTissueFilterBone);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to minimum = 10
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone  = 10;
            Assert.AreEqual(10, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to minimum = 10
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone  = 10;
            Assert.AreEqual(10, image.SoftTissueFilterBone);
        }
        

        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to minimum+1 = 11
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneAboveMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone			 = 11;
            Assert.AreEqual(11, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to minimum+1 = 11
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneAboveMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone			 = 11;
            Assert.AreEqual(11, image.SoftTissueFilterBone);
        }
        
        
        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to maximum+1 = 71
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneAboveMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            // 71 is one above the maximum of 70. With the filter off, it becomes 0.
            image.SoftTissueFilterBone           = 71;
            Assert.AreEqual(0, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to maximum+1 = 71
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneAboveMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone           = 71;
            // 71 is out of range with the filter on, so the value falls back to 25.
            Assert.AreEqual(25, image.SoftTissueFilterBone);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to maximum = 70
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone           = 70;
            Assert.AreEqual(70, image.SoftTissueFilterBone);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to maximum = 70
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone           = 70;
            Assert.AreEqual(70, image.SoftTissueFilterBone);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to maximum-1 = 69
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneBelowMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterBone           = 69;
            Assert.AreEqual(69, image.SoftTissueFilterBone);
        }
      

        /// <summary>
        /// Tests that a SoftTissueFilterBone equal to maximum-1 = 69
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterBoneBelowMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterBone           = 69;
            Assert.AreEqual(69, image.SoftTissueFilterBone);
        }
        #endregion SoftTissueFilterBone


        #region SoftTissueFilterSoft
        /// <summary>
        /// Tests that a SoftTissueFilterSoft of -1
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftBelowZeroSTFOFF()
        {
            // Soft uses a range of 80 to 300. A rejected value becomes 0 when the filter is off
            // and 150 when it is on.
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft   = -1;
            Assert.AreEqual(0, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft of -1
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftBelowZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft   = -1;
            // -1 is out of range with the filter on, so the value falls back to 150.
            Assert.AreEqual(150, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to 0.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftZeroSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft   = 0;
            Assert.AreEqual(0, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to 0.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft   = 0;
            // 0 is kept with the filter on, even though it is below the minimum of 80.
            Assert.AreEqual(0, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft of 1
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftAboveZeroSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft   = 1;
            Assert.AreEqual(0, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft of 1
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftAboveZeroSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft   = 1;
            Assert.AreEqual(150, image.SoftTissueFilterSoft);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to minimum-1 = 79
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftBelowMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft   = 79;
            Assert.AreEqual(0, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to minimum-1 = 79
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftBelowMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft   = 79;
            // 79 is one below the minimum of 80. With the filter on, it becomes 150.
            Assert.AreEqual(150, image.SoftTissueFilterSoft);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to minimum = 80
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft   = 80;
            Assert.AreEqual(80, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to minimum = 80
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft   = 80;
            Assert.AreEqual(80, image.SoftTissueFilterSoft);
        }
        

        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to minimum+1 = 81
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftAboveMinimumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft			 = 81;
            Assert.AreEqual(81, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to minimum+1 = 81
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftAboveMinimumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft			 = 81;
            Assert.AreEqual(81, image.SoftTissueFilterSoft);
        }
        
        
        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to maximum+1 = 301
        /// is not kept while the STF is off.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftAboveMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft			 = 301;
            Assert.AreEqual(0, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to maximum+1 = 301
        /// falls back to the default while the STF is on.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftAboveMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft			 = 301;
            // 301 is one above the maximum of 300. With the filter on, it becomes 150.
            Assert.AreEqual(150, image.SoftTissueFilterSoft);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to maximum = 300
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft			 = 300;
            Assert.AreEqual(300, image.SoftTissueFilterSoft);
        }


        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to maximum = 300
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft			 = 300;
            Assert.AreEqual(300, image.SoftTissueFilterSoft);
        }

        
        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to maximum-1 = 299
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftBelowMaximumSTFOFF()
        {
            image.SoftTissueFilter               = false;
            image.SoftTissueFilterSoft			 = 299;
            Assert.AreEqual(299, image.SoftTissueFilterSoft);
        }
      

        /// <summary>
        /// Tests that a SoftTissueFilterSoft equal to maximum-1 = 299
        /// does NOT raise an exception.
        /// </summary>
        [Test]
        public void SoftTissueFilterSoftBelowMaximumSTFON()
        {
            image.SoftTissueFilter               = true;
            image.SoftTissueFilterSoft			 = 299;
            Assert.AreEqual(299, image.SoftTissueFilterSoft);
        }
        #endregion SoftTissueFilterSoft


        #region PositionerType
        /// <summary>
        /// Sets PositionerType to minimum-1.
        /// </summary>
        [Test]
        public void PositionerTypeBelowMinimum()
        {
            // PositionerType is accepted from 0 to 2. Anything outside that range becomes 0.
            image.PositionerType = -1;
            Assert.AreEqual(0, image.PositionerType);
        }

        
        /// <summary>
        /// Sets PositionerType to minimum.
        /// </summary>
        [Test]
        public void PositionerTypeZero()
        {
            image.PositionerType = 0;
            Assert.AreEqual(0, image.PositionerType);
        }

        
        /// <summary>
        /// Sets PositionerType to minimum+1.
        /// </summary>
        [Test]
        public void PositionerTypeOne()
        {
            image.PositionerType = 1;
            Assert.AreEqual(1, image.PositionerType);
        }
        

        /// <summary>
        /// Sets PositionerType to maximum.
        /// </summary>
        [Test]
        public void PositionerTypeTwo()
        {
            image.PositionerType = 2;
            Assert.AreEqual(2, image.PositionerType);
        }


        /// <summary>
        /// Sets PositionerType to maximum+1.
        /// </summary>
        [Test]
        public void PositionerTypeAboveMaximum()
        {
            // 3 is one above the maximum of 2, so it falls back to 0.
            image.PositionerType = 3;
            Assert.AreEqual(0, image.PositionerType);
        }
        #endregion PositionerType


        #region Laterality
        /// <summary>
        /// Sets Laterality to minimum-1.
        /// </summary>
        [Test]
        public void LateralityBelowMinimum()
        {
            // Laterality is accepted from 0 to 3. Anything outside that range becomes 0.
            image.Laterality = -1;
            Assert.AreEqual(0, image.Laterality);
        }

        
        /// <summary>
        /// Sets Laterality to minimum.
        /// </summary>
        [Test]
        public void LateralityZero()
        {
            image.Laterality = 0;
            Assert.AreEqual(0, image.Laterality);
        }

        
        /// <summary>
        /// Sets Laterality to minimum+1.
        /// </summary>
        [Test]
        public void LateralityOne()
        {
            image.Laterality = 1;
            Assert.AreEqual(1, image.Laterality);
        }
        

        /// <summary>
        /// Sets Laterality to maximum-1.
        /// </summary>
        [Test]
        public void LateralityTwo()
        {
            image.Laterality = 2;
            Assert.AreEqual(2, image.Laterality);
        }


        /// <summary>
        /// Sets Laterality to maximum.
        /// </summary>
        [Test]
        public void LateralityThree()
        {
            image.Laterality = 3;
            Assert.AreEqual(3, image.Laterality);
        }


        /// <summary>
        /// Sets Laterality to maximum+1.
        /// </summary>
        [Test]
        public void LateralityAboveMaximum()
        {
            image.Laterality = 4;
            Assert.AreEqual(0, image.Laterality);
        }
        #endregion Laterality


        #region AdultTeeth
        /// <summary>
        /// Tests AdultTeeth tooth of index 4 = LL
        /// </summary>
        [Test]
        public void AdultTeeth()
        {
            // Tooth index 4 with the second argument false yields the text "LL".
            image.Teeth = new VxTeeth(4,false);
            Assert.AreEqual("LL", image.Teeth.Teeth);
        }
        #endregion


        #region OptimizerIntensity
        /// <summary>
        /// Sets OptimizerIntensity to minimum-1.
        /// </summary>
        [Test]
        public void OptimizerIntensityBelowMinimum()
        {
            // The three optimizer settings are each accepted from 0 to 100. Anything outside that
            // range becomes 0.
            image.OptimizerIntensity = -1;
            Assert.AreEqual(0, image.OptimizerIntensity);
        }

        
        /// <summary>
        /// Sets OptimizerIntensity to minimum.
        /// </summary>
        [Test]
        public void OptimizerIntensityMinimum()
        {
            image.OptimizerIntensity = 0;
            Assert.AreEqual(0, image.OptimizerIntensity);
        }

        
        /// <summary>
        /// Sets OptimizerIntensity to minimum+1.
        /// </summary>
        [Test]
        public void OptimizerIntensityAboveMinimum()
        {
            image.OptimizerIntensity = 1;
            Assert.AreEqual(1, image.OptimizerIntensity);
        }
      

        /// <summary>
        /// Sets OptimizerIntensity to maximum+1.
        /// </summary>
        [Test]
        public void OptimizerIntensityAboveMaximum()
        {
            image.OptimizerIntensity = 101;
            Assert.AreEqual(0, image.OptimizerIntensity);
        }

        
        /// <summary>
        /// Sets OptimizerIntensity to maximum.
        /// </summary>
        [Test]
        public void OptimizerIntensityMaximum()
        {
            image.OptimizerIntensity = 100;
            Assert.AreEqual(100, image.OptimizerIntensity);
        }
        

        /// <summary>
        /// Sets OptimizerIntensity to maximum-1.
        /// </summary>
        [Test]
        public void OptimizerIntensityBelowMaximum()
        {
            image.OptimizerIntensity = 99;
            Assert.AreEqual(99, image.OptimizerIntensity);
        }
        #endregion OptimizerIntensity


        #region OptimizerDetails
        /// <summary>
        /// Sets OptimizerDetails to minimum-1.
        /// </summary>
        [Test]
        public void OptimizerDetailsBelowMinimum()
        {
            image.OptimizerDetails = -1;
            Assert.AreEqual(0, image.OptimizerDetails);
        }

        
        /// <summary>
        /// Sets OptimizerDetails to minimum.
        /// </summary>
        [Test]
        public void OptimizerDetailsMinimum()
        {
            image.OptimizerDetails = 0;
            Assert.AreEqual(0, image.OptimizerDetails);
        }

        
        /// <summary>
        /// Sets OptimizerDetails to minimum+1.
        /// </summary>
        [Test]
        public void OptimizerDetailsAboveMinimum()
        {
            image.OptimizerDetails = 1;
            Assert.AreEqual(1, image.OptimizerDetails);
        }
        

        /// <summary>
        /// Sets OptimizerDetails to maximum+1.
        /// </summary>
        [Test]
        public void OptimizerDetailsAboveMaximum()
        {
            image.OptimizerDetails = 101;
            Assert.AreEqual(0, image.OptimizerDetails);
        }

        
        /// <summary>
        /// Sets OptimizerDetails to maximum.
        /// </summary>
        [Test]
        public void OptimizerDetailsMaximum()
        {
            image.OptimizerDetails = 100;
            Assert.AreEqual(100, image.OptimizerDetails);
        }
        

        /// <summary>
        /// Sets OptimizerDetails to maximum-1.
        /// </summary>
        [Test]
        public void OptimizerDetailsBelowMaximum()
        {
            image.OptimizerDetails = 99;
            Assert.AreEqual(99, image.OptimizerDetails);
        }
        #endregion OptimizerDetails


        #region OptimizerNoise
        /// <summary>
        /// Sets OptimizerNoise to minimum-1.
        /// </summary>
        [Test]
        public void OptimizerNoiseBelowMinimum()
        {
            image.OptimizerNoise = -1;
            Assert.AreEqual(0, image.OptimizerNoise);
        }

        
        /// <summary>
        /// Sets OptimizerNoise to minimum.
        /// </summary>
        [Test]
        public void OptimizerNoiseMinimum()
        {
            image.OptimizerNoise = 0;
            Assert.AreEqual(0, image.OptimizerNoise);
        }

        
        /// <summary>
        /// Sets OptimizerNoise to minimum+1.
        /// </summary>
        [Test]
        public void OptimizerNoiseAboveMinimum()
        {
            image.OptimizerNoise = 1;
            Assert.AreEqual(1, image.OptimizerNoise);
        }
        

        /// <summary>
        /// Sets OptimizerNoise to maximum+1.
        /// </summary>
        [Test]
        public void OptimizerNoiseAboveMaximum()
        {
            image.OptimizerNoise = 101;
            Assert.AreEqual(0, image.OptimizerNoise);
        }

        
        /// <summary>
        /// Sets OptimizerNoise to maximum.
        /// </summary>
        [Test]
        public void OptimizerNoiseMaximum()
        {
            image.OptimizerNoise = 100;
            Assert.AreEqual(100, image.OptimizerNoise);
        }
        

        /// <summary>
        /// Sets OptimizerNoise to maximum-1.
        /// </summary>
        [Test]
        public void OptimizerNoiseBelowMaximum()
        {
            image.OptimizerNoise = 99;
            Assert.AreEqual(99, image.OptimizerNoise);
        }
        #endregion OptimizerNoise


        #region Despeckle_0
        /// <summary>
        /// Sets Despeckle_0 to minimum-1.
        /// </summary>
        [Test]
        public void Despeckle_0BelowMinimum()
        {
            // Each despeckle setting is accepted from 0 to 14. A value of 15 or -1 becomes 0.
            image.Despeckle_0 = -1;
            Assert.AreEqual(0, image.Despeckle_0);
        }

        
        /// <summary>
        /// Sets Despeckle_0 to minimum.
        /// </summary>
        [Test]
        public void Despeckle_0Minimum()
        {
            image.Despeckle_0 = 0;
            Assert.AreEqual(0, image.Despeckle_0);
        }

        
        /// <summary>
        /// Sets Despeckle_0 to minimum+1.
        /// </summary>
        [Test]
        public void Despeckle_0AboveMinimum()
        {
            image.Despeckle_0 = 1;
            Assert.AreEqual(1, image.Despeckle_0);
        }
        

        /// <summary>
        /// Sets Despeckle_0 to maximum+1.
        /// </summary>
        [Test]
        public void Despeckle_0AboveMaximum()
        {
            image.Despeckle_0 = 15;
            Assert.AreEqual(0, image.Despeckle_0);
        }

        
        /// <summary>
        /// Sets Despeckle_0 to maximum.
        /// </summary>
        [Test]
        public void Despeckle_0Maximum()
        {
            image.Despeckle_0 = 14;
            Assert.AreEqual(14, image.Despeckle_0);
        }
        

        /// <summary>
        /// Sets Despeckle_0 to maximum-1.
        /// </summary>
        [Test]
        public void Despeckle_0BelowMaximum()
        {
            image.Despeckle_0 = 13;
            Assert.AreEqual(13, image.Despeckle_0);
        }
        #endregion Despeckle_0


        #region Despeckle_1
        /// <summary>
        /// Sets Despeckle_1 to minimum-1.
        /// </summary>
        [Test]
        public void Despeckle_1BelowMinimum()
        {
            image.Despeckle_1 = -1;
            Assert.AreEqual(0, image.Despeckle_1);
        }

        
        /// <summary>
        /// Sets Despeckle_1 to minimum.
        /// </summary>
        [Test]
        public void Despeckle_1Minimum()
        {
            image.Despeckle_1 = 0;
            Assert.AreEqual(0, image.Despeckle_1);
        }

        
        /// <summary>
        /// Sets Despeckle_1 to minimum+1.
        /// </summary>
        [Test]
        public void Despeckle_1AboveMinimum()
        {
            image.Despeckle_1 = 1;
            Assert.AreEqual(1, image.Despeckle_1);
        }
        

        /// <summary>
        /// Sets Despeckle_1 to maximum+1.
        /// </summary>
        [Test]
        public void Despeckle_1AboveMaximum()
        {
            image.Despeckle_1 = 15;
            Assert.AreEqual(0, image.Despeckle_1);
        }

        
        /// <summary>
        /// Sets Despeckle_1 to maximum.
        /// </summary>
        [Test]
        public void Despeckle_1Maximum()
        {
            image.Despeckle_1 = 14;
            Assert.AreEqual(14, image.Despeckle_1);
        }
        

        /// <summary>
        /// Sets Despeckle_1 to maximum-1.
        /// </summary>
        [Test]
        public void Despeckle_1BelowMaximum()
        {
            image.Despeckle_1 = 13;
            Assert.AreEqual(13, image.Despeckle_1);
        }
        #endregion Despeckle_1


        #region Despeckle_2
        /// <summary>
        /// Sets Despeckle_2 to minimum-1.
        /// </summary>
        [Test]
        public void Despeckle_2BelowMinimum()
        {
            image.Despeckle_2 = -1;
            Assert.AreEqual(0, image.Despeckle_2);
        }

        
        /// <summary>
        /// Sets Despeckle_2 to minimum.
        /// </summary>
        [Test]
        public void Despeckle_2Minimum()
        {
            image.Despeckle_2 = 0;
            Assert.AreEqual(0, image.Despeckle_2);
        }

        
        /// <summary>
        /// Sets Despeckle_2 to minimum+1.
        /// </summary>
        [Test]
        public void Despeckle_2AboveMinimum()
        {
            image.Despeckle_2 = 1;
            Assert.AreEqual(1, image.Despeckle_2);
        }
        

        /// <summary>
        /// Sets Despeckle_2 to maximum+1.
        /// </summary>
        [Test]
        public void Despeckle_2AboveMaximum()
        {
            image.Despeckle_2 = 15;
            Assert.AreEqual(0, image.Despeckle_2);
        }

        
        /// <summary>
        /// Sets Despeckle_2 to maximum.
        /// </summary>
        [Test]
        public void Despeckle_2Maximum()
        {
            image.Despeckle_2 = 14;
            Assert.AreEqual(14, image.Despeckle_2);
        }
        

        /// <summary>
        /// Sets Despeckle_2 to maximum-1.
        /// </summary>
        [Test]
        public void Despeckle_2BelowMaximum()
        {
            image.Despeckle_2 = 13;
            Assert.AreEqual(13, image.Despeckle_2);
        }
        #endregion Despeckle_2


        #region Spine
        /// <summary>
        /// Sets Spine=false (off).
        /// </summary>
        [Test]
        public void SetSpineFalse()
        {
            image.Spine = false;
            Assert.IsFalse(image.Spine);
        }

        
        /// <summary>
        /// Sets Spine=true (on).
        /// </summary>
        [Test]
        public void SetSpineTrue()
        {
            image.Spine = true;
            Assert.IsTrue(image.Spine);
        }
        #endregion Spine


        #region ImageNotes
        /// <summary>
        /// Sets the length of the notes to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetNotesLength199()
        {
            image.ImageNotes = "0123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678";
            Assert.IsTrue(image.ImageNotes.Length == 199);
        }

        
        /// <summary>
        /// Sets the length of the notes to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void SetNotesLength200()
        {
            image.ImageNotes = "01234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789";
            Assert.IsTrue(image.ImageNotes.Length == 200);
        }

        
        /// <summary>
        /// Sets the length of the notes to maximum+1.
        /// Should raise an exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(DraleNor.InvalidImageException))]
        public void SetNotesLength201()
        {
            // Notes allow up to 200 characters, so 201 throws. Over-long text always raises an
            // exception, whereas out-of-range numbers are replaced with a fallback value.
            image.ImageNotes = "012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890";
        }
        #endregion ImageNotes


        #region TreatmentFlags
        /// <summary>
        /// Sets TreatmentFlags1 = 0.
        /// </summary>
        [Test]
        public void TreatmentFlags1()
        {
            image.TreatmentFlags1 = 0;
            Assert.AreEqual(0, image.TreatmentFlags1);
        }


        /// <summary>
        /// Sets TreatmentFlags2 = 0.
        /// </summary>
        [Test]
        public void TreatmentFlags2()
        {
            image.TreatmentFlags2 = 0;
            Assert.AreEqual(0, image.TreatmentFlags2);
        }


        /// <summary>
        /// Sets TreatmentSpatial = 0.
        /// </summary>
        [Test]
        public void TreatmentSpatial()
        {
            image.TreatmentSpatial = 0;
            Assert.AreEqual(0, image.TreatmentSpatial);
        }
        #endregion TreatmentFlags


        #region Brightness
        /// <summary>
        /// Sets Brightness to minimum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void BrightnessBelowMinimum()
        {
            // Brightness is accepted from -50 to 50. -51 falls back to 0, the middle of the range,
            // not to the nearest limit.
            image.Brightness = -51;
            Assert.AreEqual(0, image.Brightness);
        }

        
        /// <summary>
        /// Sets Brightness to minimum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void BrightnessMinimum()
        {
            image.Brightness = -50;
            Assert.AreEqual(-50, image.Brightness);
        }

        
        /// <summary>
        /// Sets Brightness to minimum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void BrightnessAboveMinimum()
        {
            image.Brightness = -49;
            Assert.AreEqual(-49, image.Brightness);
        }
        

        /// <summary>
        /// Sets Brightness to maximum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void BrightnessAboveMaximum()
        {
            // 51 is one above the maximum, so it falls back to 0 rather than 50.
            image.Brightness = 51;
            Assert.AreEqual(0, image.Brightness);
        }

        
        /// <summary>
        /// Sets Brightness to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void BrightnessMaximum()
        {
            image.Brightness = 50;
            Assert.AreEqual(50, image.Brightness);
        }


        /// <summary>
        /// Sets Brightness to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void BrightnessBelowMaximum()
        {
            image.Brightness = 49;
            Assert.AreEqual(49, image.Brightness);
        }
        #endregion Brightness


        #region Contrast
        /// <summary>
        /// Sets Contrast to minimum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ContrastBelowMinimum()
        {
            // Contrast is accepted from 40 to 250. Out-of-range values become 100, so 39 becomes
            // 100 and not 40.
            image.Contrast = 39;
            Assert.AreEqual(100, image.Contrast);
        }

        
        /// <summary>
        /// Sets Contrast to minimum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ContrastMinimum()
        {
            image.Contrast = 40;
            Assert.AreEqual(40, image.Contrast);
        }

        
        /// <summary>
        /// Sets Contrast to minimum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ContrastAboveMinimum()
        {
            image.Contrast = 41;
            Assert.AreEqual(41, image.Contrast);
        }
        

        /// <summary>
        /// Sets Contrast to maximum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ContrastAboveMaximum()
        {
            // 251 is above the maximum of 250, so it also becomes 100.
            image.Contrast = 251;
            Assert.AreEqual(100, image.Contrast);
        }

        
        /// <summary>
        /// Sets Contrast to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ContrastMaximum()
        {
            image.Contrast = 250;
            Assert.AreEqual(250, image.Contrast);
        }


        /// <summary>
        /// Sets Contrast to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ContrastBelowMaximum()
        {
            image.Contrast = 249;
            Assert.AreEqual(249, image.Contrast);
        }
        #endregion ContrastTests


        #region ImageType
        /// <summary>
        /// Sets the ImageType to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageType_Unassigned()
        {
            image.ImageType = VxImageType.Unassigned;
            Assert.AreEqual(VxImageType.Unassigned, image.ImageType);
        }


        /// <summary>
        /// Sets the ImageType to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageType_Unassigned_XRay()
        {
            image.ImageType = VxImageType.Unassigned_XRay;
            Assert.AreEqual(VxImageType.Unassigned_XRay, image.ImageType);
        }


        /// <summary>
        /// Sets the ImageType to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageType_Unassigned_Color()
        {
            image.ImageType = VxImageType.Unassigned_Color;
            Assert.AreEqual(VxImageType.Unassigned_Color, image.ImageType);
        }


        /// <summary>
        /// Sets the ImageType to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageType_Intraoral()
        {
            image.ImageType = VxImageType.Intraoral;
            Assert.AreEqual(VxImageType.Intraoral, image.ImageType);
        }


        /// <summary>
        /// Sets the ImageType to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageType_Panoramic()
        {
            image.ImageType = VxImageType.Panoramic;
            Assert.AreEqual(VxImageType.Panoramic, image.ImageType);
        }


        /// <summary>
        /// Sets the ImageType to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageType_Ceph()
        {
            image.ImageType = VxImageType.Ceph;
            Assert.AreEqual(VxImageType.Ceph, image.ImageType);
        }
        #endregion ImageType


        #region ImageType7FileFormat
        /// <summary>
        /// Sets FileFormat to unknown.
        /// </summary>
        [Test]
        public void ImageFileFormat_Unknown()
        {
            image.FileFormat = VxFileFormat.Unknown;
            Assert.AreEqual(VxFileFormat.Unknown, image.FileFormat);
        }


        /// <summary>
        /// Sets FileFormat to TIF.
        /// </summary>
        [Test]
        public void ImageFileFormat_TIF()
        {
            image.FileFormat = VxFileFormat.TIF;
            Assert.AreEqual(VxFileFormat.TIF, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to compressed TIF.
        /// </summary>
        [Test]
        public void ImageFileFormat_TIFcompressed()
        {
            image.FileFormat = VxFileFormat.TIFcompressed;
            Assert.AreEqual(VxFileFormat.TIFcompressed, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to jpg with jfif header - quality 100.
        /// </summary>
        [Test]
        public void ImageFileFormat_JFIF100()
        {
            image.FileFormat = VxFileFormat.JFIF100;
            Assert.AreEqual(VxFileFormat.JFIF100, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to jpg with jfif header - quality 75.
        /// </summary>
        [Test]
        public void ImageFileFormat_JFIF75()
        {
            image.FileFormat = VxFileFormat.JFIF75;
            Assert.AreEqual(VxFileFormat.JFIF75, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to jpg with jfif header - quality 50.
        /// </summary>
        [Test]
        public void ImageFileFormat_JFIF50()
        {
            image.FileFormat = VxFileFormat.JFIF50;
            Assert.AreEqual(VxFileFormat.JFIF50, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to jpg - quality 100.
        /// </summary>
        [Test]
        public void ImageFileFormat_JPG100()
        {
            image.FileFormat = VxFileFormat.JPG100;
            Assert.AreEqual(VxFileFormat.JPG100, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to jpg - quality 75.
        /// </summary>
        [Test]
        public void ImageFileFormat_JPG75()
        {
            image.FileFormat = VxFileFormat.JPG75;
            Assert.AreEqual(VxFileFormat.JPG75, image.FileFormat);
        }

        
        /// <summary>
        /// Sets FileFormat to jpg - quality 50.
        /// </summary>
        [Test]
        public void ImageFileFormat_JPG50()
        {
            image.FileFormat = VxFileFormat.JPG50;
            Assert.AreEqual(VxFileFormat.JPG50, image.FileFormat);
        }
        #endregion ImageType


        #region Resolution
        /// <summary>
        /// Sets Resolution.
        /// (a derived value) must be 0.
        /// </summary>
        [Test]
        public void Resolution()
        {
            // Resolution is a derived value, so only 0 is checked here.
            image.Resolution = 0;
            Assert.AreEqual(0, image.Resolution);
        }
        #endregion Resolution


        #region GammaTests
        /// <summary>
        /// Sets Gamma to minimum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void GammaBelowMinimum()
        {
            // Gamma is accepted from 20 to 200. Out-of-range values become 100, so 19 becomes 100.
            image.Gamma = 19;
            Assert.AreEqual(100, image.Gamma);
        }

        
        /// <summary>
        /// Sets Gamma to minimum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void GammaMinimum()
        {
            image.Gamma = 20;
            Assert.AreEqual(20, image.Gamma);
        }

        
        /// <summary>
        /// Sets Gamma to minimum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void GammaAboveMinimum()
        {
            image.Gamma = 21;
            Assert.AreEqual(21, image.Gamma);
        }
        

        /// <summary>
        /// Sets Gamma to maximum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void GammaAboveMaximum()
        {
            // 201 is above the maximum of 200, so it becomes 100.
            image.Gamma = 201;
            Assert.AreEqual(100, image.Gamma);
        }

        
        /// <summary>
        /// Sets Gamma to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void GammaMaximum()
        {
            image.Gamma = 200;
            Assert.AreEqual(200, image.Gamma);
        }


        /// <summary>
        /// Sets Gamma to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void GammaBelowMaximum()
        {
            image.Gamma = 199;
            Assert.AreEqual(199, image.Gamma);
        }
        #endregion GammaTests


        #region ImageProcessingParameters
        /// <summary>
        /// Sets UL = 0.
        /// </summary>
        [Test]
        public void UL()
        {
            image.UL = 0;
            Assert.AreEqual(0, image.UL);
        }


        /// <summary>
        /// Sets LL = 0.
        /// </summary>
        [Test]
        public void LL()
        {
            image.LL = 0;
            Assert.AreEqual(0, image.LL);
        }
        #endregion ImageProcessingParameters


        #region RawImage
        /// <summary>
        /// Sets RawImage = false (off).
        /// </summary>
        [Test]
        public void SetRawImageFalse()
        {
            image.RawImage = false;
            Assert.IsFalse(image.RawImage);
        }

        
        /// <summary>
        /// Sets RawImage = true (on).
        /// </summary>
        [Test]
        public void SetRawImage()
        {
            image.RawImage = true;
            Assert.IsTrue(image.RawImage);
        }
        #endregion RawImage


        #region MagnificationFactor
        /// <summary>
        /// Sets MagnificationFactor to minimum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void MagnificationFactorBelowMinimum()
        {
            // Magnification is accepted from 40 to 200. Out-of-range values become 100.
            image.MagnificationFactor = 39;
            Assert.AreEqual(100, image.MagnificationFactor);
        }

        
        /// <summary>
        /// Sets MagnificationFactor to minimum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void MagnificationFactorMinimum()
        {
            image.MagnificationFactor = 40;
            Assert.AreEqual(40, image.MagnificationFactor);
        }

        
        /// <summary>
        /// Sets MagnificationFactor to minimum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void MagnificationFactorAboveMinimum()
        {
            image.MagnificationFactor = 41;
            Assert.AreEqual(41, image.MagnificationFactor);
        }
        

        /// <summary>
        /// Sets MagnificationFactor to maximum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void MagnificationFactorAboveMaximum()
        {
            image.MagnificationFactor = 201;
            Assert.AreEqual(100, image.MagnificationFactor);
        }

        
        /// <summary>
        /// Sets MagnificationFactor to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void MagnificationFactorMaximum()
        {
            image.MagnificationFactor = 200;
            Assert.AreEqual(200, image.MagnificationFactor);
        }


        /// <summary>
        /// Sets MagnificationFactor to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void MagnificationFactorBelowMaximum()
        {
            image.MagnificationFactor = 199;
            Assert.AreEqual(199, image.MagnificationFactor);
        }
        #endregion MagnificationFactor


        #region HistogramDistribution
        /// <summary>
        /// Sets HistogramDistribution to minimum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void HistogramDistributionBelowMinimum()
        {
            // Histogram distribution is accepted from 0 to 100. Out-of-range values become 100,
            // the top of the range. A value of -1 therefore also reads back as 100.
            image.HistogramDistribution = -1;
            Assert.AreEqual(100, image.HistogramDistribution);
        }

        
        /// <summary>
        /// Sets HistogramDistribution to minimum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void HistogramDistributionMinimum()
        {
            image.HistogramDistribution = 0;
            Assert.AreEqual(0, image.HistogramDistribution);
        }

        
        /// <summary>
        /// Sets HistogramDistribution to minimum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void HistogramDistributionAboveMinimum()
        {
            image.HistogramDistribution = 1;
            Assert.AreEqual(1, image.HistogramDistribution);
        }
        

        /// <summary>
        /// Sets HistogramDistribution to maximum+1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void HistogramDistributionAboveMaximum()
        {
            // 101 becomes 100. This matches the result of setting the maximum directly, so these
            // two cases cannot be told apart by the value read back.
            image.HistogramDistribution = 101;
            Assert.AreEqual(100, image.HistogramDistribution);
        }

        
        /// <summary>
        /// Sets HistogramDistribution to maximum.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void HistogramDistributionMaximum()
        {
            image.HistogramDistribution = 100;
            Assert.AreEqual(100, image.HistogramDistribution);
        }


        /// <summary>
        /// Sets HistogramDistribution to maximum-1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void HistogramDistributionBelowMaximum()
        {
            image.HistogramDistribution = 99;
            Assert.AreEqual(99, image.HistogramDistribution);
        }
        #endregion HistogramDistribution


        #region ImageSource
        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Unknown()
        {
            image.ImageSource = VxImageSource.Unknown;
            Assert.AreEqual(VxImageSource.Unknown, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDS2()
        {
            image.ImageSource = VxImageSource.Visualix_CCDS2;
            Assert.AreEqual(VxImageSource.Visualix_CCDS2, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDS3()
        {
            image.ImageSource = VxImageSource.Visualix_CCDS3;
            Assert.AreEqual(VxImageSource.Visualix_CCDS3, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDSL3()
        {
            image.ImageSource = VxImageSource.Visualix_CCDSL3;
            Assert.AreEqual(VxImageSource.Visualix_CCDSL3, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDS3b()
        {
            image.ImageSource = VxImageSource.Visualix_CCDS3b;
            Assert.AreEqual(VxImageSource.Visualix_CCDS3b, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDSL3b()
        {
            image.ImageSource = VxImageSource.Visualix_CCDSL3b;
            Assert.AreEqual(VxImageSource.Visualix_CCDSL3b, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDL3_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDL3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDL3_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDLL3_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDLL3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDLL3_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDL3b_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDL3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDL3b_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDLL3b_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDLL3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDLL3b_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDH3_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDH3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDH3_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDHL3_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDHL3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDHL3_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDH3b_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDH3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDH3b_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_CCDHL3b_HDI()
        {
            image.ImageSource = VxImageSource.Visualix_CCDHL3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDHL3b_HDI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_NoSensor()
        {
            image.ImageSource = VxImageSource.Visualix_NoSensor;
            Assert.AreEqual(VxImageSource.Visualix_NoSensor, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_FG()
        {
            image.ImageSource = VxImageSource.Visualix_FG;
            Assert.AreEqual(VxImageSource.Visualix_FG, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Orthoralix_DPI()
        {
            image.ImageSource = VxImageSource.Orthoralix_DPI;
            Assert.AreEqual(VxImageSource.Orthoralix_DPI, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Orthoralix_DDE()
        {
            image.ImageSource = VxImageSource.Orthoralix_DDE;
            Assert.AreEqual(VxImageSource.Orthoralix_DDE, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Orthoralix_DDE_2_Tiles()
        {
            image.ImageSource = VxImageSource.Orthoralix_DDE_2_Tiles;
            Assert.AreEqual(VxImageSource.Orthoralix_DDE_2_Tiles, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Orthoralix_DDE_3_Tiles()
        {
            image.ImageSource = VxImageSource.Orthoralix_DDE_3_Tiles;
            Assert.AreEqual(VxImageSource.Orthoralix_DDE_3_Tiles, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix()
        {
            image.ImageSource = VxImageSource.Denoptix;
            Assert.AreEqual(VxImageSource.Denoptix, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Intraoral_0()
        {
            image.ImageSource = VxImageSource.Denoptix_Intraoral_0;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_0, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Intraoral_1()
        {
            image.ImageSource = VxImageSource.Denoptix_Intraoral_1;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_1, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Intraoral_2()
        {
            image.ImageSource = VxImageSource.Denoptix_Intraoral_2;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_2, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Intraoral_3()
        {
            image.ImageSource = VxImageSource.Denoptix_Intraoral_3;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_3, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Intraoral_4()
        {
            image.ImageSource = VxImageSource.Denoptix_Intraoral_4;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_4, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denopix_Pano()
        {
            image.ImageSource = VxImageSource.Denopix_Pano;
            Assert.AreEqual(VxImageSource.Denopix_Pano, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Ceph_178x238()
        {
            image.ImageSource = VxImageSource.Denoptix_Ceph_178x238;
            Assert.AreEqual(VxImageSource.Denoptix_Ceph_178x238, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Ceph_8x10()
        {
            image.ImageSource = VxImageSource.Denoptix_Ceph_8x10;
            Assert.AreEqual(VxImageSource.Denoptix_Ceph_8x10, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Intraoral()
        {
            image.ImageSource = VxImageSource.Denoptix_Intraoral;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Denoptix_Ceph()
        {
            image.ImageSource = VxImageSource.Denoptix_Ceph;
            Assert.AreEqual(VxImageSource.Denoptix_Ceph, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Visualix_eHD()
        {
            image.ImageSource = VxImageSource.Visualix_eHD;
            Assert.AreEqual(VxImageSource.Visualix_eHD, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_GXS700()
        {
            image.ImageSource = VxImageSource.GXS700;
            Assert.AreEqual(VxImageSource.GXS700, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_DenoptixQS()
        {
            image.ImageSource = VxImageSource.DenoptixQS;
            Assert.AreEqual(VxImageSource.DenoptixQS, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_DenoptixQS_Intraoral()
        {
            image.ImageSource = VxImageSource.DenoptixQS_Intraoral;
            Assert.AreEqual(VxImageSource.DenoptixQS_Intraoral, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_DenoptixQS_Pan()
        {
            image.ImageSource = VxImageSource.DenoptixQS_Pan;
            Assert.AreEqual(VxImageSource.DenoptixQS_Pan, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_DenoptixQS_Ceph()
        {
            image.ImageSource = VxImageSource.DenoptixQS_Ceph;
            Assert.AreEqual(VxImageSource.DenoptixQS_Ceph, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_DigeXam()
        {
            image.ImageSource = VxImageSource.DigeXam;
            Assert.AreEqual(VxImageSource.DigeXam, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_CaldavoCamera()
        {
            image.ImageSource = VxImageSource.CaldavoCamera;
            Assert.AreEqual(VxImageSource.CaldavoCamera, image.ImageSource);
        }


        /// <summary>
        /// Sets the ImageSource to a valid value.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void ImageSource_Twain()
        {
            image.ImageSource = VxImageSource.Twain;
            Assert.AreEqual(VxImageSource.Twain, image.ImageSource);
        }
        #endregion ImageSource


        #region CRC
        /// <summary>
        /// Sets CRC =minimum.
        /// </summary>
        [Test]
        public void CRC()
        {
            image.CRC = 0;
            Assert.AreEqual(0, image.CRC);
        }
        #endregion ImageType


        #region ImageFileName
        /// <summary>
        /// Sets the ImageFileName.
        /// </summary>
        [Test]
        public void ImageFileName()
        {
            image.ImageFileName = "Test FileName";
            Assert.AreEqual
            ("Test FileName", image.ImageFileName);
        }
        #endregion ImageFileName


        #region IsRealXray
        /// <summary>
        /// Tests real xray test on Visualix_CCDS2.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDS2()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDS2;
            Assert.AreEqual(VxImageSource.Visualix_CCDS2, image.ImageSource);
            // IsRealXray is derived from ImageSource. It is true here even though Init set it to
            // false, so setting the source overrides the stored flag.
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDS3.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDS3()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDS3;
            Assert.AreEqual(VxImageSource.Visualix_CCDS3, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDSL3.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDSL3()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDSL3;
            Assert.AreEqual(VxImageSource.Visualix_CCDSL3, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDS3b.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDS3b()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDS3b;
            Assert.AreEqual(VxImageSource.Visualix_CCDS3b, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDSL3b.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDSL3b()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDSL3b;
            Assert.AreEqual(VxImageSource.Visualix_CCDSL3b, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDL3_HDI
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDL3_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDL3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDL3_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDLL3_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDLL3_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDLL3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDLL3_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDL3b_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDL3b_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDL3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDL3b_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDLL3b_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDLL3b_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDLL3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDLL3b_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDH3_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDH3_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDH3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDH3_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDHL3_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDHL3_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDHL3_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDHL3_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDH3b_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDH3b_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDH3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDH3b_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_CCDHL3b_HDI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_CCDHL3b_HDI()
        {

            image.ImageSource	= VxImageSource.Visualix_CCDHL3b_HDI;
            Assert.AreEqual(VxImageSource.Visualix_CCDHL3b_HDI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_NoSensor.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_NoSensor()
        {

            image.ImageSource	= VxImageSource.Visualix_NoSensor;
            Assert.AreEqual(VxImageSource.Visualix_NoSensor, image.ImageSource);
            // NoSensor is still counted as a real X-ray source.
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_FG.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_FG()
        {

            image.ImageSource	= VxImageSource.Visualix_FG;
            Assert.AreEqual(VxImageSource.Visualix_FG, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Orthoralix_DPI.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Orthoralix_DPI()
        {

            image.ImageSource	= VxImageSource.Orthoralix_DPI;
            Assert.AreEqual(VxImageSource.Orthoralix_DPI, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Orthoralix_DDE.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Orthoralix_DDE()
        {

            image.ImageSource	= VxImageSource.Orthoralix_DDE;
            Assert.AreEqual(VxImageSource.Orthoralix_DDE, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Orthoralix_DDE_2_Tiles.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Orthoralix_DDE_2_Tiles()
        {

            image.ImageSource	= VxImageSource.Orthoralix_DDE_2_Tiles;
            Assert.AreEqual(VxImageSource.Orthoralix_DDE_2_Tiles, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Orthoralix_DDE_3_Tiles.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Orthoralix_DDE_3_Tiles()
        {

            image.ImageSource	= VxImageSource.Orthoralix_DDE_3_Tiles;
            Assert.AreEqual(VxImageSource.Orthoralix_DDE_3_Tiles, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix()
        {

            image.ImageSource	= VxImageSource.Denoptix;
            Assert.AreEqual(VxImageSource.Denoptix, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Intraoral_0.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Intraoral_0()
        {

            image.ImageSource	= VxImageSource.Denoptix_Intraoral_0;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_0, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Intraoral_1.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Intraoral_1()
        {

            image.ImageSource	= VxImageSource.Denoptix_Intraoral_1;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_1, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Intraoral_2.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Intraoral_2()
        {

            image.ImageSource	= VxImageSource.Denoptix_Intraoral_2;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_2, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Intraoral_3.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Intraoral_3()
        {

            image.ImageSource	= VxImageSource.Denoptix_Intraoral_3;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_3, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Intraoral_4.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Intraoral_4()
        {

            image.ImageSource	= VxImageSource.Denoptix_Intraoral_4;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral_4, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denopix_Pano.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denopix_Pano()
        {

            image.ImageSource	= VxImageSource.Denopix_Pano;
            Assert.AreEqual(VxImageSource.Denopix_Pano, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Ceph_178x238.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Ceph_178x238()
        {

            image.ImageSource	= VxImageSource.Denoptix_Ceph_178x238;
            Assert.AreEqual(VxImageSource.Denoptix_Ceph_178x238, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Ceph_8x10.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Ceph_8x10()
        {

            image.ImageSource	= VxImageSource.Denoptix_Ceph_8x10;
            Assert.AreEqual(VxImageSource.Denoptix_Ceph_8x10, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Intraoral.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Intraoral()
        {

            image.ImageSource	= VxImageSource.Denoptix_Intraoral;
            Assert.AreEqual(VxImageSource.Denoptix_Intraoral, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Denoptix_Ceph.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Denoptix_Ceph()
        {

            image.ImageSource	= VxImageSource.Denoptix_Ceph;
            Assert.AreEqual(VxImageSource.Denoptix_Ceph, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Visualix_eHD.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Visualix_eHD()
        {

            image.ImageSource	= VxImageSource.Visualix_eHD;
            Assert.AreEqual(VxImageSource.Visualix_eHD, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on GXS700.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_GXS700()
        {

            image.ImageSource	= VxImageSource.GXS700;
            Assert.AreEqual(VxImageSource.GXS700, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on DenoptixQS.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_DenoptixQS()
        {

            image.ImageSource	= VxImageSource.DenoptixQS;
            Assert.AreEqual(VxImageSource.DenoptixQS, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on DenoptixQS_Intraoral.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_DenoptixQS_Intraoral()
        {

            image.ImageSource	= VxImageSource.DenoptixQS_Intraoral;
            Assert.AreEqual(VxImageSource.DenoptixQS_Intraoral, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on DenoptixQS_Pan.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_DenoptixQS_Pan()
        {

            image.ImageSource	= VxImageSource.DenoptixQS_Pan;
            Assert.AreEqual(VxImageSource.DenoptixQS_Pan, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on DenoptixQS_Ceph.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_DenoptixQS_Ceph()
        {

            image.ImageSource	= VxImageSource.DenoptixQS_Ceph;
            Assert.AreEqual(VxImageSource.DenoptixQS_Ceph, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on DigeXam.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_DigeXam()
        {

            image.ImageSource	= VxImageSource.DigeXam;
            Assert.AreEqual(VxImageSource.DigeXam, image.ImageSource);
            Assert.IsTrue (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on CaldavoCamera.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_CaldavoCamera()
        {

            image.ImageSource	= VxImageSource.CaldavoCamera;
            Assert.AreEqual(VxImageSource.CaldavoCamera, image.ImageSource);
            // The camera source is not an X-ray source, so IsRealXray is false.
            Assert.IsFalse (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on Twain.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Twain()
        {

            image.ImageSource	= VxImageSource.Twain;
            Assert.AreEqual(VxImageSource.Twain, image.ImageSource);
            // A Twain source is not counted as a real X-ray source.
            Assert.IsFalse (image.IsRealXray);
        }

        
        /// <summary>
        /// Tests real xray test on VxImageSource.Unknown.
        /// Should NOT raise an exception.
        /// </summary>
        [Test]
        public void IsRealXray_Unknown()
        {

            image.ImageSource	= VxImageSource.Unknown;
            Assert.AreEqual(VxImageSource.Unknown, image.ImageSource);
            // An Unknown source gives false. This matches the baseline that Init sets.
            Assert.IsFalse (image.IsRealXray);
        }
        #endregion IsRealXray
        #endregion class VxImage
        
        #region buffer
        /// <summary>
        /// NUnit builds one fixture instance and runs every test against this single shared
        /// VxImage. Init therefore resets each property before every test, so no test sees values
        /// left behind by another.
        /// </summary>
        private VxImage image = new VxImage();
        #endregion buffer
    }
}
