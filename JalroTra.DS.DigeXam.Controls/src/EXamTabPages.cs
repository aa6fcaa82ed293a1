using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	/// <summary>
	/// Summary description for EXamTabPages.
	/// </summary>
	public class EXamTabPages : UserControl
	{
		private ArrayList m_Pages = new ArrayList();
		private int _SelectedTab = -1;
		private Panel _ActiveTab = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EXamTabPages()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.BackColor = System.Drawing.Color.Black;
			// 
			// EXamTabPages
			// 
			this.Name = "EXamTabPages";
		}
		#endregion

		[Browsable(false)]
		public int SelectedTab {
			get { return _SelectedTab; }
			set
			{
				// Out-of-range values are ignored without error, so the selection and visible page
				// stay as they were.
				if (value < 0 || value >= m_Pages.Count)
					return;

				if (_ActiveTab != null)
					_ActiveTab.Visible = false;

				_ActiveTab = (Panel)m_Pages[value];
				_ActiveTab.Visible = true;

				_SelectedTab = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the page collection
		/// </summary>
		public ArrayList TabPages
		{
			get {return m_Pages;}
		}

		/// <summary>
		/// Gets the selected page
		/// </summary>
		[Browsable(false)]
		public Panel ActiveTab
		{
			get {return _ActiveTab;}
		}		

		/// <summary>
		/// Add the panel to the stack
		/// </summary>
		/// <param name="panel"></param>
		public void AddPanel(Panel panel)
		{	
			this.SuspendLayout();
			// Hidden until it is selected, so the page being replaced is never shown on top of it
			// while layout is suspended.
			panel.Visible = false;
			panel.Left = 0;
			panel.Top = 0;
			panel.Width = Width;
			panel.Height = Height;
			// Anchored on all four sides and sized to this control, so each page keeps filling the
			// container when it is resized.
			panel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | 
				AnchorStyles.Right | AnchorStyles.Top;

			m_Pages.Add(panel);

			Controls.Add(panel);

			// Selecting the new page hides the previously active one, so the panel just added is
			// always the only visible page.
			this.SelectedTab = m_Pages.Count - 1;

			panel.Visible = true;

			this.ResumeLayout(true);
		}

		/// <summary>
		/// Removes the Panel for the given index
		/// </summary>
		/// <param name="index"></param>
		public void RemovePanel(int index)
		{
			if (index < 0 || index >= m_Pages.Count)
				throw (new SystemException("Index out of range. Couldn't remove panel in EXamTabPages."));
			
			this.SuspendLayout();

			Panel removed = (Panel)m_Pages[index];

			if (this.Controls.Contains(removed))
			{
				this.Controls.Remove(removed);
				removed.Dispose();
			}

			m_Pages.RemoveAt(index);

			// After a removal the first page is selected, whichever page was removed; with no
			// pages left the index returns to -1.
			if (m_Pages.Count > 0)
				this.SelectedTab = 0;
			else
			{
				_ActiveTab = null;
				_SelectedTab = -1;
			}

			this.ResumeLayout(true);
		}

		/// <summary>
		/// Removes all Panels from the collection.
		/// </summary>
		public void RemoveAllPanels()
		{
			this.SuspendLayout();

			// Each page is removed from Controls and disposed before the list is cleared, so no
			// disposed panel stays in the list.
			foreach (Panel panel in m_Pages)
			{
				this.Controls.Remove(panel);
				panel.Dispose();
			}

			m_Pages.Clear();
			_ActiveTab = null;
			_SelectedTab = -1;

			this.ResumeLayout(true);
		}
	}
}
