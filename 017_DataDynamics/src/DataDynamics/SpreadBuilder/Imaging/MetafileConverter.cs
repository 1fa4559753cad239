using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;
using DataDynamics.SpreadBuilder;
using Localizer;
using System.IO;

namespace DataDynamics.SpreadBuilder.Imaging
{
	/// <summary>
	/// Converts images into metafiles.
	/// </summary>
	internal class MetafileConverter
	{

        #region Externals

        [DllImport("Gdi32.dll", EntryPoint = "GetWinMetaFileBits", SetLastError = true)]
        private static extern uint GetWinMetaFileBitsExtern(IntPtr hemf, uint cbBuffer, IntPtr lpBuffer, int fnMapMode, IntPtr hdcRef);

        [DllImport("kernel32.dll", EntryPoint = "GlobalLock", SetLastError = true)]
        private static extern IntPtr GlobalLockExtern(IntPtr hMem);

        [DllImport("kernel32.dll", EntryPoint = "GlobalUnlock", SetLastError = true)]
        private static extern bool GlobalUnlockExtern(IntPtr hMem);

        [DllImport("user32.dll", EntryPoint = "GetDC", SetLastError = true)]
        private static extern IntPtr GetDCExtern(IntPtr hWnd);

        #endregion

        

        /// <summary>
        /// Convert an image to a metafile.
        /// </summary>
        /// <param name="img">The <see cref="Image"/> to convert.</param>
        /// <param name="metafileType">One of <see cref="EmfType"/> constants.</param>
        /// <param name="aGraphics">A <see cref="Graphics"/> to use for the metafile creation.</param>
        /// <returns>A <see cref="MemoryStream"/> containing the converted image.</returns>
        public static MemoryStream CreateMetafileStream(Image img, EmfType metafileType,
            Graphics aGraphics)
        {
            // The stream is handed back open; the caller owns it and reads the EMF bytes that the
            // Metafile wrote into it.
            MemoryStream iStream = new MemoryStream();
            IntPtr hdc = aGraphics.GetHdc();
            Metafile mf = new Metafile(iStream, hdc,
                metafileType);
            // The device context only serves as the reference for resolution and units, so it is
            // released as soon as the metafile exists.
            aGraphics.ReleaseHdc(hdc);
            Graphics g = Graphics.FromImage(mf);
            g.DrawImageUnscaled(img, 0, 0);
            try
            {
                // Disposing the Graphics is what finishes recording into the metafile; it has to
                // happen before the Metafile is disposed or the stream holds an incomplete record.
                g.Dispose();
            }
            catch (Exception)
            {
                // noop
            }

            // Disposing the Metafile flushes the remaining EMF data into iStream, so the stream is
            // only complete after this call.
            mf.Dispose();
            return iStream;
        }

        /// <summary>
        /// Returns the picture as Windows metafile (WMF) bytes: a metafile whose one drawing
        /// record stretches the picture, as a 24-bit device independent bitmap, over its own size.
        /// Written here rather than converted by gdi32, which is not available everywhere.
        /// </summary>
        public static byte[] GetMetafileBytes(Image image)
        {
            byte[] dib;
            using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
            using (MemoryStream bmp = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                bitmap.Save(bmp, ImageFormat.Bmp);
                // The bitmap without its 14-byte file header, padded to whole 16-bit words.
                dib = new byte[(bmp.Length - 14 + 1) & ~1];
                Array.Copy(bmp.GetBuffer(), 14, dib, 0, bmp.Length - 14);
            }
            int stretchWords = 14 + dib.Length / 2;
            MemoryStream wmf = new MemoryStream();
            BinaryWriter w = new BinaryWriter(wmf);
            w.Write((ushort)1); w.Write((ushort)9); w.Write((ushort)0x0300);	// in memory, 9-word header
            w.Write((uint)(9 + 5 + 5 + stretchWords + 3));						// size in words
            w.Write((ushort)0); w.Write((uint)stretchWords); w.Write((ushort)0);	// objects, largest record
            w.Write((uint)5); w.Write((ushort)0x020B); w.Write((short)0); w.Write((short)0);	// SETWINDOWORG
            w.Write((uint)5); w.Write((ushort)0x020C); w.Write((short)image.Height); w.Write((short)image.Width);	// SETWINDOWEXT
            w.Write((uint)stretchWords); w.Write((ushort)0x0F43);				// STRETCHDIB
            w.Write((uint)0x00CC0020); w.Write((ushort)0);						// copy the source, RGB colours
            w.Write((short)image.Height); w.Write((short)image.Width); w.Write((short)0); w.Write((short)0);
            w.Write((short)image.Height); w.Write((short)image.Width); w.Write((short)0); w.Write((short)0);
            w.Write(dib);
            w.Write((uint)3); w.Write((ushort)0);								// EOF
            return wmf.ToArray();
        }

        /// <summary>
        /// Convert an image to a metafile.
        /// </summary>
        /// <param name="img">The <see cref="Image"/> to convert.</param>
        /// <param name="metafileType">One of <see cref="EmfType"/> constants.</param>
        /// <returns>A <see cref="MemoryStream"/> containing the converted image.</returns>
        public static MemoryStream ConvertToStream(Image img, EmfType metafileType)
        {
            // A screen Graphics gives the metafile its reference device; it is disposed only after
            // the stream has been fully written.
            Graphics g= CreateScreenGraphics();
            MemoryStream iStream = CreateMetafileStream(img, metafileType, g);
            g.Dispose();
            return iStream;
        }

        /// <summary>
        /// Convert an image to a metafile and writes it to a file.
        /// </summary>
        /// <param name="img">The <see cref="Image"/> to convert.</param>
        /// <param name="sFileName">The file name to write the metafile to.</param>
        /// <param name="metafileType">One of <see cref="EmfType"/> constants.</param>
        public static void SaveAsMetafile(Image img, string sFileName,
            EmfType metafileType)
        {
            Graphics g = CreateScreenGraphics();
            IntPtr hdc = g.GetHdc();
            // Here the Metafile writes straight to the named file, so the file is complete only
            // once mf has been disposed.
            Metafile mf = new Metafile(sFileName, hdc,
                metafileType);
             g.ReleaseHdc(hdc);
            //create a Graphics object from the Metafile, draw the image,
            //then clean up
            g = Graphics.FromImage(mf);
            g.DrawImageUnscaled(img, 0, 0);
            g.Dispose();
            mf.Dispose();
        }

        /// <summary>
        /// Graphics for a null window handle draws on the whole screen, which serves as the default
        /// reference device.
        /// </summary>
        public static Graphics CreateScreenGraphics()
        {
            Graphics aGraphics;
            aGraphics = Graphics.FromHwnd(IntPtr.Zero);
            return aGraphics;
        }
	}
}
