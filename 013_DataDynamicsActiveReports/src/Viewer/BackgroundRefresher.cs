/*
 * Runs a refresh loop, meant for a worker thread, that redraws a report viewer and its toolbar
 * thumbnails at a fixed interval until told to stop. Each call to the viewer or toolbar goes
 * through BeginInvoke when the caller is off their thread, so the work is queued on the UI thread
 * without blocking the loop. Setting Running to false signals the wait handle, which wakes the
 * loop early; it then does one last layout and thumbnail update and drops its references.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Web.UI;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Real time render thread
	/// </summary>
	internal class BackgroundRefresher
	{
		private AutoResetEvent	    _waiter;
		private ReportViewerControl	_viewer;
		private	bool				_running = true;
		/// <summary>
		/// Wait in milliseconds per pass, settable through WaitTimeout; the loop reads it on each
		/// pass, so a new value applies from the next wait.
		/// </summary>
		private	int					_sleepTime = 83; //12 frames/sec

		internal delegate void UpdateViewerDelegate();
		internal delegate void FinishViewerDelegate();
		internal delegate void BeginUpdateDelegate();
		internal delegate void ContinueUpdateDelegate();

		public BackgroundRefresher(ReportViewerControl theViewer)
		{
			_viewer = theViewer;
			_waiter = new AutoResetEvent(false);
		}

		public void RunLoop()
		{
			try 
			{
				_viewer.RefreshViews();
				if (_viewer.Toolbar != null)
				{
					if(_viewer.Toolbar.InvokeRequired)
					{
						_viewer.Toolbar.BeginInvoke(new BeginUpdateDelegate(_viewer.Toolbar.UpdateViewDelegate));
					}
					else
						_viewer.Toolbar.UpdateViewDelegate();
				}

				while (_running)
				{
	
					try
					{
						// Layout is redone only when the viewer reports it needs it, but
						// thumbnails are refreshed on every pass.
						if (_viewer.NeedsRefresh)
						{
							if(_viewer.InvokeRequired)
							{
								_viewer.BeginInvoke(new UpdateViewerDelegate(_viewer.RefreshLayout));
							}
							else
								_viewer.RefreshLayout();

						}
						if (_viewer.Toolbar != null)
						{
							if(_viewer.Toolbar.InvokeRequired)
							{
								_viewer.Toolbar.BeginInvoke(new ContinueUpdateDelegate(_viewer.Toolbar.RefreshThumbnailDelegate));
							}
							else
								_viewer.Toolbar.RefreshThumbnailDelegate();
						}
						// Returns after _sleepTime milliseconds, or at once when the Running
						// setter signals the event.
						_waiter.WaitOne(_sleepTime, true);
					}
					catch(System.Security.SecurityException )
					{
						// Ends the loop but still lets the closing refresh below run.
						this._running = false;
					}

				}
				if (_viewer.NeedsRefresh)
				{
					if(_viewer.InvokeRequired)
					{
						_viewer.BeginInvoke(new UpdateViewerDelegate(_viewer.RefreshLayout));
					}
					else
						_viewer.RefreshLayout();
				}
				if (_viewer.Toolbar != null)
				{
					if(_viewer.Toolbar.InvokeRequired)
					{
						_viewer.Toolbar.BeginInvoke(new FinishViewerDelegate(_viewer.Toolbar.UpdateThumbnailDelegate));
					}
					else
						_viewer.Toolbar.UpdateThumbnailDelegate();
				}
				// After this the Running setter finds _waiter null and skips signalling.
				_viewer = null;
				_waiter = null;
			}
			catch (System.Security.SecurityException)
			{
				//in case we cannot access the rendering state of this object
			}
			catch (Exception )
			{
			}
		}

		public int WaitTimeout
		{
			set
			{
				this._sleepTime = value;
			}
		}

		public bool Running
		{
			get
			{
				return this._running;
			}
			set
			{
				this._running = value;
				if((!this._running) && (_waiter != null))
					_waiter.Set();
			}
		}
	}

	//Raised when Active pageNumber is changed in Viewer
	internal class PageChangedEventArgs : EventArgs
	{
		private DataDynamics.ActiveReports.Document.Page page;

		public PageChangedEventArgs()
		{
		}

		public PageChangedEventArgs(DataDynamics.ActiveReports.Document.Page page )
		{
            this.page = page;
		}

		public DataDynamics.ActiveReports.Document.Page Page
		{
			get{ return this.page; }
			set{ this.page = value; }
		}
	}
}
