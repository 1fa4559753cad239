using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using App.Text;
using MimeMessages;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class HtmlExportTests
	{
		// Each HTML character set writes what its code page holds as the framework does, and the
		// rest as decimal references.
		[TestCase("shift_jis", 932, "Aあｱ")]
		[TestCase("big5", 950, "A中")]
		[TestCase("euc-jp", 51932, "Aあｱ")]
		[TestCase("ks_c_5601-1987", 949, "A가")]
		[TestCase("ibm850", 850, "Aü")]
		[TestCase("iso-8859-1", 28591, "Aé")]
		[TestCase("iso-8859-2", 28592, "Ał")]
		[TestCase("iso-8859-5", 28595, "AЖ")]
		[TestCase("iso-8859-6", 28596, "Aش")]
		[TestCase("koi8-r", 20866, "AЖ")]
		public void CharacterSetsEncodeLikeTheFrameworkWithReferencesForTheRest(string webName, int codePage, string text)
		{
			byte[] expected = Concat(Encoding.GetEncoding(codePage).GetBytes(text), Encoding.ASCII.GetBytes("&#3585;"));
			Assert.AreEqual(expected, Write(new HtmlEntityEncoding(webName), text + "\u0E01"));
		}

		[TestCase("iso-2022-jp", "aあb\u0E01", "61 1B 24 42 24 22 1B 28 42 62 26 23 33 35 38 35 3B")]
		[TestCase("iso-2022-kr", "a가b", "61 1B 24 29 43 0E 30 21 0F 62")]
		[TestCase("hz-gb-2312", "a中~b", "61 7E 7B 56 50 7E 7D 7E 7E 62")]
		public void ShiftingCharacterSetsWriteTheirEscapes(string webName, string text, string hex)
		{
			Assert.AreEqual(hex, BitConverter.ToString(Write(new HtmlEntityEncoding(webName), text)).Replace('-', ' '));
		}

		[Test]
		public void ShiftJisReadsBackThroughItsDecoder()
		{
			byte[] bytes = Encoding.GetEncoding(932).GetBytes("Aあｱ漢");
			Assert.AreEqual("Aあｱ漢", new CodePageEncoding("shift_jis").GetString(bytes));
		}

		[Test]
		public void MimeMessageHoldsItsPartsBetweenBoundariesWithTheirEncodings()
		{
			byte[] image = Enumerable.Range(0, 200).Select(i => (byte)i).ToArray();
			MimeMessage message = new MimeMessage("Report");
			message.Parts.Add(new MimePart("image/png", "base64", "img1", image));
			message.Parts.Insert(0, new MimePart("text/html", "quoted-printable", "page1", Encoding.ASCII.GetBytes("<p class=\"a\">x</p>")));
			MemoryStream stream = new MemoryStream();
			message.WriteTo(stream);
			string text = Encoding.ASCII.GetString(stream.ToArray());

			string boundary = Regex.Match(text, "Content-Type: multipart/related;\r\n\tboundary=\"([^\"]+)\"").Groups[1].Value;
			string[] parts = text.Split(new[] { "--" + boundary + "\r\n" }, StringSplitOptions.None);
			Assert.AreEqual(4, parts.Length, text);
			StringAssert.StartsWith("Content-Type: text/html\r\nContent-Transfer-Encoding: quoted-printable\r\nContent-ID: page1\r\n\r\n<p class=3D\"a\">x</p>", parts[1]);
			StringAssert.StartsWith("Content-Type: image/png\r\nContent-Transfer-Encoding: base64\r\nContent-ID: img1\r\n\r\n", parts[2]);
			string[] lines = parts[2].Substring(parts[2].IndexOf("\r\n\r\n") + 4).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			Assert.AreEqual(76, lines[0].Length);
			Assert.AreEqual(image, Convert.FromBase64String(string.Concat(lines)));
		}

		// Soft breaks keep lines under 76 characters; '=', controls and a space before a line
		// break are escaped.
		[TestCase("a=b\tc", "a=3Db\tc")]
		[TestCase("a \r\nb", "a=20\r\nb")]
		[TestCase("\u00e9", "=E9")]
		public void QuotedPrintableEscapes(string source, string expected)
		{
			Assert.AreEqual(expected, new string(QuotedPrintableEncoder.EncodeQuotedPrintable(Encoding.GetEncoding(28591).GetBytes(source))));
		}

		[Test]
		public void QuotedPrintableBreaksLongLines()
		{
			string encoded = new string(QuotedPrintableEncoder.EncodeQuotedPrintable(Encoding.ASCII.GetBytes(new string('x', 80))));
			Assert.AreEqual(new string('x', 75) + "=\r\n" + new string('x', 5), encoded);
		}

		// Decides PNG (may be transparent) or JPEG for an exported image.
		[TestCase(PixelFormat.Format32bppArgb, "Png", true)]
		[TestCase(PixelFormat.Format24bppRgb, "Png", false)]
		[TestCase(PixelFormat.Format32bppArgb, "Jpeg", false)]
		public void ImageInspectorFindsTransparency(PixelFormat format, string container, bool expected)
		{
			MemoryStream stream = new MemoryStream();
			using (Bitmap bitmap = new Bitmap(4, 4, format))
			{
				bitmap.Save(stream, (ImageFormat)typeof(ImageFormat).GetProperty(container).GetValue(null));
			}
			using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
			{
				Assert.AreEqual(expected, Imaging.ImageInspector.HasTransparency(image));
			}
		}

		// As the export writes: through a StreamWriter.
		static byte[] Write(Encoding encoding, string text)
		{
			MemoryStream stream = new MemoryStream();
			using (StreamWriter writer = new StreamWriter(stream, encoding))
			{
				writer.Write(text);
			}
			return stream.ToArray();
		}

		static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}
	}
}
