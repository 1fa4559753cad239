namespace DataDynamics.Utility
{
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.IO;

	/// <summary>
	///  A BinaryWriter derivation that contains support for rectangles
	/// </summary>
	///
	internal class RectangleWriter : System.IO.BinaryWriter
	{
		public RectangleWriter() : base()
		{
		}

		public RectangleWriter(Stream output) : base(output)
		{
		}

		internal void WriteRectangle(RectangleF rc)
		{
			// Writes four 4-byte floats in X, Y, Width, Height order; ReadRectangle must read them
			// back in the same order.
			this.Write(rc.X);
			this.Write(rc.Y);
			this.Write(rc.Width);
			this.Write(rc.Height);
		}
	}
}
