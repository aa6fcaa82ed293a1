/*
 * Builds a paged text listing of the images held by BusinessLogic, shows it in a preview control
 * and sends it to a printer. The constructor sorts the shared image view by the selected grouping
 * and wires printDocument_PrintPage, which both the preview and Print drive. The first page call
 * of each run (_currentPage 0) lays out the whole list without drawing to count pages, then skips
 * ahead to FromPage. After that, each call fills one page through PrintByPatients or
 * PrintByImageTypes, which advance currentImageIndex and _linePos through the title, header and
 * text helpers. The printer dialog and the grouping radio buttons change the page range or sort
 * order, and the preview is then rebuilt.
 */
namespace DraleNor
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Drawing.Printing;

	using JalroTra.DS.DigeXam.Controls;

	/// <summary>
	/// Dialog to preview and print the image list.
	/// </summary>
	public class DlgPrint : Form
	{
		private IContainer components;
		private ToolTip m_ttDlgPrint;
		private EXamButton m_btnClose;
		private EXamButton m_btnPrintConfig;
		private EXamButton m_btnPrint;
		private PrintPreviewControl m_printPreview;
		private RadioButton m_rdoGroupByPatient;
		private RadioButton m_rdoGroupByImageType;
		/// <summary>
		/// Image rows from Bl.Images; its Sort decides the print order, and rows are read by
		/// position through currentImageIndex.
		/// </summary>
		private DataView myImageList;
		
		private PrintDialog m_printDialog;
		private PrintDocument printDocument;

		// Font specifications.

		private Font _printFontTitle;
		private Font _printFontHeader;
		private Font _printFontText;

		/// <summary>
		/// Vertical offset of the next line below MarginBounds.Top, in hundredths of an inch; set
		/// back to 0 at the start of each page.
		/// </summary>
		private float _linePos; 
		private int _startPage;
		/// <summary>
		/// Total page count found by the counting pass; stays 0 until the first PrintPage call has
		/// run.
		/// </summary>
		private int _pages;
		/// <summary>
		/// One-based number of the page being laid out; 0 means the next PrintPage call starts a
		/// new run with the counting pass.
		/// </summary>
		private int _currentPage;
		/// <summary>
		/// Position in myImageList of the next image to lay out, shared by the counting, skipping
		/// and drawing passes.
		/// </summary>
		private int currentImageIndex;

		/// <summary>
		/// Each access returns the BusinessLogic singleton; the dialog holds no reference of its
		/// own.
		/// </summary>
		public BusinessLogic Bl
		{
			get { return BusinessLogic.Instance; }
		}

		public DlgPrint()
		{
			InitializeComponent();

			printDocument = new PrintDocument();

			// The image data, fonts, sort and print handler are set up only at run time, not in
			// the designer.
			if (!DesignMode) 
			{
				// printer settings 
				myImageList = Bl.Images;
				currentImageIndex = 0;

				// sort list ascending groupped by patients or a patient and image type otherwise
				if (m_rdoGroupByPatient.Checked)
				{
					// The same two sort strings are set again in radio_CheckedChanged, so the two
					// places must stay in step.
					myImageList.Sort = "LastName, FirstName, BirthDate, CreationDate, Type ASC";
				}
				else
				{
					myImageList.Sort = "Type, CreationDate ASC";
				}

				
				// define fonts

				_printFontTitle = new Font(Font.Name, 16, FontStyle.Bold);
				// Line advances use these fonts' GetHeight(100), so changing a size changes how
				// many rows fit on a page.
				_printFontHeader = new Font(Font.Name, 11, FontStyle.Bold);
				_printFontText = new Font(Font.Name, 9, FontStyle.Regular);

				// define printer paramaters 
				printDocument.PrinterSettings.MinimumPage	= 1;
				// FromPage 1 makes the skip loop in printDocument_PrintPage pass over no pages on
				// the first run.
				printDocument.PrinterSettings.FromPage = 1;

				// define page indices for printing
				_startPage   = 1;
				// _currentPage 0 makes the first PrintPage call run the counting pass.
				_currentPage   = 0;
				
				// define print event
				printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);

				// assign printer to preview
				m_printPreview.Document = printDocument;
				// Called after the document is assigned so the zoom uses this document's page
				// width.
				AdjustZoom();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
				// The print document and the three fonts are created by this class and released
				// here.
				printDocument.Dispose();
				_printFontTitle.Dispose();
				_printFontHeader.Dispose();
				_printFontText.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgPrint));
			this.m_printPreview = new PrintPreviewControl();
			this.m_btnClose = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.m_btnPrintConfig = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.m_btnPrint = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.m_rdoGroupByPatient = new System.Windows.Forms.RadioButton();
			this.m_rdoGroupByImageType = new System.Windows.Forms.RadioButton();
			this.m_printDialog = new System.Windows.Forms.PrintDialog();
			this.m_ttDlgPrint = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// m_printPreview
			// 
			this.m_printPreview.AccessibleDescription = resources.GetString("m_printPreview.AccessibleDescription");
			this.m_printPreview.AccessibleName = resources.GetString("m_printPreview.AccessibleName");
			this.m_printPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_printPreview.Anchor")));
			this.m_printPreview.AutoZoom = false;
			this.m_printPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_printPreview.BackgroundImage")));
			this.m_printPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_printPreview.Dock")));
			this.m_printPreview.Enabled = ((bool)(resources.GetObject("m_printPreview.Enabled")));
			this.m_printPreview.Font = ((System.Drawing.Font)(resources.GetObject("m_printPreview.Font")));
			this.m_printPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_printPreview.ImeMode")));
			this.m_printPreview.Location = ((System.Drawing.Point)(resources.GetObject("m_printPreview.Location")));
			this.m_printPreview.Name = "m_printPreview";
			this.m_printPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_printPreview.RightToLeft")));
			this.m_printPreview.Size = ((System.Drawing.Size)(resources.GetObject("m_printPreview.Size")));
			this.m_printPreview.TabIndex = ((int)(resources.GetObject("m_printPreview.TabIndex")));
			this.m_ttDlgPrint.SetToolTip(this.m_printPreview, resources.GetString("m_printPreview.ToolTip"));
			this.m_printPreview.Visible = ((bool)(resources.GetObject("m_printPreview.Visible")));
			this.m_printPreview.Zoom = 0.3;
			this.m_printPreview.Resize += new System.EventHandler(this.printPreview_SizeChanged);
			// 
			// m_btnClose
			// 
			this.m_btnClose.AccessibleDescription = resources.GetString("m_btnClose.AccessibleDescription");
			this.m_btnClose.AccessibleName = resources.GetString("m_btnClose.AccessibleName");
			this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnClose.Anchor")));
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnClose.Dock")));
			this.m_btnClose.Enabled = ((bool)(resources.GetObject("m_btnClose.Enabled")));
			this.m_btnClose.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.m_btnClose.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.m_btnClose.Font = ((System.Drawing.Font)(resources.GetObject("m_btnClose.Font")));
			this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
			this.m_btnClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnClose.ImageAlign")));
			this.m_btnClose.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ImageDisabled")));
			this.m_btnClose.ImagePressed = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ImagePressed")));
			this.m_btnClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnClose.ImeMode")));
			this.m_btnClose.Location = ((System.Drawing.Point)(resources.GetObject("m_btnClose.Location")));
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnClose.RightToLeft")));
			this.m_btnClose.Size = ((System.Drawing.Size)(resources.GetObject("m_btnClose.Size")));
			this.m_btnClose.TabIndex = ((int)(resources.GetObject("m_btnClose.TabIndex")));
			this.m_btnClose.Text = resources.GetString("m_btnClose.Text");
			this.m_btnClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnClose.TextAlign")));
			this.m_ttDlgPrint.SetToolTip(this.m_btnClose, resources.GetString("m_btnClose.ToolTip"));
			this.m_btnClose.Visible = ((bool)(resources.GetObject("m_btnClose.Visible")));
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnPrintConfig
			// 
			this.m_btnPrintConfig.AccessibleDescription = resources.GetString("m_btnPrintConfig.AccessibleDescription");
			this.m_btnPrintConfig.AccessibleName = resources.GetString("m_btnPrintConfig.AccessibleName");
			this.m_btnPrintConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnPrintConfig.Anchor")));
			this.m_btnPrintConfig.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_btnPrintConfig.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnPrintConfig.Dock")));
			this.m_btnPrintConfig.Enabled = ((bool)(resources.GetObject("m_btnPrintConfig.Enabled")));
			this.m_btnPrintConfig.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.m_btnPrintConfig.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.m_btnPrintConfig.Font = ((System.Drawing.Font)(resources.GetObject("m_btnPrintConfig.Font")));
			this.m_btnPrintConfig.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPrintConfig.Image")));
			this.m_btnPrintConfig.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnPrintConfig.ImageAlign")));
			this.m_btnPrintConfig.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("m_btnPrintConfig.ImageDisabled")));
			this.m_btnPrintConfig.ImagePressed = ((System.Drawing.Image)(resources.GetObject("m_btnPrintConfig.ImagePressed")));
			this.m_btnPrintConfig.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnPrintConfig.ImeMode")));
			this.m_btnPrintConfig.Location = ((System.Drawing.Point)(resources.GetObject("m_btnPrintConfig.Location")));
			this.m_btnPrintConfig.Name = "m_btnPrintConfig";
			this.m_btnPrintConfig.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnPrintConfig.RightToLeft")));
			this.m_btnPrintConfig.Size = ((System.Drawing.Size)(resources.GetObject("m_btnPrintConfig.Size")));
			this.m_btnPrintConfig.TabIndex = ((int)(resources.GetObject("m_btnPrintConfig.TabIndex")));
			this.m_btnPrintConfig.Text = resources.GetString("m_btnPrintConfig.Text");
			this.m_btnPrintConfig.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnPrintConfig.TextAlign")));
			this.m_ttDlgPrint.SetToolTip(this.m_btnPrintConfig, resources.GetString("m_btnPrintConfig.ToolTip"));
			this.m_btnPrintConfig.Visible = ((bool)(resources.GetObject("m_btnPrintConfig.Visible")));
			this.m_btnPrintConfig.Click += new System.EventHandler(this.m_btnPrintConfig_Click);
			// 
			// m_btnPrint
			// 
			this.m_btnPrint.AccessibleDescription = resources.GetString("m_btnPrint.AccessibleDescription");
			this.m_btnPrint.AccessibleName = resources.GetString("m_btnPrint.AccessibleName");
			this.m_btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnPrint.Anchor")));
			this.m_btnPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnPrint.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnPrint.Dock")));
			this.m_btnPrint.Enabled = ((bool)(resources.GetObject("m_btnPrint.Enabled")));
			this.m_btnPrint.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.m_btnPrint.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.m_btnPrint.Font = ((System.Drawing.Font)(resources.GetObject("m_btnPrint.Font")));
			this.m_btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPrint.Image")));
			this.m_btnPrint.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnPrint.ImageAlign")));
			this.m_btnPrint.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("m_btnPrint.ImageDisabled")));
			this.m_btnPrint.ImagePressed = ((System.Drawing.Image)(resources.GetObject("m_btnPrint.ImagePressed")));
			this.m_btnPrint.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnPrint.ImeMode")));
			this.m_btnPrint.Location = ((System.Drawing.Point)(resources.GetObject("m_btnPrint.Location")));
			this.m_btnPrint.Name = "m_btnPrint";
			this.m_btnPrint.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnPrint.RightToLeft")));
			this.m_btnPrint.Size = ((System.Drawing.Size)(resources.GetObject("m_btnPrint.Size")));
			this.m_btnPrint.TabIndex = ((int)(resources.GetObject("m_btnPrint.TabIndex")));
			this.m_btnPrint.Text = resources.GetString("m_btnPrint.Text");
			this.m_btnPrint.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnPrint.TextAlign")));
			this.m_ttDlgPrint.SetToolTip(this.m_btnPrint, resources.GetString("m_btnPrint.ToolTip"));
			this.m_btnPrint.Visible = ((bool)(resources.GetObject("m_btnPrint.Visible")));
			this.m_btnPrint.Click += new System.EventHandler(this.m_btnPrint_Click);
			// 
			// m_rdoGroupByPatient
			// 
			this.m_rdoGroupByPatient.AccessibleDescription = resources.GetString("m_rdoGroupByPatient.AccessibleDescription");
			this.m_rdoGroupByPatient.AccessibleName = resources.GetString("m_rdoGroupByPatient.AccessibleName");
			this.m_rdoGroupByPatient.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rdoGroupByPatient.Anchor")));
			this.m_rdoGroupByPatient.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rdoGroupByPatient.Appearance")));
			this.m_rdoGroupByPatient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rdoGroupByPatient.BackgroundImage")));
			this.m_rdoGroupByPatient.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rdoGroupByPatient.CheckAlign")));
			this.m_rdoGroupByPatient.Checked = true;
			this.m_rdoGroupByPatient.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rdoGroupByPatient.Dock")));
			this.m_rdoGroupByPatient.Enabled = ((bool)(resources.GetObject("m_rdoGroupByPatient.Enabled")));
			this.m_rdoGroupByPatient.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rdoGroupByPatient.FlatStyle")));
			this.m_rdoGroupByPatient.Font = ((System.Drawing.Font)(resources.GetObject("m_rdoGroupByPatient.Font")));
			this.m_rdoGroupByPatient.Image = ((System.Drawing.Image)(resources.GetObject("m_rdoGroupByPatient.Image")));
			this.m_rdoGroupByPatient.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rdoGroupByPatient.ImageAlign")));
			this.m_rdoGroupByPatient.ImageIndex = ((int)(resources.GetObject("m_rdoGroupByPatient.ImageIndex")));
			this.m_rdoGroupByPatient.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rdoGroupByPatient.ImeMode")));
			this.m_rdoGroupByPatient.Location = ((System.Drawing.Point)(resources.GetObject("m_rdoGroupByPatient.Location")));
			this.m_rdoGroupByPatient.Name = "m_rdoGroupByPatient";
			this.m_rdoGroupByPatient.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rdoGroupByPatient.RightToLeft")));
			this.m_rdoGroupByPatient.Size = ((System.Drawing.Size)(resources.GetObject("m_rdoGroupByPatient.Size")));
			this.m_rdoGroupByPatient.TabIndex = ((int)(resources.GetObject("m_rdoGroupByPatient.TabIndex")));
			this.m_rdoGroupByPatient.TabStop = true;
			this.m_rdoGroupByPatient.Text = resources.GetString("m_rdoGroupByPatient.Text");
			this.m_rdoGroupByPatient.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rdoGroupByPatient.TextAlign")));
			this.m_ttDlgPrint.SetToolTip(this.m_rdoGroupByPatient, resources.GetString("m_rdoGroupByPatient.ToolTip"));
			this.m_rdoGroupByPatient.Visible = ((bool)(resources.GetObject("m_rdoGroupByPatient.Visible")));
			this.m_rdoGroupByPatient.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// m_rdoGroupByImageType
			// 
			this.m_rdoGroupByImageType.AccessibleDescription = resources.GetString("m_rdoGroupByImageType.AccessibleDescription");
			this.m_rdoGroupByImageType.AccessibleName = resources.GetString("m_rdoGroupByImageType.AccessibleName");
			this.m_rdoGroupByImageType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rdoGroupByImageType.Anchor")));
			this.m_rdoGroupByImageType.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rdoGroupByImageType.Appearance")));
			this.m_rdoGroupByImageType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rdoGroupByImageType.BackgroundImage")));
			this.m_rdoGroupByImageType.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rdoGroupByImageType.CheckAlign")));
			this.m_rdoGroupByImageType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rdoGroupByImageType.Dock")));
			this.m_rdoGroupByImageType.Enabled = ((bool)(resources.GetObject("m_rdoGroupByImageType.Enabled")));
			this.m_rdoGroupByImageType.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rdoGroupByImageType.FlatStyle")));
			this.m_rdoGroupByImageType.Font = ((System.Drawing.Font)(resources.GetObject("m_rdoGroupByImageType.Font")));
			this.m_rdoGroupByImageType.Image = ((System.Drawing.Image)(resources.GetObject("m_rdoGroupByImageType.Image")));
			this.m_rdoGroupByImageType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rdoGroupByImageType.ImageAlign")));
			this.m_rdoGroupByImageType.ImageIndex = ((int)(resources.GetObject("m_rdoGroupByImageType.ImageIndex")));
			this.m_rdoGroupByImageType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rdoGroupByImageType.ImeMode")));
			this.m_rdoGroupByImageType.Location = ((System.Drawing.Point)(resources.GetObject("m_rdoGroupByImageType.Location")));
			this.m_rdoGroupByImageType.Name = "m_rdoGroupByImageType";
			this.m_rdoGroupByImageType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rdoGroupByImageType.RightToLeft")));
			this.m_rdoGroupByImageType.Size = ((System.Drawing.Size)(resources.GetObject("m_rdoGroupByImageType.Size")));
			this.m_rdoGroupByImageType.TabIndex = ((int)(resources.GetObject("m_rdoGroupByImageType.TabIndex")));
			this.m_rdoGroupByImageType.Text = resources.GetString("m_rdoGroupByImageType.Text");
			this.m_rdoGroupByImageType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rdoGroupByImageType.TextAlign")));
			this.m_ttDlgPrint.SetToolTip(this.m_rdoGroupByImageType, resources.GetString("m_rdoGroupByImageType.ToolTip"));
			this.m_rdoGroupByImageType.Visible = ((bool)(resources.GetObject("m_rdoGroupByImageType.Visible")));
			this.m_rdoGroupByImageType.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// m_printDialog
			// 
			this.m_printDialog.AllowSelection = true;
			this.m_printDialog.AllowSomePages = true;
			// 
			// DlgPrint
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_rdoGroupByPatient);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_printPreview);
			this.Controls.Add(this.m_btnPrintConfig);
			this.Controls.Add(this.m_btnPrint);
			this.Controls.Add(this.m_rdoGroupByImageType);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DlgPrint";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.m_ttDlgPrint.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DlgPrint_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		#region event handling 
		/// <summary>
		/// Handle changes in preview size 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void printPreview_SizeChanged(object sender, EventArgs e)
		{
			// Re-fits the page to the new preview width.
			AdjustZoom();
		}

		/// <summary>
		/// button to exit dialog 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// button to open the print configuration dialog 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnPrintConfig_Click(object sender, EventArgs e)
		{
			// The page range is preset to every page counted so far before the dialog shows it.
			m_printDialog.Document = printDocument;
			printDocument.PrinterSettings.FromPage = 1;
			printDocument.PrinterSettings.ToPage   = _pages;

			m_printDialog.PrinterSettings = printDocument.PrinterSettings;

			if (m_printDialog.ShowDialog() == DialogResult.OK)
			{

				// The settings chosen in the dialog replace the document's own.
				printDocument.PrinterSettings = m_printDialog.PrinterSettings;
				
				// Assigning the document again makes the preview lay out the pages anew with the
				// new printer.
				m_printPreview.Document = printDocument;
				AdjustZoom();

				// MaximumPage is set again because the new settings object does not carry the
				// counted total.
				printDocument.PrinterSettings.MaximumPage = _pages;

				_startPage = printDocument.PrinterSettings.FromPage;

				// A ToPage beyond the counted pages is cut back to the last page.
				if (printDocument.PrinterSettings.ToPage > _pages)
				{
					printDocument.PrinterSettings.ToPage = _pages;
				}

				// The preview shows only the chosen range; for example FromPage 2 and ToPage 4
				// give 3 rows.
				m_printPreview.Rows = printDocument.PrinterSettings.ToPage - printDocument.PrinterSettings.FromPage + 1;
			}
			// The button has no DialogResult, so this form stays open after the printer dialog
			// (Mono starts closing a modal form as soon as a button's DialogResult is assigned
			// to it, before the Click handler runs).
		}

		/// <summary>
		/// button to print the images 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnPrint_Click(object sender, EventArgs e)
		{
			try
			{
				// The chosen start page is recorded before printing.
				_startPage = printDocument.PrinterSettings.FromPage;
				// The preview leaves its own controller on the document (Mono), so the printer's is set back.
				printDocument.PrintController = new StandardPrintController();
				// Print runs the same PrintPage handler; it relies on _currentPage being 0, which
				// the handler sets when a run ends.
				printDocument.Print();
			}
			catch (Exception exc)
			{
				// A print failure is shown to the user and the dialog stays open; after a print the
				// button's DialogResult OK closes it.
				MessageBox.Show(exc.ToString(), "Logbook");
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// event handler for selecting the print grouping
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void radio_CheckedChanged(object sender, EventArgs e)
		{
			// ToPage 0 means no upper limit in printDocument_PrintPage, so the whole list is laid
			// out again in the new order. The counting pass leaves a 0 ToPage unchanged.
			printDocument.PrinterSettings.ToPage = 0;

			// sort list ascending groupped by patients
			if (m_rdoGroupByPatient.Checked)
			{
				myImageList.Sort = "LastName, FirstName, BirthDate, CreationDate, Type ASC";
			}
			else // or a patient and image type
			{
				myImageList.Sort = "Type, CreationDate ASC";
			}
			
			// The preview re-runs PrintPage, which recounts the pages with the new sort.
			m_printPreview.InvalidatePreview();
		}
		#endregion

		#region print functions

		/// <summary>
		/// print the page contents 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// The first PrintPage call of a run lays out every page without drawing (Doprint
			// false), only to count pages. This makes the "Page X of Y" total known before page 1
			// is drawn. currentImageIndex is then rewound so real printing starts at the first
			// image of FromPage.
			if (_currentPage == 0)
			{
				// calculatin the total number of pages
				_pages = 0;
				// Counting always starts from the first image, whatever page the previous run
				// stopped on.
				currentImageIndex = 0;

				// count the pages
				do 
				{
					// Each pass of this loop is one page. The loop runs at least once, so an empty
					// list still gives one page with a header and a signature.
					_linePos = 0; 
					_pages++;

					if (m_rdoGroupByPatient.Checked)
					{
						PrintByPatients(e, false);
					}
					else 
					{
						PrintByImageTypes(e, false);
					}

				} while (currentImageIndex < myImageList.Count);
				
				// assign the total printer pages 
				printDocument.PrinterSettings.MaximumPage = _pages;
				// One preview row per page stacks all pages vertically.
				m_printPreview.Rows = _pages;

				if (printDocument.PrinterSettings.ToPage > _pages)
				{
					printDocument.PrinterSettings.ToPage = _pages;
				}
				
				// initialize page numbering and data 
				_currentPage = 1;
				// Rewound again, because the counting pass used up every image.
				currentImageIndex = 0;

				// Pages before FromPage are laid out without drawing, so currentImageIndex advances
				// past their images and no sheet is emitted for them.
				while (_currentPage < printDocument.PrinterSettings.FromPage && currentImageIndex < myImageList.Count)
				{
					// Each skipped page starts at the top so it takes the same images it did while
					// counting.
					_linePos = 0;
					if (m_rdoGroupByPatient.Checked)
					{
						PrintByPatients(e, false);
					}
					else
					{
						PrintByImageTypes(e, false);
					}
					_currentPage++;
				}
				
			}  

			// now printing
			_linePos = 0;
			// Mono's printer graphics place text in points but lines in hundredths of an inch; a page
			// in points scaled to hundredths of an inch places both alike. Line advances therefore
			// take font heights at 100 dpi, in hundredths of an inch on any graphics.
			if (!printDocument.PrintController.IsPreview)
			{
				e.Graphics.PageUnit = GraphicsUnit.Point;
				// Scaling by 0.72 turns hundredths of an inch into points; for example a _linePos
				// of 100 lands at 72 points, one inch down.
				e.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(0.72f, 0, 0, 0.72f, 0, 0);
			}
			
			if (m_rdoGroupByPatient.Checked)
			{
				// Drawing happens only for pages at or after FromPage. After the skip loop this is
				// normally true.
				PrintByPatients(e, (_currentPage >= printDocument.PrinterSettings.FromPage));
			}

			else
			{
				PrintByImageTypes(e, (_currentPage >= printDocument.PrinterSettings.FromPage));
			}
			
			// Images left over mean another page follows.
			if (currentImageIndex < myImageList.Count)
			{
				e.HasMorePages = true;
				_currentPage++;
			}
			else 
			{
				e.HasMorePages = false;
				// A finished run resets both counters, so the next preview or print recounts from
				// the start.
				currentImageIndex = 0;
				_currentPage = 0;
			}
			
			// With a ToPage of 3, the handler stops after page 3 is drawn, because _currentPage
			// becomes 4. currentImageIndex is left as it is; the next counting pass rewinds it.
			if (printDocument.PrinterSettings.ToPage > 0)
			{
				if (_currentPage > printDocument.PrinterSettings.ToPage)
				{
					e.HasMorePages = false;
					_currentPage = 0;
				}
			}
		}
		#endregion

		#region helper functions
		private void DlgPrint_Closing(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// Fits the page width into the preview. For example, a 600-pixel control and an 850-unit
		/// page width give 600 / 850 × 0.98 ≈ 0.69. The width check skips a control with no size
		/// yet.
		/// </summary>
		private void AdjustZoom()
		{
			if (m_printPreview.Width > 0)
			{
				if (printDocument.PrinterSettings.PrinterName != null)
				{
					m_printPreview.Zoom =  ((double)m_printPreview.Width / printDocument.DefaultPageSettings.Bounds.Width) * 0.98;
				}
			}
		}


		/// <summary>
		/// print list groupped by patient 
		/// </summary>
		/// <param name="e"></param>
		/// <param name="Doprint"></param>
		private void PrintByPatients(PrintPageEventArgs e, bool Doprint)
		{
			// Print the Report header 
			PrintReportHeader(Bl.LoadRes("Print.ListByPatients", "Image List grouped by Patient"), DateTime.Now, _currentPage, e, Doprint);

			// initial group header 
			string patientID = null;

			// With no images, a page holds only the report header and the signature.
			if (myImageList.Count > 0)
			{
				VxImage	vx;
				DataView dv;
				string patname;

				// Images are added while more than 100 units (one inch) remain above the margin
				// height. This keeps room for the footer line at Bottom - 30 and the time stamp at
				// Bottom - 24.
				do
				{
					// get the image from the data view 
					vx = Bl.GetImage(myImageList[currentImageIndex++]);
					// patientID starts null on every page, so each page opens with a patient
					// header, unless the first image's PatientID is also null.
					if (patientID != vx.PatientID)
					{
						patientID = vx.PatientID;

						// find patient wiht this id 
						dv = Bl.Patients;
						patname = "";
						// Single quotes are doubled for the DataView filter syntax; ab'c becomes
						// 'ab''c'. This sets the filter and sort on the view that Bl.Patients
						// returns.
						dv.RowFilter = string.Format("ID = '{0}'", patientID != null ? patientID.Replace("'", "''") : null);
						// When several rows share the ID, dv[0] is the one with the highest
						// LastImageNumber.
						dv.Sort = "LastImageNumber DESC";

						if (dv.Count > 0)
						{
							// A null last name prints the localized UNKNOWN; a first name, when
							// present, is appended after a comma.
							patname = dv[0]["LastName"] != DBNull.Value ? (string)dv[0]["LastName"] : Bl.LoadRes("Patient.LastNameUnknown", "UNKNOWN");
							patname += dv[0]["FirstName"] != DBNull.Value ? ", " + (string)dv[0]["FirstName"] : "";
						}
						else 
						{
							// With no patient row found, the name comes from the image's own
							// fields.
							patname = vx.PatientLastName != null ? vx.PatientLastName : Bl.LoadRes("Patient.LastNameUnknown", "UNKNOWN");
							patname += vx.PatientFirstName != null ? ", " + vx.PatientFirstName : "";
						}
						
						// print the group header for the patient 
						PrintHeader(patname, e, Doprint);
					}

					// print image descriptions 
					if (vx.ImageType != VxImageType.Unassigned_Color && vx.ImageType != VxImageType.Unknown)
					{
						// Exposure values are printed only for types other than Unassigned_Color
						// and Unknown. The type name is left-aligned and padded to 20 characters
						// before the tab.
						PrintText(vx.ImageCaptureDate.ToString(), 
							string.Format("{0,-20}\t{1} kV, {2} mA {3} s", vx.ImageType.ToString(), vx.ExposureVoltage, vx.ExposureCurrent, vx.ExposureTime), e,  Doprint);
					}
					else
					{
						PrintText(vx.ImageCaptureDate.ToString(), 
							string.Format("{0}", vx.ImageType.ToString()), e,  Doprint);
					}
					
				} 
				while (_linePos + 100 < e.MarginBounds.Height && currentImageIndex < myImageList.Count);
			}
			
			// print report signature and stuff....
			PrintSignature(e, Doprint);
			
		}

		/// <summary>
		/// print list groupped by image type
		/// </summary>
		/// <param name="e"></param>
		/// <param name="Doprint"></param>
		private void PrintByImageTypes(PrintPageEventArgs e, bool Doprint)
		{
			// Print the Report header 
			PrintReportHeader(Bl.LoadRes("Print.ListByImagetype", "Image List grouped by Image Type"), DateTime.Now, _currentPage, e, Doprint);

			// initial group header 
			VxImageType lastType = VxImageType.Unassigned;
			// A null name forces a type header on the first image of every page, even when the
			// type carries on from the page before.
			string name = null;

			if (myImageList.Count > 0)
			{
				VxImage vx;
				string patname;

				// image loop on this page 
				do
				{
					// get the image from the data view 
					vx = Bl.GetImage(myImageList[currentImageIndex++]);

					// get the name 
					patname = vx.PatientLastName != null ? vx.PatientLastName : Bl.LoadRes("Patient.LastNameUnknown", "UNKNOWN");
					patname += vx.PatientFirstName != null ? ", " + vx.PatientFirstName : "";

					// print the group header 
					if (lastType != vx.ImageType || name == null)
					{
						// A header is printed whenever the type changes, so the list must stay
						// sorted by Type for each type to form one group.
						lastType = vx.ImageType;
						name = vx.ImageType.ToString();

						// print the group header 
						PrintHeader(name, e, Doprint);
					}
					

					// print image descriptions 
					if (vx.ImageType != VxImageType.Unassigned_Color && vx.ImageType != VxImageType.Unknown)
					{
						// The patient name is padded to 30 characters here, wider than the 20 used
						// for type names when grouping by patient.
						PrintText(vx.ImageCaptureDate.ToString(), 
							string.Format("{0,-30}\t{1} kV, {2} mA {3} s", patname, vx.ExposureVoltage, vx.ExposureCurrent, vx.ExposureTime), e,  Doprint);
					}
					else
					{
						PrintText(vx.ImageCaptureDate.ToString(), 
							string.Format("{0}", patname), e,  Doprint);
					}
				} 
				while (_linePos + 100 < e.MarginBounds.Height && currentImageIndex < myImageList.Count);
			}

			// print report signature and stuff....
			PrintSignature(e, Doprint);
			
		}

		/// <summary>
		/// print Report header 
		/// </summary>
		/// <param name="title"></param>
		/// <param name="date"></param>
		/// <param name="page"></param>
		/// <param name="e"></param>
		/// <param name="Doprint"></param>
		void PrintReportHeader(string title, DateTime date, int page, PrintPageEventArgs e, bool Doprint)
		{
			// main title 
			PrintTitle(title, e,  Doprint);

			//print the page numbers and date
			PrintText(string.Format("Page {0} of {1}", page, printDocument.PrinterSettings.MaximumPage), date.ToString("d"), 575, e,  Doprint);
			// The page total comes from MaximumPage, which the counting pass sets before any page
			// is drawn. The extra 24 leaves a gap under the page line.
			_linePos = _linePos + 24; 
		}

		/// <summary>
		/// print the report signature...
		/// </summary>
		/// <param name="e"></param>
		/// <param name="Doprint"></param>
		void PrintSignature(PrintPageEventArgs e, bool Doprint)
		{
			// display a line 
			if (Doprint)
				e.Graphics.DrawLine( Pens.Black, e.MarginBounds.Left, e.MarginBounds.Bottom - 30, 
					e.MarginBounds.Right, e.MarginBounds.Bottom - 30);

			// print a time stamp....
			_linePos = e.MarginBounds.Height - 24;
			PrintText(DateTime.Now.ToString(), "", 150, e, Doprint);

			// Reset again because the time stamp line advanced _linePos; both footer texts share
			// one row.
			_linePos = e.MarginBounds.Height - 24; 
			PrintText("", "VixWin LogBook Application", 475, e, Doprint);
		}


		/// <summary>
		/// print title 
		/// </summary>
		/// <param name="text"></param>
		/// <param name="e"></param>
		void PrintTitle(string text, PrintPageEventArgs e, bool Doprint)
		{
			// The title advances by its font height plus 6 units.
			float spacing = 6;

			// print title at new line
			if (Doprint)
				e.Graphics.DrawString(text, _printFontTitle, Brushes.Black, 
					e.MarginBounds.Left, (e.MarginBounds.Top  + _linePos + spacing / 2));

			// The advance is the font height plus 6; drawing at spacing / 2 centres the text in that
			// gap.
			_linePos = _linePos + (_printFontTitle.GetHeight(100) + spacing); 
		}
		
		/// <summary>
		/// print a group header 
		/// </summary>
		/// <param name="text"></param>
		/// <param name="e"></param>
		void PrintHeader(string text, PrintPageEventArgs e, bool Doprint)
		{
			float spacing = 6;

			// print title at new line
			if (Doprint)
				e.Graphics.DrawString(text, _printFontHeader, Brushes.Black, 
					e.MarginBounds.Left, (e.MarginBounds.Top  + _linePos + spacing / 2));

			// A group header advances by its font height plus 6, like the title.
			_linePos = _linePos + (_printFontHeader.GetHeight(100) + spacing); 
		}

		/// <summary>
		/// print text 
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="text"></param>
		/// <param name="e"></param>
		void PrintText(string caption, string text, PrintPageEventArgs e, bool Doprint)
		{
			// Caption at the left margin, text 200 units to the right.
			PrintText(caption, 0, text, 200, e, Doprint);
		}

		/// <summary>
		/// print text 
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="indent"></param>
		/// <param name="text"></param>
		/// <param name="e"></param>
		void PrintText(string caption, string text, float indent,  PrintPageEventArgs e, bool Doprint)
		{
			// The caption stays at the left margin; only the text column moves.
			PrintText(caption, 0, text, indent, e, Doprint);
		}

		/// <summary>
		/// print text 
		/// </summary>
		/// <param name="text"></param>
		/// <param name="indentCaption"></param>
		/// <param name="caption"></param>
		/// <param name="indent"></param>
		/// <param name="e"></param>
		void PrintText(string caption, float indentCaption, string text, float indentText, PrintPageEventArgs e, bool Doprint)
		{
			float spacing = 0;

			if (Doprint)
			{
				e.Graphics.DrawString(caption, _printFontText, Brushes.Black, 
					e.MarginBounds.Left + indentCaption, (e.MarginBounds.Top  + _linePos + spacing / 2));

				e.Graphics.DrawString(text, _printFontText, Brushes.Black, 
					e.MarginBounds.Left + indentText, (e.MarginBounds.Top  + _linePos + spacing / 2));
			}

			// The advance counts the lines of the longer of caption and text. For example, text
			// with one newline gives 2 × the font height.
			int addLines = Math.Max(text.Split('\n').Length, caption.Split('\n').Length);
			_linePos = _linePos + (addLines * _printFontText.GetHeight(100)) + spacing;
		}
		#endregion
	}
}
