/*
 * Exports a report document to an Excel workbook by turning each page's positioned items into a
 * grid of rows and columns. Export checks its arguments, fills a SpreadBuilder workbook through
 * FillWorkbookFromReport, then saves it as BIFF8 or BIFF7 depending on FileFormat. Each page is
 * converted to layout elements, and AssignRowsColumns keys distinct top and bottom edges into rows
 * and left and right edges into columns. Clean then sizes and prunes the columns, and
 * FillSheetFromLayoutPage sizes rows, merges or pads them and renders cells with spans. In
 * MultiSheet mode each page gets its own sheet and columns; otherwise all pages share one sheet
 * and one column set, stacked down the sheet.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using DataDynamics.ActiveReports.Export.Html;
using p = DataDynamics.SpreadBuilder;
using DebugLog = App.Diagnostics.TraceLog;
using Layout;
using PageRanges;
using CanvasIteration;
namespace DataDynamics.ActiveReports.Export.Xls 
{
	// 007's DataDynamics.ActiveReports.Export has page items under the same names; the Excel export uses 017's.
	using PageItemCollection = Layout.PageItemCollection;
	using TopLeftComparer = Layout.TopLeftComparer;
	using LeftComparer = Layout.LeftComparer;
	using LeftFirstComparer = Layout.LeftFirstComparer;
	/// <summary>
	/// Using this object, reports can be exported to Excel spreadsheets.
	/// </summary>
	public sealed class XlsExport : System.ComponentModel.Component, IDocumentExport
	{	
		#region Constants
		/// <summary>
		/// Converts inch margins to points for page setup; a 0.5 inch margin becomes 36 points.
		/// </summary>
		private const int PointsPerInch = 72;
		private const bool DefaultRemoveVerticalSpace = false;
		private const bool DefaultMultiSheet = false;
		private const bool DefaultUseCellMerging = false;
		private const FileFormat DefaultFileFormat = FileFormat.Xls97Plus;
		/// <summary>
		/// Thresholds in the same units as item bounds, used by Clean, MergeRows and
		/// FillSheetFromLayoutPage to drop, merge or widen thin bands.
		/// </summary>
		private const float DefaultMinRowHeight = 0.1f;
		private const float DefaultMinColumnWidth = 0.1f;
		private const bool DefaultAutoRowHeight = false;
		private const bool DefaultDisplayGridLines = true;
		#endregion

		#region Constructors
		public XlsExport() 
		{		
			// Runs the static width calibration and string format setup on every construction,
			// before any export measures text.
			InitializeMeasurements();
		}

		private static void InitializeMeasurements()
		{
			XlsFormatHelpers.CalibrateCharWidth();
			TextCell.InitializeStringFormat();
		}
		#endregion
				
		#region Export Methods
		// calls into FillWorkbook, and then saves the file.
		public void Export(ActiveReports.Document.Document document, string filePath)
		{
			this.Export(document, filePath, string.Empty);
		}

        public void Export(ActiveReports.Document.Document document, string filePath, string pageRange)
		{
			if (document == null)
			{
				throw (new ArgumentNullException("document"));
			}
			if(filePath == null)
			{
				throw(new ArgumentNullException("filePath"));
			}
			// An empty path is rejected here, before any page conversion work is done.
			if(filePath.Length < 1)
			{
				throw(new ArgumentException("filePath"));
			}
			p.Workbook book = new p.Workbook();
            FillWorkbookFromReport(document, book, pageRange);
			// No sheet is added only when the page list is empty, and then no file is created.
			if(book != null && book.Sheets != null && book.Sheets.Count < 1)
			{
				return;
			}
			// Xls97Plus saves as BIFF8; every other FileFormat value falls through to BIFF7.
			switch(this.FileFormat)
			{
				case FileFormat.Xls97Plus:
					book.FileVersion = p.BiffVersion.V8;
					book.Save(filePath);
					break;
				default:
					book.FileVersion = p.BiffVersion.V7;
					book.Save(filePath);
					break;
			}
		}		
		
		public void Export(ActiveReports.Document.Document document, Stream outputStream)
		{
            this.Export(document, outputStream, string.Empty);
		}
		
		public void Export(ActiveReports.Document.Document document, Stream outputStream, string pageRange)
		{
			if (document == null)
			{
				throw (new ArgumentNullException("document"));
			}
			if(outputStream == null)
			{
				throw(new ArgumentNullException("outputStream"));
			}
			// Unlike the path overload, this one saves whatever the fill produced, including a
			// workbook with no sheets.
			p.Workbook excelWorkbook = new p.Workbook();
			FillWorkbookFromReport(document, excelWorkbook, pageRange);
			
			switch(this.FileFormat)
			{
				case FileFormat.Xls97Plus:
					excelWorkbook.FileVersion = p.BiffVersion.V8;
					excelWorkbook.Save(outputStream);
					break;
				default:
					excelWorkbook.FileVersion = p.BiffVersion.V7;
					excelWorkbook.Save(outputStream);
					break;
			}
		}
		
		/// <summary>
		/// Selects the pages, converts each one to layout elements with a shared inch-based
		/// Graphics, builds the row and column tables and hands each layout page to
		/// FillSheetFromLayoutPage. The Graphics is disposed in the finally block on every path.
		/// </summary>
		private void FillWorkbookFromReport(ActiveReports.Document.Document document,
													   p.Workbook workBook, string pageRange)
		{
			#region DDSheet sheet
			p.DDSheet sheet;
			bool morePagesToCome;
			ActiveReports.Document.Page curPage;
			// Starting sheet row for FillSheetFromLayoutPage; in multi-sheet mode it stays 0, so
			// every sheet starts at its first row.
			int layoutPageCounter = 0;
			#endregion
		
			#region Write trace info
			DebugLog.TraceMessage("Begining export on [" + DateTime.Now.ToLongTimeString() + "], property settings follow:");
			DebugLog.TraceMessage("\tRemoveVerticalSpace:" + RemoveVerticalSpace);
			DebugLog.TraceMessage("\tMultiSheet:" + MultiSheet);
			if(document != null && document.Pages != null)
			{
				DebugLog.TraceMessage("document.Pages.Count:" + document.Pages.Count);
			}			
			#endregion
			
			#region Get PageItems from document
            PageItemCollection items;
            ActiveReports.Document.Page page;
            Hashtable markableRows;
            Hashtable markableColumns;
            Hashtable markableColumnsForAll = new Hashtable();
            // Pages chosen by the range string; every later loop works on this array.
            ActiveReports.Document.Page[] pages = PageRangeParser.GetPagesMapped(pageRange, document, markableColumnsForAll);
            
            // Screen-based Graphics set to inches, so ConvertPage measures items in the unit that
            // the margin and width math below assumes.
            Graphics g = Graphics.FromHwnd(IntPtr.Zero); // would need graphics object for PageItemsFromPage
            g.PageUnit = GraphicsUnit.Inch;
																
			LayoutPage curLayoutPage;
			ExportOptions filterData;
			
			LayoutPage[] lLayoutPage; 
			ArrayList columns;
			int sheetRow;
			#endregion

			try
			{			
				#region MultiSheetExport
				if(MultiSheet)
				{
					layoutPageCounter = 0;

					for(int k=0; k<pages.Length; k++)
					{
						page = pages[k];
						// Each page gets fresh options; this path passes CanUseCellMerging, which
						// is false for Xls95.
						filterData = new ExportOptions(CanUseCellMerging, Tweak, FileFormat);
                        items = PageSheetConverter.ConvertPage(page, g, filterData); 
						if(TweakDiagnostics.IsSet(XlsFlagOptions.ExportAllPages, Tweak))
						{
							TweakDiagnostics.TraceItems(items, "after PageItemsFromPage");						
						}
						// Per-page tables, so each sheet gets its own rows and columns.
						markableRows = new Hashtable(100);
						markableColumns = new Hashtable(50);
						AssignRowsColumns(items, markableRows, markableColumns);
						// The last page gets no trailing page break.
						morePagesToCome = ( k < pages.Length-1 );
						curLayoutPage = new LayoutPage(page.Size, page.Margins,
							morePagesToCome, new ArrayList(markableRows.Values), new ArrayList(markableColumns.Values));
						// Both lists must be sorted by position, because Clean and
						// FillSheetFromLayoutPage read neighbours by index to derive widths and
						// heights.
						curLayoutPage.columns.Sort(EntryOffsetComparer.Instance);
						curLayoutPage.rows.Sort(RowPositionComparer.Instance);		
						sheet = workBook.Sheets.AddNew();
						sheet.DisplayGridLines = DisplayGridLines;				
						// Scales each sheet to print on a single page.
						sheet.PageSetup.FitToPagesTall = 1;
						sheet.PageSetup.FitToPagesWide = 1;
					
						sheet.PageSetup.TopMargin = (float)((page.Margins.Top) * PointsPerInch); 
						sheet.PageSetup.LeftMargin = (float)((page.Margins.Left) * PointsPerInch);
						sheet.PageSetup.RightMargin = (float)(page.Margins.Right * PointsPerInch);
						sheet.PageSetup.BottomMargin = (float)((page.Margins.Bottom) * PointsPerInch);
						sheet.PageSetup.PaperSize = XlsFormatHelpers.GetPaperKind(page);

						if(page.Orientation == ActiveReports.Document.PageOrientation.Landscape)
						{
							sheet.PageSetup.Orientation = p.Printing.PagePrintOrientation.Landscape;
						}
						else
						{
							sheet.PageSetup.Orientation = p.Printing.PagePrintOrientation.Portrait;
						}
					
						DebugLog.TraceFormat("MultiSheet ColumnCount:[{0}], Initial Capacity:[{1}]", new object[] { markableColumns.Count, 50 });

						DebugLog.TraceFormat("MultiSheet RowCount:[{0}], Initial Capacity:[{1}]", new object[] { markableRows.Count, 100 });

						// Column widths are derived here from neighbour positions;
						// FillSheetFromLayoutPage only reads them.
						Clean(curLayoutPage.columns, curLayoutPage.size.Width);
						// This diagnostic flag appends an extra statistics sheet to the workbook.
						if(TweakDiagnostics.IsSet(XlsFlagOptions.StatisticsAfterClean, Tweak))
							TweakDiagnostics.TraceColumnStatistics(curLayoutPage.columns, workBook.Sheets.AddNew(), "Column Statistics");
						FillSheetFromLayoutPage(curLayoutPage, sheet, layoutPageCounter);
						curLayoutPage.Dispose(true);
					}// end for
				}// end - if - multisheet
				#endregion

				#region SingleSheetExport
				else
				{
					// The array is allocated before the empty check; with no pages the method
					// returns without adding a sheet.
					lLayoutPage = new LayoutPage[pages.Length];
					if(pages.Length < 1)
					{
						return;
					}
					sheet = workBook.Sheets.AddNew();
					sheet.DisplayGridLines = DisplayGridLines;				
				
					// page setup is taken from the first page
					curPage = (ActiveReports.Document.Page)pages[0];
					// Page setup comes from the first page only, so later pages print with these
					// margins and this orientation.
					sheet.PageSetup.TopMargin = (float)((curPage.Margins.Top) * PointsPerInch);
					sheet.PageSetup.LeftMargin = (float)((curPage.Margins.Left) * PointsPerInch);
					sheet.PageSetup.RightMargin = (float)((curPage.Margins.Right) * PointsPerInch);
					sheet.PageSetup.BottomMargin = (float)((curPage.Margins.Bottom) * PointsPerInch);
					sheet.PageSetup.PaperSize = XlsFormatHelpers.GetPaperKind(curPage);

					if(curPage.Orientation == ActiveReports.Document.PageOrientation.Landscape)
					{
						sheet.PageSetup.Orientation = p.Printing.PagePrintOrientation.Landscape;
					}
					else
					{
						sheet.PageSetup.Orientation = p.Printing.PagePrintOrientation.Portrait;
					}
					// One column table is shared by all pages, so every page's edges become
					// columns of the single sheet; rows stay per page.
					markableColumns = new Hashtable(75);
				
					for(int h=0; h<pages.Length; h++)
					{
						curPage = (ActiveReports.Document.Page)pages[h];					
						filterData = new ExportOptions(UseCellMerging, Tweak, FileFormat);
                        
                        items = PageSheetConverter.ConvertPage(curPage, g, filterData);  				
						markableRows = new Hashtable(100);
							
						AssignRowsColumns(items, markableRows, markableColumns); 

						if(TweakDiagnostics.IsSet(XlsFlagOptions.ExportAllPages, Tweak))
						{
							TweakDiagnostics.TraceItems(items, "after PageItemsFromPage");						
						}
						morePagesToCome = ( h < pages.Length-1 );
						// Columns are attached after all pages are read, because the shared column
						// set is complete only then.
						lLayoutPage[h] = new LayoutPage(curPage.Size, curPage.Margins, morePagesToCome);
					
						lLayoutPage[h].rows = new ArrayList(markableRows.Values);
						lLayoutPage[h].rows.Sort(RowPositionComparer.Instance);
					}//end for

					columns = new ArrayList(markableColumns.Values);
					columns.Sort(EntryOffsetComparer.Instance);
					// Columns are cleaned once, against the first page's width.
					Clean(columns, lLayoutPage[0].size.Width);
					if(TweakDiagnostics.IsSet(XlsFlagOptions.StatisticsAfterClean, Tweak))
						TweakDiagnostics.TraceColumnStatistics(columns, workBook.Sheets.AddNew(), "Column Statistics");
					
					for(int i2=0; i2<pages.Length; i2++)
					{
						// Every layout page references the same ArrayList, so a change to it is
						// seen by all pages.
						lLayoutPage[i2].columns = columns; // presave columns for each page
					}
					DebugLog.TraceFormat("SingleSheet ColumnCount:[{0}], Initial Capacity:[{1}]", new object[] { markableColumns.Count, 75 });
					sheetRow = 0;
					
					// Pages are stacked down the sheet, and each starts one row below the last row
					// the previous page used.
					for(int m =0; m < pages.Length; m++)
					{
						sheetRow =  FillSheetFromLayoutPage(lLayoutPage[m], sheet, sheetRow);
						sheetRow = sheetRow + 1;
						lLayoutPage[m].Dispose(true);
					}			
				}//isSingleSheet
				#endregion
			}
			finally
			{
				if (g != null)
					g.Dispose();
			}
		}	
		
		// clean unnecessary columns, page margin is not considered.				
		private void Clean(ArrayList columns, float pageWidth)
		{
			// Walks from the right, so each column's width can come from the next column's
			// location even after that neighbour was removed. Example with page width 8.5, columns
			// at 0, 1.5 and 1.55, and MinColumnWidth 0.1: the column at 1.55 gets 6.95, and the
			// one at 1.5 gets 0.05, which is too thin, so it is removed or its items move to 1.55.
			// The column at 0 then gets 1.55.
			ColumnBand column,lColumn;	
			for(int i = columns.Count-1; i > -1; i--)
			{
				column = (ColumnBand)columns[i];
				lColumn = null;
				
				if(i < columns.Count-1)
				{
					lColumn = (ColumnBand)columns[i+1];
					column.width = lColumn.location-column.location;
				}
				else
				{ 
					// The rightmost column reaches to the page edge; margins are not subtracted.
					column.width = pageWidth-column.location; 
					
					// remove last empty column on the right
					if(column.width == 0 && column.pageItems.Count == 0)
					{
                        DebugLog.TraceMessage("The last column is zero width and has zero PageItems in it, so it will be removed. ");						
                        columns.RemoveAt(i);
						continue;
					}
				}

				// remove thin columns
				if(column.width < MinColumnWidth)
				{
					if(column.pageItems.Count == 0)
					{
						columns.RemoveAt(i);
					}
					else if(lColumn != null)
					{
						foreach (LayoutElement pageItem in column.pageItems)
						{
							lColumn.pageItems.AddItem(pageItem);
							// Items are repointed so that FillSheetFromLayoutPage matches them to
							// the surviving column.
							pageItem.entry = lColumn;	
						}
						columns.RemoveAt(i);
					}
				}// end if column.width
			}// end for
		}

		// establish rowsTable, columnsTable
		private void AssignRowsColumns(PageItemCollection pageItems, 
			System.Collections.Hashtable rowsTable, Hashtable columnsTable)
		{
			// Sorting top-left first lets the overlap pass stop once a later item starts below the
			// current one, and fixes the order in which items join rows and columns.
			pageItems.Sort(new TopLeftComparer());

			RectangleF rect;
			RowLayout row;
			ColumnBand column;
			LayoutElement item;
			int count = pageItems.Count;
			int i, k;
			LayoutElement pageItemI,pageItemK;
			float allDisI,allDisK;
			RectangleF rectI, rectK;

			// adapt overlapping pageItems.		
			if(TweakDiagnostics.IsSet(XlsFlagOptions.AdaptOverlaps, Tweak))
			{
				for(i=0; i<count; i++)
				{
					pageItemI = pageItems[i] ;
					for(k = i+1; k<count; k++)
					{				
						pageItemK = pageItems[k];
						// A background item never pushes other items aside.
						if(pageItemI.IsBackground)
						{						
							break;
						}
						// no need to test further pageItemsK		
						if(pageItemK.Bounds.Top > pageItemI.Bounds.Bottom)
						{	   
							break;					
						}
						else if (pageItemK.IsBackground)
						{
							continue;						
						}
						else if (pageItemK.Bounds.IntersectsWith(pageItemI.Bounds))
						{
							allDisI = pageItemI.Bounds.Bottom - pageItemK.Bounds.Top;
							allDisK = pageItemI.Bounds.Right - pageItemK.Bounds.Left;
							if(allDisK < allDisI)
							{
								rectK = pageItemK.Bounds;
								rectK.Offset(allDisK, 0);
								pageItemK.Bounds = rectK;
							}
							else
							{
								rectI = pageItemK.Bounds;
								rectI.Offset(0, allDisI);
								pageItemK.Bounds = rectI;
							}
						}
					}
				}
			}
			double l;
			for(l=0; l<count; l++)
			{
				item = pageItems[(int)l];
				rect = item.Bounds;
				
				// Edges are keyed in hundred-thousandths, rounded by adding half a unit, so nearly
				// equal floats share one row or column. Example: a top of 1.25 gives 125000.5,
				// truncated to key 125000.
				int topKey = (int)((item.Bounds.Top + 0.000005f)*100000f);
				int leftKey = (int)((item.Bounds.Left + 0.000005f)*100000f);
				int rightKey = (int)((item.Bounds.Right + 0.000005f)*100000f);
				int bottomKey = (int)((item.Bounds.Bottom + 0.000005f)*100000f);
				
				// Only the top-edge row and the left-edge column receive the item; bottom and
				// right edges add empty boundary rows and columns that later give heights and
				// widths.
				row = (RowLayout)rowsTable[topKey];
				if(row == null)
				{
					row = new RowLayout();
					row.Position = rect.Top;
					rowsTable.Add(topKey, row);
				}   
				row.Cells.AddItem(item);
				// Back-references let later steps find the row and column that own an item.
				item.row = row;
				
				row = (RowLayout)rowsTable[bottomKey];
				if(row == null)
				{
					row = new RowLayout();
					row.Position = rect.Bottom;
					rowsTable.Add(bottomKey, row);
				}
				
				column = (ColumnBand)columnsTable[leftKey];
				if(column == null)
				{
					column = new ColumnBand();
					column.location = rect.Left;
					columnsTable.Add(leftKey, column);	
				}
				column.pageItems.AddItem(item);
				item.entry = column;
								
				column = (ColumnBand)columnsTable[rightKey];
				if(column == null)
				{
					column = new ColumnBand();
					column.location = rect.Right;
					columnsTable.Add(rightKey, column);
				}
			}
		}

		/// <summary>
		/// Sets each non-empty row's height to the distance to the next row, or to the page height
		/// for the last row. An empty row instead gets (int)(gap/0.17708) filler rows of height
		/// 0.17708 inserted ahead of it, so a gap of 0.5 yields 2. Walking upward keeps the
		/// inserted rows out of the loop, and nothing happens with fewer than two rows.
		/// </summary>
		private void Clean(ArrayList rows, LayoutPage layoutPage, bool performContentInMarginCleaning)
		{	
			RowLayout row;
			float dis=0;
			if(rows.Count > 1)
			{
				for(int i=rows.Count-1; i>-1; i--)
				{						
					row = (RowLayout)rows[i];
					RowLayout little = null;
					
					if(i < rows.Count-1)
					{	
						little = (RowLayout)rows[i+1];
						dis = little.Position -row.Position;
					}
					else
					{
						dis = layoutPage.size.Height-row.Position;
					}
					if(row.Cells.Count > 0)
					{					
						row.Height = dis;
					}
					else
					{
						int count = (int)(dis/0.17708f);
						for (int k=0; k<count; k++)
						{
							RowLayout newRow = new RowLayout();
							newRow.Position = row.Position+0.17708f*k;
							newRow.Height = 0.17708f;
							rows.Insert(i+k, newRow);
						}
					}
				}
			}	
		}

		/// <summary>
		/// Gives each row the height of its tallest item; a row with no cells keeps float.MinValue,
		/// which later reads as thinner than MinRowHeight.
		/// </summary>
		private void ComputeRowHeights(ArrayList rows)
		{
			int count = rows.Count;
			for(int i=0; i<count; i++)
			{
				RowLayout row = (RowLayout)rows[i];
				float painMax = float.MinValue;
				
				foreach (LayoutElement pageItem in row.Cells)
				{
					if(pageItem.Bounds.Height > painMax)
					{
						painMax = pageItem.Bounds.Height;
					}
				}
				row.Height = painMax;
			}
		}

		// merge rows
		private void MergeRows(ArrayList rows)
		{
			// Scans adjacent pairs bottom-up, with rowCur above rowPrev, and restarts after every
			// merge that moves cells. It ends once a full pass merges nothing or fewer than two
			// rows remain.
			bool combineRows;			
			bool restart = true;
			while(restart)
			{
				restart = false;
				if(rows.Count < 2)
				{
					break;
				}
				RowLayout rowCur = null, rowPrev = null;
											
				for(int i=rows.Count-2; i>-1; i--)
				{
					rowCur = (RowLayout)rows[i];
					rowPrev = (RowLayout)rows[i+1];
					bool dangerNo = false; 
					try
					{
						// Compares through decimal to test whether the lower row starts before the
						// upper one ends; the cast throws for NaN, infinite or out-of-range
						// values, which sends control to the catch.
						decimal rowprevLoca = (decimal)(float)(rowPrev.Position);
						decimal rowcurPai = (decimal)(float)rowCur.Bottom;
						dangerNo = rowprevLoca < rowcurPai; //one row could be contained by another or two rows overlapped
					}
					catch(Exception)
					{
						int modifiedRowPrevLoca = (int)((rowPrev.Position)*0f);
						int modifiedRowCurPai = (int)((rowCur.Bottom)*0f);
						dangerNo = modifiedRowPrevLoca < modifiedRowCurPai;
					}
									
					// Candidates are overlapping rows, or a pair where one row is empty and the
					// lower row is thinner than MinRowHeight.
					if( dangerNo || (((rowPrev.Cells.Count == 0)
						 || (rowCur.Cells.Count == 0)) && rowPrev.Height < MinRowHeight ) )  
					{
						#region determine combining situation 
						combineRows = true;
						// Merging is refused if any non-background item of one row touches or
						// overlaps the horizontal span of one in the other; the four tests cover
						// edge contact and full containment in either direction.
						if(rowPrev.Cells.Count>0 && rowCur.Cells.Count>0)
						{
							foreach (LayoutElement pageItemsInRowCur in rowCur.Cells)
							{
								if(pageItemsInRowCur.IsBackground == false)
								{
									foreach (LayoutElement pageItemsInRowPrev in rowPrev.Cells)
									{
										if(pageItemsInRowPrev.IsBackground == false)
										{
											if ( pageItemsInRowCur.Bounds.Left  <= pageItemsInRowPrev.Bounds.Left
												&& pageItemsInRowCur.Bounds.Right   >= pageItemsInRowPrev.Bounds.Left) { combineRows = false; break;}
											if ( pageItemsInRowPrev.Bounds.Left  <= pageItemsInRowCur.Bounds.Left
												&& pageItemsInRowPrev.Bounds.Right   >= pageItemsInRowCur.Bounds.Left) { combineRows = false; break;}
											if (pageItemsInRowPrev.Bounds.Left >= pageItemsInRowCur.Bounds.Left 
												&& pageItemsInRowPrev.Bounds.Right  <=  pageItemsInRowCur.Bounds.Right )                            { combineRows = false; break;}
											if (pageItemsInRowCur.Bounds.Left >= pageItemsInRowPrev.Bounds.Left
												&& pageItemsInRowCur.Bounds.Right  <=  pageItemsInRowPrev.Bounds.Right )							{ combineRows = false; break;}
										}
									}
									if (combineRows == false)
									{
										break;
									}
								}
							}
						}
						#endregion 
						
						#region combining
						if (combineRows)
						{
							// An empty upper row is simply dropped, and the scan continues because
							// index i now holds the former lower row.
							if (rowCur.Cells.Count == 0)
							{
								// delete current row
								rows.RemoveAt(i);
							}
							else
							{
								foreach (LayoutElement itemsIn in rowPrev.Cells)
								{
									rowCur.Cells.AddItem(itemsIn);
									itemsIn.row = rowCur;
								}
								// After the cells move up, the height becomes that of the tallest
								// merged item, and the cells are resorted left to right for the
								// column walk.
								rowCur.Height = rowCur.Cells.MaxItemHeight;
								rows.RemoveAt(i+1);
								rowCur.Cells.Sort(LeftComparer.Instance);
								// start over with the changed rows
								restart = true;
								break;
							}
						}						
						#endregion  
					}
				} //end for,i go through all layoutRows built so far
			} //end while	
		}
		
		// note the rows and columns share PageItems, (don't clone).
		// so changing one PageItem will affect such rows and columns that contain it.
		private int FillSheetFromLayoutPage(LayoutPage layoutPage, p.DDSheet sheet, 
						int startingRow) 
		{		
			#region decide rows and columns
			// Returns the last sheet row used, counting rows taken by row spans, so callers know
			// where the next page may start.
			ArrayList rows = layoutPage.rows;			
			ArrayList columns = layoutPage.columns;
			// Cell merging is in force only when CanUseCellMerging holds; isCleaned chooses
			// between merged cells and padded blank cells below.
			bool isCleaned = CanUseCellMerging;

			// With UseCellMerging set but the format Xls95, Clean still runs here while isCleaned
			// stays false, so MergeRows runs as well.
			if(UseCellMerging && RemoveVerticalSpace == false)
			{
				Clean(rows, layoutPage, true);
			}
			else
			{
				ComputeRowHeights(rows);
			}

			if(isCleaned == false)
			{
				if(!TweakDiagnostics.IsSet(XlsFlagOptions.NoCollapsing, Tweak))
				{
					MergeRows(rows);
				}
			}
			else
			{
				// With merging, thin empty rows are dropped and thin rows with content are raised
				// to MinRowHeight.
				for(int i = rows.Count-1; i > -1; i--)
				{   
					RowLayout row=(RowLayout)rows[i];		
					if(row.Height < MinRowHeight)
					{		
				    	if(row.Cells.Count == 0)
						{
						     rows.RemoveAt(i);
						}
						else
						{
							row.Height = MinRowHeight;		
						}
					}
				}
			}
			float bottomPageContentInMarginLen = 0.0f;
			// Without merging and with vertical space kept, gaps between rows are filled with
			// fixed-height blank rows to keep the spacing.
			if(!isCleaned && !RemoveVerticalSpace)
			{
				int rowsCount = rows.Count;
				if(rowsCount > 0 )
				{
					// Align the layout with the margins
					((RowLayout)rows[rows.Count-1]).Height = ((RowLayout)rows[rows.Count-1]).Cells.MaxItemHeight;
					// A negative last-row height is offset by the region's top and bottom; a
					// positive result is then taken out of the first gap large enough to absorb
					// it.
					if(((RowLayout)rows[rows.Count-1]).Height < 0)
					{
					// move bottom line up so it makes it looks inside the bottom margin.
						((RowLayout)rows[rows.Count-1]).Height += (float)(layoutPage.region.Top + layoutPage.region.Bottom);
						bottomPageContentInMarginLen = ((RowLayout)rows[rows.Count-1]).Height;
					}
				}
				if(rowsCount > 1)
				{
					for(int i=rows.Count-2; i>=0; i--)
					{
						RowLayout curLayoutRow = (RowLayout)rows[i];
						RowLayout prevLayoutRow = (RowLayout)rows[i+1];						

						// This is the gap below row i, up to the next row's top. A gap of 0.4
						// gives (int)(0.4/0.17708) = 2 fillers, each inserted at i+1 so they sit
						// between the two rows.
						float rowsInvi = (float)(prevLayoutRow.Position - curLayoutRow.Bottom);
						
						if(bottomPageContentInMarginLen > 0 && rowsInvi >= bottomPageContentInMarginLen)
						{
							rowsInvi -= bottomPageContentInMarginLen;
							bottomPageContentInMarginLen = 0;
						}

						int invisibleRowsCount = (int)((float)rowsInvi / 0.17708f);						
													
						for(int j=0; j<invisibleRowsCount; j++)
						{
							RowLayout row = new RowLayout();
							row.Position = curLayoutRow.Position+0.17708f*j;
							row.Height = 0.17708f;
							rows.Insert(i+1, row);
						}
					}
				}
			}

			if(TweakDiagnostics.IsSet(XlsFlagOptions.TraceLayout, Tweak))
			{
				TweakDiagnostics.TraceLayout(layoutPage.rows , layoutPage.columns);
			}

			#endregion

			#region variables
			int col=0; // layoutcol index
			int n=0; // worksheet index
			int sheetRow = startingRow, maxSheetRow = 0;
			int unstitchedItemsLeft = 0;
			LayoutElement pageItem = null;
			CellRenderer layoutMap = null;
			#endregion

			#region set column width
			col = 0;
			foreach (ColumnBand column in columns)
			{
				// Widths are written in column-list order, which is also the sheet column order.
				int val = XlsFormatHelpers.InchesToCharUnits(column.width);
				sheet.ColInfos.Add((short)col, (ushort)val);
				
				col++;
			}
			#endregion
			
			#region main
			RowLayout layoutRow = null;
			ColumnBand layoutColumn = null;
			p.DDRow excelRow = null;
			for(int r=0; r < rows.Count; r++)
			{
				// The sheet row is offset by startingRow, so pages stack on one sheet.
				sheetRow = r + startingRow;

				layoutRow = (RowLayout)rows[r];			
				excelRow = sheet.Rows(sheetRow);

				excelRow.Height = XlsFormatHelpers.InchesToPoints(layoutRow.Height);
				excelRow.AutoSize = AutoRowHeight;

				// With RemoveVerticalSpace an empty row keeps its height but writes no cells.
				if(!this.RemoveVerticalSpace || !layoutRow.IsEmpty) 
				{
					// Cells are walked left to right in step with the columns: n is the sheet
					// column and col is the next item.
					layoutRow.Cells.Sort(new LeftFirstComparer());
					#region column loop
					unstitchedItemsLeft = 0;
					n = 0;
					col = 0;

					pageItem = null;
					while(n < columns.Count || col < layoutRow.Cells.Count )
					{
						// Items left over after the last column are not written.
						if(col < layoutRow.Cells.Count && n >= columns.Count)
						{
							break;
						}
						bool itemsLeft = col < layoutRow.Cells.Count;
						if(itemsLeft)
						{
							pageItem = layoutRow.Cells[col];
							layoutColumn = (ColumnBand)columns[n];

							// An item is written only at its own column; otherwise this column is
							// handled as empty.
							if(pageItem.entry == layoutColumn)
							{
								// Counts the later columns that the item's right edge passes,
								// which gives its column span. Example: an item in the column at
								// 1.0 that ends at 3.2, with later columns at 2.0, 3.0 and 4.0,
								// spans 2.
								for(int offSet = n+1; offSet<columns.Count; offSet++)
								{
									ColumnBand others = (ColumnBand) columns[offSet]; 
									bool reachesColumn = false;
									try
									{
										decimal itemRight = (decimal)(float)pageItem.Bounds.Right;
										decimal othersLocation = (decimal)(float)others.location;
										reachesColumn = itemRight > othersLocation;
									}
									catch(Exception)
									{
										int modifiedItemRight = (int)(pageItem.Bounds.Right * 0f);
										int modifiedOthersLocation = (int)(others.location * 0f);
										reachesColumn = modifiedItemRight > modifiedOthersLocation;
									}
									if(!reachesColumn) break;
									if(pageItem is SpacerElement)
									{
										layoutRow.SetColumnStyle(offSet, (StyleContext)pageItem.StyleContext.Clone());
									}
								   	unstitchedItemsLeft++;
								}

								// Counts the later rows whose top plus 0.15 the item's bottom
								// passes, which gives its row span. Covered cells are flagged so
								// they are not overwritten with blanks, or they receive a spacer's
								// style. Example: a bottom of 2.0 with next rows at 1.5 and 1.9
								// gives a span of 1.
								int unstitchedRowsLeft=0;
								for(int w = r+1; w < rows.Count; w++) 
								{
									RowLayout futureRow=(RowLayout)rows[w];
									if(pageItem.Bounds.Bottom <= (float)(futureRow.Position+float.Epsilon+0.15)) break;
									unstitchedRowsLeft++;
									for(int h = n; h <= n+unstitchedItemsLeft;  h++)
									{
										if (pageItem is SpacerElement)
										{
											futureRow.SetColumnStyle(h, (StyleContext)pageItem.StyleContext.Clone());
										}
										else
										{							
											futureRow.SetColumnFlag(h, true);
										}
									}
								}
														
								// Background items take no span, so cells under them are still
								// written.
								if(pageItem.IsBackground)
								{
									unstitchedItemsLeft=0;
									unstitchedRowsLeft=0;
								}
								
								// pageItems ready to assign
								if(pageItem is SpacerElement)
								{
									// A spacer only sets the style for column n and does not
									// advance n, so the next item may still start at that column.
									layoutRow.SetColumnStyle(n, (StyleContext)pageItem.StyleContext.Clone());
								}
								else
								{
									layoutMap = new CellRenderer();		
									StyleContext columnStyle = layoutRow.GetColumnStyle(n);
									if(columnStyle != null)
									{
										layoutMap.TextFormat = columnStyle;
									}
									layoutMap.RowSpan = unstitchedRowsLeft;
									layoutMap.ColumnSpan = unstitchedItemsLeft;
									layoutMap.Renderers.AddItem(pageItem);
										
									// RenderCell returns the last sheet row it wrote, which can
									// exceed sheetRow when the cell spans rows.
									int lastRow = layoutMap.RenderCell(sheet, sheetRow, n, isCleaned);
									maxSheetRow = Math.Max(maxSheetRow,lastRow);
									n++;
								}
								col++;
								continue;
							} // multi-column check
						}

						#region filling empty cell
						bool renderEmptyCell;
						// Columns inside a column span are consumed one by one, and they get blank
						// cells only when merging is off.
						if(unstitchedItemsLeft > 0)
						{
							unstitchedItemsLeft--;
							renderEmptyCell = !isCleaned;
						}
						else
						{
							// Otherwise a cell covered by a row span from above stays unwritten.
							renderEmptyCell = !layoutRow.HasColumnFlag(n);
						}
						if(renderEmptyCell)
						{
							// cells with nothing to show
							layoutMap = new CellRenderer();
							StyleContext emptyStyle = layoutRow.GetColumnStyle(n);
							// While items remain in the row, a styled empty cell is written
							// without content.
							if(itemsLeft && emptyStyle != null)
							{
								emptyStyle.Content = null;
							}
							layoutMap.TextFormat = emptyStyle;
							int emptyLastRow = layoutMap.RenderCell(sheet, sheetRow, n, isCleaned);
							maxSheetRow = Math.Max(maxSheetRow, emptyLastRow);
						}
						n++;
						#endregion
					}
					#endregion
				}// end for currentRow of LayoutRow
			} // layoutrow for-end
			#endregion

			// Covers pages whose cells never reported a row past the final sheet row.
			maxSheetRow = Math.Max(maxSheetRow, sheetRow);				

			if(layoutPage.morePages)
			{
				// The break goes just below the last used row and spans every column.
				sheet.AddHorizontalPageBreak((short)(maxSheetRow + 1), 1, (short) columns.Count);		
			}			
			return maxSheetRow;
		}
		#endregion
	
		#region IDocumentExport Members

		/// <summary>
		/// This interface overload is not supported by this export and always throws.
		/// </summary>
		void IDocumentExport.Export(ActiveReports.Document.Document document, IOutputHtml outputHandler, string pageRange)
		{
			throw new NotImplementedException("Can only be called from HtmlExport");
		}
		#endregion
	
		#region Properties
		/// <summary>
		/// Diagnostic bit flags, cast to XlsFlagOptions in ExportOptions and tested with
		/// TweakDiagnostics.IsSet; hidden from designers.
		/// </summary>
		[Browsable(false),
		 EditorBrowsable(EditorBrowsableState.Never)]
		public int Tweak
		{
			get
			{
				return this.tweak; 
			}
			set 
			{
				tweak = value;
			}
		}
		[DefaultValue(DefaultAutoRowHeight)]
		public bool AutoRowHeight
		{
			get { return this.autoRowHeight; }
			set { this.autoRowHeight = value; }
		}

		[DefaultValue(DefaultMinRowHeight)]
		public float MinRowHeight
		{
			get { return this.minRowHeight; }
			set { this.minRowHeight = value; }
		}

		[DefaultValue(DefaultMinColumnWidth)]
		public float MinColumnWidth
		{
			get { return this.minColumnWidth; }
			set { this.minColumnWidth = value; }
		}

		[DefaultValue(FileFormat.Xls97Plus)]
		public FileFormat FileFormat
		{
			get { return this.fileFormat; }
			set { this.fileFormat = value; }
		}

		[DefaultValue(DefaultRemoveVerticalSpace)]
		public bool RemoveVerticalSpace
		{
			// Backed by the removeUnnecessaryRows field.
			get { return this.removeUnnecessaryRows; }
			set { this.removeUnnecessaryRows = value; }
		}

		[DefaultValue(DefaultUseCellMerging)]
		public bool UseCellMerging
		{
			get { return this.useCellMerging; }
			set { this.useCellMerging = value; }
		}

		[DefaultValue(DefaultMultiSheet)]
		public bool MultiSheet
		{
			get { return this.multiSheet; }
			set { this.multiSheet = value; }
		}

		[DefaultValue(DefaultDisplayGridLines)]
		public bool DisplayGridLines
		{
			get { return this.displayGridLines; }
			set { this.displayGridLines = value; }
		}
		#endregion
	
		/// <summary>
		/// True only when UseCellMerging is on and the format is not Xls95.
		/// </summary>
		private bool CanUseCellMerging
		{
			get
			{
				if(!this.useCellMerging)
					return false;

				if(this.fileFormat == FileFormat.Xls95)
					return false;
				
				return true;
			}
		}
		
		#region Private Variables
		// Conditions
		private bool removeUnnecessaryRows = DefaultRemoveVerticalSpace;
		private bool multiSheet = DefaultMultiSheet;
		private bool useCellMerging = DefaultUseCellMerging;
		private FileFormat fileFormat = DefaultFileFormat;
		private float minRowHeight = DefaultMinRowHeight;
		private float minColumnWidth = DefaultMinColumnWidth;
		private bool autoRowHeight = DefaultAutoRowHeight;
		private bool displayGridLines = DefaultDisplayGridLines;

		private int tweak = 0;
		#endregion
	}

	/// <summary>
	/// Exception type with the standard constructors, including the serialization one that
	/// Serializable types use.
	/// </summary>
	[Serializable]
	public class XlsExportException : ApplicationException
	{
		public XlsExportException(string message) : base(message)
		{
		}
		public XlsExportException(string message, Exception innerException) : base(message, innerException)
		{
		}
		public XlsExportException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// Per-page settings passed to PageSheetConverter.ConvertPage: the merging flag, the tweak
	/// value read as flags, and the file format.
	/// </summary>
	internal struct ExportOptions
	{
		public readonly bool useCellMerging;
		public readonly XlsFlagOptions flags;
		public readonly FileFormat format;

		public ExportOptions(bool canUseCellMerging, int tweak, FileFormat fileFormat)
		{
			this.useCellMerging = canUseCellMerging;
			this.flags		= (XlsFlagOptions) tweak;
			this.format = fileFormat;
		}
	}
}
