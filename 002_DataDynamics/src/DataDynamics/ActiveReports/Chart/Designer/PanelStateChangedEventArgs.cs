using System;
namespace DataDynamics.ActiveReports.Chart.Designer
{
    /// <summary>
    /// Args for 'PanelStateChanged' event.
    /// </summary>
	internal class PanelStateChangedEventArgs : System.EventArgs
	{
		private YaPanel _sender;

        /// <summary>
        /// Initializes new instance of PanelStateChangedEventArgs class.
        /// </summary>
        /// <param name="sender">Sender panel.</param>
        public PanelStateChangedEventArgs(YaPanel sender)
        {
            // No state is stored. State always reads the panel's current value at the moment it is
            // accessed.
            _sender = sender;
        }

        /// <summary>
        /// Gets a sender panel.
        /// </summary>
        public YaPanel Panel
        {
            get
            {
                return _sender;
            }
        }

        /// <summary>
        /// Gets a new panel's state.
        /// </summary>
        public DesignerPage State
        {
            // This reflects the panel's state when read, which matches the new state only during
            // the event.
            get { return this._sender.State; }
        }
	}
}
