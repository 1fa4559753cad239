/*
 * Builds the viewer's toolbar from an image list, buttons and separators made by small factory
 * helpers, and two placeholders that host a zoom combo and a page-number box. Views call
 * UpdateForPageChange and UpdateZooms after each page, history or zoom change, and Enable switches
 * tools on or off by id. The remaining methods reach the table of contents through the parent
 * Viewer to refresh thumbnails and bookmarks as a report renders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Toolbar;
using Button = DataDynamics.ActiveReports.Toolbar.Button;
using Art = DataDynamics.ActiveReports.Viewer.Images;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// The viewer's toolbar with its standard tools; the report view keeps their state in step
	/// with the shown page and zoom.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class ViewerToolbar : DataDynamics.ActiveReports.Toolbar.Toolbar
	{
		/// <summary>
		/// These two controls are shown through the Zoom and CurrentPageNumber placeholders once
		/// the tools have been added.
		/// </summary>
		private PageNumber pageNumber = new PageNumber();
		private ZoomCombo zoomCombo = new ZoomCombo();

		public ViewerToolbar()
		{
			Images = new ImageList();
			Images.ColorDepth = ColorDepth.Depth32Bit;
			Images.ImageSize = new Size(16, 16);
			// Images are added in the order of the image indices the buttons below pass, 0 through
			// 13. Changing this order changes which icon each button shows.
			foreach (System.Drawing.Image image in new System.Drawing.Image[] { Art.TableOfContents, Art.Print, Art.Copy, Art.Find,
				Art.SinglePageView, Art.MultiPageView, Art.ContinuousScrollView, Art.ZoomOut,
				Art.ZoomIn, Art.PreviousPage, Art.NextPage, Art.Back, Art.Forward, Art.Annotations })
				Images.Images.Add(image);

			zoomCombo.Size = new Size(90, 21);
			// The combo loads its list of zoom values and starts at 100 percent. The page box
			// starts at page -1 of 0 pages.
			zoomCombo.m_UpdateZoomValues();
			zoomCombo.SetText(1f);
			pageNumber.Size = new Size(60, 21);
			pageNumber.SetPage(-1, 0, true);

			Tools.AddRange(new Tool[] {
				NewButton(new CheckButton(), IconId.ShowToc, 0, "Contents", "TableOfContentTooltip", "Table Of Contents"),
				NewSeparator(0),
				NewButton(new Button(), IconId.Print, 1, "&Print...", "PrintTooltip", "Print"),
				NewSeparator(3),
				NewButton(new Button(), IconId.Copy, 2, "Copy", "CopyTooltip", "Copy"),
				NewSeparator(5),
				NewButton(new Button(), IconId.Find, 3, "Find", "FindTooltip", "Find"),
				NewSeparator(7),
				NewButton(new Button(), IconId.SinglePage, 4, "Single Page", "SinglePageTooltip", "Single Page View"),
				NewButton(new FlatToolButton() { Popup = new MultiPagePopup() }, IconId.MultiplePage, 5, "Multiple Pages", "MultiplePageTooltip", "Multiple Page View"),
				NewButton(new Button(), IconId.ContinuousScroll, 6, "Continuous", "ContinuousScrollTooltip", "Continuous Scroll"),
				NewSeparator(10),
				NewButton(new Button(), IconId.ZoomOut, 7, "Zoom Out", "ZoomOutTooltip", "Zoom Out"),
				NewButton(new Button(), IconId.ZoomIn, 8, "Zoom In", "ZoomInTooltip", "Zoom In"),
				NewPlaceHolder(IconId.Zoom, "ZoomComboTooltip", "Zoom Combo"),
				NewSeparator(14),
				NewButton(new Button(), IconId.GotoPrevPage, 9, "Previous", "PrevPageTooltip", "Previous Page"),
				NewButton(new Button(), IconId.GotoNextPage, 10, "Next", "NextPageTooltip", "Next Page"),
				NewPlaceHolder(IconId.CurrentPageNumber, "CurrentPageNumberTooltip", "Current page number"),
				NewSeparator(18),
				NewButton(new Button(), IconId.ViewBackward, 11, "&Backward", "BackwardTooltip", "Backward"),
				NewButton(new Button(), IconId.ViewForward, 12, "&Forward", "ForwardTooltip", "Forward"),
				NewSeparator(21),
				NewButton(new FlatToolButton() { Popup = new AnnotationsToolboxService() }, IconId.Annotations, 13, "Annotations", "AnnotationsTooltip", "Annotations")
			});
			((PlaceHolder)Tools.ToolById((int)IconId.Zoom)).Control = zoomCombo;
			((PlaceHolder)Tools.ToolById((int)IconId.CurrentPageNumber)).Control = pageNumber;
		}

		private static Tool NewButton(Button button, IconId id, int image, string caption, string tipName, string tip)
		{
			button.Id = (int)id;
			button.ImageIndex = image;
			button.ButtonStyle = ButtonStyle.Text;
			// The caption's resource key is built from the tooltip key, so "PrintTooltip" looks up
			// "PrintCaption", and the built-in caption is passed along with it.
			button.Caption = ViewerResources.GetString(tipName.Replace("Tooltip", "Caption"), caption);
			button.ToolTip = ViewerResources.GetString(tipName, tip);
			return button;
		}

		private static Tool NewSeparator(int id)
		{
			Separator separator = new Separator();
			separator.Id = id;
			return separator;
		}

		private static Tool NewPlaceHolder(IconId id, string tipName, string tip)
		{
			PlaceHolder holder = new PlaceHolder();
			holder.Id = (int)id;
			holder.ToolTip = ViewerResources.GetString(tipName, tip);
			return holder;
		}

		private void Enable(IconId id, bool enabled)
		{
			Tool tool = Tools.ToolById((int)id);
			// Tools not found by id are skipped, and Enabled is assigned only when its value
			// changes.
			if (tool != null && tool.Enabled != enabled)
				tool.Enabled = enabled;
		}

		/// <summary>
		/// Shows the page, page count and zoom, and enables the tools that can act on them.
		/// </summary>
		internal void UpdateForPageChange(int page, int pageCount, int historyPosition, int historyCount, float zoom, ScrollState zoomMode, bool completed, ViewerMode mode)
		{
			pageNumber.SetPage(page, pageCount, completed);
			// On page 1 of 5, Previous is off and Next is on. At history position 2 of 3 entries,
			// Forward is off. Print needs pages and a completed document, while Copy needs only
			// pages.
			Enable(IconId.GotoPrevPage, page > 1);
			Enable(IconId.GotoNextPage, page < pageCount);
			Enable(IconId.ViewBackward, historyPosition > 0);
			Enable(IconId.ViewForward, historyPosition < historyCount - 1);
			Enable(IconId.Print, pageCount > 0 && completed);
			Enable(IconId.Copy, pageCount > 0);
			UpdateZooms(zoom, zoomMode, mode);
		}

		internal void UpdateZooms(float zoom, ScrollState zoomMode, ViewerMode mode)
		{
			// Fit modes show their ZoomValues entry instead of the computed factor.
			zoomCombo.SetText(zoomMode == ScrollState.PageWidth ? (float)ZoomValues.PageWidth : zoomMode == ScrollState.WholePage ? (float)ZoomValues.FullPage : zoom);
			// The zoom buttons work only in single-page mode. In a fit mode both stay on; with a
			// custom zoom, Zoom Out turns off at 0.1 and Zoom In at 8.
			Enable(IconId.ZoomOut, mode == ViewerMode.SinglePage && (zoomMode != ScrollState.Custom || zoom > 0.1f));
			Enable(IconId.ZoomIn, mode == ViewerMode.SinglePage && (zoomMode != ScrollState.Custom || zoom < 8f));
		}

		private TableOfContents Contents
		{
			get
			{
				// Null when the toolbar's parent is not a Viewer, in which case the methods below
				// do nothing.
				Viewer viewer = Parent as Viewer;
				return viewer == null ? null : viewer.TableOfContents.Control;
			}
		}

		/// <summary>
		/// Repaints the toolbar when the report starts to render.
		/// </summary>
		internal void UpdateViewDelegate()
		{
			Invalidate();
		}

		/// <summary>
		/// Lays out the thumbnails again while pages arrive.
		/// </summary>
		internal void RefreshThumbnailDelegate()
		{
			if (Contents != null)
				Contents.RefreshThumbnailLayout();
		}

		/// <summary>
		/// Shows the finished document's thumbnails and bookmarks.
		/// </summary>
		internal void UpdateThumbnailDelegate()
		{
			if (Contents != null)
			{
				Contents.RefreshThumbnailLayout();
				Contents.ReloadBookmarks();
			}
		}
	}
}
