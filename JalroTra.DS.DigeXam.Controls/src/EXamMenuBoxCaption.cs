/*
 * A caption strip for a menu box that fills itself with a left-to-right gradient from
 * LeftForeColor to RightForeColor. The shape has rounded top corners of radius CurveRadius and
 * square bottom corners. The constructor sets it up for flicker-free custom painting on a
 * transparent background, and copies the left color into SelectedBackColor. The PaintArea override
 * builds the outline as a GraphicsPath and fills it. Indentation and Anchor are re-declared only
 * to hide them from the designer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
    public class EXamMenuBoxCaption : EXamMenuBoxItem
    {
        /// <summary>
        /// A value of 0 gives square top corners, because PaintArea then skips both arcs.
        /// </summary>
        private int _CurveRadius = 0;
        Color _leftforecolor = Color.FromArgb(194, 191, 156);
        Color _rightforecolor = Color.FromArgb(194, 191, 156);

        public EXamMenuBoxCaption()
        {
            // ResizeRedraw makes the whole control repaint on every resize, so the curves and the
            // gradient follow the new size.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // AllPaintingInWmPaint together with DoubleBuffer draws background and foreground into
            // one buffer, which avoids flicker.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.ContainerControl, true);

            this.Name = "EXamMenuBoxItem";
            this.BackColor = Color.Transparent;
            this.Size = new Size(184, 40);
            // Color is a struct, so this copies the current value; later changes to LeftForeColor
            // do not update SelectedBackColor.
            this.SelectedBackColor = this.LeftForeColor;
            this.Indentation = 0;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Determines the radius of the curves 
        /// at the top-left and top-right of the control caption.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        [Description("Determines the radius of the curves at the top-left and top-right of the control caption.")]
        public int CurveRadius
        {
            get { return _CurveRadius; }
            set
            {
                // The early return skips a repaint when nothing changed; the comparison is against
                // the stored, possibly capped value.
                if (_CurveRadius == value) return;
                _CurveRadius = value;
                // The cap uses the Height at the moment of setting, with integer division, and is
                // not recomputed when the control is resized later. Example: with Height 41 and a
                // value of 30, the radius becomes 20.
                if (_CurveRadius > this.Height / 2) _CurveRadius = this.Height / 2;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines the starting (light) color of the caption gradient fill.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(15000270)]
        [Description("Determines the starting (light) color of the caption gradient fill.")]
        public Color LeftForeColor
        {
            get { return _leftforecolor; }
            set
            {
                if (_leftforecolor == value) return;
                _leftforecolor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines the ending (dark) color of the caption gradient fill.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(15000270)]
        [Description("Determines the ending (dark) color of the caption gradient fill.")]
        public Color RightForeColor
        {
            get { return _rightforecolor; }
            set
            {
                if (_rightforecolor == value) return;
                _rightforecolor = value;
                Invalidate();
            }
        }
        
#region Hidden
        /// <summary>
        /// Indentation is hidden from the Properties window and from designer-generated code; reads
        /// and writes still go straight to the base property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public int Indentation
        {
            get
            {
                return base.Indentation;
            }
            set
            {
                base.Indentation = value;
            }
        }
        
        /// <summary>
        /// Anchor is hidden the same way; the new property only forwards to base.Anchor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public AnchorStyles Anchor
        {
            get
            {
                return base.Anchor;
            }
            set
            {
                base.Anchor = value;
            }
        }
#endregion

        /// <summary>
        /// Traced with Width 184, Height 40 and CurveRadius 10: the top edge runs from (10,0) to
        /// (164,0). The top-right arc lies in a 20x20 box at x 163 and sweeps from 270° to 0°. The
        /// right, bottom and left edges follow, and the left edge goes up to y 10. The top-left arc
        /// in the 20x20 box at the origin sweeps from 180° to 270°. GraphicsPath joins each segment
        /// to the end of the previous one with a straight line, and FillPath closes the figure.
        /// </summary>
        protected override void PaintArea(PaintEventArgs e)
        {
            // The gradient spans the DisplayRectangle horizontally: its left edge gets
            // LeftForeColor and its right edge RightForeColor.
            LinearGradientBrush brush = new LinearGradientBrush(DisplayRectangle, LeftForeColor, RightForeColor, LinearGradientMode.Horizontal);
            GraphicsPath path = new GraphicsPath();
            path.AddLine(CurveRadius, 0, this.Width - CurveRadius * 2, 0);
            if (CurveRadius > 0)
                path.AddArc(this.Width - CurveRadius * 2 - 1, 0, CurveRadius * 2, CurveRadius * 2, 270, 90f);
            path.AddLine(this.Width, CurveRadius, this.Width - 1, this.Height);
            path.AddLine(this.Width, this.Height, 0, this.Height);
            path.AddLine(0, this.Height, 0, CurveRadius);
            if (CurveRadius > 0)
                path.AddArc(0, 0, CurveRadius * 2, CurveRadius * 2, 180f, 90f);

            // Anti-aliasing smooths the arc edges; the setting stays on the Graphics for the rest
            // of this paint pass.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
        }

    }
}
