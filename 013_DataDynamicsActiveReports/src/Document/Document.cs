using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Threading;
using System.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using Localization;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a document or report.
	/// </summary>
	[TypeConverter(typeof(DocumentTypeConverter))]
	[Serializable]
	public class Document : ISerializable, IDisposable
	{
		internal const short FormatVersion = 8;

		#region | Class Level Declarations |

		/// <summary>
		/// Keep track of when the object has been disposed.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Holds a reference to the document's bookmarks.
		/// </summary>
		private BookmarksCollection bookmarksCollection;

		/// <summary>
		/// Holds a reference to the document's pages.
		/// </summary>
		private PagesCollection pagesCollection;

		/// <summary>
		/// Holds a reference to the document password.
		/// </summary>
		private string strPassword;

		/// <summary>
		/// Indicates whether this document is in progress.
		/// </summary>
		private bool inProgress = false;

		/// <summary>
		/// The current page reported to CurrentPageChanged listeners.
		/// </summary>
		private int currentPage = 0;

		/// <summary>
		/// The currently active page. This is used primarily to facilitate search.
		/// </summary>
		private int activePageIndex = 0;
	
		/// <summary>
		/// Holds a reference to the URL download object.
		/// </summary>
		private UrlDownloader dataLoader;

		/// <summary>
		/// Holds a reference to the stream being read in while the document is
		/// being asynchronously loaded.
		/// </summary>
		private BinaryReader streamReader;

		/// <summary>
		/// Holds the url of the stream while it is loading.
		/// </summary>
		private string strUrl;

		/// <summary>
		/// Provides a lite instance of the UserPreference object to provide
		/// color and other defaults when necessary.
		/// </summary>
		private DataDynamics.ActiveReports.Viewer.UserPreferences userPreferences;

		/// <summary>
		/// Name of the file being read.
		/// </summary>
		private string strName = "ARNet Document";

		/// <summary>
		/// Holds a reference to the state of the document while it is loading.
		/// This is used in conjuction with the asynchronous loading process.
		/// </summary>
		private LoadState eAsynchronousLoadState = 
			LoadState.Done;

		/// <summary>
		/// Indicates whether documents cache to disk.  True means that the pages cache
		/// to disk.
		/// </summary>
		private bool bCacheToDisk = false;

		/// <summary>
		/// The disk location where the documents data is cached.
		/// </summary>
		private string strCacheToDiskLocation = "";

		/// <summary>
		/// Holds the result of a search.
		/// </summary>
		private PaintMode lastSearchResult = PaintMode.AtStart;

		/// <summary>
		/// Holds the text of the current search.
		/// </summary>
		private string currentSearchText;

		/// <summary>
		/// Holds the Find options used in a search.
		/// </summary>
		private FindOptions findOptions = new FindOptions();

		/// <summary>
		/// Holds the most recent page where text was found.
		/// </summary>
		private int currentFoundIndex = 0;

		/// <summary>
		/// Holds the application's printer object.
		/// </summary>
		private Printer printer;

		/// <summary>
		/// Holds the instance of PrintDialog used by the document.
		/// </summary>
		private PrintDialog printDialog;

		private int currentPrintingPage;

		/// <summary>
		/// Hold a reference to the printing thread.
		/// </summary>
		private Thread printThread;

		/// <summary>
		/// Holds the settings which control the page dump written after loading.
		/// </summary>
		private DebugSettings debugSettings;

		/// <summary>
		/// splitPage variables
		/// </summary>
		private int splitPageCount = 0;
		private int splitPageCurrent = 0;
		private float splitPageOffset = 0f;

		[DllImport("Gdi32.dll", EntryPoint = "GetDeviceCaps")]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

		#endregion | Class Level Declarations |

		#region | Delegates and Events |

		/// <summary>
		/// Raised when an error occurs during asynchronous loading.
		/// </summary>
		[Category("Events")]
		public event UrlErrorEventHandler DownloadError;

		/// <summary>
		/// Raised when an error occurs during during printing.
		/// </summary>
		[Category("Events")]
		public event PrintingThreadErrorEventHandler PrintingThreadErrorEvent;

		#endregion | Delegates and Events |

		#region | Constructors / Destructors |

		/// <summary>
		/// Defines a default constructor for the document object. It creates an empty document
		/// </summary>
		public Document()
		{
			debugSettings = new DebugSettings();
			debugSettings.LoadSettings();
		}

		/// <summary>
		/// Defines a constructor for the document object wich allows you to specify
		/// the document's name.  The document will be created empty.
		/// </summary>
		/// <param name="name"></param>
		public Document(string name)
		{
			debugSettings = new DebugSettings();
			debugSettings.LoadSettings();
			strName = name;
		}

		/// <summary>
		/// Defines a constructor for the document which will hydrate binary data into the object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected Document(SerializationInfo info, StreamingContext context)
		{
			byte[] bData = (byte[])info.GetValue("Content", typeof(byte[]));

			MemoryStream streamBuffer = new MemoryStream(bData);
			Load(streamBuffer);
		}

		#endregion | Constructors / Destructors |

		#region | Public Methods |

		/// <summary>
		/// Method which handles serialization of the object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			MemoryStream streamBuffer = new MemoryStream();

			Save(streamBuffer, RdfFormat.ARNet);

			// GetBuffer returns the whole internal buffer, which can be longer than the data
			// written; Load reads only what the format describes.
			info.AddValue("Content", streamBuffer.GetBuffer());
		}

		/// <summary>
		/// Dispose method for freeing resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion | Public Methods |

		#region | Protected Methods |

		/// <summary>
		/// Dispose method for freeing resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose (bool disposing)
		{
			if (!this.disposed) 
			{
				if (disposing) 
				{
					if (this.pagesCollection != null) 
					{
						this.pagesCollection.Dispose ();
						this.pagesCollection = null;
					}

					if (this.bookmarksCollection != null) 
					{
						this.bookmarksCollection.Dispose ();
						this.bookmarksCollection = null;
					}

					if (this.findOptions != null) 
					{
						this.findOptions = null;
					}

					this.debugSettings = null;
					this.userPreferences = null;

					this.disposed = true;
				}

				// Runs only when pagesCollection is still set, which is not the case after the
				// disposing branch above has nulled it.
				if (this.pagesCollection != null)
				{
					this.pagesCollection.ClearDataCollection ();
				}
			}
		}

		#endregion | Public Methods |

		#region | Public Properties |

		/// <summary>
		/// Indicates the binary content of the report.
		/// </summary>
		[Browsable(false)]
		public byte[] Content
		{
			get
			{
				MemoryStream streamBuffer = new MemoryStream();
				this.Save(streamBuffer, RdfFormat.ARNet);

				// The returned array can include unused bytes past the written data.
				byte[] content = streamBuffer.GetBuffer();
				streamBuffer.Close();
				streamBuffer = null;
				return content;
			}
			set
			{
				MemoryStream streamBuffer = new MemoryStream(value);
				this.Load(streamBuffer);
				streamBuffer.Close();
				streamBuffer = null;
			}
		}

		/// <summary>
		/// Gets or sets the drive location where the contents of the document will be cached.
		/// </summary>
		[XmlIgnore()]
		[Browsable(false)]
		public string CacheToDiskLocation
		{
			get {return this.strCacheToDiskLocation;}
			set {this.strCacheToDiskLocation = value;}
		}

		/// <summary>
		/// Gets or sets whether the Pages of the document will CacheToDisk.  This help performance
		/// when dealing with many same pages and is recommended for production reports. If set to true
		/// we must use the public method found on PageCollection to get out the pages doing pages[x]
		/// will return a null object.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore()]
		public bool CacheToDisk 
		{
			get {return this.bCacheToDisk;}
			set 
			{
				// Switching on caches every page now; switching off frees each page's bitmaps and
				// clears the cached data.
				if (this.bCacheToDisk != value)
				{
					this.bCacheToDisk = value;
					if (this.bCacheToDisk == true)
					{
						int iCount = this.Pages.Count;
						Page pg;
						for (int i = 0; i < iCount; i++)
						{
							pg = (Page)this.pagesCollection[i];
							this.pagesCollection.CacheThisPage (pg);
						}
					}
					else
					{
						int iCount = this.Pages.Count;
						Page pg;
						for (int i = 0; i < iCount; i++)
						{
							pg = (Page)this.pagesCollection[i];
							pg.CleanUpBitmaps ((ushort)8);
						}
						this.Pages.ClearDataCollection ();
					}
				}
			}
		}

		/// <summary>
		/// Bookmarks associated with the report.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		[Description("Gets a reference to the document's bookmarks.")]
		[ReadOnly(false)]
		public BookmarksCollection Bookmarks
		{
			get
			{
				if (this.bookmarksCollection == null)
				{
					this.bookmarksCollection = new BookmarksCollection();
					if (this.bookmarksCollection != null)
					{
						this.bookmarksCollection.Document = this;
					}

				}

				// When we need to we will rebuild the bookmarks collection.
				if (this.bookmarksCollection.Dirty)
				{
					this.bookmarksCollection.RebuildBookmarkCollection();
				}

				return this.bookmarksCollection;
			}
		}

		/// <summary>
		/// Gets a reference to the document's pages.
		/// </summary>
		[Category("Data")]
		[XmlIgnore]
		[Browsable(false)]
		public PagesCollection Pages
		{
			get
			{
				if (this.pagesCollection == null)
				{
					this.pagesCollection = new PagesCollection();
					this.pagesCollection.Document = this;
				}
				return this.pagesCollection;
			}
		}

		/// <summary>
		/// The name of the document.
		/// </summary>
		[Category("Data")]
		[XmlIgnore()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Name
		{
			set {strName = value;}
			get {return strName;}
		}

		/// <summary>
		/// Document's password.
		/// </summary>
		[Category("Data")]
		[XmlIgnore()]
		[Browsable(false)]
		public string Password
		{
			get {return strPassword;}
			set {strPassword = value;}
		}

		/// <summary>
		/// Gets a reference to the document printer.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		[Category("Printing")]
		public Printer Printer
		{
			get
			{
				if (this.printer == null)
				{
					this.printer = new Printer();
				}

				return this.printer;
			}
		}

		public void ResetPrinter()
		{
			string name = null;
			if (printer != null)
			{
				name = printer.PrinterName;
				printer.SavedPrinterSettings = null;
				printer.Dispose();
			}

			printer = new Printer();
			if (name != null)
			{
				printer.PrinterName = name;
			}
		}
		/// <summary>
		/// Gets or set the URL that where the object can be found.  This is used
		/// by both the synchronous and asynchronous download process.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[XmlIgnore()]
		[Category("Data")]
		public string LoadUrl
		{
			get {return strUrl;}
			set 
			{
				try
				{
					strUrl = value;

					// Demands connect and accept rights on the URL before the download starts; a
					// denial is rethrown to the caller.
					WebPermission wp = new WebPermission(PermissionState.None);
					wp.AddPermission(NetworkAccess.Connect,strUrl);
					wp.AddPermission(NetworkAccess.Accept,strUrl);
					wp.Demand();

					dataLoader = new UrlDownloader();
					dataLoader.DataAvailable += new ContentEventHandler(dataLoader_DataAvailable);

					// Need to be able to detect errors.
					dataLoader.DownloadError += new UrlErrorEventHandler(dataLoader_DownloadError);

					// Setting Starting makes the first DataAvailable callback begin a fresh load.
					AsynchronousLoadState = LoadState.Starting;


					dataLoader.StartDownload(strUrl);
				}
				catch (SecurityException se)
				{
					throw se;
				}
			}
		}

		/// <summary>
		/// Indicates whether the document is in progress.  This property is most often
		/// used when calling code is invoking the Asynchronous load process.
		/// </summary>
		[XmlIgnore()]
		[Browsable(false)]
		[DefaultValue(false)]
		[Category("Behavior")]
		public bool InProgress
		{
			set
			{
				// Setting the same value again does nothing; true starts a load and false ends it.
				if (inProgress != value)
				{
					if (value)
					{

						// Begins the load process.
						StartLoadProcess();
					}
					else
					{
						// Indicates the end of the load process.
						// set our state to ready to display.
						EndLoadProcess();
					}
				}
			}
			get
			{
				return inProgress;
			}
		}

		/// <summary>
		/// Stops a load from a URL that is still running and ends the load; wait blocks until the
		/// download has stopped.
		/// </summary>
		internal void StopLoad(bool wait)
		{
			if (dataLoader != null)
			{
				dataLoader.Cancel();
				if (wait)
					dataLoader.WaitForCompletion();
			}
			if (inProgress)
				EndLoadProcess();
		}

		/// <summary>
		/// Gets or sets the user preferences which provide color and other defaults.
		/// </summary>
		internal DataDynamics.ActiveReports.Viewer.UserPreferences UserPreferences
		{
			get
			{
				if (this.userPreferences == null)
				{
					this.userPreferences = new DataDynamics.ActiveReports.Viewer.UserPreferences();
				}

				return this.userPreferences;
			}
			set
			{
				this.userPreferences = value;
			}
		}

		/// <summary>
		/// Seraches the document for the specified string.
		/// </summary>
		/// <param name="searchString">The text to look for.</param>
		/// <param name="currentIndex">Pass the current page index from the calling code that you want to search from.</param>
		/// <returns></returns>
		public bool Find(string searchString, ref int currentIndex)
		{
			float currentOffset = 0F;
			PaintMode sr = this.SearchPages(searchString, this.findOptions, ref currentIndex, ref currentOffset);

			if (sr != PaintMode.Found)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Seraches the document for the specified string.
		/// </summary>
		/// <param name="searchString"></param>
		/// <param name="options"></param>
		/// <param name="currentIndex"></param>
		/// <returns></returns>
		internal bool FindWithOptions(string searchString, FindOptions options, ref int currentIndex)
		{
			float currentOffset = 0F;
			PaintMode sr = this.SearchPages(searchString, options, ref currentIndex, ref currentOffset);

			if (sr != PaintMode.Found)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Clears any previously selected search text.
		/// </summary>
		public void ClearFindTextSelection()
		{
			// -1 means no page holds a selection; after clearing, the index is set to -1 so a
			// second call does nothing.
			if (-1 != this.activePageIndex)
			{
				if (this.pagesCollection.Count > 0)
				{
					Page activePage = (Page)this.pagesCollection[this.activePageIndex];
					activePage.ResetSelectedSearchItems();
				}
				this.activePageIndex = -1;
			}
		}

		/// <summary>
		/// Seraches the document for the specified string.
		/// </summary>
		/// <param name="searchString"></param>
		/// <param name="options"></param>
		/// <param name="currentIndex"></param>
		/// <param name="currentOffset"></param>
		/// <returns></returns>
		internal PaintMode SearchPages(string searchString, FindOptions options, ref int currentIndex, ref float currentOffset)
		{
			bool optionChanged = false;

			// Check if the reverse search changed after a find.
			if (this.findOptions.Reverse != options.Reverse)
			{
				this.findOptions.Reverse = options.Reverse;
				optionChanged = true;
			}

			this.findOptions.MatchWholeWord = options.MatchWholeWord;
			this.findOptions.MatchCase = options.MatchCase;

			// If the search string is null, it's probably the first time for this document
			// set the current search text to the incoming value.
			if (null == this.currentSearchText)
			{
				this.activePageIndex = currentIndex;

				this.currentFoundIndex = currentIndex;
				this.currentSearchText = searchString;
			}
			else // otherwise, are we searching for new text?
			{
				if (this.currentSearchText != searchString)
				{
					this.currentSearchText = searchString;
				}

				// is the caller specifying a new page? if so, reset.
				if (this.activePageIndex != currentIndex)
				{
					this.activePageIndex = currentIndex;
					this.currentFoundIndex = currentIndex;
					this.currentSearchText = searchString;
				}
				else // otherwise, we are searching the same page. move the search pointer up, down or just advance using the current search options
				{
					if (optionChanged) // user switched from forward to backward or vice-versa move the incremental count first...
					{
						Page currPage = (Page)this.Pages[this.activePageIndex];
						if (false == this.findOptions.Reverse)
						{
							currPage.SearchCanvasItemsIndex--;
						}
						else // user reversed, oposite case of above...
						{
							currPage.SearchCanvasItemsIndex++;
						}
					}
					switch (this.lastSearchResult) 
					{
						case PaintMode.Found:
							break;

						// After running off the start of the document, a reverse search wraps to
						// the last page.
						case PaintMode.AtStart:
							if (true == this.findOptions.Reverse)
							{
								this.activePageIndex = this.Pages.Count - 1;
							}
							{
								Page newPage = (Page)this.Pages[this.activePageIndex];
								newPage.PrepareToSearch(this.findOptions.Reverse);
							}
							break;

						// After running off the end, a forward search wraps to the first page;
						// lastSearchResult is set to AtStart here.
						case PaintMode.AtEnd:
							this.lastSearchResult = PaintMode.AtStart;
							if (false == this.findOptions.Reverse)
							{
								this.activePageIndex = 0;
							}
							{
								Page newPage = (Page)this.Pages[this.activePageIndex];
								newPage.PrepareToSearch(this.findOptions.Reverse);
							}
							break;

						default:
							break;
					}
				}
			}

			bool foundText = false;
			int pageCount = this.Pages.Count;

			// Walks pages in the search direction until a match is found or the first or last page
			// is passed.
			while((this.findOptions.Reverse == false && this.activePageIndex < pageCount) || (this.findOptions.Reverse == true && this.activePageIndex > -1))
			{
				Page lastPage = (Page)this.Pages[this.activePageIndex];

				foundText = lastPage.Search(
					this.currentSearchText,
					this.findOptions.MatchWholeWord,
					this.findOptions.MatchCase,
					this.findOptions.Reverse,
					ref currentOffset);												

				if (foundText)
				{
					this.lastSearchResult = PaintMode.Found;
					currentIndex = this.activePageIndex;
					return this.lastSearchResult;
				}
				else
				{
					if (false == this.findOptions.Reverse)
					{
						this.activePageIndex = this.activePageIndex + 1;
						// At the last page the index is pinned to it and AtEnd is reported, so the
						// next call can wrap.
						if (this.activePageIndex >= pageCount)
						{
							this.activePageIndex = pageCount - 1;
							this.lastSearchResult = PaintMode.AtEnd;
							currentIndex = this.activePageIndex;
							return this.lastSearchResult;
						}

						lastPage = (Page)this.Pages[this.activePageIndex];
						lastPage.PrepareToSearch(this.findOptions.Reverse);
					}
					else
					{
						this.activePageIndex = this.activePageIndex - 1;
						// At the first page the index is pinned to 0 and AtStart is reported.
						if (this.activePageIndex < 0)
						{
							this.activePageIndex = 0;
							this.lastSearchResult = PaintMode.AtStart;
							currentIndex = this.activePageIndex;
							return this.lastSearchResult;
						}

						lastPage = (Page)this.Pages[this.activePageIndex];
						lastPage.PrepareToSearch(this.findOptions.Reverse);
					}
				}
			}
			return this.lastSearchResult;
		}

		/// <summary>
		/// Prints the pages in the document on the printing thread and reports
		/// errors through PrintingThreadErrorEvent.
		/// </summary>
		internal void PrintOnThread()
		{
			try
			{
				int pageCount = this.Pages.Count;
				if (pageCount < 1)
				{
					throw new ApplicationException(LocalizedStrings.GetStringOrDefault("NoPagesToPrint", "There are no pages in the pages collection."));
				}
				if (this.printer == null)
				{
					return;
				}
				// -1 marks that no page has printed yet; QueryPageSettings and OnPrintPage set the
				// real starting index on the first call.
				this.currentPrintingPage = -1; // Initializing because the page to print is a class variable and we need access from PrintPage event within the thread.
				try
				{
					this.printer.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
					try
					{
						this.printer.QueryPageSettings += new QueryPageSettingsEventHandler(this.QueryPageSettings);
						this.printer.Print();
					}
					catch
					{
						// On a print failure the status dialog, if one is in use, is cancelled so
						// it does not stay open.
						if (this.printer.PrintController is ActiveReportPrintControllerWithStatusDialog)
						{
							ActiveReportPrintControllerWithStatusDialog arpc = this.printer.PrintController as ActiveReportPrintControllerWithStatusDialog;
							if (arpc != null)
							{
								arpc.Cancel();
							}
						}
					}
					finally
					{
						this.printer.QueryPageSettings -= new QueryPageSettingsEventHandler(this.QueryPageSettings);
					}
				}
				catch (SecurityException)
				{
					// A security exception is rethrown only when a printer name is set; with an
					// empty name it is ignored.
					if (this.printer.PrinterName.Length != 0)
					{
						throw;
					}
				}
				finally
				{
					this.printer.PrintPage -= new PrintPageEventHandler(this.OnPrintPage);
				}
			}
			catch (Exception ex)
			{
				if (this.PrintingThreadErrorEvent != null)
				{
					this.PrintingThreadErrorEvent(this, new PrintingThreadErrorEventArgs(ex));
				}
			}
		}

		/// <summary>
		/// Prints the pages in the document, showing the print dialog and
		/// the progress dialog.
		/// </summary>
		/// <returns>Returns false if printing was cancelled.</returns>
		public bool Print()
		{
			return this.Print(true,true,true);
		}

		/// <summary>
		/// Prints the pages in the document.
		/// </summary>
		/// <param name="showPrintDialog">If true, the PrintDialog will be shown to the user.</param>
		/// <param name="showPrintProgressDialog">If true, the progress dialog will be shown while printing.</param>
		/// <returns>Returns false if printing was cancelled.</returns>
		public bool Print(bool showPrintDialog, bool showPrintProgressDialog)
		{
			return this.Print(showPrintDialog,showPrintProgressDialog,true);
		}

		/// <summary>
		/// Prints the pages in the document.
		/// </summary>
		/// <param name="showPrintDialog">If true, the PrintDialog will be shown to the user.</param>
		/// <param name="showPrintProgressDialog">If true, the progress dialog will be shown while printing.</param>
		/// <param name="usePrintingThread">If true, when the printing is starting, teh printing process use it's own thread.</param>
		/// <returns>Returns false if printing was cancelled.</returns>
		public bool Print(bool showPrintDialog, bool showPrintProgressDialog, bool usePrintingThread)
		{
			// The constructor can throw a security exception if the user doesn't have printing rights.
			if (this.printer == null)
			{
				try
				{
					this.printer = new Printer();
				}
				catch (SecurityException)
				{
					return false;
				}
			}

			if (!printer.PrinterSettings.IsValid && !printer.IsVirtual)
			{

				if (showPrintDialog)
				{
					printer = new Printer();
					if (!printer.PrinterSettings.IsValid)
					{
						System.Windows.Forms.MessageBox.Show(LocalizedStrings.GetStringOrDefault("ErrorInvalidPrinterSettings", "The printer settings are not valid"), LocalizedStrings.GetStringOrDefault("DocumentMessageBoxCaption", "Report Viewer"));
						return false;
					}
				}
				else
				{
					throw new System.Drawing.Printing.InvalidPrinterException(printer.PrinterSettings);
				}
			}

			printer.DocumentName = strName;

			int pageCount = this.Pages.Count;
			// FromPage or ToPage of 0, or beyond the page count, is clamped to the document so the
			// dialog and OnPrintPage never index past the pages. With an empty document ToPage
			// becomes 0.
			if (printer.PrinterSettings.FromPage == 0 || printer.PrinterSettings.FromPage > pageCount)
				printer.PrinterSettings.FromPage = 1;
			if (printer.PrinterSettings.ToPage == 0 || printer.PrinterSettings.ToPage > pageCount)
				printer.PrinterSettings.ToPage = pageCount;

			printer.PrinterSettings.MinimumPage = 1;
			printer.PrinterSettings.MaximumPage = this.Pages.Count;
			

			if (showPrintDialog)
			{
				try
				{
					if (pageCount < 1)
					{
						throw new System.ApplicationException("The pages collection is empty");
					}

					// Demand both printing and the ability to open a modal window.
					PrintingPermission printingPermission = new PrintingPermission(PrintingPermissionLevel.SafePrinting);
					printingPermission.Demand();
					UIPermission uiPermission = new UIPermission(UIPermissionWindow.SafeTopLevelWindows);
					uiPermission.Demand();

					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
					if( this.printDialog == null ) 
					{
						this.printDialog = new PrintDialog();
					}
					this.printDialog.Reset() ;
					// Restore settings saved from an earlier dialog so the user's previous choices
					// show again.
					if (null != printer.SavedPrinterSettings) 
					{
						printer.PrinterSettings = printer.SavedPrinterSettings;
					}

					this.printDialog.Document = printer;					
					// Default to printing all. Ideally, the property would be inverted
					// and the default printrange would apply.
					if (this.CurrentPrintSettingsAreAll(pageCount))
					{
						this.printDialog.PrinterSettings.PrintRange = PrintRange.SomePages;
					}
					else
					{
						this.printDialog.PrinterSettings.PrintRange = PrintRange.AllPages;
					}

					this.printDialog.AllowPrintToFile = true;
					this.printDialog.AllowSelection = false;
					this.printDialog.AllowSomePages = true;
					this.printDialog.ShowNetwork = true;
					this.printDialog.PrintToFile = printer.PrinterSettings.PrintToFile;
					this.printDialog.PrinterSettings.MinimumPage = 1;
					this.printDialog.PrinterSettings.MaximumPage = pageCount;
					
					if (DialogResult.OK != this.printDialog.ShowDialog())
					{
						System.Windows.Forms.Cursor.Current = Cursors.Default;
						return false;
					}

					printer.PrinterSettings = printDialog.PrinterSettings;
					// Snapshot the settings chosen in the dialog; a later print without the
					// dialog reuses this snapshot.
					printer.SavedPrinterSettings = printer.PrinterSettings.Clone() as PrinterSettings;
					System.Windows.Forms.Cursor.Current = Cursors.Default;
				}
				catch (SecurityException se)
				{
					throw se;
				}
			}
			else 
			{
				if( null != printer.SavedPrinterSettings )
				{
					printer.PrinterSettings = printer.SavedPrinterSettings;
				}
			}

			if (!showPrintProgressDialog)
			{
				if (!(this.printer.PrintController is ActiveReportPrintController))
				{
					// The status-dialog controller's progress handlers are carried over to the new
					// plain controller; any other controller has none to carry.
					Delegate[] del = this.printer.PrintController is ActiveReportPrintControllerWithStatusDialog ? ((ActiveReportPrintControllerWithStatusDialog)this.printer.PrintController).GetDelegetes() : null;

					this.printer.PrintController = new ActiveReportPrintController();
					if (del != null)
					{
						foreach (Delegate delegat in del)
						{
							((ActiveReportPrintController)this.printer.PrintController).PrintingProgress += (PrintProgressEventHandler)delegat;
						}
					}
				}
					
			}
			else
			{
				if (!(this.printer.PrintController is ActiveReportPrintControllerWithStatusDialog))
				{
					this.printer.PrintController = new ActiveReportPrintControllerWithStatusDialog();
				}
			}

			if (usePrintingThread)
			{
				// Printing runs on a background thread so the caller returns at once; errors there
				// are reported only through PrintingThreadErrorEvent, and the method still returns
				// true.
				this.printThread = new Thread(new ThreadStart(this.PrintOnThread));
				if (this.printThread != null)
				{
					// Making this a background thread so that it does not keep the
					// application alive.
					this.printThread.IsBackground = true;
					this.printThread.Start();
				}
			}
			else
			{
				try
				{
					this.currentPrintingPage = -1;
					this.printer.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
					try
					{
						this.printer.QueryPageSettings += new QueryPageSettingsEventHandler(this.QueryPageSettings);
						this.printer.Print();
					}
					finally
					{
						this.printer.QueryPageSettings -= new QueryPageSettingsEventHandler(this.QueryPageSettings);
					}
				}
				finally
				{
					this.printer.PrintPage -= new PrintPageEventHandler(this.OnPrintPage);
				}

			}
			return true;
		}

		/// <summary>
		/// Compares the current document with the input document and return the result in <see cref="CompareInfo"/>.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public CompareInfo Compare(Document document, CompareOptions options)
		{
			CompareInfo compareInfo = new CompareInfo();
			int nCurrentCount = this.pagesCollection.Count;
			int nInputCount = document.pagesCollection.Count;
			compareInfo.currentCount = nCurrentCount;
			compareInfo.inputCount = nInputCount;

			Page current;
			Page input;
			string cz;
			string iz;

			Bitmap bmp = new Bitmap(10, 10);
			Graphics g = Graphics.FromImage(bmp);
			
			// Only pages present in both documents are compared; a difference in page count alone
			// does not set equal to false.
			for (int i = 0; i < nCurrentCount && i < nInputCount; i++)
			{
				current = (Page)this.pagesCollection[i];
				input = (Page)document.pagesCollection[i];

				// Drawing into a small scratch bitmap is done before ToString, so each page's text
				// form is taken after it has been drawn.
				current.Draw(g, new RectangleF(0, 0, current.Width, current.Height));
				input.Draw(g, new RectangleF(0, 0, input.Width, input.Height));
				cz = current.ToString();
				iz = input.ToString();
				
				if (string.Compare(cz, iz) != 0)
				{
					compareInfo.pageDiffIndex = i;

					PageDefaults pageCompareInfo = current.Compare(input);
					
					compareInfo.equal = false;
					compareInfo.canvasDiffIndex = pageCompareInfo.index;

					this.OputputLogFile(options.filenameCurrent);
					document.OputputLogFile(options.filenameInput);
					break;
				}
			}
			g.Dispose();
			bmp.Dispose();

			if (!compareInfo.equal)
			{
				if (options.displayWinDiff)
				{
					try
					{
						string strPath = string.Empty;
						// Looks for windiff under installs found in the registry, trying each one
						// in turn and stopping at the first that has the expected folder.
						RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\6.0");
						if (key != null)
						{
							string strTmp = key.GetValue("InstallDir") as string;
							if (strTmp == null)
							{
								key = null;
							}
							else
							{
								int nFoundIndex = strTmp.LastIndexOf("Common");
								if (nFoundIndex != -1)
								{
									strPath = strTmp.Substring(0, nFoundIndex + "Common".Length);
									strPath = strPath + @"\Tools\windiff.exe";
									Process.Start(
										strPath,
										"\"" + options.filenameCurrent + "\" \"" + options.filenameInput + "\""
										);
									return compareInfo;
								}
							}
						}

						key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\7.1");
						if (key != null)
						{
							string strTmp = key.GetValue("InstallDir") as string;
							if (strTmp == null)
							{
								key = null;
							}
							else
							{
								int nFoundIndex = strTmp.LastIndexOf("Common7");
								if (nFoundIndex != -1)
								{
									strPath = strTmp.Substring(0, nFoundIndex + "Common7".Length);
									strPath = strPath + @"\Tools\Bin\windiff.exe";
									Process.Start(
										strPath,
										"\"" + options.filenameCurrent + "\" \"" + options.filenameInput + "\""
										);
									return compareInfo;
								}
							}
						}

						key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0");
						if (key != null)
						{
							string strTmp = key.GetValue("InstallDir") as string;
							if (strTmp == null)
							{
								key = null;
							}
							else
							{
								int nFoundIndex = strTmp.LastIndexOf("Common7");
								if (nFoundIndex != -1)
								{
									strPath = strTmp.Substring(0, nFoundIndex + "Common7".Length);
									strPath = strPath + @"\Tools\Bin\windiff.exe";
									Process.Start(
										strPath,
										"\"" + options.filenameCurrent + "\" \"" + options.filenameInput + "\""
										);
								}
							}
						}
					}
					catch (Exception e)
					{
						MessageBox.Show(null, e.ToString(), "Compare Info"); 
					}
				}
			}
			return compareInfo;
		}

		private void OputputLogFile(string fileName)
		{
			// OpenOrCreate does not truncate, so a shorter log leaves old text at the end of the
			// existing file.
			FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
			StreamWriter writer =  new System.IO.StreamWriter(fs, Encoding.ASCII);
			string[] arr = null;

			foreach (Page page in this.Pages)
			{
				arr = page.ToDumpString();
				foreach (string item in arr)
				{
					writer.WriteLine(item);
				}
			}
			
			writer.Flush();
			writer.Close();
			fs.Close();
			fs = null;
		}

		#endregion | Public Properties |

		#region | Internal Methods and Properties |

		/// <summary>
		/// Holds the state of the asynchronous load operation.
		/// </summary>
		internal LoadState AsynchronousLoadState
		{
			get {return eAsynchronousLoadState;}
			set {eAsynchronousLoadState = value;}
		}

		private MemoryStream FormatClipboardData(Assembly asmExport, string strType, int firstPageIndex, int count)
		{
			if (null == asmExport)
			{
				return null;
			}

			Type type = asmExport.GetType(strType);
			if (null == type)
			{
				return null;
			}

			MethodInfo miExport = type.GetMethod("Export", 
				new Type[]{typeof(Document),typeof(System.IO.MemoryStream)});

			if (null == miExport)
			{
				return null;
			}

			object obj = Activator.CreateInstance(type);
			if (null == obj)
			{
				return null;
			}

			object[] aExportParams = new object[2];
			if (null == aExportParams)
			{
				return null;
			}

			System.IO.MemoryStream stm = new System.IO.MemoryStream();
			if (null != stm)
			{
				// Count is trimmed so the copied range does not run past the last page.
				if (firstPageIndex+count > this.Pages.Count)
				{
					count = this.Pages.Count - firstPageIndex;
				}

				// create a proxy document to replicate the page collection
				Document doc = new Document();
				doc.Pages.SetFonts(this.Pages.Fonts);
				for (int i = firstPageIndex; i<firstPageIndex + count; i++)
				{
					doc.Pages.Add(this.Pages[i]);
				}
				doc.UserPreferences = this.UserPreferences;

				aExportParams[0] = doc;
				aExportParams[1] = stm;

				try
				{
					PropertyInfo pi = type.GetProperty("EnableShapes");
					if (null != pi)
					{
						pi.SetValue(obj, true, null);
					}

					miExport.Invoke(obj,aExportParams);
				}

				catch(System.NotSupportedException)
				{
				}

				return stm;
			}
			
			return null;
		}

		/// <summary>
		/// The exported bytes as a string, the form every clipboard takes for text and RTF.
		/// </summary>
		private static string ClipboardText(MemoryStream stm)
		{
			if (stm == null)
				return null;
			return new StreamReader(new MemoryStream(stm.ToArray())).ReadToEnd();
		}

		internal void CopyPagesToClipboard( int firstPageIndex, int count )
		{
			lock (this)
			{
				DataObject data = new DataObject();

				MemoryStream stm = this.FormatClipboardData(UnitConverter.RtfExportAssembly, "DataDynamics.ActiveReports.Export.Rtf.RtfExport",
					firstPageIndex, count);
				data.SetData(DataFormats.Rtf, false, ClipboardText(stm));
				
				// Also as text
				stm = this.FormatClipboardData(UnitConverter.TextExportAssembly, "DataDynamics.ActiveReports.Export.Text.TextExport",
					firstPageIndex, count);
				data.SetData(DataFormats.Text, false, ClipboardText(stm));
				
				try
				{
					Clipboard.SetDataObject(data, true);
				}
				catch (Exception)
				{}
			}
		}

		/// <summary>
		/// Method prepares the report document to reload its pages collection with
		/// new pages.
		/// </summary>
		private void StartLoadProcess()
		{
			// Clear previous bookmarks
			this.Bookmarks.Clear();
			// Clear engine pages
			this.Pages.Clear();
			// Update our state to loading the document.
			this.inProgress = true;
			RaiseInProgressChanged(this.inProgress);
			
		}

		/// <summary>
		/// Method executes at the conclusion of a read operation (load or asynchronous load process).
		/// </summary>
		private void EndLoadProcess()
		{
			RaiseInProgressChanged(false);
			
			// Finished the load process, set our state to ready to display.
			this.inProgress = false;
			OnLoadCompleted();

			if ((this.debugSettings != null) && (this.debugSettings.LogEnabled))
			{
				try
				{ 
					// OpenOrCreate does not truncate, so a shorter dump leaves earlier content at
					// the file's end.
					FileStream fileStreamOutput = new FileStream(this.debugSettings.LogFilename, FileMode.OpenOrCreate, 
								FileAccess.Write, FileShare.Read);

					if (null != fileStreamOutput)
					{
						StreamWriter binaryWriter = new StreamWriter(fileStreamOutput, Encoding.Unicode);

						if (null != binaryWriter)
						{
							foreach (Page page in this.Pages)
							{
								string[] arr = page.ToDumpString();
								foreach (string item in arr)
								{
									binaryWriter.WriteLine(item);
								}
							}

							binaryWriter.Flush();
						}

						fileStreamOutput.Close();
						fileStreamOutput = null;
					}
				}

				catch (System.Security.SecurityException)
				{}
			}
		}
		/// <summary>
		/// Loads (opens, deserializes) a file into a document object.
		/// </summary>
		/// <param name="stream">The stream from which to read a Load Report Document (.lrd) file.</param>
		public void Load(System.IO.Stream stream)
		{
			try
			{
				// A new load cancels any URL download still in progress, so two loads do not fill
				// the same pages.
				if (this.eAsynchronousLoadState != LoadState.Done && this.dataLoader != null)
					this.dataLoader.Cancel ();

				this.StartLoadProcess();
				BinaryReader binReader = new BinaryReader(stream, Encoding.Unicode);
				if (null != binReader)
				{
					this.Pages.LoadFromBinary( binReader );
					binReader.Close();
				}
			}
			finally
			{
				// EndLoadProcess runs even if reading fails, so InProgress is always reset and
				// LoadCompleted is always raised.
				this.EndLoadProcess();
			}
		}

		/// <summary>
		/// Loads (opens, deserializes) a file into a document object.
		/// </summary>
		/// <param name="fileName">The file to open.</param>
		public void Load(string fileName)
		{
			try
			{
				try
				{
					FileInfo fi = new FileInfo(fileName);

					FileIOPermission fiop = new FileIOPermission(FileIOPermissionAccess.Read,fi.FullName);
					fiop.Demand();

					if (this.eAsynchronousLoadState != LoadState.Done && this.dataLoader != null)
						this.dataLoader.Cancel ();
				
					this.StartLoadProcess();

					FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read ,FileShare.Read);
					if (null != fileStream)
					{
						BinaryReader binReader = new BinaryReader(fileStream, Encoding.Unicode);
						if (null != binReader)
						{
							this.Pages.LoadFromBinary( binReader );
							binReader.Close();
							binReader = null;
						}

						fileStream.Close();
						fileStream = null;
					}
				}

				catch (SecurityException se)
				{
					throw se;
				}
			}

			finally
			{
				this.EndLoadProcess();
			}
		}

		/// <summary>
		/// Invoked whenever data is downloaded during asynchronous loading.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataLoader_DataAvailable(object sender, StreamEventArgs e)
		{
			this.ProcessLoadStream(e.Stream, e.Finished);
		}

		/// <summary>
		/// Event invoked when an error occurs during asynchronous download.
		/// </summary>
		/// <param name="e"></param>
		private void dataLoader_DownloadError(object sender, UrlErrorEventArgs e)
		{
			if (this.DownloadError != null)
			{
				this.DownloadError(this, e);
			}
		}

		/// <summary>
		/// Method invoked when asynchronous data is made available by the URLLoader.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="bComplete"></param>
		internal bool ProcessLoadStream(System.IO.Stream stream, bool bComplete)
		{
			bool bResult = false;
			try
			{
				bool bContinue = true;
				while (bContinue)
				{
					switch (this.eAsynchronousLoadState)
					{
							// Start the load process.
						case LoadState.Starting:
							// Starting clears the pages and then hands the reader to the page
							// loader, which advances eAsynchronousLoadState through the opening
							// states as data arrives.
							this.StartLoadProcess();

							// This is the first message, so the stream may be valid.
							if (null != stream)
							{
								this.streamReader = new BinaryReader(stream, Encoding.Unicode);

								// Go to open the document
								this.eAsynchronousLoadState = LoadState.Start;

								// Now continue on to open the document.
								bContinue = this.Pages.LoadFromBinary( this.streamReader, bComplete,
									ref this.eAsynchronousLoadState);
							}
							else
							{
								this.eAsynchronousLoadState = LoadState.Done;
							}

							break;
						
							// Let the Page's deserialize process fall thru these cases 
							// until deserialization is complete
						case LoadState.Start:
						case LoadState.FileVersion:
						case LoadState.PageCount:
						case LoadState.PageFonts:
						case LoadState.PageResources:
						case LoadState.PageSize:
						case LoadState.Page:
						case LoadState.BookmarkSignal:

							bContinue = this.Pages.LoadFromBinary( this.streamReader, bComplete,
								ref this.eAsynchronousLoadState);

							// Deserialization is complete
							if (LoadState.Done == this.eAsynchronousLoadState)
							{
								// When the loader reports Completed the loop runs once more so the
								// Completed case closes the reader and ends the load.
								bContinue = true;
							}
							break;

							// All Pages allocated. Continue deserializing bins and images
						case LoadState.Bookmarks:

							bContinue = this.Pages.LoadFromBinary( this.streamReader, bComplete,
								ref this.eAsynchronousLoadState);

							if (LoadState.Done == this.eAsynchronousLoadState)
							{
								bContinue = true;
							}

							break;

						case LoadState.Done:
							if (this.streamReader != null)
								this.streamReader.Close();
							this.streamReader = null;
							this.EndLoadProcess();

							// exit the loop
							bContinue = false;
							
							break;
					}
				}		
			}
			catch (Exception e)
			{
				// A failure during an asynchronous load (a wrong password, a damaged file) is
				// reported through DownloadError, the load takes no more of the download, and it
				// still ends so listeners are told it is over.
				this.dataLoader.DataAvailable -= new ContentEventHandler(dataLoader_DataAvailable);
				this.dataLoader_DownloadError(this, new UrlErrorEventArgs(e));
				this.EndLoadProcess();
			}

			// Always returns false.
			return bResult;
		}

		/// <summary>
		/// Method which saves a document to the specified file name.
		/// </summary>
		/// <param name="fileName">The file name to write to.</param>
		public void Save(string fileName, RdfFormat fmt)
		{
			this.Save(fileName, fmt, SaveOptions.Normal);
		}

		/// <summary>
		/// Method which saves a document to the specified file name.
		/// </summary>
		/// <param name="fileName">The file name to write to.</param>
		/// <param name="options">Flags which control how saving takes place.</param>
		public void Save(string fileName, RdfFormat fmt, SaveOptions options)
		{
			try
			{
				FileStream fileStream = null;

				if (System.IO.File.Exists(fileName))
				{
					// An existing file is truncated so no older bytes remain past the new content.
					fileStream = new FileStream(fileName, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				}
				else
				{
					fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
				}

				if (null != fileStream)
				{
					BinaryWriter binWriter = new BinaryWriter(fileStream, Encoding.Unicode);
					if (null != binWriter)
					{
						switch (fmt)
						{
							case RdfFormat.AR20:
								this.Pages.SaveToBinary(binWriter, options);
								break;

							case RdfFormat.ARNet:
								this.Pages.SaveToBinary(binWriter, 8, options);
								break;
						}
						binWriter = null;
					}
					fileStream.Close();
				}
			}
			catch (SecurityException)
			{
			}
		}
		/// <summary>
		/// Method which saves a document to the specified file name.
		/// </summary>
		/// <param name="fileName">The file name to write to.</param>
		public void Save(string fileName)
		{
			FileStream fileStream = null;

			if (System.IO.File.Exists(fileName))
			{
				fileStream = new FileStream(fileName, FileMode.Truncate, FileAccess.Write, FileShare.Read);
			}
			else
			{
				fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
			}

			if (null != fileStream)
			{
				BinaryWriter binWriter = new BinaryWriter(fileStream, Encoding.Unicode);
				if (null != binWriter)
				{
					this.Pages.SaveToBinary( binWriter, 8, SaveOptions.Normal );
				}
				fileStream.Close();
			}
		}
		/// <summary>
		/// Method which saves a document to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		public void Save(System.IO.Stream stream, RdfFormat fmt)
		{
			// A null stream is replaced by a memory stream that is then discarded, so the save
			// writes nowhere the caller can see.
			if (null == stream)
			{
				stream = new MemoryStream();
			}
			BinaryWriter binWriter = new BinaryWriter(stream, Encoding.Unicode);
			if (null != binWriter)
			{
				switch (fmt)
				{
					case RdfFormat.AR20:
						this.Pages.SaveToBinary(binWriter, SaveOptions.Normal);
						break;

					case RdfFormat.ARNet:
						this.Pages.SaveToBinary(binWriter, 8, SaveOptions.Normal);
						break;
				}

				// The writer is not closed, so the caller's stream stays open.
				binWriter = null;
			}
		}

		/// <summary>
		/// Method which saves a document to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		/// <param name="options">Flags which control how saving takes place.</param>
		public void Save(System.IO.Stream stream, RdfFormat fmt, SaveOptions options)
		{
			if (null == stream)
			{
				stream = new MemoryStream();
			}

			BinaryWriter binWriter = new BinaryWriter(stream, Encoding.Unicode);
			if (null != binWriter)
			{
				switch (fmt)
				{
					case RdfFormat.AR20:
						this.Pages.SaveToBinary(binWriter, options);
						break;

					case RdfFormat.ARNet:
						this.Pages.SaveToBinary(binWriter, FormatVersion, options);
						break;
				}
				binWriter = null;
			}
		}

		/// <summary>
		/// Method which saves a document to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		public void Save(System.IO.Stream stream)
		{
			BinaryWriter binWriter = new BinaryWriter(stream, Encoding.Unicode);
			if (null != binWriter)
			{
				this.Pages.SaveToBinary( binWriter, 8, SaveOptions.Normal);
				binWriter = null;
			}
		}


		/// <summary>
		/// Raised when the document is about to switch between InProgress states.
		/// </summary>
		internal event CellEventHandler InProgressChanged;

		/// <summary>
		/// Method which raises the InProgressChanged event.
		/// </summary>
		/// <param name="inProgress">Flag which tells whether the engine is in progress.</param>
		internal void RaiseInProgressChanged(bool inProgress)
		{
			if (this.InProgressChanged != null)
			{
				this.InProgressChanged(this, new InProgressEventArgs(inProgress));
			}
		}

		/// <summary>
		/// Rasied when the current page is changed by navigation up or down the current viewer page.
		/// </summary>
		internal event ExportEventHandler CurrentPageChanged;

		/// <summary>
		/// Method which raises the CurrentPageChanged event.
		/// </summary>
		private void OnCurrentPageChanged()
		{
			if (this.CurrentPageChanged != null)
			{
				this.CurrentPageChanged(this, new CurrentPageEventArgs(this.currentPage));
			}
		}
		/// <summary>
		/// Raised when the document has completed loading.
		/// </summary>
		[Category("Load")]
		public event LoadCompletedEventHandler LoadCompleted;

		/// <summary>
		/// Raises the LoadCompleted event.
		/// </summary>
		private void OnLoadCompleted()
		{
			if (this.LoadCompleted != null)
			{
				this.LoadCompleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Sets the orientation of the page that is about to be printed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void QueryPageSettings(Object sender, QueryPageSettingsEventArgs e) 
		{
			try
			{
				PrintDocument pd = (PrintDocument)sender;

				// Runs only before the first page is printed; later calls reuse the index that
				// OnPrintPage advances.
				if (-1 == this.currentPrintingPage) 
				{
					// Can't do the switch stmt because of Web returning 0 value at all times instead of -1
					int from = 0;
					// Outside an interactive session the print range is not consulted and FromPage
					// is always used as the starting page.
					if (System.Windows.Forms.SystemInformation.UserInteractive)
					{
						switch(pd.PrinterSettings.PrintRange)
						{
							case PrintRange.AllPages:
								from = 0;	// 0 based index for page array
								break;

							case PrintRange.SomePages:
								from = pd.PrinterSettings.FromPage - 1;	// 0 based index for page array
								break;
						}
					}
					else
					{
						from = pd.PrinterSettings.FromPage - 1;	// 0 based index for page array
					}
					this.currentPrintingPage = from;	// Slightly confusing, but (1-based) pages labelled [from]
														// will be encoded starting with the 0th page in this.Pages
														// so even though the dialog was told this was page 1, its
														// really page 0.
				}

				// Orientation is set per page so a report mixing portrait and landscape pages
				// prints each one correctly.
				if (PageOrientation.Landscape == this.Pages[currentPrintingPage].Orientation)
				{
					e.PageSettings.Landscape = true;
				}
				else
				{
					e.PageSettings.Landscape = false;
				}
			}
			catch (System.Security.SecurityException)
			{}
		}

		internal int SplitPageCount 
		{
			get 
			{
				return this.splitPageCount;
			}
		}

		/// <summary>
		/// Method that occurs at Step 3 of print process.  Causes printing to
		/// occur.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			try
			{
				if(e == null || e.Graphics == null)
					return;
				PrintDocument pd = (PrintDocument)sender;

				// Work around .NET issue where IsFirstPage is not indicating properly.
				if (-1 == this.currentPrintingPage) // currently it is the first page; e.PageSettings does not give the page number
				{
					// currentPrintingPage is -1 before the first page; FromPage is 1-based while
					// the Pages index is 0-based.
					this.currentPrintingPage = pd.PrinterSettings.FromPage - 1;	// 0 based index for page array
				}

				// PageBounds are in hundredths of an inch; convert them to device units.
				RectangleF pageBounds = new RectangleF(
					(e.PageBounds.X/100f)*e.Graphics.DpiX,
					(e.PageBounds.Y/100f)*e.Graphics.DpiY,
					(e.PageBounds.Width/100f)*e.Graphics.DpiX,
					(e.PageBounds.Height/100f)*e.Graphics.DpiY);

				// e.Graphics.VisibleClipBounds is clipped to e.MarginBounds, so the real offset is
				// taken from the printer's hard margins (hundredths of an inch), in device units.
				int hardMarginX = (int)(e.PageSettings.HardMarginX / 100f * e.Graphics.DpiX);
				int hardMarginY = (int)(e.PageSettings.HardMarginY / 100f * e.Graphics.DpiY);

				// Shift the bounds by the printer's hard margins so drawing starts at the physical
				// page edge rather than at the printable origin, then convert back to inches.
				pageBounds.Offset(-hardMarginX, -hardMarginY);
				pageBounds.X = pageBounds.X / e.Graphics.DpiX;
				pageBounds.Y = pageBounds.Y / e.Graphics.DpiY;
				pageBounds.Width = pageBounds.Width / e.Graphics.DpiX;
				pageBounds.Height = pageBounds.Height / e.Graphics.DpiY;

				Page currPage;
				currPage = (Page)this.Pages[currentPrintingPage];
				
				bool splitPageWidth = false;
				try
				{
					// Decimal comparison avoids float rounding noise deciding whether a page is
					// just barely too wide; the cast throws OverflowException for values outside
					// Decimal's range, which falls back to a comparison rounded to two places.
					Decimal currPageWidth = (Decimal)currPage.Width;
					Decimal pageBoundsWidth = (Decimal)pageBounds.Width;

					splitPageWidth = (currPageWidth > pageBoundsWidth) ? true : false;
				}
				catch (System.OverflowException)
				{
					double currPageWidth = Math.Round((double)currPage.Width, 2);
					double pageBoundsWidth = Math.Round((double)pageBounds.Width, 2);
					splitPageWidth = (currPageWidth > pageBoundsWidth) ? true : false;
				}

				// Once a split has started, splitPageCount stays above zero until every strip of
				// the page is printed, so later strips take this branch even if the width test
				// would not.
				if (splitPageWidth | this.splitPageCount > 0)
				{
					// splited width of the page to fit in printable area
					float scale = (e.Graphics.VisibleClipBounds.Width / 100f);

					if (0 == this.splitPageCount)
					{
						// Number of horizontal strips needed to print a page wider than the
						// printable area: whole strips plus one more for any remainder. Example: a
						// 10.5 inch page on 8 inch bounds gives 1 whole strip and a 2.5 inch
						// remainder, so 2 strips.
						this.splitPageCount = (int)(currPage.Width / pageBounds.Width);
						this.splitPageOffset = currPage.Width % pageBounds.Width;
						this.splitPageCount += (this.splitPageOffset > 0) ? 1 : 0;
						this.splitPageCurrent = 0;
					}

					RectangleF boundsPage = pageBounds;
					boundsPage.Width = currPage.Width;
					// Each strip shifts the full-width page left so the next slice falls inside
					// the printable area; the shift is the visible clip width (hundredths of an
					// inch scaled by /100) times the strip number.
					boundsPage.Offset( - (scale * this.splitPageCurrent), 0);
					currPage.Draw(e.Graphics, boundsPage, 1f, 1f, true);
				
					// next part of split
					this.splitPageCurrent++;
					// After the last strip, move to the next document page and reset the split
					// state so the next page starts its own split calculation.
					if (this.splitPageCurrent >= this.splitPageCount)
					{
						// currentPrintingPage advances only after all strips are done, so one
						// document page can take several printed sheets.
						this.currentPrintingPage++;
						this.splitPageOffset = 0;
						this.splitPageCount = 0;
						this.splitPageCurrent = 0;
					}
				}
				else // default
				{
					currPage.Draw(e.Graphics, pageBounds, 1f, 1f, true);			
					this.currentPrintingPage++;
				}

				// Set HasMorePages correctly
				switch(printer.PrinterSettings.PrintRange)
				{
					case PrintRange.AllPages:
						e.HasMorePages = this.currentPrintingPage < pd.PrinterSettings.MaximumPage;
						break;

					case PrintRange.SomePages:
						e.HasMorePages = this.currentPrintingPage < pd.PrinterSettings.ToPage;
						break;
				}
			}
			catch 
				(System.Security.SecurityException)
			{}
		}

		/// <summary>
		/// Returns false when the printer is missing or its page range covers
		/// the whole document, otherwise true.
		/// </summary>
		/// <param name="pageCount"></param>
		private bool CurrentPrintSettingsAreAll(int pageCount)
		{
			if (this.printer == null)
			{
				return false;
			}
			int start = this.printer.PrinterSettings.FromPage;
			int end = this.printer.PrinterSettings.ToPage;

			// Returns false when the range already covers every page, true otherwise; Print uses
			// true to preselect SomePages in the dialog and false to preselect AllPages.
			if (1 == start && end == pageCount)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		#endregion | Internal Methods and Properties |
	}
}
