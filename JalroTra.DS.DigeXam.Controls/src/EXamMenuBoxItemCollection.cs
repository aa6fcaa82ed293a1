/*
 * A list of EXamMenuBoxItem objects built on CollectionBase, with typed add, insert, remove and
 * lookup, plus lookup by item Name. The CollectionBase hooks at the end throw ArgumentException
 * for any other type, including null, so access through the untyped IList obeys the same rule.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Collection of EXamMenuBoxItem connected to an EXamMenuBox.
	/// </summary>
    public class EXamMenuBoxItemCollection : System.Collections.CollectionBase
	{
        public EXamMenuBoxItem this[int index]
		{
            get { return base.List[index] as EXamMenuBoxItem; }
            set { base.List[index] = value; }
		}

        /// <summary>
        /// When no item has the name, GetItemIndex gives -1, and the list indexer then throws
        /// ArgumentOutOfRangeException for both get and set.
        /// </summary>
        public EXamMenuBoxItem this[string strName]
        {
            get
            {
                return (this[GetItemIndex(strName)]);
            }
            set
            {
                base.List[GetItemIndex(strName)] = value;
            }
        }
        /// <summary>
        /// This is a linear, case-sensitive, ordinal search; with duplicate names the first match
        /// wins. Null entries cannot occur because the hooks reject null, so this[i].Name is always
        /// reachable.
        /// </summary>
        public int GetItemIndex(string strName)
        {
            for (int i = 0; i < this.List.Count; i++)
            {
                if (this[i].Name == strName)
                {
                    return (i);
                }
            }
            return (-1);
        }
        /// <summary>
        /// The return value is the index at which the item was appended.
        /// </summary>
        public int Add(EXamMenuBoxItem obj)
		{
			return base.List.Add(obj);
		}

        public int IndexOf(EXamMenuBoxItem obj)
		{
			return base.List.IndexOf(obj);
		}

        public void Insert(int index, EXamMenuBoxItem obj)
		{
			base.List.Insert(index, obj);
		}

        public void Remove(EXamMenuBoxItem obj)
		{
			base.List.Remove(obj);
		}

        public bool Contains(EXamMenuBoxItem obj)
		{
			return base.List.Contains(obj);
		}

        /// <summary>
        /// CollectionBase calls OnValidate before this hook on insert, so the same check runs
        /// twice.
        /// </summary>
        protected override void OnInsert(int index, object obj)
        {
            if (obj is EXamMenuBoxItem == false)
                throw new System.ArgumentException("obj must be of type EXamMenuBoxItem.", "obj");
        }

		protected override void OnRemove(int index, object obj)
		{
			if (obj is EXamMenuBoxItem == false)
				throw new System.ArgumentException("obj must be of type EXamMenuBoxItem.", "obj");
		}

		/// <summary>
		/// This check guards the value being written; the old value is not checked.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue is EXamMenuBoxItem == false)
				throw new System.ArgumentException("newValue must be of type EXamMenuBoxItem.", "newValue");
		}

		protected override void OnValidate(object obj)
		{
			if (obj is EXamMenuBoxItem == false)
				throw new System.ArgumentException("obj must be of type EXamMenuBoxItem.", "obj");
        }

    }
}
