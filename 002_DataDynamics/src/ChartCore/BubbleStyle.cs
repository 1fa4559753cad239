/*
 * Holds bubble drawing settings on top of a border-and-fill style: a marker shape, a clamped
 * transparency, a size and an offset.
 */
using System;

namespace ChartCore
{
	#region Class BubbleStyle

	internal sealed class BubbleStyle: BorderFillStyle
	{
		#region Properties

		public LegendMarker.MarkerShape Shape
		{
			get { return shape; }
			set { shape = value; }
		}

		public float Transparency
		{
			get { return transparency; }
			// Clamped to the range 0 to 1, so 1.5 stores 1 and -0.2 stores 0.
			set { transparency =  Math.Max(0, Math.Min(1, value)); }
		}

		public double BubbleSize
		{
			get { return bubbleSize; }
			set { bubbleSize = value; }
		}

		public double Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		#endregion

		#region Fields

		private LegendMarker.MarkerShape shape = LegendMarker.MarkerShape.Circle;
		private float transparency = 0.25f;
		/// <summary>
		/// Starts as NaN, so any arithmetic done with an unset size gives NaN.
		/// </summary>
		private double bubbleSize = double.NaN;
		private double offset = 0;
		#endregion

		#region Constructors

		public BubbleStyle():base(){}

		/// <summary>
		/// The series style goes to the base constructor, and then the shape is set, replacing the
		/// Circle default.
		/// </summary>
		public BubbleStyle(BorderFillStyle seriesStyle, LegendMarker.MarkerShape bubbleShape) : base(seriesStyle)
		{
			this.Shape = bubbleShape;
		}

		#endregion
	}

	#endregion
}
