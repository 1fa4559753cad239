/*
 * Collects a page's drawing calls as an ordered list of PDF operator objects and later writes them
 * out as the page's PDF objects. The Draw, Fill, clip and state methods only append operators to
 * temporaryElementCollection. Images and patterns are first registered in the document's shared
 * image and pattern tables, and operators refer to them by index. GetContentStream serializes the
 * operator list to a memory stream, and LoadContentStream parses it back from a byte range of the
 * document's page cache, so operators can leave memory between drawing and output. WritePage walks
 * the list to reserve object IDs for fonts, images and patterns. It then writes the page
 * dictionary, the resource dictionary and the content stream, and finally each newly reserved
 * image and pattern object in the order their IDs were reserved.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DataDynamics.GDI;
using Metafile = System.Drawing.Imaging.Metafile;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// Contains information about reference where Resources for this
	/// page can be found, Contents for this page can be found.
	/// </summary>
	internal class PdfEnginePage : IDisposable
	{
        /// <summary>
        /// Starting size of the static read buffer used by LoadContentStream; the buffer is
        /// replaced by a larger one whenever a page's byte range exceeds it.
        /// </summary>
        private const int DefaultBufferSize = 16384;

        /// <summary>
        /// Set once Dispose(true) has run, so repeated Dispose calls do nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Byte offset of this page's serialized operators in the page cache stream;
        /// LoadContentStream seeks there and SourceOffset exposes it.
        /// </summary>
        private long folderContentStart;
        /// <summary>
        /// Number of bytes LoadContentStream reads from that offset, also used as the capacity of
        /// the temporary stream and the minimum buffer size; exposed as SourceLength.
        /// </summary>
        private long folderContentCount;
        /// <summary>
        /// Exposed only through SourcePosition; nothing in this class reads it.
        /// </summary>
        private long folderContentRawLength;
        /// <summary>
        /// Serialized operators, created by GetContentStream or LoadContentStream and set back to
        /// null after LoadContentStream parses it, and by Reset or Dispose.
        /// </summary>
        private Stream folderContentStream;
        private RenderContext _document;
        /// <summary>
        /// Operators in drawing order; the content stream, the font and image passes in WritePage
        /// and the serialized form all follow this order.
        /// </summary>
        private ArrayList temporaryElementCollection;
        /// <summary>
        /// ColoredRegion entries recorded by FillRect only while metafiles are rasterized, so
        /// DrawImage can paint a matching fill behind a rasterized metafile.
        /// </summary>
        private ArrayList coloredRegions;
        /// <summary>
        /// Copied into RightToLeft of each TextOperator the DrawString overloads create, so
        /// changing it affects only strings drawn afterwards.
        /// </summary>
        internal bool isFontOutlined;

        /// <summary>
        /// When true, DrawImage rasterizes metafiles into bitmaps and FillRect records colored
        /// regions; when false, DrawImage hands metafiles to DrawMetafile, which converts them into
        /// vector operators.
        /// </summary>
        bool _rasterizeMetafiles = false;
        public bool IsPngConverted
        {
            get { return _rasterizeMetafiles; }
            set { _rasterizeMetafiles = value; }
        }

        /// <summary>
        /// The document supplies the image and pattern tables, glyph logging, options and page
        /// cache; both lists start empty.
        /// </summary>
        public PdfEnginePage(RenderContext document)
        {
            _document = document;
            temporaryElementCollection = new ArrayList();
            coloredRegions = new ArrayList();
        }

        /// <summary>
        /// SourceOffset, SourceLength and SourcePosition read and write the three page-cache fields
        /// directly, with no checks.
        /// </summary>
        internal long SourceOffset
        {
            get { return folderContentStart; }
            set { folderContentStart = value; }
        }
        internal long SourceLength
        {
            get { return folderContentCount; }
            set { folderContentCount = value; }
        }
        internal long SourcePosition
        {
            get { return folderContentRawLength; }
            set { folderContentRawLength = value; }
        }
        /// <summary>
        /// True when serialized bytes are already in memory or when the page cache's OptimizeMemory
        /// flag is true; LoadContentStream returns false at once otherwise.
        /// </summary>
        internal bool HasContentStream
        {
            get
            {
                bool dummyVaiable = true;
                return folderContentStream != null ||
                    _document.PageCache.OptimizeMemory == dummyVaiable;
            }
        }

        /// <summary>
        /// Serializes each operator in list order through PdfOperator.Write into a new memory
        /// stream and rewinds it. The stream is cached, so operators added after the first call are
        /// left out until Reset or LoadContentStream drops the stream.
        /// </summary>
        internal Stream GetContentStream()
		{
            // Serialize the collected operators into the content stream
            if (folderContentStream == null)
			{
                folderContentStream = new MemoryStream();
                // Encoding.Unicode matches the BinaryReader in LoadContentStream, so strings
                // written here read back the same way.
                BinaryWriter sw = new BinaryWriter(folderContentStream, System.Text.Encoding.Unicode);
                if (sw == null)
                {
                    return null;
                }
                int stuffcount = temporaryElementCollection.Count;
                for (int envelopeEntity = 0; envelopeEntity < stuffcount; envelopeEntity++)
                {
                    // The as-cast yields null for any entry that is not a PdfOperator, so the list
                    // must hold only PdfOperator instances.
                    PdfOperator elem = temporaryElementCollection[envelopeEntity] as PdfOperator;
                    elem.Write(sw);
                }
                // Rewound so the caller starts reading at the first operator.
                folderContentStream.Position = 0;
            }

            return folderContentStream;
		}

        /// <summary>
        /// Empties the page but keeps both lists usable for new drawing, whereas Dispose sets them
        /// to null.
        /// </summary>
        internal void Reset()
        {
            if (temporaryElementCollection != null)
            {
                // TextOperators release their text before the list is cleared; other operators are
                // simply dropped.
                foreach (PdfOperator Element in temporaryElementCollection)
                {
                    if (Element is TextOperator)
                    {
                        ((TextOperator)Element).ReleaseText();
                    }
                }
                temporaryElementCollection.Clear();
            }
            if (folderContentStream != null)
            {
                folderContentStream.Close();
                folderContentStream = null;
            }
            if (coloredRegions != null)
            {
                coloredRegions.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the operator list from serialized bytes. These are either a stream already in
        /// memory or, when there is none, the SourceLength bytes at SourceOffset in the page cache
        /// stream. Parsed operators are appended to the existing list. The stream is closed
        /// afterwards, so a second load must read from the cache again. Returns false when
        /// HasContentStream is false or no stream could be obtained.
        /// </summary>
        internal bool LoadContentStream()
        {
            if (HasContentStream == false)
            {
                return false;
            }
            if (_document != null
             && _document.PageCache != null
             && folderContentStream == null)
            {
                // Capacity equals the byte count; for example, 5000 bytes at offset 120 fill this
                // stream from cache positions 120 through 5119.
                folderContentStream = new MemoryStream((int)folderContentCount);
                // The buffer is static and shared by all pages, so growing, filling and copying it
                // all happen under the lock. Positioning and reading the shared cache stream
                // happen under the same lock.
                object buffer = buffercharacterstoreSync;
                System.Threading.Monitor.Enter(buffer);
                try
                {
                    // Grows only when too small, so the buffer keeps the largest size needed so
                    // far.
                    if (buffercharacterstore.Length < folderContentCount)
                    {
                        buffercharacterstore = new byte[folderContentCount];
                    }
                    _document.PageCache.Stream.Position = folderContentStart;
                    _document.PageCache.Stream.Read(buffercharacterstore, 0, (int)folderContentCount);
                    folderContentStream.Write(buffercharacterstore, 0, (int)folderContentCount);
                    folderContentStream.Position = 0;
                }
                finally
                {
                     System.Threading.Monitor.Exit(buffer);
                }
            }

            if (folderContentStream == null)
			{
				return false;
			}

            if (temporaryElementCollection == null)
			{
                temporaryElementCollection = new ArrayList();
			}

            // Each ReadOperator call receives the reader, the list and this page, and the loop
            // stops once the stream position reaches its length.
            BinaryReader reader = new BinaryReader(folderContentStream, System.Text.Encoding.Unicode);
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                PdfOperator.ReadOperator(reader, temporaryElementCollection, this);
            }
            // The serialized copy is dropped once parsed; GetContentStream rebuilds it from the
            // operators when asked.
            if (folderContentStream != null)
            {
                folderContentStream.Close();
                folderContentStream = null;
            }

            return true;
		}

        #region Public Properties

        public RenderContext Document
        {
            get
            {
                return _document;
            }
        }

        private SizeF _pageSize;
        public SizeF Size
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
            }
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does any work: the lists are cleared and nulled and the stream is
        /// closed. A call with disposing false leaves everything unchanged, including the disposed
        /// flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (temporaryElementCollection != null)
                    {
                        temporaryElementCollection.Clear();
                        temporaryElementCollection = null;
                    }
                    if (coloredRegions != null)
                    {
                        coloredRegions.Clear();
                        coloredRegions = null;
                    }
                    if (folderContentStream != null)
                    {
                        folderContentStream.Close();
                        folderContentStream = null;
                    }
                    disposed = true;
                }
            }
        }

        // Registers a pattern used on the page and its resource references
		private void AddPatternResource(GraphicsContext context,
			int patternIndex, int contentID, StringBuilder patternResourceString, StringBuilder colorSpaceResourceString,
			ref int trailingObjectCount, ref int firstPatternResourceId, ArrayList pagePatterns)
		{
			// get the pattern element
			PatternTable.PatternInfo pattern = context.Patterns[patternIndex];
			// A renderedObjID of -1 means no objects have been reserved for this pattern yet. The
			// first use reserves a block after the content object and after the objects this page
			// has already reserved.
			if(! (pattern.renderedObjID != -1) )
			{
				// With contentID 12 and trailingObjectCount 2 the pattern gets ID 15. Object 15 is
				// the pattern, 16 its resource dictionary and, for a mask pattern, 17 its color
				// space.
				int patternschemeContentObjNum = contentID + 1 + trailingObjectCount;

				pagePatterns.Add(pattern);

				pattern.renderedObjID = patternschemeContentObjNum;

				// A mask pattern needs a third object, the [/Pattern /DeviceRGB] color space that
				// WritePage writes; the /Cs entry names it at renderedObjID + 2.
				if(pattern.forMaskPattern)
				{
					colorSpaceResourceString.AppendFormat("/Cs{0} {1} 0 R", patternIndex + 1, pattern.renderedObjID + 2);
					trailingObjectCount += 3;
				}
				else
				{
					trailingObjectCount += 2;
				}
			}

			// The /P name uses the 1-based table index, so index 0 becomes /P1. The name is
			// appended on every use, whether the IDs were just reserved or already existed.
			patternResourceString.AppendFormat("/P{0} {1} 0 R ", patternIndex + 1, pattern.renderedObjID);
		}

        // This function actually creates a PDF page from its individual elements
        public void WritePage(PdfObjectWriter writer, bool bFirstPage, int parentID, GraphicsContext context, bool Compress)
		{
			// Images whose objects are first reserved by this call. Only these are written at the
			// end; an image that already has an ID is referenced but not written again.
			ArrayList imageList_ = new ArrayList();
			ArrayList pagePatterns = new ArrayList();

			// IDs are consecutive: the page object, then its resource dictionary at +1 and its
			// content stream at +2, for example 10, 11 and 12. Each image and pattern object
			// reserved below is numbered after the content stream.
			int PageObjectID = writer.GetNextObjectID();
			int holderObjectID = PageObjectID + 1;
			int contentObjID = holderObjectID + 1;

			writer.Write(
				"<</Type /Page\n" +
				"/Parent {0} 0 R\n", parentID);
			StringBuilder fontList_Str = new StringBuilder();

			StringBuilder xObjectList_Str = new StringBuilder();
			StringBuilder patternschemeContentsResources = new StringBuilder();
			StringBuilder colorspaceContentsResources = new StringBuilder();

			FontTable fontCatalog = context.FontRegistry;

			// Count of objects reserved after the content object so far; each new image or pattern
			// ID is contentObjID + 1 + this count.
			int trailingObjectCount = 0;
			// Font numbers already added to the /Font string, so each font appears once even when
			// many strings use it.
			Hashtable usedFonts = new Hashtable();
			for (int recordPointer = 0; recordPointer < temporaryElementCollection.Count; recordPointer++)
			{
				PdfOperator md = (PdfOperator)temporaryElementCollection[recordPointer];
				if(md is TextOperator)
				{
					TextOperator stringElement = (TextOperator)md;
					int fontScriptIndex = fontCatalog.GetEntry(stringElement.FontIndex).FontNumber;
					if (!usedFonts.Contains(fontScriptIndex))
					{
						// The font's object number is a base of 5 plus the descriptor counts of
						// all lower-numbered fonts. For example, font number 2 after fonts with 3
						// and 4 descriptors gives "/F3 12 0 R".
						int AvailableFontCount = 0;
						for (int fontPointer = 0; fontPointer < fontScriptIndex; fontPointer++)
						{
							AvailableFontCount += fontCatalog.GetPdf(fontPointer).GetDescriptorCount();
						}
						fontList_Str.AppendFormat("/F{0} {1} 0 R", fontScriptIndex + 1, 5 + AvailableFontCount);
						usedFonts[fontScriptIndex] = true;
					}
				}
				// Pattern fills and direct image draws both need the image's XObject, so both set
				// usesImage; patternID stays -1 for ImageDraw.
				int imageIndex = -1;
				bool usesImage = false;
				ImageDraw imageDraw = null;
				int patternID = -1;

				if(md is PathPaint)
				{
					PathPaint pathPaint = (PathPaint)md;
					if(pathPaint.PatternIndex != -1)
					{
						patternID = pathPaint.PatternIndex;
						imageIndex = context.Patterns[patternID].ImageIndex;
						usesImage = true;
					}
				}
				else if(md is FillRectOperator)
				{
					FillRectOperator fillRect = (FillRectOperator)md;
					if(fillRect.PatternIndex != -1)
					{
						patternID = fillRect.PatternIndex;
						imageIndex = context.Patterns[patternID].ImageIndex;
						usesImage = true;
					}
				}
				else if(md is ImageDraw)
				{
					imageDraw = (ImageDraw)md;
					imageIndex = imageDraw.ImageIndex;
					usesImage = true;
				}

				if(usesImage)
				{
					// An ID of -1 means the shared image has no object yet. It is reserved now
					// with room for resource.ObjectCount objects, and the image is queued for
					// writing. For example, with contentObjID 12 and nothing reserved yet, a
					// two-object image gets ID 13 and trailingObjectCount becomes 2.
					int imageObjectID = context.GetImageObjectID(imageIndex);
					if (imageObjectID == -1)
					{
						imageObjectID = contentObjID + 1 + trailingObjectCount;
						context.SetImageObjectID(imageIndex, imageObjectID);
						imageList_.Add(imageIndex);
						ImageResources.ImageResource resource = context.Images[imageIndex];
						trailingObjectCount += resource.ObjectCount;
					}
					if (imageDraw != null)
					{
						imageDraw.ResourceIndex = imageObjectID;
						ImageResources.ImageResource drawnResource = context.Images[imageDraw.ImageIndex];
						// An indexed image's palette object follows the image and, when alpha data
						// exists, the soft mask, the same layout as foldRecKeyIndex in
						// WriteImageResource. Image 13 gives a palette at 14, or at 15 with alpha.
						if (drawnResource.IsIndexed)
						{
							imageDraw.SecondaryIndex = imageObjectID + 1;
							if (drawnResource.AlphaData != null)
							{
								imageDraw.SecondaryIndex++;
							}
						}
						// Only directly drawn images go into /XObject; a pattern's image is named
						// in the pattern's own resource dictionary instead.
						xObjectList_Str.AppendFormat("{0} {1} 0 R ", imageDraw.ResourceName, imageDraw.ResourceIndex);
					}
					if (patternID >= 0)
					{
						// Stored so the pattern objects written at the end can name the image's
						// XObject.
						context.Patterns[patternID].ImageObjectID = imageObjectID;
					}
				}
			}

			// Patterns are reserved in a second pass so their IDs follow every image reserved in
			// the first pass. This matches the write order at the end: images first, then
			// patterns.
			int firstPatternResourceId = -1;
			for (int recordPointer = 0; recordPointer < temporaryElementCollection.Count; recordPointer++)
			{
				PdfOperator element = (PdfOperator)temporaryElementCollection[recordPointer];
				if (element is PathPaint)
				{
					PathPaint pathPaint = (PathPaint)element;
					if (pathPaint.PatternIndex != -1)
					{
						AddPatternResource(context, pathPaint.PatternIndex, contentObjID, patternschemeContentsResources,
							colorspaceContentsResources, ref trailingObjectCount, ref firstPatternResourceId, pagePatterns);
					}
				}
				if (element is FillRectOperator)
				{
					FillRectOperator fillRect = (FillRectOperator)element;
					if (fillRect.PatternIndex != -1)
					{
						AddPatternResource(context, fillRect.PatternIndex, contentObjID, patternschemeContentsResources,
							colorspaceContentsResources, ref trailingObjectCount, ref firstPatternResourceId, pagePatterns);
					}
				}
			}

			// Size is treated as inches and converted to points, truncated; 8.5 x 11 gives a
			// MediaBox of 612 x 792. InvariantCulture keeps the digits free of locale formatting.
			int width = (int)(Size.Width * 72.0f);
			int height = (int)(Size.Height * 72.0f);

			string mediaBox = string.Format(System.Globalization.CultureInfo.InvariantCulture, 
				"/MediaBox [0 0 {0} {1}]", width, height);
			writer.Write(mediaBox);
			
			writer.Write("\r\n/Resources {0} 0 R\r\n", holderObjectID);
			writer.Write("/Contents {0} 0 R\n", contentObjID);


			// Annotations go to a separate in-memory writer so they can be placed inside the
			// /Annots array while the page dictionary is still open.
			MemoryStream annotsBytes = new MemoryStream();
			PdfObjectWriter AnnotsWriter = new PdfObjectWriter(annotsBytes, _document.Options);
			AnnotsWriter.TruncateWriting = writer.TruncateWriting;
			bool Annotations = false;

            for (int cb = 0; cb < temporaryElementCollection.Count; cb++)
            {
                PdfOperator md_ = (PdfOperator)temporaryElementCollection[cb];

                // if its a URI link add it to the Annotation
                if (md_ is LinkAnnotation)
                {
                    Annotations = true;
                    ((LinkAnnotation)md_).WriteAnnotation(AnnotsWriter, context, _document.Options);
                }
			}

			// The /Annots key is written only when at least one LinkAnnotation is in the list.
			if(Annotations)
                {
                writer.Append(" /Annots [");
				writer.Append(AnnotsWriter);
				writer.Write("] ");
			}
			writer.Write(">> ");

			writer.WriteLine();
            // Starts the resource dictionary object at holderObjectID. Its entries come from the
            // strings built in the first two passes, and empty ones are left out.
            writer.GetNextObjectID();
			writer.Write("<< ");

			string fontList__Str = fontList_Str.ToString();
			if(fontList__Str.Length > 0)
			{
                writer.Write("/Font<<");
                writer.Write(fontList__Str);
                writer.Write(">>\r\n");
			}

			string RenderImagesStr = xObjectList_Str.ToString();
			if(RenderImagesStr.Length > 0)
			{
                writer.Write("/XObject<<");
                writer.Write(RenderImagesStr);
                writer.Write(">>\r\n");
			}
			string PatternsStr = patternschemeContentsResources.ToString();
			if(PatternsStr.Length > 0)
			{
                writer.Write("/Pattern << ");
                writer.Write(PatternsStr);
                writer.Write(">>\r\n");
			}
            string colorSpacesRes = colorspaceContentsResources.ToString();
            if (colorSpacesRes.Length > 0)
            {
                writer.Write("/ColorSpace << ");
                writer.Write(colorSpacesRes);
                writer.Write(">>\r\n");
            }

			// The first page refers to procedure-set object 3; every other page writes the array
			// inline.
			if(bFirstPage == true)
                {
                writer.Write("/ProcSet 3 0 R\r\n");
			}
            else
            {
                writer.Write("/ProcSet[/PDF/Text/ImageC]\r\n");
            }
			writer.Write(">>\r\n");
			writer.WriteLine();
            // Starts the content stream object at contentObjID.
            writer.GetNextObjectID();

            #region Render Page Contents
            // Each operator renders its own content text with the context. An operator whose
            // Render throws adds nothing, and the rest of the page is still written.
            StringBuilder pdfContents = new StringBuilder();
            string strPdfcontents = null;
            int recordCount = temporaryElementCollection.Count;
            for (int recordPointer = 0; recordPointer < recordCount; recordPointer++)
            {
                try
                {
                    PdfOperator md = temporaryElementCollection[recordPointer] as PdfOperator;
                    if (md == null)
                    {
                        continue;
                    }
                    strPdfcontents = md.Render(context);
                    pdfContents.Append(strPdfcontents);
                }
                catch (Exception)
                {
                }
            }
            string pdfPageContents = pdfContents.ToString();
            byte[] binaryContents = null;
            // Compression runs only when requested and the text is non-empty. Otherwise, or when
            // it yields null, the text is written as is with its character count as Length.
            if (Compress == true && pdfPageContents != null && pdfPageContents.Length > 0)
            {
                binaryContents = ToCompressedFormat(pdfPageContents);
            }

            if (binaryContents != null)
            {
                // write the length of binary data
                writer.Append("<<\n/Length {0} /Filter/FlateDecode", binaryContents.Length);
                writer.Append(">>");
                writer.Write("stream\r\n");
                // When TruncateWriting is set, it receives the current object ID with a 0 and then
                // the exact stream bytes, before those bytes are appended.
                if (writer.TruncateWriting != null)
                {
                    writer.TruncateWriting.AddBlockData(writer.GetCurrentObjectID(), 0);
                    writer.TruncateWriting.AddBlockData(binaryContents);
                }
                writer.Append(binaryContents);
                writer.Append("");
            }
            else
            {
                // write the length of textual data in pdfContents variable
                writer.Append("<<\n/Length {0}", pdfPageContents.Length);
                writer.Write(">>\n");
                byte[] pageContent = null;
                // In this branch the text is ASCII-encoded, one byte per character, which matches
                // the character count written as Length.
                if (writer.TruncateWriting != null)
                {
                    writer.TruncateWriting.AddBlockData(writer.GetCurrentObjectID(), 0);
                    pageContent = Encoding.ASCII.GetBytes(pdfPageContents);
                    writer.TruncateWriting.AddBlockData(pageContent);
                    writer.Write("stream\r\n");
                    writer.Append(pageContent);
                    writer.Append("");
                }
                else
                {
                    writer.Write("stream\r\n");
                    writer.Write(pdfPageContents);
                    writer.Append("");
                }
            }
            #endregion

			writer.WriteLine();
            // Writes the reserved objects in the same order they were reserved: this page's new
            // images first, then its new patterns. Each GetNextObjectID call therefore lands on
            // the ID computed earlier.
            for (int imagePointer = 0; imagePointer < imageList_.Count; imagePointer++)
			{
				int imListIndex = (int)imageList_[imagePointer];
                WriteImageResource(writer, context, imListIndex);
			}

			// write all patternResources used in this page
			for(int patternPointer=0; patternPointer < pagePatterns.Count; patternPointer++)
			{
                PatternTable.PatternInfo patternRec = (PatternTable.PatternInfo)pagePatterns[patternPointer];

				// renderedObjID is the pattern object; its resource dictionary is at +1 and, for
				// masks, the color space at +2.
				int PatternCSSPId = patternRec.renderedObjID;
				int patternImageIndex = patternRec.ImageIndex;
				int imageObjectID = context.GetImageObjectID(patternImageIndex);

				// image that forms the graphical scheme of the pattern
				ImageResources.ImageResource graphicalImageDescriptor = context.Images[patternImageIndex];

				float width_ = graphicalImageDescriptor.Image.Width;
				float height_ = graphicalImageDescriptor.Image.Height;

                // A tiling pattern with a unit cell. /Matrix scales the 1 x 1 cell to the image's
                // pixel size, so a 16 x 8 image gives [16 0 0 8 0 0], and XStep and YStep of 1
                // repeat it edge to edge. Mask patterns use PaintType 2, which takes its color
                // from the fill; all others use PaintType 1.
                writer.GetNextObjectID();
				writer.Append("<</Type /Pattern");
				writer.Append("/PatternType 1");
				writer.Append(string.Format("/PaintType {0}", patternRec.forMaskPattern ? 2 : 1));
				writer.Append("/Matrix [{0:0.##} 0 0 {1:0.##} 0 0 ]", width_, height_);
				writer.Append(string.Format("/Resources {0} 0 R", PatternCSSPId + 1));
				writer.Append("/TilingType 1");
                writer.Append("/BBox [0 0 1 1]");
				writer.Append("/XStep 1");
				writer.Append("/YStep 1");

				// The cell content draws the XObject named /im plus the image's object ID, the
				// same name the resource dictionary below declares.
				StringBuilder cs = new StringBuilder();
				cs.Append("q\r\n");
				cs.AppendFormat("1 0 0 1 0 0 cm ");
				cs.AppendFormat("/im{0} Do\r\n", imageObjectID);
				cs.Append("Q\r\n");
				string stringContents = cs.ToString();
                writer.Append("/Length {0}", stringContents.Length);
                writer.Append(">>");
				writer.Append("stream");

				byte[] patternContents = null;
				if(Compress == true && patternContents != null && patternContents.Length > 0)
				{
					patternContents = ToCompressedFormat(stringContents);
				}
				else
				{
					patternContents = Encoding.ASCII.GetBytes(stringContents);
			
				}


                // TruncateWriting receives the ASCII bytes of the cell content text.
                if (writer.TruncateWriting != null)
                {
                    writer.TruncateWriting.AddBlockData(writer.GetCurrentObjectID(), 0);
                    patternContents = Encoding.ASCII.GetBytes(stringContents);
                    writer.TruncateWriting.AddBlockData(patternContents);
                }
                writer.Append(patternContents);
				writer.Append("");
				writer.WriteLine();

                // The pattern's resource dictionary, at renderedObjID + 1, maps /im<ID> to the
                // image object.
                writer.GetNextObjectID();
				writer.Append("<<");
				writer.Append("/ProcSet [/PDF /ImageB]");
				writer.Append(string.Format("/XObject << /im{0} {1} 0 R >> >>", 
					imageObjectID, 
					imageObjectID));
                writer.WriteLine();

                // Include the ColorSpace
                if (patternRec.forMaskPattern)
                {
                    // Written third so it takes renderedObjID + 2, the ID that AddPatternResource
                    // placed in the /Cs entry.
                    writer.GetNextObjectID();
                    writer.Append("[/Pattern /DeviceRGB]");
                    writer.WriteLine();
                }
            }
		}

		// This function renders the alpha channel of an image as a grayscale image object
        private void WriteAlphaMask(PdfObjectWriter writer, byte[] binaryData, int width, int height)
        {
            // WriteImageResource calls this right after the image, so the next ID is imageObjectId
            // + 1, as /SMask names it. The alpha bytes are declared as 8-bit gray and are deflated
            // at level 9 before Length is written.
            writer.GetNextObjectID();
            writer.Append("<</Type /XObject");
            writer.Append("/Subtype /Image");
            writer.Append("/Width {0}", width);
            writer.Append("/Height {0}", height);
            writer.Append("/ColorSpace /DeviceGray");
            writer.Append("/BitsPerComponent 8");
            writer.Append("/Filter /FlateDecode");

            binaryData = Compression.Deflater.Compress(binaryData, 9);

            writer.Append("\n/Length {0}\n>>", binaryData.Length);
            writer.Append("stream");

            if (writer.TruncateWriting != null)
            {
                writer.TruncateWriting.AddBlockData(writer.GetCurrentObjectID(), 0);
                writer.TruncateWriting.AddBlockData(binaryData);
            }

            writer.Append(binaryData);
            writer.Append("");
            writer.WriteLine();
        }

        /// <summary>
        /// Writes one shared image as an XObject, then its soft mask if alpha data exists, then its
        /// palette for indexed images that are not 1-bit masks. WritePage relies on this count and
        /// order when it numbers SecondaryIndex and later objects.
        /// </summary>
        private void WriteImageResource(PdfObjectWriter writer, GraphicsContext context, int targetImageIndex)
		{
			int imageObjectId = writer.GetNextObjectID();

			ImageResources.ImageResource imageDescriptor = context.Images[targetImageIndex];
			PixelFormat pixelFormat = imageDescriptor.PixelFormat;
			bool isMask = imageDescriptor.IsMask;

            bool Deflated;
            // Indexed formats get FlateDecode and every other format DCTDecode; the bytes from
            // GetImageData are written under that filter.
            switch (pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    Deflated = true;
                    break;
                default:
                    Deflated = false;
                    break;
            }

            bool ImageText = Deflated == true;

			writer.Append("<</Type /XObject");
			writer.Append("/Subtype /Image");

			// The /Name matches the /im<ID> name that pattern cells use to draw the image.
			writer.Append("/Name /im{0}", imageObjectId);

			if (ImageText)
			{
				writer.Append("/Filter /FlateDecode ");
			}
			else
			{
				writer.Append("/Filter /DCTDecode ");
			}

			SizeF size = context.Images.GetOriginalImageSize(targetImageIndex);
			writer.Append("/Width {0:0.#####}", size.Width);
			writer.Append("/Height {0:0.#####}", size.Height);

			bool hasPaletteFormat = false;
			int PaletteEntries = 0;

			if (ImageText)
			{
				// A PDF Indexed color space takes the highest valid index, so a 256-entry palette
				// gives 255 and a 2-entry palette gives 1.
				PaletteEntries = context.Images.GetPalette(targetImageIndex).Entries.Length - 1;
			}


			// The palette object follows the image and, if alpha data exists, the soft mask: image
			// 20 gives palette 21, or 22 with alpha.
			int foldRecKeyIndex = imageObjectId + 1;
			if (imageDescriptor.AlphaData != null)
				foldRecKeyIndex++;

            switch (pixelFormat)
            {
                case PixelFormat.Format4bppIndexed:
                    writer.Append("/BitsPerComponent 4");
                    writer.Append("/ColorSpace [ /Indexed /DeviceRGB {0} {1} 0 R ]", PaletteEntries, foldRecKeyIndex);
                    hasPaletteFormat = true;
                    break;
                case PixelFormat.Format8bppIndexed:
                    writer.Append("/BitsPerComponent 8");
                    writer.Append("/ColorSpace [ /Indexed /DeviceRGB {0} {1} 0 R ]", PaletteEntries, foldRecKeyIndex);
                    hasPaletteFormat = true;
                    break;
                case PixelFormat.Format1bppIndexed:
                    writer.Append("/BitsPerComponent 1");
                    // A 1-bit mask is written as a stencil with /ImageMask and no color space, and
                    // no palette object is written for it below.
                    if (isMask)
                    {
                        writer.Append("/ImageMask true");
                    }
                    else
                    {
                        writer.Append("/ColorSpace [ /Indexed /DeviceRGB {0} {1} 0 R ]", PaletteEntries, foldRecKeyIndex);
                    }
                    hasPaletteFormat = true;
                    break;
                // All 16-bit formats, including grayscale, are declared as 5-bit RGB.
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format16bppGrayScale:
                    {
                        int bitPerComponent = 5;
                        writer.Append("/BitsPerComponent {0}", bitPerComponent);
                        writer.Append("/ColorSpace /DeviceRGB");
                        break;
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        int bitPerComponent = 8;
                        writer.Append("/BitsPerComponent {0}", bitPerComponent);
                        writer.Append("/ColorSpace /DeviceRGB");
                        break;
                    }
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    {
                        int bitPerComponent = 8;
                        writer.Append("/BitsPerComponent {0}", bitPerComponent);
                        writer.Append("/ColorSpace /DeviceRGB");
                        break;
                    }
                case PixelFormat.Format48bppRgb:
                    {
                        int bitPerComponent = 16;
                        writer.Append("/BitsPerComponent {0}", bitPerComponent);
                        writer.Append("/ColorSpace /DeviceRGB");
                        break;
                    }
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    {
                        int bitPerComponent = 16;
                        writer.Append("/BitsPerComponent {0}", bitPerComponent);
                        writer.Append("/ColorSpace /DeviceRGB");
                        break;
                    }
                default:
                    {
                        int bitPerComponent = 8;
                        writer.Append("/BitsPerComponent {0}", bitPerComponent);
                        writer.Append("/ColorSpace /DeviceRGB");
                        break;
                    }
            }

			if(imageDescriptor.AlphaData != null)
			{
				writer.Append("/SMask {0} 0 R", imageObjectId + 1);
			}


			byte[] data = context.Images.GetImageData(targetImageIndex);

			// Only palette-format data is deflated here; Length is measured after compression so
			// it matches the bytes written.
			if(hasPaletteFormat)
			{
				data = Compression.Deflater.Compress(data, 9);
			}

			writer.Append("/Length {0}\n>>", data.Length);
			writer.Append("stream");
			if(writer.TruncateWriting != null)
            {
				writer.TruncateWriting.AddBlockData(writer.GetCurrentObjectID(), 0);
				writer.TruncateWriting.AddBlockData(data);
			}
			writer.Append(data);
			writer.Append("");
			writer.WriteLine();

			// The soft mask is written right after the image stream, matching the /SMask reference
			// to imageObjectId + 1.
			if (imageDescriptor.AlphaData != null)
            {
                WriteAlphaMask(writer, imageDescriptor.AlphaData, (int)size.Width, (int)size.Height);
			}

            // Palette bytes are R, G, B for each entry, with alpha dropped; 16 entries give 48
            // bytes, written uncompressed.
            if (hasPaletteFormat && !isMask)
            {
                ColorPalette cp = context.Images.GetPalette(targetImageIndex);
                int paletteEntryCount = cp.Entries.Length;
                byte[] palette = new byte[paletteEntryCount * 3];
                int pos = 0;
                for (int Index = 0; Index < paletteEntryCount; Index++)
                {
                    palette[pos++] = cp.Entries[Index].R;
                    palette[pos++] = cp.Entries[Index].G;
                    palette[pos++] = cp.Entries[Index].B;
                }
                writer.GetNextObjectID();
                int ContentLength = palette.Length;
                if (writer.TruncateWriting != null)
                {
                    writer.TruncateWriting.AddBlockData(writer.GetCurrentObjectID(), 0);
                    writer.TruncateWriting.AddBlockData(palette);
                }
                writer.Append(string.Format("<</Length {0}>>", ContentLength));
                writer.Append("stream");
                writer.Append(palette);
                writer.Append("");
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Converts each character to one byte by keeping its low 8 bits ('A', 65, becomes 0x41),
        /// then deflates the bytes at level 9.
        /// </summary>
        private byte[] ToCompressedFormat(string content)
        {
            int length = content.Length;
            byte[] bytes = new byte[length];
            for (int Index = 0; Index < length; Index++)
            {
                bytes[Index] = (byte)content[Index];
            }
            return Compression.Deflater.Compress(bytes, 9);
        }

		public void DrawRect(Color color, float x, float y, float width, float height,
			DashStyle style, float thickness)
		{
			temporaryElementCollection.Add(
				new StrokedRectangle(color, x, y, width, height, style, thickness));
		}
		// define a rectangle on page but strokeColor and fillColor are same
		public void DrawRect(Color color, RectangleF rectangle,
			DashStyle style, float thickness)
		{
			temporaryElementCollection.Add(
				new StrokedRectangle(color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, style, thickness));
		}
		// define a rounded rectangle
		public void DrawRoundedRect(Color color, float x, float y, float width, float height, float radius1, float radius2,
			DashStyle style, float thickness)
		{
			temporaryElementCollection.Add(
				new RoundedRectangle(color, x, y, width, height, radius1, radius2, style, thickness));
		}
		// define a rounded rectangle
		public void DrawRoundedRect(Color color, RectangleF rectangle, float radius1, float radius2,
			DashStyle style, float thickness)
		{
			temporaryElementCollection.Add(
				new RoundedRectangle(color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, radius1, radius2, style, thickness));
		}
		// define the outline of an ellipse in provided PenColor
		public void DrawEllipse(Color penColor, float x, float y, float width, float height,
			DashStyle style, float thickness)
		{
			temporaryElementCollection.Add(
				new StrokedEllipse(penColor, x, y, width, height, style, thickness));
		}
		// define the outline of an ellipse in provided PenColor
		public void DrawEllipse(Color color, RectangleF rectangle,
			DashStyle style, float thickness)
		{
			temporaryElementCollection.Add(
				new StrokedEllipse(color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, style, thickness));
		}
		// define a filler rectangle
		public void FillRect(Color color, float x, float y, float width, float height)
		{
			temporaryElementCollection.Add(
				new FillRectOperator(color, x, y, width, height));

			// remember filled areas so that rasterized metafiles can be put on them
            if ( _rasterizeMetafiles ) 
            {
                coloredRegions.Add(
					new ColoredRegion(new RectangleF(x, y, width, height), color));
			}
		}

		/// <summary>
		/// Registers the image in the document's image table, keyed together with its monochrome
		/// flag, then adds a pattern entry for it. The FillRectOperator keeps only the pattern
		/// index, which WritePage resolves to pattern and image objects.
		/// </summary>
		public void FillRectangleWithPattern(Image patternImage, Color color, float x, float y, float width, float height)
		{
			ImageResources passColorTableM = _document.GetImageResources();
			bool isMonochrome = IsMonochrome(patternImage);
			int cacheScope = passColorTableM.ComputeHashItem(patternImage, _document.ImageHashTable, isMonochrome);

			PatternTable storage = _document.GetPatternTable();
			int patternIndex = storage.AddPattern(this, cacheScope, isMonochrome);

			temporaryElementCollection.Add(
				new FillRectOperator(patternIndex, color, x, y, width, height));
		}
		public void FillRect(Color color, RectangleF rectangle)
		{
			FillRect(color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
		}
		// define a filler rounded rectangle
		public void FillRoundedRect(Color color, float x, float y, float width, float height, float radius1, float radius2)
		{
			temporaryElementCollection.Add(
				new RoundedRectOperator(color, x, y, width, height, radius1, radius2));
		}
		// define a filler rounded rectangle
		public void FillRoundedRect(Color color, RectangleF rectangle, float radius1, float radius2)
		{
			temporaryElementCollection.Add(
				new RoundedRectOperator(color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, radius1, radius2));
		}
		// define a filled ellipse
		public void FillEllipse(Color color, float x, float y, float width, float height)
		{
			temporaryElementCollection.Add(
				new FilledEllipse(color, x, y, width, height));
		}
		// define a filled ellipse
		public void FillEllipse(Color color, RectangleF rectangle)
		{
			temporaryElementCollection.Add(
				new FilledEllipse(color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
		}
		// define line
		public void DrawLine(Color color, float x1, float y1, float x2, float y2, float thickness)
		{
			temporaryElementCollection.Add(
				new StrokedLine(color, x1, y1, x2, y2, DashStyle.Solid, thickness));
		}
		// define line
		public void DrawLine(Color color, float x1, float y1, float x2, float y2, DashStyle dashStyle, float thickness)
		{
			temporaryElementCollection.Add(
				new StrokedLine(color, x1, y1, x2, y2, dashStyle, thickness));
		}
        public void Rotate(float angle)
        {
            temporaryElementCollection.Add(new Rotation(angle));
        }

		/// <summary>
		/// Each DrawString overload creates a TextOperator, copies isFontOutlined into RightToLeft,
		/// appends the operator and reports the font index and string to the document through
		/// LogGlyphUsage.
		/// </summary>
		public void DrawString(int fontIndex, string str, float x, float y)
		{
			TextOperator pdfString = new TextOperator(fontIndex, str, x, y);

			pdfString.RightToLeft = isFontOutlined;

			temporaryElementCollection.Add(pdfString);
			_document.LogGlyphUsage(fontIndex, str);
		}
		public void DrawString(int fontIndex, string str, float x, float y, Color color)
		{
			TextOperator pdfString = new TextOperator(fontIndex, str, x, y, color);

			pdfString.RightToLeft = isFontOutlined;

			temporaryElementCollection.Add(pdfString);
			_document.LogGlyphUsage(fontIndex, str);
		}
		public void DrawString(int fontIndex, string str, float x, float y, Color color, float characterSpacing)
		{
			TextOperator pdfString = new TextOperator(fontIndex, str, x, y, color);

			pdfString.RightToLeft = isFontOutlined;
			// Only this overload sets CharSpacing.
			pdfString.CharSpacing = characterSpacing;

			temporaryElementCollection.Add(pdfString);
			_document.LogGlyphUsage(fontIndex, str);
		}
		public void DrawString(int fontIndex, string str, float x, float y, int textAngle)
		{
			TextOperator pdfString = new TextOperator(fontIndex, str, x, y, textAngle);

			pdfString.RightToLeft = isFontOutlined;

			temporaryElementCollection.Add(pdfString);
			_document.LogGlyphUsage(fontIndex, str);
		}

		public void DrawString(int fontIndex, string str, float x, float y, int textAngle, Color color)
		{
			TextOperator pdfString = new TextOperator(fontIndex, str, x, y, textAngle, color);

			pdfString.RightToLeft = isFontOutlined;

			temporaryElementCollection.Add(pdfString);
			_document.LogGlyphUsage(fontIndex, str);
		}

		/// <summary>
		/// Creates a hyperlink in the PDF file.
		/// </summary>
		/// <param name="rectangle">The rectangular area that will serve as the hyper link.</param>
		/// <param name="uri">The hyper link to render.</param>
		public void DrawHyperLink(RectangleF rectangle, string uri)
		{
			// The annotation stays in the operator list. WritePage writes it into /Annots and,
			// like every operator, also passes it to Render for the content stream.
			temporaryElementCollection.Add(new LinkAnnotation(rectangle, uri));
		}

		/// <summary>
		/// Writes a Image to the PDF file at the specified upper-left coordinate.
		/// </summary>
		/// <param name="image">The image to write to the PDF file.</param>
		/// <param name="x">The x coordinate where the bitmap should be rendered in PDF logical points.</param>
		/// <param name="y">The y coordinate where the bitmap should be rendered in PDF logical points.</param>
        public void DrawImage(Image image, float x, float y)
        {
            // The default size is pixels divided by resolution, so 300 x 150 pixels at 96 dpi
            // gives 3.125 x 1.5625.
            DrawImage(image, x, y, image.Width / image.HorizontalResolution, image.Height / image.VerticalResolution);
        }

        /// <summary>
        /// Writes a Image to the PDF file at the specified upper-left coordinate.
        /// </summary>
        /// <param name="image">The image to write to the PDF file.</param>
        /// <param name="rectangle">Draw the image in rectangle bounds.</param>
        public void DrawImage(Image image, RectangleF rectangle)
        {
            DrawImage(image, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// After DrawImage this holds the caller's image for a plain draw, or null after a
        /// rasterized metafile has been registered and disposed.
        /// </summary>
        Image _image;
        internal Image CurrentImage
        {
            get { return _image; }
        }
        /// <summary>
        /// Writes a Image to the PDF file at the specified upper-left coordinate with a specified width and height.
        /// </summary>
        /// <param name="image">The image to write to the PDF file.</param>
        /// <param name="x">The x coordinate where the bitmap should be rendered in PDF logical points.</param>
        /// <param name="y">The y coordinate where the bitmap should be rendered in PDF logical points.</param>
        /// <param name="width">The width of the rectangular area in the PDF file where the image be written.</param>
        /// <param name="height">The height of the rectangular area in the PDF file where the image be written.</param>
        public void DrawImage(Image image, float x, float y, float width, float height)
        {
            // Zero or negative sizes are rejected before anything is added to the page.
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width", width, "value must be greater than zero");
            }
            if (height <= 0)
            {
                throw new ArgumentOutOfRangeException("height", height, "value must be greater than zero");
            }

            _image = image;
            MemoryStream ms = null;
            // Only metafiles take a special path; every other image goes straight to registration.
            Metafile mf = image as Metafile;
            if (mf != null)
            {
                if (_rasterizeMetafiles)
                {
                    // convert the metafile to an image
                    ms = new MemoryStream();

                    if (ms != null)
                    {
                        // drawn into a bitmap (at the document's image resolution, else its own size),
                        // since a metafile cannot be saved as PNG everywhere
                        _image = _document.Rasterize(mf, width, height);

                        ms.Close();

                        ColoredRegion region = null;
                        RectangleF rect = new RectangleF(x, y, width, height);

                        // Only a FillRect whose rectangle exactly equals the image rectangle
                        // matches; a fill at (1,1,2,2) matches only an image at (1,1,2,2).
                        foreach (object obj in coloredRegions)
                        {
                            region = (ColoredRegion)obj;
                            if (rect.Equals(region.Region))
                                break;
                            region = null;
                        }

                        // The raster is redrawn over a bitmap of the same size and pixel format
                        // filled with the region's color, so transparent pixels show that color.
                        // The first raster is then disposed and replaced.
                        if (region != null)
                        {
                            SolidBrush brush = new SolidBrush(region.Color);
                            Bitmap bmp = new Bitmap(_image.Width, _image.Height, _image.PixelFormat);
                            Graphics g = Graphics.FromImage(bmp);
                            g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                            g.DrawImage(_image, 0, 0);
                            g.Dispose();
                            _image.Dispose();
                            _image = bmp;
                        }
                    }
                }
                else
                {
                    // Without rasterizing, the metafile becomes page operators and no image is
                    // registered.
                    DrawMetafile(mf, x, y, width, height);
                    return;
                }
            }

            ImageResources cacher = _document.GetImageResources();
            // The image goes into the document's shared image table, and the draw operator keeps
            // only the returned index.
            int cacheKeyId = cacher.ComputeHashItem(_image, _document.ImageHashTable);

            temporaryElementCollection.Add(new ImageDraw(cacheKeyId, new RectangleF(x, y, width, height)));
            // A raster made here is disposed after registration; the caller's own image is never
            // disposed.
            if (_image != image)
            {
                _image.Dispose();
                _image = null;
            }
		
            if (ms != null)
            {
                ms.Dispose();
                ms = null;
            }
        }

        /// <summary>
		/// This public method generates path from a metafile and its layout information
		/// </summary>
		/// <param name="mf">This MetaFile will be used to generate the path.</param>
		/// <param name="x">The x coordinate where the bitmap should be rendered in PDF logical points.</param>
		/// <param name="y">The y coordinate where the bitmap should be rendered in PDF logical points.</param>
		/// <param name="width">The width of the rectangular area in the PDF file where the image be written.</param>
		/// <param name="height">The height of the rectangular area in the PDF file where the image be written.</param>
		public void DrawMetafile(Metafile mf, float x, float y, float width, float height)
		{
 			// The render device writes its operators back into this page, starting at the target
 			// corner.
 			ExtendedRenderDevice ee = new ExtendedRenderDevice(this);
            ee.CurrentPosition = new PointF(x, y);
			// The metafile's operators are enclosed by SaveState and RestoreState with a clip to
			// the target rectangle. RestoreState runs in finally, so the pair stays balanced and
			// the device is disposed even if enumeration throws.
			try
			{
				// save current state
				SaveState();
                SetClip(x, y, width, height);

				// call enumerator
                Codes.MetafileRenderer.EnumerateMetafileRecords(mf, width, height, ee, null);
			}
			finally
			{
				RestoreState();
				ee.Dispose();
			}
		}

		/// <summary>
		/// This function signals saving current graphic state
		/// </summary>
		public void SaveState()
		{
			temporaryElementCollection.Add(new SaveStateOperator());
		}

		/// <summary>
		/// Starts a block whose clipping and transformation end with <see cref="EndTransform"/>.
		/// </summary>
		public void BeginTransform()
		{
			// Same as SaveState, and EndTransform appends the matching RestoreState; a
			// BeginTransform without an EndTransform leaves the save unmatched in the operator
			// list.
			SaveState();
		}

		public void EndTransform()
		{
			RestoreState();
		}

		/// <summary>
		/// This function restores saved graphic state
		/// </summary>
		public void RestoreState()
		{
			temporaryElementCollection.Add(new RestoreStateOperator());
		}

		/// <summary>
		/// This function defines a clipping area for further rendering.
		/// </summary>
		public void SetClip(float x, float y, float width, float height)
		{
			// Rectangle clips pass this page to the operator; the path overload passes a PdfPath
			// that was built with the page.
			temporaryElementCollection.Add(new ClipPathOperator(x, y, width, height, this));
		}

		public void SetClip(RectangleF clippingRectangle)
		{
			temporaryElementCollection.Add(new ClipPathOperator(clippingRectangle.X, clippingRectangle.Y,
				clippingRectangle.Width, clippingRectangle.Height, this));
		}

		/// <summary>
		/// This function defines a clipping area for further rendering.
		/// </summary>
		/// <param name="path"></param>
		public void ClipPath(GraphicsPath path)
		{
			// The GDI+ path is converted by CreateLayout first, so an empty path throws
			// ArgumentException.
			ClipPath(CreateLayout(path));
		}

		public void ClipPath(PdfPath pdfPath)
		{
			temporaryElementCollection.Add(new ClipPathOperator(pdfPath));
		}

		public float GetFontSize(int fontIndex)
		{
            return _document.Fonts.GetFontSize(fontIndex);
		}

		/// <summary>
		/// Draws a polygon represented by <see cref="PointF"/> array.
		/// </summary>
		/// <param name="points">Contains points of the polygon.</param>
		/// <param name="fillColor">Specifies color to fill the polygon.</param>
		/// <param name="polyFillMode">Specifies fill mode.</param>
		/// <param name="strokeColor">Specifies stroke color.</param>
		/// <param name="strokeDashStyle">Specifies dashes style of lines to use in the polygon outline.</param>
		/// <param name="strokeThickness">Specifies thickness of the outline lines.</param>
        public void FillPolygon(PointF[] points, Color fillColor, PolyFillMode polyFillMode, Color strokeColor, DashStyle strokeDashStyle, float strokeThickness)
        {
            // The first point starts the path, each later point adds a straight segment, and the
            // path is then closed. An empty array throws IndexOutOfRangeException at points[0]; a
            // single point gives a closed path with no segments.
            PdfPath pdfPath = new PdfPath(points[0], this);
            {
                int Length = points.Length;
                PointF pt;
                for (int Index = 1; Index < Length; Index++)
                {
                    pt = points[Index];
                    pdfPath.RenderLine(pt);
                }
            }
			pdfPath.Close();

			temporaryElementCollection.Add(new PathPaint(pdfPath, fillColor, polyFillMode, strokeColor, strokeDashStyle, strokeThickness));
        }

        /// <summary>
        /// Fills the interior of a polygon that is defined by an array of points.
        /// </summary>
        /// <param name="points">Array of PointF structures that represent the vertices of the polygon to fill.</param>
        /// <param name="fillImage"></param>
        /// <param name="polyFillMode"></param>
        public void FillPolygonWithImage(PointF[] points, Image fillImage, PolyFillMode polyFillMode, Color monoChromeFillColor)
        {
            // Build PdfPath from points because FillPathWithImage accepts PdfPath.
            PdfPath pdfPath = new PdfPath(points[0], this);
            {
                int Length = points.Length;
                PointF pt;
                for (int Index = 1; Index < Length; Index++)
                {
                    pt = points[Index];
                    pdfPath.RenderLine(pt);
                }
            }
            pdfPath.Close();

            // The closed polygon becomes a pattern fill through FillPathWithImage.
            FillPathWithImage(pdfPath, fillImage, polyFillMode, monoChromeFillColor);
        }

		/// <summary>
		/// Checks if the input image is a monochrome image.
		/// </summary>
		/// <param name="image">Image to check.</param>
		/// <returns>true or false.</returns>
		/// <exception cref="ArgumentNullException">if <paramref name="image">image</paramref> param is a null reference.</exception>
        internal static bool IsMonochrome(Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            // Any exception while reading or checking the palette makes the image count as not
            // monochrome.
            try
            {
				return ImageResources.ColorMapCheckMonochrome(image.Palette);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void FillAndStrokePath(PdfPath path, Color fillColor, PolyFillMode polyFillMode, Color strokeColor, DashStyle strokeDashStyle, float strokeThickness)
        {
			temporaryElementCollection.Add(new PathPaint(path, fillColor, polyFillMode, strokeColor, strokeDashStyle, strokeThickness));
		}

		/// <summary>
		/// Registers the image keyed by its monochrome flag and adds a pattern for it. The
		/// PathPaint keeps the pattern index and monoChromeFillColor, and WritePage resolves the
		/// index.
		/// </summary>
		public void FillPathWithImage(PdfPath path, Image fillImage, PolyFillMode polyFillMode, Color monoChromeFillColor)
        {
			ImageResources passColorTableM = _document.GetImageResources();
			bool isMonochrome = IsMonochrome(fillImage);
			int cacheScope = passColorTableM.ComputeHashItem(fillImage, _document.ImageHashTable, isMonochrome);

			PatternTable storage = _document.GetPatternTable();
			int patternIndex = storage.AddPattern(this, cacheScope, isMonochrome);

            temporaryElementCollection.Add(new PathPaint(path, patternIndex, polyFillMode, monoChromeFillColor));

        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="gPath"></param>
		/// <param name="fillColor"></param>
		/// <param name="polyFillMode"></param>
		/// <param name="strokeColor"></param>
		/// <param name="strokeDashStyle"></param>
		/// <param name="strokeThickness"></param>
		public void FillAndStrokePath(GraphicsPath gPath, Color fillColor, PolyFillMode polyFillMode, Color strokeColor, DashStyle strokeDashStyle, float strokeThickness)
		{
			PdfPath path = CreateLayout(gPath);
			FillAndStrokePath(path, fillColor, polyFillMode, strokeColor, strokeDashStyle, strokeThickness);
		}

		/// <summary>
		/// Copies every point and type byte out of the GDI+ path, then replays them as PdfPath
		/// commands starting from the first point.
		/// </summary>
		private PdfPath CreateLayout(GraphicsPath path)
		{
			// get number of path points
			int nPoints = path.PointCount;

			if(nPoints == 0)
				throw new ArgumentException("InvalidPath.", "path");

			// store path points in array
			PointF[] pts = new PointF[nPoints];
			byte[] tc = new byte[nPoints];

			GraphicsPathIterator pathIterator = new GraphicsPathIterator(path);
			// CopyData's end index is inclusive, so nPoints - 1 copies all points.
			pathIterator.CopyData(ref pts, ref tc, 0, nPoints - 1);
			pathIterator.Dispose();

			// Here a sequence of drawing commands is created from
			// the GraphicsPath.
			System.Drawing.Drawing2D.PathPointType type;

			int k = 1;
			PdfPath layoutPath = new PdfPath(pts[0], this);
			bool endsClosed = false;
			while(k < nPoints)
			{
				// The masked value is the point type alone; flags such as CloseSubpath are removed
				// here and checked separately below.
				type = (PathPointType)(tc[k] & (byte)PathPointType.PathTypeMask);

				switch(type)
				{
					case System.Drawing.Drawing2D.PathPointType.Bezier:
						// A Bezier consumes three points, two control points and the end point. C#
						// evaluates the k++ arguments left to right, so they arrive in path order.
						layoutPath.RenderBezier(pts[k++], pts[k++], pts[k++]);
						break;
					case System.Drawing.Drawing2D.PathPointType.Line:
						layoutPath.RenderLine(pts[k++]);
						break;
					case System.Drawing.Drawing2D.PathPointType.Start:
						// A Start point begins a new subpath with a move.
						layoutPath.RenderMoveTo(pts[k++]);
						break;
				}
                // The close flag is read from the last point consumed. A rectangle with types
                // Start, Line, Line, Line|CloseSubpath gives a move to point 0, lines to points 1
                // through 3, then Close.
                endsClosed = (tc[k - 1] & (byte)System.Drawing.Drawing2D.PathPointType.CloseSubpath) != 0;
                if (endsClosed)
				{
					layoutPath.Close();
				}
			}
			return layoutPath;
		}

        /// <summary>
        /// Shared by all pages and touched only while buffercharacterstoreSync is locked.
        /// </summary>
        static byte[] buffercharacterstore = new byte[DefaultBufferSize];
        static readonly object buffercharacterstoreSync = new object();

        /// <summary>
        /// Keeps a FillRect's rectangle and color so DrawImage can use them as the background of a
        /// rasterized metafile drawn at exactly that rectangle.
        /// </summary>
        private class ColoredRegion
        {
            private RectangleF region;
            private Color color;

            public ColoredRegion(RectangleF rc, Color c)
            {
                region = rc;
                color = c;
            }

            public RectangleF Region
            {
                get { return region; }
            }

            public Color Color
            {
                get { return color; }
            }

            /// <summary>
            /// Static accessor for the rectangle; nothing in this class calls it.
            /// </summary>
            public static RectangleF ToRectangle(ColoredRegion rect)
            {
                return rect.Region;
            }
        }
	}
}
