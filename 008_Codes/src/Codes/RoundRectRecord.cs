/*
 * Draws a rectangle with rounded corners from a bounds rectangle and a corner size. The
 * constructor does no record-type check.
 */
using DataDynamics.GDI;
using System.Drawing;

namespace Codes
{
    internal class RoundRectRecord : WmfRecord
    {
        public BoundsRect Bounds;

        public Size CornerSize;			// rounding width // heigth

        public RoundRectRecord(System.IO.BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            this.Bounds = BoundsRect.Read(reader);
            this.CornerSize = ReadHelpers.ReadSize(reader);
        }

        public override void Render(RenderDevice renderDevice)
        {
            // The bounds become x, y, width and height, so (0,0)-(100,40) gives 100 by 40. The
            // corner width and height are passed on unchanged.
            renderDevice.RoundRectangle(this.Bounds.Left, this.Bounds.Top,
                this.Bounds.Right - this.Bounds.Left, this.Bounds.Bottom - this.Bounds.Top, this.CornerSize.Width, this.CornerSize.Height);
        }
    }

}
