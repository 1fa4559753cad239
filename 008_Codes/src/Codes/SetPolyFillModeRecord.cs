/*
 * Sets the render device's polygon fill mode, which governs how later polygon fills treat
 * overlapping areas, from the record's single integer.
 */
using System;
using System.IO;
using DataDynamics.GDI;

namespace Codes
{
    internal class SetPolyFillModeRecord : WmfRecord
    {
        public PolyFillMode Mode;

        public SetPolyFillModeRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetPolyFillMode)
                throw new ArgumentException("invalid record type");
            // The cast has no range check, so an unknown value is stored as is.
            this.Mode = (PolyFillMode)reader.ReadInt32();
        }

        public override void Render(RenderDevice device)
        {
			device.PolyFillMode = this.Mode;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) Mode:[{2}]", RecordType, RecordSize - 8, this.Mode);
        }
    }
}
