/*
 * A user control that starts out disabled and adds no members of its own beyond what UserControl
 * provides.
 */
#region Using directives

using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Resources;


#endregion

namespace JalroTra.DS.DigeXam.Controls
{
	public class EXamInfoItem : UserControl
	{
        /// <summary>
        /// CodeCtor
        /// </summary>
        public EXamInfoItem()
        {
            Enabled = false;
        }
    }
}
