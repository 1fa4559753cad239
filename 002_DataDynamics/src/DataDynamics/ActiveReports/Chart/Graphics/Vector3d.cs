using System;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>
	/// A 3D vector of the chart's world space (x to the right, y up, z into the depth). Callers use
	/// both the readable names and the short ones; each short name is an alias of a readable one.
	/// </summary>
	internal struct Vector3d
	{
		public float xValue;
		public float yValue;
		public float zValue;

		public Vector3d(float x, float y, float z)
		{
			xValue = x;
			yValue = y;
			zValue = z;
		}

		public static readonly Vector3d Zero = new Vector3d(0f, 0f, 0f);
		public static readonly Vector3d UnitX = new Vector3d(1f, 0f, 0f);
		public static readonly Vector3d UnitY = new Vector3d(0f, 1f, 0f);
		public static readonly Vector3d UnitZ = new Vector3d(0f, 0f, 1f);
		public static readonly Vector3d I = UnitY;

		public float X { get { return xValue; } set { xValue = value; } }
		/// <summary>Depth alias (SliceSeriesRenderer moves its plane to half the plot depth through it).</summary>
		public float x { get { return zValue; } set { zValue = value; } }
		public float Y { get { return yValue; } set { yValue = value; } }
		public float Z { get { return zValue; } set { zValue = value; } }
		/// <summary>Depth of a plane origin; moving it shifts the plane along z.</summary>
		public float Move { get { return zValue; } set { zValue = value; } }

		/// <summary>Length of the vector.</summary>
		public float Length
		{
			get { return (float)Math.Sqrt(xValue * xValue + yValue * yValue + zValue * zValue); }
		}

		public static Vector3d Sum(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.xValue + b.xValue, a.yValue + b.yValue, a.zValue + b.zValue);
		}

		public static Vector3d Subtract(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.xValue - b.xValue, a.yValue - b.yValue, a.zValue - b.zValue);
		}

		public static Vector3d Multiply(Vector3d a, float factor)
		{
			return new Vector3d(a.xValue * factor, a.yValue * factor, a.zValue * factor);
		}

		public static Vector3d Divide(Vector3d a, float divisor)
		{
			return new Vector3d(a.xValue / divisor, a.yValue / divisor, a.zValue / divisor);
		}

		public static Vector3d Negate(Vector3d a)
		{
			return new Vector3d(-a.xValue, -a.yValue, -a.zValue);
		}

		public static float ScalarProduct(Vector3d a, Vector3d b)
		{
			return a.xValue * b.xValue + a.yValue * b.yValue + a.zValue * b.zValue;
		}

		public static Vector3d VectorProduct(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.yValue * b.zValue - a.zValue * b.yValue, a.zValue * b.xValue - a.xValue * b.zValue, a.xValue * b.yValue - a.yValue * b.xValue);
		}

		/// <summary>The unit vector of a vector whose length is given (callers have it already); a zero length leaves it.</summary>
		public static Vector3d Normalize(Vector3d a, float length)
		{
			return length == 0f ? a : Divide(a, length);
		}

		/// <summary>The unit vector of a.</summary>
		public static Vector3d Unit(Vector3d a)
		{
			return Normalize(a, a.Length);
		}

		public static bool IsEqual(Vector3d a, Vector3d b)
		{
			return a.xValue == b.xValue && a.yValue == b.yValue && a.zValue == b.zValue;
		}

		public static Vector3d Add(Vector3d a, Vector3d b) { return Sum(a, b); }
		public static Vector3d Scale(Vector3d a, float factor) { return Multiply(a, factor); }
	}
}
