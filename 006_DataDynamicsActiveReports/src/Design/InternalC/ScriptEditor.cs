/*
 * Hosts the report's script in a syntax-highlighting editor with two drop-down lists: one of
 * objects (the report itself and each of its sections) and one of the events for the chosen
 * object. Edits flow back to the report's Script property through its property descriptor,
 * compared after trimming so whitespace-only edits at the ends are not written. Choosing an event
 * either jumps to an existing handler or appends a stub in the report's script language, C# or VB.
 * The report must be assigned before any edit, because the change handler reads it. The control
 * also shows the designer's context menu on right-click and forwards shortcut keys to the editor.
 */
namespace DataDynamics.ActiveReports.Design.InternalC {
    internal class ScriptEditor : System.Windows.Forms.UserControl {
        /// <summary>
        /// Windows message number compared in WndProc to catch context-menu requests.
        /// </summary>
        private const int WM_CONTEXTMENU = 123;
        private System.Windows.Forms.Label objectLabel;
        private System.Windows.Forms.ComboBox objectCombo;
        private System.Windows.Forms.Label eventLabel;
        private System.Windows.Forms.ComboBox eventCombo;
        private Rallador.Windows.Forms.SyntaxBoxControl scriptBox;
        private ReportDesignerMain designer;
        private DataDynamics.ActiveReports.ActiveReport3 report;
        private string scriptText;
        private System.ComponentModel.Container components = null;
        private ScriptService scriptService = null;
        /// <summary>
        /// Set to true by every SaveScript call, whether or not the script differed.
        /// </summary>
        public bool ScriptSaved = false;
        /// <summary>
        /// Name of the syntax definition loaded into the editor ("VB.NET" or "C#"), or null before
        /// any is loaded; used to skip reloading the same one.
        /// </summary>
        internal string CurrentLanguage = null;
        public ScriptEditor() {
            // The script box is built and added to Controls before the designer-generated
            // controls, and its Change event is hooked only after both are in place.
            InitializeScriptBox();
            InitializeComponent();
            scriptBox.Document.Change += new System.EventHandler(OnDocumentChanged);
        }
        internal ScriptService EditorService {
            get {
                // Resolved once from the report's site and cached, so the report must be set and
                // sited before the first use.
                if (scriptService == null) {
                    System.ComponentModel.IComponent component = report;
                    scriptService = component.Site.GetService(typeof(ScriptService)) as ScriptService;
                }
                return scriptService;
            }
        }
        internal ReportDesignerMain Designer {
            set {
                designer = value;
            }
        }
        internal DataDynamics.ActiveReports.ActiveReport3 Report {
            set {
                report = value;
                // Assigning null only clears the field; a non-null report reloads text, lists and
                // syntax at once.
                if (report != null) {
                    RefreshFromReport();
                }
            }
        }
        internal System.Windows.Forms.ComboBox ObjectList {
            get {
                return objectCombo;
            }
        }
        internal System.Windows.Forms.ComboBox EventList {
            get {
                return eventCombo;
            }
        }
        internal string ScriptText {
            get {
                return scriptBox.Document.Text;
            }
            set {
                scriptBox.Document.Text = value;
                // Keeps the last-known text in step with what the editor actually holds after the
                // assignment.
                scriptText = scriptBox.Document.Text;
            }
        }
        internal void RefreshFromReport() {
            // The text is replaced only when it differs, so an unchanged script keeps the caret
            // where it was. Because the new text equals report.Script, the Change event this
            // raises finds nothing to write back.
            if (scriptBox.Document.Text.CompareTo(report.Script) != 0) {
                scriptBox.Document.Text = report.Script;
                scriptBox.Selection.SelStart = 0;
                scriptBox.Selection.SelLength = 0;
            }
            DataDynamics.ActiveReports.SectionCollection sections = report.Sections;
            scriptText = scriptBox.Document.Text;
            objectCombo.Items.Clear();
            // Index 0 is always the report itself; FillEvents relies on this to choose the
            // report-level event list.
            objectCombo.Items.Add("ActiveReport");
            for (int i = 0; i < sections.Count; i++) {
                objectCombo.Items.Add(sections[i].Name);
            }
            objectCombo.SelectedIndex = 0;
            FillEvents();
            // "VBScript" maps to the VB syntax and stores "VB.NET", and any other value, null
            // included, gives C#, so the check here only skips a reload when the stored name
            // matches exactly.
            if (report.ScriptLanguage == CurrentLanguage) {
                return;
            }
            try {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
                string syntax;
                if (report.ScriptLanguage == "VB.NET" || report.ScriptLanguage == "VBScript") {
                    syntax = resources.GetString("ScriptBox.Lang.VB");
                    CurrentLanguage = "VB.NET";
                } else {
                    syntax = resources.GetString("ScriptBox.Lang.CSharp");
                    CurrentLanguage = "C#";
                }
                Rallador.SourceCode.SyntaxDefinition definition = new Rallador.SourceCode.SyntaxDefinition();
                scriptBox.Document.Parser.Init(definition.LoadXml(syntax));
            } catch (System.Exception) {
            }
        }
        public void RefreshView() {
            // Pending messages are processed first so the redraw reflects any queued layout or
            // text updates.
            System.Windows.Forms.Application.DoEvents();
            if (scriptBox != null) {
                scriptBox.Invalidate(true);
                scriptBox.Redraw();
            }
        }
        private void InitializeScriptBox() {
            try {
                System.Resources.ResourceManager resources = null;
                try {
                    scriptBox = new Rallador.Windows.Forms.SyntaxBoxControl();
                } catch (System.Exception ex) {
                    throw new System.ApplicationException("Error initializing script box.", ex);
                }
                try {
                    resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
                } catch (System.Exception ex) {
                    throw new System.ApplicationException("Error initializing resource manager for script editor.", ex);
                }
                // Only the syntax box itself is created when no resource manager exists; it is
                // then neither configured nor added to Controls.
                if (resources == null) {
                    return;
                }
                try {
                    scriptBox.AccessibleDescription = (string)resources.GetObject("txtScript.AccessibleDescription");
                    scriptBox.AccessibleName = (string)resources.GetObject("txtScript.AccessibleName");
                    scriptBox.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("txtScript.Anchor");
                    scriptBox.BackgroundImage = (System.Drawing.Image)resources.GetObject("txtScript.BackgroundImage");
                    scriptBox.Dock = (System.Windows.Forms.DockStyle)resources.GetObject("txtScript.Dock");
                    scriptBox.Enabled = (bool)resources.GetObject("txtScript.Enabled");
                    scriptBox.Font = (System.Drawing.Font)resources.GetObject("txtScript.Font");
                    scriptBox.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("txtScript.ImeMode");
                    scriptBox.Location = (System.Drawing.Point)resources.GetObject("txtScript.Location");
                    scriptBox.Name = "txtScript";
                    scriptBox.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("txtScript.RightToLeft");
                    scriptBox.Size = (System.Drawing.Size)resources.GetObject("txtScript.Size");
                    scriptBox.TabIndex = (int)resources.GetObject("txtScript.TabIndex");
                    scriptBox.Visible = true;
                } catch (System.Exception ex) {
                    throw new System.ApplicationException("Error setting localized properties for script box.", ex);
                }
                // Added only after every localized property has been applied.
                base.Controls.Add(scriptBox);
            } catch (System.Exception) {
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
            objectLabel = new System.Windows.Forms.Label();
            objectCombo = new System.Windows.Forms.ComboBox();
            eventLabel = new System.Windows.Forms.Label();
            eventCombo = new System.Windows.Forms.ComboBox();
            base.SuspendLayout();
            objectLabel.AccessibleDescription = (string)resources.GetObject("label1.AccessibleDescription");
            objectLabel.AccessibleName = (string)resources.GetObject("label1.AccessibleName");
            objectLabel.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("label1.Anchor");
            objectLabel.AutoSize = (bool)resources.GetObject("label1.AutoSize");
            objectLabel.Dock = (System.Windows.Forms.DockStyle)resources.GetObject("label1.Dock");
            objectLabel.Enabled = (bool)resources.GetObject("label1.Enabled");
            objectLabel.Font = (System.Drawing.Font)resources.GetObject("label1.Font");
            objectLabel.Image = (System.Drawing.Image)resources.GetObject("label1.Image");
            objectLabel.ImageAlign = (System.Drawing.ContentAlignment)resources.GetObject("label1.ImageAlign");
            objectLabel.ImageIndex = (int)resources.GetObject("label1.ImageIndex");
            objectLabel.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("label1.ImeMode");
            objectLabel.Location = (System.Drawing.Point)resources.GetObject("label1.Location");
            objectLabel.Name = "label1";
            objectLabel.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("label1.RightToLeft");
            objectLabel.Size = (System.Drawing.Size)resources.GetObject("label1.Size");
            objectLabel.TabIndex = (int)resources.GetObject("label1.TabIndex");
            objectLabel.Text = resources.GetString("label1.Text");
            objectLabel.TextAlign = (System.Drawing.ContentAlignment)resources.GetObject("label1.TextAlign");
            objectLabel.Visible = (bool)resources.GetObject("label1.Visible");
            objectCombo.AccessibleDescription = (string)resources.GetObject("objectCombo.AccessibleDescription");
            objectCombo.AccessibleName = (string)resources.GetObject("objectCombo.AccessibleName");
            objectCombo.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("objectCombo.Anchor");
            objectCombo.BackgroundImage = (System.Drawing.Image)resources.GetObject("objectCombo.BackgroundImage");
            objectCombo.Dock = (System.Windows.Forms.DockStyle)resources.GetObject("objectCombo.Dock");
            objectCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            objectCombo.Enabled = (bool)resources.GetObject("objectCombo.Enabled");
            objectCombo.Font = (System.Drawing.Font)resources.GetObject("objectCombo.Font");
            objectCombo.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("objectCombo.ImeMode");
            objectCombo.IntegralHeight = (bool)resources.GetObject("objectCombo.IntegralHeight");
            objectCombo.ItemHeight = (int)resources.GetObject("objectCombo.ItemHeight");
            objectCombo.Location = (System.Drawing.Point)resources.GetObject("objectCombo.Location");
            objectCombo.MaxDropDownItems = (int)resources.GetObject("objectCombo.MaxDropDownItems");
            objectCombo.MaxLength = (int)resources.GetObject("objectCombo.MaxLength");
            objectCombo.Name = "objectCombo";
            objectCombo.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("objectCombo.RightToLeft");
            objectCombo.Size = (System.Drawing.Size)resources.GetObject("objectCombo.Size");
            objectCombo.TabIndex = (int)resources.GetObject("objectCombo.TabIndex");
            objectCombo.Text = resources.GetString("objectCombo.Text");
            objectCombo.Visible = (bool)resources.GetObject("objectCombo.Visible");
            objectCombo.SelectedIndexChanged += new System.EventHandler(OnObjectSelected);
            eventLabel.AccessibleDescription = (string)resources.GetObject("label2.AccessibleDescription");
            eventLabel.AccessibleName = (string)resources.GetObject("label2.AccessibleName");
            eventLabel.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("label2.Anchor");
            eventLabel.AutoSize = (bool)resources.GetObject("label2.AutoSize");
            eventLabel.Dock = (System.Windows.Forms.DockStyle)resources.GetObject("label2.Dock");
            eventLabel.Enabled = (bool)resources.GetObject("label2.Enabled");
            eventLabel.Font = (System.Drawing.Font)resources.GetObject("label2.Font");
            eventLabel.Image = (System.Drawing.Image)resources.GetObject("label2.Image");
            eventLabel.ImageAlign = (System.Drawing.ContentAlignment)resources.GetObject("label2.ImageAlign");
            eventLabel.ImageIndex = (int)resources.GetObject("label2.ImageIndex");
            eventLabel.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("label2.ImeMode");
            eventLabel.Location = (System.Drawing.Point)resources.GetObject("label2.Location");
            eventLabel.Name = "label2";
            eventLabel.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("label2.RightToLeft");
            eventLabel.Size = (System.Drawing.Size)resources.GetObject("label2.Size");
            eventLabel.TabIndex = (int)resources.GetObject("label2.TabIndex");
            eventLabel.Text = resources.GetString("label2.Text");
            eventLabel.TextAlign = (System.Drawing.ContentAlignment)resources.GetObject("label2.TextAlign");
            eventLabel.Visible = (bool)resources.GetObject("label2.Visible");
            eventCombo.AccessibleDescription = (string)resources.GetObject("eventCombo.AccessibleDescription");
            eventCombo.AccessibleName = (string)resources.GetObject("eventCombo.AccessibleName");
            eventCombo.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("eventCombo.Anchor");
            eventCombo.BackgroundImage = (System.Drawing.Image)resources.GetObject("eventCombo.BackgroundImage");
            eventCombo.Dock = (System.Windows.Forms.DockStyle)resources.GetObject("eventCombo.Dock");
            eventCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            eventCombo.Enabled = (bool)resources.GetObject("eventCombo.Enabled");
            eventCombo.Font = (System.Drawing.Font)resources.GetObject("eventCombo.Font");
            eventCombo.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("eventCombo.ImeMode");
            eventCombo.IntegralHeight = (bool)resources.GetObject("eventCombo.IntegralHeight");
            eventCombo.ItemHeight = (int)resources.GetObject("eventCombo.ItemHeight");
            eventCombo.Location = (System.Drawing.Point)resources.GetObject("eventCombo.Location");
            eventCombo.MaxDropDownItems = (int)resources.GetObject("eventCombo.MaxDropDownItems");
            eventCombo.MaxLength = (int)resources.GetObject("eventCombo.MaxLength");
            eventCombo.Name = "eventCombo";
            eventCombo.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("eventCombo.RightToLeft");
            eventCombo.Size = (System.Drawing.Size)resources.GetObject("eventCombo.Size");
            eventCombo.TabIndex = (int)resources.GetObject("eventCombo.TabIndex");
            eventCombo.Text = resources.GetString("eventCombo.Text");
            eventCombo.Visible = (bool)resources.GetObject("eventCombo.Visible");
            eventCombo.SelectedIndexChanged += new System.EventHandler(OnEventSelected);
            base.AccessibleDescription = (string)resources.GetObject("$this.AccessibleDescription");
            base.AccessibleName = (string)resources.GetObject("$this.AccessibleName");
            this.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("$this.Anchor");
            this.AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
            base.AutoScrollMargin = (System.Drawing.Size)resources.GetObject("$this.AutoScrollMargin");
            base.AutoScrollMinSize = (System.Drawing.Size)resources.GetObject("$this.AutoScrollMinSize");
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            System.Windows.Forms.Control.ControlCollection controls = base.Controls;
            System.Windows.Forms.Control[] children = new System.Windows.Forms.Control[4];
            children[0] = eventCombo;
            children[1] = eventLabel;
            children[2] = objectCombo;
            children[3] = objectLabel;
            controls.AddRange(children);
            this.Dock = (System.Windows.Forms.DockStyle)resources.GetObject("$this.Dock");
            base.Enabled = (bool)resources.GetObject("$this.Enabled");
            this.Font = (System.Drawing.Font)resources.GetObject("$this.Font");
            base.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("$this.ImeMode");
            base.Location = (System.Drawing.Point)resources.GetObject("$this.Location");
            base.Name = "ScriptEditor";
            this.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("$this.RightToLeft");
            base.Size = (System.Drawing.Size)resources.GetObject("$this.Size");
            base.TabIndex = (int)resources.GetObject("$this.TabIndex");
            base.Visible = (bool)resources.GetObject("$this.Visible");
            base.ResumeLayout(false);
        }
        private void OnObjectSelected(object sender, System.EventArgs e) {
            FillEvents();
        }
        /// <summary>
        /// The list is rebuilt from scratch on each call and left with no selection, so the next
        /// pick always raises SelectedIndexChanged even if it repeats the previous event. Index 0
        /// gets the report-level events; any other index gets the three section events.
        /// </summary>
        private void FillEvents() {
            eventCombo.Items.Clear();
            if (objectCombo.SelectedIndex == 0) {
                eventCombo.Items.Add("ReportStart");
                eventCombo.Items.Add("ReportEnd");
                eventCombo.Items.Add("PageStart");
                eventCombo.Items.Add("PageEnd");
                eventCombo.Items.Add("DataInitialize");
                eventCombo.Items.Add("FetchData");
                eventCombo.Items.Add("NoData");
                eventCombo.SelectedIndex = -1;
                return;
            }
            eventCombo.Items.Add("Format");
            eventCombo.Items.Add("BeforePrint");
            eventCombo.Items.Add("AfterPrint");
            eventCombo.SelectedIndex = -1;
        }
        private void OnEventSelected(object sender, System.EventArgs e) {
            // Clearing the list sets the index to -1, which also raises this handler; that case
            // inserts nothing.
            if (eventCombo.SelectedIndex == -1) {
                return;
            }
            InsertEventHandler((string)objectCombo.Items[objectCombo.SelectedIndex], (string)eventCombo.Items[eventCombo.SelectedIndex]);
        }
        /// <summary>
        /// Builds a handler name as object_event, for example "Detail_Format", and looks for it
        /// with FindHandler. If it is absent, the whole document is replaced with the old text, a
        /// CRLF when that text was non-empty, and a new stub; FetchData gets a Boolean-returning
        /// form taking the end-of-file flag, every other event a parameterless one. The caret is
        /// then placed on the empty body line and scrolled into view. If the name is found, the
        /// caret moves to it instead.
        /// </summary>
        public void InsertEventHandler(string objectName, string eventName) {
            string handlerName = string.Format("{0}_{1}", objectName, eventName);
            int position = FindHandler(handlerName);
            if (position == -1) {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                int length = scriptBox.Document.Text.Length;
                if (length != 0) {
                    builder.Append(scriptBox.Document.Text);
                    builder.Append('\r');
                    builder.Append('\n');
                }
                // Same language test as RefreshFromReport: both VB dialects get VB syntax,
                // everything else gets C#.
                if (report.ScriptLanguage == "VB.NET" || report.ScriptLanguage == "VBScript") {
                    string declaration;
                    if (handlerName.EndsWith("FetchData")) {
                        declaration = "Function " + handlerName + "(ByVal EOF as Boolean) as Boolean";
                    } else {
                        declaration = "Sub " + handlerName;
                    }
                    builder.Append(declaration);
                    builder.Append('\r');
                    builder.Append('\n');
                    builder.Append('\r');
                    builder.Append('\n');
                    if (handlerName.EndsWith("FetchData")) {
                        builder.Append("End Function");
                    } else {
                        builder.Append("End Sub");
                    }
                    builder.Append('\r');
                    builder.Append('\n');
                    // The designer flag is held true only while the text is replaced.
                    if (designer != null) {
                        designer.IgnoreScriptChanges = true;
                    }
                    scriptBox.Document.Text = builder.ToString();
                    if (designer != null) {
                        designer.IgnoreScriptChanges = false;
                    }
                    // Declaration plus its CRLF. For "Sub Detail_Format" (17 chars) this is 19, so
                    // on an empty document the caret lands at 19, the start of the blank line;
                    // with 100 chars of prior text it is 100 + 19 + 2 = 121, the extra 2 being the
                    // separating CRLF.
                    int lineLength = declaration.Length + 2;
                    scriptBox.Selection.SelStart = length == 0 ? lineLength : length + lineLength + 2;
                    scriptBox.Selection.SelLength = 0;
                    Rallador.SourceCode.TextPosition point = scriptBox.Document.OffsetToPosition(scriptBox.Selection.SelStart);
                    scriptBox.ScrollIntoView(point.Line - 2);
                    scriptBox.Focus();
                    return;
                }
                string signature;
                if (handlerName.EndsWith("FetchData")) {
                    signature = "public bool " + handlerName + "(bool eof)";
                } else {
                    signature = "public void " + handlerName + "()";
                }
                builder.Append(signature);
                builder.Append('\r');
                builder.Append('\n');
                builder.Append("{");
                builder.Append('\r');
                builder.Append('\n');
                if (handlerName.EndsWith("FetchData")) {
                    builder.Append("\treturn eof;");
                    builder.Append('\r');
                    builder.Append('\n');
                }
                builder.Append('\r');
                builder.Append('\n');
                builder.Append("}");
                builder.Append('\r');
                builder.Append('\n');
                if (designer != null) {
                    designer.IgnoreScriptChanges = true;
                }
                scriptBox.Document.Text = builder.ToString();
                if (designer != null) {
                    designer.IgnoreScriptChanges = false;
                }
                // Signature plus CRLF, then 3 more for "{" and its CRLF. "public void
                // Detail_Format()" is 27 chars, so an empty document puts the caret at 29 + 3 =
                // 32, the first body line; FetchData lands on the "return eof;" line instead.
                int signatureLength = signature.Length + 2;
                scriptBox.Selection.SelStart = length == 0 ? signatureLength + 3 : length + signatureLength + 3 + 2;
                scriptBox.Selection.SelLength = 0;
                Rallador.SourceCode.TextPosition bodyPoint = scriptBox.Document.OffsetToPosition(scriptBox.Selection.SelStart);
                scriptBox.ScrollIntoView(bodyPoint.Line - 2);
                scriptBox.Focus();
                return;
            }
            scriptBox.Selection.SelStart = position;
            scriptBox.Selection.SelLength = 0;
            Rallador.SourceCode.TextPosition existing = scriptBox.Document.OffsetToPosition(scriptBox.Selection.SelStart);
            scriptBox.ScrollIntoView(existing.Line + 2);
            scriptBox.Focus();
        }
        /// <summary>
        /// Returns the offset of the first occurrence of the name anywhere in the text, or -1 when
        /// it does not occur.
        /// </summary>
        private int FindHandler(string name) {
            int index = scriptBox.Document.Text.IndexOf(name);
            return index;
        }
        public void SaveScript() {
            // Both sides are trimmed before comparing, so "x\r\n" and "x" count as equal and
            // nothing is written.
            string reportScript = report.Script == null ? null : report.Script.Trim();
            scriptText = scriptBox.Document.Text;
            scriptText = scriptText == null ? null : scriptText.Trim();
            if (reportScript != scriptText) {
                // Written through the type descriptor rather than the field directly, the way a
                // property grid would set it, so any change notification the component's site
                // provides is raised.
                System.ComponentModel.PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(report)["Script"];
                if (property != null) {
                    property.SetValue(report, scriptText);
                }
            }
            ScriptSaved = true;
        }
        private void OnDocumentChanged(object sender, System.EventArgs e) {
            // Ignores Change events not raised by a source document.
            if (sender == null) {
                return;
            }
            Rallador.SourceCode.SourceDocument document = sender as Rallador.SourceCode.SourceDocument;
            if (document == null) {
                return;
            }
            // Same trimmed comparison as SaveScript; identical text, such as the text just loaded
            // by RefreshFromReport, returns before any service or property is touched.
            string reportScript = report.Script == null ? null : report.Script.Trim();
            scriptText = scriptBox.Document.Text;
            scriptText = scriptText == null ? null : scriptText.Trim();
            if (scriptText == reportScript) {
                return;
            }
            // The script service is told the old and new trimmed text before the report itself is
            // updated.
            if (EditorService != null) {
                EditorService.OnScriptChanged(reportScript, scriptText);
            }
            if (designer != null) {
                designer.IgnoreScriptChanges = true;
            }
            // The report is only written when a designer is attached and not busy; otherwise the
            // service is still notified but report.Script keeps its old value.
            if (designer != null && !designer.IsBusy) {
                System.ComponentModel.PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(report)["Script"];
                if (property != null) {
                    property.SetValue(report, scriptText);
                }
            }
            if (designer != null) {
                designer.IgnoreScriptChanges = false;
            }
        }
        internal void ProcessShortcut(System.Windows.Forms.Keys e) {
            if (scriptBox != null) {
                scriptBox.HandleShortcut(this, new ShortcutEventArgs(e));
            }
        }
        /// <summary>
        /// Uses the same mapping as RefreshFromReport ("VBScript" loads the VB syntax), but takes
        /// the language from the caller rather than from the report.
        /// </summary>
        internal void SetLanguage(string lang) {
            if (lang == CurrentLanguage) {
                return;
            }
            string syntax;
            System.Resources.ResourceManager resources = null;
            try {
                try {
                    try {
                        resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
                    } catch (System.Exception ex) {
                        throw new System.ApplicationException("Error initializing resource manager for script editor.", ex);
                    }
                    if (resources == null) {
                        return;
                    }
                    if (lang == "VB.NET" || lang == "VBScript") {
                        syntax = resources.GetString("ScriptBox.Lang.VB");
                        CurrentLanguage = "VB.NET";
                    } else {
                        syntax = resources.GetString("ScriptBox.Lang.CSharp");
                        CurrentLanguage = "C#";
                    }
                    Rallador.SourceCode.SyntaxDefinition definition = new Rallador.SourceCode.SyntaxDefinition();
                    // The Change handler is detached while the parser is re-initialised and
                    // reattached after it, so OnDocumentChanged is not called during the reload.
                    scriptBox.Document.Change -= new System.EventHandler(OnDocumentChanged);
                    scriptBox.Document.Parser.Init(definition.LoadXml(syntax));
                    scriptBox.Document.Change += new System.EventHandler(OnDocumentChanged);
                } catch (System.Exception) {
                }
            } finally {
                resources.ReleaseAllResources();
                resources = null;
            }
        }
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            if (m.Msg == WM_CONTEXTMENU) {
                System.Drawing.Point point = System.Drawing.Point.Empty;
                // The click position is packed into LParam as two signed 16-bit halves, X in the
                // low word and Y in the high word; they are read signed because screen coordinates
                // can be negative.
                point.X = SectionDesignControl.SignedLOWORD((int)m.LParam);
                point.Y = SectionDesignControl.SignedHIWORD((int)m.LParam);
                System.ComponentModel.IComponent component = report;
                // The menu service comes from the report's site, so this path needs a sited
                // report.
                System.ComponentModel.Design.IMenuCommandService menuService = component.Site.GetService(typeof(System.ComponentModel.Design.IMenuCommandService)) as System.ComponentModel.Design.IMenuCommandService;
                if (menuService != null) {
                    // Cut, Copy, Paste and Delete are all enabled unconditionally before the menu
                    // opens, whatever the current selection.
                    System.ComponentModel.Design.MenuCommand command = menuService.FindCommand(System.ComponentModel.Design.StandardCommands.Cut);
                    if (command != null) {
                        command.Enabled = true;
                    }
                    command = menuService.FindCommand(System.ComponentModel.Design.StandardCommands.Copy);
                    if (command != null) {
                        command.Enabled = true;
                    }
                    command = menuService.FindCommand(System.ComponentModel.Design.StandardCommands.Paste);
                    if (command != null) {
                        command.Enabled = true;
                    }
                    command = menuService.FindCommand(System.ComponentModel.Design.StandardCommands.Delete);
                    if (command != null) {
                        command.Enabled = true;
                    }
                    menuService.ShowContextMenu(DesignerMenuCommands.Command06, point.X, point.Y);
                }
            }
            // The message still reaches the base control after the menu has been shown.
            base.WndProc(ref m);
        }
    }
    /// <summary>
    /// Carries the key combination passed from ProcessShortcut to the script box's shortcut
    /// handler.
    /// </summary>
    internal class ShortcutEventArgs : System.EventArgs {
        public System.Windows.Forms.Keys Key;
        public ShortcutEventArgs(System.Windows.Forms.Keys keys) {
            Key = keys;
        }
    }
}
