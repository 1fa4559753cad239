using System;
using System.Runtime.InteropServices;
using System.IO;
using Localizer;

namespace OleCompoundFiles
{
	/// <summary>
	/// Builds an OLE compound file entirely in global memory; streams are created through the
	/// container, and GetDocFileBytes then returns the finished image and closes the builder.
	/// </summary>
	internal class DocFileBuilder : IDocFileContainer, IDisposable
    {

        // We also want to keep a reference in this manager and make sure that
        // it doesn't go out of scope... otherwise it will be auto deleted as 
        // it is deletable on release
        private bool disposed;

        private IStorage storage;

        /// <summary>
        /// The ILockBytes is kept as long as the storage is in use: it was created
        /// delete-on-release, so dropping it would also free the memory the storage writes to.
        /// </summary>
        private object lockBytes;

        #region Externals

        [DllImport("ole32.dll", EntryPoint = "CreateILockBytesOnHGlobal")]
        private static extern void CreateILockBytesOnHGlobalExtern(IntPtr hGlobal,
            bool fDeleteOnRelease, [MarshalAs(UnmanagedType.IUnknown)] out object ppLkbyt);

        [DllImport("ole32.dll", EntryPoint = "StgCreateDocfileOnILockBytes")]
        private static extern void StgCreateDocfileOnILockBytesExtern([MarshalAs
                                                                          (UnmanagedType.IUnknown)] object plkbyt,
            StorageModes grfMode,
            uint reserved, out IStorage ppstgOpen);

        [DllImport("ole32.dll", EntryPoint = "GetHGlobalFromILockBytes")]
        private static extern void GetHGlobalFromILockBytesExtern(
            [MarshalAs(UnmanagedType.IUnknown)] object pLkbyt,
            out IntPtr phglobal);
        /// <summary>
        /// <p>Retrieves the size of the handle of memory identified by the specified global memory object handle.</p>
        /// </summary>
        /// <param name="hMem">
        /// <p>Handle of the global memory object. This handle is returned by either the <c>
        /// GlobalAlloc</c>
        ///  or <c>
        /// GlobalReAlloc</c>
        ///  function. </p>
        /// </param>
        /// <returns>
        /// <p>If the function succeeds, the return value is the size, in bytes, of the global memory 
        /// object. If the function fails, the return value is zero. To get extended error information, 
        /// call <c>
        /// GetLastError</c>
        /// .</p>
        /// </returns>
        /// <remarks>
        /// All memory allocated via 
        /// <c>
        /// GlobalAlloc</c>
        ///  will intentionally be allocated in at least byte sized 
        /// boundaries even if only a few bytes are requested and the 
        /// return value from 
        /// <c>
        /// GlobalSize</c>
        ///  may be larger than the number of bytes 
        /// requested.  The return value from 
        /// <c>
        /// GlobalSize</c>
        ///  can be larger than expected.
        /// </remarks>
        [DllImport("kernel32.dll", EntryPoint = "GlobalSize")]
        private static extern IntPtr GlobalSizeExtern(IntPtr hMem); 
        /// <summary>
        /// <p>Locks a global memory object and returns a pointer to the first byte of the object's
        /// memory block.</p>
        /// </summary>
        /// <param name="hMem">
        /// <p>Handle of the global memory object. This handle is returned by either the <c>
        /// GlobalAlloc</c>
        ///  or <c>
        /// GlobalReAlloc</c>
        ///  function. </p>
        /// </param>
        /// <returns>
        /// <p>If the function succeeds, the return value is a pointer to the first byte of the memory 
        /// block. If the function fails, the return value is NULL. To get extended error information,
        /// call <c>
        /// GetLastError</c>
        /// .</p>
        /// </returns>
        /// <remarks>
        /// <p>The pointer is valid as long as the memory block remains locked. The internal variable 
        /// associated with each allocated block has a lock count. This count is incremented by each call 
        /// to GlobalLock and decremented by each call to GlobalUnlock. Locking a block increments its 
        /// lock count, and unlocking the block decrements the lock count. A block is discarded only if 
        /// its lock count equals zero. </p>
        /// </remarks>
        [DllImport("kernel32.dll", EntryPoint = "GlobalLock")]
        private static extern IntPtr GlobalLockExtern(IntPtr hMem); 
        /// <summary>
        /// <p>Decrements the lock count associated with a memory object that was allocated with GMEM_MOVEABLE. This function is obsolete. New applications should use <c>
        /// VirtualLock</c>
        ///  instead.</p>
        /// </summary>
        /// <param name="hMem">
        /// <p>Handle of the global memory object. </p>
        /// </param>
        /// <returns>
        /// <p>If the memory object is still locked after decrementing the lock count, the return value 
        /// is nonzero. If the memory object is unlocked after decrementing the lock count, the return 
        /// value is zero and <c>
        /// GetLastError</c>
        ///  returns NO_ERROR. If the function fails, the return value is zero and <c>
        /// GetLastError</c>
        ///  returns a value other than NO_ERROR.</p>
        /// </returns>
        [DllImport("kernel32.dll", EntryPoint = "GlobalUnlock")]
        private static extern bool GlobalUnlockExtern(IntPtr hMem); 

