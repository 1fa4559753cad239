/*
 * Draws a rectangle or an ellipse from a single bounds rectangle. The constructor accepts only
 * those two record types.
 */
using System;
using System.IO;
using DataDynamics.GDI;
using System.Drawing;

namespace Codes
{
    internal class RectOrEllipseRecord : WmfRecord
    {
        BoundsRect bounds;

        public RectOrEllipseRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.Rectangle && recordType != RecordType.Ellipse)
                throw new ArgumentException("recordType");

            this.bounds = BoundsRect.Read(reader);
        }

        public override void Render(RenderDevice renderDevice)
        {
			switch( RecordType )
			{
				case RecordType.Rectangle:
					// The device's Rectangle call takes x, y, width and height, so bounds
					// (10,10)-(110,60) give a 100 by 50 rectangle.
					renderDevice.Rectangle(bounds.Left, bounds.Top, bounds.Right - bounds.Left, bounds.Bottom - bounds.Top);
					break;
				case RecordType.Ellipse:
					// The ellipse uses a Rectangle built from the same four edges, so both shapes
					// fit the same box.
					Rectangle rectangle = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Right , bounds.Bottom);
					renderDevice.Ellipse(rectangle);
					break;
			}
        }
    }
}
