using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct ShapeGroupRecord
	{
		#region	Members.

		public RecordHeaderWord Header;
		public uint FirstValue;
		public uint SecondValue;
		public uint ThirdValue;
		#endregion	// Members.

		#region	BiffWrite Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		public void WriteGroup(BinaryWriter binWriter)
		{
			// write the header for this property descriptor, which consists of a uint
			Header.WriteWord(binWriter);
			binWriter.Write(FirstValue);
			binWriter.Write(SecondValue);
			binWriter.Write(ThirdValue);
		}
		#endregion	// BiffWrite Methods.
	}
}
