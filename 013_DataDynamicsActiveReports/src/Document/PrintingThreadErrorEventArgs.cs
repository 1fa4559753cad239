using System;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>Passed as an argument in PrintingError.
    /// </summary>
    public class PrintingThreadErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only, so handlers cannot replace it. A null
        /// argument is stored as is.
        /// </summary>
        private Exception exception;
        /// <summary>The exception thrown,
        /// </summary>
        public Exception Exception
        {
            get
            {
                return exception;
            }
        }

        /// <summary>ctor.
        /// </summary>
        public PrintingThreadErrorEventArgs(Exception exception)
        {
            this.exception = exception;
        }
    }
}
