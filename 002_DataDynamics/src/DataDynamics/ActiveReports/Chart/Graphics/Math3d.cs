using System;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>
	/// A 4x4 matrix for row vectors ([x y z 1]·M), stored row by row: M11 M12 M13 M14 / M21 M22 M23
	/// M24 / M31 M32 M33 M34 / M41 M42 M43 M44.
	/// </summary>
	internal sealed class Matrix3d
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public Matrix3d(float[] v)
		{
			M11 = v[0]; M12 = v[1]; M13 = v[2]; M14 = v[3];
			M21 = v[4]; M22 = v[5]; M23 = v[6]; M24 = v[7];
			M31 = v[8]; M32 = v[9]; M33 = v[10]; M34 = v[11];
			M41 = v[12]; M42 = v[13]; M43 = v[14]; M44 = v[15];
		}

		public float[] Values
		{
			get { return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 }; }
		}

		public static Matrix3d Identity
		{
			get { return new Matrix3d(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
		}

		public static Matrix3d Translation(float x, float y, float z)
		{
			return new Matrix3d(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1 });
		}

		/// <summary>
		/// Rotation about the y axis by b and then about the x axis by a (radians), so vertical lines
		/// stay vertical; a positive b turns the front to the left and a positive a turns it down
		/// (Projection.IsFacingViewer).
		/// </summary>
		public static Matrix3d Rotation(double a, double b)
		{
			float ca = (float)Math.Cos(a), sa = (float)Math.Sin(a), cb = (float)Math.Cos(b), sb = (float)Math.Sin(b);
			Matrix3d rx = new Matrix3d(new float[] { 1, 0, 0, 0, 0, ca, sa, 0, 0, -sa, ca, 0, 0, 0, 0, 1 });
			Matrix3d ry = new Matrix3d(new float[] { cb, 0, sb, 0, 0, 1, 0, 0, -sb, 0, cb, 0, 0, 0, 0, 1 });
			return Multiply(ry, rx);
		}

		/// <summary>The product a·b (a applied first).</summary>
		public static Matrix3d Multiply(Matrix3d a, Matrix3d b)
		{
			float[] x = a.Values, y = b.Values, r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
				{
					float s = 0;
					for (int k = 0; k < 4; k++)
						s += x[i * 4 + k] * y[k * 4 + j];
					r[i * 4 + j] = s;
				}
			return new Matrix3d(r);
		}

		/// <summary>The point v transformed by m, divided by w when m is projective.</summary>
		public static Vector3d Transform(Vector3d v, Matrix3d m)
		{
			float x = v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41;
			float y = v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42;
			float z = v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43;
			float w = v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + m.M44;
			if (w != 0 && w != 1)
				return new Vector3d(x / w, y / w, z / w);
			return new Vector3d(x, y, z);
		}
	}

	/// <summary>A 2D vector with its length.</summary>
	internal struct Vector2d
	{
		public float X;
		public float Y;

		public Vector2d(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float Length
		{
			get { return (float)Math.Sqrt(X * X + Y * Y); }
		}

		public static Vector2d FromPoint(PointF p) { return new Vector2d(p.X, p.Y); }
		public static Vector2d Subtract(Vector2d a, Vector2d b) { return new Vector2d(a.X - b.X, a.Y - b.Y); }
		public static Vector2d Divide(Vector2d a, float divisor) { return new Vector2d(a.X / divisor, a.Y / divisor); }
	}
}
