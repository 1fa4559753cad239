using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct ImageDataBlock
	{
		#region	Members.

		public byte[]			BlockData;
		public byte				TerminatorByte;

		public static readonly int BlockSize = 17;
		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteBlock(BinaryWriter binWriter)
		{
			binWriter.Write(BlockData);

			// write the terminator; a zero terminator is written as 0xff.
			if (TerminatorByte == 0)
			{
				// The stored field changes too, so after one write a zero terminator stays 0xFF.
				TerminatorByte = (byte)0xff;
			}
			binWriter.Write(TerminatorByte);
		}
		#endregion	// Write Methods.
	}
}
