/*
 * Holds a path as parallel lists of operator codes and their point arrays, filled by the move,
 * line, curve, close and rectangle calls. ToString turns each entry into PDF path operators,
 * scaling inches by 72 and flipping y against the page height. Write and Read store and restore
 * the same entries in binary, in the same order.
 */
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// A path in page coordinates (inches from the top left corner). Its text is the PDF path
	/// construction operators in points, measured up from the bottom of its page.
	/// </summary>
	internal class PdfPath
	{
		/// <summary>
		/// These codes are stored by Write and checked by Read and ToString, so their values must
		/// stay the same.
		/// </summary>
		private const byte OpMove = 0, OpLine = 1, OpCurve = 2, OpClose = 3, OpRect = 4;

		private readonly ArrayList ops = new ArrayList();
		private readonly ArrayList points = new ArrayList();
		internal PdfEnginePage pdfPage;

		public PdfPath()
		{
		}

		public PdfPath(PdfEnginePage page)
		{
			pdfPage = page;
		}

		public PdfPath(PointF start, PdfEnginePage page)
		{
			pdfPage = page;
			MoveTo(start);
		}

		/// <summary>
		/// Entry i of ops pairs with entry i of points; Close stores an empty point array.
		/// </summary>
		private void Add(byte op, params PointF[] pts)
		{
			ops.Add(op);
			points.Add(pts);
		}

		public void MoveTo(PointF p) { Add(OpMove, p); }
		public void LineTo(PointF p) { Add(OpLine, p); }
		public void CurveTo(PointF p1, PointF p2, PointF p3) { Add(OpCurve, p1, p2, p3); }
		public void Close() { Add(OpClose); }

		public void RenderMoveTo(PointF p) { MoveTo(p); }
		public void RenderLine(PointF p) { LineTo(p); }
		public void RenderBezier(PointF p1, PointF p2, PointF p3) { CurveTo(p1, p2, p3); }
		public void _Close() { Close(); }

		public void AddRectangle(float x, float y, float width, float height)
		{
			// The second point holds width and height, not a corner.
			Add(OpRect, new PointF(x, y), new PointF(width, height));
		}

		public override string ToString()
		{
			// Without a page the height is 0, so every y comes out negative.
			float height = pdfPage != null ? pdfPage.Size.Height : 0;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < ops.Count; i++)
			{
				PointF[] pts = (PointF[])points[i];
				switch ((byte)ops[i])
				{
					case OpRect:
						// A PDF rectangle starts at its bottom left corner: y 1 and height 2 on an
						// 11 inch page gives (11 - 1 - 2) * 72 = 576.
						sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###} {3:0.###} re\r\n",
							pts[0].X * 72, (height - pts[0].Y - pts[1].Y) * 72, pts[1].X * 72, pts[1].Y * 72);
						continue;
					case OpClose:
						sb.Append("h\r\n");
						continue;
				}
				foreach (PointF p in pts)
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} ", p.X * 72, (height - p.Y) * 72);
				sb.Append((byte)ops[i] == OpMove ? "m\r\n" : (byte)ops[i] == OpLine ? "l\r\n" : "c\r\n");
			}
			return sb.ToString();
		}

		internal void Write(BinaryWriter writer)
		{
			writer.Write(ops.Count);
			for (int i = 0; i < ops.Count; i++)
			{
				PointF[] pts = (PointF[])points[i];
				writer.Write((byte)ops[i]);
				// The point count is written as one byte.
				writer.Write((byte)pts.Length);
				foreach (PointF p in pts)
				{
					writer.Write(p.X);
					writer.Write(p.Y);
				}
			}
		}

		internal void Read(BinaryReader reader)
		{
			int count = reader.ReadInt32();
			// Entries are appended to any already held, so read into an empty path.
			for (int i = 0; i < count; i++)
			{
				byte op = reader.ReadByte();
				PointF[] pts = new PointF[reader.ReadByte()];
				for (int j = 0; j < pts.Length; j++)
					pts[j] = new PointF(reader.ReadSingle(), reader.ReadSingle());
				Add(op, pts);
			}
		}
	}
}
