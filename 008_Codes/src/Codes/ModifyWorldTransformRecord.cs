/*
 * Reads a world-transform change, made of a 2x3 affine matrix and a mode, and applies it to the
 * render device's current transform. The constructor builds a GDI+ Matrix from six floats in the
 * order m11, m12, m21, m22, dx, dy, and then reads the mode. Render resets, appends or prepends
 * the matrix according to that mode.
 */
using System;
using System.IO;
using DataDynamics.GDI;
using System.Drawing.Drawing2D;

namespace Codes
{
    internal class ModifyWorldTransformRecord : WmfRecord
    {
        private Matrix matrix;
        private TransformMode mode;

        public ModifyWorldTransformRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.ModifyWorldTransform)
                throw new ArgumentException("recordType");

			//Use a Xform and not the shortened version. The Shortened version has some flaws.
                float m11 = reader.ReadSingle();
                float m12 = reader.ReadSingle();
                float m21 = reader.ReadSingle();
                float m22 = reader.ReadSingle();
                float dx = reader.ReadSingle();
                float dy = reader.ReadSingle();

                // The Matrix constructor takes the elements in the order they were read, so
                // Elements[0] to Elements[5] in ToString give them back in that order.
                this.matrix = new Matrix(m11, m12, m21, m22, dx, dy);
                this.mode = (TransformMode)reader.ReadInt32();
        }

        public override void Render(RenderDevice renderDevice)
        {
            // Mode values outside the three in TransformMode leave the transform unchanged.
            switch (this.mode)
            {
                case TransformMode.Identity:
                {
                    // Identity ignores the stored matrix and replaces the transform with a fresh
                    // identity matrix.
                    renderDevice.SetTransform(new Matrix());
                    break;
                }
                // With Append, the stored matrix is applied after the existing transform: a point
                // is mapped by the old transform first and then by this one.
                case TransformMode.RightMultiply:
                {
                    //m3 = m1 * m2   ;(m1 RIGHTMULTIPLY onto m2)
                    renderDevice.MultiplyTransform(this.matrix, MatrixOrder.Append);
                    break;
                }
                // With Prepend, the stored matrix is applied before the existing one. For example,
                // a translation by (10,0) prepended to a scale of 2 moves points by 20 units.
                case TransformMode.LeftMultiply:
                {
                    //m3 = m2 * m1   ;(m1 LEFTMULTIPLY onto m2)
                    renderDevice.MultiplyTransform(this.matrix, MatrixOrder.Prepend);
                    break;
                }
            }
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

        /// <summary>
        /// These values match the mode integer stored in the record, so the cast in the constructor
        /// maps them directly.
        /// </summary>
        private enum TransformMode
        {
            Identity = 1,
            LeftMultiply = 2,
            RightMultiply = 3
        }
    }
}
