using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace AlvaDor
{
	/// <summary>
	/// Starts the VixWin stand-in, which writes the sample folders (..\Test and ..\..\Test from here) and
	/// VixWin's settings. It runs as this process's child because Mono's WaitForExit waits for its own
	/// children alone (VixWin_IsRunning kills it and waits for it to go).
	/// </summary>
	[SetUpFixture]
	public class AlvaDorSetUp
	{
		private Process vixWin;

		[SetUp]
		public void StartVixWin()
		{
			string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/VixWin/");
			string data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../Test"));
			string test = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../Test"));
			foreach (string folder in new string[] { data, test })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			ProcessStartInfo info = new ProcessStartInfo(stubs + "bin/VixWin", string.Format(
				"\"{0}bin/Debug/VixWin.exe\" \"{1}\" \"{0}TestImages.csv\" \"{2}\" \"{0}TestImages.csv+{0}TestImagesOtherNames.csv\"",
				stubs, data, test));
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			vixWin = Process.Start(info);
			Assert.AreEqual("VixWin ready", vixWin.StandardOutput.ReadLine());
		}

		[TearDown]
		public void StopVixWin()
		{
			if (!vixWin.HasExited)
				vixWin.Kill();
		}
	}
}
