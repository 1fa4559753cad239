/*
 * Exposes a Table as a page-level object. Its spacing and appearance properties read and write the
 * table's Attributes directly. Rows come from the table and Columns from its BaseTable, and the
 * layout methods pass through to the BaseTable. Only Bounds is kept on this object itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
namespace DataDynamics.ActiveReports.Document
{
	public class PageTable
	{
		private RectangleF mBounds;
		private Table mTable;
						
		internal PageTable(Table table)
		{
			this.mTable=table;
		}
		
		#region Properties
		[Category("Data")]
		public string Summary
		{
			get
			{
				return this.mTable.Attributes.Summary;
			}
			set
			{
				this.mTable.Attributes.Summary=value;
			}
		}

		[Category("Data")]
		public float CellPadding
		{
			get
			{
				// Returns the stored Value whatever the unit type, unlike CellSpacing, which
				// reports -1 when automatic.
				return this.mTable.Attributes.CellPadding.Value;
			}
			set
			{
				// -1 selects automatic and leaves Value unchanged; any other value is stored as
				// inches.
				if (-1==value)
				{
					this.mTable.Attributes.CellPadding.Type=UnitType.Auto;
				}
				else
				{
					this.mTable.Attributes.CellPadding.Value=value;
					this.mTable.Attributes.CellPadding.Type=UnitType.Inches;
				}
			}
		}

		[Category("Data")]
		[DefaultValue(-1)]
		public float CellSpacing
		{
			get
			{
				// Automatic spacing reads back as -1, matching the setter's sentinel and the
				// DefaultValue attribute.
				if (this.mTable.Attributes.CellSpacing.Type==UnitType.Auto)
				{
					return -1;
				}
				return this.mTable.Attributes.CellSpacing.Value;
			}
			set
			{
				if (-1==value)
				{
					this.mTable.Attributes.CellSpacing.Type=UnitType.Auto;
				}
				else
				{
					this.mTable.Attributes.CellSpacing.Value=value;
					this.mTable.Attributes.CellSpacing.Type=UnitType.Inches;
				}
			}
		}
	
		[Category("Appearance")]
		public Border Rules
		{
			get
			{
				return this.mTable.Attributes.Rules;
			}
			set
			{
				this.mTable.Attributes.Rules=value;
			}
		}

		[Category("Appearance")]
		public Border  Border
		{
			get
			{
				return this.mTable.Attributes.Border;
			}
			set
			{
				this.mTable.Attributes.Border=value;
			}
		}
		
		#endregion
		#region Public Properties
		public TableAttributes Attributes
		{
			get
			{
				return this.mTable.Attributes;
			}
		}
		
		public RowCollection Rows
		{
			get
			{
				return this.mTable.Rows;
			}
		}
		
		public ColumnCollection Columns
		{
			get
			{
				return this.mTable.BaseTable.Columns;
			}
		}
		
		public RectangleF Bounds
		{
			get
			{
				return this.mBounds;
			}
			set
			{
				this.mBounds=value;
			}
		}

		/// <summary>
		/// Write-only; the list is handed straight to the table.
		/// </summary>
		public ArrayList BorderLines
		{
			set
			{
				this.mTable.BorderLines=value;
			}
		}
		#endregion
		#region Public Methods
		public void SuspendLayout()
		{
			this.mTable.BaseTable.SuspendLayout();
		}

		/// <summary>
		/// Resumes layout on the BaseTable and then runs a layout pass at once.
		/// </summary>
		public void ResumeLayout()
		{
			this.mTable.BaseTable.ResumeLayout();
			this.mTable.BaseTable.PerformLayout();
		}

		public void PerformLayout()
		{
			this.mTable.BaseTable.PerformLayout();
		}

		#endregion
	}
}
