/*
 * Holds funnel and pyramid settings on top of a border-and-fill style: label placement, offsets,
 * base symbol, sizing mode, width and height, an outline, and a rotation kept within half a turn
 * either side of zero. Several properties are stored in fields with different names.
 */
using System;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace ChartCore
{
	#region Class FunnelPyramidStyle

	internal sealed class FunnelPyramidStyle : BorderFillStyle
	{
		#region Properties

		/// <summary>
		/// Stored in the field named visible.
		/// </summary>
		public bool OutsideLabels
		{
			get { return visible; }
			set { visible = value; }
		}

		public float OffsetX
		{
			get { return offsetX; }
			set { offsetX = value; }
		}

		public float OffsetY
		{
			get { return offsetY; }
			set { offsetY = value; }
		}

		public PyramidBase Symbol
		{
			get { return symbol; }
			set { symbol = value; }
		}

		/// <summary>
		/// Stored in the field named fill.
		/// </summary>
		public PieLabelSide OutsideLabelsPlacement
		{
			get { return fill; }
			set { fill = value; }
		}

		public FunnelSizing Stroke
		{
			get { return stroke; }
			set { stroke = value; }
		}

		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		public float Height
		{
			get { return height; }
			set { height = value; }
		}

		public Line Outline
		{
			get { return outline; }
			set { outline = value; }
		}

		public float Rotation
		{
			get { return rotation; }
			// Math.IEEERemainder brings the angle into the range -π to π. Setting 7 radians stores
			// about 0.717 (7 - 2π), and setting 4 stores about -2.283.
			set { rotation = (float) Math.IEEERemainder(value, 2 * Math.PI); }
		}

		#endregion

		#region Fields

		private bool visible = true;
		private float offsetX = 0;
		private float offsetY = 0;
		private PyramidBase symbol = PyramidBase.Circular;
		private PieLabelSide fill = PieLabelSide.Left;
		private FunnelSizing stroke = FunnelSizing.YIsHeight;
		private float width = 5;
		private float height = 5;
		private Line outline = null;
		private float rotation = 0;

		#endregion

		#region Constructor

		public FunnelPyramidStyle() : base()
		{
		}

		#endregion
	}

	#endregion
}
