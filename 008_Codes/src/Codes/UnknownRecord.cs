/*
 * Keeps a record of an unrecognized type: its body bytes are read and kept as Payload so the
 * stream stays aligned for the next record, and rendering does nothing.
 */
using System.IO;
using DataDynamics.GDI;

namespace Codes
{
    internal class UnknownRecord : WmfRecord
    {
        byte[] data;
        public UnknownRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            // RecordSize includes the 8-byte header, so only the remainder is read. A record of 8
            // bytes or less reads nothing and leaves Payload null.
            if ((RecordSize - 8) > 0)
            {
                this.data = reader.ReadBytes(RecordSize - 8);
            }
        }

        public byte[] Payload
        {
            get
            {
                return this.data;
            }
        }

        public override string ToString()
        {
            return string.Format("***{0} ({1})***", RecordType, RecordSize - 8);
        }


        public override void Render(RenderDevice renderDevice)
        {
            return;
        }
    }
}
