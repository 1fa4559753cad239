/*
 * Holds a report's pages and bookmarks and moves them between memory, files, streams and URLs, and
 * searches and prints those pages. All loads pass through BeginLoading, which clears both
 * collections and raises InProgressChanged, and end in EndLoading, which raises LoadCompleted. A
 * URL load runs incrementally through the m_Load state machine as downloaded chunks arrive. Text
 * search keeps its position in the find fields between calls. Printing keeps its position in the
 * print fields across PrintPage callbacks, either on a background thread or on the caller's
 * thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Serialization stores the whole document as one byte array under the key "Content", written
	/// by Save in ARNet format and read back by Load.
	/// </summary>
	[Serializable]
	public class Document : ISerializable, IDisposable
	{
		#region Static
		/// <summary>
		/// Used only by m_PrintPage to read two capability values from the printer's device
		/// context.
		/// </summary>
		[DllImport("Gdi32.dll")]
		[System.Security.SuppressUnmanagedCodeSecurity]
		internal extern static int GetDeviceCaps(IntPtr hDC, int nIndex);
		#endregion

		/// <summary>
		/// Passed to Page.m_Cache and to the file-based ARNet saves; the stream-based saves pass 3
		/// instead.
		/// </summary>
		internal const short SaveCacheMode = 5;

		#region Constructor

		public Document()
		{
			// EndLoading reads DumpAfterLoad and DumpFileName from this object after every load.
			this.m_LoadData = new LoadData();
			this.m_LoadData.Initialize();
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected Document(SerializationInfo info, StreamingContext context)
		{
			// This constructor does not run the public one, so m_LoadData stays null here;
			// EndLoading checks for that before dumping.
			byte[] t = (byte[])info.GetValue("Content", typeof(byte[]));
			System.IO.MemoryStream ms = new System.IO.MemoryStream(t);
			this.Load(ms);
		}

		/// <summary>
		/// Serialization method for ISerializable.
		/// </summary>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context)
		{
			MemoryStream fs = new MemoryStream();
			Save( fs, RdfFormat.ARNet);
			
			// GetBuffer returns the stream's internal array, whose length is its capacity and can
			// exceed the bytes Save wrote.
			info.AddValue("Content", fs.GetBuffer());
		}

		#endregion

		#region Dispose

		~Document()
		{
			// The finalizer path leaves the collections undisposed and only asks the pages to
			// release their cache.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// When disposing is true, pages and bookmarks are disposed and set to null, so the
		/// ReleaseCache call below only reaches pages on the finalizer path. m_fDisposed is set
		/// only in the disposing branch.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if (m_fDisposed == false)
			{
				if (disposing)
				{
					if (m_Pages != null)
					{
						m_Pages.Dispose();
						m_Pages = null;
					}
					if (m_Bookmarks != null)
					{
						m_Bookmarks.Dispose();
						m_Bookmarks = null;
					}
					m_FindOptions = null;
					m_fDisposed = true;
				}
				if (m_Pages != null)
					m_Pages.ReleaseCache();
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Document.Contents property gets and sets the entire document in a byte array.
		/// </summary>
		[Browsable(false)]
		public byte[] Content
		{
			// Every read serializes the full document again into a fresh MemoryStream in ARNet
			// format with cache mode 3.
			get
			{
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				Save(ms, RdfFormat.ARNet);

				byte[] t = ms.GetBuffer();
				ms.Close();
				ms = null;

				return t;
			}
			set
			{
				System.IO.MemoryStream ms = new System.IO.MemoryStream(value);
				// Load runs BeginLoading first, so assigning this property replaces every existing
				// page and bookmark.
				Load(ms);
				ms.Close();
				ms = null;
			}
		}

		[Browsable(false), XmlIgnore()]
		public bool CacheToDisk
		{
			get
			{
				return this.m_fCacheToDisk;
			}
			set
			{
				// Assigning the current value does nothing; only a real change walks the pages.
				if ( this.m_fCacheToDisk != value )
				{
					this.m_fCacheToDisk = value;
					if ( this.m_fCacheToDisk )
					{
						// Turning caching on hands each page to PagesCollection.CachePage in index
						// order.
						int PageCount = this.Pages.Count;

						for( int i = 0; i < PageCount; i++ )
						{
							Page p = (Page)this.m_Pages[ i ];

							this.m_Pages.CachePage( p );
						}
					}
					else
					{
						int PageCount = this.Pages.Count;

						for( int i = 0; i < PageCount; i++ )
						{
							Page p = (Page)this.m_Pages[ i ];

							// Turning caching off makes each page run m_Cache with SaveCacheMode,
							// then drops the collection's cache as a whole.
							p.m_Cache( SaveCacheMode );
						}
						
						this.Pages.ReleaseCache();
					}
				}
			}
		}

		/// <summary>
		/// Document.Bookmarks property gets the collection of bookmarks within the document.
		/// </summary>
		/// <remarks>The Document.Bookmarks property gets the collection object containing the bookmarks within the document.</remarks>
		[Browsable(false), ReadOnly(false), XmlIgnore, Description("Gets a reference to the document's bookmarks.")]
		public BookmarksCollection Bookmarks
		{
			get
			{
				// Created on first access and pointed back at this document.
				if ( this.m_Bookmarks == null )
				{
					this.m_Bookmarks = new BookmarksCollection();

					if ( this.m_Bookmarks != null )
						this.m_Bookmarks.Document = this;
				}

				// A dirty collection is rebuilt before it is returned, so callers always get
				// current entries.
				if ( this.m_Bookmarks.Dirty )
					this.m_Bookmarks.Rebuild();

				return this.m_Bookmarks;
			}
		}

		/// <summary>
		/// Document.Pages property gets the collection of document pages.
		/// </summary>
		/// <remarks>The Document.Pages property gets the collection object containing the document pages.</remarks>
		[Browsable(false), Category("Data"), XmlIgnore]
		public PagesCollection Pages
		{
			get
			{
				// Created lazily. Code that reads m_Pages directly sees null until something has
				// touched this property or loaded a document.
				if (m_Pages == null)
				{
					m_Pages = new PagesCollection();
					m_Pages.Document = this;
				}
				return m_Pages;
			}
		}

		/// <summary>
		/// Document.Name property gets or sets the document name.
		/// </summary>
		/// <remarks>The Document.Name property gets/sets the name of the document.</remarks>
		[Category("Data"), XmlIgnore]
		public string Name
		{
			get
			{
				return this.m_strName;
			}
			set
			{
				this.m_strName = value;
			}
		}

		[Category("Data"), XmlIgnore]
		public string Password
		{
			get
			{
				return this.m_strPassword;
			}
			set
			{
				this.m_strPassword = value;
			}
		}

		[Category("Printing"), XmlIgnore]
		public Printer Printer
		{
			get
			{
				if (m_Printer == null)
					m_Printer = new Printer();
				return m_Printer;
			}
		}

		/// <summary>
		/// Replaces the printer with a new one and keeps only its printer name.
		/// </summary>
		public void ResetPrinter()
		{
			string pname = m_Printer != null ? m_Printer.PrinterName : null;
			if (m_Printer != null)
			{
				// Clearing SavedSettings first means the next Print does not copy the old dialog
				// choices back onto the new printer.
				m_Printer.SavedSettings = null;
				m_Printer.Dispose();
			}
			m_Printer = new Printer();
			if (pname != null)
				m_Printer.PrinterName = pname;
		}

		[DefaultValue(null), XmlIgnore, Category("Data")]
		public string LoadUrl
		{
			get
			{
				return this.m_strLoadUrl;
			}
			set
			{
				try
				{
					// The URL is stored before the permission demand, so it keeps its new value
					// even when the demand throws.
					this.m_strLoadUrl = value;

					// Enough permission to download the rdf from the specified host.
					WebPermission webPermission = new WebPermission(PermissionState.None);
					// Connect and accept rights are demanded for this exact URL; a
					// SecurityException leaves no downloader started.
					webPermission.AddPermission(NetworkAccess.Connect, m_strLoadUrl);
					webPermission.AddPermission(NetworkAccess.Accept, m_strLoadUrl);
					webPermission.Demand();
					this.m_downloader = new BackgroundDownloader();
					this.m_downloader.DataAvailable += new DataAvailableEventHandler(m_DataAvailable);
					this.m_downloader.DownloadError += new UrlErrorEventHandler(d_DownloadError);
					// DownloaderStart makes the first chunk delivered to m_Load clear the document
					// and open a reader on the download stream.
					AsynchronousLoadState = ActiveReports.Document.AsynchronousLoadState.DownloaderStart;
					this.m_downloader.Download(m_strLoadUrl);
				}
				catch (SecurityException se)
				{
					throw se;
				}
			}
		}
		[Category("Behavior"), XmlIgnore, DefaultValue(false)]
		public bool InProgress
		{
			get { return this.m_fInProgress; }
			// Setting true runs BeginLoading, which empties pages and bookmarks; setting false
			// runs EndLoading, which raises LoadCompleted. Setting the current value does nothing.
			set
			{
				if (this.m_fInProgress != value)
				{
					if (value)
					{
						this.BeginLoading();
					}
					else
					{
						this.EndLoading();
					}
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns true only when a match was found. If the search hits either end of the document,
		/// it returns false, and currentIndex then holds the page where the search stopped. The
		/// stored options are passed in, so m_StartFind never detects a change of direction through
		/// this overload.
		/// </summary>
		public bool Find( string searchString, ref int currentIndex )
		{
			float currentOffset = 0;
			FindStates fs = m_StartFind( searchString, m_FindOptions, ref currentIndex, ref currentOffset );

			if ( fs != FindStates.Found )
				return false;

			return true;
		}

		internal bool Find( string searchString, FindOptions options, ref int currentIndex )
		{
			float currentOffset = 0;
			FindStates fs = m_StartFind( searchString, options, ref currentIndex, ref currentOffset );

			if ( fs != FindStates.Found )
				return false;

			return true;
		}

		/// <summary> 
		/// ClearFindTextSelection resets the search selection in the page of the last search.
		/// </summary>		
		public void ClearFindTextSelection()
		{
			// m_FindIndex becomes -1, which can never equal a caller's page index, so the next
			// m_StartFind starts fresh from the page the caller gives.
			if ( -1 != this.m_FindIndex )
			{
				if ( this.m_Pages.Count > 0 )
				{
					Page p = (Page)this.m_Pages[this.m_FindIndex];
					p.ClearFindSelection();
				}

				this.m_FindIndex = -1;
			}
		}

		/// <summary>
		/// Searches page by page from m_FindIndex and keeps m_FindString, m_FindIndex, m_FindState
		/// and m_FindOptions between calls. If there is no previous search string, or the caller's
		/// page differs from m_FindIndex, the search begins on the caller's page. Otherwise it
		/// continues the previous search and uses m_FindState to wrap around. Example, 3 pages,
		/// forward: a miss on page 2 sets EndOfDocument with index 2. The next call with index 2
		/// moves to page 0 and resets that page before scanning.
		/// </summary>
		internal FindStates m_StartFind( string searchString, FindOptions options, ref int currentIndex, ref float currentOffset )
		{
			bool reverse = false;

			// Check Options
			if ( this.m_FindOptions.Reverse != options.Reverse )
			{
				this.m_FindOptions.Reverse = options.Reverse;
				reverse = true;			
			}

			this.m_FindOptions.MatchWholeWord = options.MatchWholeWord;
			this.m_FindOptions.MatchCase = options.MatchCase;

			Page p;

			if ( null == this.m_FindString )
			{
				this.m_FindIndex = currentIndex;
				this.m_FindStart = currentIndex;
				this.m_FindString = searchString;
			}
			else
			{
				if ( this.m_FindString != searchString )
				{
					this.m_FindString = searchString;
				}

				if ( this.m_FindIndex != currentIndex )
				{
					this.m_FindIndex = currentIndex;
					this.m_FindStart = currentIndex;
					this.m_FindString = searchString;
				}
				else
				{
					// Check reverse
					if ( reverse )
					{
						// After a change of direction, the page's own item cursor is stepped by
						// one the other way so the search goes back over the current match.
						p = this.Pages[this.m_FindIndex];

						if ( !this.m_FindOptions.Reverse )
							p.SearchCanvasItemsIndex -= 1;
						else
							p.SearchCanvasItemsIndex += 1;
					}

					switch( this.m_FindState )
					{
						case FindStates.StartOfDocument:
						{
							// When a reverse search starts from the start state, it jumps to the
							// last page and begins from the page's end.
							if ( this.m_FindOptions.Reverse )
								this.m_FindIndex = this.Pages.Count - 1;

							p = this.Pages[this.m_FindIndex];
							p.ResetSearch( this.m_FindOptions.Reverse );
							break; 
						}
						case FindStates.EndOfDocument:
						{
							// After the end was reached, the state becomes StartOfDocument. A
							// forward search wraps to page 0, while a reverse search stays on the
							// current page.
							this.m_FindState = FindStates.StartOfDocument;

							if ( !this.m_FindOptions.Reverse )
								this.m_FindIndex = 0;

							p = this.Pages[ m_FindIndex ];
							p.ResetSearch( this.m_FindOptions.Reverse );
							break;
						}
					}
				}
			}

			bool f = false;
			int PageCount = this.Pages.Count;

			// A forward search runs while the index is below the page count; a reverse search runs
			// while it is at least 0.
			while ( !this.m_FindOptions.Reverse ? ( this.m_FindIndex < PageCount ) : ( this.m_FindIndex > -1 ) )
			{
				p = this.Pages[this.m_FindIndex];
				
				// FindText continues from the page's internal search position and reports the
				// match position through currentOffset.
				f = p.FindText( this.m_FindString, this.m_FindOptions.MatchWholeWord, this.m_FindOptions.MatchCase, this.m_FindOptions.Reverse, ref currentOffset );

				if ( f )
				{
					this.m_FindState = FindStates.Found;
					currentIndex = this.m_FindIndex;
					return m_FindState;
				}

				if ( !this.m_FindOptions.Reverse )
				{
					this.m_FindIndex += 1;

					// Running past the last page clamps the index to the last page and reports
					// EndOfDocument, which the next call uses to wrap around.
					if ( this.m_FindIndex >= PageCount ) // End of document
					{
						this.m_FindIndex = PageCount - 1;
						this.m_FindState = FindStates.EndOfDocument;
						currentIndex = m_FindIndex;
						return m_FindState;
					}
					else
					{
						p = this.Pages[this.m_FindIndex];
						p.ResetSearch( this.m_FindOptions.Reverse );
					}
				}
				else // Reverse
				{
					this.m_FindIndex -= 1;

					// Running past the first page clamps the index to 0 and reports
					// StartOfDocument.
					if ( this.m_FindIndex < 0 )
					{
						this.m_FindIndex = 0;
						this.m_FindState = FindStates.StartOfDocument;
						currentIndex = m_FindIndex;
						return m_FindState;
					}
					else
					{
						p = this.Pages[this.m_FindIndex];
						p.ResetSearch( this.m_FindOptions.Reverse );
					}
				}
			}
			// Reached only when the loop never runs, for example with no pages, so the state from
			// the previous call is returned.
			return m_FindState;
		}

		/// <summary>
		/// Runs on the background printing thread. Any exception, including the empty-document one
		/// below, goes to PrintingThreadErrorEvent and is not rethrown.
		/// </summary>
		internal void PrintThreadProc()
		{
			try
			{
				int PageCount = this.Pages.Count;

				if (PageCount < 1)
				{
					throw new ApplicationException(DocumentResources.Strings.GetString("NoPagesToPrint", "There are no pages in the pages collection."));
				}

				if ( null == m_Printer )
					return;

				// -1 tells the first m_PrintQuery or m_PrintPage call to work out the starting
				// page from the printer settings.
				m_PrintIndex = -1;

				try
				{
					try
					{
						// Handlers are attached only for this print and detached in finally, so
						// repeated prints never stack them.
						m_Printer.PrintPage += new PrintPageEventHandler(m_PrintPage);
						try
						{
							m_Printer.QueryPageSettings += new QueryPageSettingsEventHandler(m_PrintQuery);
							m_Printer.Print();
						}
						finally
						{
							m_Printer.QueryPageSettings -= new QueryPageSettingsEventHandler(m_PrintQuery);
						}
					}
					catch (SecurityException)
					{
						// A SecurityException is swallowed when the printer name is empty and
						// rethrown otherwise.
						if (m_Printer.PrinterName.Length != 0)
							throw;
					}
				}
				finally
				{
					m_Printer.PrintPage -= new PrintPageEventHandler(m_PrintPage);
				}
			}
			catch (Exception e)
			{
				if (this.PrintingThreadErrorEvent != null)
					this.PrintingThreadErrorEvent(this, new PrintingThreadErrorEventArgs(e));
			}
		}

		public void Print()
		{
			Print(true, true, true);
		}

		public void Print(bool showPrintDialog, bool showPrintProgressDialog)
		{
			Print(showPrintDialog, showPrintProgressDialog, true);
		}

		/// <summary>
		/// Prepares the printer, optionally shows the print dialog, then prints on a new background
		/// thread or synchronously. On the synchronous path, exceptions reach the caller; on the
		/// threaded path, they reach PrintingThreadErrorEvent.
		/// </summary>
		public void Print(bool showPrintDialog, bool showPrintProgressDialog, bool usePrintingThread)
		{
			if (m_Printer == null)
			{
				try
				{
					m_Printer = new Printer();
				}
				catch (SecurityException)
				{
					// If a printer cannot be created for security reasons, printing silently does
					// nothing.
					return;
				}
			}


			// Invalid settings on a non-virtual printer lead to a retry with a fresh default
			// printer when a dialog may be shown, and otherwise to InvalidPrinterException.
			if (!m_Printer.PrinterSettings.IsValid && !m_Printer.IsVirtual)
			{
				if (showPrintDialog)
				{
					m_Printer = new Printer();

					if (!m_Printer.PrinterSettings.IsValid)
					{
						MessageBox.Show(DocumentResources.Strings.GetString("ErrorInvalidPrinterSettings", "The printer settings are not valid"), DocumentResources.Strings.GetString("DocumentMessageBoxCaption", "Report Viewer"));
						return;
					}
				}
				else
				{
					throw new InvalidPrinterException(m_Printer.PrinterSettings);
				}
			}

			m_Printer.DocumentName = this.m_strName;

			int PageCount = Pages.Count;

			// The range is clamped to the document: with 10 pages, FromPage 0 becomes 1 and ToPage
			// 15 becomes 10.
			if (m_Printer.PrinterSettings.FromPage == 0 || m_Printer.PrinterSettings.FromPage > PageCount)
				m_Printer.PrinterSettings.FromPage = 1;
			if (m_Printer.PrinterSettings.ToPage == 0 || m_Printer.PrinterSettings.ToPage > PageCount)
				m_Printer.PrinterSettings.ToPage = PageCount;

			m_Printer.PrinterSettings.MinimumPage = 1;
			m_Printer.PrinterSettings.MaximumPage = Pages.Count;

			if (showPrintDialog)
			{
				try
				{
					if (PageCount < 1)
					{
						// This check sits inside the try but is not a SecurityException, so it
						// propagates straight to the caller.
						throw new ApplicationException("The pages collection is empty");
					}

					PrintingPermission pp = new PrintingPermission(PrintingPermissionLevel.SafePrinting);
					pp.Demand();
					
					UIPermission ui = new UIPermission(UIPermissionWindow.SafeTopLevelWindows);
					ui.Demand();

                    Cursor.Current = Cursors.WaitCursor;

					if (null == m_PrintDialog)
					{
						m_PrintDialog = new PrintDialog();
                   }

					m_PrintDialog.Reset();

					if (null != m_Printer.SavedSettings)
					{
						m_Printer.PrinterSettings = m_Printer.SavedSettings;
					}

					m_PrintDialog.Document = m_Printer;

					// The dialog starts on SomePages whenever the stored range is anything other
					// than exactly 1 to the page count.
					if (this.m_fIsPageRangeSubSetted(PageCount))
					{
						m_PrintDialog.PrinterSettings.PrintRange = PrintRange.SomePages;
					}
					else
					{
						m_PrintDialog.PrinterSettings.PrintRange = PrintRange.AllPages;
					}

					m_PrintDialog.AllowPrintToFile = true;
					m_PrintDialog.AllowSelection = false;
					m_PrintDialog.AllowSomePages = true;
					m_PrintDialog.ShowNetwork = true;
					m_PrintDialog.PrintToFile = m_Printer.PrinterSettings.PrintToFile;

					m_PrintDialog.PrinterSettings.MinimumPage = 1;
					m_PrintDialog.PrinterSettings.MaximumPage = PageCount;

					// Cancelling the dialog restores the cursor and prints nothing.
					if (m_PrintDialog.ShowDialog() != DialogResult.OK)
					{
						Cursor.Current = Cursors.Default;

						return;
					}

					m_Printer.PrinterSettings = m_PrintDialog.PrinterSettings;
					// A copy of the settings chosen in the dialog is kept so that later prints
					// without a dialog reuse them.
					m_Printer.SavedSettings = m_Printer.PrinterSettings.Clone() as System.Drawing.Printing.PrinterSettings;

					Cursor.Current = Cursors.Default;
				}
				catch (SecurityException se)
				{
					throw se;
				}
			}
			else
			{
				if (null != m_Printer.SavedSettings)
				{
					// Without a dialog, the settings chosen in an earlier dialog are reapplied.
					m_Printer.PrinterSettings = m_Printer.SavedSettings;
				}
			}

			if (showPrintProgressDialog == false)
			{
				// Replacing the print controller suppresses the standard progress dialog.
				m_Printer.PrintController = new ActiveReportPrintController();
			}

			if (usePrintingThread)
			{
				this.m_PrintingThread = new Thread(new ThreadStart(PrintThreadProc));

				if (this.m_PrintingThread != null)
				{
					// As a background thread, it does not keep the process alive after the
					// foreground threads end.
					this.m_PrintingThread.IsBackground = true;
					this.m_PrintingThread.Start();
				}
			}
			else
			{
				try
				{
					this.m_PrintIndex = -1;
					m_Printer.PrintPage += new PrintPageEventHandler(m_PrintPage);
					try
					{
						m_Printer.QueryPageSettings += new QueryPageSettingsEventHandler(m_PrintQuery);
						m_Printer.Print();
					}
					finally
					{
						m_Printer.QueryPageSettings -= new QueryPageSettingsEventHandler(m_PrintQuery);
					}
				}
				finally
				{
					m_Printer.PrintPage -= new PrintPageEventHandler(m_PrintPage);
				}
			}
		}

		/// <summary>
		/// Compares pages pairwise up to the shorter page count, using each page's ToString text.
		/// At the first page that differs, it records the page index and the first differing canvas
		/// index, marks the result unequal, and dumps both documents to the files named in options.
		/// A difference in page count alone only shows in currentCount and inputCount.
		/// </summary>
		public CompareInfo Compare(Document document, CompareOptions options)
		{
			CompareInfo info = new CompareInfo();
			int c1 = this.m_Pages.Count;
			int c2 = document.m_Pages.Count;
			info.currentCount = c1;
			info.inputCount = c2;
			Page pC;
			Page pI;
			for (int i = 0; i < c1 && i < c2; ++i)
			{
				pC = this.m_Pages[i];
				pI = document.m_Pages[i];

				string linePC = pC.ToString();
				string linePI = pI.ToString();
				if (linePC.CompareTo(linePI) != 0)
				{
					info.pageDiffIndex = i;
					CanvasDiff cvd = pC.m_FindFirstDiff(pI);
					info.equal = false;
					info.canvasDiffIndex = cvd.idxDiffCanvas;
					this.dumpCanvas(options.filenameCurrent);
					document.dumpCanvas(options.filenameInput);
					break;
				}
			}
			if (!info.equal && options.displayWinDiff)
			{
				try
				{
					string dir = String.Empty;
					// Both file names are quoted so paths with spaces stay single arguments.
					string arguments = "\"" + options.filenameCurrent + "\" \"" + options.filenameInput + "\"";
                    RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\6.0");
					if (key != null)
					{
						string installDir = key.GetValue("InstallDir") as string;
						if (installDir != null)
						{
							// The tool path is the install directory cut just after its "Common"
							// segment plus a fixed relative path. For example, "D:\X\Common7\IDE"
							// with "Common7" gives "D:\X\Common7\Tools\Bin\windiff.exe".
							int p = installDir.LastIndexOf("Common");
							if (p != -1)
							{
								dir = installDir.Substring(0, p + 6);
								dir += "\\Tools\\windiff.exe";
								System.Diagnostics.Process.Start(dir, arguments);
								// Returns after the first key that yields a launch; the later keys
								// are tried only when earlier ones are absent or do not match.
								return info;
							}
						}
                    }

					key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\7.1");
					if (key != null)
					{
						string installDir = key.GetValue("InstallDir") as string;
						if (installDir != null)
						{
							int p = installDir.LastIndexOf("Common7");
							if (p != -1)
							{
								dir = installDir.Substring(0, p + 7);
								dir += "\\Tools\\Bin\\windiff.exe";
								System.Diagnostics.Process.Start(dir, arguments);
								return info;
							}
						}
					}

					key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\8.0");
					if (key != null)
					{
						string installDir = key.GetValue("InstallDir") as string;
						if (installDir != null)
						{
							int p = installDir.LastIndexOf("Common7");
							if (p != -1)
							{
								dir = installDir.Substring(0, p + 7);
								dir += "\\Tools\\Bin\\windiff.exe";
								System.Diagnostics.Process.Start(dir, arguments);
								return info;
							}
						}
					}
				}
				catch (Exception e)
				{
					// Any failure to find or start the tool is shown in a message box, and the
					// result is still returned.
					MessageBox.Show(null, e.ToString(), "Compare Info");
				}
			}
			return info; 
		}

		/// <summary>
		/// Writes every page's canvas lines, page by page in ASCII, to the given file.
		/// </summary>
		private void dumpCanvas(string fileName)
		{
			FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);
			string[] lines = null;
            foreach (Page p in this.Pages)
            {
                lines = p.GetCanvasLines();
                foreach (string line in lines)
                {
                    sw.WriteLine(line);
                }
            }
			sw.Flush();
			sw.Close();
			fs.Close();
			fs = null;
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// Drives m_Load. Finished, the initial value, means no download is in progress.
		/// </summary>
		internal AsynchronousLoadState AsynchronousLoadState
		{
			get
			{
				return this.m_AsynchronousLoadState;
			}
			set
			{
				this.m_AsynchronousLoadState = value;
			}
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Loads exportType from the given assembly by name and requires a public Export(Document,
		/// MemoryStream) method and a parameterless constructor. It returns null when the assembly,
		/// type or method is missing.
		/// </summary>
		private MemoryStream ExportToStream( Assembly asmExport, string strType, int firstPageIndex, int count)
		{
			if (asmExport != null)
			{
				Type t = asmExport.GetType(strType);
				if (t != null)
				{
					MethodInfo m = t.GetMethod("Export", new Type[] { typeof(Document), typeof(MemoryStream) });
					if (m != null)
					{
						Object o = Activator.CreateInstance(t);
						if (o != null)
						{
							object[] val = new object[2];
							if (val != null)
							{
								System.IO.MemoryStream ms = new System.IO.MemoryStream();
								if (ms != null)
								{
									// The count is clamped to the pages that exist: with 5 pages,
									// first index 3 and count 4, the count becomes 2 and pages 3
									// and 4 are exported.
									if ( firstPageIndex + count > this.Pages.Count )
										count = this.Pages.Count - firstPageIndex;
									// A temporary document receives the collection's fonts and the
									// selected pages, so the exporter sees only that range.
									Document docPrint = new Document();
									docPrint.Pages.AddFonts( this.Pages.Fonts );
									for ( int i = firstPageIndex; i < firstPageIndex + count; i++ )
										docPrint.Pages.Add( this.Pages[i] );
									val[0] = docPrint;
									val[1] = ms;
									try
									{
										m.Invoke(o, val);
									}
									catch (System.NotSupportedException)
									{
									}
									return ms;
								}
							}
						}
					}
				}
			}
			return null;
		}
		internal void CopyToClipboard(int firstPageIndex, int count)    
		{
			// The lock on this document serializes clipboard copies that use it.
			lock( this )
			{
				DataObject dataObject = new DataObject();

				System.IO.MemoryStream ms = ExportToStream( DataDynamics.ActiveReports.Common.ExportAssemblies.RtfAssembly, "DataDynamics.ActiveReports.Export.Rtf.RtfExport", firstPageIndex, count );

				dataObject.SetData( DataFormats.Rtf, false, ms );

				ms = ExportToStream( DataDynamics.ActiveReports.Common.ExportAssemblies.TextAssembly, "DataDynamics.ActiveReports.Export.Text.TextExport", firstPageIndex, count );

				dataObject.SetData( DataFormats.Text, false, ms );

				try
				{
					// Passing true keeps the data on the clipboard after the process exits;
					// clipboard failures are ignored.
					Clipboard.SetDataObject( dataObject, true );
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Bookmarks and pages are cleared before the flag is set and InProgressChanged is raised.
		/// </summary>
		private void BeginLoading()
		{
			this.Bookmarks.Clear();
			this.Pages.Clear();

			this.m_fInProgress = true;
			this.OnInProgressChanged(true);
		}

		private void EndLoading()
		{
			// InProgressChanged(false) is raised while m_fInProgress is still true; LoadCompleted
			// follows after the flag is cleared.
			this.OnInProgressChanged(false);
			this.m_fInProgress = false;

			this.m_LoadPagesCompleted();

			// An optional dump writes every page's canvas lines in Unicode to DumpFileName; a
			// SecurityException skips it silently.
			if (this.m_LoadData != null && this.m_LoadData.DumpAfterLoad)
			{
				try
				{
					FileStream fs = new FileStream(this.m_LoadData.DumpFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
					if (fs != null)
					{
						StreamWriter sw = new StreamWriter(fs, Encoding.Unicode);
						if (sw != null)
						{
							string[] lines;
							foreach (Page p in this.Pages)
							{
								lines = p.GetCanvasLines();
								foreach (string line in lines)
								{
									sw.WriteLine(line);
								}
							}
							sw.Flush();
						}
						fs.Close();
						fs = null;
					}
				}
				catch (SecurityException)
				{
				}
			}
		}

		public void Load(System.IO.Stream stream)
		{
			try
			{
				// A load from a stream cancels any unfinished URL download first.
				if (m_AsynchronousLoadState != ActiveReports.Document.AsynchronousLoadState.Finished && m_downloader != null)
				{
					m_downloader.Cancel();
				}

				this.BeginLoading();

				BinaryReader br = new BinaryReader(stream, Encoding.Unicode);
				if (br != null)
				{
					this.Pages.LoadPages(br);

					// Closing the BinaryReader also closes the stream passed in.
					br.Close();
				}
			}
			finally
			{
				// Runs even when loading throws, so LoadCompleted and InProgressChanged(false)
				// always follow.
				this.EndLoading();
			}
		}

		/// <summary>
		/// Loads the document from the specified file. 
		/// </summary>
		public void Load(string fileName)
		{
			try
			{
				FileInfo fi = new FileInfo(fileName);
				// Read access is demanded on the full path before any state changes. If the demand
				// fails, the finally block still runs EndLoading.
				FileIOPermission fp = new FileIOPermission(FileIOPermissionAccess.Read, fi.FullName);
				fp.Demand();

				if (m_AsynchronousLoadState != ActiveReports.Document.AsynchronousLoadState.Finished && m_downloader != null)
				{
					m_downloader.Cancel();
				}

				this.BeginLoading();

				FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				if (fs != null)
				{
					BinaryReader br = new BinaryReader(fs, Encoding.Unicode);
					if (br != null)
					{
						this.Pages.LoadPages(br);
						br.Close();
					}

					fs.Close();
				}
			}
			catch (SecurityException se)
			{
				throw se;
			}
			finally
			{
				this.EndLoading();
			}
		}

		private void m_DataAvailable(object sender, DataAvailableEventArgs e)
		{
			// Each downloaded chunk goes to m_Load along with the downloader's finished flag.
			m_Load( e.Stream, e.Finished );
		}
		private void d_DownloadError(object sender, UrlErrorEventArgs e)
		{
			// Download errors are re-raised with the document as the sender.
			if (this.DownloadError != null)
				this.DownloadError(this, e);
		}

		/// <summary>
		/// Advances the incremental load one chunk at a time, keeping its position in
		/// m_AsynchronousLoadState and the reader in m_binReader between calls. Each loop pass
		/// handles the current state. ContinueLoad's return value decides whether to keep looping
		/// on this chunk or wait for the next one.
		/// </summary>
		internal bool m_Load( Stream stream, bool finished )
		{
			bool result = false;			

			try
			{
				bool bLoop = true;
				while (bLoop)
				{
					switch (m_AsynchronousLoadState)
					{
						case ActiveReports.Document.AsynchronousLoadState.DownloaderStart:
						{
							this.BeginLoading();

							// A null stream skips straight to Finished, and the next pass runs
							// EndLoading.
							if ( null != stream )
							{
								// This reader wraps the first chunk's stream and is kept for all
								// later calls.
								m_binReader = new BinaryReader( stream, Encoding.Unicode);

								m_AsynchronousLoadState = ActiveReports.Document.AsynchronousLoadState.PagesStart;

								bLoop = this.Pages.ContinueLoad(m_binReader, finished, ref m_AsynchronousLoadState);
							}
							else
							{
								m_AsynchronousLoadState = ActiveReports.Document.AsynchronousLoadState.Finished;
							}
							break;
						}
						case ActiveReports.Document.AsynchronousLoadState.PagesStart:
						case ActiveReports.Document.AsynchronousLoadState.PagesBookmarks:
						case ActiveReports.Document.AsynchronousLoadState.PagesFonts:
						case ActiveReports.Document.AsynchronousLoadState.PagesPage:
						case ActiveReports.Document.AsynchronousLoadState.PagesCanvasItem:
						case ActiveReports.Document.AsynchronousLoadState.PagesSearchCanvasItem:
						case ActiveReports.Document.AsynchronousLoadState.PagesDrawable2:
						case ActiveReports.Document.AsynchronousLoadState.PagesTextCanvasItem2:
						case ActiveReports.Document.AsynchronousLoadState.PagesDataSets:
						{
							bLoop = this.Pages.ContinueLoad(m_binReader, finished, ref m_AsynchronousLoadState);

							// Once ContinueLoad reports Finished, the loop is forced to continue
							// so the Finished case closes the reader and ends loading in this same
							// call.
							if (m_AsynchronousLoadState == ActiveReports.Document.AsynchronousLoadState.Finished)
							{
								bLoop = true;
							}
							break;
						}
						case ActiveReports.Document.AsynchronousLoadState.Finished:
						{
							if (m_binReader != null)
								m_binReader.Close();
							m_binReader = null;

							this.EndLoading();

							bLoop = false;
							break;
						}
						default:
							break;
					}
				}
			}
			catch
			{
				// If loading fails, EndLoading runs here before the exception is passed on.
				this.EndLoading();
				// EndLoading runs before the exception is rethrown, so listeners still see the
				// load end.
				throw;
			}
			return result;
		}

		public void Save(string fileName, RdfFormat fmt)
		{
			// Uses SaveOptions.Normal.
			Save(fileName, fmt, SaveOptions.Normal);
		}

		public void Save(string fileName, RdfFormat fmt, SaveOptions options)
		{
			FileStream fs = null;

			try
			{
				// An existing file is truncated; otherwise a new file is created. Either way,
				// other processes may read it while it is written.
				if (System.IO.File.Exists(fileName))
				{
					fs = new FileStream(fileName, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				}
				else
				{
					fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
				}

				if (fs != null)
				{
					BinaryWriter bw = new BinaryWriter(fs, Encoding.Unicode);
					if (bw != null)
					{
						switch (fmt)
						{
							case RdfFormat.AR20:
								// Format values other than AR20 and ARNet write nothing.
								Pages.SaveAR20(bw, options);
								break;
							case RdfFormat.ARNet:
							{
								Pages.SaveARNet(bw, SaveCacheMode, options);
								break;
							}
						}
						bw = null;
					}
					fs.Close();
				}
			}
			catch (SecurityException)
			{
			}
		}

		/// <summary>
		/// Always writes ARNet with SaveCacheMode, and its exceptions reach the caller.
		/// </summary>
		public void Save(string fileName)
		{
			FileStream fs = null;

			if (System.IO.File.Exists(fileName))
			{
				fs = new FileStream(fileName, FileMode.Truncate, FileAccess.Write, FileShare.Read);
			}
			else
			{
				fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
			}

			if (fs != null)
			{
				BinaryWriter bw = new BinaryWriter(fs, Encoding.Unicode);
				if (bw != null)
				{
					Pages.SaveARNet(bw, SaveCacheMode, SaveOptions.Normal);
				}
				fs.Close();
			}
		}

		public void Save(Stream stream, RdfFormat fmt)
		{
			// A null stream is replaced by a local MemoryStream, so the call succeeds but the
			// output is not returned.
			if (stream == null)
				stream = new MemoryStream();
			// The writer is never closed, which leaves the caller's stream open for reading, as
			// Content needs.
			BinaryWriter bw = new BinaryWriter(stream, Encoding.Unicode);

			if (bw != null)
			{
				switch (fmt)
				{
					case RdfFormat.AR20:
						Pages.SaveAR20(bw, SaveOptions.Normal);
						break;
					case RdfFormat.ARNet:
					{
						// Stream saves in ARNet format pass cache mode 3, not SaveCacheMode.
						Pages.SaveARNet(bw, 3, SaveOptions.Normal);
						break;
					}
				}
				bw = null;
			}
		}

		public void Save(Stream stream, RdfFormat fmt, SaveOptions options)
		{
			if (stream == null)
				stream = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(stream, Encoding.Unicode);

			if (bw != null)
			{
				switch (fmt)
				{
					case RdfFormat.AR20:
						Pages.SaveAR20(bw, options);
						break;
					case RdfFormat.ARNet:
					{
						Pages.SaveARNet(bw, 3, options);
						break;
					}
				}
				bw = null;
			}
		}

		public void Save(Stream stream)
		{
			// This overload has no null check and always writes ARNet with cache mode 3.
			BinaryWriter bw = new BinaryWriter(stream, Encoding.Unicode);

			if (bw != null)
			{
				Pages.SaveARNet(bw, 3, SaveOptions.Normal);
				bw = null;
			}
		}
		#endregion

		internal event InProgressChangedEventHandler InProgressChanged;

		/// <summary>
		/// Called by BeginLoading with true and by EndLoading with false.
		/// </summary>
		internal void OnInProgressChanged(bool inProgress)
		{
			if (InProgressChanged != null)
				InProgressChanged(this, new InProcessEventArgs(inProgress));
		}

		internal event CurrentPageChangedEventHandler CurrentPageChanged;

		private void OnCurrentPageChanged()
		{
			// Sends m_CurrentPageIndex to listeners.
			if (this.CurrentPageChanged != null)
				this.CurrentPageChanged(this, new CurrentPageChangedEventArgs(this.m_CurrentPageIndex));
		}

		#region Public events
		[ Category( "Events" ) ]
		public event UrlErrorEventHandler DownloadError;

		/// <summary>
		/// Raised by EndLoading after every load, whether it succeeded or failed.
		/// </summary>
		[ Category( "Load" ) ]
		public event LoadCompletedEventHandler LoadCompleted;

		/// <summary>
		/// Raised on the printing thread for any exception in PrintThreadProc, so handlers run off
		/// the UI thread.
		/// </summary>
		[ Category( "Events" ) ]
		public event PrintingThreadErrorEventHandler PrintingThreadErrorEvent;

		#endregion

		#region Private event methods

		private void m_LoadPagesCompleted()
		{
			if (this.LoadCompleted != null)
			{
				this.LoadCompleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Runs before each page. The first call (index -1) picks the starting page. In interactive
		/// sessions, AllPages starts at 0 and SomePages at FromPage - 1; otherwise it always starts
		/// at FromPage - 1. FromPage 3 gives index 2. The page's own orientation then sets
		/// Landscape.
		/// </summary>
		private void m_PrintQuery(object obj, QueryPageSettingsEventArgs ppea)
		{
			try
			{
				PrintDocument p = (PrintDocument)obj;
				if (-1 == m_PrintIndex)
				{
					int idxPage = 0;

					if (SystemInformation.UserInteractive)
					{
						switch (p.PrinterSettings.PrintRange)
						{
							case PrintRange.AllPages:
							{
								idxPage = 0;
								break;
							}
							case PrintRange.SomePages:
							{
								idxPage = p.PrinterSettings.FromPage - 1;
								break;
							}
						}
					}
					else
					{
						idxPage = p.PrinterSettings.FromPage - 1;
					}

					m_PrintIndex = idxPage;
				}

				// Landscape is set per page, so a document can mix orientations within one print
				// job.
				if (PageOrientation.Landscape == this.Pages[m_PrintIndex].Orientation)
				{
					ppea.PageSettings.Landscape = true;
				}
				else
				{
					ppea.PageSettings.Landscape = false;
				}
			}
			catch (SecurityException)
			{
			}
		}

		private void m_PrintPage(object obj, PrintPageEventArgs ppea)
		{
			try
			{
				if (ppea == null || ppea.Graphics == null)
					return;

				PrintDocument p = (PrintDocument)obj;

				if (-1 == m_PrintIndex)
				{
					m_PrintIndex = p.PrinterSettings.FromPage - 1;
				}

				// PageBounds is in hundredths of an inch and becomes device pixels here: a width
				// of 850 at 600 dpi gives 5100.
				RectangleF r = new RectangleF( (ppea.PageBounds.X/100f)*ppea.Graphics.DpiX, (ppea.PageBounds.Y/100f)*ppea.Graphics.DpiY, (ppea.PageBounds.Width/100f)*ppea.Graphics.DpiX, (ppea.PageBounds.Height/100f)*ppea.Graphics.DpiY );

				IntPtr deviceContextHandle = ppea.Graphics.GetHdc();
				
				int xDeviceCaps = GetDeviceCaps(deviceContextHandle, 112);
				int yDeviceCaps = GetDeviceCaps(deviceContextHandle, 113);

				ppea.Graphics.ReleaseHdc(deviceContextHandle);
				deviceContextHandle = IntPtr.Zero;

				// The two device-capability values are subtracted as x and y pixel offsets before
				// the result is converted back to inches by dividing by dpi.
				r.Offset(-xDeviceCaps, -yDeviceCaps);

				r.X = r.X / ppea.Graphics.DpiX;
				r.Y = r.Y / ppea.Graphics.DpiY;
				r.Width = r.Width / ppea.Graphics.DpiX;
				r.Height = r.Height / ppea.Graphics.DpiY;

				Page printPage = this.Pages[this.m_PrintIndex];

				bool overflow;
				try
				{
					// Both widths are compared as decimals; if a conversion overflows, the
					// fallback compares them as doubles rounded to two places.
					decimal d1 = (decimal)(float)printPage.Width;
					decimal d2 = (decimal)(float)r.Width;
					overflow = d1 > d2; 
				}
				catch (OverflowException)
				{
					// convert to double, overflow
					double d1 = Math.Round(printPage.Width, 2);
					double d2 = Math.Round(r.Width, 2);
					overflow = d1 > d2;
				}

				if (overflow || m_PrintParts > 0)
				{
					float clipWidth = ppea.Graphics.VisibleClipBounds.Width / 100;

					// Calculate the number of horizontal pieces that will be 
					// needed to print completely.
					if (m_PrintParts == 0)
					{
						// The number of horizontal parts is computed once per wide page. For an
						// 11-inch page and 8.5 printable inches, the quotient is 1 and the
						// remainder 2.5, so 2 parts.
						m_PrintParts = (int)(printPage.Width / r.Width);
						m_PrintOverflow = printPage.Width % r.Width;

						// If the page width is not an exact multiple of the printable
						// width, one more horizontal piece is needed for the remainder.
						m_PrintParts += m_PrintOverflow > 0 ? 1 : 0;

						m_PrintPartCount = 0;
					}

					RectangleF currentPageRect = r;
					// Each part draws the whole page width, shifted left by the clip width times
					// the parts already printed, so each sheet shows the next slice.
					currentPageRect.Width = printPage.Width; // always full width of the printing page

					currentPageRect.Offset(-(clipWidth * m_PrintPartCount), 0);

					// Now print
					printPage.Draw(ppea.Graphics, currentPageRect, 1, 1, true);

					m_PrintPartCount++;

					// Check for print part count. We can print again a page if it is too wide
					if (m_PrintPartCount >= m_PrintParts)
					{
						// The page index advances only after the last part; the counters then
						// reset for the next page.
						m_PrintIndex++;

						// Reset part count
						m_PrintOverflow = 0;

						m_PrintParts = 0;
						m_PrintPartCount = 0;
					}
				}
				else
				{
					printPage.Draw(ppea.Graphics, r, 1, 1, true);
					m_PrintIndex++;
				}

				switch (this.m_Printer.PrinterSettings.PrintRange)
				{
					case PrintRange.AllPages:
						// AllPages stops when the index reaches MaximumPage, which Print sets to
						// the page count. SomePages stops at ToPage: with ToPage 5, printing page
						// 5 (index 4) makes the index 5 and ends the job.
						ppea.HasMorePages = m_PrintIndex < p.PrinterSettings.MaximumPage;
						break;
					case PrintRange.SomePages:
						ppea.HasMorePages = m_PrintIndex < p.PrinterSettings.ToPage;
						break;
				}
			}
			catch (SecurityException)
			{
			}
		}

		#endregion

		/// <summary>
		/// Returns true when the stored range is anything but exactly 1 to pageCount: with 10
		/// pages, the range 2 to 10 gives true. With no printer, it returns false.
		/// </summary>
		private bool m_fIsPageRangeSubSetted(int pageCount)
		{
			if (null == m_Printer)
				return false;

			int fromPage = m_Printer.PrinterSettings.FromPage;
			int toPage = m_Printer.PrinterSettings.ToPage;

			if (fromPage == 1 && toPage == pageCount)
				return false;

			return true;
		}

		#region Private fields

		private bool m_fDisposed = false;

		private int m_CurrentPageIndex = 0;

		private string m_strName = "ARNet Document";
		private bool m_fInProgress = false;
		private bool m_fCacheToDisk = false;
		/// <summary>
		/// Zero-based index of the next page to print; -1 before the first callback of a job.
		/// </summary>
		private int m_PrintIndex;
		/// <summary>
		/// Wide-page state kept between PrintPage calls: the parts needed, the parts done, and the
		/// remainder width.
		/// </summary>
		private int m_PrintParts = 0;
		private int m_PrintPartCount = 0;
		private float m_PrintOverflow = 0f;

		private BookmarksCollection m_Bookmarks;

		private PagesCollection m_Pages;

		private string m_strPassword;

		private string m_strLoadUrl;

		/// <summary>
		/// Finished means no URL download is active, so Load does not try to cancel one.
		/// </summary>
		private AsynchronousLoadState m_AsynchronousLoadState = ActiveReports.Document.AsynchronousLoadState.Finished;

		private BackgroundDownloader m_downloader;

		/// <summary>
		/// Kept between m_Load calls so each chunk continues the same read.
		/// </summary>
		private BinaryReader m_binReader;

		/// <summary>
		/// Search state that m_StartFind keeps between calls to continue or wrap a search.
		/// </summary>
		private FindStates m_FindState = FindStates.StartOfDocument;
		private string m_FindString;
		private FindOptions m_FindOptions = new FindOptions();
		private int m_FindIndex = 0;
		private int m_FindStart = 0;

		private Printer m_Printer;
		private PrintDialog m_PrintDialog;
		/// <summary>
		/// Thread created by each threaded Print call and running PrintThreadProc.
		/// </summary>
		private Thread m_PrintingThread;

		private LoadData m_LoadData;

		#endregion
	}
}
