using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.Documents.Formatting;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;
#pragma warning disable 419, 420

namespace DataDynamics.ActiveReports
{
	///<summary>
	///   A RichTextBox control displays rich text on a report.
	///</summary>
	/// <remarks>
	///   <para>RichTextBox control can display text as plain text, or as rich text in RTF file format or Html.</para>
	///   <para>RichTextBox control supports fields when the [[AutoReplaceFields]] property is set to true. A field is designated as
	///	  a name enclosed within brackets and preceded by an exclamation mark. For example: 
	///   "This letter is for [!FirstName] [!LastName]". In the example the [!FirstName] and [!LastName]
	///	   are designated as being fields, while the rest is normal text.</para>
	///</remarks>
	[DefaultProperty("Name")]
	[DefaultSize(3, 1.5f)]
	public sealed class RichTextBox : ARControl, IPersistControl, IControlLayout
	{
		public enum RichTextStreamType
		{
			//
			// Summary:
			//     Specifies plain text format.
			PlainText = 0,
			//
			// Summary:
			//     Indicates that the text in the control is written in the form of Unicode characters.
			UnicodePlainText = 1,
			//
			// Summary:
			//     Specifies Rich Text Format (RTF).
			RichText = 2
		}
		public enum FindOptions
		{
			/// <summary>Specifies no search options.</summary>
			None = 0,
			/// <summary>Specifies that the search should be case sensitive.</summary>
			MatchCase = 1,
			/// <summary>Specifies that the search should start at the end of the document and do a reverse search from there.</summary>
			Reverse = 2,
			/// <summary>Specifies that the search should only match whole words, not words that are part of a larger string.</summary>
			WholeWord = 3
		}


		private System.Drawing.Color fBkColor;
		private System.Drawing.Color fForeColor;
		private System.Drawing.Font fFont;
		private float fBulletIndent;

		private int fMaxLength;
		private bool fMultiline = true;

		private bool fAutoReplaceFields = false;
		private bool fCanGrow = true;
		private bool fCanShrink = false;


		private int fSelectionStart;
		private int fSelectionLength;

		/// <summary>
		/// Holds the content when no design target is attached. Loading, NewIdentity and QuickLoad
		/// replace this reference, so do not keep it in another field.
		/// </summary>
		private RichTextDocument RichText;

		/// <summary>
		/// Counts NewIdentity calls. The first call records the source text, and every later call
		/// rebuilds the document from that text. QuickSave also uses the count as its cache key.
		/// </summary>
		private int updateCounter;
		private string updateSource;

		/// <summary>
		/// DesignTarget controlling this Display.
		/// </summary>
		IRichEditDesignTarget target = null;

        /// <summary>
        /// Maps a layout key to a cloned document. QuickLoad uses it to restore the content saved
        /// by QuickSave. Entries are added and never removed.
        /// </summary>
        Hashtable cacheStore = new Hashtable();
        int cacheKeyPrev;

		/// <summary>
		/// An empty rich text box with a transparent background.
		/// </summary>
		public RichTextBox()
		{
			fBkColor = Color.Transparent;
			fForeColor = Color.Black;
			RichText = new RichTextDocument();
		}


