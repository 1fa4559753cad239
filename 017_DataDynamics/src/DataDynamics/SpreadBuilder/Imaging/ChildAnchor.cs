/*
 * Writes four 16-bit edge coordinates followed by four padding words, 16 bytes in all, with no
 * range checks.
 */
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct ChildAnchor
	{
		#region	Members.

		public ushort Left;
		public ushort Top;
		public ushort Right;
		public ushort Bottom;
		public ushort Padding1;
		public ushort Padding2;
		public ushort Padding3;
		public ushort Padding4;
		#endregion	// Members.

		#region	Write Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteCoordinates(BinaryWriter binWriter)
		{
			binWriter.Write(Left);
			binWriter.Write(Top);
			binWriter.Write(Right);
			binWriter.Write(Bottom);

			// Padding words are written exactly as set; a default struct writes zeros.
			binWriter.Write(Padding1);
			binWriter.Write(Padding2);
			binWriter.Write(Padding3);
			binWriter.Write(Padding4);
		}
		#endregion	// Write Methods.
	}
}
