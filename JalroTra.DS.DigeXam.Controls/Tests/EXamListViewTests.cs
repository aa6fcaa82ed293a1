/*
 * Tests EXamListView the way MainForm uses it. Each test gets a new 400×300 list with three named
 * columns, single selection and auto sort, and every ItemChangedEvent sender is recorded. Helpers
 * add rows whose Tag is the last name, so Order can read the row order back as a string, and
 * ClickableListView sends mouse sequences straight to the protected handlers. The tests cover cell
 * storage, sorting, clicks on rows and headers, column resizing, and moving items between
 * collections.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using JalroTra.DS.DigeXam.Controls.EventArgs;
using JalroTra.DS.DigeXam.Controls.ListView;
using NUnit.Framework;

namespace JalroTra.DS.DigeXam.Controls.Tests
{
	[TestFixture]
	public class EXamListViewTests
	{
		/// <summary>
		/// Lets a test press the mouse where a user would; rows start at y 40 below the title and
		/// the header, columns are 80 pixels wide.
		/// </summary>
		private class ClickableListView : EXamListView
		{
			/// <summary>
			/// Sends a press at (nX, nY), a move to nReleaseX, then a release there. Equal x values
			/// make a plain click; different ones make a drag along the row.
			/// </summary>
			public void Press(int nX, int nY, int nReleaseX)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, nX, nY, 0));
				OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, nReleaseX, nY, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, nReleaseX, nY, 0));
			}
		}

		private ClickableListView list;
		private ArrayList senders;

		/// <summary>
		/// A list set up as MainForm sets it, with its first three columns.
		/// </summary>
		[SetUp]
		public void SetUp()
		{
			list = new ClickableListView();
			list.Size = new Size(400, 300);
			list.AllowMultiselect = false;
			list.AutoSort = true;
			list.FocusedItem = null;
			list.ShowBorder = false;
			list.SortIndex = 0;
			// The title and header heights set where item rows begin, and the click tests' y
			// values depend on that.
			list.TitleHeight = 20;
			list.HeaderHeight = 20;
			list.ItemHeight = 18;
			senders = new ArrayList();
			// The sender of each change is kept so tests can check which list reported it.
			list.ItemChangedEvent += new ChangedEventHandler(this.List_ItemChangedEvent);
			foreach(string strName in new string[] {"LastName", "FirstName", "BirthDate"})
			{
				EXamColumn oColumn = new EXamColumn();
				oColumn.Name = strName;
				oColumn.Text = strName;
				list.Columns.Add(oColumn);
			}
		}

		[TearDown]
		public void TearDown()
		{
			list.Dispose();
		}

		private void List_ItemChangedEvent(object source, ChangedEventArgs e)
		{
			senders.Add(source);
		}

		private EXamItem AddRow(string strLast, string strFirst, DateTime dtBirth)
		{
			EXamItem oItem = list.Items.Add(strLast);
			oItem.SubItems[1].Text = strFirst;
			// DateTime.MinValue means no date: the cell gets empty text and no Timestamp.
			if(dtBirth != DateTime.MinValue)
			{
				oItem.SubItems[2].Timestamp = dtBirth;
				oItem.SubItems[2].Text = "d";
			}
			else
			{
				oItem.SubItems[2].Text = "";
			}
			// The Tag carries the last name so Order can read it back.
			oItem.Tag = strLast;
			return oItem;
		}

		private string Order()
		{
			string strOrder = "";
			for(int nIndex = 0; nIndex < list.Items.Count; nIndex++)
				strOrder += list.Items[nIndex].Tag + " ";
			// For example, three rows tagged a, b and c give "a b c".
			return strOrder.Trim();
		}

		[Test]
		public void RowsFilledAsMainFormFillsThemReadBack()
		{
			EXamItem oItem = AddRow("Miller", "Ann", new DateTime(1970, 5, 17));
			Assert.AreEqual(3, list.Columns.Count);
			Assert.AreEqual("BirthDate", list.Columns[2].Name);
			Assert.AreEqual(3, oItem.SubItems.Count);
			Assert.AreEqual("Miller", oItem.SubItems[0].Text);
			Assert.AreEqual("Ann", oItem.SubItems[1].Text);
			Assert.AreEqual(new DateTime(1970, 5, 17), oItem.SubItems[2].Timestamp);
			Assert.AreEqual("d", oItem.SubItems[2].Text);
			Assert.AreEqual(0, list.Items.FindItemIndex(oItem));
			// -1 means no item holds that text.
			Assert.AreEqual(-1, list.Items.FindNextItemIndex(0, 1, "Bob"));

			// A column added later gives the existing rows a cell for it.
			EXamColumn oColumn = new EXamColumn();
			oColumn.Name = "Teeth";
			list.Columns.Add(oColumn);
			oItem.SubItems[3].Text = "11";
			Assert.AreEqual("11", list.Items[0].SubItems[3].Text);
			// Writing to a cell raises ItemChangedEvent with the list as sender, including for a
			// column added later.
			Assert.AreSame(list, senders[senders.Count - 1]);
		}

		[Test]
		public void SortColumnOrdersTextAndDatesBothWays()
		{
			AddRow("b", "x", new DateTime(1980, 1, 1));
			AddRow("c", "y", DateTime.MinValue);
			AddRow("a", "z", new DateTime(1960, 1, 1));
			// SortIndex 0 from SetUp with the default state sorts ascending; SortedDown on that
			// column reverses the order.
			list.SortColumn();
			Assert.AreEqual("a b c", Order());
			list.Columns[0].SortState = ColumnSortState.SortedDown;
			list.SortColumn();
			Assert.AreEqual("c b a", Order());

			// Dates sort by their Timestamp; the row without one sorts by its empty text.
			AddRow("d", "w", new DateTime(2001, 12, 31));
			list.SortIndex = 2;
			list.SortColumn();
			// Ascending by date: c's empty text comes first, then 1960 (a), 1980 (b) and 2001 (d).
			Assert.AreEqual("c a b d", Order());
			list.Columns[2].SortState = ColumnSortState.SortedDown;
			list.SortColumn();
			Assert.AreEqual("d b a c", Order());

			// No column to sort by leaves the order alone.
			list.SortIndex = 3;
			list.SortColumn();
			list.SortIndex = -1;
			list.SortColumn();
			Assert.AreEqual("d b a c", Order());
		}

		[Test]
		public void RowClickFocusesAndSelectsOneRow()
		{
			EXamItem oFirst = AddRow("a", "x", DateTime.MinValue);
			EXamItem oSecond = AddRow("b", "y", DateTime.MinValue);
			oFirst.Selected = true;
			senders.Clear();

			// y 63 (40 + 18 + 5) lies inside the second row.
			list.Press(10, 40 + 18 + 5, 10);

			Assert.AreSame(oSecond, list.FocusedItem);
			Assert.IsTrue(oSecond.Selected);
			Assert.IsFalse(oFirst.Selected);
			Assert.AreEqual(1, list.SelectedItems.Count);
			Assert.IsTrue(senders.Count > 0);
			foreach(object oSender in senders)
				Assert.AreSame(list, oSender);

			// A click below the last row changes nothing.
			list.Press(10, 200, 10);
			Assert.AreSame(oSecond, list.FocusedItem);
		}

		[Test]
		public void HeaderClickSortsAndTogglesDividerDragResizes()
		{
			AddRow("a", "y", DateTime.MinValue);
			AddRow("b", "x", DateTime.MinValue);
			// x 85 lies in the second column, since columns are 80 wide, and y 30 lies in the
			// header band from 20 to 40. The first click sorts that column SortedDown.
			list.Press(85, 30, 85);
			Assert.AreEqual(1, list.SortIndex);
			Assert.AreEqual(ColumnSortState.SortedDown, list.Columns[1].SortState);
			Assert.AreEqual("a b", Order());
			list.Press(85, 30, 85);
			Assert.AreEqual(ColumnSortState.SortedUp, list.Columns[1].SortState);
			Assert.AreEqual("b a", Order());

			// Pressing on a divider and dragging resizes the column instead of sorting.
			list.Press(80, 30, 130);
			Assert.AreEqual(130, list.Columns[0].Width);
			Assert.AreEqual(1, list.SortIndex);
			// With AutoSort off, a header click on column 0 leaves SortIndex at 1.
			list.AutoSort = false;
			list.Press(10, 30, 10);
			Assert.AreEqual(1, list.SortIndex);
		}

		/// <summary>
		/// Throws where a collection grows past ten items.
		/// </summary>
		private class SmallItemCollection : EXamItemCollection
		{
			/// <summary>
			/// base(null) gives a collection that belongs to no list.
			/// </summary>
			public SmallItemCollection() : base(null) {}

			protected override void OnInsert(int nIndex, object oValue)
			{
				if(this.Count >= 10)
					throw new InvalidOperationException("more than ten items");
			}
		}

		[Test]
		public void MoveAllOntoItselfKeepsTheItems()
		{
			SmallItemCollection oItems = new SmallItemCollection();
			EXamItem oFirst = oItems.Add("a");
			EXamItem oSecond = oItems.Add("b");
			// MoveAll onto the same collection must leave exactly the two items, as the same
			// objects and in the same order.
			oItems.MoveAll(oItems);
			Assert.AreEqual(2, oItems.Count);
			Assert.AreSame(oFirst, oItems[0]);
			Assert.AreSame(oSecond, oItems[1]);
		}

		[Test]
		public void MovedRowReportsToItsNewList()
		{
			EXamItem oItem = AddRow("a", "x", DateTime.MinValue);
			ArrayList oOtherSenders = new ArrayList();
			using(EXamListView oOther = new EXamListView())
			{
				oOther.ItemChangedEvent += delegate(object source, ChangedEventArgs e) { oOtherSenders.Add(source); };
				// Moving the row counts as one change in the new list. After the move, cell edits
				// report only to the new list.
				list.Items.Move(oOther.Items, 0);
				Assert.AreEqual(1, oOtherSenders.Count);
				senders.Clear();
				oItem.SubItems[1].Text = "y";
				Assert.AreEqual(2, oOtherSenders.Count);
				Assert.AreEqual(0, senders.Count);
			}
		}

		[Test]
		public void ClearResetsFocus()
		{
			list.FocusedItem = AddRow("a", "x", DateTime.MinValue);
			// Clearing removes the focused row, so both the focus and the selection must be empty
			// afterwards.
			list.Items.Clear();
			Assert.IsNull(list.FocusedItem);
			Assert.AreEqual(0, list.SelectedItems.Count);
		}
	}
}
