using System;
namespace DataDynamics.JaldaFen.PdfEngine
{
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections;
	using System.Threading;
	using System.Collections.Specialized;
	using System.IO.IsolatedStorage;

	/// <summary>
	/// Pages collection (internal).
	/// </summary>
	internal class PdfDocumentWriter
	{
		private const int bufferSize = 16384;
		private const string tempName = "PdfExport";

		private IsolatedStorageFile _isoStore;
		private Stream _tempFile;
		private string _tempFileName;
		private BinaryWriter _reader;
		private long _current_stream_pos;
		internal string tempDirectory;
		private RenderContext _render;
		private ArrayList _pageCollection;
		private bool _disposed = false;
		private ArrayList _streams = new ArrayList();
		internal bool useTempFiles = true;
		private bool _tempDirWasCreated = false;
		private StringCollection _tempFiles = null;

		private static byte[] _readTempFileBuffer = new byte[bufferSize];
		private static readonly object _readTempFileBufferSync = new object();
		private static AutoResetEvent _tempFileSync = new AutoResetEvent( true );
		private static int tmpDocumentCount = -1;

		public PdfDocumentWriter( RenderContext render )
		{
			_render = render;
		}

		public PdfEnginePage CreatePage()
		{
			if ( _pageCollection == null )
				_pageCollection = new ArrayList();
			
			PdfEnginePage sp = new PdfEnginePage( _render );
			_pageCollection.Add( sp );
			return sp;
		}

		public int PageCount
		{
			get { return _pageCollection.Count;	}
		}
		
		public PdfEnginePage this[ int index ]
		{
			get { return (PdfEnginePage)_pageCollection[ index ]; }
		}

		public void ReleaseResources()
		{
			Dispose( true );
			GC.SuppressFinalize( this ); 
		}


		protected virtual void Dispose( bool disposing )
		{
			if ( !_disposed )
			{
				if ( disposing )
				{
					// The Dispose() has been called, therefore we dispose managed resources.
					if ( _pageCollection != null )
					{
						foreach ( PdfEnginePage sp in _pageCollection )
							sp.Dispose();
					}

					if ( _streams != null )
					{
						_streams.Clear();
						_streams = null;
					}

					if ( _tempFile != null )
					{
						_tempFile.Close();
						_tempFile = null;
					}

					if ( _reader != null )
					{
						_reader.Close();
						_reader = null;
					}

					// Deletes all temporary files from iso storage or
					// from user-defined pass. It checks is the pass was not specified
					// or was defined as an empty string then the temp dir is iso storage.
					// f the pass was specified then all temp files will be deleted from
					// this directory.
					if ( _isoStore != null && _tempFileName != null )
					{
						// The condition is always true, so whenever an isolated store and a temp
						// file name are both set, that file is deleted.
						if ( _tempFileName == string.Empty || _tempFileName != string.Empty )
						{
							_isoStore.DeleteFile( _tempFileName );
							_tempFileName = null;
						}
					}

					// Files placed in a chosen folder are deleted one by one, and a failure to
					// delete one is ignored so the rest are still tried.
					if ( tempDirectory != null && tempDirectory.Length > 0 )
					{
						if ( _tempFiles != null && _tempFiles.Count != 0 )
						{
							// Iterates through all temp files, which were created
							// for current document and removes them.
							foreach ( string s in _tempFiles )
							{
								try
								{
									File.Delete( s );
								}
								catch ( Exception )
								{}
							}
							_tempFiles.Clear();
							_tempFiles = null;
						}

						// The folder is removed only when this writer created it, so a folder that
						// already existed is left in place.
						if ( _tempDirWasCreated )
							Directory.Delete( tempDirectory );
					}
					_disposed = true;
				}
			}
		}

		internal bool OptimizeMemory
		{
			get { return useTempFiles;	}
			set { useTempFiles = value;	}
		}

		internal string OptimizeMemoryLocation
		{
			get{ return tempDirectory;	}
			set{ tempDirectory = value;}
		}


