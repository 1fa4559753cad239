using System;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>Smoothing of shapes and text; a larger value wins when series are merged into a layer.</summary>
	public enum AntiAliasMode { Auto, None, Graphics, Text, Both }

	/// <summary>How the device maps the 3D world to the screen.</summary>
	public enum ProjectionType { Identical, Orthogonal, Perspective }

	public enum BackdropStyle { Transparent, Solid, Pattern, Gradient, Picture }

	public enum GradientType { Vertical, Horizontal, DiagonalUp, DiagonalDown, FromCenter, FromCorner, HorizontalCenter }

	public enum PicturePutStyle { None, Stretched, Tiled, Centered, Top, Bottom, Left, Right }

	/// <summary>Dash style of a line; None draws nothing.</summary>
	public enum LineStyle { None, Solid, Dash, Dot, DashDot, DashDotDot }

	/// <summary>Size of the device's 3D space: width, height and depth.</summary>
	public struct Bar
	{
		public int Width;
		public int Height;
		public int Depth;

		public Bar(int width, int height, int depth)
		{
			Width = width;
			Height = height;
			Depth = depth;
		}
	}

	/// <summary>A point in chart coordinates (annotation positions).</summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public sealed class Point2d : Item
	{
		private float x;
		private float y;

		public Point2d()
		{
		}

		public Point2d(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float X
		{
			get { return x; }
			set { x = value; NotifyOnAnyPropertyChange(value); }
		}

		public float Y
		{
			get { return y; }
			set { y = value; NotifyOnAnyPropertyChange(value); }
		}

		public override bool Equals(object obj)
		{
			Point2d p = obj as Point2d;
			return p != null && p.x == x && p.y == y;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 1);
		}
	}
}
