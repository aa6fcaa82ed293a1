using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace JalroTra.DS.DigeXam.Controls.ListView // für dieses Projekt
{
	/// <summary>
	/// Der ItemCollectionEditor ist ein Editor, um die ItemCollection eines ListView zubearbeiten.
	/// </summary>
	public class ItemCollectionEditor : CollectionEditor
	{
		public ItemCollectionEditor(Type type) : base (type){}

		/// <summary>
		/// diese Methode wird aufgrufen, wenn der Benutzer im Eigenschaftenfenster "..." 
		/// einer Collection anklicht.
		/// Nach der Bearbeitung wird die ListView neu gezeichnet.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="isp"></param>
		/// <param name="obj">Object</param>
		/// <returns>
		/// Object:  die bearbeitete Item-Collection.
		/// </returns>
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider isp, Object obj)
		{
			// context.Instance must be an EXamListView; any other owner makes this cast throw.
			EXamListView oListView = (EXamListView)context.Instance;
			Object oResult = base.EditValue (context, isp, obj);
			// Repaints the list after the dialog closes so the edits show at once.
			oListView.Refresh();
			return oResult;
		}
	}
}
