/*
 * Provides in-place rich text editing for a report RichTextBox on the design surface. Attach
 * stores the control, the surface and the bounds; Activate then places a Windows Forms RichTextBox
 * over those bounds, loaded with the control's RTF. Deactivate writes the edited RTF back, removes
 * the editor and clears the stored references. Between these calls the formatting, clipboard and
 * interface members act on the editor's selection, and text, selection and right-click events are
 * passed on to listeners.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using DataDynamics.ActiveReports.Interop;

#pragma warning disable 0169
namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Summary description for RichEditDesignTarget.
	/// </summary>
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class RichEditDesignTarget : IRichEditDesignTarget
	{
		
		/// <summary>
		/// Receives the screen point of a right-click inside the editor.
		/// </summary>
		public delegate void ContextMenuRequestHandler(object sender, Point scrP);
		
		#region Private Variable

        /// <summary>
        /// The control, surface and bounds come from Attach; Deactivate clears the control and
        /// surface, so Attach must run again before the next Activate.
        /// </summary>
        private DataDynamics.ActiveReports.RichTextBox arText = null;
		/// <summary>
		/// Exists only between Activate and Deactivate, so every member that uses it needs an
		/// active editor.
		/// </summary>
		private System.Windows.Forms.RichTextBox textBox;
		
		private DesignSurface rcSurface = null;
		private Rectangle arcRect;

		private bool isActive = false;

		#endregion

		public RichEditDesignTarget()
		{ }

		/// <summary>
		/// This initialize setting about a RichEditDesignTarget instance.
		/// </summary>
		/// <param name="arControl"></param>
		/// <param name="surface"></param>
		/// <param name="controlRect"></param>
		public void Attach(DataDynamics.ActiveReports.RichTextBox arControl, DesignSurface surface, Rectangle controlRect)
		{
			arText = arControl;
			rcSurface = surface;
			arcRect = controlRect;
		}

		#region Editing members

		internal ARControl DesignControl
		{
			get { return arText; }
		}

		/// <summary>
		/// returns true whether or not richtext editor activated.
		/// </summary>
		public bool IsActive
		{
			get { return isActive; }
		}

		/// <summary>
		/// reflect control's font.
		/// </summary>
		void OnFontChanged(object sender,EventArgs e)
		{
			// Applies the report control's font to the current selection, and is skipped once the
			// control reference has been cleared.
			if(arText!=null)
				textBox.SelectionFont = arText.Font;
		}

		/// <summary>
		/// Activate richtext editor.
		/// </summary>
		public void Activate()
		{
			// if current behavior don't finalize,
			// finalize current behavior.
			if(isActive)
			{
				// Deactivate nulls the surface and control, so they are saved and restored here to
				// reopen the same control.
				DesignSurface surface = rcSurface;
				DataDynamics.ActiveReports.RichTextBox control = arText;
				Deactivate();
				rcSurface = surface;
				arText = control;
			}

			// Tells the surface that editing is in progress; Deactivate switches this off again.
			rcSurface.paintingShadow = true;

			textBox = new System.Windows.Forms.RichTextBox();

			// A transparent control colour is shown as white in the editor.
			textBox.BackColor = arText.BackColor==Color.Transparent ? 
				Color.White : arText.BackColor;
			textBox.SelectionColor = arText.ForeColor;

			//Retrieve size and location for text editor.
			Rectangle rc = arcRect;

			textBox.Multiline = arText.Multiline;
			textBox.MaxLength = arText.MaxLength;
			
			textBox.Location = rc.Location;
			textBox.HideSelection = false;

			textBox.Size = rc.Size;
			

			//Attribute appearance for text editor.
			textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			
			//Default value for text editor.
			textBox.Rtf = arText.RTF;

			//add events
			textBox.MouseDown += new System.Windows.Forms.MouseEventHandler(OnControlMouseDown);
			textBox.MouseUp += new MouseEventHandler(OnControlMouseUp);
			textBox.SelectionChanged+=new EventHandler(this.OnSelChanged);
			// BulletIndent is scaled by DesignSurface.DpiX; e.g. 0.25 at a DpiX of 96 gives 24.
			textBox.BulletIndent = (int)(DesignSurface.DpiX*arText.BulletIndent);
			textBox.TextChanged+=new EventHandler(OnTextChanged);
			textBox.Protected+= new EventHandler(OnProtected);


			rcSurface.Controls.Add(textBox);

			// Inflating by 16 on each side repaints the margin around the control too; e.g. a
			// 100x20 box at (10,10) invalidates 132x52 at (-6,-6).
			rc.Inflate(16,16);
			rcSurface.Invalidate(rc);
			textBox.Show();
			textBox.Focus();

			// The target is marked active only after the editor is shown and focused, and
			// listeners are then notified once.
			isActive=true;

			// fire event
			if(SelectionChanged!=null)
				SelectionChanged(this,EventArgs.Empty);

			// Registers this target on the control; Deactivate resets it to null.
			arText.DesignTarget=this;
		}

		public void RefreshForeColor()
		{
			textBox.SelectionColor = arText.ForeColor;
		}

		public event ContextMenuRequestHandler OpenContextMenu;

		private void OnControlMouseDown(object sender, MouseEventArgs e)
		{}
		private void OnControlMouseUp(object sender, MouseEventArgs e)
		{
			// Only right-button releases raise OpenContextMenu, with the click converted from
			// editor coordinates to screen coordinates.
			if (e.Button == MouseButtons.Right && OpenContextMenu != null)
				OpenContextMenu(this, textBox.PointToScreen(new Point(e.X, e.Y)));
		}

		public event EventHandler SelectionChanged;

		public event EventHandler RTFTextChanged;

		private void OnProtected(object sender, EventArgs e)
		{
			// Whenever the editor reports an attempt to change protected text, protection is
			// cleared on the current selection.
			textBox.SelectionProtected = false;
		}

		private void OnTextChanged(object sender,EventArgs e)
		{
			if(this.RTFTextChanged!=null)
				this.RTFTextChanged(this, EventArgs.Empty);
		}

		private void OnSelChanged(object sender, EventArgs e)
		{
			// Protection is also cleared on every selection change, before listeners are notified.
			textBox.SelectionProtected = false;

			if (this.SelectionChanged != null)
				this.SelectionChanged(this, EventArgs.Empty);
		}

		public void Deactivate()
		{
			// remove related event handler for text editor
			if(arText!=null)
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(arText);
				bool currentActive=isActive;
				isActive=false;
				props["Font"].RemoveValueChanged(arText,new EventHandler(this.OnFontChanged));
				isActive = currentActive;
			}

			//We don't take any action here if isActive is false.
			if(!isActive) return;

			rcSurface.paintingShadow=false;

			arText.DesignTarget=null;

			// The previous RTF is kept before the edited RTF is stored, so FireRtfChanged receives
			// the old value.
			string tt = arText.RTF;
			arText.RTF=textBox.Rtf;

			// Any exception from FireRtfChanged is swallowed, so the editor is still removed and
			// the references are still cleared.
			try
			{
				arText.FireRtfChanged(tt);
			}
			catch(Exception){}

			//Remove editting text editor.
			rcSurface.Controls.Remove(textBox);

			//Refresh invalidated rectangle for draw designtime appearense.
			Rectangle rc = arcRect;			//retrieve bounds previously
			rc.Inflate(16,16);
			rcSurface.Invalidate(rc);
			textBox = null;
			rcSurface = null;
			arText = null;
			isActive = false;
		}

		public void InsertField(string fieldName)
		{
			// Nothing is inserted when no editor is active or the name is null, empty or only
			// whitespace.
			if(!isActive || textBox==null) return;
			if(fieldName == null) return;
			if(fieldName.Length == 0 || fieldName.Trim().Length == 0) return;

			int saveSel = textBox.SelectionStart;
			// The field is written as [!name] in place of the current selection.
			textBox.SelectedText = "[!" + fieldName + "]";

			textBox.SelectionStart=saveSel;

			textBox.SelectionLength = fieldName.Length;
		}

		public string GetFontSize()
		{
			// The helper value is divided by 20, so 240 gives "12"; -1 means the selection has no
			// single size and yields null.
			int n = RTFHelper.GetSelFontSize(textBox.Handle);
			if (n == -1) return null;
			return ((float)(n/20f)).ToString();
		}

		public void SetFontSize(string val)
		{
			try
			{
				// The new font keeps the selection's font name; an unparsable size string or a
				// font that cannot be created is silently ignored.
				textBox.SelectionFont = new Font(GetFontName(),Convert.ToSingle(val));
			}
			catch(Exception)
			{}
		}

		public string GetFontName()
		{
			// SelectionFont is null when the selection mixes fonts, so the name comes from
			// RTFHelper instead, or is an empty string if that also has none.
			if(textBox.SelectionFont==null)
			{
				string v = RTFHelper.GetSelFontName(textBox.Handle);
				if (v!=null) return v;
				return "";
			}
			return textBox.SelectionFont.Name;
		}

		public void SetFontName(string newName)
		{
			try
			{
				int sh = RTFHelper.GetSelFontSize(textBox.Handle);
				// Keeps the selection's size (helper value / 20), or for a mixed size the editor's
				// base font size.
				float n = (sh == -1) ? textBox.Font.Size : sh/20f;
				textBox.SelectionFont = new Font(newName,n);
			}
			catch(Exception)
			{}
		}

		public void ApplyBullets()
		{
			// Each Apply method toggles one format bit through ParagraphNative and then raises
			// SelectionChanged itself.
			ParagraphNative.ToggleBullets(textBox);
			if(SelectionChanged!=null)
				SelectionChanged(this,EventArgs.Empty);

		}

		public void ApplyNumbering()
		{
			ParagraphNative.ToggleNumbering(textBox);
			if(SelectionChanged!=null)
				SelectionChanged(this,EventArgs.Empty);
		}

		public void ApplySubNumbering()
		{
			ParagraphNative.ToggleSubNumbering(textBox);
			if(SelectionChanged!=null)
				SelectionChanged(this,EventArgs.Empty);
		}

		public bool IsBulleted
		{
			get { return textBox.SelectionBullet; }
		}

		public void ToggleBulletList()
		{
			textBox.SelectionBullet^=true;
		}

		public void IncreaseIndent()
		{
			int x = textBox.SelectionIndent;
			// Indent grows in steps of 16 in SelectionIndent units.
			x = x + 16;
			textBox.SelectionIndent = x;
		}

		public void DecreaseIndent()
		{
			int x = textBox.SelectionIndent;
			x = x - 16;
			// Decreasing clamps at zero; e.g. 10 becomes 0 rather than -6.
			if(x < 0) x=0;
			textBox.SelectionIndent = x;
		}

		public bool IsBold
		{
			get{ return RTFHelper.GetSelFontBold(textBox.Handle) != 0; }
		}

		public bool IsItalic
		{
			get{ return RTFHelper.GetSelFontItalic(textBox.Handle) != 0; }
		}

		public bool IsUnderlined
		{
			get{ return RTFHelper.GetSelFontUnderline(textBox.Handle) != 0; }
		}

		public int GetAlignment()
		{
			// Alignment codes are 0 = left, 1 = right, 2 = center, and any other alignment gives
			// -1; SetAlignment uses the same codes and ignores other values.
			switch(textBox.SelectionAlignment)
			{
				case HorizontalAlignment.Left:
					return 0;
				case HorizontalAlignment.Center:
					return 2;
				case HorizontalAlignment.Right:
					return 1;
				default:
					break;
			}
			return -1;
		}

		public void SetAlignment(int val)
		{
			switch(val)
			{
				case 0:
					textBox.SelectionAlignment = HorizontalAlignment.Left;
					break;
				case 2:
					textBox.SelectionAlignment = HorizontalAlignment.Center;
					break;
				case 1:
					textBox.SelectionAlignment = HorizontalAlignment.Right;
					break;
				default:
					break;
			}
		}

		public bool CanPaste()
		{
			// Paste is possible when the editor accepts any one of the clipboard's formats; no
			// clipboard data or no format list gives false.
			IDataObject dataObject =  Clipboard.GetDataObject();
			if(dataObject==null)
				return false;

			string[] fmts = dataObject.GetFormats();
			if(fmts==null)
				return false;
			for(int i=0; i<fmts.Length ; i++)
			{
				if(textBox.CanPaste(DataFormats.GetFormat(fmts[i])))
					return true;
			}

			return false;
		}

		public void Undo2()
		{
			textBox.Undo();
		}

		public void Paste2()
		{
			textBox.Paste();
		}

		public bool HasSelection()
		{
			return textBox.SelectionLength!=0;
		}
		
		public void Copy2()
		{
			textBox.Copy();
		}

		public void Cut2()
		{
			textBox.Cut();
		}

		public bool CanCut()
		{
			// Same test as HasSelection: true for any non-empty selection.
			return textBox.SelectionLength!=0;
		}

		public void DeleteSelection()
		{
			// Replacing the selection with an empty string deletes it.
			textBox.SelectedText="";
		}

		#endregion

		#region IRichEditDesignTarget Implement

        /// <summary>
        /// Every interface member below passes straight to the editor, so each one also needs an
        /// active editor.
        /// </summary>
        Color IRichEditDesignTarget.BackColor
		{
			get { return textBox.BackColor; }
			set { textBox.BackColor = value; }
		}

        Color IRichEditDesignTarget.ForeColor
		{
			get { return textBox.SelectionColor; }
			set { textBox.SelectionColor = value; }
		}
		Font IRichEditDesignTarget.SelectionFont
		{
			get { return textBox.SelectionFont; }
			set { textBox.SelectionFont = value; }
		}

		string IRichEditDesignTarget.RTF
		{
			get { return textBox.Rtf; }
			set { textBox.Rtf = value; }
		}

		string IRichEditDesignTarget.SelectedText
		{
			get { return textBox.SelectedText; }
			set { textBox.SelectedText = value; }
		}

        DataDynamics.ActiveReports.TextAlignment IRichEditDesignTarget.SelectionAlignment
		{
			get
			{
				// Editor alignments other than Center and Right read as Left; on set, values other
				// than Left, Right and Center leave alignment unchanged.
				switch(textBox.SelectionAlignment)
				{
                    case HorizontalAlignment.Center:
                        return DataDynamics.ActiveReports.TextAlignment.Center;
                    case HorizontalAlignment.Right:
                        return DataDynamics.ActiveReports.TextAlignment.Right;
					case HorizontalAlignment.Left:
					default:
                        return DataDynamics.ActiveReports.TextAlignment.Left;
				}
			}
			set
			{
                DataDynamics.ActiveReports.TextAlignment val = value;
				switch(val)
				{
                    case DataDynamics.ActiveReports.TextAlignment.Left:
						textBox.SelectionAlignment = HorizontalAlignment.Left;
						break;
                    case DataDynamics.ActiveReports.TextAlignment.Right:
						textBox.SelectionAlignment = HorizontalAlignment.Right;
						break;
                    case DataDynamics.ActiveReports.TextAlignment.Center:
						textBox.SelectionAlignment = HorizontalAlignment.Center;
						break;
					default:
						break;
				}
			}
		}

		bool IRichEditDesignTarget.SelectionBullet
		{
			get { return textBox.SelectionBullet; }
			set { textBox.SelectionBullet = value; }
		}

		float IRichEditDesignTarget.SelectionCharOffset
		{
			// Interface values are the editor's integers divided by 72; setting multiplies by 72
			// and truncates, so 0.5 and 0.51 both give 36. The three indent properties below use
			// the same factor.
			get { return (float)(textBox.SelectionCharOffset)/72f; }
			set { textBox.SelectionCharOffset = (int)(value*72f); }
		}

		float IRichEditDesignTarget.SelectionHangingIndent
		{
			get { return (float)(textBox.SelectionHangingIndent)/72f; }
			set { textBox.SelectionHangingIndent = (int)(value*72f); }
		}

		float IRichEditDesignTarget.SelectionIndent
		{
			get { return (float)(textBox.SelectionIndent)/72f; }
			set { textBox.SelectionIndent = (int)(value*72f); }
		}

		float IRichEditDesignTarget.SelectionRightIndent
		{
			get { return (float)(textBox.SelectionRightIndent)/72f; }
			set { textBox.SelectionRightIndent = (int)(value*72f); }
		}
		
		int IRichEditDesignTarget.SelectionStart
		{
			get { return textBox.SelectionStart; }
			set { textBox.SelectionStart = value; }
		}

		int IRichEditDesignTarget.SelectionLength
		{
			get { return textBox.SelectionLength; }
			set { textBox.SelectionLength = value; }
		}

		bool IRichEditDesignTarget.SelectionProtected
		{
			get { return textBox.SelectionProtected; }
			set { textBox.SelectionProtected = value; }
		}

		string IRichEditDesignTarget.Text
		{
			get{ return textBox.Text; }
			set{ textBox.Text = value; }
		}

		void IRichEditDesignTarget.Clear()
		{
			textBox.Clear();
		}

		void IRichEditDesignTarget.LoadFile(string file)
		{
			textBox.LoadFile(file);
		}

		void IRichEditDesignTarget.LoadFile(Stream stream)
		{
			// The stream is always read as rich text.
			textBox.LoadFile(stream,RichTextBoxStreamType.RichText);
		}

		#endregion
	}
}
