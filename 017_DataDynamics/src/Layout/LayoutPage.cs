using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using DataDynamics.ActiveReports.Document;

namespace Layout
{
	/// <summary>
	/// Represents a result portion of a layout process
	/// </summary>
	internal class LayoutPage : IDisposable
	{
		#region Private fields
		
		private ArrayList _rows;
		private ArrayList _columns;
		private SizeF _size;
		private Margins _margins;
		private bool _appendPageBreak;
		private bool _disposed = false;
		
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Creates a new instance of the LayoutPage class with the specified size, margins
		/// and forced page break setting, without row or column layout information
		/// </summary>
		public LayoutPage(SizeF size, Margins margins, 
			bool appendPageBreak) : 
			this(size, margins, appendPageBreak, null, null)
		{
		}
		
		/// <summary>
		/// Creates a new instance of the LayoutPage class with the specified sorted lists
		/// of emitted rows and columns as well as the specified margins and forced page break
		/// setting
		/// </summary>
		/// <remarks>
		/// If <b>layoutRows</b> or <b>layoutColumns</b> is null, then the layout result does not
		/// contain column/row-based layout information.
		/// </remarks>
		public LayoutPage(SizeF size, Margins margins, 
			bool appendPageBreak, ArrayList layoutRows, ArrayList layoutColumns)
		{
			// The lists are kept by reference, not copied; null means the page has no row or
			// column layout.
			_rows = layoutRows;
			_columns = layoutColumns;
			_size = size;
			_margins = margins;
			_appendPageBreak = appendPageBreak;
			_disposed = false;
		}
		
		#endregion
		
        /// <summary>
        /// Calls to this method are dropped from builds without DEBUG defined, so the export must
        /// not depend on anything it does.
        /// </summary>
        [Conditional("DEBUG")]
		public void CheckOrder() {
			if(_rows != null) {
				RowLayout r1, r2;
				bool aa_invalid = false;
				// Only neighbours are compared and equal positions pass; with fewer than two
				// entries the loop body never runs.
				for(int i = 0; i < _rows.Count - 1; i++) {
					r1 = (RowLayout)_rows[i];
					r2 = (RowLayout)_rows[i + 1];
					
					if(r1.Position > r2.Position) {
						aa_invalid = true;
						break;
					}				
				}
			}
			
			if(_columns != null) {
				ColumnBand c1, c2;
				bool aa_invalid = false;
				for(int i = 0; i < _columns.Count - 1; i++) {
					c1 = (ColumnBand)_columns[i];
					c2 = (ColumnBand)_columns[i + 1];

					if(c1.Position > c2.Position) {
						aa_invalid = true;
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// A list of the rows emitted by a page layout
		/// </summary>
		public ArrayList LayoutRows
		{
			get { return _rows; }
			set { _rows = value; }
		}
		
		/// <summary>
		/// A list of the columns emitted by a page layout.
		/// </summary>
		public ArrayList LayoutColumns
		{
			get { return _columns; }
			set { _columns = value; }
		}
		
		/// <summary>
		/// The size of the page
		/// </summary>
		public SizeF PageSize
		{
			get { return _size; }
		}
		
		/// <summary>
		/// The margins of the page
		/// </summary>
		public Margins PageMargins
		{
			get { return _margins; }
		}
		
		/// <summary>
		/// Whether or not a page break should be placed after the page to which this layout
		/// result corresponds
		/// </summary>
		public bool AppendPageBreak
		{
			get { return _appendPageBreak; }
		}
		
		/// <summary>
		/// With disposing false this only marks the page as disposed.
		/// </summary>
		~LayoutPage()
		{
			Dispose(false);
		}
		
		#region IDisposable Members

		/// <summary>
		/// Implemented explicitly, so callers need an IDisposable reference or the public
		/// Dispose(bool).
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
		}
		
		/// <summary>
		/// This method releases unmanaged resourced used by this instance and optionally
		/// releases any managed resources.
		/// </summary>
		/// <param name="disposing">When true, the method releases managed resources as well as
		/// unmanaged resources; when false, unmanaged resources are released</param>
		/// <remarks>
		/// This method is called by the IDisposable.Dispose() method with disposing set to
		/// true, as well as the destructor with disposing set to false
		/// </remarks>
		public virtual void Dispose(bool disposing)
		{
			// Repeated calls return here, so each row's cell data is freed at most once.
			if(_disposed)
				return;
			
			// Cell data is freed only on an explicit Dispose. From the finalizer the rows are
			// other managed objects that may already have been finalized, so they are left alone.
			if (disposing && _rows != null)
			{
				foreach (RowLayout row in _rows)
				{
					row.Cells.Dispose(true);
				}
			}
			
			_disposed = true;
		}
		
		#endregion
	}
}
