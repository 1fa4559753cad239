/*
 * Carries the shared state for writing one report page as HTML: the writer, outputter, image
 * cache, current page, layout flags and a stack of nested page cells. Callers push a cell when
 * entering it and pop it on leaving, so pushes and pops must pair up. AccumulatedOffset adds up
 * the bounds locations of every cell on the stack.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web.UI;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export;
using DataDynamics.ActiveReports.Export.Html;
using DataDynamics.ActiveReports.Document;
using Page = DataDynamics.ActiveReports.Document.Page;

namespace DataDynamics.ActiveReports.Export.Html
{
    internal class HtmlRenderContext
    {
        public HtmlRenderContext(HtmlTextWriter htmlWriter, IOutputHtml htmlOutputter, ImageCache imageCache, Page currentPage, bool includePageMargins, bool removeVerticalSpace)
        {
            HtmlWriter = htmlWriter;
            HtmlOutputter = htmlOutputter;
            Images = imageCache;
            IncludePageMargins = includePageMargins;
            CurrentPage = currentPage;
            RemoveVerticalSpace = removeVerticalSpace;
            // Starts empty, so HasCells is false and AccumulatedOffset is zero until a cell is
            // pushed.
            cellStack = new Stack();
        }

        /// <summary>
        /// The HTML outputter.
        /// </summary>
        public IOutputHtml HtmlOutputter;
        /// <summary>
        /// The image cache.
        /// </summary>
        public ImageCache Images;
        /// <summary>
        /// The HtmlTextWriter.
        /// </summary>
        public HtmlTextWriter HtmlWriter;
        /// <summary>
		/// Current page if one is set.
		/// </summary>
		public Page CurrentPage;
        public bool IncludePageMargins;
        public bool RemoveVerticalSpace;
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public HtmlRendering.PageItemRenderer RenderOptions;
        private Stack cellStack;

        public bool HasCells
        {
            get
            {
                return cellStack.Count > 0;
            }
        }

        public void PushCell(PageCell cell)
        {
            // Rejecting null here keeps AccumulatedOffset from reading Bounds on a null cell.
            if (cell == null)
                throw new ArgumentNullException("cell");
            cellStack.Push(cell);
        }

        public void PopCell()
        {
            // Stack.Pop throws InvalidOperationException when no cell has been pushed.
            cellStack.Pop();
        }

        public PointF AccumulatedOffset
        {
            get
            {
                if (cellStack.Count < 1)
                    return PointF.Empty;

                PageCell[] cells = new PageCell[cellStack.Count];
                cellStack.CopyTo(cells, 0);
                float x = 0;
                float y = 0;
                // CopyTo puts the top of the stack at index 0, so this loop walks from the
                // outermost cell to the innermost; an outer cell at (10,20) plus an inner one at
                // (5,5) gives (15,25).
                for (int i = cells.Length - 1; i > -1; i--)
                {
                    PageCell cell = cells[i];
                    RectangleF bnds = cell.Bounds;
                    x += bnds.Location.X;
                    y += bnds.Location.Y;
                }
                return new PointF(x, y);
            }
        }
    }
}
