/*
 * Shows the client area of a child window: a help label that fills most of it, a discard button
 * anchored bottom-right and, in design mode only, a gripper image. GripperPosition is given as
 * offsets from the right and bottom edges. Each resize, and each new GripperPosition, turns it
 * into the absolute GripperDisplay rectangle that the paint handler draws into. Active picks the
 * active or the inactive gripper image, and a click on the discard button is passed on as
 * DiscardClicked with this control as sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Client area of child window in design mode
	/// </summary>
	public class EXamChildWindowClient : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelHelp;
		private EXamButton buttonDiscard;
		public EXamChildWindowClient()
		{
			InitializeComponent();
		}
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
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EXamChildWindowClient));
			this.buttonDiscard = new EXamButton();
			this.labelHelp = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonDiscard
			// 
			this.buttonDiscard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDiscard.BackColor = System.Drawing.Color.Transparent;
			this.buttonDiscard.ForeColor = System.Drawing.Color.Transparent;
			this.buttonDiscard.Image = ((System.Drawing.Image)(resources.GetObject("buttonDiscard.Image")));
			this.buttonDiscard.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonDiscard.ImageDisabled")));
			this.buttonDiscard.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonDiscard.ImagePressed")));
			this.buttonDiscard.Location = new System.Drawing.Point(240, 144);
			this.buttonDiscard.Name = "buttonDiscard";
			this.buttonDiscard.Size = new System.Drawing.Size(64, 64);
			this.buttonDiscard.TabIndex = 1;
			this.buttonDiscard.Click += new System.EventHandler(this.buttonDiscard_Click);
			// 
			// labelHelp
			// 
			this.labelHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelHelp.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHelp.Location = new System.Drawing.Point(8, 8);
			this.labelHelp.Name = "labelHelp";
			this.labelHelp.Size = new System.Drawing.Size(224, 200);
			this.labelHelp.TabIndex = 2;
			// 
			// EXamChildWindowClient
			// 
			this.Controls.Add(this.labelHelp);
			this.Controls.Add(this.buttonDiscard);
			this.Name = "EXamChildWindowClient";
			this.Size = new System.Drawing.Size(312, 216);
			this.SizeChanged += new System.EventHandler(this.EXamChildWindowClient_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EXamChildWindowClient_Paint);
			this.ResumeLayout(false);

		}
		#endregion
		#region Events
		public delegate void DiscardClickedEventHandler(object sender);
		/// <summary>
		/// Raised with this client control as sender, not the button.
		/// </summary>
		public event DiscardClickedEventHandler DiscardClicked;
		#endregion
		#region Properties
		/// <summary>
		/// Active previews
		/// </summary>
		private bool _Active;
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Activation flag for preview in design mode")]
		public bool Active
		{			
			get 
			{ 
				return _Active;
			}
			set
			{
				// Only changes which gripper image the paint handler draws.
				_Active = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Active gripper
		/// </summary>
		private System.Drawing.Image _ActiveGripper;
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Active gripper picture")]
		public System.Drawing.Image ActiveGripper
		{			
			get 
			{ 
				return _ActiveGripper;
			}
			set
			{
				_ActiveGripper = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Inactive gripper
		/// </summary>
		private System.Drawing.Image _InactiveGripper;
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Inactive gripper picture")]
		public System.Drawing.Image InactiveGripper
		{			
			get 
			{ 
				return _InactiveGripper;
			}
			set
			{
				_InactiveGripper = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Restore button
		/// </summary>
		private System.Drawing.Image _RestoreButton;
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Restore button picture")]
		public System.Drawing.Image RestoreButton
		{			
			get 
			{ 
				return _RestoreButton;
			}
			set
			{
				_RestoreButton = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gripper position
		/// </summary>
		private System.Drawing.Rectangle _GripperPosition;
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Gripper position. Caution this control is always anchored at right bottom")]
		public System.Drawing.Rectangle GripperPosition
		{			
			get 
			{ 
				return _GripperPosition;
			}
			set
			{
				// X and Y are read as distances from the right and bottom edges, while Width and
				// Height give the gripper's size.
				_GripperPosition = value;
				// GripperDisplay follows the new position at once, as it does each resize.
				EXamChildWindowClient_SizeChanged(this, System.EventArgs.Empty);
				this.Invalidate();
			}
		}
		/// <summary>
		/// Gripper display rectangle, recalculated automatically 
		/// </summary>
		private System.Drawing.Rectangle _GripperDisplay;
		/// <summary>
		/// Read-only; only the SizeChanged handler computes it, and the GripperPosition setter
		/// calls that handler too, so it reflects the size and position as of the last of those.
		/// </summary>
		public System.Drawing.Rectangle GripperDisplay
		{			
			get 
			{ 
				return _GripperDisplay;
			}
		}
		/// <summary>
		/// Display cancel button
		/// </summary>
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Display cancel button")]
		public bool ShowCancelButton
		{
			get
			{
				return buttonDiscard.Visible;
			}
			set
			{
				buttonDiscard.Visible = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Display resize stripes at the bottom right
		/// </summary>
		private bool _ShowGripper;
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Display gripper")]
		public bool ShowGripper
		{			
			get 
			{ 
				return _ShowGripper;
			}
			set
			{
				_ShowGripper = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Display help label
		/// </summary>
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Display help")]
		public bool ShowHelp
		{			
			get 
			{ 
				return labelHelp.Visible;
			}
			set
			{
				labelHelp.Visible = value;
			}
		}
		/// <summary>
		/// Help label text
		/// </summary>
		[CategoryAttribute("Appearance"),  
			DescriptionAttribute("Help text")]
		public string HelpText
		{			
			get 
			{ 
				return labelHelp.Text;
			}
			set
			{
				labelHelp.Text = value;
			}
		}
		#endregion
		#region GUI event methods
		private void EXamChildWindowClient_SizeChanged(object sender, System.EventArgs e)
		{
			// Keeps Width and Height and mirrors the offsets: with the default size 312x216 and
			// GripperPosition (4,4,16,16), X becomes 312-4-16 = 292 and Y becomes 216-4-16 = 196,
			// so the image ends 4 pixels short of the right and bottom edges.
			_GripperDisplay = _GripperPosition;
			_GripperDisplay.X = Width - _GripperPosition.X - _GripperPosition.Width;
			_GripperDisplay.Y = Height - _GripperPosition.Y - _GripperPosition.Height;
		}
		#endregion
		private void buttonDiscard_Click(object sender, System.EventArgs e)
		{
			if (DiscardClicked != null)
			{
				// Passes this control rather than the button, so handlers see which client window
				// was discarded.
				DiscardClicked(this);
			}
		}

		private void EXamChildWindowClient_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Outside the designer this handler draws nothing, and a null image for the current
			// state leaves the area unpainted; the image is scaled into GripperDisplay.
			if (this.DesignMode && _ShowGripper)
			{
				if (Active)
				{
					if (_ActiveGripper != null)
					{
						g.DrawImage(_ActiveGripper, _GripperDisplay);
					}
				}
				else
				{
					if (_InactiveGripper != null)
					{
						g.DrawImage(_InactiveGripper, _GripperDisplay);
					}
				}
			}
		}
	}
}
