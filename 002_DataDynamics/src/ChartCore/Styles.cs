using System;

namespace ChartCore
{
	/// <summary>
	/// Base style with a label and visibility.
	/// </summary>
	internal class StyleBase
	{
		/// <summary>
		/// Gets or sets the label of this instance.
		/// </summary>
		/// <value>
		/// The label of this instance.
		/// </value>
		public string Label
		{
			get { return label; }
			set
			{
				// A null label is stored as an empty string, so Label is never null.
				if (value == null)
				{
					value = string.Empty;
				}
				label = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is
		/// visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
		/// </value>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public virtual StyleBase Clone()
		{
			// The copy is shallow: Line and BackdropElement references in derived styles are
			// shared with the original.
			return MemberwiseClone() as StyleBase;
		}

		private string label = string.Empty;
		private bool visible = true;
	}


	/// <summary>
	/// Style with a border line and a fill.
	/// </summary>
	internal class BorderFillStyle : StyleBase
	{
		private DataDynamics.ActiveReports.Chart.Graphics.Line border = null;
		private BackdropElement fill = null;


		/// <summary>
		/// Get/set border line.
		/// </summary>
		public DataDynamics.ActiveReports.Chart.Graphics.Line Border
		{
			get { return border; }
			set { border = value; }
		}

		/// <summary>
		/// Get/set border line.
		/// </summary>
		public DataDynamics.ActiveReports.Chart.Graphics.Line Edge
		{
			get { return border; }
			set { border = value; }
		}

		/// <summary>
		/// Gets or sets fill style.
		/// </summary>
		public BackdropElement Fill
		{
			get { return fill; }
			set { fill = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderFillStyle"/> class.
		/// </summary>
		public BorderFillStyle()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderFillStyle"/> class
		/// by copying fields from the other instance.
		/// </summary>
		/// <param name="style">The source style.</param>
		public BorderFillStyle(BorderFillStyle style)
		{
			if (style != null)
			{
				// Copies only the border and fill references. Label and Visible keep their
				// defaults, and a null source gives an empty style.
				Border = style.Border;
				Fill = style.Fill;
			}
		}
	}


	internal class BarStyle : BorderFillStyle
	{
		/// <summary>
		/// Gets or sets the fill style.
		/// </summary>
		/// <value>
		/// The fill style.
		/// </value>
		/// <summary>Fill of the bar faces.</summary>
		public BackdropElement ChartBarStyleDefault { get { return Fill; } }

		/// <summary>Outline of the bar faces.</summary>
		public DataDynamics.ActiveReports.Chart.Graphics.Line ChartFillStyle { get { return Border; } }

		public BackdropElement Paint
		{
			get { return paint; }
			set { paint = value; }
		}

		/// <summary>
		/// Gets or sets the width of the bar.
		/// </summary>
		/// <value>
		/// The width of the bar.
		/// </value>
		public float Width
		{
			get { return width; }
			// Negative widths are clamped to 0. The same holds for Gap below.
			set { width = System.Math.Max(0, value); }
		}

		/// <summary>
		/// Gets or sets the gap of the bar.
		/// </summary>
		/// <value>
		/// The gap of the bar.
		/// </value>
		public float Gap
		{
			get { return gap; }
			set { gap = System.Math.Max(0, value); }
		}

		private BackdropElement paint = null;
		private float width = 1.0f;
		private float gap = 10.0f;
	}


	/// <summary>
	/// Class defining what kind of lines and fills an axis uses.
	/// </summary>
	internal class AxisStyle : StyleBase
	{
		/// <summary>
		/// Gets or sets the axis line.
		/// </summary>
		/// <value>
		/// The axis line.
		/// </value>
		public DataDynamics.ActiveReports.Chart.Graphics.Line AxisLine
		{
			get { return axisLine; }
			set { axisLine = value; }
		}

		/// <summary>
		/// Gets or sets the axis fill.
		/// </summary>
		/// <value>
		/// The fill style.
		/// </value>
		public BackdropElement AxisFill
		{
			get { return axisFill; }
			set { axisFill = value; }
		}

		/// <summary>
		/// Gets or sets the tick fill.
		/// </summary>
		/// <value>
		/// The fill style.
		/// </value>
		public BackdropElement TickFill
		{
			get { return tickFill; }
			set { tickFill = value; }
		}

		/// <summary>
		/// Gets or sets the tick line.
		/// </summary>
		/// <value>
		/// The tick line.
		/// </value>
		public DataDynamics.ActiveReports.Chart.Graphics.Line TickLine
		{
			get { return tickLine; }
			set { tickLine = value; }
		}

		/// <summary>
		/// Gets or sets the tick length.
		/// </summary>
		/// <value>
		/// The tick length.
		/// </value>
		public float TickLength
		{
			get { return tickLength; }
			set { tickLength = value; }
		}

		private DataDynamics.ActiveReports.Chart.Graphics.Line axisLine = null;
		private DataDynamics.ActiveReports.Chart.Graphics.Line tickLine = null;
		private BackdropElement axisFill = null;
		private BackdropElement tickFill = null;
		private float tickLength = 0;
	}

	/// <summary>
	/// Class defining what kind of grid lines the plot area of the chart uses.
	/// </summary>
	internal class GridStyle : StyleBase
	{
		private DataDynamics.ActiveReports.Chart.Graphics.Line majorGrid = null;
		private DataDynamics.ActiveReports.Chart.Graphics.Line minorGrid = null;
		private DataDynamics.ActiveReports.Chart.Graphics.Line zeroGrid = null;
		private float gridSpacing = 0;

		/// <summary>
		/// Gets or sets the major grid line.
		/// </summary>
		/// <value>
		/// The major grid line.
		/// </value>
		public DataDynamics.ActiveReports.Chart.Graphics.Line MajorGrid
		{
			get { return majorGrid; }
			set { majorGrid = value; }
		}

		/// <summary>
		/// Gets or sets the minor grid line.
		/// </summary>
		/// <value>
		/// The minor grid line.
		/// </value>
		public DataDynamics.ActiveReports.Chart.Graphics.Line MinorGrid
		{
			get { return minorGrid; }
			set { minorGrid = value; }
		}

		/// <summary>
		/// Gets or sets the zero grid line.
		/// </summary>
		/// <value>
		/// The zero grid line.
		/// </value>
		public DataDynamics.ActiveReports.Chart.Graphics.Line ZeroGrid
		{
			get { return zeroGrid; }
			set { zeroGrid = value; }
		}

		/// <summary>
		/// Gets or sets the grid spacing.
		/// </summary>
		/// <value>
		/// The grid spacing.
		/// </value>
		public float GridSpacing
		{
			get { return gridSpacing; }
			set { gridSpacing = value; }
		}
	}


	/// <summary>
	/// Contains properties related to rendering radial plots.
	/// </summary>
	internal sealed class RadialStyle : BorderFillStyle
	{
		private BarShape mode = default(BarShape);
		private int vertexCount = 3;
		private int density = 100;
		private float angle = 0;
		private float maxRadius = 100;


		/// <summary>
		/// Gets or sets the mode of the radial plot.
		/// </summary>
		/// <value>
		/// The mode of the radial plot.
		/// </value>
		public BarShape Mode
		{
			get { return mode; }
			set
			{
				mode = value;
				// Choosing mode Cylinder also forces Density to 0.
				if (mode == BarShape.Cylinder)
				{
					Density = 0;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of vertices, in the range [3,20].
		/// </summary>
		/// <value>
		/// The number of vertices.
		/// </value>
		public int VertexCount
		{
			get { return vertexCount; }
			set
			{
				if (value > 20)
				{
					value = 20;
				}
				else if (value < 3)
				{
					value = 3;
				}
				vertexCount = value;
				// Lowering the vertex count can shrink an angle that was valid before.
				angle = LimitAngle(angle, value);
			}
		}
		private float LimitAngle(float angle, int vertNum)
		{
			// Keeps angle times vertex count within [-180,180]. Example: 5 vertices limit the
			// angle to ±36 degrees.
			vertNum = vertNum < 3 ? 3 : vertNum;
			// vertNum should not be less than 3
			if (angle * vertNum > 180f)
			{
				// angle * vertNum should be in the range [-180,180]
				angle = 180f / vertNum;
			}
			else if (angle * vertNum < -180f)
			{
				angle = -180f / vertNum;
			}
			return angle;
		}

		/// <summary>
		/// Gets or sets the density.
		/// </summary>
		/// <value>
		/// A value in the range [0,100].
		/// </value>
		public int Density
		{
			get { return density; }
			set
			{
				if (value > 100)
				{
					value = 100;
				}
				else if (value < 0)
				{
					value = 0;
				}
				density = value;
			}
		}

		/// <summary>
		/// Gets or sets the angle.
		/// </summary>
		/// <value>
		/// The angle, limited by the number of vertices.
		/// </value>
		public float Angle
		{
			get { return angle; }
			set
			{
				angle = LimitAngle(value, vertexCount);
			}
		}

		/// <summary>
		/// Gets or sets the maximum radius.
		/// </summary>
		/// <value>
		/// A value in the range [0,1000].
		/// </value>
		public float MaxRadius
		{
			get { return maxRadius; }
			// Clamped to [0,1000].
			set { maxRadius = System.Math.Min(System.Math.Max(0, value), 1000); }
		}
	}


	/// <summary>
	/// Contains rotation and appearance settings of a chart element.
	/// </summary>
	internal sealed class RotationStyle : BorderFillStyle
	{
		private float brightness = 0;
		private bool filled = true;
		private float rotation = 0;
		private float alpha = 0;

		/// <summary>
		/// Gets or sets the alpha value.
		/// </summary>
		/// <value>
		/// A value in the range [0,1].
		/// </value>
		public float Alpha
		{
			get { return alpha; }
			// Clamped to [0,1]; NaN passes through Math.Max/Min unchanged.
			set { alpha = System.Math.Max(0, System.Math.Min(1, value)); }
		}

		/// <summary>
		/// Gets or sets the brightness.
		/// </summary>
		/// <value>
		/// A value in the range [0,1].
		/// </value>
		public float Brightness
		{
			get { return brightness; }
			set { brightness = System.Math.Max(0, System.Math.Min(1, value)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the element is filled.
		/// </summary>
		/// <value>A boolean value.</value>
		public bool Filled
		{
			get { return filled; }
			set { filled = value; }
		}

		/// <summary>
		/// Gets or sets the rotation.
		/// </summary>
		/// <value>
		/// The rotation in radians, reduced to one full turn.
		/// </value>
		public float Rotation
		{
			get { return rotation; }
			// IEEERemainder gives a result in [-π, π], not [0, 2π). Example: 4 radians becomes
			// about -2.28.
			set { rotation = (float)(System.Math.IEEERemainder(value, 2.0d * System.Math.PI)); }
		}
	}
}
