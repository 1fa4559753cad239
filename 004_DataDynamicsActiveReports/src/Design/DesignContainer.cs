/*
 * Keeps a tree of design objects and handles hit tests, repaints and painting for it. Each
 * DesignContainer's children have coordinates relative to its bounds. Hit tests move the point
 * into those coordinates and recurse into children that have children of their own.
 * GetAbsoluteLocation climbs the TopContainer chain back to surface coordinates. List order is
 * stacking order: painting runs from first to last and hit tests from last to first, so the
 * element drawn on top is found first.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using DataDynamics.ActiveReports.InternalC;
	using System.ComponentModel.Design;

	
	#region Declare the SelectionStyle object

	internal class SelectionStyle
	{
		public PointF offset = (PointF)new Point(0,0);
		public Color highlightColor = SystemColors.Highlight;

		public SelectionStyle()
		{
		}
	}

	#endregion

	#region declare GrabHandle object

	/// <summary>
	/// SimpleHitTest fills this through a ref parameter; a non-null result means the point fell on
	/// a handle rather than on the object's body.
	/// </summary>
	internal class GrabHandle
	{
		public System.Windows.Forms.Cursor cursor = Cursors.Arrow;
		public int tag;

		public GrabHandle(Cursor grabcursor, int tag)
		{
			this.cursor = grabcursor;
			this.tag = tag;
		}
	}

	/// <summary>
	/// The tags of the eight grab handles around a selected rectangle (a line's end handles are
	/// 1 and 2).
	/// </summary>
	internal static class GrabHandlePosition
	{
		public const int TopLeft = 1, TopMiddle = 2, TopRight = 3, MiddleLeft = 4, MiddleRight = 5;
		public const int BottomLeft = 6, BottomMiddle = 7, BottomRight = 8;
	}
	#endregion

	#region Declare the DesignContainer object : Parent Box

	/// <summary>
	/// An empty container reports GetChildren as null until its first AddElement, so hit tests
	/// treat it as a leaf instead of casting it and recursing into it.
	/// </summary>
	internal class DesignContainer : RectangleDesignObject, IDesignObject
	{
		private DesignSurface CurRef = null;
		private DesignContainer TopContainer = null;

		public void SetParent (DesignContainer parentContainer)
		{
			this.TopContainer = parentContainer;
		}

		private ArrayList elements = null;
		private GroupTree groupTree = new GroupTree();

		public DesignContainer(DesignSurface c)
		{
			this.CurRef = c;
			base.surface = c;
			this.TopContainer = null;
		}

		public GroupTree GetSelection()
		{
			return this.groupTree;
		}

		/// <summary>
		/// The first pass returns a selected element only when one of its handles was hit, so a
		/// handle can still be grabbed when another element overlaps it. For example, a container
		/// at (100, 50) tests a click at (130, 60) as (30, 10) against its children.
		/// </summary>
		public bool HitTestPoint (System.Drawing.PointF hitP, ref IDesignObject parent, ref IDesignObject obj)
		{
			hitP.X -= base.bounds.X;
			hitP.Y -= base.bounds.Y;

			int nCount;
			int i;
			GrabHandle grab = null;

			if (elements==null)
				return false;
			nCount = elements.Count;

			i = nCount-1;

			for(; i>=0; i--)
			{
				if (GetElement(i).IsSelected && GetElement(i).SimpleHitTest(hitP, ref grab) && grab!=null )
				{
					parent = this;
					obj = GetElement(i);
					return true;
				}
			}

			for(i = nCount-1; i>=0; i--)
			{
				if ((GetElement(i)).SimpleHitTest(hitP, ref grab) )
				{
					if(GetElement(i).GetChildren()==null) 
					{
						parent = this;
						obj = GetElement(i);
						return true;
					}

					// An element that has children must be a DesignContainer or this cast throws;
					// if nothing inside it is hit, the container itself is returned with this as
					// parent.
					DesignContainer tempContainer = (DesignContainer)GetElement(i);
					bool Re = tempContainer.HitTestPoint(hitP, ref parent, ref obj);
					if (Re) 
						return true;

					parent = this;
					obj = tempContainer;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Works like the second pass of HitTestPoint, but tests bounds intersection and gives no
		/// preference to selected elements.
		/// </summary>
		public bool HitTestRectangle(System.Drawing.RectangleF hitP, ref IDesignObject parent, ref IDesignObject obj)
		{
			hitP.X -= base.bounds.X;
			hitP.Y -= base.bounds.Y;

			if (elements==null)
				return false;

			int nCount = elements.Count;

			for (int i=nCount-1; i>=0; i--)
			{
				if ((GetElement(i).GetBounds()).IntersectsWith(hitP))
				{
					if(GetElement(i).GetChildren()==null) 
					{
						parent = this;
						obj = GetElement(i);
						return true;
					}

					DesignContainer tempContainer = (DesignContainer)GetElement(i);
					bool Re = tempContainer.HitTestRectangle(hitP, ref parent, ref obj);
					if (Re) 
						return true;

					parent = this;
					obj = tempContainer;
					return true;
				}
			}
			return false;
		}

		public void InvalidateHandle(GroupTree.GroupNode a)
		{
			Rectangle tmp = CurRef.ToDevice(a.GetBounds2());

			// Grows the area by 7 device units on each side plus one more on the right and bottom:
			// a rectangle at (5, 5) of 20 by 10 becomes (-2, -2) of 35 by 25.
			tmp.Inflate(7, 7);							
			tmp.Width = tmp.Width + 1;					
			tmp.Height = tmp.Height + 1;				  
			
			CurRef.Invalidate(tmp);
		}

		public void InvalidateElement(IDesignObject obj)
		{

			RectangleF mBounds = obj.GetBounds();
			// Child bounds are relative to this container, so they are shifted to surface
			// coordinates before the device conversion.
			mBounds.Offset(this.GetAbsoluteLocation());
			Rectangle r = CurRef.ToDevice (mBounds);

			r.Inflate(7, 7);							
			r.Width += 1;					
			r.Height += 1;				  
			
			CurRef.Invalidate(r);
		}

		/// <summary>
		/// A child at (5, 5) inside an outermost container at (10, 20) yields (15, 25).
		/// </summary>
		public System.Drawing.PointF GetAbsoluteLocation()
		{
			if (TopContainer==null)
				return base.bounds.Location;

			PointF pt = TopContainer.GetAbsoluteLocation();
			pt.X += base.bounds.X;
			pt.Y  += base.bounds.Y;

			return pt;
		}

		#region Implement of IDesignObject
		ArrayList IDesignObject.GetChildren()
		{
			return elements;
		}
		#endregion

		/// <summary>
		/// There is no duplicate check, so adding the same object twice lists it twice; any Tag the
		/// object already had is replaced.
		/// </summary>
		public void AddElement(IDesignObject obj)
		{
			if(elements==null)
			{
				elements = new ArrayList();
			}

			elements.Add(obj);
			obj.SetSurface(CurRef);
			obj.Tag = new DesignSurface.EmptyMarker();
		}

		/// <summary>
		/// Returns a copy; the result is null before the first AddElement, but an empty array once
		/// every element has been removed.
		/// </summary>
		public IDesignObject[] Elements
		{
			get
			{
				if ( elements == null )
					return null;

				IDesignObject[] ret = new IDesignObject[elements.Count];
				elements.CopyTo (ret);
				return ret;
			}
		}

		/// <summary>
		/// map[i] is the new index of the element now at i: with {2, 0, 1} the first element moves
		/// to the last slot. A map of the wrong length is ignored, and repeated targets overwrite
		/// slots and leave others null. Moved elements are invalidated so they repaint in their new
		/// stacking order.
		/// </summary>
		public void Reorder(int[] map)
		{
			int count = elements.Count;
			if (count != map.Length)
				return;

			ArrayList temp = new ArrayList(count);

			int i;
			for (i=0;i<count;i++)
			{
				temp.Add(null);
			}

			for (i=0;i<count;i++)
			{
				temp[map[i]] = elements[i];
				if (map[i] != i)
					InvalidateElement((IDesignObject)elements[i]);
			}

			elements = temp;
		}

		public void RemoveElement(IDesignObject obj)
		{
			elements.Remove(obj);
		}

		public void SetBounds(RectangleF r)
		{
			base.bounds = r;
		}

		public void PaintChildren(System.Drawing.Graphics g, Point offsetP)
		{
			if (elements == null)
				return;

			offsetP.Offset(CurRef.ToDeviceX(base.bounds.Left),CurRef.ToDeviceX(base.bounds.Top));

			int i;
			int nCount = elements.Count;
			GraphicsCache graphicsCache = new GraphicsCache(g);
			for(i=0; i<nCount; i++)
			{
				IDesignObject element = (IDesignObject)elements[i];
				element.PaintContent(graphicsCache, offsetP);
			}
			// Selection rectangles are drawn after all contents so that no later element covers
			// them; group handles are drawn last.
			for(i = 0; i<nCount; i++) 
			{
				IDesignObject element = (IDesignObject)elements[i];
				if( !element.IsSelected )
					continue;

				element.PaintSelectionRect(g, offsetP, CurRef, CurRef.selectionState.GetSelectionState(element));
			}
			
			ArrayList arr = this.groupTree.GetSelectedNodes();
			nCount = arr.Count;
			for (i=0;i<nCount;i++)
			{
				if ( ((GroupTree.GroupNode)arr[i]).IsSelected )
				{
					Rectangle dev = CurRef.ToDevice ( ((GroupTree.GroupNode)arr[i]).GetBounds2());
					// Each group node is cast to IDesignObject to get its selection state, so
					// GroupNode must implement that interface.
					DesignSurface.DrawSelectionHandles(g,dev,CurRef.selectionState.GetSelectionState((IDesignObject)arr[i]),CurRef.BackColor);
				}
			}
		}

		private IDesignObject GetElement(int ia)
		{
			return (IDesignObject)elements[ia];
		}

		public bool HitTestGrabHandle(System.Drawing.PointF hitP, ref GrabHandle grabHandle)
		{
			object sO;

			return HitTestElement(hitP, out sO, ref grabHandle);
		}

		/// <summary>
		/// hitP must already be in this container's own coordinates. For a nested container, the
		/// point is moved into the child's coordinates and searched there before the container
		/// itself is tested. A hit inside still reports the direct child, so sO is always an
		/// element of this list.
		/// </summary>
		public bool HitTestElement(System.Drawing.PointF hitP, out object sO, ref GrabHandle grabHandle)
		{
			sO = null ;

			if (elements==null)
				return false;

			int nCount = elements.Count;
			int i = nCount-1;

			for(;i>=0; i--)   //check push down for hitP ; return grabHandle
			{
				IDesignObject obj = GetElement(i);
				if (obj.IsSelected)
				{
					if (obj.GetChildren()!=null) 
					{
						System.Drawing.PointF pt = obj.GetBounds().Location;
						System.Drawing.PointF newp = hitP;
						newp.X -= pt.X;
						newp.Y -= pt.Y;
						bool sup = ((DesignContainer)obj).HitTestElement(newp, out sO, ref grabHandle);

						if (sup) 
						{
							sO = obj;
							return true;
						}
					}

					if(obj.SimpleHitTest(hitP, ref grabHandle))
					{
						sO = obj;
						return true;
					}
				}
			}

			for(i = nCount-1; i>=0; i--)
			{
				IDesignObject obj = GetElement(i);
				if(!obj.IsSelected)
				{
					if (obj.GetChildren()!=null) 
					{
						System.Drawing.PointF pt = obj.GetBounds().Location;
						System.Drawing.PointF newp = hitP;
						newp.X -= pt.X;
						newp.Y -= pt.Y;
						bool sup = ((DesignContainer)obj).HitTestElement(newp, out sO, ref grabHandle);

						if (sup) 
						{
							sO = obj;
							return true;
						}
					}
					if(obj.SimpleHitTest(hitP, ref grabHandle))
					{
						sO = obj;
						return true;
					}
				}
			} 

			return false;
		}
	}

	#endregion

	#region Declare GridSettings object class

	/// <summary>
	/// snapToGrid draws the grid and showGrid snaps to it (the Designer's DrawGrid and SnapGrid);
	/// gridWidth and gridHeight are the divisions of an inch or centimetre (GridX, GridY).
	/// </summary>
	internal class GridSettings
	{
		public bool snapToGrid = true;

		public int gridWidth = 16;

		public int gridHeight = 16;

		public bool showGrid = true;

		public GridSettings()
		{

		}
	}
	#endregion
}
