using System;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Defines the event data class for <see cref="UrlErrorEventHandler"/> delegates.
	/// </summary>
	public class UrlErrorEventArgs : EventArgs 
	{
		#region Fields

		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		private Exception mException;

		#endregion

		/// <summary>
		/// Creates a default empty instance of this class.
		/// </summary>
        public UrlErrorEventArgs()
        { }

		/// <summary>
		/// Creates a instance of this class with error exception specified.
		/// </summary>
		/// <param name="e"></param>
        public UrlErrorEventArgs(Exception e)
        {
            // The exception is kept as given so handlers can inspect the underlying web failure.
            this.mException = e;
        }

		/// <summary>
		/// Gets error exception thrown.
		/// </summary>
        public Exception Exception
        {
            get { return this.mException; }
        }
    }
}
