using System;
using System.Threading;
using System.Windows.Forms;

using DraleNor;
using NUnit.Framework;

namespace DraleNorTests {
	/// <summary>
	/// The single-instance round trip of MainForm.Main: the first copy creates the mapping, a
	/// second one finds it, sends its command line and the first receives it on its timer.
	/// </summary>
	[TestFixture]
	public class MemMappedFileTests {
		private const string Name = "DraleNorTests";

		[Test]
		public void SecondStartSendsItsCommandLineToTheFirst() {
			MemMappedFile first = new MemMappedFile();
			string received = null;
			first.OnGotMessage += delegate(string s) { received = s; };
			Assert.IsFalse(first.IsOpen(Name));
			first.Create(Name);

			MemMappedFile second = new MemMappedFile();
			Assert.IsTrue(second.IsOpen(Name));
			second.Open(Name);
			// Send waits for the first copy's answer, which its timer gives on this thread.
			Thread sender = new Thread(delegate() { second.Send("/a b"); });
			sender.Start();
			while (sender.IsAlive)
				Application.DoEvents();
			second.Close();
			Assert.AreEqual("/a b", received);

			// Once the first copy closes, the next start is a first copy again.
			first.Close();
			Assert.IsFalse(second.IsOpen(Name));
		}
	}
}
