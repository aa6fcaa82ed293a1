/*
 * Typed list of EXamMenuBox objects built on CollectionBase, with lookup by index or by control
 * Name. The typed methods pass to the inner List, and the CollectionBase hooks at the end throw
 * ArgumentException for any object that is not an EXamMenuBox.
 */
using System;
using System.Collections;

namespace JalroTra.DS.DigeXam.Controls // für dieses Projekt
{
    /// <summary>
    /// Summary description for EXamMenuBoxCollection.
    /// </summary>
    public class EXamMenuBoxCollection : CollectionBase
    {
        #region Properties / Methoden
        public EXamMenuBox this[int index]
        {
            get
            {
                return (this.List[index] as EXamMenuBox);
            }

            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// An unknown name gives index -1, and the CollectionBase list then throws
        /// ArgumentOutOfRangeException for both get and set.
        /// </summary>
        public EXamMenuBox this[String strName]
        {
            get
            {
                return this[this.GetItemIndex(strName)];
            }

            set
            {
                this[this.GetItemIndex(strName)] = value;
            }
        }

        /// <summary>
        /// Returns the first box whose Name matches by exact, case-sensitive comparison, or -1.
        /// </summary>
        public int GetItemIndex(String strName)
        {
            for (int i = 0; i < this.List.Count; i++)
            {
                if (this[i].Name == strName)
                    return i;
            }
            return -1;
        }

        public int Add(EXamMenuBox obj)
        {
            // Returns the position where the box was appended.
            return (this.List.Add(obj));
        }

        public int IndexOf(EXamMenuBox obj)
        {
            return (this.List.IndexOf(obj));
        }

        public void Insert(int index, EXamMenuBox obj)
        {
            this.List.Insert(index, obj);
        }

        public void Remove(EXamMenuBox obj)
        {
            this.List.Remove(obj);
        }

        public bool Contains(EXamMenuBox obj)
        {
            return (this.List.Contains(obj));
        }
        #endregion Properties / Methoden

        #region Ereignis ausgelöste Methoden
        protected override void OnInsert(int index, Object obj)
        {
            // Checked before an insert; a null item or any other type throws.
            if (!(obj is EXamMenuBox))
                throw new
                    ArgumentException("obj must be of type EXamMenuBox.", "obj");
        }

        protected override void OnRemove(int index, Object obj)
        {
            if (!(obj is EXamMenuBox))
                throw new
                    ArgumentException("obj must be of type EXamMenuBox.", "obj");
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            // A replacement must also be an EXamMenuBox; the old value is not checked.
            if (!(newValue is EXamMenuBox))
                throw new
                    ArgumentException("newValue must be of type EXamMenuBox.", "newValue");
        }

        protected override void OnValidate(Object obj)
        {
            // CollectionBase calls this before insert, set and remove, so null is rejected as
            // well.
            if (!(obj is EXamMenuBox))
                throw new
                    ArgumentException("obj must be of type EXamMenuBox.", "obj");
        }
        #endregion Ereignis ausgelöste Methoden
    }
}
