/*
 * Writes line colour, style, weight flags, attributes and drawing type as an 8-byte block ending
 * in a zero byte.
 */
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class ShapeExtras
	{
		#region	Members.

		public byte LineColorIndex = 0;
		public byte Style = 0;
		public byte Weight = 0;
		public byte WeightAuto = 0;
		public ushort Attributes = 0;
		public byte DrawingType = 0;

		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteExtras(BinaryWriter binWriter)
		{
			binWriter.Write(LineColorIndex);
			binWriter.Write(Style);
			binWriter.Write(Weight);
			binWriter.Write(WeightAuto);
			// Attributes is the only two-byte field; the rest take one byte each.
			binWriter.Write(Attributes);
			binWriter.Write(DrawingType);
			binWriter.Write((byte)0);	// mustbe0
		}

		#endregion	// Write Methods.
	}
}
