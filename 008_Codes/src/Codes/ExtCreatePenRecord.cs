/*
 * Decodes an extended pen-creation record into a GDI+ Pen and stores it in the render device's
 * object table at the record's index. A later SelectObjectRecord with that index makes it the
 * current pen. The constructor reads five integers and then the pen description. Render builds the
 * pen, and ConvertDashStyle maps the style bits to a GDI+ dash pattern.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using DataDynamics.GDI;

namespace Codes
{
    internal class ExtCreatePenRecord : WmfRecord
    {
        public int ObjectIndex;
        public int BitmapInfoOffset;
        public int BitmapInfoSize;
        public int BitsOffset;
        public int BitsSize;
        public PenInfo Pen;

        public ExtCreatePenRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.ExtCreatePen)
                throw new ArgumentOutOfRangeException("recordType");

            this.ObjectIndex = reader.ReadInt32();
            this.BitmapInfoOffset = reader.ReadInt32();
            this.BitmapInfoSize = reader.ReadInt32();
            this.BitsOffset = reader.ReadInt32();
            this.BitsSize = reader.ReadInt32();
            // The color, width and style read here are the only pen values that Render and
            // ToString use.
            this.Pen = PenInfo.Read(reader);
        }
        public override string ToString()
        {
			return string.Format("{0} {1} {2} {3}", base.ToString(), ColorTranslator.FromWin32(this.Pen.Color), this.Pen.Width, ConvertDashStyle(this.Pen.Style));
        }
		public override void Render(RenderDevice renderDevice)
		{
			// ColorTranslator.FromWin32 reads the color as a Win32 COLORREF, with red in the low
			// byte, so 0x0000FF gives pure red.
			Pen p = new Pen(ColorTranslator.FromWin32(this.Pen.Color), this.Pen.Width);
			p.DashStyle = ConvertDashStyle(this.Pen.Style);
			// A Null style still produces a Pen object, only transparent, so the table slot is
			// filled and selecting it draws nothing visible.
			if ((this.Pen.Style & PenStyle2.StyleMask) == PenStyle2.Null)
				p.Color = Color.Transparent;
			// The pen is stored by index so that a SelectObjectRecord carrying the same index can
			// find it.
			renderDevice.SavedStates[this.ObjectIndex] = p;
		}
		public DashStyle ConvertDashStyle(PenStyle2 style)
		{
			// Only the bits under StyleMask are compared, so a style with extra flags outside the
			// mask still maps by its base style. InsideFrame, Null, UserStyle and any unknown
			// value all give a solid line.
			switch (style & PenStyle2.StyleMask)
			{
				case PenStyle2.Dash:
					return DashStyle.Dash;
				case PenStyle2.DashDot:
					return DashStyle.DashDot;
				case PenStyle2.DashDotDot:
					return DashStyle.DashDotDot;
				case PenStyle2.Dot:
					return DashStyle.Dot;
				case PenStyle2.InsideFrame:
				case PenStyle2.Null:
				case PenStyle2.Solid:
				case PenStyle2.UserStyle:
				default:
					return DashStyle.Solid;
			}
		}
    }
}
