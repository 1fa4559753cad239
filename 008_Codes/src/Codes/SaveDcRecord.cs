/*
 * Pushes the render device's current context so that a later RestoreDcRecord can return to it; the
 * record has no body to read.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class SaveDcRecord : WmfRecord
    {
        public SaveDcRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SaveDC)
                throw new ArgumentException("invalid recordRype");
        }

        public override void Render(RenderDevice renderDevice)
        {
            renderDevice.SaveContext();
        }
    }
}
