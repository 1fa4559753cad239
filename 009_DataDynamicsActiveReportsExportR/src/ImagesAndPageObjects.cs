using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Rtf;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	#region Image Container classes

	/// <summary>
	/// One registered image: its hash as lookup key, its EMF bytes, and, once converted, its RTF
	/// picture text. ImagePosition holds -1 until conversion and the converted length afterwards.
	/// </summary>
	internal class ImageInfo : IDisposable
	{
		private string imageHash = null;
		private byte[] imageBytes = null;

		private int imagePosition = -1;
		internal int PixelWidth = -1;		//picture width
		internal int PixelHeight = -1;		//picture height
		internal byte[] ConvertedBytes = null;

		private bool disposed = false;

		/// <summary>
		/// Create a wrapper object for a image
		/// </summary>
		/// <param name="imageHash">hash key for searching</param>
		/// <param name="imageBytes">emf data</param>
		/// <param name="imagePosition">initial position value</param>
		public ImageInfo(string imageHash, byte[] imageBytes, int imagePosition)
		{
			this.imageHash = imageHash;
			this.imageBytes = imageBytes;
			this.imagePosition = imagePosition;
		}

		public ImageInfo(string imageHash, byte[] imageBytes)
		{
			this.imageHash = imageHash;
			this.imageBytes = imageBytes;
			this.imagePosition = -1;
		}

		internal int ImagePosition
		{
			get { return this.imagePosition; }
			set { this.imagePosition = value; }
		}

		internal byte[] ImageBytes
		{
			get { return this.imageBytes; }
			set { this.imageBytes = value; }
		}

		internal string ImageHash
		{
			get { return this.imageHash; }
			set { this.imageHash = value; }
		}

		#region IDisposable Members
		/// <summary>
		/// Dispose memory
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.imageHash = null;
					this.imageBytes = null;
				}

				disposed = true;
			}
		}
		#endregion

		/// <summary>
		/// Runs only when Dispose was not called, because Dispose never suppresses finalization.
		/// </summary>
		~ImageInfo()
		{
			this.Dispose(false);
			GC.SuppressFinalize(this);
		}
	}


	/// <summary>
	/// Keeps each distinct image once, keyed by hash, so an image repeated in the document is
	/// converted only once.
	/// </summary>
	internal class ImageRegistry
	{
		private const string NewLine = "\r\n";
		private System.Collections.ArrayList images = null;

		public ImageRegistry()
		{
			this.images = new System.Collections.ArrayList();
		}

		/// <summary>
		/// add image information unless an image with the same hash is registered
		/// </summary>
		/// <param name="imgInfo"></param>
		/// <returns>index of the image</returns>
		public int Add(ImageInfo imgInfo)
		{
			int index = -1;
			// If a hash is already registered, the existing index is returned and the new
			// ImageInfo is not stored.
			this.FindByHash(imgInfo.ImageHash, out index);
			if (index == -1) 
			{
				index  =this.images.Add(imgInfo);
			}

			return index;
		}

		/// <summary>
		/// Out-of-range indexes return null instead of throwing.
		/// </summary>
		public ImageInfo this[int index]
		{
			get
			{
				if (index >= this.images.Count || index < 0)
				{
					return null;
				}

				return (ImageInfo) this.images[index];
			}
		}

		#region internal used methods

		/// <summary>
		/// Finds the registered image with the given hash.
		/// Duplicated images in the document are detected here.
		/// </summary>
		/// <param name="hashValue"></param>
		/// <returns></returns>
		public ImageInfo FindByHash(string hashValue, out int index)
		{
			int painterCount = this.images.Count;
			for (int i=0; i < painterCount; i++) 
			{
				ImageInfo painter = this.images[i] as ImageInfo;
				if (painter != null && hashValue == painter.ImageHash) 
				{	//same hash is found.
					index = i;
					return painter;
				}
			}

			index = -1;
			return null;
		}


		/// <summary>
		/// Returns the length in bytes of the image's RTF picture text and caches it in
		/// ImagePosition; the second and later calls return that cached value. A bad imageIndex
		/// throws from the ArrayList indexer before the null check.
		/// </summary>
		internal int ConvertImage(string hashValue, int imageIndex, System.Drawing.Size goalSizeInTwips)
		{
			ImageInfo painter = this.images[imageIndex] as ImageInfo;
			if (painter == null) 
			{
				return -1;
			}
			if (painter.ImagePosition != -1) 
			{
				return painter.ImagePosition;
			}

			//notice that twips is 1/1440 inch unit.
			float dpi;
			// Screen DPI from a desktop Graphics; both builders accept it but do not use it.
			using (Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero)) 
			{
				dpi = graphics.DpiX;
			}

			//picture size
			int picw = painter.PixelWidth;
			int pich = painter.PixelHeight;

			//originally calculated value
			int picwgoal = goalSizeInTwips.Width;
			int pichgoal = goalSizeInTwips.Height;

			if (painter.ConvertedBytes == null) 
			{
				// Data over this many bytes takes the MemoryStream path, which writes each 64-byte
				// line as it goes.
				const int limit = 33000000;
				int dataSize = painter.ImageBytes.Length;
				if (dataSize > limit) 
				{
					painter.ConvertedBytes = this.BuildPictureTextStreamed(picw, pich, picwgoal, pichgoal, (int)dpi, painter.ImageBytes);
				}
				else 
				{
					painter.ConvertedBytes = this.BuildPictureText(picw, pich, picwgoal, pichgoal, (int)dpi, painter.ImageBytes);		//Native data is converted.
				}
				// ConvertedBytes is never null after either builder, because the streamed path
				// returns a 1-byte array on failure.
				painter.ImagePosition = painter.ConvertedBytes.Length;		//size
			}
			return painter.ImagePosition;
		}


		/// <summary>
		/// Create the RTF picture text (ASCII) for a single image.
		/// </summary>
		/// <param name="w">width of image (pixel)</param>
		/// <param name="h">height of image (pixel)</param>
		/// <param name="picwgoal">goal width in twips</param>
		/// <param name="pichgoal">goal height in twips</param>
		/// <param name="dpi">dpi (dot/inch) of the screen</param>
		/// <param name="data">EMF metafile image data</param>
		/// <returns>RTF picture text</returns>
		private byte[] BuildPictureText(
			int w, int h,			//emf image itself size 
			int picwgoal,
			int pichgoal,
			int dpi,
			byte[] data
			)
		{
			const string enterCode = NewLine;
			StringBuilder asciBuffer;
			string text;
			int dataLen;
			int index;
			int i, j;

			asciBuffer = new StringBuilder();

			asciBuffer.Append(data != null && data.Length > 0 && data[0] == 0x89 ? "{\\pict\\pngblip" : "{\\pict\\emfblip");	//EMF format, or PNG where no metafile was recorded
			asciBuffer.Append(enterCode);
			asciBuffer.Append("\\picw").Append(w);
			asciBuffer.Append("\\pich").Append(h);

			// The goal is the picture's own size; the scale below brings it to the placed size.
			asciBuffer.Append("\\picwgoal").Append(w);
			asciBuffer.Append("\\pichgoal").Append(h);

			// Scale percentages are truncated toward zero, for example a goal of 1440 over a width
			// of 1000 gives 144. A width or height of 0 with a different goal makes the float
			// division infinite, and the int cast of that value is undefined.
			if (w != picwgoal) 
			{
				const float denominator = 100.0f;
				int picscaleX = (int)(picwgoal / (float)w * denominator);

				asciBuffer.Append("\\picscalex").Append( picscaleX );
			}
			if (h != pichgoal) 
			{
				const float denominator = 100.0f;
				int picscaleY = (int)(pichgoal / (float)h * denominator);

				asciBuffer.Append("\\picscaley").Append( picscaleY );
			}
			asciBuffer.Append(enterCode);

			// The header is built before this check, but an exception means it is never returned.
			if (data == null)
				throw new ArgumentNullException("data");
			if (data.Length <= 0) 
				throw new ArgumentException(LocalizedStrings.GetString(LocalizedStrings.ArgumentCannotBeEmpty), "data");

			StringBuilder workingBuffer = new StringBuilder(257);
			dataLen = data.Length;
			index = 0;
			// Each full line holds 64 bytes, written as 128 hex characters followed by CRLF; the
			// last line may be shorter.
			for (i = 0; i < dataLen; i += 0x40) 
			{									//64 bytes are converted to hex per line
				for (j = 0; j < 0x40 && (i + j) < dataLen; j++) 
				{
					workingBuffer.AppendFormat("{0:X2}", data[index]);
					index++;
				}

				asciBuffer.Append(workingBuffer.ToString());
				workingBuffer.Length = 0;

				asciBuffer.Append(enterCode);						//1Enter for 128 character output
			}

			asciBuffer.Append('}');

			// Every character is ASCII, so the byte count equals the character count.
			return Encoding.ASCII.GetBytes(asciBuffer.ToString());
		}


		/// <summary>
		/// Produces the same output as BuildPictureText, but writes it to a stream line by line
		/// instead of building one large string.
		/// </summary>
		private byte[] BuildPictureTextStreamed(
			int w, int h,			//emf image itself size 
			int picwgoal,
			int pichgoal,
			int dpi,
			byte[] data
			)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			if (data.Length <= 0) 
				throw new ArgumentException(LocalizedStrings.GetString(LocalizedStrings.ArgumentCannotBeEmpty), "data");

			const string enterCode = NewLine;

			StringBuilder asciBuffer;
			asciBuffer = new StringBuilder(257);

			asciBuffer.Append(data != null && data.Length > 0 && data[0] == 0x89 ? "{\\pict\\pngblip" : "{\\pict\\emfblip");	//EMF format, or PNG where no metafile was recorded
			asciBuffer.Append(enterCode);
			asciBuffer.Append("\\picw").Append(w);
			asciBuffer.Append("\\pich").Append(h);

			asciBuffer.Append("\\picwgoal").Append(w);
			asciBuffer.Append("\\pichgoal").Append(h);

			if (w != picwgoal) 
			{
				const float denominator = 100.0f;
				int picscaleX = (int)(picwgoal / (float)w * denominator);

				asciBuffer.Append("\\picscalex").Append( picscaleX );
			}
			if (h != pichgoal) 
			{
				const float denominator = 100.0f;
				int picscaleY = (int)(pichgoal / (float)h * denominator);

				asciBuffer.Append("\\picscaley").Append( picscaleY );
			}
			asciBuffer.Append(enterCode);

			MemoryStream fs =new MemoryStream();
			byte[] br;
			br = Encoding.ASCII.GetBytes(asciBuffer.ToString());
			fs.Write(br, 0, br.Length);
			asciBuffer.Length = 0;

			StringBuilder workingBuffer = new StringBuilder(257);
			int dataLen = data.Length;

			int dataPos = 0;
			try 
			{
				for (int i = 0; i < dataLen; i += 0x40) 
				{								//64 bytes are converted to hex per line
					for (int j = 0; j < 0x40 && (i + j) < dataLen; j++) 
					{
						workingBuffer.AppendFormat("{0:X2}", data[dataPos]);
						dataPos++;
					}

					br = Encoding.ASCII.GetBytes(workingBuffer.ToString());
					fs.Write(br, 0, br.Length);
					workingBuffer.Length = 0;

					br = Encoding.ASCII.GetBytes(enterCode);
					fs.Write(br, 0, br.Length);
				}//end of for
			
				br = Encoding.ASCII.GetBytes("}");		//Close description of picture.
				fs.Write(br, 0, br.Length);

				br = fs.ToArray();
			}
			catch (Exception )
			{
				// Any failure during writing yields a 1-byte placeholder instead of throwing, so
				// the caller still gets a non-null result.
				br = new byte[1];
			}
			finally 
			{
				if (fs != null) 
				{
					fs.Dispose();		//Dispose MemoryStream
					fs = null;
				}
			}
			return br;
		}

		/// <summary>
		/// Remove memory of each image object including emf data
		/// </summary>
		internal void DisposeImages()
		{
			if (null == this.images) 
			{
				return;
			}

			// After this, the registry cannot be used: images is null, so Add and the indexer
			// would throw.
			foreach (ImageInfo painter in this.images) 
			{
				painter.Dispose();
			}

			this.images.Clear();
			this.images = null;
		}

		#endregion
	}
	#endregion

	#region Some struct for image information exchanging

	/// <summary>
	/// Image location description.
	/// </summary>
	internal struct ImagePlacement 
	{
		/// <summary>
		/// Start offset of the image data in the output .rtf.
		/// </summary>
		internal int StartPosition;
		internal int ImageIndex;	//image index in the registry

		/// <param name="startPos">position image data begin to describe in .rtf file</param>
		/// <param name="imageIndex">image index in the registry</param>
		public ImagePlacement(int startPos, int imageIndex)
		{
			this.StartPosition = startPos;
			this.ImageIndex = imageIndex;
		}
	}
	#endregion

	#region class ObjLine

	/// <summary>
	/// Information about a line of page objects.
	/// </summary>
	internal class LineGroup
	{
		public int Position;	//y-axis attribute coordinate
		public int Extent;
		public System.Collections.ArrayList objects = new System.Collections.ArrayList();

		public PageObject GetObject(int i)
		{
			return (PageObject)this.objects[i];
		}

		/// <summary>
		/// Check whether the object at the index is visible
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public bool IsVisible(int index)
		{
			if (index >= this.objects.Count) 
			{
				return false;
			}

			PageObject item = (PageObject) this.objects[index];
			return (!item.IsHidden);
		}

		/// <summary>
		/// Returns 0 for an empty line, and never less than 0 even if every bottom is negative.
		/// </summary>
		public int GetMaxBottom()
		{
			int maxY = 0;
			for (int pos=this.objects.Count-1; pos >= 0; pos--) 
			{
				if (maxY < ((PageObject)this.objects[pos]).GetBottom()) 
				{
					maxY = ((PageObject)this.objects[pos]).GetBottom();
				}
			}

			return maxY;
		}


		public int GetMaxHeight()
		{
			int maxDY = 0;
			for (int pos=this.objects.Count-1; pos >= 0; pos--) 
			{
				if (maxDY < ((PageObject) this.objects[pos]).GetHeight()) 
				{
					maxDY = ((PageObject) this.objects[pos]).GetHeight();
				}
			}

			return maxDY;
		}

		/// <summary>
		/// Sorts PageObject arrays by X.
		/// </summary>
		public void SortByLeft()
		{
			this.objects.Sort(PageObject.LeftAscendingComparer.LeftAscending);
		}

		#region comparer

		internal class LinePositionComparer : IComparer
		{
			private LinePositionComparer() 
			{
			}

			public int Compare(object x, object y)
			{
				LineGroup u = x as LineGroup;
				LineGroup v = y as LineGroup;
				if (u == null)
					throw new ArgumentException("x must not be null and must be of type ObjLine.", "x");
				if (v == null)
					throw new ArgumentException("y must not be null and must be of type ObjLine.", "y");
				// Plain subtraction: positions far enough apart to overflow int would compare in
				// the wrong order. The same holds for the PageObject comparers.
				return (u.Position - v.Position);
			}

			public static readonly LinePositionComparer Instance = new LinePositionComparer();
		}
		#endregion
	}
	#endregion

	#region class PageObject

	internal class PageObject 
	{
		internal const int Spacing = 40;
		public PageObjectKind Kind;
		public System.Drawing.Rectangle Bounds;
		public short Level;
		public TextAlignment Alignment;
		public System.Drawing.Color ForeColor;
		public System.Drawing.Color BackColor;
		public object Value;
		public int Count;
		public string Text;
		public bool IsHidden;
		public int WidthSum;
		public System.Drawing.Font Font;

		public int Index = -1;
		public string Name = null;
		public System.Drawing.Rectangle ClipBounds = System.Drawing.Rectangle.Empty;
		public Border Border = null;

		public int RowIndex = -1;
		public int ColumnIndex = -1;
		public int ZIndex = -1;

		public float ScaleX;
		public float ScaleY;

		/// <summary>
		/// constructor
		/// </summary>
		public PageObject(PageObjectKind type)
		{
			this.Kind = type;
		}

		/// <summary>
		/// Overlap of p's extent measured from this object's left edge, scaled by MultiplyThenDivideRounded with
		/// 100 and the wider width, presumably as a percentage. Returns 0 when this object starts
		/// beyond p's right edge.
		/// </summary>
		public int GetHorizontalOverlap(PageObject p)
		{
			int b = this.Bounds.Left - p.Bounds.Left;
			b = p.GetWidth() - b;

			if (b < 0) 
			{
				return 0;
			}

			int a = Math.Max(this.GetWidth(), p.GetWidth());
			return global::App.Support.RoundingHelper.MultiplyThenDivideRounded(b, 100, a);
		}

		public int GetWidth()
		{
			return this.Bounds.Right - this.Bounds.Left;
		}

		public int GetBottom()
		{
			return this.Bounds.Bottom;
		}

		public int GetHeight()
		{
			return this.Bounds.Bottom - this.Bounds.Top;
		}

		/// <summary>
		/// A gap is assumed unless the previous object is of kind Justify and this one is left aligned.
		/// In that case the blank space is estimated from the average width (WidthSum divided by
		/// Count) with 150 as the reference. A Count of 0 is special-cased to avoid dividing by
		/// zero.
		/// </summary>
		public bool HasGapAfter(PageObject pPrevious)
		{
			if (pPrevious.Kind != PageObjectKind.Justify) 
			{
				return true;
			}

			if (this.Alignment == TextAlignment.Left) 
			{
				int space;
				if (pPrevious.Count == 0) 
				{
					space = 150;
				} 
				else 
				{
					space = (150 - (pPrevious.WidthSum / pPrevious.Count));
					// When the average width is more than 150, the average itself is used as the
					// space.
					if (space < 0) 
					{
						space = (pPrevious.WidthSum / pPrevious.Count);
					}
				}
				int blank = this.Bounds.Left - pPrevious.Bounds.Right
					+ pPrevious.GetWidth() - pPrevious.WidthSum - space + Spacing;
				return (blank > 0);
			}
			return true;
		}

		#region comparers

		internal class HeightDescendingComparer : IComparer
		{
			private HeightDescendingComparer()
			{
			}

			public int Compare(object x, object y)
			{
				PageObject u = x as PageObject;
				PageObject v = y as PageObject;
				if (u == null)
					throw new ArgumentException("x must not be null and must be of type PageObject.", "x");
				if (v == null)
					throw new ArgumentException("y must not be null and must be of type PageObject.", "y");
				return (v.GetHeight() - u.GetHeight());
			}

			public static readonly HeightDescendingComparer HeightDescending = new HeightDescendingComparer();
		}

		internal class BottomAscendingComparer : IComparer
		{
			private BottomAscendingComparer()
			{
			}

			public int Compare(object x, object y)
			{
				PageObject u = x as PageObject;
				PageObject v = y as PageObject;
				if (u == null)
					throw new ArgumentException("x must not be null and must be of type PageObject.", "x");
				if (v == null)
					throw new ArgumentException("y must not be null and must be of type PageObject.", "y");
				return (u.Bounds.Bottom - v.Bounds.Bottom);
			}

			public static readonly BottomAscendingComparer BottomAscending = new BottomAscendingComparer();
		}


		internal class BottomDescendingComparer : IComparer
		{
			private BottomDescendingComparer()
			{
			}

			public int Compare(object x, object y)
			{
				PageObject u = x as PageObject;
				PageObject v = y as PageObject;
				if (u == null)
					throw new ArgumentException("x must not be null and must be of type PageObject.", "x");
				if (v == null)
					throw new ArgumentException("y must not be null and must be of type PageObject.", "y");
				return (v.Bounds.Bottom - u.Bounds.Bottom);
			}

			public static readonly BottomDescendingComparer BottomDescending = new BottomDescendingComparer();
		}

		internal class LeftAscendingComparer : IComparer
		{
			private LeftAscendingComparer()
			{
			}

			public int Compare(object x, object y)
			{
				PageObject u = x as PageObject;
				PageObject v = y as PageObject;
				if (u == null)
					throw new ArgumentException("x must not be null and must be of type PageObject.", "x");
				if (v == null)
					throw new ArgumentException("y must not be null and must be of type PageObject.", "y");
				return (u.Bounds.Left - v.Bounds.Left);
			}

			public static readonly LeftAscendingComparer LeftAscending = new LeftAscendingComparer();
		}
		
		#endregion
	}
	#endregion
}
