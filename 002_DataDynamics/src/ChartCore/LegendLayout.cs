/*
 * Places child elements inside a rectangle, either stacking them one after another or positioning
 * them by margins. Children and their alignment records are registered through SetAlignment or
 * StoreAlignment. PrepareChildren then prepares the visible children and computes MinSize, which
 * ArrangeItems needs in order to scale and share out space. Horizontal orientation stacks children
 * top to bottom, and Vertical stacks them left to right. Alignment records live in a hashtable
 * keyed by each child's index in the children collection, so the two must change together.
 */
using System;
using System.Drawing; 
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	//Layout Manager 4 "box"
	internal class LegendLayout : IMarkerMetrics
	{
		#region structures and enums

		/// <summary>
		/// In ArrangeItems, only Center and Far move a flowing child; Near and Default both leave
		/// it at the start.
		/// </summary>
		internal enum LegendAlignment{Near, Center, Far, Default}

		internal enum LegendOrientation{Horizontal, Vertical}
		#endregion

		#region fields

		//alignment info for components

		private ObjectCollection2  components;
		/// <summary>
		/// Maps a child's index in components to its LabelPlacementInfo.
		/// </summary>
		private Hashtable         alignInfo;

		/// <summary>
		/// PrepareChildren sets both to the same value; they are zero until it runs.
		/// </summary>
		private SizeF              minSize;
		private SizeF              maxSize;

		private LegendOrientation  layoutOrientation;

		#endregion

		#region constructor
	
		public LegendLayout(LegendOrientation orientation)
		{
			alignInfo   = new Hashtable();

			layoutOrientation = orientation;

			components = new ObjectCollection2();

			minSize = new Size(0,0);
		}

		~LegendLayout()
		{
			alignInfo.Clear();
			components.Clear();
		}
		#endregion
		#region methods

		public ObjectCollection2 Children
		{
			get { return components; }
		}

		/// <summary>
		/// Adds the component if it is not yet registered; registering it again just replaces its
		/// alignment.
		/// </summary>
		public void StoreAlignment(CompositeElement component, LabelPlacementInfo alignment)
		{
			int index = components.IndexOf(component);

			if(index < 0)
				index = components.Add(component);

			alignInfo[index] = alignment;
		}

		public void SetAlignment(CompositeElement component, LegendAlignment alignment)
		{
			StoreAlignment(component, new LabelPlacementInfo(alignment));
		}
		
		public void ArrangeItems(GraphicsDevice device, RectangleF layoutRect)
		{
			SizeF tempMinSize = MinSize;

			// MinSize must be free of NaN, or a LegendLayoutException is thrown.
			if(float.IsNaN(tempMinSize.Width) || float.IsNaN(tempMinSize.Height))
				throw new LegendLayoutException("NaN value in min size");

			float wk = 1, hk = 1;

			// Content is scaled down only when MinSize exceeds the rectangle by more than 3
			// pixels: a minimum width of 203 in a 100-pixel rectangle gives wk = 100 / 204, about
			// 0.49.
			if((tempMinSize.Width > layoutRect.Width + 3))
				wk = layoutRect.Width / (tempMinSize.Width + 1);

			if((tempMinSize.Height > layoutRect.Height + 3))
				hk = layoutRect.Height / (tempMinSize.Height + 1);

			float availCriticalSize, availNosercriticalSize;

			// The spare room along the stacking direction is what the scaled minimum leaves free.
			// It is shared among children with positive offsets in proportion to their offset over
			// the stacked total, which is StackedHeight or StackedWidth.
			if(layoutOrientation == LegendOrientation.Horizontal)
			{
				availCriticalSize = StackedHeight;
				availNosercriticalSize = layoutRect.Height - tempMinSize.Height * hk;
			}
			else
			{
				availCriticalSize = StackedWidth;
				availNosercriticalSize = layoutRect.Width - tempMinSize.Width * wk;
			}

			// cr is the running slot; only its position along the stacking direction carries over
			// from one child to the next.
			RectangleF cr = new RectangleF(layoutRect.Location, SizeF.Empty);

			foreach(HideableElement c in components)
			{
				if(c.Visible == false)
					continue;

				CompositeElement component = c as CompositeElement;

				// Every registered child needs an alignment record, because the hashtable entry is
				// cast and used directly.
				LabelPlacementInfo compAlign = (LabelPlacementInfo)alignInfo[components.IndexOf(c)];

				// Margin-placed children are positioned inside the whole rectangle and do not
				// advance cr, so they overlay the stacked children.
				if(compAlign.UseMargins)
				{
					//local alignment of small box inside layout
					SizeF size = SizeF.Empty;

					// If the content plus the margin exceeds the rectangle by more than 3, the
					// size becomes the rectangle less the margin. Either way it is floored and
					// kept at 2 or more.
					size.Width = Math.Max((int)Math.Floor(
						(component.ContentSize.Width + compAlign.MarginX > layoutRect.Width + 3)?
						layoutRect.Width - compAlign.MarginX: 
						(component.ContentSize.Width)), 2);

					size.Height = Math.Max((int)Math.Floor(
						(component.ContentSize.Height + compAlign.MarginY > layoutRect.Height + 3)?
						layoutRect.Height - compAlign.MarginY: 
						(component.ContentSize.Height)), 2);

					//calculate rectangle location inside layout
					RectangleF rect = new RectangleF(layoutRect.Location, size);

					//HORZ
					if(compAlign.Position == ItemPlacement.lDefault		||
					   compAlign.Position == ItemPlacement.lLeftCenter	||
					   compAlign.Position == ItemPlacement.lLeftDown		||
					   compAlign.Position == ItemPlacement.lLeftUp)
					{
						// Left placements and Default sit MarginX from the left edge and right
						// placements MarginX from the right edge; other placements get no
						// horizontal margin.
						rect.Offset(compAlign.MarginX, 0);
					} 
					else if(compAlign.Position == ItemPlacement.lRightCenter	||
							  compAlign.Position == ItemPlacement.lRightDown	||
							  compAlign.Position == ItemPlacement.lRightUp)
					{
						rect.Offset(layoutRect.Width - rect.Width - compAlign.MarginX, 0);
					}

					//VERT
					if(compAlign.Position == ItemPlacement.lDefault		||
					   compAlign.Position == ItemPlacement.lCenterUp		||
					   compAlign.Position == ItemPlacement.lLeftUp		||
					   compAlign.Position == ItemPlacement.lRightUp)
					{
						// Up placements and Default sit MarginY from the top and down placements
						// MarginY from the bottom.
						rect.Offset(0, compAlign.MarginY);
					}
					else if(compAlign.Position == ItemPlacement.lCenterDown	||
						   compAlign.Position == ItemPlacement.lRightDown	||
						   compAlign.Position == ItemPlacement.lLeftDown)
					{
						rect.Offset(0, layoutRect.Height - rect.Height - compAlign.MarginY);
					}
								
					//alignment
					if(compAlign.Position == ItemPlacement.lLeftCenter	||
					   compAlign.Position == ItemPlacement.lRightCenter	||
					   compAlign.Position == ItemPlacement.lCenter)
					{
						// Centring is applied after the margin offsets, so lLeftCenter keeps its X
						// margin and is only centred vertically.
						rect.Offset(0, (layoutRect.Height - rect.Height) / 2);
					}

					if(compAlign.Position == ItemPlacement.lCenterUp		||
					   compAlign.Position == ItemPlacement.lCenterDown	||	
					   compAlign.Position == ItemPlacement.lCenter)
					{
						rect.Offset((layoutRect.Width - rect.Width) / 2, 0);
					}					

					// Position is snapped down and size up to whole pixels.
					rect.Location = new PointF((int)Math.Floor(rect.Left), (int)Math.Floor(rect.Top));

					rect.Width = (int) Math.Ceiling(rect.Width);
					rect.Height = (int) Math.Ceiling(rect.Height);

					//define bound rectangle for component
					component.SetBoundRect(device, rect);
					
				}
				else
				{
					// Flowing children start from their content size times the scale factors,
					// floored.
					SizeF size = new SizeF((int)Math.Floor(component.ContentSize.Width * wk), (int)Math.Floor(component.ContentSize.Height * hk));

					LegendAlignment vPos = compAlign.Placement;

					if(layoutOrientation == LegendOrientation.Horizontal)
					{
						cr.Height = size.Height;
						cr.X = layoutRect.X;

						if(availCriticalSize > 0 && component.OffsetX > 0)
						{
							// Each share is subtracted from the remainder, so rounding losses fall
							// to the last child. For example, 30 spare pixels among three children
							// with offset 1 give floor(30 / 3) = 10 to the first, then 20 over 2
							// gives 10, then 10 over 1 gives 10.
							float temp = (int)Math.Floor(availNosercriticalSize * component.OffsetX / availCriticalSize);

							cr.Height += temp;
							availNosercriticalSize -= temp;
							availCriticalSize -= component.OffsetX;
						}

						// In Horizontal orientation, a positive OffsetY stretches the child to the
						// full width; otherwise the child keeps its width and is aligned.
						if(component.OffsetY <= 0)
						{
							cr.Width = size.Width;

							switch(vPos)
							{
									//box component align near
								case LegendAlignment.Near:
								{
									break;
								}
									//box component align center
								case LegendAlignment.Center:
								{
									// The gap is truncated to an int before halving, so 51 spare
									// pixels give an offset of 25.
									cr.X += (int)(layoutRect.Width - size.Width) / 2;
									break;
								}
									//box component align far
								case LegendAlignment.Far:
								{
									cr.X += (int)(layoutRect.Width - size.Width);
									break;
								}
							}	
						}
						else
						{
							cr.Width = layoutRect.Width;
						}
					}
					else
					{
						cr.Width = size.Width;
						cr.Y = layoutRect.Y;

						if(availCriticalSize > 0 && component.OffsetY > 0)
						{
							float temp = (int)Math.Floor(availNosercriticalSize * component.OffsetY / availCriticalSize);

							cr.Width += temp;
							availNosercriticalSize -= temp;
							availCriticalSize -= component.OffsetY;
						}
						// Mirrors the horizontal case: a positive OffsetX stretches the child to
						// the full height; otherwise it keeps its height and is aligned.
						if(component.OffsetX > 0)
						{
							cr.Height = layoutRect.Height;
						}
						else
						{
							cr.Height = size.Height;

							switch(vPos)
							{
									//box component align near
								case LegendAlignment.Near:
								{
									break;
								}
									//box component align center
								case LegendAlignment.Center:
								{
									cr.Y += (layoutRect.Height - size.Height) / 2;
									break;
								}
									//box component align far
								case LegendAlignment.Far:
								{
									cr.Y += layoutRect.Height - size.Height;
									break;
								}
							}
						}
					}

					//define bound rectangle for component
					cr.Width = Math.Max(cr.Width,2);
					// Bounds are at least 2 by 2, even when scaling would make them smaller.
					cr.Height = Math.Max(cr.Height,2);
					component.SetBoundRect(device, cr);

					// Moves the slot past the child just placed and zeroes its extent for the next
					// child.
					if(layoutOrientation == LegendOrientation.Horizontal)
					{
						cr.Y += cr.Height;
		
						//next layout component positioning
						cr.Height = 0;
					}
					else
					{
						cr.X += cr.Width;
		
						//next layout component positioning
						cr.Width = 0;
					}
				}
			}
		}
		#endregion

		#region properties
		public SizeF MaxSize
		{
			get { return maxSize; }
		}

		public SizeF MinSize
		{ 
			get { return minSize; }
		}

		/// <summary>
		/// Through IMarkerMetrics, Width reports StackedHeight and Height reports StackedWidth;
		/// StackedHeight and StackedWidth read these values from each child.
		/// </summary>
		float IMarkerMetrics.Width { get { return StackedHeight; } }

		float IMarkerMetrics.Height { get { return StackedWidth; } }

		/// <summary>
		/// Prepares the visible children and sums their sizes along the stacking direction (the
		/// largest across it); children placed by margins take no space.
		/// </summary>
		public void PrepareChildren(GraphicsDevice device)
		{
			float along = 0, across = 0;
			foreach (HideableElement c in components)
			{
				if (!c.Visible)
					continue;
				c.Prepare(device);
				CompositeElement component = c as CompositeElement;
				// Children that are not CompositeElements, or are margin-placed, are still
				// prepared but add nothing to the size.
				if (component == null || HasCustomAlignment(c))
					continue;
				SizeF size = component.ContentSize;
				if (layoutOrientation == LegendOrientation.Horizontal)
				{
					along += size.Height;
					across = Math.Max(across, size.Width);
				}
				else
				{
					along += size.Width;
					across = Math.Max(across, size.Height);
				}
			}
			// Horizontal orientation with visible children of 50 by 20 and 80 by 30 gives 80 by
			// 50.
			minSize = maxSize = layoutOrientation == LegendOrientation.Horizontal ? new SizeF(across, along) : new SizeF(along, across);
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Returns false for unregistered components.
		/// </summary>
		internal bool HasCustomAlignment(HideableElement component)
		{
			int index = components.IndexOf(component);

			if (index < 0)
				return false;
			else
				return ((LabelPlacementInfo)alignInfo[index]).UseMargins;
		}

		/// <summary>
		/// Horizontal orientation sums the children's IMarkerMetrics.Width; Vertical takes their
		/// minimum, starting from 100000, which is returned when no visible flowing child exists.
		/// Hidden and margin-placed children are ignored, and every counted child must implement
		/// IMarkerMetrics.
		/// </summary>
		public float StackedHeight
		{
			get
			{
				float available = 0.0f;

				if(layoutOrientation == LegendOrientation.Horizontal)
				{
					foreach(HideableElement component in components)
					{
						if(component.Visible && (HasCustomAlignment(component) == false))
						{
							IMarkerMetrics comp = component as IMarkerMetrics;

							available += comp.Width;
						}
					}
				}
				else
				{
					available = 100000;

					foreach(HideableElement component in components)
					{
						if(component.Visible && (HasCustomAlignment(component) == false))
						{
							IMarkerMetrics comp = component as IMarkerMetrics;

							available = Math.Min(available,comp.Width);
						}
					}
				}
				return available;
			}
		}

		/// <summary>
		/// Mirrors StackedHeight using IMarkerMetrics.Height: summed in Vertical orientation, and
		/// the minimum from 100000 in Horizontal.
		/// </summary>
		public float StackedWidth
		{
			get
			{
				float available = 0.0f;

				if(layoutOrientation == LegendOrientation.Vertical)
				{
					foreach(HideableElement component in components)
					{
						if(component.Visible && (HasCustomAlignment(component) == false))
						{
							IMarkerMetrics comp = component as IMarkerMetrics;

							available += comp.Height;
						}
					}
				}
				else
				{
					available = 100000;

					foreach (HideableElement component in components)
					{
						if(component.Visible && (HasCustomAlignment(component) == false))
						{
							IMarkerMetrics comp = component as IMarkerMetrics;

							available = Math.Min(available, comp.Height);
						}
					}
				}

				return available;
			}
		}
		#endregion
	}
}
