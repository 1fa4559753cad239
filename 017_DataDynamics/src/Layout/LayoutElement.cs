/*
 * Defines the elements placed on a sheet layout: an abstract base that holds bounds, a cloned
 * style context, an optional border, a lazily created sub-element list and links to a row and a
 * column band. Each subclass renders into a sheet cell range and adds its style to a CellRenderer.
 * Four comparers order elements by Top, Left or both. At equal Left, LeftFirstComparer puts
 * background elements ahead of the others. Spacer and border elements have no content, count as
 * background and render nothing, and a border element only merges its border sides into a cell.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

using DataDynamics.ActiveReports;

namespace Layout
{
	/// <summary>
	/// The row and entry fields are internal and are not assigned here, so they stay null until the
	/// code that builds the layout sets them.
	/// </summary>
	internal  abstract class LayoutElement
	{
		protected System.Drawing.RectangleF bounds;
		protected CanvasIteration.StyleContext styleContext;
		protected System.Collections.ArrayList subElements;
		protected DataDynamics.ActiveReports.Border border;
		internal RowLayout row;
		internal ColumnBand entry;

		public abstract bool HasContent { get; }
		public abstract bool IsBackground { get; }

		public abstract void Render (DataDynamics.SpreadBuilder.DDSheet sheet, int xlStartRow, int xlStartCol, int xlEndRow, int xlEndCol, bool useCellMerging);
		public abstract void RenderStyle (CellRenderer cell);


		// inner use mark.
		internal bool hasBeenRendered = false;


		/// <summary>
		/// Throws ArgumentNullException for a null styleContext and stores the result of its
		/// Clone() instead of the passed object; if Clone returns anything other than a
		/// StyleContext, the as cast leaves the field null.
		/// </summary>
		public LayoutElement(System.Drawing.RectangleF bounds, CanvasIteration.StyleContext styleContext)
		{
			if (styleContext == null)
			{
				throw new System.ArgumentNullException("styleContext");
			}
			this.bounds = bounds;
			this.styleContext = styleContext.Clone() as CanvasIteration.StyleContext;
		}
	
		public virtual System.Drawing.RectangleF Bounds
		{
			get
			{
				return this.bounds;
			}
			set
			{
				this.bounds = value;
			}
		}


		/// <summary>
		/// Unlike the constructor, the setter stores the given object itself, so a context assigned
		/// here stays shared with the caller.
		/// </summary>
		public virtual CanvasIteration.StyleContext StyleContext
		{
			get
			{
				return this.styleContext;
			} 
			set
			{
				styleContext = value;
			}
		}


		public virtual DataDynamics.ActiveReports.Border Border
		{
			get
			{
				return this.border;
			}
			set
			{
				this.border = value;
			}
		}


		/// <summary>
		/// Created on the first read, so the getter never returns null and elements that never
		/// touch it allocate no list.
		/// </summary>
		public virtual System.Collections.ArrayList SubElements
		{
			get
			{
				if (this.subElements == null)
				{
					this.subElements = new System.Collections.ArrayList();
				}
				return this.subElements;
			}
		}
	}
}

namespace Layout
{
	/// <summary>
	/// Sorts by RectangleF.Top, then by RectangleF.Left.
	/// </summary>
	internal class TopLeftComparer : IComparer
	{
		public TopLeftComparer()
		{
		}
		
		
		/// <summary>
		/// A null x is reported as smaller before y is examined, a null y as larger, and any
		/// non-LayoutElement argument throws ArgumentException.
		/// </summary>
		public  int  Compare(object x, object y)
		{
			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}
			
			if(!(x is LayoutElement))
			{
				throw new System.ArgumentException("x");
			}
			if(!(y is LayoutElement))
			{
				throw new System.ArgumentException("y");
			}
			
			LayoutElement x1 = (LayoutElement)x, y1 = (LayoutElement)y; 
			float diff;
			// Left breaks ties only when the Tops are exactly equal as floats; for example Tops 10
			// and 10 with Lefts 5 and 3 give diff 2, so the result is 1.
			if(x1.Bounds.Top == y1.Bounds.Top)
			{
				diff = x1.Bounds.Left - y1.Bounds.Left;
			}
			else
			{
				diff = x1.Bounds.Top - y1.Bounds.Top;
			}
			// The float difference is reduced to its sign rather than cast to int, since a gap
			// such as 0.4 would truncate to 0 and make distinct positions compare equal.
			if (diff < 0)
			{
				return   -1;
			}

			if (diff > 0)
			{
				return   1;
			}

			return 0;
		}
	}

	/// <summary>
	/// Sorts by RectangleF.Left, background elements first.
	/// </summary>
	internal class LeftFirstComparer : IComparer
	{
		public LeftFirstComparer()
		{
		}
		
		
		/// <summary>
		/// Two nulls compare equal and a single null sorts first; non-LayoutElement arguments throw
		/// ArgumentException.
		/// </summary>
		public  int  Compare(object x, object y)
		{
			if (x == null)
			{
				if (y == null)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}

			if (y == null)
			{
				return 1;
			}
			
			if(!(x is LayoutElement))
			{
				throw new System.ArgumentException("x");
			}
			if(!(y is LayoutElement))
			{
				throw new System.ArgumentException("y");
			}
			
			LayoutElement x1 = (LayoutElement)x, y1 = (LayoutElement)y; 
			// First, comparing Left
			float diff = x1.Bounds.Left - y1.Bounds.Left;
			if (diff < 0)
			{
				return   -1;
			}

			if (diff > 0)
			{
				return   1;
			}

			// Second, background controls if there is any
			if (x1.IsBackground)
			{
				if (y1.IsBackground)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				if (y1.IsBackground)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}
	}
}

namespace Layout
{
	/// <summary>
	/// Sorts by RectangleF.Top.
	/// </summary>
	internal class TopComparer : IComparer
	{
		public TopComparer()
		{
		}
		
		
		/// <summary>
		/// Only Top is compared, so elements on the same Top compare equal whatever their Left.
		/// </summary>
		public  int  Compare(object x, object y)
		{
			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}
			
			if(!(x is LayoutElement))
			{
				throw new System.ArgumentException("x");
			}
			if(!(y is LayoutElement))
			{
				throw new System.ArgumentException("y");
			}
			
			LayoutElement x1 = (LayoutElement)x, y1 = (LayoutElement)y; 
			float diff = x1.Bounds.Top - y1.Bounds.Top;
			if (diff < 0)
			{
				return   -1;
			}

			if (diff > 0)
			{
				return   1;
			}

			return 0;
		}
	}
}



namespace Layout
{
	/// <summary>
	/// Sorts by RectangleF.Left.
	/// </summary>
	internal class LeftComparer : IComparer
	{
		/// <summary>
		/// Shared instance; the private constructor makes this the only way to get a LeftComparer.
		/// </summary>
		public static readonly LeftComparer Instance = new LeftComparer();

		private LeftComparer() 
		{
		}
		
        // IComparer Members:
		
		public int Compare(object x, object y)
		{
			// There is no separate null check here: null fails the is test and throws
			// ArgumentException, unlike the other comparers, which order nulls.
			if(!(x is LayoutElement))
			{
				throw new System.ArgumentException("x");
			}
			if(!(y is LayoutElement))
			{
				throw new System.ArgumentException("y");
			}
			
			LayoutElement x1 = (LayoutElement)x, y1 = (LayoutElement)y;
			float diff = x1.Bounds.Left - y1.Bounds.Left;
			if (diff < 0)
			{
				return   -1;
			}

			if (diff > 0)
			{
				return   1;
			}

			return 0;
		}
	}
}



namespace Layout
{
	/// <summary>
	/// Keeps the bounds passed as originalBounds apart from the bounds given to the base class;
	/// because it is background, LeftFirstComparer places it ahead of content elements at the same
	/// Left.
	/// </summary>
	internal class SpacerElement : LayoutElement
	{
		private System.Drawing.RectangleF originalBounds;

		public SpacerElement(System.Drawing.RectangleF bounds, CanvasIteration.StyleContext styleContext, System.Drawing.RectangleF originalBounds) : base (bounds, styleContext)
		{
			this.originalBounds = originalBounds;
		}

		public System.Drawing.RectangleF OriginalBounds
		{
			get
			{
				return this.originalBounds;
			}
		}

		public override void Render(DataDynamics.SpreadBuilder.DDSheet sheet, int xlStartRow, int xlStartCol, int xlEndRow, int xlEndCol, bool useCellMerging)
		{
		}

		public override void RenderStyle(CellRenderer cell)
		{
		}
		
		public override bool HasContent
		{
			get
			{
				return false;
			}
		}

		public override bool IsBackground
		{
			get
			{
				return true;
			}
		}



	} //class SpacerElement

}

namespace Layout
{
	internal class BorderElement : LayoutElement
	{
		/// <summary>
		/// Stores the given border object directly as this element's Border; RenderStyle reads it,
		/// so it must not be null.
		/// </summary>
		public BorderElement(System.Drawing.RectangleF bounds, CanvasIteration.StyleContext styleContext, System.Drawing.RectangleF originalBounds, DataDynamics.ActiveReports.Border originalBorder) : base (bounds, styleContext)
		{
			this.border = originalBorder;
		}
		
		public override void Render(DataDynamics.SpreadBuilder.DDSheet sheet, int xlStartRow, int xlStartCol, int xlEndRow, int xlEndCol, bool useCellMerging)
		{
		}

		public override void RenderStyle(CellRenderer cell)
		{
			// If 'cell' does not have a border of its own yet, setup 'cell' so that it uses
			// a copy of the border of 'this'.
			if (cell.OuterBorder == null)
			{
				// The cell gets a copy of this element's border, so the merges below and those of
				// later elements in the cell leave this element's own Border object unchanged.
				cell.OuterBorder = this.Border.Clone();
			}
			
			DataDynamics.ActiveReports.Border cellBorder = cell.OuterBorder;

			// Only sides whose style is not None overwrite the cell's style and colour, so several
			// border elements in one cell combine side by side; for example, an element with only
			// a Solid top changes just the cell's top style and colour.
			if (this.Border.TopStyle != BorderLineStyle.None)
			{
				cellBorder.TopStyle = this.Border.TopStyle;
				cellBorder.TopColor = this.Border.TopColor;
			}
			if (this.Border.LeftStyle != BorderLineStyle.None)
			{
				cellBorder.LeftStyle = this.Border.LeftStyle;
				cellBorder.LeftColor = this.Border.LeftColor;
			}
			if (this.Border.RightStyle != BorderLineStyle.None)
			{
				cellBorder.RightStyle = this.Border.RightStyle;
				cellBorder.RightColor = this.Border.RightColor;
			}
			if (this.Border.BottomStyle != BorderLineStyle.None)
			{
				cellBorder.BottomStyle = this.Border.BottomStyle;
				cellBorder.BottomColor = this.Border.BottomColor;
			}
		}
		
		public override bool HasContent
		{
			get
			{
				return false;
			}
		}

		public override bool IsBackground
		{
			get
			{
				return true;
			}
		}

	} //class BorderElement

} // namespace 
