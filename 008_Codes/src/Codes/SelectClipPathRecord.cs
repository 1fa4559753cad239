/*
 * Narrows the render device's clip to its current path, supporting only the intersect combine
 * mode.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class SelectClipPathRecord : WmfRecord
    {
        private ClipCombineMode combineMode;

        public SelectClipPathRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SelectClipPath)
                throw new ArgumentException("Must be SelectClipPath", "recordType");
            this.combineMode = (ClipCombineMode)reader.ReadInt32();
        }

        public override void Render(RenderDevice renderDevice)
        {
            // The mode is checked at render time, not when parsing. A file containing another mode
            // still loads, but throws NotSupportedException when this record is drawn.
            if (this.combineMode != ClipCombineMode.RGN_AND)
                throw new NotSupportedException("CombineMode");

            renderDevice.IntersectClipWithCurrentPath();
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}), CombineType:{2}", RecordType, RecordSize - 8, this.combineMode);
        }
    }

}
