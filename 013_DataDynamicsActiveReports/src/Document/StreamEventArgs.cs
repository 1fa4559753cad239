using System;
using System.IO;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// Defines the event data class for <see cref="ContentEventHandler"/> delegates.
    /// </summary>
    internal class StreamEventArgs : EventArgs
    {
		#region Fields

		/// <summary>
		/// Holds the growing download buffer, which is shared across events rather than copied for
		/// each one.
		/// </summary>
		private Stream mStream;
		private bool mFinished;

		#endregion

		/// <summary>
		/// Creates a default empty instance of this class.
		/// </summary>
        public StreamEventArgs() { }

		/// <summary>
		/// Creates a new instance of <see cref="StreamEventArgs"/> class with specified arguments.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="finished"></param>
        public StreamEventArgs(Stream stream, bool finished)
        {
            // The stream is handed over as is, so readers see the same buffer that later chunks
            // are appended to.
            this.mStream = stream;
            // True only on the last event of a download, once the source has returned no more
            // bytes.
            this.mFinished = finished;
        }

		/// <summary>
		/// Gets a <see cref="Stream"/> object to read the requested data from.
		/// </summary>
        public Stream Stream
        {
            get { return this.mStream; }
        }

		/// <summary>
		/// Gets a value indicating whether the stream available to read contains all of the requested data.
		/// </summary>
        public bool Finished
        {
            get { return this.mFinished; }
        }
    }
}
