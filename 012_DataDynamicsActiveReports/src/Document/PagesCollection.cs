using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Drawing.Design;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Represents a collection of pages in a document.
	/// </summary>
	public class PagesCollection : CollectionBase,IDisposable,ICloneable
	{
        /// <summary>
        /// Starts signalled, so the first WaitOne passes. It serialises temp-file naming across all
        /// instances in the process, because FileID and the name scan are shared.
        /// </summary>
        private static AutoResetEvent SaveIsolatedStorageFileLock = new AutoResetEvent(true);

        /// <summary>
        /// Holds -1 until the first temp file is made and is never reset afterwards. It is shared
        /// by every instance in the process.
        /// </summary>
        private static int FileID = -1;


		/// <summary>
		/// Gives a 16384-byte starting copy buffer for CacheThisPage; it grows to the largest page
		/// written and never shrinks.
		/// </summary>
		private const int fiePointerIncrement=0x4000;

		// specials to the document type
		private FontsCollection fonts;		// the document fonts that this document uses
		private short file_version;			// file_version number of the rdf file
		private Guid fileGuid;				// guid for the file_version - to ensure we load the correct file_version in
		private Guid fileGuid_version2;		// guid for the file_version - to ensure we load the correct file_version in
        private Guid fileGuidCurrent;		// (private)Guid to use for the save... will be the same as one of the above.
		private short [] passwordSalt;		// salt used to encrypt the password to the document
		private uint pagesToLoad;			// this is not the same as the page count, although after the file has been loaded it should be the same
		private uint pagesLoaded;			// number of pages loaded
		private uint iPageSize;				// page size of the page being loaded.
		private short secured;				// bookmark signal read during the optimized load
		
		private Document document;		// the parent document object
		private bool disposed;				// has dispose been called?

		private ResourceTable resources;

		private IsolatedStorageFile storeFile;
		private IsolatedStorageFileStream iStream;
		private string fileName;
		private BinaryWriter theFileWriter;
		private long colPos;
		internal ArrayList freeSpaceCol;
        private byte[] data;

        /// <summary>
		/// Cleans up the collection.
		/// </summary>
		public PagesCollection()
		{
			// The two format guids and the password salt are constants of this file format.
			this.fileGuid = new Guid("3f2b6a41-8d1e-4c5a-9b07-52e1c4a7d901");
			this.fileGuid_version2 = new Guid("7c9e0d52-1a3b-4f6e-8d24-6b5f3e8a1c02");
			this.fileGuidCurrent = this.fileGuid_version2;
			// There are 8 entries; the encode and decode loops wrap their index at 8, so changing
			// the length breaks files already saved.
			this.passwordSalt = new short[] { 0x2f1, 0x137, 0x4a9, 0x0c5, 0x3e2, 0x1d8, 0x26b, 0x054 };
			this.freeSpaceCol = new ArrayList();
			this.data = new byte[fiePointerIncrement];
		}

		~PagesCollection()
		{
			Dispose( false );
		}
	
		/// <summary>
		/// Releases resources used by the PagesCollection.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	
		/// <summary>
		/// Releases the resources used by the Report.
		/// </summary>
		/// <param name="disposing">a boolean value indicating whether or not to release managed resources.</param>
		protected virtual void Dispose( bool disposing )
		{
			// The finalizer path only releases the temp file; the list and fonts are cleared only
			// by an explicit Dispose.
			if ( !disposed)
			{
				if( disposing )
				{
					List.Clear();
					if(this.fonts!=null)
					{
						this.fonts.Dispose();
						this.fonts=null;
					}
					this.freeSpaceCol.Clear();
					this.freeSpaceCol=null;
					
					this.ClearDataCollection();
					disposed=true;
				}
				this.ClearDataCollection();
			}
		}

		/// <summary>
		/// Closes the stream and the writer before deleting the temp file, since isolated storage
		/// cannot delete a file that is still open.
		/// </summary>
		internal void ClearDataCollection()
		{
            //close and then delete the file if there is one
            if (this.iStream != null)
			{
				this.iStream.Close();
				this.iStream = null;
			}
			
			if (this.theFileWriter != null)
			{
				this.theFileWriter.Close();
				this.theFileWriter = null;
			}
			
			if(this.storeFile != null)
			{
				//this is to ensure the file gets deleted on dispose... happens if we error opening... or
				//someone doesn't call the persist on the document
				if (this.fileName != null)
				{
                    if (this.fileName == string.Empty || this.fileName.Length != 0)
                    {
                        this.storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
                        storeFile.DeleteFile(this.fileName);
                        storeFile.Close();
                    }
				}
				this.storeFile.Dispose();
				this.storeFile = null;
				this.fileName = null;
			}
		}

		private bool IsolatedStreamCreated
		{
			get
			{
				return this.iStream!=null;
			}
		}
		
		/// <summary>
		/// Used to persist the page to disk... this will the remove the page from memory
		/// </summary>
		/// <param name="page"></param>
		internal void CacheThisPage(Page page)
		{
            //return if the document is null.. cannot do it then
			if (document==null||!document.CacheToDisk)
				return;
			
			Stream stream=page.GetCompressedStream(CompressionFormat.Iso);
			stream.Position=0;
			long streamLength=stream.Length;

			int len=freeSpaceCol.Count;
			bool stored=false;
			if (len>0)
			{
				//go get one that will fit
				for (int i=0; i < len;i++)
				{
					FreeSpaceItem tempFreeSpace=(FreeSpaceItem)freeSpaceCol[i];
					// This is first fit, not best fit. With free slots of 2000 and 8000 bytes, a
					// 3000-byte page takes the 8000 slot, and the spare 5000 bytes stay unused
					// until that page is removed.
					if (tempFreeSpace.freeSpaceLength >= streamLength)
					{
						freeSpaceCol.RemoveAt(i);

						page.TempFileSize=streamLength;
						// The whole slot size is kept, not just the bytes written, so
						// OnRemoveComplete returns the full slot. In the example above the size is
						// 3000 and the free size is 8000.
						page.TempFileFreeSize=tempFreeSpace.freeSpaceLength;
						page.TempFileIndex=tempFreeSpace.index;
						
						// The writer wraps iStream, so it writes at the position set here.
						this.iStream.Position=tempFreeSpace.index;
                        if (data.Length < streamLength)
                        {
                            data=new byte[streamLength];
                        }
                        stream.Read(data,0,(int)streamLength);
                        theFileWriter.Write(data, 0, (int)streamLength);
						stored=true;
						break;
					}
				}
			}
			if (!stored)
			{
				//we didn't find a free space item so we need to add a new one at the end
				page.TempFileSize=streamLength;
				page.TempFileFreeSize=streamLength;
				
				page.TempFileIndex=colPos;
                if (this.iStream == null)
                {
                    CreateIsolatedStorageFile();
                    if (this.iStream == null)
                    {
                        // When no temp file can be made, the page keeps its canvas items in
                        // memory.
                        return;
                    }
                }
                this.iStream.Position = colPos;
                if (data.Length < streamLength)
                {
                    data = new byte[streamLength];
                }
                stream.Read(data, 0, (int)streamLength);
                theFileWriter.Write(data, 0, (int)streamLength);
				// Only appends move colPos; reusing a slot leaves the end of the file unchanged.
				colPos=this.iStream.Length;//update the colPos value 
			}
            page.Pages = this;
            page.ClearCanvasItems();
            // Forces a collection so the canvas memory just cleared is reclaimed at once; every
            // cached page pays this cost.
            GC.Collect();
		}
		
		
		private void CreateIsolatedStorageFile()
		{	
			if(this.storeFile==null)
			{
				try
				{	
					SaveIsolatedStorageFileLock.WaitOne();
					
					storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly,null,null);
					string searchTerm = String.Format("{0}*.tmp", document.Name);
					
					string[] fileNames = storeFile.GetFileNames(searchTerm);
					int len = fileNames.Length;
					
					// Example: document "Rpt" with Rpt1.tmp and Rpt2.tmp present gives FileID 3
					// and the name Rpt3.tmp. A later instance starts from 3 again, meets Rpt3.tmp
					// in the scan and moves on to 4.
					if(FileID==-1)
						FileID=len+1;
					
					this.fileName = String.Format("{0}{1}.tmp", document.Name, FileID);

					for(int index = 0; index < len; index++)
					{
						if(fileNames[index].CompareTo(this.fileName) == 0) 
						{
							index--;
							FileID++;
							this.fileName = String.Format("{0}{1}.tmp", document.Name, FileID);
						}
					}

					#region set the file reader and write to the same stream... also and set the file position
					try
					{
						// CreateNew throws if the name already exists; the catch then turns
						// caching off and the document works from memory.
						iStream = new IsolatedStorageFileStream(this.fileName,FileMode.CreateNew,FileAccess.ReadWrite,FileShare.None,storeFile);
						theFileWriter = new BinaryWriter(this.iStream,System.Text.Encoding.Unicode);
						colPos = 0;
					}
					catch(Exception)
					{
						//couldn't create the file behind, access error most likely.  Just use memory
						document.CacheToDisk = false;
					}
					#endregion
				}
				catch(Exception)
				{
                    this.document.CacheToDisk = false;
				}
				finally
				{
					// Released in finally so a failed creation cannot leave other instances
					// blocked on WaitOne.
					SaveIsolatedStorageFileLock.Set();
				}
			}
		}


		private void ResetTheFilePointer()
		{
			colPos=0;
			this.iStream.Position=0;
		}
		
		internal IsolatedStorageFileStream IsolatedStream{get{return iStream;}}
		internal FreeSpaceCollectionEnumerator GetFreeSpaceEnumerator()
		{
			return new FreeSpaceCollectionEnumerator(this);
		}

		/// <summary>
		/// Gets the document that this pages collection belongs to.
		/// </summary>
		internal Document Document
		{
			get
			{
				return document;
			}
			set
			{
				document=value;
			}
		}

		/// <summary>
		/// Gets the resources
		/// </summary>
		internal ResourceTable Resources
		{
			get
			{
				// Created on first use and linked back to this collection through doc.
				if (resources == null)
				{
					resources=new ResourceTable();
					resources.doc=this;
				}
				return resources;
			}
		}

		/// <summary>
		/// Gets the collection of fonts that this page collection uses.
		/// </summary>
		public FontsCollection Fonts
		{
			get
			{
				if ( this.fonts == null )
				{
					this.fonts=new FontsCollection();
				}
				return this.fonts;
			}
		}

		#region Load and helpers

		/// <summary>
		/// Reads the layout written by SaveToBinary. It throws ApplicationException on an unknown
		/// guid, a version above Document.FormatVersion, or a wrong password.
		/// </summary>
		internal void LoadFromBinary(BinaryReader reader)
		{
		    //if the document is cache to disk... create the file with IsolatedStorage
            if (document.CacheToDisk)
            {
                // A temp file left from an earlier load is reused from its start rather than
                // recreated.
                if (!IsolatedStreamCreated)
                {
                    CreateIsolatedStorageFile();
                }
                else
                {
                    ResetTheFilePointer();
                }
            }

		    this.fileGuidCurrent = GuidSerializer.ReadGuid(reader);

            if (this.fileGuid_version2.CompareTo(this.fileGuidCurrent) != 0 && this.fileGuid.CompareTo(this.fileGuidCurrent) != 0)
		    {
                //this is not the correct file_version
                throw new ApplicationException("Invalid file format, the guids do not match");
		    }

            this.file_version = reader.ReadInt16();

		    if(this.file_version>Document.FormatVersion )
			{
                //This is not the correct file_version ereader.
				throw new ApplicationException("Incorrect version number, the version number is greater than version 3");
			}

            uint loadPageCount = reader.ReadUInt32();

			// Fonts are present only when there are pages, as SaveToBinary writes them.
			if(loadPageCount!=0)
			{
				// read in the fonts
				Fonts.Load(reader);
			}
			if(this.resources!=null)
			{
				this.resources.Clear();
			}
            //if this is a secured document we need to perform the check here
			if(this.fileGuid_version2==this.fileGuidCurrent)
			{
                //check to see if it is a secured file
				bool securedFile=reader.ReadBoolean();
				if(securedFile)
				{
					//is secured so get the password
					if (this.document==null)
					{
				        throw new ApplicationException("Document object is null, cannot get the password property from it");
					}
					// The length is in bytes and includes the zero terminator, so a value of 6
					// gives 3 chars.
					short stringLength=reader.ReadInt16();
					char[] password=new char[stringLength/2];
					
					//read in the password into the code and char array
					password=reader.ReadChars((stringLength/2));
					
					//decide the password to see if this user can open the file
					int c=0;
					int j=0;
					while(password[c]!=(char)0)
					{
						// This reverses the save encoding (subtract 1, then XOR with the same salt
						// entry), cycling through the 8 salt entries.
						password[c]=(char)((short)passwordSalt[j] ^ ((short)password[c] - 1));
						c++;
						j++;
						if (8==j)
						{
							j=0;
						}
					}
					string pass=new string(password);
					if(string.Compare(pass,this.document.Password,false,CultureInfo.InvariantCulture)!=0)
					{
						throw new ApplicationException("The passwords do not match");
					}
				}
			}

            // Existing pages are dropped only after the header and password have passed, so a
            // failed load keeps them.
            Clear();

			//load the pages in
			for (int i=0;i < loadPageCount;i++)
			{
				reader.ReadUInt32(); //this count number isn't used in this code at all right now, but could be.
				//will need to be changed slightly if that is the case due to how the file gets loaded in
				Page pg=new Page();
				if (pg!=null)
				{
					pg.Fonts=Fonts;
					pg.Resources=Resources;
					pg.LoadPage(reader,this.file_version);
					Add(pg);
				}
			}

		    //see if the bookmarks exist... should in version 3, might in 2.. means doesn't exist in 1
            short secondFile = reader.ReadInt16();
            // A flag of 1 means bookmarks follow; any other value means none.
            if (1 == secondFile)
		    {
		        if (this.document == null)
		        {
		            throw new ApplicationException("The document object is null, cannot load the bookmarks");
		        }
		        
				this.document.Bookmarks.Read(reader, this);
		    }
		}

		internal void SetFonts(FontsCollection fonts)
		{
			this.fonts=fonts;
		}

		/// <summary>
		/// Incremental load for data that arrives in pieces. theLoadState carries progress between
		/// calls, and finished says no more data is coming. It returns false when it needs more
		/// data, when the file version is too new (the state then stays at FileVersion), and also
		/// once Done is reached.
		/// </summary>
		internal bool LoadFromBinary(BinaryReader reader,bool finished,ref LoadState theLoadState)
		{
		    //create the file with IsolatedStorage or reset its file pointer
            if (!IsolatedStreamCreated)
            {
				CreateIsolatedStorageFile(); 
            }
            else
            {
                ResetTheFilePointer();
            }

		    bool ret = true;
		    Page pg;
		    while (ret && LoadState.Done != theLoadState)
		    {
		        try
		        {
		            switch (theLoadState)
		            {
		                case LoadState.Start:
		                    //load guid
		                    this.fileGuidCurrent = GuidSerializer.ReadGuid(reader);
		                    theLoadState = LoadState.FileVersion;

		                    break;

		                case LoadState.FileVersion:
                            //load file version
		                    this.file_version = reader.ReadInt16();

		                    if (this.file_version > Document.FormatVersion)
		                    {
		                        return false;
		                    }

		                    theLoadState = LoadState.PageCount;

		                    break;

		                case LoadState.PageCount:
                            //load page count
		                    this.pagesToLoad = reader.ReadUInt32();
		                    this.pagesLoaded = 0;
		                    // A document with no pages has no fonts and goes from its security
		                    // flag straight to the bookmarks, as the file loader reads it.
		                    theLoadState = this.pagesToLoad == 0 ? LoadState.PageResources : LoadState.PageFonts;

		                    break;

		                case LoadState.PageFonts:
                            //load page fonts
		                    Fonts.Load(reader);
		                    theLoadState = LoadState.PageResources;

		                    break;

					case LoadState.PageResources:
                            //check if secured
		                    if (this.fileGuid_version2 == this.fileGuidCurrent)
		                    {
		                        //check to see if it is a secured file
		                        bool securedFile = reader.ReadBoolean();
		                        if (securedFile)
		                        {
		                            //is secured so get the password
		                            if (this.document == null)
		                            {
		                                throw new ApplicationException("The document object is null, cannot get the password property from it");
		                            }

		                            short stringLength = reader.ReadInt16();
		                            char[] password = new char[stringLength/2];

		                            //read in the password into the code and char array
		                            password = reader.ReadChars((stringLength/2));

		                            //decide the password to see if this user can open the file
		                            int c = 0;
		                            int j = 0;
		                            while (password[c] != (char) 0)
		                            {
		                                password[c] = (char) ((short) passwordSalt[j] ^ ((short) password[c] - 1));
		                                c++;
		                                j++;
		                                if (8 == j)
		                                {
		                                    j = 0;
		                                }
		                            }
		                            string pass = new string(password);
		                            if (string.Compare(pass, this.document.Password, false, CultureInfo.InvariantCulture) != 0)
		                            {
		                                throw new ApplicationException(
		                                    "The passwords do not match, Document object password may not be set correctly");
		                            }
		                        }
		                    }

		                    theLoadState = this.pagesToLoad == 0 ? LoadState.BookmarkSignal : LoadState.PageSize;

		                    break;

		                case LoadState.PageSize:
                            //get page size ...  will test to see if can load the whole page
		                    if (reader.BaseStream.Length - reader.BaseStream.Position < 4 && !finished)
		                    {
		                        ret = false;
		                    }
		                    else
		                    {
		                        // Example: a declared size of 1000 makes the Page state wait until
		                        // 1128 bytes are unread, unless finished is set.
		                        this.iPageSize = reader.ReadUInt32() + 128; //128 is buffer, can be increased if needed
		                        theLoadState = LoadState.Page;
		                    }

		                    break;

		                case LoadState.Page:
                            //load entire page if possible, otherwise exit routine to get more data from socket
		                    if (reader.BaseStream.Length - reader.BaseStream.Position < this.iPageSize && !finished)
		                    {
		                        ret = false;
		                    }
		                    else
		                    {
		                        pg = new Page();
		                        if (pg != null)
		                        {
		                            pg.Resources = Resources;
		                            pg.LoadPage(reader,this.file_version);
		                            Add(pg);
		                        }
		                        this.pagesLoaded++;

		                        if (this.pagesLoaded < this.pagesToLoad)
		                        {
		                            theLoadState = LoadState.PageSize;
		                        }
		                        else
		                        {
		                            theLoadState = LoadState.BookmarkSignal;
		                        }
		                    }

		                    break;

		                case LoadState.BookmarkSignal:
                            //see if bookmarks come next
		                    this.secured = reader.ReadInt16();
		                    theLoadState = LoadState.Bookmarks;

		                    break;

		                case LoadState.Bookmarks:
                            //load bookmarks and set as done
		                    if (finished)
		                    {
		                        if (1 == this.secured)
		                        {
		                            this.document.Bookmarks.Read(reader, this);
		                        }

		                        theLoadState = LoadState.Done;
		                    }
		                    // This is false even when Done is reached, so callers must check
		                    // theLoadState to tell completion from a wait for more data.
		                    ret = false;
		                    break;
		            }
		        }
		        catch (EndOfStreamException)
		        {
		            //don't worry here, there isn't enough to parse, so just stop parsing and return
		            ret = false;
		        }
		    }
		    return ret;
		}

		#endregion Load and helpers

		#region Save and helpers

		internal void SaveToBinary(BinaryWriter writer,SaveOptions options)
		{
			this.SaveToBinary(writer,2,SaveOptions.Normal);
		}
		
		/// <summary>
		/// The stream is returned positioned at its end, so callers must rewind before reading. The
		/// writer is not disposed, which would also close the stream.
		/// </summary>
		internal System.IO.MemoryStream GetDocumentStream()
		{
			System.IO.MemoryStream mem = new System.IO.MemoryStream();
			if(mem!=null)
			{
				BinaryWriter writer=new BinaryWriter(mem,System.Text.Encoding.Unicode);
				if(writer!=null)
				{
					SaveToBinary(writer,SaveOptions.Normal);
				}
			}
			return mem;
		}

		/// <summary>
		/// Always writes the version-2 guid, so the loader expects the secured flag after the
		/// fonts, whatever fileVersion is. Layout: guid, int16 version, uint32 page count, fonts
		/// (only if count is non-zero), bool secured, optional password, pages, int16 bookmark
		/// flag.
		/// </summary>
		internal void SaveToBinary(BinaryWriter writer,short fileVersion,SaveOptions options)
		{
            //always expect the latest guid
			this.fileGuidCurrent = this.fileGuid_version2;
            GuidSerializer.WriteGuid(writer, this.fileGuidCurrent);

		    //can handle multiple version... although there exists really only one version still
            writer.Write(fileVersion);

        	//load the page count for the document and prepare to save it
			uint pgCount = (uint)base.Count;
			writer.Write(pgCount);

			if(pgCount!=0)
			{
				// save the fonts collection
				Fonts.Save(writer,fileVersion);
			}
			//sets whether there is a password so that the file_version can be known to it's security level
			bool securedFile=this.document!=null && this.document.Password!=null;
			writer.Write(securedFile);
			if(securedFile)
			{
				//write password out in a secure way
				int c=0;
				int j=0;
				char[] password=this.document.Password.ToCharArray();
				char[] passw=new char[password.Length+1];
				password.CopyTo(passw,0);
				passw[password.Length]=(char)0;
				while(passw[c]!=(char)0)
				{
					// Each char is XORed with the salt entry and then incremented. A char equal to
					// its salt entry gives 0 after the XOR and 1 after the increment, so the zero
					// that ends the decoder's scan only ever appears as the terminator. Example
					// with the first salt entry: 'A' 0x41 ^ 0x2f1 = 0x2b0, stored as 0x2b1;
					// decoding gives 0x2b1 - 1 = 0x2b0, and 0x2b0 ^ 0x2f1 = 0x41.
					passw[c]=(char)(((short)passwordSalt[j] ^ (short)passw[c])+1);
					c++;
					j++;
					if (8==j)
					{
						j=0;
					}
				}
				// The length is written in bytes and includes the terminator: "ab" becomes 3
				// chars, so 6 is written. The loader halves it, which holds only while the writer
				// encodes 2 bytes per char, as the Unicode writer in GetDocumentStream does.
				writer.Write((short)(passw.Length*2));
				writer.Write(passw);
			}
			
			bool compress = (options == SaveOptions.Compressed);

			// Write page data
			foreach ( Page pg in List )
			{
				pg.Compress = compress;
				pg.SavePage(writer,fileVersion);
			}
			//write the bookmarks
			short secondFile = 0;

            // Only formats below 3 write bookmarks here, sorted by page index, and then the
            // document must not be null. Version 3 and later write only a 0 flag.
            if (fileVersion < 3)
            {
                this.document.Bookmarks.SortByPageIndex();
                if (this.document.Bookmarks.Count > 0)
                {
                    secondFile = 1;
                    writer.Write(secondFile);
                    this.document.Bookmarks.WriteV2(writer);
                }
                else
                {
                    writer.Write(secondFile);
                }
            }
            else
		{
               
			writer.Write(secondFile);
		}
		}

		#endregion Save and helpers

		#region "List Control"

		/// <summary>
		/// Gets or sets a page within the collection by index.
		/// </summary>
		public Page this [ int index ]
		{
			get {
				Page p = null;
				lock ( List )
				{
					if ( index < 0 || index >= Count )
					{
						throw new ApplicationException("PagesCollection: the index is out of range");
					}
					p = (Page)List[ index ];
				}
				return p;
			}
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		new public void Clear()
		{
			lock ( List )
			{
				List.Clear();
				if(this.resources!=null)
				{
					this.resources.Clear();
				}
			}
			OnChangeEvent();
		}

		/// <summary>
		/// Determines whether or not a value exists in the collection.
		/// </summary>
		/// <param name="value"></param>
		public bool Contains( Page value )
		{
			return List.Contains( value );
		}

		/// <summary>
		/// Copies the entire collection to another array.
		/// </summary>
		/// <param name="values"></param>
		/// <param name="index"></param>
		public void CopyTo( Page[] values, int index )
		{
			lock ( List )
			{
				List.CopyTo( values, index );
			}
		}

		/// <summary>
		/// Gets the index of the specified value.
		/// </summary>
		/// <param name="value"></param>
		public int IndexOf( Page value )
		{
			int i = 0;
			lock ( this )
			{
				i = List.IndexOf( value );
			}
			return i;
		}

		/// <summary>
		/// Adds a Page object to the Document at the next available index.
		/// </summary>
		/// <param name="value"></param>
		public int Add( Page value )
		{
			if(value == null)
			{
				throw new ApplicationException ("A null page object is not allowed");
			}
			int i = -1;
			lock ( List )
			{
				i = List.Add( value );
				value.AssignResourcesHandler(Resources);
				value.AssignFontsHandler(Fonts);
				value.Pages=this;
				// Handlers and Pages are set before caching, so the page is bound to this
				// collection when it is written out and cleared.
				CacheThisPage(value);
			}
			OnChangeEvent();
			return i;
		}

		/// <summary>
		/// Adds a range of pages to the document.
		/// </summary>
		/// <param name="pages"></param>
		public void AddRange(Page[] pages)
		{
			lock ( List )
			{
				foreach ( Page p in pages )
				{
					if ( p == null )
					{
						throw new ApplicationException ("A null page object is not allowed");
					}
					List.Add( p );
					p.AssignResourcesHandler(Resources);
					p.AssignFontsHandler(Fonts);
					p.Pages=this;
					CacheThisPage(p);
				}
				OnChangeEvent();
			}
		}

		/// <summary>
		/// Adds a range of pages to the document.
		/// </summary>
		/// <param name="pages"></param>
		public void AddRange( PagesCollection pages )
		{
			lock ( List )
			{
				foreach ( Page p in pages )
				{
					if ( p == null )
					{
						throw new ApplicationException ("A null page object is not allowed");
					}
					List.Add( p );
					p.AssignResourcesHandler(Resources);
					p.AssignFontsHandler(Fonts);
					p.Pages=this;
					CacheThisPage(p);
				}
				OnChangeEvent();
			}
		}

		/// <summary>
		/// Inserts a new page in the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert( int index, Page value )
		{
			lock ( List )
			{
				if(value == null)
				{
					throw new ApplicationException ("A null page object is not allowed");
				}
				List.Insert( index, value );
				value.AssignResourcesHandler(Resources);
				value.AssignFontsHandler(Fonts);
				value.Pages=this;
				CacheThisPage(value);
			}
			OnChangeEvent();
		}

		/// <summary>
		/// Inserts a new set of pages into the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="pages"></param>
		public void InsertRange( int index, PagesCollection pages )
		{
			lock ( List )
			{
				foreach( Page p in pages )
				{
					if(p == null)
					{
						throw new ApplicationException ("A null page object is not allowed");
					}
					// Insert the page to the specified index
					List.Insert( index, p );
					p.AssignResourcesHandler(Resources);
					p.AssignFontsHandler(Fonts);
					p.Pages=this;
					this.CacheThisPage(p);
					// Keeps the source order: inserting [a, b] at 2 puts a at 2 and b at 3.
					index++; // increment the index value for the new insert
				}
			}
			OnChangeEvent();
		}
		/// <summary>
		/// Inserts a set of pages into the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="pages"></param>
		public void InsertRange( int index, Page[] pages )
		{
			lock ( List )
			{
				foreach( Page p in pages )
				{
					if(p == null)
					{
						throw new ApplicationException ("A null page object is not allowed");
					}
					// Insert the page to the specified index
					List.Insert( index, p );
					p.AssignResourcesHandler(Resources);
					p.AssignFontsHandler(Fonts);
					p.Pages=this;
					
					this.CacheThisPage(p);
					index++; // increment the index value for the new insert
				}
			}
			OnChangeEvent();
		}

		/// <summary>
		/// Inserts a blank page in the collection.
		/// </summary>
		/// <param name="index"></param>
		public Page InsertNew(int index)
		{
			Page pg = new Page();
			lock ( List )
			{
				List.Insert( index, pg );
				pg.Pages=this;
				pg.AssignResourcesHandler(Resources);
				pg.AssignFontsHandler(Fonts);
				this.CacheThisPage(pg);
			}
			OnChangeEvent();
			return pg;
		}

		/// <summary>
		/// Removes a page from the collection.
		/// </summary>
		/// <param name="value"></param>
		new public void Remove(Page value)
		{
			int index=-1;
			lock ( List )
			{
				index=List.IndexOf(value);
                if(-1!=index)
				    List.Remove(value); //this will trigger the other remove also
			}
		}
		
		/// <summary>
		/// Removes a page from the collection at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index,object value)
		{
			Page page=(Page)value;
			page.AssignResourcesHandler(this,index);
			if(page.GenerateCanvasItems)
				page.ClearCanvasObjectPlusItemList();
			
			if (-1 != page.TempFileIndex)
			{
				// Removed pages hand back their whole temp-file slot, sized by TempFileFreeSize,
				// for CacheThisPage to reuse.
				FreeSpaceItem item = new FreeSpaceItem(page.TempFileIndex, page.TempFileFreeSize);
				this.freeSpaceCol.Add(item);
			}
			OnChangeEvent();
		}

		/// <summary>
		/// creates a new page collection (copy) with the range of pages specified by the index and count integer values.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public PagesCollection GetRange( int index,int count )
		{
			// Example: index 2 and count 3 copy pages 2, 3 and 4. A negative count passes the
			// check and yields an empty collection.
			if(index<0 || index+count>this.List.Count)
			{
				throw new ApplicationException("The combination of the index and count value are out of the range of the PagesCollection");
			}
			int end = index + count;
			PagesCollection retCol = new PagesCollection();
			lock ( List )
			{
				for ( int i=index; i < end; i++ )
				{
					// The same Page objects are added, and Add points their Pages at the returned
					// collection.
					retCol.Add( (Page)List[ i ] );
				}
			}
			return retCol;
		}

		#endregion List

		#region "Events"

		/// <summary>
		/// Occurs when a change is being made to the collection.
		/// </summary>
		[Category("Data")]
        public event ChangedEventHandler Changed;

		void OnChangeEvent()
		{
			OnChanged();					// Call the virtual function
		}

		/// <summary>
		/// Fired when the collection changes.
		/// </summary>
		protected virtual void OnChanged()
		{
			if ( Changed != null )
			{
                Changed(this, EventArgs.Empty);
			}
		}

		#endregion "Events"

		#region ICloneable Members

		public object Clone()
		{
			PagesCollection retVal=new PagesCollection();
			foreach (Page pg in List)
			{
				// Clones are added to a collection with no document, so none of them is cached to
				// disk.
				retVal.Add(pg.Clone() as Page);
			}
			if(fonts!=null)
			{
				retVal.fonts=new FontsCollection();
				foreach(Font font in fonts)
				{
					retVal.fonts.AddUnique(font.Clone() as Font);
				}
			}
			if(this.resources!=null)
			{
				retVal.resources=new ResourceTable();
				foreach(DictionaryEntry ent in resources)
				{
					ResourceItem resource = (ResourceItem)((ResourceItem)ent.Value).Clone();
					retVal.resources.Add(resource.ResourceId, resource);
				}
			}
			retVal.colPos=colPos;
			retVal.fileGuidCurrent=fileGuidCurrent;
			retVal.fileGuid=fileGuid;
			retVal.fileGuid_version2=fileGuid_version2;
			retVal.iPageSize=iPageSize;
			retVal.pagesToLoad=pagesToLoad;
			retVal.pagesLoaded=pagesLoaded;
			retVal.secured=secured;
			retVal.file_version=file_version;
			retVal.passwordSalt=passwordSalt.Clone() as short[];
			return retVal;
		}
		#endregion
	}

    /// <summary>
    /// user defined paper size
    /// </summary>
    public class DDPaperSize : PaperSize
    {
        private PaperKind rawKind;

        // Win32 API functions for opening and closing printer connections, 
        // adding and deleting forms, as well as generating exceptions.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct FORM_INFO_1
        {
            [MarshalAs(UnmanagedType.I4)]
            public int Flags;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pName;
            public SIZE Size;
            public RECT ImageableArea;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct SIZE
        {
            public System.Int32 cx;
            public System.Int32 cy;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct RECT
        {
            public System.Int32 Left;
            public System.Int32 Top;
            public System.Int32 Right;
            public System.Int32 Bottom;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PRINTER_DEFAULTS
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDataType;
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.I4)]
            public int DesiredAccess;
        }
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPTStr)]string printerName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pd);
        [DllImport("winspool.drv", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool ClosePrinter(IntPtr phPrinter);
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool AddForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.I4)]int level, ref FORM_INFO_1 form);
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool DeleteForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.LPTStr)]string pName);
        [DllImport("kernel32.dll")]
        [SuppressUnmanagedCodeSecurity]
        internal static extern int GetLastError();

        //Win32 API functions and structure for creating printer DC 
        //and enumerating paper size list
        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr CreateDC([MarshalAs(UnmanagedType.LPTStr)]string pDrive,
            [MarshalAs(UnmanagedType.LPTStr)]string pName, [MarshalAs(UnmanagedType.LPTStr)]string pOutput, ref DEVMODE pDevMode);
        [DllImport("gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr ResetDC(IntPtr hDC, ref DEVMODE pDevMode);
        [DllImport("gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool DeleteDC(IntPtr hDC);
        /// <summary>
        /// The field order and sizes must match the native DEVMODE layout; reordering would corrupt
        /// what CreateDC and ResetDC receive.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            [MarshalAs(UnmanagedType.U2)]
            public short dmSpecVersion;
            [MarshalAs(UnmanagedType.U2)]
            public short dmDriverVersion;
            [MarshalAs(UnmanagedType.U2)]
            public short dmSize;
            [MarshalAs(UnmanagedType.U2)]
            public short dmDriverExtra;
            [MarshalAs(UnmanagedType.U4)]
            public int dmFields;
            [MarshalAs(UnmanagedType.I2)]
            public short dmOrientation;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperSize;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperLength;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperWidth;
            [MarshalAs(UnmanagedType.I2)]
            public short dmScale;
            [MarshalAs(UnmanagedType.I2)]
            public short dmCopies;
            [MarshalAs(UnmanagedType.I2)]
            public short dmDefaultSource;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPrintQuality;
            [MarshalAs(UnmanagedType.I2)]
            public short dmColor;
            [MarshalAs(UnmanagedType.I2)]
            public short dmDuplex;
            [MarshalAs(UnmanagedType.I2)]
            public short dmYResolution;
            [MarshalAs(UnmanagedType.I2)]
            public short dmTTOption;
            [MarshalAs(UnmanagedType.I2)]
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            [MarshalAs(UnmanagedType.U2)]
            public short dmLogPixels;
            [MarshalAs(UnmanagedType.U4)]
            public int dmBitsPerPel;
            [MarshalAs(UnmanagedType.U4)]
            public int dmPelsWidth;
            [MarshalAs(UnmanagedType.U4)]
            public int dmPelsHeight;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDisplayFlags;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDisplayFrequency;
            [MarshalAs(UnmanagedType.U4)]
            public int dmICMMethod;
            [MarshalAs(UnmanagedType.U4)]
            public int dmICMIntent;
            [MarshalAs(UnmanagedType.U4)]
            public int dmMediaType;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDitherType;
            [MarshalAs(UnmanagedType.U4)]
            public int dmReserved1;
            [MarshalAs(UnmanagedType.U4)]
            public int dmReserved2;
        }
        /// <summary>
        /// Creates new instance of DDPaperSize with the specified 
        /// name, width, and height
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="name"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public DDPaperSize(PaperKind kind, string name, int width, int height)
            : base(name, width, height)
        {
            this.rawKind = kind;
            RawKind = (int)kind; // PaperSize.Kind answers the same kind
        }
        /// <summary>
        /// Creates new instance of DDPaperSize with the specified 
        /// name, width, and height
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="paperName"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public DDPaperSize(string printerName, string paperName, float width, float height)
            : base(paperName, (int)(width * 100), (int)(height * 100))
        {
            // 0 is PaperKind.Custom.
            this.rawKind = 0;
            AddCustomPaperSize(printerName, paperName, width, height);
        }
        /// <summary>
        /// Gets the type of the predefined System.Drawing.Printing.PaperSize.
        /// This type is set by the System.Drawing.Printing.PrintDocument,
        /// System.Windows.Forms.PageSetupDialog
        /// </summary>
        public PaperKind Kind
        {
            get
            {
                return rawKind;
            }
        }
        /// <summary>
        /// Performs the addition of custom paper size to the printer
        /// by accessing Win32 API
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="paperName"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal void AddCustomPaperSize(string printerName, string paperName, float width, float height)
        {
            try
            {
                SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                // Throws SecurityException when callers lack unmanaged-code permission, before any
                // printer is touched.
                perm.Demand();
                // On platforms other than these two, nothing is added.
                if (System.Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    #region win32NT environment
                    PRINTER_DEFAULTS pd = new PRINTER_DEFAULTS();
                    pd.pDataType = null;
                    pd.pDevMode = System.IntPtr.Zero;
                    pd.DesiredAccess = 12; // PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE
                    IntPtr phPrinter = System.IntPtr.Zero;
                    if (OpenPrinter(printerName, out phPrinter, ref pd))
                    {
                        try
                        {
                            try
                            {
                                // Removes any form with the same name first so AddForm can
                                // register the new size under it.
                                DeleteForm(phPrinter, paperName);
                            }
                            catch (Win32Exception)
                            {
                            }
                            FORM_INFO_1 fi = new FORM_INFO_1();
                            fi.Flags = 0;
                            fi.pName = paperName;
                            // Form sizes are in thousandths of a millimetre: 8.5 inches x 2.54 x
                            // 10000 = 215900.
                            fi.Size.cx = (int)(width * 2.54 * 10000);
                            fi.Size.cy = (int)(height * 2.54 * 10000);
                            fi.ImageableArea.Left = 0;
                            fi.ImageableArea.Right = fi.Size.cx;
                            // The imageable area is the whole sheet, with no margins.
                            fi.ImageableArea.Top = 0;
                            fi.ImageableArea.Bottom = fi.Size.cy;

                            if (!AddForm(phPrinter, 1, ref fi))
                            {
                                
                                StringBuilder exceptionStr = new StringBuilder();
                                exceptionStr.AppendFormat("Failed to add the custom paper size to the printer {0},"
                                    + " System error number: {1}", paperName, GetLastError());
                                throw new ApplicationException(exceptionStr.ToString());
                            }
                        }
                        finally
                        {
                            // The printer handle is closed even when AddForm fails and throws.
                            ClosePrinter(phPrinter);
                        }
                    }
                    else
                    {
                        StringBuilder exceptionStr = new StringBuilder();
                        exceptionStr.AppendFormat("Failed to open the {0} printer,"
                            + " System error number: {1}", printerName, GetLastError());
                        throw new ApplicationException(exceptionStr.ToString());
                    }
                    #endregion
                }
                else if (System.Environment.OSVersion.Platform == PlatformID.Win32Windows)
                {
                    #region other windows environments
                    DEVMODE pDevMode = new DEVMODE();
                    IntPtr hdc = CreateDC(null, printerName, null, ref pDevMode);
                    if (hdc != System.IntPtr.Zero)
                    {
                        pDevMode.dmFields = 14; // DM_PAPERSIZE | DM_PAPERLENGTH | DM_PAPERWIDTH
                        pDevMode.dmPaperSize = 256; //the paper size does not matter
                        pDevMode.dmPaperWidth = (short)(width * 2.54 * 10000);
                        pDevMode.dmPaperLength = (short)(height * 2.54 * 10000);
                        ResetDC(hdc, ref pDevMode);
                        DeleteDC(hdc);
                    }
                    #endregion
                }
            }
            catch (SecurityException excep)
            {
                throw excep;
            }
        }

    }
}
