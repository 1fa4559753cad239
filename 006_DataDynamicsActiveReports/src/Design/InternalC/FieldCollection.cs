/*
 * Presents a report's calculated fields as a non-generic IList, passing each call through to the
 * report's CalculatedFields collection. Every call that changes the collection is wrapped in
 * OnComponentChanging and OnComponentChanged notifications for the CalculatedFields property, so a
 * design host sees the edit. Reads such as Count, Contains and the indexer go straight to the
 * collection with no notification.
 */
namespace DataDynamics.ActiveReports.Design.InternalC
{
	using System;
	using System.Collections;
    using System.ComponentModel.Design;
    using System.ComponentModel;
	using System.Windows.Forms;

	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Design;

    public class FieldCollection : IList
	{
		private ActiveReport3 m_report;

        /// <summary>
        /// Looks up the change service from the report's site on first use and caches it with the
        /// matching property descriptor; while the site returns no service, the lookup repeats on
        /// each access and callers skip notification.
        /// </summary>
        internal IComponentChangeService ComponentChangeService
        {
            get
            {
                if (m_designer == null)
                {
                    m_pd = TypeDescriptor.GetProperties(m_report)["CalculatedFields"];
                    m_designer = m_report.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                }

                return m_designer;
            }
        }

        /// <summary>
        /// Descriptor of the report's CalculatedFields property, filled in together with the
        /// service getter, so read it only after that getter has run.
        /// </summary>
        PropertyDescriptor m_pd;
        IComponentChangeService m_designer;

		public FieldCollection(ActiveReport3 rpt)
		{
			m_report = rpt;
		}

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return m_report.CalculatedFields.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            ICollection coll = m_report.CalculatedFields;
            if (coll == null)
                return;

            coll.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_report.CalculatedFields.GetEnumerator();
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public object this[int index]
        {
            get { return m_report.CalculatedFields[index]; }
            set { }
        }

		public void RemoveAt(int index)
		{
            // Reading the service first also fills m_pd, which both notifications pass as the
            // changed member.
            IComponentChangeService svc = ComponentChangeService;
            if (svc != null) svc.OnComponentChanging(m_report, m_pd);
			m_report.CalculatedFields.RemoveAt(index);
            if (svc != null) svc.OnComponentChanged(m_report, m_pd, null, null);
		}

		public void Insert(int index, object value)
		{
            IComponentChangeService svc = ComponentChangeService;
            if (svc != null) svc.OnComponentChanging(m_report, m_pd);
			// A value that is not a Field reaches the underlying collection as null.
			m_report.CalculatedFields.Insert(index, value as Field);
            if (svc != null) svc.OnComponentChanged(m_report, m_pd, null, null);
		}

		public void Remove(object value)
		{
            IComponentChangeService svc = ComponentChangeService;
            if (svc != null) svc.OnComponentChanging(m_report, m_pd);
			m_report.CalculatedFields.Remove(value as Field);
            if (svc != null) svc.OnComponentChanged(m_report, m_pd, null, null);
		}

		public bool Contains(object value)
		{
			return m_report.CalculatedFields.Contains(value as Field);
		}

		public void Clear()
		{
            IComponentChangeService svc = ComponentChangeService;
            if (svc != null) svc.OnComponentChanging(m_report, m_pd);
			m_report.CalculatedFields.Clear();
            if (svc != null) svc.OnComponentChanged(m_report, m_pd, null, null);
		}

		public int IndexOf(object value)
		{
			// Unlike Contains, the value is passed through the IList interface without the Field
			// cast.
			return ((IList)m_report.CalculatedFields).IndexOf(value);
		}

		public int Add(object value)
		{
            IComponentChangeService svc = ComponentChangeService;
            if (svc != null) svc.OnComponentChanging(m_report, m_pd);
			int result = m_report.CalculatedFields.Add(value as Field);
            if (svc != null) svc.OnComponentChanged(m_report, m_pd, null, null);
            return result;
		}

		public bool IsFixedSize
		{
			get { return false; }
		}
	}
}
