using System;
using System.Drawing;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports;
using NUnit.Framework;
using QRCodeSegments;

namespace Tests
{
	[TestFixture]
	public class BarcodeTests
	{
		private static BarcodeWriter Writer(BarcodeWriter.WriterStyle style)
		{
			BarcodeWriter writer = new BarcodeWriter();
			writer.Type = style;
			writer.BackColor = Color.White;
			return writer;
		}

		/// <summary>
		/// Modules of a linear symbol without its quiet zones, '1' for a bar.
		/// </summary>
		private static string Modules(BarcodeWriter writer, string text)
		{
			SegmentBuilder segments = writer.Encode(text);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < segments.Count(); i++)
			{
				SegmentBuilder.Segment s = segments.Get(i);
				if (s.Mode == SegmentBuilder.SegmentMode.Binary)
				{
					sb.Append(s.BitValue ? '1' : '0');
				}
				else
				{
					sb.Append(s.IsHigh ? '1' : '0', s.Value + 1);
				}
			}
			return sb.ToString();
		}

		[Test]
		public void Code39HasStartStopAndMod43CheckCharacter()
		{
			BarcodeWriter writer = Writer(BarcodeWriter.WriterStyle.Ansi39);
			// C O D E 3 9 = 12+24+13+14+3+9 = 75, 75 mod 43 = 32 = 'W'; wide bars are 3 modules.
			Assert.AreEqual("*CODE39W*", writer.Encode("CODE39").ToText());
			Assert.AreEqual("10001011101110101110111010001010111010111010001010101110001011101110101110001010111011100010101010111000101110101110001110101010100010111011101",
				Modules(writer, "CODE39").TrimEnd('0'));
			writer.WriteCheckDigit(false);
			Assert.AreEqual("*CODE39*", writer.Encode("CODE39").ToText());
		}

		[Test]
		public void Code128HasStartCheckAndStopPatterns()
		{
			BarcodeWriter writer = Writer(BarcodeWriter.WriterStyle.Code_128auto);
			// Start B (104), the eleven characters, check (104 + sum of value * position) mod 103
			// = 43, stop; 10 quiet modules on each side.
			string modules = Modules(writer, "Hello World");
			Assert.AreEqual("110100100001100010100010110010000110010100001100101000010001111010110110011001110100011010001111010100100111101100101000010000100110101100011101100011101011", modules);
			Assert.AreEqual("10110001110", modules.Substring(modules.Length - 24, 11));
			Assert.AreEqual(modules.Length + 20, writer.GetMultiplier(RectangleF.Empty, "Hello World"));
			// All digits go in code set C, two a character: start C, 12, 34, check
			// (105 + 12 + 2 * 34) mod 103 = 82.
			Assert.AreEqual("11010011100" + "10110011100" + "10001011000" + "10010011110", Modules(writer, "1234").Substring(0, 44));
		}

		[Test]
		public void EanAndUpcGetTheirCheckDigit()
		{
			Assert.AreEqual("4006381333931", Writer(BarcodeWriter.WriterStyle.EAN_13).Encode("400638133393").ToText());
			Assert.AreEqual("036000291452", Writer(BarcodeWriter.WriterStyle.UPC_A).Encode("03600029145").ToText());
			// A full-length text keeps its own check digit when it is right.
			Assert.AreEqual("036000291452", Writer(BarcodeWriter.WriterStyle.UPC_A).Encode("036000291452").ToText());
			// EAN-13: guard, six digits in the parity of the first digit (4 = LGLLGG), centre guard.
			Assert.AreEqual("101" + "0001101" + "0100111" + "0101111", Modules(Writer(BarcodeWriter.WriterStyle.EAN_13), "400638133393").Substring(0, 24));
		}

		[Test]
		public void InvalidInputIsRefusedWithTheWritersError()
		{
			BarcodeWriter.WriterDataException e = Assert.Throws<BarcodeWriter.WriterDataException>(() => Writer(BarcodeWriter.WriterStyle.Ansi39).Encode("code39"));
			StringAssert.Contains("'c'", e.Message);
			Assert.Throws<BarcodeWriter.WriterDataException>(() => Writer(BarcodeWriter.WriterStyle.EAN_13).Encode("4006381333932"));
			// The control measures through GetWidthHeight, which gives no size for bad data.
			Assert.AreEqual(SizeF.Empty, Writer(BarcodeWriter.WriterStyle.EAN_8).GetWidthHeight("12345", new SizeF(1, 1)));
			// A report run stops with the control's data error carrying the writer's text.
			Barcode.BarCodeDataException run = Assert.Throws<Barcode.BarCodeDataException>(() => RunLayout("<Section Type=\"Detail\" Name=\"Detail\" Height=\"720\">"
				+ "<Control Type=\"AR.Barcode\" Name=\"Bad\" Left=\"0\" Top=\"0\" Width=\"2880\" Height=\"720\" BarStyle=\"16\" Text=\"12345\" /></Section>"));
			Assert.AreEqual("EAN_13 needs 12 digits, or 13 with its check digit", run.Message);
		}

