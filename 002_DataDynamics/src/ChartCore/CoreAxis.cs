using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartCore
{
	/// <summary>Which ends of an axis are scaled automatically, and whether its steps are rounded (smart labels).</summary>
	[Flags]
	internal enum AxisAutoScale { None = 0, Min = 1, Max = 2, SmartLabels = 4 }

	/// <summary>Arrow head at the end of an axis; the values match DataDynamics.ActiveReports.Chart.ArrowType.</summary>
	internal enum AxisArrowType { None, Triangle, Lines }

	/// <summary>Space the end labels of an axis need beyond the plot (left, right, top, bottom).</summary>
	internal struct AxisMargins
	{
		public float Left, Right, Top, Bottom;
	}

	/// <summary>Explicit axis labels by tick number; a missing one is an empty string.</summary>
	internal sealed class AxisLabels
	{
		private string[] labels = new string[0];

		public void SetLabels(string[] values)
		{
			labels = values ?? new string[0];
		}

		public int Count { get { return labels.Length; } }

		public string this[int index]
		{
			get { return index >= 0 && index < labels.Length && labels[index] != null ? labels[index] : string.Empty; }
		}
	}

	/// <summary>Ticks of an axis: mark line and length, grid line, step and visibility.</summary>
	internal sealed class AxisTick
	{
		public bool Visible = true;
		public Line MarkLine = new Line();
		public Line GridLine;
		public double Step = 1;
		public float MarkLength = 3;
	}

	internal sealed class AxisList : CollectionBase
	{
		public void Add(CoreAxis axis)
		{
			List.Add(axis);
		}

		public CoreAxis this[int index] { get { return (CoreAxis)List[index]; } }
	}

	/// <summary>
	/// An axis of the plot: it maps values to world coordinates along its direction, and draws its
	/// line, ticks, labels, title, arrow and scroll bar on the plane the plot area sets for it (x
	/// along the axis, y away from the plot on the label side).
	/// </summary>
	internal class CoreAxis : HideableElement, ICoordinateTransform
	{
		#region Fields

		private AxisDirection direction;
		private double min, max;
		protected float lowestWorldCoord, highestWorldCoord = 100;
		protected double multiplyer;
		private CoreAxis parentAxis;
		private ArrayList customAxes;

		public AxisTick MajorTick = new AxisTick();
		public AxisTick MinorTick = new AxisTick();
		public AxisLabels Labels = new AxisLabels();
		public string LabelFormat = "{0}";
		public string Title = string.Empty;
		public LabelTextStyle TitleStyle = new LabelTextStyle();
		public LabelTextStyle LabelStyle = new LabelTextStyle();
		public Line AxisLine = new Line();
		public AxisArrowType Arrow = AxisArrowType.None;
		/// <summary>Gap between ticks and labels; 0 hides the labels.</summary>
		public int LabelGap = 1;
		/// <summary>Labels go to the inner side of the plot.</summary>
		public bool LabelsInside;
		/// <summary>Labels are staggered on two rows.</summary>
		public bool StaggerLabels;
		/// <summary>Value of the other axis where this axis crosses it (NaN: at its start).</summary>
		public double CrossingValue = double.NaN;
		public bool HasCrossing;
		public float CrossingWorld;
		/// <summary>Thickness of the wall the axis runs along.</summary>
		public float WallThickness;
		/// <summary>A secondary (top or right) axis.</summary>
		public bool IsSecondary;
		public double TickOffset = double.NaN;
		public AxisAutoScale AutoScale;
		public ChartScrollBar ScrollBar;
		/// <summary>Number of major divisions aimed at by automatic scaling.</summary>
		public int MajorDivisions = 6;
		/// <summary>Labels are put on the far side (used for the layout of the paired axis).</summary>
		public bool LabelsOnFarSide;
		/// <summary>Space the axis needs across its direction (its custom axes' lanes included), and beyond its ends.</summary>
		public float Space;
		/// <summary>Space of the axis's own ticks, labels and title; a custom axis's distance from its parent's line.</summary>
		private float ownSpace, lane;
		public AxisMargins EndMargins;
		public bool MinDerived, MaxDerived;
		public double PlacementLength = double.NaN, PlacementLocation = double.NaN;

		#endregion

		protected CoreAxis(HideableElement parent, AxisDirection axisDirection)
		{
			direction = axisDirection;
			parentAxis = parent as CoreAxis;
			if (parentAxis != null)
			{
				if (parentAxis.customAxes == null)
					parentAxis.customAxes = new ArrayList();
				parentAxis.customAxes.Add(this);
			}
		}

		#region Direction and geometry

		public AxisDirection Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>Unit vector of the axis direction in world space.</summary>
		public Vector3d Axis
		{
			get
			{
				switch (direction)
				{
					case AxisDirection.ValueAxis:
						return Vector3d.UnitY;
					case AxisDirection.DepthAxis:
						return Vector3d.UnitZ;
					default:
						return Vector3d.UnitX;
				}
			}
		}

		public Vector3d Scale { get { return Axis; } }

		/// <summary>Parent axis of a custom axis, null for a primary one.</summary>
		public CoreAxis ParentAxis { get { return parentAxis; } }
		public bool IsPrimary { get { return parentAxis == null; } }
		/// <summary>Custom axes drawn along this one.</summary>
		public ICollection CustomAxes { get { return customAxes; } }

		/// <summary>Sets the world coordinates the visible range is mapped to.</summary>
		public void SetWorldRange(float worldMin, float worldMax)
		{
			lowestWorldCoord = worldMin;
			highestWorldCoord = worldMax;
			recalcScaleFactor();
		}

		public float WorldStart { get { return lowestWorldCoord; } }
		public float Size { get { return highestWorldCoord - lowestWorldCoord; } }
		/// <summary>Length of grid lines drawn across this axis.</summary>
		public float GridLineLength { get { return Size; } }
		public float Extent { get { return Size; } }

		#endregion

		#region Values

		public double Minimum
		{
			get { return min; }
			set { min = value; recalcScaleFactor(); }
		}

		public double Maximum
		{
			get { return max; }
			set { max = value; recalcScaleFactor(); }
		}

		/// <summary>Start of the visible range: the scroll position, or the minimum.</summary>
		public double StartValue
		{
			get
			{
				if (ScrollBar != null && ScrollBar.IsEnabled && ScrollBar.PageSize > 0 && !double.IsNaN(ScrollBar.Position))
					return Math.Max(min, Math.Min(ScrollBar.Position, max - ScrollBar.PageSize));
				return min;
			}
		}

		/// <summary>End of the visible range.</summary>
		public double EndValue
		{
			get
			{
				if (ScrollBar != null && ScrollBar.IsEnabled && ScrollBar.PageSize > 0 && !double.IsNaN(ScrollBar.Position))
					return Math.Min(max, StartValue + ScrollBar.PageSize);
				return max;
			}
		}

		public double StartPoint { get { return StartValue; } }
		public double ScrollPosition { get { return StartValue; } }
		public double EndPoint { get { return EndValue; } }

		protected double worldRangeMin { get { return StartValue; } }
		protected double worldRangeMax { get { return EndValue; } }

		public double bon { get { return multiplyer; } }
		public AxisLabels pointLabels { get { return Labels; } }
		public string defPointFormat { get { return LabelFormat; } }

		protected virtual void recalcScaleFactor()
		{
			double span = EndValue - StartValue;
			multiplyer = span != 0 && !double.IsNaN(span) && !double.IsInfinity(span) ? (highestWorldCoord - lowestWorldCoord) / span : 0;
		}

		public virtual float ScaleFactor { get { return (float)multiplyer; } }
		/// <summary>The world width the axis spans: all its categories together.</summary>
		public float CategoryWidth { get { return Size; } }

		public virtual float ToWorldFromValue(double val)
		{
			return (float)((val - StartValue) * multiplyer) + lowestWorldCoord;
		}

		/// <summary>Value at a world coordinate along the axis.</summary>
		public double ToValueFromWorld(float world)
		{
			return multiplyer == 0 ? StartValue : (world - lowestWorldCoord) / multiplyer + StartValue;
		}

		PointF ICoordinateTransform.TransformDeviceToUser(PointF point)
		{
			return new PointF((float)ToValueFromWorld(point.X), point.Y);
		}

		public virtual void GetPointsRange(out int startPointIndex, out int pointCount)
		{
			startPointIndex = (int)Math.Floor(StartValue);
			pointCount = (int)Math.Ceiling(EndValue) - startPointIndex;
		}

		public virtual void GetPointBounds(int pointIndex, out float startX, out float endX)
		{
			startX = ToWorldFromValue(pointIndex);
			endX = ToWorldFromValue(pointIndex + 1);
		}

		protected virtual float getAnchorPointX(double pointValue)
		{
			return ToWorldFromValue(pointValue);
		}

		protected virtual string getPointLabel(int tickNumber, double tickValue)
		{
			string label = Labels[tickNumber];
			return label.Length > 0 ? label : string.Format(CultureInfo.CurrentCulture, LabelFormat, tickValue);
		}

		protected virtual string getAxisTitle()
		{
			return Title;
		}

		/// <summary>The first tick value of the visible range and the number of ticks in it.</summary>
		public void GetTicks(AxisTick tick, out double val, out int nTicks)
		{
			double step = tick.Step;
			if (step <= 0 || double.IsNaN(step))
			{
				val = StartValue;
				nTicks = 0;
				return;
			}
			val = Math.Ceiling((StartValue - step * 1e-9) / step) * step;
			nTicks = Math.Max(0, (int)Math.Floor((EndValue - val) / step + 1e-9) + 1);
		}

		#endregion

		#region Layout and drawing

		private bool IsHorizontal
		{
			get { return Math.Abs(Axis.X) >= Math.Abs(Axis.Y); }
		}

		private float TickLength
		{
			get { return MajorTick.Visible && MajorTick.MarkLine != null && MajorTick.MarkLine.Weight > 0 ? MajorTick.MarkLength : 0; }
		}

		private IList GetLabels(out ArrayList positions)
		{
			ArrayList labels = new ArrayList();
			positions = new ArrayList();
			if (LabelGap <= 0 || MajorTick.Step <= 0)
				return labels;
			double val;
			int count;
			GetTicks(MajorTick, out val, out count);
			count = Math.Min(count, 1000);
			for (int i = 0; i < count; i++, val += MajorTick.Step)
			{
				float pos = getAnchorPointX(val);
				if (pos < lowestWorldCoord - 0.5f || pos > highestWorldCoord + 0.5f)
					continue;
				string text = getPointLabel(i, val);
				if (text == null || text.Length == 0)
					continue;
				labels.Add(text);
				positions.Add(pos);
			}
			return labels;
		}

		private SizeF Measure(GraphicsDevice device, LabelTextStyle style, string text)
		{
			return device.MeasureText(new TextDrawCommand(style.ToGraphicsStyle(), PointF.Empty, text)).RotatedBounds.Size;
		}

		/// <summary>Measures the space the labels and the title take.</summary>
		public override void Prepare(GraphicsDevice device)
		{
			if (ParentAxis != null)
			{
				if (MinDerived)
					min = ParentAxis.Minimum;
				if (MaxDerived)
					max = ParentAxis.Maximum;
			}
			recalcScaleFactor();
			Space = 0;
			EndMargins = new AxisMargins();
			if (!Visible)
				return;
			ArrayList positions;
			float across = 0, along = 0;
			foreach (string text in GetLabels(out positions))
			{
				SizeF size = Measure(device, LabelStyle, text);
				across = Math.Max(across, IsHorizontal ? size.Height : size.Width);
				along = Math.Max(along, IsHorizontal ? size.Width : size.Height);
			}
			if (StaggerLabels)
				across *= 2;
			Space = TickLength + (across > 0 ? LabelGap + across : 0);
			string title = getAxisTitle();
			if (title != null && title.Length > 0)
				Space += Measure(device, TitleStyle, title).Height + 2;
			if (IsHorizontal)
				EndMargins.Left = EndMargins.Right = along / 2;
			else
				EndMargins.Top = EndMargins.Bottom = along / 2;
			// Each custom axis gets its range now (the walls draw its grid lines before the axes
			// draw) and a lane of its own beyond this axis's labels.
			ownSpace = Space;
			if (customAxes != null)
				foreach (CoreAxis custom in customAxes)
				{
					custom.Place(device, this);
					custom.lane = Space;
					if (custom.Visible)
						Space += custom.Space;
				}
		}

		/// <summary>The text anchor that puts a text on the side of its point the plane's +y points to on screen.</summary>
		private static TextAnchor GetAnchor(GraphicsDevice device, PointF point)
		{
			PointF[] p = device.ToScreen(new PointF[] { point, new PointF(point.X, point.Y + 1) });
			float dx = p[1].X - p[0].X, dy = p[1].Y - p[0].Y;
			if (Math.Abs(dy) >= Math.Abs(dx))
				return dy > 0 ? TextAnchor.TopMiddle : TextAnchor.BottomMiddle;
			return dx > 0 ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
		}

		private void DrawText(GraphicsDevice device, LabelTextStyle style, PointF point, string text, float angle)
		{
			ChartTextStyle textStyle = style.ToGraphicsStyle();
			textStyle.Anchor = angle == 0 ? GetAnchor(device, point) : TextAnchor.Center;
			textStyle.Rotation = angle;
			device.DrawShape(new TextDrawCommand(textStyle, point, text));
		}

		protected override void draw(GraphicsDevice device)
		{
			if (!Visible)
				return;
			using (new GraphicsDevice.DeviceScope(device))
			{
				if (HasCrossing)
				{
					float cross = CrossingWorld * (LabelsInside ? 1 : -1);
					device.SetPlane(Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisY, cross)), device.AxisX, device.AxisY);
				}
				using (new ChartData.ChartUtil.RegisteredDrawScope(this, device))
				{
					DrawLineAndTicks(device);
					DrawLabels(device);
				}
				if (ScrollBar != null && ScrollBar.IsVisible)
				{
					ScrollBar.SetRange(Minimum, Maximum);
					ScrollBar.ResetToRange();
					ScrollBar.Draw(device, new RectangleF(lowestWorldCoord, -ScrollBar.Thickness, Size, ScrollBar.Thickness), this);
				}
				if (customAxes != null)
					foreach (CoreAxis custom in customAxes)
						custom.DrawAlong(device);
			}
		}

		/// <summary>Puts a custom axis over the part of its parent's range it is placed on.</summary>
		private void Place(GraphicsDevice device, CoreAxis parent)
		{
			double start = double.IsNaN(PlacementLocation) ? parent.StartValue : PlacementLocation;
			double end = double.IsNaN(PlacementLength) ? parent.EndValue : start + PlacementLength;
			SetWorldRange(parent.ToWorldFromValue(start), parent.ToWorldFromValue(end));
			Prepare(device);
		}

		/// <summary>Draws a custom axis in its lane beside its parent.</summary>
		private void DrawAlong(GraphicsDevice device)
		{
			using (new GraphicsDevice.DeviceScope(device))
			{
				device.SetPlane(Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisY, lane)), device.AxisX, device.AxisY);
				Draw(device);
			}
		}

		private void DrawLineAndTicks(GraphicsDevice device)
		{
			if (AxisLine != null && AxisLine.Weight > 0 && AxisLine.Style != LineStyle.None)
			{
				device.DrawPolyline(AxisLine, new PointF[] { new PointF(lowestWorldCoord, 0), new PointF(highestWorldCoord, 0) }, false);
				if (Arrow != AxisArrowType.None)
				{
					float size = 4 + 2 * AxisLine.Weight, end = highestWorldCoord;
					PointF[] head = new PointF[] { new PointF(end - size * 2, -size), new PointF(end + size, 0), new PointF(end - size * 2, size) };
					if (Arrow == AxisArrowType.Triangle)
						device.DrawPolygon(AxisLine, new Backdrop(AxisLine.Color), head);
					else
						device.DrawPolyline(AxisLine, head, false);
				}
			}
			foreach (AxisTick tick in new AxisTick[] { MinorTick, MajorTick })
			{
				if (!tick.Visible || tick.MarkLine == null || tick.MarkLine.Weight <= 0 || tick.MarkLength <= 0)
					continue;
				double val;
				int count;
				GetTicks(tick, out val, out count);
				count = Math.Min(count, 5000);
				for (int i = 0; i < count; i++, val += tick.Step)
				{
					float pos = ToWorldFromValue(val);
					device.DrawPolyline(tick.MarkLine, new PointF[] { new PointF(pos, 0), new PointF(pos, tick.MarkLength) }, false);
				}
			}
		}

		private void DrawLabels(GraphicsDevice device)
		{
			ArrayList positions;
			IList labels = GetLabels(out positions);
			float offset = TickLength + LabelGap;
			float rowHeight = 0;
			if (StaggerLabels)
				foreach (string text in labels)
					rowHeight = Math.Max(rowHeight, IsHorizontal ? Measure(device, LabelStyle, text).Height : Measure(device, LabelStyle, text).Width);
			for (int i = 0; i < labels.Count; i++)
				DrawText(device, LabelStyle, new PointF((float)positions[i], offset + (StaggerLabels && i % 2 == 1 ? rowHeight : 0)), (string)labels[i], 0);
			string title = getAxisTitle();
			if (title == null || title.Length == 0)
				return;
			float extent = ownSpace - Measure(device, TitleStyle, title).Height - 2;
			PointF titlePoint = new PointF((lowestWorldCoord + highestWorldCoord) / 2, Math.Max(offset, extent) + 2);
			if (IsHorizontal)
				DrawText(device, TitleStyle, titlePoint, title, 0);
			else
			{
				titlePoint.Y += Measure(device, TitleStyle, title).Height / 2;
				DrawText(device, TitleStyle, titlePoint, title, -90);
			}
		}

		#endregion
	}
}
