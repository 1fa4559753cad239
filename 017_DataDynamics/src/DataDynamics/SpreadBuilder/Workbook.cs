using System;
using System.Collections;
using System.Security.Permissions;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

using OleCompoundFiles;

using DrawingColor = System.Drawing.Color;

namespace DataDynamics.SpreadBuilder
{

	#region Workbook
	public partial class Workbook
	{
		#region Static Members
		/// <summary>
		/// Determines the default font name for the Workbook.
		/// </summary>
		public static readonly string DefaultFontName = "Arial";
		/// <summary>
		/// Determines the default font size in points for the Workbook.
		/// </summary>
		public static readonly int DefaultFontSizeInPoints = 10;

		private static BooleanSwitch traceSwitch = new BooleanSwitch("{ABB3EB71-A15C-49be-85B0-71A0256AF63C}", "{ABB3EB71-A15C-49be-85B0-71A0256AF63C}");
		#endregion static members

		#region Fields
		private ArrayList alColor;
		internal ArrayList activePalette;
		internal DataDynamics.SpreadBuilder.Style.FontTable fontTable;
		internal DataDynamics.SpreadBuilder.Style.NumberFormatTable formatTable;
		private DataDynamics.SpreadBuilder.Style.XFTable xfRecs;
		private StyleList styles;
		private DataDynamics.SpreadBuilder.Cells.SharedStringTable sharedStrings;
		private bool m_dsf;
		private DDSheets dds;
		internal DataDynamics.SpreadBuilder.Imaging.MetafileCache imageCollection = new DataDynamics.SpreadBuilder.Imaging.MetafileCache();
		private string sAuthor = "Data Dynamics' SpreadBuilder";
		private BiffVersion BIFFVersion = BiffVersion.V8;
		private bool bProtect = false;
		private bool bProtectWindow = false;
		private long lWBGlobalsBOFOffset = 0L;
		#endregion Fields

		#region Tracing
		/// <summary>
		/// Calls are removed at compile time unless DDTRACEVERBOSE is defined. When compiled in,
		/// the switch must also be enabled.
		/// </summary>
		[DebuggerHidden]
		[Conditional("DDTRACEVERBOSE")]
		internal static void TraceVerbose(string message)
		{
			if (!traceSwitch.Enabled)
				return;
			Trace.WriteLine(message);
			Trace.Flush();
		}

		[DebuggerHidden]
		[Conditional("DDTRACEVERBOSE")]
		internal static void TraceVerboseFormat(string message, params object[] args)
		{
			if (!traceSwitch.Enabled)
				return;
			Trace.WriteLine(string.Format(message, args));
			Trace.Flush();
		}
		#endregion Tracing

		#region Constructor
		public Workbook()
		{
			Clear();
		}
		#endregion Constructor

		#region Sheets Property
		/// <summary>
		/// Gets the collection of <see cref="DDSheet"/> objects.
		/// </summary>
		public DDSheets Sheets
		{
			get { return dds; }
		}
		#endregion Sheets Property

		#region Author Property
		/// <summary>
		/// Allows the getting and setting of the Author property.
		/// </summary>
		/// <remarks>
		/// This property has been deprecated and will be removed in future versions.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Obsolete("May be removed in a future version.")]
		public string Author
		{
			get { return sAuthor; }
			set
			{
				if ("" == value.Trim())
					throw new ArgumentException(Localizer.ResourceStrings.GetString("AUTHORCANNOTBEEMPTY", "Author value cannot be empty."), "Author");
				sAuthor = value;
			}
		}
		#endregion Author Property

		#region FileVersion Property
		/// <summary>
		/// Allows the getting and setting of the Workbook Version.
		/// </summary>
		public BiffVersion FileVersion
		{
			get { return BIFFVersion; }
			set { BIFFVersion = value; }
		}
		#endregion FileVersion Property

		#region ProtectWorkBookStructure
		/// <summary>
		/// Allows the geting and setting of the ProtectWorkbookStructure property.
		/// </summary>
		public bool ProtectWorkBookStructure
		{
			get { return bProtect; }
			set { bProtect = value; }
		}
		#endregion ProtectWorkBookStructure

		#region ProtectWorkbookWindows
		/// <summary>
		/// Allows the getting and setting of the Protect WorkbookWindows property.
		/// </summary>
		public bool ProtectWorkbookWindows
		{
			get { return bProtectWindow; }
			set { bProtectWindow = value; }
		}
		#endregion ProtectWorkbookWindows

		#region WorkBookGlobalsBOFOffset
		internal long WorkBookGlobalsBOFOffset
		{
			get { return lWBGlobalsBOFOffset; }
			set { lWBGlobalsBOFOffset = value; }
		}
		#endregion WorkBookGlobalsBOFOffset

		#region SharedStrings
		internal DataDynamics.SpreadBuilder.Cells.SharedStringTable SharedStrings
		{
			get { return sharedStrings; }
		}
		#endregion SharedStrings

		#region Methods
		#region Clear--Clears the entire workbook contents and resets it
		public void Clear()
		{
			if (null != Sheets)
			{
				for (int i = 0; i < Sheets.Count; i++)
				{
					Sheets.RemoveAt(i);
				}
			}
			fontTable = new DataDynamics.SpreadBuilder.Style.FontTable();
			formatTable = new DataDynamics.SpreadBuilder.Style.NumberFormatTable();
			styles = new StyleList();
			m_dsf = false;

			alColor = new ArrayList();
			// The capacity of 56 matches the size of the palette that is always written.
			activePalette = new ArrayList(56);
			xfRecs = new DataDynamics.SpreadBuilder.Style.XFTable(this);
			dds = new DDSheets(this);
			sharedStrings = new DataDynamics.SpreadBuilder.Cells.SharedStringTable();

			//Re-initialize the collections
			fontTable.ResetDefaultFonts(); formatTable.LoadBuiltInFormats(); xfRecs.Initialize(); styles.AddDefaultStyles();

			//the first entry of the color array is black
			alColor.Add(DataDynamics.SpreadBuilder.Style.ColorPalette.Black);
		}
		#endregion Clear--Clears the entire workbook contents and resets it

		#region Save(System.IO.Stream)--Saves the Excel Workbook to the given Output stream.
		/// <summary>
		/// Saves the <see cref="Workbook"/> to the given output stream.
		/// </summary>
		/// <remarks>
		/// In order to use this method, the <paramref name="outputStream"/> must be a writable stream.
		/// <p/>You should not modify the output stream while SpreadBuilder is performing the write operation.
		/// SpreadBuilder does not attempt to seek the stream or obtain a lock on the output stream, so
		/// you may close the stream when the Save method returns.
		/// </remarks>
		public void Save(Stream outputStream)
		{

			if (null == outputStream)
				throw new ArgumentNullException("outputStream");

			if (outputStream.CanWrite == false)
				throw new ArgumentException(Localizer.ResourceStrings.GetString("OUTPUTSTREAMNOTWRITABLE", "The specified output stream must be writable."));

			IDocFileContainer io = new DocFileBuilder();
			try
			{
				string sSectionName = "Workbook";
				// The name of the workbook stream depends on the format: "Workbook" for BIFF8,
				// "Book" for BIFF7.
				switch (BIFFVersion)
				{
					case BiffVersion.V8:
						break;
					case BiffVersion.V7:
						sSectionName = "Book";
						break;
					default:
						throw new VersionNotImplementedException(Localizer.ResourceStrings.GetString("BIFFVERSIONNOTYETIMPL", "Specified BIFF Version not yet implemented."));
				}

				DocumentStream cs = io.CreateStream(sSectionName);
				System.Text.Encoding wbEncoding = null;
				BinaryWriter binWriter = null;
				try
				{
					// BIFF8 strings are UTF-16 and BIFF7 strings are ASCII. BinaryWriter uses this
					// encoding for any string or char it writes.
					if (BiffVersion.V8 == this.FileVersion)
						wbEncoding = System.Text.Encoding.Unicode;
					else
						wbEncoding = System.Text.Encoding.ASCII;
					binWriter = new BinaryWriter(cs, wbEncoding);
				}
				catch (Exception ex)
				{
					throw new ApplicationException(Localizer.ResourceStrings.GetString("ERRORCREATINGBINARYWRITER", "Error creating BinaryWriter."), ex);
				}

				WBGlobals(binWriter);
				// The document stream must be closed before the compound file bytes are taken.
				try { cs.Close(); }
				catch (Exception) { }
				byte[] docBytes = io.GetDocFileBytes();
				outputStream.Write(docBytes, 0, docBytes.Length);
			}
			finally
			{
				if(io!=null)
					io.Dispose();
			}
		}
		#endregion Save(Stream)--Saves the Excel Workbook to the given Output stream.

