/*
 * Drives a Windows Forms report viewer over a small in-memory document and checks toolbar popups,
 * dragging an annotation onto a page, view-mode switches, wheel scrolling and a web tab, plus the
 * rendering of a layout loaded from XML. Show builds the form and viewer that the tests share
 * through fields, and TearDown disposes the form. Steps that need real pointer input go through
 * Xdotool, which keeps pumping this thread's message loop while the external process runs so the
 * viewer can handle the input it produces. OnTool and ClickPopup turn a toolbar tool's position
 * into the screen point that xdotool moves to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Toolbar;
using DataDynamics.ActiveReports.Viewer;
using DataDynamics.ActiveReports.Viewer.Annotations;

namespace Tests
{
	/// <summary>
	/// The viewer with a layout without a style sheet, the multiple pages grid, an annotation dragged
	/// from the toolbar, view modes and the wheel, a web tab; with the real pointer (xdotool) where
	/// the fault lay in how the mouse reaches the viewer's popups under Mono.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class ViewerFixTests
	{
		/// <summary>
		/// Stays null until a test calls Show.
		/// </summary>
		private Form form;
		private Viewer viewer;

		[TearDown]
		public void TearDown()
		{
			// The layout test never calls Show, so the form can still be null here.
			if (form != null)
				form.Dispose();
		}

		/// <summary>
		/// Ten rounds of DoEvents with 10 ms sleeps, about 100 ms in all, let layout, painting and
		/// posted messages from earlier steps run before a test reads the viewer's state.
		/// </summary>
		private static void Pump()
		{
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>Shows a document of pages with a line of text each in a viewer at the screen's top left.</summary>
		private void Show(int pages)
		{
			Document doc = new Document("fix");
			for (int i = 1; i <= pages; i++)
			{
				Page page = new Page();
				doc.Pages.Add(page);
				page.DrawText("Page " + i, 1f, 1f, 4f, 1f);
			}
			// A manual start position at the origin keeps the form where it was placed, so
			// PointToScreen results match the coordinates handed to xdotool.
			form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(0, 0, 900, 700) };
			viewer = new Viewer { Dock = DockStyle.Fill, Parent = form, Document = doc };
			form.Show();
			Pump();
		}

		/// <summary>Runs xdotool (moves, clicks, wheel) while the viewer goes on taking events.</summary>
		private static void Xdotool(string args)
		{
			// Assume makes the test inconclusive rather than failed when the binary is absent.
			Assume.That(File.Exists("/usr/bin/xdotool"), "needs xdotool");
			Process process = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false });
			// Polling with Pump instead of blocking on the process keeps the message loop running,
			// so the viewer can take the moves and clicks while xdotool is still sending them.
			while (!process.HasExited)
				Pump();
			// One more round handles the events that arrive just as xdotool exits.
			Pump();
		}

		private Point OnTool(Toolbar bar, Tool tool)
		{
			// Tool locations are in the toolbar's client coordinates; the 5-pixel offset puts the
			// pointer inside the tool rather than on its edge.
			return bar.PointToScreen(new Point(tool.Location.X + 5, tool.Location.Y + 5));
		}

		/// <summary>Clicks a button of the viewer's toolbar and gives the popup it opens.</summary>
		private ToolPopupForm ClickPopup(IconId id)
		{
			Tool tool = viewer.Toolbar.Tools.ToolById((int)id);
			Point at = OnTool(viewer.Toolbar.Control, tool);
			Xdotool("mousemove " + at.X + " " + at.Y + " click 1");
			// The popup is read after the click has been pumped, so the test sees its state as the
			// click left it.
			return ((FlatToolButton)tool).Popup;
		}

		private ReportViewerControl View
		{
			get { return viewer.ReportViewer.Control.ActiveView; }
		}

		[Test]
		public void ALayoutWithoutAStyleSheetShowsItsText()
		{
			// Text boxes a little shorter than their line, one in the default style, one in Courier.
			string xml = "<?xml version=\"1.0\"?><ActiveReportsLayout Version=\"3\" PrintWidth=\"9360\"><Sections><Section Type=\"Detail\" Name=\"Detail\" Height=\"432\">"
				+ "<Control Type=\"AR.Field\" Name=\"Supplier\" DataField=\"Supplier\" Left=\"0\" Top=\"0\" Width=\"2160\" Height=\"270\" />"
				+ "<Control Type=\"AR.Field\" Name=\"City\" DataField=\"City\" Left=\"2880\" Top=\"0\" Width=\"2160\" Height=\"270\" Style=\"font-family: Courier New\" />"
				+ "</Section></Sections></ActiveReportsLayout>";
			ActiveReport report = new ActiveReport();
			// The layout string is turned into UTF-16 bytes by Encoding.Unicode.
			report.LoadLayout(new MemoryStream(Encoding.Unicode.GetBytes(xml)));
			// The expected name comes from a new Arial font, so it is whatever name the platform
			// resolves Arial to.
			Assert.AreEqual(new Font("Arial", 10f).Name, ((DataDynamics.ActiveReports.TextBox)report.Sections["Detail"].Controls["Supplier"]).Font.Name, "the default Normal style");
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("Supplier");
			table.Columns.Add("City");
			table.Rows.Add("Acme", "Leeds");
			report.DataSource = table;
			report.Run();
			Page page = report.Document.Pages[0];
			List<string> texts = new List<string>();
			foreach (CanvasItem item in page.CanvasItems)
				if (item is DrawText2)
					texts.Add(((DrawText2)item).Text);
			// GetRange throws if fewer than two texts were drawn; the order follows the row's
			// Supplier then City.
			CollectionAssert.AreEqual(new[] { "Acme", "Leeds" }, texts.GetRange(0, 2), "one line each, with no empty line after it");

			// The page drawn as the viewer's page view draws it, at 100%.
			Bitmap bmp = new Bitmap(800, 200);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				// Drawn at scale 1 onto a white bitmap, so only the text pixels fall below the
				// brightness threshold.
				page.Draw(g, new RectangleF(0, 0, page.Width, page.Height), 1f, 1f);
			}
			int[] dark = new int[2];
			// Pixels darker than 0.4 are counted by column: those left of x = 288 (3 × 96) go to
			// Acme, the rest to Leeds.
			for (int x = 0; x < bmp.Width; x++)
				for (int y = 0; y < bmp.Height; y++)
					if (bmp.GetPixel(x, y).GetBrightness() < 0.4f)
						dark[x < 3 * 96 ? 0 : 1]++;
			Assert.Greater(dark[0], 20, "Acme is drawn");
			Assert.Greater(dark[1], 20, "Leeds is drawn");
		}

		[Test]
		public void TheMultiplePagesButtonOpensTheGridAndShowsThePagesChosen()
		{
			Show(8);
			ToolPopupForm popup = ClickPopup(IconId.MultiplePage);
			Assert.IsTrue(popup.Visible, "the grid stays open after the click that opened it");
			// With a 2-pixel border and 23-pixel cells, the point (58, 35) lies in the third
			// column and second row, which gives the 3 × 2 grid asserted below.
			Point cell = popup.PointToScreen(new Point(2 + 23 * 2 + 10, 2 + 23 + 10));
			Xdotool("mousemove " + cell.X + " " + cell.Y + " sleep 0.2 click 1");
			Assert.IsFalse(popup.Visible);
			Assert.IsTrue(View.FitWholePage);
			Assert.AreEqual(3, viewer.ReportViewer.MultiplePageCols);
			Assert.AreEqual(2, viewer.ReportViewer.MultiplePageRows);
		}

		[Test]
		public void AnAnnotationIsDraggedFromTheToolbarOntoThePage()
		{
			Show(1);
			// The annotations popup holds its own toolbar as its first control; the circle tool
			// sits at index 1.
			Toolbar tools = (Toolbar)ClickPopup(IconId.Annotations).Controls[0];
			Tool circle = tools.Tools[1];
			StringAssert.Contains("Circle", circle.Caption);
			Assert.Greater(circle.Size.Width, 40, "blank art: the tool shows its name");
			Point from = OnTool(tools, circle);
			PageView pageView = View.FirstReportView.PageView;
			Point to = pageView.PointToScreen(new Point(pageView.Width / 2, pageView.Height / 2));
			// Press on the tool, move 20 pixels to start the drag, move onto the middle of the
			// page, nudge it by one pixel and release, pausing between steps so the viewer can
			// handle each motion.
			Xdotool("mousemove " + from.X + " " + from.Y + " mousedown 1 sleep 0.2 mousemove " + (from.X + 20) + " " + (from.Y + 20)
				+ " sleep 0.2 mousemove " + to.X + " " + to.Y + " sleep 0.2 mousemove " + (to.X + 1) + " " + to.Y + " sleep 0.2 mouseup 1");
			Assert.AreEqual(1, viewer.Document.Pages[0].Annotations.Count);
			Assert.IsInstanceOf<AnnotationCircle>(viewer.Document.Pages[0].Annotations[0]);
		}

		[Test]
		public void SwitchingViewModesKeepsThePageAndTheWheelScrolls()
		{
			Show(5);
			// DoTool runs the toolbar's tools directly, with no pointer, so only the wheel step
			// below depends on xdotool.
			viewer.ReportViewer.CurrentPage = 3;
			Pump();
			viewer.Toolbar.Control.DoTool(viewer.Toolbar.Tools.ToolById((int)IconId.ContinuousScroll));
			Pump();
			Assert.AreEqual(3, viewer.ReportViewer.CurrentPage);
			ContinuousScrollReportViewControl continuous = View.FirstContinuousView;
			// AutoScrollPosition.Y is zero or negative, and scrolling down makes it smaller; X
			// button 5 is a wheel step down, hence Assert.Less.
			int top = continuous.AutoScrollPosition.Y;
			Point middle = continuous.PointToScreen(new Point(100, 100));
			Xdotool("mousemove " + middle.X + " " + middle.Y + " click 5");
			Assert.Less(continuous.AutoScrollPosition.Y, top, "the wheel scrolls the continuous view");
			// The page is read after the wheel step, because scrolling may have moved it away from
			// 3.
			int page = viewer.ReportViewer.CurrentPage;
			viewer.Toolbar.Control.DoTool(viewer.Toolbar.Tools.ToolById((int)IconId.SinglePage));
			Pump();
			Assert.AreEqual(page, viewer.ReportViewer.CurrentPage);
		}

		[Test]
		public void AWebTabLeavesTheReportViewerPropertiesReadable()
		{
			Show(2);
			// Following a hyperlink opens a web tab whose first control is a WebViewer; the report
			// viewer's page, zoom and zoom setter are then used while that tab is selected.
			View.HandleHyperLink(MouseButtons.Left, "Home", "http://localhost/");
			Pump();
			Assert.IsInstanceOf<WebViewer>(viewer.ReportViewer.Control.Tabs[viewer.ReportViewer.Control.SelectedIndex].Controls[0]);
			Assert.AreEqual(0, viewer.ReportViewer.CurrentPage);
			Assert.AreEqual(1f, viewer.ReportViewer.Zoom);
			viewer.ReportViewer.Zoom = 2f;
		}
	}
}