        #endregion


        /// <summary>
        /// <p>Initializes a new instance of the <see cref="DocFileBuilder"/> class.</p>
        /// </summary>
        public DocFileBuilder()
        {
            // The same lock on this instance guards construction, stream creation, byte extraction
            // and release.
            lock (this)
            {
                disposed = false;
                storage = null;
                this.lockBytes = null;
                try
                {
                    // A zero handle asks OLE to allocate the global memory itself, and passing
                    // true frees it once the last reference goes away.
                    CreateILockBytesOnHGlobalExtern(IntPtr.Zero, true, out this.lockBytes);
                }
                catch (Exception ex)
                {
                    throw new COMException(ResourceStrings.GetString("CREATEILOCKBYTESONHGLOBALSFAILED", "CreateILockBytesOnHGlobal caused a failure in unmanaged code."),
                                           ex);
                }
                if (this.lockBytes == null)
                {
                    throw new NullReferenceException(
                        ResourceStrings.GetString("NULLILOCKBYTES", "The unmanaged lock bytes call returned a null ILockBytes."));
                }

                // DIRECT mode writes straight into the memory with no commit step, so
                // GetDocFileBytes can read the bytes without committing.
                StorageModes mode = StorageModes.CREATE | StorageModes.READWRITE | StorageModes.DIRECT | StorageModes.SHARE_EXCLUSIVE;

                try
                {
                    StgCreateDocfileOnILockBytesExtern(this.lockBytes, mode, 0, out this.storage);
                }
                catch (Exception ex)
                {
                    // Dropping the lock bytes on failure releases the freshly allocated memory,
                    // because it is delete-on-release.
                    this.lockBytes = null;
                    throw new COMException(ResourceStrings.GetString("STGCREATEDOCFILEONILOCKBYTESFAILED", "StgCreateDocfileOnILockBytes caused a failure in unmanaged code."),
                                           ex);
                }

                if (this.storage == null)
                {
                    this.lockBytes = null;
                    throw new NullReferenceException(ResourceStrings.GetString(
                                                         "NULLDOCFILE", "The unmanaged doc file creation call returned a null pointer."));
                }
            }
        }

        /// <summary>
        /// Static and given the flag as an argument, so every caller passes its current disposed
        /// state in explicitly.
        /// </summary>
        private static void ThrowIfDisposed(bool disposed)
        {
            if(disposed)
                throw new InvalidOperationException(ResourceStrings.GetString(
                                                        "OBJECTISDISPOSED", "The object has been disposed."));
        }

        /// <summary>
        /// Close the <see cref="IStorage"/> if it has not yet been closed.
        /// </summary>
        public void ReleaseResources()
        {
            // Safe to call more than once: the disposed flag makes every call after the first a
            // no-op, whether it comes from Close, Dispose or the finalizer.
            lock (this)
            {
                try
                {
                    if (disposed)
                    {
                        return;
                    }
                    disposed = true;
                    if (storage != null)
                    {
                        // Only the storage is released here; lockBytes stays with the instance
                        // until garbage collection frees it.
                        Marshal.ReleaseComObject(storage);
                    }
                    GC.SuppressFinalize(this);
                }
                catch (Exception)
                {
                    // noop
                }
            }
        }

