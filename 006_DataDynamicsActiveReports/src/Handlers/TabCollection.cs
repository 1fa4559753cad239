/*
 * An ordered list of docking tabs kept in the base class's inner list, with lookups by object
 * identity, by index and by title. Title lookups scan the list in order and use ordinal string
 * equality, so the first tab with a matching title wins. Clones are shallow: the copy holds the
 * same Tab objects.
 */
namespace Handlers {
    internal class TabCollection : TabListBase {
        internal DataDynamics.ActiveReports.Tabs.Docking.Tab AddTab(DataDynamics.ActiveReports.Tabs.Docking.Tab value) {
            base.List.Add(value);
            return value;
        }
        internal void AddTabs(DataDynamics.ActiveReports.Tabs.Docking.Tab[] values) {
            foreach (DataDynamics.ActiveReports.Tabs.Docking.Tab tab in values) {
                AddTab(tab);
            }
        }
        /// <summary>
        /// Returns true on the first tab of the argument already held here; an empty argument gives
        /// false.
        /// </summary>
        internal bool ContainsAnyTab(TabCollection values) {
            foreach (DataDynamics.ActiveReports.Tabs.Docking.Tab tab in values) {
                if (ContainsTab(tab)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks each name against the tab titles, stopping at the first match; an empty argument
        /// gives false.
        /// </summary>
        internal bool ContainsAnyName(NameCollection values) {
            foreach (string name in values) {
                if (ContainsName(name)) {
                    return true;
                }
            }
            return false;
        }
        internal bool ContainsTab(DataDynamics.ActiveReports.Tabs.Docking.Tab value) {
            return base.List.Contains(value);
        }
        internal bool ContainsName(string value) {
            foreach (DataDynamics.ActiveReports.Tabs.Docking.Tab tab in base.List) {
                // Calls Equals on each tab's title, so every tab is assumed to have a non-null
                // title.
                if (tab.Title.Equals(value)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The new collection holds the same Tab references in the same order; changing a tab
        /// through either collection shows in both.
        /// </summary>
        internal TabCollection CloneTabs() {
            TabCollection copy = new TabCollection();
            foreach (DataDynamics.ActiveReports.Tabs.Docking.Tab tab in base.List) {
                copy.AddTab(tab);
            }
            return copy;
        }
        /// <summary>
        /// Returns -1 when the tab is not in the list.
        /// </summary>
        internal int IndexOfTab(DataDynamics.ActiveReports.Tabs.Docking.Tab value) {
            return base.List.IndexOf(value);
        }
        internal void InsertTab(int index, DataDynamics.ActiveReports.Tabs.Docking.Tab value) {
            base.List.Insert(index, value);
        }
        internal void RemoveTab(DataDynamics.ActiveReports.Tabs.Docking.Tab value) {
            base.List.Remove(value);
        }
        /// <summary>
        /// Returns the first tab whose title matches, or null when none does.
        /// </summary>
        internal DataDynamics.ActiveReports.Tabs.Docking.Tab this[string title] {
            get {
                foreach (DataDynamics.ActiveReports.Tabs.Docking.Tab tab in base.List) {
                    if (tab.Title == title) {
                        return tab;
                    }
                }
                return null;
            }
        }
        internal DataDynamics.ActiveReports.Tabs.Docking.Tab this[int index] {
            get {
                // Gives null if the entry at that index is not a Tab.
                return base.List[index] as DataDynamics.ActiveReports.Tabs.Docking.Tab;
            }
        }
        public TabCollection() {
        }
    }
}
