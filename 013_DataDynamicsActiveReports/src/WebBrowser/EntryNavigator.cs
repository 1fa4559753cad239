/*
 * Lists, counts and jumps between the browser's history entries through an ITravelLog service.
 * EntryNavigator fetches that service from the browser control for every call, and WebEntry wraps
 * each returned IPageInfo so it can be handed back to NavigateTo later.
 */
using System;
using System.Collections;

namespace DataDynamics.ActiveReports.WebBrowser
{
    internal struct WebEntry
    {
        private string title;
        private string url;
        private IPageInfo entry;

        public string Title
        {
            get
            {
                // Asks the wrapped entry again on each read, so the value reflects the entry's
                // current title rather than the one captured at construction.
                entry.GetTitle(out title);
                return title;
            }
        }

        public string Url
        {
            get
            {
                entry.GetURL(out url);
                return url;
            }
        }

        internal IPageInfo Entry
        {
            get
            {
                return entry;
            }
        }

        internal WebEntry(IPageInfo entry)
        {
            entry.GetTitle(out title);
            entry.GetURL(out url);
            this.entry = entry;
        }
    }

    internal class EntryNavigator
    {
        private InternetExplorerBrowser browser;
        private Guid serviceId;

        public int GetEntryCount(ContextFlags flag)
        {
            int count = 0;
            GetEntryManager().GetCount(flag, out count);
            return count;
        }

        public void NavigateTo(WebEntry entry)
        {
            GetEntryManager().TravelTo(entry.Entry);
        }

        /// <summary>
        /// Returns an empty list without enumerating when the count for the flag is zero.
        /// </summary>
        public ArrayList GetEntries(ContextFlags flag)
        {
            ArrayList entries = new ArrayList();
            if (GetEntryCount(flag) == 0)
            {
                return entries;
            }
            try
            {
                ITravelLogEnumerator enumerator = null;
                GetEntryManager().EnumEntries(flag, out enumerator);
                int fetched = 0;
                IPageInfo entry = null;
                // Pulls one entry per call and stops when Next returns anything other than zero;
                // entries are added only when one was actually fetched.
                while (enumerator.Next(1, out entry, out fetched) == 0)
                {
                    if (fetched > 0 && entry != null)
                    {
                        entries.Add(new WebEntry(entry));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entries;
        }

        /// <summary>
        /// Casts the browser's control to the service provider and asks for the travel log, using
        /// serviceId as both the service and the interface identifier.
        /// </summary>
        protected ITravelLog GetEntryManager()
        {
            object service = null;
            IServiceQueryProvider provider = (IServiceQueryProvider)browser.GetOcx();
            provider.QueryService(ref serviceId, ref serviceId, ref service);
            return (ITravelLog)service;
        }
    }
}
