/*
 * Handles both move-to and line-to records: it reads one point, then either moves the device's
 * current position or draws a line to that point.
 */
using DataDynamics.GDI;

namespace Codes
{
    internal class MoveOrLineToRecord : WmfRecord
    {
        public System.Drawing.Point Point;

        public MoveOrLineToRecord(System.IO.BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            // C# evaluates arguments left to right, so the first integer read is X and the second
            // is Y.
            this.Point = new System.Drawing.Point(reader.ReadInt32(), reader.ReadInt32());
        }

        public override void Render(RenderDevice renderDevice)
        {
            // The constructor does no type check, so any type other than MoveToEx draws a line.
            if (this.RecordType == RecordType.MoveToEx)
                renderDevice.MoveTo(this.Point);
            else
                renderDevice.DrawLineTo(this.Point);
        }
    }
}
