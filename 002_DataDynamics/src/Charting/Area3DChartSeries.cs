/*
 * Draws each area series as a 3D slab: the front polygon plus rectangular end and side faces, each
 * set on a plane derived from the device's current axes. FillArea trims duplicated endpoints from
 * the path, builds an AreaPolygon from what is left, then runs five passes in a fixed order, with
 * the inherited fill drawn in the middle pass. The two face helpers change the device plane inside
 * a DeviceScope and paint one rectangle each. Slab depth is ElementWidth times the bar style's
 * Gap.
 */
using System;
using System.Collections;
using System.Drawing;

using ChartCore;
using ChartRendering.Shapes;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal sealed class Area3DChartSeries : AreaRenderer
	{
		public Area3DChartSeries(ChartLayer layer) : base(layer,true)
		{
		}

		/// <summary>
		/// Nothing is drawn unless the series style is a BarStyle and the path has at least two
		/// points.
		/// </summary>
		protected override void FillArea(GraphicsDevice device, ArrayList fillPath, ChartSeries sv)
		{
			BarStyle seriesStyle = sv.SeriesStyle as BarStyle;
			if (seriesStyle == null)
			{
				return;
			}
			if (fillPath.Count < 2)
			{
				return;
			}

			// remove duplicated endpoints
			Int32 count = fillPath.Count;
			int start = 0;
			// A repeated X at the end drops the last point, and at the start skips the first
			// through start. For example, 5 points with both ends repeated leave count 3, copied
			// from indices 1 to 3.
			if (((PointF)fillPath[count-1]).X == ((PointF)fillPath[count-2]).X)
				--count;
			if (((PointF)fillPath[0]).X == ((PointF)fillPath[1]).X)
			{
				--count;
				start = 1;
			}
			
			// check that at least 2 points left after the cleaning
			if (count < 2)
				return;

			PointF[] points = new PointF[count];
			for (int i=0; i<count; ++i)
				points[i] = (PointF)fillPath[i+start];

			// The Paint backdrop is preferred over the default bar style's backdrop, and it can
			// stay null.
			Backdrop backdrop = null;
			if (seriesStyle.Paint != null)
				backdrop = seriesStyle.Paint.ChartBackdrop;
			else if (seriesStyle.ChartBarStyleDefault != null)
				backdrop = seriesStyle.ChartBarStyleDefault.ChartBackdrop;
			
			AreaPolygon piePath = new AreaPolygon(seriesStyle.ChartFillStyle,backdrop,this.ElementWidth * seriesStyle.Gap,seriesStyle.Width,points);

			piePath.PenStroke = seriesStyle.Width;
			piePath.StrokeWeight = this.ElementWidth * seriesStyle.Gap;
			// A fill pen of weight zero is cleared, so it alone does not make the polygon draw in
			// pass 1.
			if(piePath.PenFill!=null && piePath.PenFill.Weight==0) piePath.PenFill = null;
			
			for( int mode=-1; mode<4; ++mode )
			{
				if (mode==1)
				{
					if (piePath.PenFill !=null || piePath.PenOutline !=null) device.Path(piePath);
					base.FillArea(device,fillPath,sv);
				}
				else if( mode==0 || mode==2 )
				{
					PointF p1 = (PointF)fillPath[0];
					bool horz = !device.IsPlaneSet(Vector3d.UnitX);
					// When UnitX is not the plane, pass 0 pairs with the last point and pass 2
					// with the first; otherwise this is reversed. p1 comes from fillPath and may
					// be a point the trim skipped.
					PointF p2 = points[horz ? (mode==0?count-1:0) : (mode==0?0:count-1)];

					// Top or bottom
					if (p2.Y!=p1.Y)
					{
						_DrawHorzVert(device,seriesStyle,p1,p2);
					}
				}
				else if( mode==3 || mode==-1 )
				{
					if( (mode==3 && device.IsPlaneSet(Vector3d.Negate(Vector3d.I))) || (mode==-1 && device.IsPlaneSet(Vector3d.I)) )
					{
						PointF p1 = (PointF)fillPath[0];
						PointF p2 = points[count-1];
						if (p1.X!=p2.X) _DrawVertHorz(device,seriesStyle,p1,p2);
					}
				}
			}
		}

		protected override float getWidth(ChartSeries sv)
		{
			BarStyle seriesStyle = sv.SeriesStyle as BarStyle;
			if (seriesStyle != null)
			{
				return seriesStyle.Gap;
			}
			return base.getWidth(sv);
		}

		private void _DrawHorzVert(GraphicsDevice device,BarStyle seriesStyle,PointF zeroPoint,PointF endingPoint)
		{
			float _iBarD2Width = this.ElementWidth;
			using (GraphicsDevice.DeviceScope g=new GraphicsDevice.DeviceScope(device))
			{
				// The face starts at endingPoint.X along V and zeroPoint.Y along D. Its signed
				// height is endingPoint.Y minus zeroPoint.Y, but the backdrop is fitted to maxY
				// minus minY.
				device.SetPlane(Vector3d.Add(Vector3d.Add(device.H,Vector3d.Scale(device.V,endingPoint.X)),Vector3d.Scale(device.D,zeroPoint.Y)),Vector3d.Negate(device.I),device.D);

				RectangleF recZeroLine = new RectangleF(0,0,_iBarD2Width*seriesStyle.Gap,maxY-minY);

				Backdrop backdrop = seriesStyle.ChartBarStyleDefault != null ? seriesStyle.ChartBarStyleDefault.ChartBackdrop : null;
				// A vertical gradient becomes a solid fill in its second colour. Other backdrops
				// are fitted to the face rectangle. Without a default bar style the face is not filled.
				if (backdrop != null && backdrop.GraphicsBackdropStyle == BackdropStyle.Gradient && backdrop.Gradient == GradientType.Vertical)
				{
					backdrop = new Backdrop(backdrop.GraphicsColor2);
				}
				else if (backdrop != null)
				{
					backdrop.FitToRectangle(recZeroLine);
				}

				// Set default fill style
				RectangleShape rectangle = new RectangleShape(seriesStyle.ChartFillStyle,backdrop,0,0,_iBarD2Width*seriesStyle.Gap,endingPoint.Y - zeroPoint.Y);
				device.Path(rectangle);
			}
		}

		private void _DrawVertHorz(GraphicsDevice device,BarStyle seriesStyle,PointF p1,PointF p2)
		{
			float _iBarD2Width = this.ElementWidth;
			using (GraphicsDevice.DeviceScope g=new GraphicsDevice.DeviceScope(device))
			{
				// The face starts at p1.X along V. It has signed width p2.X minus p1.X, and the
				// backdrop is fitted to its absolute value.
				device.SetPlane(Vector3d.Add(device.H,Vector3d.Scale(device.V,p1.X)),device.V,Vector3d.Negate(device.I));

				RectangleF recZeroLine = new RectangleF(0,0,System.Math.Abs(p2.X-p1.X),_iBarD2Width*seriesStyle.Gap);

				Backdrop backdrop = seriesStyle.ChartBarStyleDefault != null ? seriesStyle.ChartBarStyleDefault.ChartBackdrop : null;
				if (backdrop != null && backdrop.GraphicsBackdropStyle == BackdropStyle.Gradient && backdrop.Gradient == GradientType.Vertical)
				{
					backdrop = new Backdrop(backdrop.GraphicsColor2);
				}
				else if (backdrop != null)
				{
					backdrop.FitToRectangle(recZeroLine);
				}

				// Set default fill style
				RectangleShape rectangle = new RectangleShape(seriesStyle.ChartFillStyle, backdrop, 0, 0,p2.X-p1.X,_iBarD2Width*seriesStyle.Gap);
				device.Path(rectangle);
			}
		}


		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView) 
		{
			return base.CreateLegendItemsFor(seriesView,LegendMarkerKind.Rectangle);
		}
	}
}
