using System;
using System.ComponentModel;
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>The scroll bar of an axis: it shows ScrollLength of the axis range from ScrollPosition on.</summary>
	[TypeConverter(typeof(TxExpandableObjectConverter))]
	public sealed class AxisScroll : Item
	{
		/// <summary>
		/// NaN position and length mean unset; a NaN length disables the scroll bar and gives page
		/// size 0.
		/// </summary>
		private double position = double.NaN, length = double.NaN, step = 1;
		private bool visible, enabled;
		private Color backColor = Color.WhiteSmoke, buttonColor = Color.LightGray, outlineColor = Color.Gray;
		private int width = 12;
		private ChartCore.ChartScrollBar core;
		private int coreGeneration;

		[DefaultValue(double.NaN)]
		public double ScrollPosition { get { return position; } set { position = value; NotifyOnAnyPropertyChange(value); } }
		[DefaultValue(double.NaN)]
		public double ScrollLength { get { return length; } set { length = value; NotifyOnAnyPropertyChange(value); } }
		[DefaultValue(1d)]
		public double ScrollStepSize { get { return step; } set { step = value; NotifyOnAnyPropertyChange(value); } }
		[DefaultValue(false)]
		public bool Visible { get { return visible; } set { visible = value; NotifyOnAnyPropertyChange(value); } }
		[DefaultValue(false)]
		public bool Enabled { get { return enabled; } set { enabled = value; NotifyOnAnyPropertyChange(value); } }
		public Color BackColor { get { return backColor; } set { backColor = value; NotifyOnAnyPropertyChange(value); } }
		public Color ButtonColor { get { return buttonColor; } set { buttonColor = value; NotifyOnAnyPropertyChange(value); } }
		public Color OutlineColor { get { return outlineColor; } set { outlineColor = value; NotifyOnAnyPropertyChange(value); } }
		[DefaultValue(12)]
		public int Width { get { return width; } set { width = value; NotifyOnAnyPropertyChange(value); } }

		internal bool IsDefault()
		{
			// IsDefault relies on Equals comparing every field against a fresh instance.
			return Equals(new AxisScroll());
		}

		public override bool Equals(object obj)
		{
			AxisScroll s = obj as AxisScroll;
			// position and length are compared with Equals so NaN matches NaN; with == the
			// defaults would never match.
			return s != null && s.position.Equals(position) && s.length.Equals(length) && s.step == step && s.visible == visible
				&& s.enabled == enabled && s.backColor == backColor && s.buttonColor == buttonColor && s.outlineColor == outlineColor && s.width == width;
		}

		public override int GetHashCode()
		{
			// The hash uses only fields Equals compares, so equal objects hash alike.
			return position.GetHashCode() ^ length.GetHashCode() ^ width;
		}

		/// <summary>The engine's scroll bar; scrolling it moves ScrollPosition and redraws the chart.</summary>
		internal ChartCore.ChartScrollBar GetCoreObject(int generation)
		{
			// Rebuilt when dirty, never built, or given a nonzero generation other than the cached
			// one; generation 0 reuses the cache.
			if (((IGraphItem)this).IsDirty || core == null || (generation != 0 && generation != coreGeneration))
			{
				core = new ChartCore.ChartScrollBar();
				core.IsVisible = visible;
				core.IsEnabled = enabled && !double.IsNaN(length);
				core.PageSize = double.IsNaN(length) ? 0 : length;
				core.Position = position;
				core.StepSize = step;
				core.BackdropColor = backColor;
				core.ThumbColor = buttonColor;
				core.LineColor = outlineColor;
				core.Thickness = width;
				// Each rebuilt scroll bar gets its own handler, which writes back through
				// ScrollPosition so the change notification fires.
				core.PositionChanged += delegate(object source, ChartCore.ChartScrollBar.PositionChangedEventArgs e) { ScrollPosition = e.Position; };
				coreGeneration = generation;
				((IGraphItem)this).IsDirty = false;
			}
			return core;
		}
	}

	/// <summary>
	/// A chart area: the plot with its axes, walls, wall ranges, projection and light. Series are
	/// drawn in the area they name.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class ChartArea : MouseEnabledComponent
	{
		private Backdrop backdrop;
		private Border border;
		private float zDepthRatio = 1f;
		private PlaneItem wallXY, wallXZ, wallYZ;
		private Projection projection;
		private Light light;
		private AxesCollection axes;
		private bool swapAxesDirection;
		private bool swapped;
		private WallRangesCollection wallRanges;
		private ChartCore.PlotArea core;
		private int coreGeneration;

		public ChartArea() : this(true)
		{
		}

		/// <summary>A chart area; with createAxes it gets the five standard axes.</summary>
		public ChartArea(bool createAxes)
		{
			// Every member is set here, so none starts as null for ToCoreObject or Clone.
			Backdrop = new Backdrop(Color.Transparent);
			Border = new Border();
			WallXY = new PlaneItem();
			WallXZ = new PlaneItem();
			WallYZ = new PlaneItem();
			Projection = new Projection();
			Light = new Light();
			// Without createAxes the collection is empty, yet ToCoreObject reads axes 0 to 4.
			Axes = createAxes ? AxesCollection.CreateStandard() : new AxesCollection();
			WallRanges = new WallRangesCollection();
		}

		public Backdrop Backdrop { get { return backdrop; } set { backdrop = value; NotifyOnAnyPropertyChange(value); } }
		public Border Border { get { return border; } set { border = value; NotifyOnAnyPropertyChange(value); } }

		/// <summary>Depth of the plot relative to its smaller side, for 3D chart types.</summary>
		[DefaultValue(1f)]
		public float ZDepthRatio
		{
			get { return zDepthRatio; }
			set
			{
				// Negative ratios are rejected; zero is allowed.
				if (value < 0)
					throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidValueNegative", value, "ZDepthRatio"), "ZDepthRatio");
				zDepthRatio = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		public PlaneItem WallXY { get { return wallXY; } set { wallXY = value; NotifyOnAnyPropertyChange(value); } }
		public PlaneItem WallXZ { get { return wallXZ; } set { wallXZ = value; NotifyOnAnyPropertyChange(value); } }
		public PlaneItem WallYZ { get { return wallYZ; } set { wallYZ = value; NotifyOnAnyPropertyChange(value); } }
		public Projection Projection { get { return projection; } set { projection = value; NotifyOnAnyPropertyChange(value); } }
		public Light Light { get { return light; } set { light = value; NotifyOnAnyPropertyChange(value); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxesCollection Axes { get { return axes; } set { axes = value; NotifyOnAnyPropertyChange(value); } }

		/// <summary>Shows the X axis vertically and the Y axis horizontally.</summary>
		[DefaultValue(false)]
		public bool SwapAxesDirection { get { return swapAxesDirection; } set { swapAxesDirection = value; NotifyOnAnyPropertyChange(value); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WallRangesCollection WallRanges { get { return wallRanges; } set { wallRanges = value; NotifyOnAnyPropertyChange(value); } }

		/// <summary>
		/// Puts the X axes vertical and the Y axes horizontal (horizontal bars) or back. The series
		/// are built after the area, so the built area and its axes turn in place.
		/// </summary>
		internal void SetSwapAxes(bool swap)
		{
			// The flag is kept so a later rebuild applies it too; an area already built is turned
			// in place.
			swapped = swap;
			if (core != null)
				ApplySwap(core);
		}

		private void ApplySwap(ChartCore.PlotArea area)
		{
			area.SwapAxes = swapped;
			// When swapped, the X and top axes become value axes and the Y and right axes category
			// axes; null axes are skipped.
			foreach (ChartCore.CoreAxis x in new ChartCore.CoreAxis[] { area.XAxis, area.TopAxis })
				if (x != null)
					x.Direction = swapped ? ChartCore.AxisDirection.ValueAxis : ChartCore.AxisDirection.XAxis;
			foreach (ChartCore.CoreAxis y in new ChartCore.CoreAxis[] { area.YAxis, area.RightAxis })
				if (y != null)
					y.Direction = swapped ? ChartCore.AxisDirection.XAxis : ChartCore.AxisDirection.ValueAxis;
		}

		/// <summary>Whether a series of a 3D chart type is drawn in this area.</summary>
		private bool HasThreeDSeries()
		{
			// The series list hangs on the root item, so the walk climbs parents up to it.
			IGraphItem root = this;
			while (root.Parent != null)
				root = root.Parent;
			SharpGraphPropertyHolder holder = root as SharpGraphPropertyHolder;
			if (holder == null || holder.Series == null)
				return false;
			foreach (Series series in holder.Series)
				if (series.ChartArea == this && series.Visible && series.Type.ToString().IndexOf("3D") >= 0)
					return true;
			return false;
		}

		internal override ChartCore.ObjectBase ToCoreObject(int generation)
		{
			if (((IGraphItem)this).IsDirty || core == null || (generation != 0 && generation != coreGeneration))
			{
				ChartCore.PlotArea area = new ChartCore.PlotArea();
				area.Backdrop = (ChartCore.BackdropElement)backdrop.GetCoreObject(generation);
				area.Border = border.ToCoreObject(generation);
				// This local array shadows the core field, which is assigned through this.core
				// below.
				ChartCore.CoreAxis[] core = new ChartCore.CoreAxis[5];
				// The first five entries are the standard axes, indexed by StandardAxis.
				for (int i = 0; i < 5; i++)
					core[i] = (ChartCore.CoreAxis)axes[i].GetCoreObject(generation);
				// Custom axes hang themselves on their parent axis when they are built.
				for (int i = 5; i < axes.Count; i++)
					axes[i].GetCoreObject(generation);
				area.XAxis = core[(int)StandardAxis.AxisX];
				area.YAxis = core[(int)StandardAxis.AxisY];
				area.ZAxis = core[(int)StandardAxis.AxisZ];
				// The walls come first: setting the secondary axes hangs them on the walls.
				area.FloorWall = wallXY.BuildCorePlane(area.XAxis, area.YAxis, generation);
				area.SideWall = wallYZ.BuildCorePlane(area.YAxis, area.ZAxis, generation);
				area.BackWall = wallXZ.BuildCorePlane(area.ZAxis, area.XAxis, generation);
				area.TopAxis = core[(int)StandardAxis.AxisX2];
				area.RightAxis = core[(int)StandardAxis.AxisY2];
				area.Decorations = wallRanges.ToCoreCollection(generation);
				area.Projection = projection.ProjectionType;
				area.ViewAngleX = projection.VerticalRotation;
				area.ViewAngleY = projection.HorizontalRotation;
				area.ViewOffsetX = projection.ProjectionDX;
				area.ViewOffsetY = projection.ProjectionDY;
				area.ViewDepth = projection.PerspectiveRatioPct;
				// Depth applies only when a 3D series is drawn here; otherwise it is 0.
				area.DepthRatio = HasThreeDSeries() ? zDepthRatio : 0;
				// Ambient light gives no shading.
				area.Shading = light.Type == LightType.Ambient ? 0 : light.DirectionalRatio;
				area.SmoothEdges = light.Type == LightType.InfiniteDirectional;
				area.LightSource = new Vector3d(light.Source.X, light.Source.Y, light.Source.Z);
				// The swap runs after all axes are set, so it turns the new secondary axes too.
				ApplySwap(area);
				if (((IMouseEnabled)this).NeedMouseHandling())
					area.MouseHandler = this;
				this.core = area;
				coreGeneration = generation;
				((IGraphItem)this).IsDirty = false;
				AttachCoreHandlers(area);
			}
			// Anti-aliasing is applied on every call, including calls that reuse the cached area.
			ApplyAntiAliasMode(core);
			return core;
		}

		public override object Clone()
		{
			ChartArea clone = (ChartArea)base.Clone();
			// Dropping core makes the clone build its own engine object instead of sharing this
			// one.
			clone.core = null;
			clone.Backdrop = (Backdrop)backdrop.Clone();
			clone.Border = (Border)border.Clone();
			clone.WallXY = (PlaneItem)wallXY.Clone();
			clone.WallXZ = (PlaneItem)wallXZ.Clone();
			clone.WallYZ = (PlaneItem)wallYZ.Clone();
			clone.Projection = (Projection)projection.Clone();
			clone.Light = (Light)light.Clone();
			clone.Axes = (AxesCollection)axes.Clone();
			clone.WallRanges = (WallRangesCollection)wallRanges.Clone();
			return clone;
		}
	}
}