		/// <summary>
		/// Writes whole document
		/// </summary>
		/// <param name="writer"></param>
		public void WriteDocument( RenderContext root, PdfObjectWriter writer )
		{
			bool enabled = true;
			ArrayList sizes = new ArrayList();	// Array of page object positions.
			root.fontCache.PreWrite();			// Pre-Writing of Font Cache.
			int fontDicSize = root.fontCache.GetDictionarySize();

			// Stream for membering into array of sizes.
			MemoryStream ms = new MemoryStream();
			PdfObjectWriter tmpwriter = new PdfObjectWriter( ms, _render.psSettings );
			tmpwriter.encrypt = writer.encrypt;
			// Page objects are numbered after the five fixed objects and the font dictionary, so
			// with a font dictionary size of 3 the first page object gets id 8.
			tmpwriter.WobjectBegins( 5 + fontDicSize );
			// This value is connected with document size (used in branches).
			// Using of it allows as get the same objects id in branches and in 
			// main detached array, where "Kids" array sets it.
			int documentPartSize = 4;

			int count = this._pageCollection.Count;
			GraphicsContext pi = new GraphicsContext();
			pi.writer = tmpwriter;
			pi._graphics = Graphics.FromHwnd( System.IntPtr.Zero );
			pi.Images = root.GetImageResources();
			pi.Patterns = root.GetPatternTable();

			for ( int i = 0; i < count; i++ ) 
			{
				PdfEnginePage page = (PdfEnginePage)_pageCollection[i];
				if ( OptimizeMemory )
					page.LoadContentStream();
				// The page object's id is recorded before rendering so that the Kids array of the
				// page tree can refer to it.
				sizes.Add( tmpwriter.WobjPos() );
				pi.visibleHeight = page.Size.Height;
				pi.fontCache = root.fontCache;
				pi.xoffset = _render.GetOffsetLeft();
				pi.yoffset = _render.GetOffsetTop();

				page.WritePage( tmpwriter,
								 i == 0,
								 documentPartSize,
								 pi,
								 root.psSettings != 0 && root.vectorOutput == enabled );
				pi.ResetClip();
				page.Dispose();
			}
			pi._graphics.Dispose();
			pi._graphics = null;

			// The paper rectangle takes the id that follows the fixed objects, the fonts and every
			// object the pages wrote to the temporary writer.
			root.paperRect.Write( writer, 5 + fontDicSize + tmpwriter.WobjCount() );

			// Writes document part of resourses
			writer.WobjBegin();
			writer.WputsNoNL( "\n[/PDF /Text /ImageC]\n" );
			writer.WobjEnd();

			// Writes zero detached object. This is a root object for all 2th generation of
			// document child objects. It is a keeper of all page object and other resourses.
			// This params are written into page.
			writer.WobjBegin();
			writer.Wputs( "<<" );
			writer.Wputs( "/Type /Pages" );
			writer.Wprintf( "/Count {0}", sizes.Count );
			writer.WputsNoNL( "/Kids [" );
			int size = sizes.Count;
			for ( int i = 0; i < size; i++ )
				writer.WprintfNoNL( "{0} 0 R ", (int)sizes[i] );
			writer.Wputs( "]" );
			writer.Wputs( ">>" );
			writer.WobjEnd();

			root.fontCache.Write( writer );
			writer.Wxref( tmpwriter );

			_render.annots.Write( writer, this, sizes, root.psSettings );

			// Recives the encrypt groups starting position.
			int encrObjStart = -1;
			if ( writer.encrypt != null )
			{
				encrObjStart = writer.WobjBegin();
				writer.encrypt.Write( writer );
				writer.WobjEnd();
			}

			// Recives the info object starting position.
			int infoObjStart = -1;
			if ( root.info != null )
				infoObjStart = root.info.Write( writer );

			long xrefPosition = writer.WxrefPosition();
			writer.Wputs( "xref" );
			// The table counts one more entry than there are objects, to hold the free entry for
			// object 0.
			writer.Wprintf( "0 {0}", writer.WobjCount() + 1 );

			// Last(additional) cross registration link.
			writer.Wputs( "0000000000 65535 f" ); 

			// Document cross reference table. From zero to the last object.
			int position = 10;
			for ( int i = 0; i < writer.WobjCount(); i++ )
			{
				// Cross-reference offsets are written as ten digits padded with zeros.
				string s = String.Format( "{0:0000000000}", position );
				writer.Wputs( s + " 00000 n" );
				position += writer.WobjSize( i );
			}

			writer.Wputs( "trailer" );
			writer.Wputs( "<<" );
			writer.Wprintf( "/Size {0}", writer.WobjCount() + 1 );
			writer.Wputs( "/Root 1 0 R" );

			if ( writer.encrypt != null )
			{
				// The same encryption ID bytes are written for both parts of the ID array.
				byte[] m = PdfObjectWriter.PSFORMATSTRING( writer.encrypt.ID );
				writer.WputsNoNL( "/ID [(" );
				writer.WputBytes( m );
				writer.WputsNoNL( ") (" );
				writer.WputBytes( m );
				writer.WputsNoNL( ")]\r\n" );
				writer.WprintfNoNL( "/Encrypt {0} 0 R\r\n", encrObjStart );
			}

			// When no info object exists, the trailer refers to object -1.
			writer.Wprintf( "/Info {0} 0 R", infoObjStart );
			writer.Wputs( ">>" );
			writer.Wputs( "startxref" );
			writer.Wprintf( "{0}", xrefPosition ); 
			writer.Wputs( "%%EOF" );
		}


