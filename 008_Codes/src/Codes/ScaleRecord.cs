/*
 * Rescales the window or viewport extent by separate x and y fractions read from the record. Each
 * new extent is computed from the device's current one, so the result depends on whatever extent
 * earlier records set.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class ScaleRecord : WmfRecord
    {
        private int xNum;
        private int xDenom;
        private int yNum;
        private int yDenom;

        public ScaleRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.ScaleViewportExtEx &&
                recordType != RecordType.ScaleWindowExtEx)
                throw new ArgumentOutOfRangeException("recordType");

            // The record order is x numerator, x denominator, y numerator, y denominator, which
            // differs from the order ToString prints them in.
            this.xNum = reader.ReadInt32();
            this.xDenom = reader.ReadInt32();
            this.yNum = reader.ReadInt32();
            this.yDenom = reader.ReadInt32();

        }

        public override void Render(RenderDevice renderDevice)
        {
            switch (this.RecordType)
            {
                case RecordType.ScaleWindowExtEx:
                    // Integer arithmetic multiplies before dividing: a width of 1000 with 3/4
                    // becomes 750, and 1001 with 1/2 truncates to 500.
                    renderDevice.WindowExtent = new System.Drawing.Size(renderDevice.WindowExtent.Width * this.xNum / this.xDenom,
                        renderDevice.WindowExtent.Height * this.yNum / this.yDenom);
                    break;
                case RecordType.ScaleViewportExtEx:
                    renderDevice.ViewportExtent = new System.Drawing.Size(renderDevice.ViewportExtent.Width * this.xNum / this.xDenom,
                        renderDevice.ViewportExtent.Height * this.yNum / this.yDenom);
                    break;
            }
        }

        public override string ToString()
        {
            // RecordSize - 8 is the size of the record body after the 8-byte type-and-size header.
            return string.Format("{0} ({1}) xNum:{2} yNum:{3} xDenom:{4} yDenom:{5}",
                                 RecordType, RecordSize - 8, this.xNum, this.yNum, this.xDenom, this.yDenom);
        }
    }
}
