/*
 * Exposes a .NET Stream through the COM stream interface so native code can read, write, seek and
 * resize it. DocumentStream hands one wrapping a MemoryStream to the document's Save call. Clone,
 * commit, copy, locking and revert do nothing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace DataDynamics.ActiveReports.WebBrowser
{
	/// <summary>
	/// Creates an object that manages a stream, managing memory.
	/// </summary>
	/// <remarks>Not intended for use outside of .NET.</remarks>
	internal class StreamAdapter : UCOMIStream
	{
		private Stream m_stream;
		public StreamAdapter(Stream stream)
		{
			m_stream = stream;
		}
		void UCOMIStream.Clone(out UCOMIStream ppstm)
		{
			ppstm = null;
		}
		public void Commit(int grfCommitFlags)
		{
		}
		public void CopyTo(UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
		{
		}
		public void LockRegion(long libOffset, long cb, int dwLockType)
		{
		}
		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			// The count read may be below cb at the stream's end; it is reported only when the
			// caller supplied a pointer.
			int read = m_stream.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt32(pcbRead, read);
		}
		public void Revert()
		{
		}
		void UCOMIStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
		{
			// The origin number is cast directly, so 0, 1 and 2 become Begin, Current and End.
			m_stream.Seek(dlibMove, (SeekOrigin) dwOrigin);
		}
		public void SetSize(long libNewSize)
		{
			m_stream.SetLength(libNewSize);
		}
		public void Stat(out STATSTG pstatstg, int grfStatFlag)
		{
			pstatstg = new STATSTG();
		}
		public void UnlockRegion(long libOffset, long cb, int dwLockType)
		{
		}
		public void Write(byte[] pv, int cb, IntPtr pcbWritten)
		{
			m_stream.Write(pv, 0, cb);
		}
	}
}
