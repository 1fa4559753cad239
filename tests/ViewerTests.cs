using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Toolbar;
using DataDynamics.ActiveReports.Viewer;
using DataDynamics.ActiveReports.Viewer.Annotations;
using Button = DataDynamics.ActiveReports.Toolbar.Button;

namespace Tests
{
	/// <summary>
	/// The viewer control (parts 012 and 013) in a real window under Xvfb, driven through its
	/// toolbar, table of contents, find dialog and page view as a user would.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class ViewerTests
	{
		private Form form;
		private Viewer viewer;
		private Document doc;

		[SetUp]
		public void SetUp()
		{
			doc = new Document("viewer");
			for (int i = 1; i <= 5; i++)
			{
				Page page = new Page();
				doc.Pages.Add(page);
				page.Font = new Font("Arial", 24);
				page.DrawText("Page " + i, 1f, 1f, 4f, 1f);
				if (i == 1)
					page.DrawText(new string[] { "to chapter 3" }, 1f, 4f, 4f, 0.5f, "toc://Chapter 3");
				if (i == 4)
					page.DrawText("needle here", 1f, 3f, 4f, 1f);
				page.AddBookmark("Chapter " + i, 1f);
			}
			form = new Form();
			form.Size = new Size(900, 700);
			viewer = new Viewer();
			viewer.Dock = DockStyle.Fill;
			form.Controls.Add(viewer);
			form.Show();
			viewer.Document = doc;
			Pump();
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		private static void Pump()
		{
			// Ten rounds of DoEvents with a 10 ms sleep each, about 100 ms, so posted messages,
			// paints and timers get handled.
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		private void Click(IconId id)
		{
			viewer.Toolbar.Control.DoTool(viewer.Toolbar.Tools.ToolById((int)id));
			Pump();
		}

		private ReportViewerControl View
		{
			get { return viewer.ReportViewer.Control.ActiveView; }
		}

		private PageView PageView
		{
			get { return View.FirstReportView.PageView; }
		}

		private T ToolControl<T>(IconId id) where T : Control
		{
			// Only for tools that are PlaceHolders hosting a control, such as the page number box
			// and the zoom combo; the cast throws for any other tool.
			return (T)((PlaceHolder)viewer.Toolbar.Tools.ToolById((int)id)).Control;
		}

		private static void Invoke(Control control, string method, EventArgs e)
		{
			// Looks up a non-public instance method taking exactly e's runtime type, so a
			// KeyEventArgs selects OnKeyDown(KeyEventArgs).
			MethodInfo info = control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null);
			info.Invoke(control, new object[] { e });
			Pump();
		}

		/// <summary>
		/// Where the shown page's top left lies in the page view.
		/// </summary>
		private PointF PageOrigin()
		{
			SizeF origin, scroll;
			bool hit;
			// Hit-tests the view's centre, which in the single-page view lies on the shown page;
			// the page origin less the scroll offset gives where the page's corner is drawn.
			PageView.HitTestPage(new Point(PageView.Width / 2, PageView.Height / 2), out origin, out scroll, out hit);
			return new PointF(origin.Width - scroll.Width, origin.Height - scroll.Height);
		}

		private Point OnPage(float x, float y)
		{
			PointF origin = PageOrigin();
			// Inches are scaled to pixels and then by the zoom, so at a zoom of 2 a point one inch
			// in lands twice as far from the origin as at zoom 1.
			return new Point((int)(origin.X + UnitConverter.ScaleHorizontal(x) * View.ZoomFactor), (int)(origin.Y + UnitConverter.ScaleVertical(y) * View.ZoomFactor));
		}

		/// <summary>
		/// Counts the pixels of the page view, in an inch and a half by half an inch from the
		/// point, that are near the color.
		/// </summary>
		private int Pixels(Point at, Color color)
		{
			Bitmap bmp = new Bitmap(PageView.Width, PageView.Height);
			PageView.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
			int count = 0;
			// The point and the box right of and below it must fall inside the view, as GetPixel
			// throws outside the bitmap.
			for (int x = at.X; x < at.X + UnitConverter.ScaleHorizontal(1.5f); x++)
				for (int y = at.Y; y < at.Y + UnitConverter.ScaleVertical(0.5f); y++)
				{
					Color c = bmp.GetPixel(x, y);
					// Near means the channel differences add to less than 60: gray (20, 20, 20)
					// against black adds to exactly 60 and is not counted.
					if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60)
						count++;
				}
			return count;
		}

		[Test]
		public void ShowsThePageAndItsText()
		{
			Assert.Greater(Pixels(OnPage(1f, 1f), Color.Black), 50, "the page's text is drawn where it stands");
			// The text box spans 1 to 5 in across and 1 to 2 in down, so the area from its lower
			// right corner is blank.
			Assert.AreEqual(0, Pixels(OnPage(5f, 2f), Color.Black));
		}

		[Test]
		public void NavigatesThePagesAndTheHistory()
		{
			PageNumber number = ToolControl<PageNumber>(IconId.CurrentPageNumber);
			Assert.AreEqual(1, viewer.ReportViewer.CurrentPage);
			Assert.AreEqual("1/5", number.Text);
			Assert.IsFalse(viewer.Toolbar.Tools.ToolById((int)IconId.GotoPrevPage).Enabled);

			Click(IconId.GotoNextPage);
			Assert.AreEqual(2, viewer.ReportViewer.CurrentPage);
			Assert.AreEqual("2/5", number.Text);
			Click(IconId.GotoNextPage);
			Click(IconId.GotoPrevPage);
			Assert.AreEqual(2, viewer.ReportViewer.CurrentPage);

			// Typed past the end and confirmed with Enter through the protected key handler.
			number.Text = "9";
			Invoke(number, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.AreEqual(5, viewer.ReportViewer.CurrentPage, "a number past the end shows the last page");
			Assert.IsFalse(viewer.Toolbar.Tools.ToolById((int)IconId.GotoNextPage).Enabled);

			// The history now reads 1, 2, 3, 2, 5 with the position on 5, so back shows 2, back
			// again 3, and forward 2.
			Click(IconId.ViewBackward);
			Assert.AreEqual(2, viewer.ReportViewer.CurrentPage);
			Click(IconId.ViewBackward);
			Assert.AreEqual(3, viewer.ReportViewer.CurrentPage);
			Click(IconId.ViewForward);
			Assert.AreEqual(2, viewer.ReportViewer.CurrentPage);
			// Jumping from the middle of the history drops the entries ahead, which disables the
			// forward tool.
			PageView.DisplayPageNumber = 4;
			Assert.AreEqual(View.PageHistory.Count - 1, View.PageHistory.Position, "a new page drops the pages ahead in the history");
			Assert.IsFalse(viewer.Toolbar.Tools.ToolById((int)IconId.ViewForward).Enabled);
		}

		[Test]
		public void ZoomsFromTheComboAndTheButtons()
		{
			float raised = 0;
			viewer.ZoomChanged += delegate(object sender, ZoomChangedEventArgs e) { raised = e.Zoom; };
			float width = PageView.GetScaledPageBounds(doc.Pages[0].Size).Width;
			ZoomCombo combo = ToolControl<ZoomCombo>(IconId.Zoom);
			combo.SelectedIndex = combo.Items.IndexOf("200 %");
			Pump();
			Assert.AreEqual(2f, viewer.ReportViewer.Zoom);
			Assert.AreEqual(2f, raised);
			Assert.AreEqual(2 * width, PageView.GetScaledPageBounds(doc.Pages[0].Size).Width, 0.5f);

			Click(IconId.ZoomOut);
			Assert.Less(viewer.ReportViewer.Zoom, 2f);

			// The last combo item is reported as a zoom of -2 and fits the whole page within the
			// view's height.
			combo.SelectedIndex = combo.Items.IndexOf(combo.Items[combo.Items.Count - 1]);
			Pump();
			Assert.AreEqual(-2f, viewer.ReportViewer.Zoom, "whole page");
			Assert.LessOrEqual(PageView.GetScaledPageBounds(doc.Pages[0].Size).Height, PageView.Height);

			combo.Text = "150 %";
			// DoReturn confirms the typed text as Enter would; "150 %" reads as 1.5.
			combo.DoReturn();
			Pump();
			Assert.AreEqual(1.5f, viewer.ReportViewer.Zoom, 0.001f);
			combo.Text = "big";
			combo.DoReturn();
			Assert.AreEqual("150 %", combo.Text, "text that is no zoom is put back");
		}

		[Test]
		public void ShowsManyPagesOrOneScrollingColumnOrASplitView()
		{
			Tool multi = viewer.Toolbar.Tools.ToolById((int)IconId.MultiplePage);
			// A press three pixels inside the multiple-page button opens its grid popup.
			Invoke(viewer.Toolbar.Control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, multi.Location.X + 3, multi.Location.Y + 3, 0));
			MultiPagePopup popup = (MultiPagePopup)((FlatToolButton)multi).Popup;
			Assert.IsTrue(popup.Visible, "the grid opens below its button");
			// With 23-px steps after a 2-px margin, this point lies 10 px into the third column
			// and the second row, giving the three columns by two rows asserted below.
			Point cell = new Point(2 + 23 * 2 + 10, 2 + 23 + 10);
			Invoke(popup, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, cell.X, cell.Y, 0));
			Invoke(popup, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, cell.X, cell.Y, 0));
			Assert.IsFalse(popup.Visible);
			Assert.IsTrue(View.FitWholePage, "multi-page grid");
			Assert.AreEqual(3, viewer.ReportViewer.MultiplePageCols);
			Assert.AreEqual(2, viewer.ReportViewer.MultiplePageRows);
			SizeF origin, scroll;
			bool hit;
			// HitTestPage returns a zero-based page index: centred across and a quarter down lies
			// the second page, in the first row.
			Assert.AreEqual(1, PageView.HitTestPage(new Point(PageView.Width / 2, PageView.Height / 4), out origin, out scroll, out hit), "the second page sits in the middle of the first row");

