/*
 * Holds the stroke a chart uses for lines and outlines, which defaults to a solid black line of
 * weight 1. Each setter stores its value and then passes it to NotifyOnAnyPropertyChange. Equality
 * and hashing compare colour, weight and style together.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>The stroke of a line or an outline: colour, weight and dash style.</summary>
	[TypeConverter(typeof(Line.Converter))]
	public sealed class Line : Item
	{
		private Color color = Color.Black;
		private float weight = 1;
		private LineStyle style = LineStyle.Solid;

		public Line()
		{
		}

		public Line(Color color) : this(color, 1)
		{
		}

		public Line(Color color, float weight) : this(color, weight, LineStyle.Solid)
		{
		}

		public Line(Color color, int weight) : this(color, weight, LineStyle.Solid)
		{
		}

		public Line(Color color, LineStyle style) : this(color, 1, style)
		{
		}

		public Line(Color color, float weight, LineStyle style)
		{
			this.color = color;
			this.weight = weight;
			this.style = style;
		}

		public Color Color
		{
			get { return color; }
			set { color = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(1f)]
		public float Weight
		{
			get { return weight; }
			set
			{
				// Zero is allowed. A negative weight throws before anything is stored or notified.
				if (value < 0)
					throw new ArgumentOutOfRangeException("Weight");
				weight = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[DefaultValue(LineStyle.Solid)]
		public LineStyle Style
		{
			get { return style; }
			set { style = value; NotifyOnAnyPropertyChange(value); }
		}

		public override bool Equals(object obj)
		{
			Line l = obj as Line;
			// Compares by value, so two separately built strokes with the same three settings are
			// equal. Null or any non-Line object is unequal.
			return l != null && l.color == color && l.weight == weight && l.style == style;
		}

		public override int GetHashCode()
		{
			return color.GetHashCode() ^ weight.GetHashCode() ^ style.GetHashCode();
		}

		public override string ToString()
		{
			// The weight follows the current culture's number format, so 1.5 prints as "1,5" where
			// comma is the decimal separator.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}; {1}; {2}", color.Name, weight, style);
		}

		[Browsable(false)]
		public sealed class Converter : Styling.StyleConverter
		{
			public Converter() : base(typeof(Line)) { }
		}
	}
}
