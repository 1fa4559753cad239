using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.Export.Rtf;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class RtfExportTests
	{
		[Test]
		public void HeaderSharesFontEntriesAndPutsTheColorTableBeforeTheText()
		{
			using (RtfHelper h = new RtfHelper())
			{
				h.WriteHeader(new ArrayList { new Font("Arial", 10), new Font("Arial", 12, FontStyle.Bold), new Font("Courier New", 9) }, 12240, 15840, true);
				h.SetFont(1);
				h.WriteForeColor(Color.Red);
				h.WriteText("a{b}\\c \u00e9");
				h.FlushPendingTables();
				string rtf = h.ToString();
				StringAssert.StartsWith("{\\rtf1\\ansi", rtf);
				StringAssert.Contains("\\paperw12240\\paperh15840\\landscape", rtf);
				// Both Arial fonts share font 0; Courier New is font 1.
				StringAssert.Contains("{\\f0\\f", rtf);
				StringAssert.Contains("{\\f1\\f", rtf);
				StringAssert.DoesNotContain("{\\f2", rtf);
				StringAssert.Contains("\\f0\\fs24\\b ", rtf);
				int colors = rtf.IndexOf("{\\colortbl;\\red255\\green0\\blue0;}");
				Assert.That(colors, Is.GreaterThan(rtf.IndexOf("{\\fonttbl")).And.LessThan(rtf.IndexOf("\\cf1")));
				StringAssert.Contains("\\cf1 a\\{b\\}\\\\c \\uc2\\u233", rtf);
			}
		}

		[Test]
		public void InsertedLengthCountsCellFontsAndColors()
		{
			using (RtfHelper h = new RtfHelper())
			{
				h.WriteHeader(new ArrayList { new Font("Arial", 10) }, 12240, 15840, false);
				h.AddCellFont(1, new Font("Courier New", 9), true);
				h.WriteForeColor(Color.Blue);
				int before = h.GetBuffer().Length;
				h.FlushPendingTables();
				// Image positions taken before the flush are moved by this length.
				Assert.AreEqual(h.GetBuffer().Length - before, h.insertedLength);
			}
		}
	}
}
