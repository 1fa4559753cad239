/*
 * Replaces the render device's world transform with the record's matrix, unlike
 * ModifyWorldTransformRecord, which combines its matrix with the current transform.
 */
using System;
using System.Drawing.Drawing2D;
using DataDynamics.GDI;
using System.IO;

namespace Codes
{
    internal class SetWorldTransformRecord : WmfRecord
    {
        private Matrix matrix;

        public SetWorldTransformRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SetWorldTransform)
                throw new ArgumentException("recordType");

            float m11 = reader.ReadSingle();
            float m12 = reader.ReadSingle();
            float m21 = reader.ReadSingle();
            float m22 = reader.ReadSingle();
            float dx = reader.ReadSingle();
            float dy = reader.ReadSingle();

            // The six floats go into the Matrix in the order they were read, so ToString's
            // Elements[0] to Elements[5] show them in record order.
            this.matrix = new Matrix(m11, m12, m21, m22, dx, dy);
        }

        public override void Render(RenderDevice renderDevice)
        {
			  // The stored Matrix object itself is handed to the device.
			  renderDevice.SetTransform(this.matrix);
        }

        public override string ToString()
        {
            return string.Format("{0} (Sx:{1}, Sy:{2}, Rx:{3}, Ry:{4}, Dx:{5}, Dy:{6})",
                RecordType, this.matrix.Elements[0],
                this.matrix.Elements[1],
                this.matrix.Elements[2],
                this.matrix.Elements[3],
                this.matrix.Elements[4],
                this.matrix.Elements[5]
                );
        }
    }

}
