/*
 * NUnit tests that check the DraleNor.VixWin settings properties and the DraleNor.VxTeeth tooth
 * labels against known registry states. Each VixWin test saves the current value under HKCU,
 * writes the state it needs, reads the library property and writes the saved value back, in that
 * order, before it asserts. Restoring before the assertion means a failed expectation still leaves
 * the user's settings as they were. The VxTeeth fixture builds each case through the VxTeethTest
 * helper, which records the label read back from VxTeeth so that one Expect call can compare it
 * with the expected string.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Diagnostics;

using NUnit.Framework;

namespace AlvaDor
{
	/// <summary>
	/// Fixture whose tests change the current user's VixWin32 Database and Preferences registry
	/// values. Each test puts back the values it found, so the tests can run in any order.
	/// </summary>
	[TestFixture]
	public class VixWinTests : AssertionHelper
	{
		#region fields and properties
		/// <summary>
		/// Subkey under HKEY_CURRENT_USER that holds Dbmode, Dbdrive and LastPath. The instance
		/// properties below only read and write this key and never create it.
		/// </summary>
		private const string REG_VIXWIN_DB = @"Software\Caldavo\VixWin32\Database";

		/// <summary>
		/// Values written to Dbmode. Tests convert a member with Convert.ToInt32, so PMS stores 0
		/// and STANDALONE stores 1.
		/// </summary>
		private enum DBMODE {
            PMS = 0,
			STANDALONE = 1
		}

		/// <summary>
		/// Reads and writes the Dbmode DWORD. Each access opens and closes the key again, so
		/// nothing is cached between calls.
		/// </summary>
		public int Dbmode 
		{
			get 
			{
				// Returned when the key is missing, and passed to GetValue as its default when the
				// value is missing, so an unset mode reads as 0, the same as DBMODE.PMS.
				int ret = 0;
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB);
					if (key != null)
					{
						// The cast to int needs a DWORD value. A string stored under Dbmode makes
						// the cast throw InvalidCastException, which the catch block throws again.
						ret = (int)key.GetValue("Dbmode", ret);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
				return ret;
			}
			set 
			{
				try 
				{
					// OpenSubKey with writable set to true returns null when the key does not
					// exist. In that case the setter writes nothing and does not throw.
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB, true);
					if (key != null)
					{
						key.SetValue("Dbmode", value);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
			}
		}

		public string Dbdrive 
		{
			get 
			{
				// Defaults to drive "C" when the key or the value is missing.
				string ret = "C";
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB);
					if (key != null)
					{
						ret = (string)key.GetValue("Dbdrive", ret);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
				return ret;
			}
			set 
			{
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB, true);
					if (key != null)
					{
						// Writes "dbdrive" while the getter reads "Dbdrive". Windows registry
						// value names ignore case, so both refer to the same value.
						key.SetValue("dbdrive", value);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
			}
		}

		public string LastPath 
		{
			get 
			{
				// Empty when nothing is stored. The DBPath tests write "" to mean no stored path.
				string ret = "";
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB);
					if (key != null)
					{
						ret = (string)key.GetValue("LastPath", ret);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
				return ret;
			}
			set 
			{
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_VIXWIN_DB, true);
					if (key != null)
					{
						key.SetValue("LastPath", value);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
			}
		}

		#endregion

		/// <summary>
		/// Preferences subkey read by the static DisplayUSToothNumbering property and by
		/// GetLanguage and SetLanguage.
		/// </summary>
		private const string REGISTRY_PREFERENCES = @"Software\Caldavo\VixWin32\Preferences";

		/// <summary>
		/// Static, so it is read and written directly rather than through a fixture instance. The
		/// value is stored as an int, not as a registry string.
		/// </summary>
		public static bool DisplayUSToothNumbering
		{
			get
			{
				bool ret = false;
				try 
				{
					// CreateSubKey opens the key for writing and creates it if it is absent, so
					// even reading this property can create the Preferences key.
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PREFERENCES);
					if (key != null)
					{
						int val = (int)key.GetValue("ToothNumbering", 0);
						// Convert.ToInt32(true) is 1, so only a stored 1 reads as true. For
						// example, 0 and 2 both read as false.
						ret = (val == System.Convert.ToInt32(true));
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
				return ret;
			}
			set
			{
				// Converts the flag to 1 or 0 before writing, which matches the comparison in the
				// getter.
				int val = System.Convert.ToInt32(value);
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PREFERENCES);
					if (key != null)
					{
						key.SetValue("ToothNumbering", val);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
			}
		}

		/// <summary>
		/// Returns the stored Language string, or "" when either the key or the value is missing.
		/// Because of this, tests cannot tell an empty stored value from an absent one.
		/// </summary>
		private string GetLanguage()
		{
			string ret = "";
			try 
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REGISTRY_PREFERENCES);
				if (key != null)
				{
					ret = (string)key.GetValue("Language", ret);
					key.Close();
				}
			}
			catch(Exception exep)
			{
				throw exep;
			}
			return ret;
		}

		/// <summary>
		/// Uses CreateSubKey, so restoring a language also creates the Preferences key if it is
		/// missing. Writing "" stores an empty string; it does not delete the value.
		/// </summary>
		private void SetLanguage(string a_langDLL) 
		{
			try 
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PREFERENCES);
				if (key != null)
				{
					key.SetValue("Language", a_langDLL);
					key.Close();
				}
			}
			catch(Exception exep)
			{
				throw exep;
			}
		}

		#region Tests

		#region DBPath Tests
		/// <summary>
		/// Standalone
		///		No DBPath (C:\VXDATA)
		/// </summary>
		[Test]
		public void VixWin_DBPath_Standalone_Default()
		{
			// Save, override, call, restore: this read-write pair is repeated for each of the
			// three Database values.
			int dbm = Dbmode;
			Dbmode = System.Convert.ToInt32(DBMODE.STANDALONE);
			string dbd = Dbdrive;
			Dbdrive = "C";
			string lp = LastPath;
			LastPath = "";

            // With the mode set to standalone, drive "C" and no last path, the library is expected
            // to build this path from the drive letter.
            string expected = "C:\\VXDATA";
            string actual = DraleNor.VixWin.DBPath;

			// Restores all three values before the assertion, so a failed Expect does not leave
			// the test settings in the registry.
			Dbmode = dbm;
			Dbdrive = dbd;
			LastPath = lp;

            Expect(actual.Equals(expected), "DBPath is {0}", actual);
		}

		/// <summary>
		/// PMS
		///		No DBPath (C:\VXIMAGES)
		/// </summary>
		[Test]
		public void VixWin_DBPath_PMS_Default()
		{
			int dbm = Dbmode;
			Dbmode = System.Convert.ToInt32(DBMODE.PMS);
			string dbd = Dbdrive;
			Dbdrive = "C";
			string lp = LastPath;
			LastPath = "";

            // Same inputs as the standalone test except for the mode, so only Dbmode decides which
            // default folder is expected.
            string expected = "C:\\VXIMAGES";
            string actual = DraleNor.VixWin.DBPath;

			Dbmode = dbm;
			Dbdrive = dbd;
			LastPath = lp;

            Expect(actual.Equals(expected), "DBPath is {0}", actual);
		}

		/// <summary>
		/// PMS
		///		DBPath (set to Test)
		/// </summary>
		[Test]
		public void VixWin_DBPath_PMS()
		{
			int dbm = Dbmode;
			Dbmode = System.Convert.ToInt32(DBMODE.PMS);
			string dbd = Dbdrive;
			Dbdrive = "C";
			string lp = LastPath;
			// GetFullPath resolves this path against the test runner's current directory, so the
			// expected value changes with where the tests are started.
			string expected = System.IO.Path.GetFullPath("..\\Test");
			LastPath = expected;

			// With a non-empty LastPath in PMS mode, the library is expected to return the stored
			// path unchanged rather than a drive-based default.
			string actual = DraleNor.VixWin.DBPath;

			Dbmode = dbm;
			Dbdrive = dbd;
			LastPath = lp;

            Expect(actual.Equals(expected), "DBPath is {0}", actual);
		}
		#endregion

		#region DisplayUSToothNumbering Tests
		[Test]
		public void VixWin_DisplayUSToothNumbering_False()
		{
			// Uses this fixture's static property to write the registry value, then checks that
			// the library reads the same flag back.
			bool dusn = DisplayUSToothNumbering;
			DisplayUSToothNumbering = false;

			bool actual = DraleNor.VixWin.DisplayUSToothNumbering;

			// Restores the flag before asserting, as the DBPath tests do.
			DisplayUSToothNumbering = dusn;

            Expect(actual == false, "DisplayUSToothNumbering is False");
		}

		[Test]
		public void VixWin_DisplayUSToothNumbering_True()
		{
			bool dusn = DisplayUSToothNumbering;
			DisplayUSToothNumbering = true;

			bool actual = DraleNor.VixWin.DisplayUSToothNumbering;

			DisplayUSToothNumbering = dusn;

            Expect(actual == true, "DisplayUSToothNumbering is True");
		}
		#endregion

		[Test]
		public void VixWin_IsRunning()
		{
			System.Diagnostics.Process[] vixWinInstances;

			// GetProcessesByName takes the process name without the ".exe" extension. An empty
			// array means no instance is running.
			vixWinInstances = System.Diagnostics.Process.GetProcessesByName("VixWin");

			// Is VixWin running?
			if (vixWinInstances.Length > 0) 
			{
				// Yes -> Check method
				Assert.IsTrue(DraleNor.VixWin.IsRunning);

				// All instances must be shutdown for other tests to succeed
				foreach(System.Diagnostics.Process p in vixWinInstances) 
				{
					// Kill is asynchronous. WaitForExit waits up to 3000 ms so that the IsRunning
					// check that follows does not still see a process that is shutting down.
					p.Kill();
					p.WaitForExit(3000);
				}

				// Check method
				Assert.IsFalse(DraleNor.VixWin.IsRunning);
			}
			else 
			{
				// No -> Check method
				Assert.IsFalse(DraleNor.VixWin.IsRunning);
				
				// Bring up VixWin
				Assert.IsTrue(File.Exists("C:\\VixWin\\VixWin.exe"));
				// Starts the executable from a fixed install path. The File.Exists assertion above
				// fails the test first if that path is missing.
				Process.Start("C:\\VixWin\\VixWin.exe");
				// Gives the started process 3000 ms to appear before the process list is queried
				// again.
				Thread.Sleep(3000);
				vixWinInstances = System.Diagnostics.Process.GetProcessesByName("VixWin");
				Assert.IsTrue(vixWinInstances.Length > 0);
				Assert.IsTrue(DraleNor.VixWin.IsRunning);

				// All instances must be shutdown for other tests to succeed
				foreach(System.Diagnostics.Process p in vixWinInstances) 
				{
					p.Kill();
					p.WaitForExit(3000);
				}

				// Check method
				Assert.IsFalse(DraleNor.VixWin.IsRunning);
			}
		}

		[Test]
		[Ignore]
		public void VixWin_VixWin2000Installed()
		{
		}

		[Test]
		[Ignore]
		public void VixWin_VixWin32Installed()
		{
		}

		[Test]
		[Ignore]
		public void VixWin_VixWin2000NotInstalled()
		{
		}
		
		[Test]
		[Ignore]
		public void VixWin_VixWin32NotInstalled()
		{
		}

		#region Language Tests
		/// <summary>
		/// Each language test saves the stored Language string, writes a DLL name, reads the
		/// culture the library reports and writes the saved string back before asserting its name.
		/// </summary>
		[Test]
		public void ChineseTraditional()
		{
			string val = GetLanguage();
			// The test expects this stored DLL name to map to the culture name asserted below.
			SetLanguage("lngchina.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			// Restored before the assertion, so a failure does not leave the test's language
			// selected.
			SetLanguage(val);
			Assert.AreEqual("zh-CHT", actual.Name);
		}

		[Test]
		public void ChineseSimple()
		{
			string val = GetLanguage();
			SetLanguage("lngchngb.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("zh-CHS", actual.Name);
		}

		[Test]
		public void Croatian()
		{
			string val = GetLanguage();
			SetLanguage("lngcroat.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("hr-HR", actual.Name);
		}

		[Test]
		public void Czech()
		{
			string val = GetLanguage();
			SetLanguage("lngczech.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("cs-CZ", actual.Name);
		}

		[Test]
		public void Danish()
		{
			string val = GetLanguage();
			SetLanguage("lngdanis.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("da-DK", actual.Name);
		}

		[Test]
		public void Dutch()
		{
			string val = GetLanguage();
			SetLanguage("lngdutch.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("nl-NL", actual.Name);
		}

		[Test]
		public void English()
		{
			string val = GetLanguage();
			SetLanguage("lngengls.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("en-US", actual.Name);
		}

		[Test]
		public void Spanish()
		{
			string val = GetLanguage();
			SetLanguage("lngespnl.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("es-ES", actual.Name);
		}

		[Test]
		public void French()
		{
			string val = GetLanguage();
			SetLanguage("lngfrenc.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("fr-FR", actual.Name);
		}

		[Test]
		public void German()
		{
			string val = GetLanguage();
			SetLanguage("lnggermn.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("de-DE", actual.Name);
		}

		[Test]
		public void Greek()
		{
			string val = GetLanguage();
			SetLanguage("lnggreek.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("el-GR", actual.Name);
		}

		[Test]
		public void Hungarian()
		{
			string val = GetLanguage();
			SetLanguage("lnghunga.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("hu-HU", actual.Name);
		}

		[Test]
		public void Italian()
		{
			string val = GetLanguage();
			SetLanguage("lngitaly.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("it-IT", actual.Name);
		}

		[Test]
		public void Japanese()
		{
			string val = GetLanguage();
			SetLanguage("lngjapan.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("ja-JP", actual.Name);
		}

		[Test]
		public void Korean()
		{
			string val = GetLanguage();
			SetLanguage("lngkorea.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("ko-KR", actual.Name);
		}

		[Test]
		public void Norwegian()
		{
			string val = GetLanguage();
			SetLanguage("lngnorwg.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("nn-NO", actual.Name);
		}

		[Test]
		public void Polish()
		{
			string val = GetLanguage();
			SetLanguage("lngpolis.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("pl-PL", actual.Name);
		}

		[Test]
		public void Portuguese()
		{
			string val = GetLanguage();
			SetLanguage("lngportg.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("pt-PT", actual.Name);
		}

		[Test]
		public void Russian()
		{
			string val = GetLanguage();
			SetLanguage("lngrussk.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("ru-RU", actual.Name);
		}

		[Test]
		public void Swedish()
		{
			string val = GetLanguage();
			SetLanguage("lngswedi.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("sv-FI", actual.Name);
		}

		[Test]
		public void Thai()
		{
			string val = GetLanguage();
			SetLanguage("lngthail.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("th-TH", actual.Name);
		}

		[Test]
		public void Turkish()
		{
			string val = GetLanguage();
			SetLanguage("lngturke.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("tr-TR", actual.Name);
		}
		
		/// <summary>
		/// A DLL name that no language test uses. The library is expected to fall back to en-US,
		/// the same culture as lngengls.dll.
		/// </summary>
		[Test]
		public void BadLanguage()
		{
			string val = GetLanguage();
			SetLanguage("badlang.dll");
			CultureInfo actual = DraleNor.VixWin.Language;
			SetLanguage(val);
			Assert.AreEqual("en-US", actual.Name);
		}

		[Test]
		public void NoStoredLanguage()
		{
			// The language tests also run where the Preferences key holds no Language value.
			string val = GetLanguage();
			// CreateSubKey guarantees the key exists, so DeleteValue has a key to act on.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PREFERENCES);
			// Passing false as the second argument makes DeleteValue succeed quietly when Language
			// is already absent.
			key.DeleteValue("Language", false);
			key.Close();
			try
			{
				// Croatian reads "" because the value was deleted, sets its own DLL name and then
				// writes "" back. The finally block then restores the value saved here, even if
				// Croatian throws.
				Croatian();
			}
			finally
			{
				SetLanguage(val);
			}
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Helper that wraps one DraleNor.VxTeeth and keeps the case name, the expected label and the
	/// label last read back, so that tests can compare Result with Expected.
	/// </summary>
	internal class VxTeethTest
	{
		public string Result { get { return result; } }

		public string Expected { get { return expected; } }

		public string Name { get { return name; } }

		/// <summary>
		/// Setting Teeth writes the label into VxTeeth and then reads it back into result. Result
		/// therefore shows what VxTeeth reports, not the string that was assigned.
		/// </summary>
		public string Teeth 
		{ 
			get 
			{ 
				return vxTeeth.Teeth; 
			}
			set 
			{ 
				vxTeeth.Teeth = value;
				result = vxTeeth.Teeth; 
			}
		}

		/// <summary>
		/// Created once in the constructor; Teeth and Result both come from this instance.
		/// </summary>
		private DraleNor.VxTeeth vxTeeth;
		private string expected;
		/// <summary>
		/// Holds the label read at construction until the Teeth setter replaces it.
		/// </summary>
		private string result;
		private string name;

		private const string REGISTRY_PREFERENCES = @"Software\Caldavo\VixWin32\Preferences";

		/// <summary>
		/// Works the same way as the fixture's static property of this name: it reads and writes
		/// the same ToothNumbering value, and 1 means true.
		/// </summary>
		public static bool DisplayUSToothNumbering
		{
			get
			{
				bool ret = false;
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PREFERENCES);
					if (key != null)
					{
						int val = (int)key.GetValue("ToothNumbering", 0);
						ret = (val == System.Convert.ToInt32(true));
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
				return ret;
			}
			set
			{
				int val = System.Convert.ToInt32(value);
				try 
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PREFERENCES);
					if (key != null)
					{
						key.SetValue("ToothNumbering", val);
						key.Close();
					}
				}
				catch (Exception exep)
				{
					throw exep;
				}
			}
		}

		/// <summary>
		/// Creates the VxTeeth from toothID and childTeeth and stores the name and expected label
		/// used in assertion messages.
		/// </summary>
		public VxTeethTest(
			string name,
			int toothID, 
			bool childTeeth,
			string expected)
		{
			vxTeeth = new DraleNor.VxTeeth(toothID, childTeeth);
			this.name = name;
			this.expected = expected;
			// Captures the initial label, so tests that never set Teeth compare the constructor's
			// result directly.
			result = vxTeeth.Teeth;
		}
	}

	#region ByteWing Tests
	/// <summary>
	/// Checks the labels VxTeeth gives for IDs 1 to 10 with childTeeth false, then checks that
	/// assigning each label to Teeth reads back the same label.
	/// </summary>
	[TestFixture]
	public class VxTeethTests_ByteWing : AssertionHelper
	{
		[Test]
		public void VxTeethTest_UL()
		{
			// ID 1 with childTeeth false is expected to give "UL". The tests below step the ID up
			// by one for each expected label, up to 10 for "BWRM".
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Upper Left",
				1, 
				false, 
				"UL");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_UR()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Upper Right",
				2, 
				false, 
				"UR");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_LR()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Lower Right",
				3, 
				false, 
				"LR");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_LL()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Lower Left",
				4, 
				false, 
				"LL");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWLC()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWLC",
				5, 
				false, 
				"BWLC");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWRC()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWRC",
				6, 
				false, 
				"BWRC");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWLI()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWLI",
				7, 
				false, 
				"BWLI");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWLM()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWLM",
				8, 
				false, 
				"BWLM");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWRI()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWRI",
				9, 
				false, 
				"BWRI");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWRM()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWRM",
				10, 
				false, 
				"BWRM");
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		#region Test set
		[Test]
		public void VxTeethTest_UL_set()
		{
			// The starting state (ID 2, childTeeth true) differs from the label that is set, so
			// the assertion shows the setter's effect. The label from the constructor is
			// overwritten before the check.
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Upper Left",
				2, 
				true, 
				"UL");
			// After this assignment Result holds the label read back from VxTeeth, which must
			// equal "UL".
			vxtt.Teeth = "UL";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_UR_set()
		{
			// From here on every set test starts from ID 1 with childTeeth true and only changes
			// the label that is assigned and expected.
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Upper Right",
				1, 
				true, 
				"UR");
			vxtt.Teeth = "UR";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_LR_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Lower Right",
				1, 
				true, 
				"LR");
			vxtt.Teeth = "LR";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_LL_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - Lower Left",
				1, 
				true, 
				"LL");
			vxtt.Teeth = "LL";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWLC_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWLC",
				1, 
				true, 
				"BWLC");
			vxtt.Teeth = "BWLC";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWRC_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWRC",
				1, 
				true, 
				"BWRC");
			vxtt.Teeth = "BWRC";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWLI_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWLI",
				1, 
				true, 
				"BWLI");
			vxtt.Teeth = "BWLI";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWLM_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWLM",
				1, 
				true, 
				"BWLM");
			vxtt.Teeth = "BWLM";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWRI_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWRI",
				1, 
				true, 
				"BWRI");
			vxtt.Teeth = "BWRI";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}

		[Test]
		public void VxTeethTest_BWRM_set()
		{
			VxTeethTest vxtt= new VxTeethTest(
				"Byte Wing - BWRM",
				1, 
				true, 
				"BWRM");
			// Last case of the set group: Result must read back "BWRM" after the assignment.
			vxtt.Teeth = "BWRM";
			Expect(vxtt.Result, EqualTo(vxtt.Expected), vxtt.Name);
		}
		#endregion
	}
	#endregion
}
