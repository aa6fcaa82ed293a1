using System;

namespace JalroTra.DS.DigeXam.Controls.EventArgs
{
	/// <summary>
	/// EventHandler for DynamicList Changed event
	/// </summary>
	public delegate void ChangedEventHandler( object source, ChangedEventArgs e );

	/// <summary>
	/// Types of ConfigChanged events.
	/// </summary>
	public enum ChangedTypes {GeneralInvalidate,SubItemChanged, ItemChanged, ItemCollectionChanged, ColumnChanged, ColumnCollectionChanged, FocusedChanged} ;
}
