/*
 * Event data carrying a single page number, fixed at construction and exposed read-only through
 * CurrentPage.
 */
using System;

namespace DataDynamics.ActiveReports.Document
{
    class CurrentPageEventArgs : EventArgs
    {
        private int currentPage;

        public int CurrentPage
        {
            get { return currentPage; }
        }

        public CurrentPageEventArgs(int currentPage)
        {
            this.currentPage = currentPage;
        }
    }
}
