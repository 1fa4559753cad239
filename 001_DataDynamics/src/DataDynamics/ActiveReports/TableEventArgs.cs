using System;

namespace DataDynamics.ActiveReports
{
	/// <summary>A cell was added to or removed from a table.</summary>
	internal class CellEventArgs : EventArgs
	{
		public readonly ITableCell Cell;

		public CellEventArgs(ITableCell cell)
		{
			this.Cell = cell;
		}
	}

	/// <summary>A row was added to or removed from a table.</summary>
	internal class RenderEventArgs : EventArgs
	{
		public readonly TableRow Row;

		public RenderEventArgs(TableRow row)
		{
			this.Row = row;
		}
	}

	/// <summary>A column was added to or removed from a table.</summary>
	internal class PageEventArgs : EventArgs
	{
		public readonly ColumnElement Column;

		public PageEventArgs(ColumnElement column)
		{
			this.Column = column;
		}
	}
}
