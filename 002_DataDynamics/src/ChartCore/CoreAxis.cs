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
	internal enum BorderSides { None = 0, kpi = 1, hhb = 1, kpj = 2, hhd = 2, kpk = 4, hhe = 4 }

	/// <summary>Arrow head at the end of an axis; the values match DataDynamics.ActiveReports.Chart.ArrowType.</summary>
	internal enum Priority { None, Triangle, Lines }

	/// <summary>Space the end labels of an axis need beyond the plot (left, right, top, bottom).</summary>
	internal struct AxisMargins
	{
		public float gxy, gxz, gya, gyb;
	}

	/// <summary>Explicit axis labels by tick number; a missing one is an empty string.</summary>
	internal sealed class AxisLabels
	{
		private string[] labels = new string[0];

		public void cwl(string[] values)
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
		public bool gxt = true;
		public Line gxu = new Line();
		public Line gxv;
		public double gxw = 1;
		public float gxx = 3;
	}

	internal sealed class AxisList : CollectionBase
	{
		public void bro(CoreAxis axis)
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

		private ShadeLevel direction;
		private double min, max;
		protected float lowestWorldCoord, highestWorldCoord = 100;
		protected double multiplyer;
		private CoreAxis parentAxis;
		private ArrayList customAxes;

		public AxisTick gyr = new AxisTick();
		public AxisTick gys = new AxisTick();
		public AxisLabels gzj = new AxisLabels();
		public string gyx = "{0}";
		public string gyp = string.Empty;
		public LabelTextStyle gyq = new LabelTextStyle();
		public LabelTextStyle gyw = new LabelTextStyle();
		public Line gyu = new Line();
		public Priority gyv = Priority.None;
		/// <summary>Gap between ticks and labels; 0 hides the labels.</summary>
		public int gyz = 1;
		/// <summary>Labels go to the inner side of the plot.</summary>
		public bool gyy;
		/// <summary>Labels are staggered on two rows.</summary>
		public bool gza;
		/// <summary>Value of the other axis where this axis crosses it (NaN: at its start).</summary>
		public double gyo = double.NaN;
		public bool bop;
		public float boq;
		/// <summary>Thickness of the wall the axis runs along.</summary>
		public float boo;
		/// <summary>A secondary (top or right) axis.</summary>
		public bool boj;
		public double gyt = double.NaN;
		public BorderSides gyf;
		public ChartScrollBar gzl;
		/// <summary>Number of major divisions aimed at by automatic scaling.</summary>
		public int gzk = 6;
		/// <summary>Labels are put on the far side (used for the layout of the paired axis).</summary>
		public bool gzm;
		/// <summary>Space the axis needs across its direction (its custom axes' lanes included), and beyond its ends.</summary>
		public float boh;
		/// <summary>Space of the axis's own ticks, labels and title; a custom axis's distance from its parent's line.</summary>
		private float ownSpace, lane;
		public AxisMargins boi;
		public bool gyk, gyl;
		public double gzf = double.NaN, gzc = double.NaN;

		#endregion

		protected CoreAxis(HideableElement parent, ShadeLevel axisDirection)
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

		public ShadeLevel gye
		{
			get { return direction; }
			set { direction = value; }
		}

		public ShadeLevel Direction { get { return gye; } }

		/// <summary>Unit vector of the axis direction in world space.</summary>
		public Vector3d gzn
		{
			get
			{
				switch (direction)
				{
					case ShadeLevel.ValueAxis:
						return Vector3d.UnitY;
					case ShadeLevel.DepthAxis:
						return Vector3d.UnitZ;
					default:
						return Vector3d.UnitX;
				}
			}
		}

		public Vector3d Axis { get { return gzn; } }
		public Vector3d Scale { get { return gzn; } }

		/// <summary>Parent axis of a custom axis, null for a primary one.</summary>
		public CoreAxis gzb { get { return parentAxis; } }
		public bool gym { get { return parentAxis == null; } }
		/// <summary>Custom axes drawn along this one.</summary>
		public ICollection boe { get { return customAxes; } }

		/// <summary>Sets the world coordinates the visible range is mapped to.</summary>
		public void bow(float worldMin, float worldMax)
		{
			lowestWorldCoord = worldMin;
			highestWorldCoord = worldMax;
			recalcScaleFactor();
		}

		public float gzh { get { return lowestWorldCoord; } }
		public float gzg { get { return highestWorldCoord - lowestWorldCoord; } }
		/// <summary>Length of grid lines drawn across this axis.</summary>
		public float gzi { get { return gzg; } }
		public float Size { get { return gzg; } }
		public float Extent { get { return gzg; } }

		#endregion

		#region Values

		public double gyg
		{
			get { return min; }
			set { min = value; recalcScaleFactor(); }
		}

		public double gyh
		{
			get { return max; }
			set { max = value; recalcScaleFactor(); }
		}

		/// <summary>Start of the visible range: the scroll position, or the minimum.</summary>
		public double gyi
		{
			get
			{
				if (gzl != null && gzl.IsEnabled && gzl.PageSize > 0 && !double.IsNaN(gzl.Position))
					return Math.Max(min, Math.Min(gzl.Position, max - gzl.PageSize));
				return min;
			}
		}

		/// <summary>End of the visible range.</summary>
		public double gyj
		{
			get
			{
				if (gzl != null && gzl.IsEnabled && gzl.PageSize > 0 && !double.IsNaN(gzl.Position))
					return Math.Min(max, gyi + gzl.PageSize);
				return max;
			}
		}

		public double StartPoint { get { return gyi; } }
		public double StartValue { get { return gyi; } }
		public double ScrollPosition { get { return gyi; } }
		public double EndPoint { get { return gyj; } }

		protected double worldRangeMin { get { return gyi; } }
		protected double worldRangeMax { get { return gyj; } }

		public double bon { get { return multiplyer; } }
		public AxisTick bnt { get { return gyr; } }
		public AxisLabels bnl { get { return gzj; } }
		public AxisLabels pointLabels { get { return gzj; } }
		public string bnz { get { return gyx; } }
		public string defPointFormat { get { return gyx; } }

		protected virtual void recalcScaleFactor()
		{
			double span = gyj - gyi;
			multiplyer = span != 0 && !double.IsNaN(span) && !double.IsInfinity(span) ? (highestWorldCoord - lowestWorldCoord) / span : 0;
		}

		public virtual float ScaleFactor { get { return (float)multiplyer; } }
		/// <summary>The world width the axis spans: all its categories together.</summary>
		public float CategoryWidth { get { return gzg; } }

		public virtual float ToWorldFromValue(double val)
		{
			return (float)((val - gyi) * multiplyer) + lowestWorldCoord;
		}

		/// <summary>Value at a world coordinate along the axis.</summary>
		public double ToValueFromWorld(float world)
		{
			return multiplyer == 0 ? gyi : (world - lowestWorldCoord) / multiplyer + gyi;
		}

		PointF ICoordinateTransform.TransformDeviceToUser(PointF point)
		{
			return new PointF((float)ToValueFromWorld(point.X), point.Y);
		}

		public virtual void GetPointsRange(out int startPointIndex, out int pointCount)
		{
			startPointIndex = (int)Math.Floor(gyi);
			pointCount = (int)Math.Ceiling(gyj) - startPointIndex;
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
			string label = gzj[tickNumber];
			return label.Length > 0 ? label : string.Format(CultureInfo.CurrentCulture, gyx, tickValue);
		}

		protected virtual string getAxisTitle()
		{
			return gyp;
		}

		/// <summary>The first tick value of the visible range and the number of ticks in it.</summary>
		public void brh(AxisTick tick, out double val, out int nTicks)
		{
			double step = tick.gxw;
			if (step <= 0 || double.IsNaN(step))
			{
				val = gyi;
				nTicks = 0;
				return;
			}
			val = Math.Ceiling((gyi - step * 1e-9) / step) * step;
			nTicks = Math.Max(0, (int)Math.Floor((gyj - val) / step + 1e-9) + 1);
		}

		#endregion

		#region Layout and drawing

		private bool IsHorizontal
		{
			get { return Math.Abs(gzn.hus) >= Math.Abs(gzn.hut); }
		}

		private float TickLength
		{
			get { return gyr.gxt && gyr.gxu != null && gyr.gxu.Weight > 0 ? gyr.gxx : 0; }
		}

		private IList GetLabels(out ArrayList positions)
		{
			ArrayList labels = new ArrayList();
			positions = new ArrayList();
			if (gyz <= 0 || gyr.gxw <= 0)
				return labels;
			double val;
			int count;
			brh(gyr, out val, out count);
			count = Math.Min(count, 1000);
			for (int i = 0; i < count; i++, val += gyr.gxw)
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
			return device.MeasureText(new TextDrawCommand(style.ToGraphicsStyle(), PointF.Empty, text)).huf.Size;
		}

		/// <summary>Measures the space the labels and the title take.</summary>
		public override void Prepare(GraphicsDevice device)
		{
			if (gzb != null)
			{
				if (gyk)
					min = gzb.gyg;
				if (gyl)
					max = gzb.gyh;
			}
			recalcScaleFactor();
			boh = 0;
			boi = new AxisMargins();
			if (!Visible)
				return;
			ArrayList positions;
			float across = 0, along = 0;
			foreach (string text in GetLabels(out positions))
			{
				SizeF size = Measure(device, gyw, text);
				across = Math.Max(across, IsHorizontal ? size.Height : size.Width);
				along = Math.Max(along, IsHorizontal ? size.Width : size.Height);
			}
			if (gza)
				across *= 2;
			boh = TickLength + (across > 0 ? gyz + across : 0);
			string title = getAxisTitle();
			if (title != null && title.Length > 0)
				boh += Measure(device, gyq, title).Height + 2;
			if (IsHorizontal)
				boi.gxy = boi.gxz = along / 2;
			else
				boi.gya = boi.gyb = along / 2;
			// Each custom axis gets its range now (the walls draw its grid lines before the axes
			// draw) and a lane of its own beyond this axis's labels.
			ownSpace = boh;
			if (customAxes != null)
				foreach (CoreAxis custom in customAxes)
				{
					custom.Place(device, this);
					custom.lane = boh;
					if (custom.Visible)
						boh += custom.boh;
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
			textStyle.huo = angle;
			device.DrawShape(new TextDrawCommand(textStyle, point, text));
		}

		protected override void draw(GraphicsDevice device)
		{
			if (!Visible)
				return;
			using (new GraphicsDevice.DeviceScope(device))
			{
				if (bop)
				{
					float cross = boq * (gyy ? 1 : -1);
					device.SetPlane(Vector3d.Sum(device.Origin, Vector3d.Multiply(device.AxisY, cross)), device.AxisX, device.AxisY);
				}
				using (new ChartData.ChartUtil.RegisteredDrawScope(this, device))
				{
					DrawLineAndTicks(device);
					DrawLabels(device);
				}
				if (gzl != null && gzl.IsVisible)
				{
					gzl.SetRange(gyg, gyh);
					gzl.ResetToRange();
					gzl.Draw(device, new RectangleF(lowestWorldCoord, -gzl.Thickness, gzg, gzl.Thickness), this);
				}
				if (customAxes != null)
					foreach (CoreAxis custom in customAxes)
						custom.DrawAlong(device);
			}
		}

		/// <summary>Puts a custom axis over the part of its parent's range it is placed on.</summary>
		private void Place(GraphicsDevice device, CoreAxis parent)
		{
			double start = double.IsNaN(gzc) ? parent.gyi : gzc;
			double end = double.IsNaN(gzf) ? parent.gyj : start + gzf;
			bow(parent.ToWorldFromValue(start), parent.ToWorldFromValue(end));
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
			if (gyu != null && gyu.Weight > 0 && gyu.Style != LineStyle.None)
			{
				device.DrawPolyline(gyu, new PointF[] { new PointF(lowestWorldCoord, 0), new PointF(highestWorldCoord, 0) }, false);
				if (gyv != Priority.None)
				{
					float size = 4 + 2 * gyu.Weight, end = highestWorldCoord;
					PointF[] head = new PointF[] { new PointF(end - size * 2, -size), new PointF(end + size, 0), new PointF(end - size * 2, size) };
					if (gyv == Priority.Triangle)
						device.DrawPolygon(gyu, new Backdrop(gyu.Color), head);
					else
						device.DrawPolyline(gyu, head, false);
				}
			}
			foreach (AxisTick tick in new AxisTick[] { gys, gyr })
			{
				if (!tick.gxt || tick.gxu == null || tick.gxu.Weight <= 0 || tick.gxx <= 0)
					continue;
				double val;
				int count;
				brh(tick, out val, out count);
				count = Math.Min(count, 5000);
				for (int i = 0; i < count; i++, val += tick.gxw)
				{
					float pos = ToWorldFromValue(val);
					device.DrawPolyline(tick.gxu, new PointF[] { new PointF(pos, 0), new PointF(pos, tick.gxx) }, false);
				}
			}
		}

		private void DrawLabels(GraphicsDevice device)
		{
			ArrayList positions;
			IList labels = GetLabels(out positions);
			float offset = TickLength + gyz;
			float rowHeight = 0;
			if (gza)
				foreach (string text in labels)
					rowHeight = Math.Max(rowHeight, IsHorizontal ? Measure(device, gyw, text).Height : Measure(device, gyw, text).Width);
			for (int i = 0; i < labels.Count; i++)
				DrawText(device, gyw, new PointF((float)positions[i], offset + (gza && i % 2 == 1 ? rowHeight : 0)), (string)labels[i], 0);
			string title = getAxisTitle();
			if (title == null || title.Length == 0)
				return;
			float extent = ownSpace - Measure(device, gyq, title).Height - 2;
			PointF titlePoint = new PointF((lowestWorldCoord + highestWorldCoord) / 2, Math.Max(offset, extent) + 2);
			if (IsHorizontal)
				DrawText(device, gyq, titlePoint, title, 0);
			else
			{
				titlePoint.Y += Measure(device, gyq, title).Height / 2;
				DrawText(device, gyq, titlePoint, title, -90);
			}
		}

		#endregion
	}
}
