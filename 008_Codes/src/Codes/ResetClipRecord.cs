/*
 * Accepts the SetMetaRgn record, reads nothing beyond its header, and responds by clearing the
 * render device's clip.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class ResetClipRecord : WmfRecord
    {
        public ResetClipRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetMetaRgn)
                throw new ArgumentException("recordType");
        }

        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }

        public override void Render(RenderDevice renderDevice)
        {
            // Any clip set by earlier records, including intersections from clip-region and
            // clip-path records, is dropped here.
            renderDevice.ResetClip();
        }
    }
}