		/// <summary>
		/// Writes a page rendered data to the temporary file and releases the page's buffered data.
		/// </summary>
		/// <param name="psPage"></param>
		internal void Close( PdfEnginePage psPage )
		{
			if ( !useTempFiles )
				return;
			Stream psStream = psPage.GetContentStream();
			psStream.Position = 0;
			long psStreamSize = psStream.Length;

			// When free segments are listed, the page goes into the first one large enough for its
			// content and that segment is removed from the list; if none fits, the page is written
			// at the end of the file.
			int tmpstreamsCount = _streams.Count;
			bool written = false;
			if ( tmpstreamsCount > 0 )
			{
				for ( int i = 0; i < tmpstreamsCount; i++ )
				{
					StreamSegment ts = (StreamSegment)_streams[i];
					if ( ts.Size >= psStreamSize )
					{
						_streams.RemoveAt( i );
						psPage.SourcePosition = psStreamSize;
						psPage.SourceLength = psStreamSize;
						psPage.SourceOffset = ts.Offset;
						_tempFile.Position = ts.Offset;
						// The read buffer is static and shared by all writers, so access goes
						// through a lock, and the buffer only ever grows to hold the largest page.
						lock ( _readTempFileBufferSync )
						{						
							if ( _readTempFileBuffer.Length < psStreamSize )
								_readTempFileBuffer = new byte[psStreamSize];
							// The casts to int limit a single page's content to int.MaxValue
							// bytes.
							psStream.Read( _readTempFileBuffer, 0, (int)psStreamSize );			
							_reader.Write( _readTempFileBuffer, 0, (int)psStreamSize );	
						}
						written = true;
						break;
					}
				}
			}
			if ( !written )
			{
				psPage.SourcePosition = psStreamSize;
				psPage.SourceLength = psStreamSize;
				psPage.SourceOffset = _current_stream_pos;
				if ( _tempFile == null )
					CreateTempFile();
				_tempFile.Position = _current_stream_pos;
				lock ( _readTempFileBufferSync )
				{
					if ( _readTempFileBuffer.Length < psStreamSize )
						_readTempFileBuffer = new byte[psStreamSize];
					psStream.Read( _readTempFileBuffer, 0, (int)psStreamSize );			
					_reader.Write( _readTempFileBuffer, 0, (int)psStreamSize );	
					// The next page is appended at the end of the file, so pages follow one
					// another in order.
					_current_stream_pos = _tempFile.Length;
				}
			}
			psPage.Reset();	// Removes temporary page stream data.
		}

		internal Stream Stream
		{
			get{ return _tempFile; }
		}

