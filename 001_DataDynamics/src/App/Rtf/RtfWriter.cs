/*
 * Turns HTML markup into rich text. A constructor wraps the markup in an htmlRoot element, parses
 * it into an XmlDocument and sets up state. RenderTo then stores an IRtfWriter and a page width,
 * and walks the tree through ParseHtml2 and the recursive ProcessNode. Each element's start
 * changes the shared character and paragraph formats and pushes onto list-based stacks; its
 * children are then processed, and its end pops those stacks to restore the outer formatting.
 * Style attributes and unit strings pass through helpers that yield twips or inches. Most failures
 * are recorded in an error list, and some parsers treat growth of that list as their failure
 * signal.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Text;
using System.Drawing;
using System.IO;
using System.Net;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using App.Documents.Formatting;
using Image = System.Drawing.Image;
using DataDynamics.ActiveReports;

namespace App.Rtf
{
	/// <summary>
	/// Holds the parsed document and all formatting state for one conversion. Every ProcessNode
	/// call of a render shares these fields, and RenderTo does not reset them, so an instance is
	/// meant for one document.
	/// </summary>
	internal class RtfWriter : System.IDisposable
	{
		/// <summary>
		/// Matches any run of whitespace so that NormalizeWhitespace can collapse it to one space;
		/// "a \r\n\t b" becomes "a b". It is compiled once and shared by all instances.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex WhitespaceRegex = new System.Text.RegularExpressions.Regex("(\\s)+", RegexOptions.Compiled);

		/// <summary>
		/// Records the row index, cell index and depth at the moment a nested table opens; it is
		/// pushed on nestedTableStack, whose size tells the row and cell handlers to stay silent.
		/// </summary>
		private struct CellPosition
		{
			internal int Row;

			internal int Cell;

			internal int Level;
		}

		private enum Alignment
		{
			Left = 0,
			Center,
			Right,
			Justify
		}

		/// <summary>
		/// Style property kinds that GetCssProperty maps from lowercased property names. None
		/// covers unknown names, and ApplyStyleAttribute ignores it.
		/// </summary>
		private enum CssProperty
		{
			None = 0,
			TextAlign,
			LineHeight,
			TextIndent,
			FontFamily,
			FontSize,
			MarginTop,
			MarginBottom,
			MarginLeft,
			MarginRight,
			Display,
			WordSpacing,
			LetterSpacing,
			VerticalAlign,
			PaddingTop,
			PaddingRight,
			PaddingBottom,
			PaddingLeft,
			Padding,
			BorderTopWidth,
			BorderRightWidth,
			BorderBottomWidth,
			BorderLeftWidth,
			BorderWidth,
			BorderColor,
			BorderStyle,
			BorderTop,
			BorderRight,
			BorderBottom,
			BorderLeft,
			Border,
			BorderSpacing,
			Width,
			TableLayout,
			Height,
			Color
		}

		private const string DefaultFontName = "Times New Roman";

		private const string PreformattedFontName = "Courier New";

		private const int SmallFontLevel = 2;

		private const int TwipsPerPoint = 20;

		private const int HalfDivisor = 2;

		private const float TwipsPerInch = 1440f;

		private const int BaseFontSize = 3;

		private const float DefaultImageTwips = 3000f;

		private const string ListNumberSuffix = ".";

		/// <summary>
		/// Serialized form of the parsed document, set while loading and read through
		/// CleanedMarkup.
		/// </summary>
		private string cleanedMarkup;

		/// <summary>
		/// Parsed markup whose root is the htmlRoot wrapper; ParseHtml2 walks that root's children.
		/// </summary>
		private XmlDocument document;

		private StringBuilder outputBuilder;

		/// <summary>
		/// Collects error messages. RenderTo refuses to run while the list holds any.
		/// ParseBorderWidth and ApplyBorderShorthand compare its Count before and after a
		/// conversion to learn whether a token failed to parse, so helpers that record an error on
		/// bad input are part of that contract.
		/// </summary>
		private ErrorList errors;

		/// <summary>
		/// Target of all output, set by RenderTo. Text and character insertion cast it to
		/// RichTextDocument, so a target of another type fails at the first text node, br or list
		/// marker.
		/// </summary>
		private IRtfWriter writer;

		/// <summary>
		/// Colour-table indices in the order they were applied; the entry below the top is what a
		/// closing element restores. ParseHtml2 seeds it with black, and the font close pops only
		/// while more than one entry remains, which keeps that base.
		/// </summary>
		private ArrayList colorIndexStack;

		/// <summary>
		/// Maps each Color already merged into the writer to its index, so a repeated colour reuses
		/// its index instead of being merged again.
		/// </summary>
		private Hashtable colorTable;

		/// <summary>
		/// Font-table indices pushed by font faces, font-family styles and pre; the entry under the
		/// top is what a closing element restores. ParseHtml2 seeds it with the default font.
		/// </summary>
		private ArrayList fontIndexStack;

		/// <summary>
		/// Font name to writer index, so each face is merged once. Names from style values are
		/// lowercased while face attributes keep their case, so "Arial" and "arial" get separate
		/// entries.
		/// </summary>
		private Hashtable fontTable;

		/// <summary>
		/// Holds one true per open b, strong or heading. Text nodes reapply the top entry before
		/// writing. The close phase pops one entry and keeps bold only while more than one entry
		/// remains after the pop.
		/// </summary>
		private ArrayList boldStack;

		/// <summary>
		/// First-line indents in twips from text-indent styles. Each closing p pops one and falls
		/// back to the next entry, or to 0 when none remains.
		/// </summary>
		private ArrayList textIndentStack;

		/// <summary>
		/// Left indents recorded after each font tag's style attribute. While it holds any entry,
		/// text-indent styles are ignored; the font close pops only while more than one entry
		/// remains.
		/// </summary>
		private ArrayList fontStyleIndentStack;

		/// <summary>
		/// Font sizes in the units stored in m_fontSize, seeded with 24 (level 3) by ParseHtml2.
		/// Most close handlers pop only while more than one entry remains, so those handlers never
		/// remove the seed.
		/// </summary>
		private ArrayList fontSizeStack;

		/// <summary>
		/// True between a pre start and its end. During that time text keeps its line breaks and
		/// paragraph spacing is forced to 0.
		/// </summary>
		private bool inPre;

		/// <summary>
		/// Twips placed before and after paragraphs by p handling, SetParagraphSpacing and list
		/// ends; 114 twips is 5.7 points.
		/// </summary>
		private double defaultParagraphSpacing = 114d;

		private ArrayList auxiliaryList1;

		private ArrayList auxiliaryList2;

		/// <summary>
		/// Ordered-list counters. An ol start pushes its start value or the character code of its
		/// type (49 for '1', 97 for 'a'), and each item after the first pushes the previous top
		/// plus one. The ol end pops one entry per counted item. Counters are character codes
		/// unless a numeric start was given.
		/// </summary>
		private Stack listCounterStack;

		/// <summary>
		/// Depth of open ul elements. Added to orderedListLevel, it gives the list nesting used for
		/// indents; on its own it chooses the default bullet.
		/// </summary>
		private int unorderedListLevel;

		private int orderedListLevel;

		/// <summary>
		/// Items written since the innermost ol started. An ol start sets it to 0 and each numbered
		/// li adds one, so the first li of a list reads the start entry without pushing. An ol end
		/// resets it to 1.
		/// </summary>
		private int orderedItemCount = 1;

		/// <summary>
		/// Last list tab stop in twips, produced by NextTabPosition. List ends reset it, so the
		/// next outermost list starts again at 1080.
		/// </summary>
		private int tabPosition;

		/// <summary>
		/// True while inside an li. Text placed directly in ul or ol while this is false gets an
		/// extra 360-twip indent for its duration.
		/// </summary>
		private bool inListItem;

		/// <summary>
		/// Per-level list indent in inches; 0.5 converts to 720 twips, so two open lists indent by
		/// 1440.
		/// </summary>
		private float listTabWidth = 0.5f;

		/// <summary>
		/// Spacing values set explicitly by margin-top, margin-bottom or line-height styles. While
		/// these stacks are non-empty, a p start keeps the style's spacing instead of the default,
		/// and each p end pops one entry.
		/// </summary>
		private ArrayList spaceBeforeStack;

		private ArrayList spaceAfterStack;

		private ArrayList leftIndentStack;

		private ArrayList rightIndentStack;

		/// <summary>
		/// Maps a list nesting level to the character code of that level's ol type. Each li reads
		/// it to choose digits, letters or Roman numerals.
		/// </summary>
		private Hashtable orderedListTypes;

		/// <summary>
		/// Top-level table being built. Nested tables never replace it, and the style handlers
		/// change table settings only while it is set.
		/// </summary>
		private ReportTable currentTable;

		/// <summary>
		/// Style object given to the writer for the open row; a fresh one is made at each row start
		/// and each row end.
		/// </summary>
		private BoxStyle currentRowStyle;

		/// <summary>
		/// Cell of the top-level table being built. It is set at the td or th start and cleared at
		/// its end; while it is set, a table start counts as nested.
		/// </summary>
		private TableCell currentCell;

		/// <summary>
		/// Set while a table's attributes are read, after a cellpadding attribute, so that a later
		/// style attribute in the same tag keeps that padding. Both flags are cleared once the
		/// attribute loop ends, so attribute order matters.
		/// </summary>
		private bool cellPaddingSet;

		private bool cellSpacingSet;

		private Stack tableStack;

		/// <summary>
		/// One entry per open nested table. While it is non-empty, rows and cells are not sent to
		/// the writer, so the text of a nested table flows into the enclosing cell.
		/// </summary>
		private Stack nestedTableStack;

		/// <summary>
		/// cellIndex, rowIndex and tableDepth all start at -1, and tableDepth is 0 inside a
		/// top-level table. rowIndex and cellIndex rise at each start and fall at each end, so they
		/// read 0 inside any open row or cell rather than counting rows or cells.
		/// </summary>
		private int cellIndex = -1;

		private int rowIndex = -1;

		private int tableDepth = -1;

		/// <summary>
		/// Usable width in inches, supplied by RenderTo. Percentages are taken of it: "50%" with
		/// 6.5 gives 3.25 inches, or 4680 twips.
		/// </summary>
		private float pageWidth;

		/// <summary>
		/// Set between a title start and its end; text nodes are dropped while it is set.
		/// </summary>
		private bool inTitle;

		/// <summary>
		/// Path of the source document. LoadImageFromBasePath resolves relative image sources
		/// against the part of this path before its last backslash.
		/// </summary>
		internal string BasePath;

		/// <summary>
		/// Holds at most one entry: the whitespace-collapsed text of the last text node.
		/// NormalizeWhitespace uses it to decide whether the next text needs a leading space, and
		/// clearing it makes the next text start trimmed.
		/// </summary>
		private Stack previousTextStack = new Stack();

		private bool disposed;

		/// <summary>
		/// Creates an instance with no document. Only the other constructors load markup and call
		/// InitializeState.
		/// </summary>
		internal RtfWriter()
		{
		}

		/// <summary>
		/// Parses an HTML string and throws ApplicationException when no document results. State is
		/// set up only after a successful load.
		/// </summary>
		internal RtfWriter(string htmlText)
		{
			if (!InitFromString(htmlText))
			{
				throw new ApplicationException("Couldnt initialize the HtmlDecoder");
			}
			InitializeState();
		}

		/// <summary>
		/// Reads the whole stream as markup in the given encoding, or UTF-8 when none is given.
		/// Throws ApplicationException when the markup cannot be parsed.
		/// </summary>
		internal RtfWriter(Stream stream, Encoding encoding)
		{
			if (encoding == null)
			{
				encoding = Encoding.UTF8;
			}
			if (!InitFromStream(stream, encoding))
			{
				throw new ApplicationException("Couldnt initialize the HtmlDecoder");
			}
			InitializeState();
		}

		/// <summary>
		/// Writes the loaded document to target. Any recorded error makes it return without output.
		/// Errors gathered during a render, such as style tokens that failed when probed as
		/// lengths, stay in the list, so a second call on the same instance writes nothing. width
		/// is the usable width in inches.
		/// </summary>
		internal void RenderTo(IRtfWriter target, float width)
		{
			if (errors.Count > 0)
			{
				return;
			}
			if (target == null)
			{
				throw new ArgumentNullException("target", "target is null");
			}
			writer = target;
			pageWidth = width;
			ParseHtml2();
		}

		/// <summary>
		/// Markup as serialized back out of the parsed document. Never null; empty when loading
		/// failed or produced nothing.
		/// </summary>
		internal string CleanedMarkup
		{
			get
			{
				if (cleanedMarkup == null)
				{
					cleanedMarkup = "";
				}
				return cleanedMarkup;
			}
		}

		internal StringBuilder OutputBuilder
		{
			get
			{
				return outputBuilder;
			}
		}

		private bool InitFromString(string htmlText)
		{
			return LoadDocument(htmlText, null, null);
		}

		/// <summary>
		/// Copies the stream's bytes between UTF-8 htmlRoot tags into a memory stream, so the
		/// parser sees one root element even when the markup has several top-level elements. The
		/// buffer is sized from stream.Length and filled from the current position with a single
		/// Read, so the stream must report its length.
		/// </summary>
		private bool InitFromStream(Stream stream, Encoding encoding)
		{
			byte[] openTag = Encoding.UTF8.GetBytes("<htmlRoot>");
			byte[] closeTag = Encoding.UTF8.GetBytes("</htmlRoot>");
			if (encoding == null)
			{
				encoding = Encoding.UTF8;
			}
			MemoryStream memoryStream = new MemoryStream();
			byte[] content = new byte[(int)stream.Length];
			stream.Read(content, 0, content.Length);
			byte[] wrapped = new byte[openTag.Length + content.Length + closeTag.Length];
			Array.Copy(openTag, 0, wrapped, 0, openTag.Length);
			int offset = openTag.Length;
			Array.Copy(content, 0, wrapped, offset, content.Length);
			offset += content.Length;
			Array.Copy(closeTag, 0, wrapped, offset, closeTag.Length);
			memoryStream.Write(wrapped, 0, wrapped.Length);
			// Rewound so that the parser reads the wrapped bytes from the start.
			memoryStream.Position = 0L;
			return LoadDocument(null, memoryStream, encoding);
		}

		/// <summary>
		/// Builds the document from either the string or the stream and returns true on success.
		/// Only the string path sets cleanedMarkup here; ParseHtmlStream sets it for streams. An
		/// XmlException is recorded in errors and reported as false.
		/// </summary>
		private bool LoadDocument(string htmlInput, Stream stream, Encoding encoding)
		{
			bool result = false;
			try
			{
				document = CreateDocument(htmlInput, stream, encoding);
				if (document == null)
				{
					result = false;
					return result;
				}
				if (htmlInput != null)
				{
					cleanedMarkup = document.OuterXml;
				}
				result = true;
				return result;
			}
			catch (XmlException ex)
			{
				errors.AddError("XMLException: Error while reading and loading the doc: Init(): " + ex.StackTrace);
				StringBuilder stringBuilder = new StringBuilder();
				string value = "The document failed to load. The possible reasons could be: ";
				stringBuilder.Append(value);
				value = "<, > & should be encoded as html entity; ";
				stringBuilder.Append(value);
				value = "The tags should be enclosed within matching < and >.; ";
				stringBuilder.Append(value);
				value = "Html tags has to be closed with the end tag </tag> ;";
				stringBuilder.Append(value);
				value = "Tags are case sensitive. the start and end tag should match in case sensitivity;";
				stringBuilder.Append(value);
				value = "The error occured @lineNumber: " + ex.LineNumber + " @position: " + ex.LinePosition;
				stringBuilder.Append(value);
				return false;
			}
		}

		/// <summary>
		/// A non-null string takes precedence over the stream. With both null it returns null,
		/// which LoadDocument reports as failure.
		/// </summary>
		private XmlDocument CreateDocument(string htmlInput, Stream stream, Encoding encoding)
		{
			XmlDocument result = null;
			if (htmlInput != null)
			{
				result = ParseHtmlString(htmlInput);
			}
			else if (stream != null)
			{
				if (encoding != null)
				{
					result = ParseHtmlStream(stream, encoding);
				}
				else
				{
					result = ParseHtmlStream(stream, null);
				}
			}
			return result;
		}

		/// <summary>
		/// Wraps the fragment in htmlRoot and hands it to HtmlXmlReader, which yields an
		/// XmlDocument. An XmlException is recorded and null is returned.
		/// </summary>
		private XmlDocument ParseHtmlString(string html)
		{
			string openTag = "<htmlRoot>";
			string closeTag = "</htmlRoot>";
			string data = openTag + html + closeTag;
			try
			{
				DataDynamics.EvviRio.Decoder.Sgml.HtmlXmlReader reader = new DataDynamics.EvviRio.Decoder.Sgml.HtmlXmlReader(data);
				return reader.Document;
			}
			catch (XmlException ex)
			{
				errors.AddError("Verification Failed: " + ex.StackTrace.ToString());
			}
			return null;
		}

		private XmlDocument ParseHtmlStream(Stream stream)
		{
			return ParseHtmlStream(stream, null);
		}

		/// <summary>
		/// Parses bytes that are already wrapped. On an XmlException, cleanedMarkup becomes empty
		/// and null is returned.
		/// </summary>
		private XmlDocument ParseHtmlStream(Stream stream, Encoding encoding)
		{
			try
			{
				DataDynamics.EvviRio.Decoder.Sgml.HtmlXmlReader reader = new DataDynamics.EvviRio.Decoder.Sgml.HtmlXmlReader(stream, encoding);
				cleanedMarkup = reader.Document.OuterXml;
				return reader.Document;
			}
			catch (XmlException ex)
			{
				cleanedMarkup = "";
				errors.AddError("Verification Failed: " + ex.StackTrace.ToString());
			}
			return null;
		}

		/// <summary>
		/// Seeds the formatting state, then processes each child of the htmlRoot element in order.
		/// Black and Times New Roman are merged into the writer first, so that the colour, font and
		/// size stacks each start with a base entry for close handlers to restore to. Only
		/// XmlException is caught here.
		/// </summary>
		internal void ParseHtml2()
		{
			try
			{
				CharFormat charFormat = new CharFormat();
				ParaFormat paraFormat = new ParaFormat();
				int colorIndex = 0;
				writer.ExternalMergeColor(Color.Black, out colorIndex);
				colorTable[Color.Black] = colorIndex;
				charFormat.m_color = (short)colorIndex;
				colorIndexStack.Add((int)charFormat.m_color);
				int fontIndex = 0;
				FontEntry fontEntry = new FontEntry();
				fontEntry.m_name = "Times New Roman";
				writer.ExternalMergeFont(fontEntry, out fontIndex);
				fontTable[fontEntry.m_name] = fontIndex;
				charFormat.m_fontTableIndex = (short)fontIndex;
				fontIndexStack.Add((int)charFormat.m_fontTableIndex);
				charFormat.m_fontSize = (short)GetFontHalfPoints(3);
				fontSizeStack.Add(charFormat.m_fontSize);
				paraFormat.m_spaceBefore = 0;
				paraFormat.m_spaceAfter = 0;
				paraFormat.m_tabPositions = new ArrayList();
				paraFormat.m_tabKinds = new ArrayList();
				// One tab stop of kind 0 at 360 twips, a quarter inch; list starts add further
				// stops.
				paraFormat.m_tabPositions.Add((short)360);
				paraFormat.m_tabKinds.Add((byte)0);
				// The dirty flags are passed by value, so each ProcessNode call starts from its
				// caller's values and its own changes never flow back.
				bool isChpDirty = false;
				bool isParDirty = false;
				foreach (XmlNode childNode in document.DocumentElement.ChildNodes)
				{
					ProcessNode(childNode, charFormat, paraFormat, isChpDirty, isParDirty);
				}
			}
			catch (XmlException ex)
			{
				errors.AddError("Error in ParseHtml(): " + ex.StackTrace.ToString());
			}
		}

		/// <summary>
		/// Converts one node and its subtree in three steps. First, an action for the start tag is
		/// chosen by the tag's index. Second, each child is processed recursively with the same
		/// format objects. Third, a close action chosen by the tag name restores what the start
		/// pushed. Tags missing from the table skip the first step but still have their children
		/// processed.
		/// </summary>
		private void ProcessNode(XmlNode node, CharFormat charFormat, ParaFormat paraFormat, bool isChpDirty, bool isParDirty)
		{
			// Tag names map to indices 0-38 in a table built on first use and kept in
			// LookupTables.ColorTable for later calls. Indices 1, 2, 4, 7, 13 and 17 have no start
			// case, so meta, head, comments, basefont, tt and hr only recurse.
			if (LookupTables.ColorTable == null)
			{
				Hashtable hashtable = new Hashtable(80, 0.5f);
				hashtable.Add("#text", 0);
				hashtable.Add("meta", 1);
				hashtable.Add("head", 2);
				hashtable.Add("title", 3);
				hashtable.Add("#comment", 4);
				hashtable.Add("body", 5);
				hashtable.Add("font", 6);
				hashtable.Add("basefont", 7);
				hashtable.Add("br", 8);
				hashtable.Add("b", 9);
				hashtable.Add("strong", 10);
				hashtable.Add("i", 11);
				hashtable.Add("em", 12);
				hashtable.Add("tt", 13);
				hashtable.Add("big", 14);
				hashtable.Add("small", 15);
				hashtable.Add("u", 16);
				hashtable.Add("hr", 17);
				hashtable.Add("h1", 18);
				hashtable.Add("h2", 19);
				hashtable.Add("h3", 20);
				hashtable.Add("h4", 21);
				hashtable.Add("h5", 22);
				hashtable.Add("h6", 23);
				hashtable.Add("h7", 24);
				hashtable.Add("p", 25);
				hashtable.Add("center", 26);
				hashtable.Add("img", 27);
				hashtable.Add("sup", 28);
				hashtable.Add("sub", 29);
				hashtable.Add("pre", 30);
				hashtable.Add("strike", 31);
				hashtable.Add("li", 32);
				hashtable.Add("ul", 33);
				hashtable.Add("ol", 34);
				hashtable.Add("table", 35);
				hashtable.Add("tr", 36);
				hashtable.Add("td", 37);
				hashtable.Add("th", 38);
				LookupTables.ColorTable = hashtable;
			}
			Image image = null;
			ImageState imageState = null;
			ImageState.SegmentKind segmentKind = default(ImageState.SegmentKind);
			int indent = 0;
			if (node == null)
			{
				return;
			}
			// Text and comment nodes are named #text and #comment, which is how text reaches case
			// 0.
			string tagName = node.Name.ToLower(CultureInfo.InvariantCulture).Trim();
			// Stack sizes before this node pushes anything. The p close phase trims the colour and
			// font stacks back to these counts.
			int colors = colorIndexStack.Count, fonts = fontIndexStack.Count;
			string attributeName;
			object tagIndex;
			if (tagName != null && (tagIndex = LookupTables.ColorTable[tagName]) != null)
			{
				// The first text of a line (br, headings, p, li) takes no space from the text before.
				if ((int)tagIndex == 8 || (int)tagIndex >= 18 && (int)tagIndex <= 25 || (int)tagIndex == 32)
					previousTextStack.Clear();
				switch ((int)tagIndex)
				{
				case 0:
				{
					if (inTitle)
					{
						break;
					}
					string innerText = node.InnerText.ToString();
					// While any bold element is open, text takes the bold value on top of
					// boldStack before it is written.
					if (boldStack.Count >= 1)
					{
						charFormat.m_bold = (bool)boldStack[boldStack.Count - 1];
						isChpDirty = true;
					}
					// Text that sits directly in ul or ol, outside any li, starts a new paragraph
					// indented a further 360 twips (0.25 in). The #text close phase takes the same
					// amount off again.
					if (unorderedListLevel + orderedListLevel > 0 && !inListItem)
					{
						indent = (int)ConvertToTwips(".25in".ToString(), 3);
						paraFormat.m_leftIndent += indent;
						writer.ExternalEndParagraph();
					}
					// When neither flag is set, both formats are synced anyway, so every text run
					// is written with the current formats; otherwise only the dirty ones are
					// synced.
					if (!isChpDirty && !isParDirty)
					{
						writer.SyncCharFormat(charFormat);
						writer.SyncParaFormat(paraFormat);
					}
					if (isChpDirty)
					{
						writer.SyncCharFormat(charFormat);
						isChpDirty = false;
					}
					if (isParDirty)
					{
						writer.SyncParaFormat(paraFormat);
						isParDirty = false;
					}
					// Outside pre, whitespace runs collapse to one space and NormalizeWhitespace
					// settles the space between text nodes. An empty result writes nothing.
					if (!inPre)
					{
						innerText = NormalizeWhitespace(innerText);
						innerText = ReplaceNonBreakingSpaces(innerText);
						if (innerText.Length != 0)
						{
							((RichTextDocument)writer).InsertText(innerText);
						}
						break;
					}
					// In pre, a leading CRLF is dropped and the text is split at each '\r'. Each
					// non-empty piece is written, and pieces after the first still begin with the
					// '\n' that followed the '\r'; "\r\nx\r\ny" gives "x" and "\ny". Later pieces
					// are written with zero paragraph spacing.
					string line = "\r\n";
					innerText = ReplaceNonBreakingSpaces(innerText);
					if (innerText.StartsWith(line))
					{
						innerText = innerText.Remove(0, 2);
					}
					char[] separator = new char[]
					{
						'\r'
					};
					string[] lines = innerText.Split(separator);
					for (int i = 0; i < lines.Length; i++)
					{
						line = lines[i];
						if (line != null && line.Length != 0)
						{
							if (i == 0)
							{
								LogMessage("string in pre tag:2 " + line);
								((RichTextDocument)writer).InsertText(line);
								writer.SyncParaFormat(paraFormat);
							}
							else
							{
								LogMessage("string in pre tag:3 " + line);
								paraFormat.m_spaceAfter = 0;
								paraFormat.m_spaceBefore = 0;
								writer.SyncParaFormat(paraFormat);
								((RichTextDocument)writer).InsertText(line);
							}
						}
					}
					break;
				}
				case 3:
					inTitle = true;
					break;

				// The body's text attribute sets the base text colour, and leftmargin sets the
				// writer's left margin in twips.
				case 5:
				{
					imageState = new ImageState();
					foreach (XmlAttribute bodyAttribute in node.Attributes)
					{
						attributeName = bodyAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName == "bgcolor")
						{
							Color backgroundColor = ParseColor(bodyAttribute.Value);
						}
						else if (attributeName == "background")
						{
							image = LoadImage(bodyAttribute, out segmentKind);
							imageState.Kind = segmentKind;
						}
						else if (attributeName == "text")
						{
							Color textColor = ParseColor(bodyAttribute.Value);
							if (colorTable.ContainsKey(textColor))
							{
								int colorIndex = (int)colorTable[textColor];
								charFormat.m_color = (short)colorIndex;
								colorIndexStack.Add(colorIndex);
							}
							else if (textColor != Color.Empty)
							{
								// A new body text colour is merged and then replaces everything in
								// colorTable and colorIndexStack. It becomes the only base entry,
								// and colours seen earlier, black included, are merged again if
								// used later.
								int colorIndex = 0;
								writer.ExternalMergeColor(textColor, out colorIndex);
								colorTable.Clear();
								colorIndexStack.Clear();
								colorTable[textColor] = colorIndex;
								charFormat.m_color = (short)colorIndex;
								colorIndexStack.Add(colorIndex);
							}
							isChpDirty = true;
						}
						else if (attributeName == "topmargin")
						{
							int topMargin = (int)ConvertToTwips(bodyAttribute.Value, 3);
						}
						else if (attributeName == "leftmargin")
						{
							int leftMargin = (int)ConvertToTwips(bodyAttribute.Value, 3);
							LogMessage("body leftmargin: " + leftMargin);
							writer.SetLeftMargin(leftMargin);
						}
					}
					break;
				}
				// Each attribute that sets a face, size or colour pushes onto the matching stack
				// for the close phase to pop. The style attribute's out flags overwrite those set
				// by earlier attributes, and the character format is always marked dirty at the
				// end.
				case 6:
				{
					FontEntry fontEntry = new FontEntry();
					foreach (XmlAttribute fontAttribute in node.Attributes)
					{
						attributeName = fontAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName == "face")
						{
							LogMessage("font face: " + fontAttribute.Value);
							fontEntry.m_name = fontAttribute.Value;
							int fontIndex;
							if (fontTable.Contains(fontEntry.m_name))
							{
								fontIndex = (int)fontTable[fontEntry.m_name];
								charFormat.m_fontTableIndex = (short)fontIndex;
								fontIndexStack.Add(fontIndex);
								isChpDirty = true;
							}
							else
							{
								fontIndex = 0;
								writer.ExternalMergeFont(fontEntry, out fontIndex);
								fontTable[fontEntry.m_name] = fontIndex;
								charFormat.m_fontTableIndex = (short)fontIndex;
								fontIndexStack.Add(fontIndex);
								isChpDirty = true;
							}
						}
						else if (attributeName == "size")
						{
							LogMessage("font size: " + fontAttribute.Value);
							// size is read as an HTML level 1-7 through ConvertFontSize, so "5"
							// gives 36.
							charFormat.m_fontSize = (short)ConvertFontSize(fontAttribute.Value, 3, charFormat);
							fontSizeStack.Add(charFormat.m_fontSize);
						}
						else if (attributeName == "color")
						{
							ApplyColor(CssProperty.Color, fontAttribute.Value, ref charFormat, ref isChpDirty, ref paraFormat, ref isParDirty);
						}
						else if (attributeName == "style")
						{
							ApplyStyleAttribute(fontAttribute, 3, paraFormat, charFormat, fontEntry, out isChpDirty, out isParDirty, "font");
							// The left indent after the style is recorded even when the style set
							// none. Its presence disables text-indent for later style attributes.
							fontStyleIndentStack.Add(paraFormat.m_leftIndent);
							isParDirty = true;
						}
					}
					isChpDirty = true;
					break;
				}
				// Inserts a '\r' character into the current paragraph. A br with children is
				// rejected in the recursion step.
				case 8:
					isParDirty = true;
					((RichTextDocument)writer).ExternalInsertChar('\r');
					break;

				case 9:
					charFormat.m_bold = true;
					isChpDirty = true;
					boldStack.Add(charFormat.m_bold);
					break;

				case 10:
					charFormat.m_bold = true;
					isChpDirty = true;
					boldStack.Add(charFormat.m_bold);
					break;

				case 11:
					charFormat.m_italic = true;
					isChpDirty = true;
					break;

				case 12:
					charFormat.m_italic = true;
					isChpDirty = true;
					break;

				// Steps up from the size on top of the stack through GetLargerFontSize, so 24
				// becomes 27. With an empty stack it uses level 4 without pushing.
				case 14:
				{
					short currentSize = -1;
					if (fontSizeStack.Count >= 1)
					{
						currentSize = (short)fontSizeStack[fontSizeStack.Count - 1];
					}
					if (currentSize != -1)
					{
						charFormat.m_fontSize = (short)GetLargerFontSize((int)currentSize);
						fontSizeStack.Add(charFormat.m_fontSize);
					}
					else
					{
						charFormat.m_fontSize = (short)GetFontHalfPoints(4);
					}
					isChpDirty = true;
					break;
				}
				// Sets level 2 (20) without pushing. The close phase sets level 3 (24) rather than
				// restoring the previous size.
				case 15:
					charFormat.m_fontSize = (short)GetFontHalfPoints(2);
					isChpDirty = true;
					break;

				case 16:
					charFormat.m_underline = 1;
					isChpDirty = true;
					break;

				// Each heading syncs and ends the current paragraph before changing format, so the
				// preceding text keeps its own format. It then pushes a bold flag and a size: h1
				// level 6 (48), h2 5 (36), h3 4 (27), h4 3 (24), h5 2 (20), h6 and h7 level 1
				// (15).
				case 18:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(6);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				case 19:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(5);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				case 20:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(4);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				case 21:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(3);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				case 22:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(2);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				case 23:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(1);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				case 24:
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					charFormat.m_fontSize = (short)GetFontHalfPoints(1);
					fontSizeStack.Add(charFormat.m_fontSize);
					charFormat.m_bold = true;
					boldStack.Add(charFormat.m_bold);
					isChpDirty = true;
					break;

				// A paragraph starts with the default 114 twips above and below, synced before its
				// attributes are read, so align and style take effect at the next sync. Spacing
				// from a style survives when that style pushed onto the spacing stacks, and pre
				// forces zero.
				case 25:
				{
					SetParagraphSpacing(ref paraFormat, -1);
					LogMessage(string.Concat(new object[]
					{
						"paragraph start1: before: ",
						paraFormat.m_spaceBefore,
						" after: ",
						paraFormat.m_spaceAfter
					}));
					writer.SyncParaFormat(paraFormat);
					writer.SyncCharFormat(charFormat);
					foreach (XmlAttribute paragraphAttribute in node.Attributes)
					{
						attributeName = paragraphAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName != null)
						{
							if (!(attributeName == "align"))
							{
								if (attributeName == "style")
								{
									ApplyStyleAttribute(paragraphAttribute, 3, paraFormat, charFormat, null, out isChpDirty, out isParDirty, "p");
									isChpDirty = true;
								}
							}
							else
							{
								string alignValue = paragraphAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
								paraFormat.m_alignment = (byte)ParseAlignment(alignValue);
								LogMessage("paragraph: paraFormat.jc: " + paraFormat.m_alignment);
							}
						}
					}
					if (spaceBeforeStack.Count < 1)
					{
						paraFormat.m_spaceBefore = (int)defaultParagraphSpacing;
					}
					if (spaceAfterStack.Count < 1)
					{
						paraFormat.m_spaceAfter = (int)defaultParagraphSpacing;
					}
					if (inPre)
					{
						paraFormat.m_spaceBefore = 0;
						paraFormat.m_spaceAfter = 0;
					}
					// Whether the current paragraph ends here depends on the neighbours, compared
					// by name as written. With a following p, it ends only when a previous sibling
					// exists and is not p. Otherwise it ends when a previous sibling exists and is
					// not p, or, with no previous sibling, when no table is being built. In a run
					// of p elements none ends here, leaving that to each p's close.
					if (node.NextSibling != null && node.NextSibling.Name == "p")
					{
						if (node.PreviousSibling != null && node.PreviousSibling.Name != "p")
						{
							writer.ExternalEndParagraph();
						}
					}
					else if (node.PreviousSibling != null)
					{
						if (node.PreviousSibling.Name != "p")
						{
							writer.ExternalEndParagraph();
						}
					}
					else if (currentTable == null)
					{
						writer.ExternalEndParagraph();
					}
					isParDirty = true;
					isChpDirty = true;
					LogMessage(string.Concat(new object[]
					{
						"paragraph start2: after: ",
						paraFormat.m_spaceBefore,
						" after: ",
						paraFormat.m_spaceAfter
					}));
					break;
				}
				// Centres the content, which starts on a new paragraph with zero spacing; the
				// close phase ends that paragraph and returns to left alignment.
				case 26:
					paraFormat.m_spaceBefore = 0;
					paraFormat.m_spaceAfter = 0;
					writer.ExternalEndParagraph();
					paraFormat.m_alignment = 1;
					isParDirty = true;
					isChpDirty = true;
					break;

				// DataOffset and DataLength carry the picture's height and width in twips, with -1
				// meaning not given. height and width go through ConvertImageUnitsToTwips, so
				// "100" gives 1500.
				case 27:
				{
					imageState = new ImageState();
					imageState.DataOffset = -1L;
					imageState.DataLength = -1L;
					foreach (XmlAttribute imageAttribute in node.Attributes)
					{
						attributeName = imageAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName != null)
						{
							if (!(attributeName == "src"))
							{
								if (!(attributeName == "align"))
								{
									if (!(attributeName == "height"))
									{
										if (!(attributeName == "width"))
										{
											if (!(attributeName == "hspace"))
											{
												if (attributeName == "vspace")
												{
													string sizeValue = imageAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
													int twips = ConvertImageUnitsToTwips(sizeValue, 3);
												}
											}
											else
											{
												string sizeValue = imageAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
												int twips = ConvertImageUnitsToTwips(sizeValue, 3);
											}
										}
										else
										{
											string sizeValue = imageAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
											int twips = ConvertImageUnitsToTwips(sizeValue, 3);
											imageState.DataLength = (long)twips;
										}
									}
									else
									{
										string sizeValue = imageAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
										int twips = ConvertImageUnitsToTwips(sizeValue, 3);
										imageState.DataOffset = (long)twips;
									}
								}
								else
								{
									string alignValue = imageAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
									paraFormat.m_alignment = (byte)ParseAlignment(alignValue);
									isParDirty = true;
								}
							}
							else
							{
								image = LoadImage(imageAttribute, out segmentKind);
								imageState.Kind = segmentKind;
							}
						}
					}
					// A missing image adds an error, which also makes any later RenderTo on this
					// instance write nothing.
					if (image == null)
					{
						errors.AddError("img == null");
					}
					if (image != null)
					{
						// Without explicit sizes, the pixel dimensions are multiplied by 20, so a
						// 100-pixel-wide image gets 2000.
						if (imageState.DataLength == -1L)
						{
							imageState.DataLength = (long)(image.Width * 20);
						}
						if (imageState.DataOffset == -1L)
						{
							imageState.DataOffset = (long)(image.Height * 20);
						}
						writer.SyncParaFormat(paraFormat);
						writer.InsertPicture(image, imageState);
					}
					break;
				}
				case 28:
					charFormat.m_vertAdjustment = 1;
					isChpDirty = true;
					break;

				case 29:
					charFormat.m_vertAdjustment = 2;
					isChpDirty = true;
					break;

				// Switches to Courier New, merged directly rather than looked up in fontTable, and
				// to size level 2 (20). Both are pushed so the pre close phase can restore them,
				// and the current paragraph is ended first.
				case 30:
				{
					inPre = true;
					writer.SyncCharFormat(charFormat);
					writer.ExternalEndParagraph();
					FontEntry preFont = new FontEntry();
					preFont.m_name = "Courier New";
					int preFontIndex = 0;
					writer.ExternalMergeFont(preFont, out preFontIndex);
					charFormat.m_fontTableIndex = (short)preFontIndex;
					fontIndexStack.Add((int)charFormat.m_fontTableIndex);
					if (fontSizeStack.Count > 1)
					{
						charFormat.m_fontSize = (short)ConvertFontSize((2).ToString(CultureInfo.InvariantCulture), 2, charFormat);
						fontSizeStack.Add(charFormat.m_fontSize);
					}
					else
					{
						charFormat.m_fontSize = (short)ConvertFontSize((2).ToString(CultureInfo.InvariantCulture), 2, charFormat);
						fontSizeStack.Add(charFormat.m_fontSize);
					}
					isChpDirty = true;
					isParDirty = true;
					break;
				}
				case 31:
					charFormat.m_strikeout = true;
					isChpDirty = true;
					break;

				// Ends the previous paragraph with zero spacing, then writes the item marker
				// followed by a tab. Under ul or any parent other than ol the marker is a bullet
				// glyph; under ol it is a number or letter. The font is switched for a bullet and
				// put back afterwards.
				case 32:
				{
					inListItem = true;
					SetParagraphSpacing(ref paraFormat, 0);
					writer.ExternalEndParagraph();
					int savedFontIndex = (int)charFormat.m_fontTableIndex;
					int bulletType = -1;
					int itemValue = -1;
					foreach (XmlAttribute itemAttribute in node.Attributes)
					{
						attributeName = itemAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName != null)
						{
							if (!(attributeName == "type"))
							{
								if (attributeName == "value")
								{
									itemValue = ParseListStartValue(itemAttribute.Value);
								}
							}
							else
							{
								bulletType = ParseBulletType(itemAttribute.Value);
							}
						}
					}
					// Pushes value - 1, so that for any item after the first the increment below
					// produces value itself.
					if (-1 != itemValue)
					{
						listCounterStack.Push(itemValue - 1);
					}
					// Without a type, the bullet follows ul depth: one level gives index 0 (Symbol
					// '·'), two give 1 (Courier New 'o'), and deeper levels give Wingdings '§'.
					if (bulletType == -1)
					{
						bulletType = unorderedListLevel - 1;
					}
					if (node.ParentNode != null)
					{
						if (node.ParentNode.Name == "ul")
						{
							char bulletChar;
							int bulletFont = GetBulletFont(bulletType, out bulletChar);
							charFormat.m_fontTableIndex = (short)bulletFont;
							writer.SyncCharFormat(charFormat);
							((RichTextDocument)writer).ExternalInsertChar(bulletChar);
							((RichTextDocument)writer).ExternalInsertChar('\t');
						}
						else if (node.ParentNode.Name == "ol")
						{
							// The first item of a list (orderedItemCount 0) reads the start entry
							// as it is; later items push top + 1. For type '1' the counter starts
							// at 49, the code of '1', so items 1-9 are written as that character,
							// while the tenth, 58, falls to the numeric branch as 58 - 49 + 1 =
							// 10.
							int counter = 0;
							if (orderedItemCount == 0)
							{
								if (listCounterStack.Count > 0)
								{
									counter = (int)listCounterStack.Peek();
								}
							}
							else if (listCounterStack.Count > 0)
							{
								counter = (int)listCounterStack.Peek();
								counter++;
								listCounterStack.Push(counter);
							}
							// listType is the code of the level's type character: 49 is '1', 73 is
							// 'I' and 105 is 'i'. Any other code is treated as alphabetic.
							int listType = 49;
							if (orderedListTypes.Count > 0 && orderedListTypes.ContainsKey(orderedListLevel))
							{
								listType = (int)orderedListTypes[orderedListLevel];
							}
							if (listType == 73 || listType == 105)
							{
								string romanText = ToRoman(counter, listType);
								((RichTextDocument)writer).InsertText(romanText);
							}
							else if (listType == 49)
							{
								// A counter from a numeric start value, such as 5, is not a digit
								// character and goes to the branch below. There 5 - 49 is not
								// positive, so "5" is written as it is.
								char digit = (char)counter;
								if (char.IsDigit(digit))
								{
									((RichTextDocument)writer).ExternalInsertChar(digit);
								}
								else
								{
									string numberText = null;
									if (counter - listType <= 0)
									{
										numberText = Convert.ToString(counter);
									}
									else
									{
										numberText = Convert.ToString(counter - listType + 1);
									}
									((RichTextDocument)writer).InsertText(numberText);
								}
							}
							else
							{
								// For letters the counter is the letter's code, 97 for 'a'. Past
								// 'z', code 123 goes to ToAlphabetic, which writes "aa".
								char letter = (char)counter;
								if (char.IsLetter(letter))
								{
									((RichTextDocument)writer).ExternalInsertChar(letter);
								}
								else
								{
									string letterText = ToAlphabetic(counter, listType);
									((RichTextDocument)writer).InsertText(letterText);
								}
							}
							writer.SyncCharFormat(charFormat);
							((RichTextDocument)writer).InsertText(".");
							((RichTextDocument)writer).ExternalInsertChar('\t');
							orderedItemCount++;
						}
						else
						{
							char bulletChar;
							int bulletFont = GetBulletFont(bulletType, out bulletChar);
							charFormat.m_fontTableIndex = (short)bulletFont;
							writer.SyncCharFormat(charFormat);
							((RichTextDocument)writer).ExternalInsertChar(bulletChar);
							((RichTextDocument)writer).ExternalInsertChar('\t');
						}
					}
					// Restores the text font after the marker; the restored font is synced with
					// the next text.
					charFormat.m_fontTableIndex = (short)savedFontIndex;
					isParDirty = true;
					isChpDirty = true;
					break;
				}
				// Starts a bulleted level, ending the current paragraph first when this is the
				// outermost list. The new level gets the next tab stop from NextTabPosition, added
				// to the tab list only once, and a left indent of 720 twips per open list of
				// either kind, so a ul inside an ol indents 1440.
				case 33:
				{
					SetParagraphSpacing(ref paraFormat, 0);
					if (unorderedListLevel + orderedListLevel <= 0)
					{
						writer.SyncParaFormat(paraFormat);
						writer.ExternalEndParagraph();
					}
					unorderedListLevel++;
					tabPosition = NextTabPosition(listTabWidth, tabPosition);
					if (!paraFormat.m_tabPositions.Contains((short)tabPosition))
					{
						paraFormat.m_tabPositions.Add((short)tabPosition);
						paraFormat.m_tabKinds.Add((byte)0);
					}
					indent = (int)ConvertToTwips(listTabWidth.ToString(CultureInfo.InvariantCulture) + "in", 3);
					paraFormat.m_leftIndent = (orderedListLevel + unorderedListLevel) * indent;
					isChpDirty = true;
					isParDirty = true;
					break;
				}
				// Starts a numbered level the same way as ul, and records this level's type
				// character in orderedListTypes.
				case 34:
				{
					SetParagraphSpacing(ref paraFormat, 0);
					if (unorderedListLevel + orderedListLevel <= 0)
					{
						writer.SyncParaFormat(paraFormat);
						writer.ExternalEndParagraph();
					}
					orderedListLevel++;
					char listTypeChar = '1';
					int startValue = -1;
					foreach (XmlAttribute listAttribute in node.Attributes)
					{
						attributeName = listAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName != null)
						{
							if (!(attributeName == "type"))
							{
								if (attributeName == "start")
								{
									startValue = ParseListStartValue(listAttribute.Value);
								}
							}
							else
							{
								listTypeChar = ParseOrderedListType(listAttribute.Value);
							}
						}
					}
					if (!orderedListTypes.ContainsKey(orderedListLevel))
					{
						orderedListTypes.Add(orderedListLevel, (int)listTypeChar);
					}
					else
					{
						orderedListTypes[orderedListLevel] = (int)listTypeChar;
					}
					char startChar = listTypeChar;
					// When items were already written in an enclosing list, their counter entries
					// collapse into one entry holding the latest counter, and this list's start
					// entry then goes on top. With an outer list at its second item, [0, 49, 50]
					// becomes [0, 50]. After the inner list ends and pops its own entries, the
					// outer list's next item pushes 51 and shows '3'.
					if (orderedItemCount > 0)
					{
						int topCounter = 0;
						if (listCounterStack.Count > 0)
						{
							topCounter = (int)listCounterStack.Peek();
						}
						for (int j = 0; j < orderedItemCount; j++)
						{
							if (listCounterStack.Count > 0)
							{
								startChar = (char)((int)listCounterStack.Pop());
							}
						}
						listCounterStack.Push(topCounter);
					}
					LogMessage(string.Concat(new object[]
					{
						" start ol ",
						startChar,
						" level: ",
						orderedListLevel,
						" bulletType: ",
						listTypeChar
					}));
					// A start attribute replaces the type code as the first counter. Numeric
					// starts count from the number itself, and letter starts count from the
					// letter's code.
					if (startValue != -1)
					{
						listCounterStack.Push(startValue);
					}
					else
					{
						listCounterStack.Push((int)listTypeChar);
					}
					orderedItemCount = 0;
					tabPosition = NextTabPosition(listTabWidth, tabPosition);
					if (!paraFormat.m_tabPositions.Contains((short)tabPosition))
					{
						paraFormat.m_tabPositions.Add((short)tabPosition);
						paraFormat.m_tabKinds.Add((byte)0);
					}
					indent = (int)ConvertToTwips(listTabWidth.ToString(CultureInfo.InvariantCulture) + "in", 3);
					paraFormat.m_leftIndent = (unorderedListLevel + orderedListLevel) * indent;
					isChpDirty = true;
					isParDirty = true;
					break;
				}
				// Opens a table. If a cell is open or a table is already open, the table is
				// treated as nested: the row and cell indices are saved on nestedTableStack and
				// reset, and nothing reaches the writer.
				case 35:
				{
					tableDepth++;
					if (currentCell != null || tableDepth >= 1)
					{
						CellPosition position;
						position.Row = rowIndex;
						position.Cell = cellIndex;
						position.Level = tableDepth;
						nestedTableStack.Push(position);
						rowIndex = -1;
						cellIndex = -1;
						break;
					}
					// For a top-level table, the current paragraph ends and a ReportTable is
					// filled from the attributes in the order they appear, then handed to the
					// writer.
					writer.ExternalEndParagraph();
					currentTable = new ReportTable(true);
					foreach (XmlAttribute tableAttribute in node.Attributes)
					{
						attributeName = tableAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
						if (attributeName != null)
						{
							if (!(attributeName == "align"))
							{
								if (!(attributeName == "width"))
								{
									if (!(attributeName == "cellspacing"))
									{
										if (!(attributeName == "cellpadding"))
										{
											if (!(attributeName == "border"))
											{
												if (!(attributeName == "height"))
												{
													if (attributeName == "style")
													{
														ApplyStyleAttribute(tableAttribute, 3, paraFormat, charFormat, null, out isChpDirty, out isParDirty, "table");
													}
												}
												else
												{
													// A percentage or zero height becomes Auto. Other
													// heights are stored in inches, so "144px" gives
													// 2160 twips, or 1.5 inches.
													float tableHeight = ConvertToTwips(tableAttribute.Value, 3);
													if (tableAttribute.Value != null && tableAttribute.Value.TrimEnd(new char[0]).EndsWith("%"))
													{
														tableHeight = 0f;
													}
													else
													{
														tableHeight /= 1440f;
													}
													currentTable.Format.Height.Value = tableHeight;
													if (tableHeight == 0f)
													{
														currentTable.Format.Height.Type = UnitType.Auto;
													}
													else
													{
														currentTable.Format.Height.Type = UnitType.Inches;
													}
												}
											}
											else
											{
												// Marks the table for border application and sets
												// the outer border widths, styles and colours from
												// the attribute through ApplyTableBorder.
												currentTable.bordersNeedApply = true;
												ApplyTableBorder(tableAttribute.Value.ToLower(CultureInfo.InvariantCulture), false);
											}
										}
										else
										{
											currentTable.paddingNeedsApply = true;
											cellPaddingSet = true;
											// cellpadding is doubled: "4" becomes 60 twips, then
											// 120, and is stored as about 0.083 inches.
											float cellPadding = 2f * ConvertToTwips(tableAttribute.Value, 3) / 1440f;
											currentTable.Format.CellPadding.Value = cellPadding;
										}
									}
									else
									{
										cellSpacingSet = true;
										float cellSpacing = ConvertToTwips(tableAttribute.Value, 3) / 1440f;
										currentTable.Format.CellSpacing.Value = cellSpacing;
									}
								}
								else
								{
									// width is converted through twips to inches; "50%" of a
									// 6.5-inch page gives 3.25.
									float tableWidth = ConvertToTwips(tableAttribute.Value, 3) / 1440f;
									currentTable.Format.Width.Value = tableWidth;
									currentTable.Format.Width.Type = UnitType.Inches;
									currentTable.Format.Width.Value = tableWidth;
									currentTable.Format.Width.Type = UnitType.Inches;
								}
							}
							else
							{
								string alignValue = tableAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
								currentTable.horizontalAlignment = (byte)ParseAlignment(alignValue);
							}
						}
					}
					// Reset after the loop, so the flags link a cellpadding or cellspacing
					// attribute only to a style attribute that comes later in the same tag.
					cellPaddingSet = false;
					cellSpacingSet = false;
					writer.ExternalTableStart(currentTable);
					if (tableStack != null)
					{
						tableStack.Push(currentTable);
					}
					break;
				}
				case 36:
				{
					// Rows of nested tables are not sent to the writer.
					if (nestedTableStack.Count > 0 || tableDepth >= 1)
					{
						break;
					}
					currentRowStyle = new BoxStyle();
					rowIndex++;
					writer.ExternalInsertTableRow(currentRowStyle);
					break;
				}
				case 37:
				case 38:
				{
					// Each cell's first text starts trimmed, regardless of the text before the
					// cell.
					previousTextStack.Clear();
					if (nestedTableStack.Count <= 0 && tableDepth < 1)
					{
						cellIndex++;
						currentCell = new TableCell(true);
						foreach (XmlAttribute cellAttribute in node.Attributes)
						{
							attributeName = cellAttribute.Name.ToLower(CultureInfo.InvariantCulture).Trim();
							if (attributeName != null)
							{
								if (!(attributeName == "align"))
								{
									if (!(attributeName == "valign"))
									{
										if (!(attributeName == "style"))
										{
											if (!(attributeName == "rowspan"))
											{
												if (!(attributeName == "colspan"))
												{
													if (attributeName == "width")
													{
														string widthValue = cellAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
														currentCell.Attributes2.Width.Type = UnitType.Inches;
														currentCell.Attributes2.Width.Value = ConvertToTwips(widthValue, 3) / 1440f;
													}
												}
												else
												{
													// A span that cannot be parsed, or is zero, becomes
													// 1; any other parsed value, negatives included, is
													// kept.
													string spanValue = cellAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
													try
													{
														currentCell.Attributes2.ColSpan = int.Parse(spanValue, CultureInfo.InvariantCulture);
														if (currentCell.Attributes2.ColSpan == 0)
														{
															currentCell.Attributes2.ColSpan = 1;
														}
													}
													catch (ArgumentNullException)
													{
														currentCell.Attributes2.ColSpan = 1;
													}
													catch (FormatException)
													{
														currentCell.Attributes2.ColSpan = 1;
													}
													catch (OverflowException)
													{
														currentCell.Attributes2.ColSpan = 1;
													}
												}
											}
											else
											{
												// rowspan follows the same rule as colspan.
												string spanValue = cellAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
												try
												{
													currentCell.Attributes2.RowSpan = int.Parse(spanValue, CultureInfo.InvariantCulture);
													if (currentCell.Attributes2.RowSpan == 0)
													{
														currentCell.Attributes2.RowSpan = 1;
													}
												}
												catch (ArgumentNullException)
												{
													currentCell.Attributes2.RowSpan = 1;
												}
												catch (FormatException)
												{
													currentCell.Attributes2.RowSpan = 1;
												}
												catch (OverflowException)
												{
													currentCell.Attributes2.RowSpan = 1;
												}
											}
										}
										else
										{
											ApplyStyleAttribute(cellAttribute, 3, paraFormat, charFormat, null, out isChpDirty, out isParDirty, "td");
										}
									}
									else
									{
										// valign recognises only "left", "right" and "center",
										// mapped to Near, Far and Center; other values leave the
										// cell's default.
										string alignValue = cellAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
										if (!(alignValue == "left"))
										{
											if (!(alignValue == "right"))
											{
												if (alignValue == "center")
												{
													currentCell.Attributes2.VAlign = CellAlignmentTypes.Center;
												}
											}
											else
											{
												currentCell.Attributes2.VAlign = CellAlignmentTypes.Far;
											}
										}
										else
										{
											currentCell.Attributes2.VAlign = CellAlignmentTypes.Near;
										}
									}
								}
								else
								{
									// align sets both the cell's alignment and its paragraph
									// alignment, to 0, 2 or 1 as ParseAlignment would give.
									string alignValue = cellAttribute.Value.ToLower(CultureInfo.InvariantCulture).Trim();
									if (!(alignValue == "left"))
									{
										if (!(alignValue == "right"))
										{
											if (alignValue == "center")
											{
												currentCell.Attributes2.Align = CellAlignmentTypes.Center;
												currentCell.Format.m_alignment = 1;
											}
										}
										else
										{
											currentCell.Attributes2.Align = CellAlignmentTypes.Far;
											currentCell.Format.m_alignment = 2;
										}
									}
									else
									{
										currentCell.Attributes2.Align = CellAlignmentTypes.Near;
										currentCell.Format.m_alignment = 0;
									}
								}
							}
						}
						// Header cells are centred after all attributes have been read, overriding
						// any align.
						if (tagName == "th")
						{
							currentCell.Attributes2.Align = CellAlignmentTypes.Center;
							currentCell.Format.m_alignment = 1;
						}
						writer.ExternalInsertTableCell(currentCell);
					}
					break;
				}
				}
			}
			// Children receive the same format objects, and the dirty flags as they stand after
			// the start step.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				// A br with any child records an error and throws OperationFailedException;
				// ParseHtml2 catches only XmlException.
				if (tagName.ToLower(CultureInfo.InvariantCulture).Trim() == "br" && node.ChildNodes.Count >= 1)
				{
					errors.AddError("<br> tag should not enclose any text. ");
					throw new OperationFailedException("<br> tag should not enclose any text");
				}
				ProcessNode(childNode, charFormat, paraFormat, isChpDirty, isParDirty);
			}
			if (tagName == "title")
			{
				inTitle = false;
				return;
			}
			// Closing b or strong pops one entry; bold continues only while more than one entry
			// remains below.
			if (tagName == "b")
			{
				bool bold;
				if (boldStack.Count >= 1)
				{
					boldStack.RemoveAt(boldStack.Count - 1);
					if (boldStack.Count > 1)
					{
						bold = (bool)boldStack[boldStack.Count - 1];
					}
					else
					{
						bold = false;
					}
				}
				else
				{
					bold = false;
				}
				charFormat.m_bold = bold;
				return;
			}
			if (tagName == "i")
			{
				charFormat.m_italic = false;
				return;
			}
			// Ends the centred paragraph and returns alignment to left.
			if (tagName == "center")
			{
				writer.ExternalEndParagraph();
				paraFormat.m_alignment = 0;
				writer.SyncParaFormat(paraFormat);
				return;
			}
			// Closing p restores colour, font, size, first-line indent and spacing for whatever
			// follows.
			if (tagName == "p")
			{
				// The colour and font of the paragraph's own style end with it.
				if (colors > 0 && colorIndexStack.Count > colors)
				{
					// Entries beyond the counts captured at the start are dropped, and the top of
					// what remains is applied. With one colour on entry and one pushed by a style,
					// the stack goes back to one entry and the base colour returns.
					colorIndexStack.RemoveRange(colors, colorIndexStack.Count - colors);
					charFormat.m_color = (short)(int)colorIndexStack[colors - 1];
				}
				if (fonts > 0 && fontIndexStack.Count > fonts)
				{
					fontIndexStack.RemoveRange(fonts, fontIndexStack.Count - fonts);
					charFormat.m_fontTableIndex = (short)(int)fontIndexStack[fonts - 1];
				}
				LogMessage(string.Concat(new object[]
				{
					"paragraph end1: before: ",
					paraFormat.m_spaceBefore,
					" after: ",
					paraFormat.m_spaceAfter
				}));
				// A p end outside pre pops one size when more than one remains, and applies the
				// new top.
				if (fontSizeStack.Count > 1 && !inPre)
				{
					fontSizeStack.RemoveAt(fontSizeStack.Count - 1);
					charFormat.m_fontSize = (short)fontSizeStack[fontSizeStack.Count - 1];
				}
				if (textIndentStack.Count > 0)
				{
					textIndentStack.RemoveAt(textIndentStack.Count - 1);
					if (textIndentStack.Count > 0)
					{
						paraFormat.m_firstLineIndent = (int)textIndentStack[textIndentStack.Count - 1];
					}
					else
					{
						paraFormat.m_firstLineIndent = 0;
					}
				}
				paraFormat.m_alignment = 0;
				writer.ExternalEndParagraph();
				// A paragraph whose style pushed spacing consumes one entry and leaves zero
				// spacing; otherwise the default returns. In pre, or when no table is being built,
				// both values are then forced to zero.
				if (spaceBeforeStack.Count >= 1)
				{
					spaceBeforeStack.RemoveAt(spaceBeforeStack.Count - 1);
					paraFormat.m_spaceBefore = 0;
				}
				else
				{
					paraFormat.m_spaceBefore = (int)defaultParagraphSpacing;
				}
				if (spaceAfterStack.Count >= 1)
				{
					spaceAfterStack.RemoveAt(spaceAfterStack.Count - 1);
					paraFormat.m_spaceAfter = 0;
				}
				else
				{
					paraFormat.m_spaceAfter = (int)defaultParagraphSpacing;
				}
				// Line spacing and the left and right indents go back to zero for the next
				// paragraph.
				paraFormat.m_lineSpacing.SetFixed(0);
				paraFormat.m_leftIndent = 0;
				paraFormat.m_rightIndent = 0;
				if (inPre)
				{
					paraFormat.m_spaceAfter = 0;
					paraFormat.m_spaceBefore = 0;
				}
				if (currentTable == null)
				{
					paraFormat.m_spaceAfter = 0;
					paraFormat.m_spaceBefore = 0;
				}
				writer.SyncParaFormat(paraFormat);
				LogMessage(string.Concat(new object[]
				{
					"paragraph end2: before: ",
					paraFormat.m_spaceBefore,
					" after: ",
					paraFormat.m_spaceAfter
				}));
				return;
			}
			if (tagName == "br")
			{
				return;
			}
			if (tagName == "u")
			{
				charFormat.m_underline = 0;
				return;
			}
			if (tagName == "hr")
			{
				charFormat.m_underline = 0;
				return;
			}
			// Heading ends pop the bold and size entries pushed at the start and end the
			// paragraph. When the next sibling is another heading, the paragraph is not ended
			// here, because that heading's start ends it.
			if (tagName == "h1" || tagName == "h2" || tagName == "h3" || tagName == "h4" || tagName == "h5" || tagName == "h6" || tagName == "h7")
			{
				if (boldStack.Count >= 1)
				{
					bool bold = false;
					boldStack.RemoveAt(boldStack.Count - 1);
					if (boldStack.Count > 1)
					{
						bold = (bool)boldStack[boldStack.Count - 1];
					}
					charFormat.m_bold = bold;
				}
				else
				{
					charFormat.m_bold = false;
				}
				if (fontSizeStack.Count > 1)
				{
					fontSizeStack.RemoveAt(fontSizeStack.Count - 1);
					charFormat.m_fontSize = (short)fontSizeStack[fontSizeStack.Count - 1];
				}
				writer.SyncCharFormat(charFormat);
				if (node.NextSibling != null)
				{
					string nextName = node.NextSibling.Name.Trim();
					if (!(nextName == "h1") && !(nextName == "h2") && !(nextName == "h3") && !(nextName == "h4") && !(nextName == "h5") && !(nextName == "h6") && !(nextName == "h7"))
					{
						writer.ExternalEndParagraph();
						return;
					}
				}
				else
				{
					writer.ExternalEndParagraph();
					return;
				}
			}
			else
			{
				// Pops colour and size only while more than one entry remains, and pops a font
				// whenever the current font index is above 0, then syncs the restored format.
				if (tagName == "font")
				{
					if (colorIndexStack.Count > 1)
					{
						colorIndexStack.RemoveAt(colorIndexStack.Count - 1);
						int colorIndex = (int)colorIndexStack[colorIndexStack.Count - 1];
						charFormat.m_color = (short)colorIndex;
					}
					if ((int)charFormat.m_fontTableIndex > 0)
					{
						fontIndexStack.RemoveAt(fontIndexStack.Count - 1);
						int fontIndex = (int)fontIndexStack[fontIndexStack.Count - 1];
						charFormat.m_fontTableIndex = (short)fontIndex;
					}
					if (fontSizeStack.Count > 1)
					{
						fontSizeStack.RemoveAt(fontSizeStack.Count - 1);
						charFormat.m_fontSize = (short)fontSizeStack[fontSizeStack.Count - 1];
					}
					if (fontStyleIndentStack.Count > 1)
					{
						fontStyleIndentStack.RemoveAt(fontStyleIndentStack.Count - 1);
					}
					isChpDirty = true;
					writer.SyncCharFormat(charFormat);
					return;
				}
				// Closing big pops whenever the stack has an entry; when the stack was empty, it
				// sets level 2 (20).
				if (tagName == "big")
				{
					if (fontSizeStack.Count >= 1)
					{
						fontSizeStack.RemoveAt(fontSizeStack.Count - 1);
						if (fontSizeStack.Count >= 1)
						{
							charFormat.m_fontSize = (short)fontSizeStack[fontSizeStack.Count - 1];
							return;
						}
						return;
					}
					else
					{
						charFormat.m_fontSize = (short)GetFontHalfPoints(2);
						return;
					}
				}
				else
				{
					if (tagName == "small")
					{
						charFormat.m_fontSize = (short)GetFontHalfPoints(3);
						return;
					}
					if (tagName == "body")
					{
						return;
					}
					// A non-left alignment set by the image's align attribute is reset to left and
					// synced.
					if (tagName == "img")
					{
						if (paraFormat.m_alignment != 0)
						{
							paraFormat.m_alignment = (byte)ParseAlignment("left");
							writer.SyncParaFormat(paraFormat);
							return;
						}
						return;
					}
					else
					{
						// Leaves pre mode and ends its last paragraph. It then restores the
						// default spacing and pops the Courier New and size entries when present,
						// before syncing the restored character format.
						if (tagName == "pre")
						{
							inPre = false;
							writer.ExternalEndParagraph();
							paraFormat.m_spaceAfter = (int)defaultParagraphSpacing;
							paraFormat.m_spaceBefore = (int)defaultParagraphSpacing;
							writer.SyncParaFormat(paraFormat);
							if ((int)charFormat.m_fontTableIndex > 0)
							{
								fontIndexStack.RemoveAt(fontIndexStack.Count - 1);
								if (fontIndexStack.Count > 0)
								{
									int fontIndex = (int)fontIndexStack[fontIndexStack.Count - 1];
									charFormat.m_fontTableIndex = (short)fontIndex;
								}
							}
							if (fontSizeStack.Count > 1)
							{
								fontSizeStack.RemoveAt(fontSizeStack.Count - 1);
								charFormat.m_fontSize = (short)fontSizeStack[fontSizeStack.Count - 1];
							}
							writer.SyncCharFormat(charFormat);
							return;
						}
						if (tagName == "strong")
						{
							if (boldStack.Count >= 1)
							{
								bool bold = false;
								boldStack.RemoveAt(boldStack.Count - 1);
								if (boldStack.Count > 1)
								{
									bold = (bool)boldStack[boldStack.Count - 1];
								}
								charFormat.m_bold = bold;
								return;
							}
							charFormat.m_bold = false;
							return;
						}
						else
						{
							if (tagName == "em")
							{
								charFormat.m_italic = false;
								return;
							}
							if (tagName == "sub")
							{
								charFormat.m_vertAdjustment = 0;
								return;
							}
							if (tagName == "sup")
							{
								charFormat.m_vertAdjustment = 0;
								return;
							}
							if (tagName == "strike")
							{
								charFormat.m_strikeout = false;
								return;
							}
							// When text follows the item directly, a '\r' is inserted and
							// inListItem is set again. That text continues as part of the item
							// instead of receiving the stray-text indent.
							if (tagName == "li")
							{
								inListItem = false;
								if (node.NextSibling != null && node.NextSibling.Name == "#text")
								{
									writer.ExternalInsertChar('\r');
									inListItem = true;
									return;
								}
							}
							else if (tagName == "ul")
							{
								// Recomputes the left indent for the levels still open. When no
								// list remains, the default spacing returns, the paragraph ends,
								// the indent goes to 0 and tabPosition goes to (int)0.5, which is
								// 0, so the next list's first tab stop is again 1080.
								unorderedListLevel--;
								if (unorderedListLevel + orderedListLevel > 0)
								{
									indent = (int)ConvertToTwips(listTabWidth.ToString(CultureInfo.InvariantCulture) + "in", 3);
									paraFormat.m_leftIndent = (unorderedListLevel + orderedListLevel) * indent;
								}
								if (unorderedListLevel + orderedListLevel <= 0)
								{
									SetParagraphSpacing(ref paraFormat, -1);
									writer.ExternalEndParagraph();
									paraFormat.m_leftIndent = (unorderedListLevel + orderedListLevel) * indent;
									writer.SyncParaFormat(paraFormat);
									tabPosition = (int)listTabWidth;
									return;
								}
							}
							else if (tagName == "ol")
							{
								// Pops one entry per counted item, which for a plain list removes
								// its start entry and every pushed counter. It then sets
								// orderedItemCount back to 1, so an enclosing list's next item
								// increments the counter left on top.
								char startChar = '1';
								for (int j = 0; j < orderedItemCount; j++)
								{
									if (listCounterStack.Count >= 1)
									{
										listCounterStack.Pop();
									}
								}
								if (listCounterStack.Count >= 1)
								{
									startChar = (char)((int)listCounterStack.Peek());
								}
								orderedItemCount = 1;
								LogMessage(string.Concat(new object[]
								{
									" start ol ",
									startChar,
									" level: ",
									orderedListLevel
								}));
								orderedListLevel--;
								if (unorderedListLevel + orderedListLevel > 0)
								{
									indent = (int)ConvertToTwips(listTabWidth.ToString(CultureInfo.InvariantCulture) + "in", 3);
									paraFormat.m_leftIndent = (unorderedListLevel + orderedListLevel) * indent;
								}
								if (unorderedListLevel + orderedListLevel <= 0)
								{
									SetParagraphSpacing(ref paraFormat, -1);
									paraFormat.m_leftIndent = (unorderedListLevel + orderedListLevel) * indent;
									writer.ExternalEndParagraph();
									tabPosition = (int)listTabWidth;
									return;
								}
							}
							else
							{
								// The end of a nested table only pops its saved position; the end
								// of a top-level table is reported to the writer.
								if (tagName == "table")
								{
									if (nestedTableStack.Count > 0)
									{
										nestedTableStack.Pop();
									}
									else
									{
										writer.ExternalTableEnd();
									}
									tableDepth--;
									return;
								}
								// Outside nested tables, a row end is reported to the writer and
								// rowIndex returns to -1.
								if (tagName == "tr")
								{
									if (nestedTableStack.Count <= 0)
									{
										rowIndex--;
										writer.ExternalTableRowEnd();
										currentRowStyle = new BoxStyle();
										return;
									}
								}
								else if (tagName == "td" || tagName == "th")
								{
									// Outside nested tables, a cell end is reported to the writer
									// and currentCell is cleared, so a later table start counts as
									// top-level again.
									if (nestedTableStack.Count <= 0)
									{
										cellIndex--;
										writer.ExternalTableCellEnd();
										currentCell = null;
									}
									// At depth 0 or below, the font size is restored from the
									// stack, or set to 24 when only the base entry remains.
									if (tableDepth <= 0)
									{
										if (fontSizeStack.Count > 1)
										{
											fontSizeStack.RemoveAt(fontSizeStack.Count - 1);
											charFormat.m_fontSize = (short)fontSizeStack[fontSizeStack.Count - 1];
											writer.SyncCharFormat(charFormat);
											return;
										}
										charFormat.m_fontSize = 24;
										writer.SyncCharFormat(charFormat);
										return;
									}
								}
								else if (tagName == "#text")
								{
									// Reverses the 360-twip stray-text indent, and clears
									// inListItem when this text follows an li.
									if (inTitle)
									{
										return;
									}
									if (unorderedListLevel + orderedListLevel > 0 && !inListItem)
									{
										indent = (int)ConvertToTwips(".25in".ToString(), 3);
										paraFormat.m_leftIndent -= indent;
									}
									if (node.PreviousSibling != null && node.PreviousSibling.Name == "li" && inListItem)
									{
										inListItem = false;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies the declarations of a style attribute. The value is split at ';' and each
		/// declaration at ':'; only declarations with both a name and a value are used, lowercased
		/// and trimmed, and a value containing another ':' keeps only the text before it. Paragraph
		/// and character effects go straight to the formats, while width, height, borders, padding
		/// and spacing are gathered in locals and copied to the current cell or table at the end,
		/// according to tagName. Both out flags start false and report only this attribute's
		/// changes.
		/// </summary>
		private void ApplyStyleAttribute(XmlAttribute xmlAttribute, int BASE_FONT_SIZE, ParaFormat paraFormat, CharFormat charFormat, FontEntry fontEntry, out bool isChpDirty, out bool isParDirty, string tagName)
		{
			isChpDirty = false;
			isParDirty = false;
			if (xmlAttribute.Value == null)
			{
				return;
			}
			if (xmlAttribute.Value.Length == 0)
			{
				return;
			}
			CellMargins borderWidth = new CellMargins();
			Border border = new Border();
			border.TopColor = Color.Empty;
			border.RightColor = Color.Empty;
			border.BottomColor = Color.Empty;
			border.LeftColor = Color.Empty;
			BorderLineStyle borderLineStyle = BorderLineStyle.None;
			DataDynamics.ActiveReports.Padding padding = new DataDynamics.ActiveReports.Padding();
			SpacingEdges spacing = new SpacingEdges();
			// Default padding and spacing are 0.002, in the inch units that ApplyPadding and
			// ApplySpacing write; width -1 marks that no width was given.
			padding.Value = 0.002f;
			spacing.Value = 0.002f;
			float width = -1f;
			float height = 0f;
			char[] declarationSeparator = new char[]
			{
				';'
			};
			char[] valueSeparator = new char[]
			{
				':'
			};
			string[] declarations = xmlAttribute.Value.Split(declarationSeparator);
			int declarationCount = declarations.Length;
			for (int i = 0; i < declarationCount; i++)
			{
				string[] pair = declarations[i].Split(valueSeparator);
				// Declarations without ':' are skipped, including the empty text after a trailing
				// ';'.
				if (pair == null || pair.Length > 1)
				{
					string propertyName = pair[0].ToLower(CultureInfo.InvariantCulture).Trim();
					if (propertyName != null && propertyName.Length != 0)
					{
						string propertyValue = pair[1].ToLower(CultureInfo.InvariantCulture).Trim();
						if (propertyValue != null && propertyValue.Length != 0)
						{
							CssProperty property = GetCssProperty(propertyName);
							switch (property)
							{
							case CssProperty.TextAlign:
								paraFormat.m_alignment = (byte)ParseAlignment(propertyValue);
								isParDirty = true;
								break;

							case CssProperty.LineHeight:
							{
								// line-height sets the line spacing and puts half of it above and
								// half below. "24pt" gives 480 twips and 240 on each side, both
								// pushed so that the p start keeps them.
								int lineHeight = ConvertLineHeight(propertyValue, BASE_FONT_SIZE, charFormat);
								paraFormat.m_lineSpacing.m_iSpacing = lineHeight;
								paraFormat.m_spaceBefore = lineHeight / 2;
								spaceBeforeStack.Add(paraFormat.m_spaceBefore);
								paraFormat.m_spaceAfter = lineHeight / 2;
								spaceAfterStack.Add(paraFormat.m_spaceAfter);
								isParDirty = true;
								break;
							}
							case CssProperty.TextIndent:
							{
								int textIndent = (int)ConvertToTwips(propertyValue, BASE_FONT_SIZE);
								// Ignored once a font tag's style has recorded an indent.
								if (fontStyleIndentStack.Count < 1)
								{
									paraFormat.m_firstLineIndent = textIndent;
									textIndentStack.Add(paraFormat.m_firstLineIndent);
									isParDirty = true;
								}
								break;
							}
							case CssProperty.FontFamily:
							{
								// Only the first family of a list is used: "arial, sans-serif"
								// gives "arial", already lowercased.
								int commaIndex = propertyValue.IndexOf(',');
								string fontName = null;
								if (commaIndex == -1)
								{
									fontName = propertyValue;
								}
								else
								{
									fontName = propertyValue.Substring(0, commaIndex);
								}
								if (fontEntry == null)
								{
									fontEntry = new FontEntry();
								}
								fontEntry.m_name = fontName;
								int fontIndex = 0;
								if (fontTable.Contains(fontEntry.m_name))
								{
									fontIndex = (int)fontTable[fontEntry.m_name];
									charFormat.m_fontTableIndex = (short)fontIndex;
									fontIndexStack.Add(fontIndex);
									isChpDirty = true;
								}
								else
								{
									fontIndex = 0;
									writer.ExternalMergeFont(fontEntry, out fontIndex);
									fontTable[fontEntry.m_name] = fontIndex;
									charFormat.m_fontTableIndex = (short)fontIndex;
									fontIndexStack.Add(fontIndex);
									isChpDirty = true;
								}
								break;
							}
							case CssProperty.Color:
								ApplyColor(property, propertyValue, ref charFormat, ref isChpDirty, ref paraFormat, ref isParDirty);
								break;

							case CssProperty.FontSize:
							{
								// Twips × 0.75 / 7.5 equals twips / 10. "12pt" and "16px" are both
								// 240 twips and give 24, the value GetFontHalfPoints returns for
								// level 3.
								float fontSize = ConvertToTwips(propertyValue, BASE_FONT_SIZE);
								fontSize *= 0.75f;
								fontSize /= 7.5f;
								charFormat.m_fontSize = (short)fontSize;
								fontSizeStack.Add(charFormat.m_fontSize);
								isChpDirty = true;
								break;
							}
							case CssProperty.MarginTop:
							case CssProperty.MarginBottom:
							case CssProperty.MarginLeft:
							case CssProperty.MarginRight:
							case CssProperty.Display:
								ApplyMargins(property, propertyValue, ref paraFormat, ref isParDirty);
								break;

							case CssProperty.PaddingTop:
							case CssProperty.PaddingRight:
							case CssProperty.PaddingBottom:
							case CssProperty.PaddingLeft:
							case CssProperty.Padding:
								// Padding inside a cell marks that cell IsHidden before the values
								// are gathered.
								if (currentTable != null && currentCell != null)
								{
									currentCell.IsHidden = true;
								}
								ApplyPadding(property, propertyValue, ref padding);
								break;

							case CssProperty.BorderTopWidth:
							case CssProperty.BorderRightWidth:
							case CssProperty.BorderBottomWidth:
							case CssProperty.BorderLeftWidth:
							case CssProperty.BorderWidth:
							case CssProperty.BorderColor:
							case CssProperty.BorderStyle:
							case CssProperty.BorderTop:
							case CssProperty.BorderRight:
							case CssProperty.BorderBottom:
							case CssProperty.BorderLeft:
							case CssProperty.Border:
								// Any border property on a cell sets its RenderEnabled to false
								// before the values are gathered.
								if (currentCell != null)
								{
									currentCell.RenderEnabled = false;
								}
								ApplyBorder(property, propertyValue, ref currentTable, ref currentCell, ref border, ref borderLineStyle, ref borderWidth);
								break;

							case CssProperty.BorderSpacing:
								ApplySpacing(property, propertyValue, ref spacing);
								break;

							// Widths that are not percentages are converted from twips to inches.
							case CssProperty.Width:
								width = ConvertToTwips(propertyValue, BASE_FONT_SIZE);
								if (propertyValue == null || !propertyValue.TrimEnd(new char[0]).EndsWith("%"))
								{
									width /= 1440f;
								}
								break;

							case CssProperty.Height:
								// Percentage heights become 0; other heights are converted to
								// inches.
								height = ConvertToTwips(propertyValue, BASE_FONT_SIZE);
								if (propertyValue != null && propertyValue.TrimEnd(new char[0]).EndsWith("%"))
								{
									height = 0f;
								}
								else
								{
									height /= 1440f;
								}
								break;

							case CssProperty.TableLayout:
								if (currentTable != null)
								{
									if (propertyValue != null)
									{
										if (!(propertyValue == "fixed"))
										{
											if (propertyValue == "auto")
											{
												currentTable.LayoutMode = SplitMode.Auto;
											}
										}
										else
										{
											currentTable.LayoutMode = SplitMode.Fixed;
										}
									}
								}
								break;
							}
						}
					}
				}
			}
			// A td style copies onto the cell the gathered width, the positive border widths, the
			// non-empty border colours, the border styles other than None, and all four padding
			// values.
			if ("td" == tagName && currentTable != null && currentCell != null)
			{
				currentCell.Attributes2.Width.Value = width;
				currentCell.Attributes2.Width.Type = UnitType.Inches;
				if (borderWidth.Top > 0f)
				{
					currentCell.Margins.Top = borderWidth.Top;
				}
				if (borderWidth.Left > 0f)
				{
					currentCell.Margins.Left = borderWidth.Left;
				}
				if (borderWidth.Bottom > 0f)
				{
					currentCell.Margins.Bottom = borderWidth.Bottom;
				}
				if (borderWidth.Right > 0f)
				{
					currentCell.Margins.Right = borderWidth.Right;
				}
				if (border.TopColor != Color.Empty)
				{
					currentCell.Attributes2.Border.TopColor = border.TopColor;
				}
				if (border.RightColor != Color.Empty)
				{
					currentCell.Attributes2.Border.RightColor = border.RightColor;
				}
				if (border.BottomColor != Color.Empty)
				{
					currentCell.Attributes2.Border.BottomColor = border.BottomColor;
				}
				if (border.LeftColor != Color.Empty)
				{
					currentCell.Attributes2.Border.LeftColor = border.LeftColor;
				}
				if (border.TopStyle != BorderLineStyle.None)
				{
					currentCell.Attributes2.Border.TopStyle = border.TopStyle;
				}
				if (border.LeftStyle != BorderLineStyle.None)
				{
					currentCell.Attributes2.Border.LeftStyle = border.LeftStyle;
				}
				if (border.BottomStyle != BorderLineStyle.None)
				{
					currentCell.Attributes2.Border.BottomStyle = border.BottomStyle;
				}
				if (border.RightStyle != BorderLineStyle.None)
				{
					currentCell.Attributes2.Border.RightStyle = border.RightStyle;
				}
				currentCell.Attributes2.Padding.Top.Value = padding.Top.Value;
				currentCell.Attributes2.Padding.Right.Value = padding.Right.Value;
				currentCell.Attributes2.Padding.Bottom.Value = padding.Bottom.Value;
				currentCell.Attributes2.Padding.Left.Value = padding.Left.Value;
			}
			else if ("table" == tagName && currentTable != null && currentCell == null)
			{
				currentTable.Format.Width.Value = width;
				currentTable.Format.Width.Type = UnitType.Inches;
				currentTable.Format.Width.Value = pageWidth;
				currentTable.Format.Width.Type = UnitType.Inches;
				currentTable.Format.Height.Value = height;
				currentTable.Format.Height.Type = UnitType.Inches;
				if (borderWidth.Top > 0f)
				{
					currentTable.LayoutSettingsProperty.Top = borderWidth.Top;
				}
				if (borderWidth.Left > 0f)
				{
					currentTable.LayoutSettingsProperty.Left = borderWidth.Left;
				}
				if (borderWidth.Bottom > 0f)
				{
					currentTable.LayoutSettingsProperty.Bottom = borderWidth.Bottom;
				}
				if (borderWidth.Right > 0f)
				{
					currentTable.LayoutSettingsProperty.Right = borderWidth.Right;
				}
				if (border.TopColor != Color.Empty)
				{
					currentTable.OuterBorder.TopColor = border.TopColor;
				}
				if (border.RightColor != Color.Empty)
				{
					currentTable.OuterBorder.RightColor = border.RightColor;
				}
				if (border.BottomColor != Color.Empty)
				{
					currentTable.OuterBorder.BottomColor = border.BottomColor;
				}
				if (border.LeftColor != Color.Empty)
				{
					currentTable.OuterBorder.LeftColor = border.LeftColor;
				}
				if (border.TopStyle != BorderLineStyle.None)
				{
					currentTable.OuterBorder.TopStyle = border.TopStyle;
				}
				if (border.LeftStyle != BorderLineStyle.None)
				{
					currentTable.OuterBorder.LeftStyle = border.LeftStyle;
				}
				if (border.BottomStyle != BorderLineStyle.None)
				{
					currentTable.OuterBorder.BottomStyle = border.BottomStyle;
				}
				if (border.RightStyle != BorderLineStyle.None)
				{
					currentTable.OuterBorder.RightStyle = border.RightStyle;
				}
				if (cellPaddingSet)
				{
					padding.Value = currentTable.Format.CellPadding.Value;
				}
				currentTable.Format.CellPadding.Top.Value = padding.Top.Value;
				currentTable.Format.CellPadding.Right.Value = padding.Right.Value;
				currentTable.Format.CellPadding.Bottom.Value = padding.Bottom.Value;
				currentTable.Format.CellPadding.Left.Value = padding.Left.Value;
				if (cellSpacingSet)
				{
					spacing.Value = currentTable.Format.CellSpacing.Value;
				}
				currentTable.Format.CellSpacing.Top.Value = spacing.Top.Value;
				currentTable.Format.CellSpacing.Right.Value = spacing.Right.Value;
				currentTable.Format.CellSpacing.Bottom.Value = spacing.Bottom.Value;
				currentTable.Format.CellSpacing.Left.Value = spacing.Left.Value;
			}
			borderWidth = null;
			border = null;
			padding = null;
			spacing = null;
		}

		/// <summary>
		/// Routes one border property into the gathered border, line style and width values.
		/// Properties with several values follow the order top, right-and-left, bottom, left: the
		/// first value sets all four sides, the second overwrites right and left, the third bottom,
		/// and the fourth left.
		/// </summary>
		private void ApplyBorder(CssProperty eBorder, string attVal, ref ReportTable table, ref TableCell cell, ref Border border, ref BorderLineStyle borderLineStyle, ref CellMargins borderWidth)
		{
			float width = ParseBorderWidth(attVal, ref borderLineStyle);
			if (eBorder == CssProperty.BorderWidth)
			{
				StringCollection values = SplitValues(attVal);
				for (int i = 0; i < values.Count; i++)
				{
					width = ParseBorderWidth(values[i], ref borderLineStyle);
					switch (i + 1)
					{
					case 1:
						if (width == -1f)
						{
							border.TopStyle = borderLineStyle;
							border.RightStyle = borderLineStyle;
							border.BottomStyle = borderLineStyle;
							border.LeftStyle = borderLineStyle;
						}
						else
						{
							borderWidth.Top = width / 1440f;
							borderWidth.Right = width / 1440f;
							borderWidth.Bottom = width / 1440f;
							borderWidth.Left = width / 1440f;
						}
						break;

					case 2:
						if (width == -1f)
						{
							border.RightStyle = borderLineStyle;
							border.LeftStyle = borderLineStyle;
						}
						else
						{
							borderWidth.Right = width;
							borderWidth.Left = width;
						}
						break;

					case 3:
						if (width == -1f)
						{
							border.BottomStyle = borderLineStyle;
						}
						else
						{
							borderWidth.Bottom = width;
						}
						break;

					case 4:
						if (width == -1f)
						{
							border.LeftStyle = borderLineStyle;
						}
						else
						{
							borderWidth.Left = width;
						}
						break;
					}
				}
				return;
			}
			if (eBorder == CssProperty.BorderTopWidth)
			{
				if (width == -1f)
				{
					border.TopStyle = borderLineStyle;
					return;
				}
				borderWidth.Top = width / 1440f;
				return;
			}
			else if (eBorder == CssProperty.BorderRightWidth)
			{
				width = ParseBorderWidth(attVal, ref borderLineStyle);
				if (width == -1f)
				{
					border.RightStyle = borderLineStyle;
					return;
				}
				borderWidth.Right = width / 1440f;
				return;
			}
			else if (eBorder == CssProperty.BorderBottomWidth)
			{
				if (width == -1f)
				{
					border.BottomStyle = borderLineStyle;
					return;
				}
				borderWidth.Bottom = width / 1440f;
				return;
			}
			else if (eBorder == CssProperty.BorderLeftWidth)
			{
				if (width == -1f)
				{
					border.LeftStyle = borderLineStyle;
					return;
				}
				borderWidth.Left = width / 1440f;
				return;
			}
			else
			{
				if (eBorder == CssProperty.BorderColor)
				{
					// border-color "red blue" colours top and bottom red, and left and right blue.
					StringCollection colorValues = SplitValues(attVal);
					for (int j = 0; j < colorValues.Count; j++)
					{
						Color borderColor = ParseColor(colorValues[j]);
						switch (j + 1)
						{
						case 1:
							border.TopColor = borderColor;
							border.RightColor = borderColor;
							border.BottomColor = borderColor;
							border.LeftColor = borderColor;
							break;

						case 2:
							border.RightColor = borderColor;
							border.LeftColor = borderColor;
							break;

						case 3:
							border.BottomColor = borderColor;
							break;

						case 4:
							border.LeftColor = borderColor;
							break;
						}
					}
					return;
				}
				// border-style updates only the shared borderLineStyle; side styles are assigned
				// by the shorthand and width handling.
				if (eBorder == CssProperty.BorderStyle)
				{
					ParseBorderStyle(-1f, attVal, ref borderLineStyle);
					return;
				}
				if (eBorder == CssProperty.BorderTop || eBorder == CssProperty.BorderRight || eBorder == CssProperty.BorderBottom || eBorder == CssProperty.BorderLeft || eBorder == CssProperty.Border)
				{
					ApplyBorderShorthand(eBorder, attVal, ref border, ref borderLineStyle, ref borderWidth);
					return;
				}
				return;
			}
		}

		/// <summary>
		/// Converts the value to twips and applies one margin side. Top and bottom become paragraph
		/// spacing and are pushed so the p start keeps them; right becomes the right indent.
		/// </summary>
		private void ApplyMargins(CssProperty eMargins, string attVal, ref ParaFormat paraFormat, ref bool isParDirty)
		{
			int margin = (int)ConvertToTwips(attVal, 3);
			if (eMargins == CssProperty.MarginTop)
			{
				paraFormat.m_spaceBefore = margin;
				spaceBeforeStack.Add(paraFormat.m_spaceBefore);
				isParDirty = true;
				return;
			}
			if (eMargins == CssProperty.MarginBottom)
			{
				paraFormat.m_spaceAfter = margin;
				spaceAfterStack.Add(paraFormat.m_spaceAfter);
				isParDirty = true;
				return;
			}
			if (eMargins == CssProperty.MarginLeft)
			{
				// Inside a table, margin-left moves the table's origin right by the value in
				// inches; with tableDepth at 0 or above but no table object, nothing changes.
				// Outside tables, it becomes the paragraph's left indent.
				if (tableDepth >= 0)
				{
					if (currentTable != null)
					{
						currentTable.Origin = new PointF(currentTable.Origin.X + (float)margin / 1440f, currentTable.Origin.Y);
						return;
					}
				}
				else
				{
					paraFormat.m_leftIndent = margin;
					leftIndentStack.Add(paraFormat.m_leftIndent);
					isParDirty = true;
				}
				return;
			}
			if (eMargins == CssProperty.MarginRight)
			{
				paraFormat.m_rightIndent = margin;
				rightIndentStack.Add(paraFormat.m_rightIndent);
				isParDirty = true;
				return;
			}
			if (eMargins == CssProperty.Display)
			{
				StringCollection values = SplitValues(attVal);
				for (int i = 0; i < values.Count; i++)
				{
					margin = (int)ConvertToTwips(values[i], 3);
					switch (i + 1)
					{
					case 1:
						paraFormat.m_spaceBefore = margin;
						spaceBeforeStack.Add(paraFormat.m_spaceBefore);
						paraFormat.m_rightIndent = margin;
						rightIndentStack.Add(paraFormat.m_rightIndent);
						paraFormat.m_spaceAfter = margin;
						spaceAfterStack.Add(paraFormat.m_spaceAfter);
						paraFormat.m_leftIndent = margin;
						leftIndentStack.Add(paraFormat.m_leftIndent);
						break;

					case 2:
						paraFormat.m_rightIndent = margin;
						rightIndentStack.Add(paraFormat.m_rightIndent);
						paraFormat.m_leftIndent = margin;
						leftIndentStack.Add(paraFormat.m_leftIndent);
						break;

					case 3:
						paraFormat.m_spaceAfter = margin;
						spaceAfterStack.Add(paraFormat.m_spaceAfter);
						break;

					case 4:
						paraFormat.m_leftIndent = margin;
						leftIndentStack.Add(paraFormat.m_leftIndent);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Fills the padding sides in inches. The padding shorthand follows the same value order as
		/// borders: "4px 8px" gives 60 twips (about 0.042 in) on all sides, then 120 twips (about
		/// 0.083 in) on right and left.
		/// </summary>
		private void ApplyPadding(CssProperty ePadding, string attVal, ref DataDynamics.ActiveReports.Padding padding)
		{
			float value = ConvertToTwips(attVal, 3);
			if (ePadding == CssProperty.Padding)
			{
				StringCollection values = SplitValues(attVal);
				for (int i = 0; i < values.Count; i++)
				{
					value = ConvertToTwips(values[i], 3);
					switch (i + 1)
					{
					case 1:
						padding.Top.Value = value / 1440f;
						padding.Right.Value = value / 1440f;
						padding.Bottom.Value = value / 1440f;
						padding.Left.Value = value / 1440f;
						break;

					case 2:
						padding.Right.Value = value / 1440f;
						padding.Left.Value = value / 1440f;
						break;

					case 3:
						padding.Bottom.Value = value / 1440f;
						break;

					case 4:
						padding.Left.Value = value / 1440f;
						break;
					}
				}
				return;
			}
			if (ePadding == CssProperty.PaddingTop)
			{
				padding.Top.Value = value / 1440f;
				return;
			}
			if (ePadding == CssProperty.PaddingRight)
			{
				padding.Right.Value = value / 1440f;
				return;
			}
			if (ePadding == CssProperty.PaddingBottom)
			{
				padding.Bottom.Value = value / 1440f;
				return;
			}
			if (ePadding == CssProperty.PaddingLeft)
			{
				padding.Left.Value = value / 1440f;
			}
		}

		/// <summary>
		/// Handles only border-spacing. Each value is halved: "4px" gives 30 twips, about 0.021 in,
		/// on all sides, and a second value sets top and bottom. More than two values set all sides
		/// to 0.02.
		/// </summary>
		private void ApplySpacing(CssProperty eSpacing, string attVal, ref SpacingEdges spacing)
		{
			if (eSpacing != CssProperty.BorderSpacing)
			{
				return;
			}
			StringCollection values = SplitValues(attVal);
			if (values.Count > 2)
			{
				spacing.Value = 0.02f;
				return;
			}
			for (int i = 0; i < values.Count; i++)
			{
				float value = ConvertToTwips(values[i], 3) / 2f;
				switch (i + 1)
				{
				case 1:
					spacing.Left.Value = value / 1440f;
					spacing.Top.Value = value / 1440f;
					spacing.Right.Value = value / 1440f;
					spacing.Bottom.Value = value / 1440f;
					break;

				case 2:
					spacing.Top.Value = value / 1440f;
					spacing.Bottom.Value = value / 1440f;
					break;
				}
			}
		}

		/// <summary>
		/// A colour already known reuses its index; a new one is merged and cached, and either way
		/// the index is pushed for the close phase. A colour that fails to parse becomes
		/// Color.Empty, which pushes nothing, yet the character format is still marked dirty.
		/// </summary>
		private void ApplyColor(CssProperty eMisc, string attVal, ref CharFormat charFormat, ref bool isChpDirty, ref ParaFormat paraFormat, ref bool isParDirty)
		{
			if (eMisc != CssProperty.Color)
			{
				return;
			}
			Color color = ParseColor(attVal);
			int colorIndex = 0;
			if (colorTable.ContainsKey(color))
			{
				colorIndex = (int)colorTable[color];
				charFormat.m_color = (short)colorIndex;
				colorIndexStack.Add(colorIndex);
			}
			else if (color != Color.Empty)
			{
				colorIndex = 0;
				writer.ExternalMergeColor(color, out colorIndex);
				colorTable[color] = colorIndex;
				charFormat.m_color = (short)colorIndex;
				colorIndexStack.Add(colorIndex);
			}
			isChpDirty = true;
		}

		/// <summary>
		/// Reads the number of an HTML font size and uses it as a level 1-7, whatever unit follows
		/// it. "5" gives 36, anything above 7 gives level 7 (72), fractions are truncated, and
		/// out-of-range levels such as 0 or -1 give 24. Empty input, or text that is not a number,
		/// gives the base level's value, and the latter also records an error.
		/// </summary>
		private int ConvertFontSize(string input, int BASE_FONT_SIZE, CharFormat charFormat)
		{
			int defaultSize = GetFontHalfPoints(BASE_FONT_SIZE);
			if (input == null || input.Length == 0)
			{
				return defaultSize;
			}
			float value = 0f;
			input = input.Trim().ToLower(CultureInfo.InvariantCulture);
			int result;
			try
			{
				if (input.EndsWith("em"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("em")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("%"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("%")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("pt"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("pt")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("pc"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("pc")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("in"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("in")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("cm"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("cm")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("px"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("px")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("mm"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("mm")), CultureInfo.InvariantCulture);
				}
				else
				{
					value = float.Parse(input, CultureInfo.InvariantCulture);
				}
				int level = 0;
				int halfPoints = 0;
				if (value > 7f)
				{
					level = 7;
					halfPoints = GetFontHalfPoints(level);
				}
				else
				{
					halfPoints = GetFontHalfPoints((int)value);
				}
				result = halfPoints;
			}
			catch (FormatException ex)
			{
				errors.AddError("Error ConvertHtmlUnitsToRtfUnitsInPointsForFontTag(): " + ex.Message.ToString());
				result = defaultSize;
			}
			catch (OperationFailedException ex)
			{
				errors.AddError("Error ConvertHtmlUnitsToRtfUnitsInPointsForFontTag(): " + ex.Message.ToString());
				result = defaultSize;
			}
			return result;
		}

		/// <summary>
		/// Converts a CSS length to twips. The factors per unit are: em and pt 20, pc 240, in 1440,
		/// cm 567, mm 56.7, and px 15; a bare number counts as pixels, so "10px" and "10" give 150.
		/// Percentages are of pageWidth in inches, so "50%" with 6.5 gives 4680. "larger" gives 270
		/// and "xx-small" gives 140. Null input gives 1440. Unreadable text also gives 1440 and
		/// records an error, which callers use to detect values that are not lengths.
		/// </summary>
		private float ConvertToTwips(string input, int BASE_FONT_SIZE)
		{
			float value = 0f;
			if (input == null)
			{
				return 1440f;
			}
			input = input.Trim().ToLower(CultureInfo.InvariantCulture);
			float result;
			try
			{
				if (input.EndsWith("em"))
				{
					result = 20f * float.Parse(input.Substring(0, input.IndexOf("em")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("%"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("%")), CultureInfo.InvariantCulture);
					result = pageWidth * value / 100f * 1440f;
				}
				else if (input.EndsWith("pt"))
				{
					result = 20f * float.Parse(input.Substring(0, input.IndexOf("pt")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("pc"))
				{
					result = 240f * float.Parse(input.Substring(0, input.IndexOf("pc")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("in"))
				{
					result = 1440f * float.Parse(input.Substring(0, input.IndexOf("in")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("cm"))
				{
					result = 567f * float.Parse(input.Substring(0, input.IndexOf("cm")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("px"))
				{
					result = 15f * float.Parse(input.Substring(0, input.IndexOf("px")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("mm"))
				{
					result = 567f * float.Parse(input.Substring(0, input.IndexOf("mm")), CultureInfo.InvariantCulture) / 10f;
				}
				else if (input.EndsWith("larger"))
				{
					result = 270f;
				}
				else if (input.EndsWith("xx-small"))
				{
					result = 140f;
				}
				else
				{
					value = float.Parse(input, CultureInfo.InvariantCulture);
					result = value * 15f;
				}
			}
			catch (FormatException ex)
			{
				errors.AddError("Error ConvertHtmlUnitsToTwips(): " + ex.Message.ToString());
				result = 1440f;
			}
			catch (OperationFailedException ex)
			{
				errors.AddError("Error ConvertHtmlUnitsToTwips(): " + ex.Message.ToString());
				result = 1440f;
			}
			return result;
		}

		/// <summary>
		/// Image sizes accept only pixels, with or without px, at 15 twips each, so "100" gives
		/// 1500. Null input gives 3000, and so does any other value, which also records an error.
		/// </summary>
		private int ConvertImageUnitsToTwips(string input, int BASE_FONT_SIZE)
		{
			float value = 3000f;
			if (input == null)
			{
				return (int)value;
			}
			input = input.Trim().ToLower(CultureInfo.InvariantCulture);
			try
			{
				if (input.EndsWith("px"))
				{
					int result = (int)(15f * float.Parse(input.Substring(0, input.IndexOf("px")), CultureInfo.InvariantCulture));
					return result;
				}
				value = float.Parse(input, CultureInfo.InvariantCulture);
				return (int)(value * 15f);
			}
			catch (FormatException ex)
			{
				errors.AddError("Error ConvertImgUnitsToTwips(): the width and height in img tag are specified as numbers only" + ex.Message.ToString());
			}
			catch (OperationFailedException ex)
			{
				errors.AddError("Error ConvertImgUnitsToTwips(): the width and height in img tag are specified as numbers only" + ex.Message.ToString());
			}
			return 3000;
		}

		/// <summary>
		/// Maps a font level 1-7 to 15, 20, 24, 27, 36, 48 or 72; any other level gives 24.
		/// </summary>
		private int GetFontHalfPoints(int sizeValueFrom1To7)
		{
			switch (sizeValueFrom1To7)
			{
			case 1:
				return 15;

			case 2:
				return 20;

			case 3:
				return 24;

			case 4:
				return 27;

			case 5:
				return 36;

			case 6:
				return 48;

			case 7:
				return 72;
			}
			return 24;
		}

		/// <summary>
		/// Returns the step above fontSize on GetFontHalfPoints' scale, so 20 gives 24 and 36 gives
		/// 48. Sizes above 48 give 24.
		/// </summary>
		private int GetLargerFontSize(int fontSize)
		{
			if (fontSize <= 15)
			{
				return 20;
			}
			if (fontSize <= 20)
			{
				return 24;
			}
			if (fontSize <= 24)
			{
				return 27;
			}
			if (fontSize <= 27)
			{
				return 36;
			}
			if (fontSize <= 36)
			{
				return 48;
			}
			if (fontSize <= 48)
			{
				return 72;
			}
			return 24;
		}

		/// <summary>
		/// Converts a line-height to twips with the same unit factors as ConvertToTwips, with three
		/// differences. A bare number is multiplied by 1440, so "1.5" gives 2160. A percentage
		/// gives pageWidth × value / 100 with no twips factor. A bare value that is not a number
		/// gives 0.
		/// </summary>
		private int ConvertLineHeight(string input, int BASE_FONT_SIZE, CharFormat charFormat)
		{
			input = input.ToLower(CultureInfo.InvariantCulture).Trim();
			if (input == null)
			{
				return 0;
			}
			float value = 0f;
			if (input.EndsWith("em"))
			{
				value = 20f * float.Parse(input.Substring(0, input.IndexOf("em")), CultureInfo.InvariantCulture);
			}
			else
			{
				if (input.EndsWith("%"))
				{
					value = float.Parse(input.Substring(0, input.IndexOf("%")), CultureInfo.InvariantCulture);
					return (int)(pageWidth * value / 100f);
				}
				if (input.EndsWith("pt"))
				{
					value = 20f * float.Parse(input.Substring(0, input.IndexOf("pt")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("pc"))
				{
					value = 240f * float.Parse(input.Substring(0, input.IndexOf("pc")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("in"))
				{
					value = 1440f * float.Parse(input.Substring(0, input.IndexOf("in")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("cm"))
				{
					value = 567f * float.Parse(input.Substring(0, input.IndexOf("cm")), CultureInfo.InvariantCulture);
				}
				else if (input.EndsWith("px"))
				{
					value = 15f * float.Parse(input.Substring(0, input.IndexOf("px")), CultureInfo.InvariantCulture);
				}
				else
				{
					if (input.EndsWith("mm"))
					{
						value = 567f * float.Parse(input.Substring(0, input.IndexOf("mm")), CultureInfo.InvariantCulture) / 10f;
						return (int)value;
					}
					try
					{
						value = float.Parse(input, CultureInfo.InvariantCulture);
						return (int)(value * 1440f);
					}
					catch (FormatException)
					{
						return (int)value;
					}
					catch (OperationFailedException)
					{
						return (int)value;
					}
				}
			}
			return (int)value;
		}

		/// <summary>
		/// Accepts rgb(...) forms, hex with or without '#', and the names known to
		/// ColorTranslator.FromHtml. "#ff8000" splits into red 255, green 128 and blue 0. A name
		/// such as "red" first fails as hex, so resolving it still leaves that failure in errors.
		/// Anything unresolved gives Color.Empty.
		/// </summary>
		private Color ParseColor(string htmlColorString)
		{
			if (htmlColorString.Length == 0)
			{
				return Color.Empty;
			}
			string text = htmlColorString.Trim().ToLower(CultureInfo.InvariantCulture);
			if (text.StartsWith("rgb"))
			{
				return ParseRgbColor(text);
			}
			if (text.StartsWith("#"))
			{
				text = text.Substring(1);
			}
			try
			{
				int value = int.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				byte red = (byte)((value & 16711680) / 65536);
				byte green = (byte)((value & 65280) / 256);
				byte blue = (byte)(value & 255);
				return Color.FromArgb((int)red, (int)green, (int)blue);
			}
			catch (FormatException ex)
			{
				errors.AddError("Error with # format in GetColorValues(): " + text + " " + ex.ToString());
				try
				{
					Color result = System.Drawing.ColorTranslator.FromHtml(text);
					return result;
				}
				catch (Exception)
				{
					errors.AddError("Unknown color in GetColorValues(): " + text + " " + ex.ToString());
				}
			}
			catch (OperationFailedException)
			{
				errors.AddError("Error with # format in GetColorValues(): " + text);
			}
			return Color.Empty;
		}

		private Image LoadImage(XmlAttribute xmlAtt, out ImageState.SegmentKind pictType)
		{
			Image result = null;
			pictType = default(ImageState.SegmentKind);
			string text = xmlAtt.Value.Trim().ToLower(CultureInfo.InvariantCulture);
			try
			{
				Uri requestUri = new Uri(text);
				if (requestUri.IsFile)
				{
					if (text.StartsWith("file:///"))
					{
						text = text.Substring(8);
					}
					else if (text.StartsWith("file://"))
					{
						text = text.Substring(7);
					}
					text = text.Replace("|", ":");
					result = Image.FromFile(text);
				}
				else
				{
					WebRequest webRequest = WebRequest.Create(requestUri);
					WebResponse response = webRequest.GetResponse();
					Stream responseStream = response.GetResponseStream();
					result = Image.FromStream(responseStream);
					responseStream.Close();
					response.Close();
				}
			}
			catch (UriFormatException)
			{
				result = LoadImageFromBasePath(text);
			}
			catch (WebException)
			{
				result = null;
			}
			catch (FileNotFoundException)
			{
				result = LoadImageFromBasePath(text);
			}
			catch (Exception)
			{
				result = null;
			}
			if (result != null && (text.EndsWith(".jpeg") || text.EndsWith(".jpg")))
			{
				pictType = ImageState.SegmentKind.Jpeg;
			}
			return result;
		}

		/// <summary>
		/// Resolves a relative path against the directory part of BasePath, cut at its last
		/// backslash. With BasePath dir\page.htm, "a.png" is joined to dir with
		/// Path.DirectorySeparatorChar, while a path already containing a backslash is appended
		/// directly, so "\img\a.png" becomes dir\img\a.png. Any failure gives null.
		/// </summary>
		private Image LoadImageFromBasePath(string uriPath)
		{
			Image result = null;
			try
			{
				string directory = BasePath;
				if (directory != null)
				{
					int lastSeparator = directory.LastIndexOf("\\");
					if (lastSeparator != -1)
					{
						try
						{
							directory = directory.Substring(0, lastSeparator);
						}
						catch (Exception)
						{
						}
					}
				}
				if (directory != null)
				{
					int separatorIndex = uriPath.IndexOf("\\");
					if (separatorIndex == -1)
					{
						uriPath = directory + Path.DirectorySeparatorChar + uriPath;
					}
					else if (separatorIndex != -1)
					{
						uriPath = directory + uriPath;
					}
				}
				result = Image.FromFile(uriPath);
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// A value of 0 clears the spacing before and after. Any other value restores the 114-twip
		/// default, which callers request with -1.
		/// </summary>
		private void SetParagraphSpacing(ref ParaFormat paraFormat, int value)
		{
			if (value == 0)
			{
				paraFormat.m_spaceBefore = 0;
				paraFormat.m_spaceAfter = 0;
				return;
			}
			paraFormat.m_spaceBefore = (int)defaultParagraphSpacing;
			paraFormat.m_spaceAfter = (int)defaultParagraphSpacing;
		}

		/// <summary>
		/// Maps a bullet type to a font and a glyph: 0 and negatives give Symbol with '·', 1 gives
		/// Courier New with 'o', and 2 and above give Wingdings with '§'. The font is merged into
		/// the writer once and found in fontTable afterwards.
		/// </summary>
		private int GetBulletFont(int currentIndex, out char outChar)
		{
			int fontIndex = 0;
			FontEntry fontEntry = new FontEntry();
			if (currentIndex != 0)
			{
				if (currentIndex != 1)
				{
					if (currentIndex != 2)
					{
						if (currentIndex > 2)
						{
							fontEntry.m_name = "Wingdings";
							outChar = '§';
						}
						else
						{
							fontEntry.m_name = "Symbol";
							outChar = '·';
						}
					}
					else
					{
						fontEntry.m_name = "Wingdings";
						outChar = '§';
					}
				}
				else
				{
					fontEntry.m_name = "Courier New";
					outChar = 'o';
				}
			}
			else
			{
				fontEntry.m_name = "Symbol";
				outChar = '·';
			}
			if (fontTable.Contains(fontEntry.m_name))
			{
				fontIndex = (int)fontTable[fontEntry.m_name];
			}
			else
			{
				writer.ExternalMergeFont(fontEntry, out fontIndex);
				fontTable[fontEntry.m_name] = fontIndex;
			}
			return fontIndex;
		}

		/// <summary>
		/// Advances a list tab stop in twips. For a 0.5-inch width the first stop is 1080 and each
		/// later one adds 720, giving 1080, 1800, 2520. For 0.25 it adds 360 but skips 720, going
		/// from 360 to 1080. Other widths add 360. A value at int.MaxValue stays where it is.
		/// </summary>
		private int NextTabPosition(float defaultTabWidth, int tabCounter)
		{
			if (tabCounter >= 2147483647)
			{
				return tabCounter;
			}
			if (defaultTabWidth == 0.25)
			{
				tabCounter += 360;
				if (tabCounter == 720)
				{
					tabCounter = 1080;
				}
				return tabCounter;
			}
			if (defaultTabWidth == 0.5)
			{
				if (tabCounter < 1080)
				{
					tabCounter = 1080;
				}
				else
				{
					tabCounter += 720;
				}
				return tabCounter;
			}
			tabCounter += 360;
			return tabCounter;
		}

		/// <summary>
		/// Takes the first character of the type: '1', 'a', 'A', 'i' and 'I' pass through, other
		/// characters give 'a', and an empty value gives '1'.
		/// </summary>
		private char ParseOrderedListType(string bulletType)
		{
			if (bulletType == null || bulletType.Length < 1)
			{
				return '1';
			}
			char c = bulletType[0];
			if (c == '1' || c == 'a' || c == 'A' || c == 'i' || c == 'I')
			{
				return c;
			}
			return 'a';
		}

		/// <summary>
		/// Returns the integer when the text parses. Otherwise it returns the code of the first
		/// character when that is a letter or digit, so "c" gives 99 and matches letter counters.
		/// -1 means no usable value.
		/// </summary>
		private int ParseListStartValue(string startValue)
		{
			if (startValue == null || startValue.Length < 1)
			{
				return -1;
			}
			int result;
			try
			{
				int number = int.Parse(startValue, CultureInfo.InvariantCulture);
				result = number;
				return result;
			}
			catch (Exception)
			{
			}
			char c = startValue[0];
			if (char.IsLetterOrDigit(c) || char.IsNumber(c))
			{
				result = (int)c;
				return result;
			}
			return -1;
		}

		/// <summary>
		/// disc, circle and square give 0, 1 and 2 for GetBulletFont; other values, including other
		/// letter cases, give -1.
		/// </summary>
		private int ParseBulletType(string attributeName)
		{
			if (attributeName == null)
			{
				return -1;
			}
			attributeName = attributeName.Trim();
			string text = attributeName;
			if (text != null)
			{
				if (!(text == "disc"))
				{
					if (!(text == "circle"))
					{
						if (text == "square")
						{
							return 2;
						}
					}
					else
					{
						return 1;
					}
				}
				else
				{
					return 0;
				}
			}
			return -1;
		}

		/// <summary>
		/// Writes an item number in Roman numerals. counter - romanType + 1 turns the counter code
		/// into a position, so with type 'i' (105), counter 108 is item 4 and is written "iv". Tens
		/// are written as repeated ten-characters followed by the units digit, so 14 gives "xiv".
		/// For 'I' (73), the five and ten characters are made uppercase by subtracting the space
		/// character's code.
		/// </summary>
		private string ToRoman(int counter, int romanType)
		{
			string text = null;
			int number = counter - romanType + 1;
			if (number <= 0)
			{
				number = romanType + number;
			}
			char one = (char)romanType;
			char five = 'v';
			char ten = 'x';
			if (romanType == 73)
			{
				five -= ' ';
				ten -= ' ';
			}
			text += new string(ten, number / 10);
			if (number % 10 == 9)
			{
				text += one;
				text += ten;
			}
			else if (number % 10 == 4)
			{
				text += one;
				text += five;
			}
			else
			{
				if (number % 10 >= 5)
				{
					text += five;
				}
				text += new string(one, number % 10 % 5);
			}
			return text;
		}

		/// <summary>
		/// Writes an alphabetic marker beyond the last letter: (number - baseChar) / 26 copies of
		/// the base letter, then the base letter plus the remainder. With 'a' (97), 123 gives "aa"
		/// and 124 gives "ab". With fewer than 26 steps past the base, it returns the number in
		/// decimal; the caller reaches this method only when the counter is not itself a letter.
		/// </summary>
		private string ToAlphabetic(int number, int baseChar)
		{
			string text = null;
			int repeats = (number - baseChar) / 26;
			int remainder = (number - baseChar) % 26;
			if (repeats == 0)
			{
				text = Convert.ToString(number);
			}
			else
			{
				for (int i = 0; i < repeats; i++)
				{
					text += char.ToString((char)baseChar);
				}
				text += char.ToString((char)(baseChar + remainder));
			}
			return text;
		}

		/// <summary>
		/// Handles the table border attribute. An integer n gives an n-pixel border, stored in
		/// inches on all sides, with style None for 0 and Solid otherwise; "2" gives 30 twips,
		/// about 0.021 in. A value that is not an integer gives 0.1 inch and Solid. On the table,
		/// every side of the outer border also gets SystemColors.Control.
		/// </summary>
		private void ApplyTableBorder(string borderWidthString, bool isTableCell)
		{
			int borderSize = 1;
			CellMargins margins = new CellMargins();
			try
			{
				borderWidthString = borderWidthString.ToLower(CultureInfo.InvariantCulture).Trim();
				borderSize = int.Parse(borderWidthString, CultureInfo.InvariantCulture);
				borderWidthString += "px";
				float thickness = ConvertToTwips(borderWidthString, 3) / 1440f;
				margins.SetAll(thickness);
			}
			catch (ArgumentNullException)
			{
				borderSize = 1;
				margins.SetAll(0.1f);
			}
			catch (FormatException)
			{
				borderSize = 1;
				margins.SetAll(0.1f);
			}
			catch (OverflowException)
			{
				borderSize = 1;
				margins.SetAll(0.1f);
			}
			BorderLineStyle borderLineStyle = BorderLineStyle.Solid;
			switch (borderSize)
			{
			case 0:
				borderLineStyle = BorderLineStyle.None;
				break;
			case 1:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 2:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 3:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 4:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 5:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 6:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 7:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 8:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 9:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 10:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 11:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 12:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			case 13:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			default:
				borderLineStyle = BorderLineStyle.Solid;
				break;
			}
			if (isTableCell)
			{
				if (currentCell != null)
				{
					currentCell.Margins = margins;
					currentCell.Attributes2.Border.TopStyle = borderLineStyle;
					currentCell.Attributes2.Border.LeftStyle = borderLineStyle;
					currentCell.Attributes2.Border.BottomStyle = borderLineStyle;
					currentCell.Attributes2.Border.RightStyle = borderLineStyle;
					return;
				}
			}
			else if (currentTable != null)
			{
				currentTable.LayoutSettingsProperty = margins;
				currentTable.OuterBorder.TopStyle = borderLineStyle;
				currentTable.OuterBorder.LeftStyle = borderLineStyle;
				currentTable.OuterBorder.BottomStyle = borderLineStyle;
				currentTable.OuterBorder.RightStyle = borderLineStyle;
				currentTable.OuterBorder.TopColor = SystemColors.Control;
				currentTable.OuterBorder.LeftColor = SystemColors.Control;
				currentTable.OuterBorder.BottomColor = SystemColors.Control;
				currentTable.OuterBorder.RightColor = SystemColors.Control;
			}
		}

		internal void LogMessage(string str)
		{
		}

		/// <summary>
		/// Maps a lowercased property name to a CssProperty through a table built on first use and
		/// kept in LookupTables.StyleTable. Unknown names and null give None. ApplyStyleAttribute
		/// ignores None, and it also ignores word-spacing, letter-spacing and vertical-align.
		/// </summary>
		private CssProperty GetCssProperty(string attributeName)
		{
			if (LookupTables.StyleTable == null)
			{
				Hashtable hashtable = new Hashtable(70, 0.5f);
				hashtable.Add("text-align", 0);
				hashtable.Add("line-height", 1);
				hashtable.Add("text-indent", 2);
				hashtable.Add("font-family", 3);
				hashtable.Add("font-size", 4);
				hashtable.Add("margin-top", 5);
				hashtable.Add("margin-bottom", 6);
				hashtable.Add("margin-left", 7);
				hashtable.Add("margin-right", 8);
				hashtable.Add("word-spacing", 9);
				hashtable.Add("letter-spacing", 10);
				hashtable.Add("vertical-align", 11);
				hashtable.Add("padding-top", 12);
				hashtable.Add("padding-right", 13);
				hashtable.Add("padding-bottom", 14);
				hashtable.Add("padding-left", 15);
				hashtable.Add("padding", 16);
				hashtable.Add("border-top-width", 17);
				hashtable.Add("border-right-width", 18);
				hashtable.Add("border-bottom-width", 19);
				hashtable.Add("border-left-width", 20);
				hashtable.Add("border-width", 21);
				hashtable.Add("border-color", 22);
				hashtable.Add("border-style", 23);
				hashtable.Add("border-top", 24);
				hashtable.Add("border-right", 25);
				hashtable.Add("border-bottom", 26);
				hashtable.Add("border-left", 27);
				hashtable.Add("border", 28);
				hashtable.Add("border-spacing", 29);
				hashtable.Add("width", 30);
				hashtable.Add("height", 31);
				hashtable.Add("table-layout", 32);
				hashtable.Add("color", 33);
				LookupTables.StyleTable = hashtable;
			}
			if (attributeName == null)
			{
				return CssProperty.None;
			}
			object propertyIndex = attributeName;
			if (propertyIndex != null && (propertyIndex = LookupTables.StyleTable[propertyIndex]) != null)
			{
				switch ((int)propertyIndex)
				{
				case 0:
					return CssProperty.TextAlign;

				case 1:
					return CssProperty.LineHeight;

				case 2:
					return CssProperty.TextIndent;

				case 3:
					return CssProperty.FontFamily;

				case 4:
					return CssProperty.FontSize;

				case 5:
					return CssProperty.MarginTop;

				case 6:
					return CssProperty.MarginBottom;

				case 7:
					return CssProperty.MarginLeft;

				case 8:
					return CssProperty.MarginRight;

				case 9:
					return CssProperty.WordSpacing;

				case 10:
					return CssProperty.LetterSpacing;

				case 11:
					return CssProperty.VerticalAlign;

				case 12:
					return CssProperty.PaddingTop;

				case 13:
					return CssProperty.PaddingRight;

				case 14:
					return CssProperty.PaddingBottom;

				case 15:
					return CssProperty.PaddingLeft;

				case 16:
					return CssProperty.Padding;

				case 17:
					return CssProperty.BorderTopWidth;

				case 18:
					return CssProperty.BorderRightWidth;

				case 19:
					return CssProperty.BorderBottomWidth;

				case 20:
					return CssProperty.BorderLeftWidth;

				case 21:
					return CssProperty.BorderWidth;

				case 22:
					return CssProperty.BorderColor;

				case 23:
					return CssProperty.BorderStyle;

				case 24:
					return CssProperty.BorderTop;

				case 25:
					return CssProperty.BorderRight;

				case 26:
					return CssProperty.BorderBottom;

				case 27:
					return CssProperty.BorderLeft;

				case 28:
					return CssProperty.Border;

				case 29:
					return CssProperty.BorderSpacing;

				case 30:
					return CssProperty.Width;

				case 31:
					return CssProperty.Height;

				case 32:
					return CssProperty.TableLayout;

				case 33:
					return CssProperty.Color;
				}
			}
			return CssProperty.None;
		}

		/// <summary>
		/// Splits a value list at single spaces and drops empty pieces, so "1px  solid" gives two
		/// values; tabs do not separate values.
		/// </summary>
		private StringCollection SplitValues(string paramValues)
		{
			StringCollection stringCollection = new StringCollection();
			if (paramValues == null)
			{
				return stringCollection;
			}
			if (paramValues.Length == 0)
			{
				return stringCollection;
			}
			char[] separator = new char[]
			{
				' '
			};
			string[] parts = paramValues.Split(separator);
			if (parts.Length < 1)
			{
				return stringCollection;
			}
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i];
				if (part != null && part.Length != 0)
				{
					stringCollection.Add(part.Trim());
				}
			}
			return stringCollection;
		}

		/// <summary>
		/// Returns a border width in inches and sets a matching line style. thin, medium and thick
		/// give 1, 3 and 5 pixels with Solid, ThickSolid and ExtraThickSolid. Other values go
		/// through ConvertToTwips: 0 or less gives None and 0, up to 15 twips gives Solid, up to 30
		/// gives ThickSolid, and more gives ExtraThickSolid, so "2px" is 30 twips, ThickSolid,
		/// about 0.021 in. A value that ConvertToTwips cannot read gives 0 and None and leaves its
		/// error in the list.
		/// </summary>
		private float ParseBorderWidth(string attVal, ref BorderLineStyle borderLineStyle)
		{
			float width = 0f;
			// Error count before the conversion; if it has grown afterwards, attVal was not a
			// length.
			int errorCount = this.errors.Count;
			string keyword = attVal;
			if (keyword != null)
			{
				if (!(keyword == "thin"))
				{
					if (!(keyword == "medium"))
					{
						if (keyword == "thick")
						{
							borderLineStyle = BorderLineStyle.ExtraThickSolid;
							width = ConvertToTwips("5px", 3);
							return width / 1440f;
						}
					}
					else
					{
						borderLineStyle = BorderLineStyle.ThickSolid;
						width = ConvertToTwips("3px", 3);
						return width / 1440f;
					}
				}
				else
				{
					borderLineStyle = BorderLineStyle.Solid;
					width = ConvertToTwips("1px", 3);
					return width / 1440f;
				}
			}
			borderLineStyle = BorderLineStyle.None;
			width = ConvertToTwips(attVal, 3);
			if (this.errors.Count <= errorCount)
			{
				if (width <= 0f)
				{
					borderLineStyle = BorderLineStyle.None;
					width = 0f;
				}
				else if (width > 0f && width <= 15f)
				{
					borderLineStyle = BorderLineStyle.Solid;
					width /= 1440f;
				}
				else if (width > 15f && width <= 30f)
				{
					borderLineStyle = BorderLineStyle.ThickSolid;
					width /= 1440f;
				}
				else if (width > 30f && width <= 45f)
				{
					borderLineStyle = BorderLineStyle.ExtraThickSolid;
					width /= 1440f;
				}
				else
				{
					borderLineStyle = BorderLineStyle.ExtraThickSolid;
					width /= 1440f;
				}
			}
			else if (this.errors.Count > errorCount)
			{
				width = 0f;
			}
			return width;
		}

		/// <summary>
		/// Maps a style keyword through a table kept in LookupTables.ImageTable. none, dotted,
		/// dashed, solid and double map to their line styles, and groove, ridge, inset and outset
		/// map to Solid. Anything else returns false and sets None.
		/// </summary>
		private bool ParseBorderStyle(float borderWidth, string attVal, ref BorderLineStyle borderLineStyle)
		{
			if (LookupTables.ImageTable == null)
			{
				Hashtable hashtable = new Hashtable(20, 0.5f);
				hashtable.Add("none", 0);
				hashtable.Add("dotted", 1);
				hashtable.Add("dashed", 2);
				hashtable.Add("solid", 3);
				hashtable.Add("double", 4);
				hashtable.Add("groove", 5);
				hashtable.Add("ridge", 6);
				hashtable.Add("inset", 7);
				hashtable.Add("outset", 8);
				LookupTables.ImageTable = hashtable;
			}
			bool result = true;
			object styleIndex = attVal;
			if (styleIndex != null && (styleIndex = LookupTables.ImageTable[styleIndex]) != null)
			{
				switch ((int)styleIndex)
				{
				case 0:
					borderLineStyle = BorderLineStyle.None;
					return result;

				case 1:
					borderLineStyle = BorderLineStyle.Dot;
					return result;

				case 2:
					borderLineStyle = BorderLineStyle.Dash;
					return result;

				case 3:
					borderLineStyle = BorderLineStyle.Solid;
					return result;

				case 4:
					borderLineStyle = BorderLineStyle.Double;
					return result;

				case 5:
					borderLineStyle = BorderLineStyle.Solid;
					return result;

				case 6:
					borderLineStyle = BorderLineStyle.Solid;
					return result;

				case 7:
					borderLineStyle = BorderLineStyle.Solid;
					return result;

				case 8:
					borderLineStyle = BorderLineStyle.Solid;
					return result;
				}
			}
			result = false;
			borderLineStyle = BorderLineStyle.None;
			return result;
		}

		/// <summary>
		/// Reads each token of a border shorthand first as a width, then as a colour, then as a
		/// style, moving on whenever the previous attempt added an error. For "1px solid #000000":
		/// "1px" reads as a width and sets the side, or all sides, chosen by the property; "solid"
		/// fails as a width and as a colour, then sets all four side styles; "#000000" fails as a
		/// width, parses as hex and colours all four sides.
		/// </summary>
		private void ApplyBorderShorthand(CssProperty attribute, string attVal, ref Border border, ref BorderLineStyle borderLineStyle, ref CellMargins borderWidth)
		{
			StringCollection values = SplitValues(attVal);
			int errorCount = this.errors.Count;
			for (int i = 0; i < values.Count; i++)
			{
				float width = ParseBorderWidth(values[i], ref borderLineStyle);
				// The token failed as a width, so it is tried as a colour.
				if (this.errors.Count > errorCount)
				{
					errorCount = this.errors.Count;
					Color borderColor = ParseColor(values[i]);
					// The token failed as a colour as well, so it is tried as a style keyword.
					if (this.errors.Count > errorCount)
					{
						errorCount = this.errors.Count;
						bool isStyle = ParseBorderStyle(width, values[i], ref borderLineStyle);
						if (isStyle)
						{
							border.TopStyle = borderLineStyle;
							border.RightStyle = borderLineStyle;
							border.BottomStyle = borderLineStyle;
							border.LeftStyle = borderLineStyle;
						}
					}
					else
					{
						border.TopColor = borderColor;
						border.RightColor = borderColor;
						border.BottomColor = borderColor;
						border.LeftColor = borderColor;
					}
				}
				else if (width == -1f)
				{
					border.TopStyle = borderLineStyle;
					border.RightStyle = borderLineStyle;
					border.BottomStyle = borderLineStyle;
					border.LeftStyle = borderLineStyle;
				}
				else
				{
					switch (attribute)
					{
					case CssProperty.BorderTop:
						borderWidth.Top = width;
						break;

					case CssProperty.BorderRight:
						borderWidth.Right = width;
						break;

					case CssProperty.BorderBottom:
						borderWidth.Bottom = width;
						break;

					case CssProperty.BorderLeft:
						borderWidth.Left = width;
						break;

					case CssProperty.Border:
						borderWidth.SetAll(width);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Creates empty collections for one conversion and clears the table and writer references;
		/// RenderTo supplies the writer later.
		/// </summary>
		private void InitializeState()
		{
			outputBuilder = new StringBuilder();
			errors = new ErrorList();
			writer = null;
			colorIndexStack = new ArrayList();
			colorTable = new Hashtable();
			fontIndexStack = new ArrayList();
			fontTable = new Hashtable();
			boldStack = new ArrayList();
			textIndentStack = new ArrayList();
			fontStyleIndentStack = new ArrayList();
			fontSizeStack = new ArrayList();
			auxiliaryList1 = new ArrayList();
			auxiliaryList2 = new ArrayList();
			listCounterStack = new Stack();
			spaceBeforeStack = new ArrayList();
			spaceAfterStack = new ArrayList();
			leftIndentStack = new ArrayList();
			rightIndentStack = new ArrayList();
			orderedListTypes = new Hashtable();
			currentTable = null;
			currentRowStyle = null;
			currentCell = null;
			tableStack = new Stack();
			nestedTableStack = new Stack();
		}

		/// <summary>
		/// Collapses whitespace and settles the space between adjacent text nodes. Returned text
		/// never ends in a space; the gap comes from the start of the next node, either its own
		/// leading space or one added when the previous node ended with whitespace. "Hello "
		/// followed by "world" gives "Hello" and " world". The first text after previousTextStack
		/// is cleared is trimmed at both ends.
		/// </summary>
		private string NormalizeWhitespace(string iString)
		{
			string previousText = null;
			string normalized = RtfWriter.WhitespaceRegex.Replace(iString, " ");
			string original = normalized;
			// The stack holds at most one entry; it is taken off here and replaced before
			// returning.
			if (this.previousTextStack.Count == 1)
			{
				previousText = (string)this.previousTextStack.Pop();
			}
			if (previousText == null)
			{
				this.previousTextStack.Push(original);
				normalized = normalized.Trim();
				return normalized;
			}
			if (previousText.EndsWith(" "))
			{
				if (normalized.StartsWith(" "))
				{
					if (normalized.EndsWith(" "))
					{
						normalized = normalized.TrimEnd(new char[0]);
						if (this.previousTextStack.Count == 1)
						{
							this.previousTextStack.Pop();
						}
						this.previousTextStack.Push(original);
						return normalized;
					}
				}
				else
				{
					normalized = normalized.TrimEnd(new char[0]);
					normalized = " " + normalized;
					if (this.previousTextStack.Count == 1)
					{
						this.previousTextStack.Pop();
					}
					this.previousTextStack.Push(original);
					return normalized;
				}
			}
			if (this.previousTextStack.Count == 1)
			{
				this.previousTextStack.Pop();
			}
			this.previousTextStack.Push(original);
			normalized = normalized.TrimEnd(new char[0]);
			return normalized;
		}

		/// <summary>
		/// Maps left to 0, center to 1 and right to 2; any other value, including justify and null,
		/// gives 0.
		/// </summary>
		private int ParseAlignment(string attVal)
		{
			string text = attVal;
			if (text != null)
			{
				if (!(text == "left"))
				{
					if (!(text == "center"))
					{
						if (text == "right")
						{
							return 2;
						}
					}
					else
					{
						return 1;
					}
				}
				else
				{
					return 0;
				}
			}
			return 0;
		}

		/// <summary>
		/// Takes text that already starts with "rgb" and strips the prefix, parentheses and spaces;
		/// it then needs exactly three comma-separated integers, so "rgb(255, 0, 0)" gives red. Any
		/// other count, or a part that is not an integer, gives Color.Empty.
		/// </summary>
		private Color ParseRgbColor(string rgbColor)
		{
			if (rgbColor.Length <= 3)
			{
				return Color.Empty;
			}
			string str = rgbColor.Substring(3);
			StringBuilder stringBuilder = new StringBuilder(str.Trim());
			stringBuilder.Replace("(", string.Empty);
			stringBuilder.Replace(")", string.Empty);
			stringBuilder.Replace(" ", string.Empty);
			str = stringBuilder.ToString();
			char[] separator = new char[]
			{
				','
			};
			string[] components = str.Split(separator);
			if (components.Length != 3)
			{
				return Color.Empty;
			}
			Color result;
			try
			{
				int red = int.Parse(components[0], CultureInfo.InvariantCulture);
				int green = int.Parse(components[1], CultureInfo.InvariantCulture);
				int blue = int.Parse(components[2], CultureInfo.InvariantCulture);
				result = Color.FromArgb(red, green, blue);
			}
			catch (FormatException)
			{
				return Color.Empty;
			}
			return result;
		}

		/// <summary>
		/// Null becomes an empty string, and each literal "&amp;#160" is replaced by a space.
		/// </summary>
		private string ReplaceNonBreakingSpaces(string str)
		{
			if (str == null)
			{
				str = string.Empty;
			}
			str = str.Replace("&#160", " ");
			return str;
		}

		/// <summary>
		/// Drops the references to the document, the state collections and the writer.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Acts only once; later calls see disposed and return. After disposal the instance cannot
		/// render, because its state collections are null.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					if (this.document != null)
					{
						this.document = null;
					}
					this.outputBuilder = null;
					this.errors = null;
					this.writer = null;
					if (this.colorIndexStack != null)
					{
						this.colorIndexStack.Clear();
						this.colorIndexStack = null;
					}
					this.colorTable = null;
					this.fontIndexStack = null;
					this.fontTable = null;
					this.boldStack = null;
					this.textIndentStack = null;
					this.fontStyleIndentStack = null;
					this.fontSizeStack = null;
					this.auxiliaryList1 = null;
					this.auxiliaryList2 = null;
					this.listCounterStack = null;
					this.spaceBeforeStack = null;
					this.spaceAfterStack = null;
					this.leftIndentStack = null;
					this.rightIndentStack = null;
					this.orderedListTypes = null;
					this.currentTable = null;
					this.currentRowStyle = null;
					this.currentCell = null;
					this.tableStack = null;
					this.nestedTableStack = null;
					this.previousTextStack = null;
				}
				this.disposed = true;
			}
		}
	}
}
