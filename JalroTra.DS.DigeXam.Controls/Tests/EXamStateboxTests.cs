using System;
using System.Windows.Forms;
using NUnit.Framework;

namespace JalroTra.DS.DigeXam.Controls.Tests
{
	[TestFixture]
	public class EXamStateboxTests
	{
		private Form form;
		private int changes;

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		/// <summary>
		/// Clicks once, then presses Space for each further state, checking the state and StateChanged each time.
		/// </summary>
		private void Step(UserControl box, Func<int> state, params int[] states)
		{
			form = ControlInput.Show(null, box);
			for (int i = 0; i < states.Length; i++)
			{
				int before = changes;
				if (i == 0)
					ControlInput.Click(box, 25, 25);
				else
					ControlInput.Key(box, 0x20);
				Assert.AreEqual(states[i], state());
				Assert.Greater(changes, before);
			}
		}

		[Test]
		public void CheckboxStepsThroughItsStates()
		{
			EXamCheckbox box = new EXamCheckbox();
			box.StateChanged += delegate { changes++; };
			Step(box, () => box.State, 1, 2, 1);
		}

		[Test]
		public void StateboxCyclesThroughStatesOneToFour()
		{
			EXamStatebox box = new EXamStatebox();
			box.StateChanged += delegate { changes++; };
			Step(box, () => box.State, 1, 2, 3, 4, 1);
		}
	}
}
