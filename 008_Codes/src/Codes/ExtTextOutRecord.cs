/*
 * Parses an ANSI or wide text-output record and draws its string at the header's reference point.
 * The constructor reads the fixed fields and then walks the variable part. The string and the
 * per-character spacing array can come in either order, and the header's offsets are used to skip
 * the gaps. Render saves the device context, applies optional clipping and an opaque background,
 * draws the text and restores the context.
 */
using System;
using System.Drawing;
using DataDynamics.GDI;
using System.Text;
using System.IO;

namespace Codes
{
    internal partial class ExtTextOutRecord : WmfRecord
    {
        private BoundsRect bounds;
        private int graphicsMode;
        private float scaleX;
        private float scaleY;
        private TextOutHeader header;
        private string text;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} bounds: {1} Scale X: {2} Scale Y: {3} Text: {4}",
                base.ToString(), bounds, scaleX, scaleY, text);
            return sb.ToString();
        }

        public ExtTextOutRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.ExtTextOut && recordType != RecordType.ExtTextOutW)
                throw new ArgumentException("invalid record type");

            this.bounds = BoundsRect.Read(reader);
            this.graphicsMode = reader.ReadInt32();
            this.scaleX = reader.ReadSingle();
            this.scaleY = reader.ReadSingle();
            this.header = TextOutHeader.Read(reader);

            // The character count is capped at half the record size, so a corrupt count cannot
            // drive a huge allocation or read.
            int c = this.header.CharCount;
            if (c < 0 || c > recordSize / 2)
                throw new InvalidDataException("Character count exceeds record size.");

            int offsetToTextData = this.header.StringOffset;
            int offsetToDx = this.header.DxOffset;
            // Turns a character count into a byte length: 2 bytes per character for the wide
            // record, 1 for ANSI.
            int charSize = recordType == RecordType.ExtTextOutW ? 2 : 1;

            char[] d = new char[c];

            string t;

            // Both offsets are measured from the start of the record, so whichever block lies
            // first is read first, and the bytes between the blocks are skipped.
            if (this.header.StringOffset < this.header.DxOffset)
            {
                // 76 is taken as the number of record bytes already consumed, so this turns the
                // string offset into a skip count. For example, a StringOffset of 80 skips 4
                // bytes.
                reader.ReadBytes(offsetToTextData - 76);	//read to start of first data
                if (RecordType == RecordType.ExtTextOutW)
                    t = ReadHelpers.ReadUnicodeString(reader, c);
                else
                    t = ReadHelpers.ReadAnsiString(reader, c);
                // Skips from the end of the string to the spacing array. With StringOffset 80, 5
                // wide characters and DxOffset 92, this skips 92 - (80 + 10) = 2 bytes.
                reader.ReadBytes(offsetToDx - (offsetToTextData + charSize * c));	//read data
                // Each spacing entry is a 4-byte value, read into d so the stream moves past the
                // array.
                for (int i = 0; i < c; i++)
                    d[i] = (char)reader.ReadInt32();
                // Consumes whatever remains, so the stream ends at the record boundary where the
                // next record begins.
                reader.ReadBytes(RecordSize - (offsetToDx + 4 * c));	//read rest of record
            }
            else
            {
                // Same skip as in the other branch, for the case where the spacing array lies
                // before the string.
                reader.ReadBytes(offsetToDx - 76);	//read to start of first data
                for (int i = 0; i < c; i++)
                    d[i] = (char)reader.ReadInt32();
                reader.ReadBytes(offsetToTextData - (offsetToDx + 4 * c));	//read data
                if (RecordType == RecordType.ExtTextOutW)
                    t = ReadHelpers.ReadUnicodeString(reader, c);
                else
                    t = ReadHelpers.ReadAnsiString(reader, c);
                reader.ReadBytes(RecordSize - (offsetToTextData + charSize * c));	//read rest of record
            }

            this.text = t;
        }

        public override void Render(RenderDevice device)
        {
            // Saved so that the clip change below is undone by RestoreContext(-1) at the end.
            device.SaveContext();

            // With the Clipped option, the text is confined to the header's clip rectangle.
            if ((this.header.Options & TextOutHeader.TextOutOptions.Clipped) != 0)
                device.IntersectClip(this.header.ClipBounds.ToRectangle());
            // With the Opaque option, the clip rectangle is filled with the device's background
            // color before the text is drawn over it.
            if ((this.header.Options & TextOutHeader.TextOutOptions.Opaque) != 0)
            {
                BoundsRect rect_l_t_r_b = this.header.ClipBounds;
                Brush oldBrush = device.CurrentBrush;
				device.CurrentBrush = new SolidBrush(device.BackgroundColor);
                device.Rectangle(rect_l_t_r_b.Left, rect_l_t_r_b.Top,
                    rect_l_t_r_b.Right - rect_l_t_r_b.Left, rect_l_t_r_b.Bottom - rect_l_t_r_b.Top);
            }

            device.DrawString(this.text, this.header.Reference);
            device.RestoreContext( -1);
        }

        internal partial class TextOutHeader
        {
            public Point Reference;
            public int CharCount;
            public int StringOffset;
            public TextOutOptions Options;
            public BoundsRect ClipBounds;
            public int DxOffset;

            /// <summary>
            /// The values are separate bits, so Options can carry both Opaque and Clipped at once.
            /// </summary>
            [Flags]
            internal enum TextOutOptions
            {
                Opaque = 2,
                Clipped = 4
            }
        }
    }
}
