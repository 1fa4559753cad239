using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
    /// <summary>
    /// Provides data for the HyperLinkClick event.
    /// </summary>
    public class HyperLinkEventArgs : System.EventArgs
    {
        private MouseButtons _button;
        private string _hyperLink;
        /// <summary>
        /// Starts false, so the standard hyperlink handling runs unless a handler sets it.
        /// </summary>
        private bool _handled = false;

        /// <summary>
        /// Initialization an HyperLinkEvenArgs.
        /// </summary>
        public HyperLinkEventArgs(MouseButtons button, string hyperLink)
        {
            _button = button;
            _hyperLink = hyperLink;
        }

        /// <summary>
        /// Leaves Button at its default and HyperLink null.
        /// </summary>
        public HyperLinkEventArgs() { }

        /// <summary>
        /// Gets the MouseButtons associated with the event.
        /// </summary>
        public MouseButtons Button => _button;

        /// <summary>
        /// Gets or sets the hyperlink target.
        /// </summary>
        public string HyperLink
        {
            get => _hyperLink;
            set => _hyperLink = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether processing of
        /// the standard hyperlink interaction has been handled.
        /// </summary>
        /// <remarks>
        /// If you set Handled to true, the standard processing of hyperlink
        /// interaction will not be executed.
        /// </remarks>
        public bool Handled
        {
            get => _handled;
            set => _handled = value;
        }
    }

    /// <summary>
    /// Provides data for the ZoomChanged event.
    /// </summary>
    public class ZoomChangedEventArgs : System.EventArgs
    {
        private float _zoom;

        /// <summary>
        /// Zoom is a factor, where 1.0 is actual size.
        /// </summary>
        public ZoomChangedEventArgs(float zoom) => _zoom = zoom;

        /// <summary>
        /// With no value given the zoom is reported as 1.0.
        /// </summary>
        public ZoomChangedEventArgs() => _zoom = 1.0f;

        /// <summary>
        /// Gets the current zoom level of the report
        /// </summary>
        public float Zoom => _zoom;
    }
}
