/*
 * Runs each FieldLoader's LoadFields on a new thread and remembers only the latest loader, so a
 * later Start or a Dispose can cancel it. Cancelling only sets the loader's IsCancelled flag. The
 * thread is neither stored nor joined, and it keeps running until LoadFields checks that flag.
 */
using System;
using System.Threading;

namespace DataDynamics.ActiveReports.Design
{
    /// <summary>
    /// Runs a FieldLoader on a background thread.
    /// </summary>
    internal class FieldLoadRunner : IDisposable
    {
        public FieldLoadRunner()
        {
        }

        FieldLoader m_Thread = null;

        bool m_Disposed = false;

        public void Start(FieldLoader thread)
        {
            if (this.m_Thread != null)
            {
                // The replaced loader is only flagged, not awaited. Its thread finishes on its own
                // and skips ResultReady if the flag was set before its final check.
                Cancel();

                this.m_Thread = null;
            }

            this.m_Thread = thread;

            Thread thr = new Thread(new ThreadStart(thread.LoadFields));
            thr.Start();
        }

        public void Cancel()
        {
            if (this.m_Thread != null)
            {
                this.m_Thread.IsCancelled = true;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!m_Disposed)
                {
                    if (this.m_Thread != null)
                    {
                        Cancel();

                        this.m_Thread.Dispose();

                        this.m_Thread = null;
                    }
                }
                m_Disposed = true;
            }
        }

        #endregion

        ~FieldLoadRunner()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }
    }
}
