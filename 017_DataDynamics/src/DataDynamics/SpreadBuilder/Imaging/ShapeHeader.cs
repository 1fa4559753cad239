using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	/// <summary>
	/// OBJ_metafile property that subclasses must use to keep track of the object type and the flags.
	/// </summary>
	internal class ShapeHeader
	{
		#region	Members.

		public uint	ObjectNumber;
		public ushort	ShapeKind;
		public ushort	ObjectId;
		public ShapeBooleanFlags	Anchor = new ShapeBooleanFlags();
		
		public ushort colL = 0;
		public ushort dxL = 0;
		public ushort rwT = 0;
		public ushort dyT = 0;
		public ushort colR = 0;
		public ushort dxR = 0;
		public ushort rwB = 0;
		public ushort dyB = 0;
		public ushort Value9 = 0;

		#endregion	// Members.

		#region	Write Methods.

		public void WriteHeader(BinaryWriter binWriter)
		{
			// The number is written as 4 bytes even though the field is unsigned.
			binWriter.Write((int)ObjectNumber);
			binWriter.Write((ushort)ShapeKind);
			binWriter.Write((ushort)ObjectId);

			Anchor.WriteFlags(binWriter);
			binWriter.Write((ushort)colL);
			binWriter.Write((ushort)dxL);
			binWriter.Write((ushort)rwT);
			binWriter.Write((ushort)dyT);
			binWriter.Write((ushort)colR);
			binWriter.Write((ushort)dxR);
			binWriter.Write((ushort)rwB);
			binWriter.Write((ushort)dyB);
			binWriter.Write((ushort)Value9);
			// Closes the header with a zero word after the eight coordinates and Value9.
			binWriter.Write((ushort)0);			// unused!
		}
		#endregion	// Write Methods.
	}
}
