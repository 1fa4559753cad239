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
		
		internal ArrayList rows;
		internal ArrayList columns;
		internal SizeF size;
		internal Margins region;
		internal bool morePages;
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
			rows = layoutRows;
			columns = layoutColumns;
			this.size = size;
			region = margins;
			morePages = appendPageBreak;
			_disposed = false;
		}
		
		#endregion
		
        /// <summary>
        /// Calls to this method are dropped from builds without DEBUG defined, so the export must
        /// not depend on anything it does.
        /// </summary>
        [Conditional("DEBUG")]
		public void CheckOrder() {
			if(rows != null) {
				RowLayout r1, r2;
				bool aa_invalid = false;
				// Only neighbours are compared and equal positions pass; with fewer than two
				// entries the loop body never runs.
				for(int i = 0; i < rows.Count - 1; i++) {
					r1 = (RowLayout)rows[i];
					r2 = (RowLayout)rows[i + 1];
					
					if(r1.Position > r2.Position) {
						aa_invalid = true;
						break;
					}				
				}
			}
			
			if(columns != null) {
				ColumnBand c1, c2;
				bool aa_invalid = false;
				for(int i = 0; i < columns.Count - 1; i++) {
					c1 = (ColumnBand)columns[i];
					c2 = (ColumnBand)columns[i + 1];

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
			get { return rows; }
			set { rows = value; }
		}
		
		/// <summary>
		/// A list of the columns emitted by a page layout.
		/// </summary>
		public ArrayList LayoutColumns
		{
			get { return columns; }
			set { columns = value; }
		}
		
		/// <summary>
		/// The size of the page
		/// </summary>
		public SizeF PageSize
		{
			get { return size; }
		}
		
		/// <summary>
		/// The margins of the page
		/// </summary>
		public Margins PageMargins
		{
			get { return region; }
		}
		
		/// <summary>
		/// Whether or not a page break should be placed after the page to which this layout
		/// result corresponds
		/// </summary>
		public bool AppendPageBreak
		{
			get { return morePages; }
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
			if (disposing && rows != null)
			{
				foreach (RowLayout row in rows)
				{
					row.Cells.Dispose(true);
				}
			}
			
			_disposed = true;
		}
		
		#endregion
	}
}
