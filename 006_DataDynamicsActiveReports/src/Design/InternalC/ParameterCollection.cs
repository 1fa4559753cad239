/*
 * Exposes a report's Parameters list as a non-generic IList, so that editing code can add, insert,
 * remove and clear parameters through it. Each of those edits is wrapped in a pair of
 * IComponentChangeService calls, OnComponentChanging before and OnComponentChanged after, so the
 * design host hears that the report's Parameters property changed. The ComponentChangeService
 * property looks up the service and the Parameters property descriptor on first use and caches
 * both. Read members such as Count, the indexer, IndexOf, Contains and enumeration pass straight
 * to report.Parameters and send no notifications.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DataDynamics.ActiveReports.Design.UI.Dialogs;
using DataDynamics.ActiveReports.Design.UI.RDL.Expressions;
using System.Collections;

namespace DataDynamics.ActiveReports.Design.InternalC
{
    public class ParameterCollection : IList
    {
        #region Fields
        private ActiveReport3 report;
        /// <summary>
        /// Set only inside the ComponentChangeService getter. Every editing method reads that
        /// getter before it sends a notification, so this field is filled before it is passed to
        /// the service.
        /// </summary>
        private PropertyDescriptor reportProperty;
        private System.ComponentModel.Design.IComponentChangeService componentChangeService;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor does not touch report.Site, so the wrapper can be built before the
        /// report is sited.
        /// </summary>
        public ParameterCollection(ActiveReport3 rpt)
        {
            this.report = rpt;
        }
        #endregion

        #region Intenal Methods

        /// <summary>
        /// Lazy lookup: the descriptor and the service are fetched together the first time.
        /// report.Site must be non-null by then, because it is dereferenced without a check. If
        /// GetService finds no service, the field stays null, the lookup repeats on every access,
        /// and edits go ahead without notifications.
        /// </summary>
        internal System.ComponentModel.Design.IComponentChangeService ComponentChangeService
        {
            get
            {
                if (this.componentChangeService == null)
                {
                    this.reportProperty =
                        TypeDescriptor.GetProperties(this.report)["Parameters"];
                    this.componentChangeService =
                        this.report.Site.GetService(
                        typeof(System.ComponentModel.Design.IComponentChangeService))
                        as System.ComponentModel.Design.IComponentChangeService;
                }
                return this.componentChangeService;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A typed overload of Remove(object) that follows the same notify, edit, notify order.
        /// </summary>
        public void Remove(DataDynamics.ActiveReports.Parameter parameter)
        {
            System.ComponentModel.Design.IComponentChangeService service =
                this.ComponentChangeService;
            if (service != null)
            {
                // Changing must come before the edit and Changed after it. Old and new values are
                // passed as null, so listeners learn only that the Parameters property changed,
                // not its contents.
                service.OnComponentChanging(this.report, this.reportProperty);
            }
            this.report.Parameters.Remove(parameter);
            if (service != null)
            {
                service.OnComponentChanged(this.report,
                    this.reportProperty, null, null);
            }
        }

        #endregion 

        #region ICollection Memebers
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }


        public int Count
        {
            get
            {
                return this.report.Parameters.Count;
            }
        }

        /// <summary>
        /// If Parameters does not implement ICollection, this returns without copying anything and
        /// without raising an error.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            ICollection iCollection = this.report.Parameters as ICollection;
            if (iCollection == null)
            {
                return;
            }
            iCollection.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.report.Parameters.GetEnumerator();
        }
        #endregion

        #region IList Members
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public object this[int index]
        {
            get
            {
                return this.report.Parameters[index] as object;
            }
            set
            {}

        }

        public void RemoveAt(int index)
        {
            System.ComponentModel.Design.IComponentChangeService service =
                this.ComponentChangeService;
            if (service != null)
            {
                service.OnComponentChanging(this.report, this.reportProperty);
            }
            this.report.Parameters.RemoveAt(index);
            if (service != null)
            {
                service.OnComponentChanged(this.report,
                    this.reportProperty, null, null);
            }
        }

        public void Insert(int index, object value)
        {
            System.ComponentModel.Design.IComponentChangeService service =
                this.ComponentChangeService;
            if (service != null)
            {
                service.OnComponentChanging(this.report, this.reportProperty);
            }
            // The "as" cast turns a value that is not a Parameter into null, and that null is
            // handed to Parameters.Insert.
            this.report.Parameters.Insert(index, value as DataDynamics.ActiveReports.Parameter);
            if (service != null)
            {
                service.OnComponentChanged(this.report,
                    this.reportProperty, null, null);
            }
        }

        public void Remove(object value)
        {
            System.ComponentModel.Design.IComponentChangeService service =
                this.ComponentChangeService;
            if (service != null)
            {
                service.OnComponentChanging(this.report, this.reportProperty);
            }
            this.report.Parameters.Remove(value as DataDynamics.ActiveReports.Parameter);
            if (service != null)
            {
                service.OnComponentChanged(this.report,
                    this.reportProperty, null, null);
            }
        }

        /// <summary>
        /// Relies on IndexOf returning -1 when the value is absent. A value that is not a Parameter
        /// is looked up as null.
        /// </summary>
        public bool Contains(object value)
        {
            return this.report.Parameters.IndexOf(value as DataDynamics.ActiveReports.Parameter) != -1;
        }

        /// <summary>
        /// A single Changing/Changed pair covers the whole clear, and it is sent even when the list
        /// is already empty.
        /// </summary>
        public void Clear()
        {
            System.ComponentModel.Design.IComponentChangeService service =
                this.ComponentChangeService;
            if (service != null)
            {
                service.OnComponentChanging(this.report, this.reportProperty);
            }
            this.report.Parameters.Clear();
            if (service != null)
            {
                service.OnComponentChanged(this.report,
                    this.reportProperty, null, null);
            }
        }

        public int IndexOf(object value)
        {
            int ind = this.report.Parameters.IndexOf(value as DataDynamics.ActiveReports.Parameter);
            return ind;
        }

        /// <summary>
        /// Returns whatever index Parameters.Add reports. The Changed notification is sent before
        /// that value is returned to the caller.
        /// </summary>
        public int Add(object value)
        {
            System.ComponentModel.Design.IComponentChangeService service =
                this.ComponentChangeService;
            if (service != null)
            {
                service.OnComponentChanging(this.report, this.reportProperty);
            }
            int val = this.report.Parameters.Add(value as DataDynamics.ActiveReports.Parameter);
            if (service != null)
            {
                service.OnComponentChanged(this.report,
                    this.reportProperty, null, null);
            }
            return val;
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
