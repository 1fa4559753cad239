/*
 * Three page operators emit PDF for a URI link, a rotation and an arbitrary affine transform.
 * Render returns content-stream text for the current page, except for the link, whose dictionary
 * is written separately by WriteAnnotation. Each class persists itself with Write, which starts
 * with a 16-bit type tag, and restores itself with Read, which reads no tag, so Deserialize needs
 * a reader that is already past the tag. Rotation also stores its angle on the shared
 * GraphicsContext.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace DataDynamics.JaldaFen.PdfEngine
{
	#region LinkAnnotation

	internal class LinkAnnotation : PdfOperator
	{
		private RectangleF mRect;
		private string mURI;

		public LinkAnnotation(RectangleF rect, string uri) : base(PdfElementKind.Graphic)
		{
			mRect = rect;
			mURI = uri;
		}

		internal LinkAnnotation() : base(PdfElementKind.Graphic)
		{
		}

		/// <summary>
		/// Emits no content-stream operators; the clickable area exists only as the annotation
		/// written by WriteAnnotation.
		/// </summary>
		public override string Render(GraphicsContext context)
		{
			return "";
		}

		public void WriteAnnotation(PdfObjectWriter writer, GraphicsContext context, PdfEngineVersion version)
		{
			// Flips the top edge into PDF's upward y axis and scales by 72 to points: pageHeight
			// 11 and Top 1 give (11 - 1) * 72 = 720.
			float y = (context.pageHeight - mRect.Top)*72;
			float left = mRect.Left*72;
			writer.Write("<</Type /Annot /Subtype /Link /A <</URI (");
			// With security set, the URI is encoded against the current object number and
			// generation 0. Otherwise it is escaped and passed through ASCII, which turns any
			// non-ASCII character into '?'.
			if (writer.Security != null)
			{
				byte[] data = context.renderImpl.Security.EncodeString(mURI, context.renderImpl.CurrentObject(), 0, false);
				writer.WriteBytes(data);
			}
			else
			{
				string encoded = PdfOperator.EscapePdfString(mURI);
				byte[] encBytes = System.Text.Encoding.ASCII.GetBytes(encoded);
				char[] chars = System.Text.Encoding.ASCII.GetChars(encBytes);
				writer.Write(new string(chars));
			}
			writer.Write(") /S /URI>> /Rect [");
			// Rect lists left, top, right and bottom in points; /Border [0 0 0] hides the link
			// border.
			writer.Write("{0:0.##} {1:0.##} {2:0.##} {3:0.##}] /Border [0 0 0] >>\r\n", left, y, mRect.Right*72, y - mRect.Height*72);
		}

		public static LinkAnnotation Deserialize(BinaryReader reader)
		{
			LinkAnnotation s = new LinkAnnotation();
			s.Read(reader);
			return s;
		}

		internal override void Write(BinaryWriter writer)
		{
			writer.Write((short)0);
			writer.Write(mRect.X);
			writer.Write(mRect.Y);
			writer.Write(mRect.Width);
			writer.Write(mRect.Height);
			writer.Write(mURI);
		}

		internal override void Read(BinaryReader reader)
		{
			mRect = RectangleF.Empty;
			mRect.X = reader.ReadSingle();
			mRect.Y = reader.ReadSingle();
			mRect.Width = reader.ReadSingle();
			mRect.Height = reader.ReadSingle();
			// Interning lets repeated URIs share one string instance.
			mURI = string.Intern(reader.ReadString());
		}
	}

	#endregion

	#region Rotation

	internal class Rotation : PdfOperator
	{
		private float mAngle = 0;

		public Rotation(float angle) : base(PdfElementKind.Graphic)
		{
			mAngle = angle;
		}

		internal Rotation() : base(PdfElementKind.Graphic)
		{
		}

		public override string Render(GraphicsContext context)
		{
			// Stores the angle on the shared context so that later operators can read the active
			// rotation.
			context.mAngle = mAngle;
			double a, b;
			// For 90 degrees the cm operands print as 0 1 -1 0 0 0, because the tiny cosine rounds
			// to 0 under the 0.### format.
			double angle = mAngle/180d*Math.PI;
			a = Math.Cos(angle);
			b = Math.Sin(angle);

			return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###} {3:0.###} {4:0.###} {5:0.###} cm ", a, b, -b, a, 0f, 0f);
		}

		public static Rotation Deserialize(BinaryReader reader)
		{
			Rotation s = new Rotation();
			s.Read(reader);
			return s;
		}

		#region IPersist Members

		internal override void Write(BinaryWriter writer)
		{
			writer.Write((short)11);
			writer.Write(mAngle);
		}

		internal override void Read(BinaryReader reader)
		{
			mAngle = reader.ReadSingle();
		}

		#endregion
	}

	internal class MatrixTransform : PdfOperator
	{
		Matrix mMatrix;

		public MatrixTransform(Matrix matrix) : base(PdfElementKind.Graphic)
		{
			mMatrix = matrix;
		}

		internal MatrixTransform() : base(PdfElementKind.Graphic)
		{
		}

		public override string Render(GraphicsContext context)
		{
			// Elements holds m11 m12 m21 m22 dx dy, which map one to one onto the a b c d e f
			// operands of cm.
			float[] matrix = mMatrix.Elements;
			return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###} {3:0.###} {4:0.###} {5:0.###} cm ", matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
		}

		public static MatrixTransform Deserialize(BinaryReader reader)
		{
			MatrixTransform s = new MatrixTransform();
			s.Read(reader);
			return s;
		}

		internal override void Write(BinaryWriter writer)
		{
			writer.Write((short)7);
			float[] m = mMatrix.Elements;
			int n = m.Length;
			// The count is stored before the values so that Read knows how many floats to consume.
			writer.Write(n);
			for (int i = 0; i < n; i++)
			{
				writer.Write(m[i]);
			}
		}

		internal override void Read(BinaryReader reader)
		{
			int count = reader.ReadInt32();
			float[] m = new float[count];
			for (int i = 0; i < count; i++)
			{
				m[i] = reader.ReadSingle();
			}
			// Only the first six stored values are used; a stored count below six makes this
			// indexing throw.
			mMatrix = new Matrix(m[0], m[1], m[2], m[3], m[4], m[5]);
		}
	}
	#endregion
}
