/*
 * Draws point-and-figure columns. For each visible index, one value is read from each of the first
 * two data series. The span between them becomes a column of X or O figures, counted in steps of
 * TickStyle.Length. The order of the first pair sets the starting direction, and later columns
 * alternate. CreateXAreaLayoutShape picks MajorLine or MinorLine for a column, and EquivolumeShape
 * lays its figures out inside the column rectangle. SeriesIndex and SeriesIndexA map scale modes
 * to data series indexes.
 */
using System;
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Charting
{
	/// <summary>
	/// Represents point and figure series view.
	/// </summary>
	internal sealed class PointAndFigureChartSeries : UpDownSeriesBase
	{
		/// <summary>
		/// Initializes an instance of PointAndFigureChartSeries.
		/// </summary>
		public PointAndFigureChartSeries(ChartCore.ChartLayer layer) : base(layer, false){}

		/// <summary>
		/// Returns the series index used for the given scale mode.
		/// </summary>
		public override int SeriesIndex(ScaleMode idx)
		{
			// Value and Range give 2, Category and Label give 0, and any other mode gives -1.
			int index = -1;
			switch (idx)
			{
				case ScaleMode.Value:
					index = 2;
					break;
				case ScaleMode.Category:
				case ScaleMode.Label:
					index = 0;
					break;
				case ScaleMode.Range:
					index = 2;
					break;
			}
			return index;
		}

		/// <summary>
		/// Returns the series indexes used for the given scale mode.
		/// </summary>
		public override int[] SeriesIndexA(ScaleMode idx)
		{
			// Category and Label get indexes 0 to SeriesIndex(Value) minus one, that is 0 and 1.
			// Other modes go to the base class.
			int count = this.SeriesIndex(ScaleMode.Value);
			if (idx == ScaleMode.Category || idx == ScaleMode.Label)
			{
				int[] indexes = new int[count];
				for (int i = 0; i < count; i++)
					indexes[i] = i;
				return indexes;
			}
			return base.SeriesIndexA(idx);
		}

		/// <summary>
		/// Draws an instance of PointAndFigureChartSeries.
		/// </summary>
		/// <param name="device">Graphics device instance.</param>
		/// <param name="seriesView">Series view object.</param>
		/// <param name="seriesNo">Series index.</param>
		protected override void drawSeriesView(GraphicsDevice device, ChartCore.ChartSeries seriesView, int seriesNo)
		{
			bool even = true;
			ArrayList shapes = new ArrayList();
			ChartData.IDataSeries Xseries = seriesView.Points[0];
			ChartData.IDataSeries Yseries = seriesView.Points[1];

			ChartCore.TickStyle style = seriesView.SeriesStyle as ChartCore.TickStyle;
			float barScale	=	style.Length;
			int first, last;
			//we need only visible points.
			this.Layer.AxisX.GetPointsRange(out first, out last);
			// Negative first indexes are folded in, as in the other swing views. One visible
			// column is enough to draw.
			if(first < 0)
			{
				last += first;
				first = 0;
			}

			last = Math.Min(last, Math.Min(Xseries.LastIndex, Yseries.LastIndex) - first);

			if (last < 1)
				return;

			for (int i = 0; i < last; ++i)
			{
				int i1 = first + i;
				double x1 = Yseries[i1];
				double y1 = Xseries[i1];

				// Only the first pair is reordered. If its first value is the larger one, the two
				// are swapped and the chart starts with a down column.
				if (i == 0 && x1 > y1)
				{
					double temp = y1;
					y1 = x1;
					x1 = temp;
					even = false;
				}

				float left,right;
				this.Layer.AxisX.GetPointBounds(i1, out left, out right);

				float height			=	this.Layer.AxisY.ToWorldFromValue(x1);
				float height2			=	this.Layer.AxisY.ToWorldFromValue(y1) - height;
		
				// The rectangle starts at the world position of x1, and its height is the world
				// distance to y1.
				RectangleF bounds		=	new RectangleF(left, height, right - left, height2);
				SwingDirection direction		=	even ? SwingDirection.Up : SwingDirection.Down;

				// Values 10 and 16 with Length 2 give 3 figures.
				int figureNum			=	Convert.ToInt32(Math.Round((y1 - x1) / barScale));
				
				GraphicShape bar = this.CreateXAreaLayoutShape(bounds, direction, figureNum, seriesView);   

				if (bar != null)
				{
					// The column records the series container as mouse handler and the absolute
					// data index as item index.
					bar.MouseHandler = seriesView.Container;
					bar.ItemIndex = i1;
					shapes.Add(bar);
				}
				even = !even;

				// The centre is stored under the loop counter i, not the data index.
				PointF pt = new PointF((left + right)/2, height + height2/2);
				this.SetPoint(seriesNo, i, pt);
			}

			this.SortShapes(shapes, device);

			foreach (GraphicShape shape in shapes)
				shape.Draw(device);
		}
		//Creates EquivolumeShape instance
		private GraphicShape CreateXAreaLayoutShape(RectangleF bounds, SwingDirection direction, int figureNum,ChartCore.ChartSeries sv)
		{
			ChartCore.TickStyle style = sv.SeriesStyle as ChartCore.TickStyle;
			// Down columns use MinorLine and up columns use MajorLine. The defaults are Coral for
			// down and Blue for up, the reverse of the Kagi view.
			Line line = (direction == SwingDirection.Down) ? style.MinorLine : style.MajorLine;

			if (line == null)
				line = CreateDefaultLine(direction);

			EquivolumeShape shape = new EquivolumeShape(line, bounds, direction, figureNum);
			
			return shape;
		}
		//Creates default line.
		private static Line CreateDefaultLine(SwingDirection direction)
		{
			return (direction == SwingDirection.Down) ? new Line(Color.Coral) : new Line(Color.Blue);
		}

		#region ISeriesViewRenderer Members

		public override ChartCore.LegendItemBase[] CreateLegendItems( ChartCore.ChartSeries seriesView )
		{
			ArrayList notes = new ArrayList();
			ChartCore.TickStyle style = seriesView.SeriesStyle as ChartCore.TickStyle;
			string seriesName = SeriesRenderer.GetSeriesLabel(seriesView);
			string defStr1 = DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader.GetString("Description_Upswing_Line");
			string defStr2 = DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader.GetString("Description_Downswing_Line");

			// Both legend markers share one transparent backdrop, so only their outlines show.
			ChartCore.BackdropElement bkg = new ChartCore.BackdropElement(new Backdrop());

			bkg.Backdrop.Style = BackdropStyle.Transparent;
			ChartCore.LegendMarker style1 = new ChartCore.LegendMarker();
			style1.Outline = style.MajorLine == null ? CreateDefaultLine(SwingDirection.Up) : style.MajorLine;
			style1.FillStyle = bkg;
			style1.Shape = ChartCore.LegendMarker.MarkerShape.Line;
			style1.Visible = true;

			// An empty series label leaves only the localized description. The upswing marker has
			// Line shape, and the downswing marker has Area shape.
			ChartCore.LegendItemBase note1 = new ChartCore.MarkerLegendItem(ChartCore.LegendMarkerKind.None, null, seriesName == string.Empty ? defStr1 :
				seriesName + ": " + defStr1, style1);
			notes.Add(note1);

			ChartCore.LegendMarker style2 = new ChartCore.LegendMarker();
			style2.Outline =  style.MinorLine == null ? CreateDefaultLine(SwingDirection.Down) : style.MinorLine;
			style2.FillStyle = bkg;
			style2.Shape = ChartCore.LegendMarker.MarkerShape.Area;
			style2.Visible = true;

			ChartCore.LegendItemBase note2 = new ChartCore.MarkerLegendItem(ChartCore.LegendMarkerKind.None,
				null, seriesName == string.Empty ? defStr2 :
				seriesName + ": " + defStr2, style2);
			notes.Add(note2);

			return notes.ToArray(typeof(ChartCore.LegendItemBase)) as ChartCore.LegendItemBase[];
		}
		#endregion

		//Shape that draws the X or O figures of one column.
		private class EquivolumeShape : GraphicShape
		{
			private const float FigureGap = 0.05f;
			private Line lineStyle;
			private RectangleF bounds;
			private SwingDirection direction;
			private int figureCount;

			public EquivolumeShape(Line lineStyle, RectangleF bounds, SwingDirection dir, int figureCount)
			{
				this.lineStyle = lineStyle;
				this.bounds = bounds;
				this.direction = dir;
				this.figureCount = figureCount;
			}

			protected override void DrawInternal(GraphicsDevice device)
			{
				float x = this.bounds.X;
				float y = this.bounds.Y;
				float width = this.bounds.Width;
				// Each figure gets an equal slice and fills 90% of it, with a 5% gap on each side.
				// Height 30 with 3 figures gives step 10, figure height 9, and tops at y+0.5,
				// y+10.5 and y+20.5.
				float step = this.bounds.Height / this.figureCount;
				float figureHeight = step * 0.9f;

				for (int i = 0; i < this.figureCount; i++)
				{
					float top = y + (i + FigureGap) * step;
					// Up columns draw an X from two full-width diagonals. Down columns draw an
					// ellipse inscribed in the same figure box.
					if (this.direction == SwingDirection.Up)
					{
						PointF[] firstStroke = new PointF[] { new PointF(x, top), new PointF(x + width, top + figureHeight) };
						PointF[] secondStroke = new PointF[] { new PointF(x + width, top), new PointF(x, top + figureHeight) };
						device.DrawLines(this.lineStyle, firstStroke, false, false);
						device.DrawLines(this.lineStyle, secondStroke, false, false);
					}
					else
					{
						device.DrawEllipse(this.lineStyle, new PointF(x + width / 2f, top + figureHeight / 2f), width / 2f, figureHeight / 2f);
					}
				}
			}
		}
	}
}
