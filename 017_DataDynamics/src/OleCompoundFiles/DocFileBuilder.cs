using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using Localizer;

namespace OleCompoundFiles
{
	/// <summary>
	/// Builds an OLE compound file entirely in memory; streams are created through the
	/// container, and GetDocFileBytes then returns the finished image and closes the builder.
	/// </summary>
	internal class DocFileBuilder : IDocFileContainer, IDisposable
    {

        private bool disposed;

        /// <summary>
        /// The streams created so far, by name; GetDocFileBytes lays them out as a compound file
        /// (managed, through OpenMcdf, since ole32 is not everywhere).
        /// </summary>
        private Dictionary<string, DocumentStream> streams = new Dictionary<string, DocumentStream>();

        /// <summary>
        /// <p>Initializes a new instance of the <see cref="DocFileBuilder"/> class.</p>
        /// </summary>
        public DocFileBuilder()
        {
            disposed = false;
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
                    streams.Clear();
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
            DocumentStream wbstream = new DocumentStream();
            lock (this)
            {
                streams.Add(streamName, wbstream);
            }
            return wbstream;
        }
        byte[] IDocFileContainer.GetDocFileBytes()
        {
            ThrowIfDisposed(disposed);
            byte[] writtenBytes;
            lock (this)
            {
                MemoryStream docFile = new MemoryStream();
                using (OpenMcdf.RootStorage root = OpenMcdf.RootStorage.Create(docFile, OpenMcdf.Version.V3, OpenMcdf.StorageModeFlags.LeaveOpen))
                {
                    foreach (KeyValuePair<string, DocumentStream> entry in streams)
                    {
                        byte[] data = entry.Value.ToArray();
                        using (OpenMcdf.CfbStream stream = root.CreateStream(entry.Key))
                            stream.Write(data, 0, data.Length);
                    }
                }
                writtenBytes = docFile.ToArray();
            }
            // Taking the bytes ends the builder's life; any later call fails through
            // ThrowIfDisposed.
            ReleaseResources();
            return writtenBytes;
        }
    }
}
