/*
 * Reads a RectangleF as four consecutive singles in the order X, Y, Width, Height, which is the
 * order RectangleWriter.WriteRectangle writes them.
 */
namespace DataDynamics.Utility
{
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.IO;

	/// <summary>
	///  A BinaryReader derivation that contains support for rectangles
	/// </summary>
	///
	internal class RectangleReader : System.IO.BinaryReader
	{
		/// <summary>
		/// Both constructors are private, so only code inside this class can create an instance.
		/// </summary>
		private RectangleReader(Stream stm):
			base(stm)
		{
		}

		private RectangleReader(Stream stm, Encoding encoding):
			base(stm, encoding)
		{
		}

		internal RectangleF ReadRectangle()
		{
			RectangleF	rc = RectangleF.Empty;
			rc.X = this.ReadSingle();
			rc.Y = this.ReadSingle();
			rc.Width = this.ReadSingle();
			rc.Height = this.ReadSingle();
			return rc;
		}
	}

}
