/*
 * Reads a region-fill record holding outer bounds, a raster op, a brush index and region data made
 * of a header and a list of rectangles. Render looks up the brush in the device's object table by
 * that index and fills every rectangle. A TextureBrush has its image tiled into each rectangle;
 * any other brush fills with the solid brush's color, or black.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using DataDynamics.GDI;

namespace Codes
{
    internal class PaintRectsRecord : WmfRecord
    {
        public BoundsRect Bounds;
        public int RasterOp;
        public int BrushIndex;
        public PaintData Data;

        public PaintRectsRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.FillRgn)
                throw new ArgumentException("recordType");

            this.Bounds = BoundsRect.Read(reader);

            this.RasterOp = reader.ReadInt32();
            this.BrushIndex = reader.ReadInt32();

            // The region header is read field by field, in the order PaintHeader declares its
            // fields.
            this.Data.Header.HeaderX = reader.ReadInt32();
            this.Data.Header.HeaderY = reader.ReadInt32();
            this.Data.Header.RectCount = reader.ReadInt32();
            this.Data.Header.HeaderFlags = reader.ReadInt32();
            this.Data.Header.Bounds.Left = reader.ReadInt32();
            this.Data.Header.Bounds.Top = reader.ReadInt32();
            this.Data.Header.Bounds.Right = reader.ReadInt32();
            this.Data.Header.Bounds.Bottom = reader.ReadInt32();

            // Each rectangle takes 16 bytes, so a count above recordSize / 16 cannot fit in the
            // record and is rejected before the array is allocated.
            if (this.Data.Header.RectCount < 0 || this.Data.Header.RectCount > recordSize / 16)
                throw new InvalidDataException("Rectangle count exceeds record size.");

            this.Data.Rects = new PaintRect[this.Data.Header.RectCount];
            for (int i = 0; i < this.Data.Header.RectCount; i++)
            {
                // Rectangles are stored as left, top, right and bottom edges, and are turned into
                // width and height only when drawn.
                this.Data.Rects[i].Left = reader.ReadInt32();
                this.Data.Rects[i].Top = reader.ReadInt32();
                this.Data.Rects[i].Right = reader.ReadInt32();
                this.Data.Rects[i].Bottom = reader.ReadInt32();
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PaintHeader
        {
            public int HeaderX;
            public int HeaderY;
            public int RectCount;
            public int HeaderFlags;
            public PaintRect Bounds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PaintRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PaintData
        {
            public PaintHeader Header;
            public PaintRect[] Rects;
        }

        public override void Render(RenderDevice renderDevice)
        {
            // get color
            object obj = renderDevice.SavedStates[this.BrushIndex];
			// The slot may hold any object. Anything that is not a SolidBrush gives null here, and
			// the fill color stays black unless the texture branch takes over.
			Brush br = obj as SolidBrush;
            Color col = Color.Black;
            if (br != null)
            {
                // retrieve the brush
                col = ((SolidBrush)br).Color;
            }
            else if (obj is TextureBrush)
            {
                //Fill multiple images in the array
                for (int x = 0; x < this.Data.Header.RectCount; x++)
                    ((ExtendedRenderDevice)renderDevice).FillWithImage(this.Data.Rects[x].Left, this.Data.Rects[x].Top, this.Data.Rects[x].Right - this.Data.Rects[x].Left, this.Data.Rects[x].Bottom - this.Data.Rects[x].Top, ((TextureBrush)obj).Image, col);
                // Returning here keeps the color loop below from painting over the images. Only
                // the solid branch sets col, so it is still black at this point.
                return;
            }

            // Width and height are right minus left and bottom minus top, so edges (10,20)-(50,80)
            // fill 40 by 60. Both fill calls need the device to be an ExtendedRenderDevice, or the
            // cast throws InvalidCastException.
            for (int x = 0; x < this.Data.Header.RectCount; ++x)
            {
                ((ExtendedRenderDevice)renderDevice).FillRectangle(this.Data.Rects[x].Left, this.Data.Rects[x].Top, this.Data.Rects[x].Right - this.Data.Rects[x].Left, this.Data.Rects[x].Bottom - this.Data.Rects[x].Top, col);
            }
        }
    }
}
