using System.IO;
using System.Threading;
using NUnit.Framework;
using DraleNor;

namespace AlvaDor
{
	public partial class BusinessLogicTests
	{
		/// <summary>
		/// An image file VixWin adds to the folder after loading reaches the logbook as ImageLoaded,
		/// and as PatientLoaded for a new patient. Named to run last: the image stays loaded.
		/// </summary>
		[Test]
		public void WatchFolder_NewImage()
		{
			VxImage image = null;
			bool newPatient = false;
			VxImageEventHandler imageLoaded = delegate(VxEventArgs e) { image = e.Image; };
			VxImageEventHandler patientLoaded = delegate(VxEventArgs e) { newPatient = true; };
			Bl.ImageLoaded += imageLoaded;
			Bl.PatientLoaded += patientLoaded;
			string folder = ImagePath.Replace('\\', Path.DirectorySeparatorChar);
			File.Copy(Path.Combine(folder, "0IENKQ01.JIF"), Path.Combine(folder, "0JZZZZ00.JIF"));
			for (int i = 0; i < 50 && image == null; i++)
				Thread.Sleep(100);
			File.Delete(Path.Combine(folder, "0JZZZZ00.JIF"));
			Bl.ImageLoaded -= imageLoaded;
			Bl.PatientLoaded -= patientLoaded;

			Assert.IsNotNull(image);
			Assert.AreEqual("0JZZZZ", image.PatientID);
			Assert.AreEqual("Corrado", image.PatientLastName);
			Assert.IsTrue(newPatient);
			Assert.AreEqual(124, Bl.Images.Count);
		}
	}
}
