/*
 * Runs a single-window logbook that lists image records from the BusinessLogic singleton and
 * narrows them with patient and type check lists, two date pickers, a three-state pregnancy box
 * and a real X-ray box. Each control handler rebuilds one filter part string, and FilterChange
 * joins the non-empty parts with AND into Bl.ImageFilter unless the shared filterChanging flag
 * asks it to wait. Main lets only the first copy run the form; later copies reach it through a
 * named memory-mapped channel, send their command line and exit. On Load the form hooks Bl's
 * status events and calls Bl.Init; DataLoaded then builds the lists, picks a starting patient and
 * subscribes to the update events that add or rebuild grid rows. Bl may raise events off the UI
 * thread, so handlers and small helper methods pass UI work back through Invoke or BeginInvoke.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using JalroTra.DS.DigeXam.Controls;
using JalroTra.DS.DigeXam.Controls.ListView;

namespace DraleNor {
	/// <summary>
	/// Holds the filter state, the patient and type ID arrays that mirror the check lists, and the
	/// single-instance channel, and turns Bl's events into grid rows and detail labels.
	/// </summary>
	public class MainForm : Form {
		#region UI Variables

		private GroupBox grpPatients;
		private TextBox txtPatientLastnameFilter;
		/// <summary>
		/// Item i of this list belongs to _PatientIDs[i]; every handler that maps a checked or
		/// selected index to a patient relies on that pairing.
		/// </summary>
		private CheckedListBox listPatients;
		private TextBox txtPatientFirstnameFilter;
		/// <summary>
		/// Three-state: the designer starts it Indeterminate, which leaves pregnancy out of the
		/// filter.
		/// </summary>
		private CheckBox chkFilterPregnant;
		private EXamButton buttonFilterAll;
		private EXamButton buttonFilterNone;
		private IContainer components;
		private MenuItem menuFilterListPatientsAll;
		private MenuItem menuFilterListPatientsNone;
		private ContextMenu menuFilterListPatients;
		private ContextMenu menuFilterListTypes;
		private MenuItem menuFilterListTypesAll;
		private MenuItem menuFilterListTypesNone;
		private ToolTip formToolTip;
		private GroupBox grpFilter;
		private EXamButton buttonFilterDateEarliest;
		private DateTimePicker periodUpper;
		private DateTimePicker periodLower;
		/// <summary>
		/// Item i of this list belongs to _TypeIDs[i], the enum value used in the Type part of the
		/// filter.
		/// </summary>
		private CheckedListBox listTypes;
		private EXamButton buttonFilterDateLatest;
		private GroupBox grpPatient;
		private Label lblPatName;
		private Label lblPatBirthdate;
		private Label lblPatSex;
		private EXamButton buttonPrint;
		/// <summary>
		/// Starts checked, so by default only real X-rays are listed.
		/// </summary>
		private CheckBox checkRealXRays;
		private Label m_lblSelectAll;
		private Label m_lblLastname;
		private Label m_lblSelectNone;
		private Label m_lblFirstname;
		private Label m_lblFrom;
		private Label m_lblTo;
		/// <summary>
		/// Shown by Bl_Error and hidden again by Bl_Processing.
		/// </summary>
		private Label lblError;
		/// <summary>
		/// Visible only between Bl_Processing and Bl_Ready or Bl_Error.
		/// </summary>
		private Label lblPleaseWait;
		private EXamButton buttonQuit;
		/// <summary>
		/// Each row's Tag holds the VxImage it was built from, which the selection handler reads
		/// back for the detail panels.
		/// </summary>
		private EXamListView eXamList;
		private GroupBox grpImage;
		private Label lblImageVoltage;
		private Label lblImageCurrent;
		private Label lblImgTooth;
		private Label lblImageDuration;
		private Label m_lblKV;
		private Label m_lblMA;
		private Label m_lblMS;
		private Label lblImgCreation;
		private Label lblImgFilename;
		private Label m_lblTooth;
		private Label m_lblType;
		private Label lblImgType;
		private Label lblPatPregnant;
		private Label m_lblSelect;
		private Label m_lblImageType;
		/// <summary>
		/// These are the DateTimePicker limits, and assigning a Value outside them throws.
		/// AdjustPeriodDates clamps the data's dates to this range for that reason.
		/// </summary>
		private DateTime DATESELMIN = new DateTime(1753, 01, 01);
		private DateTime DATESELMAX = new DateTime(9998, 12, 31);

		#endregion

		/// <summary>
		/// The channel named "DraleNor": the first copy creates it and receives messages, and a
		/// later copy opens it, sends its arguments and closes it.
		/// </summary>
		private MemMappedFile _MemMappedFile;
		/// <summary>
		/// Patient IDs in the order of listPatients' items, rebuilt by FilterInit; null until a
		/// list build has added at least one patient.
		/// </summary>
		private string[] _PatientIDs;
		/// <summary>
		/// Image types in the order of listTypes' items, rebuilt by FilterInit in the same way as
		/// _PatientIDs.
		/// </summary>
		private VxImageType[] _TypeIDs;
		/// <summary>
		/// Each of these five strings is one part of the row filter, and an empty string adds no
		/// restriction. FilterChange wraps every non-empty part in parentheses and joins them.
		/// </summary>
		private String filterPatient = "";
		private String filterCreationDate = "";
		private String filterType = "";
		private String filterPregnancy = "";
		private String filterRealXRay = "";
		/// <summary>
		/// While true, FilterChange returns without touching Bl.ImageFilter, so several parts can
		/// change and be applied once.
		/// </summary>
		private bool filterChanging = false;
		/// <summary>
		/// Records whether Select all (true) or Select none (false) ran last; clearing both name
		/// boxes repeats that choice. Starts as all.
		/// </summary>
		private bool lastSelectStateAll = true;

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread. Only the first copy
		/// creates the channel and runs the message loop; any later copy forwards its arguments and
		/// returns without showing a window.
		/// </summary>
		[STAThread]
		static void Main() {
			// A missing VixWin and an unknown VixWin language both stop start-up with the same
			// install message.
			if (!VixWin.IsVixWinPlatinumInstalled) {
				MessageBox.Show(BusinessLogic.Instance.LoadRes("Warning.InstallVixWin", "VixWin must be installed for the Logbook to run.  Please install VixWin before running the Logbook."));
				return;
			}
			if (VixWin.Language == null) {
				MessageBox.Show(BusinessLogic.Instance.LoadRes("Warning.InstallVixWin", "VixWin must be installed for the Logbook to run.  Please install VixWin before running the Logbook."));
				return;
			}
			// The culture is set before the form is built so its resources load in VixWin's
			// language. Mono's Application.CurrentCulture sets only the UI culture, so the
			// thread's culture, which dates and numbers follow, is set as well.
			Application.CurrentCulture = VixWin.Language;
			Thread.CurrentThread.CurrentCulture = VixWin.Language;
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			// The form is built in both branches because the channel object lives on it. A second
			// copy builds it but never shows it.
			MainForm mf = new DraleNor.MainForm();
			if (!mf.IsApplicationRunning()) {
				mf.CreateSelfConnection();
				Application.Run(mf);
			} else {
				mf.OpenSelfConnection();
				// Element 0 is the program path, so the loop starts at 1 and joins the rest with
				// single spaces; for example {exe, "-p", "42"} sends "-p 42".
				string[] args = Environment.GetCommandLineArgs();
				string s = string.Empty;
				for (int i=1; i<args.Length; i++) {
					if (s.Length > 0)
						s += " ";
					s += args[i];
				}
				// The running copy answers any message only by activating its window.
				mf.SendSelfConnection(s);
				mf.CloseSelfConnection();
			}
		}

		/// <summary>
		/// Shorthand for the singleton, so every use in this form reaches the same BusinessLogic
		/// object.
		/// </summary>
		public BusinessLogic Bl {
			get {
				return BusinessLogic.Instance;
			}
		}

		/// <summary>
		/// Subscribes to messages from later copies here; Create or Open on the channel is left to
		/// Main once it knows which copy this is.
		/// </summary>
		public MainForm() {
			_MemMappedFile = new MemMappedFile();
			_MemMappedFile.OnGotMessage += new MemMappedFile.GotMessage(MemMappedFile_OnGotMessage);
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary>
		/// Texts, positions and images come from the form's resource file through ApplyResources,
		/// so they follow the UI culture that Main set before building the form.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.menuFilterListPatientsAll = new System.Windows.Forms.MenuItem();
			this.menuFilterListPatientsNone = new System.Windows.Forms.MenuItem();
			this.menuFilterListTypesAll = new System.Windows.Forms.MenuItem();
			this.menuFilterListTypesNone = new System.Windows.Forms.MenuItem();
			this.buttonFilterNone = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.buttonFilterAll = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.m_lblSelectAll = new System.Windows.Forms.Label();
			this.chkFilterPregnant = new System.Windows.Forms.CheckBox();
			this.m_lblLastname = new System.Windows.Forms.Label();
			this.txtPatientLastnameFilter = new System.Windows.Forms.TextBox();
			this.listPatients = new System.Windows.Forms.CheckedListBox();
			this.menuFilterListPatients = new System.Windows.Forms.ContextMenu();
			this.txtPatientFirstnameFilter = new System.Windows.Forms.TextBox();
			this.buttonPrint = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.checkRealXRays = new System.Windows.Forms.CheckBox();
			this.buttonFilterDateEarliest = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.periodUpper = new System.Windows.Forms.DateTimePicker();
			this.periodLower = new System.Windows.Forms.DateTimePicker();
			this.listTypes = new System.Windows.Forms.CheckedListBox();
			this.menuFilterListTypes = new System.Windows.Forms.ContextMenu();
			this.buttonFilterDateLatest = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.grpPatient = new System.Windows.Forms.GroupBox();
			this.lblPatName = new System.Windows.Forms.Label();
			this.lblPatBirthdate = new System.Windows.Forms.Label();
			this.lblPatSex = new System.Windows.Forms.Label();
			this.m_lblSelectNone = new System.Windows.Forms.Label();
			this.grpPatients = new System.Windows.Forms.GroupBox();
			this.m_lblFirstname = new System.Windows.Forms.Label();
			this.grpFilter = new System.Windows.Forms.GroupBox();
			this.m_lblImageType = new System.Windows.Forms.Label();
			this.m_lblFrom = new System.Windows.Forms.Label();
			this.m_lblTo = new System.Windows.Forms.Label();
			this.formToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblError = new System.Windows.Forms.Label();
			this.lblPleaseWait = new System.Windows.Forms.Label();
			this.buttonQuit = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.eXamList = new JalroTra.DS.DigeXam.Controls.EXamListView();
			this.grpImage = new System.Windows.Forms.GroupBox();
			this.lblImgType = new System.Windows.Forms.Label();
			this.lblImageVoltage = new System.Windows.Forms.Label();
			this.lblImageCurrent = new System.Windows.Forms.Label();
			this.lblImgTooth = new System.Windows.Forms.Label();
			this.lblImageDuration = new System.Windows.Forms.Label();
			this.m_lblKV = new System.Windows.Forms.Label();
			this.m_lblMA = new System.Windows.Forms.Label();
			this.m_lblMS = new System.Windows.Forms.Label();
			this.lblImgCreation = new System.Windows.Forms.Label();
			this.lblImgFilename = new System.Windows.Forms.Label();
			this.m_lblTooth = new System.Windows.Forms.Label();
			this.m_lblType = new System.Windows.Forms.Label();
			this.lblPatPregnant = new System.Windows.Forms.Label();
			this.m_lblSelect = new System.Windows.Forms.Label();
			this.grpPatient.SuspendLayout();
			this.grpPatients.SuspendLayout();
			this.grpFilter.SuspendLayout();
			this.grpImage.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuFilterListPatientsAll
			// 
			resources.ApplyResources(this.menuFilterListPatientsAll, "menuFilterListPatientsAll");
			this.menuFilterListPatientsAll.Index = 0;
			this.menuFilterListPatientsAll.Click += new System.EventHandler(this.menuFilterListPatientsAll_Click);
			// 
			// menuFilterListPatientsNone
			// 
			resources.ApplyResources(this.menuFilterListPatientsNone, "menuFilterListPatientsNone");
			this.menuFilterListPatientsNone.Index = 1;
			this.menuFilterListPatientsNone.Click += new System.EventHandler(this.menuFilterListPatientsNone_Click);
			// 
			// menuFilterListTypesAll
			// 
			resources.ApplyResources(this.menuFilterListTypesAll, "menuFilterListTypesAll");
			this.menuFilterListTypesAll.Index = 0;
			this.menuFilterListTypesAll.Click += new System.EventHandler(this.menuFilterListTypesAll_Click);
			// 
			// menuFilterListTypesNone
			// 
			resources.ApplyResources(this.menuFilterListTypesNone, "menuFilterListTypesNone");
			this.menuFilterListTypesNone.Index = 1;
			this.menuFilterListTypesNone.Click += new System.EventHandler(this.menuFilterListTypesNone_Click);
			// 
			// buttonFilterNone
			// 
			this.buttonFilterNone.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonFilterNone.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			resources.ApplyResources(this.buttonFilterNone, "buttonFilterNone");
			this.buttonFilterNone.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonFilterNone.ImageDisabled")));
			this.buttonFilterNone.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonFilterNone.ImagePressed")));
			this.buttonFilterNone.Name = "buttonFilterNone";
			this.formToolTip.SetToolTip(this.buttonFilterNone, resources.GetString("buttonFilterNone.ToolTip"));
			this.buttonFilterNone.Click += new System.EventHandler(this.buttonFilterNone_Click);
			// 
			// buttonFilterAll
			// 
			this.buttonFilterAll.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonFilterAll.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			resources.ApplyResources(this.buttonFilterAll, "buttonFilterAll");
			this.buttonFilterAll.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonFilterAll.ImageDisabled")));
			this.buttonFilterAll.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonFilterAll.ImagePressed")));
			this.buttonFilterAll.Name = "buttonFilterAll";
			this.formToolTip.SetToolTip(this.buttonFilterAll, resources.GetString("buttonFilterAll.ToolTip"));
			this.buttonFilterAll.Click += new System.EventHandler(this.buttonFilterAll_Click);
			// 
			// m_lblSelectAll
			// 
			resources.ApplyResources(this.m_lblSelectAll, "m_lblSelectAll");
			this.m_lblSelectAll.Name = "m_lblSelectAll";
			// 
			// chkFilterPregnant
			// 
			resources.ApplyResources(this.chkFilterPregnant, "chkFilterPregnant");
			this.chkFilterPregnant.Checked = true;
			this.chkFilterPregnant.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.chkFilterPregnant.Name = "chkFilterPregnant";
			this.chkFilterPregnant.ThreeState = true;
			this.formToolTip.SetToolTip(this.chkFilterPregnant, resources.GetString("chkFilterPregnant.ToolTip"));
			this.chkFilterPregnant.CheckStateChanged += new System.EventHandler(this.chkFilterPregnant_CheckStateChanged);
			// 
			// m_lblLastname
			// 
			resources.ApplyResources(this.m_lblLastname, "m_lblLastname");
			this.m_lblLastname.Name = "m_lblLastname";
			// 
			// txtPatientLastnameFilter
			// 
			resources.ApplyResources(this.txtPatientLastnameFilter, "txtPatientLastnameFilter");
			this.txtPatientLastnameFilter.Name = "txtPatientLastnameFilter";
			this.formToolTip.SetToolTip(this.txtPatientLastnameFilter, resources.GetString("txtPatientLastnameFilter.ToolTip"));
			this.txtPatientLastnameFilter.TextChanged += new System.EventHandler(this.txtPatientFilter_TextChanged);
			// 
			// listPatients
			// 
			resources.ApplyResources(this.listPatients, "listPatients");
			this.listPatients.CheckOnClick = true;
			this.listPatients.ContextMenu = this.menuFilterListPatients;
			this.listPatients.Name = "listPatients";
			this.formToolTip.SetToolTip(this.listPatients, resources.GetString("listPatients.ToolTip"));
			this.listPatients.SelectedIndexChanged += new System.EventHandler(this.listPatients_SelectedIndexChanged);
			this.listPatients.SelectedValueChanged += new System.EventHandler(this.listPatients_SelectedValueChanged);
			// 
			// menuFilterListPatients
			// 
			this.menuFilterListPatients.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																													this.menuFilterListPatientsAll,
																																													this.menuFilterListPatientsNone});
			// 
			// txtPatientFirstnameFilter
			// 
			resources.ApplyResources(this.txtPatientFirstnameFilter, "txtPatientFirstnameFilter");
			this.txtPatientFirstnameFilter.Name = "txtPatientFirstnameFilter";
			this.formToolTip.SetToolTip(this.txtPatientFirstnameFilter, resources.GetString("txtPatientFirstnameFilter.ToolTip"));
			this.txtPatientFirstnameFilter.TextChanged += new System.EventHandler(this.txtPatientFilter_TextChanged);
			// 
			// buttonPrint
			// 
			resources.ApplyResources(this.buttonPrint, "buttonPrint");
			this.buttonPrint.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonPrint.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.buttonPrint.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonPrint.ImageDisabled")));
			this.buttonPrint.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonPrint.ImagePressed")));
			this.buttonPrint.Name = "buttonPrint";
			this.formToolTip.SetToolTip(this.buttonPrint, resources.GetString("buttonPrint.ToolTip"));
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// checkRealXRays
			// 
			resources.ApplyResources(this.checkRealXRays, "checkRealXRays");
			this.checkRealXRays.Checked = true;
			this.checkRealXRays.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkRealXRays.Name = "checkRealXRays";
			this.formToolTip.SetToolTip(this.checkRealXRays, resources.GetString("checkRealXRays.ToolTip"));
			this.checkRealXRays.CheckedChanged += new System.EventHandler(this.checkRealXRays_CheckedChanged);
			// 
			// buttonFilterDateEarliest
			// 
			this.buttonFilterDateEarliest.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonFilterDateEarliest.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			resources.ApplyResources(this.buttonFilterDateEarliest, "buttonFilterDateEarliest");
			this.buttonFilterDateEarliest.Name = "buttonFilterDateEarliest";
			this.formToolTip.SetToolTip(this.buttonFilterDateEarliest, resources.GetString("buttonFilterDateEarliest.ToolTip"));
			this.buttonFilterDateEarliest.Click += new System.EventHandler(this.buttonFilterDateEarliest_Click);
			// 
			// periodUpper
			// 
			resources.ApplyResources(this.periodUpper, "periodUpper");
			this.periodUpper.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.periodUpper.Name = "periodUpper";
			this.formToolTip.SetToolTip(this.periodUpper, resources.GetString("periodUpper.ToolTip"));
			this.periodUpper.Validating += new System.ComponentModel.CancelEventHandler(this.period_Validating);
			this.periodUpper.CloseUp += new System.EventHandler(this.period_CloseUp);
			this.periodUpper.DropDown += new System.EventHandler(this.period_DropDown);
			this.periodUpper.GotFocus += new System.EventHandler(this.period_GotFocus);
			// 
			// periodLower
			// 
			resources.ApplyResources(this.periodLower, "periodLower");
			this.periodLower.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.periodLower.Name = "periodLower";
			this.formToolTip.SetToolTip(this.periodLower, resources.GetString("periodLower.ToolTip"));
			this.periodLower.Validating += new System.ComponentModel.CancelEventHandler(this.period_Validating);
			this.periodLower.CloseUp += new System.EventHandler(this.period_CloseUp);
			this.periodLower.DropDown += new System.EventHandler(this.period_DropDown);
			this.periodLower.GotFocus += new System.EventHandler(this.period_GotFocus);
			// 
			// listTypes
			// 
			resources.ApplyResources(this.listTypes, "listTypes");
			this.listTypes.CheckOnClick = true;
			this.listTypes.ContextMenu = this.menuFilterListTypes;
			this.listTypes.Name = "listTypes";
			this.formToolTip.SetToolTip(this.listTypes, resources.GetString("listTypes.ToolTip"));
			this.listTypes.SelectedValueChanged += new System.EventHandler(this.listTypes_SelectedValueChanged);
			// 
			// menuFilterListTypes
			// 
			this.menuFilterListTypes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																												 this.menuFilterListTypesAll,
																																												 this.menuFilterListTypesNone});
			// 
			// buttonFilterDateLatest
			// 
			this.buttonFilterDateLatest.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonFilterDateLatest.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			resources.ApplyResources(this.buttonFilterDateLatest, "buttonFilterDateLatest");
			this.buttonFilterDateLatest.Name = "buttonFilterDateLatest";
			this.formToolTip.SetToolTip(this.buttonFilterDateLatest, resources.GetString("buttonFilterDateLatest.ToolTip"));
			this.buttonFilterDateLatest.Click += new System.EventHandler(this.buttonFilterDateLatest_Click);
			// 
			// grpPatient
			// 
			resources.ApplyResources(this.grpPatient, "grpPatient");
			this.grpPatient.Controls.Add(this.lblPatName);
			this.grpPatient.Controls.Add(this.lblPatBirthdate);
			this.grpPatient.Controls.Add(this.lblPatSex);
			this.grpPatient.Name = "grpPatient";
			this.grpPatient.TabStop = false;
			this.formToolTip.SetToolTip(this.grpPatient, resources.GetString("grpPatient.ToolTip"));
			// 
			// lblPatName
			// 
			resources.ApplyResources(this.lblPatName, "lblPatName");
			this.lblPatName.Name = "lblPatName";
			// 
			// lblPatBirthdate
			// 
			resources.ApplyResources(this.lblPatBirthdate, "lblPatBirthdate");
			this.lblPatBirthdate.Name = "lblPatBirthdate";
			// 
			// lblPatSex
			// 
			resources.ApplyResources(this.lblPatSex, "lblPatSex");
			this.lblPatSex.Name = "lblPatSex";
			// 
			// m_lblSelectNone
			// 
			resources.ApplyResources(this.m_lblSelectNone, "m_lblSelectNone");
			this.m_lblSelectNone.Name = "m_lblSelectNone";
			// 
			// grpPatients
			// 
			resources.ApplyResources(this.grpPatients, "grpPatients");
			this.grpPatients.Controls.Add(this.m_lblLastname);
			this.grpPatients.Controls.Add(this.txtPatientLastnameFilter);
			this.grpPatients.Controls.Add(this.listPatients);
			this.grpPatients.Controls.Add(this.m_lblFirstname);
			this.grpPatients.Controls.Add(this.txtPatientFirstnameFilter);
			this.grpPatients.Name = "grpPatients";
			this.grpPatients.TabStop = false;
			this.formToolTip.SetToolTip(this.grpPatients, resources.GetString("grpPatients.ToolTip"));
			// 
			// m_lblFirstname
			// 
			resources.ApplyResources(this.m_lblFirstname, "m_lblFirstname");
			this.m_lblFirstname.Name = "m_lblFirstname";
			// 
			// grpFilter
			// 
			resources.ApplyResources(this.grpFilter, "grpFilter");
			this.grpFilter.Controls.Add(this.m_lblImageType);
			this.grpFilter.Controls.Add(this.checkRealXRays);
			this.grpFilter.Controls.Add(this.buttonFilterDateEarliest);
			this.grpFilter.Controls.Add(this.periodUpper);
			this.grpFilter.Controls.Add(this.periodLower);
			this.grpFilter.Controls.Add(this.m_lblFrom);
			this.grpFilter.Controls.Add(this.listTypes);
			this.grpFilter.Controls.Add(this.buttonFilterDateLatest);
			this.grpFilter.Controls.Add(this.m_lblTo);
			this.grpFilter.Controls.Add(this.chkFilterPregnant);
			this.grpFilter.Name = "grpFilter";
			this.grpFilter.TabStop = false;
			this.formToolTip.SetToolTip(this.grpFilter, resources.GetString("grpFilter.ToolTip"));
			// 
			// m_lblImageType
			// 
			resources.ApplyResources(this.m_lblImageType, "m_lblImageType");
			this.m_lblImageType.Name = "m_lblImageType";
			// 
			// m_lblFrom
			// 
			resources.ApplyResources(this.m_lblFrom, "m_lblFrom");
			this.m_lblFrom.Name = "m_lblFrom";
			this.m_lblFrom.Click += new System.EventHandler(this.buttonFilterDateEarliest_Click);
			// 
			// m_lblTo
			// 
			resources.ApplyResources(this.m_lblTo, "m_lblTo");
			this.m_lblTo.Name = "m_lblTo";
			this.m_lblTo.Click += new System.EventHandler(this.buttonFilterDateLatest_Click);
			// 
			// lblError
			// 
			resources.ApplyResources(this.lblError, "lblError");
			this.lblError.BackColor = System.Drawing.Color.Tomato;
			this.lblError.Name = "lblError";
			// 
			// lblPleaseWait
			// 
			resources.ApplyResources(this.lblPleaseWait, "lblPleaseWait");
			this.lblPleaseWait.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.lblPleaseWait.Name = "lblPleaseWait";
			// 
			// buttonQuit
			// 
			resources.ApplyResources(this.buttonQuit, "buttonQuit");
			this.buttonQuit.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonQuit.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.buttonQuit.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonQuit.ImageDisabled")));
			this.buttonQuit.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonQuit.ImagePressed")));
			this.buttonQuit.Name = "buttonQuit";
			this.formToolTip.SetToolTip(this.buttonQuit, resources.GetString("buttonQuit.ToolTip"));
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// eXamList
			// 
			this.eXamList.AllowColumnResize = true;
			this.eXamList.AllowMultiselect = false;
			this.eXamList.AlternateBackground = System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(228)), ((System.Byte)(214)));
			this.eXamList.AlternatingColors = true;
			resources.ApplyResources(this.eXamList, "eXamList");
			this.eXamList.AutoHeight = true;
			this.eXamList.AutoSort = true;
			this.eXamList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(239)), ((System.Byte)(233)));
			this.eXamList.BorderPadding = 0;
			this.eXamList.FocusedItem = null;
			this.eXamList.ForeColor = System.Drawing.Color.Black;
			this.eXamList.FullRowSelect = true;
			this.eXamList.HeaderColor = System.Drawing.Color.FromArgb(((System.Byte)(217)), ((System.Byte)(204)), ((System.Byte)(186)));
			this.eXamList.HeaderHeight = 20;
			this.eXamList.HeaderVisible = true;
			this.eXamList.HeaderWordWrap = false;
			this.eXamList.HotColumnIndex = -1;
			this.eXamList.HotItemIndex = -1;
			this.eXamList.HotTracking = false;
			this.eXamList.HotTrackingColor = System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(228)), ((System.Byte)(214)));
			this.eXamList.ItemHeight = 18;
			this.eXamList.ItemWordWrap = false;
			this.eXamList.MaxHeight = 0;
			this.eXamList.Name = "eXamList";
			this.eXamList.SelectedTextColor = System.Drawing.Color.Black;
			this.eXamList.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(184)), ((System.Byte)(202)), ((System.Byte)(221)));
			this.eXamList.ShowBorder = false;
			this.eXamList.ShowFocusRect = true;
			this.eXamList.SortedColumnColor = System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(228)), ((System.Byte)(214)));
			this.eXamList.SortIndex = 0;
			this.eXamList.TabStop = false;
			this.eXamList.Tag = "VixWin LogBook";
			this.eXamList.TitleColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(188)), ((System.Byte)(166)));
			this.eXamList.TitleHeight = 20;
			this.eXamList.TitleVisible = true;
			this.formToolTip.SetToolTip(this.eXamList, resources.GetString("eXamList.ToolTip"));
			this.eXamList.ItemChangedEvent += new JalroTra.DS.DigeXam.Controls.EventArgs.ChangedEventHandler(this.eXamList_ItemChangedEvent);
			// 
			// grpImage
			// 
			resources.ApplyResources(this.grpImage, "grpImage");
			this.grpImage.Controls.Add(this.lblImgType);
			this.grpImage.Controls.Add(this.lblImageVoltage);
			this.grpImage.Controls.Add(this.lblImageCurrent);
			this.grpImage.Controls.Add(this.lblImgTooth);
			this.grpImage.Controls.Add(this.lblImageDuration);
			this.grpImage.Controls.Add(this.m_lblKV);
			this.grpImage.Controls.Add(this.m_lblMA);
			this.grpImage.Controls.Add(this.m_lblMS);
			this.grpImage.Controls.Add(this.lblImgCreation);
			this.grpImage.Controls.Add(this.lblImgFilename);
			this.grpImage.Controls.Add(this.m_lblTooth);
			this.grpImage.Controls.Add(this.m_lblType);
			this.grpImage.Controls.Add(this.lblPatPregnant);
			this.grpImage.Name = "grpImage";
			this.grpImage.TabStop = false;
			this.formToolTip.SetToolTip(this.grpImage, resources.GetString("grpImage.ToolTip"));
			// 
			// lblImgType
			// 
			resources.ApplyResources(this.lblImgType, "lblImgType");
			this.lblImgType.Name = "lblImgType";
			// 
			// lblImageVoltage
			// 
			resources.ApplyResources(this.lblImageVoltage, "lblImageVoltage");
			this.lblImageVoltage.Name = "lblImageVoltage";
			// 
			// lblImageCurrent
			// 
			resources.ApplyResources(this.lblImageCurrent, "lblImageCurrent");
			this.lblImageCurrent.Name = "lblImageCurrent";
			// 
			// lblImgTooth
			// 
			resources.ApplyResources(this.lblImgTooth, "lblImgTooth");
			this.lblImgTooth.Name = "lblImgTooth";
			// 
			// lblImageDuration
			// 
			resources.ApplyResources(this.lblImageDuration, "lblImageDuration");
			this.lblImageDuration.Name = "lblImageDuration";
			// 
			// m_lblKV
			// 
			resources.ApplyResources(this.m_lblKV, "m_lblKV");
			this.m_lblKV.Name = "m_lblKV";
			// 
			// m_lblMA
			// 
			resources.ApplyResources(this.m_lblMA, "m_lblMA");
			this.m_lblMA.Name = "m_lblMA";
			// 
			// m_lblMS
			// 
			resources.ApplyResources(this.m_lblMS, "m_lblMS");
			this.m_lblMS.Name = "m_lblMS";
			// 
			// lblImgCreation
			// 
			resources.ApplyResources(this.lblImgCreation, "lblImgCreation");
			this.lblImgCreation.Name = "lblImgCreation";
			// 
			// lblImgFilename
			// 
			resources.ApplyResources(this.lblImgFilename, "lblImgFilename");
			this.lblImgFilename.Name = "lblImgFilename";
			// 
			// m_lblTooth
			// 
			resources.ApplyResources(this.m_lblTooth, "m_lblTooth");
			this.m_lblTooth.Name = "m_lblTooth";
			// 
			// m_lblType
			// 
			resources.ApplyResources(this.m_lblType, "m_lblType");
			this.m_lblType.Name = "m_lblType";
			// 
			// lblPatPregnant
			// 
			resources.ApplyResources(this.lblPatPregnant, "lblPatPregnant");
			this.lblPatPregnant.Name = "lblPatPregnant";
			// 
			// m_lblSelect
			// 
			resources.ApplyResources(this.m_lblSelect, "m_lblSelect");
			this.m_lblSelect.Name = "m_lblSelect";
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.lblPleaseWait);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.eXamList);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.grpImage);
			this.Controls.Add(this.m_lblSelect);
			this.Controls.Add(this.buttonFilterAll);
			this.Controls.Add(this.m_lblSelectAll);
			this.Controls.Add(this.grpPatients);
			this.Controls.Add(this.m_lblSelectNone);
			this.Controls.Add(this.grpPatient);
			this.Controls.Add(this.buttonFilterNone);
			this.Controls.Add(this.grpFilter);
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.grpPatient.ResumeLayout(false);
			this.grpPatients.ResumeLayout(false);
			this.grpPatients.PerformLayout();
			this.grpFilter.ResumeLayout(false);
			this.grpImage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs once when the form first loads; loading work is driven by the Bl events hooked
		/// here, and the grid is filled later from DataLoaded and DataUpdated.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e) {
			Bl.Processing += new VxInfoEventHandler(Bl_Processing);
			Bl.Ready += new VxInfoEventHandler(Bl_Ready);
			Bl.Error += new VxErrorEventHandler(Bl_Error);
			Bl.DataLoaded += new VxInfoEventHandler(Bl_DataLoaded);
			// Handlers are attached before Init so events raised while loading reach the form.
			Bl.Init();
			// The title joins the resource name, the assembly's major and minor version and
			// VixWin.DBPath as "Name (Major.Minor) [path]".
			this.Text = string.Format("{0} ({1}.{2}) [{3}]", Bl.LoadRes("Application.Name", "X-Ray Logbook for VixWin"), this.GetType().Assembly.GetName().Version.Major, this.GetType().Assembly.GetName().Version.Minor, VixWin.DBPath);
			// Adds the grid's eleven columns when the grid has none yet; their order fixes the
			// SubItems indices that AddExamGridRow writes.
			InitExamGrid();
		}

		/// <summary>
		/// Shows the print dialog modally.
		/// </summary>
		private void buttonPrint_Click(object sender, EventArgs e) {
			DlgPrint dlg = new DlgPrint();
			dlg.ShowDialog();
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			dlg.Dispose();
		}

		private void buttonQuit_Click(object sender, EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// Rebuilds the patient part from the checked items. With CheckOnClick a click both selects
		/// and toggles an item. For IDs "A","B","C" with A and C checked, the part becomes
		/// "PatID='A' OR PatID='C'"; with all three checked it stays empty.
		/// </summary>
		private void listPatients_SelectedValueChanged(object sender, EventArgs e) {
			filterPatient = "";
			if (listPatients.CheckedIndices.Count == 0) {
				// "PatID=''" marks that no patient is checked, unlike an empty part, which means
				// all patients.
				filterPatient = "PatID=''";
			} else if (listPatients.CheckedIndices.Count < listPatients.Items.Count) {
				foreach (int index in listPatients.CheckedIndices) {
					// Single quotes are doubled so an ID containing one stays one quoted literal
					// in the filter expression.
					filterPatient += string.Format("PatID='{0}' OR ", _PatientIDs[index].Replace("'", "''"));
				}
				// This drops the trailing " OR ".
				filterPatient = filterPatient.Remove(filterPatient.Length-4, 4);
			}
			FilterChange();
		}

		/// <summary>
		/// Selecting an entry, apart from checking it, shows that patient's details.
		/// </summary>
		private void listPatients_SelectedIndexChanged(object sender, EventArgs e) {
			if (listPatients.SelectedIndex >= 0) {
				UpdatePatientInfo(_PatientIDs[listPatients.SelectedIndex]);
			}
		}
		/// <summary>
		/// Rebuilds the type part from the checked types using each enum's integer value; for
		/// example, checked values 1 and 3 give "Type=1 OR Type=3".
		/// </summary>
		private void listTypes_SelectedValueChanged(object sender, EventArgs e) {
			filterType = "";
			foreach (int index in listTypes.CheckedIndices) {
				filterType += string.Format("Type={0} OR ", (int)_TypeIDs[index]);
			}
			if (filterType.Length > 0) {
				filterType = filterType.Remove(filterType.Length - 4, 4);
			} else {
				// "Type=-1" marks that no type is checked; an empty part would mean every type.
				// Unlike the patient list, all types checked still builds the full OR list.
				filterType = "Type=-1";
			}
			FilterChange();
		}
		/// <summary>
		/// Runs when a picker loses focus, and is also called directly from close-up and the
		/// earliest and latest buttons. It never cancels the event.
		/// </summary>
		private void period_Validating(object sender, CancelEventArgs e) {
			// The upper bound never goes past the current time.
			if (periodUpper.Value > DateTime.Now) {
				periodUpper.Value = DateTime.Now;
			}
			// The date part is set only when the picked range is narrower than the stored data's
			// range. Covering all of it leaves the part empty.
			if (periodLower.Value > Bl.MinCreationDate || periodUpper.Value < Bl.MaxCreationDate) {
				// Date literals use the M/d/yyyy form inside # marks. The slashes are escaped so the
				// culture's date separator is not substituted. The lower bound starts at midnight
				// and the upper ends at 23:59:59, so both end days are included. For example, 3 to
				// 5 March 2024 gives "#3/3/2024 00:00:00#" to "#3/5/2024 23:59:59#".
				filterCreationDate = string.Format("CreationDate>=#{0}# AND CreationDate<=#{1}#", periodLower.Value.ToString(@"M\/d\/yyyy 00:00:00"), periodUpper.Value.ToString(@"M\/d\/yyyy 23:59:59"));
			} else {
				filterCreationDate = "";
			}
			FilterChange();
		}
		/// <summary>
		/// Clears the drop-down flag first so a later GotFocus does not apply the range a second
		/// time.
		/// </summary>
		private void period_CloseUp(object sender, EventArgs e) {
			periodDroppedDown = false;
			period_Validating(sender, new CancelEventArgs(false));
		}
		/// <summary>
		/// Mono raises no CloseUp: a date picked in the drop-down calendar gives the picker the
		/// focus back, which then applies the range as CloseUp does.
		/// </summary>
		private bool periodDroppedDown;
		/// <summary>
		/// Remembers that a calendar is open for period_GotFocus.
		/// </summary>
		private void period_DropDown(object sender, EventArgs e) {
			periodDroppedDown = true;
		}
		/// <summary>
		/// The flag is set only while a calendar is open, so an ordinary focus change does nothing
		/// here.
		/// </summary>
		private void period_GotFocus(object sender, EventArgs e) {
			if (periodDroppedDown) {
				period_CloseUp(sender, e);
			}
		}

		/// <summary>
		/// Also fires when FilterInit or the select helpers set CheckState; those run with
		/// filterChanging set, so the part changes but FilterChange does nothing yet.
		/// </summary>
		private void chkFilterPregnant_CheckStateChanged(object sender, System.EventArgs e) {
			// Indeterminate ignores pregnancy. Checked keeps only pregnant records, and unchecked
			// keeps only the others.
			switch (chkFilterPregnant.CheckState) {
				case CheckState.Checked:
					filterPregnancy = "IsPregnant";
					break;
				case CheckState.Unchecked:
					filterPregnancy = "NOT IsPregnant";
					break;
				case CheckState.Indeterminate:
					filterPregnancy = "";
					break;
			}
			FilterChange();
		}

		/// <summary>
		/// The box has two states here, so every state other than Checked clears the part.
		/// </summary>
		private void checkRealXRays_CheckedChanged(object sender, System.EventArgs e) {
			// Unchecked removes the restriction entirely; it does not show only non-real images.
			switch (checkRealXRays.CheckState) {
				case CheckState.Checked:
					filterRealXRay = "IsRealXRay";
					break;
				default:
					filterRealXRay = "";
					break;
			}
			FilterChange();
		}

		private void buttonFilterAll_Click(object sender, EventArgs e) {
			FilterSelectAll();
		}

		private void buttonFilterNone_Click(object sender, EventArgs e) {
			FilterSelectNone();
		}

		/// <summary>
		/// The part is set straight to empty, meaning all patients, not rebuilt from the checks.
		/// FilterChange then runs once after the flag is cleared.
		/// </summary>
		private void menuFilterListPatientsAll_Click(object sender, EventArgs e) {
			filterChanging = true;
			for (int i = 0; i < listPatients.Items.Count; i++) {
				listPatients.SetItemChecked(i, true);
			}
			filterPatient = "";
			filterChanging = false;
			FilterChange();
		}

		/// <summary>
		/// Sets the no-patient marker directly after clearing every check.
		/// </summary>
		private void menuFilterListPatientsNone_Click(object sender, EventArgs e) {
			for (int i = 0; i < listPatients.Items.Count; i++) {
				listPatients.SetItemChecked(i, false);
			}
			filterPatient = "PatID=''";
			FilterChange();
		}

		/// <summary>
		/// Same pattern as the patient menu: check all, empty part, apply once.
		/// </summary>
		private void menuFilterListTypesAll_Click(object sender, EventArgs e) {
			filterChanging = true;
			for (int i = 0; i < listTypes.Items.Count; i++) {
				listTypes.SetItemChecked(i, true);
			}
			filterType = "";
			filterChanging = false;
			FilterChange();
		}

		/// <summary>
		/// Sets the no-type marker directly after clearing every check.
		/// </summary>
		private void menuFilterListTypesNone_Click(object sender, EventArgs e) {
			for (int i = 0; i < listTypes.Items.Count; i++) {
				listTypes.SetItemChecked(i, false);
			}
			filterType = "Type=-1";
			FilterChange();
		}

		private void buttonFilterDateEarliest_Click(object sender, EventArgs e) {
			// The bound is reset to the data's earliest date and the date filter is rebuilt from
			// it.
			periodLower.Value = Bl.MinCreationDate;
			period_Validating(sender, new CancelEventArgs(false));
		}

		/// <summary>
		/// Resets the upper bound to the data's latest date and rebuilds the date part from it.
		/// </summary>
		private void buttonFilterDateLatest_Click(object sender, EventArgs e) {
			periodUpper.Value = Bl.MaxCreationDate;
			period_Validating(sender, new CancelEventArgs(false));
		}

		/// <summary>
		/// Null while no search is pending; created on the first keystroke and disposed when it
		/// fires or is cancelled.
		/// </summary>
		private System.Windows.Forms.Timer typingTimer;
		/// <summary>
		/// Each keystroke restarts a 200 ms timer, so the patient search runs once the user pauses.
		/// Clearing both boxes, or having no patients, cancels a pending search and returns to
		/// whichever of Select all and Select none was used last.
		/// </summary>
		private void txtPatientFilter_TextChanged(object sender, EventArgs e) {
			if ((txtPatientFirstnameFilter.Text.Length == 0 && txtPatientLastnameFilter.Text.Length == 0) || listPatients.Items.Count == 0) {
				if (typingTimer != null) {
					typingTimer.Dispose();
					typingTimer = null;
				}
				if (lastSelectStateAll) {
					FilterSelectAll();
				} else {
					FilterSelectNone();
				}
			} else {
				// The first keystroke after a pause creates the timer and sets its interval.
				if (typingTimer == null) {
					typingTimer = new System.Windows.Forms.Timer();
					typingTimer.Tick += new EventHandler(typingTimer_Tick);
					typingTimer.Interval = 200;
				} else {
					// A later keystroke stops the running countdown so Start begins the full 200
					// ms again.
					typingTimer.Stop();
				}
				typingTimer.Start();
			}
		}

		/// <summary>
		/// Runs the search once typing pauses, then checks exactly the patients it returns.
		/// </summary>
		private void typingTimer_Tick(object sender, System.EventArgs e) {
			// The timer is one-shot: it is stopped and disposed here and recreated on the next
			// keystroke.
			typingTimer.Stop();
			typingTimer.Dispose();
			typingTimer = null;
			// The result is a list of matching patient IDs; a null result is treated as no match,
			// so every box ends up cleared.
			ArrayList patientIDs = Bl.FindPatients(txtPatientLastnameFilter.Text, txtPatientFirstnameFilter.Text);
			// filterChanging is saved and restored rather than reset, so this cannot end an outer
			// batch update early.
			bool filterChangingOld = filterChanging;
			filterChanging = true;
			// Layout is held back while every item's check state is rewritten.
			this.SuspendLayout();
			// Clears only the highlighted selection; the checks are set by the loop below.
			listPatients.ClearSelected();
			filterPatient = "";
			for (int n = 0; n < listPatients.Items.Count; n++) {
				if (patientIDs != null && patientIDs.Contains(_PatientIDs[n])) {
					listPatients.SetItemChecked(n, true);
				} else {
					listPatients.SetItemChecked(n, false);
				}
			}
			foreach (int index in listPatients.CheckedIndices) {
				filterPatient += string.Format("PatID='{0}' OR ", _PatientIDs[index].Replace("'", "''"));
			}
			if (filterPatient.Length > 0) {
				filterPatient = filterPatient.Remove(filterPatient.Length - 4, 4);
			} else {
				// No match gives the no-patient filter.
				filterPatient = "PatID=''";
			}
			this.ResumeLayout();
			filterChanging = filterChangingOld;
			FilterChange();
		}

		/// <summary>
		/// Adds one row for a newly loaded image, then re-sorts and focuses and selects that row so
		/// the new image is the one highlighted.
		/// </summary>
		private void myData_ImageLoaded(VxEventArgs e) {
			try {
				eXamList.Items.ClearSelection();
				// A negative index means no row was added, and the selection is left clear.
				int index = AddExamGridRow(e.Image);
				if (index >= 0) {
					EXamItem item = eXamList.Items[index];
					eXamList.SortColumn();
					eXamList.FocusedItem = item;
					item.Selected = true;
				}
			} catch (Exception exc) {
				MessageBox.Show(exc.ToString(), "Logbook");
			}
		}

		// Bl raises PatientLoaded and TypeLoaded on its watcher thread. FilterInit and UpdatePatientInfo
		// change filterChanging, which the UI thread's handlers save and restore, so they run on the UI
		// thread.
		private void myData_PatientLoaded(VxEventArgs e) {
			if (this.InvokeRequired) {
				this.Invoke(new VxImageEventHandler(myData_PatientLoaded), new object[] {e});
				return;
			}
			// Rebuilding the lists puts every filter part back to its default, so a new patient
			// arriving drops the user's current filter choices. The new image's patient is then
			// shown and selected.
			FilterInit();
			FilterChange();
			UpdatePatientInfo(e.Image.PatientID);
		}

		/// <summary>
		/// Runs when a new image type appears. It rebuilds the lists and defaults, then shows again
		/// the patient who was selected before.
		/// </summary>
		private void myData_TypeLoaded(VxEventArgs e) {
			if (this.InvokeRequired) {
				this.Invoke(new VxImageEventHandler(myData_TypeLoaded), new object[] {e});
				return;
			}
			string patientID = "";
			// The selected patient is read before FilterInit clears the list, so it can be shown
			// again afterwards.
			if (GetListPatientSelectedIndex() >= 0) {
				patientID = _PatientIDs[GetListPatientSelectedIndex()];
			}
			FilterInit();
			FilterChange();
			if (patientID != null) {
				UpdatePatientInfo(patientID);
			}
		}

		#region Delegates
		/// <summary>
		/// Each delegate below matches one helper's signature so Invoke can call that helper again
		/// on the UI thread with the same arguments.
		/// </summary>
		private delegate void ClearListTypesHandler();

		/// <summary>
		/// Bl may call these from another thread. Invoke runs the UI work on the UI thread and
		/// waits for it.
		/// </summary>
		private void ClearListTypes() {
			if (listTypes.InvokeRequired) {
				Invoke(new ClearListTypesHandler(ClearListTypes));
			} else {
				listTypes.Items.Clear();
			}
		}

		private delegate void ClearListPatientsHandler();

		/// <summary>
		/// Empties the patient list. FilterInit calls it before refilling the list and _PatientIDs.
		/// </summary>
		private void ClearListPatients() {
			if (listPatients.InvokeRequired) {
				Invoke(new ClearListPatientsHandler(ClearListPatients));
			} else {
				listPatients.Items.Clear();
			}
		}

		private delegate void SetPatientNameLabelTextHandler(string text);

		private void SetPatientNameLabelText(string text) {
			if (lblPatName.InvokeRequired) {
				Invoke(new SetPatientNameLabelTextHandler(SetPatientNameLabelText), new object[] {text});
			} else {
				lblPatName.Text = text;
			}
		}

		private delegate void SetPatientPregnantLabelTextHandler(string text);

		private void SetPatientPregnantLabelText(string text) {
			if (lblPatPregnant.InvokeRequired) {
				Invoke(new SetPatientPregnantLabelTextHandler(SetPatientPregnantLabelText), new object[] {text});
			} else {
				lblPatPregnant.Text = text;
			}
		}

		private delegate void SetPatientPregnantLabelVisibleHandler(bool value);

		private void SetPatientPregnantLabelVisible(bool value) {
			if (lblPatPregnant.InvokeRequired) {
				Invoke(new SetPatientPregnantLabelVisibleHandler(SetPatientPregnantLabelVisible), new object[] {value});
			} else {
				lblPatPregnant.Visible = value;
			}
		}

		private delegate void SetPatientGenderLabelTextHandler(string text);

		private void SetPatientGenderLabelText(string text) {
			if (lblPatSex.InvokeRequired) {
				Invoke(new SetPatientGenderLabelTextHandler(SetPatientGenderLabelText), new object[] {text});
			} else {
				lblPatSex.Text = text;
			}
		}

		private delegate void SetPatientGenderLabelVisibleHandler(bool value);

		private void SetPatientGenderLabelVisible(bool value) {
			if (lblPatSex.InvokeRequired) {
				Invoke(new SetPatientGenderLabelVisibleHandler(SetPatientGenderLabelVisible), new object[] {value});
			} else {
				lblPatSex.Visible = value;
			}
		}

		private delegate void SetPatientBirthdateLabelHandler(string text);

		private void SetPatientBirthdateLabelText(string text) {
			if (lblPatBirthdate.InvokeRequired) {
				Invoke(new SetPatientBirthdateLabelHandler(SetPatientBirthdateLabelText), new object[] {text});
			} else {
				lblPatBirthdate.Text = text;
			}
		}

		private delegate int GetListPatientSelectedIndexHandler();

		/// <summary>
		/// Invoke returns the helper's result as an object, which is unboxed to the index; -1 means
		/// nothing is selected.
		/// </summary>
		private int GetListPatientSelectedIndex() {
			if (listPatients.InvokeRequired) {
				return (int)Invoke(new GetListPatientSelectedIndexHandler(GetListPatientSelectedIndex));
			} else {
				return listPatients.SelectedIndex;
			}
		}

		private delegate void SetListPatientSelectedIndexHandler(int value);

		private void SetListPatientSelectedIndex(int value) {
			if (listPatients.InvokeRequired) {
				Invoke(new SetListPatientSelectedIndexHandler(SetListPatientSelectedIndex), new object[] {value});
			} else {
				listPatients.SelectedIndex = value;
			}
		}

		private delegate void SetPeriodLowerHandler(DateTime date);

		private void SetPeriodLower(DateTime date) {
			if (periodLower.InvokeRequired) {
				Invoke(new SetPeriodLowerHandler(SetPeriodLower), new object[] {date});
			} else {
				periodLower.Value = date;
			}
		}

		private delegate void SetPeriodUpperHandler(DateTime date);

		private void SetPeriodUpper(DateTime date) {
			if (periodUpper.InvokeRequired) {
				Invoke(new SetPeriodUpperHandler(SetPeriodUpper), new object[] {date});
			} else {
				periodUpper.Value = date;
			}
		}

		private delegate int AddListPatientHandler(string name, bool isChecked);

		/// <summary>
		/// Returns the index that Items.Add reports, and FilterInit stores the patient ID at that
		/// index.
		/// </summary>
		private int AddListPatient(string name, bool isChecked) {
			if (listPatients.InvokeRequired) {
				return (int)Invoke(new AddListPatientHandler(AddListPatient), new object[] {name, isChecked});
			} else {
				return listPatients.Items.Add(name, isChecked);
			}
		}
		
		private delegate int AddListTypeHandler(string type, bool isChecked);

		private int AddListType(string type, bool isChecked) {
			if (listTypes.InvokeRequired) {
				return (int)Invoke(new AddListTypeHandler(AddListType), new object[] {type, isChecked});
			} else {
				return listTypes.Items.Add(type, isChecked);
			}
		}

		private delegate EXamItem AddExamListHandler(string item);

		/// <summary>
		/// Returns the new row. AddExamGridRow then fills SubItems 1 to 10 in the column order set
		/// by InitExamGrid.
		/// </summary>
		private EXamItem AddExamListItem(string item) {
			if (eXamList.InvokeRequired) {
				return (EXamItem)Invoke(new AddExamListHandler(AddExamListItem), new object[] {item});
			} else {
				return eXamList.Items.Add(item);
			}
		}

		private delegate void ChangeExamListSubItemTextHandler(EXamItem item, int pos, string value);

		private void ChangeExamListSubItemText(EXamItem item, int pos, string value) {
			if (eXamList.InvokeRequired) {
				Invoke(new ChangeExamListSubItemTextHandler(ChangeExamListSubItemText), new object[] {item, pos, value});
			} else {
				item.SubItems[pos].Text = value;
			}
		}

		private delegate void InvokeFunctionHandler();

		/// <summary>
		/// Invoke blocks the raising thread until the UI has locked printing and the grid and shown
		/// the wait label.
		/// </summary>
		private void Bl_Processing() {
			if (this.InvokeRequired) {
				this.Invoke(new InvokeFunctionHandler(Bl_Processing));
			} else {
				buttonPrint.Enabled = false;
				eXamList.Enabled = false;
				lblPleaseWait.Visible = true;
				lblError.Visible = false;
				// Refresh paints the wait label at once, before the work continues.
				this.Refresh();
			}
		}

		/// <summary>
		/// Undoes Bl_Processing. The error label is left as it is, since only Bl_Processing and
		/// Bl_Error change it.
		/// </summary>
		private void Bl_Ready() {
			if (this.InvokeRequired) {
				this.Invoke(new InvokeFunctionHandler(Bl_Ready));
			} else {
				buttonPrint.Enabled = true;
				eXamList.Enabled = true;
				lblPleaseWait.Visible = false;
				this.Refresh();
			}
		}

		private delegate void InvokeErrorFunctionHandler(VxErrorEventArgs e);

		/// <summary>
		/// Re-enables the controls as Ready does and shows the message; the error label stays
		/// visible until the next Processing.
		/// </summary>
		private void Bl_Error(VxErrorEventArgs e) {
			if (this.InvokeRequired) {
				this.Invoke(new InvokeErrorFunctionHandler(Bl_Error), new object[] {e});
			} else {
				buttonPrint.Enabled = true;
				eXamList.Enabled = true;
				lblPleaseWait.Visible = false;
				lblError.Text = "Error!\n\n" + e.Message;
				lblError.Visible = true;
				this.Refresh();
			}
		}

		/// <summary>
		/// Runs after the initial load: it builds the lists, checks and selects a starting patient,
		/// applies the filter once and subscribes to the update events.
		/// </summary>
		private void Bl_DataLoaded() {
			if (this.InvokeRequired) {
				// BeginInvoke queues the work on the UI thread without blocking the thread that
				// raised the event.
				this.BeginInvoke(new InvokeFunctionHandler(Bl_DataLoaded));
			} else {
				// Removing first makes a second DataLoaded harmless, since removing a handler that
				// is not attached does nothing. Each handler is attached again once at the end.
				Bl.ImageLoaded -= new VxImageEventHandler(myData_ImageLoaded);
				Bl.PatientLoaded -= new VxImageEventHandler(myData_PatientLoaded);
				Bl.TypeLoaded -= new VxImageEventHandler(myData_TypeLoaded);
				// Register for dataupdates after all data are loaded into the data object model
				// otherwise in FilterInit() the updates were done more than one time

				FilterInit();
				// Checking and selecting below must not apply the filter piecemeal. FilterChange
				// runs once, after filterChanging is cleared.
				filterChanging = true;
				// The last-patient lookup is tried only while VixWin.IsRunning reports true.
				if (VixWin.IsRunning) {
					// get last patient from vixwin
					using (RegistryKey regkey = Registry.CurrentUser.OpenSubKey(@"Software\Caldavo\VixWin32\Patient")) {
						if (regkey != null) {
							// GetValue returns the null default when the value is missing, and the
							// as cast gives null for a non-string value, so both skip the lookup.
							String lastPatient = regkey.GetValue("Last", null) as String;
							if (lastPatient != null && _PatientIDs != null && _PatientIDs.Length > 0) {
								// The match against VixWin's last patient ignores case. Only that
								// patient stays checked and selected. If none matches, every box
								// is cleared and the block below checks them all again.
								lastPatient = lastPatient.ToLower();
								int findIndex = -1;
								for (int i=0; i<_PatientIDs.Length; i++)
									if (_PatientIDs[i].ToLower().CompareTo(lastPatient) == 0) {
										findIndex = i;
										break;
									}
								// Each item's check is set to whether it is the found patient, so
								// at most one stays checked.
								if (listPatients.Items.Count > 0) {
									for (int i=0; i<_PatientIDs.Length; i++){
										listPatients.SetItemChecked(i, i == findIndex);
										if (i == findIndex) {
											listPatients.SetSelected(i, true);
										}
									}
								}
								// Called directly so filterPatient is rebuilt from that single
								// check, or set to the no-patient marker when none matched.
								// filterChanging keeps it from being applied here.
								listPatients_SelectedValueChanged(listPatients, new EventArgs());
							}
							regkey.Close();
						}
					}
				}
				// When no patient is selected (VixWin not running, or its last patient not found),
				// all patients are shown.
				if (listPatients.SelectedItems.Count == 0) {
					for (int i = 0; i < listPatients.Items.Count; i++) {
						listPatients.SetItemChecked(i, true);
					}
					filterPatient = "";
				}
				filterChanging = false;
				FilterChange();
				// From here on, image, patient and type changes reach the form through these
				// events.
				Bl.DataUpdated += new VxInfoEventHandler(Bl_DataUpdated);
				Bl.ImageLoaded += new VxImageEventHandler(myData_ImageLoaded);
				Bl.PatientLoaded += new VxImageEventHandler(myData_PatientLoaded);
				Bl.TypeLoaded += new VxImageEventHandler(myData_TypeLoaded);
			}
		}
		//refresh examList
		private void Bl_DataUpdated() {
			if (this.InvokeRequired) {
				this.BeginInvoke(new InvokeFunctionHandler(Bl_DataUpdated));
			} else {
				// The grid is emptied and painted empty before the refill, which runs with layout
				// suspended.
				eXamList.Items.Clear();
				this.Refresh();
				eXamList.SuspendLayout();
				// Each entry of Bl.Images is turned into a VxImage by Bl.GetImage; a null image
				// adds no row.
				for (int i = 0; i < Bl.Images.Count; i++) {
					AddExamGridRow(Bl.GetImage(Bl.Images[i]));
				}
				if (eXamList.SortIndex >= 0)
					eXamList.SortColumn();
				// A changed number of patients or types means the check lists are stale. They are
				// rebuilt, which also resets every filter part.
				if (_PatientIDs != null && Bl.Patients.Count != _PatientIDs.Length) {
					FilterInit();
				} else if (_TypeIDs != null && Bl.ImageTypes.Count != _TypeIDs.Length) {
					FilterInit();
				}
				if (eXamList.SortIndex >= 0)
					eXamList.SortColumn();
				eXamList.ResumeLayout();
				// The first row gets focus and selection so the detail panels follow it. An empty
				// list clears the image details.
				if (eXamList.Items.Count > 0) {
					eXamList.FocusedItem = eXamList.Items[0];
					eXamList.Items[0].Selected = true;
				}
				if (eXamList.Items.Count == 0) {
					UpdateImageInfo(null);
				}
			}
		}
		#endregion
		#region VixOp Applicaton runs Coordination
		/// <summary>
		/// True when another copy has already created the channel named "DraleNor". All five
		/// channel methods use that same name.
		/// </summary>
		private bool IsApplicationRunning() {
			return _MemMappedFile.IsOpen("DraleNor");
		}
		/// <summary>
		/// Called by the first copy only, before Application.Run, so that later copies can find the
		/// channel.
		/// </summary>
		private void CreateSelfConnection() {
			_MemMappedFile.Create("DraleNor");
		}
		/// <summary>
		/// Called by a later copy to reach the running one; Send and Close follow in Main.
		/// </summary>
		private void OpenSelfConnection() {
			_MemMappedFile.Open("DraleNor");
		}
		/// <summary>
		/// Passes the joined command line to the running copy.
		/// </summary>
		private void SendSelfConnection(string Cmd) {
			_MemMappedFile.Send(Cmd);
		}
		/// <summary>
		/// Releases the channel before the later copy exits.
		/// </summary>
		private void CloseSelfConnection() {
			_MemMappedFile.Close();
		}
		private void MemMappedFile_OnGotMessage(string str) {
			// The message text is ignored; any message from a second copy just brings this window
			// to the front.
			this.Activate();
		}
		#endregion

		#region Filter
		/// <summary>
		/// This rebuilds both check lists and resets every filter part to its default: all
		/// patients, all types, full date range, pregnancy ignored and real X-rays only. It does
		/// not apply the filter itself; callers do that.
		/// </summary>
		private void FilterInit() {
			try {
				// The flag stays set for the whole rebuild. Setting the check boxes below runs
				// their handlers, which change parts without applying them.
				filterChanging = true;
				grpFilter.SuspendLayout();
				ClearListPatients();

				DataView patients = Bl.Patients;
				// Sized to the row count; slots are filled at the positions Items.Add reports, and
				// only the first patientIDCount slots are copied out.
				string[] patientID_unsorted = new string[patients.Count];
				int patientIDCount = 0;
				foreach (DataRowView row in patients) {
					String value = "";
					// The display name is "Last, First" or the last name alone. A patient with no
					// names is shown by ID.
					if (row["LastName"] != DBNull.Value)
						value = (string) row["LastName"];
					if (row["FirstName"] != DBNull.Value)
						value += ", " + (string) row["FirstName"];
					if (value == "")
						value = (string) row["ID"];
					// Items.Add returns the position the name actually landed at, which can differ
					// from insertion order in a sorted list. Storing the ID at that position keeps
					// _PatientIDs[i] matched to list item i, and every index lookup into
					// _PatientIDs relies on that.
					int addPos = AddListPatient(value, true);
					if(addPos != -1) {
						// The ID goes into the slot matching the item's list position, not the
						// row's position in the view.
						patientID_unsorted[addPos] = (string) row["ID"];
						patientIDCount++;
					}
				}
				// When no patient was added, the array from the previous build is left in place.
				if (patientIDCount > 0) {
					_PatientIDs = new string[patientIDCount];
					for (int patientIndex = 0; patientIndex < patientIDCount; patientIndex++)
						_PatientIDs[patientIndex] = patientID_unsorted[patientIndex];
				}
				filterPatient = "";

				ClearListTypes();
				DataView imageTypes = Bl.ImageTypes;
				VxImageType[] imageTypeID_unsorted = new VxImageType[imageTypes.Count];
				int imageTypeIDCount = 0;
				foreach (DataRowView row in Bl.ImageTypes) {
					// The list shows the enum's name, and the value itself goes into _TypeIDs for
					// the Type part.
					string value = ((VxImageType)row["ID"]).ToString();
					int addPos = AddListType(value, true);
					if (addPos != -1) {
						imageTypeID_unsorted[addPos] = (VxImageType)row["ID"];
						imageTypeIDCount++;
					}
				}
				if (imageTypeIDCount > 0) {
					_TypeIDs = new VxImageType[imageTypeIDCount];
					for (int imageTypeIndex = 0; imageTypeIndex < imageTypeIDCount; imageTypeIndex++)
						_TypeIDs[imageTypeIndex] = imageTypeID_unsorted[imageTypeIndex];
				}
				
				filterType = "";

				// Sets both pickers to the data's date range, clamped into the picker limits, so
				// the date part can start empty.
				AdjustPeriodDates();
				filterCreationDate = "";

				// Setting the state runs chkFilterPregnant_CheckStateChanged, which also empties
				// the part; the line below sets it explicitly too.
				chkFilterPregnant.CheckState = CheckState.Indeterminate;
				filterPregnancy = "";

				// Real X-rays only is the default after a rebuild, unlike Select all, which clears
				// it.
				checkRealXRays.Checked = true;
				filterRealXRay = @"IsRealXRay";

				// Mono paints the last item added with a check as unchecked until the list is
				// painted again.
				listPatients.Invalidate();
				listTypes.Invalidate();

				grpFilter.ResumeLayout();
				filterChanging = false;
			} catch (Exception exc) {
				MessageBox.Show(exc.ToString(), "Logbook");	
			}
		}

		/// <summary>
		/// The data's earliest and latest dates are clamped into the picker's range.
		/// </summary>
		private void AdjustPeriodDates() {
			// For example, a MinCreationDate of DateTime.MinValue (year 1) is below 1753-01-01, so
			// the lower picker gets 1753-01-01 instead.
			if (Bl.MinCreationDate >= DATESELMIN) {
				SetPeriodLower(Bl.MinCreationDate);
			} else {
				SetPeriodLower(DATESELMIN);
			}
			if (Bl.MaxCreationDate <= DATESELMAX) {
				SetPeriodUpper(Bl.MaxCreationDate);
			} else {
				SetPeriodUpper(DATESELMAX);
			}
		}

		/// <summary>
		/// Every non-empty filter part is joined as "(part) AND " and the last five characters are
		/// stripped. For example, "PatID='7'" and "IsRealXRay" give "(PatID='7') AND (IsRealXRay)".
		/// No parts gives null, meaning no restriction. While filterChanging is set nothing is
		/// applied, so batch updates set it, change several parts and call this once at the end.
		/// </summary>
		private void FilterChange() {
			if (!filterChanging) {
				string filter = "";
				if (filterPatient.Length > 0) {
					filter += string.Format("({0}) AND ", filterPatient);
				}
				if (filterCreationDate.Length > 0) {
					filter += string.Format("({0}) AND ", filterCreationDate);
				}
				if (filterType.Length > 0) {
					filter += string.Format("({0}) AND ", filterType);
				}
				if (filterPregnancy.Length > 0) {
					filter += string.Format("({0}) AND ", filterPregnancy);
				}
				if (filterRealXRay.Length > 0) {
					filter += string.Format("({0}) AND ", filterRealXRay);
				}
				if (filter.Length > 0) {
					// Removing 5 characters drops the trailing " AND " left by the last part.
					filter = filter.Remove(filter.Length-5, 5);
				} else {
					filter = null;
				}
				// The filter is assigned only when it really changes, so repeated events with the
				// same filter do not reapply it.
				if (filter != Bl.ImageFilter) {
					Bl.ImageFilter = filter;
				}
			}
		}

		/// <summary>
		/// Select all also drops the real X-ray restriction, so every image is shown, unlike
		/// FilterInit, which keeps it. lastSelectStateAll records the choice for when the search
		/// boxes are cleared.
		/// </summary>
		private void FilterSelectAll() {
			bool filterChangingOld = filterChanging;
			filterChanging = true;

			// Resets both pickers to the full data range, so an empty date part matches what they
			// show.
			AdjustPeriodDates();
			filterCreationDate = "";

			for (int index = 0; index < listPatients.Items.Count; index++) {
				listPatients.SetItemChecked(index, true);
			}
			filterPatient = "";

			for (int index = 0; index < listTypes.Items.Count; index++) {
				listTypes.SetItemChecked(index, true);
			}
			filterType = "";

			chkFilterPregnant.CheckState = CheckState.Indeterminate;
			filterPregnancy = "";

			// Setting Checked raises checkRealXRays_CheckedChanged, which empties the part as
			// well; its FilterChange is skipped while the flag is set.
			checkRealXRays.Checked = false;
			filterRealXRay = "";

			filterChanging = filterChangingOld;
			FilterChange();
			lastSelectStateAll = true;
		}

		/// <summary>
		/// Unchecks every patient and type and puts the no-patient and no-type markers in place.
		/// filterCreationDate and filterRealXRay keep their current values.
		/// </summary>
		private void FilterSelectNone() {
			// The grid rows are cleared at once, before the new filter is applied.
			eXamList.Items.Clear();
			bool filterChangingOld = filterChanging;
			filterChanging = true;

			AdjustPeriodDates();

			for (int index = 0; index < listPatients.Items.Count; index++) {
				listPatients.SetItemChecked(index, false);
			}
			filterPatient = "PatID=''";

			for (int index = 0; index < listTypes.Items.Count; index++) {
				listTypes.SetItemChecked(index, false);
			}
			filterType = "Type=-1";

			// Setting Indeterminate runs the pregnancy handler, which empties filterPregnancy
			// while FilterChange is held back.
			chkFilterPregnant.CheckState = CheckState.Indeterminate;

			filterChanging = filterChangingOld;
			FilterChange();
			lastSelectStateAll = false;
			// lastSelectStateAll is already false here, so the TextChanged raised by clearing
			// these boxes repeats Select none instead of switching to all.
			txtPatientLastnameFilter.Text = "";
			txtPatientFirstnameFilter.Text = "";
		}
		#endregion

		/// <summary>
		/// Builds the columns only when the grid has none. Their order gives SubItems indices 0
		/// LastName through 10 ExposureDose, which AddExamGridRow writes by number.
		/// </summary>
		private void InitExamGrid() {
			if (eXamList.Columns.Count == 0) {
				EXamColumn column = null;
				column = new EXamColumn();
				column.Name = "LastName";
				column.Text = Bl.LoadRes("Patient.Lastname", "Lastname");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "FirstName";
				column.Text = Bl.LoadRes("Patient.Firstname", "Firstname");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "BirthDate";
				column.Text = Bl.LoadRes("Patient.Birthdate", "Birthdate");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "CreationDate";
				column.Text = Bl.LoadRes("Image.AcquisitionDate", "Acquisition date");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "Teeth";
				column.Text = Bl.LoadRes("Image.Toothnumber", "Toothnumber");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "Type";
				column.Text = Bl.LoadRes("Image.Imagetype", "Imagetype");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "Source";
				column.Text = Bl.LoadRes("Image.Source", "Source");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "ExposureVoltage";
				column.Text = Bl.LoadRes("Image.Voltage", "Voltage");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "ExposureCurrent";
				column.Text = Bl.LoadRes("Image.Current", "Current");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "ExposureTime";
				column.Text = Bl.LoadRes("Image.Time", "Time");
				eXamList.Columns.Add(column);

				column = new EXamColumn();
				column.Name = "ExposureDose";
				column.Text = Bl.LoadRes("Image.Dose", "Dose");
				eXamList.Columns.Add(column);
			}
		}

		/// <summary>
		/// Fills one row in column order from the image and returns its index.
		/// </summary>
		private int AddExamGridRow(VxImage image) {
			int index = -1;
			try {
				if (image != null) {
					// The row's first cell is the last name; the helper adds it on the UI thread
					// when called from another thread.
					EXamItem item = AddExamListItem(image.PatientLastName);
					ChangeExamListSubItemText(item, 1, image.PatientFirstName);
					item.SubItems[1].Text = image.PatientFirstName;

					// DateTime.MinValue means no date and shows blank. Zero exposure values below
					// also show blank.
					if (image.PatientBirthdate != DateTime.MinValue) {
						// The date columns keep the DateTime in Timestamp alongside the text "d".
						item.SubItems[2].Timestamp = image.PatientBirthdate;
						item.SubItems[2].Text = "d";
					}
					else {
						item.SubItems[2].Text = "";
					}

					DateTime acqDate = image.ImageCaptureDate;
					if (acqDate != DateTime.MinValue) {
						item.SubItems[3].Timestamp = acqDate;
						item.SubItems[3].Text = "d";
					}
					else {
						item.SubItems[3].Text = "";
					}
					// The tooth column shows the Teeth string of the image's Teeth object.
					item.SubItems[4].Text = image.Teeth.Teeth;
					item.SubItems[5].Text = image.ImageType.ToString();
					item.SubItems[6].Text = image.ImageSource.ToString();
					// Exposure values of 0 show as blank; for example voltage 65 shows "65" and 0
					// shows "".
					item.SubItems[7].Text = image.ExposureVoltage != 0 ? image.ExposureVoltage.ToString() : "";
					item.SubItems[8].Text = image.ExposureCurrent != 0 ? image.ExposureCurrent.ToString() : "";
					item.SubItems[9].Text = image.ExposureTime != 0 ? image.ExposureTime.ToString() : "";
					item.SubItems[10].Text = image.ExposureDose != 0 ? image.ExposureDose.ToString() : "";
					// The Tag keeps the VxImage so a selected row can fill the detail panels.
					item.Tag = image;
					// This is the row's index for selecting it, or -1 when image is null or adding
					// failed.
					index = eXamList.Items.FindItemIndex(item);
				}
			} catch (Exception exc) {
				// Any exception is shown in a message box and -1 is returned, so callers skip
				// selecting a row.
				MessageBox.Show(exc.ToString(), "Logbook");
			}
			return index;
		}

		/// <summary>
		/// Runs when the grid reports an item change; it acts only when a row is both selected and
		/// focused.
		/// </summary>
		private void eXamList_ItemChangedEvent(object sender, JalroTra.DS.DigeXam.Controls.EventArgs.ChangedEventArgs e) {
			EXamListView listView = (EXamListView)sender;
			if (listView.SelectedItems.Count > 0 && listView.FocusedItem != null) {
				try {
					// The Tag is the VxImage that AddExamGridRow stored on the row.
					VxImage image = listView.FocusedItem.Tag as VxImage;
					UpdatePatientInfo(image.PatientID);
					UpdateImageInfo(image);
				} catch (Exception exc) {
					MessageBox.Show(exc.ToString(), "Logbook");	
				}
			}
		}

		/// <summary>
		/// Fills the image panel from a VxImage, or blanks it for null. With null, the pregnancy
		/// label's visibility is left as it was.
		/// </summary>
		private void UpdateImageInfo(VxImage image) {
			if (image != null) {
				lblImgCreation.Text = string.Format("{0} {1}", image.ImageCaptureDate.ToShortDateString(), image.ImageCaptureDate.ToShortTimeString());
				lblImgFilename.Text = image.ImageFileName;
				lblImgType.Text = image.ImageType.ToString();
				lblImgTooth.Text = image.Teeth.Teeth;
				// Unlike the grid, these labels show a zero exposure value as "0".
				lblImageCurrent.Text = image.ExposureCurrent.ToString();
				lblImageVoltage.Text = image.ExposureVoltage.ToString();
				lblImageDuration.Text = image.ExposureTime.ToString();
				// The pregnancy line appears only for female patients; for every other gender it
				// is hidden.
				if (image.PatientGender == PatientGender.Female) {
					lblPatPregnant.Visible = true;
					if (image.PatientIsPregnant) {
						lblPatPregnant.Text = Bl.LoadRes("Patient.WasPregnant", "Was Pregnant");
					} else {
						lblPatPregnant.Text = Bl.LoadRes("Patient.WasNotPregnant", "Was not Pregnant");
					}
				} else {
					lblPatPregnant.Visible = false;
				}
			} else {
				// Reached from Bl_DataUpdated when the grid ends up empty.
				lblImgCreation.Text = "";
				lblImgFilename.Text = "";
				lblImgTooth.Text = "";
				lblImgType.Text = "";
				lblImageVoltage.Text = "";
				lblImageCurrent.Text = "";
				lblImageDuration.Text = "";
				lblPatPregnant.Text = "";
			}
		}

		/// <summary>
		/// Looks the patient up in Bl.Patients, fills the patient labels through the thread-aware
		/// helpers and moves the list selection to that patient.
		/// </summary>
		private void UpdatePatientInfo(string PatID) {
			try {
				// The lookup uses Sort and Find on the DataView returned by Bl.Patients.
				DataView PatView = Bl.Patients;
				// Find needs the view sorted on the key it searches. It returns -1 for an unknown
				// ID, which leaves the labels unchanged.
				PatView.Sort = "ID";
				int row = PatView.Find(PatID);
				if (row >= 0) {
					// string.Format shows DBNull as an empty string, so a patient with only a last
					// name shows as "Last, ".
					SetPatientNameLabelText(string.Format("{0}, {1}", PatView[row]["LastName"], PatView[row]["FirstName"]));

					try {
						// A DBNull or non-date birthdate fails the cast and shows blank.
						SetPatientBirthdateLabelText(((DateTime)PatView[row]["BirthDate"]).ToShortDateString());
					} catch {
						SetPatientBirthdateLabelText("");
					}

					PatientGender sex;
					if (PatView[row]["Sex"] == DBNull.Value) {
						sex = PatientGender.Unknown;
					} else {
						try {
							// A sex value that does not cast to PatientGender counts as Unknown
							// and shows blank.
							sex = (PatientGender)PatView[row]["Sex"];
						} catch {
							sex = PatientGender.Unknown;
						}
					}
					// Male and Female show localized text; Unknown or any other value shows blank.
					switch (sex) {
						case PatientGender.Male:
							SetPatientGenderLabelText(Bl.LoadRes("Patient.Male", "Male"));
							break;
						case PatientGender.Female:
							SetPatientGenderLabelText(Bl.LoadRes("Patient.Female", "Female"));
							break;
						default:
							SetPatientGenderLabelText("");
							break;
					}
					bool filterChangingOld = filterChanging;
					// Moving the list selection to this patient raises the list's change events,
					// and filterChanging keeps them from reapplying the filter. The check against
					// the current selection stops the SelectedIndexChanged handler from calling
					// back in here in a loop.
					filterChanging = true;
					if (GetListPatientSelectedIndex() < 0 || _PatientIDs[GetListPatientSelectedIndex()] != PatID) {
						for (int index = 0; index < listPatients.Items.Count; index++) {
							if (_PatientIDs[index] == PatID) {
								SetListPatientSelectedIndex(index);
							}
						}
					}
					filterChanging = filterChangingOld;
				}
			} catch (Exception exc) {
				MessageBox.Show(exc.ToString(), "Logbook");
			}
		}
	}
}
