using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports.Export.Pdf;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// Writes numbered PDF objects to a stream and keeps the byte size of each one, so that the
	/// cross-reference table can be built from the sizes. Objects are numbered from a first id
	/// on; an object starts with "N 0 obj" and ends with "endobj" (after "endstream" when a
	/// stream was opened in it). Lines end with CR LF, so an xref entry is 20 bytes.
	/// </summary>
	internal class PdfObjectWriter
	{
		private readonly Stream stream;
		private readonly PdfEngineVersion version;
		private readonly ArrayList sizes = new ArrayList();
		private int firstId = 1;
		private long position;
		private long objectStart = -1;
		private bool inStream;
		/// <summary>The encryptor of the document, or null when it is not encrypted.</summary>
		internal PdfEncryptor encrypt;

		public PdfObjectWriter(Stream stream, PdfEngineVersion version)
		{
			this.stream = stream;
			this.version = version;
		}

		internal PdfEncryptor Security
		{
			get { return encrypt; }
			set { encrypt = value; }
		}

		/// <summary>The encryptor that encrypts stream data in place before it is written.</summary>
		internal PdfEncryptor TruncateWriting
		{
			get { return encrypt; }
			set { encrypt = value; }
		}

		internal PdfEngineVersion Version
		{
			get { return version; }
		}

		#region objects

		public void WobjectBegins(int id)
		{
			firstId = id;
		}

		/// <summary>The id the next object will get.</summary>
		public int WobjPos()
		{
			return firstId + sizes.Count + (objectStart >= 0 ? 1 : 0);
		}

		public int WobjBegin()
		{
			if (objectStart >= 0)
				WobjEnd();
			objectStart = position;
			int id = firstId + sizes.Count;
			WriteRaw(id.ToString(CultureInfo.InvariantCulture) + " 0 obj\r\n");
			return id;
		}

		public void WobjEnd()
		{
			if (objectStart < 0)
				return;
			if (inStream)
				WriteRaw("endstream\r\n");
			inStream = false;
			WriteRaw("endobj\r\n");
			sizes.Add(position - objectStart);
			objectStart = -1;
		}

		public int WobjCount()
		{
			return sizes.Count;
		}

		public int WobjSize(int index)
		{
			return (int)(long)sizes[index];
		}

		public long WxrefPosition()
		{
			return position;
		}

		/// <summary>Appends the objects of another writer, which continue this writer's numbering.</summary>
		public void Wxref(PdfObjectWriter other)
		{
			other.WobjEnd();
			Append(other);
			sizes.AddRange(other.sizes);
		}

		public int GetNextObjectID()
		{
			return WobjBegin();
		}

		public int GetCurrentObjectID()
		{
			return firstId + sizes.Count;
		}

		internal int CurrentObject()
		{
			return GetCurrentObjectID();
		}

		public void WriteLine()
		{
			WobjEnd();
		}

		#endregion

		#region text

		public void Wputs(string s)
		{
			WriteRaw(s + "\r\n");
		}

		public void WputsNoNL(string s)
		{
			WriteRaw(s);
		}

		public void Wprintf(string format, params object[] args)
		{
			Wputs(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public void WprintfNoNL(string format, params object[] args)
		{
			WriteRaw(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public void Write(string s)
		{
			WriteRaw(s);
		}

		public void Write(string format, params object[] args)
		{
			WriteRaw(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public void Append(string s)
		{
			Wputs(s);
		}

		public void Append(string format, params object[] args)
		{
			Wprintf(format, args);
		}

		public void Append(byte[] data)
		{
			WputBytes(data);
		}

		/// <summary>Appends what another writer holds, as plain content of the current object.</summary>
		public void Append(PdfObjectWriter other)
		{
			other.stream.Position = 0;
			other.stream.CopyTo(stream);
			position += other.position;
		}

		public void WputBytes(byte[] data)
		{
			stream.Write(data, 0, data.Length);
			position += data.Length;
		}

		public void WriteBytes(byte[] data)
		{
			WputBytes(data);
		}

		private void WriteRaw(string s)
		{
			if (objectStart >= 0 && s.EndsWith("stream\r\n") && !s.EndsWith("endstream\r\n"))
				inStream = true;
			byte[] b = new byte[s.Length];
			for (int i = 0; i < s.Length; i++)
				b[i] = (byte)s[i];
			WputBytes(b);
		}

		/// <summary>Escapes bytes for a PDF literal string: parentheses, backslash, CR and LF.</summary>
		public static byte[] PSFORMATSTRING(byte[] data)
		{
			MemoryStream ms = new MemoryStream(data.Length + 8);
			foreach (byte b in data)
			{
				switch (b)
				{
					case (byte)'(': case (byte)')': case (byte)'\\':
						ms.WriteByte((byte)'\\'); ms.WriteByte(b); break;
					case (byte)'\r':
						ms.WriteByte((byte)'\\'); ms.WriteByte((byte)'r'); break;
					case (byte)'\n':
						ms.WriteByte((byte)'\\'); ms.WriteByte((byte)'n'); break;
					default:
						ms.WriteByte(b); break;
				}
			}
			return ms.ToArray();
		}

		/// <summary>
		/// Writes a text string in parentheses, as PDFDocEncoding or, when it holds other characters,
		/// as UTF-16BE with a byte order mark; it is encrypted for the current object when the
		/// document is encrypted.
		/// </summary>
		internal void WriteTextString(string s)
		{
			bool unicode = false;
			foreach (char c in s)
				if (c > 126) { unicode = true; break; }
			WriteRaw("(");
			if (encrypt != null)
				WputBytes(encrypt.EncodeString(s, GetCurrentObjectID(), 0, unicode));
			else
				WputBytes(PSFORMATSTRING(PdfEncryptor.StringBytes(s, unicode)));
			WriteRaw(")");
		}

		#endregion
	}
}
