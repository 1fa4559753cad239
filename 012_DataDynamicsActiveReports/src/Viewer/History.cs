/*
 * Keeps a back/forward list of visited page numbers for the viewer and shows a chosen entry on
 * whichever page view is active. The file also holds two small viewer helpers. AddPage records a
 * page and drops any forward entries. MoveNext and MovePrev step the shared position and call
 * ShowPage, which drives either the normal page view or the continuous-scroll view, depending on
 * ViewType. The views are set through internal properties; until they are set, moves still change
 * the position but nothing is shown. PageViewAccessible exposes the page view's narrator text as
 * read-only text, and ViewerVScrollbars leaves Left and Right to default key handling.
 */
namespace DataDynamics.ActiveReports.Viewer
{
    /// <summary>
    /// The page navigation history of the viewer control.
    /// </summary>
    public sealed class History
    {
        private PageViewControl _pageView;
        /// <summary>
        /// Holds boxed int page numbers in visit order; _position indexes the current entry and
        /// stays 0 when the list is empty.
        /// </summary>
        private System.Collections.ArrayList _pages = new System.Collections.ArrayList();
        private int _position = 0;
        private ViewType _viewType = ViewType.Normal;
        private ContinuousScrollReportViewControl _continuousView = null;

        internal PageViewControl PageView { set => _pageView = value; }

        internal ContinuousScrollReportViewControl ContinuousView { set => _continuousView = value; }

        internal ViewType ViewType
        {
            get => _viewType;
            set => _viewType = value;
        }

        public int Count => _pages.Count;

        public int Position => _position;

        public void Clear()
        {
            _pages.Clear();
            _position = 0;
        }

        /// <summary>
        /// Re-adding the current page is ignored. Otherwise the entries after the current one are
        /// discarded: with [3, 5, 8] at position 1, AddPage(9) gives [3, 5, 9] at position 2.
        /// </summary>
        internal void AddPage(int pageNumber)
        {
            int count = _pages.Count;
            if (count > 0 && (int)_pages[_position] == pageNumber)
                return;
            if (_position + 1 < count)
                _pages.RemoveRange(_position + 1, count - (_position + 1));
            _pages.Add(pageNumber);
            _position = _pages.Count - 1;
        }

        public int MoveNext()
        {
            int count = _pages.Count;
            // Returns -1 without moving when the list is empty or the last entry is current;
            // otherwise returns the page it moved to.
            if (count == 0 || _position >= count - 1)
                return -1;
            _position++;
            int pageNumber = (int)_pages[_position];
            ShowPage(pageNumber);
            return pageNumber;
        }

        public int MovePrev()
        {
            // Position 0 means the oldest entry or an empty list, so there is nothing to go back
            // to.
            if (_position <= 0)
                return -1;
            _position--;
            int pageNumber = (int)_pages[_position];
            ShowPage(pageNumber);
            return pageNumber;
        }

        private void ShowPage(int pageNumber)
        {
            if (_viewType == ViewType.Normal)
            {
                if (_pageView == null)
                    return;
                _pageView.CurrentPage = pageNumber;
                // Unless the view keeps its scroll, the parent panel is scrolled back to top-left
                // so the new page starts at its origin.
                if (!_pageView.PreserveScroll)
                {
                    PageViewPanel panel = (PageViewPanel)_pageView.Parent;
                    panel.VerticalScrollBar.Value = 0;
                    panel.HorizontalScrollBar.Value = 0;
                }
            }
            else if (_continuousView != null)
            {
                _continuousView.CurrentPage = pageNumber;
                _continuousView.ScrollToCurrentPage();
            }
        }
    }

    internal class PageChangedEventArgs : System.EventArgs
    {
        private DataDynamics.ActiveReports.Document.Page _page;

        public PageChangedEventArgs() { }

        public PageChangedEventArgs(DataDynamics.ActiveReports.Document.Page page)
        {
            _page = page;
        }

        public DataDynamics.ActiveReports.Document.Page Page => _page;
    }

    /// <summary>
    /// Provides accessibility information to the page view control
    /// </summary>
    public class PageViewAccessible : System.Windows.Forms.Control.ControlAccessibleObject
    {
        public PageViewAccessible(System.Windows.Forms.Control ownerControl) : base(ownerControl) { }

        public override System.Windows.Forms.AccessibleRole Role => System.Windows.Forms.AccessibleRole.Text;

        public override System.Windows.Forms.AccessibleStates State => base.State | System.Windows.Forms.AccessibleStates.ReadOnly;

        public override string Name
        {
            get => "ActiveReport's Viewer Content";
            set { }
        }

        public override string Description => "ActiveReport's Viewer Content";

        public override string Value
        {
            get
            {
                PageViewControl view = Owner as PageViewControl;
                if (view.Content == null)
                    return string.Empty;
                return view.Content.NarratorText;
            }
        }
    }

    internal class ViewerVScrollbars : System.Windows.Forms.VScrollBar
    {
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            // Left and Right are not claimed as input keys by this scroll bar, so they go through
            // normal key preprocessing instead of being handled by it.
            return (keyData) switch
            {
                System.Windows.Forms.Keys.Right => false,
                System.Windows.Forms.Keys.Left => false,
                _ => base.IsInputKey(keyData),
            };
        }
    }
}
