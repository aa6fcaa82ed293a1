/*
 * NUnit fixture that checks the shared business-logic object against a fixed test data set:
 * patient search by name, reading one image's header, row counts of the loaded views, and resource
 * text lookup. Fixture setup saves the current-user registry values Dbmode and LastPath, sets
 * Dbmode to 0, and points LastPath and ImagePath at a Test folder next to the build output. It
 * then creates and loads a DataHandler. Teardown writes the saved registry values back. Every test
 * reads through Bl, so the expected ids and counts hold only for that test data.
 */
using System;
using System.Data;
using System.Collections;
using Microsoft.Win32;
using NUnit.Framework;

namespace AlvaDor
{
	[TestFixture]
	public partial class BusinessLogicTests : AssertionHelper
	{
		/// <summary>
		/// Current-user subkey that holds the Dbmode and LastPath values; both properties open it
		/// anew on each get and set.
		/// </summary>
		private const string REG_VIXWIN_DB = @"Software\Caldavo\VixWin32\Database";
		/// <summary>
		/// Dbmode as it was before setup changed it; Dispose writes it back.
		/// </summary>
		private int savedbmode;
		private string imagepath;
		/// <summary>
		/// LastPath as it was before setup; Dispose writes it back.
		/// </summary>
		private string savelastpath;
		/// <summary>
		/// Created and loaded in Initialize, so QueryData works only after fixture setup has run.
		/// </summary>
		protected DataHandler dataHandler;

