/*
 * Holds a collapsible group of menu entries: at most one caption at the top and items stacked
 * below it. OnControlAdded accepts only EXamMenuBoxItem and EXamInfoItem children and subscribes
 * to their events. Those events, and changes to Expanded, call RepositionControls, which lays out
 * the children and then sets the box's own Height to fit them, raising SizeChanging. Clicking the
 * caption expands the box, and selecting one item deselects the others and raises
 * SelectIndexChanged. Painting fills a horizontal gradient and, when ItemsSunken is above zero, a
 * gray band under the caption and down the left edge.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls // für dieses Projekt
{
    /// <summary>
    /// EXamMenuBox.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class EXamMenuBox : UserControl
    {
        #region Konstanten
        /// <summary>
        /// Win32 key-down message id, checked in PreProcessMessage.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        #endregion Konstanten

        #region Member-Variables
        /// <summary>
        /// Depth in pixels of the gray band; RepositionControls also indents items by this amount
        /// and leaves a gap of this height under the caption.
        /// </summary>
        private int _itemssunken = 0;
        private bool _expanded = true;

        /// <summary>
        /// These values are what the colour getters return; painting uses the copies below.
        /// </summary>
        private Color _initialoutlinecolor = Color.FromArgb(238, 237, 220);
        private Color _initialpaneleftcolor = Color.FromArgb(238, 237, 220);
        private Color _initialpanerightcolor = Color.FromArgb(238, 237, 220);
        /// <summary>
        /// Gap in pixels around and between children in RepositionControls.
        /// </summary>
        private int _groupBoxItemSpacing = 0;

        private Color _outlinecolor;
        private Color _paneleftcolor;
        private Color _panerightcolor;

        /// <summary>
        /// Raised only by RepositionControls, after it has changed Height.
        /// </summary>
        public event EventHandler SizeChanging;
        /// <summary>
        /// Raised by Expanded only when the box expands while its parent is an
        /// EXamMenuBoxContainer.
        /// </summary>
        public event EventHandler Expanding;
        /// <summary>
        /// The event args carry the item whose selection changed.
        /// </summary>
        public event ControlEventHandler SelectIndexChanged;

        /// <summary>
        /// Container-Objektreferenz
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion Member-Variables


        #region Construction and Destruction
        public EXamMenuBox()
        {
            InitializeComponent();

            // The gradient spans the whole client area, so any resize needs a full repaint.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            // Together with AllPaintingInWmPaint and UserPaint, all drawing happens in OnPaint
            // into a buffer, which avoids flicker.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // WinForms refuses Color.Transparent as BackColor unless this style is set, so it must
            // come before the assignment below.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.ContainerControl, true);

            this.BackColor = Color.Transparent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion Construction and Destruction

        
        #region Avoid Beep
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg != WM_KEYDOWN)
                return base.PreProcessMessage(ref msg);

            // The virtual key code is combined with the pressed modifiers, so Shift+Right becomes
            // Keys.Right|Keys.Shift, matches no case, and goes to base.
            Keys keyData = (Keys)((int)msg.WParam | (int)ModifierKeys);

            switch (keyData)
            {
                case Keys.Right:
                    {
                        // Returning true marks a bare Right or Left arrow key-down as handled, so
                        // it is not processed further.
                        return true;
                    }
                case Keys.Left:
                    {
                        return true;
                    }

            }

            return base.PreProcessMessage(ref msg);
        }
        #endregion Avoid Beep


		#region Component Designer generated code

		/// <summary>
		/// Default size; once children exist, RepositionControls replaces the height.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "EXamMenuBox";
            this.Size = new System.Drawing.Size(210, 40);
        }
		#endregion Component Designer generated code

        #region Properties

        /// <summary>
        /// Auszulesendes Überschiften-Control (falls vorhanden)
        /// </summary>
        [Description("Auslesen des Überschriften-Controls.")]
        [Category("Appearance")]
        public EXamMenuBoxItem Caption
        {
            get
            {
                // Linear scan on every access; returns the first EXamMenuBoxCaption child or null,
                // and OnControlAdded allows only one.
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    if (this.Controls[i] is EXamMenuBoxCaption)
                        return this.Controls[i] as EXamMenuBoxCaption;
                }

                return null;
            }
        }

        /// <summary>
        /// Schattentiefe
        /// </summary>
        [Description("Determines the spacing between the GroupboxItems.")]
        [Category("Appearance")]
        public int ItemsSunken
        {
            get
            {
                return this._itemssunken;
            }

            set
            {
                // Negative values are clamped, so -3 becomes 0.
                this._itemssunken = value;
                if (this._itemssunken < 0)
                    this._itemssunken = 0;

                // Only repaints; child positions use the new value the next time
                // RepositionControls runs.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines the spacing between the GroupboxItems.
        /// </summary>
        [Description("Determines the spacing between the GroupboxeItems.")]
        [Category("Appearance")]
        public int Spacing
        {
            get
            {
                return this._groupBoxItemSpacing;
            }

            set
            {
                // Same clamping as ItemsSunken; item positions change only at the next
                // RepositionControls.
                this._groupBoxItemSpacing = value;
                if (this._groupBoxItemSpacing < 0) this._groupBoxItemSpacing = 0;

                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines if the group is expanded by default at runtime.
        /// The user can expand the group by clicking on the caption at runtime.
        /// </summary>
        [Description("Determines if the group is expanded by default at runtime.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool Expanded
        {
            get
            {
                return this._expanded;
            }

            set
            {
                // An unchanged value returns early, so no layout or repaint happens.
                if (this._expanded == value)
                    return;

                // Without a caption the box cannot collapse: setting false leaves _expanded true,
                // but the relayout below still runs.
                if (this.Caption == null)
                    this._expanded = true;
                else
                    this._expanded = value;

                // A ControlEventArgs naming this box is passed through the plain EventArgs
                // parameter.
                if (this._expanded == true && this.Parent is EXamMenuBoxContainer)
                    this.OnExpanding(new ControlEventArgs(this));

                for (int nIndex = 0; nIndex < this.Controls.Count; nIndex++)
                {
                    // Collapsed items drop out of the tab order; the caption keeps its tab stop.
                    if (this.Controls[nIndex] != this.Caption && this.Controls[nIndex] is EXamMenuBoxItem)
                        this.Controls[nIndex].TabStop = this._expanded;
                }

                // Relayout shrinks a collapsed box to the caption's bottom edge; Refresh then
                // repaints at once.
                this.RepositionControls();

                this.Refresh();
            }
        }

        /// <summary>
        /// Determines the starting(light) color of the pane gradient fill.
        /// </summary>
        [Description("Determines the starting (light) color of the pane gradient fill.")]
        [DefaultValue(0x00fbf9f1)]
        [Category("Appearance")]
        public Color PaneLeftColor
        {
            get
            {
                return this._initialpaneleftcolor;
            }

            set
            {
                // Both the value the getter returns and the copy used for painting are updated, so
                // no reload is needed.
                this._initialpaneleftcolor = this._paneleftcolor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines the ending (dark) color of the pane gradient fill.
        /// </summary>
        [Description("Determines the ending (dark) color of the pane gradient fill.")]
        [Category("Appearance")]
        [DefaultValue(0x00fbf9f1)]
        public Color PaneRightColor
        {
            get
            {
                return this._initialpanerightcolor;
            }

            set
            {
                // Updates both copies, like PaneLeftColor.
                this._initialpanerightcolor = this._panerightcolor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines the color of the pane outline.
        /// </summary>
        [Description("Determines the color of the pane outline.")]
        [Category("Appearance")]
        public Color OutlineColor
        {
            get
            {
                return this._initialoutlinecolor;
            }

            set
            {
                // Only the getter's value changes here; _outlinecolor picks it up in OnLoad.
                this._initialoutlinecolor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Durchreichen der Eigenschaft "Visible".
        /// Wird die Box ausgeblendet, so wird sie gleichzeitig zusammengeklappt.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                // Re-setting the current value does nothing; hiding also collapses the box, which
                // the caption rule above may prevent.
                if (base.Visible == value)
                    return;

                base.Visible = value;

                if (!base.Visible)
                {
                    this.Expanded = false;
                }
            }
        }


        /// <summary>
        /// Hidden from the designer and not serialized, so the Transparent colour set in the
        /// constructor is what is used.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
        /// Hidden and not serialized, the same as BackColor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
        #endregion Properties

        #region GUI - Evente

        /// <summary>
        /// A caption click only ever expands; nothing in this class collapses the box from a click.
        /// </summary>
        private void EXamMenuBoxCaption_Click(object sender, System.EventArgs e)
        {
            this.Expanded = true;
        }

        private void EXamMenuBoxItem_SelectChanged(object sender, System.EventArgs e)
        {
            // Listeners are notified before the other items are deselected, so during the event
            // they still show their old state.
            this.OnSelectIndexChanged(new ControlEventArgs(sender as Control));

            for (int i = 0; i < this.Controls.Count; i++)
            {
                if((this.Controls[i] is EXamMenuBoxItem) && (this.Controls[i] != sender))
                {
                    ((this.Controls[i]) as EXamMenuBoxItem).Selected = false;
                }
            }
        }

        /// <summary>
        /// Enabled and visibility changes can change which children take space, so the layout and
        /// height are recomputed.
        /// </summary>
        private void EXamMenuBoxItem_EnabledChanged(object sender, System.EventArgs e)
        {
            this.RepositionControls();
            this.Invalidate();
        }

        private void EXamMenuBoxItem_VisibleChanged(object sender, System.EventArgs e)
        {
            this.RepositionControls();
            this.Invalidate();
        }

        #endregion GUI - Evente

        #region Peroperties for Design

        protected override void OnLoad(System.EventArgs e)
        {
            // Painting reads these copies; the pane colour setters keep them up to date.
            _panerightcolor = this.PaneRightColor;
            _paneleftcolor = this.PaneLeftColor;
            _outlinecolor = this.OutlineColor;

            // Runs once the designer-created children are all present, so the first layout and
            // height include them.
            RepositionControls();
            this.Refresh();

            base.OnLoad(e);
        }
        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so handlers attached to the Paint event are not invoked.
            this.OnPaintArea(e);
            this.OnPaintShadow(e);
        }

        protected virtual void OnPaintArea(PaintEventArgs e)
        {
            LinearGradientBrush oGradient;
            Rectangle oLeftGradient = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);

            // ClientRectangle.Top is 0, so this holds whenever Height is above zero; the gradient
            // brush cannot be built on a zero-height rectangle.
            if (this.Height > oLeftGradient.Top)
            {
                oGradient = new LinearGradientBrush(oLeftGradient, this._paneleftcolor, this._panerightcolor, LinearGradientMode.Horizontal);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.FillRectangle(oGradient, oLeftGradient);
                oGradient.Dispose();
            }

            Color oShadowColor;

            // With ItemsSunken 0 no band is drawn.
            if (this.ItemsSunken > 0)
            {
                oShadowColor = Color.Gray;

                int nShadowTopTemp;

                nShadowTopTemp = ClientRectangle.Top;

                // The band starts on the caption's last row: a caption 24 pixels high puts it at y
                // = 23; with no caption it starts at 0.
                if (this.Caption != null)
                    nShadowTopTemp += this.Caption.Height - 1;

                if (this.Height > oLeftGradient.Top)
                {
                    Rectangle rectTopShadow = new Rectangle(ClientRectangle.Left, nShadowTopTemp, ClientRectangle.Width, this.ItemsSunken);
                    // Start and end colours are equal, so this brush fills solid gray.
                    oGradient = new LinearGradientBrush(rectTopShadow, oShadowColor, oShadowColor, LinearGradientMode.Horizontal);
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillRectangle(oGradient, rectTopShadow);
                    oGradient.Dispose();

                    // Runs down to the full client height from the band's top, so it reaches past
                    // the bottom edge, where drawing is clipped.
                    Rectangle oLeftShadow = new Rectangle(ClientRectangle.Left, nShadowTopTemp, this.ItemsSunken, ClientRectangle.Height);
                    oGradient = new LinearGradientBrush(oLeftShadow, oShadowColor, oShadowColor, LinearGradientMode.Vertical);
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillRectangle(oGradient, oLeftShadow);
                    oGradient.Dispose();
                }
            }
        }

        /// <summary>
        /// Empty virtual hook, called after OnPaintArea.
        /// </summary>
        protected virtual void OnPaintShadow(PaintEventArgs e)
        {
        }
        #endregion Painting

        #region GroupBox-Event-Ablage

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Anything other than the two item types is rejected with InvalidOperationException.
            if (!(e.Control is EXamMenuBoxItem || e.Control is EXamInfoItem))
                throw new System.InvalidOperationException("Can only add EXamMenuBoxItem or EXamInfoItem Controls");

            base.OnControlAdded(e);

            // This check runs after base.OnControlAdded, so the new caption is already in Controls
            // and is skipped by the comparison.
            if (e.Control is EXamMenuBoxCaption)
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    if (this.Controls[i] is EXamMenuBoxCaption && this.Controls[i] != e.Control)
                        throw new InvalidOperationException("Can only add one EXamMenuBoxCaption Controls");
                }
            }

            if (e.Control is EXamMenuBoxCaption)
                (e.Control as EXamMenuBoxCaption).Click += new EventHandler(EXamMenuBoxCaption_Click);

            if (e.Control is EXamMenuBoxItem)
            {
                (e.Control as EXamMenuBoxItem).SelectChanged += new EventHandler(EXamMenuBoxItem_SelectChanged);
                (e.Control as EXamMenuBoxItem).EnabledChanged += new EventHandler(EXamMenuBoxItem_EnabledChanged);
                (e.Control as EXamMenuBoxItem).VisibleChanged += new EventHandler(EXamMenuBoxItem_VisibleChanged);
            }

            // Info items take part in layout but not in selection, so only EnabledChanged and
            // VisibleChanged are subscribed.
            if (e.Control is EXamInfoItem)
            {
                (e.Control as EXamInfoItem).EnabledChanged += new EventHandler(EXamMenuBoxItem_EnabledChanged);
                (e.Control as EXamInfoItem).VisibleChanged += new EventHandler(EXamMenuBoxItem_VisibleChanged);
            }

            // Each added child immediately updates the layout and height.
            this.RepositionControls();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

            // The handlers attached in OnControlAdded are detached again.
            if (e.Control is EXamMenuBoxCaption)
                (e.Control as EXamMenuBoxCaption).Click -= new EventHandler(EXamMenuBoxCaption_Click);
            if (e.Control is EXamMenuBoxItem)
                (e.Control as EXamMenuBoxItem).SelectChanged -= new EventHandler(EXamMenuBoxItem_SelectChanged);
            // Done for every removed child; removing a delegate that was never attached does
            // nothing.
            e.Control.EnabledChanged -= new EventHandler(EXamMenuBoxItem_EnabledChanged);
            e.Control.VisibleChanged -= new EventHandler(EXamMenuBoxItem_VisibleChanged);
            this.RepositionControls();
        }

        protected virtual void OnSizeChanging(System.EventArgs e)
        {
            if (this.SizeChanging != null)
                this.SizeChanging(this, e);
        }

        protected virtual void OnExpanding(System.EventArgs e)
        {
            if (this.Expanding != null)
                this.Expanding(this, e);
        }

        protected virtual void OnSelectIndexChanged(ControlEventArgs e)
        {
            if (this.SelectIndexChanged != null)
                this.SelectIndexChanged(this, e);
        }
        #endregion GroupBox-Event-Ablage


        #region Repositionierung
        /// <summary>
        /// Repositionierung der Kinder (Items und Überschrift) neu regeln.
        /// </summary>
        public void RepositionControls()
        {
            // Running y position: the bottom of everything placed so far.
            int nNewYPosition = 0;

            // With no children the height stays as it was.
            if (this.Controls.Count == 0)
                return;

            if (this.Caption != null)
            {
                this.Caption.Left = 0;
                this.Caption.Top = this.Spacing;
                this.Caption.Width = this.Width - this.Spacing;

                // Example: Spacing 2, caption 20 high puts the caption at Top 2 with width
                // Width-2, and moves y to 22.
                nNewYPosition += this.Caption.Bottom;
            }

            // The sunken gap is added only when there is at least one non-caption child and the
            // box is expanded: with ItemsSunken 4, y goes from 22 to 26.
            if ( ( (this.Controls.Count > ((this.Caption == null) ? 0 : 1)) && _expanded))
                nNewYPosition += this.ItemsSunken;


            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] != this.Caption)
                {
                    Control oChild = this.Controls[i];

                    // Tab stops follow the expanded state for every non-caption child, hidden ones
                    // included.
                    oChild.TabStop = _expanded;

                    // When collapsed, children keep their old positions; the smaller height below
                    // cuts them off.
                    if (_expanded == false)
                        continue;

                    // Hidden children take no space.
                    if (oChild.Visible == false)
                        continue;

                    oChild.Left = this.ItemsSunken + this.Spacing;
                    oChild.Top = nNewYPosition + this.Spacing;
                    // Continuing the example with Width 210 and two items 18 high: the items go to
                    // Left 6, Top 28 and 48, Width 202, and y ends at 66.
                    oChild.Width = this.Width - (this.ItemsSunken + 2 * this.Spacing);

                    nNewYPosition += oChild.Height + this.Spacing;
                }
            }

            // Height and SizeChanging change only when the total differs, which also avoids a
            // resize when nothing moved; the example gives Height 66.
            if (this.Height != nNewYPosition)
            {
                this.Height = nNewYPosition;
                this.OnSizeChanging(new System.EventArgs());
            }
        }

        /// <summary>
        /// Control muß Höhe der Box nicht unterschreiten, ansonsten ausblenden
        /// </summary>
        private void SetControlsVisible()
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] != this.Caption)
                {
                    // A child stays visible only if enabled and fully inside the box: with Height
                    // 66, a child whose Bottom is 70 is hidden.
                    this.Controls[i].Visible = (this.Controls[i].Enabled && !(this.Controls[i].Bottom > this.Height));
                }
            }
        }
        #endregion Repositionierung	
    }
}
