/*
 * Table row that holds four formatting objects (layout info, cell margins, padding, spacing
 * edges), each created in the constructor and exposed as a settable property, plus flags and a
 * depth. A new row is design-visible, gets a fresh border, and starts with zero inset and spacing.
 * It reports whether it heads its table and counts its visible cells.
 */
using DataDynamics.ActiveReports;
namespace App.Documents.Formatting
{
	internal class BoxStyle : TableRow
	{
		private LayoutInfo content=null;
		private CellMargins layout=null;
		private Padding inset=null;
		private SpacingEdges spacing=null;

		internal bool IsEnabled=false;
		internal bool IsExpanded=false;
		internal int Depth=0;


		internal BoxStyle()
		{
			content = new LayoutInfo();
			layout = new CellMargins();
			inset = new Padding();
			spacing = new SpacingEdges();

			
			this.DesignVisible=true;
			
			this.Style.Border = new Border();
			inset.Value = 0;
			spacing.Value = 0;
		}


		/// <summary>
		/// Returns the Padding object
		/// </summary>
		internal Padding Inset
		{
			get
			{
				return 
					this.inset;
			}
			set
			{
				 this.inset = value;
			}
		}

		internal SpacingEdges Spacing
		{
			get
			{
				return 
					this.spacing;
			}
			set
			{
				 this.spacing = value;
			}
		}

		
		internal CellMargins Layout
		{

			get
			{
				return 
					this.layout;
			}
			set
			{
				 this.layout = value;
			}
		}
	

		internal LayoutInfo Content
		{
			get
			{
				return 
					this.content;
			}
			set
			{
				 this.content = value;
			}
		}
	

		/// <summary>
		/// Returns the total number of the visible cells
		/// </summary>
		/// <summary>
		/// The first row of its table: the one that places the table.
		/// </summary>
		internal bool IsFirstRow
		{
			// False when the row has no table or the table has no rows; otherwise compares this
			// row with Rows[0].
			get { return this.Table != null && this.Table.Rows.Count > 0 && this.Table.Rows[0] == this; }
		}

		internal int CountVisibleItems()
		{
			int lnCount = this.Cells.Count;
			int lnRetval = 0;
			
			foreach (TableCell lvItem in this.Cells)
			{ 
				// Visibility is read through the ITableCell interface; three cells with one hidden
				// gives 2.
				if(((ITableCell)lvItem).IsVisible)
					lnRetval++;
			}
			return lnRetval;
		}
	}


}
