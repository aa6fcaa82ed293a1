using System;
using System.Collections;
using JalroTra.DS.DigeXam.Controls.EventArgs;
using JalroTra.DS.DigeXam.Controls;

namespace JalroTra.DS.DigeXam.Controls.ListView // für dieses Projekt
{
	/// <summary>
	/// Definition einer Item-Collection
	/// </summary>
	public class EXamItemCollection : CollectionBase
	{
		private EXamListView m_Parent;
		public  event ChangedEventHandler ChangedEvent;

        #region Construction
        public EXamItemCollection(EXamListView newParent)
        {
            Parent = newParent;
        }
        #endregion Construction

        #region Eventhandling

        /// <summary>
        /// Re-raises an item's change with the item, not this collection, as source.
        /// </summary>
        public void Item_Changed(object source, ChangedEventArgs e)
        {
            if (this.ChangedEvent != null)
                this.ChangedEvent(source, e);
        }

        #endregion Eventhandling

        #region Overwriting
        /// <summary>
        /// CollectionBase calls OnClear before it empties the list, so handlers of this event still
        /// see the old items.
        /// </summary>
        protected override void OnClear()
		{
			if (this.ChangedEvent != null)
				this.ChangedEvent(this, new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
		}

		/// <summary>
		/// Raised again once the list is empty, so the list view drops its focus and scroll range.
		/// </summary>
		protected override void OnClearComplete()
		{
			if (this.ChangedEvent != null)
				this.ChangedEvent(this, new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
		}

		#endregion Overwriting

		#region Peroperties

		/// <summary>
		/// Get/Set zugeörige ListView
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Parent")]
		public EXamListView Parent
		{
			get
			{
				return m_Parent;
			}
			set
			{
				m_Parent = value;
			}
		}

		/// <summary>
		/// Index 
		/// </summary>
		[System.ComponentModel.Description("Item Collection")]
		[System.ComponentModel.Browsable(true)]
		public EXamItem this[int nItemIndex]
		{
			get
			{
				return (EXamItem) this.List[nItemIndex];
			}
			set
			{
				this.List[nItemIndex] = value;
			}
		}

		/// <summary>
		/// Liste mit selectierten Items
		/// </summary>
		[System.ComponentModel.Description("Selected Items Array")]
		[System.ComponentModel.Browsable(false)]
		public ArrayList SelectedItems
		{
			get
			{
				// Builds a new list on each call; changing it does not change the selection.
				ArrayList oArray = new ArrayList();

				for(int nIndex=0; nIndex < this.Count; nIndex++)
				{
					if(this[nIndex].Selected == true)
					{
						oArray.Add(this[nIndex]);
					}
				}

				return oArray;
			}
		}

		/// <summary>
		/// Liste mit den Indicies der selektierten Items
		/// </summary>
		[System.ComponentModel.Description("Selected Items Array Of Indicies")]
		[System.ComponentModel.Browsable(false)]
		public ArrayList SelectedIndicies
		{
			get
			{
				// Indices are boxed ints in ascending order.
				ArrayList oArray = new ArrayList();

				for(int nIndex=0; nIndex < this.Count; nIndex++)
				{
					if(this[nIndex].Selected == true)
					{
						oArray.Add(nIndex);
					}
				}

				return oArray;
			}
		}

		#endregion Properties

		#region Handling

		/// <summary>
		/// Elemente sortieren
		/// </summary>
		/// <param name="bSortDown">sort absteigend</param>
		public void Sort(bool bSortDown)
		{
			// ArrayList.Sort relies on the items' own IComparable order and throws
			// InvalidOperationException if an item lacks it. Sorting goes through InnerList, so no
			// ChangedEvent is raised.
			this.InnerList.Sort();

			if(bSortDown == true)
			{
				// Descending order is the ascending result reversed.
				this.InnerList.Reverse();
			}
		}

		/// <summary>
		/// Item hinzufügen
		/// </summary>
		/// <param name="strItemText">Itemname</param>
		/// <returns>Item</returns>
		public EXamItem Add(string strItemText)
		{
			return this.Insert(-1, strItemText);
		}

		/// <summary>
		/// Item in eine Position einfügen
		/// </summary>
		/// <param name="nIndex">Itemposition</param>
		/// <param name="strItemText">Itemname</param>
		/// <returns>Item</returns>
		public EXamItem Insert(int nIndex, string strItemText)
		{
			EXamItem oItem = new EXamItem(this.Parent);

            oItem.ChangedEvent += new ChangedEventHandler(this.Item_Changed);

			oItem.SubItems[0].Text = strItemText;

			// A negative index appends, and List.Add returns the new position. An index beyond
			// Count makes the list throw ArgumentOutOfRangeException.
			if(nIndex < 0)
			{
				nIndex = this.List.Add(oItem);
			}
			else
			{
				this.List.Insert(nIndex, oItem);
			}

			if(this.ChangedEvent != null)
				this.ChangedEvent(this,new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));

			return oItem;
		}

		/// <summary>
		/// Item entfernen
		/// </summary>
		/// <param name="nItemIndex">Index</param>
		public void Remove(int nItemIndex)
		{
			// An out-of-range index is ignored and raises no event.
			if(nItemIndex >= this.Count || nItemIndex < 0)
			{
				return;
			}

			this.List.RemoveAt(nItemIndex);

			if(this.ChangedEvent != null)
				this.ChangedEvent(this,new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
		}
	
		/// <summary>
		/// Item in eine andere Liste verschieben
		/// </summary>
		/// <param name="target">Zielliste</param>
		/// <param name="nItemIndex">Listenindex</param>
		public void Move(EXamItemCollection target, int nItemIndex)
		{
			if(nItemIndex >= this.Count || nItemIndex < 0)
			{
				return;
			}

			// The item is appended to the target before it is removed here, so with the target
			// equal to this collection the item ends up at the end.
			this.HandOver(this[nItemIndex], target);
			target.List.Add(this[nItemIndex]);
			this.List.RemoveAt(nItemIndex);

			if(this.ChangedEvent != null)
				this.ChangedEvent(this,new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
			if(target != this && target.ChangedEvent != null)
				target.ChangedEvent(target,new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
		}

		/// <summary>
		/// Item in eine andere Liste verschieben
		/// </summary>
		/// <param name="target">Zielliste</param>
		public void MoveAll(EXamItemCollection target)
		{
			// Onto itself every item stays where it is.
			if(target == this)
			{
				return;
			}

			// Every item is copied first and the source is emptied once afterwards, so the loop
			// indices stay valid while copying.
			for(int nIndex=0; nIndex < this.Count; nIndex++)
			{
				this.HandOver(this[nIndex], target);
				target.List.Add(this[nIndex]);
			}

			this.List.Clear();

			if(this.ChangedEvent != null)
				this.ChangedEvent(this,new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
			if(target.ChangedEvent != null)
				target.ChangedEvent(target,new ChangedEventArgs(ChangedTypes.ItemCollectionChanged,""));
		}

		/// <summary>
		/// A moved item reports its changes to the target and sorts by the target's view.
		/// </summary>
		private void HandOver(EXamItem oItem, EXamItemCollection target)
		{
			oItem.ChangedEvent -= new ChangedEventHandler(this.Item_Changed);
			oItem.ChangedEvent += new ChangedEventHandler(target.Item_Changed);
			oItem.Parent = target.Parent;
		}

		/// <summary>
		/// Auswahl löschen
		/// </summary>
		public void ClearSelection()
		{
			for(int nIndex=0 ; nIndex < this.List.Count; nIndex++)
			{
				this[nIndex].Selected = false;
			}
		}

		/// <summary>
		/// Auswahl löschen
		/// </summary>
		/// <param name="itemIgnore">ignoriertes Item</param>
		public void ClearSelection(EXamItem itemIgnore)
		{
			for(int nIndex = 0 ; nIndex < this.List.Count; nIndex++)
			{
				EXamItem oItem = this[nIndex];

				if(oItem != itemIgnore)
				{
					oItem.Selected = false;
				}
			}
		}

		/// <summary>
		/// nächstes Item mit dem entsprechenden Text finden
		/// </summary>
		/// <param name="nStartIndex">Startindex</param>
		/// <param name="nColumn">Index der Spalte</param>
		/// <param name="strItemText">der zu suchende Text</param>
		/// <returns>Itemindex</returns>
		public int FindNextItemIndex(int nStartIndex, int nColumn, string strItemText)
		{
			// A start beyond Count restarts at 0; a start equal to Count finds nothing. The start
			// item itself is tested. nColumn must be a valid sub-item index for every item
			// searched, and the text match is exact and case-sensitive.
			if(nStartIndex < 0 || nStartIndex > this.Count)
			{
				nStartIndex = 0;
			}

			for(int nIndex = nStartIndex; nIndex < this.Count; nIndex++)
			{
				if( strItemText == this[nIndex].SubItems[nColumn].Text)
				{
					return nIndex;
				}
			}

			return -1;
		}

		/// <summary>
		/// nächstes selektiertes Item finden
		/// </summary>
		/// <param name="nStartIndex">Startindex</param>
		/// <returns>Itemindex</returns>
		public int GetNextSelectedItemIndex(int nStartIndex)
		{
			// The search begins after nStartIndex, so pass -1 to include item 0; an out-of-range
			// start is treated as -1. Example: start 2 tests items 3 and onward.
			if(nStartIndex < 0 || nStartIndex > this.Count)
			{
				nStartIndex = -1;
			}

			for(int nIndex = nStartIndex + 1; nIndex < this.Count; nIndex++)
			{
				if(this[nIndex].Selected == true)
				{
					return nIndex;
				}
			}

			return -1;
		}

		/// <summary>
		/// Item-Index suchen
		/// </summary>
		/// <param name="item">Item</param>
		/// <returns>Itemindex</returns>
		public int FindItemIndex(EXamItem item)
		{
			for(int nIndex = 0; nIndex < this.Count; nIndex++)
			{
				if(item == this[nIndex])
				{
					return nIndex;
				}
			}

			return -1;
		}

		#endregion Handling
	}
}
