/*
 * Handles the three path-painting records, which carry only a bounds rectangle, by filling and/or
 * stroking the path already built up on the render device.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class PathPaintRecord : WmfRecord
    {
        private BoundsRect bounds;

        public PathPaintRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.StrokeAndFillPath &&
                recordType != RecordType.StrokePath &&
                recordType != RecordType.FillPath)
                throw new ArgumentException("invalid record type.", "recordType");

            // The bounds are stored, but drawing works on the device's current path, not on this
            // rectangle.
            bounds = BoundsRect.Read(reader);
        }

        public override void Render(RenderDevice renderDevice)
        {
            switch (this.RecordType)
            {
                // The fill runs before the stroke, so the outline is drawn on top of the filled
                // interior.
                case RecordType.StrokeAndFillPath:
                    renderDevice.FillCurrentPath();
                    renderDevice.DrawCurrentPath();
                    break;
                case RecordType.StrokePath:
                    renderDevice.DrawCurrentPath();
                    break;
                case RecordType.FillPath:
                    renderDevice.FillCurrentPath();
                    break;
            }
        }
    }

}
