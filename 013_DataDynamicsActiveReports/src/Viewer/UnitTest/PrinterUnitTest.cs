/*
 * Checks that the document's print handler splits a page only when the paper is narrower than the
 * page. Each case builds a one-page A4 document and matching page settings, passes a built-by-hand
 * print event to print_PrintPage, then reads SplitPageCount.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer.Win;
using NUnit.Framework;
using DataDynamics.ActiveReports;


namespace DataDynamics.ActiveReports.Viewer.UnitTest
{
	/// <summary>
	/// Tests for Printing
	/// </summary>
	[TestFixture] 
	public class PrinterUnitTest
	{
		/// <summary>
		/// Test for defect 82890 (printing export causes split pages)
		/// </summary>
		[Test] 
		public void PrinterClipUnitTest()
		{
			// The first and third cases are identical; only the second narrows the paper width,
			// from 827 to 820, and expects a split.
			MyInfo[] info = new MyInfo[3]
				{
					new MyInfo(8.27f, 11.69f, 827, 1169, false), //report and override matches
					new MyInfo(8.27f, 11.69f, 820, 1169, true),  //override is less
					new MyInfo(8.27f, 11.69f, 827, 1169, false)
				};
			foreach(MyInfo i in info)
			{
				// A new page and document are built for each case, so no split count carries over
				// between cases.
				Page page = new DataDynamics.ActiveReports.Document.Page();
				page.Width = i.pgW;
				page.Height = i.pgH;
				Document.Document doc = new DataDynamics.ActiveReports.Document.Document("FailingTest");
				doc.Pages.Add(page);
				doc.Printer.PrinterName = String.Empty;
				doc.Printer.PaperKind = System.Drawing.Printing.PaperKind.A4;
			
				PageSettings settings = new PageSettings();
				settings.PrinterSettings.PrinterName = String.Empty;
				settings.PaperSize = new PaperSize("paper", i.width, i.height);
				settings.Margins.Left = 100;
				settings.Margins.Right = 100;
				settings.Margins.Top = 100;
				settings.Margins.Bottom = 100;
			
				// Inset by 100 on each side; for 827 by 1169 paper this gives a 627 by 969
				// rectangle at (100, 100).
				Rectangle marginBounds = new Rectangle(settings.Margins.Right, settings.Margins.Top,
					settings.PaperSize.Width - settings.Margins.Right*2,
					settings.PaperSize.Height - settings.Margins.Top*2);
				Rectangle pageBounds = new Rectangle(0, 0,
					settings.PaperSize.Width, settings.PaperSize.Height);

				
				PrintDocument pD = new PrintDocument();
				// A 1x1 bitmap supplies a Graphics, so the print event can be raised without a
				// real printer.
				Bitmap image = new Bitmap(1, 1);
				Graphics g = Graphics.FromImage(image);
				PrintPageEventArgs ppE = new PrintPageEventArgs(g, marginBounds, pageBounds, settings);
				doc.print_PrintPage(pD, ppE);

				if(!i.check)
				{
					Assert.AreEqual(0, doc.SplitPageCount);
				}
				else
				{
					Assert.AreEqual(2, doc.SplitPageCount);
				}
			}
		}

		/// <summary>
		/// Holds one case: page width and height, paper width and height, and whether two split
		/// pages are expected.
		/// </summary>
		internal class MyInfo
		{
			public float pgW;
			public float pgH;
			public int width;
			public int height;
			public bool check;
		
			public MyInfo(float pgW, float pgH, int pW, int pH, bool check)
			{
				this.height = pH;
				this.width = pW;
				this.pgH = pgH;
				this.pgW = pgW;
				this.check = check;
			}
		}
	}
}
