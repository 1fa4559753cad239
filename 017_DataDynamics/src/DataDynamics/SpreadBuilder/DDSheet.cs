/*
 * Models one worksheet of a BIFF workbook writer and serializes it: rows and cells, column info,
 * merged areas, page breaks, hyperlinks, images and lines live here until WriteBiff streams them
 * out. The cell-format setters share one pattern: fetch or create the cell record, turn its
 * current XF index into a new one through the owner book's XF table (clone-modify-IndexOf or a
 * book helper), and store it back. The getters read an existing cell's XF, or fall back to index
 * 0x000F, without creating anything. WriteBiff needs a seekable writer positioned at the sheet
 * start. It expands merges, reserves the INDEX slots and a DIMENSIONS placeholder, writes rows,
 * then seeks back to patch both before writing the drawing, window, hyperlink, merge and EOF
 * records.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DataDynamics.SpreadBuilder.Printing;
using DataDynamics.SpreadBuilder.Style;
using DataDynamics.SpreadBuilder.Cells;
using DataDynamics.SpreadBuilder.Imaging;
namespace DataDynamics.SpreadBuilder
{
	/// <summary>
	/// Holds all per-sheet state in the private fields at the end of the class; the owning DDSheets
	/// collection and its OwnerBook supply the shared XF, palette, format and image tables.
	/// </summary>
	public class DDSheet
	{
		#region Ctor

		/// <summary>
		/// The parent collection must be stored before Name is assigned, because the Name setter
		/// looks up ParentSheets to reject duplicates.
		/// </summary>
		internal DDSheet(DDSheets parentSheets, string name)
		{
			if (parentSheets == null)
			{
                throw new ArgumentNullException("parentSheets", Localizer.ResourceStrings.GetString("PARENTSHEETCANNOTBENULL", "parentSheets argument cannot be null."));
			}

            // Assigned first so the Name setter below has a collection to query for duplicate
            // names.
            _pDDSheets = parentSheets;
			Name = name;

			// The row collection gets a back-reference to this sheet.
			m_pRows = new RowCollection(this);

			// Seeds the window flags and scroll positions that WriteBiff later emits.
			InitQuickDefaultVariables();
        }

		#endregion

		public DDSheets ParentSheets
		{
			get { return _pDDSheets; }
		}

		public string Name
		{
			// The duplicate lookup runs before the null and empty checks, so a null value reaches
			// the ParentSheets indexer first. If the indexer finds this sheet under its current
			// name, reassigning that same name also throws.
			set
			{
                if (ParentSheets[value] != null) throw new DDSheetNameAlreadyExistsException();
				if (value == null) throw new System.ArgumentNullException("Name");
				if (value.Length < 1) throw new System.ArgumentException("Name");
				m_sSheetName = value;
			}
			get
			{
				return m_sSheetName;
			}
		}

		/// <summary>
		/// Created at field initialization, so it is never null; WriteColInfos enumerates it and
		/// Clear empties it.
		/// </summary>
		internal ColInfoCollection ColInfos
		{
			get
			{
				return m_pColInfos;
			}
		}

		internal RowCollection BiffRows
		{
			get 
			{
				return m_pRows;
			}
		}

		/// <summary>
		/// Stays null until MergeCells is first called, so callers must check for null.
		/// </summary>
		internal MergeAreaCollection MergeAreasRecord
		{
			get
			{
				return m_mergedCellsArraysList;
			}
		}

        /// <summary>
        /// Only stored here; WriteBiff copies it into the ShowGridLines window flag at write time,
        /// so this property overrides whatever that flag held before.
        /// </summary>
        public bool DisplayGridLines
		{
			get
			{
				return m_bGridLines;
			}
			set
			{
				m_bGridLines = value;
			}
		}

		/// <summary>
		/// Written by WriteBiff right after the CALC record; its FitToPage value also sets bit
		/// 0x0100 in that CALC record.
		/// </summary>
		public  Printing.PageSetup PageSetup
		{
			get
			{
				return m_pageSetup;
			}
		}

        //used when writing out the workbook globals
		internal  int BoundSheetOffset
		{
			// Only read and written through this accessor here, with no other use in this class.
			get
			{
				return m_iBoundSheetOffset;
			}
			set
			{
				m_iBoundSheetOffset = value;
			}
		}

        //used to tell where in the file this sheet goes relative to the front of the workbook
		internal  uint SheetOffset
		{
			// WriteBiff sets this to the stream position at which the sheet's BOF record starts.
			get
			{
				return m_nSheetOffset;
			}
			set
			{
				m_nSheetOffset = value;
			}
		}

		#region Internal offsets (relative to the beginning of the sheet)

		/// <summary>
		/// Holds the stream position returned by Seek just after the INDEX header, where the zeroed
		/// block slots begin; WriteSheet seeks back here to fill them.
		/// </summary>
		private uint IndexRecordOffset
		{
			get {return m_nIndexRecordOffset;}
			set {m_nIndexRecordOffset = value;}
		}

		/// <summary>
		/// Stream position of the placeholder DIMENSIONS record, rewritten once the real row and
		/// column ranges are known.
		/// </summary>
		private long DimensionsRecordOffset
		{
			get {return m_lDimensionsRecordOffset;}
			set {m_lDimensionsRecordOffset = value;}
		}

		#endregion

		/// <summary>
		/// set if the sheet is selected
		/// excel allows only 1 selected sheet at a given time
		/// </summary>
		internal bool Selected
		{
			// Setting true raises both Selected and Active; setting false clears both, while the
			// getter below tests only the Selected bit.
			set
			{
				if(value)
				{
					m_tWindowInfo.Flags |= CellAttributeFlags.Selected | CellAttributeFlags.Active;
				}
				else
				{
					m_tWindowInfo.Flags &= ~CellAttributeFlags.Selected;
					m_tWindowInfo.Flags &= ~CellAttributeFlags.Active;
				}
			}
			get
			{
				return ((CellAttributeFlags)0 != (m_tWindowInfo.Flags & CellAttributeFlags.Selected));
			}
		}

		#region Cell data handling functions

		/// <summary>
		/// Puts a double into a cell
		/// </summary>
		internal  void SetDoubleValue(int iRow, int iColumn, Double dblValue)
		{
			// The create flag is true, so the row is made if it does not exist yet; the cell
			// collection then stores the value.
			BiffRow row = BiffRows[iRow, true];
			row.Cells.PutDouble(iColumn, dblValue);
        }

		/// <summary>
		/// Puts a string into a cell
		/// </summary>
		internal  void SetStringValue(int iRow, int iColumn, string sValue)
		{
			BiffRow row = BiffRows[iRow, true];

			row.Cells.PutString(iColumn, sValue);
		}

		/// <summary>
		/// Puts a boolean or an error onto a cell
		/// </summary>
		internal  void SetBoolErrValue(int iRow, int iColumn, BiffCellBoolErrValues boolerrValue)
		{
			BiffRow row = BiffRows[iRow, true];

			row.Cells.PutBoolErr(iColumn, boolerrValue);
		}

		/// <summary>
		/// Puts a blank onto a cell
		/// </summary>
		internal  void ClearCellValue(int iRow, int iColumn)
		{
			BiffRow row = BiffRows[iRow, true];

			row.Cells.PutBlank(iColumn);
		}

		/// <summary>
		/// Retrieves the cell at iRow, iColumn.
		/// If needed, creates the cell and its row.
		/// </summary>
		internal  CellBase GetCellRecord(int iRow, int iColumn, bool bCreateIfNeeded)
		{
			// With bCreateIfNeeded false, a missing row or a missing cell yields null and nothing
			// is created; with true, both are created as needed.
			BiffRow row = BiffRows[iRow, bCreateIfNeeded];
			if (row == null)
			{
				return null;
			}

			CellBase cell = row.Cells[iColumn, bCreateIfNeeded];
			if (cell == null)
			{
				return null;
			}

			return cell;
		}

		/// <summary>
		/// Delete a cell in the current sheet
		/// </summary>
		internal  void RemoveCellRecord(int row, int col)
		{
			// Passes the create flag true, so a row record exists for this index after the call
			// even if it had none before.
			BiffRow rowObj = BiffRows[row, true];
			if (rowObj != null)
				rowObj.Cells.Remove(col);

		}

        /// <summary>
        /// Bounds are inclusive: rows 0..65535 and columns 0..255 pass. Each call returns a new
        /// DDCell wrapper over this sheet and the coordinates.
        /// </summary>
        public Cells.DDCell Cell(int iRow, int iColumn)
        {
            if (iRow < 0 || iRow > MaxRow)
                throw new ArgumentOutOfRangeException("iRow", Localizer.ResourceStrings.GetString("IROWRANGE", "The specified iRow argument is either less than zero or greater than the maximum number of rows that the Excel file format supports."));
            if (iColumn < 0 || iColumn > MaxColumn)
                throw new ArgumentOutOfRangeException("iColumn", Localizer.ResourceStrings.GetString("ICOLUMNRANGE", "The specified iColumn argument is either less than zero or greater than the maximum number of columns that the Excel file format supports."));

            return new DDCell(this, iRow, iColumn);
        }

        /// <summary>
        /// Rejects only negative indexes; a new DDColumn wrapper is returned on each call.
        /// </summary>
        public DDColumn Columns(short column)
        {
            if (column < 0)
                throw new ArgumentOutOfRangeException("column", column, Localizer.ResourceStrings.GetString("COLUMNNOTNEGATIVE", "value must be non-negative."));

            DDColumn ddCol = new DDColumn(this, column);

            return ddCol;
        }

        #endregion Put values into cells

        #region RECORD WRITING

        /// <summary>
        /// Writes the DIMENSIONS placeholder, then one ROW record per row followed by that row's
        /// cells. A DBCELL is emitted after every 32 rows and after the final partial block. It
        /// then seeks back to fill the INDEX slots with DBCELL positions, rewrites DIMENSIONS with
        /// the measured ranges, and returns to the end of the stream.
        /// </summary>
        private void WriteSheet(BinaryWriter biffWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex)
		{
			// The struct is zeroed so it is fully assigned; the first DIMENSIONS write is only a
			// space-reserving placeholder of the same size as the final one.
			BiffRangeInfo dims;
			dims.Offset = 0;
			dims.RowIndex = 0;
			dims.Length = 0;
			dims.ColumnIndex = 0;
			dims.Count = 0;

			DimensionsRecordOffset = DimensionsRecordWriter(biffWriter, biffVer, dims);

			bool bHaveSeenAValue = false;
			bool bHaveSeenARow = false;
            int n;
            // Collects the stream position of each DBCELL, as a uint, for patching the INDEX slots
            // afterwards.
            ArrayList alRowOffsets = new ArrayList();
			// One entry per row of the current block; 32 matches the block flush size below.
			ushort[] iaRowOffset = new ushort[32];
			biffWriter.Seek(0, SeekOrigin.Current);

			int iRowCountInThisBlock = 0;

			System.Collections.IEnumerator ienumRows = BiffRows.GetRows();

			while (ienumRows.MoveNext())
			{
				BiffRow tRow = (BiffRow)ienumRows.Current;

				iRowCountInThisBlock++;

				// Row XF indexes are remapped through the workbook's patch table, so tRow.XfIndex
				// must be a valid index into iaPatchXFIndex.
				ushort iRowXFIndex = iaPatchXFIndex[tRow.XfIndex];

				// determine the row min/max and col min/max
                if (!bHaveSeenARow)
                {
                    bHaveSeenARow = true;

                    // Offset tracks the smallest row index and Length one past the largest; for
                    // rows 3, 7 and 5, Offset ends at 3 and Length at 8.
                    dims.Offset = (uint)tRow.RowIndex;
                    // Length holds one past the last used row; the DIMENSIONS writer emits it
                    // as is.
                    dims.Length = (uint)(tRow.RowIndex + 1);
                }
                if (tRow.RowIndex + 1 > dims.Length) dims.Length = (uint)(tRow.RowIndex + 1);
                if (tRow.RowIndex < dims.Offset) dims.Offset = (uint)tRow.RowIndex;

				// ROW record: 2-byte id 520, 2-byte length 16, then 16 bytes of row data.
				biffWriter.Write((ushort)520);					// sid
				biffWriter.Write((ushort)16);					// cb
				biffWriter.Write((ushort)tRow.RowIndex);		// rw
				biffWriter.Write((ushort)tRow.Cells.ColumnMin());	// colMic
				// colMac is one past the last used column; cells in columns 2..4 give colMic 2 and
				// colMac 5.
				biffWriter.Write((ushort)(tRow.Cells.ColumnMax()+1));	// colMac
				biffWriter.Write((ushort)tRow.Height);			// miyRw
				biffWriter.Write((ushort)0x0000);				// not used: irwMac
				biffWriter.Write((ushort)0x0000);				// not used: reserved
				biffWriter.Write(tRow.Flags);					// grbit
				biffWriter.Write(tRow.FlagsHigh);				// grbit (high byte)
				biffWriter.Write(iRowXFIndex);					// xfindex
                
				// Each row's entry is 20, the size of its ROW record (4-byte header plus 16
				// bytes); the cell bytes written after it are not counted.
				iaRowOffset[iRowCountInThisBlock-1] = 4+16;

				// Loop by the columns of the row
                System.Collections.IEnumerator ienumRow = tRow.Cells.GetEnumerator();

                while (ienumRow.MoveNext())
				{
					CellBase colcell = (CellBase)ienumRow.Current;

                    // For columns, dims.RowIndex receives the smallest column index and
                    // dims.ColumnIndex one past the largest, across all rows; cells in columns 1
                    // and 6 give 1 and 7.
                    if (!bHaveSeenAValue)
                    {
                        bHaveSeenAValue = true;

                        dims.RowIndex = (ushort)colcell.Column;
                        dims.ColumnIndex = (ushort)(colcell.Column + 1);
                    }
                    if ((int)(colcell.Column + 1) > dims.ColumnIndex) dims.ColumnIndex = (ushort)(colcell.Column + 1);
                    if ((int)colcell.Column < dims.RowIndex) dims.RowIndex = (ushort)colcell.Column;

					// Each cell serializes itself, remapping its own XF index through the same
					// patch table.
					colcell.WriteToBiff(biffWriter, biffVer, iaPatchXFIndex);
				}

				// A full block of 32 rows gets its DBCELL; resetting the counter makes the next
				// block reuse iaRowOffset from index 0.
				if (32 == iRowCountInThisBlock)
				{
					ROWArrayWriter(biffWriter, biffVer, alRowOffsets, iaRowOffset, iRowCountInThisBlock);
					iRowCountInThisBlock = 0;
				}
			}	// for row

			// Flushes the trailing partial block; 70 rows give blocks of 32, 32 and 6, so three
			// DBCELLs, matching the Ceiling(70/32) = 3 slots reserved by IndexRecordWriter.
			if (iRowCountInThisBlock > 0)
			{
				ROWArrayWriter(biffWriter, biffVer, alRowOffsets, iaRowOffset, iRowCountInThisBlock);
			}

			// Remembers the end of the written data so the stream can be returned there after the
			// back-patching seeks.
			long offEOF = biffWriter.Seek(0, SeekOrigin.Current);

			if (m_bCreateIndexes)
			{
				// Jumps back to the reserved INDEX slots; one uint is written per DBCELL, in block
				// order.
				biffWriter.Seek((int)IndexRecordOffset, SeekOrigin.Begin);

				// With no rows, IndexRecordWriter reserved no slots, so nothing is written.
				if (BiffRows.RowCount != 0)
				{
					for(n = 0; n < alRowOffsets.Count; n++)
					{
						uint offset = 0;
						uint sheetOffset = 0;
						uint offsetBOF = 0;

						sheetOffset = (uint)alRowOffsets[n];
						offsetBOF = (uint)ParentSheets.OwnerBook.WorkBookGlobalsBOFOffset;
						// Slots hold DBCELL positions relative to the workbook globals BOF; a
						// DBCELL at 5000 with that BOF at 512 is stored as 4488.
						offset = sheetOffset - offsetBOF;
						biffWriter.Write(offset);
					}
				}
			}

			// Overwrites the placeholder in place; the same biffVer gives the same record size, so
			// no following bytes are disturbed.
			biffWriter.Seek((int)DimensionsRecordOffset, SeekOrigin.Begin);
			DimensionsRecordWriter(biffWriter, biffVer, dims);

			// Returns to the end so the caller's next records append after the cells.
			biffWriter.Seek((int)offEOF, SeekOrigin.Begin);

		}

		/// <summary>
		/// For each merge area, every cell except the top-left one is replaced by a blank carrying
		/// the top-left cell's XF index, so the block shares one format. For rows 1..2 and columns
		/// 0..1, cells (1,1), (2,0) and (2,1) become blanks. Values in those cells are overwritten
		/// in the sheet itself, not only in the output.
		/// </summary>
		private void WriteMergedCellRanges()
		{
			if(m_mergedCellsArraysList != null)
			{
				if(m_mergedCellsArraysList.Count > 0)
				{
					foreach(MergeArea ma in m_mergedCellsArraysList)
					{
                        // The top-left cell is created if absent, so its XF index can always be
                        // read.
                        int ixfe = GetCellRecord(ma.RowFrom, ma.ColumnFrom, true).XfIndex;
						
                        for(int row = ma.RowFrom; row <= ma.RowTo; row++)
						{
							for(int col=ma.ColumnFrom; col <= ma.ColumnTo; col++)
							{
								if(col != ma.ColumnFrom || row != ma.RowFrom)
								{
									ClearCellValue(row, col);
                                    CellBase cell = GetCellRecord(row, col, true);
                                    cell.XfIndex = ixfe;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the full worksheet substream in a fixed order: BOF, INDEX, page breaks, CALC,
		/// page setup, column info, rows and cells, drawings, window settings, hyperlinks, merges
		/// and EOF. SheetOffset records where the BOF starts. Failures in the INDEX, page break,
		/// column info and drawing header steps are rethrown as SpreadBuilderException naming the
		/// sheet.
		/// </summary>
		internal void WriteBiff(BinaryWriter biffWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex, ushort[] patchColor)
		{
			SheetOffset = (uint)biffWriter.Seek(0, SeekOrigin.Current);

			BiffWriterHelper.WriteBof(biffWriter, RecordOptions.Worksheet, biffVer);

			// Must run before the INDEX record and WriteSheet: it adds blank cells, and rows, to
			// the row collection that INDEX counts and WriteSheet then writes.
			WriteMergedCellRanges();

			try
			{
				// Must precede WriteSheet, which seeks back to the IndexRecordOffset set here to
				// fill the block slots.
				IndexRecordWriter(biffWriter, biffVer);
			}
			catch (Exception ex)
			{
				throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("SHEETINDEXERROR", "Error writing INDEX record for sheet [{0}]"), this.Name), ex);
			}

			try
			{
				m_pageBreaksHorizontal.WritePageBreaks(biffWriter, biffVer, BiffFunctionIds.HorizontalPageBreaks);
				m_pageBreaksVertical.WritePageBreaks(biffWriter, biffVer, BiffFunctionIds.VerticalPageBreaks);
			}
			catch (Exception ex)
			{
				throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("SHEETPAGEBREAKERROR", "Error writing page break records for sheet [{0}]"), this.Name), ex);
			}

			// CALC options depend on PageSetup.FitToPage, read at write time.
			CalcRecordWriter(biffWriter);

			//PRINTER SETTINGS
			m_pageSetup.WriteToBiff(biffWriter);

			// ColInfos

			try
			{
                WriteColInfos(biffWriter, biffVer, iaPatchXFIndex);
			}
			catch (Exception ex)
			{
				throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("SHEETCOLINFOERROR", "Error writing ColInfos records for sheet [{0}]"), this.Name), ex);
			}

			// rows and cells
			WriteSheet(biffWriter, biffVer, iaPatchXFIndex);

			// Pictures and lines are written here only for non-V8 files; V8 writes them through
			// the Escher drawing records below.
			if (BiffVersion.V8 != biffVer)
			{
				WriteMetafiles(biffVer, biffWriter, patchColor);
				WriteColors(biffVer, biffWriter, patchColor);
			}

			// The header writes object 0 (the first image, or the first line when there are no
			// images); the loop starts at 1 for the rest. With 2 images and 1 line, the header
			// writes image 0 and the loop writes image 1 (n=1) and the line (n=2).
			if (BiffVersion.V8 == biffVer)
			{
				// Escher (here only used for lines and drawings)
				int iCountOfImgsAndLines = GetObjectCount();
				if (iCountOfImgsAndLines != 0)
				{
					try
					{
						WriteObjectsHeader(biffWriter);
					}
					catch (Exception ex)
					{
						throw new SpreadBuilderException(String.Format(Localizer.ResourceStrings.GetString("SHEETDRAWINGLINEERROR", "Error writing Master Header for drawings or lines for Sheet [{0}]."), this.Name), ex);
					}

					for (int n = 1; n < iCountOfImgsAndLines; n++)
					{
						EscherRecordWriter(n, biffWriter);
					}
				}
			}

			// Record id 574 for the window settings; the length is 10 for V7 and 18 otherwise,
			// which covers the column fields written below only for non-V7.
			biffWriter.Write((ushort)574);

			if(biffVer == BiffVersion.V7)
			{
				biffWriter.Write((ushort)10);
			}
			else
			{
				biffWriter.Write((ushort)18);
			}

			//handle grid lines display
			if (m_bGridLines)
			{
				m_tWindowInfo.Flags |= CellAttributeFlags.ShowGridLines;
			}
			else
			{
				m_tWindowInfo.Flags &= ~CellAttributeFlags.ShowGridLines;
			}

			biffWriter.Write((ushort)m_tWindowInfo.Flags);
			biffWriter.Write(m_tWindowInfo.FirstRow);
			biffWriter.Write(m_tWindowInfo.LastRow);
			biffWriter.Write((uint)m_tWindowInfo.RowOffset);

			if(biffVer != BiffVersion.V7)
			{
				biffWriter.Write(m_tWindowInfo.FirstColumn);
				biffWriter.Write(m_tWindowInfo.LastColumn);
				biffWriter.Write((uint)m_tWindowInfo.ColumnOffset);
			}

			//HYPERLINKS
			WriteHYperlinks(biffWriter, biffVer);

			//write out any merged cell ranges
			if(m_mergedCellsArraysList != null)
				if(m_mergedCellsArraysList.Count > 0)
					m_mergedCellsArraysList.WriteRecords(biffWriter);


			BiffWriterHelper.WriteEof(biffWriter);

		}

		/// <summary>
		/// Writes a record with id 129 and a 2-byte option word. Bits 0x0001, 0x0040, 0x0080 and
		/// 0x0400 are always set, and 0x0100 only when PageSetup.FitToPage is true: the word is
		/// 0x05C1 with fit-to-page and 0x04C1 without.
		/// </summary>
		private void CalcRecordWriter(BinaryWriter biffWriter)
		{
			ushort options = 0;
			options |= 0x0001;
			options |= 0x0040;
			options |= 0x0080;
			if(PageSetup.FitToPage)
				options |= 0x0100; //fFitToPage;

			options |= 0x0400;

			biffWriter.Write((ushort)129);					// sid
			biffWriter.Write((ushort)2);					// cb
			biffWriter.Write(options);						// options
		}

		/// <summary>
		/// cnt indexes images and lines as one list, images first: cnt below images.Count picks an
		/// image, otherwise lines[cnt - images.Count]. Emits an MSODRAWING record with one shape
		/// container (shape, options, anchor, client data), then an OBJ record. Both the shape
		/// number and the object id are cnt+1, continuing the numbering that WriteObjectsHeader
		/// starts at 1.
		/// </summary>
		private void EscherRecordWriter(int cnt, BinaryWriter binWriter)
		{
			PictureObject picture = null;
			// For lines this default is replaced from the list; for images it is left unused.
			ShapeOptions shape = new ShapeOptions();

			int iOptSize;
			if (cnt >= images.Count)
			{
				shape = (ShapeOptions)lines[cnt - images.Count];
				iOptSize = shape.GetOptionsLength();
			}
			else
			{
				picture = (PictureObject)images[cnt];
				iOptSize = picture.GetNameLength();
			}

			int dwValue;
            ushort wValue = 0x00EC;
			binWriter.Write(wValue);	// sid

            // The record payload is the fixed shape overhead plus this object's option bytes.
            wValue = (ushort)(ShapeHelper.ShapeMarkerB + iOptSize);
            binWriter.Write(wValue);    // RecordLength

			RecordHeader header = new RecordHeader();
			header.RecordVersion = 15;
			header.RecordInstance = 0;
			header.RecordType = 0xF004;
			// The container length excludes its own 8-byte header, hence 8 less than the record
			// payload.
			header.RecordLength = (uint)(ShapeHelper.ShapeMarkerB - 8 + iOptSize);
			header.WriteRecordHeader(binWriter);

			ShapeFlagSet flags = new ShapeFlagSet();

			header.RecordVersion = 2;
			if (picture != null) header.RecordInstance = 75;
			else header.RecordInstance = 20;
			header.RecordType = 0xF00A;
			header.RecordLength = 8;
			header.WriteRecordHeader(binWriter);

			// The header word carries the sheet index as instance and the 1-based shape number as
			// version.
			flags.HeaderWord.Instance = (uint)ParentSheets.OwnerBook.GetSheetIndex(this);
			flags.HeaderWord.Version = (ushort)(cnt + 1);
			flags.LockVertices = true;
			flags.LockAdjustHandles = true;
			if (picture == null)
			{
				// For lines only, the drawing type decides the two lock flags through
				// ShapeHelper.StartsRight and StartsBottom.
				flags.LockGrouping = ShapeHelper.StartsRight(shape.Extras.DrawingType);
				flags.LockSelection = ShapeHelper.StartsBottom(shape.Extras.DrawingType);
			}
			flags.WriteFlags(binWriter);

			if (picture != null)
			{
				binWriter.Write(picture.GetNameBytes());
			}
			else
			{
				binWriter.Write(shape.GetOptionsBytes());
			}

			header.RecordVersion = 0;
			header.RecordInstance = 0;
			header.RecordType = 0xF010;
			header.RecordLength = 18;
			header.WriteRecordHeader(binWriter);

			ChildAnchor anchor = new ChildAnchor();
			// The eight anchor slots are filled in the order colL, dxL, rwT, dyT, colR, dxR, rwB,
			// dyB, whatever the slot property names say.
			if (picture != null)
			{
				wValue = ShapeHelper.GetPictureFlags(picture);
				anchor.Left = picture.ShapeInfo.colL;
				anchor.Top = picture.ShapeInfo.dxL;
				anchor.Right = picture.ShapeInfo.rwT;
				anchor.Bottom = picture.ShapeInfo.dyT;
				anchor.Padding1 = picture.ShapeInfo.colR;
				anchor.Padding2 = picture.ShapeInfo.dxR;
				anchor.Padding3 = picture.ShapeInfo.rwB;
				anchor.Padding4 = picture.ShapeInfo.dyB;
			}
			else
			{
				wValue = ShapeHelper.GetLineFlags(shape);
				anchor.Left = shape.Header.colL;
				anchor.Top = shape.Header.dxL;
				anchor.Right = shape.Header.rwT;
				anchor.Bottom = shape.Header.dyT;
				anchor.Padding1 = shape.Header.colR;
				anchor.Padding2 = shape.Header.dxR;
				anchor.Padding3 = shape.Header.rwB;
				anchor.Padding4 = shape.Header.dyB;
			}
			binWriter.Write(wValue);
			anchor.WriteCoordinates(binWriter);

			header.RecordType = 0xF011;
			header.RecordLength = 0;
			header.WriteRecordHeader(binWriter);

			// OBJ record
			wValue = 93;
			binWriter.Write(wValue);
			wValue = 38;
			binWriter.Write(wValue);
			dwValue = 0x00120015;
			binWriter.Write(dwValue);
			if (picture != null)
			{
				wValue = 8;
			}
			else
			{
				wValue = 1;
			}
			binWriter.Write(wValue);
			wValue = (ushort)(cnt + 1);
			binWriter.Write(wValue);
			wValue = 0x6011;
			binWriter.Write(wValue);
			dwValue = 0;
			binWriter.Write(dwValue);
			binWriter.Write(dwValue);
			binWriter.Write(dwValue);
			dwValue = 0x00020007;
			binWriter.Write(dwValue);
			wValue = 0xFFFF;
			binWriter.Write(wValue);
			dwValue = 0x00020008;
			binWriter.Write(dwValue);
			wValue = 0;
			binWriter.Write(wValue);
			dwValue = 0;
			binWriter.Write(dwValue);
		}

		/// <summary>
		/// Non-V8 path for lines. Each line's color index is 8 plus the patched book color stored
		/// in ExtraFlags by AddLine: ExtraFlags 3 with patchColor[3] = 5 gives 13.
		/// </summary>
		private void WriteColors(BiffVersion biffVer, BinaryWriter binWriter, ushort[] patchColor)
		{
            int iLines = lines.Count;
            
			for(int p=0;p<iLines;p++)
			{
				ShapeOptions curline = (ShapeOptions)lines[p];

				curline.Extras.LineColorIndex = (byte)(8 + (byte)patchColor[(int)curline.ExtraFlags]);

				try
				{
					// Lines are numbered after the pictures, which WriteMetafiles numbers from 1.
					curline.WriteShape(biffVer, binWriter, (uint)(images.Count + p + 1));
				}
				catch (Exception ex)
				{
					throw new SpreadBuilderException(string.Format(Localizer.ResourceStrings.GetString("SHEETLINEERROR", "Error writing a line for sheet [{0}] to stream."), this.Name), ex);
				}
			}
        }

		/// <summary>
		/// Non-V8 path for images, numbered 1..images.Count. The fill color comes from
		/// ReservedWordB and the line color from ReservedWordA, the book colors stored by AddImage,
		/// each remapped through patchColor and offset by 8.
		/// </summary>
		private void WriteMetafiles(BiffVersion biffVer, BinaryWriter binWriter, ushort[] patchColor)
		{
            int i = images.Count;

			for(int j=0;j<i;j++)
			{
				PictureObject picture = (PictureObject)images[j];

				picture.BlipInfo.FillColorIndex = (byte)(8 + (byte)patchColor[(int)picture.ReservedWordB]);
				picture.BlipInfo.LineColorIndex = (byte)(8 + (byte)patchColor[(int)picture.ReservedWordA]);

				picture.WriteObjectRecord(biffVer, binWriter, (uint)(j+1), (ushort)(j+1));
			}
		}

		/// <summary>
		/// Records the DBCELL's own stream position for the INDEX patch, then writes id 215, a
		/// length of 4 + 2 bytes per row, the summed row offsets, and each row's offset. A full
		/// block of 32 rows gives length 68 and dyFirstRow 32 × 20 = 640.
		/// </summary>
		private void ROWArrayWriter(BinaryWriter binWriter, BiffVersion biffVer, ArrayList indexPatch, ushort[] rowStreamOffsets, int iRowCountInThisBlock)
		{
			long lOffsetOF_DBCELL = 0;
			lOffsetOF_DBCELL = binWriter.Seek(0, SeekOrigin.Current);

			indexPatch.Add((uint)lOffsetOF_DBCELL);

			ushort rgibRow_size = 0;	//section of DBCELL with all the offsets of each ROW
			int dyRtop = 0;	//dyRtop is the sum of the row offsets of this block

			for(int i=0;i<iRowCountInThisBlock;i++)
			{
				dyRtop += rowStreamOffsets[i];
			}

			binWriter.Write((ushort)215);	// sid
			rgibRow_size = (ushort)(4+2*iRowCountInThisBlock);
			binWriter.Write(rgibRow_size);						//length of data for this block
			binWriter.Write((uint)dyRtop);						//dyFirstRow

			for(int i=0;i<iRowCountInThisBlock;i++)
			{
				binWriter.Write(rowStreamOffsets[i]);		// row offset
			}
		}

		/// <summary>
		/// Returns the record's start position so the caller can seek back and overwrite it. V7
		/// writes the row bounds as ushorts (length 10); other versions write them as uints (length
		/// 14). Then come the two column values and a zero word.
		/// </summary>
		private long DimensionsRecordWriter(BinaryWriter binWriter, BiffVersion biffVer, BiffRangeInfo dim)
		{
			long lOffset = binWriter.Seek(0, SeekOrigin.Current);

			binWriter.Write((ushort)512);

			if (biffVer == BiffVersion.V7)
			{
				binWriter.Write((ushort)10);

				binWriter.Write((ushort)dim.Offset);
				binWriter.Write((ushort)dim.Length);
			}
			else
			{
				binWriter.Write((ushort)14);

				binWriter.Write(dim.Offset);
				binWriter.Write(dim.Length);
			}

			binWriter.Write(dim.RowIndex);
			binWriter.Write(dim.ColumnIndex);
			binWriter.Write((ushort)0x0000);

			return lOffset;
		}

		/// <summary>
		/// Writes all the ColInfo for this sheet applying any format changes needed
		/// </summary>
		private void WriteColInfos(BinaryWriter biffWriter, BiffVersion biffVer, ushort[] iaPatchXFIndex)
		{
            // Column info entries are first gathered into a list by Enumerate, then each writes
            // itself with its XF index remapped.
            ArrayList alColInfos = new ArrayList();
            ColInfos.Enumerate(alColInfos);

            foreach (ColInfo colInfo in alColInfos)
            {
                colInfo.WriteToBiff(biffWriter, biffVer, iaPatchXFIndex);
            }

            alColInfos.Clear();
        }

		/// <summary>
		/// Writes the INDEX header with zeroed reserved fields and the row range, then one zero
		/// uint slot per 32-row block for WriteSheet to fill later. The length is 16 + 4 per block
		/// for V8 and 12 + 4 per block for V7; 70 rows in V8 give 3 blocks and a length of 28.
		/// </summary>
		private void IndexRecordWriter(BinaryWriter binWriter, BiffVersion biffVer)
		{
			ushort rwMic = 0;
			ushort rwMac = 0;

			ushort sizeInt = 4;
			ushort sizeChar = 4;

			if(biffVer == BiffVersion.V7)
			{
				sizeChar = 2;
			}

			ushort iSIZEOF_INDEX_RECORD_OVERHEAD = (ushort)(4 + sizeChar + sizeChar + 4);

			ushort nDefaultNumberOfBlocks = 0;

			// Ceiling of RowCount/32: 32 rows give 1 block, 33 give 2, 0 give 0.
			nDefaultNumberOfBlocks = (ushort)Math.Ceiling((double)((double)BiffRows.RowCount/(double)32));

			if(BiffRows.RowCount != 0)
			{
				iSIZEOF_INDEX_RECORD_OVERHEAD += (ushort)(nDefaultNumberOfBlocks * sizeInt);
			}

			if(BiffRows.RowCount != 0)
			{
				rwMic = (ushort)(BiffRows.FirstRowIndex());
				// rwMac is one past the last row index; rows 4..9 give 4 and 10.
				rwMac = (ushort)(BiffRows.LastRowIndex() + 1);
			}
			else
			{
				rwMic = 0;
				rwMac = 0;
			}

			binWriter.Write((ushort)523);
			binWriter.Write(iSIZEOF_INDEX_RECORD_OVERHEAD);
			binWriter.Write((uint)0);

			// V8 widens the row bounds to uints, matching the sizeChar of 4 used in the length
			// above.
			if (biffVer == BiffVersion.V8)
			{
				binWriter.Write((uint)rwMic);
				binWriter.Write((uint)rwMac);
			}
			else
			{
				binWriter.Write(rwMic);
				binWriter.Write(rwMac);
			}

			binWriter.Write((uint)0);

			// Taken after the header and before the slots, so it points at the first slot.
			this.IndexRecordOffset = (uint)binWriter.Seek(0, SeekOrigin.Current);

			if (BiffRows.RowCount != 0)
			{
				for(int i=0;i<nDefaultNumberOfBlocks;i++)
				{
					binWriter.Write((uint)0);
				}
			}

		}

		private void WriteHYperlinks(BinaryWriter binWriter, BiffVersion fileVersion)
		{
			if(fileVersion == BiffVersion.V7) return;

			// The three link lists are parallel; entry i of each describes the same link.
			int i = 0;
			int iUpper = m_alLinks.Count;
			for(;i < iUpper;i++)
			{
				string s = (string)m_alLinks[i];
				// The record length and the byte count below count the link as UTF-16 bytes, two
				// per character; the terminating null is counted in HyperlinkRecordSize.
				int length = System.Text.Encoding.Unicode.GetByteCount(s);

				binWriter.Write((ushort)440);
				// For the link "abc", length is 6, so the record length is HyperlinkRecordSize + 6
				// and the count field below is 8.
				binWriter.Write((ushort)(BiffWriterHelper.HyperlinkRecordSize + length));
				// First and last row repeat the same value, as do the columns below, so each link
				// covers exactly one cell.
				binWriter.Write((ushort)((int)m_alLinkFirstRows[i]));
				binWriter.Write((ushort)((int)m_alLinkFirstRows[i]));
				binWriter.Write((ushort)((int)m_alLinkFirstColumns[i]));
				binWriter.Write((ushort)((int)m_alLinkFirstColumns[i]));
				binWriter.Write(BiffWriterHelper.HyperlinkGuid);
				binWriter.Write((uint)(length + 2));
				binWriter.Write(System.Text.Encoding.Unicode.GetBytes(s + '\0'));
			}
		}

		#endregion

        #region Internally used SETINDEXEDCELLPROPERTY variations
        /// <summary>
        /// Creates the cell if needed, then asks the owner book for the XF index that has the
        /// property changed, and stores that index on the cell.
        /// </summary>
        internal void SetCellProperty(int iRow, int iCol, CellLockKind propid, short val)
        {
            ushort curIndex;

            CellBase cell = GetCellRecord(iRow, iCol, true);
            if (cell == null)
            {
                curIndex = 0x000F;
            }
            else
            {
                curIndex = (ushort)cell.XfIndex;
            }

            curIndex = _pDDSheets.OwnerBook.SetIndexedXF(curIndex, propid, val);

            cell.XfIndex = curIndex;
        }

        /// <summary>
        /// Reads without creating a cell; a missing cell reports the property of XF index 0x000F.
        /// </summary>
        internal short GetCellProperty(int iRow, int iCol, CellLockKind propid)
        {
            ushort curIndex;
            CellBase cell = GetCellRecord(iRow, iCol, false);

            if (cell == null)
            {
                curIndex = 0x000F;
            }
            else
            {
                curIndex = (ushort)cell.XfIndex;
            }

            return ParentSheets.OwnerBook.GetIndexedXFProp(curIndex, propid);
        }

        /// <summary>
        /// Shared lookup for the getters: the existing cell's XF index, or 0x000F when the cell or
        /// its row is missing. It never creates records.
        /// </summary>
        private ushort CellHimselfXFIndex(int iRow, int iCol)
        {
            ushort curIndex;
            CellBase cell = GetCellRecord(iRow, iCol, false);

            if (cell == null)
            {
                curIndex = 0x000F;
            }
            else
            {
                curIndex = (ushort)cell.XfIndex;
            }

            return curIndex;
        }

        internal XfRecord GetCellFormat(int iRow, int iCol)
        {
            ushort csfIndex = CellHimselfXFIndex(iRow, iCol);

            return ParentSheets.OwnerBook.XFRecords.GetStyle(csfIndex);
        }

        /// <summary>
        /// Compares the requested color with the border's current palette color and returns early
        /// when equal. Otherwise it acquires a palette index, clones the XF, sets only the chosen
        /// border, and stores the index IndexOf gives for the clone. An unlisted border kind
        /// compares against color 0 and leaves the clone unchanged.
        /// </summary>
        internal void SetBorderColor(int row, int col, ColorValue color, BiffRecordKind theBorder)
        {
            CellBase cell = GetCellRecord(row, col, true);
            ushort theIndex = (ushort)cell.XfIndex;

            XfRecord theXF = ParentSheets.OwnerBook.XFRecords.GetStyle(theIndex);

            ColorValue currentColor;
            switch (theBorder)
            {
                case BiffRecordKind.Left:
                    currentColor = ParentSheets.OwnerBook.GetColor(theXF.LeftBorderColor);
                    break;
                case BiffRecordKind.Right:
                    currentColor = ParentSheets.OwnerBook.GetColor(theXF.RightBorderColor);
                    break;
                case BiffRecordKind.Bottom:
                    currentColor = ParentSheets.OwnerBook.GetColor(theXF.BottomBorderColor);
                    break;
                case BiffRecordKind.Top:
                    currentColor = ParentSheets.OwnerBook.GetColor(theXF.TopBorderColor);
                    break;
                case BiffRecordKind.Diagonal:
                    currentColor = ParentSheets.OwnerBook.GetColor(theXF.DiagonalBorderColor);
                    break;
                default:
                    currentColor = ColorValue.FromUInt(0u);
                    break;
            }

            // The early return avoids acquiring palette entries and XF variants when nothing would
            // change.
            if (ColorValue.AreEqual(color, currentColor)) return;


            ushort palIndex = ParentSheets.OwnerBook.AcquirePaletteIndex(color);

            XfRecord theQXF = theXF.Clone();
            switch (theBorder)
            {
                case BiffRecordKind.Left:
                    theQXF.LeftBorderColor = palIndex;
                    break;
                case BiffRecordKind.Right:
                    theQXF.RightBorderColor = palIndex;
                    break;
                case BiffRecordKind.Bottom:
                    theQXF.BottomBorderColor = palIndex;
                    break;
                case BiffRecordKind.Top:
                    theQXF.TopBorderColor = palIndex;
                    break;
                case BiffRecordKind.Diagonal:
                    theQXF.DiagonalBorderColor = palIndex;
                    break;
            }

            cell.XfIndex = ParentSheets.OwnerBook.XFRecords.IndexOf(theQXF);
        }

        /// <summary>
        /// An unlisted border kind reads palette index 0.
        /// </summary>
        internal ColorValue GetBorderColor(int row, int col, BiffRecordKind theBorder)
        {
            ushort csfIndex = CellHimselfXFIndex(row, col);
            XfRecord style = ParentSheets.OwnerBook.XFRecords.GetStyle(csfIndex);

            ushort colIndex;
            switch (theBorder)
            {
                case BiffRecordKind.Left:
                    colIndex = style.LeftBorderColor;
                    break;
                case BiffRecordKind.Right:
                    colIndex = style.RightBorderColor;
                    break;
                case BiffRecordKind.Bottom:
                    colIndex = style.BottomBorderColor;
                    break;
                case BiffRecordKind.Top:
                    colIndex = style.TopBorderColor;
                    break;
                case BiffRecordKind.Diagonal:
                    colIndex = style.DiagonalBorderColor;
                    break;
                default:
                    colIndex = 0;
                    break;
            }

            ColorValue theColor = ParentSheets.OwnerBook.GetColor(colIndex);

            return theColor;
        }


        /// <summary>
        /// Accepts styles 0..3 only. When the style is unchanged it returns before cloning;
        /// otherwise the cell moves to the XF index of a clone carrying the new low style byte.
        /// </summary>
        internal void SetDiagonalBorderStyle(int row, int col, Style.BorderDiagonalStyles val)
        {
            if ((byte)val < 0 || (byte)val > 3)
                throw new ArgumentOutOfRangeException("val", val, Localizer.ResourceStrings.GetString("BORDERDIAGONALVALUERANGE", "BorderDiagonalStyle must be 0-3."));

            CellBase cell = GetCellRecord(row, col, true);

            ushort theIndex = (ushort)cell.XfIndex;
            XfRecord theXF = ParentSheets.OwnerBook.XFRecords.GetStyle(theIndex);

            if ((byte)val == theXF.DiagonalBorderStyleLow)
                return;

            XfRecord theQXF = theXF.Clone();
            theQXF.DiagonalBorderStyleLow = (byte)val;
            cell.XfIndex = ParentSheets.OwnerBook.XFRecords.IndexOf(theQXF);
        }

        internal Style.BorderDiagonalStyles GetDiagonalBorderStyle(int row, int col)
        {
            XfRecord theXF = ParentSheets.OwnerBook.XFRecords.GetStyle(CellHimselfXFIndex(row, col));

            return (Style.BorderDiagonalStyles)(byte)theXF.DiagonalBorderStyleLow;
        }

        /// <summary>
        /// Creates the cell if needed; the owner book returns the XF index with the new foreground
        /// color.
        /// </summary>
        internal void SetPatternColor(int row, int col, System.Drawing.Color netColor)
        {
            CellBase cell = GetCellRecord(row, col, true);
            cell.XfIndex = ParentSheets.OwnerBook.SetXFForegroundColor((ushort)cell.XfIndex, netColor);
        }

        internal Color GetPatternColor(int row, int col)
        {
            Color color;
            ushort theIndex = CellHimselfXFIndex(row, col);

            color = ParentSheets.OwnerBook.GetXFForegroundColor(theIndex);
            return color;
        }

        /// <summary>
        /// The font color goes through the book's SetXFBackgroundColor, and GetFontColor reads it
        /// back with GetXFBackgroundColor, so the pair stays symmetric.
        /// </summary>
        internal void SetFontColor(int row, int col, Color netColor)
        {
            CellBase cell = GetCellRecord(row, col, true);

            ColorValue theColor = ColorValue.FromColor(netColor);

            ushort ixfe = (ushort)cell.XfIndex;
            ixfe = ParentSheets.OwnerBook.SetXFBackgroundColor(ixfe, theColor);

            cell.XfIndex = ixfe;

        }

        internal Color GetFontColor(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFBackgroundColor(curIndex);

        }

        internal void SetFontName(int row, int col, System.String val)
        {
            CellBase cell = GetCellRecord(row, col, true);

            ushort curIndex = (ushort)cell.XfIndex;

            curIndex = ParentSheets.OwnerBook.SetXFIndexFontName(curIndex, val);

            cell.XfIndex = curIndex;
        }

        internal String GetFontName(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFIndexFontName(curIndex);
        }

        internal void SetBold(int row, int col, bool flag)
        {
            CellBase cell = GetCellRecord(row, col, true);
            ushort curIndex = (ushort)cell.XfIndex;

            curIndex = ParentSheets.OwnerBook.SetXFIndexBold(curIndex, flag);

            cell.XfIndex = curIndex;
        }

        internal bool GetBold(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFIndexBold(curIndex);
        }

        internal void SetItalic(int row, int col, bool flag)
        {
            CellBase cell = GetCellRecord(row, col, true);
            ushort curIndex = (ushort)cell.XfIndex;

            curIndex = ParentSheets.OwnerBook.SetXFIndexItalic(curIndex, flag);

            cell.XfIndex = curIndex;
        }

        internal bool GetItalic(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFIndexItalic(curIndex);
        }

        /// <summary>
        /// When adjustRowHeight is set and bit 0x0040 of the row flags is clear, the row height is
        /// raised to the font height but never lowered. This is the same bit SetRowVisible sets to
        /// hide a row.
        /// </summary>
        internal void SetFontSize(int row, int col, double val, bool adjustRowHeight)
        {
            CellBase cell = GetCellRecord(row, col, true);

            BiffRow bRow;
            int prevRowHeight;

            if (adjustRowHeight)
            {
                bRow = BiffRows[row, true];

                if ((bRow.Flags & 0x0040) == 0) // if height is auto-fit
                {
                    // Dividing by 0.05 converts points to twentieths: 12 points gives 240, and
                    // 10.52 truncates to 210. A row at 255 stays 255 for size 12 but becomes 400
                    // for size 20.
                    prevRowHeight = (int)(val / 0.05);

                    if (prevRowHeight > bRow.Height) bRow.Height = (short)prevRowHeight;

                }
            }

            ushort curIndex = (ushort)(cell.XfIndex);

            curIndex = ParentSheets.OwnerBook.SetXFIndexFontSize(curIndex, val);

            cell.XfIndex = curIndex;
        }

        internal double GetFontSize(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFIndexFontSize(curIndex);
        }

        internal void SetUnderline(int row, int col, FontUnderlineStyles style)
        {
            CellBase cell = GetCellRecord(row, col, true);

            ushort curIndex = (ushort)cell.XfIndex;

            curIndex = ParentSheets.OwnerBook.SetXFIndexUnderline(curIndex, style);

            cell.XfIndex = curIndex;
        }

        internal FontUnderlineStyles GetUnderline(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFIndexUnderline(curIndex);
        }

        /// <summary>
        /// Rejects null and formats over 255 characters; exactly 255 passes. An unchanged format,
        /// by culture-aware CompareTo, returns early. Otherwise the format table supplies an index
        /// for the string, and the cell gets the XF index of a clone carrying it.
        /// </summary>
        internal void SetNumberFormat(int row, int col, string sFormat)
        {
            if (sFormat == null)
                throw new ArgumentNullException("sFormat", Localizer.ResourceStrings.GetString("SFORMATCANNOTBENULL", "Argument sFormat cannot be null."));
            if (sFormat.Length > 255)
                throw new ArgumentException(Localizer.ResourceStrings.GetString("SFORMATRANGE", "Format string too long. Must be less than 255 characters."), "sFormat");

            CellBase cell = GetCellRecord(row, col, true);

            ushort curIndex = (ushort)cell.XfIndex;

            XfRecord style = ParentSheets.OwnerBook.XFRecords.GetStyle(curIndex);
            string currentFormat = ParentSheets.OwnerBook.formatTable.GetFormat(style.FormatIndex);

            if (sFormat.CompareTo(currentFormat) == 0) return;

            ushort index = ParentSheets.OwnerBook.formatTable.GetFormatIndex(sFormat);
            XfRecord theXF = style.Clone();
            theXF.FormatIndex = index;
            cell.XfIndex = ParentSheets.OwnerBook.XFRecords.IndexOf(theXF);
        }

        internal String GetNumberFormat(int row, int col)
        {
            XfRecord theXF = ParentSheets.OwnerBook.XFRecords.GetStyle(CellHimselfXFIndex(row, col));

            return ParentSheets.OwnerBook.formatTable.GetFormat(theXF.FormatIndex);
        }

        /// <summary>
        /// Same clone-and-reindex pattern as the other setters, with an early return when the wrap
        /// flag already matches.
        /// </summary>
        internal void SetWrapText(int row, int col, bool val)
        {
            CellBase cell = GetCellRecord(row, col, true);

            ushort curIndex = (ushort)cell.XfIndex;
            XfRecord curXF = ParentSheets.OwnerBook.XFRecords.GetStyle(curIndex);

            if (val == curXF.WrapText) return;

            XfRecord newXF = curXF.Clone();
            newXF.WrapText = val;

            cell.XfIndex = ParentSheets.OwnerBook.XFRecords.IndexOf(newXF);
        }

        /// <summary>
        /// A match found by FindHyperlink leaves m_iCurLink at the matching position, and the
        /// replacement relies on that. New links append to all three parallel lists, keeping them
        /// aligned.
        /// </summary>
        internal void AddHyperlink(int row, int col, string sLink)
        {
            try
            {
                if (FindHyperlink(row, col) != null)
                {
                    //reset value
                    m_alLinks[m_iCurLink] = sLink;
                }
                else
                {
                    m_alLinkFirstRows.Add(row);
                    m_alLinkFirstColumns.Add(col);
                    m_alLinks.Add(sLink);
                }
            }
            catch (Exception ex)
            {
                int ilen = m_alLinks.Count;
                m_alLinkFirstColumns.Capacity = ilen;
                m_alLinkFirstRows.Capacity = ilen;
                throw ex;
            }
        }

        /// <summary>
        /// Linear search over the parallel lists for an exact row and column match. As a side
        /// effect it sets m_iCurLink to the match, which AddHyperlink uses.
        /// </summary>
        internal String FindHyperlink(int row, int col)
        {
            int i = m_alLinks.Count;
            for (int j = 0; j < i; j++)
            {
                if (row == (int)(m_alLinkFirstRows[j]))
                {
                    if (col == (int)(m_alLinkFirstColumns[j]))
                    {
                        m_iCurLink = j;
                        return (string)m_alLinks[j];
                    }
                }
            }

            return null;
        }

        internal bool GetWrapText(int row, int col)
        {
            XfRecord theXF = ParentSheets.OwnerBook.XFRecords.GetStyle(CellHimselfXFIndex(row, col));

            return theXF.WrapText;
        }

        #endregion

        //PAGE BREAKS

        #region ADD PAGE BREAKS
        public void AddHorizontalPageBreak(short row, short columnstart, short columnend)
        {
            // Page breaks are only stored here; WriteBiff writes the horizontal list before the
            // vertical one.
            m_pageBreaksHorizontal.AddPageBreak(row, columnstart, columnend);
        }

        public void AddVerticalPageBreak(short col, short rowstart, short rowend)
        {
            m_pageBreaksVertical.AddPageBreak(col, rowstart, rowend);
        }
        #endregion END PAGE BREAKS

        /// <summary>
        /// Resets column info, rows and cells, lines, window settings and page breaks. Images,
        /// hyperlinks, merge areas, the name, the page setup and DisplayGridLines are left as they
        /// are.
        /// </summary>
        public void Clear()
        {
            //Clear the Columns
            m_pColInfos.Clear();

            //Clears the rows and cells
            BiffRows.ClearRows();

            //clear lines
            SHEETINIT_LINES();

            //Reset the worksheet settings
            InitQuickDefaultVariables();

            //clear page breaks
            m_pageBreaksHorizontal.ClearPageBreaks();
            m_pageBreaksVertical.ClearPageBreaks();

        }

        /// <summary>
        /// Active is set but Selected is not, so a fresh sheet reads as unselected through
        /// Selected.
        /// </summary>
        private void InitQuickDefaultVariables()
        {
            m_tWindowInfo.Flags = CellAttributeFlags.ShowGridLines | CellAttributeFlags.ShowHeaders | CellAttributeFlags.ShowZeros
                | CellAttributeFlags.DefaultGridColor | CellAttributeFlags.ShowOutline | CellAttributeFlags.Active; //Defaults
            m_tWindowInfo.FirstRow = 0;
            m_tWindowInfo.LastRow = 0;
            m_tWindowInfo.RowOffset = 64;
            m_tWindowInfo.FirstColumn = 0;
            m_tWindowInfo.LastColumn = 0;
            m_tWindowInfo.ColumnOffset = 0;
        }

        private void SHEETINIT_LINES()
        {
            lines.Clear();
        }

        #region Escher-Related
        /// <summary>
        /// Creates the row if needed before storing the height, then calls MicrosoftArchaic on it.
        /// </summary>
        internal void SetRowHeight(int row, short height)
        {
            BiffRow theRow = BiffRows[row, true];
            theRow.Height = height;
            theRow.MicrosoftArchaic();
        }

        /// <summary>
        /// A missing row reports 255 and is not created.
        /// </summary>
        internal short GetRowHeight(int row)
        {
            BiffRow theRow = BiffRows[row, false];

            if (theRow == null) return 255;

            return theRow.Height;
        }

        /// <summary>
        /// true clears bit 0x40 with mask 0xBF, and false sets it; IsRowVisible tests the same bit.
        /// </summary>
        internal void SetRowVisible(int row, bool flag)
        {
            BiffRow theRow = BiffRows[row, true];

            if (flag)
            {
                theRow.Flags &= 0xBF;
            }
            else
            {
                theRow.Flags |= (0x0040);
            }

        }

        /// <summary>
        /// A row with no record counts as visible.
        /// </summary>
        internal bool IsRowVisible(int row)
        {
            BiffRow theRow = BiffRows[row, false];

            if (theRow == null)
                return true;

            return (0 == (theRow.Flags & (0x0040)));
        }
        #endregion

        /// <summary>
        /// No range check here; a new DDRow wrapper is returned on each call.
        /// </summary>
        public DDRow Rows(int iRow)
        {
            return new DDRow(this, iRow);
        }

        #region  Image handling

        /// <summary>
        /// Builds a picture object and appends it to images, which fixes its shape number at write
        /// time. colR equal to colL and rwB equal to rwT both pass the checks. Line and fill colors
        /// are acquired into the book palette only when used, and stored in ReservedWordA and
        /// ReservedWordB for the writers to remap through patchColor.
        /// </summary>
        public void AddImage(Image img, ImageInfo imageOptions, Color lineColor,
                                Color backColor, short colL, short dxL, short rwT, short dyT,
                                short colR, short dxR, short rwB, short dyB, string hyperlink)
        {

            if (colR < colL)
                throw new SpreadBuilderException(Localizer.ResourceStrings.GetString("IMAGE1", "Image: Right column specified is either the same as or to the left of the left column specified!"));
            if (rwB < rwT)
                throw new SpreadBuilderException(Localizer.ResourceStrings.GetString("IMAGE2", "Image: Top row specified is either the same as or above the top row specified!"));

            PictureObject image = null;

            // Metafiles are kept as EMF; every other image type is stored as PNG.
            if (img is System.Drawing.Imaging.Metafile)
            {
                image = new PictureObject(img, PictureKind.Emf);
            }
            else
            {
                image = new PictureObject(img, PictureKind.Png);
            }

            if (imageOptions.LineStyle != ImageLineStyle.lsNone)
            {
                image.ReservedWordA = ParentSheets.OwnerBook.AcquireColor(ColorValue.FromColor(lineColor));
            }
            else
            {
                image.ReservedWordA = 0;
            }

            if (imageOptions.FillPattern)
            {
                image.ReservedWordB = ParentSheets.OwnerBook.AcquireColor(ColorValue.FromColor(backColor));
            }
            else
            {
                image.ReservedWordB = 0;
            }

            // PictureName carries the hyperlink, or an empty string when none is given.
            if (hyperlink != null && hyperlink.Length > 0)
            {
                image.PictureName = hyperlink;
            }
            else
            {
                image.PictureName = "";
            }

            image.ShapeInfo.Anchor.MoveWithCells = imageOptions.MoveWithCells;
            image.ShapeInfo.Anchor.SizeWithCells = imageOptions.AutoSize;

            image.BlipInfo.FilledImage = imageOptions.FillPattern ? (byte)1 : (byte)0;
            image.BlipInfo.AutoFill = imageOptions.AutoFill ? (byte)1 : (byte)0;
            // No line style is encoded as 0xFF; other styles keep their enum value.
            if (ImageLineStyle.lsNone == imageOptions.LineStyle)
            {
                image.BlipInfo.LineStyle = 0xFF;
            }
            else
            {
                image.BlipInfo.LineStyle = (byte)imageOptions.LineStyle;
            }
            image.BlipInfo.LineWeight = (byte)imageOptions.LineWeight;

            image.ShapeInfo.colL = (ushort)colL;
            image.ShapeInfo.dxL = (ushort)dxL;
            image.ShapeInfo.rwT = (ushort)rwT;
            image.ShapeInfo.dyT = (ushort)dyT;
            image.ShapeInfo.colR = (ushort)colR;
            image.ShapeInfo.dxR = (ushort)dxR;
            image.ShapeInfo.rwB = (ushort)rwB;
            image.ShapeInfo.dyB = (ushort)dyB;

            // BackColor receives lineColor and ForeColor receives backColor.
            image.BackColor = ColorValue.FromColor(lineColor);
            image.ForeColor = ColorValue.FromColor(backColor);

            image.ReservedIntA = (byte)imageOptions.LineWeight;
            image.ReservedIntB = (byte)imageOptions.LineStyle;

            images.Add(image);

        }


        #endregion

        #region Line handling

        /// <summary>
        /// Builds a line shape and appends it to lines; it is added before being filled, and the
        /// list holds the same object. The Weight value feeds both Rotation and, clamped by
        /// CalcWeight, Extras.Weight. ExtraFlags keeps the book color index that WriteColors remaps
        /// through patchColor.
        /// </summary>
        public void AddLine(LineInfo li)
        {
            ShapeOptions drawingObj = new ShapeOptions();
            lines.Add(drawingObj);

            drawingObj.Header.colL = (ushort)li.colL;
            drawingObj.Header.dxL = (ushort)li.dxL;
            drawingObj.Header.rwT = (ushort)li.rwT;
            drawingObj.Header.dyT = (ushort)li.dyT;
            drawingObj.Header.colR = (ushort)li.colR;
            drawingObj.Header.dxR = (ushort)li.dxR;
            drawingObj.Header.rwB = (ushort)li.rwB;
            drawingObj.Header.dyB = (ushort)li.dyB;

            drawingObj.Extras.DrawingType = (byte)li.iQu;

            drawingObj.Rotation = li.Weight;

            drawingObj.Extras.Weight = (byte)CalcWeight(li.Weight);
            drawingObj.Extras.Style = (byte)li.Style;
            if (li.Style == LineStyles.OldTransparent)
            {
                drawingObj.Extras.Style = 0xFF;
            }

            drawingObj.LineStyle = (int)li.Style;

            ColorValue clr = ColorValue.FromColor(li.Color);

            drawingObj.LineColor = clr;

            drawingObj.ExtraFlags = ParentSheets.OwnerBook.AcquireColor(clr);
            drawingObj.Extras.WeightAuto = li.fAuto ? (byte)1 : (byte)0;

            // NoMoveNoSize pins the line, MoveSize sizes it with cells but does not move it, and
            // every other move type moves it with cells without sizing.
            switch (li.MoveType)
            {
                case SBFloatingMoveType.NoMoveNoSize:
                    drawingObj.Header.Anchor.MoveWithCells = false;
                    drawingObj.Header.Anchor.SizeWithCells = false;
                    break;
                case SBFloatingMoveType.MoveSize:
                    drawingObj.Header.Anchor.MoveWithCells = false;
                    drawingObj.Header.Anchor.SizeWithCells = true;
                    break;
                default:
                    drawingObj.Header.Anchor.MoveWithCells = true;
                    drawingObj.Header.Anchor.SizeWithCells = false;
                    break;
            }

            // The low attribute bits come from the start and end styles. With no start arrow the
            // value is 0. With start AH_ARROWHEADS it is 1, or 3 when the end matches. With any
            // other start style it is 2, or 4 when the end matches.
            byte attr1 = 0x00;

            if (LineArrowHeadStyles.AH_NONE != li.StartAHStyle)
                attr1 = 0x02;

            if (LineArrowHeadStyles.AH_ARROWHEADS == li.StartAHStyle)
                attr1 = 0x01;

            if ((li.StartAHStyle != LineArrowHeadStyles.AH_NONE) &&
                 li.StartAHStyle == li.EndAHStyle)
                attr1 += 0x02;

            if (li.StartAHStyle != LineArrowHeadStyles.AH_NONE)
            {
                drawingObj.ArrowStyle.StartEnabled = true;
            }
            drawingObj.ArrowStyle.StartStyle = (byte)li.StartAHStyle;

            if (li.EndAHStyle != LineArrowHeadStyles.AH_NONE)
            {
                drawingObj.ArrowStyle.EndEnabled = true;
            }
            drawingObj.ArrowStyle.EndStyle = (byte)li.EndAHStyle;

            drawingObj.Extras.Attributes = attr1;
            drawingObj.ArrowStyle.StartWidth = (byte)li.StartAHWidth;
            drawingObj.ArrowStyle.EndWidth = (byte)li.EndAHWidth;
            // Only the start arrow's width (bits 4 up) and length (bits 8 up) go into Attributes;
            // width 1 and length 2 add 0x10 and 0x200.
            drawingObj.Extras.Attributes |= (ushort)(((int)li.StartAHWidth) << 4);
            drawingObj.ArrowStyle.StartLength = (byte)li.StartAHLength;
            drawingObj.ArrowStyle.EndLength = (byte)li.EndAHLength;
            drawingObj.Extras.Attributes |= (ushort)(((int)li.StartAHLength) << 8);
        }

        /// <summary>
        /// Images plus lines; WriteBiff emits V8 drawing records only when this is nonzero.
        /// </summary>
        internal int GetObjectCount()
        {
            return images.Count + lines.Count;
        }

        /// <summary>
        /// First prepares option data for every image (name record keyed by its book blob index +
        /// 1) and every line (BuildOptions), summing their sizes. This must happen before
        /// EscherRecordWriter reads those bytes. It then writes the drawing container, the group,
        /// and the first object's shape and OBJ record. At least one object must exist, since
        /// lines[0] is read when there are no images.
        /// </summary>
        internal void WriteObjectsHeader(BinaryWriter binWriter)
        {
            PictureObject picture;
            ShapeOptions shape = new ShapeOptions();
            int iShapeCount;
            int iOptSize = 0;
            int n;
            int count = images.Count;
            byte[] blipBytes;

            for (n = 0; n < count; n++)
            {
                picture = (PictureObject)images[n];
                blipBytes = picture.GetHashedBytes();
                try
                {
                    picture.WriteNameRecord((uint)(ParentSheets.OwnerBook.imageCollection.FindBlobIndex(blipBytes) + 1));
                }
                catch (Exception ex)
                {
                    throw new SpreadBuilderException(string.Format(Localizer.ResourceStrings.GetString("MSOFBTOPTDATA", "Exception encountered writing out msofbtOPT data for a metafile on sheet [{0}]."), this.Name), ex);
                }
                iOptSize += picture.GetNameLength();
            }

            count = lines.Count;
            for (n = 0; n < count; n++)
            {
                shape = (ShapeOptions)lines[n];
                try
                {
                    shape.BuildOptions();
                }
                catch (Exception ex)
                {
                    throw new SpreadBuilderException(string.Format(Localizer.ResourceStrings.GetString("MSOFBTOPTDATA", "Exception encountered writing out msofbtOPT data for a metafile on sheet [{0}]."), this.Name), ex);
                }
                iOptSize += shape.GetOptionsLength();
            }

            int iSize;
            if (images.Count != 0)
            {
                picture = (PictureObject)images[0];
                iSize = picture.GetNameLength();
            }
            else
            {
                shape = (ShapeOptions)lines[0];
                iSize = shape.GetOptionsLength();
                picture = null;
            }

            //MSODRAWING record
            BiffFunctionIds recordId = BiffFunctionIds.MsoDrawing;
            binWriter.Write((ushort)recordId);
            binWriter.Write((ushort)(ShapeHelper.ShapeMarkerA + iSize));

            //drawing container
            RecordHeader header = new RecordHeader();
            header.RecordVersion = 15;
            header.RecordInstance = 0;
            header.RecordType = 0xF002;
            // The drawing container spans this MSODRAWING payload and every later one, minus its
            // own 8-byte header. The first object's container sits inside ShapeMarkerA, and each
            // other object adds ShapeMarkerB; 3 objects add 2 × ShapeMarkerB.
            int iContainerLength = ShapeHelper.ShapeMarkerA - 8 + iOptSize + ShapeHelper.ShapeMarkerB * (lines.Count + images.Count - 1);
            header.RecordLength = (uint)iContainerLength;
            header.WriteRecordHeader(binWriter);

            //drawing record
            header.RecordVersion = 0;
            header.RecordInstance = (ushort)ParentSheets.OwnerBook.GetSheetIndex(this);
            header.RecordType = 0xF008;
            header.RecordLength = 8;
            header.WriteRecordHeader(binWriter);

            // One more than the object count, to include the group shape.
            iShapeCount = GetObjectCount() + 1;
            binWriter.Write(iShapeCount);

            RecordHeaderWord word = new RecordHeaderWord();
            word.Instance = header.RecordInstance;
            word.Version = (ushort)GetObjectCount();
            word.WriteWord(binWriter);

            //group container
            header.RecordVersion = 15;
            header.RecordInstance = 0;
            header.RecordType = 0xF003;
            // Within the container, the 16-byte drawing record and the group container's own
            // 8-byte header come first, so the group body is 24 bytes shorter.
            header.RecordLength = (uint)(iContainerLength - 24);
            header.WriteRecordHeader(binWriter);

            //shape container of the group
            header.RecordType = 0xF004;
            header.RecordLength = 40;
            header.WriteRecordHeader(binWriter);

            //group bounds
            header.RecordVersion = 1;
            header.RecordType = 0xF009;
            header.RecordLength = 16;
            header.WriteRecordHeader(binWriter);

            // A default Rectangle, so all four group bounds are written as zero.
            Rectangle groupBounds = new Rectangle();
            binWriter.Write(groupBounds.Left);
            binWriter.Write(groupBounds.Top);
            binWriter.Write(groupBounds.Right);
            binWriter.Write(groupBounds.Bottom);

            //group shape
            header.RecordVersion = 2;
            header.RecordType = 0xF00A;
            header.RecordLength = 8;
            header.WriteRecordHeader(binWriter);

            word.Version = 0;
            word.WriteWord(binWriter);

            binWriter.Write(new byte[] { 5, 0, 0, 0 });

            //first shape container
            header.RecordVersion = 15;
            header.RecordInstance = 0;
            header.RecordType = 0xF004;
            header.RecordLength = (uint)(ShapeHelper.ShapeMarkerB - 8 + iSize);
            header.WriteRecordHeader(binWriter);

            header.RecordVersion = 2;
            if (picture != null) header.RecordInstance = 75;
            else header.RecordInstance = 20;
            header.RecordType = 0xF00A;
            header.RecordLength = 8;
            header.WriteRecordHeader(binWriter);

            ShapeFlagSet flags = new ShapeFlagSet();
            flags.HeaderWord.Instance = word.Instance;
            // The first object is shape 1; EscherRecordWriter continues with 2 onward.
            flags.HeaderWord.Version = 1;
            flags.LockVertices = true;
            flags.LockAdjustHandles = true;
            if (picture == null)
            {
                flags.LockGrouping = ShapeHelper.StartsRight(shape.Extras.DrawingType);
                flags.LockSelection = ShapeHelper.StartsBottom(shape.Extras.DrawingType);
            }
            flags.WriteFlags(binWriter);

            if (picture != null)
            {
                binWriter.Write(picture.GetNameBytes());
            }
            else
            {
                binWriter.Write(shape.GetOptionsBytes());
            }

            //client anchor
            header.RecordVersion = 0;
            header.RecordInstance = 0;
            header.RecordType = 0xF010;
            header.RecordLength = 18;
            header.WriteRecordHeader(binWriter);

            ushort wValue;
            int dwValue;
            ChildAnchor anchor = new ChildAnchor();
            if (picture != null)
            {
                wValue = ShapeHelper.GetPictureFlags(picture);
                anchor.Left = picture.ShapeInfo.colL;
                anchor.Top = picture.ShapeInfo.dxL;
                anchor.Right = picture.ShapeInfo.rwT;
                anchor.Bottom = picture.ShapeInfo.dyT;
                anchor.Padding1 = picture.ShapeInfo.colR;
                anchor.Padding2 = picture.ShapeInfo.dxR;
                anchor.Padding3 = picture.ShapeInfo.rwB;
                anchor.Padding4 = picture.ShapeInfo.dyB;
            }
            else
            {
                wValue = ShapeHelper.GetLineFlags(shape);
                anchor.Left = shape.Header.colL;
                anchor.Top = shape.Header.dxL;
                anchor.Right = shape.Header.rwT;
                anchor.Bottom = shape.Header.dyT;
                anchor.Padding1 = shape.Header.colR;
                anchor.Padding2 = shape.Header.dxR;
                anchor.Padding3 = shape.Header.rwB;
                anchor.Padding4 = shape.Header.dyB;
            }
            binWriter.Write(wValue);
            anchor.WriteCoordinates(binWriter);

            //client data
            header.RecordType = 0xF011;
            header.RecordLength = 0;
            header.WriteRecordHeader(binWriter);

            //OBJ record
            recordId = BiffFunctionIds.Obj;
            binWriter.Write((ushort)recordId);
            binWriter.Write((ushort)38);
            dwValue = 0x00120015;
            binWriter.Write(dwValue);
            if (picture != null)
            {
                wValue = 8;
            }
            else
            {
                wValue = 1;
            }
            binWriter.Write(wValue);
            // Object id 1, matching the shape number above.
            wValue = 1;
            binWriter.Write(wValue);
            wValue = 0x6011;
            binWriter.Write(wValue);
            dwValue = 0;
            binWriter.Write(dwValue);
            binWriter.Write(dwValue);
            binWriter.Write(dwValue);
            dwValue = 0x00020007;
            binWriter.Write(dwValue);
            wValue = 0xFFFF;
            binWriter.Write(wValue);
            dwValue = 0x00020008;
            binWriter.Write(dwValue);
            wValue = 0;
            binWriter.Write(wValue);
            dwValue = 0;
            binWriter.Write(dwValue);
        }

        /// <summary>
        /// Clamps a point weight to 0..3: 5 gives 3, 2 gives 2, and 0 or negative gives 0.
        /// </summary>
        private int CalcWeight(int points)
        {
            if (points >= 3)
                return 3;
            if (points >= 2)
                return 2;
            if (points >= 1)
                return 1;
            return 0;
        }

        #endregion Escher Writer

        /// <summary>
        /// Creates the merge list on first use. The end index is the start plus the count, and
        /// WriteMergedCellRanges treats it as inclusive, so row 2 with a count of 1 spans rows 2..3
        /// and a count of 0 spans the start row only.
        /// </summary>
        internal void MergeCells(short row, short column, short numberOfRowsToMerge, short numberOfColumnsToMerge)
        {
            if (m_mergedCellsArraysList == null)
                m_mergedCellsArraysList = new MergeAreaCollection();

	        short nRow = row;
            short nCol = column;

	        short nRowTo   = (short)(nRow + numberOfRowsToMerge);
            short nColTo   = (short)(nCol + numberOfColumnsToMerge);

	        m_mergedCellsArraysList.Add(nRow, nRowTo, nCol, nColTo);
        }

		/// <summary>
		/// Linear scan; true if any stored area contains the cell.
		/// </summary>
		public bool IsMerged(int row, int column)
		{
			if(m_mergedCellsArraysList == null)
				return false;

			int count = m_mergedCellsArraysList.Count;
			if(count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					if (m_mergedCellsArraysList[i].ContainsCell(row, column))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Removes only the first area that contains the cell, then stops.
		/// </summary>
		public void UnMergeCells(int row, int column)
		{
			if(m_mergedCellsArraysList == null)
				return;

			int count = m_mergedCellsArraysList.Count;
			if(count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					if (m_mergedCellsArraysList[i].ContainsCell(row, column))
					{
                        m_mergedCellsArraysList.RemoveAt(i);
						return;
					}
				}
			}
		}

        /// <summary>
        /// Creates the cell if needed; the owner book supplies the XF index with the shrink flag
        /// set or cleared.
        /// </summary>
        internal void SetShrinkToFit(int row, int col, bool flag)
        {
            CellBase cell = GetCellRecord(row, col, true);
            ushort curIndex = (ushort)cell.XfIndex;

            curIndex = ParentSheets.OwnerBook.SetXFShrinkToFit(curIndex, flag);

            cell.XfIndex = curIndex;
        }

        internal bool GetShrinkToFit(int row, int col)
        {
            ushort curIndex = CellHimselfXFIndex(row, col);

            return ParentSheets.OwnerBook.GetXFShrinkToFit(curIndex);
        }

        #region Private members
        DDSheets _pDDSheets;
        ColInfoCollection m_pColInfos = new ColInfoCollection();
        RowCollection m_pRows;
        String m_sSheetName = "";
        Printing.PageSetup m_pageSetup = new Printing.PageSetup();
        PageBreakList m_pageBreaksHorizontal = new PageBreakList();
        PageBreakList m_pageBreaksVertical = new PageBreakList();

        //MergedCells related
        MergeAreaCollection m_mergedCellsArraysList = null;

        bool m_bGridLines = true;
        /// <summary>
        /// Only assigned here, so WriteSheet always patches the INDEX slots.
        /// </summary>
        bool m_bCreateIndexes = true;

        private ArrayList m_alLinkFirstRows = new ArrayList();		//Rows indices of any cells containing links
        private ArrayList m_alLinkFirstColumns = new ArrayList();	    //Columns indices of any cells containing links
        private ArrayList m_alLinks = new ArrayList();				//Links contained in cells
        /// <summary>
        /// Position set by FindHyperlink and read by AddHyperlink to replace an existing link.
        /// </summary>
        private int m_iCurLink;

        /// <summary>
        /// Images come first and lines after in the shape numbering used by every drawing writer,
        /// so list order determines the ids.
        /// </summary>
        internal ArrayList lines = new ArrayList();
        internal ArrayList images = new ArrayList();

        int m_iBoundSheetOffset = 0;

        uint m_nSheetOffset = 0;

        uint m_nIndexRecordOffset = 0;

        long m_lDimensionsRecordOffset = 0;

        /// <summary>
        /// Window flags and scroll settings, seeded by InitQuickDefaultVariables and written near
        /// the end of WriteBiff.
        /// </summary>
        CellRangeInfo m_tWindowInfo;

        #endregion Private members

        #region Constants
        /// <summary>
        /// Inclusive upper bounds checked by Cell.
        /// </summary>
        private const int MaxRow = 65535;
        private const int MaxColumn = 255;
        internal static readonly int MaxRowLimit = 65535;	//same as ROWMASK
        internal static readonly int MaxColumnLimit = 255;	//COLMASK;
        #endregion
    }
}
