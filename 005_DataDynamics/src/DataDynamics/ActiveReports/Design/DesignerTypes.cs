/*
 * Defines the public designer enums for context menus, actions, layout changes, measurement units
 * and selection kinds, plus delegates for layout, script and selection events.
 */
namespace DataDynamics.ActiveReports.Design
{
	public enum ContextMenuTypes
	{
		Section = 0,
		Control = 1,
		Report = 2,
		RichText = 3
	}

	/// <summary>
	/// Values run from 0 to 59 without gaps and pass through IARNETDesigner's QueryActionEnabled,
	/// QueryActionChecked and ExecuteAction, so renumbering a member changes what callers on the
	/// other side of that interface request.
	/// </summary>
	public enum DesignerAction
	{
		FileOpen = 0,
		FileSave = 1,
		ReportSettings = 2,
		EditCut = 3,
		EditPaste = 4,
		EditCopy = 5,
		EditUndo = 6,
		EditRedo = 7,
		EditDelete = 8,
		InsertReportHF = 9,
		InsertPageHF = 10,
		InsertGroupHF = 11,
		ReorderGroups = 12,
		InsertRTFField = 13,
		DataSourceSetup = 14,
		ViewGrid = 15,
		EditScript = 16,
		SnapToGrid = 17,
		FormatAlignLeft = 18,
		FormatAlignRight = 19,
		FormatAlignCenter = 20,
		FormatAlignTop = 21,
		FormatAlignMiddle = 22,
		FormatAlignBottom = 23,
		FormatAlignToGrid = 24,
		FormatCenterHorizontally = 25,
		FormatCenterVertically = 26,
		FormatSizeSameWidth = 27,
		FormatSizeSameHeight = 28,
		FormatSizeBoth = 29,
		FormatSpaceEquallyVertical = 30,
		FormatSpaceIncreaseVertical = 31,
		FormatSpaceDecreaseVertical = 32,
		FormatSpaceEquallyHorizontal = 33,
		FormatSpaceIncreaseHorizontal = 34,
		FormatSpaceDecreaseHorizontal = 35,
		FormatSpaceRemoveHorizontal = 36,
		FormatSpaceRemoveVertical = 37,
		FormatOrderBringToFront = 38,
		FormatOrderSendToBack = 39,
		FormatLockControls = 40,
		FormatStyle = 41,
		FormatFontName = 42,
		FormatFontSize = 43,
		FormatFontBold = 44,
		FormatFontItalic = 45,
		FormatFontUnderline = 46,
		FormatTextAlignLeft = 47,
		FormatTextAlignCenter = 48,
		FormatTextAlignRight = 49,
		FormatTextAlignJustify = 50,
		FormatForeColor = 51,
		FormatBackColor = 52,
		FormatLineStyle = 53,
		FormatLineColor = 54,
		FormatBorder = 55,
		FormatRTFBullets = 56,
		FormatRTFIndent = 57,
		FormatRTFOutdent = 58,
		EditOleObject = 59
	}

	/// <summary>
	/// Control changes use 0 to 4, section changes 5 to 8, and whole-report changes 9 to 11.
	/// </summary>
	public enum LayoutChangeType
	{
		ControlAdd = 0,
		ControlDelete = 1,
		ControlMove = 2,
		ControlSize = 3,
		ControlZOrder = 4,
		SectionAdd = 5,
		SectionSize = 6,
		SectionDelete = 7,
		SectionMove = 8,
		ReportClear = 9,
		ReportLoad = 10,
		ReportSize = 11
	}

	public delegate void LayoutChangedHandler(object sender, LayoutChangedArgs e);

	public delegate void LayoutChangingHandler(object sender, LayoutChangingArgs e);

	/// <summary>
	/// The Guid and ComVisible attributes expose this enum to COM, which makes its values 0 and 1
	/// part of that external contract.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("AFBB8176-69C7-4445-B29D-0F16D8E9BE62")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public enum MeasurementUnits
	{
		US = 0,
		Metric = 1
	}

	public delegate void ScriptChangedEventHandler(object sender, ScripEditorEventArgs e);

	public delegate void SelChangedDelegate();

	/// <summary>
	/// Report and the three specific section kinds come before the generic Section and Control
	/// values.
	/// </summary>
	public enum SelectionType
	{
		Report = 0,
		ReportSection = 1,
		PageSection = 2,
		GroupSection = 3,
		Section = 4,
		Control = 5
	}
}
