/*
 * Sets either the window extent or the viewport extent on the render device. The constructor
 * accepts only those two record types, so Render's switch covers every case it can receive.
 */
using System;
using System.IO;
using DataDynamics.GDI;
using System.Drawing;

namespace Codes
{
    internal class SetExtentRecord : WmfRecord
    {
        private Size extent;

        public SetExtentRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            switch (recordType)
            {
                case RecordType.SetViewportExtEx:
                case RecordType.SetWindowExtEx:
                    // Both record types hold just a size, so they share one read; any other type
                    // throws.
                    this.extent = ReadHelpers.ReadSize(reader);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("recordType");
            }
        }

        public override void Render(RenderDevice renderDevice)
        {
            switch (this.RecordType)
            {
                case RecordType.SetWindowExtEx:
					// Replaces the extent outright, whereas ScaleRecord multiplies the current
					// one. A later scale record therefore works from this value.
					renderDevice.WindowExtent = extent;
                    break;
                case RecordType.SetViewportExtEx:
					renderDevice.ViewportExtent = extent;
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) Extent:{2}", RecordType, RecordSize - 8, this.extent);
        }
    }
}
