/*
 * Loads a report layout whose image control holds its picture as hex text in the older OLE
 * picture-stream form, then runs and renders the report. It also reads a Windows rich text box's
 * selection font back through RTFHelper calls on the box's window handle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Interop;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class InteropTests
	{
		[Test]
		public void PictureStoredAsOlePictureStreamLoadsAndDraws()
		{
			MemoryStream bmp = new MemoryStream();
			using (Bitmap red = new Bitmap(16, 16))
			{
				using (Graphics g = Graphics.FromImage(red))
					g.Clear(Color.Red);
				red.Save(bmp, ImageFormat.Bmp);
			}
			// The older layout's picture: signature with format digit 1, then the hex of the OLE
			// picture stream ("lt\0\0", the size, the bitmap file).
			MemoryStream ole = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ole);
			// An int literal is written as four bytes, so this header fills the bytes the comment
			// above names before the length.
			w.Write(0x746C);
			w.Write((int)bmp.Length);
			w.Write(bmp.ToArray());
			// BitConverter joins bytes with dashes, and stripping them leaves the continuous hex
			// that follows the signature in the layout text.
			string hex = "01000000" + BitConverter.ToString(ole.ToArray()).Replace("-", "");
			ActiveReport report = new ActiveReport();
			report.LoadLayout(new MemoryStream(Encoding.Unicode.GetBytes("<?xml version=\"1.0\"?><ActiveReportsLayout Version=\"3\" PrintWidth=\"9360\"><Sections>"
				+ "<Section Type=\"Detail\" Name=\"Detail\" Height=\"1440\"><Control Type=\"AR.Image\" Name=\"Logo\" Left=\"0\" Top=\"0\" Width=\"1440\" Height=\"1440\">"
				+ hex + "</Control></Section></Sections></ActiveReportsLayout>")));
			report.Run();
			using (Bitmap page = DocumentTests.Render(report.Document.Pages[0]))
				Assert.AreEqual(Color.Red.ToArgb(), page.GetPixel(150, 150).ToArgb());
		}

		[Test]
		public void RichTextSelectionFontOverLineEnds()
		{
			using (System.Windows.Forms.RichTextBox box = new System.Windows.Forms.RichTextBox())
			{
				// Reading Handle creates the window before any text is set, so the helper calls
				// below have a live control to query.
				IntPtr handle = box.Handle;
				box.Text = "ab\ncd\nef";
				box.SelectAll();
				box.SelectionFont = new Font(FontFamily.GenericSansSerif, 10);
				box.Select(3, 2);
				box.SelectionFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
				// 14 points is 280 twips at 20 twips per point, and bold reads 1 for the selected
				// "cd".
				Assert.AreEqual(new[] { 280, 1 }, new[] { RTFHelper.GetSelFontSize(handle), RTFHelper.GetSelFontBold(handle) });
				box.SelectAll();
				// Across both fonts the size reads -1 and bold reads 0, yet the face they share
				// still comes back.
				Assert.AreEqual(new[] { -1, 0 }, new[] { RTFHelper.GetSelFontSize(handle), RTFHelper.GetSelFontBold(handle) });
				Assert.AreEqual(FontFamily.GenericSansSerif.Name, RTFHelper.GetSelFontName(handle));
			}
		}
	}
}
