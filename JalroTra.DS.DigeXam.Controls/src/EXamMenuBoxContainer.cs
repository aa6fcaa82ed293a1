/*
 * A scrolling pane that accepts only EXamMenuBox children and stacks the visible ones top to
 * bottom, with a Spacing margin around and between them. It paints its background as a vertical
 * gradient. When a box is added, the container subscribes to the box's SizeChanging, Expanding and
 * SelectIndexChanged events. It then re-stacks on size changes, collapses every other box when one
 * expands (outside design mode), and clears item selection in the other boxes so only one box
 * holds a selection. RepositionControls runs on Load, on resize, when a box is added and from
 * CollapseAll; the stacking order is the order of Controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Organizing container for EXamMenuBox objects.
	/// </summary>
    [Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class EXamMenuBoxContainer : System.Windows.Forms.UserControl
	{
        #region Properties

        /// <summary>
        /// Both pane colors start equal, so the background is a solid color until one of them is
        /// changed.
        /// </summary>
        Color _paneLeftColor = Color.FromArgb(201, 198, 164);
        Color _paneRightColor = Color.FromArgb(201, 198, 164);

        /// <summary>
        /// Determines the starting (light) color of the pane gradient fill.
        /// </summary>
        [Category("Appearance")]
        [Description("Determines the starting (light) color of the pane gradient fill.")]
        public Color PaneLeftColor
        {
            get { return _paneLeftColor; }

            set
            {
                _paneLeftColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines the ending (dark) color of the pane gradient fill.
        /// </summary>
        [Category("Appearance")]
        [Description("Determines the ending (dark) color of the pane gradient fill.")]
        public Color PaneRightColor
        {
            get { return _paneRightColor; }

            set
            {
                _paneRightColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Spacing is used as the left and right margin and as the gap above each visible box. Its
        /// setter only invalidates, so the layout changes on the next RepositionControls call, such
        /// as after a resize.
        /// </summary>
        int _groupBoxSpacing = 0;

        /// <summary>
        /// Determines the spacing between the MenuBox-Controls.
        /// </summary>
        [Category("Appearance")]
        [Description("Determines the spacing between the MenuBox-Controls.")]
        public int Spacing
        {
            get { return _groupBoxSpacing; }

            set
            {
                _groupBoxSpacing = value;
                Invalidate();
            }
        }

        #endregion

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        System.ComponentModel.Container components = null;

        #region Hidden
        /// <summary>
        /// BackColor is hidden because OnPaintBackground paints the gradient over it across the
        /// display rectangle.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public Color BackColor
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
        #endregion
        
		public EXamMenuBoxContainer()
		{
			// InitializeComponent also hooks the Load, Resize and KeyDown handlers.
			InitializeComponent();

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // AutoScroll adds scroll bars when the stacked boxes are taller than the pane.
            AutoScroll = true;

            // This equals the field's initial value, so the setter only invalidates.
            Spacing = 0;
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

		#region Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();

            this.Name = "EXamMenuBoxContainer";
            this.Resize += new System.EventHandler(this.EXamMenuBoxContainer_Resize);
            this.Load += new System.EventHandler(this.EXamMenuBoxContainer_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EXamMenuBoxContainer_KeyDown);
		}
		#endregion

        #region Event-Handlers
        /// <summary>
        /// Load re-stacks the boxes the designer code added, now that the container has its final
        /// size.
        /// </summary>
        private void EXamMenuBoxContainer_Load(object sender, System.EventArgs e)
        {
            RepositionControls();
            this.Refresh();
        }

        /// <summary>
        /// The space key raises the container's own Click event.
        /// </summary>
        private void EXamMenuBoxContainer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                OnClick(new System.EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Determine if all child controls are collapsed.
        /// </summary>
        /// <returns>True: All child controls are collapsed.
        /// False: At least one child control is expanded.
        /// </returns>
        public bool AllCollapsed()
        {
            // The as-casts depend on OnControlAdded admitting only EXamMenuBox children. A hidden
            // box counts as collapsed even if it is expanded, and an empty container returns true.
            for (int i = 0; i < Controls.Count; i++)
            {
                if ((Controls[i] as EXamMenuBox).Visible && (Controls[i] as EXamMenuBox).Expanded) return false;
            }
            return true;
        }

        /// <summary>
        /// Get the first visible and expanded child control.
        /// </summary>
        /// <returns>The first visible expanded box, or null if there is none.
        /// </returns>
        public EXamMenuBox FirstOpenBox()
        {
            // The search goes in Controls order, which is also the top-to-bottom stacking order,
            // so the result is the highest visible expanded box.
            for (int i = 0; i < Controls.Count; i++)
            {
                if ((Controls[i] as EXamMenuBox).Visible && (Controls[i] as EXamMenuBox).Expanded) return (Controls[i] as EXamMenuBox);
            }

            return null;
        }

        #region Event-Handlers

        /// <summary>
        /// A box that grows or shrinks moves every box below it, so the whole stack is laid out
        /// again.
        /// </summary>
        private void EXamMenuBox_SizeChanging(object sender, System.EventArgs e)
        {
            RepositionControls();
            this.Refresh();
        }

        /// <summary>
        /// This gives accordion behavior: only the box that raised Expanding stays open. In design
        /// mode the step is skipped, so several boxes can stay open while designing.
        /// </summary>
        private void EXamMenuBox_Expanding(object sender, System.EventArgs e)
        {
            if (!DesignMode)
            {
                // Collapse all except the selected control.
                Control sel = sender as Control;

                for (int i = 0; i < Controls.Count; i++)
                {
                    EXamMenuBox grp = Controls[i] as EXamMenuBox;
                    // If the sender is not a Control, sel is null and every expanded box is
                    // collapsed.
                    if (grp != sel && grp.Expanded)
                        grp.Expanded = false;
                }

                // The layout runs once, after all collapses, instead of once per box.
                RepositionControls();
                this.Refresh();
            }
        }

        /// <summary>
        /// The box that raised the event keeps its selection. Items in every other box are
        /// deselected, including EXamMenuBoxCaption items, which are EXamMenuBoxItems too;
        /// DeselectAll skips those.
        /// </summary>
        private void EXamMenuBox_SelectIndexChanged(object sender, ControlEventArgs e)
        {
            // Disable all other MenuBoxItems (single selection).
            for (int g = 0; g < Controls.Count; g++)
            {
                if (Controls[g] is EXamMenuBox && Controls[g] != (sender as Control))
                {
                    for (int i = 0; i < Controls[g].Controls.Count; i++)
                    {
                        if (Controls[g].Controls[i] is EXamMenuBoxItem)
                            (Controls[g].Controls[i] as EXamMenuBoxItem).Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Control.OnResize raises this event, so together with the OnResize override each resize
        /// lays out and refreshes twice.
        /// </summary>
        private void EXamMenuBoxContainer_Resize(object sender, System.EventArgs e)
        {
            RepositionControls();
            this.Refresh();
        }

        /// <summary>
        /// base.OnPaintBackground paints BackColor first. The gradient is vertical, with
        /// PaneLeftColor at the top and PaneRightColor at the bottom.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            LinearGradientBrush brush = new LinearGradientBrush(this.DisplayRectangle, PaneLeftColor, PaneRightColor, LinearGradientMode.Vertical);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillRectangle(brush, this.DisplayRectangle);
            brush.Dispose();
        }
        #endregion

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // The base call runs first, so ControlAdded subscribers are notified before the type
            // check.
            base.OnControlAdded(e);

            if (e.Control is EXamMenuBox)
            {
                // The new box is placed before its events are wired, so it shows in the stack
                // right away.
                RepositionControls();
                (e.Control as EXamMenuBox).SizeChanging += new EventHandler(EXamMenuBox_SizeChanging);
                (e.Control as EXamMenuBox).Expanding += new EventHandler(EXamMenuBox_Expanding);
                (e.Control as EXamMenuBox).SelectIndexChanged += new ControlEventHandler(EXamMenuBox_SelectIndexChanged);
            }
            else
            {
                // Any other control type is rejected, which the casts elsewhere in this class rely
                // on. It is in Controls already, so it is taken out again.
                Controls.Remove(e.Control);
                // The exception reaches the caller of Controls.Add, including designer-generated
                // code.
                throw new InvalidOperationException("Can only add EXamMenuBox Controls");
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            RepositionControls();
            this.Refresh();
        }

        /// <summary>
        /// Reposition all controls in the container.
        /// </summary>
        public void RepositionControls()
        {
            // Traced with Spacing 4, Width 200 and two visible boxes 40 and 60 high: the first box
            // goes to (4,4) with width 192 and curTop becomes 48. The second box goes to top 52
            // and curTop becomes 116. Hidden boxes take no room and keep their old position.
            // Heights are never changed here.
            int curTop = 0;

            for (int i = 0; i < Controls.Count; i++)
            {
                Control ctl = this.Controls[i];

                if (ctl.Visible)
                {
                    ctl.Left = Spacing;
                    ctl.Top = curTop + Spacing;
                    ctl.Width = this.Width - 2 * Spacing;
                    curTop += ctl.Height + Spacing;
                }
            }
        }

        /// <summary>
        /// Collapse all MenuBoxes in container.
        /// </summary>
        public void CollapseAll()
        {
            // Every child is collapsed, hidden ones included, and the layout then runs once for
            // all of them.
            for (int c = 0; c < Controls.Count; c++)
            {
                (Controls[c] as EXamMenuBox).Expanded = false;
            }

            RepositionControls();
            this.Refresh();
        }

        /// <summary>
        /// Deselect all MenuBoxes in container.
        /// </summary>
        public void DeselectAll()
        {
            // Unlike the SelectIndexChanged handler, this skips caption items. It only repaints,
            // because deselecting does not change the layout.
            for (int c = 0; c < Controls.Count; c++)
            {
                if (Controls[c] is EXamMenuBox)
                {
                    for (int i = 0; i < this.Controls[c].Controls.Count; i++)
                    {
                        if ((Controls[c].Controls[i] is EXamMenuBoxItem) && !(Controls[c].Controls[i] is EXamMenuBoxCaption))
                            (Controls[c].Controls[i] as EXamMenuBoxItem).Selected = false;
                    }
                }

            }
            this.Refresh();
        }
    }
}
