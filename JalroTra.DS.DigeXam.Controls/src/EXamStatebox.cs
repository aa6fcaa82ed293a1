/*
 * A clickable box with an integer State of 0 to 4 that draws the image for its current state
 * inside a one-pixel border. A click, a double-click or the space key each call NextState, which
 * moves through 1 to 4 and wraps. The State setter maps out-of-range values to 0, raises
 * StateChanged and repaints. Painting fills BackColor as the border and Color as the inside, then
 * scales the state's image over the inside and adds a focus rectangle when focused; Enter and
 * Leave repaint to show or remove it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	public class EXamStatebox : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
				
		/// <summary>
		/// Through the setter this stays between 0 and 4; 0 is the starting value and the result of
		/// any out-of-range assignment.
		/// </summary>
		private int _State = 0;
		/// <summary>
		/// The image fields are internal, so code in this assembly can assign them directly,
		/// without the repaint that the properties trigger.
		/// </summary>
		internal Image _PictureUnchecked = null;
		internal Image _PictureState1 = null;
		internal Image _PictureState2 = null;
		internal Image _PictureState3 = null;
		internal Image _PictureState4 = null;
		/// <summary>
		/// Until Color is set this holds Color.Empty, which is fully transparent, so the inner fill
		/// draws nothing and BackColor shows through.
		/// </summary>
		Color _color;

		[Category("Action")]
		public event EventHandler StateChanged;

		#region Eigenschaften

		public EXamStatebox()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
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

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.BackColor = Color.Black;
            this.Name = "EXamStatebox";
            this.Size = new System.Drawing.Size(50, 50);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EXamStatebox_KeyPress);
            this.Click += new System.EventHandler(this.EXamStatebox_Click);
            this.Enter += new System.EventHandler(this.EXamStatebox_Enter);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EXamStatebox_Paint);
            this.Leave += new System.EventHandler(this.EXamStatebox_Leave);
            this.DoubleClick += new System.EventHandler(this.EXamStatebox_DoubleClick);
		}

		#endregion

		/// <summary>
		/// Get or set the state variable.
		/// </summary>
		public int State
		{
			get
			{
				return _State;
			}
			set
			{
                // The check uses the raw value before it is mapped. For example, with State 0,
                // assigning 7 passes the check, stores 0 and still raises StateChanged.
                if (_State == value) return;

                int tempState = 0;

                if (value >= 0 && value < 5) { tempState = value; }
				_State = tempState;

                // The event fires after _State is stored, so handlers read the new value.
                if (StateChanged != null)
                {
                    StateChanged(this, new System.EventArgs());
                }

                // Passing true also invalidates child controls.
                this.Invalidate(true);
			}
		}

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Image for unchecked state")]
        public Image PictureUnchecked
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

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Image for state 1")]
        public Image PictureState1
        {
            get
            {
                return _PictureState1;
            }
            set
            {
                _PictureState1 = value;
                this.Invalidate(true);
            }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Image for state 2")]
        public Image PictureState2
        {
            get
            {
                return _PictureState2;
            }
            set
            {
                _PictureState2 = value;
                this.Invalidate(true);
            }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Image for state 3")]
        public Image PictureState3
        {
            get
            {
                return _PictureState3;
            }
            set
            {
                _PictureState3 = value;
                this.Invalidate(true);
            }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Image for state 4")]
        public Image PictureState4
        {
            get
            {
                return _PictureState4;
            }
            set
            {
                _PictureState4 = value;
                this.Invalidate(true);
            }
        }

        [Description("Back color for this control")]
        [Category("Appearance")]
        public Color Color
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
        #endregion

        #region Ereignisbehandlung
        private void EXamStatebox_Click(object sender, System.EventArgs e)
        {
            // Focus is taken first, so the focus rectangle appears and later space-key presses
            // reach this control.
            this.Focus();
            NextState();
        }

        private void EXamStatebox_DoubleClick(object sender, System.EventArgs e)
        {
            NextState();
        }

        private void EXamStatebox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the space character advances the state; other keys are ignored.
            if (e.KeyChar == ' ') NextState();
        }

        private void EXamStatebox_Enter(object sender, System.EventArgs e)
        {
            // Entering and leaving repaint the control so the focus rectangle at the end of the
            // paint handler is added or removed.
            this.Invalidate(true);
        }

        private void EXamStatebox_Leave(object sender, System.EventArgs e)
        {
            this.Invalidate(true);
        }
        #endregion

        /// <summary>
        /// Switch to the next state.
        /// </summary>
        public void NextState()
        {
            // From 4 the state goes straight to 1, with one StateChanged. The cycle is 1, 2, 3,
            // 4, 1.
            if (State >= 4) State = 1; else State += 1;

            // The State setter has already invalidated whenever the value changed.
            this.Invalidate(true);
        }

        private void EXamStatebox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            
            // The first fill covers the whole control with BackColor; the second, inset by one
            // pixel, leaves that color as a one-pixel border.
            using (SolidBrush brush = new System.Drawing.SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(brush, 0, 0, this.Width, this.Height);
            using (SolidBrush brush = new System.Drawing.SolidBrush(Color))
                e.Graphics.FillRectangle(brush, 1, 1, this.Width - 2, this.Height - 2);
            // The setter keeps _State between 0 and 4, so each possible value has a case. A state
            // without an image shows only the Color fill.
            switch (_State)
            {
                case 0:
                    if (_PictureUnchecked != null)
                    {
                        // The image is stretched to the inner rectangle; on the default 50x50 size
                        // it is drawn at (1,1) with size 48x48.
                        e.Graphics.DrawImage(_PictureUnchecked, 1, 1, this.Width - 2, this.Height - 2);
                    }
                    break;
                case 1:
                    if (_PictureState1 != null)
                    {
                        e.Graphics.DrawImage(_PictureState1, 1, 1, this.Width - 2, this.Height - 2);
                    }
                    break;
                case 2:
                    if (_PictureState2 != null)
                    {
                        e.Graphics.DrawImage(_PictureState2, 1, 1, this.Width - 2, this.Height - 2);
                    }
                    break;
                case 3:
                    if (_PictureState3 != null)
                    {
                        e.Graphics.DrawImage(_PictureState3, 1, 1, this.Width - 2, this.Height - 2);
                    }
                    break;
                case 4:
                    if (_PictureState4 != null)
                    {
                        e.Graphics.DrawImage(_PictureState4, 1, 1, this.Width - 2, this.Height - 2);
                    }
                    break;
            }

            if (this.Focused)
            {
                // The focus rectangle is inset by two pixels, one inside the border; on a 50x50
                // control it is 46x46 at (2,2).
                System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, new System.Drawing.Rectangle(2, 2, this.Size.Width - 4, this.Size.Height - 4));
            }
        }
        
    }
}
