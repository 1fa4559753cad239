/*
 * Builds, once per process, a static table that maps chart types to ChartTypeConfig objects, and a
 * companion table that maps each CustomPropertyType value to its enum name. The static constructor
 * fills the name table first, because every config entry is built with property names from
 * GetPropertyName. Each config holds a first Type, a boolean, an integer, a second Type (null for
 * some), the custom properties that chart type accepts (name, value type, and sometimes a
 * NumericRangeValidator and a flag), and a color applier. Callers fetch a config with
 * GetChartTypeConfig and call its applier to seed a default color into a CustomProperties set.
 */
using System;
using System.Drawing;
using System.Collections;

using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart;
using Charting;
using ChartCore;

namespace DataDynamics.ActiveReports.Chart
{
	using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
	/// <summary>
	/// Only static members are used, and the private constructor blocks instances. Inside this
	/// namespace, Line resolves to the Graphics Line type through the alias declared above, so
	/// every typeof(Line) and new Line(color) here refers to that type.
	/// </summary>
	internal sealed class ChartTypeRegistry
	{
		/// <summary>
		/// Keyed by ChartType with ChartTypeConfig values. It is filled only in the static
		/// constructor and only read afterwards.
		/// </summary>
		static Hashtable chartProps;
		/// <summary>
		/// Keyed by CustomPropertyType with the enum member's ToString text as values. The static
		/// constructor fills it before chartProps, and every entry depends on it.
		/// </summary>
		private static Hashtable propertyNames;
		/// <summary>
		/// The enum name becomes the key under which CustomProperties stores that property. For
		/// example, CustomPropertyType.Backdrop gives "Backdrop".
		/// </summary>
		public static String GetPropertyName(CustomPropertyType pt)
		{
			// The Hashtable indexer returns null for a missing key, so a value that was cast to
			// CustomPropertyType but is not a defined member gives null here instead of throwing.
			return (String) propertyNames[pt];
		}

		/// <summary>
		/// Private and empty, so ChartTypeRegistry cannot be created. Its data is reached only
		/// through the static members.
		/// </summary>
		private ChartTypeRegistry()
		{
		}