        /// <summary>
        /// <p>Closes the <see cref="IStorage"/> and maintains ownership of it.</p>
        /// </summary>
        void IDocFileContainer.Close()
        {
            ReleaseResources();
        }

        void IDisposable.Dispose()
        {
            ReleaseResources();
        }

        /// <summary>
        /// <p>Closes the <see cref="IStorage"/> if it has not yet been closed.</p>
        /// </summary>
        ~DocFileBuilder()
        {
            ReleaseResources();
        }

        DocumentStream IDocFileContainer.CreateStream(string streamName)
        {
            ThrowIfDisposed(this.disposed);
            if (streamName == null)
            {
                throw new ArgumentNullException("streamName");
            }
            if (streamName == String.Empty)
            {
                throw new ArgumentException(ResourceStrings.GetString(
                                                "STREAMNAMECANNOTBEEMPTY", "streamName cannot be empty."));
            }
            UCOMIStream stream = null;
            DocumentStream wbstream;
            lock (this)
            {
                // SIMPLE mode is added for streams, which fits a single workbook stream written in
                // one pass.
                StorageModes smode = StorageModes.CREATE | StorageModes.READWRITE | StorageModes.SHARE_EXCLUSIVE | StorageModes.DIRECT | StorageModes.SIMPLE;
                try
                {
                    // The two zeros are the reserved arguments of CreateStream and must stay zero.
                    stream = storage.CreateStream(streamName, smode, 0, 0);
                }
                catch (Exception ex)
                {
                    stream = null;
                    throw new IOException(ResourceStrings.GetString("UNEXPECTEDERRORWORKBOOKSTREAM", "Unexpected error creating Workbook Stream."), ex);
                }
                if (stream == null)
                {
                    throw new NullReferenceException(
                        ResourceStrings.GetString(
                            "FAILEDTOCREATEWORKBOOKSTREAM", "Workbook stream could not be created."));
                }
                wbstream = new DocumentStream(stream);
            }
            return wbstream;
        }
        byte[] IDocFileContainer.GetDocFileBytes()
        {
            ThrowIfDisposed(disposed);
            byte[] writtenBytes = null;
            lock (this)
            {
                // The storage is released before the memory is read so that it finishes writing
                // everything into the ILockBytes; any stream still open after this point no longer
                // writes into the result.
                Marshal.ReleaseComObject(this.storage);
                IntPtr hGlobal = IntPtr.Zero;
                GetHGlobalFromILockBytesExtern(this.lockBytes, out hGlobal);
                // GlobalSize may round up past the data actually written, so the array can end in
                // padding bytes.
                IntPtr globalSize = GlobalSizeExtern(hGlobal);
                if(globalSize == IntPtr.Zero)
                    throw new COMException(ResourceStrings.GetString("GLOBALSIZEFAILED", "Couldn't obtain size of the memory stream."));
                // ToInt32 throws if the block is larger than int.MaxValue, which caps the size of
                // a workbook.
                int stgSize = globalSize.ToInt32();
                // With a zero size the method returns null rather than an empty array.
                if (stgSize > 0)
                {
                    try
                    {
                        IntPtr docFileMemory = GlobalLockExtern(hGlobal);
                        writtenBytes = new byte[stgSize];
                        Marshal.Copy(docFileMemory, writtenBytes, 0, stgSize);
                        GlobalUnlockExtern(hGlobal);
                    }
                    catch (Exception ex)
                    {
                        throw new IOException(ResourceStrings.GetString(
                                                  "ERRORUNMANAGEDBYTEMARSHALING", "An error occured performing unmanaged byte marshaling."), ex);
                    }
                }
            }
            // Taking the bytes ends the builder's life; any later call fails through
            // ThrowIfDisposed.
            ReleaseResources();
            return writtenBytes;
        }
    }
}
