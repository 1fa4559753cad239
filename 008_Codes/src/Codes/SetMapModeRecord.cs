/*
 * Sets the render device's mapping mode from the record's single integer.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class SetMapModeRecord : WmfRecord
    {
        private MapMode mode;

        public SetMapModeRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetMapMode)
                throw new ArgumentOutOfRangeException("recordType");

            // The integer is cast to MapMode without a range check, so unknown values reach the
            // device unchanged.
            this.mode = (MapMode)reader.ReadInt32();
        }

        public override void Render(RenderDevice renderDevice)
        {
            renderDevice.MapMode = this.mode;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) Mode:[{2}]", RecordType, RecordSize - 8, this.mode);
        }
    }
}
