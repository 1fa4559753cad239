/*
 * Reads a clip-region record and applies it to the render device's clip as the region's bounding
 * rectangle. The constructor keeps the combine mode and turns the region data's bounds into a
 * rectangular Region. Render resets the clip or intersects it with that rectangle, depending on
 * the mode.
 */
using System;
using DataDynamics.GDI;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

namespace Codes
{
    internal class ExtSelectClipRegionRecord : WmfRecord
    {
        private Region region;
        private ClipMode mode;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0} ", base.ToString());
            return sb.ToString();
        }

        public ExtSelectClipRegionRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.ExtSelectClipRgn)
                throw new ArgumentException("invalid record type");
            // The byte count comes before the mode. A count of zero leaves region null, which
            // Render treats, with RGN_COPY, as a plain clip reset.
            int numBytesRegion = reader.ReadInt32();
            this.mode = (ClipMode)reader.ReadInt32();
            if (numBytesRegion != 0)
            {
                // Negative counts and counts larger than the whole record are rejected before any
                // bytes are read.
                if (numBytesRegion < 0 || numBytesRegion > recordSize)
                    throw new InvalidDataException("Region data exceeds record size.");
                byte[] rgn = reader.ReadBytes(numBytesRegion);
				// the region data starts with a 32 byte header whose last 16 bytes are the bounds
				this.region = new Region(Rectangle.FromLTRB(BitConverter.ToInt32(rgn, 16), BitConverter.ToInt32(rgn, 20), BitConverter.ToInt32(rgn, 24), BitConverter.ToInt32(rgn, 28)));
            }
        }

        public override void Render(RenderDevice device)
        {
            if (this.region == null && this.mode == ClipMode.RGN_COPY)
            {
                device.ResetClip();
                return;
            }

			// Region.GetBounds needs a Graphics, so one is made for the null window handle and
			// disposed as soon as the bounds are read.
			using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				//Bounds is an approximation
				RectangleF bounds = this.region.GetBounds(g);
				// The float bounds are truncated to integers, so a left edge of 10.7 becomes 10.
				Rectangle clipPath = new Rectangle((int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height);

				// Modes other than RGN_AND and RGN_COPY leave the clip as it was.
				switch (this.mode)
				{

					case ClipMode.RGN_AND:
						device.IntersectClip(clipPath);
						break;
					// Copy replaces the clip: resetting it first means the intersection leaves
					// exactly the new rectangle.
					case ClipMode.RGN_COPY:
						device.ResetClip();
						device.IntersectClip(clipPath);
						break;
				}
			}

        }
    }
}
