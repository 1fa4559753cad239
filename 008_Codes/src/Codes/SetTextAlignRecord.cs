/*
 * Stores the record's text alignment flags on the render device for use by later text output.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class SetTextAlignRecord : WmfRecord
    {

        public TextAlignment2 Alignment;
		
        public SetTextAlignRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetTextAlign)
                throw new ArgumentException("invalid recordType");
            // The value is cast whole, so any combination of flag bits passes through unchanged.
            this.Alignment = (TextAlignment2)reader.ReadInt32();
        }

		public override void Render(RenderDevice device)
		{
			device.TextAlign = this.Alignment;
		}

    }
}
