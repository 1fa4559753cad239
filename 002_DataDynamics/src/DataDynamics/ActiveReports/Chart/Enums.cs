using System;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>Kinds of chart that ChartTypeRegistry registers.</summary>
	public enum ChartType
	{
		Area, Area3D, Line, Line3D, Bezier, Bezier3D, BezierXY, BezierXY3D, LineXY, LineXY3D, PlotXY, Scatter,
		Bar2D, Bar3D, ClusteredBar, HorizontalBar, HorizontalBar3D, Gantt, Gantt3D,
		StackedArea, StackedArea100Pct, StackedArea3D, StackedArea3D100Pct,
		StackedBar, StackedBar100Pct, StackedBar3D, StackedBar3D100Pct,
		Bubble, BubbleXY, Doughnut, Doughnut3D, Funnel, Funnel3D, Pyramid, Pyramid3D,
		Candle, HiLo, HiLoOpenClose, Kagi, Kagi3D, Renko, Renko3D, ThreeLineBreak, ThreeLineBreak3D, PointAndFigure
	}

	/// <summary>Names of the custom properties a series type carries; each name is its key.</summary>
	public enum CustomPropertyType
	{
		Backdrop, BarTopPercent, BarType, BaseStyle, BodyDownswingBackdrop, BodyUpswingBackdrop, BodyWidth, BorderLine,
		BoxSize, CalloutLine, CloseLine, DownswingLine, ExplodeFactor, FunnelStyle, Gap, HiloLine, HoleSize, Line,
		LineBackdrop, Marker, MaxSizeFactor, MaxValue, MinPointHeight, MinValue, NeckHeight, NeckWidth, NewLineBreak,
		OpenLine, OutsideLabels, OutsideLabelsPlacement, PointBarDepth, PointGapPct, ReversalAmount, RotationAngle,
		Shape, StartAngle, Tension, Thickness, TickLen, Tooltip, UpswingLine, VertexNumber, WickLine, Width
	}

	/// <summary>Text and legend alignment; the values match ChartCore.ItemPlacement, which it is cast to.</summary>
	public enum Alignment { Center = 1, Left, Right, Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	/// <summary>Side a title or legend docks to.</summary>
	public enum DockType { Top, Left, Bottom, Right }

	/// <summary>Axis arrow heads; the values match ChartCore.AxisArrowType.</summary>
	public enum ArrowType { None, Triangle, Lines }

	/// <summary>How axis values are scaled.</summary>
	public enum AxisType { Numerical, Categorical, Logarithmic }

	/// <summary>Marker shapes; the values match ChartCore.LegendMarker.MarkerShape.</summary>
	public enum MarkerStyle { None, FilledCircle, Square, Circle, TriangleUp, TriangleDown, Diamond, Triangle, Cross }

	/// <summary>Legend item markers; the values match ChartCore.LegendMarkerKind.</summary>
	public enum StdLegendMarker { None, Line, Bar, Area }

	/// <summary>Named colour palettes (resource "color-Name" in ControlTemplates).</summary>
	public enum ColorPalette { None, Default, Iceburg }

	/// <summary>Shape of 3D bars; the values match ChartCore.BarShape.</summary>
	public enum BarType { Bar, Pyramid, Cone, Cylinder }

	/// <summary>Base of 3D pyramid segments; the values match ChartCore.PyramidBase.</summary>
	public enum BaseStyle { Circular, Square }

	/// <summary>Side of outside labels; the values match ChartCore.PieLabelSide.</summary>
	public enum LabelsPlacement { Left, Right }

	/// <summary>What a funnel's Y values set; the values match ChartCore.FunnelSizing.</summary>
	public enum FunnelStyle { YIsHeight, YIsWidth }

	/// <summary>What a series puts in the legend.</summary>
	public enum LegendMode { Auto, Series, Points }

	/// <summary>Light source kinds.</summary>
	public enum LightType { Ambient, InfiniteDirectional, FiniteDirectional }

	[Flags]
	public enum UIOptions { None = 0, ContextCustomize = 1, UseCustomTooltips = 2, ForceHitTesting = 4 }

	[Flags]
	public enum DeviceModes { None = 0, Normal = 0, BlackWhite = 1, BlackAndWhite = 1 }

	/// <summary>Commands of SharpGraph.DoCommand (ChartControl.UIAction casts to it: OpenXml 2, SaveXml 3, Customize 6, Wizard 7, Clear 8).</summary>
	public enum UICommand { New, OpenXml = 2, SaveXml = 3, RefreshData = 4, Designer = 6, Wizard = 7, Clear = 8 }

	public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);

	public delegate void GraphMouseEventHandler(object sender, GraphMouseEventArgs e);

	public delegate void XYValueChangedEventHandler(object sender, XYVAlueChangedEventArgs e);
}

namespace DataDynamics.ActiveReports.Chart.Annotations
{
	/// <summary>Corner of a text annotation at its anchor; the values match ChartCore.GridPosition.</summary>
	public enum AnchorPlacementType { TopLeft, TopRight, BottomLeft, BottomRight, Center }
}