		[Test]
		public void LinearSymbolIsDrawnAcrossTheBoundsInItsDirection()
		{
			BarcodeWriter writer = Writer(BarcodeWriter.WriterStyle.EAN_8);
			string modules = Modules(writer, "1234567");
			int quiet = 7, unit = 3, width = (modules.Length + 2 * quiet) * unit;
			foreach (BarcodeWriter.WriterDirection direction in new[] { BarcodeWriter.WriterDirection.LeftToRight, BarcodeWriter.WriterDirection.TopToBottom })
			{
				writer.Turn = direction;
				bool vertical = direction == BarcodeWriter.WriterDirection.TopToBottom;
				using (Bitmap bitmap = new Bitmap(vertical ? 20 : width, vertical ? width : 20))
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					writer.DrawTheBarCode(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height), "1234567");
					for (int i = 0; i < modules.Length; i++)
					{
						int along = (quiet + i) * unit + 1;
						Color c = vertical ? bitmap.GetPixel(10, along) : bitmap.GetPixel(along, 10);
						Assert.AreEqual(modules[i] == '1', c.R < 128, direction + " module " + i);
					}
				}
			}
		}

		/// <summary>
		/// Draws a stacked or matrix symbol at its own size, 10 pixels a module, on white.
		/// </summary>
		private static Bitmap Draw2D(BarcodeWriter writer, string text)
		{
			SizeF size = writer.GetWidthHeight(text, SizeF.Empty);
			Bitmap bitmap = new Bitmap((int)Math.Round(size.Width * 1016), (int)Math.Round(size.Height * 1016));
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				writer.DrawTheBarCode(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height), text);
			}
			return bitmap;
		}

		private static bool Dark(Bitmap bitmap, int column, int row, int quiet)
		{
			return bitmap.GetPixel((quiet + column) * 10 + 5, (quiet + row) * 10 + 5).R < 128;
		}

		[Test]
		public void QRCodeHasTheSizeAndFormatBitsOfItsVersionLevelAndMask()
		{
			BarcodeWriter writer = Writer(BarcodeWriter.WriterStyle.QRCode);
			writer.Version = 3;
			// The control passes the error level in QuietZone: 3 is Q.
			writer.QuietZone = 3;
			writer.Mask = 5;
			using (Bitmap bitmap = Draw2D(writer, "HELLO QR"))
			{
				// Version 3 is 29 modules, with a quiet zone of 4 on each side.
				Assert.AreEqual((29 + 8) * 10, bitmap.Width);
				// Format bits 0-7 run down column 8 (skipping the timing row), 8-14 along row 8.
				int bits = 0;
				int[] rows = { 0, 1, 2, 3, 4, 5, 7, 8 };
				for (int i = 0; i < 8; i++)
				{
					bits |= (Dark(bitmap, 8, rows[i], 4) ? 1 : 0) << i;
				}
				int[] columns = { 7, 5, 4, 3, 2, 1, 0 };
				for (int i = 0; i < 7; i++)
				{
					bits |= (Dark(bitmap, columns[i], 8, 4) ? 1 : 0) << (8 + i);
				}
				bits ^= 0x5412;
				Assert.AreEqual(3, bits >> 13, "error level Q");
				Assert.AreEqual(5, bits >> 10 & 7, "mask");
				// The second copy along row 8 from the right edge holds the same bits 0-7.
				for (int i = 0; i < 8; i++)
				{
					Assert.AreEqual(((bits ^ 0x5412) >> i & 1) != 0, Dark(bitmap, 28 - i, 8, 4), "copy bit " + i);
				}
			}
			writer.Version = 1;
			writer.QuietZone = 2;
			Assert.AreEqual(SizeF.Empty, writer.GetWidthHeight(new string('9', 50), SizeF.Empty), "50 digits don't fit version 1-H");
		}

		[Test]
		public void Pdf417HasTheColumnsAndRowsOfItsOptions()
		{
			BarcodeWriter writer = Writer(BarcodeWriter.WriterStyle.Pdf417);
			writer.Column = 3;
			writer.ErrorLevel = 1;
			using (Bitmap bitmap = Draw2D(writer, "PDF417 TEST"))
			{
				// Start 17, left and right indicators 17 each, 3 columns of 17, stop 18, quiet 2+2.
				Assert.AreEqual((17 * 6 + 18 + 4) * 10, bitmap.Width);
				// The start pattern 11111111010101000 opens every row.
				for (int x = 0; x < 17; x++)
				{
					Assert.AreEqual("11111111010101000"[x] == '1', Dark(bitmap, x, 0, 2), "start module " + x);
				}
			}
			writer.Truncated = 1;
			using (Bitmap bitmap = Draw2D(writer, "PDF417 TEST"))
			{
				// Truncated: no right indicator, a one-module stop bar.
				Assert.AreEqual((17 * 5 + 1 + 4) * 10, bitmap.Width);
			}
		}

		/// <summary>
		/// An EAN-8 symbol's modules along a row of pixels, 600 pixels wide with its 7 quiet modules a side.
		/// </summary>
		private static void AssertEan8(Bitmap bitmap, int left, int y, string modules)
		{
			for (int i = 0; i < modules.Length; i++)
			{
				int x = left + (int)((7 + i + 0.5f) * 600 / (modules.Length + 14));
				Assert.AreEqual(modules[i] == '1', bitmap.GetPixel(x, y).R < 128, "row " + y + " module " + i);
			}
		}

		/// <summary>
		/// The designer's surface: 100 pixels an inch.
		/// </summary>
		private class Site : DataDynamics.ActiveReports.Design.IARControlSite
		{
			public Size ToDevice(SizeF size) { return Size.Round(ToDeviceF(size)); }
			public SizeF ToDeviceF(SizeF size) { return new SizeF(size.Width * 100, size.Height * 100); }
			public Rectangle ToDevice(RectangleF r) { return Rectangle.Round(ToDeviceF(r)); }
			public RectangleF ToDeviceF(RectangleF r) { return new RectangleF(r.X * 100, r.Y * 100, r.Width * 100, r.Height * 100); }
			public short GetModifier(string name) { return 0; }
			public void SetModifier(string name, short val) { }
			public object LoadDTAssembly(string fullName, string assemblyName, string version, string publicKey) { return null; }
		}

		[Test]
		public void DesignerDrawsTheSymbolAndItsCaption()
		{
			Barcode barcode = new Barcode();
			barcode.Style = BarCodeStyle.EAN_8;
			barcode.CaptionPosition = BarCodeCaptionPosition.Below;
			barcode.AutoSize = false;
			barcode.Size = new SizeF(6, 0.5f);
			barcode.Text = "1234567";
			using (Bitmap bitmap = new Bitmap(600, 50))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				barcode.Draw(new Site(), new DataDynamics.ActiveReports.InternalC.GraphicsCache(g), PointF.Empty);
				AssertEan8(bitmap, 0, 10, Modules(Writer(BarcodeWriter.WriterStyle.EAN_8), "1234567"));
				// The caption band under the bars holds the text.
				int ink = 0;
				for (int x = 250; x < 350; x++)
				{
					for (int y = 50 - barcode.Font.Height; y < 50; y++)
					{
						ink += bitmap.GetPixel(x, y).R < 128 ? 1 : 0;
					}
				}
				Assert.Greater(ink, 20, "caption");
			}
		}

		private static ActiveReport RunLayout(string sections)
		{
			ActiveReport report = new ActiveReport();
			report.LoadLayout(new MemoryStream(Encoding.Unicode.GetBytes("<?xml version=\"1.0\"?><ActiveReportsLayout Version=\"3\" PrintWidth=\"9360\"><Sections>"
				+ sections + "</Sections></ActiveReportsLayout>")));
			report.Run();
			return report;
		}

		[Test]
		public void ReportRunDrawsTheSymbolsOnThePage()
		{
			// Two linear codes one below the other, 6 inches wide at the page's 1 inch margins, and on
			// a new page a QR code: each draws its own modules, the second linear one on white too.
			string ean = "<Control Type=\"AR.Barcode\" Name=\"Ean{0}\" Left=\"0\" Top=\"{1}\" Width=\"8640\" Height=\"720\" BarStyle=\"15\" Text=\"1234567\" CaptionPos=\"2\" />";
			ActiveReport report = RunLayout("<Section Type=\"ReportHeader\" Name=\"Linear\" Height=\"2160\">" + string.Format(ean, 1, 0) + string.Format(ean, 2, 1440) + "</Section>"
				+ "<Section Type=\"Detail\" Name=\"Detail\" Height=\"0\" /><Section Type=\"ReportFooter\" Name=\"Matrix\" Height=\"2880\" NewPage=\"1\">"
				+ "<Control Type=\"AR.Barcode\" Name=\"QR\" Left=\"0\" Top=\"0\" Width=\"2880\" Height=\"2880\" BarStyle=\"24\" Text=\"HELLO QR\" QRCode=\"Err=M,Ver=2\" /></Section>");
			// A transparent back colour fills nothing (the PDF export fills in the last colour).
			StringAssert.DoesNotContain("Width: 6.0000 Height: 0.5", report.Document.Pages[0].ToString());
			string modules = Modules(Writer(BarcodeWriter.WriterStyle.EAN_8), "1234567");
			using (Bitmap page = DocumentTests.Render(report.Document.Pages[0]))
			{
				AssertEan8(page, 100, 120, modules);
				AssertEan8(page, 100, 220, modules);
			}
			// Version 2 is 25 modules in a quiet zone of 4, drawn with the sample banner below at
			// the top left of the 2 inch square: 490 by 330 engine pixels scaled to 200 high.
			float module = 10 * 200f / 490;
			using (Bitmap page = DocumentTests.Render(report.Document.Pages[1]))
			{
				Assert.Greater(page.GetPixel(100 + (int)(2 * module), 100 + (int)(2 * module)).R, 128, "quiet zone");
				Assert.Less(page.GetPixel(100 + (int)(7.5f * module), 100 + (int)(7.5f * module)).R, 128, "finder");
			}
		}
	}
}
