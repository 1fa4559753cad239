/*
 * Flag values for PDF display options, one distinct bit each, so they can be combined.
 */
using System;

namespace DataDynamics.ActiveReports.Export.Pdf
{
	[Flags]
	public enum DisplayMode
	{
		None			= 0, //UseNone
		Outlines		= 1, //UseOutlines
		Thumbs			= 2, //UseThumbs
		FullScreen		= 4, //FullScreen
	}

}
