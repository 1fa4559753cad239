/*
 * Restores a previously saved device context by passing the record's stored value straight to the
 * render device.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class RestoreDcRecord : WmfRecord
    {
        int relative;

        public RestoreDcRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.RestoreDC)
                throw new ArgumentException("invalid recordType");

            // The value is kept signed. ExtTextOutRecord passes -1 to the same RestoreContext call
            // to undo its own SaveContext.
            this.relative = reader.ReadInt32();
        }

        public override void Render(RenderDevice renderDevice)
        {
            renderDevice.RestoreContext(this.relative);
        }

        public override string ToString()
        {
            return string.Format("RestoreDc: Relative: {0}", this.relative);
        }
    }
}