		#region Save(String)--Saves the Excel Workbook to the file specified.
		/// <summary>
		/// This method saves the <see cref="Workbook"/> to the file indicated.
		/// </summary>
		public void Save(string filePath)
		{
			if (null == filePath)
				throw new ArgumentNullException("filePath");
			if (false == Path.IsPathRooted(filePath))
				filePath = Path.GetFullPath(filePath);
			// Write permission is demanded on the full path before the storage file is created.
			FileIOPermission perm = new FileIOPermission(FileIOPermissionAccess.Write, filePath);
			perm.Demand();
			// A workbook with no sheets is refused before any file is created.
			if (Sheets.Count < 1)
				throw new NoDDSheetsException();
			// Written through the in-memory compound file of Save(Stream): the ole32 storage
			// functions are not available everywhere. Create mode replaces an existing file and
			// FileShare.None keeps other openers out while writing.
			using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
				Save(file);
		}
		#endregion Save(String)--Saves the Excel WorkBook to the file specified.
		#endregion Methods

		#region WBGlobals--Write the WorkbookGlobals Record BLOB of the BIFF file format.
		private void WBGlobals(BinaryWriter binWriter)
		{

			// Sized to the XF count before compaction. It receives the old-to-new index mapping,
			// which sheet writing uses to remap cell XF indexes.
			ushort[] iaDuplicateTranslationTable = new ushort[xfRecs.Count];
			try
			{
				xfRecs.CompactAndPatch(iaDuplicateTranslationTable);
			}
			catch (Exception ex)
			{
				throw new SpreadBuilderException(Localizer.ResourceStrings.GetString("ERRORCOMPACTINGPATCHINGXFRECORDS", "Error Compacting & Patching XFRecords."), ex);
			}

			ushort[] iaColorTranslationTable;
			// Must run before the globals are written, because fonts, XFs and the palette all
			// consume the colour translation table.
			try { iaColorTranslationTable = CreateColorTranslationTable(FileVersion); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(Localizer.ResourceStrings.GetString("ERRORCREATINGCOLORTRANSLATIONTABLE", "Error Creating Color Translation Table."), ex);
			}

			try { WriteWorkbookGlobals(binWriter, iaColorTranslationTable); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("ERRORWRITINGWORKBOOKGLOBALS", "Error Writing Workbook Globals. Extended Info:[{0}]."),
					ex.Message), ex);
			}

