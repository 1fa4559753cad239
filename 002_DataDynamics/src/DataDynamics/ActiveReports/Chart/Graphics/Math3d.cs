using System;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>
	/// A 4x4 matrix for row vectors ([x y z 1]·M), stored row by row: htp htq htr hts / htt htu htv
	/// htw / htx hty htz hua / hub huc hud hue.
	/// </summary>
	internal sealed class qm
	{
		public float htp, htq, htr, hts, htt, htu, htv, htw, htx, hty, htz, hua, hub, huc, hud, hue;

		public qm(float[] v)
		{
			htp = v[0]; htq = v[1]; htr = v[2]; hts = v[3];
			htt = v[4]; htu = v[5]; htv = v[6]; htw = v[7];
			htx = v[8]; hty = v[9]; htz = v[10]; hua = v[11];
			hub = v[12]; huc = v[13]; hud = v[14]; hue = v[15];
		}

		public float[] Values
		{
			get { return new float[] { htp, htq, htr, hts, htt, htu, htv, htw, htx, hty, htz, hua, hub, huc, hud, hue }; }
		}

		public static qm Identity
		{
			get { return new qm(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
		}

		public static qm Translation(float x, float y, float z)
		{
			return new qm(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1 });
		}

		/// <summary>
		/// Rotation about the y axis by b and then about the x axis by a (radians), so vertical lines
		/// stay vertical; a positive b turns the front to the left and a positive a turns it down
		/// (Projection.IsFacingViewer).
		/// </summary>
		public static qm Rotation(double a, double b)
		{
			float ca = (float)Math.Cos(a), sa = (float)Math.Sin(a), cb = (float)Math.Cos(b), sb = (float)Math.Sin(b);
			qm rx = new qm(new float[] { 1, 0, 0, 0, 0, ca, sa, 0, 0, -sa, ca, 0, 0, 0, 0, 1 });
			qm ry = new qm(new float[] { cb, 0, sb, 0, 0, 1, 0, 0, -sb, 0, cb, 0, 0, 0, 0, 1 });
			return gby(ry, rx);
		}

		/// <summary>The product a·b (a applied first).</summary>
		public static qm gby(qm a, qm b)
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
			return new qm(r);
		}

		/// <summary>The point v transformed by m, divided by w when m is projective.</summary>
		public static GraphicsPlane gcb(GraphicsPlane v, qm m)
		{
			float x = v.hus * m.htp + v.hut * m.htt + v.huu * m.htx + m.hub;
			float y = v.hus * m.htq + v.hut * m.htu + v.huu * m.hty + m.huc;
			float z = v.hus * m.htr + v.hut * m.htv + v.huu * m.htz + m.hud;
			float w = v.hus * m.hts + v.hut * m.htw + v.huu * m.hua + m.hue;
			if (w != 0 && w != 1)
				return new GraphicsPlane(x / w, y / w, z / w);
			return new GraphicsPlane(x, y, z);
		}
	}

	/// <summary>A 2D vector with its length.</summary>
	internal struct qp
	{
		public float hup;
		public float huq;

		public qp(float x, float y)
		{
			hup = x;
			huq = y;
		}

		public float hur
		{
			get { return (float)Math.Sqrt(hup * hup + huq * huq); }
		}

		public static qp geo(PointF p) { return new qp(p.X, p.Y); }
		public static qp gel(qp a, qp b) { return new qp(a.hup - b.hup, a.huq - b.huq); }
		public static qp gei(qp a, float divisor) { return new qp(a.hup / divisor, a.huq / divisor); }
	}
}
