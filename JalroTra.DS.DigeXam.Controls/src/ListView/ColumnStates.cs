/*
 * Declares three states for list view column headers.
 */
using System.Windows.Forms;
using JalroTra.DS.DigeXam.Controls.EventArgs;
using JalroTra.DS.DigeXam.Controls.ListView;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Resources;

namespace JalroTra.DS.DigeXam.Controls.ListView
{
	/// <summary>
	/// The values are 0, 1 and 2 in order, so csNone is the default.
	/// </summary>
	public enum ColumnStates {csNone, csPressed, csHot};
}
