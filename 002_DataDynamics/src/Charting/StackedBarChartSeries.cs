/*
 * Draws stacked bars. DrawStacked walks each category point, stacks positive values upward and
 * negative values downward from zero, and turns each nonzero value into a shape from getBarShape.
 * The shapes are sorted with ShapeEntry.ZOrderComparer against the eye vector, then filled one by
 * one inside a registered draw scope. DrawStacked is sealed, so derived series such as the 3D one
 * change only getBarShape. GapWidth sets the space between bars as a percent of bar width.
 */
using System;
using System.Collections;
using System.Drawing;
using ChartData;
using ChartCore;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace Charting
{
	internal class StackedBarChartSeries : StackedSeries, IScalable
	{
		private float _barWidthPercentage = 100;

		public StackedBarChartSeries( ChartLayer layer )
			: base( layer,false )
		{
		}

		protected StackedBarChartSeries( ChartLayer layer,bool isStacked100Pct )
			: base( layer,isStacked100Pct )
		{
		}

		/// <summary>
		/// Draw bar chart
		/// </summary>
		/// <param name="device"></param>
		/// <param name="data">A 2D array of source data.</param>
		protected sealed override void DrawStacked(GraphicsDevice device,double[,] data)
		{
			PointAxis category = ChartEnvironment.AxisX as PointAxis;
			LogarithmicAxis value = ChartEnvironment.AxisY as LogarithmicAxis;

			int begin,end;
			category.GetPointsRange(out begin,out end);

			float pointWidth = category.CategoryWidth;
			// Leaves one gap per bar: CategoryWidth 300, end 3 and GapWidth 100 give 300/(3*2) =
			// 50, with an offset of 50.
			float barWidth = pointWidth/(end*(GapWidth/100+1));
			float offset = GapWidth/100*barWidth; 

			RectangleF rect = new RectangleF( 0,0,barWidth,0 );
			rect.X = category.ToWorldFromValue(category.StartValue+0.5) - barWidth/2;
			IEnumerable seriesColl = GetFilteredSeriesColl();
			// Rows of data follow the series in filtered order; columns follow points.
			ArrayList fillFaces = new ArrayList( pointCount*ChartEnvironment.SeriesCollection.Count );
			for( int i = 0; i < pointCount; i++ )
			{
				double sumPositive = 0;
				double sumNegative = 0;
				rect.Y = value.ToWorldFromValue(sumPositive);
				int count = 0;
				// Values 3, -2, 4 at one point give bars from 0 to 3, 0 to -2 and 3 to 7 in value
				// terms.
				foreach( ChartSeries seriesView in seriesColl )
				{
					double val = data[ count,i ];
					if(val>0)
					{
						rect.Y = value.ToWorldFromValue( sumPositive );
						sumPositive+=val;
						rect.Height = value.ToWorldFromValue(sumPositive)-rect.Y;
					}
					else if(val<0)
					{
						rect.Y = value.ToWorldFromValue(sumNegative);
						sumNegative+=val;
						rect.Height = value.ToWorldFromValue(sumNegative)-rect.Y;
					}
					// A zero makes no bar, but count still advances so each data row stays matched
					// to its series.
					if( val != 0 )
					{
						int pointIndex = firstPoint+i;
						float left,right;
						category.GetPointBounds(pointIndex,out left,out right);

						rect.X = (left+right)/2 - barWidth/2;
						// Records the world position of the running sum after this value, taken
						// before a negative height is flipped.
						SetPointInfo( count,i,new PointF( ( left+right )/2,rect.Bottom ) );

						// A negative height is made positive by moving Y to the other end, so the
						// rectangle always has a positive height.
						if( rect.Height < 0 )
						{
							rect.Y = rect.Bottom;
							rect.Height = -rect.Height;
						}

						BorderFillStyle barStyle = seriesView.PointStyles[ pointIndex ].BarStyle as BorderFillStyle;

						PointF center = new PointF( ( rect.Left + rect.Right )/2,( rect.Top + rect.Bottom )/2 );
						GraphicShape barShape = getBarShape( device,rect,barStyle );
						if(barShape!=null)
						{
							fillFaces.Add( new ShapeEntry( barShape,seriesView,pointIndex,center ) );
						}
					}
					count++;
				}
				rect.Offset(offset+barWidth,0);
			}

			// isClockWise is false only when the category axis direction is ValueAxis; together
			// with the eye vector it sets the sort order.
			bool isClockWise = category.Direction != AxisDirection.ValueAxis;
			fillFaces.Sort( new ShapeEntry.ZOrderComparer( device.GetEyeVector(),isClockWise ) );
			foreach( ShapeEntry fFace in fillFaces )
			{
				using(new ChartUtil.RegisteredDrawScope(fFace.SeriesView.Container,device,fFace.ItemIndex))
				{
					device.FillElement3D( fFace.Shape );
				}
			}
		}
		
		/// <summary>
		/// Returns null for a missing style or when there is nothing to draw; the edge needs a
		/// width of at least 4, the fill a positive height.
		/// </summary>
		protected virtual GraphicShape getBarShape(GraphicsDevice device,RectangleF rectBar,BorderFillStyle seriesStyle)
		{
			if(seriesStyle==null) return null;
			Backdrop backdrop = null;

			Line barContour = ( rectBar.Width >= 4f && seriesStyle.Edge != null ) ? seriesStyle.Edge : null;
			if(seriesStyle.Fill!=null && rectBar.Height>0 )
			{
				backdrop = seriesStyle.Fill.OwnedBackdrop.Clone() as Backdrop;
				backdrop.IsInvertedY = true;
				backdrop.FitToRectangle(rectBar);
			}

			if(backdrop==null && barContour==null) return null;

			GraphicShape bar = new RectangleShape(barContour,backdrop,rectBar.X,rectBar.Y,rectBar.Width,rectBar.Height);
			return bar;
		}

		public override LegendItemBase[] CreateLegendItems(ChartSeries seriesView)
		{
			// Legend entries use the horizontal-bar marker.
			return GetLegendItems(seriesView,LegendMarkerKind.HBar);
		}

		/// <summary>
		/// Gets or sets the gap between bars, in percent of the bar width.
		/// </summary>
		public float GapWidth
		{
			get
			{
				return _barWidthPercentage;
			}
			set
			{
				// Negative values are clamped to 0; the default is 100.
				_barWidthPercentage = Math.Max( 0,value );
			}
		}
	}
}
