using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Security.Permissions;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

using DataDynamics.ActiveReports.Export.Html;
using App.Drawing;

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// <para> Throws when errors occur in HTML exporting.</para>
	/// </summary>
	/// <remarks>
	/// Properties exposed include the processing message.
	/// </remarks>
	public class HtmlExportException : System.ApplicationException
	{
		/// <summary>
		/// Initializes a new instance of the HtmlExportException class with the specified message and inner exception.
		/// </summary>
		/// <param name="message">Message to wrap inside this exception instance.</param>
		/// <param name="innerException">Inner exception for this exception instance.</param>
		internal HtmlExportException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the HtmlExportException class with the specified message.
		/// </summary>
		/// <param name="message">Message to wrap inside this exception instance.</param>
		internal HtmlExportException(string message) : base(message)
		{
		}
	}
}

namespace DataDynamics.ActiveReports.Export
{
	/// <summary>
	/// <para> Provides storage for info about text document text item.</para>
	/// </summary>
	internal class HtmlTextFormat
	{
		/// <summary>
		/// Creates an instance of the HtmlTextFormat class.
		/// </summary>
		public HtmlTextFormat()
		{
			styles = new PageItemCollection();
		}


		/// <summary>
		/// Gets or sets text of the item.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Creates html code for text context style.
		/// </summary>
		/// <param name="renderContext">Render context of the HTML export.</param>
		public void ApplyRenderContext(DataDynamics.ActiveReports.Export.Html.HtmlRenderContext renderContext)
		{
			if (renderContext.HtmlWriter == null)
				return;
		}

		/// <summary>
		/// Finalizes text presentation by adding the style attributes to the HTML writer.
		/// </summary>
		/// <param name="htmlWriter">HTML writer to finalize.</param>
		internal void WriteStyleAttributes(System.Web.UI.HtmlTextWriter htmlWriter)
		{
			// TextStyle must be set before this call; a null style throws here.
			System.Drawing.Font f = textStyle.Font;
			if (textStyle.Font.Italic)
			{
				htmlWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontStyle, "italic");
			}
			if (textStyle.Font.Bold)
			{
				htmlWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontWeight, "bold");
			}
			if (textStyle.Font.Underline)
			{
				// A later strikeout adds a second text-decoration entry, so underline and
				// strikeout are not combined into one value.
				htmlWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.TextDecoration, "underline");
			}
			htmlWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Color,
				System.Drawing.ColorTranslator.ToHtml(textStyle.LineColor));

			// SizeInPoints is formatted with the invariant culture, so a fractional size always
			// comes out with a period decimal separator.
			string pointSize = f.SizeInPoints.ToString(CultureInfo.InvariantCulture) + "pt";
			htmlWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontSize, pointSize);
			htmlWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontFamily, f.Name);

			if (textStyle.HorizontalAlignment == DataDynamics.ActiveReports.TextAlignment.Justify)
				htmlWriter.AddStyleAttribute("text-align", "justify");
			if (textStyle.Font.Strikeout)
				htmlWriter.AddStyleAttribute("text-decoration", "line-through");
		}

		/// <summary>
		/// Gets text box style collection.
		/// </summary>
		public DataDynamics.ActiveReports.Export.PageItemCollection Styles
		{
			get { return styles; }
		}

		/// <summary>
		/// Gets or sets text item style.
		/// </summary>
		public DrawState TextStyle
		{
			get { return textStyle; }
			set { textStyle = value; }
		}

		/// <summary>
		/// Gets or sets text position.
		/// </summary>
		public int Left
		{
			get { return left; }
			set { left = value; }
		}

		/// <summary>
		/// Gets or sets text block position.
		/// </summary>
		public int Top
		{
			get { return top; }
			set { top = value; }
		}

		/// <summary>
		/// Gets or sets hyperlink URL.
		/// </summary>
		public string LinkUrl
		{
			get { return linkUrl; }
			set { linkUrl = value; }
		}

		/// <summary>
		/// Gets or sets text item width.
		/// </summary>
		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Gets or sets text item height.
		/// </summary>
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		private PageItemCollection styles;

		private string text = string.Empty;

		private DrawState textStyle = null;
		private int top = 0;
		private int left = 0;
		private int width = 0;
		private int height = 0;

		public int Index = 0;

		private string linkUrl = string.Empty;
	}
}

namespace DataDynamics.ActiveReports.Export
{
	/// <summary>
	/// <para> Provides static methods for handling substitution of characters in strings.</para>
	/// </summary>
	internal class HtmlEncoder
	{
		/// <summary>
		/// Encodes the assigned string to be displayed as HTML attribute by substituting HTML character entities in 
		/// the assigned string.
		/// </summary>
		/// <param name="assignedString">Specified string.</param>
		/// <returns>The HTML attribute string.</returns>
		/// <remarks>
		/// Only the following symbols are substituted: &amp;, &quot;, &lt;, &gt; and the characters 160 to 255.
		/// </remarks>
		public static string HtmlEncode(string assignedString)
		{
			if (assignedString == null)
				return null;
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			HtmlEncodeTo(assignedString, sw);
			return sb.ToString();
		}

		/// <summary>
		/// Writes content encoded to HTML attribute string to the specified output <see cref="System.IO.TextWriter"/>.
		/// </summary>
		/// <param name="assignedString">Specified string.</param>
		/// <param name="output">Specified output text writer.</param>
		/// <exception cref="System.IO.IOException">Thrown when an I/O error occurs.</exception>
		public static void HtmlEncodeTo(string assignedString, System.IO.TextWriter output)
		{
			if (assignedString == null)
				return;

			int sL = assignedString.Length;
			for (int i = 0; i < sL; i++)
			{
				char c = assignedString[i];

				// Only these four markup characters get named entities; apostrophes and control
				// characters are written through unchanged.
				switch (c)
				{
					case '&':
						output.Write("&amp;");
						break;
					case '"':
						output.Write("&quot;");
						break;
					case '<':
						output.Write("&lt;");
						break;
					case '>':
						output.Write("&gt;");
						break;
					default:
						// Characters 160 to 255 become numeric references, for example U+00E9
						// becomes "&#233;"; characters of 256 and above are written raw.
						if (c >= 160 && c < 256)
							output.Write("&#" + ((int)c).ToString(NumberFormatInfo.InvariantInfo) + ";");
						else
							output.Write(c);
						break;
				}
			}
		}
	}
}
