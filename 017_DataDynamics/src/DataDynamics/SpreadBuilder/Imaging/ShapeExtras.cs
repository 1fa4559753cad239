using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal class ShapeExtras
	{
		#region	Members.

		public byte ExtraByteA = 0;
		public byte ExtraByteB = 0;
		public byte ExtraByteC = 0;
		public byte ExtraByteD = 0;
		public ushort ExtraWord = 0;
		public byte ExtraByteE = 0;

		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteExtras(BinaryWriter binWriter)
		{
			binWriter.Write(ExtraByteA);
			binWriter.Write(ExtraByteB);
			binWriter.Write(ExtraByteC);
			binWriter.Write(ExtraByteD);
			binWriter.Write(ExtraWord);
			binWriter.Write(ExtraByteE);
			// A closing zero byte, so every block is 8 bytes.
			binWriter.Write((byte)0);	// mustbe0
		}

		#endregion	// Write Methods.
	}
}
