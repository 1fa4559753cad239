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
        /// Returns the picture as Windows metafile (WMF) bytes, converted from an enhanced metafile
        /// recorded against the screen device context.
        /// </summary>
        public static byte[] GetMetafileBytes(Image image)
        {
            Graphics aGraphics   = null;
            IntPtr hdc           = IntPtr.Zero;
            IntPtr img           = IntPtr.Zero;
            Metafile mf          = null;
            try
            {
                MemoryStream iStream = new MemoryStream();
                aGraphics            = CreateScreenGraphics();
                hdc                  = aGraphics.GetHdc();
                mf                   = new Metafile(iStream, hdc, EmfType.EmfOnly);
                Graphics g           = Graphics.FromImage(mf);
                g.DrawImageUnscaled(image, 0, 0);
                try
                {
                    g.Dispose();
                }
                catch(Exception)
                {
                    // noop
                }

                // The first call with a zero buffer only asks for the size needed; the second call
                // fills the buffer.
                uint size         = 0;
                IntPtr winMF      = mf.GetHenhmetafile();
                // Mapping mode 6 is passed unchanged to both calls, so the size and the data are
                // produced under the same mapping mode.
                size              = (uint)GetWinMetaFileBitsExtern(winMF, 0, IntPtr.Zero, 6, hdc);

                // A zero size means the conversion failed; uint can never be negative, so "<= 0"
                // only catches zero.
                if(size <= 0)
                    throw new SpreadBuilderException(ResourceStrings.GetString("ERRORCONVERTIMAGETOMETAFILE", "Error converting image to specialized metafile."));

                img          = Marshal.AllocHGlobal((int)size);
                IntPtr temp  = GlobalLockExtern(img);
                // The size is read again because the second call reports how many bytes it
                // actually wrote, and only that many are copied out.
                size         = (uint)GetWinMetaFileBitsExtern(winMF, size, temp, 6,hdc);
                byte[] data  = new byte[size];
                Marshal.Copy(temp, data, 0, (int)size);
                return data;
            }
            finally
            {
                // Cleanup runs in every case, including the early throw, and each handle is
                // checked because the failure may come before it was obtained.
                try
                {
                    if (hdc != IntPtr.Zero)
                        aGraphics.ReleaseHdc(hdc);

                    if (aGraphics != null)
                        aGraphics.Dispose();

                    if (img != IntPtr.Zero)
                    {
                        GlobalUnlockExtern(img);
                        Marshal.FreeHGlobal(img);
                    }

                    if (mf != null)
                        mf.Dispose();
                }
                catch (Exception)
                {
                    // noop
                }
            }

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