		/// <summary>
		/// Creates a storage.
		/// If the temp directory is not set, the temporary file is created
		/// in isolated storage; otherwise it is created in that directory.
		/// </summary>
		private void CreateTempFile()
		{
			if ( OptimizeMemoryLocation == null || OptimizeMemoryLocation.ToLower() == string.Empty )
			{
				if ( _isoStore == null )
				{
					try
					{
						// A static event lets only one writer at a time choose a file name and
						// create the file, so two writers cannot pick the same name.
						_tempFileSync.WaitOne();
						_isoStore = IsolatedStorageFile.GetStore( IsolatedStorageScope.User |
																	IsolatedStorageScope.Assembly,
																	null, null );			
						string prefix = 
							string.Format( "{0}*.tmp", tempName );

						string[] s = _isoStore.GetFileNames( prefix );

						int tempCount = s.Length;

						// The static counter starts one past the number of existing temp files and
						// is shared by every writer in the process.
						if ( tmpDocumentCount == -1 )
							tmpDocumentCount = tempCount + 1;

						// Generates temp file name:					
						_tempFileName = 
							string.Format( "{0}{1}.tmp", tempName, tmpDocumentCount );

						for ( int i = 0; i < tempCount; i++ )
						{
							if ( s[i].CompareTo( _tempFileName ) == 0 )
							{
								// Stepping i back means the same entry is checked again with the
								// new name, so the counter keeps rising until the name no longer
								// matches that entry.
								i--;
								tmpDocumentCount++;
								_tempFileName = 
									string.Format( "{0}{1}.tmp", tempName, tmpDocumentCount );
							}
						}

						try 
						{
							// CreateNew makes creation fail if the name is already taken; in that
							// case temp files are switched off and no exception is thrown.
							_tempFile = 
								new IsolatedStorageFileStream( _tempFileName, FileMode.CreateNew, FileAccess.ReadWrite,
																FileShare.None, _isoStore );

							_reader = new BinaryWriter( _tempFile, Encoding.Unicode );
							_current_stream_pos = 0;
						}
						catch( Exception )
						{
							OptimizeMemory = false;
						}
					}
					catch ( Exception )
					{
						OptimizeMemory = false;
					}
					finally
					{
						_tempFileSync.Set();
					}
				}
			}
			else
				try 
				{
					_tempFileSync.WaitOne();
					if ( tmpDocumentCount == -1 )
						tmpDocumentCount = 1;

					string t = OptimizeMemoryLocation;

					// Checks is there such path or no. If not - creates it.
					try
					{
						if ( !Directory.Exists( t ))
						{
							// The folder is flagged as created here so that Dispose removes only
							// folders this writer made.
							Directory.CreateDirectory( t );
							_tempDirWasCreated = true;
						}
					}
					catch( Exception e )
					{
						throw e;
					}

					// Generates temp file name:					
					_tempFileName = 
						Path.Combine( t, tempName + tmpDocumentCount + ".tmp" );

					// The counter is increased until the name does not match any existing file in
					// the folder.
					while ( System.IO.File.Exists( _tempFileName ) )
					{
						tmpDocumentCount++;
						_tempFileName = 
							Path.Combine( t, tempName + tmpDocumentCount + ".tmp" );
					}

					if ( _tempFiles == null )
						_tempFiles = new StringCollection();

					// The name is kept so Dispose can delete the file later.
					if ( !_tempFiles.Contains( _tempFileName ) )
						_tempFiles.Add( _tempFileName );

					_tempFile = 
						new FileStream( _tempFileName, FileMode.CreateNew, FileAccess.ReadWrite );

					_reader = new BinaryWriter( _tempFile, Encoding.Unicode );
					_current_stream_pos = 0;
				}
				catch ( Exception e )
				{
					// Unlike the isolated storage path, a failure in a chosen folder turns off
					// temp files and the exception is thrown again to the caller.
					OptimizeMemory = false;
					throw e;
				}
				finally
				{
					_tempFileSync.Set();
				}
		}
	}

	internal struct StreamSegment
	{
		/// <summary>Passes information into memtemp class.</summary>
		public StreamSegment( long index, long size )
		{
			Offset	= index;
			Size	= size;
		}
		/// <summary>Stream position into temp file.</summary>
		public long Offset;
		/// <summary>The size of stream.</summary>
		public long Size;
	}
}
