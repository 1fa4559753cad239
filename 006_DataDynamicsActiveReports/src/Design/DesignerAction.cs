/*
 * Enumerates the designer actions passed to IReportDesigner's ExecuteAction, QueryActionChecked
 * and QueryActionEnabled, numbered in sequence from 0.
 */
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
	public enum DesignerAction
	{
		/// <summary>
		/// Values run from 0 through 62 with no gaps, and their order differs from the
		/// CommandBarType identifiers, so one set cannot be cast to the other.
		/// </summary>
		FileOpen = 0,
		FileSave = 1,
		ReportSettings = 2,
		EditCut = 3,
		/// <summary>
		/// EditPaste comes before EditCopy here, so code that tests ranges of edit values must
		/// follow these numbers rather than menu order.
		/// </summary>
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
		/// <summary>
		/// Values 18 to 41 cover alignment, sizing, spacing, ordering, locking and style of the
		/// selected controls.
		/// </summary>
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
		/// <summary>
		/// Font, text alignment, colour, line and border formatting run from 42 to 55, and the RTF
		/// bullet and indent actions from 56 to 58.
		/// </summary>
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
		/// <summary>
		/// The last four values cover OLE object editing, the chart wizard and switching between
		/// designer and preview.
		/// </summary>
		EditOleObject = 59,
		EnableChartWizard = 60,
		EditDesigner = 61,
		EditPreview = 62
	}
}
