/*
 * Draws a caption strip for a child window: an info icon at the left, and a checkbox and a
 * maximize icon anchored at the right. Each icon is held as an active and an inactive PictureBox
 * stacked at the same spot, and setting Active shows one picture of each pair and, in window mode,
 * recolors the background. Clicks, hovers and checkbox changes on the children are passed on as
 * events carrying the child control as sender. On each resize SetWindowShape rebuilds the
 * control's Region so the top corners are cut to arcs of CurveRadius.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Display part of the child window caption
	/// </summary>
	public class EXamChildWindowCaption : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The active and inactive pictures of each pair share one Location, so only the one Active
		/// leaves visible receives clicks and hovers.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureInfoActive;
		private System.Windows.Forms.CheckBox checkBox;
		private System.Windows.Forms.PictureBox pictureMaximizeActive;
		private System.Windows.Forms.PictureBox pictureInfoInactive;
		private System.Windows.Forms.PictureBox pictureMaximizeInactive;
		private System.ComponentModel.Container components = null;
		public EXamChildWindowCaption()
		{   // This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// paint everything in the paint event and double buffer it to avoid flicker
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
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
		#region Events
		/// <summary>
		/// Handlers receive only the sender, which for every event here is the child PictureBox or
		/// CheckBox that fired, not the caption itself.
		/// </summary>
		public delegate void CaptionEventHandler(object sender);
		public event CaptionEventHandler InfoHovered;
		public event CaptionEventHandler InfoClicked;
		public event CaptionEventHandler MaximizeClicked;
		public event CaptionEventHandler CheckedChanged;
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EXamChildWindowCaption));
			this.pictureInfoActive = new System.Windows.Forms.PictureBox();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.pictureMaximizeActive = new System.Windows.Forms.PictureBox();
			this.pictureInfoInactive = new System.Windows.Forms.PictureBox();
			this.pictureMaximizeInactive = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureInfoActive
			// 
			this.pictureInfoActive.Image = ((System.Drawing.Image)(resources.GetObject("pictureInfoActive.Image")));
			this.pictureInfoActive.Location = new System.Drawing.Point(8, 8);
			this.pictureInfoActive.Name = "pictureInfoActive";
			this.pictureInfoActive.Size = new System.Drawing.Size(16, 16);
			this.pictureInfoActive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureInfoActive.TabIndex = 0;
			this.pictureInfoActive.TabStop = false;
			this.pictureInfoActive.Click += new System.EventHandler(this.pictureInfoActive_Click);
			this.pictureInfoActive.MouseHover += new System.EventHandler(this.pictureInfoActive_MouseHover);
			// 
			// checkBox
			// 
			this.checkBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBox.Location = new System.Drawing.Point(224, 8);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(16, 16);
			this.checkBox.TabIndex = 1;
			this.checkBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// pictureMaximizeActive
			// 
			this.pictureMaximizeActive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureMaximizeActive.Image = ((System.Drawing.Image)(resources.GetObject("pictureMaximizeActive.Image")));
			this.pictureMaximizeActive.Location = new System.Drawing.Point(248, 8);
			this.pictureMaximizeActive.Name = "pictureMaximizeActive";
			this.pictureMaximizeActive.Size = new System.Drawing.Size(16, 16);
			this.pictureMaximizeActive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureMaximizeActive.TabIndex = 2;
			this.pictureMaximizeActive.TabStop = false;
			this.pictureMaximizeActive.Click += new System.EventHandler(this.pictureMaximizeActive_Click);
			// 
			// pictureInfoInactive
			// 
			this.pictureInfoInactive.Image = ((System.Drawing.Image)(resources.GetObject("pictureInfoInactive.Image")));
			this.pictureInfoInactive.Location = new System.Drawing.Point(8, 8);
			this.pictureInfoInactive.Name = "pictureInfoInactive";
			this.pictureInfoInactive.Size = new System.Drawing.Size(16, 16);
			this.pictureInfoInactive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureInfoInactive.TabIndex = 3;
			this.pictureInfoInactive.TabStop = false;
			this.pictureInfoInactive.Click += new System.EventHandler(this.pictureInfoInactive_Click);
			this.pictureInfoInactive.MouseHover += new System.EventHandler(this.pictureInfoInactive_MouseHover);
			// 
			// pictureMaximizeInactive
			// 
			this.pictureMaximizeInactive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureMaximizeInactive.Image = ((System.Drawing.Image)(resources.GetObject("pictureMaximizeInactive.Image")));
			this.pictureMaximizeInactive.Location = new System.Drawing.Point(248, 8);
			this.pictureMaximizeInactive.Name = "pictureMaximizeInactive";
			this.pictureMaximizeInactive.Size = new System.Drawing.Size(16, 16);
			this.pictureMaximizeInactive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureMaximizeInactive.TabIndex = 4;
			this.pictureMaximizeInactive.TabStop = false;
			this.pictureMaximizeInactive.Click += new System.EventHandler(this.pictureMaximizeInactive_Click);
			// 
			// EXamChildWindowCaption
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.pictureMaximizeInactive);
			this.Controls.Add(this.pictureInfoInactive);
			this.Controls.Add(this.pictureMaximizeActive);
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.pictureInfoActive);
			this.Name = "EXamChildWindowCaption";
			this.Size = new System.Drawing.Size(272, 28);
			this.SizeChanged += new System.EventHandler(this.EXamChildWindowCaption_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EXamChildWindowCaption_Paint);
			this.ResumeLayout(false);

		}
		#endregion
		#region Properties
		/// <summary>
		/// Determines the radius of the curve at the top-left of the control.
		/// </summary>
		private int _CurveRadius = 0;
		[CategoryAttribute("Appearance"),
			DefaultValue(0),  
			DescriptionAttribute("Determines the radius of the curves at the top-left and top-right of the control caption.")]
		public int CurveRadius
		{			
			get 
			{ 
				return _CurveRadius;
			}
			set
			{
				// Clamped against the Height at the time of setting, so a radius of 40 on the
				// default 28-pixel height is stored as 28; a later resize does not clamp it again.
				_CurveRadius = value;
				if (_CurveRadius > this.Height)
				{
					_CurveRadius = this.Height;
				}
				// Only repaints; the Region takes up the new radius when SetWindowShape next runs,
				// on a resize or an explicit call.
				this.Invalidate();
			}
		}
		/// <summary>
		/// Color, when active is true
		/// </summary>
		/// <returns>Color</returns>
		private System.Drawing.Color _ActiveColor = Color.Black;
		[CategoryAttribute("Appearance"),
			DescriptionAttribute("Active color of caption")]
		public System.Drawing.Color ActiveColor
		{			
			get 
			{ 
				return _ActiveColor;
			}
			set
			{
				_ActiveColor = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Color, when active is false
		/// </summary>
		/// <returns>Color</returns>
		private System.Drawing.Color _InactiveColor = Color.FromArgb(153,153,153);
		[CategoryAttribute("Appearance"),
			DescriptionAttribute("Inactive color of caption")]
		public System.Drawing.Color InactiveColor
		{			
			get 
			{ 
				return _InactiveColor;
			}
			set
			{
				_InactiveColor = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Activation flag
		/// </summary>
		private bool _Active = false;
		[CategoryAttribute("Appearance"),
			DescriptionAttribute("Activation flag")]
		public bool Active
		{			
			get 
			{ 
				return _Active;
			}
			set
			{
				// Runs in full even when the value is unchanged, so it also reapplies the current
				// ActiveColor or InactiveColor.
				if (value == true)
				{	// is to be activated
					// Outside window mode BackColor is left as it is and only the icon pairs
					// switch.
					if (WindowMode)
					{
						this.BackColor = ActiveColor;
					}
					pictureInfoInactive.Visible = false;
					pictureInfoActive.Visible = true;
					pictureMaximizeInactive.Visible = false;
					pictureMaximizeActive.Visible = true;
				}
				else
				{	// is to be deactiviated
					if (WindowMode)
					{
						this.BackColor = InactiveColor;
					}
					pictureInfoInactive.Visible = true;
					pictureInfoActive.Visible = false;
					pictureMaximizeInactive.Visible = true;
					pictureMaximizeActive.Visible = false;
				}
				_Active = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Checkbox value
		/// </summary>
		[CategoryAttribute("Appearance"),
			DescriptionAttribute("Caption checkbox checked or not")]
		public bool Checked
		{			
			get 
			{ 
				return this.checkBox.Checked;
			}
			set
			{
				// A changed value makes the inner CheckBox raise CheckedChanged, which
				// checkBox_CheckedChanged forwards as this control's CheckedChanged; setting the
				// same value raises nothing.
				this.checkBox.Checked = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Display window buttons
		/// </summary>
		private bool _WindowMode = true;
		[Browsable(false)]	// cannot work in design mode
		public bool WindowMode
		{			
			get 
			{ 
				return _WindowMode;
			}
			set
			{
				// Only the Active setter reads this, so a change shows in the background color
				// only when Active is next set.
				_WindowMode = value;
			}
		}

		#endregion
		#region GUI event handler
		private void pictureInfoInactive_MouseHover(object sender, System.EventArgs e)
		{
			if (InfoHovered != null)
			{
				InfoHovered(sender);
			}
		}
		private void pictureInfoActive_MouseHover(object sender, System.EventArgs e)
		{
			if (InfoHovered != null)
			{
				InfoHovered(sender);
			}
		}
		private void pictureMaximizeActive_Click(object sender, System.EventArgs e)
		{
			if (MaximizeClicked != null)
			{
				MaximizeClicked(sender);
			}
		}

		private void pictureMaximizeInactive_Click(object sender, System.EventArgs e)
		{
			if (MaximizeClicked != null)
			{
				MaximizeClicked(sender);
			}
		}

		private void pictureInfoInactive_Click(object sender, System.EventArgs e)
		{
			if (InfoClicked != null)
			{
				InfoClicked(sender);
			}
		}

		private void pictureInfoActive_Click(object sender, System.EventArgs e)
		{
			if (InfoClicked != null)
			{
				InfoClicked(sender);
			}
		}

		private void checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CheckedChanged != null)
			{
				CheckedChanged(sender);
			}
		}

		private void EXamChildWindowCaption_SizeChanged(object sender, System.EventArgs e)
		{
			// The Region is built from absolute Width and Height, so it has to be rebuilt after
			// every resize.
			SetWindowShape();
			this.Invalidate();
		}

		private void EXamChildWindowCaption_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Frames the info icon: its 16x16 bounds at (8,8) shift to (7,7) and then grow by 1 on
			// each side to (6,6,18,18). The active picture's bounds serve for both states because
			// the inactive one sits at the same spot.
			Rectangle rect = pictureInfoActive.Bounds;
			rect.X -= 1;
			rect.Y -= 1;
			rect.Inflate(1,1);
			g.DrawRectangle(Pens.White, rect);

			// Same white frame around the maximize icon, which follows the right edge through its
			// anchor.
			rect = pictureMaximizeActive.Bounds;
			rect.X -= 1;
			rect.Y -= 1;
			rect.Inflate(1,1);
			g.DrawRectangle(Pens.White, rect);
		}
		#endregion
		public void SetWindowShape()
		{
			// With Width 272, Height 28 and CurveRadius 8 the figure runs along the top from (8,0)
			// to (256,0), arcs through the box (255,0,16,16) down to the right edge, goes down the
			// right side, along the bottom and up the left side to (0,8), then arcs through
			// (0,0,16,16) back to the top; GraphicsPath joins each segment to the previous end
			// point.
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.StartFigure();
			path.AddLine(CurveRadius,0, Width-CurveRadius*2, 0);
			// With a radius of 0 no arcs are added and the corners stay square.
			if (CurveRadius > 0)
			{
				path.AddArc(Width-CurveRadius*2-1 , 0, CurveRadius*2, CurveRadius*2, 270, 90);
			}
			path.AddLine(Width, CurveRadius, Width-1, Height);
			path.AddLine(Width, Height, 0, Height);
			path.AddLine(0, Height, 0, CurveRadius);
			if (CurveRadius > 0)
			{
				path.AddArc(0, 0  , CurveRadius*2, CurveRadius*2, 180, 90);
			}
			path.CloseFigure();
			// The Region clips both painting and mouse input to the path; the path is disposed
			// once the Region has been made from it.
			Region = new Region(path);
			path.Dispose();
		}
	}
}