		/// <summary>
		/// Gets or sets the background color of the RichTextBox control.
		/// </summary>
		/// <value>
		/// The background <see cref="T:System.Drawing.Color"/> of the control.
		/// </value>
		[DefaultValue("Transparent")]
		[Category("Appearance")]
		public Color BackColor
		{
			get
			{
				if(target != null)
					return target.BackColor;

				return fBkColor;
			}
			set
			{
				if(target != null)
					target.BackColor = value;
				else
				{
					fBkColor = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		/// <value>
		/// The <see cref="T:System.Drawing.Color"/> to use as the foreground color of the control.
		/// </value>
		[DefaultValue("Black")]
		[Category("Appearance")]
		[Browsable(false)]
		public Color ForeColor
		{
			get
			{
				if(target != null)
					return target.ForeColor;

				return fForeColor;
			}
			set
			{
				if(target != null)
					target.ForeColor = value;
				else
				{
					fForeColor = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default font for the data displayed.
		/// </summary>
		/// <value>The Font used to display the control data.</value>
		[Browsable(false)]
		[Category("Appearance")]
		public Font Font
		{
			get
			{
				if(target != null)
					return target.SelectionFont;

				return fFont;
			}
			set
			{

				if(target != null)
					target.SelectionFont = value;
				else
				{
					fFont = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the bullet indentation.
		/// </summary>
		[Browsable(false)]
		[Category("Behavior")]
		[DefaultValue(0.5f)]
		public float BulletIndent
		{
			get
			{
				return fBulletIndent;
			}
			set
			{
				fBulletIndent = value;
			}
		}

		[Category("Data")]
		[DefaultValue(0)]
		public int MaxLength
		{
			get { return fMaxLength; }
			set
			{
				fMaxLength = value;
				// make sure the value is not less then 0.
				if(fMaxLength < 0)
					fMaxLength = 0;
			}
		}

		/// <summary>
		/// Gets or sets the alignment on paragraphs in the box.
		/// </summary>
		[Browsable(false)]
		[Category("Behavior")]
		public TextAlignment SelectionAlignment
		{
			get
			{
				if(target != null)
					return target.SelectionAlignment;

				return TextAlignment.Left;
			}
			set
			{
				if(target != null)
					target.SelectionAlignment = value;
				else
				{
					// Maps the public alignment to the byte the document expects: Left is 0, Center
					// is 1, Right is 2 and Justify is 3. Any unknown value falls back to Left.
					byte alignment = 0;
					switch(value)
					{
						case TextAlignment.Center:
							alignment = 1;
							break;
						case TextAlignment.Right:
							alignment = 2;
							break;
						case TextAlignment.Justify:
							alignment = 3;
							break;
						case TextAlignment.Left:
						default:
							alignment = 0;
							break;
					}
					this.RichText.SetAlignment(SelectionStart, SelectionLength, alignment);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this control allows multiline text.
		/// </summary>
		/// <value>
		///		<b>true</b> if this uses multiline text; otherwise, <b>false</b>.
		/// </value>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool Multiline
		{
			get { return fMultiline; }
			set
			{
				fMultiline = value;
				RaiseViewChanged();
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this paragraph has a bullet.
		/// </summary>
		[Browsable(false)]
		[Category("Appearance")]
		public bool SelectionBullet
		{
			get
			{
				if(target != null)
					return target.SelectionBullet;
				return false;
			}
			set
			{
				if(target != null)
					target.SelectionBullet = value;
				else
				{
					// The bullet is handled at the position GetParagraphEnd returns for the
					// selection start, not at the selection start.
					int tmpSelStart = this.RichText.GetParagraphEnd(this.SelectionStart);

					if(value == false)
					{
						// At the end of the text (or on empty text) there is no bullet to remove, and
						// the GetText call below would have no character to index.
						if(tmpSelStart >= this.RichText.GetLength())
							return;
						else if(this.RichText.GetText(tmpSelStart, 1)[0] == '\u00b7')
						{
							string fontAttribute = this.RichText.GetFontName(tmpSelStart, 1);
							if(fontAttribute == "Symbol")
							{
								// Removes the tab that follows the bullet only when one is
								// present. Otherwise only the bullet character is deleted.
								if(tmpSelStart + 1 < this.RichText.GetLength() && this.RichText.GetText(tmpSelStart + 1, 1)[0] == '\t')
									this.RichText.DeleteRange(tmpSelStart, 2);
								else
									this.RichText.DeleteRange(tmpSelStart, 1);
							}
						}
					}
					else
					{
						// Adds a bullet followed by a tab and puts both in the Symbol font. If a
						// bullet character is already there, only its font is reset.
						if(tmpSelStart >= this.RichText.GetLength() || this.RichText.GetText(tmpSelStart, 1)[0] != '\u00b7')
						{
							this.RichText.InsertCharAt(tmpSelStart, '\u00b7');
							this.RichText.InsertCharAt(tmpSelStart + 1, '\t');
							this.RichText.SetSymbolFont(tmpSelStart, 2, "Symbol");
						}
						else
							this.RichText.SetSymbolFont(tmpSelStart, 1, "Symbol");
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this the portion of the text is set as a superscript or subscript.
		/// </summary>
		[Category("Behavior")]
		[Browsable(false)]
		public float SelectionCharOffset
		{

			get
			{
				if(target != null)
					return target.SelectionCharOffset;
				else
				{
					object o = this.RichText.GetOffset(SelectionStart, SelectionLength);
					// Returns 0 when the document reports no offset for the range.
					if(o != null) return (float)o;
					else return 0;
				}
			}
			set
			{
				if(target != null)
					target.SelectionCharOffset = value;
				else
					this.RichText.SetOffset(SelectionStart, SelectionLength, value);
			}
		}

		/// <summary>
		/// Gets or sets the color of text or inserted text.
		/// </summary>
		[Category("Appearance")]
		[Browsable(false)]
		public Color SelectionColor
		{
			get
			{
				if(target != null)
					return target.ForeColor;

				// Reads the document's back color for the range, so this getter and
				// SelectionBackColor are not symmetric.
				object o = RichText.GetBackColor(SelectionStart, SelectionLength);
				if(!(o is int))
					return Color.Empty;
				return Color.FromArgb((int)o);
			}
			set
			{
				if(target != null)
					target.ForeColor = value;
				else
					RichText.SetBackColor(SelectionStart, SelectionLength, value);
			}
		}

		/// <summary>
		/// Gets or sets the background color of the portion of the RichTextBox that is selected.
		/// </summary>
		[Category("Appearance")]
		[Browsable(false)]
		public Color SelectionBackColor
		{
			get
			{
				object o = RichText.GetForeColor(SelectionStart, SelectionLength);
				if(!(o is int))
					return Color.Empty;
				return Color.FromArgb((int)o);
			}
			set
			{
				RichText.SetForeColor(SelectionStart, SelectionLength, value);
			}
		}

		[Category("Behavior")]
		[Browsable(false)]		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Do not use!", false)] 
		public bool SelectionProtected
		{
			get
			{
				if(target != null)
					return target.SelectionProtected;

				object o = RichText.GetProtected(SelectionStart, SelectionLength);
				if(o == null)
					return false;
				return (bool)o;
			}
			set
			{
				if(target != null)
					target.SelectionProtected = value;
				else
					RichText.SetProtected(SelectionStart, SelectionLength, value);
			}
		}

		/// <summary>
		/// Gets or sets the font of the selected text.
		/// </summary>
		/// <remarks>
		/// Returns the control's font when the selection has no font of its own.
		/// </remarks>
		[Category("Appearance")]
		[Browsable(false)]
		public Font SelectionFont
		{
			get
			{
				if(target != null)
					return target.SelectionFont;

				object o = RichText.GetFontObject(SelectionStart, SelectionLength);
				if(o == null)
				{
					// Falls back to the control's Font when the range has no font of its own.
					return this.Font;
				}

				Font val = o as System.Drawing.Font;
				return val;
			}
			set
			{
				if(target != null)
					target.SelectionFont = value;
				else
				{
					RichText.SetFont(SelectionStart, SelectionLength, value);
				}
			}
		}

		[Browsable(false)]
		[Category("Behavior")]
		public int SelectionStart
		{
			get
			{
				if(target != null)
					return target.SelectionStart;

				return fSelectionStart;
			}
			set
			{
				if(target != null)
					target.SelectionStart = value;
				else
				{
					fSelectionStart = value;
					// Clamps only the upper bound, to the text length. Negative values are kept as
					// given.
					if(fSelectionStart > RichText.GetLength())
						fSelectionStart = RichText.GetLength();
				}
			}
		}

		[Category("Data")]
		[Browsable(false)]
		public int SelectionLength
		{
			get
			{
				if(target != null)
					return target.SelectionLength;

				return fSelectionLength;
			}
			set
			{
				if(target != null)
					target.SelectionLength = value;
				else
				{
					fSelectionLength = value;
					int textLength = RichText.GetLength();
					// Shortens the length so that start plus length never runs past the end of the
					// text. For example, with start 8 and length 10 on 12 characters, the length
					// becomes 4.
					if((SelectionStart + fSelectionLength) > textLength)
						fSelectionLength = textLength - SelectionStart;
				}
			}
		}



		/// <summary>
		/// Gets or sets a value indicating whether this maps formatting fields to text.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool AutoReplaceFields
		{
			get { return fAutoReplaceFields; }
			set
			{
				fAutoReplaceFields = value;
			}
		}

		/// <summary>
		/// Gets or sets the indentation of the current paragraph.
		/// </summary>
		[Category("Appearance")]
		[Browsable(false)]
		public float SelectionIndent
		{
			set
			{
				if(target != null)
					target.SelectionIndent = value;
				else
					this.RichText.SetIndent(RichTextDocument.IndentType.Left,
						SelectionStart, SelectionLength, value);
			}

			get
			{
				if(target != null)
					return target.SelectionIndent;
				else
					return (float)
						this.RichText.GetIndent(RichTextDocument.IndentType.Left, SelectionStart);
			}
		}

		[Category("Appearance")]
		[Browsable(false)]
		public float SelectionRightIndent
		{
			set
			{
				if(target != null)
					target.SelectionRightIndent = value;
				else
					this.RichText.SetIndent(RichTextDocument.IndentType.Right, SelectionStart, SelectionLength, value);
			}

			get
			{
				if(target != null)
					return target.SelectionRightIndent;
				else
					return (float)this.RichText.GetIndent(RichTextDocument.IndentType.Right, SelectionStart);
			}
		}

		[Category("Appearance")]
		[Browsable(false)]
		public float SelectionHangingIndent
		{
			set
			{
				if(target != null)
					target.SelectionHangingIndent = value;
				else
					this.RichText.SetIndent(RichTextDocument.IndentType.First,
						SelectionStart, SelectionLength, -value);
			}

			get
			{
				if(target != null)
					return target.SelectionHangingIndent;
				else
					return -(float)
						this.RichText.GetIndent(RichTextDocument.IndentType.First, SelectionStart);
			}
		}

		[Category("Data")]
		[Browsable(false)]
		public string SelectedText
		{
			get
			{
				if(target != null)
					return target.SelectedText;

				return RichText.GetText(this.SelectionStart, SelectionLength);
			}
			set
			{
				if(target != null)
					target.SelectedText = value;
				else
				{
					// A null value leaves the text unchanged. Any other value replaces the
					// selected range at the cursor.
					if(value != null)
					{
						RichText.SetCursor(this.SelectionStart);
						if(SelectionLength > 0)
							RichText.DeleteRange(this.SelectionStart, SelectionLength);
						RichText.InsertText(value);
					}
				}
			}
		}

		[Category("Data")]
		[Browsable(false)]
		public string Text
		{
			get
			{
				if(target != null)
					return target.Text;

				return RichText.PlainText;
			}
			set
			{
				if(target != null)
				{
					target.Text = value;
					return;
				}

				// normalize line breaks to \n.
				string tmp = value;
				if(tmp != null)
					tmp = tmp.Replace("\r\n", "\n");

				RichText.PlainText = tmp;
				MarkDirty(true);
			}
		}

		[Category("Data")]
		[Browsable(false)]
		public string RTF
		{
			get
			{
				if(target != null)
					return target.RTF;

				return RichText.Text; 
			}
			set
			{
				if(target != null)
					target.RTF = value;
				else
				{
					// Clears the old content first, so the new RTF replaces it instead of merging
					// with it.
					RichText.Reset();
					RichText.Text = value;
					RaiseViewChanged();
					MarkDirty(true);
				}
			}
		}

		[Browsable(false)]
		[Category("Data")]
		public string Html
		{
			get
			{
				// In this document, Rtf is the HTML side and Text holds the RTF, so the names look
				// reversed here.
				return RichText.Rtf;
			}
			set
			{
				// The HTML layout uses the control width, so the width must be set before the
				// content is loaded.
				RichText.Zoom = this.Size.Width;
				if(target != null)
				{
					RichText.Reset();
					RichText.Rtf = value;
					// Converts the HTML through the local document, then hands the resulting RTF
					// to the design target.
					target.RTF = RichText.Text;
				}
				else
				{
					RichText.Reset();
					RichText.Rtf = value;
					MarkDirty(true);
				}
			}
		}

		[Obsolete(@"This method has been deprecated. Please use Load(Stream stream, RichTextType type)")]
		public void LoadFile(string fileName)
		{
			if(target != null)
				target.LoadFile(fileName);
			else
			{
				string previousRtf = this.RichText.Text;
				string thisFileName = fileName;
				// A null file name does nothing and keeps the current document.
				if(thisFileName == null)
					return;
				thisFileName = fileName.TrimEnd();
				RichText = new RichTextDocument();
				RichText.IsModified = true;
				// Only the trimmed name is checked for an HTML extension, and the check is
				// case-sensitive. The untrimmed name is still the one opened.
				if (thisFileName.EndsWith(".html") || thisFileName.EndsWith(".htm"))
				{
					RichText.Zoom = this.Size.Width;
					RichText.LoadRtfFile(fileName);
				}
				else
				{
					RichText.LoadFile(fileName);
				}

				RaiseViewChanged();
				MarkDirty(true);
				RaisePropertyChanged("RTF", previousRtf, RichText.Text);
			}
		}

		[Obsolete(@"This method has been deprecated. Please use Load(Stream stream, RichTextType type)")]
		public void LoadFile(Stream stream)
		{
			if(target != null)
				target.LoadFile(stream);
			else
				RichText.LoadStream(stream);
		}

		internal void LoadFromStream(Stream stream, Encoding encoding, RichTextType type)
		{
			if (target != null)
			{
				// HTML cannot be loaded straight into the design target, so the call returns
				// without doing anything.
				if (type == RichTextType.Html)
					return;
				target.LoadFile(stream);
			}
			else
			{
				// Saves the old RTF so that the change notification can carry both the previous
				// and the new values.
				string previousText = this.RichText.Text;
				RichText = new RichTextDocument();
				RichText.Zoom = this.Size.Width;
				RichText.IsModified = true;
				if (type == RichTextType.Html)
					RichText.LoadRtfStream(stream, encoding);
				else if (type == RichTextType.Text)
					RichText.PlainText = new StreamReader(stream, encoding ?? Encoding.UTF8).ReadToEnd();
				else
					RichText.LoadStream(stream);

				RaiseViewChanged();
				MarkDirty(true);
				RaisePropertyChanged("RTF", previousText, RichText.Text);
			}
		}

		public void Load(Stream stream, RichTextType type)
		{
			LoadFromStream(stream, null, type);
		}

		/// <summary>
		/// This method is for internal use only. It is not intended to be called by your code, and may be
		/// removed in a future version.
		/// </summary>
		/// <param name="prevrtf"></param>
		/// <exclude/>
		[Browsable(false)]
		[Obsolete("This method is for internal use only. It is not intended to be called by your code, and may be removed in a future version.", false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireRtfChanged(string prevrtf)
		{
			RaisePropertyChanged("RTF", prevrtf, RichText.Text);
		}

		/// <summary>
		/// Inserts a field at the current selection.
		/// </summary>
		/// <param name="fieldName">The name of the field without the identifying '!'.</param>
		public void InsertField(string fieldName)
		{
			if(fieldName == null)
				return;
			// A null, empty or whitespace-only name inserts nothing.
			if(fieldName.Length == 0 || fieldName.Trim().Length == 0)
				return;

			int selStart = this.SelectionStart;
			SelectionLength = 0;

			// encode the fieldName with brackets and the field indicator.
			string addIt = string.Format("[!{0}]", fieldName);
			SelectedText = addIt;
			// Selects as many characters as the field name has, starting at the current selection
			// start. For "Name", that is 4 characters.
			SelectionLength = fieldName.Length;

			// Reparses after the insert so the new bracket text is recognized as a field.
			RichText.ParseFields();
		}

		/// <summary>
		/// Replaces a field in the RichTextBox's text.
		/// </summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <param name="replaceText">The string to which to replace the field.</param>
		public void ReplaceField(string fieldName, string replaceText)
		{
			if (RichText != null)
			{
				// A null replacement is treated as an empty string, so the field is removed.
				if (replaceText == null)
					replaceText = String.Empty;
				RichText.ReplaceField(fieldName, replaceText);
				MarkDirty(true);
			}
		}

		internal void ApplyFields(FieldCollection fCol)
		{
			if(AutoReplaceFields == true)
			{
				RichText.UpdateFields(fCol);
			}
		}

		/// <summary>
		/// Finds the first occurrence of any of a set of characters within the control's text.
		/// </summary>
		/// <param name="characterSet">An array of characters to be found</param>
		/// <returns>The character position of the start of the substring if a match is found, otherwise -1</returns>
		public int Find(char[] characterSet)
		{
			return RichText.FindFirstOf(characterSet);
		}

		/// <summary>
		/// Finds the first occurance of the given string in the control's text starting from the 
		/// beginning of the text.
		/// </summary>
		/// <param name="str">The string which is to be found</param>
		/// <returns>The character position of the start of the substring if a match is found, otherwise -1</returns>
		public int Find(string str)
		{
			return RichText.FindString(str, 0);
		}

		/// <summary>
		/// Finds the first occurance of the given string in the control's text starting from the
		/// specified offset
		/// </summary>
		/// <param name="str">The string which is to be found</param>
		/// <param name="start">The character offset at which the search will start</param>
		/// <returns>The character position of the start of the substring if a match is found, otherwise -1</returns>
		public int Find(string str, int start)
		{
			return RichText.FindString(str, start);
		}

		/// <summary>
		/// Finds the first occurance of the given string in the control's text starting from the
		/// specified offset
		/// </summary>
		/// <param name="str">The string which is to be found</param>
		/// <param name="start">The character offset at which the search will start</param>
		/// <param name="findOptions">The flags to control the behaviour of the search</param>
		/// <returns>The character position of the start of the substring if a match is found, otherwise -1</returns>
		public int Find(string str, int start, FindOptions findOptions)
		{
			// Casts the options value by value, so the two enums must keep the same numbers.
			return RichText.FindStringWith(str, start, (RichTextDocument.FindOptions) findOptions);
		}

		public void Clear()
		{
			if(target != null)
				target.Clear();
			else
			{
				this.RichText.Reset();
				needsRefresh = true;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the RichTextBox object grows when the text expands and keeps
		/// all text visible.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool CanGrow
		{
			get { return fCanGrow; }
			set
			{
				fCanGrow = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the RichTextBox object shrinks when the text is smaller than
		/// the defined height.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool CanShrink
		{
			get { return fCanShrink; }
			set
			{
				fCanShrink = value;
			}
		}

		#region	IPersistControl

		/// <summary>
		///		Write the properties of a Xml node representing the control.
		/// </summary>
		/// <param name="controlNode">XmlNode for this control.</param>
		/// <see cref="IPersistControl"/>
		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.RTF");

			if(!WriteXmlNode(controlNode))
				return false;

			ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);

			// Writes an attribute only when it differs from its default. ReadXml resets each field
			// to the same default before reading it.
			if(fMultiline != true)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "Multiline", fMultiline);
			if(fCanGrow != true)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "CanGrow", fCanGrow);
			if(fCanShrink != false)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "CanShrink", fCanShrink);
			if(fAutoReplaceFields != false)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "AutoReplaceFields", fAutoReplaceFields);
			if (fMaxLength != 0)
				ReportFormatHelper.AppendIntAttribute(controlNode, "MaxLength", fMaxLength);

			// A transparent back color is written as BackStyle 0 with no BackColor. Any other
			// color is written as BackStyle 1 plus the color.
			if(fBkColor == Color.Transparent)
			{
				ReportFormatHelper.AppendIntAttribute(controlNode, "BackStyle", 0);
			}
			else
			{
				ReportFormatHelper.AppendIntAttribute(controlNode, "BackStyle", 1);
				ReportFormatHelper.AppendIntAttribute(controlNode, "BackColor", ReportFormatHelper.ColorToInt(fBkColor));
			}

			// save data to a CDATA section
			string rtfData = RichText.Text;
			if(rtfData.Length > 0)
			{

				// The RTF is stored as hex and prefixed with 16 zero characters. ReadXml skips
				// exactly those 16 characters.
				char[] cText = ReportFormatHelper.HexDecoder.EncodeAsciiToHex(rtfData, -1);
				StringBuilder sb = new StringBuilder();
				sb.Append("0000000000000000");
				sb.Append(cText);
				XmlCDataSection cdat = controlNode.OwnerDocument.CreateCDataSection(sb.ToString());
				XmlNode data = controlNode.OwnerDocument.CreateNode(XmlNodeType.Element,
					"Data", "");
				data.AppendChild(cdat);
				controlNode.AppendChild(data);
			}
			return true;
		}

		/// <summary>
		///		Read the settings from a XmlNode.
		/// </summary>
		/// <param name="controlNode">XmlNode representing this control.</param>
		/// <see cref="IPersistControl"/>
		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			if(!ReadXmlNode(controlNode))
				return false;

			fMultiline = true;
			XmlAttributeReader.GetBoolAttribute(controlNode, "Multiline", ref fMultiline);
			fCanGrow = true;
			XmlAttributeReader.GetBoolAttribute(controlNode, "CanGrow", ref fCanGrow);
			fCanShrink = false;
			XmlAttributeReader.GetBoolAttribute(controlNode, "CanShrink", ref fCanShrink);
			fAutoReplaceFields = false;
			XmlAttributeReader.GetBoolAttribute(controlNode, "AutoReplaceFields", ref fAutoReplaceFields);
			fMaxLength = 0;
			XmlAttributeReader.GetIntAttribute(controlNode, "MaxLength", ref fMaxLength);

			int intValue = 0;
			fBkColor = Color.Transparent;
			if (XmlAttributeReader.GetIntAttribute(controlNode, "BackStyle", ref intValue))
			{
				if(intValue == 1)
				{
					// For BackStyle 1 with no BackColor attribute, the back color defaults to
					// white.
					fBkColor = Color.White;
					if (XmlAttributeReader.GetIntAttribute(controlNode, "BackColor", ref intValue))
					{
						fBkColor = ReportFormatHelper.IntToColor(intValue);
					}
				}
			}

			string data = null;

			// Inner text shorter than the 16-character prefix is treated as having no data.
			if(controlNode.InnerText != null && controlNode.InnerText.Length >= 16)
				data = controlNode.InnerText.Substring(16);
			if(data != null && data.Length != 0)
			{
				Stream stm = ReportFormatHelper.HexDecoder.DecodeHexToStream(data);
				char[] cArray = new char[stm.Length];
				byte[] bArray = new byte[stm.Length];
				stm.Read(bArray, 0, (int) stm.Length);
				// Widens each byte to a char one-to-one, which matches the byte-per-character hex
				// written by WriteXml.
				for (int i = 0; i < stm.Length; i++) cArray[i] = (char) bArray[i];
				RichText.Reset();
				RichText.Text = new String(cArray);
			}
			return true;
		}
		#endregion

		void IControlLayout.NewIdentity(int cookie)
		{
			// The first call keeps the original source text. Each later call starts again from a
			// fresh document built from that text, so text filled in on a previous pass is
			// discarded.
			if(updateCounter == 0)
			{
				updateSource = RichText.Text;
				// The first record prints this document: its fields are found as in the fresh
				// documents of the later records, however its text was given.
				RichText.IsModified = true;
				RichText.ParseFields();
			}
			else
			{
				RichText = new RichTextDocument();
				RichText.IsModified = true;
				if (updateSource != null)
					RichText.Text = updateSource;
				else
					RichText.Reset();
			}
			++updateCounter;
			cacheKeyPrev = updateCounter;
		}

		/// <summary>
		/// Draws the rich text control at the given device context.
		/// </summary>
		/// <param name="controlSite"></param>
		/// <param name="cache"></param>
		/// <param name="offsetP"></param>
		void IControlLayout.Draw(IARControlSite controlSite, GraphicsCache cache, PointF offsetP)
		{
			Graphics g = cache.Graphics;
			RectangleF bounds = new RectangleF(controlLocation, controlSize);
			bounds.Offset(offsetP);

			Rectangle disprcBound = controlSite.ToDevice(bounds);

			// The multiplier turns border compensation units into inches. It is 1/72, so a
			// compensation of 72 shrinks each side by one inch.
			bounds.Inflate(-(0.013888889f * BorderCompensationX), -(0.013888889f * BorderCompensationY));
			// fill in our background if it is not transparent
			if (fBkColor != Color.Transparent && fBkColor != Color.Transparent && fBkColor != Color.Empty)
				g.FillRectangle(new SolidBrush(fBkColor), disprcBound);

			// Must be set before drawing, so the layout matches the one FlexSize measured.
			RichText.WordWrap = Multiline;

			// clip the target rectangle so it doesn't show out of bounds
			GraphicsState st = g.Save();
			g.IntersectClip(disprcBound);

			// draw the object
			RichText.Draw(g, bounds.Location, controlSize.Width - 0.013888889f * BorderCompensationX, 0, controlSize.Height);

			g.Restore(st);
		}

		void IControlLayout.Render(GraphicsCache cache, Page page, PointF pageOffset, float startPos, float endPos)
		{
			// build the parent bounds rect for this control
			RectangleF curBounds = new RectangleF(controlLocation, controlSize);
			curBounds.Offset(pageOffset);

			page.ControlInfoBegin(ControlType.RtfBox, Name, curBounds);

			// adjust for page layout
			PointF nextP = pageOffset;
			nextP.X += Location.X;
			// A startPos of 0 means the first slice. Later slices are shifted down by the amount
			// already printed.
			if (startPos == 0.0f)
				nextP.Y += Location.Y;
			else
				nextP.Y += (Location.Y + startPos);

			// move box region
			if (BackColor != Color.Transparent && BackColor != Color.Empty && endPos != startPos)
			{
				page.BackColor = BackColor;
				page.FillRect(nextP.X, nextP.Y, controlSize.Width, endPos - startPos);
			}

			nextP.X += 0.013888889f * BorderCompensationX;
			nextP.Y += 0.013888889f * BorderCompensationY;

			RichText.DrawPage(page, nextP, controlSize.Width - 0.013888889f * BorderCompensationX * 2, startPos, endPos);
		}

		bool IControlLayout.SupportsFlexSize()
		{
			return true;
		}
	
		/// <summary>
		/// Determines whether this control can change its size before page layout commences.
		/// If CanGrow is true the control will grow taller to fit the data. If CanShrink
		/// is true, the control will shrink when the text is shorter than the original size.
		/// </summary>
		/// <param name="size"> - 
		///		as an in parameter, the existing size of the box, as an out 
		///		parameter the new size if required.
		///	</param>
		/// <returns>
		/// true if the new size should take effect, false if either CanGrow and CanShrink are false
		///	or if no change in size is required.
		///	</returns>
		bool IControlLayout.FlexSize(GraphicsCache cache, ref SizeF size)
		{
			// With both CanGrow and CanShrink off, the height is never measured.
			if(fCanGrow == false && fCanShrink == false)
				return false;

			RichText.WordWrap = Multiline;
			// Measures at the control width, using the same word wrap setting that Draw uses.
			float textheight = RichText.GetLayoutHeight(Size.Width);


			if (textheight < this.Size.Height)
			{
				if(fCanShrink == false)
					return false;
				size.Width = controlSize.Width;
				size.Height = (float)textheight;
				return true;
			}
			else if (textheight > this.Size.Height)
			{
				if(fCanGrow == false)
					return false;
				size.Width = controlSize.Width;
				size.Height = (float)textheight;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Called to calculate where this control would like to split were it to
		///	page split inside the control
		/// </summary>
		/// <param name="pos">A in/out parameter stating the suggested split
		/// position. If true is returned, this parameter is updated to reflect the new split position</param>
		bool IControlLayout.CalcCut(ref float pos)
		{
			// Removes the top border before asking the document for a split point, then adds it
			// back so the result is in control coordinates.
			pos = RichText.GetPositionOffset(Size.Width - 0.013888889f * BorderCompensationX * 2, pos - 0.013888889f * BorderCompensationY);
			pos += 0.013888889f * BorderCompensationY;
			return true;
		}

		void IControlLayout.SetDefaultBoundValue(object val)
		{
			if (val == null || val is System.DBNull)
			{
				RTF = null;
			}
			else
			{
				string content = val as string;
				if (content != null)
				{
					// Content that starts with "<html>", ignoring case and leading whitespace, is
					// loaded as HTML.
					content = content.TrimStart().ToLower(CultureInfo.InvariantCulture);
					if (content.StartsWith("<html>"))
					{
						Html = val.ToString();
						return;
					}
				}

				string s = val.ToString().Trim();
				// A trimmed value that starts with "{" is treated as RTF. Anything else is loaded
				// as plain text.
				if (s.StartsWith("{"))
				{
					RTF = val.ToString();
				}
				else
				{
					Text = val.ToString();
				}
			}
		}

		void IControlLayout.QuickSave(BinaryWriter binWriter)
		{
			WriteState(binWriter);
			// Writes a zero length placeholder. QuickLoad reads it back and ignores it.
			UInt32 len = 0;
			binWriter.Write(len);
			binWriter.Write(cacheKeyPrev);
			// Caches a clone only once per key, so later saves under the same key keep the first
			// snapshot.
			if(!cacheStore.Contains(cacheKeyPrev))
				cacheStore[cacheKeyPrev] = RichText.Clone();
		}

		void IControlLayout.QuickLoad(BinaryReader binReader)
		{
			ReadState(binReader);
			UInt32 len = binReader.ReadUInt32();
			cacheKeyPrev = binReader.ReadInt32();
			// A key that is not in the cache leaves the current document in place.
			if(cacheStore[cacheKeyPrev] != null)
				RichText = (RichTextDocument)cacheStore[cacheKeyPrev];
		}




		/// <summary>
		/// Internal Use Only
		/// </summary>
		[Description("Internal use only")]
		public object DesignTarget
		{
			// Any value that does not implement IRichEditDesignTarget, including null, detaches
			// the target.
			set { target = value as IRichEditDesignTarget; }
		}
	}
}
