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
		public ShapeBooleanFlags	BooleanFlags = new ShapeBooleanFlags();
		
		public ushort Value1 = 0;
		public ushort Value2 = 0;
		public ushort Value3 = 0;
		public ushort Value4 = 0;
		public ushort Value5 = 0;
		public ushort Value6 = 0;
		public ushort Value7 = 0;
		public ushort Value8 = 0;
		public ushort Value9 = 0;

		#endregion	// Members.

		#region	Write Methods.

		public void WriteHeader(BinaryWriter binWriter)
		{
			// The number is written as 4 bytes even though the field is unsigned.
			binWriter.Write((int)ObjectNumber);
			binWriter.Write((ushort)ShapeKind);
			binWriter.Write((ushort)ObjectId);

			BooleanFlags.WriteFlags(binWriter);
			binWriter.Write((ushort)Value1);
			binWriter.Write((ushort)Value2);
			binWriter.Write((ushort)Value3);
			binWriter.Write((ushort)Value4);
			binWriter.Write((ushort)Value5);
			binWriter.Write((ushort)Value6);
			binWriter.Write((ushort)Value7);
			binWriter.Write((ushort)Value8);
			binWriter.Write((ushort)Value9);
			// Closes the header with a zero word after Value1 to Value9.
			binWriter.Write((ushort)0);			// unused!
		}
		#endregion	// Write Methods.
	}
}
