namespace ChartCore
{
	/// <summary>
	/// Placement of a label or a laid-out item. Title, label and legend code use different names for
	/// the same nine places; the values match DataDynamics.ActiveReports.Chart.Alignment.
	/// </summary>
	internal enum ItemPlacement
	{
		Default = 0, lDefault = 0,
		Center = 1, MiddleCenter = 1, lCenter = 1,
		Left = 2, MiddleLeft = 2, lLeftCenter = 2,
		Right = 3, MiddleRight = 3, lRightCenter = 3,
		Top = 4, TopCenter = 4, lCenterUp = 4,
		Bottom = 5, BottomCenter = 5, lCenterDown = 5,
		TopLeft = 6, lLeftUp = 6,
		TopRight = 7, lRightUp = 7,
		BottomLeft = 8, lLeftDown = 8,
		BottomRight = 9, lRightDown = 9
	}

	/// <summary>
	/// Kind of the sample a legend item draws. Box is a plain line, HLOC a filled box, Line a filled
	/// box crossed by the series line; the other names are the renderers' names for those kinds. The
	/// values of None, Box, HLOC and Line match DataDynamics.ActiveReports.Chart.StdLegendMarker.
	/// </summary>
	internal enum LegendMarkerKind
	{
		None = 0, Box = 1, HLOC = 2, Line = 3,
		Bar = 2, HBar = 2, Rectangle = 2, Category = 2, Area = 2
	}

	/// <summary>Direction of an axis.</summary>
	internal enum AxisDirection { XAxis = 1, ValueAxis = 2, DepthAxis = 3 }

	/// <summary>Shape of a 3D bar (RadialStyle.Mode); the values match DataDynamics.ActiveReports.Chart.BarType.</summary>
	internal enum BarShape
	{
		Cylinder = 0,
		Pyramid = 1,
		Cone = 2,
		Tube = 3
	}

	/// <summary>Base of a 3D pyramid segment; the values match DataDynamics.ActiveReports.Chart.BaseStyle.</summary>
	internal enum PyramidBase { Circular = 0, Square = 1 }

	/// <summary>Side of outside pie labels; the values match DataDynamics.ActiveReports.Chart.LabelsPlacement.</summary>
	internal enum PieLabelSide { Left = 0, Right = 1 }

	/// <summary>Funnel segment sizing; the values match DataDynamics.ActiveReports.Chart.FunnelStyle.</summary>
	internal enum FunnelSizing { YIsHeight = 0, YIsWidth = 1 }
}
