using System;
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	internal struct RecordHeaderWord
	{
		#region	Members.

		internal ushort	Version;
		internal uint	Instance;
		#endregion	// Members.

		#region	BiffWrite Methods.

		/// <summary>
		/// 
		/// </summary>
		/// <param name="binWriter"></param>
		internal void WriteWord(BinaryWriter binWriter)
		{
			// create the options that we need base on rules in the doc.
			uint options = 0;
			options |= (uint)this.Version;
			// Instance starts at bit 10, so any version above 0x3FF runs into the instance bits.
			options |= (uint)this.Instance << 10;
			binWriter.Write((uint)options);
		}
		#endregion	// BiffWrite Methods.
	}
}
