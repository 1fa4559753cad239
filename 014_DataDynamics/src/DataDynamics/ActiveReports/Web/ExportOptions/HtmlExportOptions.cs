/*
 * Gives the WebViewer's designer an expandable, serializable group of HTML export settings.
 * Nothing is stored here except the wrapped exporter, so each setting lives only in the HtmlExport
 * this object currently holds.
 */
using System;
using System.ComponentModel;
using DataDynamics.ActiveReports.Export.Html;

namespace DataDynamics.ActiveReports.Web.ExportOptions
{
	/// <summary>
	/// The WebViewer's HTML export settings. Like PdfExportOptions, every property reads and writes
	/// straight through to one HtmlExport instance, which ExportObject hands to the report queue.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExportOptionsTypeConverter))]
	public class HtmlExportOptions
	{
		/// <summary>
		/// Replacing this through ExportObject drops every setting made earlier, since the
		/// properties below keep no copy of their own.
		/// </summary>
		private HtmlExport _htmlExport = new HtmlExport();

		/// <summary>
		/// Internal, so only code in this assembly can create the options object.
		/// </summary>
		internal HtmlExportOptions()
		{
		}

		/// <summary>
		/// Hidden from the grid and from designer serialization, so only the wrapping properties
		/// below are written out.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal HtmlExport ExportObject
		{
			get { return _htmlExport; }
			set { _htmlExport = value; }
		}

		/// <summary>
		/// NotifyParentProperty marks the owning property as changed when this one changes. A value
		/// equal to DefaultValue is not serialized by the designer, and the same holds for each
		/// property below.
		/// </summary>
		[NotifyParentProperty(true)][DefaultValue(BookmarkStyle.Html)]
		public BookmarkStyle BookmarkStyle
		{
			get { return _htmlExport.BookmarkStyle; }
			set { _htmlExport.BookmarkStyle = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(HtmlCharacterSet.UnicodeUtf8)]
		public HtmlCharacterSet CharacterSet
		{
			get { return _htmlExport.CharacterSet; }
			set { _htmlExport.CharacterSet = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool CreateFramesetPage
		{
			get { return _htmlExport.CreateFramesetPage; }
			set { _htmlExport.CreateFramesetPage = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(true)]
		public bool IncludeHtmlHeader
		{
			get { return _htmlExport.IncludeHtmlHeader; }
			set { _htmlExport.IncludeHtmlHeader = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool IncludePageMargins
		{
			get { return _htmlExport.IncludePageMargins; }
			set { _htmlExport.IncludePageMargins = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool MultiPage
		{
			get { return _htmlExport.MultiPage; }
			set { _htmlExport.MultiPage = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(HtmlOutputType.DynamicHtml)]
		public HtmlOutputType OutputType
		{
			get { return _htmlExport.OutputType; }
			set { _htmlExport.OutputType = value; }
		}

		[NotifyParentProperty(true)][DefaultValue(false)]
		public bool RemoveVerticalSpace
		{
			get { return _htmlExport.RemoveVerticalSpace; }
			set { _htmlExport.RemoveVerticalSpace = value; }
		}

		[NotifyParentProperty(true)][DefaultValue("ActiveReports Document")]
		public string Title
		{
			get { return _htmlExport.Title; }
			set { _htmlExport.Title = value; }
		}
	}
}
