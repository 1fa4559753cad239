/*
 * Base type for the items in a page's canvas list: shapes, text, images, and state changes such as
 * colors, fonts, alignment and clipping. Each item carries its CanvasType tag, its owning Page and
 * its own text-search cursor. When saving, Write emits the Int16 tag and each subclass appends its
 * fields. When loading, the static Read consumes that tag and hands the reader to the matching
 * subclass factory, which reads only the fields. SearchText advances through the text that a
 * subclass's SearchInit supplies. The two stream helpers turn images into bytes that can be
 * stored.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Document
{
	using Image = System.Drawing.Image;
	//	this is the base CanvasItem object, From which all other descend
	public abstract partial class CanvasItem : IDisposable, ICloneable
	{
		/// <summary>
		/// Factor used when printing. Render multiplies item coordinates by DpiX/DpiY on screen, so
		/// coordinates are in inches, and 100 turns them into hundredths of an inch (1.5 in becomes
		/// 150).
		/// </summary>
		protected const float SCALE = (float)100;

		protected bool disposed = false;

		/// <summary>
		/// Set by the constructor and overwritten by the instance Read, so an item loaded from a
		/// stream takes the stored tag.
		/// </summary>
		protected CanvasType type;

		protected bool m_bOwner;

		/// <summary>
		/// strSearchText is null until SearchInit supplies text. nSearchPos is the cursor passed by
		/// reference to TextSearch. nMatchStart and nMatchEnd stay at -1 while there is no current
		/// match.
		/// </summary>
		protected string strSearchText = null;
		protected int nSearchPos = 0;
		protected int nMatchStart = -1;
		protected int nMatchEnd = -1;
		protected Page page;

		/// <summary>
		/// ThreadStatic, so each thread sees its own field, which starts out null on that thread.
		/// </summary>
		[ThreadStatic]
		internal static TextPainter textPainter;
		
		// abstract methods to Clone, Prepare and Paint
		//--------------------------------------------------------------
		public abstract CanvasItem Clone();
		/// <summary>
		/// Each subclass draws itself, or applies its state change, through the shared
		/// RenderContext.
		/// </summary>
		internal abstract void Render(RenderContext context);
		
		//--------------------------------------------------------------
		// constructor
		internal CanvasItem(CanvasType ctType)
		{
			this.type = ctType;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				strSearchText = string.Empty;
				page = null;
				this.disposed = true;
			}
		}

		//--------------------------------------------------------------
		// property to set page
		public Page Page
		{
			get { return page; }
			set { page = value; }
		}
		
		//--------------------------------------------------------------
		// get for enum of this item's CanvasType
		public CanvasType Type
		{
			get { return type; }
		}
		
		//--------------------------------------------------------------
		public virtual float PageOffset()
		{
			return (float)0.0;
		}
		
		//--------------------------------------------------------------
		internal virtual void Offset(float x, float y)
		{
		}
		
		/// <summary>
		/// One static rectangle per thread is shared by every item as scratch space for Render
		/// (a page prints on its own thread while the viewer paints it).
		/// </summary>
		[ThreadStatic]
		static protected internal RectangleF drawBounds = System.Drawing.RectangleF.Empty;
		
		//--------------------------------------------------------------
		// override ToString() to tell user something about this object
		public override string ToString()
		{
			return string.Format("Type: {0}", type.ToString());
		}

		//--------------------------------------------------------------
		internal virtual bool IsTextSearchable
		{
			get { return false; }
		}

		//--------------------------------------------------------------
		internal void SearchReset()
		{
			// this is a complete reset - not just for beginning of search
			nSearchPos = 0;
			nMatchStart = -1;
			nMatchEnd = -1;
			strSearchText = null;
		}

		//--------------------------------------------------------------
		internal virtual void SearchInit(bool reverse)
		{
		}

		//--------------------------------------------------------------
		internal virtual bool SearchText(string searchString, 
										 bool matchWholeWord, bool matchCase, 
										 bool reverse)
		{
			// On the first call, SearchInit(reverse) must fill strSearchText, and if it stays null
			// this item has nothing to search. Later calls resume from nSearchPos, so repeated
			// calls walk through successive matches.
			int nEnd = 0;
			if(strSearchText == null)
			{
				SearchInit(reverse);
				if(strSearchText == null)
					return false;
			}

			// Case-insensitive search upper-cases both strings with the invariant culture, so the
			// result does not depend on the current locale.
			string strCompText = strSearchText;
			string strSearch = searchString;
			if(matchCase == false)
			{
				strCompText = strCompText.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				strSearch = searchString.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			}
			if(reverse == false)
			{
				if(TextSearch.FindForward(strSearch, strCompText, ref nEnd, ref nSearchPos))
				{
					if(matchWholeWord)
					{
						if(TextSearch.IsWholeWordEnd(strSearch, strCompText, nSearchPos))
						{
							// nMatchStart works out to nEnd, and nMatchEnd holds the span between
							// nEnd and the new cursor. For example, nSearchPos 9 and nEnd 5 give
							// nMatchEnd 4 and nMatchStart 5.
							nMatchEnd = nSearchPos - nEnd;
							nMatchStart = nSearchPos - nMatchEnd;
							return true;
						}
					}
					else
					{
						nMatchEnd = nSearchPos - nEnd;
						nMatchStart = nSearchPos - nMatchEnd;
						return true;
					}
				}
			}
			else	// search backwards
			{
				if(TextSearch.FindBackward(strSearch, strCompText, ref nEnd, ref nSearchPos))
				{
					if(matchWholeWord)
					{
						if(TextSearch.IsWholeWordStart(strSearch, strCompText, nSearchPos))
						{
							// For a whole-word hit the span is simply the search string's length,
							// and the match starts one past the cursor.
							nMatchEnd = strSearch.Length;
							nMatchStart = nSearchPos + 1;
							return true;
						}
					}
					else
					{
						// For example, nSearchPos 4 and nEnd 9 give nMatchEnd 5 and nMatchStart 5.
						nMatchEnd = nEnd - nSearchPos;
						nMatchStart = nSearchPos + 1;
						return true;
					}
				}
			}
			// This is reached when nothing is found and also when a hit fails the whole-word
			// check. Clearing strSearchText makes the next call run SearchInit again.
			strSearchText = null;
			nSearchPos = 0;
			nMatchEnd = -1;
			nMatchStart = -1;
			return false;
		}

		//--------------------------------------------------------------
		internal virtual void Read(BinaryReader reader, short fileVersion)
		{
			// Reads only the tag. The subclass overrides shown here do not call this method,
			// because the static Read has already consumed the tag.
			type = (CanvasType)(reader.ReadInt16());
		}

		//--------------------------------------------------------------
		internal virtual void Write(BinaryWriter writer, short fileVersion)
		{
			// Every subclass Write calls this first, so the tag precedes the item's fields, which
			// is the layout the static Read expects.
			writer.Write((short)type);
		}

		//--------------------------------------------------------------
		protected MemoryStream CreateBitmap(Image image)
		{
			// since we will always be rendering the metafile back to the EMF format, 
			// don't ever store WMF into the stream

			//	allocate a zero-sized block of memory
			int Cb = 0;
			// The image must be a Metafile, because the cast below throws otherwise. The
			// metafile's bytes are fetched with two GetEnhMetaFileBits calls: one with a zero
			// length to learn the size, then one into a buffer of that size.
			byte[] bytes = null;
			IntPtr BytesMem = IntPtr.Zero;

			//	get the Enhanced Metafile handle
			IntPtr hEnhMeta = ((Metafile)image).GetHenhmetafile();

			//	make the external call and get the byte size
			uint c;
			try
			{
				// With a zero length and a null buffer, the call only returns the number of bytes
				// required.
				c = GetEnhMetaFileBits(hEnhMeta, Cb, BytesMem);
			}
			catch (TypeLoadException)
			{
				// No gdi32 (Mono): the metafile's bits cannot be had, so a PNG picture of it is kept.
				Bitmap picture = new Bitmap(image.Width, image.Height);
				// The fallback draws the image at its own Width and Height and returns the stream
				// without rewinding it.
				using (Graphics g = Graphics.FromImage(picture))
					g.DrawImage(image, 0, 0, image.Width, image.Height);
				MemoryStream png = new MemoryStream();
				picture.Save(png, ImageFormat.Png);
				return png;
			}
			uint err = (uint)Marshal.GetLastWin32Error();	// this is just so I can see the error in Debug

			//	allocate exactly what is needed
			Cb = (int)c;
			// The unmanaged buffer is freed below once its bytes are copied into a managed array.
			BytesMem = Marshal.AllocHGlobal(Cb);

			//	get all the bytes
			c = GetEnhMetaFileBits(hEnhMeta, Cb, BytesMem);
			// This releases the handle obtained from GetHenhmetafile after the second call has
			// used it.
			DeleteEnhMetaFile(hEnhMeta);
			//	make a byte array and set up a memory stream
			bytes = new byte[Cb];
			Marshal.Copy(BytesMem, bytes, 0, Cb);
			Marshal.FreeHGlobal(BytesMem);
			return new MemoryStream(bytes);
		}

		//--------------------------------------------------------------
		protected MemoryStream ImageToStream(Image image)
		{
			// JPEG images are saved as JPEG, EMF and WMF are re-recorded as an EMF+ dual metafile,
			// and every other format becomes PNG.
			MemoryStream memstrm = new MemoryStream();
			if(image.RawFormat.Guid.CompareTo(System.Drawing.Imaging.ImageFormat.Jpeg.Guid) == 0)
				image.Save(memstrm, System.Drawing.Imaging.ImageFormat.Jpeg);

			else if(image.RawFormat.Guid.CompareTo(System.Drawing.Imaging.ImageFormat.Emf.Guid) == 0 ||
				image.RawFormat.Guid.CompareTo(System.Drawing.Imaging.ImageFormat.Wmf.Guid) == 0)
			{
				// A Graphics for the desktop window supplies the reference DC that the new
				// metafile needs for its resolution.
				Graphics g = Graphics.FromHwnd(IntPtr.Zero);
				if(g != null)
				{
					IntPtr dc = g.GetHdc();

					if(IntPtr.Zero != dc)
					{
						// The metafile records into memstrm, and the recording is completed when
						// its Graphics and the metafile itself are disposed.
						Metafile m = new	Metafile(memstrm, dc, EmfType.EmfPlusDual);
						g.ReleaseHdc(dc);
						if(m != null)
						{
							g = Graphics.FromImage(m);
							if(g != null)
							{
								// The source image is drawn at its native size at the origin, so
								// the copy keeps the original dimensions.
								g.DrawImageUnscaled(image, 0, 0);
								g.Dispose();
							}
							m.Dispose();
						}
						g.Dispose();
					}
				}
			}
			else
				image.Save(memstrm, System.Drawing.Imaging.ImageFormat.Png);

			return memstrm;
		}
		
		//--------------------------------------------------------------
		[System.Security.SuppressUnmanagedCodeSecurity(), DllImport("gdi32.dll", SetLastError=true, ExactSpelling=true, CharSet=CharSet.Ansi, EntryPoint="GetEnhMetaFileBits")]
		internal static extern uint GetEnhMetaFileBits( IntPtr hMetafile, [MarshalAs(UnmanagedType.U4)] int length, IntPtr buffer);

		//--------------------------------------------------------------
		[System.Security.SuppressUnmanagedCodeSecurity(), DllImport("gdi32.dll", SetLastError=true, ExactSpelling=true, CharSet=CharSet.Ansi, EntryPoint="GetWinMetaFileBits")]
		internal static extern uint GetWinMetaFileBits( IntPtr hMetafile, [MarshalAs(UnmanagedType.U4)] int length, IntPtr buffer);

		//--------------------------------------------------------------
		[System.Security.SuppressUnmanagedCodeSecurity(), DllImport("gdi32.dll", SetLastError=true, ExactSpelling=true, EntryPoint="DeleteEnhMetaFile")]
		private static extern bool DeleteEnhMetaFile(IntPtr hMetafile);

		//--------------------------------------------------------------
		internal static void Read(BinaryReader reader, short fileVersion, CanvasItemCollection canvasItems)
		{
			CanvasItem itemNew;
			// The Int16 tag selects the subclass factory, which reads the rest of the item and
			// adds it to canvasItems.
			int ctType = reader.ReadInt16();
			switch((CanvasType)ctType)
			{
				// An unknown tag adds nothing and reads nothing beyond the tag.
				default:
					return;

				case CanvasType.LineItem:
					canvasItems.Add(LineItem.CreateRead(reader, fileVersion));
					break;

				case CanvasType.Rect:
					canvasItems.Add(Rect.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.ForeColor:
					canvasItems.Add(ForeColor.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.BackColor:
					canvasItems.Add(BackColor.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.TextOut:
					canvasItems.Add(TextOut.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.DrawText:
					canvasItems.Add(DrawText.CreateRead(reader, fileVersion));
					break;

				case CanvasType.DrawText2:
					canvasItems.Add(DrawText2.CreateRead(reader, fileVersion));
					break;

				case CanvasType.SelectFont:
					canvasItems.Add(SelectFont.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.EnhMeta:
					itemNew = EnhMeta.CreateRead(reader, fileVersion);
					canvasItems.Add(itemNew);
					// For files older than version 4, image and metafile items have their
					// resolution upgraded after they are added.
					if(fileVersion < 4)
						((EnhMeta)(itemNew)).UpgradeMetafileResolutions();
					break;
				
				case CanvasType.TextAngle:
					canvasItems.Add(TextAngle.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.AlignLeft:
				case CanvasType.AlignRight:
				case CanvasType.AlignCenter:
				case CanvasType.AlignTop:
				case CanvasType.AlignMiddle:
				case CanvasType.AlignBottom:
				case CanvasType.AlignJustify:
					canvasItems.Add(Align.Read(reader, (CanvasType)ctType, fileVersion));
					break;
				
				case CanvasType.LeftToRight:
				case CanvasType.RightToLeft:
					canvasItems.Add(RTL.Read(reader, (CanvasType)ctType, fileVersion));
					break;
				
				case CanvasType.PenStyle:
					canvasItems.Add(PenStyle.CreateRead(reader, fileVersion));
					break;

				case CanvasType.Border:
					canvasItems.Add(BorderItem.CreateRead(reader, fileVersion));
					break;

				case CanvasType.PenWidth:
					canvasItems.Add(PenWidth.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.BackStyleTransparent:
				case CanvasType.BackStyleOpaque:
					canvasItems.Add(BackStyle.Read(reader, (CanvasType)ctType, fileVersion));
					break;

				case CanvasType.Ellipse:
					canvasItems.Add(Ellipse.CreateRead(reader, fileVersion));
					break;

				case CanvasType.RoundRect:
					canvasItems.Add(RoundRect.CreateRead(reader, fileVersion));
					break;

				case CanvasType.FillRect:
					canvasItems.Add(FillRect.CreateRead(reader, fileVersion));
					break;

				case CanvasType.IntersectClip:
					canvasItems.Add(IntersectClip.CreateRead(reader, fileVersion));
					break;

				case CanvasType.PushClipRect:
				case CanvasType.PopClipRect:
					canvasItems.Add(ClipRect.Read(reader, (CanvasType)ctType, fileVersion));
					break;

				case CanvasType.ResetContext:
					canvasItems.Add(ResetContext.CreateRead(reader, fileVersion));
					break;

				case CanvasType.Extension:
					canvasItems.Add(ExtensionItem.CreateRead(reader, fileVersion));
					break;

				case CanvasType.DrawTextLink:
					canvasItems.Add(DrawTextLink.CreateRead(reader, fileVersion));
					break;
				
				case CanvasType.EnhMetaLink:
					itemNew = EnhMetaLink.CreateRead(reader, fileVersion);
					canvasItems.Add(itemNew);
					if(fileVersion < 4)
						((EnhMetaLink)(itemNew)).UpgradeMetafileResolutions();
					break;
					
				case CanvasType.WordWrapOn:
				case CanvasType.WordWrapOff:
					canvasItems.Add(WordWrap.Read(reader, (CanvasType)ctType, fileVersion));
					break;
				
				case CanvasType.JPEG:
					itemNew = JPEGImage.CreateRead(reader, fileVersion);
					canvasItems.Add(itemNew);
					if(fileVersion < 4)
						((JPEGImage)(itemNew)).UpgradeImageResolution();
					break;
				
				case CanvasType.JPEGLink:
					itemNew = JPEGLink.CreateRead(reader, fileVersion);
					canvasItems.Add(itemNew);
					if(fileVersion < 4)
						((JPEGLink)(itemNew)).UpgradeImageResolution();
					break;
				
				case CanvasType.PING:
					itemNew = PngImage.CreateRead(reader, fileVersion);
					canvasItems.Add(itemNew);
					if(fileVersion < 4)
						((PngImage)(itemNew)).UpgradeImageResolution();
					break;
				
				case CanvasType.PINGLink:
					itemNew = PngLink.CreateRead(reader, fileVersion);
					canvasItems.Add(itemNew);
					if(fileVersion < 4)
						((PngLink)(itemNew)).UpgradeImageResolution();
					break;

				case CanvasType.Resource:
					// Resources are looked up through canvasItems.Page, so the collection must
					// already belong to a page.
					canvasItems.Add(ResourceItem.ReadResource(reader, fileVersion, canvasItems.Page.Resources));
					break;

				case CanvasType.Table:
					ReadTable(reader, fileVersion, canvasItems);
					break;

				case CanvasType.ControlInfo:
					canvasItems.Add(ControlInfo.ReadControlInfo(reader, fileVersion));
					break;

				case CanvasType.ControlInfoEnd:
					canvasItems.Add(ControlInfoEnd.ReadControlInfoEnd(reader, fileVersion));
					break;

				case CanvasType.SectionInfo:
					canvasItems.Add(SectionInfo.ReadSectionInfo(reader, fileVersion));
					break;

				case CanvasType.SectionInfoEnd:
					canvasItems.Add(SectionInfoEnd.ReadSectionInfoEnd(reader, fileVersion));
					break;
								
				case CanvasType.VerticalText:
					canvasItems.Add(VerticalText.CreateRead(reader, fileVersion));
					break;

				case CanvasType.EvaluationStart:
					canvasItems.Add(EvaluationStart.ReadEvaluationStart(reader, fileVersion));
					break;

				case CanvasType.EvaluationEnd:
					canvasItems.Add(EvaluationEnd.ReadEvaluationEnd(reader, fileVersion));
					break;

				case CanvasType.SetCharacterSpacing:
					canvasItems.Add(SetCharacterSpacing.CreateRead(reader, fileVersion));
					break;

				case CanvasType.SetLineSpacing:
					canvasItems.Add(SetLineSpacing.CreateRead(reader, fileVersion));
					break;
			}
		}

		// Table items are read by Table.cs (tables need the table layout classes).
		static partial void ReadTable(BinaryReader reader, short fileVersion, CanvasItemCollection canvasItems);

		//--------------------------------------------------------------
		object ICloneable.Clone()
		{
			// The explicit interface member returns the typed Clone of the subclass.
			return this.Clone();
		}

	} 
	/* class CanvasItem */
}
