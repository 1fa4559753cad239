/*
 * Supplies designer category and description attributes whose text is looked up in a resource set
 * when it is shown, plus three event-argument types that each carry one table cell, row or column.
 * Each attribute class keeps its resource manager and base name in static fields. Any constructor
 * given a base name therefore changes that name for every instance of its class. The base name
 * must be set before the first lookup, because that lookup creates the manager from it.
 */
#pragma warning disable 1591

namespace Localization
{
    using System;

    internal class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
    {
        /// <summary>
        /// Shared by every category attribute, and created lazily by ResMgr from resourceBaseName
        /// in the executing assembly.
        /// </summary>
        internal static System.Resources.ResourceManager resourceManager;

        internal static string resourceBaseName;

        public LocalizedCategoryAttribute(string category) : base(category)
        {
        }

        /// <summary>
        /// The static base name is overwritten, so the last such constructor to run decides which
        /// resources all category attributes read.
        /// </summary>
        internal LocalizedCategoryAttribute(string resourceName, string resourceBaseName) : base(resourceName)
        {
            LocalizedCategoryAttribute.resourceBaseName = resourceBaseName;
        }

        internal static string ResourceBaseName
        {
            set
            {
                resourceBaseName = value;
            }
        }

        private static System.Resources.ResourceManager ResMgr
        {
            get
            {
                // Locking on the type makes the null check and the creation one step, so
                // concurrent first reads build a single manager.
                lock (typeof(LocalizedCategoryAttribute))
                {
                    // The manager is built only once, so a later change to resourceBaseName has no
                    // effect unless resourceManager is set back to null.
                    if (resourceManager == null)
                        resourceManager = new System.Resources.ResourceManager(resourceBaseName, System.Reflection.Assembly.GetExecutingAssembly());
                    return resourceManager;
                }
            }
            set
            {
                resourceManager = value;
            }
        }

        /// <summary>
        /// CategoryAttribute passes its category text here, so that text is the resource key.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return ResMgr.GetString(value);
        }
    }
}

namespace Localization
{
    using System;

    [AttributeUsage(AttributeTargets.All)]
    internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        /// <summary>
        /// Per-instance flag that limits the resource lookup to the first read of Description.
        /// </summary>
        bool replaced = false;

        private static System.Resources.ResourceManager _ResMgr;

        private static string _BaseName;

        internal LocalizedDescriptionAttribute(string resourceName) : base(resourceName)
        {
        }

        internal LocalizedDescriptionAttribute(string resourceName, string resourceBaseName) : base(resourceName)
        {
            _BaseName = resourceBaseName;
        }

        internal static string ResourceBaseName
        {
            set
            {
                _BaseName = value;
            }
        }

        public static System.Resources.ResourceManager DescriptionResourceManager
        {
            get
            {
                if (_ResMgr == null)
                {
                    // A null or empty base name gives no manager, and Description then returns the
                    // unlocalized text.
                    if (_BaseName == null)
                        return null;
                    else if (_BaseName.Length == 0)
                        return null;
                    _ResMgr = new System.Resources.ResourceManager(_BaseName, System.Reflection.Assembly.GetExecutingAssembly());
                }
                return _ResMgr;
            }
            set
            {
                _ResMgr = value;
            }
        }

        public override string Description
        {
            get
            {
                if (!replaced)
                {
                    try {
                        System.Resources.ResourceManager resMgr = DescriptionResourceManager;
                        if (resMgr == null)return base.Description;
                        lock (resMgr)
                        {
                            // Set before the lookup, so a lookup that throws is not retried and
                            // the text passed to the constructor stays in place.
                            replaced = true;
                            // base.Description still holds the constructor text here, which serves
                            // as the resource key.
                            DescriptionValue = DescriptionResourceManager.GetString(base.Description);
                        }
                    }
                    // Just go with what's there
                    catch (ArgumentNullException) {
                    }
                    catch (System.InvalidOperationException) {
                    }
                    catch (System.Resources.MissingManifestResourceException) {
                    }
                }
                // On any of the caught exceptions this returns the text set at construction.
                return DescriptionValue;
            }
        }
    }
}


namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// Carries the affected cell to event handlers; RowEventArgs and ColumnEventArgs do the same
    /// for a row or a column, and none of them can be changed after construction.
    /// </summary>
    internal class CellEventArgs : System.EventArgs
    {
        private ITableCell _cell;

        public CellEventArgs(ITableCell cell)
        {
            this._cell = cell;
        }

        public ITableCell Cell
        {
            get
            {
                return _cell;
            }
        }
        
    }

    internal class RowEventArgs : System.EventArgs
    {
        private Row _row;

        public RowEventArgs(Row row)
        {
            this._row = row;
        }

        public Row Row
        {
            get
            {
                return _row;
            }
        }
        
    }

    internal class ColumnEventArgs : System.EventArgs
    {
        private Column _column;

        public ColumnEventArgs(Column column)
        {
            this._column = column;
        }

        public Column Column
        {
            get
            {
                return _column;
            }
        }
        
    }
}
