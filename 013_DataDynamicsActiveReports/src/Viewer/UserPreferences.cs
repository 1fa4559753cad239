/*
 * Holds the hyperlink colors, the underline flag and the search-result colors with their starting
 * values, and reports every change through PropertyChanged.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Colors the viewer uses for hyperlinks and for text found by a search.
	/// </summary>
	internal class UserPreferences
	{
		private Color hyperLinkForeColor = Color.Blue;
		private Color hyperLinkBackColor = Color.Transparent;
		private bool hyperLinkUnderline = true;
		private Color searchResultsForeColor = SystemColors.HighlightText;
		private Color searchResultsBackColor = SystemColors.Highlight;

		public event PropertyChangedEventHandler PropertyChanged;

		public Color HyperLinkForeColor
		{
			get { return hyperLinkForeColor; }
			// Each setter stores the value and raises PropertyChanged with its own property name,
			// even when the new value equals the old one.
			set { hyperLinkForeColor = value; OnChanged("HyperLinkForeColor"); }
		}

		public Color HyperLinkBackColor
		{
			get { return hyperLinkBackColor; }
			set { hyperLinkBackColor = value; OnChanged("HyperLinkBackColor"); }
		}

		public bool HyperLinkUnderline
		{
			get { return hyperLinkUnderline; }
			set { hyperLinkUnderline = value; OnChanged("HyperLinkUnderline"); }
		}

		public Color SearchResultsForeColor
		{
			get { return searchResultsForeColor; }
			set { searchResultsForeColor = value; OnChanged("SearchResultsForeColor"); }
		}

		public Color SearchResultsBackColor
		{
			get { return searchResultsBackColor; }
			set { searchResultsBackColor = value; OnChanged("SearchResultsBackColor"); }
		}

		private void OnChanged(string name)
		{
			// The null check skips raising the event when nobody has subscribed.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
