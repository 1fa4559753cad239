using System;
using System.Collections;
using System.Drawing;

namespace DataDynamics.ActiveReports
{
	#region GrowableArray

	#region LayoutRow

	/// <summary>
	/// This class is used to store data pointed to by lines to represent the
	/// height constraint settings of a row.
	/// </summary>
	internal class LayoutRow : ArrayList 
	{
		#region Member Variables

		/// <summary>
		/// Set only by the IsLastRow and CanGrow setters; Reset returns both to false.
		/// </summary>
		private bool canGrow			= false;
		private bool isLastRow			= false;
		/// <summary>
		/// Becomes true the first time MinHeight or MaxHeight is assigned, even if the value equals
		/// the default, and only Reset clears it.
		/// </summary>
		private bool hasHeightOverride	= false;	// Height constraint set
		/// <summary>
		/// Both limits start at 0.1 so an untouched row still reports a nonzero minimum and
		/// maximum.
		/// </summary>
		private float heightMin			= 0.1F;		// Minimum height
		private	float heightMax			= 0.1F;		// Maximum height constraint
		/// <summary>
		/// Zero until layout assigns it; it is not clamped between heightMin and heightMax here.
		/// </summary>
		private float actualHeight		= 0.0F;		// Height actually set
		private RectangleF bounds		= RectangleF.Empty;
		//
		private TableRow owner			= null;
		#endregion Member Variables

		#region Construction

		/// <summary>
		/// A row holds its cells as plain objects through ArrayList, so callers must cast what the
		/// Cell indexer returns.
		/// </summary>
		public LayoutRow()
		{
		}
		#endregion Construction

		#region Class Functions

		/// <summary>
		/// Reset variables and clear self
		/// </summary>
		public void Reset()
		{
			this.canGrow = false;
			this.isLastRow = false;
			this.hasHeightOverride = false;
			this.heightMin = 0.1F;
			this.heightMax = 0.1F;
			// Reset restores exactly the field initializers, so a pooled instance matches a new
			// one.
			this.actualHeight = 0.0F;
			this.bounds = RectangleF.Empty;
			//
			// Clear the collection
			//
			base.Clear();
			// Owner is dropped after the cells are cleared, so a reused row never points at its
			// previous TableRow.
			this.owner = null;
		}

		public override string ToString()
		{
			// The trailing newline lets several rows be concatenated into one multi-line dump.
			return String.Format("LayoutRow Min Height: {0}, Max Height: {1}, Actual Height: {2}\n", MinHeight, MaxHeight, ActualHeight);
		}

		/// <summary>
		/// Cells are appended in call order; the index used by the Cell indexer is that order.
		/// </summary>
		internal void AddCell(object data)
		{
			base.Add(data);
		}

		#endregion Class Functions

		#region Property

		public RectangleF Bounds 
		{
			get { return bounds;}
		}

		public TableRow Owner 
		{
			get { return owner; }
		}

		/// <summary>
		/// Write-only by design: layout sets the rectangle here and readers use the read-only
		/// Bounds.
		/// </summary>
		internal RectangleF AssignBounds 
		{
			set { bounds = value;}
		}

		#region Extents

		internal bool HasHeightOverride 
		{
			get { return hasHeightOverride; }
		}

		/// <summary>
		/// Assigning either limit marks the row as overridden, so reading HasHeightOverride tells
		/// whether a caller ever constrained it.
		/// </summary>
		internal float MinHeight 
		{
			get { return heightMin; }
			set 
			{
				heightMin = value;
				hasHeightOverride = true;
			}
		}
				
		internal float MaxHeight 
		{
			get { return heightMax; }
			set 
			{
				heightMax = value;
				hasHeightOverride = true;
			}
		}

		internal float ActualHeight 
		{
			get { return actualHeight; }
			set { actualHeight = value; }
		}


		#endregion Extents

		/// <summary>
		/// Write-only counterpart of Owner; Reset sets the owner back to null.
		/// </summary>
		public TableRow AssignOwner 
		{
			set { owner = value; }
		}

		#region Indexers


		/// <summary>
		/// Index Rows in the collection by C#'s indexer 
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Cell")]
		internal object this[int index] 
		{
			// Read-only over the cells; there is no setter, so cells are only added through
			// AddCell and removed by Reset.
			get { return base[index]; }
		}

		#endregion Indexers


		#region Flags 


		internal bool IsLastRow 
		{
			get { return isLastRow; }
			set { isLastRow = value; }
		}


		internal bool CanGrow 
		{
			get { return canGrow; }
			set { canGrow = value; }
		}

		#endregion Flags



		#endregion Property

	}

	#endregion LayoutRow

	#region LayoutColumn

		/// <summary>
		/// This class is used to store data pointed to by lines to represent the
		/// width constraint settings of a column.
		/// </summary>
		internal class LayoutColumn : ArrayList 
		{

			#region Member Variables

			private bool canGrow			= false;
			private bool isLastColumn		= false;
			/// <summary>
			/// Becomes true on the first assignment to MinWidth or MaxWidth; only Reset clears it.
			/// </summary>
			private bool hasWidthOverride	= false;	// Width constraint set
			/// <summary>
			/// Same 0.1 defaults as LayoutRow, so untouched columns keep a nonzero width range.
			/// </summary>
			private float widthMin			= 0.1F;		// Minimum width
			private	float widthMax			= 0.1F;		// Maximum width constraint
			private float actualWidth		= 0.0F;		// Width actually set
			private RectangleF bounds		= RectangleF.Empty;
			//
			private ColumnElement owner		= null;

