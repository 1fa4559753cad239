/*
 * Sets the render device's background mode from the record's single integer.
 */
using System;
using System.IO;
using DataDynamics.GDI;

namespace Codes
{
    internal class SetBackgroundModeRecord : WmfRecord
    {
        public BackgroundMode Mode;

        public SetBackgroundModeRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetBkMode)
                throw new ArgumentException("invalid record type");

            // The raw integer is cast without a range check, so an unknown value is passed to the
            // device as is.
            this.Mode = (BackgroundMode)reader.ReadInt32();
        }

        public override void Render(RenderDevice device)
        {
			device.BackgroundMode = this.Mode;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) Mode:[{2}]", RecordType, RecordSize - 8, this.Mode);
        }
    }
}
