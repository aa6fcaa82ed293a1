/*
 * Reads the VixWin program's settings from the current user's registry and reports whether that
 * program is installed and running. Each property goes through GetValue, which opens the key again
 * on every call. Nothing is cached, so a changed setting shows on the next read. A missing key or
 * value gives the caller's default instead of an exception.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Win32;

namespace DraleNor
{
    /// <summary>
    /// VixWin's settings, read from HKCU\Software\Caldavo\VixWin32 on every call.
    /// </summary>
    public static class VixWin
    {
        /// <summary>
        /// Root path under HKEY_CURRENT_USER. GetValue appends a section name such as Database or
        /// Preferences to it.
        /// </summary>
        private const string REGISTRY_VIXWIN = @"Software\Caldavo\VixWin32";
        /// <summary>
        /// The Database\Dbmode value that selects the fixed VXDATA folder. Any other mode,
        /// including a missing value (default 0), goes on to LastPath.
        /// </summary>
        private const int DBMODE_STANDALONE = 1;

        /// <summary>
        /// The image folder: Database\LastPath in PMS mode, else VXDATA (standalone) or VXIMAGES
        /// (PMS without a path) on the drive Database\Dbdrive.
        /// </summary>
        public static string DBPath
        {
            get
            {
                // Dbdrive must be stored as a string value and Dbmode as a DWORD, because both
                // results are cast directly. For example, Dbdrive "D" with Dbmode 1 gives
                // D:\VXDATA.
                string drive = (string)GetValue("Database", "Dbdrive", "C");
                if ((int)GetValue("Database", "Dbmode", 0) == DBMODE_STANDALONE)
                    return drive + @":\VXDATA";
                string lastPath = (string)GetValue("Database", "LastPath", "");
                // A missing LastPath and an empty one are treated alike. With drive D and mode 0,
                // both give D:\VXIMAGES.
                if (lastPath.Length == 0)
                    return drive + @":\VXIMAGES";
                return lastPath;
            }
        }

        public static bool DisplayUSToothNumbering
        {
            get
            {
                // Only the value 1 turns on US numbering. A missing value or any other number
                // gives false.
                return (int)GetValue("Preferences", "ToothNumbering", 0) == 1;
            }
        }

        public static bool IsRunning
        {
            get
            {
                // Matches by process name without extension, so any running process named VixWin
                // counts.
                return Process.GetProcessesByName("VixWin").Length > 0;
            }
        }

        public static bool IsVixWinPlatinumInstalled
        {
            get
            {
                // Only tests whether the root key exists; none of its values are read. OpenSubKey
                // returns null when the key is absent, and the using block disposes a key that was
                // opened.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_VIXWIN))
                    return key != null;
            }
        }

        /// <summary>
        /// The culture of VixWin's language file (Preferences\Language); English for an unknown
        /// file, null when VixWin has none set.
        /// </summary>
        public static CultureInfo Language
        {
            get
            {
                // The as-cast also turns a value of non-string type into null, so such a value
                // counts as no setting.
                string language = GetValue("Preferences", "Language", null) as string;
                if (language == null)
                    return null;
                // Lower-casing with the invariant culture makes the match ignore case regardless
                // of the current culture. For example, LNGGERMN.DLL maps to de-DE.
                switch (language.ToLower(CultureInfo.InvariantCulture))
                {
                    case "lngchina.dll": return new CultureInfo("zh-CHT");
                    case "lngchngb.dll": return new CultureInfo("zh-CHS");
                    case "lngcroat.dll": return new CultureInfo("hr-HR");
                    case "lngczech.dll": return new CultureInfo("cs-CZ");
                    case "lngdanis.dll": return new CultureInfo("da-DK");
                    case "lngdutch.dll": return new CultureInfo("nl-NL");
                    case "lngespnl.dll": return new CultureInfo("es-ES");
                    case "lngfrenc.dll": return new CultureInfo("fr-FR");
                    case "lnggermn.dll": return new CultureInfo("de-DE");
                    case "lnggreek.dll": return new CultureInfo("el-GR");
                    case "lnghunga.dll": return new CultureInfo("hu-HU");
                    case "lngitaly.dll": return new CultureInfo("it-IT");
                    case "lngjapan.dll": return new CultureInfo("ja-JP");
                    case "lngkorea.dll": return new CultureInfo("ko-KR");
                    case "lngnorwg.dll": return new CultureInfo("nn-NO");
                    case "lngpolis.dll": return new CultureInfo("pl-PL");
                    case "lngportg.dll": return new CultureInfo("pt-PT");
                    case "lngrussk.dll": return new CultureInfo("ru-RU");
                    case "lngswedi.dll": return new CultureInfo("sv-FI");
                    case "lngthail.dll": return new CultureInfo("th-TH");
                    case "lngturke.dll": return new CultureInfo("tr-TR");
                    // Any other file name, such as lngengls.dll, which the tests write back, maps
                    // to en-US.
                    default: return new CultureInfo("en-US");
                }
            }
        }

        /// <summary>
        /// Opens the section subkey read-only for this one call and disposes it. A missing subkey
        /// and a missing value both return defaultValue, so null comes back only when the caller
        /// passes null.
        /// </summary>
        private static object GetValue(string key, string name, object defaultValue)
        {
            using (RegistryKey regkey = Registry.CurrentUser.OpenSubKey(REGISTRY_VIXWIN + @"\" + key))
                return (regkey == null) ? defaultValue : regkey.GetValue(name, defaultValue);
        }
    }
}
