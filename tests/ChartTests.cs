/*
 * Renders charts and reports to bitmaps and checks what was drawn by scanning pixels for the first
 * palette colour, alongside round trips through XML, binary streams and saved report layouts.
 * ChartOf builds the usual subject, a chart with one area and one series of given values; Viewed
 * sets its 3D view; RenderToBitmap or Paint draws it; and Bars or Extent turns the matching pixels
 * into bar ranges or a bounding box for the asserts to compare. Pixel checks allow a few pixels of
 * slack because drawing rounds and antialiases. The designer tests reach private controls through
 * Field and Find, and work modal dialogs with DriveDialog, whose timer handles the dialog while
 * the call that opened it blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using NUnit.Framework;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Exchange;
using Backdrop = DataDynamics.ActiveReports.Chart.Graphics.Backdrop;
using AR = DataDynamics.ActiveReports;

namespace Tests
{
	/// <summary>
	/// Each test builds its own chart, report or designer page; the statics here are the palette
	/// colour and helpers that keep no state between tests.
	/// </summary>
	[TestFixture]
	public class ChartTests
	{
		// The first colour of the Default palette (ControlTemplates "color-Default").
		static readonly Color FirstPaletteColor = Color.FromArgb(65, 105, 225);

		/// <summary>
		/// Builds a chart with one area and one series of the given type tied to it; point i gets
		/// category label "P" + i and Y value values[i], so ChartOf(Bar2D, 10, 20, 40) gives P0, P1
		/// and P2. With no values the series stays empty, which the data binding and designer tests
		/// rely on.
		/// </summary>
		static SharpGraph ChartOf(ChartType type, params double[] values)
		{
			SharpGraph chart = new SharpGraph();
			ChartArea area = new ChartArea();
			chart.ChartAreas.Add(area);
			Series series = new Series();
			series.Type = type;
			for (int i = 0; i < values.Length; i++)
				series.Points.AddXY("P" + i, values[i]);
			series.ChartArea = area;
			chart.Series.Add(series);
			return chart;
		}

		/// <summary>
		/// Matches when each of R, G and B differs by less than 8, ignoring alpha, so shaded or
		/// antialiased pixels near the colour still count; (70, 100, 220) against (65, 105, 225)
		/// differs by 5 in each channel and matches.
		/// </summary>
		static bool IsColor(Color c, Color expected)
		{
			return Math.Abs(c.R - expected.R) < 8 && Math.Abs(c.G - expected.G) < 8 && Math.Abs(c.B - expected.B) < 8;
		}

		/// <summary>Column ranges (left, right, height in pixels) of the bars of one colour, scanning the row just above the X axis.</summary>
		static ArrayList Bars(Bitmap bmp, Color color)
		{
			// Finds the lowest row holding the colour by scanning upward from the bottom, since
			// bars stand on the X axis; the loop conditions stop both loops at the first matching
			// pixel.
			int baseline = -1;
			for (int y = bmp.Height - 1; y >= 0 && baseline < 0; y--)
				for (int x = 0; x < bmp.Width && baseline < 0; x++)
					if (IsColor(bmp.GetPixel(x, y), color))
						baseline = y;
			ArrayList bars = new ArrayList();
			// No pixel of the colour anywhere gives an empty list, which the tests read as no bar
			// drawn.
			if (baseline < 0)
				return bars;
			int start = -1;
			// x runs one past the last column so that a run touching the right edge is still
			// closed and recorded.
			for (int x = 0; x <= bmp.Width; x++)
			{
				bool inBar = x < bmp.Width && IsColor(bmp.GetPixel(x, baseline), color);
				if (inBar && start < 0)
					start = x;
				else if (!inBar && start >= 0)
				{
					// Height is measured up the middle column of the run, so a sloped or partly
					// covered top does not widen it; a run from 100 to 120 on baseline 250 whose
					// middle column 110 climbs to row 151 gives height 250 - 151 + 1 = 100.
					int mid = (start + x - 1) / 2, top = baseline;
					while (top > 0 && IsColor(bmp.GetPixel(mid, top - 1), color))
						top--;
					// Each entry is int[] { left, right, height } with both ends inclusive, and
					// entries come in left-to-right order.
					bars.Add(new int[] { start, x - 1, baseline - top + 1 });
					start = -1;
				}
			}
			return bars;
		}

		/// <summary>
		/// Sets the projection type and its horizontal and vertical rotation on the first area,
		/// returning the same chart so it can wrap ChartOf in one expression.
		/// </summary>
		static SharpGraph Viewed(SharpGraph chart, DataDynamics.ActiveReports.Chart.Graphics.ProjectionType projection, float horizontal, float vertical)
		{
			chart.ChartAreas[0].Projection.ProjectionType = projection;
			chart.ChartAreas[0].Projection.HorizontalRotation = horizontal;
			chart.ChartAreas[0].Projection.VerticalRotation = vertical;
			return chart;
		}

		/// <summary>The bounds of the pixels that match.</summary>
		static Rectangle Extent(Bitmap bmp, Predicate<Color> match)
		{
			// Starts from an inverted box: if nothing matches, the result has right 0 and left
			// Width, so a negative width and height that fails any GreaterThan check.
			int left = bmp.Width, right = -1, top = bmp.Height, bottom = -1;
			for (int x = 0; x < bmp.Width; x++)
				for (int y = 0; y < bmp.Height; y++)
					if (match(bmp.GetPixel(x, y)))
					{
						left = Math.Min(left, x);
						// x only grows in the outer loop, so the latest match is the rightmost;
						// top and bottom need Min and Max because y restarts for each column.
						right = x;
						top = Math.Min(top, y);
						bottom = Math.Max(bottom, y);
					}
			// Adding one makes right and bottom exclusive, so a single matching pixel gives a 1 by
			// 1 rectangle.
			return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
		}

		/// <summary>
		/// Draws the chart through the control's own paint handler: Control.OnPaint is protected,
		/// so it is invoked by reflection with a Graphics over the bitmap and a clip covering all
		/// of it. The hit test paints this way before querying positions.
		/// </summary>
		static void Paint(SharpGraph chart, Bitmap bmp)
		{
			// The control is sized to the bitmap first so the chart is laid out for exactly those
			// pixels.
			chart.Size = bmp.Size;
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
				typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(chart, new object[] { new PaintEventArgs(g, new Rectangle(Point.Empty, bmp.Size)) });
		}

		[Test]
		public void BarChartDrawsBarsAsHighAsTheirValues()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20, 40);
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
			{
				ArrayList bars = Bars(bmp, FirstPaletteColor);
				// Heights for 10, 20 and 40 must scale 1 : 2 : 4 from a zero-based value axis; the
				// deltas of 2 and 3 pixels absorb rounding.
				Assert.AreEqual(3, bars.Count);
				int[] a = (int[])bars[0], b = (int[])bars[1], c = (int[])bars[2];
				// Bars come back left to right, which must match the order of the points.
				Assert.That(a[0], Is.LessThan(b[0]));
				Assert.That(b[0], Is.LessThan(c[0]));
				Assert.AreEqual(2.0 * a[2], b[2], 2);
				Assert.AreEqual(4.0 * a[2], c[2], 3);
				// equal widths, one per category
				Assert.AreEqual(a[1] - a[0], c[1] - c[0], 1);
			}
		}

		[Test]
		public void BarChartScrolledPastItsPointsDrawsNoBar()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20, 40);
			// A first-axis range of 5 to 7 lies beyond the three points, so no bar may reach the
			// scanned row.
			chart.ChartAreas[0].Axes[0].Min = 5;
			chart.ChartAreas[0].Axes[0].Max = 7;
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
				Assert.AreEqual(0, Bars(bmp, FirstPaletteColor).Count);
		}

		[Test]
		public void BarChartDrawsTheBarThatTheAxisEndCuts()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 11, 12, 13, 14, 15);
			// The point that the axis end at 4.5 crosses is still drawn, giving five bars of the
			// six points rather than four.
			chart.ChartAreas[0].Axes[0].Max = 4.5;
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
				Assert.AreEqual(5, Bars(bmp, FirstPaletteColor).Count);
		}

		[Test]
		public void LineChartLeavesAGapAtAnEmptyPoint()
		{
			SharpGraph chart = ChartOf(ChartType.Line, 10, 11, 12, 13, 14);
			// Marking the middle point of five empty should split the line into two runs.
			chart.Series[0].Points[2].IsEmpty = true;
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
			{
				// the runs P0-P1 and P3-P4 are drawn, nothing between P1 and P3
				Assert.That(Extent(bmp, c => IsColor(c, FirstPaletteColor)).Width, Is.GreaterThan(200));
				// This column band is taken to lie between P1 and P3 on a 400-pixel chart; any
				// line pixel in it means the gap was bridged.
				for (int x = 160; x < 250; x++)
					for (int y = 0; y < bmp.Height; y++)
						Assert.IsFalse(IsColor(bmp.GetPixel(x, y), FirstPaletteColor), "line at " + x + "," + y);
			}
		}

		[Test]
		public void RotatedBar3DKeepsItsBarsUprightAndUncovered()
		{
			// Four equal values under an orthogonal view rotated by 30 and 20 should give four
			// boxes of one width, none hidden.
			SharpGraph chart = Viewed(ChartOf(ChartType.Bar3D, 40, 40, 40, 40), DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal, 30, 20);
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
			{
				// Column ranges holding bar pixels: four boxes of one size, none hidden behind a wall.
				ArrayList bars = new ArrayList();
				// Columns are scanned whole, not one row, because 3D bars show top and side faces;
				// a column with any pixel of the colour is a hit, and each run of hit columns
				// becomes { left, right }. The inner loop skips x == Width so the last run closes.
				for (int x = 0, start = -1; x <= bmp.Width; x++)
				{
					bool hit = false;
					for (int y = 0; y < bmp.Height && x < bmp.Width && !hit; y++)
						hit = IsColor(bmp.GetPixel(x, y), FirstPaletteColor);
					if (hit && start < 0)
						start = x;
					else if (!hit && start >= 0)
					{
						bars.Add(new int[] { start, x - 1 });
						start = -1;
					}
				}
				Assert.AreEqual(4, bars.Count);
				// The first bar's width is the reference the other three must match within 2
				// pixels.
				int left = ((int[])bars[0])[0], width = ((int[])bars[0])[1] - left;
				foreach (int[] bar in bars)
					Assert.AreEqual(width, bar[1] - bar[0], 2);
				// The first bar's left edge stays upright (the depth offsets lean it a little).
				int top = 0, bottom = bmp.Height - 1;
				while (!IsColor(bmp.GetPixel(left + 2, top), FirstPaletteColor)) top++;
				while (!IsColor(bmp.GetPixel(left + 2, bottom), FirstPaletteColor)) bottom--;
				// Finds the first colour pixel from the left at one quarter and at three quarters
				// of the first bar's height: i = 0 uses row top + (bottom - top) / 4 and i = 1 row
				// top + 3 * (bottom - top) / 4. Equal x within 3 pixels means the edge stands
				// upright.
				int[] edge = new int[2];
				for (int i = 0; i < 2; i++)
					while (!IsColor(bmp.GetPixel(edge[i], top + (bottom - top) * (1 + 2 * i) / 4), FirstPaletteColor))
						edge[i]++;
				Assert.AreEqual(edge[0], edge[1], 3);
			}
		}

		[Test]
		public void CustomAxisGetsRoomBesideItsParent()
		{
			SharpGraph plain = ChartOf(ChartType.Bar2D, 10, 20, 40), custom = ChartOf(ChartType.Bar2D, 10, 20, 40);
			CustomAxis axis = new CustomAxis();
			// The custom axis hangs off the Y axis with a tick every 10; its labels need room, so
			// the first bar should start more than 10 pixels further right than on the plain
			// chart.
			axis.Parent = (Axis)custom.ChartAreas[0].Axes[(int)StandardAxis.AxisY];
			axis.MajorTick.Step = 10;
			custom.ChartAreas[0].Axes.Add(axis);
			using (Bitmap a = GraphXmlHelper.RenderToBitmap(plain, 400, 300))
			using (Bitmap b = GraphXmlHelper.RenderToBitmap(custom, 400, 300))
				Assert.That(((int[])Bars(b, FirstPaletteColor)[0])[0], Is.GreaterThan(((int[])Bars(a, FirstPaletteColor)[0])[0] + 10));
		}

		[Test]
		public void StackedBar100PctFillsAnAxisOfZeroToHundred()
		{
			// With one series, each 100 percent stacked bar is its point's whole share, so the bar
			// on the automatic axis must be as tall as on an axis fixed to 0..100, within one
			// pixel.
			SharpGraph auto = ChartOf(ChartType.StackedBar100Pct, 1, 2, 3), fixedAxis = ChartOf(ChartType.StackedBar100Pct, 1, 2, 3);
			Axis y = (Axis)fixedAxis.ChartAreas[0].Axes[(int)StandardAxis.AxisY];
			y.Min = 0;
			y.Max = 100;
			using (Bitmap a = GraphXmlHelper.RenderToBitmap(auto, 400, 300))
			using (Bitmap b = GraphXmlHelper.RenderToBitmap(fixedAxis, 400, 300))
				Assert.AreEqual(((int[])Bars(b, FirstPaletteColor)[0])[2], ((int[])Bars(a, FirstPaletteColor)[0])[2], 1);
		}

		[Test]
		public void Pyramid3DStandsInTheMiddleOfTheChart()
		{
			SharpGraph chart = Viewed(ChartOf(ChartType.Pyramid3D, 10, 15, 20, 25), DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal, 0, 0);
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
			{
				Rectangle pyramid = Extent(bmp, delegate(Color c) { return IsColor(c, FirstPaletteColor); });
				// With no rotation the middle of the pyramid's coloured pixels must sit within 10
				// pixels of the bitmap's horizontal centre, and its right edge at least 10 pixels
				// inside.
				Assert.AreEqual(bmp.Width / 2, (pyramid.Left + pyramid.Right) / 2, 10);
				Assert.That(pyramid.Right, Is.LessThan(bmp.Width - 10));
			}
		}

		[Test]
		public void RotatedPerspectiveViewStaysInsideThePlotMargin()
		{
			SharpGraph chart = Viewed(ChartOf(ChartType.Bar3D, 10, 20, 30, 40), DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Perspective, 30, 20);
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
			{
				// The area keeps 12 pixels free on each side; walls, axes and labels are drawn dark.
				Rectangle drawn = Extent(bmp, delegate(Color c) { return c.R + c.G + c.B < 300; });
				// A channel sum under 300 picks dark pixels only: the palette blue sums to 65 +
				// 105 + 225 = 395, so bar faces are left out and only walls, axes and labels set
				// the bounds.
				Assert.That(drawn.Top, Is.GreaterThanOrEqualTo(12));
				Assert.That(drawn.Bottom, Is.LessThanOrEqualTo(bmp.Height - 12));
			}
		}

		/// <summary>The bars of the first palette colour on the page drawn at 100 dpi, each as [left, right, height].</summary>
		static ArrayList PageBars(AR.ActiveReport report)
		{
			// Running the report builds its document; the chart must fit on a single page for the
			// pixel checks.
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
			using (Bitmap bmp = DocumentTests.Render(report.Document.Pages[0]))
				return Bars(bmp, FirstPaletteColor);
		}

		[Test]
		public void ReportWithAChartControlPrintsTheChartOnItsPage()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Month");
			table.Columns.Add("Sales", typeof(double));
			table.Rows.Add("Jan", 10.0);
			table.Rows.Add("Feb", 20.0);
			AR.ActiveReport report = new AR.ActiveReport();
			AR.Section detail = report.Sections.Add(AR.SectionType.Detail, "Detail");
			// Heights, locations and sizes are in inches: a 4-inch chart placed 0.5 inch in after
			// the 1-inch margin spans 150 to 550 pixels at 100 dpi, which the bar asserts below
			// use.
			detail.Height = 3;
			AR.ChartControl chart = new AR.ChartControl();
			chart.CreateGraph();
			chart.Name = "Chart";
			chart.Location = new PointF(0.5f, 0.2f);
			chart.Size = new SizeF(4f, 2.5f);
			ChartArea area = new ChartArea();
			chart.ChartAreas.Add(area);
			Series series = new Series();
			series.Type = ChartType.Bar2D;
			// Each table row becomes a point, with X taken from Month and Y from Sales, once
			// DataSource is set.
			series.ValueMemberX = "Month";
			series.ValueMembersY = "Sales";
			series.ChartArea = area;
			chart.Series.Add(series);
			chart.DataSource = table;
			detail.Controls.Add(chart);
			System.IO.MemoryStream layout = new System.IO.MemoryStream();
			// The layout is saved before the report runs, so the loaded copy starts from the same
			// design rather than a run one.
			report.SaveLayout(layout);

			// two bars in the chart's place on the page (the left margin is 1 inch): 100 dpi
			ArrayList bars = PageBars(report);
			Assert.AreEqual(2, bars.Count);
			int[] jan = (int[])bars[0], feb = (int[])bars[1];
			Assert.That(jan[0], Is.GreaterThan(150));
			Assert.That(feb[1], Is.LessThan(550));
			// Feb's 20 is twice Jan's 10, so its bar must be twice as tall within 2 pixels.
			Assert.AreEqual(2.0 * jan[2], feb[2], 2);

			// the layout loaded back, its chart given the table as a report's code does, prints the same
			AR.ActiveReport loaded = new AR.ActiveReport();
			layout.Position = 0;
			loaded.LoadLayout(layout);
			((AR.ChartControl)loaded.Sections["Detail"].Controls["Chart"]).DataSource = table;
			// AreEqual on two ArrayLists compares element by element, and NUnit compares the int[]
			// entries by content, so every bar must match in position and height.
			Assert.AreEqual(bars, PageBars(loaded));
			// Clear, run as a control action, must remove every series.
			chart.ExecuteAction(AR.ChartControl.UIAction.Clear);
			Assert.AreEqual(0, chart.Series.Count);
		}

		[Test]
		public void DoughnutSectorsTakeTheirShareOfTheCircle()
		{
			// Values 1, 1 and 2 out of 4 should give sectors of a quarter, a quarter and a half of
			// the circle.
			SharpGraph chart = ChartOf(ChartType.Doughnut, 1, 1, 2);
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 400))
			{
				// the disk: the bounding box of the non-white pixels
				int left = bmp.Width, right = 0, top = bmp.Height, bottom = 0;
				for (int y = 0; y < bmp.Height; y++)
					for (int x = 0; x < bmp.Width; x++)
					{
						Color p = bmp.GetPixel(x, y);
						// Any channel below 240 counts as drawn, so the near-white background
						// stays outside the disk's box.
						if (p.R < 240 || p.G < 240 || p.B < 240)
						{
							left = Math.Min(left, x); right = Math.Max(right, x);
							top = Math.Min(top, y); bottom = Math.Max(bottom, y);
						}
					}
				// The sampling circle uses 80 percent of the disk's half-width around the box
				// centre.
				float cx = (left + right) / 2f, cy = (top + bottom) / 2f, r = (right - left) / 2f * 0.8f;
				Hashtable counts = new Hashtable();
				// 720 samples fall one every half degree; colours seen more than samples / 20 = 36
				// times are taken as sectors, the rest as borders or antialiasing.
				int samples = 720;
				for (int i = 0; i < samples; i++)
				{
					double angle = i * 2 * Math.PI / samples;
					Color p = bmp.GetPixel((int)(cx + r * Math.Cos(angle)), (int)(cy + r * Math.Sin(angle)));
					counts[p.ToArgb()] = (counts[p.ToArgb()] == null ? 0 : (int)counts[p.ToArgb()]) + 1;
				}
				ArrayList shares = new ArrayList();
				foreach (DictionaryEntry e in counts)
					if ((int)e.Value > samples / 20)
						shares.Add((int)e.Value);
				shares.Sort();
				Assert.AreEqual(3, shares.Count);
				// Shares 1, 1 and 2 out of 4 expect 180, 180 and 360 samples after sorting, each
				// within samples / 50 = 14.
				Assert.AreEqual(samples / 4, (int)shares[0], samples / 50);
				Assert.AreEqual(samples / 4, (int)shares[1], samples / 50);
				Assert.AreEqual(samples / 2, (int)shares[2], samples / 50);
			}
		}

		[Test]
		public void ChartSavedToXmlAndLoadedBackDrawsTheSame()
		{
			SharpGraph chart = ChartOf(ChartType.Line, 3, 9, 4, 7);
			Legend legend = new Legend();
			chart.Legends.Add(legend);
			chart.Series[0].Legend = legend;
			Title title = new Title();
			title.Text = "Sales";
			chart.Titles.Add(title);
			// A legend, a title and a non-default palette make the round trip carry more than the
			// series and its area.
			chart.ColorPalette = ColorPalette.Iceburg;

			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("SharpGraph");
			doc.AppendChild(root);
			// WriteXml fills the given element; ReadXml rebuilds a fresh chart from it.
			chart.WriteXml(root);
			SharpGraph copy = new SharpGraph();
			copy.ReadXml(root);

			Assert.AreEqual(ColorPalette.Iceburg, copy.ColorPalette);
			// The links must come back as the same objects the copy holds in its collections, not
			// as separate equal copies.
			Assert.AreSame(copy.ChartAreas[0], copy.Series[0].ChartArea);
			Assert.AreSame(copy.Legends[0], copy.Series[0].Legend);
			// Every pixel of the two renders must be identical, with the coordinates in the
			// failure message.
			using (Bitmap a = GraphXmlHelper.RenderToBitmap(chart, 300, 200))
			using (Bitmap b = GraphXmlHelper.RenderToBitmap(copy, 300, 200))
				for (int y = 0; y < 200; y++)
					for (int x = 0; x < 300; x++)
						Assert.AreEqual(a.GetPixel(x, y), b.GetPixel(x, y), "pixel " + x + "," + y);
		}

		[Test]
		public void QuickSaveAndQuickLoadKeepTheData()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 5, 8);
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			chart.QuickSave(new System.IO.BinaryWriter(stream));
			// Rewinds so QuickLoad reads from the start of what QuickSave wrote.
			stream.Position = 0;
			SharpGraph copy = new SharpGraph();
			copy.QuickLoad(new System.IO.BinaryReader(stream));
			Assert.AreEqual(ChartType.Bar2D, copy.Series[0].Type);
			Assert.AreEqual(2, copy.Series[0].Points.Count);
			Assert.AreEqual(8.0, copy.Series[0].Points[1].YValues[0]);
		}

		[Test]
		public void RenkoBricksFollowThePriceByBoxSize()
		{
			// From 10 with box 2: the rise to 15 adds bricks topping at 12 and 14; 13 is no move; a
			// reversal must fall two boxes below the top (to 10 or less), so 9 adds one brick down
			// to 10 and 9.5 adds nothing.
			double[] prices = { 10, 11, 15, 13, 9, 9.5 };
			ChartCore.RenkoStyle style = new ChartCore.RenkoStyle();
			style.Spacing = 2f;
			ChartData.RenkoTransform renko = new ChartData.RenkoTransform(style, null, new PriceSeries(prices));
			ChartData.IDataSeries bricks = renko.SeriesDataProvider;
			// The brick count comes from LastIndex of the output series, and each brick's value is
			// read by index.
			double[] values = new double[bricks.LastIndex];
			for (int i = 0; i < values.Length; i++)
				values[i] = bricks[i];
			Assert.AreEqual(new double[] { 10, 12, 14, 10 }, values);
		}

		/// <summary>
		/// Wraps a price array as an IDataSeries for the Renko transform: index i gives prices[i],
		/// no value is empty or null, and the range runs from 0 to the array length.
		/// </summary>
		sealed class PriceSeries : ChartData.IDataSeries
		{
			private readonly double[] prices;
			public PriceSeries(double[] prices) { this.prices = prices; }
			public double this[int index] { get { return prices[index]; } }
			public bool IsEmpty(int index) { return false; }
			public bool IsNull(int index) { return false; }
			public int LastIndex { get { return prices.Length; } }
			public int FirstIndex { get { return 0; } }
			public bool HasValues { get { return false; } }
		}

		[Test]
		public void SeriesBoundToADataTableDrawsItsRows()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Month", typeof(string));
			table.Columns.Add("Amount", typeof(double));
			table.Rows.Add("Jan", 10.0);
			table.Rows.Add("Feb", 30.0);
			// The series starts with no points; they come from the table's rows once DataSource
			// and the member names are set.
			SharpGraph chart = ChartOf(ChartType.Bar2D);
			chart.DataSource = table;
			chart.Series[0].ValueMemberX = "Month";
			chart.Series[0].ValueMembersY = "Amount";
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 400, 300))
			{
				ArrayList bars = Bars(bmp, FirstPaletteColor);
				Assert.AreEqual(2, bars.Count);
				// Feb's 30 is three times Jan's 10, so its bar must be three times as tall within
				// 3 pixels.
				Assert.AreEqual(3.0 * ((int[])bars[0])[2], ((int[])bars[1])[2], 3);
			}
		}

		[Test]
		public void HitTestFindsTheSeriesAndPointUnderTheMouse()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20, 40);
			using (Bitmap bmp = new Bitmap(400, 300))
			{
				// Paint draws through the control itself, so the chart has been painted at this
				// size before HitTest is asked about positions in it.
				Paint(chart, bmp);
				int[] third = (int[])Bars(bmp, FirstPaletteColor)[2];
				// Probes the middle column of the third bar, 40 pixels above the bottom, which is
				// expected to fall inside that tallest bar; the result must name the series, with
				// ItemCount 2 for the third point.
				HitTest hit = chart.HitTest((third[0] + third[1]) / 2, bmp.Height - 40);
				Assert.IsNotNull(hit);
				Assert.AreSame(chart.Series[0], hit.Item);
				Assert.AreEqual(2, hit.ItemCount);
				// The top-left corner at (2, 2) holds no chart item, so HitTest must return null.
				Assert.IsNull(chart.HitTest(2, 2));
			}
		}

		[Test]
		public void BlackAndWhiteModeDrawsInGray()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20);
			// In black and white mode no pixel may carry the palette colour, and every opaque
			// pixel sampled on a 3-pixel grid must have equal R, G and B.
			chart.DeviceMode = DeviceModes.BlackWhite;
			using (Bitmap bmp = new Bitmap(300, 200))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
					chart.DrawContent(g, new Rectangle(0, 0, 300, 200));
				Assert.AreEqual(0, Bars(bmp, FirstPaletteColor).Count);
				for (int y = 0; y < 200; y += 3)
					for (int x = 0; x < 300; x += 3)
					{
						Color p = bmp.GetPixel(x, y);
						// A new Bitmap starts fully transparent, so skipping pixels with alpha
						// below 255 leaves out everything DrawContent did not paint.
						if (p.A == 255)
							Assert.IsTrue(p.R == p.G && p.G == p.B, "pixel " + x + "," + y + " is " + p);
					}
			}
		}

		[Test]
		public void TitlePreDrawFiresOnceOnEachRender()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20);
			Title title = new Title();
			chart.Titles.Add(title);
			int calls = 0;
			// The handler counts calls; three renders with a changed Text and one more unchanged
			// must give exactly one call each, four in all.
			title.PreDraw += delegate { calls++; };
			for (int i = 0; i < 3; i++)
			{
				title.Text = "Sales " + i;
				GraphXmlHelper.RenderToBitmap(chart, 300, 200).Dispose();
			}
			GraphXmlHelper.RenderToBitmap(chart, 300, 200).Dispose();
			Assert.AreEqual(4, calls);
		}

		[Test]
		public void TextAnnotationWithoutBackdropDraws()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20);
			DataDynamics.ActiveReports.Chart.Annotations.AnnotationTextBar bar = new DataDynamics.ActiveReports.Chart.Annotations.AnnotationTextBar();
			bar.Text = "Note";
			bar.Backdrop = null;
			// A clone of an annotation text bar whose backdrop is null is added; the test passes
			// if rendering throws nothing.
			chart.Series[0].Annotations.Add((DataDynamics.ActiveReports.Chart.Annotations.AnnotationTextBar)bar.Clone());
			GraphXmlHelper.RenderToBitmap(chart, 300, 200).Dispose();
		}

		[Test]
		public void Area3DWithOnlyALineBackdropDrawsTheArea()
		{
			SharpGraph chart = Viewed(ChartOf(ChartType.Area3D, 10, 30, 20), DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal, 30, 20);
			// With no palette and only LineBackdrop set to red, the red drawn must span more than
			// 100 pixels, which shows the area is drawn from that backdrop.
			chart.ColorPalette = ColorPalette.None;
			chart.Series[0].Properties["LineBackdrop"] = new Backdrop(Color.Red);
			using (Bitmap bmp = GraphXmlHelper.RenderToBitmap(chart, 300, 200))
				Assert.That(Extent(bmp, c => IsColor(c, Color.Red)).Width, Is.GreaterThan(100));
		}

		/// <summary>
		/// Reads an instance field by name, public or not, walking from the runtime type up through
		/// its base types, because GetField with these flags does not return private fields
		/// declared on a base class. Throws MissingFieldException naming the type and field when no
		/// class in the chain declares it.
		/// </summary>
		internal static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
					return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>
		/// Depth-first search of a control tree: returns root itself if it is a T, otherwise the
		/// first T found in child order, or null.
		/// </summary>
		internal static T Find<T>(Control root) where T : Control
		{
			if (root is T)
				return (T)root;
			foreach (Control c in root.Controls)
			{
				T found = Find<T>(c);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Runs open, which shows a modal dialog, and hands the dialog of type T to drive once it
		/// is up, as a user would work it. A message box (an error report) is closed and fails the test.
		/// </summary>
		internal static void DriveDialog<T>(MethodInvoker open, Action<T> drive) where T : Form
		{
			// failure keeps the first problem seen; seen records that a dialog of type T was
			// handed to drive.
			string failure = null;
			bool seen = false;
			// A Windows Forms timer ticks through the UI thread's message loop, which the modal
			// dialog keeps running while open() blocks, so the tick handler can reach the dialog.
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				// OpenForms is copied first because closing a form inside the loop changes the
				// collection.
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						// The message box's type and its text field are matched by name through
						// reflection; ?. gives null text when the field is absent, and ?? keeps an
						// earlier failure.
						failure = failure ?? "message box: " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
						f.Close();
					}
					else if (f is T && !seen)
					{
						// Set before drive runs, so drive is called at most once even when later
						// ticks still find a T open.
						seen = true;
						try
						{
							drive((T)f);
						}
						catch (Exception ex)
						{
							// A throw from drive is recorded and the dialog closed, so open()
							// returns instead of waiting on it.
							failure = ex.ToString();
							f.Close();
						}
					}
				}
			};
			timer.Start();
			try
			{
				open();
			}
			finally
			{
				// Disposing in finally stops the timer even if open throws, so it cannot tick into
				// later tests.
				timer.Dispose();
			}
			// Fails first with the recorded text, then if no T ever appeared.
			Assert.IsNull(failure, failure);
			Assert.IsTrue(seen, typeof(T).Name + " did not open");
		}

		[Test]
		public void NewCommandRunsTheWizardOnTheDefaultTemplate()
		{
			// Removes the AutoRunWizard setting, without error if absent, so the New command
			// starts from the default.
			using (Microsoft.Win32.RegistryKey key = SharpGraph.OpenSettingsRegistryKey(true))
				key.DeleteValue("AutoRunWizard", false);
			SharpGraph chart = new SharpGraph();
			DriveDialog<DataDynamics.ActiveReports.Chart.Wizard.WizardForm>(delegate { chart.DoCommand(UICommand.New); }, delegate (DataDynamics.ActiveReports.Chart.Wizard.WizardForm wizard)
			{
				// pick Candle on the chart type page, walk through every page, then Finish
				Control typePage = ((Control)Field(wizard, "panelStepForm")).Controls[0];
				ListBox types = (ListBox)Field(typePage, "listBoxChartType");
				foreach (DataDynamics.ActiveReports.Chart.Designer.ImageListItem item in types.Items)
					if (((DataDynamics.ActiveReports.Chart.Wizard.ChartTypeDescriptor)item.Value).ChartType == ChartType.Candle)
						types.SelectedItem = item;
				// Clicks Next five times, checking after each that the step panel holds a page,
				// then Finish.
				for (int step = 1; step < 6; step++)
				{
					((Button)Field(wizard, "buttonNext")).PerformClick();
					Assert.IsNotNull(((Control)Field(wizard, "panelStepForm")).Controls[0], "step " + step);
				}
				((Button)Field(wizard, "buttonFinish")).PerformClick();
			});
			// The wizard should leave one area and one Candle series tied to that area and to the
			// first legend.
			Assert.AreEqual(1, chart.ChartAreas.Count);
			Assert.AreEqual(1, chart.Series.Count);
			Assert.AreSame(chart.ChartAreas[0], chart.Series[0].ChartArea);
			Assert.AreSame(chart.Legends[0], chart.Series[0].Legend);
			Assert.AreEqual(ChartType.Candle, chart.Series[0].Type);
			chart.DoCommand(UICommand.Clear);
			Assert.AreEqual(0, chart.Series.Count);
		}

		[Test]
		public void CustomizeMenuOpensTheDesignerOnTheItemAndAppliesItsEdits()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20);
			chart.Series[0].Name = "Sales";
			// ContextCustomize is turned on so the menu built for the series offers Customize,
			// which the test takes as its first item.
			chart.UIOptions |= UIOptions.ContextCustomize;
			ContextMenu menu = ContextMenuBuilder.CreateContextMenu(chart, chart.Series[0]);
			DriveDialog<DataDynamics.ActiveReports.Chart.Designer.ChartDesignerForm>(delegate { menu.MenuItems[0].PerformClick(); }, delegate (DataDynamics.ActiveReports.Chart.Designer.ChartDesignerForm designer)
			{
				DataDynamics.ActiveReports.Chart.Designer.SeriesPage page = Find<DataDynamics.ActiveReports.Chart.Designer.SeriesPage>(designer);
				Assert.IsNotNull(page, "the series page shows the clicked series");
				TextBox name = (TextBox)Field(page, "textBoxSeriesName");
				Assert.AreEqual("Sales", name.Text);
				name.Text = "Revenue";
				// leaving the box validates it
				typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { EventArgs.Empty });
				((Button)Field(designer, "m_buttonFinish")).PerformClick();
			});
			// Finish must have written the edited name back to the series.
			Assert.AreEqual("Revenue", chart.Series[0].Name);
		}

		[Test]
		public void EveryRegisteredChartTypeDraws()
		{
			// Every value of the ChartType enum is drawn with six points; non-categorical types
			// get a numerical first axis and X values 1 to 6.
			foreach (ChartType type in Enum.GetValues(typeof(ChartType)))
			{
				SharpGraph chart = new SharpGraph();
				ChartArea area = new ChartArea();
				chart.ChartAreas.Add(area);
				ChartTypeConfig config = ChartTypeRegistry.GetChartTypeConfig(type);
				if (!config.IsCategorical)
					area.Axes[0].AxisType = AxisType.Numerical;
				Series series = new Series();
				series.Type = type;
				series.ChartArea = area;
				chart.Series.Add(series);
				for (int i = 0; i < 6; i++)
				{
					// Each point gets as many Y values as its type requires: value j of point i is
					// 20 + 3i - 2j, plus 4 for odd i, so point 0 gives 20, 18, 16 and point 1
					// gives 27, 25, 23.
					double[] y = new double[config.RequiredSeriesCount];
					for (int j = 0; j < y.Length; j++)
						y[j] = 20 + 3 * i - 2 * j + (i % 2) * 4;
					series.Points.AddXY(config.IsCategorical ? (object)("P" + i) : (object)(i + 1.0), y);
				}
				// Types whose name contains "3D" get the orthogonal projection, the rest the
				// identical one.
				chart.ChartAreas[0].Projection.ProjectionType = type.ToString().Contains("3D")
					? DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Orthogonal
					: DataDynamics.ActiveReports.Chart.Graphics.ProjectionType.Identical;
				using (Bitmap bmp = new Bitmap(240, 180))
				{
					using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
					{
						// The renderer is set up by hand on a GDI device over the bitmap's
						// Graphics with a 240 by 180 viewport, then filled from the chart by
						// PrepareCoreEngine; only the absence of an exception is checked, with the
						// type name as the message.
						ChartData.ChartRenderer renderer = new ChartData.ChartRenderer();
						renderer.Device = new ChartRendering.Text.GdiDevice(new ChartRendering.Text.GdiChartGraphics(g));
						renderer.Device.Volume = new DataDynamics.ActiveReports.Chart.Graphics.Bar(240, 180, 100);
						renderer.Device.Viewport = new Rectangle(0, 0, 240, 180);
						chart.PrepareCoreEngine(renderer);
						Assert.DoesNotThrow(delegate { renderer.Render(new RectangleF(0, 0, 240, 180)); }, type.ToString());
					}
				}
			}
		}

		[Test]
		public void PropertiesPaneLaysOutAgainAfterAnItemWithoutOwner()
		{
			DataDynamics.ActiveReports.Chart.Designer.ObjectPropertiesPane pane = new DataDynamics.ActiveReports.Chart.Designer.ObjectPropertiesPane();
			pane.Size = new Size(300, 600);
			// a fill with no owner cannot be shown; the pane reports it in its title
			pane.SelectedObject = new Backdrop(Color.Red);
			// The text of panelPropertiesBox is the pane's title.
			StringAssert.StartsWith("Error", ((Control)Field(pane, "panelPropertiesBox")).Text);
			// the next selection is laid out: its editors stack one below the other
			pane.SelectedObject = new ChartArea();
			Control.ControlCollection editors = ((Panel)Field(pane, "panelProperties")).Controls;
			// A ChartArea is expected to show two editors, and different Top values show they were
			// laid out after the error.
			Assert.AreEqual(2, editors.Count);
			Assert.AreNotEqual(editors[0].Top, editors[1].Top);
		}

		[Test]
		public void SeriesPageShowsNoAreaForASeriesWithoutOne()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D, 10, 20);
			Series second = new Series();
			chart.Series.Add(second);
			// Cleared after Add, so the second series ends with no area at all.
			second.ChartArea = null;
			DataDynamics.ActiveReports.Chart.Designer.SeriesPage page = new DataDynamics.ActiveReports.Chart.Designer.SeriesPage();
			page.Chart = chart;
			ComboBox areas = (ComboBox)Field(page, "comboBoxArea");
			page.OnSelectionChange(chart.Series[0]);
			Assert.AreSame(chart.ChartAreas[0], areas.SelectedItem);
			page.OnSelectionChange(second);
			// Index 0 is the entry that stands for no area.
			Assert.AreEqual(0, areas.SelectedIndex, "(none)");
		}

		[Test]
		public void SeriesPageAppliesTheFifthValueBindingOfACandleSeries()
		{
			SharpGraph chart = ChartOf(ChartType.Candle);
			DataDynamics.ActiveReports.Chart.Designer.SeriesPage page = new DataDynamics.ActiveReports.Chart.Designer.SeriesPage();
			page.Chart = chart;
			page.OnSelectionChange(chart.Series[0]);
			ComboBox fifth = (ComboBox)Field(page, "comboBoxBind5");
			// ValueMembersY lists the bindings from the second box on, comma separated: boxes 2 to
			// 4 empty and box 5 set to Close give ",,,Close".
			fifth.Text = "Close";
			// leaving the box validates it
			typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fifth, new object[] { new System.ComponentModel.CancelEventArgs() });
			Assert.AreEqual(",,,Close", chart.Series[0].ValueMembersY);
		}

		[Test]
		public void SeriesPageBindsTheValueFieldsOfTheNewChartType()
		{
			SharpGraph chart = ChartOf(ChartType.Bar2D);
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Amount", typeof(double));
			table.Columns.Add("Size", typeof(double));
			chart.DataSource = table;
			DataDynamics.ActiveReports.Chart.Designer.SeriesPage page = new DataDynamics.ActiveReports.Chart.Designer.SeriesPage();
			page.Chart = chart;
			page.OnSelectionChange(chart.Series[0]);
			ComboBox type = (ComboBox)Field(page, "comboBoxChartType");
			type.SelectedItem = new DataDynamics.ActiveReports.Chart.Designer.EditorHelpers.LocalizedItem(ChartType.BubbleXY, typeof(ChartType));
			// leaving the box validates it
			typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(type, new object[] { new System.ComponentModel.CancelEventArgs() });
			// Validating then Validated are raised as leaving the box would, which applies the new
			// type.
			typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(type, new object[] { EventArgs.Empty });
			Assert.AreEqual(ChartType.BubbleXY, chart.Series[0].Type);
			// an XY chart's X value is a number
			CollectionAssert.DoesNotContain(((ComboBox)Field(page, "comboBoxBind1")).Items, "Name");
			ComboBox third = (ComboBox)Field(page, "comboBoxBind3");
			third.Text = "Size";
			typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(third, new object[] { new System.ComponentModel.CancelEventArgs() });
			// Box 2 empty and box 3 set to Size give ",Size".
			Assert.AreEqual(",Size", chart.Series[0].ValueMembersY);
		}

		[Test]
		public void LegendChangeListenersSeeTheNewDockInsideArea()
		{
			Legend legend = new Legend();
			bool seen = false;
			// The handler reads the property during Change, so seen is true only if the new value
			// is stored before listeners are notified.
			legend.Change += delegate { seen = legend.DockInsideArea; };
			legend.DockInsideArea = true;
			Assert.IsTrue(seen);
		}
	}
}
