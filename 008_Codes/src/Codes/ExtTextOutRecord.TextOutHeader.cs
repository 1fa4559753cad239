/*
 * Fills a TextOutHeader from fields read in stream order, so the reader must start at the
 * reference point, and reordering these reads would misalign every later field.
 */
using System.IO;
using System.Drawing;
using DataDynamics.GDI;

namespace Codes
{
    internal partial class ExtTextOutRecord
    {
        internal partial class TextOutHeader
        {
            /// <summary>Reads the EMRTEXT part of the record that comes before the string and the spacing.</summary>
            public static TextOutHeader Read(BinaryReader reader)
            {
                TextOutHeader h = new TextOutHeader();
                h.Reference = new Point(reader.ReadInt32(), reader.ReadInt32());
                h.CharCount = reader.ReadInt32();
                // Offsets are stored as read without seeking, so callers locate the string and
                // spacing from them.
                h.StringOffset = reader.ReadInt32();
                h.Options = (TextOutOptions)reader.ReadInt32();
                h.ClipBounds = BoundsRect.Read(reader);
                h.DxOffset = reader.ReadInt32();
                return h;
            }
        }
    }
}
