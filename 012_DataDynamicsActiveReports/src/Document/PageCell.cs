using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Xml;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents table cell on page
	/// </summary>
	public class PageCell : ITableCell, IDisposable, ILayoutItem, IComparable
	{
		#region Variables
		/// <summary>
		/// File version, to which the cell should be saved
		/// </summary>
		private short		_fileVersion;

		/// <summary>
		/// The page, contained within the table cell
		/// </summary>
		private Page		_page = null;
 
		ICellHost			_container;

		#region Calculated layout data

		SizeF				_calculatedMinSize;
		SizeF				_calculatedMaxSize;
		SizeF				_calculatedSize;

		float				_calculatedWidth;
		float				_calculatedHeight;

		RectangleF			_bounds;

		float				_minWidth = 1f;
		float				_maxWidth = 1f;
		float				_height = 1f;

		#endregion

		int					_column = -1;
		int					_rowIndex = -1;

		TableCellAttributes _attributes = new TableCellAttributes();
		// Set on a shallow clone, whose attributes belong to the cell it was cloned from.
		bool				_sharingAttributes = false;
		string				_tagName = "TD";

		bool				_visible = true;

		Color				_backColor = Color.White;
		Color				_foreColor = Color.Black;
		#endregion

		#region Events
		/// <summary>
		/// Occurs when a property of the cell or of its attributes changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of <see cref="PageCell"/>
		/// </summary>
		public PageCell()
		{
			// The handler forwards attribute changes as this cell's own PropertyChanged; Dispose
			// detaches it again.
			_attributes.PropertyChangedHandler +=new PropertyChangedEventHandler(attributes_PropertyChanged);
		}
		#endregion

		#region Event handlers

		private void attributes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		#endregion

		#region Destructors
		/// <summary>
		/// The finalizer passes true, so it also detaches from and disposes _attributes (unless a
		/// shallow clone shares them), which may already have been finalized.
		/// </summary>
		~PageCell()
		{
			Dispose(true);
		}
		#endregion
		#region IDisposable Members

		private bool disposed=false;
		/// <summary>
		/// Disposes all cell's resources
		/// </summary>
		/// <param name="disposing">True to clear all resources; otherwise, false.</param>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing && !disposed)
			{
				if (_attributes != null && !_sharingAttributes)
				{
					_attributes.PropertyChangedHandler -= new PropertyChangedEventHandler (attributes_PropertyChanged);
					_attributes.Dispose();
				}
				disposed = true;
			}
		}

		/// <summary>
		/// Disposes all cell's resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets page, contained within the table cell
		/// </summary>
		[CategoryAttribute("Data")]
		public Page Page
		{
			// Created lazily, so reading Page never returns null. Code that uses _page directly
			// can still see null.
			get 
			{
				if(_page == null)
					_page = new Page();				
				return _page;
			}
		}

		/// <summary>
		/// Gets or sets version of file/stream which the cell should be saved to
		/// </summary>
		internal short FileVersion
		{
			get{ return _fileVersion; }
			set{ _fileVersion = value; }
		}

		/// <summary>
		/// Specifies area, occupied by cell on page
		/// </summary>
		[CategoryAttribute("Location")]
		public RectangleF Bounds
		{
			set { _bounds = value; }
			get { return _bounds; }
		}
		#endregion

		#region ITableCell Members

		/// <summary>
		/// Specifies alignment of cell's content inside cell
		/// </summary>
		[CategoryAttribute("Appearance")]
		public CellAlignmentTypes Align
		{
			get{ return _attributes.Align; }
			set{ _attributes.Align = value; }
		}

		/// <summary>
		/// Specifies vertical alignment of cell's content inside cell
		/// </summary>
		[CategoryAttribute("Appearance")]
		public CellAlignmentTypes VAlign
		{
			get{ return _attributes.VAlign; }
			set{ _attributes.VAlign = value; }
		}

		/// <summary>
		/// Specifies width in columns this cell should span
		/// </summary>
		[CategoryAttribute("Appearance")]
		public int ColSpan
		{
			get{ return _attributes.ColSpan; }
			set{ _attributes.ColSpan = value; }
		}

		/// <summary>
		/// Specifies height in rows this cell should span
		/// </summary>
		[CategoryAttribute("Appearance")]
		public int RowSpan
		{
			get{ return _attributes.RowSpan; }
			set{ _attributes.RowSpan = value; }
		}

		/// <summary>
		/// Specifies the space between the cell's borders and its content
		/// </summary>
		[CategoryAttribute("Appearance")]
		public float Padding
		{
			get 
			{ 
				return _attributes.Padding.Value;
			}
			set 
			{ 
				// -1 means automatic padding. Any other value only replaces Value and leaves the
				// current unit type in place.
				if(value == -1f)
				{
					_attributes.Padding.Type	= UnitType.Auto;
					_attributes.Padding.Value	= -1;
				}
				else
				{
					_attributes.Padding.Value = value; 
				}
			}
		}

		/// <summary>
		/// Specifies cell's width
		/// </summary>
		[DefaultValue(-1), CategoryAttribute("Appearance")]
		public float Width
		{
			set 
			{ 
				_attributes.Width.Value	= value; 
				// -1 marks the width as automatic; any other value is taken as inches.
				if(value == -1f)
				{	
					_attributes.Width.Type = UnitType.Auto; 
				}
				else
				{
					_attributes.Width.Type = UnitType.Inches; 
				}
			}
			get{ return _attributes.Width.Value; }
		}

		/// <summary>
		/// Specifies cell's height
		/// </summary>
		[DefaultValue(-1), CategoryAttribute("Appearance")]
		public float Height
		{
			set 
			{ 
				_attributes.Height.Value = value; 
				// Same rule as Width: -1 means automatic, anything else is inches.
				if(value == -1f)
				{	
					_attributes.Height.Type = UnitType.Auto; 
				}
				else
				{
					_attributes.Height.Type = UnitType.Inches; 
				}
			}
			get{ return _attributes.Height.Value; }
		}

		/// <summary>
		/// Specifies cell's style, including all borders and background
		/// </summary>
		[CategoryAttribute("Appearance")]
		public TableCellAttributes Attributes
		{
			get{ return _attributes;}
			set
			{
				// Setting the same instance raises no event. The handler moves from the old
				// attributes to the new ones, so changes to the new object are forwarded.
				if (_attributes == value)
					return;
				if (_attributes != null)
					_attributes.PropertyChangedHandler -= new PropertyChangedEventHandler(attributes_PropertyChanged);
				_attributes = value; 
				if (_attributes != null)
					_attributes.PropertyChangedHandler += new PropertyChangedEventHandler(attributes_PropertyChanged);
				if(PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("attributes"));
				
			}
		}


		/// <summary>
		/// Always returns 'TD'
		/// </summary>
		[CategoryAttribute("Data")]
		public string TagName
		{
			get{ return _tagName;}
		}

		/// <summary>
		/// Copies values of all cell's properties and creates a new cell 
		/// </summary>
		ITableCell ITableCell.Clone()
		{
			PageCell clone			 = new PageCell();
			// Only the attributes are copied. Page content, bounds and layout data start fresh in
			// the clone.
			if (_attributes!=null)
				clone.Attributes	 = _attributes.CloneDeep();
			return clone;
		}
		#endregion

		string ITableCell.Text
		{
			get{ return _tagName; }
		}

		RectangleF ITableCell.ContentBounds
		{
			get{ return _bounds; }
		}

		#region ILayoutItem Members
		ICellHost ILayoutItem.Container
		{
			get { return _container; }
			set 
			{
				_container = value;
				// The attributes use the cell's host as their site. A host that is not a site
				// ends up as null there.
				_attributes.Site = value as ISite;
			}
		}
		bool ITableCell.IsVisible
		{
			set{ _visible = value; }
			get{ return _visible; }
		}

		int ILayoutItem.RowIndex
		{
			get{ return _column; }
			set{ _column = value; }
		}
		int ILayoutItem.ColumnIndex
		{
			get{ return _rowIndex; }
			set{ _rowIndex = value; }
		}

		SizeF ILayoutItem.Size
		{
			get{ return _calculatedSize; }
			set{ _calculatedSize = value; }
		}
		float ILayoutItem.Top
		{
			get{ return _calculatedWidth; }
			set{ _calculatedWidth = value; }
		}
		float ILayoutItem.Left
		{
			get{ return _calculatedHeight; }
			set{ _calculatedHeight = value; }
		}

		float ILayoutItem.Width
		{
			get{ return _minWidth; }
			set{ _minWidth = value; }
		}
		float ILayoutItem.Height
		{
			get{ return _maxWidth; }
			set{ _maxWidth = value; }
		}
		float ILayoutItem.Right
		{
			get{ return _height; }
		}

		RectangleF ILayoutItem.Bounds
		{
			get{ return _bounds; }
			set{ _bounds = value; }
		}

		void ILayoutItem.ResetLayoutData()
		{
			_bounds				= RectangleF.Empty;
			_column				= -1;
			_rowIndex			= -1;

			_calculatedMaxSize	= SizeF.Empty;
			_calculatedSize		= SizeF.Empty;
			_calculatedMinSize	= SizeF.Empty;

			_calculatedWidth	= 0;
			_calculatedHeight	= 0;
		}

		int IComparable.CompareTo(object obj)
		{
			// Orders cells by layout column, which ILayoutItem.RowIndex holds. The argument must be
			// an ILayoutItem or the cast throws.
			int result = _column - ((ILayoutItem)obj).RowIndex;
			
			return result;
		}

		/// <summary>
		/// Minimum and maximum width are both the page's constrained width minus padding and
		/// horizontal border, so the cell reports a fixed width.
		/// </summary>
		float ILayoutItem.CalculateMinWidth(Graphics graphics, bool noWrap)
		{
			_minWidth			 = 0;
			RectangleF bounds    = Page.GetSizeConstraints();
			_minWidth			 = bounds.Width;
			// Table-wide padding comes from the cell's table, so this path needs the cell to be
			// attached to a table.
			if (Attributes.Padding.SameAsWholeTable)
				_minWidth -= _container.Grid.MarginLeft + _container.Grid.MarginRight;
			else
				_minWidth -= Attributes.Padding.CalculatedLeft + Attributes.Padding.CalculatedRight;
			
			_minWidth -= Attributes.HorizontalInset;
			
			return _minWidth;
		}
		float ILayoutItem.CalculateMaxWidth(Graphics graphics, bool noWrap)
		{
			_maxWidth			 = 0;
			RectangleF bounds     = Page.GetSizeConstraints();
			_maxWidth			 = bounds.Width;
			if (Attributes.Padding.SameAsWholeTable)
				_maxWidth -= _container.Grid.MarginLeft + _container.Grid.MarginRight;
			else
				_maxWidth -= Attributes.Padding.CalculatedLeft + Attributes.Padding.CalculatedRight;
			
			_maxWidth -= Attributes.HorizontalInset;
			
			return _maxWidth;
		}
		float ILayoutItem.CalculateHeight(Graphics graphics, float width)
		{
			_height				 = 0;
		
			RectangleF bounds     = Page.GetSizeConstraints();
			_height				 = bounds.Height;
			if (Attributes.Padding.SameAsWholeTable)
				_height -= _container.Grid.MarginTop + _container.Grid.MarginBottom;
			else
				_height -= Attributes.Padding.CalculatedTop + Attributes.Padding.CalculatedBottom;
			
			_height -= Attributes.VerticalInset;

			return _height;
		}

		void ILayoutItem.Save(BinaryWriter writer, short fileVersion)
		{
			((ITableCell)this).Attributes.Save(writer ,fileVersion);
			writer.Write(_bounds.X);
			writer.Write(_bounds.Y);
			writer.Write(_bounds.Width);
			writer.Write(_bounds.Height);

			// The item count is written before the fonts and item data, and Load reads it back in
			// the same order.
			int cc		= Page.CanvasItems.Count;
			writer.Write(cc);

			//save fonts
			Page.Fonts.Save (writer, fileVersion);
			// Below version 3 the page is stored as one length-prefixed blob. From version 3 on,
			// each canvas item is written separately.
			if(fileVersion < 3 )
			{
				MemoryStream	ms	= Page.GetStream(fileVersion);
				int len			= (int)ms.Length;
				writer.Write(len);
				// GetBuffer can be larger than the data, so only Length bytes are written.
				writer.Write(ms.GetBuffer(), 0 , len);
			}
			else
			{
				for(int i=0; i<cc; i++)
				{
					CanvasItem item = Page.CanvasItems[i] as CanvasItem;
					item.Write(writer , fileVersion);
				}
			}
			
		}

		void ILayoutItem.Load(BinaryReader reader, short fileVersion)
		{
			((ITableCell)this).Attributes.Load(reader , fileVersion);
			_bounds.X		= reader.ReadSingle();
			_bounds.Y		= reader.ReadSingle();
			_bounds.Width	= reader.ReadSingle();
			_bounds.Height	= reader.ReadSingle();

			// Clearing through Page creates _page if needed, so the direct _page uses below are
			// non-null.
			Page.CanvasItems.Clear();
			int cc			= reader.ReadInt32();
			//load fonts
			Page.Fonts.Load (reader);
			if(fileVersion < 3 )
			{
				int len		= reader.ReadInt32();
				_page.Initialize(reader, len, fileVersion);
			}
			else
			{
				for(int i=0; i<cc; i++)
				{
					CanvasItem.Read(reader, fileVersion, _page.CanvasItems);
				}
			}
		}
		bool ILayoutItem.ReadXml(XmlNode cellNode)
		{
			// Always reports false, whatever Read does.
			bool ret = false;

			_attributes.LoadFromXml(cellNode);

			return ret;
		}

		bool ILayoutItem.WriteXml(XmlElement cellNode)
		{
			_attributes.SaveToXml(cellNode);
			return true;
		}

		void ILayoutItem.Render(DataDynamics.ActiveReports.RenderContext c)
		{
			// A table renderer on the table takes over drawing when CellRender returns true.
			if(_container != null && _container.Grid != null && _container.Grid.Renderer != null )
			{
				bool ret = _container.Grid.Renderer.CellRender(this, c);
				if(ret)
					return;
			}

			// Without a renderer, page content is only drawn on page contexts, and only when a
			// page was ever created.
			if(c is RenderContextWrapper)
			{
				if(_page == null)
					return;
				RenderContextWrapper context	= c as RenderContextWrapper;
				_page.RenderCanvas( context.Context);
			}
		}

		ILayoutItem ILayoutItem.ShallowClone()
		{
			PageCell clone	= new PageCell();
			// The attributes object is shared, not copied, so a change through either cell affects
			// both; only this cell disposes it.
			clone._attributes	= _attributes;
			clone._sharingAttributes = true;
			return clone;
		}

		#endregion

		#region Object Overrides

		/// <summary>
		/// Returns string representation of the cell
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb	= new StringBuilder();

			sb.AppendFormat("Table Cell\r\n\t\t\tAttributes:\r\n{0}\t\t\tBounds: {1}\r\n\t\t\tMinWidth: {2}\r\n\t\t\tMaxWidth: {3}\r\n\t\t\tHeight: {4}\r\n\t\t\tActual Width: {5}\r\n\t\t\tActual Height: {6}\r\n",
				Attributes.ToString(), _bounds, _minWidth, _maxWidth, _height, _calculatedWidth, _calculatedHeight);
			// Throws if the page was never created, since _page is read directly here.
			sb.AppendFormat("\t\t\t{0}\r\n", _page.ToString() );
			return sb.ToString();
		}
		#endregion

		#region Table Cell Splitter Routine

		/// <summary>
		/// Splits the current cell horizontally into the specified number of cells.
		/// </summary>
		/// <param name="splitColumnIntoColumns">Number of equal cells to be split into.</param>
		public void SplitHorizontally(int splitColumnIntoColumns)
		{
			int rightCellsToMerge	= 0;
			int remainingColsToMergeIntoFirstRightCell = 0;
			// Ceiling division. For ColSpan 5 split into 2, each part spans 3, six columns in
			// total, and one surplus column goes to a neighbouring cell.
			int newSpanCount	= this.Attributes.ColSpan / splitColumnIntoColumns;
			if(this.Attributes.ColSpan % splitColumnIntoColumns != 0)
				newSpanCount++;
			int newTotalCols	= (newSpanCount) * splitColumnIntoColumns;
			// Number of columns the split cells cover beyond the original span. Zero when ColSpan
			// divides evenly by the split count.
			remainingColsToMergeIntoFirstRightCell = (newTotalCols - this.Attributes.ColSpan);
			rightCellsToMerge = splitColumnIntoColumns - 1;

			// The span is shrunk before new cells are inserted, so this cell and each new sibling
			// carry the same rounded-up span.
			this.Attributes.ColSpan	= newSpanCount;
			// Requires the cell to sit in a row of a table that can locate it, otherwise parentRow
			// is null and the next call throws.
			TableRow parentRow		= _container.Grid.FindRowOfCell(this);
			int cellIndex		= parentRow.Cells.IndexOf(this);
			// Inserts splitColumnIntoColumns - 1 cells right after this one; a count of zero makes
			// the division above throw.
			for( int i=cellIndex+1; i<rightCellsToMerge + cellIndex + 1; i++)
			{
				PageCell newCell = new PageCell();
				// Inserts while the index is inside the row and appends once it runs past the end,
				// so the new cells stay contiguous.
				if(i < parentRow.Cells.Count)
					parentRow.Cells.Insert(i, newCell);
				else
					parentRow.Cells.Add( newCell );
				newCell.Attributes.ColSpan = newSpanCount;
			}

			if(remainingColsToMergeIntoFirstRightCell != 0)
			{
				ArrayList	overlappedSellsOfRightTopRow	= new ArrayList();
				LayoutRow		row;
				ILayoutItem	cellInfo;
				// Rightmost grid column reached by the shrunk span; cells starting past it are
				// outside the affected band.
				int colSpan			= this._column + this.Attributes.ColSpan;
				LayoutRowCollection	gridRows	= _container.Grid.RowSlots;
				// Rows above this cell: the first cell found in the affected column range absorbs
				// the surplus columns, keeping the rows above aligned with the widened split.
				if(this._rowIndex > 0)
				{
					for(int i=0; i<this._rowIndex; i++)
					{
						row = _container.Grid.RowSlots[i];
						for(int j=0, len = row.Count; j<len; j++)
						{
							cellInfo = row[j] as ILayoutItem;
							if(cellInfo.RowIndex >= this._column)
							{
								// Cells in a LayoutRow are taken to be ordered by column, so the
								// scan stops at the first cell beyond the band.
								if(cellInfo.RowIndex > colSpan)
									break;
								else if(!overlappedSellsOfRightTopRow.Contains(cellInfo))
									overlappedSellsOfRightTopRow.Add(cellInfo);
							}
						}
					}
					if(overlappedSellsOfRightTopRow.Count > 0)
						((ITableCell)overlappedSellsOfRightTopRow[0]).Attributes.ColSpan += remainingColsToMergeIntoFirstRightCell;
					// The list is reused for the rows below, so it has to be emptied here.
					overlappedSellsOfRightTopRow.Clear();
				}
				// Rows below the cell's full row span get the same surplus treatment as the rows
				// above.
				if(this._rowIndex + this.Attributes.RowSpan < gridRows.Count)
				{
					
					for(int i=(gridRows.Count), j=this._rowIndex + this.Attributes.RowSpan; j<i; j++)
					{
						row = _container.Grid.RowSlots[j];
						for(int k=0, len = row.Count; k<len; k++)
						{
							cellInfo = row[k] as ILayoutItem;
							if(cellInfo.RowIndex >= this._column)
							{
								if(cellInfo.RowIndex > colSpan)
									break;
								else if(!overlappedSellsOfRightTopRow.Contains(cellInfo))
									overlappedSellsOfRightTopRow.Add(cellInfo);
							}
						}
					}
					if(overlappedSellsOfRightTopRow.Count > 0)
						((ITableCell)overlappedSellsOfRightTopRow[0]).Attributes.ColSpan += remainingColsToMergeIntoFirstRightCell;
					overlappedSellsOfRightTopRow.Clear();
				}
			}


			// Layout data such as _column and _rowIndex are stale after the cell collection
			// changes; Parse rebuilds them.
			_container.Grid.PerformLayout();
		}

		/// <summary>
		/// Splits the current cell vertically into the specified number of cells.
		/// </summary>
		/// <param name="splitRowIntoRows">Number of equal cells to be split into.</param>
		public void SplitVertically(int splitRowIntoRows)
		{
			int bottomCellsToMerge	= 0;
			int remainingRowsToMergeIntoLastCell = 0;
			// Ceiling division, as in SplitHorizontally. RowSpan 3 split into 2 gives a span of 2
			// for each part.
			int newSpanCount	= this.Attributes.RowSpan/ splitRowIntoRows;
			if(this.Attributes.RowSpan % splitRowIntoRows != 0)
				newSpanCount++;

			int newRowsForSplit	= (newSpanCount) * splitRowIntoRows;
			// Number of rows the split cells cover beyond the original span. Zero when RowSpan
			// divides evenly by the split count.
			remainingRowsToMergeIntoLastCell = (newRowsForSplit - this.Attributes.RowSpan);
			this.Attributes.RowSpan = newSpanCount;
			bottomCellsToMerge = splitRowIntoRows - 1;	
			// Index in the table's Rows, which can differ from _rowIndex in the layout grid.
			int rowIndex		= _container.Grid.IndexOfRowWithCell(this);
			// One new Row per extra part, each holding a single new cell with the rounded-up row
			// span.
			for( int i=rowIndex  +1; i< rowIndex  + bottomCellsToMerge + 1; i++)
			{
				Row newRow		= new Row();
				if(i < _container.Grid.Rows.Count)
					_container.Grid.Rows.Insert(i, newRow);
				else
					_container.Grid.Rows.Add( newRow );
				PageCell newCell = new PageCell();
				newCell.Attributes.RowSpan = newSpanCount;
				newRow.Cells.Add( newCell );
			}

			if(remainingRowsToMergeIntoLastCell != 0)
			{
				ILayoutItem cellInfo;
				// Every other cell in this cell's grid row is lengthened by the surplus so the row
				// stays level with the taller split.
				LayoutRow row = _container.Grid.RowSlots[this._rowIndex];
				for(int i=0, len = (row).Count; i<len; i++)
				{
					cellInfo = row[i] as ILayoutItem;
					if((cellInfo as PageCell) != this)
					{
						(cellInfo as ITableCell).Attributes.RowSpan += remainingRowsToMergeIntoLastCell;
					}
				}

			}

			_container.Grid.PerformLayout();
		}

		/// <summary>
		/// Deletes the current cell and its contents.
		/// </summary>
		public void Delete()
		{
			// The cell is removed only when its parent row can be found; otherwise nothing changes
			// and no re-parse happens.
			TableRow oCell		= _container.Grid.FindRowOfCell(this);
			if(oCell != null)
			{
				oCell.Cells.Remove( this );
				_container.Grid.PerformLayout();
			}
		}

		#endregion
	}
}
