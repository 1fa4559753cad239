/*
 * Sets the render device's mix mode from a ROP2 value, read as a DrawMode, that later drawing on
 * the device uses.
 */
using System;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class SetRop2Record : WmfRecord
    {
        private DrawMode drawMode;

        public SetRop2Record(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetROP2)
                throw new ArgumentException("invalid recordType");
            // The raw integer is cast without a range check, so ToString prints a number for any
            // value with no named member.
            this.drawMode = (DrawMode)reader.ReadInt32();
        }

        public override string ToString()
        {
            return string.Format("{0} ROP2 {1}", base.ToString(), drawMode.ToString());
        }

        public override void Render(RenderDevice device)
        {
            device.MixMode = this.drawMode;
        }
    }
}
