using DataDynamics.GDI;

namespace Codes
{
    internal class MoveOrLineToRecord : WmfRecord
    {
        public System.Drawing.Point Point;

        public override void Render(RenderDevice renderDevice)
        {
            if (this.RecordType == RecordType.MoveToEx)
                renderDevice.MoveTo(this.Point);
            else
                renderDevice.DrawLineTo(this.Point);
        }
    }
}
