/*
 * Names the four button states Normal, Disabled, Over and Pressed.
 */
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	public enum ButtonState {Normal, Disabled, Over, Pressed};
}
