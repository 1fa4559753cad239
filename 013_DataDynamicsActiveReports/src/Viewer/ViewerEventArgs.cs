/*
 * Event argument types for the viewer, covering a split distance, hyperlink clicks and zoom
 * changes. SplitEventArgs carries the screen-pixel distance measured by SplitterBar.
 * HyperLinkEventArgs lets a handler replace the link text or set its Handled and CreateNewTab
 * flags. ZoomChangedEventArgs reports the new zoom value.
 */
using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class SplitEventArgs : EventArgs
	{
		private int splitDistance;

		public SplitEventArgs(int splitDistance)
		{
			this.splitDistance = splitDistance;
		}

		/// <summary>
		/// The parameterless constructor leaves the distance at 0.
		/// </summary>
		public SplitEventArgs()
		{
		}

		public int SplitDistance
		{
			get { return splitDistance; }
		}
	}

	/// <summary>
	/// Specifies the provideds arguments for HyperLinkClick and HyperLinkMouseDown events.
	/// </summary>
	public class HyperLinkEventArgs : EventArgs
	{
		MouseButtons button;
		string hyperLink;
		/// <summary>
		/// Both flags start false and can be set by any handler.
		/// </summary>
		bool handled = false;
		bool createNewTab = false;

		public HyperLinkEventArgs(MouseButtons button, string hyperLink)
		{
			this.button = button;
			this.hyperLink = hyperLink;
		}
		public HyperLinkEventArgs(){}

        public MouseButtons Button
        {
            get { return button; }
        }

		public string HyperLink
        {
            get { return hyperLink; }
			set{hyperLink=  value;}
		}

		public bool Handled
		{
			get{return handled;}
			set{handled = value;}
		}

		public bool CreateNewTab
		{
			get{return createNewTab;}
			set{createNewTab = value;}
		}
	}

	/// <summary>
	/// Specifies the new value of a Zoom property after it has changed.
	/// </summary>
	public class ZoomChangedEventArgs : EventArgs
	{
		float zoom;

		public ZoomChangedEventArgs(float zoom)
		{
			this.zoom = zoom;
		}
		/// <summary>
		/// Without an argument the zoom defaults to 1.
		/// </summary>
		public ZoomChangedEventArgs()
		{
			zoom = 1;
		}

		public float Zoom
		{
			get{return zoom;}
		}
	}
}