			// Sheets are written after the globals so that BOUNDSHEET placeholders can refer to
			// offsets that are now known.
			try { Sheets.WriteSheets(binWriter, FileVersion, iaDuplicateTranslationTable, iaColorTranslationTable); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("ERRRORWRITINGSHEETSCOLLECTION", "Error writing Sheets collection: Extended Info Follows:{0}\n"),
					ex.Message), ex);
			}
			try
			{
				binWriter.Flush();
				binWriter.Close();
			}
			catch (Exception) { }
		}
		#endregion WBGlobals

		#region WriteWorkbookGlobals
		private void WriteWorkbookGlobals(BinaryWriter binWriter, ushort[] iaColorTranslationTable)
		{
			// Remember where the workbook globals begin.
			WorkBookGlobalsBOFOffset = binWriter.Seek(0, SeekOrigin.Current);

			// BOF:  Workbook globals, version, year, date, generator
			try { BiffWriterHelper.WriteBof(binWriter, RecordOptions.Workbook, FileVersion); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSBOF", "Error writing WorkbookGlobals BOF.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Write Access
			try { WriteWorkbookGlobalsAccessRecord(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSACCESSRECORD", "Error writing WorkbookGlobals Access record.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// CodePage:  the ANSI code page of the current culture
			try { WriteWorkbookGlobalsCodePage(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSCODEPAGE", "Error writing WorkbookGlobals CodePage.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// DSF Record: This record was for Double-Stream files.  These files
			// contain both font information for Windows and Macintosh.  This will
			// always be regular for Excel.
			try { WriteWorkbookGlobalsDSF(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSDSF", "Error writing WorkbookGlobals DSF.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Tabid
			try { WriteWorkbookGlobalsTABID(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSTABID", "Error writing WorkbookGlobals TABID.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Window Protect
			try { WriteWorkbookGlobalsWindowProtect(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALWINDOWPROTECT", "Error writing WorkbookGlobals WindowProtect.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Protect
			try { WriteWorkbookGlobalsProtect(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALPROTECT", "Error writing WorkbookGlobals PROTECT.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Window (Window setup for the workbook)
			try { WriteWorkbookGlobalsWindow(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALWINDOW1", "Error writing WorkbookGlobals WINDOW1.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Font (together will make the font table)
			try { fontTable.WriteFonts(binWriter, FileVersion, iaColorTranslationTable); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					string.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALFONTRECORDS", "Error writing WorkbookGlobals FONT records.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Format Collection
			try { formatTable.WriteRecords(binWriter, FileVersion); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALFORMAT", "Error writing WorkbookGlobals FORMAT records.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Extended Format (XF)
			try { xfRecs.WriteRecords(binWriter, FileVersion, iaColorTranslationTable); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALXF", "Error writing WorkbookGlobals XF records.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Build in Cell Styles
			try { styles.WriteStyles(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSTYLE", "Error writing WorkbookGlobals STYLE records.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// Colors
			try { WriteWorkbookGlobalsColors(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALSTYLE", "Error writing WorkbookGlobals STYLE records.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			//Boundsheet
			try { WBBoundSheets(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALBOUNDSHEET", "Error writing WorkbookGlobals BOUNDSHEET records.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}

			// SST
			try { SharedStrings.WriteStringTable(binWriter, FileVersion); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					Localizer.ResourceStrings.GetString("ERRORWRITINGSHAREDSTRINGTABLE", "Error writing shared string table."), ex);
			}

			if (BiffVersion.V8 == FileVersion)
			{
				// Drawing group data is written only for BIFF8, and only when at least one sheet
				// has drawing objects.
				imageCollection.ClearMetafiles();
				if (DrawObjCount() != 0)
				{
					WBGlobalsDrawingGroup(binWriter);
				}
			}

			try { BiffWriterHelper.WriteEof(binWriter); }
			catch (Exception ex)
			{
				throw new SpreadBuilderException(
					String.Format(Localizer.ResourceStrings.GetString("ERRORWORKBOOKGLOBALEOF", "Error writing WorkbookGlobals EOF record.  ExtendedInfo:[{0}]"),
					ex.Message), ex);
			}
		}
		#endregion WriteWorkbookGlobals

		/// <summary>
		/// Returns the 1-based position of psheet among sheets that have drawing objects. Sheets
		/// without objects are not counted. Returns 1 when the sheet has none.
		/// </summary>
		internal int GetSheetIndex(DDSheet psheet)
		{
			int cShts, index, i;
			DDSheet Sheet1;

			cShts = Sheets.Count;
			index = 1;
			for (i = 0; i < cShts; i++)
			{
				Sheet1 = Sheets[i];
				if (Sheet1.GetObjectCount() != 0)
				{
					if (object.ReferenceEquals(Sheet1, psheet))
						return index;
					index++;
				}
			}
			return 1;
		}

		private void WBBoundSheets(BinaryWriter binWriter)
		{
			if (Sheets.Count > 0)
			{
				UInt16 recId = 0x0085;

				string sheetName = "";
				int dataLen = 0;
				for (int i = 0; i < Sheets.Count; i++)
				{
					DDSheet Sheet1 = (DDSheet)Sheets[i];
					sheetName = Sheet1.Name;
					// The length is written as a single byte, so names are cut to 255 characters.
					if (sheetName.Length > 255)
						sheetName = sheetName.Substring(0, 255);
					byte[] sheetNameBytes = null;
					if ((BiffVersion.V7 == FileVersion))
					{
						sheetNameBytes = System.Text.Encoding.ASCII.GetBytes(sheetName);
						// BIFF7 record body: 4-byte offset, 2-byte flags, 1-byte name length, then
						// ASCII name bytes. For "Sheet1" that is 7 + 6 = 13.
						dataLen = 7 + sheetNameBytes.Length;
					}
					else
					{
						sheetNameBytes = System.Text.Encoding.Unicode.GetBytes(sheetName);
						// BIFF8 adds a 1-byte Unicode flag and writes the name as UTF-16. For
						// "Sheet1" that is 8 + 12 = 20.
						dataLen = 8 + sheetNameBytes.Length;
					}

					binWriter.Write(recId);
					binWriter.Write((UInt16)dataLen);
					// Records where the 4-byte stream offset of this sheet's BOF will go. The zero
					// written next is a placeholder, patched once the sheet's position is known.
					int streamPos2 = (int)binWriter.BaseStream.Seek(0, SeekOrigin.Current);
					Sheet1.BoundSheetOffset = streamPos2;
					//Write a zero for now, this will be updated later
					binWriter.Write((UInt32)0);

					//Normal visible worksheet (not a macro sheet).
					UInt16 flags = 0;
					binWriter.Write(flags);
					binWriter.Write((byte)sheetName.Length);

					if ((BiffVersion.V7 != FileVersion))
					{
						//Unicode indicator
						byte UNICODE = 1;
						binWriter.Write(UNICODE);
					}
					binWriter.Write(sheetNameBytes);
				}
			}
		}


		#region WBGlobalsColors
		private void WriteWorkbookGlobalsColors(BinaryWriter binWriter)
		{
			int cCustColor;
			cCustColor = activePalette.Count;
			if (cCustColor == 0)
				return;

			UInt16 pvRecord;
			UInt16 iRecLen;

			pvRecord = 0x92;//Palette record = 0x0092
			// Two bytes for the count plus four bytes (R, G, B, pad) per colour. With 56 colours
			// that is 2 + 224 = 226.
			iRecLen = (UInt16)(2 + (4 * cCustColor));
			binWriter.Write(pvRecord);
			binWriter.Write(iRecLen);
			binWriter.Write((UInt16)cCustColor);

			for (int i = 0; i < cCustColor; i++)
			{
				DataDynamics.SpreadBuilder.Style.ColorValue Color1 = (DataDynamics.SpreadBuilder.Style.ColorValue)activePalette[i];
				binWriter.Write(DataDynamics.SpreadBuilder.Style.ColorPalette.GetRed(Color1));
				binWriter.Write(DataDynamics.SpreadBuilder.Style.ColorPalette.GetGreen(Color1));
				binWriter.Write(DataDynamics.SpreadBuilder.Style.ColorPalette.GetBlue(Color1));
				//The value of 0 will be written as default for every color
				binWriter.Write((Byte)0);
			}
		}

		#endregion WBGlobalsColors

		#region WBGlobalsWindow
		private void WriteWorkbookGlobalsWindow(BinaryWriter binWriter)
		{
			short selSheetCnt = 0;
			short firstSelSheet = -1;

			for (short iSheet = 0; iSheet < Sheets.Count; iSheet++)
			{
				if (Sheets[iSheet].Selected)
				{
					selSheetCnt++;
					if (-1 == firstSelSheet)
						firstSelSheet = iSheet;
				}
			}
			// With no sheet selected, the first sheet is selected so the window has a valid active
			// tab. With zero sheets firstSelSheet stays -1.
			if (0 == selSheetCnt)
			{
				for (short iSheet = 0; iSheet < this.Sheets.Count; iSheet++)
				{
					Sheets[iSheet].Selected = true;
					selSheetCnt++;
					firstSelSheet = iSheet;
					break;
				}
			}

			UInt16 recId = 0x3D;
			// Nine 2-byte fields follow, 18 bytes in all.
			UInt16 iRecLen = 18;
			UInt16 HeightTwips = 0;
			UInt16 WidthTwips = 0;
			UInt16 WinWidthX = 11340;
			UInt16 WinHeightY = 7305;
			UInt16 MagFactor = 56;
			UInt16 activeTab = (UInt16)firstSelSheet;
			UInt16 firstVisibleTab = (UInt16)firstSelSheet;
			UInt16 sheetCount = (UInt16)selSheetCnt;
			UInt16 tabRatio = 334;
			binWriter.Write(recId);
			binWriter.Write(iRecLen);
			binWriter.Write(HeightTwips);
			binWriter.Write(WidthTwips);
			binWriter.Write(WinWidthX);
			binWriter.Write(WinHeightY);
			binWriter.Write(MagFactor);
			binWriter.Write(activeTab);
			binWriter.Write(firstVisibleTab);
			binWriter.Write(sheetCount);
			binWriter.Write(tabRatio);
		}
		#endregion WBGlobalsWindow

		#region WBGlobalsProtect
		private void WriteWorkbookGlobalsProtect(BinaryWriter binWriter)
		{
			//Write the Globals Protect Record iff protected.
			if (!ProtectWorkBookStructure) return;

			UInt16 recId = 0x12;			//fProtect Record ID
			UInt16 iRecLen = 2;				//fProtect Rec Length (2 bytes)
			UInt16 wProtect = 0;
			if (ProtectWorkBookStructure)
				wProtect = 1;
			binWriter.Write(recId);
			binWriter.Write(iRecLen);
			binWriter.Write(wProtect);
		}

		private void WriteWorkbookGlobalsWindowProtect(BinaryWriter binWriter)
		{
			UInt16 recId = 0x19;			//Window Protect Record ID
			UInt16 iRecLen = 2;				//Record Length (2 bytes)
			UInt16 wProtect = 0;
			// Excel 2000 wants a 0 or a 1 for this mask.
			if (ProtectWorkbookWindows)
				wProtect = 1;
			else
				wProtect = 0;
			binWriter.Write(recId);
			binWriter.Write(iRecLen);
			binWriter.Write(wProtect);
		}
		#endregion WBGlobalsProtect

		#region WBGlobalsTabid
		private void WriteWorkbookGlobalsTABID(BinaryWriter binWriter)
		{
			//write the Globals TABID for BIFF V7 or V8 files.
			//only write if there is more than one sheet.
			if (BiffVersion.V7 == FileVersion || BiffVersion.V8 == FileVersion)
			{
				// The record is omitted for a single sheet.
				if (Sheets.Count > 1)
				{
					UInt16 recId = 0x13d;		//TABID Record ID
					// Two bytes per sheet. Three sheets give 6 bytes with ids 0, 1, 2.
					UInt16 iRecLen = (UInt16)(2 * Sheets.Count);	//TABID Rec Length (2 bytes per sheet)
					binWriter.Write(recId);
					binWriter.Write(iRecLen);
					for (UInt16 i = 0; i < this.Sheets.Count; i++)
					{
						binWriter.Write(i);
					}
				}
			}
		}
		#endregion WBGlobalsTabid

		#region WBGlobalsDSF
		private void WriteWorkbookGlobalsDSF(BinaryWriter binWriter)
		{
			// just write the record if this workbook is a double-stream file
			if (m_dsf)
			{
				UInt16 recId = 0x161;	// DSF Record ID
				UInt16 iRecLen = 2;		// record Length (2 bytes)
				UInt16 wDSF = 0;
				binWriter.Write(recId);
				binWriter.Write(iRecLen);
				binWriter.Write(wDSF);
			}
		}
		#endregion WBGlobalsDSF

		#region WBGlobalsCodePage
		private void WriteWorkbookGlobalsCodePage(BinaryWriter binWriter)
		{
			// The ANSI code page of the current culture is written.

			UInt16 recId = 0x42;		// Code Page Record ID
			UInt16 recLen = (UInt16)2;	// Record Length (2 bytes)
			binWriter.Write(recId);
			binWriter.Write(recLen);

			UInt16 cp = (UInt16)CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
			binWriter.Write(cp);
		}
		#endregion WBGlobalsCodePage

		#region WBGlobalsAccessRecord

		private void WriteWorkbookGlobalsAccessRecord(BinaryWriter binWriter)
		{
			// The record is only written for BIFF8 and BIFF7.
			string filler;
			if (BiffVersion.V8 == FileVersion)
			{
				try
				{
					// In BIFF8 this is a hard set of 112 bytes.
					UInt16 recid = 0x5c;			// Write Access Record
					UInt16 reclen = (UInt16)(112);
					// BIFF8 WRITEACCESS body is a fixed 112 bytes. The author is padded with
					// blanks measured in encoded length, and only the first 112 encoded bytes are
					// written.
					StringBuilder sb = new StringBuilder(Author, 112);
					int length = BiffStringEncoder.GetLength(sb.ToString());
					if (length < 112)
					{
						// sAuthor is padded with blanks up to 112 length
						filler = this.BookStringGen(' ', 112 - length);
						sb.Append(filler);
					}
					binWriter.Write(recid);
					binWriter.Write(reclen);
					binWriter.Write(BiffStringEncoder.GetBytes(sb.ToString()), 0, 112);
				}
				catch (Exception ex)
				{
					throw new IOException(Localizer.ResourceStrings.GetString("ERRORWRITEACCESS", "Unexpected error while writing WRITEACCESS record."), ex);
				}
			}
			else if (BIFFVersion == BiffVersion.V7)
			{
				// acceptable size of author name is 31 bytes padded with blanks
				string sAuthorname = Author;
				if (sAuthorname.Length > 31)
					sAuthorname = sAuthorname.Substring(0, 31);
				filler = "";
				int length = sAuthorname.Length;
				if (length < 31)
				{
					//pad the author name to 31 bytes with blanks.
					filler = BookStringGen(' ', 31 - length);
				}
				binWriter.Write((UInt16)92);
				binWriter.Write((UInt16)32);
				binWriter.Write((byte)sAuthorname.Length);
				//write the string as Ascii bytes.
				byte[] AuthorNameBytes = System.Text.Encoding.ASCII.GetBytes(sAuthorname + filler);
				binWriter.Write(AuthorNameBytes, 0, 31);
			}

		}
		#endregion WBGlobalsAccessRecord

		#region WBGlobalsDrawingGroup
		/// <summary>
		/// cmeta is a workbook-wide image index counted across sheets in order. With sheets holding
		/// 2 and 3 images, index 3 is the second image of the second sheet. Returns null past the
		/// end.
		/// </summary>
		private DataDynamics.SpreadBuilder.Imaging.PictureObject Get_mso_bitmap(int cmeta)
		{
			int cShts, cMeta1, i;
			DDSheet Sheet1;

			cShts = Sheets.Count;
			for (i = 0; i < cShts; i++)
			{
				Sheet1 = (DDSheet)Sheets[i];
				cMeta1 = Sheet1.images.Count;
				if (cMeta1 != 0)
				{
					if (cmeta >= cMeta1)
						cmeta = cmeta - cMeta1;
					else
						//get the bitmap
						return (DataDynamics.SpreadBuilder.Imaging.PictureObject)Sheet1.images[cmeta];
				}
			} //for i
			return null;
		}

		//This is a count of all of the sheets with shapes on them
		private int DrawObjSheetCount()
		{
			int cShts, cDgObj, i;
			DDSheet Sheet1;

			cShts = Sheets.Count;
			cDgObj = 0;
			for (i = 0; i < cShts; i++)
			{
				Sheet1 = (DDSheet)Sheets[i];
				if (0 < Sheet1.GetObjectCount())
					cDgObj++;
			}
			return cDgObj;
		}
		//this is a count of all of the shapes
		private int DrawObjCount()
		{
			int cShts, cDgObj, i;
			DDSheet Sheet1;

			cShts = Sheets.Count;
			cDgObj = 0;
			for (i = 0; i < cShts; i++)
			{
				Sheet1 = (DDSheet)Sheets[i];
				cDgObj = cDgObj + Sheet1.GetObjectCount();
			}
			return cDgObj;
		}
		//this is a count of all of the bitmaps
		private int BitmapCount()
		{
			int cShts, cMeta, i;
			DDSheet Sheet1;

			cShts = Sheets.Count;
			cMeta = 0;
			for (i = 0; i < cShts; i++)
			{
				Sheet1 = (DDSheet)Sheets[i];
				cMeta = cMeta + Sheet1.images.Count;
			}
			return cMeta;
		}

		/// <summary>
		/// Returns the object count of the last sheet that has objects, or -1 if no sheet has any.
		/// </summary>
		private int GetLastDgID()
		{
			int cShts, dgid, i;
			DDSheet Sheet1;

			cShts = Sheets.Count;
			dgid = -1;
			for (i = 0; i < cShts; i++)
			{
				Sheet1 = (DDSheet)Sheets[i];
				int j = Sheet1.GetObjectCount();
				if (0 != j)
					dgid = j;
			}
			return dgid;
		}

		/// <summary>
		/// Walks the sheets that have drawing objects and returns the object count of the dgid-th
		/// such sheet, counting from 1. Returns 2 if none matches.
		/// </summary>
		private int GetDgDrwId(int dgid)
		{
			int cShts, i, cDrawObjs;
			DDSheet Sheet1;

			cShts = Sheets.Count;

			for (i = 0; i < cShts; i++)
			{
				Sheet1 = (DDSheet)Sheets[i];
				cDrawObjs = Sheet1.GetObjectCount();
				if (0 != cDrawObjs)
				{
					dgid--;
					if (0 == dgid)
						return cDrawObjs;
				}
			}
			return 2;	//we should have caught it by now
		}
		/// <summary>
		/// Writes the MSODRAWINGGROUP record: the drawing group with its shape id clusters (one
		/// per sheet with objects, ids counted from dgid * 1024 as the sheets number them), the
		/// store of the distinct pictures in the order the sheets refer to them, and the default
		/// shape properties. Content beyond one record goes into CONTINUE records.
		/// </summary>
		private void WBGlobalsDrawingGroup(BinaryWriter binWriter)
		{
			int drawings = DrawObjSheetCount();
			for (int i = 0; i < BitmapCount(); i++)
				imageCollection.AddMetafile(Get_mso_bitmap(i));

			MemoryStream blips = new MemoryStream();
			BinaryWriter blipWriter = new BinaryWriter(blips);
			DataDynamics.SpreadBuilder.Imaging.RecordHeader header = new DataDynamics.SpreadBuilder.Imaging.RecordHeader();
			for (int i = 0; i < imageCollection.MetafileCount(); i++)
			{
				DataDynamics.SpreadBuilder.Imaging.PictureObject picture = imageCollection.GetMetafile(i);
				byte[] uid = picture.GetHashedBytes();
				byte[] data = picture.imageBytes;
				bool emf = picture.BlipKind == DataDynamics.SpreadBuilder.Imaging.PictureKind.Emf;
				int blipLength = 16 + (emf ? 34 : 1) + data.Length;
				int references = 0;
				for (int j = 0; j < BitmapCount(); j++)
					if (imageCollection.FindBlobIndex(Get_mso_bitmap(j).GetHashedBytes()) == i) references++;

				header.RecordVersion = 2;
				header.RecordInstance = (ushort)picture.BlipKind;
				header.RecordType = 0xF007;		// BSE
				header.RecordLength = (uint)(36 + 8 + blipLength);
				header.WriteRecordHeader(blipWriter);
				blipWriter.Write((byte)picture.BlipKind);
				blipWriter.Write((byte)picture.BlipKind);
				blipWriter.Write(uid);
				blipWriter.Write((ushort)0xFF);
				blipWriter.Write(8 + blipLength);
				blipWriter.Write(references);
				blipWriter.Write(0);				// offset in a delay stream: none
				blipWriter.Write(0);				// name length and unused bytes

				header.RecordVersion = 0;
				header.RecordInstance = (ushort)(emf ? DataDynamics.SpreadBuilder.Imaging.ImageDimension.Size980 : DataDynamics.SpreadBuilder.Imaging.ImageDimension.Size1760);
				header.RecordType = (ushort)(0xF018 + (int)picture.BlipKind);
				header.RecordLength = (uint)blipLength;
				header.WriteRecordHeader(blipWriter);
				blipWriter.Write(uid);
				if (emf)
				{
					System.Drawing.Rectangle bounds = picture.SourceBounds;
					blipWriter.Write(data.Length);
					blipWriter.Write(bounds.Left);
					blipWriter.Write(bounds.Top);
					blipWriter.Write(bounds.Right);
					blipWriter.Write(bounds.Bottom);
					blipWriter.Write(bounds.Width * 9525);	// size in EMUs, at 96 dpi
					blipWriter.Write(bounds.Height * 9525);
					blipWriter.Write(data.Length);
					blipWriter.Write((byte)0xFE);			// not compressed
					blipWriter.Write((byte)0xFE);			// no filter
				}
				else
				{
					blipWriter.Write((byte)0xFF);
				}
				blipWriter.Write(data);
			}
			byte[] store = blips.ToArray();

			MemoryStream group = new MemoryStream();
			BinaryWriter groupWriter = new BinaryWriter(group);
			int dggLength = 16 + 8 * drawings;
			int storeLength = store.Length > 0 ? 8 + store.Length : 0;
			header.RecordVersion = 15;
			header.RecordInstance = 0;
			header.RecordType = 0xF000;		// drawing group container
			header.RecordLength = (uint)(8 + dggLength + storeLength + 8 + 18 + 8 + 16);
			header.WriteRecordHeader(groupWriter);

			header.RecordVersion = 0;
			header.RecordType = 0xF006;		// drawing group: id clusters and counts
			header.RecordLength = (uint)dggLength;
			header.WriteRecordHeader(groupWriter);
			groupWriter.Write((drawings << 10) + GetLastDgID() + 1);
			groupWriter.Write(drawings + 1);
			groupWriter.Write(DrawObjCount() + drawings);
			groupWriter.Write(drawings);
			for (int dgid = 1; dgid <= drawings; dgid++)
			{
				groupWriter.Write(dgid);
				groupWriter.Write(GetDgDrwId(dgid) + 1);
			}

			if (store.Length > 0)
			{
				header.RecordVersion = 15;
				header.RecordInstance = (ushort)imageCollection.MetafileCount();
				header.RecordType = 0xF001;	// picture store
				header.RecordLength = (uint)store.Length;
				header.WriteRecordHeader(groupWriter);
				groupWriter.Write(store);
			}

			header.RecordVersion = 3;
			header.RecordInstance = 3;
			header.RecordType = 0xF00B;		// default shape properties
			header.RecordLength = 18;
			header.WriteRecordHeader(groupWriter);
			groupWriter.Write((ushort)0x00BF); groupWriter.Write(0x00080008);	// text fits the shape
			groupWriter.Write((ushort)0x0181); groupWriter.Write(0x08000041);	// fill colour
			groupWriter.Write((ushort)0x01C0); groupWriter.Write(0x08000040);	// line colour

			header.RecordVersion = 0;
			header.RecordInstance = 4;
			header.RecordType = 0xF11E;		// colours of the split menus
			header.RecordLength = 16;
			header.WriteRecordHeader(groupWriter);
			groupWriter.Write(0x0800000D);
			groupWriter.Write(0x0800000C);
			groupWriter.Write(0x08000017);
			groupWriter.Write(0x100000F7);

			byte[] bytes = group.ToArray();
			ushort recordId = 0x00EB;		// MSODRAWINGGROUP
			for (int offset = 0; offset < bytes.Length; offset += 8224)
			{
				int length = Math.Min(8224, bytes.Length - offset);
				binWriter.Write(recordId);
				binWriter.Write((ushort)length);
				binWriter.Write(bytes, offset, length);
				recordId = 0x003C;			// CONTINUE
			}
		}

		/// <summary>
		/// Returns the XF with the shrink-to-fit setting changed, added to the table when new.
		/// </summary>
		internal ushort SetXFShrinkToFit(ushort baseXF, bool flag)
		{
			DataDynamics.SpreadBuilder.Style.XfRecord xf = XFRecords.GetXF(baseXF);
			if (xf.ShrinkToFit == flag)
				return baseXF;
			xf = xf.Clone();
			xf.UsesAlignment = true;
			xf.ShrinkToFit = flag;
			return XFRecords.AddXF(xf);
		}

		internal bool GetXFShrinkToFit(ushort xfIndex)
		{
			return XFRecords.GetXF(xfIndex).ShrinkToFit;
		}
		#endregion WBGlobalsDrawingGroup

		#region BookStringGen--Generates a string of theChar characters of length theCount
		private string BookStringGen(char theChar, int theCount)
		{
			string theString = "";
			return theString.PadRight(theCount, theChar);
		}
		#endregion BookStringGen--Generates a string of theChar characters of length theCount

		#region ColorPalette & Formatting Options
		#region Palette
		private ushort[] CreateFormatColorPalette(BiffVersion biffVer)
		{
			activePalette.Clear();

			int maxColors;
			// The translation table covers at least the 56 palette slots.
			if (56 > alColor.Count)
				maxColors = 56;
			else
				maxColors = alColor.Count;

			ushort[] translationTable = new ushort[maxColors];

			int tpListingsCount;
			// Only the first 119 cached colours are copied into the palette.
			if (alColor.Count < 119)
				tpListingsCount = alColor.Count;
			else
				tpListingsCount = 119;
			for (int i = 0; i < tpListingsCount; i++)
				activePalette.Add(alColor[i]);

			// Indexes up to 119 map to themselves. Higher ones map to 0, the black entry that
			// Clear puts first.
			if (maxColors <= 119)
			{
				//fill the translation table with elements of 1-1
				for (ushort i = 0; i < translationTable.Length; i++)
					translationTable[i] = i;
			}
			else
			{
				//fill the translation with 1-1 translation for elements only up to 119
				//for the rest, don't bother, always map to black.
				for (ushort i = 0; i < translationTable.Length; i++)
				{
					if (i <= 119)
						translationTable[i] = i;
					else
						translationTable[i] = 0;
				}
			}
			//if we have less than the needed amount of entries, append them.
			if (activePalette.Count < 56)
			{
				for (int i = activePalette.Count; i < 56; i++)
					activePalette.Add(DataDynamics.SpreadBuilder.Style.ColorPalette.Palette[i]);
			}

			return translationTable;
		}
		#endregion

		#region Formatting Options
		#region XFRecords
		/// <summary>
		/// Gets the XFRecords collection
		/// </summary>
		internal DataDynamics.SpreadBuilder.Style.XFTable XFRecords
		{
			get { return xfRecs; }
		}
		#endregion XFRecords

		#region SetXFProperty
		/// <summary>
		/// Sets the specified XF Property with the given value and returns a new XF value to work with
		///  if the XF does not change with existing value/new value, the input value is returned since its not changed.  
		/// If the value changes, a new XFIndex is returned.  It is then up to the caller to replace 
		/// the XF with the new XF.
		/// </summary>
		/// <param name="baseXF"	>Specifies the input XF record you want to set.</param>
		/// <param name="propid"	>Specifies the indentifier of the Property you want to set.</param>
		/// <param name="val"		>Specifies the value that'll be set for the XF Property.</param>
		/// <returns></returns>
		internal ushort SetIndexedXF(ushort baseXF, DataDynamics.SpreadBuilder.Style.CellLockKind propid, short val)
		{
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal, xfNew, xfDefault, xfParent;
			//pull the original record out of the collection.
			xfOriginal = xfRecs.GetXF(baseXF);
			xfNew = xfOriginal.Clone(); //make a copy
			xfDefault = xfOriginal.Clone();
			//get the style the record is based on
			xfParent = xfRecs.GetXF((ushort)(xfOriginal.ParentStyleIndex != 0xFFF ? xfOriginal.ParentStyleIndex : 0));
			//The cell is overriding the style it was based on -- we must
			//set the format overrides to indicate this.
			if (xfNew.FontIndex == xfParent.FontIndex)
				xfNew.UsesFont = false;
			else
				xfNew.UsesFont = true;
			//make sure we write the xf record
			xfNew.IsStyle = false;
			switch (propid)
			{
				case DataDynamics.SpreadBuilder.Style.CellLockKind.HorizontalAlignment:
				case DataDynamics.SpreadBuilder.Style.CellLockKind.VerticalAlignment:
				case DataDynamics.SpreadBuilder.Style.CellLockKind.Rotation:
					// An XF without its own alignment inherits all alignment fields from its
					// parent before one of them is changed.
					if (!xfOriginal.UsesAlignment)
					{
						xfDefault = xfRecs.GetXF((ushort)(xfOriginal.ParentStyleIndex != 0xfff ? xfOriginal.ParentStyleIndex : 0));
						xfNew.VerticalAlignment = xfDefault.VerticalAlignment;
						xfNew.HorizontalAlignment = xfDefault.HorizontalAlignment;
						xfNew.WrapText = xfDefault.WrapText;
						xfNew.IndentLevel = xfDefault.IndentLevel;
						xfNew.JustifyLast = xfDefault.JustifyLast;
						xfNew.MergeCells = xfDefault.MergeCells;
						xfNew.ShrinkToFit = xfDefault.ShrinkToFit;
						xfNew.Rotation = xfDefault.Rotation;
					}
					break;
				default:
					break;
			}
			//see if the property changed at all
			switch (propid)
			{
				case DataDynamics.SpreadBuilder.Style.CellLockKind.HorizontalAlignment:
					// If the value already matches, the caller keeps baseXF and no new XF is
					// added.
					if (((ushort)xfDefault.HorizontalAlignment).Equals((ushort)val))
						return baseXF;
					break;
				case DataDynamics.SpreadBuilder.Style.CellLockKind.VerticalAlignment:
					if (((ushort)xfDefault.VerticalAlignment).Equals((ushort)val))
						return baseXF;
					break;
				case DataDynamics.SpreadBuilder.Style.CellLockKind.Rotation:
					if (xfDefault.Rotation == val)
						return baseXF;
					break;
				default:
					break;
			}

			//Now, set the properties
			switch (propid)
			{
				case DataDynamics.SpreadBuilder.Style.CellLockKind.HorizontalAlignment:
					xfNew.UsesAlignment = true;
					xfNew.HorizontalAlignment = (DataDynamics.SpreadBuilder.Style.FillPatternKind)((ushort)val);
					break;
				case DataDynamics.SpreadBuilder.Style.CellLockKind.VerticalAlignment:
					xfNew.UsesAlignment = true;
					xfNew.VerticalAlignment = (DataDynamics.SpreadBuilder.Style.ProtectionKind)((ushort)val);
					break;
				case DataDynamics.SpreadBuilder.Style.CellLockKind.Rotation:
					xfNew.UsesAlignment = true;
					xfNew.Rotation = (ushort)val;
					break;
			}
			//we got some kind of change in the style, so now get the XFIndex
			return xfRecs.AddXF(xfNew);
		}

		#endregion SetXFProperty

		#region GetXFProperty
		/// <summary>
		/// Gets the XF Property Value as short value.
		/// </summary>
		/// <param name="xfIndex"	>Specifies the xf index you want to get a property for.</param>
		/// <param name="propid"	>Specifies the indentifier of the Property value you want to retrieve.</param>
		/// <returns>Returns the Property value associated with the specified XF index.</returns>
		internal short GetIndexedXFProp(ushort xfIndex, DataDynamics.SpreadBuilder.Style.CellLockKind propid)
		{
			DataDynamics.SpreadBuilder.Style.XfRecord theXFrec;

			//pull out the XFRecord object by index
			theXFrec = xfRecs.GetXF(xfIndex);
			//return the value of the requested property
			switch (propid)
			{
				case DataDynamics.SpreadBuilder.Style.CellLockKind.HorizontalAlignment:
					return (short)((ushort)theXFrec.HorizontalAlignment);
				case DataDynamics.SpreadBuilder.Style.CellLockKind.VerticalAlignment:
					return (short)((ushort)theXFrec.VerticalAlignment);
				case DataDynamics.SpreadBuilder.Style.CellLockKind.Rotation:
					return (short)theXFrec.Rotation;
				default: throw new System.ArgumentOutOfRangeException("propid", propid, Localizer.ResourceStrings.GetString("UNKNOWNPROPERTYID", "Unknown property ID indicated."));
			}
		}
		#endregion GetXFProperty

		#region ColorIndex

		#region Colors
		internal DataDynamics.SpreadBuilder.Style.ColorValue GetColor(ushort colorIndex)
		{
			// Out-of-range colour indexes read as black.
			if (colorIndex >= alColor.Count)
				return DataDynamics.SpreadBuilder.Style.ColorPalette.Black;
			return (DataDynamics.SpreadBuilder.Style.ColorValue)alColor[colorIndex];
		}

		/// <summary>
		/// Creates a color translation table for the given <see cref="BiffVersion"/>.
		/// </summary>
		/// <param name="biffVer">The <see cref="BiffVersion"/> to work with.</param>
		/// <returns>A constructed color translation table.</returns>
		/// <remarks>
		/// The colors in use are reduced to the 56 entries of the palette.
		/// </remarks>
		private ushort[] CreateColorTranslationTable(BiffVersion biffVer)
		{
			int rgitListCount;
			// The table must be at least 56 long, because font and XF records may refer to any of
			// the default palette indexes.
			if (56 > alColor.Count)
				rgitListCount = 56;
			else
				rgitListCount = alColor.Count;
			ushort[] rgit = new UInt16[rgitListCount];

			activePalette.Clear();
			int needed = 56;

			int colorCount = alColor.Count;
			// An empty colour list is seeded with the 56 built-in colours, so the arrays below are
			// never empty.
			if (0 == colorCount)
			{
				for (int i = 0; i < 56; i++)
					alColor.Add(DataDynamics.SpreadBuilder.Style.ColorPalette.Palette[i]);
				colorCount = alColor.Count;
			}
			// Each colour in use is converted by ToHls into a working entry. Alpha starts at 1 and
			// acts as a merge weight: it grows by 25 every time the entry absorbs a neighbour.
			DataDynamics.SpreadBuilder.Style.ArgbColor[] colors = new DataDynamics.SpreadBuilder.Style.ArgbColor[colorCount];
			byte r, g, b;
			r = 0;
			g = 0;
			b = 0;
			for (int i = 0; i < colorCount; i++)
			{
				colors[i].Alpha = 1;
				DataDynamics.SpreadBuilder.Style.ColorPalette.ToHls((DataDynamics.SpreadBuilder.Style.ColorValue)alColor[i], ref r, ref g, ref b);
				colors[i].Red = r;
				colors[i].Green = b;
				colors[i].Blue = g;
			}

			int height = colorCount;
			bool noSwap = false;

			int n, m;
			do
			{
				// Comb sort on the Red component with a shrink factor of 8/11, about 1.375. With
				// 100 colours the gaps run 72, 52, 37 and so on down to 1. Passes at gap 1 repeat
				// until one of them makes no swap.
				m = (int)((height * 8.0) / 11.0);

				if (m == 0)
					height = 1;
				else
					height = m;

				// Starts as true and is cleared by any swap, so the loop ends only after a full
				// gap-1 pass with no swap.
				noSwap = true;
				n = 0;
				m = height;
				while (n < (colorCount - height))
				{
					if (colors[n].Red > colors[m].Red)
					{
						DataDynamics.SpreadBuilder.Style.ArgbColor t = colors[m];
						colors[m] = colors[n];
						colors[n] = t;
						noSwap = false;
					}
					n++;
					m++;
				}
			} while (!noSwap || height != 1);

			n = colorCount;
			int mindist = 0, mini = 0;
			int d1 = 0, j, k = 0;

			// Repeatedly merges the closest pair among the first n sorted entries until only 56
			// remain. Red differences weigh 8 and the stored Blue field weighs 4. The product of
			// the two Alphas is added, so entries that have already absorbed others are less
			// likely to be merged again.
			while (n > needed)
			{
				mindist = int.MaxValue;

				// Compares each entry with its next and its second-next neighbour. Because the
				// list is sorted on Red, near matches sit close together.
				for (m = 0; m < n - 2; m++)
				{
					d1 = (8 * (Math.Abs(colors[m].Red - colors[m + 1].Red)))
						+ (4 * (Math.Abs(colors[m].Blue - colors[m + 1].Blue)))
						+ Math.Abs(colors[m].Green - colors[m + 1].Green)
						+ (colors[m].Alpha * colors[m + 1].Alpha);

					if (mindist > d1)
					{
						mindist = d1;
						mini = m;
						k = m + 1;
					}

					d1 = (8 * (Math.Abs(colors[m].Red - colors[m + 2].Red)))
						+ (4 * (Math.Abs(colors[m].Blue - colors[m + 2].Blue)))
						+ Math.Abs(colors[m].Green - colors[m + 2].Green)
						+ (colors[m].Alpha * colors[m + 2].Alpha);
					if (mindist > d1)
					{
						mindist = d1;
						mini = m;
						k = m + 2;
					}
				}

				// After the loop m equals n - 2. Stepping back one lets the last adjacent pair, n
				// - 2 and n - 1, be tested as well.
				m--;
				d1 = (8 * (Math.Abs(colors[m + 2].Red - colors[m + 1].Red)))
					+ (4 * (Math.Abs(colors[m + 2].Blue - colors[m + 1].Blue)))
					+ Math.Abs(colors[m + 2].Green - colors[m + 1].Green)
					+ (colors[m + 2].Alpha * colors[m + 1].Alpha);
				if (mindist > d1)
				{
					mindist = d1;
					mini = m + 1;
					k = m + 2;
				}
				// The entry with the smaller Alpha is the one removed by shifting the tail down.
				// The survivor at mini takes the extra weight.
				if (colors[mini].Alpha >= colors[k].Alpha)
				{
					for (j = k; j < (n - 1); j++)
						colors[j] = colors[j + 1];

					n--;
					colors[mini].Alpha += 25;
				}
				else
				{
					for (j = mini; j < (n - 1); j++)
						colors[j] = colors[j + 1];

					n--;
					colors[mini].Alpha += 25;
				}
			}

			// Never more than 56 slots, and fewer when the workbook holds fewer colours.
			int used = (colorCount < needed ? colorCount : needed);
			byte rr = 0;
			byte gg = 0;
			byte bb = 0;
			// Maps every colour in alColor to the nearest surviving slot, using the same 8/4/1
			// weighting. rgit[n] is the slot that colour index n resolves to when written.
			for (n = 0; n < colorCount; n++)
			{
				mindist = int.MaxValue;
				DataDynamics.SpreadBuilder.Style.ColorPalette.ToHls((DataDynamics.SpreadBuilder.Style.ColorValue)alColor[n], ref rr, ref gg, ref bb);
				for (m = 0; m < used; m++)
				{
					d1 = (8 * (Math.Abs(rr - colors[m].Red)))
						+ (4 * (Math.Abs(gg - colors[m].Blue)))
						+ (Math.Abs(bb - colors[m].Green));
					if (d1 < mindist)
					{
						mini = m;
						mindist = d1;
					}
				}
				rgit[n] = (ushort)mini;
			}

			if (n == 0)
				rgit[0] = 0;

			// For each slot, the first original colour that maps to it becomes the exact RGB
			// written to the palette. A slot that no colour maps to gets no entry here.
			for (n = 0; n < used; n++)
			{
				for (m = 0; m < colorCount; m++)
				{
					if (rgit[m] == n)
					{
						activePalette.Add(alColor[m]);
						break;
					}
				}
			}

			//if we have less than the needed amount of entries, append them.
			n = activePalette.Count;
			// Pads the palette to 56 from the built-in palette at the same positions. This keeps
			// the PALETTE record a fixed size.
			for (; n < needed; n++)
			{
				activePalette.Add(DataDynamics.SpreadBuilder.Style.ColorPalette.Palette[n]);
			}

			return rgit;
		}

		#endregion Colors
		#region Color Set/Get Operations

		/// <summary>
		/// Adds or refers to an existing <see cref="DataDynamics.SpreadBuilder.Style.ColorValue"/>
		/// to the Workbooks Color collection.
		/// </summary>
		/// <param name="color">The color to add or refer to.</param>
		/// <returns>The index to the color.</returns>
		internal ushort AcquireColor(DataDynamics.SpreadBuilder.Style.ColorValue color)
		{
			DataDynamics.SpreadBuilder.Style.ColorValue cy;
			int i;
			for (i = 0; i < alColor.Count; i++)
			{
				cy = (DataDynamics.SpreadBuilder.Style.ColorValue)alColor[i];
				if (DataDynamics.SpreadBuilder.Style.ColorValue.AreEqual(cy, color))
					return (ushort)i;
			}
			// ArrayList.Add returns the new index, which becomes the colour id stored in fonts and
			// XFs.
			return (ushort)alColor.Add(color);
		}

		/// <summary>
		/// Given a Color, this method returns the index of the color in
		/// the cached color table.
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		internal ushort AcquirePaletteIndex(DataDynamics.SpreadBuilder.Style.ColorValue color)
		{
			//First, see if its in our Cached list already.
			int i;
			DataDynamics.SpreadBuilder.Style.ColorValue cy;
			for (i = 0; i < alColor.Count; i++)
			{
				cy = (DataDynamics.SpreadBuilder.Style.ColorValue)alColor[i];
				if (DataDynamics.SpreadBuilder.Style.ColorValue.AreEqual(cy, color))
					return (ushort)i;
			}

			//If its not found and the alColor is too big, find the closest match
			if (alColor.Count > 127)
			{
				byte r1 = 0, g1 = 0, b1 = 0, r2 = 0, g2 = 0, b2 = 0;
				int mindist = int.MaxValue;
				DataDynamics.SpreadBuilder.Style.ColorPalette.ToHls(color, ref r1, ref g1, ref b1);
				int index = 0;
				for (i = 0; i < 128; i++)
				{
					cy = (DataDynamics.SpreadBuilder.Style.ColorValue)alColor[i];
					DataDynamics.SpreadBuilder.Style.ColorPalette.ToHls(cy, ref r2, ref g2, ref b2);
					int d1 = (400 * System.Math.Abs(r2 - r1))
					+ (20 * System.Math.Abs(g2 - g1))
					+ System.Math.Abs(b2 - b1);
					if (d1 < mindist)
					{
						index = i;
						mindist = d1;
					}
				}
				return (ushort)index;
			}
			//otherwise simply add on to the common color set.
			return (ushort)alColor.Add(color);
		}

		/// <summary>
		/// Sets the background color of the XF (cell) record to the color given.
		/// </summary>
		internal ushort SetXFForegroundColor(ushort baseXF, DrawingColor color)
		{
			//Get the XF from the Workbook.
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal = XFRecords.GetXF(baseXF);

			//Get the pallette index of the color
			ushort colorNum = AcquirePaletteIndex(DataDynamics.SpreadBuilder.Style.ColorValue.FromColor(color));
			DataDynamics.SpreadBuilder.Style.XfRecord xfDefault, xfNew;

			//make a copy of the original
			xfNew = xfOriginal.Clone();
			xfNew.ParentStyleIndex = 0; //Fix parent
			xfNew.IsStyle = false;//Fix aligment
													 //Since the font could be overriding the default font,
													 //make sure that the format override bit is set to indicate this.
			xfDefault = XFRecords.GetXF((ushort)(xfOriginal.ParentStyleIndex != 0xfff ? xfOriginal.ParentStyleIndex : 0));
			if (xfNew.FontIndex.Equals(xfDefault.FontIndex))
				xfNew.UsesFont = false;
			else
				xfNew.UsesFont = true;

			xfNew.UsesPattern = true;
			//Trap transparent colors
			if (DrawingColor.Transparent == color || color.IsEmpty)
			{
				xfNew.FillPattern = 0; //We ignore this for now since Excel doesn't support it.
			} else
			{
				xfNew.FillForegroundColor = colorNum;
				xfNew.FillPattern = 1; //pattern type, solid color
			}

			xfNew.FillBackgroundColor = 0; //pattern.Background
			xfNew.FillPatternUsed = false; //don't use foreground
			xfNew.DiagonalUpBorder = false; //for now

			// Normalized before AddXF so that equivalent records can be matched.
			XFRecords.Normalize(xfNew);

			return XFRecords.AddXF(xfNew);
		}

		/// <summary>
		/// Gets the background color for the specified XF (cell) element.
		/// </summary>
		internal DrawingColor GetXFForegroundColor(ushort xfIndex)
		{
			ushort colorIndex;

			DataDynamics.SpreadBuilder.Style.XfRecord theXF;
			theXF = XFRecords.GetXF(xfIndex);

			//Is there even a background?
			if (theXF.FillPattern == 0)
				return DrawingColor.Empty;

			colorIndex = theXF.FillForegroundColor;
			// Is the background not set yet?
			if (theXF.DiagonalUpBorder)
				return DataDynamics.SpreadBuilder.Style.ColorValue.ToColor(DataDynamics.SpreadBuilder.Style.ColorPalette.White);
			//otherwise just return the background color
			return DataDynamics.SpreadBuilder.Style.ColorValue.ToColor(GetColor(colorIndex));
		}
		#endregion Color Set/Get Operations

		/// <summary>
		/// Sets the foreground color for the cell able.
		/// </summary>
		internal ushort SetXFBackgroundColor(ushort baseXF, DataDynamics.SpreadBuilder.Style.ColorValue color)
		{
			//get the old original XF, so we know what we're replacing,
			//then work from there.
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal, xfNew;
			xfOriginal = XFRecords.GetXF(baseXF);

			ushort fontIndex = GetFontIndex(baseXF);

			//Query the Workbook for the palette index of the color.
			ushort paletteIndex = AcquireColor(color);

			//call characteristics on the Font with the old font
			ushort newFontIndex = fontTable.SetFontColor(fontIndex, paletteIndex);
			//Handle the trivial case where no change was made
			if (newFontIndex == fontIndex)
				return baseXF;
			//Make a copy of the old XF
			xfNew = xfOriginal.Clone();
			xfNew.ParentStyleIndex = 0;
			xfNew.IsStyle = false;
			xfNew.UsesFont = true;
			//Set the new font to the record
			xfNew.FontIndex = newFontIndex;

			xfNew.CellStyleFlag = false;

			//Add the record, which could find an old one, or create a new one.
			return XFRecords.AddXF(xfNew);
		}

		/// <summary>
		/// Gets the foreground color for the specified XF element.
		/// </summary>
		internal DrawingColor GetXFBackgroundColor(ushort xfIndex)
		{
			//Get the Font Index first;
			ushort fontIndex = GetFontIndex(xfIndex);
			//pull out the color
			ushort colorIndex = fontTable.GetFontColorIndex(fontIndex);

			//Get the XFElement so we can query for specialized settings.
			DataDynamics.SpreadBuilder.Style.XfRecord theXF;
			theXF = XFRecords.GetXF(xfIndex);

			//IF THIS IS AUTOMATIC, return black.
			if (theXF.CellStyleFlag)
				return DataDynamics.SpreadBuilder.Style.ColorValue.ToColor(DataDynamics.SpreadBuilder.Style.ColorPalette.Black);
			//Otherwise return the color that was indicated by the index
			return DataDynamics.SpreadBuilder.Style.ColorValue.ToColor(GetColor(colorIndex));
		}

		#endregion ColorIndex

		#region Font
		/// <summary>
		/// Gets the font index from the given XF.
		/// </summary>
		/// <param name="baseXF">The XF to retrieve the font index from.</param>
		/// <returns>The font index.</returns>
		//Kind of pointless to have this since it still has to call
		//XFRecords.GetXF to pull out the actual XF, but here we
		//tack on delegation to the font style collection
		internal ushort GetFontIndex(ushort baseXF)
		{
			DataDynamics.SpreadBuilder.Style.XfRecord xfRec = XFRecords.GetXF(baseXF);
			// When the XF does not override the font, the parent's font applies.
			if (!xfRec.UsesFont)
			{
				DataDynamics.SpreadBuilder.Style.XFTable xfRecs = XFRecords;
				int i = xfRec.ParentStyleIndex == 0xfff ? 0 : xfRec.ParentStyleIndex;
				DataDynamics.SpreadBuilder.Style.XfRecord parent = xfRecs.GetXF((ushort)i);
				return parent.FontIndex;
			}
			else
				return xfRec.FontIndex;
		}

		/// <summary>
		/// Adds the given font indicated by <paramref name="face"/>,
		/// to the Workbook, if the font does not yet exist.
		/// </summary>
		/// <param name="baseXF">The XF to add the font to.</param>
		/// <param name="face">The face name of the font.</param>
		/// <returns>The new XF index.</returns>
		internal ushort SetXFIndexFontName(ushort baseXF, string face)
		{
			ushort fontIndex;
			DataDynamics.SpreadBuilder.Style.XfRecord origXF = XFRecords.GetXF(baseXF);
			fontIndex = GetFontIndex(baseXF);
			fontIndex = fontTable.SetFontName(fontIndex, face);
			DataDynamics.SpreadBuilder.Style.XfRecord t = origXF.Clone();
			t.ParentStyleIndex = 0; //Fix parent
			t.IsStyle = false;//Fix aligment
			t.UsesFont = true;
			t.FontIndex = fontIndex;
			//Add the record, which could find an old one, or create a new one.
			return XFRecords.AddXF(t);
		}

		/// <summary>
		/// Gets the font name of the given font
		/// </summary>
		/// <param name="baseXF">The XF to query the font name from.</param>
		/// <returns>The face name.</returns>
		internal string GetXFIndexFontName(ushort baseXF)
		{
			ushort fontIndex = GetFontIndex(baseXF);
			DataDynamics.SpreadBuilder.Style.XfRecord t = XFRecords.GetXF(baseXF);
			return fontTable.GetFontName(fontIndex);
		}

		/// <summary>
		/// Sets the font in the specified XF 
		/// </summary>
		/// <param name="baseXF">the XF to query and modify the font from</param>
		/// <param name="flag">the bold setting either true or false</param>
		/// <returns>the index of the newly added font in the XF index array</returns>
		internal ushort SetXFIndexBold(ushort baseXF, bool flag)
		{
			ushort fontIndex;
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;

			xfOriginal = XFRecords.GetXF(baseXF);
			fontIndex = GetFontIndex(baseXF);

			fontIndex = fontTable.SetFontBold(fontIndex, flag);

			return CreateXFWithFont(xfOriginal, fontIndex);
		}
		#endregion Font

		internal ushort CreateXFWithFont(DataDynamics.SpreadBuilder.Style.XfRecord prevXF, ushort newFontIndex)
		{
			//This will always result in a new font being created, so we 
			//are safe to just create the new XF and call it good.
			//Create a copy of the old element.
			DataDynamics.SpreadBuilder.Style.XfRecord xfNew = prevXF.Clone();
			xfNew.ParentStyleIndex = 0; //Fix parent
			xfNew.IsStyle = false;//Fix aligment
			xfNew.UsesFont = true;//This is a new style
			xfNew.FontIndex = newFontIndex;
			//Add the new style to the XF table
			return XFRecords.AddXF(xfNew);
		}

		/// <summary>
		/// Gets the bold setting in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <returns>either true or false or the bold setting for the font based on the XF</returns>
		internal bool GetXFIndexBold(ushort baseXF)
		{
			ushort fontIndex;

			fontIndex = GetFontIndex(baseXF);
			return fontTable.IsFontBold(fontIndex);
		}

		/// <summary>
		/// sets the italic setting in a font within in the specified XF.
		/// otherwise just returns
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <param name="flag">the italic setting either true or false</param>
		/// <returns>the index of the newly added font in the XF index array</returns>
		internal ushort SetXFIndexItalic(ushort baseXF, bool flag)
		{
			ushort fontIndex;

			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;

			xfOriginal = XFRecords.GetXF(baseXF);
			fontIndex = GetFontIndex(baseXF);

			fontIndex = fontTable.SetFontItalic(fontIndex, flag);

			ushort newXFIndex = CreateXFWithFont(xfOriginal, fontIndex);
			return newXFIndex;
		}

		/// <summary>
		/// Gets the italic setting in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <returns>either true or false or the italic setting for the font based on the XF</returns>
		internal bool GetXFIndexItalic(ushort baseXF)
		{
			ushort fontIndex;

			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;
			xfOriginal = XFRecords.GetXF(baseXF);
			fontIndex = GetFontIndex(baseXF);
			return fontTable.IsFontItalic(fontIndex);
		}

		/// <summary>
		/// sets the font size a font within in the specified XF.
		/// otherwise just returns
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <param name="val">the size of the font</param>
		/// <returns>the index of the newly added font in the XF index array</returns>
		internal ushort SetXFIndexFontSize(ushort baseXF, double val)
		{
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;

			xfOriginal = XFRecords.GetXF(baseXF);
			ushort fontIndex;
			fontIndex = GetFontIndex(baseXF);
			fontIndex = fontTable.SetFontHeight(fontIndex, val);
			return CreateXFWithFont(xfOriginal, fontIndex);
		}

		/// <summary>
		/// Gets the font size a font within in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <returns>the point size of the font</returns>
		internal double GetXFIndexFontSize(ushort baseXF)
		{
			ushort fontIndex = GetFontIndex(baseXF);
			return fontTable.GetFontHeight(fontIndex);
		}

		/// <summary>
		/// Sets the underlined setting in a font within in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <param name="style">the underlined setting either using single, double, singleAccounting or doubleAccounting</param>
		/// <returns>the index of the newly added font in the XF index array</returns>
		internal ushort SetXFIndexUnderline(ushort baseXF, DataDynamics.SpreadBuilder.Style.FontUnderlineStyles style)
		{
			ushort fontIndex;

			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;

			xfOriginal = XFRecords.GetXF(baseXF);
			fontIndex = GetFontIndex(baseXF);

			fontIndex = fontTable.SetFontUnderline(fontIndex, style);

			ushort newXFIndex = CreateXFWithFont(xfOriginal, fontIndex);
			return newXFIndex;
		}

		/// <summary>
		/// Gets the underlined setting in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <returns>either true or false or the underline setting for the font based on the XF</returns>
		internal DataDynamics.SpreadBuilder.Style.FontUnderlineStyles GetXFIndexUnderline(ushort baseXF)
		{
			ushort fontIndex = GetFontIndex(baseXF);
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;
			xfOriginal = XFRecords.GetXF(baseXF);
			return fontTable.GetFontUnderline(fontIndex);
		}

		/// <summary>
		/// Sets the strikeout setting in a font within in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <param name="flag">the strikeout setting either true or false</param>
		/// <returns>the index of the newly added font in the XF index array</returns>
		internal ushort SetFontStrikeout(ushort baseXF, bool flag)
		{
			ushort fontIndex;
			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;

			xfOriginal = XFRecords.GetXF(baseXF);
			fontIndex = GetFontIndex(baseXF);
			fontIndex = fontTable.SetFontStrikeout(fontIndex, flag);
			ushort newXFIndex = CreateXFWithFont(xfOriginal, fontIndex);
			return newXFIndex;
		}

		/// <summary>
		/// Gets the strikeout setting in the specified XF.
		/// </summary>
		/// <param name="baseXF">the XF to query the font from</param>
		/// <returns>either true or false or the strikeout setting for the font based on the XF</returns>
		internal bool IsFontStrikeout(ushort baseXF)
		{
			ushort fontIndex = GetFontIndex(baseXF);

			DataDynamics.SpreadBuilder.Style.XfRecord xfOriginal;
			xfOriginal = XFRecords.GetXF(baseXF);
			return fontTable.IsFontStrikeout(fontIndex);
		}
		#endregion Formatting Options
		#endregion ColorPalette & Formatting Options
	} // class Workbook
	#endregion Workbook

}
