/*
 * Reads a set of polygons, stored as per-polygon point counts followed by one shared point list,
 * and passes both to the render device in a single call.
 */
using System;
using System.IO;
using DataDynamics.GDI;
using System.Drawing;

namespace Codes
{
    internal class PolyPolygonRecord : WmfRecord
    {
        public BoundsRect Bounds;
        public int PolygonCount;
        public int PointCount;
        public int[] PolygonPointCounts;
        public PointF[] Points;

        public PolyPolygonRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.PolyPolygon)
                throw new ArgumentException("recordType");

            this.Bounds = BoundsRect.Read(reader);
            this.PolygonCount = reader.ReadInt32();
            this.PointCount = reader.ReadInt32();
            // Both counts are capped at a quarter of the record size, since each point takes 4
            // bytes (two 16-bit values) and so does each polygon count. Corrupt counts therefore
            // cannot force large allocations.
            if (this.PolygonCount < 0 || this.PolygonCount > recordSize / 4)
                throw new InvalidDataException("Polygon count exceeds record size.");
            if (this.PointCount < 0 || this.PointCount > recordSize / 4)
                throw new InvalidDataException("Point count exceeds record size.");
            this.PolygonPointCounts = new int[this.PolygonCount];
            for (int i = 0; i < this.PolygonCount; i++)
                this.PolygonPointCounts[i] = reader.ReadInt32();
            this.Points = new PointF[this.PointCount];
            // Each point is a pair of 16-bit signed coordinates widened to float, so a stored -5
            // becomes -5.0.
            for (int i = 0; i < this.PointCount; i++)
            {
                this.Points[i].X = (float)reader.ReadInt16(); // X
                this.Points[i].Y = (float)reader.ReadInt16(); // Y
            }
        }

        public override void Render(RenderDevice renderDevice)
        {
            // PolygonPointCounts splits Points in order. Counts of 3 and 4 mean the first three
            // points form one polygon and the next four form another.
            renderDevice.PolyPolygon(this.PolygonPointCounts, this.Points);
        }
    }
}
