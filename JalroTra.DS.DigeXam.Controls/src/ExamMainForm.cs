/*
 * Shows at most one page control on top of the form and closes it when a click lands where the
 * page's MustClose says so, or when the form resizes and the page cannot resize. Every change of
 * page goes through the ActivePage setter: it hides and disposes the old page, then parents,
 * positions, anchors, shows and focuses the new one, and forwards its VisibleChanged as
 * PageVisibleChanged. Clicks reach CheckPage two ways: OnMouseDown handles clicks on the form's
 * own surface, and WndProc handles WM_PARENTNOTIFY, which Windows sends to the form for clicks on
 * its child controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace JalroTra.DS.DigeXam.Controls // für dieses Projekt
{
    /// <summary>
    /// Zusammenfassung für EXamMainForm.
    /// </summary>
    public class EXamMainForm : Form
    {
        #region Constants
        /// <summary>
        /// Win32 message ids, compared against raw messages in WndProc.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_PARENTNOTIFY = 0X0210;
        #endregion Constants

        #region Members
        /// <summary>
        /// The form owns this page: replacing it, clearing it or disposing the form disposes it.
        /// </summary>
        private EXamPage _activepage = null;
        /// <summary>
        /// Raised with the page as sender whenever the current page's Visible changes.
        /// </summary>
        public event EventHandler PageVisibleChanged;
        #endregion Members

        #region Construction and Destruction
        public EXamMainForm()
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The active page is disposed together with the form, since the setter made the
                // form its parent and owner.
                if (this.ActivePage != null)
                    this.ActivePage.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion Construction and Destruction

        #region Properties
        /// <summary>
        /// Auszulesendes oder zu setzendes EXamPage-Object (Aktive Page)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue(null)]
        public EXamPage ActivePage
        {
            get
            {
                return this._activepage;
            }

            set
            {
                // Assigning the page that is already active returns here; otherwise it would be
                // disposed below and then re-attached.
                if (value == this._activepage)
                    return;

                if (this._activepage != null)
                {
                    // The old page is hidden and disposed, and Invalidate plus Update repaint the
                    // area it covered at once, before the new page is laid over it.
                    this._activepage.Visible = false;
                    if (this._activepage != null)
                        this._activepage.Dispose();
                    this.Invalidate();
                    this.Update();
                }

                this._activepage = value;

                if (this._activepage != null)
                {
                    this._activepage.Parent = this;
                    // Location is read as screen coordinates: a page at (300,200) on a form whose
                    // client origin is at screen (100,50) lands at (200,150).
                    this._activepage.Location = this.PointToClient(this._activepage.Location);
                    this._activepage.BringToFront();

                    // Only resizable pages are anchored to all four sides and stretch with the
                    // form; OnResize closes the others.
                    if (_activepage.CanResize == true)
                        this._activepage.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;

                    this._activepage.VisibleChanged += new EventHandler(this.ActualPage_VisibleChanged);

                    this._activepage.Visible = true;
                    this._activepage.Focus();
                }
            }
        }
        #endregion Properties

        #region Eventhandling
        private void ActualPage_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.PageVisibleChanged != null)
                this.PageVisibleChanged(sender, e);
        }

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_PARENTNOTIFY)
            {
                // Only left-button presses on a child are checked; the message itself still goes
                // to base.WndProc below.
                if (msg.WParam.ToInt32() == WM_LBUTTONDOWN)
                {
                    // LParam is not read: Mono fills it relative to the clicked child, so the
                    // click position comes from the cursor, in form client coordinates.
                    this.CheckPage(this.PointToClient(Control.MousePosition));
                }
            }

            base.WndProc(ref msg);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The mouse event already gives client coordinates, the same form CheckPage expects.
            this.CheckPage(new Point(e.X, e.Y));

            base.OnMouseDown(e);
        }

        protected override void OnResize(System.EventArgs e)
        {
            if (this.ActivePage != null)
            {
                // A page that cannot resize is hidden and closed; setting ActivePage to null also
                // disposes it.
                if (this.ActivePage.CanResize == false)
                {
                    this.ActivePage.Visible = false;
                    this.ActivePage = null;
                }
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Takes a client point and hands MustClose the matching screen point; when it returns
        /// true, clearing ActivePage disposes the page.
        /// </summary>
        private void CheckPage(Point MousePos)
        {
            if (this.ActivePage != null)
            {
                if (this.ActivePage.MustClose(this.PointToScreen(MousePos)))
                    this.ActivePage = null;
            }
        }
        #endregion Eventhandling

        #region Methodes
        /// <summary>
        /// Empty virtual hook for derived forms.
        /// </summary>
        public virtual void SetSizes()
        {
        }
        #endregion Methods
    }
}
