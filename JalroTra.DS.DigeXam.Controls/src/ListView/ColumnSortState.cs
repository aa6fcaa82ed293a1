using System.Windows.Forms;
using JalroTra.DS.DigeXam.Controls;
using JalroTra.DS.DigeXam.Controls.ListView;

namespace JalroTra.DS.DigeXam.Controls.ListView
{
	/// <summary>
	/// Defines a ColumnSortState for a ColumnHeader
	/// </summary>
	public enum ColumnSortState {SortedUp,SortedDown};
}
