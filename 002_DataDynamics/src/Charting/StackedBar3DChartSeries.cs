/*
 * Replaces the base class's flat rectangle with a solid shape built from the bar's RadialStyle.
 * getBarShape builds a Bar3DShape for Cylinder, Pyramid and Cone modes and a ConeShape for any
 * other mode, and getSizePct turns the mode and Density into a width fraction.
 */
using System;
using System.Drawing;
using ChartCore;
using ChartRendering.Shapes;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	internal class StackedBar3DChartSeries : StackedBarChartSeries
	{
		public StackedBar3DChartSeries( ChartLayer layer ) : base( layer,false )
		{
		}

		protected StackedBar3DChartSeries( ChartLayer layer,bool isStacked100Pct ) : base( layer,isStacked100Pct )
		{
		}

		protected override GraphicShape getBarShape(GraphicsDevice device,RectangleF rectBar,BorderFillStyle _seriesStyle)
		{
			RadialStyle seriesStyle = _seriesStyle as RadialStyle;
			// An edge is kept only on bars at least 4 units tall (either sign) and 4 wide.
			Line barContour = ( Math.Abs(rectBar.Height) >= 4f && rectBar.Width >= 4f && seriesStyle != null && seriesStyle.Edge != null ) ? seriesStyle.Edge : null;
			Backdrop barBackdrop = null;
			// The fill is a copy of the style's backdrop fitted to the bar, and only for positive
			// heights.
			if(seriesStyle!=null && seriesStyle.Fill!=null && rectBar.Height>0 )
			{
				barBackdrop = (Backdrop)seriesStyle.Fill.OwnedBackdrop.Clone();
				barBackdrop.IsInvertedY = true;
				barBackdrop.FitToRectangle(rectBar);
			}
			if(barBackdrop==null && barContour==null)
			{
				return null;	
			}
            
			// Past this point seriesStyle is not null, since both the edge and the fill require
			// it.
			GraphicShape bar;
			if(seriesStyle.Mode==BarShape.Cylinder || seriesStyle.Mode==BarShape.Pyramid || seriesStyle.Mode==BarShape.Cone)
			{
				Bar3DShape conel = new Bar3DShape( barContour,barBackdrop,rectBar );
				int nSides;
				float angle;
				if(seriesStyle.Mode==BarShape.Cone)
				{
					nSides = seriesStyle.VertexCount;
					angle = seriesStyle.Angle;
				}
				else
				{
					// Non-cone modes use four sides at 45 degrees; the angle is converted to
					// radians, so 45 becomes about 0.785.
					nSides = 4;
					angle = 45;
				}
				conel.RelativeWidth = getSizePct(seriesStyle);
				// MaxRadius is a percent, so 80 gives 0.8.
				conel.BottomWidthPct = seriesStyle.MaxRadius/100f;
				conel.Sides = nSides;
				conel.Angle = (float)Math.PI*angle/180f;

				bar = conel;
			}
			else
			{
				ConeShape cylinder = new ConeShape( barContour,barBackdrop,rectBar );
				cylinder.TopRadiusFactor = getSizePct( seriesStyle );
				cylinder.Depth = seriesStyle.MaxRadius/100f;

				bar = cylinder;
			}

			return bar;
		}

		/// <summary>
		/// Pyramid gives 0, Tube and Cone give Density/100 (50 gives 0.5), and every other mode
		/// gives 1.
		/// </summary>
		private float getSizePct(RadialStyle seriesStyle)
		{
			int size;
			switch(seriesStyle.Mode)
			{
				case BarShape.Pyramid:
					size = 0;
					break;
				case BarShape.Tube:
				case BarShape.Cone:
					size = seriesStyle.Density;
					break;
				default:
					size = 100;
					break;
			}
			return size/100f;
		}
	}
}
