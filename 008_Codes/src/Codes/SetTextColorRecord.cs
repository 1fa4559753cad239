/*
 * Reads a text color and stores it on the render device for later text output.
 */
using System;
using DataDynamics.GDI;
using System.IO;
using System.Drawing;

namespace Codes
{
    internal class SetTextColorRecord : WmfRecord
    {
        private Color color;

        public SetTextColorRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetTextColor)
                throw new ArgumentException("invalid record type");

            int param = reader.ReadInt32();

            // The integer is a Win32 COLORREF with red in the low byte, so 0x0000FF gives red and
            // 0xFF0000 gives blue.
            this.color = ColorTranslator.FromWin32(param);
        }

        public override void Render(RenderDevice renderDevice)
        {
            renderDevice.TextColor = this.color;
        }
    }

}
