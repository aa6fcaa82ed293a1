using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization; 
using System.Reflection;

namespace JalroTra.DS.DigeXam.Controls.ListView // für dieses Projekt
{
	/// <summary>
	/// Der ItemConverter ist für die Serialisierung des Items bzw. der ItemCollection zuständig.
	/// </summary>
	public class EXamItemConverter : TypeConverter 
	{
        #region Konvertierung eines Object
        /// <summary>
		/// Für das Item-Object wird true returniert um zu signalisieren das
		///  das Item Object in einen InstanceDescriptor konvertiert werden kann.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destinationType">Typ des Source-Object</param>
		/// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType) 
		{ 
			// Returns true for any value; ConvertTo handles only EXamItem and passes everything
			// else to the base converter.
			if (destinationType == typeof(InstanceDescriptor)) 
			{ 
				return true; 
			} 
			return base.CanConvertTo(context, destinationType); 
		} 

		/// <summary>
		/// Diese Methode wird aufgerufen wenn irgendetwas umgewandelt werden soll. 
		/// Dast ist aber nur der Fall wenn oben (CanConvertTo) true returniert wurde.
		/// </summary>
		/// <param name="context">context</param>
		/// <param name="culture">culture</param>
		/// <param name="obj">obj</param>
		/// <param name="destinationType">destinationType</param>
		/// <returns>object</returns>
		/// <remarks>
		/// In die InstanceDescriptor-Instanz wird der 
		/// standardmäßig aufzurufende Konstruktor für das Item-Objekt übergeben.
		/// Das ist notwendig da bei der De-Serialisierung zuerst der Standart-Konstruktor
		/// aufgerufen wird.
		/// </remarks>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object obj, Type destinationType) 
		{ 
			if (destinationType == typeof(InstanceDescriptor) && obj is EXamItem) 
			{ 
				// rufe standardmäßig den parameterlosen Konstruktor auf
				Type[] oTypes = new Type[0]; 
				ConstructorInfo ctor = typeof(EXamItem).GetConstructor(oTypes); 

				// GetConstructor finds only a public parameterless constructor; without one the
				// base conversion runs instead.
				if (ctor != null) 
				{ 
					// The descriptor names only the parameterless constructor, with no arguments;
					// isComplete false tells the serializer to write the item's remaining
					// properties as separate assignments.
					return new InstanceDescriptor(ctor, null, false); 
				} 
			}

			return base.ConvertTo(context, culture, obj, destinationType); 
		} 
        #endregion
    }
}
