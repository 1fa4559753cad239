/*
 * Builds and serializes a multipart/related MIME message. MimeHeaderCollection keeps name/value
 * headers in insertion order and looks names up ignoring case. MimePart exposes selected headers
 * as properties over that collection and keeps its body as raw bytes. MimeMessage is a part whose
 * Content-Type names a boundary created on first use, and it holds the child parts.
 * WriteTo(Stream) wraps the stream in an ASCII writer with CRLF line ends, then writes the message
 * headers and each part, encoding each body according to its Content-Transfer-Encoding.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;

namespace MimeMessages
{
	/// <summary>
	/// A single MIME header.
	/// </summary>
	internal class MimeHeader
	{
		//Private fields
		private string					_Name;
		private string					_Value;

		//Constructor
		public MimeHeader(string name, string value)
		{
			_Name = name;
			_Value = value;
		}

		//Public properties
		public string						Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		public string						Value
		{
			get	{ return _Value; }
			set { _Value = value; }
		}

		public override string ToString()
		{
			// The text includes the trailing CRLF. IndexOfHeader and ContainsHeader compare caller
			// strings against it, so a match needs the same ": " separator and the CRLF, as in
			// "Subject: Report" followed by CRLF.
			return this.Name + ": " + this.Value + "\r\n";
		}
	}

	/// <summary>
	/// A collection of MIME headers.
	/// </summary>
	internal class MimeHeaderCollection : System.Collections.ICollection, System.Collections.IEnumerable
	{
		private ArrayList	m_headers = new ArrayList();

		//Constructor
		public MimeHeaderCollection()
		{
		}

		//Constructor - a single header
		public MimeHeaderCollection(MimeHeader header)
		{
			m_headers.Add(header);
		}

		//Constructor - multiple headers
		public MimeHeaderCollection(MimeHeader[] headers)
		{
			foreach(MimeHeader mh in headers)
			{
				if (mh != null)
					m_headers.Add(mh);
			}
		}

		//Constructor - another header collection
		public MimeHeaderCollection(MimeHeaderCollection headers)
		{
			foreach(MimeHeader mh in headers)
			{
				if (mh != null)
					m_headers.Add(mh);
			}
		}

		//Remove all headers - reset headers count to zero
		public void Clear()
		{
			this.m_headers.Clear();
		}
        
		//Public properties
		public int Count
		{
			get { return this.m_headers.Count; }
		}
		public MimeHeader this[int index]
		{
			get	{ return (MimeHeader)this.m_headers[index]; }
			set { this.m_headers[index] = value; }
		}

		/// <summary>
		/// Name lookup ignores case and returns the first match, or null when there is none. With
		/// duplicate names, the MimePart and MimeMessage property accessors therefore read and
		/// update only the first header of that name.
		/// </summary>
		public MimeHeader this[string headerName]
		{
			get
			{
				foreach(MimeHeader hp in this.m_headers)
				{
					if (String.Compare(hp.Name, headerName, true) == 0)	//true = ignore case
						return hp;
				}
				return null;
			}
		}

		//Public methods
		public System.Collections.IEnumerator GetEnumerator()
		{
			return(m_headers.GetEnumerator());
		}

		public int Add(MimeHeader header)
		{
			return m_headers.Add(header);
		}

		public int Add(MimeHeader[] headers)
		{
			foreach(MimeHeader mh in headers)
			{
				if (mh != null)
					m_headers.Add(mh);
			}
			return m_headers.Count;
		}

		public int IndexOf(MimeHeader header)
		{
			return this.m_headers.IndexOf(header);
		}

		/// <summary>
		/// Returns the zero-based position, in enumeration order, of the first header whose
		/// ToString text equals fullHeader. Returns -1 for null, empty or unmatched input.
		/// </summary>
		public int IndexOfHeader(string fullHeader, bool ignoreCase)
		{
			//fullHeader = {headerName}: {headerValue}
			if (fullHeader == null || fullHeader == "") 
				return -1;

			int i = 0;
			foreach (MimeHeader hdr in this)
			{
				if (String.Compare(fullHeader, hdr.ToString(), ignoreCase) == 0)
					return i;
				i++;
			}
			return -1;
		}

		public void Remove(MimeHeader header)
		{
			this.m_headers.Remove(header);
		}

		//Remove a header based on an index
		public void RemoveAt(int index)
		{
			// Out-of-range indexes are ignored rather than throwing, so RemoveHeader can pass the
			// -1 of a failed lookup straight through.
			if (index < 0 || index >= m_headers.Count)
				return;
			this.m_headers.RemoveAt(index);
		}

		//Check for a header based on its full header information
		public bool ContainsHeader(string fullHeader, bool ignoreCase)
		{
			//fullHeader = {headerName}: {headerValue}
			if (fullHeader == null || fullHeader == "") 
				return false;

			foreach (MimeHeader hdr in this)
			{
				if (String.Compare(hdr.ToString(), fullHeader, ignoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool Contains(MimeHeader header)
		{
			return this.m_headers.Contains(header);
		}

		//Remove all header with a particular name
		public void RemoveAllByName(string name, bool ignoreCase)
		{
			// Matches are collected first and removed in a second loop, because removing from the
			// ArrayList while enumerating it would make the enumerator throw
			// InvalidOperationException.
			ArrayList removedNames = new ArrayList();

			foreach (MimeHeader hp in this)
			{
				if (String.Compare(name, hp.Name, ignoreCase) == 0)
					removedNames.Add(hp);
			}

			foreach (MimeHeader hp in removedNames)
			{
				this.m_headers.Remove(hp);
			}
		}

		//Remove the first header matching fullHeader
		public void RemoveHeader(string fullHeader, bool ignoreCase)
		{
			this.RemoveAt(IndexOfHeader(fullHeader, ignoreCase));
		}

		public override string ToString()
		{
			string headers = "";

			foreach (MimeHeader header in this)
				headers += header.ToString();

			return headers;
		}

		public void CopyTo(Array array, int index)
		{
			this.m_headers.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get { return this.m_headers.IsSynchronized; }
		}

		public object SyncRoot
		{
			get { return this.m_headers.SyncRoot; }
		}
	}

	/// <summary>
	/// A single part of a MIME message.
	/// </summary>
	internal class MimePart
	{
		//header names
		protected const string			ContentTypeHeader = "Content-Type";
		protected const string			ContentTransferEncodingHeader = "Content-Transfer-Encoding";
		protected const string			ContentIdHeader = "Content-ID";

		//private fields
		private MimeHeaderCollection	m_headers;
		private byte[]					m_body;

		//public constructor
		public MimePart(string contentType, string transferEncoding, string contentID, byte[] body)
		{
			this.m_headers = new MimeHeaderCollection();
			// Passing null for the content type still adds a header, which then writes as "Name: "
			// with an empty value; a null encoding adds no header.
			this.ContentType = contentType;
			if (transferEncoding != null)
				this.ContentTransferEncoding = transferEncoding;
			this.ContentId = contentID;
			this.m_body = body;
		}

		//public properties
		virtual public string ContentType
		{
			// A missing Content-Type or Content-Transfer-Encoding reads as an empty string,
			// whereas a missing Content-ID reads as null.
			get { MimeHeader hdrPair = this.m_headers[ContentTypeHeader];
				if (hdrPair == null)
					return "";
				return hdrPair.Value; }
			// Setting updates the first header with this name in place, keeping its position, or
			// appends a new header when none exists.
			set	{ MimeHeader hdrPair = this.m_headers[ContentTypeHeader];
				if (hdrPair == null)
					this.m_headers.Add(new MimeHeader(ContentTypeHeader, value));
				else
					hdrPair.Value = value; }
		}

		virtual public string ContentTransferEncoding
		{
			get { MimeHeader hdrPair = this.m_headers[ContentTransferEncodingHeader];
				if (hdrPair == null)
					return "";
				return hdrPair.Value; }
			set	{ MimeHeader hdrPair = this.m_headers[ContentTransferEncodingHeader];
				if (hdrPair == null)
					this.m_headers.Add(new MimeHeader(ContentTransferEncodingHeader, value));
				else
					hdrPair.Value = value; }
		}

		virtual public string ContentId
		{
			get { MimeHeader hdrPair = this.m_headers[ContentIdHeader];
				if (hdrPair == null)
					return null;
				return hdrPair.Value; }
			set { MimeHeader hdrPair;
				// A null Content-ID removes the header instead of storing an empty value, so a
				// part built with a null contentID writes no Content-ID line.
				if (value == null)
				{
					hdrPair = this.m_headers[ContentIdHeader];
					if (hdrPair != null)
						this.m_headers.Remove(hdrPair);
					return;
				}
				hdrPair = this.m_headers[ContentIdHeader];
				if (hdrPair == null)
					this.m_headers.Add(new MimeHeader(ContentIdHeader, value));
				else
					hdrPair.Value = value; }
		}

		virtual public MimeHeaderCollection Headers
		{
			get { return this.m_headers; }
		}

		virtual public byte[] Body
		{
			get { return this.m_body;}
			set { this.m_body = value;}
		}

		//public methods

		//*** Write methods ***

		//WriteTo a TextWriter
		virtual public void WriteTo(System.IO.TextWriter writer)
		{
			foreach (MimeHeader hdrVal in this.Headers)
			{
				writer.Write(hdrVal.ToString());
			}
			writer.WriteLine();

			// Encoding names are compared ignoring case. Any value other than quoted-printable or
			// base64 writes the body bytes decoded with the writer's own Encoding, which is ASCII
			// when writing through MimeMessage.WriteTo(Stream).
			if ( String.Compare(this.ContentTransferEncoding, "quoted-printable", true) == 0 ) 
			{
				char[] chars = QuotedPrintableEncoder.EncodeQuotedPrintable(this.m_body);				
				writer.Write( chars );
			}
			else
			{
				if ( String.Compare(this.ContentTransferEncoding, "base64", true) == 0 )
				{
					// The character count is 4/3 of the byte count, rounded up to a multiple of 4.
					// For 10 bytes, 13.33 truncates to 13, and 13 % 4 = 1 adds 3, giving 16
					// characters.
					int length = (int)(4.0 * this.m_body.Length / 3.0);
					if ( length % 4 != 0 )
						length += (4 - length % 4);

					char[] chars = new char[length];
					Convert.ToBase64CharArray(this.m_body, 0, this.m_body.Length, chars, 0);

					// The encoded text goes out in lines of at most 76 characters, each ended by
					// the writer's NewLine. For example, 100 characters become lines of 76 and 24,
					// and an empty body writes nothing.
					int charsPos = 0, charsWrite = 76;
					while (charsPos < length)
					{
						charsWrite = Math.Min(charsWrite, length - charsPos);
						writer.WriteLine(chars, charsPos, charsWrite);
						charsPos += charsWrite;
					}
				}
				else
					writer.Write(writer.Encoding.GetString(this.m_body, 0, this.m_body.Length));
			}
		}
	}

	/// <summary>
	/// A multipart MIME message.
	/// </summary>
	internal class MimeMessage : MimePart
	{
		//header names
		protected const string				SubjectHeader = "Subject";
		protected const string				FromHeader = "From";
		protected const string				DateHeader = "Date";

		//Private fields
		private string						m_boundary;
		private MimePartCollection			m_messageParts;

		//Public constructor
		public MimeMessage(string subject):this(subject, "<Created by Report Exporter>", DateTime.Now.ToLongDateString())
		{
		}

		//Overload for users to specify subject, from and date.
		public MimeMessage(string subject, string from, string date) : base(null, null, null, null)
		{
			this.m_boundary = null;
			this.m_messageParts = new MimePartCollection();
            
			// Header order follows these calls. The base constructor already added a Content-Type
			// header with a null value; then From, Subject and Date (each skipped when null) and
			// MIME-Version are appended.
			this.From = from;
			this.Subject = subject;
			this.Date = date;
			
			this.Headers.Add(new MimeHeader("MIME-Version", "1.0"));

			StringBuilder sb = new StringBuilder();
			// The value is folded: CRLF followed by a tab continues the Content-Type header on a
			// second line that carries the quoted boundary parameter.
			sb.Append("multipart/related;");
			sb.Append("\r\n\tboundary=\"");
			sb.Append(this.Boundary);
			sb.Append('"');

			// This replaces the value of the Content-Type header added by the base constructor, so
			// that header stays first in the header block.
			this.ContentType = sb.ToString();
		}

		//public properties
		public virtual string Date
		{
			get { MimeHeader hdrPair = this.Headers[DateHeader];
				if (hdrPair == null)
					return null;
				return hdrPair.Value; }
			set { MimeHeader hdrPair;
				if (value == null)
				{
					hdrPair = this.Headers[DateHeader];
					if (hdrPair != null)
						this.Headers.Remove(hdrPair);
					return;
				}
				hdrPair = this.Headers[DateHeader];
				if (hdrPair == null)
					this.Headers.Add(new MimeHeader(DateHeader, value));
				else
					hdrPair.Value = value; }
		}

		public virtual string From
		{
			get { MimeHeader hdrPair = this.Headers[FromHeader];
				if (hdrPair == null)
					return null;
				return hdrPair.Value; }
			set { MimeHeader hdrPair;
				if (value == null)
				{
					hdrPair = this.Headers[FromHeader];
					if (hdrPair != null)
						this.Headers.Remove(hdrPair);
					return;
				}
				hdrPair = this.Headers[FromHeader];
				if (hdrPair == null)
					this.Headers.Add(new MimeHeader(FromHeader, value));
				else
					hdrPair.Value = value; }
		}

		public virtual MimePartCollection Parts
		{
			get	{return this.m_messageParts;}
		}

		public virtual string Subject
		{
			get { MimeHeader hdrPair = this.Headers[SubjectHeader];
				if (hdrPair == null)
					return null;
				return hdrPair.Value; }
			set { MimeHeader hdrPair;
				if (value == null)
				{
					hdrPair = this.Headers[SubjectHeader];
					if (hdrPair != null)
						this.Headers.Remove(hdrPair);
					return;
				}
				hdrPair = this.Headers[SubjectHeader];
				if (hdrPair == null)
					this.Headers.Add(new MimeHeader(SubjectHeader, value));
				else
					hdrPair.Value = value; }
		}

		//Protected properties
		protected virtual string Boundary
		{
			get
			{
				// The boundary is created on the first read and then kept, so the Content-Type
				// parameter and every separator line in WriteTo carry the same string.
				if (this.m_boundary == null)
					this.m_boundary = CreateBoundary();
				return this.m_boundary;
			}
		}

		//Static methods

		//Generate a new boundary to use when creating a new message.
		static internal string CreateBoundary()
		{
			// Random uses a time-dependent default seed. The result is "----=_NextPart" followed
			// by four random fields: three decimal digits, four decimal digits and two eight-digit
			// hexadecimal numbers, the last after a period.
			Random rand = new Random();
			StringBuilder sb = new StringBuilder(256);
			sb.Append("----=_NextPart");
			sb.AppendFormat("_{0:D3}", rand.Next(0, 999));
			sb.AppendFormat("_{0:D4}", rand.Next(0, 9999));
			sb.AppendFormat("_{0:X8}", rand.Next(0, Int32.MaxValue));
			sb.AppendFormat(".{0:X8}", rand.Next(0, Int32.MaxValue));
			return sb.ToString();
		}

		//WriteTo a Stream
		public virtual void WriteTo(System.IO.Stream targetStream)
		{
			// The writer uses ASCII and CRLF line ends, and it is flushed but not closed, so the
			// target stream stays open after the message is written.
			System.IO.StreamWriter sw = new System.IO.StreamWriter(targetStream, Encoding.ASCII);
			sw.NewLine = "\r\n";
			this.WriteTo((System.IO.TextWriter)sw);
			sw.Flush();
		}

		public override void WriteTo(System.IO.TextWriter writer)
		{
			foreach (MimeHeader hdrVal in this.Headers)
			{
				writer.Write(hdrVal.ToString());
			}
			// The empty line ends the message headers; the preamble text after it comes before the
			// first boundary line.
			writer.WriteLine();

			writer.WriteLine("This is a multi-part message in MIME format.");
			writer.WriteLine();

			// Each part is preceded by a separator line; the message ends with the closing one.
			foreach (MimePart messagePart in this.Parts)
			{
				writer.WriteLine("--" + this.Boundary);
				messagePart.WriteTo(writer);
				writer.WriteLine();
			}
			writer.WriteLine("--" + this.Boundary + "--");
		}
	}

	/// <summary>
	/// A collection of MIME message parts.
	/// </summary>
	internal class MimePartCollection : System.Collections.CollectionBase
	{
		public MimePartCollection()
		{
		}

		public void Add(MimePart part)
		{
			base.List.Add(part);
		}

		public void Insert(int index, MimePart part)
		{
			base.List.Insert(index, part);
		}

		public MimePart this[int index]
		{
			get	{ return (MimePart)base.InnerList[index]; }
		}
	}

	/// <summary>
	/// Quoted-printable encoding.
	/// </summary>
	internal class QuotedPrintableEncoder
	{
		static private readonly char[] hex = {
					 '0', '1', '2', '3', '4', '5', '6', '7',
					 '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

		static public char[] EncodeQuotedPrintable(
					 byte[] sourceBytes)
		{
			// A null array throws, and an empty one returns an empty array before any line
			// tracking starts.
			if (sourceBytes == null)
				throw new ArgumentNullException(
					 "sourceBytes");

			if (sourceBytes.Length == 0)
				return new char[0];

			char[] encodedChars = new char[3];
			encodedChars[0] = '=';


			StringBuilder sb = new StringBuilder(
				 (int)(sourceBytes.Length * 1.5));

			int lineLength = 0;

			int len = sourceBytes.Length;

			for (int i = 0; i < sourceBytes.Length; i++)
			{
				byte b = sourceBytes[i];

				// Section 6.7, par. 2 of RFC 2045 defines
				// which chars must be escaped

				if (lineLength == 75)
				{
					// A soft break, "=" then CRLF, is inserted once 75 characters are on the line,
					// so with the "=" an encoded line stays within 76 characters.
					sb.Append("=\r\n");
					lineLength = 0;
				}

				// Printable bytes 33 to 126 pass through unchanged, except 61, the "=" sign, which
				// falls to the escape branch and becomes "=3D".
				if (b > 32 && b < 61 || b > 61 && b < 127)
				{
					sb.Append((char)b);
					lineLength++;
				}
												// hard line break
				else if (b == '\r' && i < len - 1 && sourceBytes[ i + 1 ] == '\n')
				{
					sb.Append("\r\n");
					lineLength = 2;
					// A CR immediately followed by LF is copied as a line break, and the loop
					// skips the LF; a lone CR or LF is escaped by the last branch.
					i++;
				}
												// When a SPACE or TAB character occurs immediately 
											    // before the end of line (CRLF), it must be escaped
				else if (b == '\t' || b == ' ')
				{
					bool lf = false;

					// A space or tab directly followed by CR LF is escaped instead of copied, so a
					// space becomes "=20" and a tab becomes "=09".
					if ( i < len-2 && sourceBytes[ i + 1 ] == '\r' && sourceBytes[ i + 2 ] == '\n' )
						lf = true;

					if ( lineLength < 75 && !lf )
					{
						sb.Append((char)b);
						lineLength++;
					}
					else
					{
						if (lineLength > 72)
						{
							sb.Append("=\r\n");
							lineLength = 0;
						}
						// The high nibble and then the low nibble index the hex table; byte 200
						// gives 12 and 8, written as "=C8".
						encodedChars[1] = hex[b >> 4 & 0x0f];
						encodedChars[2] = hex[b      & 0x0f];
						lineLength += 3;
						sb.Append(encodedChars);
					}
				}
				else
				{
					if (lineLength > 72)
					{
						sb.Append("=\r\n");
						lineLength = 0;
					}
					encodedChars[1] = hex[b >> 4 & 0x0f];
					encodedChars[2] = hex[b      & 0x0f];
					lineLength += 3;
					sb.Append(encodedChars);
				}
			}

			return sb.ToString().ToCharArray();
		}
	}
}
