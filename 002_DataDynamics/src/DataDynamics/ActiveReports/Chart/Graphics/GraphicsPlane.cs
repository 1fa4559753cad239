using System;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>
	/// A 3D vector of the chart's world space (x to the right, y up, z into the depth). Callers use
	/// both the readable names and the short ones; each short name is an alias of a readable one.
	/// </summary>
	internal struct GraphicsPlane
	{
		public float hus;
		public float hut;
		public float huu;

		public GraphicsPlane(float x, float y, float z)
		{
			hus = x;
			hut = y;
			huu = z;
		}

		public static readonly GraphicsPlane ger = new GraphicsPlane(0f, 0f, 0f);
		public static readonly GraphicsPlane UnitX = new GraphicsPlane(1f, 0f, 0f);
		public static readonly GraphicsPlane UnitY = new GraphicsPlane(0f, 1f, 0f);
		public static readonly GraphicsPlane UnitZ = new GraphicsPlane(0f, 0f, 1f);
		public static readonly GraphicsPlane ges = UnitX;
		public static readonly GraphicsPlane geu = UnitY;
		public static readonly GraphicsPlane I = UnitY;
		public static readonly GraphicsPlane gev = UnitZ;

		public float X { get { return hus; } set { hus = value; } }
		/// <summary>Depth alias (SliceSeriesRenderer moves its plane to half the plot depth through it).</summary>
		public float x { get { return huu; } set { huu = value; } }
		public float Y { get { return hut; } set { hut = value; } }
		public float Z { get { return huu; } set { huu = value; } }
		/// <summary>Depth of a plane origin; moving it shifts the plane along z.</summary>
		public float Move { get { return huu; } set { huu = value; } }
		public float Length { get { return huv; } }

		/// <summary>Length of the vector.</summary>
		public float huv
		{
			get { return (float)Math.Sqrt(hus * hus + hut * hut + huu * huu); }
		}

		public static GraphicsPlane Sum(GraphicsPlane a, GraphicsPlane b)
		{
			return new GraphicsPlane(a.hus + b.hus, a.hut + b.hut, a.huu + b.huu);
		}

		public static GraphicsPlane Subtract(GraphicsPlane a, GraphicsPlane b)
		{
			return new GraphicsPlane(a.hus - b.hus, a.hut - b.hut, a.huu - b.huu);
		}

		public static GraphicsPlane Multiply(GraphicsPlane a, float factor)
		{
			return new GraphicsPlane(a.hus * factor, a.hut * factor, a.huu * factor);
		}

		public static GraphicsPlane Divide(GraphicsPlane a, float divisor)
		{
			return new GraphicsPlane(a.hus / divisor, a.hut / divisor, a.huu / divisor);
		}

		public static GraphicsPlane Negate(GraphicsPlane a)
		{
			return new GraphicsPlane(-a.hus, -a.hut, -a.huu);
		}

		public static float ScalarProduct(GraphicsPlane a, GraphicsPlane b)
		{
			return a.hus * b.hus + a.hut * b.hut + a.huu * b.huu;
		}

		public static GraphicsPlane VectorProduct(GraphicsPlane a, GraphicsPlane b)
		{
			return new GraphicsPlane(a.hut * b.huu - a.huu * b.hut, a.huu * b.hus - a.hus * b.huu, a.hus * b.hut - a.hut * b.hus);
		}

		/// <summary>The unit vector of a vector whose length is given (callers have it already); a zero length leaves it.</summary>
		public static GraphicsPlane Normalize(GraphicsPlane a, float length)
		{
			return length == 0f ? a : Divide(a, length);
		}

		/// <summary>The unit vector of a.</summary>
		public static GraphicsPlane Unit(GraphicsPlane a)
		{
			return Normalize(a, a.huv);
		}

		public static bool IsEqual(GraphicsPlane a, GraphicsPlane b)
		{
			return a.hus == b.hus && a.hut == b.hut && a.huu == b.huu;
		}

		public static GraphicsPlane Add(GraphicsPlane a, GraphicsPlane b) { return Sum(a, b); }
		public static GraphicsPlane gfr(GraphicsPlane a, GraphicsPlane b) { return Sum(a, b); }
		public static GraphicsPlane gft(GraphicsPlane a, GraphicsPlane b) { return Subtract(a, b); }
		public static GraphicsPlane Scale(GraphicsPlane a, float factor) { return Multiply(a, factor); }
		public static GraphicsPlane gfj(GraphicsPlane a, float factor) { return Multiply(a, factor); }
		public static GraphicsPlane gfl(GraphicsPlane a, float divisor) { return Divide(a, divisor); }
		public static GraphicsPlane gfh(GraphicsPlane a) { return Negate(a); }
		public static float gfp(GraphicsPlane a, GraphicsPlane b) { return ScalarProduct(a, b); }
		public static GraphicsPlane gfn(GraphicsPlane a, GraphicsPlane b) { return VectorProduct(a, b); }
		public static bool gff(GraphicsPlane a, GraphicsPlane b) { return IsEqual(a, b); }
	}
}