			#endregion Member Variables

			#region Construction

			/// <summary>
			/// Mirrors LayoutRow for the horizontal axis, with ColumnElement as its owner.
			/// </summary>
			public LayoutColumn()
			{
			}

			#endregion Construction

			#region Class Functions

			/// <summary>
			/// Reset variables and clear self
			/// </summary>
			public void Reset()
			{
				this.canGrow = false;
				this.isLastColumn = false;
				this.hasWidthOverride = false;
				this.widthMin = 0.1F;
				this.widthMax = 0.1F;
				this.actualWidth = 0.0F;
				this.bounds = RectangleF.Empty;
				// Unlike LayoutRow.Reset, the owner is cleared before the collection; both end
				// with no cells and no owner.
				this.owner = null;
				//
				// Clear the collection
				//
				base.Clear();
			}

			public override string ToString()
			{
				return String.Format("LayoutColumn Min Width: {0}, Max Width: {1}, Actual Width: {2}\n", MinWidth, MaxWidth, ActualWidth);
			}

			internal void AddCell(object data)
			{
				base.Add(data);
			}

			#endregion Class Functions

			#region Property

			public RectangleF Bounds 
			{
				get { return bounds;}
			}

			public ColumnElement Owner 
			{
				get { return owner; }
			}

			internal RectangleF AssignBounds 
			{
				set { bounds = value;}
			}

			#region Extents

			/// <summary>
			/// Setting either limit flags the column as having a width override.
			/// </summary>
			internal float MinWidth 
			{
				get { return widthMin; }
				set 
				{
					widthMin = value;
					hasWidthOverride = true;
				}
			}
				
			internal float MaxWidth 
			{
				get { return widthMax; }
				set 
				{
					widthMax = value;
					hasWidthOverride = true;
				}
			}

			internal float ActualWidth 
			{
				get { return actualWidth; }
				set { actualWidth = value; }
			}

			#endregion Extents

			public ColumnElement AssignOwner 
			{
				set { owner = value; }
			}

			#region Indexers


			/// <summary>
			/// Index Rows in the collection by C#'s indexer 
			/// </summary>
			[System.Runtime.CompilerServices.IndexerName("Cell")]
			internal object this[int index] 
			{
				get { return base[index]; }
			}

			#endregion Indexers


			#region Flags 


			internal bool HasWidthOverride 
			{
				get { return hasWidthOverride; }
			}

			internal bool IsLastColumn 
			{
				get { return isLastColumn; }
				set { isLastColumn = value; }
			}

			internal bool CanGrow 
			{
				get { return canGrow; }
				set { canGrow = value; }
			}

			#endregion Flags

			#endregion Property
		}

	#endregion LayoutColumn

	#region LayoutRowCollection

	/// <summary>
	/// Typesafe collection of LayoutRow objects.
	/// </summary>
	internal class LayoutRowCollection : ArrayList 
	{

		#region Construction

		/// <summary>
		/// Capacity only preallocates storage; the collection starts empty.
		/// </summary>
		public LayoutRowCollection(int capacity) : base(capacity) { }

		#endregion Construction

		#region Indexers

		/// <summary>
		/// Index Rows in the collection by C#'s indexer 
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Row")]
		public LayoutRow this[int index] 
		{
			// The cast throws InvalidCastException if a non-LayoutRow was added through the
			// untyped ArrayList methods.
			get { return (LayoutRow) base[index]; }
			set { base[index] = value; }
		}

		#endregion Indexers
	}

	#endregion LayoutRowCollection

	#region LayoutColumnCollection

		/// <summary>
		/// Typesafe collection of LayoutColumn objects.
		/// </summary>
		internal class LayoutColumnCollection : ArrayList 
		{

			#region Construction

			public LayoutColumnCollection(int capacity) : base(capacity) { }

			#endregion Construction


			#region Indexers

			/// <summary>
			/// Index Rows in the collection by C#'s indexer 
			/// </summary>
			[System.Runtime.CompilerServices.IndexerName("Column")]
			public LayoutColumn this[int index] 
			{
				// Throws InvalidCastException if anything other than a LayoutColumn was stored
				// through the base ArrayList API.
				get { return (LayoutColumn) base[index]; }
				set { base[index] = value; }
			}

			#endregion Indexers
		}

	#endregion LayoutColumnCollection

	#region LineCollection

		/// <summary>
		/// Typesafe collection of LayoutLine objects.
		/// </summary>
		internal class LineCollection : ArrayList 
		{
			#region Construction

			public LineCollection(int capacity) : base(capacity) { }
			#endregion Construction

			#region Indexers

			/// <summary>
			/// Index Rows in the collection by C#'s indexer 
			/// </summary>
			[System.Runtime.CompilerServices.IndexerName("Line")]
			public LayoutLine this[int index] 
			{
				get { return (LayoutLine) base[index]; }
				set { base[index] = value; }
			}

			#endregion Indexers

			#region Class Functions

			/// <summary>
			/// Writes a count header, then each line's own text back to back with no separator
			/// added here.
			/// </summary>
			public override string ToString() 
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				
				sb.AppendFormat("\tLine Count: {0}\r\n", Count);
				for(int i = 0; i < Count; i++) 
				{
					sb.AppendFormat("{0}", (this[i]).ToString());
				}

				return sb.ToString();
			} 

			#endregion Class Functions
		}

	#endregion LineCollection

	#endregion GrowableArray
}
