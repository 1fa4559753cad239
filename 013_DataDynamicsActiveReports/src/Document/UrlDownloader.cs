using System;
using System.IO;
using System.Net;
using System.Threading;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// Defines the class that downloads the content located by URI,
    /// and fires the appropriate events during the download process.
    /// </summary>
    internal class UrlDownloader
    {
        #region Fields

        /// <summary>
        /// Each asynchronous read asks for at most 64 KB, the size of the reusable input buffer.
        /// </summary>
        private const int constChunkSize = 65536;

        private WebRequest mRequest = null;
        private WebResponse mResponse = null;
        private Stream mStream = null;
        /// <summary>
        /// Accumulates every chunk read; it is the stream passed to DataAvailable handlers.
        /// </summary>
        private MemoryStream mObuf = null;
        private byte[] mIbuf = new byte[constChunkSize];
        /// <summary>
        /// Signalled when the download finishes, fails or is cancelled; it is never reset, so after the
        /// first signal WaitForCompletion returns at once.
        /// </summary>
        private ManualResetEvent mDone = new ManualResetEvent(false);

        #endregion

		#region Methods
		#region Public

		#region StartDownload

		/// <summary>
		/// Downloads a content located by URI.
		/// </summary>
		/// <param name="uri"></param>
		/// <returns>
		/// true if download has been initiated successfully;
		/// otherwise, false.
		/// </returns>
		public bool StartDownload(string uri)
		{
			try
			{
				if (uri == null)
				{
					return false;
				}

				// A malformed string makes the Uri constructor throw UriFormatException, and an
				// unknown scheme makes WebRequest.Create throw NotSupportedException; the handler
				// below reports both as it does a WebException.
				Uri url = new Uri(uri);
				if (url == null)
				{
					return false;
				}

                // Starting again drops the previous request and closes any response it had, so
                // only one download is tracked at a time.
                if (this.mRequest != null)
                {
                    if (this.mResponse != null)
                    {
                        this.mResponse.Close();
                        this.mResponse = null;
                    }

                    this.mRequest = null;
                }

                this.mRequest = WebRequest.Create(url);
				if (this.mRequest == null)
				{
					return false;
				}

				// The response arrives on a thread-pool thread through ResponseCallback, so events
				// are raised off the calling thread.
				IAsyncResult result = this.mRequest.BeginGetResponse(new AsyncCallback(ResponseCallback), this);
				if (result == null)
				{
					return false;
				}
			}
            catch (Exception e) when (e is WebException || e is UriFormatException || e is NotSupportedException)
			{
                if (this.DownloadError != null)
                {
                    this.DownloadError(this, new UrlErrorEventArgs(e));
                }
				return false;
			}

			return true;
		}

		#endregion

		#region Cancel

		public void Cancel()
		{
            if (this.mRequest == null)
			{
				return;
			}

            // Abort makes any pending callback's End call fail; the event is set here so waiters
            // are released without waiting for that callback.
            this.mRequest.Abort();
            this.mDone.Set();
		}

		#endregion

		#region WaitForCompletion

		public bool WaitForCompletion()
		{
			// Blocks until the last chunk has been delivered, the download fails or Cancel is
			// called.
			return this.mDone.WaitOne();
		}

		#endregion

		#endregion // Public
		#region Private

		#region ResponseCallback

		private static void ResponseCallback(IAsyncResult result)
		{
			UrlDownloader state = (UrlDownloader)result.AsyncState;
			try
			{
				if (state != null)
				{
					// EndGetResponse throws WebException for HTTP errors, and that reaches the
					// DownloadError handler below.
					state.mResponse = state.mRequest.EndGetResponse(result);
					if (state.mResponse != null)
					{
						state.mStream = state.mResponse.GetResponseStream();
						if (state.mStream != null)
						{
							// The output buffer is created only once a response stream exists, so
							// it stays null if the request never gets that far.
							state.mObuf = new MemoryStream();
							state.mStream.BeginRead(state.mIbuf, 0, constChunkSize, new AsyncCallback(ReadCallback), state);
						}
					}
				}
			}
            catch (WebException e)
            {
                if (state.DownloadError != null)
                {
                    state.DownloadError(state, new UrlErrorEventArgs(e));
                }
                state.mDone.Set();
            }
		}

		#endregion

		#region ReadCallback

		private static void ReadCallback(IAsyncResult result)
		{
			UrlDownloader state = (UrlDownloader)result.AsyncState;

			try
			{
                int n = state.mStream.EndRead(result);
				if (n > 0)
				{
                    // The reader's position is saved and restored so that appending at the end
                    // does not move where a handler left off reading.
                    long position = state.mObuf.Position;
                    state.mObuf.Position = state.mObuf.Length;
                    state.mObuf.Write(state.mIbuf, 0, n);
                    state.mObuf.Position = position;

					if (state.DataAvailable != null)
					{
						// Handlers run while the next read has not yet been started, so a slow
						// handler delays the download.
						state.DataAvailable(state, new StreamEventArgs(state.mObuf, false));
					}
                    state.mStream.BeginRead(state.mIbuf, 0, constChunkSize, new AsyncCallback(ReadCallback), state);
				}
				else
				{
					// A zero-byte read means the end of the response; handlers get the full buffer
					// with Finished set to true.
					if (state.DataAvailable != null)
					{
						state.DataAvailable(state, new StreamEventArgs(state.mObuf, true));
					}

                    state.mStream.Close();
                    // The event is set before the fields are cleared, so a released waiter may
                    // still see them briefly non-null.
                    state.mDone.Set();
                    state.mResponse = null;
                    state.mStream = null;
                    state.mObuf = null;
				}
			}
            catch (WebException e)
            {
                if (state.DownloadError != null)
                {
                    state.DownloadError(state, new UrlErrorEventArgs(e));
                }
                state.mDone.Set();
            }
            catch (IOException e)
            {
                if (state.DownloadError != null)
                {
                    state.DownloadError(state, new UrlErrorEventArgs(e));
                }
                state.mDone.Set();
            }
		}

		#endregion
		#endregion
		#endregion

		#region Events

		#region DataAvailable

		public event ContentEventHandler DataAvailable;

		#endregion DataAvailable
		#region DownloadError

		public event UrlErrorEventHandler DownloadError;

		#endregion DownloadError

		#endregion
    }
}
