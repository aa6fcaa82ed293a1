using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Implements a checkbox control that supports three states and graphical representation by bitmaps
	/// It's only intented to be used together with eXamLib
	/// </summary>
	public class EXamCheckbox : UserControl
	{
		/// <summary>
		/// Container for designer-created components; released in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EXamCheckbox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes designer components only when called from Dispose(), not from the finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Events
		/// <summary>
		/// Raised when the state of the checkbox changes.
		/// </summary>
		[CategoryAttribute("Action")]
		public event EventHandler StateChanged;
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = Color.Black;
			this.Name = "EXamCheckbox";
			this.Size = new System.Drawing.Size(50, 50);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EXamCheckbox_KeyPress);
			this.Click += new System.EventHandler(this.EXamCheckbox_Click);
			this.Enter += new System.EventHandler(this.EXamCheckbox_Enter);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EXamCheckbox_Paint);
			this.Leave += new System.EventHandler(this.EXamCheckbox_Leave);
			this.DoubleClick += new System.EventHandler(this.EXamCheckbox_DoubleClick);

		}
		#endregion
		#region Properties
		/// <summary>
		/// Current state 0,1 or 2
		/// </summary>
		private int _State = 0;
		/// <summary>
		/// Valid states are 0 (unchecked), 1 (checked OK) and 2 (checked not OK). Out-of-range
		/// values are stored as 0.
		/// </summary>
		public int State 
		{ 
			get 
			{ 
				return _State;
			}
			set
			{
				// This compares the raw value, so setting 5 while in state 0 returns here. Setting
				// 5 while in state 1 stores 0.
				if (_State == value)
				{	// no change -> no changed event and no repaint
					return;
				}	// states are limited to 0,1 and 2, anything else becomes 0
				_State = (value < 0 || value >= 3) ? 0 : value;
				// Raised after the new value is stored, so handlers read the new State.
				if (StateChanged != null)
				{	// inform interested clients
					StateChanged(this, new System.EventArgs());
				}
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Color for the back color painting
		/// </summary>
		private System.Drawing.Color _color;
		[CategoryAttribute("Appearance"),
			DescriptionAttribute("Back color for this control")]
		public System.Drawing.Color Color
		{			
			get 
			{ 
				return _color;
			}
			set
			{
				_color = value;
				this.Invalidate(true);
			}
		}
		/// <summary>
		/// Convenience method that returns the current state expressed as a boolean
		/// </summary>
		public bool BooleanState
		{			
			get 
			{ 
				return (State == 1);
			}
			// False maps to state 2 (not OK), not to 0. The getter returns false for both 0 and 2.
			set
			{
				State = (value == true) ? 1 : 2;
			}
		}
		/// <summary>
		/// Image, that is painted, when the control is in state 0
		/// </summary>
		internal System.Drawing.Image _PictureUnchecked = null;
		[CategoryAttribute("Appearance"),
			DefaultValue(null),
			DescriptionAttribute("Image for unchecked state")]
		public System.Drawing.Image PictureUnchecked
		{			
			get 
			{ 
				return _PictureUnchecked;
			}
			set
			{
				_PictureUnchecked = value;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Focus rectangle in eXamButton-style or symmetric
		/// </summary>
		internal bool _buttonStyleFocus = false;
		[CategoryAttribute("Appearance"),
			DefaultValue(false),
			DescriptionAttribute("Focus rectangle in eXamButton-style or symmetric")]
		public bool ButtonStyleFocus
		{			
			get 
			{ 
				return _buttonStyleFocus;
			}
			set
			{
				_buttonStyleFocus = value;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Image, that is painted, when the control is in state 1
		/// </summary>
		internal System.Drawing.Image _PictureCheckedOK = null;
		[CategoryAttribute("Appearance"),
			DefaultValue(null),
			DescriptionAttribute("Image for checked OK state")]
		public System.Drawing.Image PictureCheckedOK
		{			
			get 
			{ 
				return _PictureCheckedOK;
			}
			set
			{
				_PictureCheckedOK = value;
				this.Invalidate(true);
			}
		}
		/// <summary>
		/// Image, that is painted, when the control is in state 2
		/// </summary>
		internal System.Drawing.Image _PictureCheckedNotOK = null;
		[CategoryAttribute("Appearance"),
			DefaultValue(null),
			DescriptionAttribute("Image for checked not OK state")]
		public System.Drawing.Image PictureCheckedNotOK
		{			
			get 
			{ 
				return _PictureCheckedNotOK;
			}
			set
			{
				_PictureCheckedNotOK = value;
				this.Invalidate(true);
			}
		}
		#endregion
		#region GUI event methods
		/// <summary>
		/// User used the mouse to click on the control
		/// </summary>
		private void EXamCheckbox_Click(object sender, System.EventArgs e)
		{
			// Takes focus first so the focus rectangle is drawn with the new state.
			Focus();
			this.NextState();
		}

		/// <summary>
		/// A double click normally also raises Click, so the state can advance twice.
		/// </summary>
		private void EXamCheckbox_DoubleClick(object sender, System.EventArgs e)
		{
			this.NextState();
		}

		private void EXamCheckbox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == ' ')
			{	// pressed key is a Space
				this.NextState();
			}
		}
		/// <summary>
		/// Add focus rectangle
		/// </summary>
		private void EXamCheckbox_Enter(object sender, System.EventArgs e)
		{
			this.Invalidate(true);
		}
		/// <summary>
		/// Remove focus rectangle
		/// </summary>
		private void EXamCheckbox_Leave(object sender, System.EventArgs e)
		{
			this.Invalidate(true);
		}
		#endregion
		/// <summary>
		/// Find state, is called from mouse click and keypress
		/// </summary>
		public void NextState()
		{
			// From 2 the state goes straight to 1, with one StateChanged. The mouse and keyboard
			// cycle is 0→1→2→1→2…, so user input never returns to 0.
			if (State >= 2)
			{
				State = 1;
			}
			else
			{
				State++;
			}
			// The State setter already repaints on change; this repaints again even without a
			// change.
			this.Invalidate(true);
		}

		private void EXamCheckbox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// paint black border around control
			using (SolidBrush brush = new System.Drawing.SolidBrush(this.BackColor))
				e.Graphics.FillRectangle(brush, 0,0,this.Width,this.Height);
			// paint colored rectangle
            using (SolidBrush brush = new System.Drawing.SolidBrush(this.Color))
                e.Graphics.FillRectangle(brush, 1, 1, this.Width - 2, this.Height - 2);

			// draw symbol for current state
			switch (_State)
			{
				case 0:		// state is 0, draw picture for state 0
				{
					if (PictureUnchecked != null)
					{
						e.Graphics.DrawImage(_PictureUnchecked, new Rectangle(1,1,this.Width-2,this.Height-2));
					}
					break;
				}
				case 1:		// state is 1, draw picture for state 1
				{
					if (PictureCheckedOK != null)
					{
						e.Graphics.DrawImage(_PictureCheckedOK, new Rectangle(1,1,this.Width-2,this.Height-2));
					}
					break;
				}
				case 2:		// state is 2, draw picture for state 2
				{
					if (PictureCheckedNotOK != null)
					{
						e.Graphics.DrawImage(_PictureCheckedNotOK, new Rectangle(1,1,this.Width-2,this.Height-2));
					}
					break;
				}
				default:	// should not occur
				{
					break;
				}
			}

			// draw focus rectangle
			if (this.Focused)
			{	// only if it has the focus
				if (_buttonStyleFocus)
				{
					// Inset by 5 with width and height minus 13, so the rectangle is not centred.
					// On 50×50 it spans 5..42.
					ControlPaint.DrawFocusRectangle(e.Graphics, new System.Drawing.Rectangle(5, 5, this.Size.Width-13, this.Size.Height-13));
				}
				else
				{
					// Symmetric 2-pixel inset inside the 1-pixel border. On 50×50 it spans 2..48.
					ControlPaint.DrawFocusRectangle(e.Graphics, new System.Drawing.Rectangle(2, 2, this.Size.Width-4, this.Size.Height-4));
				}
			}
		}
    }
}