			Click(IconId.SinglePage);
			Assert.IsFalse(View.FitWholePage);

			Click(IconId.ContinuousScroll);
			Assert.AreEqual(ViewType.ContinuousScroll, View.ViewMode);
			Click(IconId.GotoNextPage);
			Click(IconId.GotoNextPage);
			Assert.AreEqual(3, viewer.ReportViewer.CurrentPage);
			Click(IconId.SinglePage);
			Assert.AreEqual(ViewType.Normal, View.ViewMode);

			// The splitter bar in the first report view is told to split at 200 px, which shows
			// the second view and sizes the first to 200 px.
			foreach (Control control in View.FirstReportView.Controls)
				if (control is SplitterBar)
					((SplitterBar)control).RaiseSplit(200);
			Pump();
			Assert.IsTrue(View.SplitActive);
			Assert.IsTrue(View.SecondReportView.Visible);
			Assert.AreEqual(200, View.FirstReportView.Height);
			View.SplitActive = false;
			Pump();
			Assert.IsFalse(View.SecondReportView.Visible);

			Assert.IsTrue(View.FirstReportView.HorizontalRuler.Visible, "rulers");
			viewer.ReportViewer.DisplayUnits = DisplayUnits.Metric;
			Assert.AreEqual(DataDynamics.ActiveReports.Viewer.Units.Centimeters, View.FirstReportView.HorizontalRuler.MeasurementUnits);
		}

		[Test]
		public void TheTableOfContentsAndThumbnailsJumpToTheirPage()
		{
			Click(IconId.ShowToc);
			Assert.IsTrue(viewer.TableOfContents.Control.Visible);
			// One node per bookmark in page order, so node 3 is "Chapter 4".
			TreeView tree = viewer.TableOfContents.Control.tree;
			Assert.AreEqual(5, tree.Nodes.Count);
			Assert.AreEqual("Chapter 4", tree.Nodes[3].Text);
			tree.SelectedNode = tree.Nodes[3];
			Pump();
			Assert.AreEqual(4, viewer.ReportViewer.CurrentPage);

			// Index 1 switches the pane to thumbnails; a press a third across and 20 px down lands
			// on the first thumbnail, page 1.
			viewer.TableOfContents.SelectedIndex = 1;
			Pump();
			ThumbnailControl thumbnails = viewer.TableOfContents.Control.ThumbnailView;
			Invoke(thumbnails, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, thumbnails.Width / 3, 20, 0));
			Assert.AreEqual(1, viewer.ReportViewer.CurrentPage);

			Click(IconId.ShowToc);
			Assert.IsFalse(viewer.TableOfContents.Control.Visible);
		}

		[Test]
		public void FindSelectsTheNextHitOrSaysItIsNotFound()
		{
			int foundPage = -1;
			// Only events that report a hit set foundPage.
			viewer.Find += delegate(object sender, FindEventArgs e) { if (e.Found) foundPage = e.PageNumber; };
			Click(IconId.Find);
			FindDialog dialog = null;
			// The dialog is a form of its own, found by type among the open forms; its controls
			// are then found by name, searching children too.
			foreach (Form open in Application.OpenForms)
				if (open is FindDialog)
					dialog = (FindDialog)open;
			Assert.IsNotNull(dialog);
			Assert.IsTrue(dialog.Visible);
			System.Windows.Forms.Button next = (System.Windows.Forms.Button)dialog.Controls.Find("m_bnFindNext", true)[0];
			dialog.Controls.Find("m_cbFind", true)[0].Text = "needle";
			// "needle" occurs only on page 4, so the search moves there and draws the hit at (1,
			// 3) in the highlight color.
			next.PerformClick();
			Pump();
			Assert.AreEqual(4, viewer.ReportViewer.CurrentPage);
			Assert.AreEqual(4, foundPage, "the event gives the page number of the hit");
			Assert.Greater(Pixels(OnPage(1f, 3f), SystemColors.Highlight), 100, "the hit is highlighted");

			// A text on no page ends the search with a message in the dialog's error label.
			dialog.Controls.Find("m_cbFind", true)[0].Text = "haystack";
			next.PerformClick();
			Pump();
			Assert.AreEqual("End of pages", dialog.Controls.Find("m_lbError", true)[0].Text);
		}


		[Test]
		public void HyperLinksJumpOpenATabOrAreLeftToTheHost()
		{
			string link = null;
			bool newTab = false;
			// The handler records each link and sets CreateNewTab from newTab, so each step
			// chooses between jumping in place and opening a tab.
			viewer.HyperLink += delegate(object sender, HyperLinkEventArgs e) { link = e.HyperLink; e.CreateNewTab = newTab; };
			// Inside the link text drawn at (1, 4), 4 by 0.5 in, on page 1.
			Point at = OnPage(1.5f, 4.2f);
			Invoke(PageView, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
			Assert.AreEqual("toc://Chapter 3", link);
			Assert.AreEqual(3, viewer.ReportViewer.CurrentPage);

			newTab = true;
			// With newTab set, the same link opens page 3 in a second tab, which becomes selected.
			View.HandleHyperLink(MouseButtons.Left, "Chapter 3", "toc://Chapter 3");
			Pump();
			Assert.AreEqual(2, viewer.ReportViewer.Control.Tabs.Count, "the linked page opens in a tab of its own");
			Assert.AreEqual(1, viewer.ReportViewer.Control.SelectedIndex);

			newTab = false;
			// View now returns the selected tab's control; a web link from it adds a third tab
			// hosting a web viewer.
			ReportViewerControl pageTab = View;
			pageTab.HandleHyperLink(MouseButtons.Left, "Home", "http://localhost/");
			Pump();
			Assert.AreEqual(3, viewer.ReportViewer.Control.Tabs.Count, "a web link opens a web tab");
			Assert.IsInstanceOf<WebViewer>(viewer.ReportViewer.Control.Tabs[2].Controls[0]);

			ReportViewerControl main = (ReportViewerControl)viewer.ReportViewer.Control.Tabs[0].Controls[0];
			// Both handlers run in the order added, so the event arrives marked handled; the main
			// view must then stay on page 3.
			viewer.HyperLink += delegate(object sender, HyperLinkEventArgs e) { e.Handled = true; };
			main.HandleHyperLink(MouseButtons.Left, null, "toc://Chapter 5");
			Assert.AreEqual(3, main.CurrentPage, "a link the host handled is left alone");
		}

		[Test]
		public void MouseUpAndMoveOverThePageReachTheViewerAsThemselves()
		{
			string raised = "";
			View.MouseUp += delegate { raised += "up "; };
			View.MouseMove += delegate { raised += "move "; };
			// Forwarded events reach the view's own MouseUp and MouseMove handlers in the order
			// sent.
			View.FirstReportView.ForwardMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			View.FirstReportView.ForwardMouseMove(new MouseEventArgs(MouseButtons.None, 0, 12, 10, 0));
			Assert.AreEqual("up move ", raised);
		}

		[Test]
		public void AnnotationsAreAddedMovedDeletedSavedAndLoaded()
		{
			Page page = doc.Pages[0];
			Point drop = PageView.PointToScreen(OnPage(3f, 2f));
			ToolboxItem item = new ToolboxItem(typeof(AnnotationText));
			// A toolbox item for a text annotation, keyed by the ToolboxItem type name and dropped
			// as a copy at a screen point, adds one annotation to the shown page and selects it.
			Invoke(PageView, "OnDragDrop", new DragEventArgs(new DataObject(typeof(ToolboxItem).FullName, item), 0, drop.X, drop.Y, DragDropEffects.Copy, DragDropEffects.Copy));
			Assert.AreEqual(1, page.Annotations.Count);
			Annotation note = page.Annotations[0];
			// Centred on (3, 2), the bounds start at (2.25, 1.625), so the dropped note is 1.5 by
			// 0.75 in.
			Assert.AreEqual(2.25f, note.Bounds.X, 0.02f, "dropped centred on the point");
			Assert.AreEqual(1.625f, note.Bounds.Y, 0.02f);
			Assert.AreEqual(1, page.Annotations.SelectionService.SelectionCount);

			PointF start = new PointF(UnitConverter.UnscaleX(drop.X), UnitConverter.UnscaleY(drop.Y));
			Point from = OnPage(3f, 2f);
			// A drag of the note's body, starting from the view position of (3, 2) converted back
			// from pixels.
			AnnotationDragHandler drag = new AnnotationDragHandler(PageView, AnnotationDesigner.HitTestPoints.HitBody, new PointF(UnitConverter.UnscaleX(from.X), UnitConverter.UnscaleY(from.Y)), PointF.Empty, Color.White, page.Annotations.SelectionService);
			// Entering then dropping 96 px to the right moves the note by 96 px in inches, one
			// inch when DpiX is 96.
			Invoke(PageView, "OnDragEnter", new DragEventArgs(new DataObject(drag), 0, drop.X + 96, drop.Y, DragDropEffects.Move, DragDropEffects.Move));
			Invoke(PageView, "OnDragDrop", new DragEventArgs(new DataObject(drag), 0, drop.X + 96, drop.Y, DragDropEffects.Move, DragDropEffects.Move));
			Assert.AreEqual(96f / UnitConverter.DpiX, note.Bounds.X - 2.25f, 0.02f, "moved right by the drag");

			MemoryStream stream = new MemoryStream();
			// Saved to memory and rewound; the loaded note keeps its type, bounds and default text
			// "Note".
			doc.Save(stream);
			stream.Position = 0;
			Document loaded = new Document();
			loaded.Load(stream);
			Assert.AreEqual(1, loaded.Pages[0].Annotations.Count);
			Assert.IsInstanceOf<AnnotationText>(loaded.Pages[0].Annotations[0]);
			Assert.AreEqual(note.Bounds, loaded.Pages[0].Annotations[0].Bounds);
			Assert.AreEqual("Note", ((AnnotationText)loaded.Pages[0].Annotations[0]).Text);

			// Delete removes the still-selected note from the original page.
			Invoke(PageView, "OnKeyDown", new KeyEventArgs(Keys.Delete));
			Assert.AreEqual(0, page.Annotations.Count);
		}

		[Test]
		public void ToolsCanBeAddedAndRemovedAndRaiseToolClick()
		{
			Tool clicked = null;
			viewer.ToolClick += delegate(object sender, ToolClickEventArgs e) { clicked = e.Tool; };
			Button mine = new Button();
			// Id 100 identifies the tool for ToolById; adding a second tool with the same Id is
			// rejected below.
			mine.Id = 100;
			mine.Caption = "Mine";
			viewer.Toolbar.Tools.Add(mine);
			Pump();
			Assert.IsTrue(mine.Size.Width > 0 && viewer.Toolbar.Control.ClientRectangle.Contains(new Rectangle(mine.Location, mine.Size)), "laid out on the toolbar");
			Point at = new Point(mine.Location.X + 3, mine.Location.Y + 3);
			// Pressing the tool gives mouse capture to the toolbar's overlay control, so the
			// release is sent to the overlay.
			Invoke(viewer.Toolbar.Control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
			Control overlay = null;
			foreach (Control control in viewer.Toolbar.Control.Controls)
				if (control is ToolbarOverlay)
					overlay = control;
			Assert.IsTrue(overlay.Capture, "a pressed tool takes the mouse");
			// The press point is mapped through the screen into the overlay's coordinates, so the
			// release lands on the same tool.
			at = overlay.PointToClient(viewer.Toolbar.Control.PointToScreen(at));
			Invoke(overlay, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
			Assert.AreSame(mine, clicked, "released on the tool it was pressed on");
			Assert.Throws<ArgumentException>(delegate { viewer.Toolbar.Tools.Add(new Button() { Id = 100 }); });
			viewer.Toolbar.Tools.Remove(mine);
			Assert.IsNull(viewer.Toolbar.Tools.ToolById(100));
		}

		[Test]
		public void TheCloseButtonClosesALinkedTabButNeverTheMainTab()
		{
			TabbedPageView tabs = viewer.ReportViewer.Control;
			// A press 10 px in from the right edge and the top of the tab strip.
			MouseEventArgs close = new MouseEventArgs(MouseButtons.Left, 1, tabs.ClientSize.Width - 10, 10, 0);
			// A linked tab showing page 2 under the main tab's title; the press closes it.
			tabs.AddPageTab(doc.Pages[1], "Main", 0);
			Pump();
			Invoke(tabs, "OnMouseDown", close);
			Assert.AreEqual(1, tabs.Tabs.Count, "a linked tab titled like the main tab closes");

			tabs.Tabs[0].Title = "Principal"; // the main tab's title in another language
			// With the main tab renamed, a linked tab is added and the main tab selected; the
			// press must then close nothing.
			tabs.AddPageTab(doc.Pages[1], "Chapter 2", 0);
			tabs.SelectedIndex = 0;
			Pump();
			Invoke(tabs, "OnMouseDown", close);
			Assert.AreEqual(2, tabs.Tabs.Count, "a main tab of another title stays");
			Assert.AreSame(View, tabs.Tabs[0].Controls[0]);
		}

		[Test]
		public void ClearingTheToolsTakesTheirControlsOffTheToolbar()
		{
			// Taken before Clear, as its tool cannot be looked up afterwards.
			ZoomCombo combo = ToolControl<ZoomCombo>(IconId.Zoom);
			viewer.Toolbar.Tools.Clear();
			Pump();
			Assert.IsFalse(combo.Visible);
			Assert.IsFalse(viewer.Toolbar.Control.Controls.Contains(combo));
		}

		[Test]
		public void ThePrintButtonPrintsTheDocument()
		{
			// Without an installed printer the test is skipped as inconclusive.
			Assume.That(PrinterSettings.InstalledPrinters.Count > 0, "needs a printer (CUPS)");
			// Mono's print dialog puts a print controller of its own on the document, so the pages
			// are counted as the document prints them.
			int printed = 0;
			bool ended = false;
			doc.Printer.PrintPage += delegate { printed++; };
			doc.Printer.EndPrint += delegate { ended = true; };
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			// Every 200 ms the timer looks for a form titled "Print" and presses its OK button,
			// ignoring the access-key ampersand; it stops first so the button is pressed once.
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open.Text != "Print")
						continue;
					foreach (Control control in open.Controls)
					{
						if (control is System.Windows.Forms.Button && control.Text.Replace("&", "") == "OK")
						{
							timer.Stop();
							((System.Windows.Forms.Button)control).PerformClick();
							return;
						}
					}
				}
			};
			timer.Start();
			Click(IconId.Print);
			// Pumps up to 100 rounds, roughly ten seconds, until EndPrint fires.
			for (int i = 0; i < 100 && !ended; i++)
				Pump();
			timer.Dispose();
			Assert.IsTrue(ended);
			// At least one PrintPage per page of the five-page document.
			Assert.GreaterOrEqual(printed, doc.Pages.Count);
		}
	}
}
