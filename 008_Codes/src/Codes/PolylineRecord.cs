/*
 * Reads the point-list drawing records (polygon, polyline, Bezier and their "To" forms) in both
 * 32-bit and 16-bit coordinate variants. All of them are stored as one type with a float point
 * array. Render picks the device drawing call by the normalized record type.
 */
using System;
using DataDynamics.GDI;
using System.Drawing;
using System.Text;

namespace Codes
{
    internal class PolylineRecord : WmfRecord
    {
        private BoundsRect bounds;
        private int pointCount;
        private PointF[] points;

        /// <summary>Reads the 32 bit forms and, as the same types, the 16 bit forms (PolyBezier16 to PolylineTo16).</summary>
        public PolylineRecord(System.IO.BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType >= RecordType.PolyBezier16 ? recordType - (RecordType.PolyBezier16 - RecordType.PolyBezier) : recordType, recordSize)
        {
            // Any type at or above PolyBezier16 is read with 16-bit coordinates. The base call has
            // already shifted it down by the gap between the two families, so RecordType reports
            // the 32-bit type; for example, PolylineTo16 becomes PolyLineTo. This holds only while
            // the 16-bit members keep the same order and spacing as the 32-bit ones.
            bool shortPoints = recordType >= RecordType.PolyBezier16;
            this.bounds = BoundsRect.Read(reader);
            this.pointCount = reader.ReadInt32();
            // The smallest point takes 4 bytes (two 16-bit values), so no valid count can exceed a
            // quarter of the record size.
            if (this.pointCount < 0 || this.pointCount > recordSize / 4)
                throw new System.IO.InvalidDataException("Point count exceeds record size.");
            this.points = new PointF[this.pointCount];
            for (int i = 0; i < this.pointCount; i++)
                this.points[i] = shortPoints ? new PointF(reader.ReadInt16(), reader.ReadInt16()) : new PointF(reader.ReadInt32(), reader.ReadInt32());
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} Record Type {1} bounds: {2} Point Count: {3} Points",
                base.ToString(), this.RecordType.ToString(), this.bounds, this.pointCount);
            // Every point is appended, so the output grows with the point count.
            for (int i = 0; i < this.pointCount; i++)
                sb.AppendFormat(" {0}", this.points[i]);
            return sb.ToString();
        }

        public override void Render(RenderDevice renderDevice)
        {
            // Only these five normalized types draw anything. Any other type that reaches this
            // record is parsed but renders nothing.
            if (RecordType == RecordType.Polygon)
            {
                renderDevice.Polygon(this.points);
            }
            else if (RecordType == RecordType.PolyBezier)
            {
                renderDevice.DrawBeziers(this.points);
            }
            else if (RecordType == RecordType.PolyBezierTo)
            {
                renderDevice.DrawBeziersTo(this.points);
            }
            else if (RecordType == RecordType.PolyLineTo)
            {
                renderDevice.DrawLinesTo(this.points);
            }
            else if (RecordType == RecordType.Polyline)
            {
                renderDevice.DrawLines(this.points);
            }
        }
    }
}
