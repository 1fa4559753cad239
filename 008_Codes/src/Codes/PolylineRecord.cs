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

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} Record Type {1} bounds: {2} Point Count: {3} Points",
                base.ToString(), this.RecordType.ToString(), this.bounds, this.pointCount);
            for (int i = 0; i < this.pointCount; i++)
                sb.AppendFormat(" {0}", this.points[i]);
            return sb.ToString();
        }

        public override void Render(RenderDevice renderDevice)
        {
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