		/// <summary>
		/// The runtime runs this once, before the first use of any static member. If it throws, for
		/// example on a duplicate Add key, the type cannot be used for the rest of the AppDomain.
		/// </summary>
		static ChartTypeRegistry()
		{
			// This must come first. Every chartProps.Add below calls GetPropertyName, which would
			// read a null table if this ran later.
			propertyNames = new Hashtable();
			// Enum.GetValues covers every defined member. If two members share a numeric value,
			// the later one overwrites the first under the same boxed key, so that key keeps only
			// one name.
			foreach ( CustomPropertyType prop in Enum.GetValues(typeof(CustomPropertyType)) )
				propertyNames[prop] = prop.ToString();

			// Hashtable.Add throws ArgumentException on a duplicate key, so each ChartType may be
			// registered only once. A second Add for the same type fails the whole static
			// constructor.
			chartProps = new System.Collections.Hashtable();
			// Area seeds a default color through PropertyColorApplier on the Backdrop property.
			// Backdrop and BorderLine take the trailing false flag, while Marker and Tooltip use
			// the two-argument KeyValuePair. Every entry in this table lists Marker and Tooltip
			// that way.
			chartProps.Add(ChartType.Area,
				new ChartTypeConfig(
				typeof(AreaRenderer),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// Area3D adds LineBackdrop, Thickness and Width to the Area list. Thickness gets
			// NumericRangeValidator(0,true) and Width gets NumericRangeValidator(0,false), so only
			// the flag differs between the two validators.
			chartProps.Add(
				ChartType.Area3D,
				new ChartTypeConfig(
				typeof(Area3DChartSeries),
				true,
				1,
				typeof(BarStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.LineBackdrop), typeof(Backdrop), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Thickness), typeof(float), new NumericRangeValidator(0,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,false), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// Line has no Backdrop entry, so it uses LineColorApplier. That applier creates a Line
			// under the "Line" property name, and this list declares that name with typeof(Line).
			chartProps.Add(ChartType.Line,
				new ChartTypeConfig(
				typeof(LineChartSeries),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// Line3D seeds its color into LineBackdrop instead of Backdrop, because Backdrop is
			// not in this list. Its Width validator is passed (0,true), unlike the (0,false) used
			// for Area3D's Width.
			chartProps.Add(ChartType.Line3D,
				new ChartTypeConfig(
				typeof(Line3DChartSeries),
				true,
				1,
				typeof(BarStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.LineBackdrop), typeof(Backdrop), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Thickness), typeof(float), new NumericRangeValidator(0,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.LineBackdrop))));

			// Bezier adds a float Tension validated with the three-argument form
			// NumericRangeValidator(0, 1, true) and otherwise follows the Line entry, including
			// LineColorApplier.
			chartProps.Add(ChartType.Bezier,
				new ChartTypeConfig(
				typeof(SimpleLineLayer),
				true,
				1,
				typeof(OffsetStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tension), typeof(float), new NumericRangeValidator(0, 1,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// Bezier3D uses the DepthStyle style type and seeds LineBackdrop, like Line3D. Tension
			// keeps the same (0,1,true) validator as the 2D Bezier.
			chartProps.Add(ChartType.Bezier3D,
				new ChartTypeConfig(
				typeof(CurveLineLayer),
				true,
				1,
				typeof(DepthStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.LineBackdrop), typeof(Backdrop), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tension), typeof(float), new NumericRangeValidator(0,1,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,false), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.LineBackdrop))));

			// Bar2D uses the two-argument KeyValuePair for Backdrop and BorderLine, and the
			// four-argument form with a trailing false only for Gap.
			chartProps.Add(ChartType.Bar2D,
				new ChartTypeConfig(
				typeof(PlainBarLayer),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true), false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// Bar3D adds BarType, BarTopPercent (validator 0,100,true), an int VertexNumber
			// (validator 3,true), RotationAngle without a validator, and PointBarDepth (validator
			// 0,1000,true). Gap stays last with its trailing false.
			chartProps.Add(ChartType.Bar3D,
				new ChartTypeConfig(
				typeof(StyledBarLayer),
				true,
				1,
				typeof(RadialStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarType), typeof(BarType)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarTopPercent), typeof(float), new NumericRangeValidator(0,100,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.VertexNumber), typeof(int), new NumericRangeValidator(3,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.RotationAngle), typeof(float)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointBarDepth), typeof(float), new NumericRangeValidator(0,1000,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true), false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// HorizontalBar reuses PlainBarLayer and the Bar2D list. Its Gap, however, uses the
			// three-argument KeyValuePair overload with no trailing boolean.
			chartProps.Add(ChartType.HorizontalBar,
				new ChartTypeConfig(
				typeof(PlainBarLayer),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// HorizontalBar3D mirrors Bar3D and shares StyledBarLayer with it. As in
			// HorizontalBar, its Gap omits the trailing boolean.
			chartProps.Add(ChartType.HorizontalBar3D,
				new ChartTypeConfig(
				typeof(StyledBarLayer),
				true,
				1,
				typeof(RadialStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarType), typeof(BarType)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarTopPercent), typeof(float), new NumericRangeValidator(0,100,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.VertexNumber), typeof(int), new NumericRangeValidator(3,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.RotationAngle), typeof(float)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointBarDepth), typeof(float), new NumericRangeValidator(0,1000,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// ClusteredBar shares StyledBarLayer with the 3D bar entries, but its list has no
			// PointBarDepth. Its Gap omits the trailing boolean, as in the horizontal bars.
			chartProps.Add(ChartType.ClusteredBar,
				new ChartTypeConfig(
				typeof(StyledBarLayer),
				true,
				1,
				typeof(RadialStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarType), typeof(BarType)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarTopPercent), typeof(float), new NumericRangeValidator(0,100,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.VertexNumber), typeof(int), new NumericRangeValidator(3,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.RotationAngle), typeof(float)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// Gantt passes 2 as the integer argument, where the bar entries above pass 1. Its
			// property list matches Bar2D, including the trailing false on Gap.
			chartProps.Add(ChartType.Gantt,
				new ChartTypeConfig(
				typeof(BarRenderer),
				true,
				2,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true), false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// Gantt3D pairs the integer 2 with the full Bar3D property set, including
			// PointBarDepth and a Gap with a trailing false.
			chartProps.Add(ChartType.Gantt3D,
				new ChartTypeConfig(
				typeof(MarkerBarRenderer),
				true,
				2,
				typeof(RadialStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarType), typeof(BarType)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarTopPercent), typeof(float), new NumericRangeValidator(0,100,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.VertexNumber), typeof(int), new NumericRangeValidator(3,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.RotationAngle), typeof(float)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointBarDepth), typeof(float), new NumericRangeValidator(0,1000,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true), false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// Bubble adds a MarkerStyle Shape and three validated sizing properties, each with a
			// trailing false. MaxSizeFactor is a float checked with (0,1,true), while MinValue and
			// MaxValue are doubles checked with (0,true).
			chartProps.Add(ChartType.Bubble,
				new ChartTypeConfig(
				typeof(OhlcIndexedRenderer),
				true,
				2,
				typeof(BubbleStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Shape), typeof(MarkerStyle)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MaxSizeFactor), typeof(float), new NumericRangeValidator(0,1,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MinValue), typeof(double), new NumericRangeValidator(0,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MaxValue), typeof(double), new NumericRangeValidator(0,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// BubbleXY has the same property list as Bubble. It differs only in its first Type, a
			// false boolean argument, and an integer of 3 instead of 2.
			chartProps.Add(ChartType.BubbleXY,
				new ChartTypeConfig(
				typeof(OhlcSeriesRenderer),
				false,
				3,
				typeof(BubbleStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Shape), typeof(MarkerStyle)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MaxSizeFactor), typeof(float), new NumericRangeValidator(0,1,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MinValue), typeof(double), new NumericRangeValidator(0,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MaxValue), typeof(double), new NumericRangeValidator(0,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));


			// Doughnut is the first entry built with the optional last ChartTypeConfig argument
			// set to true. OutsideLabels and StartAngle use the three-argument KeyValuePair with a
			// false flag and no validator.
			chartProps.Add(ChartType.Doughnut,
				new ChartTypeConfig(
				typeof(PieSeriesRenderer),
				true,
				1,
				typeof(RotationStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.ExplodeFactor), typeof(float), new NumericRangeValidator(0,1,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabels), typeof(Boolean),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.HoleSize), typeof(float), new NumericRangeValidator(0,1,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.StartAngle), typeof(float), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop)), true));

			// Doughnut3D matches Doughnut in every argument except its first Type, including the
			// trailing true.
			chartProps.Add(ChartType.Doughnut3D,
				new ChartTypeConfig(
				typeof(DonutSeriesRenderer),
				true,
				1,
				typeof(RotationStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.ExplodeFactor), typeof(float), new NumericRangeValidator(0,1,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabels), typeof(Boolean),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.HoleSize), typeof(float), new NumericRangeValidator(0,1,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.StartAngle), typeof(float), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop)), true));

			// Funnel adds label placement, a callout Line, and four float percentages, each
			// validated with (0,100,true) and flagged false. It also adds a FunnelStyle enum
			// property, and it passes the trailing true to ChartTypeConfig.
			chartProps.Add(ChartType.Funnel,
				new ChartTypeConfig(
				typeof(FunnelRenderer),
				true,
				1,
				typeof(FunnelPyramidStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabels), typeof(Boolean),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabelsPlacement), typeof(LabelsPlacement),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.CalloutLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MinPointHeight), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointGapPct), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.FunnelStyle), typeof(FunnelStyle),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.NeckWidth), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.NeckHeight), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop)),true));

			// Funnel3D extends the Funnel list with BaseStyle, whose KeyValuePair flag is
			// explicitly true, and with an unvalidated RotationAngle flagged false.
			chartProps.Add(ChartType.Funnel3D,
				new ChartTypeConfig(
				typeof(NeckFunnelRenderer),
				true,
				1,
				typeof(FunnelPyramidStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabels), typeof(Boolean),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabelsPlacement), typeof(LabelsPlacement),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.CalloutLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MinPointHeight), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointGapPct), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BaseStyle), typeof(BaseStyle), true),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.FunnelStyle), typeof(FunnelStyle),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.NeckWidth), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.NeckHeight), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.RotationAngle), typeof(float),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))},
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop)),true));

			// Pyramid keeps the shared funnel/pyramid label and spacing properties. It drops
			// FunnelStyle, NeckWidth and NeckHeight, and it still passes the trailing true.
			chartProps.Add(ChartType.Pyramid,
				new ChartTypeConfig(
				typeof(PyramidChartSeries),
				true,
				1,
				typeof(FunnelPyramidStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabels), typeof(Boolean),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabelsPlacement), typeof(LabelsPlacement),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.CalloutLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MinPointHeight), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointGapPct), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop)),true));

			// Pyramid3D adds BaseStyle (flag true) and RotationAngle to the Pyramid list. It has
			// no neck or FunnelStyle entries.
			chartProps.Add(ChartType.Pyramid3D,
				new ChartTypeConfig(
				typeof(Pyramid3DChartSeries),
				true,
				1,
				typeof(FunnelPyramidStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabels), typeof(Boolean),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OutsideLabelsPlacement), typeof(LabelsPlacement),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.CalloutLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.MinPointHeight), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.PointGapPct), typeof(float), new NumericRangeValidator(0,100,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BaseStyle), typeof(BaseStyle), true),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.RotationAngle), typeof(float),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))},
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop)), true));

			// Kagi declares ReversalAmount as a String with no validator, unlike the int,
			// validated ReversalAmount of PointAndFigure. Its swing lines are separate UpswingLine
			// and DownswingLine entries, and it is registered with LineColorApplier.
			chartProps.Add(ChartType.Kagi,
				new ChartTypeConfig(
				typeof(KagiChartSeries),
				true,
				1,
				typeof(KagiStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.ReversalAmount), typeof(String),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.UpswingLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.DownswingLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// Kagi3D uses the BackdropBorderStyle style type and adds two body backdrops. Its
			// Width is validated with (0,false) and listed after Tooltip. The order of entries in
			// this array does not change any lookup made here.
			chartProps.Add(ChartType.Kagi3D,
				new ChartTypeConfig(
				typeof(Kagi3DChartSeries),
				true,
				1,
				typeof(BackdropBorderStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.ReversalAmount), typeof(String),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.UpswingLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.DownswingLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyUpswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,false),false)
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// Renko seeds its default color into BodyDownswingBackdrop, not Backdrop, which is
			// absent from this list. BoxSize is a float validated with (0,false).
			chartProps.Add(ChartType.Renko,
				new ChartTypeConfig(
				typeof(RenkoChartSeries),
				true,
				1,
				typeof(RenkoStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BoxSize), typeof(float),new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyUpswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop)),true));


			// Renko3D matches Renko except for its first Type, including the BodyDownswingBackdrop
			// color target and the trailing true.
			chartProps.Add(ChartType.Renko3D,
				new ChartTypeConfig(
				typeof(Renko3DChartSeries),
				true,
				1,
				typeof(RenkoStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BoxSize), typeof(float),new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyUpswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop)),true));

			// ThreeLineBreak declares NewLineBreak as an int validated with (0,false). Like Renko,
			// it seeds color into BodyDownswingBackdrop and passes the trailing true.
			chartProps.Add(ChartType.ThreeLineBreak,
				new ChartTypeConfig(
				typeof(ColumnSeries),
				true,
				1,
				typeof(LabelStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.NewLineBreak), typeof(int),new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyUpswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop)),true));


			// ThreeLineBreak3D repeats the ThreeLineBreak configuration except for its first Type.
			chartProps.Add(ChartType.ThreeLineBreak3D,
				new ChartTypeConfig(
				typeof(ThreeLineBreak3DChartSeries),
				true,
				1,
				typeof(LabelStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.NewLineBreak), typeof(int),new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyUpswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop)),true));

			// PointAndFigure passes 2 as the integer argument. Both BoxSize (float) and
			// ReversalAmount (int) get NumericRangeValidator(0,false), and the entry is registered
			// with LineColorApplier.
			chartProps.Add(ChartType.PointAndFigure,
				new ChartTypeConfig(
				typeof(PointAndFigureChartSeries),
				true,
				2,
				typeof(TickStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BoxSize), typeof(float),new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.ReversalAmount), typeof(int),new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.UpswingLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.DownswingLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// Candle passes 4 as the integer argument and uses NoOpColorApplier, so a series color
			// is never written into its properties. Its body and wick appearance come only from
			// the listed BorderLine, body backdrops and WickLine.
			chartProps.Add(ChartType.Candle,
				new ChartTypeConfig(
				typeof(PointMarkerRenderer),
				true,
				4,
				typeof(AxisStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyDownswingBackdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyUpswingBackdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.WickLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BodyWidth), typeof(float),new NumericRangeValidator(0,false)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.NoOpColorApplier()));

			// HiLo has a single HiloLine style property besides Marker and Tooltip.
			// NoOpColorApplier leaves it untouched when a color is applied.
			chartProps.Add(ChartType.HiLo,
				new ChartTypeConfig(
				typeof(StackedSeriesRenderer),
				true,
				2,
				typeof(GridStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.HiloLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.NoOpColorApplier()));

			// HiLoOpenClose passes 4 as the integer argument. It separates Open, Close and Hilo
			// lines and adds a float TickLen validated with (0,true), and it also uses
			// NoOpColorApplier.
			chartProps.Add(ChartType.HiLoOpenClose,
				new ChartTypeConfig(
				typeof(LegendedSeriesRenderer),
				true,
				4,
				typeof(GridStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.CloseLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.HiloLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.OpenLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.TickLen), typeof(float), new NumericRangeValidator(0,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.NoOpColorApplier()));

			// LineXY is one of the entries whose boolean argument is false and whose integer is 2.
			// It otherwise mirrors Line, including LineColorApplier.
			chartProps.Add(ChartType.LineXY,
				new ChartTypeConfig(
				typeof(LineLayerBase),
				false,
				2,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// LineXY3D mirrors the Area3D property list but passes false and 2, and it seeds color
			// into Backdrop.
			chartProps.Add(
				ChartType.LineXY3D,
				new ChartTypeConfig(
				typeof(LineXY3DChartSeries),
				false,
				2,
				typeof(BarStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.LineBackdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Thickness), typeof(float), new NumericRangeValidator(0,true),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// PlotXY passes null as the style Type and has only Marker and Tooltip.
			// MarkerColorApplier therefore gives it its default color through a created Marker.
			chartProps.Add(
				ChartType.PlotXY,
				new ChartTypeConfig(
				typeof(PlotXYChartSeries),
				false,
				2,
				null,
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))},
				new ChartTypeRegistry.MarkerColorApplier()));

			// Scatter also passes a null style Type and uses MarkerColorApplier. Unlike PlotXY, it
			// passes true and 1.
			chartProps.Add(
				ChartType.Scatter,
				new ChartTypeConfig(
				typeof(ScatterChartSeries),
				true,
				1,
				null,
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.MarkerColorApplier()));

			// BezierXY repeats the Bezier property list with false and 2, and the OffsetStyle
			// style type.
			chartProps.Add(ChartType.BezierXY,
				new ChartTypeConfig(
				typeof(PolylineLayer),
				false,
				2,
				typeof(OffsetStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tension), typeof(float), new NumericRangeValidator(0, 1,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Line), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.LineColorApplier()));

			// BezierXY3D seeds Backdrop, not LineBackdrop as Bezier3D does, and its Width
			// validator is passed (0,true).
			chartProps.Add(ChartType.BezierXY3D,
				new ChartTypeConfig(
				typeof(LineSeriesRenderer),
				false,
				2,
				typeof(DepthStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tension), typeof(float), new NumericRangeValidator(0,1,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,true), false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedArea uses the Area property list and the Backdrop color target. All four of
			// the 100Pct and 3D stacked-area variants below follow this pattern.
			chartProps.Add(
				ChartType.StackedArea,
				new ChartTypeConfig(
				typeof(StackedAreaChartSeries),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedArea3D adds a Width validated with (0,false) and uses the BarStyle style
			// type. Unlike Area3D, it has no LineBackdrop or Thickness.
			chartProps.Add(
				ChartType.StackedArea3D,
				new ChartTypeConfig(
				typeof(StackedArea3DChartSeries),
				true,
				1,
				typeof(BarStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedArea3D100Pct repeats StackedArea3D except for its first Type.
			chartProps.Add(
				ChartType.StackedArea3D100Pct,
				new ChartTypeConfig(
				typeof(StackedArea3D100PctChartSeries),
				true,
				1,
				typeof(BarStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Width), typeof(float), new NumericRangeValidator(0,false),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedBar uses the Bar2D property list, including the trailing false on Gap.
			chartProps.Add(
				ChartType.StackedBar,
				new ChartTypeConfig(
				typeof(StackedBarChartSeries),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true),false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedBar3D uses the bar-type, BarTopPercent and VertexNumber entries of Bar3D. It
			// has no RotationAngle or PointBarDepth.
			chartProps.Add(
				ChartType.StackedBar3D,
				new ChartTypeConfig(
				typeof(StackedBar3DChartSeries),
				true,
				1,
				typeof(RadialStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarType), typeof(BarType)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarTopPercent), typeof(float), new NumericRangeValidator(0,100,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.VertexNumber), typeof(int), new NumericRangeValidator(3,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true),false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedArea100Pct repeats StackedArea except for its first Type.
			chartProps.Add(
				ChartType.StackedArea100Pct,
				new ChartTypeConfig(
				typeof(StackedArea100PctChartSeries),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line),false),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo))
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedBar100Pct repeats StackedBar except for its first Type.
			chartProps.Add(
				ChartType.StackedBar100Pct,
				new ChartTypeConfig(
				typeof(StackedBar100PctChartSeries),
				true,
				1,
				typeof(BorderFillStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true),false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));

			// StackedBar3D100Pct repeats StackedBar3D except for its first Type. This is the last
			// entry, so any ChartType not registered by now returns null from GetChartTypeConfig.
			chartProps.Add(
				ChartType.StackedBar3D100Pct,
				new ChartTypeConfig(
				typeof(StackedBar3D100PctChartSeries),
				true,
				1,
				typeof(RadialStyle),
				new KeyValuePair[] {
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Backdrop), typeof(Backdrop)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BorderLine), typeof(Line)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarType), typeof(BarType)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.BarTopPercent), typeof(float), new NumericRangeValidator(0,100,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.VertexNumber), typeof(int), new NumericRangeValidator(3,true)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Marker), typeof(Marker)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Tooltip), typeof(LabelInfo)),
									   new KeyValuePair(GetPropertyName(CustomPropertyType.Gap), typeof(float), new NumericRangeValidator(0,true),false)
								   },
				new ChartTypeRegistry.PropertyColorApplier(GetPropertyName(CustomPropertyType.Backdrop))));
		}

		/// <summary>
		/// Seeds a color under a property name chosen per chart type, such as Backdrop,
		/// LineBackdrop or BodyDownswingBackdrop. The value is built by the inherited
		/// CreateBackdrop.
		/// </summary>
		internal sealed class PropertyColorApplier : ColorStyleBase
		{
			/// <summary>
			/// Set once by the public constructor and never changed afterwards. It is the key this
			/// applier reads and writes in CustomProperties.
			/// </summary>
			private String propName;
			/// <summary>
			/// Private, so every instance must be built with a property name. Without that name,
			/// propName would stay null.
			/// </summary>
			private PropertyColorApplier()
			{
			}
			/// <summary>
			/// The registry passes a GetPropertyName result here, so the name matches the key used
			/// in that chart type's property list.
			/// </summary>
			public PropertyColorApplier(String propName)
			{
				// Only the reference is stored. No check is made that the name appears in the
				// chart type's KeyValuePair list.
				this.propName = propName;
			}
			/// <summary>
			/// Writes only when the property is unset. For example, a series whose Backdrop is
			/// already set keeps that Backdrop whatever color is passed.
			/// </summary>
			public override void ApplyColor(DataDynamics.ActiveReports.Chart.CustomProperties properties, Color color)
			{
				// The null test stops a property the user or an earlier call already set from
				// being overwritten. Applying colors twice therefore keeps the first value.
				if (properties[propName] == null)
					properties[propName] = CreateBackdrop(color);
			}
		}
		
		/// <summary>
		/// Seeds a Line of the given color under the "Line" property name, whatever chart type it
		/// is registered for.
		/// </summary>
		internal sealed class LineColorApplier : ColorStyleBase
		{
			/// <summary>
			/// Unlike MarkerColorApplier, this has no Transparent check, so a transparent color
			/// still creates a Line when none is set.
			/// </summary>
			public override void ApplyColor(DataDynamics.ActiveReports.Chart.CustomProperties properties, Color color)
			{
				// The name is looked up on every call. Because the static constructor filled the
				// table first, the lookup always returns "Line" here.
				if (properties[ChartTypeRegistry.GetPropertyName(CustomPropertyType.Line)] == null)
					properties[ChartTypeRegistry.GetPropertyName(CustomPropertyType.Line)] = new Line(color);
			}
		}
		
		/// <summary>
		/// Used by the marker-only entries PlotXY and Scatter. It creates a Marker whose Backdrop
		/// carries the color.
		/// </summary>
		internal sealed class MarkerColorApplier : ColorStyleBase
		{
			/// <summary>
			/// Creates nothing when a Marker already exists or when the color is Color.Transparent.
			/// </summary>
			public override void ApplyColor(DataDynamics.ActiveReports.Chart.CustomProperties properties, Color color)
			{
				// Color's == compares more than the ARGB value, so a color built from ARGB values
				// that merely equal Transparent's does not count as Transparent here and still
				// produces a Marker.
				if (properties[ChartTypeRegistry.GetPropertyName(CustomPropertyType.Marker)] == null && color != Color.Transparent)
				{
					// A fresh Marker is built each time. Its other settings stay at whatever the
					// Marker constructor gives.
					Marker marker = new Marker();
					// Only the Backdrop is set from the color. The Marker's other members keep
					// their defaults.
					marker.Backdrop = new Backdrop(color);
					// The Marker is stored only after its Backdrop is set, so no Marker without a
					// color is ever stored through this path.
					properties[ChartTypeRegistry.GetPropertyName(CustomPropertyType.Marker)] = marker;
				}
			}
		}
		
		/// <summary>
		/// Registered for Candle, HiLo and HiLoOpenClose, whose appearance comes only from their
		/// explicit line and backdrop properties.
		/// </summary>
		internal sealed class NoOpColorApplier : ColorStyleBase
		{
			/// <summary>
			/// Empty on purpose for these chart types. Neither properties nor color is read, so a
			/// null argument is never used.
			/// </summary>
			public override void ApplyColor(DataDynamics.ActiveReports.Chart.CustomProperties properties, Color color)
			{
			}
		}
		
		/// <summary>
		/// Reads the table the static constructor built. The first call here also triggers that
		/// constructor if no other static member has run yet.
		/// </summary>
		public static DataDynamics.ActiveReports.Chart.ChartTypeConfig GetChartTypeConfig(ChartType type)
		{
			// Returns null for any ChartType that was never added, so callers must check the
			// result before using its Type or applier.
			return (ChartTypeConfig) chartProps[type];
		}
		
	} // class ChartTypeRegistry

} // namespace DataDynamics.ActiveReports.Chart
