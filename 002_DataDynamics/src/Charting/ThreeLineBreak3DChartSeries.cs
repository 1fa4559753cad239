/*
 * Draws three-line-break boxes as 3D cuboids. CreateLineBox picks the LabelStyle's shadow backdrop
 * for horizontal swings and its fill backdrop otherwise, takes the border from the same style, and
 * wraps them in a LineBoxShape.
 */
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;
using ChartRendering.Shapes;
using System.Drawing;

namespace Charting
{
	internal sealed partial class ThreeLineBreak3DChartSeries : ColumnSeries
	{
		public ThreeLineBreak3DChartSeries( ChartLayer layer ) : base( layer,true )
		{
		}

		protected override GraphicShape CreateLineBox(RectangleF bounds,UpDownSeriesBase.SwingDirection direction,StyleBase baseStyle)
		{
			LabelStyle seriesStyle = baseStyle as LabelStyle;
			Backdrop backdrop = direction == UpDownSeriesBase.SwingDirection.Horizontal ? seriesStyle.ShadowBackdrop : seriesStyle.FillBackdrop;

			LineBoxShape box = new LineBoxShape( bounds );
			box.Backdrop = backdrop;
			box.Border = seriesStyle.Border;
			return box;
		}

		private sealed partial class LineBoxShape : GraphicShape,UpDownSeriesBase.IPositionedShape
		{
			private RectangleF bounds;
			private PointF center;
			private Line line;
			private Backdrop backdrop;

			public Backdrop Backdrop
			{
				get
				{
					return backdrop;
				}
				set
				{
					backdrop = value;
				}
			}

			public Line Border
			{
				get
				{
					return line;
				}
				set
				{
					line = value;
				}
			}

			public PointF Origin
			{
				get
				{
					return center;
				}
			}

			/// <summary>
			/// The box's depth equals the bounds' width, and half that width is passed as the
			/// offset, so it is filled as a cuboid through the device.
			/// </summary>
			protected override void DrawInternal( GraphicsDevice device )
			{
				BoxShape cuboid = new BoxShape( Border,Backdrop,bounds );
				cuboid.Depth = bounds.Width;
				cuboid.Offset = bounds.Width/2;
				device.FillElement3D( cuboid );
			}
		}
	}
}
