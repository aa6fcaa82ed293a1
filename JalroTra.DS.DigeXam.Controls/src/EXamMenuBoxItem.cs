using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using JalroTra.DS.DigeXam.Classes;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Item class used by EXamMenuBox
	/// </summary>
	public class EXamMenuBoxItem : Control
	{
		#region
		/// <summary>
		/// This is the Windows key-down message number. Only this message is inspected; every other
		/// message goes straight to the base.
		/// </summary>
		const int WM_KEYDOWN = 0x100;
		#endregion
		#region Member Variables
		// Occur if item was selected
		public event System.EventHandler SelectChanged;

		// DrawProperties
		private Color _paneOutlineColor = Color.DarkViolet;
		private Color _HighLightForeColor = Color.White;
		private Color _SelectedBackColor = Color.FromArgb(96,8,128,8);
		private Font _font2 = null;

		// DrawState
		private bool _highlighted = false;
		/// <summary>
		/// Selected drives both the background fill and the choice of state image. It changes
		/// through OnClick, Space, Right or the Selected setter.
		/// </summary>
		private bool _selected = false;

		// Text
		private HotkeyString		_text1 = new HotkeyString();
		private string		_text2 = "";
		private Image		_image = null;
		private Image		_imageFunctionIn = null;
		private Image		_imageFunctionOut = null;
		private int			_indentation = 0;
		private bool		_normalDrawOnDisabled = false;
		private bool		_normalDrawOnPressed = true;
		protected Rectangle _rectText = new Rectangle(0,0,0,0);
		#endregion
		#region Public Properties
		/// <summary>
		/// Determines the ident of the text and symbols.
		/// </summary>
		[
		Category("Appearance"),
		Description("Determines the left indentation of GroupboxeItems.")
		]
		public int Indentation 
		{
			get 
			{ 
				return _indentation; 
			}
			set  
			{
				// Indentation shifts the painted content to the right and narrows the text area by
				// the same amount. It is applied again on every paint.
				if (_indentation == value)
					return; 

				_indentation = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the Image drawn beside the text heading.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(null),
		Description("Determines a left-aligned image at the control caption.")
		]
		public Image Image 
		{
			get 
			{ 
				return _image; 
			}
			set 
			{
				if (_image == value)
					return; 
				
				_image = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the Image drawn beside the text heading without children.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(null),
		Description("Determines the right-aligned image while no foldout is visible.")
		]
		public Image ImageFunctionIn 
		{
			get 
			{ 
				return _imageFunctionIn; 
			}
			set 
			{
				if (_imageFunctionIn == value)
					return; 
				
				_imageFunctionIn = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// IGets/Sets the Image drawn beside the text heading with children.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(null),
		Description("Determines the right-aligned image while foldout is visible.")
		]
		public Image ImageFunctionOut 
		{
			get 
			{ 
				return _imageFunctionOut; 
			}
			set 
			{
				if (_imageFunctionOut == value)
					return; 
				
				_imageFunctionOut = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets whether to calculate normal colors when the control is disabled.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Draw item normal, even when disabled.")
		]
		public bool ForceNormalDrawOnDisabled 
		{
			get 
			{ 
				return _normalDrawOnDisabled; 
			}
			set 
			{
				if (_normalDrawOnDisabled == value)
					return; 
				
				_normalDrawOnDisabled = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets whether to calculate normal colors when the control is pressed.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(true),
		Description("Draw item normal, even when pressed.")
		]
		public bool ForceNormalDrawOnPressed 
		{
			get 
			{ 
				return _normalDrawOnPressed; 
			}
			set 
			{
				if (_normalDrawOnPressed == value)
					return; 
				
				_normalDrawOnPressed = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the text to be drawn on this control, if no
		/// text remains it leaves an inheritage for
		/// before and after string
		/// </summary>
		[
		Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("The text contained in the item."),
		Browsable(true)
		]
		public override string Text 
		{
			get 
			{ 
				return base.Text; 
			}
			set 
			{
				if (base.Text == value)
					return;

				base.Text = value;
				// _text1 parses the hotkey from the same string. Setting base.Text alone would
				// leave HotKey and the drawn caption stale.
				_text1.Text = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the second text to be drawn on this control.
		/// </summary>
		[
		Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("The text contained in the item as second line."),
		Browsable(true)
		]
		public string Text2 
		{
			get 
			{ 
				return _text2; 
			}
			set 
			{
				if (_text2 == value)
					return;

				_text2 = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets font for the second text to be drawn on this control.
		/// Without one the second text is drawn in Font.
		/// </summary>
		[
		Browsable(true),
		Category ("Appearance"),
		Description("The font of the text contained in the item as second line."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Font Font2
		{
			get 
			{ 
				return (_font2 != null) ? _font2 : Font; 
			}
			set 
			{ 
				if (_font2 == value)
					return;

				_font2 = value; 
				Invalidate();
			}
		}
		/// <summary>
		/// Gets/Sets the outline color beeing drawn around pane.
		/// </summary>
		[
		Category("Appearance"),
		Description("Determines the color of the pane outline.")
		]
		public Color OutlineColor
		{
			get 
			{ 
				return _paneOutlineColor; 
			}
			set 
			{
				if (_paneOutlineColor == value)
					return;

				_paneOutlineColor = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the highlight text color during mouse over
		/// </summary>
		[
		Category("Appearance"),
		Description("Determines the highlight color of the text font.")
		]
		public Color HighLightForeColor
		{
			get 
			{ 
				return _HighLightForeColor; 
			}
			set 
			{
				if (_HighLightForeColor == value)
					return;

				_HighLightForeColor = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the SelectedBackColor that indicates if item is selected.
		/// </summary>
		[
		Category("Appearance"),
		Description("Determines the selected color of the background.")
		]
		public Color SelectedBackColor
		{
			get 
			{ 
				return _SelectedBackColor; 
			}
			set 
			{
				if (_SelectedBackColor == value)
					return;

				_SelectedBackColor = value; 
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the hotkey char in this text
		/// </summary>
		[
		Browsable(false),
		Category ("Appearance"),
		Description("The hotkey of this control."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string HotKey
		{
			get 
			{ 
				return _text1.Hotkey; 
			}
		}

		/// <summary>
		/// Gets/Sets the property if the control is selected or not.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Selected
		{
			get 
			{ 
				return _selected; 
			}
			set 
			{
				if (_selected == value)
					return;

				_selected = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Hides the BackColor from outside
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Hides the BackgroundImage from outside
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		#endregion
		#region Destructor
		protected override void Dispose(bool disposing) 
		{
			base.Dispose( disposing );
		}
		#endregion
		#region Helm
		/// <summary>
		/// Called from the system when processing keystrokes
		/// </summary>
		/// <param name="msg"></param>
		public override bool PreProcessMessage(ref Message msg) {
			// Check to see if this is a KeyDown event
			if (msg.Msg != WM_KEYDOWN) {
				return base.PreProcessMessage(ref msg);			}
			else {
				// Get the key that was pressed.
				Keys keyData = (Keys)((int)msg.WParam 
					| (int)Control.ModifierKeys);

				// The key code is combined with the current modifier state, so Space, Right, Left
				// and Escape are handled only when pressed with no Shift, Ctrl or Alt. Any
				// modified key, such as Shift+Space, falls through to the default case.
				switch (keyData)
				{
					case Keys.Space:
					{
						this.OnClick(new System.EventArgs());
						return true;
					}
					case Keys.Right:
					{
						// Right opens a submenu only when a right-aligned state image is set. The
						// key is consumed either way, so it never reaches the base handling.
						if (ImageFunctionIn != null)
						{
							this.OnClick(new System.EventArgs());
						}
						return true;
					}
					case Keys.Escape:
					case Keys.Left:
					{
						// When this item sits in a menu box that is hosted by an alpha container,
						// the container is hidden and focus goes back to its caller. A menu box
						// with any other parent is collapsed instead, and focus moves to its
						// caption.
						if (Parent is EXamMenuBox)
						{
							EXamMenuBox parent = Parent as EXamMenuBox;

							if (parent.Parent is EXamAlphaContainer)
							{
								EXamAlphaContainer parentOfParent = parent.Parent as EXamAlphaContainer;

								if (parentOfParent.Caller != null)
								{
									parentOfParent.Visible = false;
									parentOfParent.Caller.Focus();
								}
							}
							else 
							{
								parent.Expanded = false;
								if (parent.Caption != null)
								{
									parent.Caption.Focus();
								}
							}
						}
						// This covers an item placed directly in an alpha container. Both checks
						// can run for one key press, but their parent types are distinct. Escape
						// and Left are always consumed, even when neither parent type matches.
						if (Parent is EXamAlphaContainer)
						{
							EXamAlphaContainer parentOfParent = Parent as EXamAlphaContainer;

							if (parentOfParent.Caller != null)
							{
								parentOfParent.Visible = false;
								parentOfParent.Caller.Focus();
							}
						}
						return true;
					}
					default : 
					{
						return base.PreProcessMessage(ref msg);			
					}
				}
			}
		}
		#endregion
		#region Overrideables
		/// <summary>
		/// Return process on click event of all movers
		/// </summary>
		/// <param name="e"> paramenters</param>
		protected override void OnClick(System.EventArgs e) 
		{
			   // Toggles Selected and triggers OnSelectChanged if it becomes selected
			if (Selected = Selected ^ true) 
			{
				// Selection toggles on every click, but SelectChanged is raised only when the item
				// becomes selected, not when it is cleared. The base Click event still fires in
				// both cases.
				this.OnSelectChanged(new System.EventArgs());
			}
			base.OnClick(e);
		}

		/// <summary>
		/// Gets foccus - may be inside GUI
		/// </summary>
		/// <param name="e"> paramenters</param>
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			  // Clicking takes keyboard focus, so the arrow and Escape handling in
			  // PreProcessMessage then applies to this item.
			  Focus();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Highlight item if mouse is over.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseMove(MouseEventArgs e) 
		{
			// Highlight is set on every mouse move and cleared only on mouse leave. Each move
			// forces a repaint.
			_highlighted = true;
			Cursor.Current = System.Windows.Forms.Cursors.Hand;
			this.Invalidate();
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Triggers OnPaint for GotFocus event.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnEnter(System.EventArgs e) 
		{
			// A repaint is needed because PaintFocusRectangle draws the frame only while the
			// control is focused.
			this.Invalidate();
			base.OnEnter(e);
		}

		/// <summary>
		/// Triggers OnPaint for LostFocus event.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnLeave(System.EventArgs e) 
		{
			this.Invalidate();
			base.OnLeave(e);
		}

		/// <summary>
		/// Removes highlight item if mouse left control area.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseLeave(System.EventArgs e) 
		{
			_highlighted = false;
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			this.Invalidate();
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Delegates OnPaint-Events to the submethods.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			// _rectText is rebuilt from the client area on every paint and then narrowed step by
			// step. PaintSymbol cuts off the left image and PaintState cuts off the right state
			// image. PaintText must run after both so the text fits the space that remains.
			_rectText = this.ClientRectangle;
			_rectText.X += this.Indentation;
			_rectText.Width -= this.Indentation;

			this.PaintArea(e);
			this.PaintSymbol(e);
			this.PaintState(e);
			this.PaintText(e);
			// PaintFocusRectangle comes after the shadow so the dotted focus frame stays visible
			// on top of it.
			this.PaintShadow(e);	// Must be at last else the shadow would be masked by later draw routines
			this.PaintFocusRectangle(e);
		}

		/// <summary>
		/// Paints GroupboxeItem.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected virtual void PaintArea(PaintEventArgs e) 
		{
			// Selected
			if (Selected) 
			{
				// Both gradient stops use the same colour, so the fill is solid. The default
				// SelectedBackColor has alpha 96, so the background shows through.
				LinearGradientBrush brush = new LinearGradientBrush(_rectText, SelectedBackColor, SelectedBackColor, LinearGradientMode.Horizontal);
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				e.Graphics.FillRectangle(brush, _rectText);
				brush.Dispose();
			}
		}

		/// <summary>
		/// Paints GroupboxeItem symbol left aligned.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected virtual void PaintSymbol(PaintEventArgs e) 
		{
			if (this.Image != null)
			{
				int outerSpace = 4;
				// The left icon is square and fills the height minus a 4-pixel margin at top and
				// bottom. For a 24-pixel item the icon is 16x16, drawn at left+8, y=4. The text
				// area then moves right by 16+8=24 pixels.
				int imageDimension = this.Height - 2 * outerSpace;
				Rectangle bitmapDimension = new Rectangle(_rectText.Left + 2 * outerSpace, outerSpace, imageDimension, imageDimension);

				if (this.Enabled || ForceNormalDrawOnDisabled)
				{
					e.Graphics.DrawImage(this.Image, bitmapDimension);
				}
				else
				{
					ImageAttributes imgAttr = new ImageAttributes();
					// A gamma of 0.3 lightens the image, which marks the item as disabled without
					// needing a separate image.
					imgAttr.SetGamma(0.3F, ColorAdjustType.Bitmap);
					e.Graphics.DrawImage(this.Image, bitmapDimension, 0, 0, this.Image.Width, this.Image.Height, GraphicsUnit.Pixel, imgAttr);
					imgAttr.Dispose();
				}
				_rectText.X += imageDimension + 2 * outerSpace;
				_rectText.Width -= (imageDimension + 2 * outerSpace);
			}
		}

		/// <summary>
		/// Paints GroupboxeItem state right aligned.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected virtual void PaintState(PaintEventArgs e) 
		{
			Size stateDimensions = new Size(0, 0);
			if (this.ImageFunctionIn != null)
			{
				// The reserved width is the larger of the two state images in each dimension. This
				// keeps the text width the same when selection switches between the images. For
				// example, In 8x12 and Out 12x8 reserve 12x12, drawn at x=Width-14 and centred
				// vertically.
				stateDimensions = this.ImageFunctionIn.Size;
			}
			if (this.ImageFunctionOut != null)
			{
				if (stateDimensions.Width < this.ImageFunctionOut.Width) 
				{
					stateDimensions.Width = this.ImageFunctionOut.Width;
				}
				if (stateDimensions.Height < this.ImageFunctionOut.Height)
				{
					stateDimensions.Height = this.ImageFunctionOut.Height;
				}
			}

			Point stateAlign = new Point(this.Width - stateDimensions.Width - 2, (this.Height - stateDimensions.Height) / 2);

			// When selected, the Out image is shown. If no Out image is set, the In image is used
			// in its place.
			if (!this.Selected && this.ImageFunctionIn != null)
			{
				e.Graphics.DrawImage(this.ImageFunctionIn, stateAlign);
			}
			if (this.Selected)
			{
				if (this.ImageFunctionOut != null)
				{
					e.Graphics.DrawImage(this.ImageFunctionOut, stateAlign);
				}
				else if (this.ImageFunctionIn != null)
				{
					e.Graphics.DrawImage(this.ImageFunctionIn, stateAlign);
				}
			}
			// Space is reserved even when no state image is set, but then the width is zero.
			_rectText.Width -= stateDimensions.Width;
		}

		/// <summary>
		/// Paints GroupboxeItem text.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected virtual void PaintText(PaintEventArgs e) 
		{
			// Make equal height for both text lines
			int textheight = Math.Max(e.Graphics.MeasureString(Text,Font).ToSize().Height,e.Graphics.MeasureString(Text2,Font2).ToSize().Height );
			int ytext;
			// The text block is centred vertically. For a 40-pixel text area with 15-pixel lines,
			// two lines start at y=5 and a single line starts at y=12.
			if (Text2.Length>0)
				ytext = (_rectText.Height - textheight*2)/2;
			else
				ytext = (_rectText.Height - textheight)/2;

			if (this.Enabled || this.ForceNormalDrawOnDisabled) 
			{
				if (_highlighted) 
				{
					_text1.Draw(e.Graphics,Font,new SolidBrush(HighLightForeColor),new Rectangle(_rectText.Left,_rectText.Top + ytext,_rectText.Width,textheight));
					if (Text2.Length>0)
						e.Graphics.DrawString(Text2,Font2,new SolidBrush(HighLightForeColor),new Rectangle(_rectText.Left,_rectText.Top + ytext + textheight,_rectText.Width,textheight));
				}
				else 
				{
					_text1.Draw(e.Graphics,Font,new SolidBrush(ForeColor),new Rectangle(_rectText.Left,_rectText.Top + ytext,_rectText.Width,textheight));
					if (Text2.Length>0)
						e.Graphics.DrawString(Text2,Font2,new SolidBrush(ForeColor),new Rectangle(_rectText.Left,_rectText.Top + ytext + textheight,_rectText.Width,textheight));
				}
			}
			else 
			{
				// A disabled item draws both lines in ForeColor at alpha 85 of 255, which is about
				// one third opacity.
				_text1.Draw(e.Graphics,Font,new SolidBrush(Color.FromArgb(85,ForeColor)),new Rectangle(_rectText.Left,_rectText.Top + ytext,_rectText.Width,textheight));
				if (Text2.Length>0)
					e.Graphics.DrawString(Text2,Font2,new SolidBrush(Color.FromArgb(85,ForeColor)),new Rectangle(_rectText.Left,_rectText.Top + ytext + textheight,_rectText.Width,textheight));
			}
		}

		/// <summary>
		/// Paints GroupboxeItem shadow.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected virtual void PaintShadow(PaintEventArgs e) 
		{
			// Upper shadow
			int shadow = 2;
			Color shadowColorIn = SystemColors.ControlLightLight;
			Color shadowColorOut = SystemColors.ControlDarkDark;

			// Selection colours the shadow only when ForceNormalDrawOnPressed is false. Otherwise
			// the system 3D colours are used.
			if (Selected && !ForceNormalDrawOnPressed)
			{
				// The top and left edges take the selected colour darkened by a fifth, and the
				// bottom and right edges take it brightened by a fifth of the remaining headroom.
				// Both results stay within 0..255. For R=8: 8-1=7 and 8+49=57. The alpha of
				// SelectedBackColor is dropped, so the shadow is opaque.
				shadowColorIn = Color.FromArgb(Convert.ToByte(SelectedBackColor.R - (SelectedBackColor.R/5)), 
											   Convert.ToByte(SelectedBackColor.G - (SelectedBackColor.G/5)), 
											   Convert.ToByte(SelectedBackColor.B - (SelectedBackColor.B/5)));
				shadowColorOut = Color.FromArgb(Convert.ToByte(SelectedBackColor.R + ((255 - SelectedBackColor.R)/5)), 
											    Convert.ToByte(SelectedBackColor.G + ((255 - SelectedBackColor.G)/5)), 
											    Convert.ToByte(SelectedBackColor.B + ((255 - SelectedBackColor.B)/5)));
			}

			Rectangle rect = new Rectangle(this.ClientRectangle.Location, this.ClientRectangle.Size);
			Rectangle shadowRect = new Rectangle(rect.Left, rect.Top, rect.Width, shadow);
			
			// The top and left edges fade from the light colour into transparent. The bottom and
			// right edges fade from transparent into the dark colour, which gives a raised look.
			LinearGradientBrush brush = new LinearGradientBrush(shadowRect, shadowColorIn, Color.Transparent, LinearGradientMode.Vertical);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.FillRectangle(brush, shadowRect.Left, shadowRect.Top, shadowRect.Width, shadowRect.Height - 1);
			brush.Dispose();
			
			// Left shadow
			shadowRect = new Rectangle(rect.Left, rect.Top, shadow, rect.Height);
			
			brush = new LinearGradientBrush(shadowRect, shadowColorIn, Color.Transparent, LinearGradientMode.Horizontal);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.FillRectangle(brush, shadowRect.Left, shadowRect.Top, shadowRect.Width - 1, shadowRect.Height);
			brush.Dispose();

			// Lower shadow
			shadowRect = new Rectangle(rect.Left, rect.Bottom - shadow, rect.Right, shadow);

			brush = new LinearGradientBrush(shadowRect, Color.Transparent, shadowColorOut, LinearGradientMode.Vertical);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.FillRectangle(brush, shadowRect.Left, shadowRect.Top, shadowRect.Right, shadowRect.Bottom);
			brush.Dispose();
			
			// Right shadow
			shadowRect = new Rectangle(rect.Right - shadow, rect.Top, shadow, rect.Bottom);

			brush = new LinearGradientBrush(shadowRect, Color.Transparent, shadowColorOut, LinearGradientMode.Horizontal);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.FillRectangle(brush, shadowRect.Left, shadowRect.Top, shadowRect.Right, shadowRect.Bottom);
			brush.Dispose();
		}

		/// <summary>
		/// Paints the focus rectangle.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected virtual void PaintFocusRectangle(PaintEventArgs e) 
		{
			if (Focused) 
			{
				int distance = 2;
				// The focus frame is inset 2 pixels from every edge, matching the shadow width.
				ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(distance, distance, this.Width - (2 * distance), this.Height - (2 * distance)));
			}
		}

		/// <summary>
		/// Redirect control with child.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e) 
		{
			// Only CheckBox and RadioButton children are passed to the base handling. Any other
			// control added shows a message instead.
			if (!(e.Control is CheckBox) && !(e.Control is RadioButton))
			{
				MessageBox.Show("Can not add Controls to EXamMenuBoxItem or EXamMenuBoxCaption, dispatch to Parent");
			}
			else 
			{
				base.OnControlAdded(e);
			}
		}

		/// <summary>
		/// Trigger SelectChanged event, the outside reference to this select event
		/// </summary>
		/// <param name="e"> Paramenters - now empty</param>
		protected virtual void OnSelectChanged(System.EventArgs e)
		{
			// Listeners are optional. With no subscriber, selecting the item only repaints it.
			if ( SelectChanged != null) 
			{
				SelectChanged(this,e);
			}
		}

		#endregion
		#region Handling
		/// <summary>
		/// Perform a click on this control. This triggers Click event
		/// </summary>
		public void SetClick()
		{
			//perform a fake HW click
			OnClick(new System.EventArgs());
		}
		#endregion
	}
}
