/*
 * Sets the window origin or the viewport origin on the render device from a single point.
 */
using DataDynamics.GDI;
using System.Drawing;

namespace Codes
{
    internal class SetOriginRecord : WmfRecord
    {
        private Point origin;

        public SetOriginRecord(System.IO.BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            // C# evaluates arguments left to right, so the first integer is X and the second is Y.
            this.origin = new Point(reader.ReadInt32(), reader.ReadInt32());
        }

        public override void Render(RenderDevice renderDevice)
        {
            // The constructor does no type check, so a record of any other type is parsed but
            // changes nothing when rendered.
            switch (this.RecordType)
            {
                case RecordType.SetWindowOrgEx:
					renderDevice.WindowOrigin = origin;
                    break;
                case RecordType.SetViewportOrgEx:
					renderDevice.ViewportOrigin = origin;
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) Org:{2}", RecordType, RecordSize - 8, this.origin);
        }
    }
}
