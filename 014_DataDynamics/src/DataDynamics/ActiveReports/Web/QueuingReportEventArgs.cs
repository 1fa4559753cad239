using System;

namespace DataDynamics.ActiveReports.Web
{
    /// <summary>
    /// Contains information about report queuing event.
    /// </summary>
    public sealed class QueuingReportEventArgs : EventArgs
    {
        private ActiveReport3 _value;
        private bool _changed;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public QueuingReportEventArgs(ActiveReport3 report)
        {
            _value = report;
            _changed = false;
        }

        /// <summary>
        /// Report being loaded.
        /// </summary>
        public ActiveReport3 Report
        {
            get { return _value; }
            // Any assignment marks the report as changed, even assigning the same instance or
            // null; no comparison with the previous value is made.
            set
            {
                _value = value;
                _changed = true;
            }
        }

        /// <summary>
        /// True only after a handler has used the Report setter.
        /// </summary>
        internal bool ReportChanged
        {
            get { return _changed; }
        }
    }
}
