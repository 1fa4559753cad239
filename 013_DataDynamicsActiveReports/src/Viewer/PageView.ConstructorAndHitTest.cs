using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer
{
	internal partial class PageView
	{
		/// <summary>
		/// A page view at 100 %, a 3 by 2 grid for multiple pages, no drag under way, and a context
		/// menu for the selected annotations; annotations can be dropped on it.
		/// </summary>
		public PageView()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			this.components = new Container();
			this.zoom = 1f;
			this.zoomMode = ScrollState.Custom;
			this.columnCount = 3;
			this.rowCount = 2;
			this.dragStart = new Point(-1, -1);
			this.contextMenu = new ContextMenu(new MenuItem[] {
				new MenuItem(Localization.LocalizedStrings.GetStringOrDefault("AnnotationProperties", "&Properties..."), OnPropertiesClick),
				new MenuItem(Localization.LocalizedStrings.GetStringOrDefault("AnnotationDelete", "&Delete"), OnDeleteClick) });
			this.AllowDrop = true;
		}

		/// <summary>
		/// Makes the annotation a toolbox item stands for. ToolboxItem.CreateComponents needs a
		/// designer host under Mono, which the viewer has not.
		/// </summary>
		private static IComponent[] CreateComponents(System.Drawing.Design.ToolboxItem item)
		{
			return new IComponent[] { (IComponent)System.Activator.CreateInstance(typeof(PageView).Assembly.GetType(item.TypeName)) };
		}

		/// <summary>
		/// Finds the page under a point of the view. sizeOrigin less sizeOutput is where that page's
		/// top left lies in the view, sizeOutput being the scroll position. Returns the page's index
		/// in the document, or -1 when the point is on no page.
		/// </summary>
		internal int HitTestPage(Point pt, out SizeF sizeOrigin, out SizeF sizeOutput, out bool pageHit)
		{
			sizeOrigin = sizeOutput = SizeF.Empty;
			pageHit = false;
			if (this.pages == null)
				return -1;
			if (!this.multiPage)
			{
				if (this.pages[0] == null)
					return -1;
				PageViewerHost host = (PageViewerHost)this.Parent;
				RectangleF rect = this.GetScaledPageBounds(this.pages[0].Size);
				sizeOutput = new SizeF(host.HorizontalScrollBar.Value, host.VerticalScrollBar.Value);
				sizeOrigin = new SizeF(this.GetPageLeftOffset(rect.Width) + this.DisplayRectangle.Left, VerticalMargin + this.ClientRectangle.Top);
				rect.Offset(sizeOrigin.Width - sizeOutput.Width, sizeOrigin.Height - sizeOutput.Height);
				pageHit = rect.Contains(pt);
				return pageHit ? this.pageIndex : -1;
			}
			for (int i = 0; i <= this.lastCachedPage - this.firstCachedPage && i < this.pages.Length; i++)
			{
				if (this.pages[i] == null)
					continue;
				int row = i / this.columnCount, col = i % this.columnCount;
				RectangleF rect = new RectangleF(this.gridLeft + col * (this.slotWidth + PageSpacing), VerticalMargin + row * (this.slotHeight + PageSpacing),
					UnitConverter.ScaleHorizontal(this.pages[i].Width * this.zoom), UnitConverter.ScaleVertical(this.pages[i].Height * this.zoom));
				if (rect.Contains(pt))
				{
					sizeOrigin = new SizeF(rect.X, rect.Y);
					pageHit = true;
					return this.firstCachedPage + i;
				}
			}
			return -1;
		}
	}
}
