namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Report designer action types
	/// </summary>
	public enum DesignerAction
		{
		/// <summary>
		/// File open
		/// </summary>
		FileOpen,
		/// <summary>
		/// File save
		/// </summary>
		FileSave,
		/// <summary>
		/// Report settings
		/// </summary>
		ReportSettings,
		/// <summary>
		/// Edit cut
		/// </summary>
		EditCut,
		/// <summary>
		/// Edit paste
		/// </summary>
		EditPaste,
		/// <summary>
		/// Edit copy
		/// </summary>
		EditCopy,
		/// <summary>
		/// Edit undo
		/// </summary>
		EditUndo,
		/// <summary>
		/// Edit redo
		/// </summary>
		EditRedo,
		/// <summary>
		/// Edit delete
		/// </summary>
		EditDelete,
		/// <summary>
		/// Insert report header/footer
		/// </summary>
		InsertReportHF,
		/// <summary>
		/// Insert page header/footer
		/// </summary>
		InsertPageHF,
		/// <summary>
		/// Insert group header/footer
		/// </summary>
		InsertGroupHF,
		/// <summary>
		/// Reorder groups
		/// </summary>
		ReorderGroups,
		/// <summary>
		/// Insert RTF field
		/// </summary>
		InsertRTFField,
		/// <summary>
		/// Change datasource setup
		/// </summary>
		DataSourceSetup,
		/// <summary>
		/// Change grid state
		/// </summary>
		ViewGrid,
		/// <summary>
		/// Edit script
		/// </summary>
		EditScript,
		/// <summary>
		/// Set snap to grid
		/// </summary>
		SnapToGrid,
		/// <summary>
		/// Align control lefts
		/// </summary>
		FormatAlignLeft,
		/// <summary>
		/// Align control rights
		/// </summary>
		FormatAlignRight,
		/// <summary>
		/// Align control centers
		/// </summary>
		FormatAlignCenter,
		/// <summary>
		/// Align control tops
		/// </summary>
		FormatAlignTop,
		/// <summary>
		/// Align control middles
		/// </summary>
		FormatAlignMiddle,
		/// <summary>
		/// Align control bottoms
		/// </summary>
		FormatAlignBottom,
		/// <summary>
		/// Align controls to grid
		/// </summary>
		FormatAlignToGrid,
		
		/// <summary>
		/// Center controls horizontally
		/// </summary>
		FormatCenterHorizontally,
		/// <summary>
		/// Center controls vertically
		/// </summary>
		FormatCenterVertically,
		/// <summary>
		/// Make controls same width
		/// </summary>
		FormatSizeSameWidth,
		/// <summary>
		/// Make controls same height
		/// </summary>
		FormatSizeSameHeight,
		/// <summary>
		/// Make controls same size
		/// </summary>
		FormatSizeBoth,
		/// <summary>
		/// Space controls equally vertical
		/// </summary>
		FormatSpaceEquallyVertical,
		/// <summary>
		/// Increase space vertically
		/// </summary>
		FormatSpaceIncreaseVertical,
		/// <summary>
		/// Decrease space vertically
		/// </summary>
		FormatSpaceDecreaseVertical,
		/// <summary>
		/// Space controls equally horizontal
		/// </summary>
		FormatSpaceEquallyHorizontal,
		/// <summary>
		/// Increase space horizontally
		/// </summary>
		FormatSpaceIncreaseHorizontal,
		/// <summary>
		/// Decrease space horizontally
		/// </summary>
		FormatSpaceDecreaseHorizontal,
		/// <summary>
		/// Remove horizontal space
		/// </summary>
		FormatSpaceRemoveHorizontal,
		/// <summary>
		/// Remove vertical space
		/// </summary>
		FormatSpaceRemoveVertical,
		/// <summary>
		/// Bring control to front
		/// </summary>
		FormatOrderBringToFront,
		/// <summary>
		/// Send control to back
		/// </summary>
		FormatOrderSendToBack,
		/// <summary>
		/// Lock/Unlock controls
		/// </summary>
		FormatLockControls,
		/// <summary>
		/// Format report style
		/// </summary>
		FormatStyle,
		/// <summary>
		/// Format font name
		/// </summary>
		FormatFontName,
		/// <summary>
		/// Format font size
		/// </summary>
		FormatFontSize,
		/// <summary>
		/// Format font bold
		/// </summary>
		FormatFontBold,
		/// <summary>
		/// Format font italic
		/// </summary>
		FormatFontItalic,
		/// <summary>
		/// Format font underline
		/// </summary>
		FormatFontUnderline,
		/// <summary>
		/// Format text alignment left
		/// </summary>
		FormatTextAlignLeft,
		/// <summary>
		/// Format text alignment center
		/// </summary>
		FormatTextAlignCenter,
		/// <summary>
		/// Format text alignment right
		/// </summary>
		FormatTextAlignRight,
		/// <summary>
		/// Format text alignment justify
		/// </summary>
		FormatTextAlignJustify,
		/// <summary>
		/// Format ForeColor
		/// </summary>
		FormatForeColor,
		/// <summary>
		/// Format BackColor
		/// </summary>
		FormatBackColor,
		/// <summary>
		/// Format Line Style
		/// </summary>
		FormatLineStyle,
		/// <summary>
		/// Format Line/Border Color
		/// </summary>
		FormatLineColor,
		/// <summary>
		/// Format Border style
		/// </summary>
		FormatBorder,
		/// <summary>
		/// Format RTF Bullets
		/// </summary>
		FormatRTFBullets,
		/// <summary>
		/// Format RTF Indent Increase
		/// </summary>
		FormatRTFIndent,
		/// <summary>
		/// Format RTF Indent decrease
		/// </summary>
		FormatRTFOutdent,
		/// <summary>
		/// Edit OLE Object (when selected)
		/// </summary>
		EditOleObject
	}
}