		public DraleNor.BusinessLogic Bl
		{
			// Each access returns the same Instance, so all tests share one object and whatever
			// state it holds.
			get { return DraleNor.BusinessLogic.Instance; }
		}
		public int Dbmode 
		{
			get 
			{ 
				// Stays 0 when the subkey or the value is missing; the int cast throws if the
				// value is stored as another type, such as a string.
				int dbmode = 0;
				try 
				{
					RegistryKey myKey = Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB);
					if(myKey != null) 
					{
						dbmode = (int) myKey.GetValue("Dbmode", dbmode);
						myKey.Close();
					}
				} 
				catch(Exception e)
				{
					throw e;
				}
				return dbmode;
			}
			set
			{
				try 
				{
					// Opened writable; when the subkey does not exist nothing is written, so the
					// value set in setup has no effect on that machine.
					RegistryKey myKey = Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB, true);
					if(myKey != null) 
					{
						myKey.SetValue("Dbmode", value);
						myKey.Close();
					}
				} 
				catch(Exception e)
				{
					throw e;
				}
			}
		}
		/// <summary>
		/// Kept in memory only, not in the registry; setup gives it the same folder as LastPath,
		/// and GetImage builds the full image file name from it.
		/// </summary>
		public string ImagePath
		{
			get { return imagepath; }
			set { imagepath = value; }
		}

		public string LastPath
		{
			get 
			{ 
				// Stays empty when the subkey or the value is missing.
				string lastPath = "";
				try 
				{
					RegistryKey myKey = Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB);
					if(myKey != null) 
					{
						lastPath = (string) myKey.GetValue("LastPath", lastPath);
						myKey.Close();
					}
				} 
				catch(Exception e)
				{
					throw e;
				}
				return lastPath;
			}
			set
			{
				try 
				{
					RegistryKey myKey = Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB, true);
					if(myKey != null) 
					{
						myKey.SetValue("LastPath", value);
						myKey.Close();
					}
				} 
				catch(Exception e)
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Forwards the filter to the handler created in Initialize.
		/// </summary>
		public void QueryData(string filter)
		{ 
			dataHandler.QueryData(filter);
		}
		
		[TestFixtureSetUp]
		public void Initialize()
		{
			// Read before overwriting so teardown can restore the user's own setting.
			savedbmode = Dbmode;
			Dbmode = 0;
			savelastpath = LastPath;
			// Resolved against the current directory, e.g. a run from X\bin\Debug gives X\Test.
			string pwd = System.IO.Path.GetFullPath(@"..\..\Test");
			LastPath = pwd;
			ImagePath = pwd;
			// Created only after Dbmode and LastPath have been set above.
			dataHandler = new DataHandler();
			dataHandler.LoadData(); 
		}
 
		[TestFixtureTearDown]
		public void Dispose()
		{
			// Restores the values saved in Initialize; as with the setters, nothing is written if
			// the subkey is missing.
			Dbmode = savedbmode;
			LastPath = savelastpath;
		}
		[Test]
		public void FindPatients_All()
		{
			// Both names empty return every patient: 18 ids, the same count Init expects for the
			// Patients view.
			string lastname = "";
			string firstname = "";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.IsTrue(arl.Contains("0IENKQ"));
			Assert.IsTrue(arl.Contains("0IF5ML"));
			Assert.IsTrue(arl.Contains("0IFPBB"));
			Assert.IsTrue(arl.Contains("0IG4G4"));
			Assert.IsTrue(arl.Contains("0IG6K4"));
			Assert.IsTrue(arl.Contains("0IHTL6"));
			Assert.IsTrue(arl.Contains("0IKEVG"));
			Assert.IsTrue(arl.Contains("0IKMSJ"));
			Assert.IsTrue(arl.Contains("0IKRGC"));
			Assert.IsTrue(arl.Contains("0IMONK"));
			Assert.IsTrue(arl.Contains("0IN8VH"));
			Assert.IsTrue(arl.Contains("0INRQQ"));
			Assert.IsTrue(arl.Contains("0IO7AE"));
			Assert.IsTrue(arl.Contains("0IVGUR"));
			Assert.IsTrue(arl.Contains("0J0060"));
			Assert.IsTrue(arl.Contains("0J5AFK"));
			Assert.IsTrue(arl.Contains("0JAAH3"));
			Assert.IsTrue(arl.Contains("7JHGKT"));

			// An id absent from the test data must not appear.
			Assert.IsFalse(arl.Contains("7VWZYZ"));
			Assert.AreEqual(18, arl.Count);
		}
		
		[Test]
		public void FindPatient()
		{
			string lastname = "White";
			string firstname = "Cameron";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.IsTrue(arl.Contains("0INRQQ"));
			Assert.AreEqual(1, arl.Count);
		}

		[Test]
		public void FindPatients_SameLastName()
		{
			string lastname = "Armstrong";
			string firstname = "";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.IsTrue(arl.Contains("0IG4G4"));
			Assert.IsTrue(arl.Contains("0IKMSJ"));
			Assert.AreEqual(2, arl.Count);
		}

		[Test]
		public void FindPatients_PartialLastName()
		{
			// A leading fragment matches, so "Ba" finds two patients.
			string lastname = "Ba";
			string firstname = "";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.IsTrue(arl.Contains("0IO7AE"));
			Assert.IsTrue(arl.Contains("0J5AFK"));
			Assert.AreEqual(2, arl.Count);
		}

		[Test]
		public void FindPatients_SameFirstName()
		{
			string lastname = "";
			string firstname = "Neil";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.IsTrue(arl.Contains("0IMONK"));
			Assert.AreEqual(1, arl.Count);
		}
      
		[Test]
		public void FindPatients_PartialFirstName()
		{
			string lastname = "";
			// A first-name fragment matches too; "Ca" finds two patients.
			string firstname = "Ca";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.IsTrue(arl.Contains("0IG4G4"));
			Assert.IsTrue(arl.Contains("0INRQQ"));
			Assert.AreEqual(2, arl.Count);
		}
                           
		[Test]
		public void FindPatients_PartialFirstAndLastName()
		{
			string lastname = "B";
			// One-letter fragments for both names narrow the result to a single patient.
			string firstname = "M";
			ArrayList arl = Bl.FindPatients(lastname, firstname);
			Assert.AreEqual(1, arl.Count);
		}
                           
		[Test]
		public void FindPatients_DoesNotExist()
		{
			string lastname = "Not";
			string firstname = "There";
			// Nothing matches, and the result is expected to be null, not an empty list.
			ArrayList arl = Bl.FindPatients(firstname, lastname);
			Assert.IsNull(arl);
		}

		[Test]
		public void GetImage()
		{
			DataView view  = Bl.Images;
			// DataView.Find searches the Sort column, so Sort must be set first; Find returns -1
			// when there is no match, and view[ix] then throws.
			view.Sort = "Filename";
			// The key is a full path built from ImagePath, so the Filename column is expected to
			// hold full paths.
			int ix = view.Find(ImagePath + @"\7JHGKT02.JIF");
			DraleNor.VxImage vxi = Bl.GetImage(view[ix]);
			
			Assert.AreEqual(0, vxi.Contrast, "Contrast");
			Assert.AreEqual(0, vxi.CRC, "CRC");
			Assert.AreEqual(0, vxi.Despeckle_0, "Despeckle_0");
			Assert.AreEqual(0, vxi.Despeckle_1, "Despeckle_1");
			Assert.AreEqual(0, vxi.Despeckle_2, "Despeckle_2");
			Assert.AreEqual("", vxi.DentistName, "");
			Assert.AreEqual(false, vxi.DisplayAsChildTeeth, "DisplayAsChildTeeth");
			Assert.AreEqual(0, vxi.ExposureCurrent, "ExposureCurrent");
			Assert.AreEqual(0, vxi.ExposureDose, "ExposureDose");
			Assert.AreEqual(0, vxi.ExposureTime, "ExposureTime");
			Assert.AreEqual(0, vxi.ExposureVoltage, "ExposureVoltage");
			// Capture date and time are expected to the minute.
			Assert.AreEqual(new DateTime(2001,9,18,9,18,0), vxi.ImageCaptureDate, "ImageCaptureDate");
			// The returned file name matches the lookup key exactly, folder included.
			Assert.AreEqual(ImagePath + @"\7JHGKT02.JIF", vxi.ImageFileName, "ImageFileName");
			Assert.AreEqual("", vxi.ImageNotes, "ImageNotes");
			Assert.AreEqual(DraleNor.VxImageSource.Unknown, vxi.ImageSource, "ImageSource");
			Assert.AreEqual(DraleNor.VxImageType.Intraoral, vxi.ImageType, "ImageType");
			Assert.AreEqual(false, vxi.IsRealXray, "IsRealXray");
			Assert.AreEqual(0, vxi.Laterality, "Laterality");
			Assert.AreEqual(0, vxi.LL, "LL");
			Assert.AreEqual(2, vxi.Number, "Number");
			Assert.AreEqual(0, vxi.OptimizerDetails, "OptimizerDetails");
			Assert.AreEqual(0, vxi.OptimizerIntensity, "OptimizerIntensity");
			Assert.AreEqual(0, vxi.OptimizerNoise, "OptimizerNoise");
			Assert.AreEqual(new DateTime(1900,1,1), vxi.PatientBirthdate, "PatientBirthdate");
			Assert.AreEqual("Pregnant", vxi.PatientFirstName, "PatientFirstName");
			Assert.AreEqual(DraleNor.PatientGender.Female, vxi.PatientGender, "PatientGender");
			Assert.AreEqual("7JHGKT", vxi.PatientID, "PatientID");
			Assert.AreEqual(true, vxi.PatientIsPregnant, "PatientIsPregnant");
			Assert.AreEqual("Female", vxi.PatientLastName, "PatientLastName");
			Assert.AreEqual(0, vxi.PositionerType, "PositionerType");
			Assert.AreEqual(DraleNor.VxProjection.Unknown, vxi.Projection, "Projection");
			Assert.AreEqual(false, vxi.RawImage, "RawImage");
			Assert.AreEqual(0, vxi.Resolution, "Resolution");
			Assert.AreEqual(false, vxi.SoftTissueFilter, "SoftTissueFilter");
			Assert.AreEqual(0, vxi.SoftTissueFilterBone, "SoftTissueFilterBone");
			Assert.AreEqual(0, vxi.SoftTissueFilterSoft, "SoftTissueFilterSoft");
			Assert.AreEqual(0, vxi.SoftTissueFilterTransition, "SoftTissueFilterTransition");
			Assert.AreEqual(false, vxi.Spine, "Spine");
			Assert.AreEqual(0, vxi.TreatmentFlags2, "TreatmentFlags2");
			Assert.AreEqual(0, vxi.TreatmentSpatial, "TreatmentSpatial");
		}

		[Test]
		public void Init()
		{
			DataView view = Bl.Patients;
			// Row counts of the three views as loaded from the test data.
			Assert.AreEqual(18, view.Count);

			view = Bl.Images;
			Assert.AreEqual(123, view.Count);

			view = Bl.ImageTypes;
			Assert.AreEqual(5, view.Count);
		}

		[Test]
		public void LoadRes()
		{
			// Each key is looked up with "" as the second argument and must give this English
			// text.
			Assert.AreEqual(Bl.LoadRes("Application.Name", ""),"VixWin Logbook");
			Assert.AreEqual(Bl.LoadRes("Patient.WasPregnant", ""),"was pregnant");
			Assert.AreEqual(Bl.LoadRes("Patient.WasNotPregnant", ""),"was not pregnant");
			Assert.AreEqual(Bl.LoadRes("Patient.Male", ""),"male");
			Assert.AreEqual(Bl.LoadRes("Patient.Female", ""),"female");
			Assert.AreEqual(Bl.LoadRes("Patient.Lastname", ""),"Lastname");
			Assert.AreEqual(Bl.LoadRes("Patient.Firstname", ""),"Firstname");
			Assert.AreEqual(Bl.LoadRes("Patient.Birthdate", ""),"Birthdate");
			Assert.AreEqual(Bl.LoadRes("Image.AcquisitionDate", ""),"Acquisition date");
			Assert.AreEqual(Bl.LoadRes("Image.Toothnumber", ""),"Toothnumber");
			Assert.AreEqual(Bl.LoadRes("Image.Imagetype", ""),"Type");
			Assert.AreEqual(Bl.LoadRes("Image.Source", ""),"Source");
			Assert.AreEqual(Bl.LoadRes("Image.Voltage", ""),"Voltage");
			Assert.AreEqual(Bl.LoadRes("Image.Current", ""),"Current");
			Assert.AreEqual(Bl.LoadRes("Image.Time", ""),"Time");
			Assert.AreEqual(Bl.LoadRes("Image.Dose", ""),"Dose");
			Assert.AreEqual(Bl.LoadRes("Print.ListByPatients", ""),"Image List grouped by patients");
			Assert.AreEqual(Bl.LoadRes("Patient.LastNameUnknown", ""),"UNKNOWN");
			Assert.AreEqual(Bl.LoadRes("Print.ListByImagetype", ""),"Image List grouped by image type");
			// The C# literal "\\n" is a backslash followed by n, not a line break, so the stored
			// text must hold those two characters.
			Assert.AreEqual(Bl.LoadRes("Warning.Vic32DllNotFound", ""),"Can't read VixWin image headers\\n(vic32.dll is missing)");
			// An unknown key must not come back as the key itself.
			Assert.AreNotEqual(Bl.LoadRes("Invalid Resource", ""),"Invalid Resource");
		}
	}
}
