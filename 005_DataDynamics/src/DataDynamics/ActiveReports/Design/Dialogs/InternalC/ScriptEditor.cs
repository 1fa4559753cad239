/*
 * Provides a report script editor control and, in the second namespace, an owner-drawn vertical
 * picker of image-and-caption items. ScriptEditor pairs two combo boxes (a report object, then one
 * of its events) with a syntax-highlighting text box. Choosing an event either inserts a C#
 * handler stub or moves the caret to an existing one. Text edits flow straight into
 * designer.Report.Script, which marks the report dirty and notifies the designer. ItemPanel owns a
 * list of PaletteItem objects; OnLayout assigns each item's Bounds, OnPaint asks each item to draw
 * itself, and a mouse click hit-tests those Bounds to change the selection and raise
 * SelectionChanged.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs.InternalC
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
	using System.Text;
	using System.Windows.Forms.Design;

	using Rallador.SourceCode;
	using Rallador.Windows.Forms;

	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Design;
	using DataDynamics.ActiveReports.Design.Dialogs;

	/// <summary>
	/// Holds no script copy of its own beyond scriptContent; the text box is the working text and
	/// designer.Report.Script is updated from it by Document_Change and ApplyScript.
	/// </summary>
	internal class ScriptEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox objectCombo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox eventCombo;
		private Rallador.Windows.Forms.SyntaxBoxControl txtScript;
		/// <summary>
		/// Owning designer; its Report supplies Script, ScriptLanguage, Sections and IsDirty, and
		/// it receives RaiseScriptChanged notifications.
		/// </summary>
		private Designer designer;
		/// <summary>
		/// Snapshot of the text box text, refreshed at construction, reload, object-list sync and
		/// apply; ApplyScript compares it with the report's script.
		/// </summary>
		private string scriptContent;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set to the object combo's new index each time that combo's selection changes.
		/// </summary>
		private int lastSelected = -1;
		/// <summary>
		/// Set to true by ApplyScript whether or not the report's script actually changed.
		/// </summary>
		public bool ScriptApplied = false;

		#region Constructors / Disposition

		/// <summary>
		/// designer must be assigned before InitializeComponent, which reads Report.ScriptLanguage
		/// to pick the syntax definition. Document_Change is subscribed only after the initial text
		/// is loaded, so loading the existing script does not mark the report dirty or write it
		/// back.
		/// </summary>
		public ScriptEditor(Designer designer)
		{
			this.designer = designer;
			InitializeComponent();
			InitializeComponent2();
			// With a null script the text box keeps its initial contents and caret.
			if( designer.Report.Script != null )
			{
				this.txtScript.Document.Text = designer.Report.Script;
				this.txtScript.TextMarkerForm.CaretColumn = 0;
				this.txtScript.TextMarkerForm.CaretRow = 0;
			}
			SectionCollection sections = designer.Report.Sections;
			this.scriptContent = this.txtScript.Document.Text;

			// Index 0 is always the report itself; FillEvents relies on this to offer report
			// events rather than section events.
			this.objectCombo.Items.Add("ActiveReport");
			for( int i = 0; i < sections.Count; i++ )
			{
				this.objectCombo.Items.Add( sections[i].Name );
			}
			// Moving from -1 to 0 also raises objectCombo_SelectedIndexChanged, wired in
			// InitializeComponent2, which fills the event list as well.
			this.objectCombo.SelectedIndex = 0;
			FillEvents();
			this.txtScript.Document.Change += new EventHandler(Document_Change);
			this.Enter += new EventHandler(ScriptEditor_Enter);
		}

		/// <summary>
		/// Returns the live editor text, which may differ from designer.Report.Script until
		/// ApplyScript or Document_Change stores it.
		/// </summary>
		internal string GetScript()
		{
			return this.txtScript.Document.Text;
		}

		/// <summary>
		/// Rebuilds the editor from the report: the text, caret at the start, and the object list
		/// with the report entry first. Unlike the constructor, Document_Change is already
		/// subscribed here, so any change event raised by assigning the text runs its dirty-check.
		/// </summary>
		internal void ReloadFromReport()
		{
			this.txtScript.Document.Text = designer.Report.Script;
			this.txtScript.TextMarkerForm.CaretColumn = 0;
			this.txtScript.TextMarkerForm.CaretRow = 0;
			SectionCollection sections = designer.Report.Sections;
			this.scriptContent = this.txtScript.Document.Text;

			this.objectCombo.Items.Clear();
			this.objectCombo.Items.Add("ActiveReport");
			for( int i = 0; i < sections.Count; i++ )
			{
				this.objectCombo.Items.Add( sections[i].Name);
			}
			this.objectCombo.SelectedIndex = 0;
			FillEvents();
		}

		/// <summary>
		/// Lets pending window messages run first, then invalidates the script box and its children
		/// so they repaint.
		/// </summary>
		public void RefreshScriptBox()
		{
			Application.DoEvents();

			// force repaint
			this.txtScript.Invalidate( true );
		}

		/// <summary>
		/// Builds the script text box from localized resources. Failures creating the box, creating
		/// the resource manager or reading its properties are rethrown as ApplicationException.
		/// Language selection: "VB.NET" and "VBScript" load the VB syntax definition; any other
		/// value, including null, loads the C# one. Any exception while loading that definition is
		/// swallowed, so the box is still added without it. The box is added to Controls here,
		/// ahead of the controls added by InitializeComponent2.
		/// </summary>
		private void InitializeComponent()
		{
			// create text area and assign properties from localized resources
			string source = null;
			ResourceManager manager32 = null;
			try
			{
				this.txtScript = new Rallador.Windows.Forms.SyntaxBoxControl();
			}
			catch(Exception ex)
			{
				throw new ApplicationException("Error initializing script box.",ex);
			}

			try
			{
				manager32 = new System.Resources.ResourceManager(typeof(ScriptEditor));
			}
			catch(Exception ex)
			{
				throw new ApplicationException("Error initializing resource manager for script editor.",ex);
			}

			if(manager32==null)
				return;

			try
			{
				this.txtScript.AccessibleDescription = (string)manager32.GetObject("txtScript.AccessibleDescription");
				this.txtScript.AccessibleName = (string)manager32.GetObject("txtScript.AccessibleName");
				this.txtScript.Anchor = (System.Windows.Forms.AnchorStyles)manager32.GetObject("txtScript.Anchor");
				this.txtScript.BackgroundImage = (System.Drawing.Image)manager32.GetObject("txtScript.BackgroundImage");
				this.txtScript.Dock = (System.Windows.Forms.DockStyle)manager32.GetObject("txtScript.Dock");
				this.txtScript.Enabled = (bool)manager32.GetObject("txtScript.Enabled");
				this.txtScript.Font = (System.Drawing.Font)manager32.GetObject("txtScript.Font");
				this.txtScript.ImeMode = (System.Windows.Forms.ImeMode)manager32.GetObject("txtScript.ImeMode");
				this.txtScript.Location = (System.Drawing.Point)manager32.GetObject("txtScript.Location");
				this.txtScript.Name = "txtScript";
				this.txtScript.RightToLeft = (System.Windows.Forms.RightToLeft)manager32.GetObject("txtScript.RightToLeft");
				this.txtScript.Size = (System.Drawing.Size)manager32.GetObject("txtScript.Size");
				this.txtScript.TabIndex = (int)manager32.GetObject("txtScript.TabIndex");
				this.txtScript.Visible = true;
			}
			catch(Exception ex)
			{
				throw new ApplicationException("Error setting localized properties for script box.",ex);
			}

			try
			{
				if( this.designer.Report.ScriptLanguage == "VB.NET" || 
					this.designer.Report.ScriptLanguage == "VBScript" )
				{
					source = manager32.GetString("ScriptBox.Lang.VB");
				}
				else
				{
					source = manager32.GetString("ScriptBox.Lang.CSharp");
				}

				SynParser io;
				io = new SynParser();
				this.txtScript.Document.Parser.Init(io.ReadFromString(source));
			}
			catch (Exception)
			{
			}

			// add ActiveReport script textarea control to my controls
			this.Controls.Add(this.txtScript);
		}

		/// <summary>
		/// Disposes the components container when present, then the base control and its child
		/// controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( this.components != null )
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region User interface definition
		/// <summary>
		/// Creates both labels and both combo boxes with properties from the same resource set as
		/// the script box. Layout is suspended while they are configured. Each combo's
		/// SelectedIndexChanged handler is wired here.
		/// </summary>
		private void InitializeComponent2()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
			this.label1 = new System.Windows.Forms.Label();
			this.objectCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.eventCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
			this.label1.AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// objectCombo
			// 
			this.objectCombo.AccessibleDescription = ((string)(resources.GetObject("objectCombo.AccessibleDescription")));
			this.objectCombo.AccessibleName = ((string)(resources.GetObject("objectCombo.AccessibleName")));
			this.objectCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("objectCombo.Anchor")));
			this.objectCombo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("objectCombo.BackgroundImage")));
			this.objectCombo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("objectCombo.Dock")));
			// DropDownList prevents typed text, so SelectedIndex is either -1 or refers to a
			// listed name.
			this.objectCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.objectCombo.Enabled = ((bool)(resources.GetObject("objectCombo.Enabled")));
			this.objectCombo.Font = ((System.Drawing.Font)(resources.GetObject("objectCombo.Font")));
			this.objectCombo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("objectCombo.ImeMode")));
			this.objectCombo.IntegralHeight = ((bool)(resources.GetObject("objectCombo.IntegralHeight")));
			this.objectCombo.ItemHeight = ((int)(resources.GetObject("objectCombo.ItemHeight")));
			this.objectCombo.Location = ((System.Drawing.Point)(resources.GetObject("objectCombo.Location")));
			this.objectCombo.MaxDropDownItems = ((int)(resources.GetObject("objectCombo.MaxDropDownItems")));
			this.objectCombo.MaxLength = ((int)(resources.GetObject("objectCombo.MaxLength")));
			this.objectCombo.Name = "objectCombo";
			this.objectCombo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("objectCombo.RightToLeft")));
			this.objectCombo.Size = ((System.Drawing.Size)(resources.GetObject("objectCombo.Size")));
			this.objectCombo.TabIndex = ((int)(resources.GetObject("objectCombo.TabIndex")));
			this.objectCombo.Text = resources.GetString("objectCombo.Text");
			this.objectCombo.Visible = ((bool)(resources.GetObject("objectCombo.Visible")));
			this.objectCombo.SelectedIndexChanged += new System.EventHandler(this.objectCombo_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = ((string)(resources.GetObject("label2.AccessibleDescription")));
			this.label2.AccessibleName = ((string)(resources.GetObject("label2.AccessibleName")));
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// eventCombo
			// 
			this.eventCombo.AccessibleDescription = ((string)(resources.GetObject("eventCombo.AccessibleDescription")));
			this.eventCombo.AccessibleName = ((string)(resources.GetObject("eventCombo.AccessibleName")));
			this.eventCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("eventCombo.Anchor")));
			this.eventCombo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("eventCombo.BackgroundImage")));
			this.eventCombo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("eventCombo.Dock")));
			this.eventCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.eventCombo.Enabled = ((bool)(resources.GetObject("eventCombo.Enabled")));
			this.eventCombo.Font = ((System.Drawing.Font)(resources.GetObject("eventCombo.Font")));
			this.eventCombo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("eventCombo.ImeMode")));
			this.eventCombo.IntegralHeight = ((bool)(resources.GetObject("eventCombo.IntegralHeight")));
			this.eventCombo.ItemHeight = ((int)(resources.GetObject("eventCombo.ItemHeight")));
			this.eventCombo.Location = ((System.Drawing.Point)(resources.GetObject("eventCombo.Location")));
			this.eventCombo.MaxDropDownItems = ((int)(resources.GetObject("eventCombo.MaxDropDownItems")));
			this.eventCombo.MaxLength = ((int)(resources.GetObject("eventCombo.MaxLength")));
			this.eventCombo.Name = "eventCombo";
			this.eventCombo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("eventCombo.RightToLeft")));
			this.eventCombo.Size = ((System.Drawing.Size)(resources.GetObject("eventCombo.Size")));
			this.eventCombo.TabIndex = ((int)(resources.GetObject("eventCombo.TabIndex")));
			this.eventCombo.Text = resources.GetString("eventCombo.Text");
			this.eventCombo.Visible = ((bool)(resources.GetObject("eventCombo.Visible")));
			this.eventCombo.SelectedIndexChanged += new System.EventHandler(this.eventCombo_SelectedIndexChanged);
			// 
			// ScriptEditor
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			// Adds the remaining controls after the script box; the order of Controls affects
			// z-order and how docked controls are arranged.
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.eventCombo,
				this.label2,
				this.objectCombo,
				this.label1});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ScriptEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.ResumeLayout(false);

		}
		#endregion

		#region Internal logic
		/// <summary>
		/// Refreshes the event list for the newly chosen object and records the new index.
		/// </summary>
		private void objectCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillEvents();
			this.lastSelected = this.objectCombo.SelectedIndex;
		}

		/// <summary>
		/// Index 0 (the report) gets seven report-level events; any other index, including -1, gets
		/// the three section events. The event selection is reset to -1 so refilling the list never
		/// inserts a handler, because eventCombo_SelectedIndexChanged ignores -1.
		/// </summary>
		private void FillEvents()
		{
			this.eventCombo.Items.Clear();

			if( this.objectCombo.SelectedIndex == 0 )
			{
				this.eventCombo.Items.Add("ReportStart");
				this.eventCombo.Items.Add("ReportEnd");
				this.eventCombo.Items.Add("PageStart");
				this.eventCombo.Items.Add("PageEnd");
				this.eventCombo.Items.Add("DataInitialize");
				this.eventCombo.Items.Add("FetchData");
				this.eventCombo.Items.Add("NoData");
				this.eventCombo.SelectedIndex = -1;
			}
			else
			{
				this.eventCombo.Items.Add("Format");
				this.eventCombo.Items.Add("BeforePrint");
				this.eventCombo.Items.Add("AfterPrint");
				this.eventCombo.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Combines the chosen object and event names; for example, "Detail" and "Format" produce
		/// the handler name "Detail_Format" in InsertEventHandler.
		/// </summary>
		private void eventCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( this.eventCombo.SelectedIndex == -1 )
				return;
			string objectName = (string)this.objectCombo.Items[this.objectCombo.SelectedIndex];
			string eventName = (string)this.eventCombo.Items[this.eventCombo.SelectedIndex];


			InsertEventHandler(objectName,eventName);
		}

		/// <summary>
		/// Builds the name objectName_eventName and searches the whole text for it. If found, the
		/// caret moves to that spot. If absent and the language is "VB.NET" or "VBScript", nothing
		/// is inserted. For any other language, a C# stub is appended after a CRLF separator,
		/// unless the text is empty, and the caret is placed in its body.
		/// </summary>
		public void InsertEventHandler(string objectName, string eventName)
		{
			string name = string.Format("{0}_{1}",objectName,eventName);
			int index = GetIndexOf(name);
			if (index == -1) // not found
			{
				// Length of the existing text; 0 means nothing precedes the stub, so no separator
				// is written.
				int lastIndex = this.txtScript.Document.Text.Length;
				StringBuilder sb = new StringBuilder();
				if ( lastIndex != 0 )
				{
					sb.Append(this.txtScript.Document.Text);
					sb.Append('\r');
					sb.Append('\n');
				}
				// Both VB branches leave the text and caret unchanged.
				if( this.designer.Report.ScriptLanguage == "VB.NET" )
				{
				}
				else if( this.designer.Report.ScriptLanguage == "VBScript" )
				{
				}
				else
				{
					string text;
					// FetchData handlers take and return a bool; for example,
					// "ActiveReport_FetchData" yields "public bool ActiveReport_FetchData(bool
					// eof)". All other events get a parameterless void method.
					if(name.EndsWith("FetchData"))
					{
						text = "public bool " + name + "(bool eof)";
					}
					else
					{
						text = "public void " + name + "()";
					}
					sb.Append(text);
					sb.Append('\r');
					sb.Append('\n');
					sb.Append("{");
					sb.Append('\r');
					sb.Append('\n');
					if(name.EndsWith("FetchData"))
					{
						sb.Append("\treturn eof;");
						sb.Append('\r');
						sb.Append('\n');
					}
					// Leaves an empty line inside the braces for the handler body.
					sb.Append('\r');
					sb.Append('\n');
					sb.Append("}");
					sb.Append('\r');
					sb.Append('\n');

					this.txtScript.Document.Text = sb.ToString();
					// The caret column on row 0 is used as an offset into the whole text. offset
					// is the signature plus CRLF, and +3 skips "{" plus CRLF. For an empty text
					// and "ActiveReport_ReportStart", the signature is 38 chars, offset is 40 and
					// the caret lands at 43, the start of the line after "{". For non-empty text,
					// lastIndex and the 2-char separator are added.
					int offset = text.Length + 2;
					this.txtScript.TextMarkerForm.CaretColumn = lastIndex == 0 ? (offset + 3): lastIndex + offset + 3 + 2;
					this.txtScript.TextMarkerForm.CaretRow = 0;
					this.txtScript.Focus();
				}
			}
			else
			{
				// Uses the same row-0 offset convention. The first occurrence anywhere in the text
				// counts, so the name inside a longer identifier or a comment also counts as
				// found.
				this.txtScript.TextMarkerForm.CaretColumn = index;
				this.txtScript.TextMarkerForm.CaretRow = 0;
			}
		}

		/// <summary>
		/// string.IndexOf(string) performs a culture-sensitive search and returns -1 when the name
		/// is absent.
		/// </summary>
		private int GetIndexOf(string name)
		{
			int index = this.txtScript.Document.Text.IndexOf(name);
			return index;
		}

		/// <summary>
		/// Compares trimmed forms, so "x" and "x\r\n" count as equal and the report is left
		/// untouched. When they differ, the untrimmed editor text is stored. ScriptApplied is set
		/// in either case.
		/// </summary>
		public void ApplyScript()
		{
			this.scriptContent = this.txtScript.Document.Text;
			string script = this.designer.Report.Script == null ? null : this.designer.Report.Script.Trim();
			string scriptContent = this.scriptContent == null ? null : this.scriptContent.Trim();
			if (script != scriptContent)
			{
				this.designer.Report.Script = this.scriptContent;
			}
			this.ScriptApplied = true;
		}

		/// <summary>
		/// Runs on every document change. It ignores senders that are not SyntaxSettings. If the
		/// trimmed text differs from the trimmed report script, the report is marked dirty, given
		/// the trimmed text and the designer is notified with old and new values. Otherwise IsDirty
		/// keeps its value: a dirty report returns early and a clean one is set to false again.
		/// </summary>
		private void Document_Change(object sender, System.EventArgs e)
		{
			if( sender == null )
			{
				return;
			}

			SyntaxSettings doc = sender as SyntaxSettings;
			if( doc == null )
			{
				return;
			}
			
			string script = this.designer.Report.Script == null ? null : this.designer.Report.Script.Trim();

			string text = this.txtScript.Document.Text;
			text = text == null ? null : text.Trim();
			if( script != text )
			{
				this.designer.Report.IsDirty = true;
				this.designer.Report.Script = text;
				this.designer.RaiseScriptChanged(script, text);
			}
			else
			{
				if( this.designer.Report.IsDirty )
				{
					return;
				}
				this.designer.Report.IsDirty = false;
			}
		}

		/// <summary>
		/// Rebuilds the object list when its count differs from the section count. Because the list
		/// also holds the report entry, a full list normally has one more item than there are
		/// sections. With sections PageHeader, Detail and PageFooter, four items exceed three, so
		/// the list resets to ActiveReport and Detail. Three then exceeds two, so PageHeader and
		/// PageFooter are added; Detail is skipped because Contains finds it.
		/// </summary>
		private void SyncObjectList()
		{
			SectionCollection sections = designer.Report.Sections;
			int sectionCount	= sections.Count;
			int listCount		= objectCombo.Items.Count;
			if( sectionCount == listCount )
			{
				return;
			}

			scriptContent = this.txtScript.Document.Text;
			if( listCount > sectionCount )
			{
				this.objectCombo.Items.Clear();
				this.objectCombo.Items.Add("ActiveReport");
				this.objectCombo.Items.Add("Detail");
				listCount = this.objectCombo.Items.Count;
			}
			
			if( sectionCount > listCount )
			{
				for( int i = 0; i < sectionCount; i++ )
				{
					if(!this.objectCombo.Items.Contains( sections[i].Name ))
					{
						this.objectCombo.Items.Add( sections[i].Name);
					}
				}
			}

			// Returns to the report entry; when the index changes, the selection handler also
			// refills events.
			this.objectCombo.SelectedIndex = 0;

			FillEvents();
		}

		/// <summary>
		/// Re-syncs the object list each time focus enters the control, picking up sections added
		/// or removed elsewhere.
		/// </summary>
		private void ScriptEditor_Enter(object sender, System.EventArgs e)
		{
			SyncObjectList();
		}

		/// <summary>
		/// Passes a key to the script box's key handler, wrapped in DialogEventArgs with this
		/// control as sender; nothing happens if the box was never created.
		/// </summary>
		internal void ForwardKeyDown(System.Windows.Forms.Keys e)
		{
			if(this.txtScript!=null)
			{
				this.txtScript.TextAreaControl_KeyDown(this,new DialogEventArgs(e));
			}
		}
		#endregion
	}

	/// <summary>
	/// Carries one Keys value to the script box's key handler.
	/// </summary>
	internal class DialogEventArgs : System.EventArgs
	{
		public System.Windows.Forms.Keys Key;

		public DialogEventArgs(System.Windows.Forms.Keys keys)
		{
			this.Key = keys;
		}
	}
}

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Design;
	using DataDynamics.ActiveReports.Design.Dialogs;

	/// <summary>
	/// One picker entry; its image is loaded by the Bitmap(Type, string) constructor from a
	/// resource in resType's assembly, and Bounds is assigned by ItemPanel.OnLayout before drawing.
	/// </summary>
	internal class PaletteItem
	{
		public string Caption;
		public System.Drawing.Bitmap Image;
		public RectangleF Bounds;

		public PaletteItem(string caption, Type resType, string resourceName)
		{
			this.Caption = caption;
			this.Image = new Bitmap(resType, resourceName);
		}

		/// <summary>
		/// Disposes the image but keeps the reference; ItemPanel calls this for every item when it
		/// is disposed.
		/// </summary>
		public void ReleaseImage()
		{
			if( this.Image != null )
			{
				this.Image.Dispose();
			}
			
		}
		
		/// <summary>
		/// A selected item gets a sunken border: left and top dark, right and bottom light. The
		/// area is inset 4 px, and one font height at the bottom is reserved for the caption. The
		/// image is centred in the remaining area using its own size but drawn at 48×48. For
		/// example, a 136-wide slot becomes 128 after the inset, so a 48-wide image sits 40 px from
		/// the left edge.
		/// </summary>
		public void Draw(Graphics graphics, Font font, StringFormat format, bool selected)
		{
			RectangleF r = this.Bounds;
			if (selected)
			{
				ControlPaint.DrawBorder(graphics, Rectangle.Round(r), 
					SystemColors.ControlDarkDark,1, ButtonBorderStyle.Solid,
					SystemColors.ControlDarkDark,1, ButtonBorderStyle.Solid,
					SystemColors.ControlLightLight,1,ButtonBorderStyle.Solid,
					SystemColors.ControlLightLight,1,ButtonBorderStyle.Solid);
			}

			r.Inflate(-4,-4);

			int h = font.Height;
			RectangleF imageRect = r;
			imageRect.Height -= h;

			graphics.DrawImage(this.Image, imageRect.Left + (imageRect.Width - this.Image.Width) / 2, imageRect.Top + (imageRect.Height - this.Image.Height) / 2, 48, 48);

			RectangleF textRect = r;
			textRect.Y = imageRect.Bottom;
			textRect.Height = h;
			graphics.DrawString(this.Caption, font, SystemBrushes.ControlText, textRect, format);
		}
	}

	/// <summary>
	/// Owner-drawn vertical item list. Callers add PaletteItem objects through Items, layout stacks
	/// them, painting draws them and a click selects one.
	/// </summary>
	internal class ItemPanel : System.Windows.Forms.UserControl
	{
		#region Constants
		/// <summary>
		/// Horizontal inset on each side of every item.
		/// </summary>
		private const int margin = 4;
		/// <summary>
		/// Vertical gap between consecutive items.
		/// </summary>
		private const int spacing = 4;
		/// <summary>
		/// Top offset applied before the first item.
		/// </summary>
		private const int height = 4;
		#endregion

		#region Internal variables
		private ArrayList buttons;
		/// <summary>
		/// Backing delegate for SelectionChanged; raised only by mouse clicks.
		/// </summary>
		private EventHandler changed;

		/// <summary>
		/// Height in pixels of each item slot, exposed as ItemHeight.
		/// </summary>
		private int bitmapSize = 60;
		/// <summary>
		/// Index of the highlighted item; starts at 0, so the first item is highlighted until a
		/// click or SelectedIndex changes it.
		/// </summary>
		private int selected = 0;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Public interface
		public event EventHandler SelectionChanged
		{
			add
			{
				this.changed += value;
			}
			remove
			{
				this.changed -= value;
			}
		}
		#endregion

		#region Constructors / Disposition
		public ItemPanel()
		{
			InitializeComponent();
			this.Font = new Font("Arial",8);
			// Double-buffered user painting that redraws on resize; not selectable, so clicks do
			// not take focus.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw,true);
			this.SetStyle(ControlStyles.Selectable,false);
		}

		/// <summary>
		/// Item images are released on every call, whether disposing is true or false, and the list
		/// is then cleared.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( this.components != null ) 
				{
					this.components.Dispose();
				}
			}

			if( this.buttons != null)
			{
				foreach(PaletteItem btn in this.buttons)
				{
					btn.ReleaseImage();
				}
				this.buttons.Clear();
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Changing the slot height repaints, but item Bounds are only recomputed in OnLayout.
		/// </summary>
		public int ItemHeight
		{
			get
			{
				return this.bitmapSize;
			}
			set
			{
				if (this.bitmapSize!=value)
				{
					this.bitmapSize = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Accepts any int without raising SelectionChanged; a value outside the list highlights
		/// nothing, because Draw compares each index with it.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return this.selected;
			}
			set
			{
				if (this.selected!=value)
				{
					this.selected = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Creates the backing list on first access; adding items does not by itself trigger layout
		/// or repaint.
		/// </summary>
		public ArrayList Items
		{
			get
			{
				if (this.buttons==null)
				{
					this.buttons = new System.Collections.ArrayList();
				}
				return this.buttons;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Fills the area inset by 2 px, then draws two borders outward to give a double sunken
		/// bevel. Stops there if no items exist. Otherwise it clips to the inner area, so items
		/// below it are cut off, and draws each item with centred captions.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			Rectangle rc = this.ClientRectangle;
			Graphics graphics = pevent.Graphics;

			rc.Inflate(-2,-2);
			graphics.FillRectangle(SystemBrushes.ControlDark, rc);

			rc.Inflate(1,1);
			ControlPaint.DrawBorder(graphics, rc, 
				SystemColors.ControlDarkDark,1, ButtonBorderStyle.Solid,
				SystemColors.ControlDarkDark,1, ButtonBorderStyle.Solid,
				SystemColors.ControlLightLight,1,ButtonBorderStyle.Solid,
				SystemColors.ControlLightLight,1,ButtonBorderStyle.Solid);

			rc.Inflate(1,1);
			ControlPaint.DrawBorder(graphics, rc, 
				SystemColors.ControlDark,1, ButtonBorderStyle.Solid,
				SystemColors.ControlDark,1, ButtonBorderStyle.Solid,
				SystemColors.ControlLight,1,ButtonBorderStyle.Solid,
				SystemColors.ControlLight,1,ButtonBorderStyle.Solid);

			if( this.buttons == null )
			{
				return;
			}

			rc.Inflate(-2,-2);
			graphics.IntersectClip(rc);

			StringFormat format = (StringFormat)StringFormat.GenericDefault.Clone();
			format.Alignment = StringAlignment.Center;

			int count = buttons.Count;
			for( int i = 0; i < count; i++ )
			{
				PaletteItem button = (PaletteItem)buttons[i];
				button.Draw(graphics, this.Font, format, i == this.selected);
			}
		}

		/// <summary>
		/// Stacks items top-down at full width less the margins. For a width of 144 and a slot
		/// height of 60, each item is 136 wide at x=4, with tops at 4, 68, 132 and so on.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			if( this.buttons == null )
			{
				return;
			}

			RectangleF rect = this.ClientRectangle;
			rect.Y += height;
			rect.X += margin;
			rect.Width -= 2 * margin;
			rect.Height = this.bitmapSize;
			
			int dy = bitmapSize + spacing;
			foreach( PaletteItem btn in this.buttons )
			{
				btn.Bounds = rect;
				rect.Offset(0, dy);
			}
		}
		#endregion

		#region Internal Logic
		/// <summary>
		/// Sets the default 144×376 size and wires the click handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.Size = new System.Drawing.Size(144, 376);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ItemPanel_MouseDown);
		}

		/// <summary>
		/// The first item whose Bounds contain the point becomes selected. The panel repaints and
		/// SelectionChanged is raised even if that item was already selected. A click outside every
		/// item changes nothing.
		/// </summary>
		private void ItemPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( this.buttons == null )
			{
				return;
			}

			int count = buttons.Count;
			for( int i = 0; i < count; i++ )
			{
				PaletteItem btn = (PaletteItem)buttons[i];
				if (btn.Bounds.Contains(e.X,e.Y))
				{
					this.selected = i;
					Invalidate(false);
					if (this.changed!=null)
					{
						this.changed(this,EventArgs.Empty);
					}
					break;
				}
			}
		}

		#endregion
	}
}
