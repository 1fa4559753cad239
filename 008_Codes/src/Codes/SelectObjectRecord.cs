/*
 * Makes a pen, brush or font current on the render device. The handle either names a stock object
 * or indexes the device's object table, which create records such as ExtCreatePenRecord fill.
 * Objects of other kinds are ignored.
 */
using System;
using DataDynamics.GDI;
using System.IO;
using System.Drawing;

namespace Codes
{
    internal class SelectObjectRecord : WmfRecord
    {
        private int handleIndex;

        public SelectObjectRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.SelectObject)
                throw new ArgumentOutOfRangeException("recordType");

            this.handleIndex = reader.ReadInt32();
        }

        public override void Render(RenderDevice renderDevice)
        {
            object obj;
            // A set high bit marks a stock object, and the remaining 31 bits are its id; for
            // example, 0x80000005 selects stock id 5.
            if ((this.handleIndex & 0x80000000) != 0)
            {
                StockObjectId handle = (StockObjectId)(this.handleIndex & 0x7fffffff);
                StockObjectType objType;
                object po = StockObjects.GetStockObject(handle, out objType);
                // Stock objects of any other type leave the current pen, brush and font unchanged.
                switch (objType)
                {
                    case StockObjectType.Brush:
                        renderDevice.CurrentBrush = (Brush)po;
                        break;
                    case StockObjectType.Font:
                        renderDevice.CurrentFont = (Font)po;
                        break;
                    case StockObjectType.Pen:
                        renderDevice.CurrentPen = (Pen)po;
                        break;
                }
                return;
            }

            try
            {
                obj = renderDevice.SavedStates[(int)this.handleIndex];
            }
            catch (ArgumentOutOfRangeException)
            {
                // An index outside the object table is reported as InvalidOperationException
                // rather than the lookup's own exception.
                throw new System.InvalidOperationException("Selected object handle index out of range.");
            }

            // The type tests run in order, and an object that is none of Pen, Brush or Font leaves
            // the device unchanged.
            if (obj is Pen)
                renderDevice.CurrentPen = (Pen)obj;
            else if (obj is Brush)
				renderDevice.CurrentBrush = (Brush)obj;
            else if (obj is Font)
				renderDevice.CurrentFont = (Font)obj;
        }

        public override string ToString()
        {
            return string.Format("SelectObject HandleIndex 0x{0:x};", this.handleIndex);
        }
    }
}
