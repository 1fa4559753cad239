/*
 * Reads a stretched device-independent bitmap record and draws it into a destination rectangle.
 * The constructor rebuilds a complete bitmap file in memory, made of a file header plus the
 * record's bitmap info and pixel bits, and loads it as an Image. Render scales the chosen source
 * area into the destination. When there is no image, it can paint a black or white rectangle
 * instead, depending on the raster op. The record owns the Image and frees it in Dispose.
 */
using System;
using System.IO;
using System.Drawing;
using DataDynamics.GDI;

namespace Codes
{
    internal class StretchDibBitsRecord : WmfRecord, IDisposable
    {
        BoundsRect bounds;
        int xDest;
        int yDest;
        int xSrc;
        int ySrc;
        int widthSrc;
        int heightSrc;
        int offsetBmi;
        int bmiSize;
        int offsetBits;
        int bitsSize;
        DibColorUsage usage;
        RasterOperation rasterOp;
        int widthDest;
        int heightDest;
        Image image;

        public StretchDibBitsRecord(BinaryReader reader, RecordType recordType, int recordSize)
            : base(recordType, recordSize)
        {
            if (recordType != RecordType.StretchDIBits)
                throw new ArgumentOutOfRangeException("recordType");

            this.bounds = BoundsRect.Read(reader);

            this.xDest = reader.ReadInt32(); //Xdest
            this.yDest = reader.ReadInt32(); //Ydest
            this.xSrc = reader.ReadInt32(); //XSrc
            this.ySrc = reader.ReadInt32(); //Ysrc

            this.widthSrc = reader.ReadInt32(); //WSrc
            this.heightSrc = reader.ReadInt32(); //HSrc

            this.offsetBmi = reader.ReadInt32(); //OffsetBMI
            this.bmiSize = reader.ReadInt32(); //nBMISize

            this.offsetBits = reader.ReadInt32(); //OffsetBits
            this.bitsSize = reader.ReadInt32(); //nBitsSize

            this.usage = (DibColorUsage)reader.ReadInt32(); //UsageColor
            this.rasterOp = (RasterOperation)reader.ReadUInt32(); //Raster Op

            this.widthDest = reader.ReadInt32();	//WDest
            this.heightDest = reader.ReadInt32();	//HDest

            // An image is built only when both the info block and the pixel bits are present.
            // Otherwise image stays null and Render takes the fill branch.
            if (this.bmiSize > 0 && this.bitsSize > 0)
            {
                // The sum is computed as a long, so two large sizes cannot wrap around and slip
                // past the record-size check.
                if (this.bmiSize > recordSize || this.bitsSize > recordSize || (long)this.bmiSize + this.bitsSize > recordSize)
                    throw new InvalidDataException("Bitmap data exceeds record size.");

                byte[] bmi = new byte[this.bmiSize];
                reader.Read(bmi, 0, bmi.Length);

                byte[] img = new byte[this.bitsSize];
                reader.Read(img, 0, img.Length);

                // The stream is sized for the whole file: for example, a 40-byte info block and
                // 1000 bytes of bits need CompressedImageWriter.SIZE + 1040 bytes.
                MemoryStream ms = new MemoryStream(CompressedImageWriter.SIZE + this.bmiSize + this.bitsSize);

                CompressedImageWriter bFH = new CompressedImageWriter();
                bFH.FileSize = CompressedImageWriter.SIZE + this.bmiSize + this.bitsSize;
                bFH.Offset = CompressedImageWriter.SIZE + this.bmiSize - 2;

                // The file header must be written before the info block and the bits, because the
                // decoder reads the file from the beginning.
                bFH.Save(ms);
                ms.Write(bmi, 0, bmi.Length);
                ms.Write(img, 0, img.Length);

                // The stream is rewound so that Image.FromStream starts at the file header.
                ms.Position = 0;

                this.image = Image.FromStream(ms);
            }
        }

        public override void Render(RenderDevice renderDevice)
        {
            if (this.image != null && this.bitsSize > 0 && this.bmiSize > 0)
            {
                // The source and destination rectangles can differ in size; DrawImage stretches
                // the source area to fit the destination.
                Rectangle destRect = new Rectangle(this.xDest, this.yDest, this.widthDest, this.heightDest);
                Rectangle srceRect = new Rectangle(this.xSrc, this.ySrc, this.widthSrc, this.heightSrc);

                renderDevice.DrawImage(this.image, destRect, srceRect);
            }
            else
            {
                //Convert any color fill to Black fill
                Brush fill = renderDevice.CurrentBrush;

				// Only BlackNess and WhiteNess paint anything without an image. Other raster ops
				// draw nothing.
				if( this.rasterOp == RasterOperation.BlackNess )
				{
					renderDevice.CurrentBrush = Brushes.Black;
					renderDevice.Rectangle(this.xDest, this.yDest, this.widthDest, this.heightDest);
				}
				else if( this.rasterOp == RasterOperation.WhiteNess )
				{
					renderDevice.CurrentBrush = Brushes.White;
					renderDevice.Rectangle(this.xDest, this.yDest, this.widthDest, this.heightDest);
				}
				// The brush saved above is put back, so the black or white fill does not remain
				// the current brush.
				renderDevice.CurrentBrush = fill;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the Image is disposed only on an explicit Dispose call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.image != null)
                    this.image.Dispose();
            }
        }

        ~StretchDibBitsRecord()
        {
            Dispose(false);
        }

        #endregion
    }
}
