/*
 * Dialog for editing a report's script, with two drop-downs that find or generate event handler
 * stubs. The constructor copies the report's script into the text box and lists "ActiveReport"
 * followed by each section name. Picking an object refills the event list. Picking an event moves
 * the caret to an existing handler or appends a C#-style stub. Only OK writes the text back to the
 * report and sets DialogAccepted, which callers read because the OK button sets no DialogResult.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Design.Dialogs.InternalC
{
	using Image = System.Drawing.Image;
	using Label = System.Windows.Forms.Label;
	using TextBox = System.Windows.Forms.TextBox;
	internal class ScriptEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtScript;
		private System.Windows.Forms.Label lblObject;
		private System.Windows.Forms.ComboBox objectCombo;
		private System.Windows.Forms.Label lblEvent;
		private System.Windows.Forms.ComboBox eventCombo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private Designer m_designer;
		/// <summary>
		/// Script text captured at construction and again when OK is pressed.
		/// </summary>
		private string m_script;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private int m_lastObjectIndex = -1;
		public bool DialogAccepted = false;

		public ScriptEditor( Designer designer )
		{
			InitializeComponent();

			this.m_designer = designer;
			if( this.m_designer.Report.Script != null )
			{
				this.txtScript.Text = this.m_designer.Report.Script;
				this.txtScript.SelectionStart = 0;
				this.txtScript.SelectionLength = 0;
			}

			DataDynamics.ActiveReports.SectionCollection sections = this.m_designer.Report.Sections;
			this.m_script = this.txtScript.Text;
			this.objectCombo.Items.Add( "ActiveReport" );
			for( int i = 0; i < sections.Count; i++ )
			{
				this.objectCombo.Items.Add( sections[i].Name );
			}
			// Index 0 is the report itself, and FillEventCombo relies on that to choose report
			// events over section events.
			this.objectCombo.SelectedIndex = 0;
			FillEventCombo();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager( typeof(ScriptEditor) );
			this.txtScript = new TextBox();
			this.lblObject = new Label();
			this.objectCombo = new ComboBox();
			this.lblEvent = new Label();
			this.eventCombo = new ComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// txtScript
			// 
			this.txtScript.AcceptsReturn = true;
			this.txtScript.AcceptsTab = true;
			this.txtScript.AccessibleDescription = (string)resources.GetObject("txtScript.AccessibleDescription");
			this.txtScript.AccessibleName = (string)resources.GetObject("txtScript.AccessibleName");
			this.txtScript.Anchor = (AnchorStyles)resources.GetObject("txtScript.Anchor");
			this.txtScript.AutoSize = (bool)resources.GetObject("txtScript.AutoSize");
			this.txtScript.BackgroundImage = (Image)resources.GetObject("txtScript.BackgroundImage");
			this.txtScript.Dock = (DockStyle)resources.GetObject("txtScript.Dock");
			this.txtScript.Enabled = (bool)resources.GetObject("txtScript.Enabled");
			this.txtScript.Font = (Font)resources.GetObject("txtScript.Font");
			this.txtScript.ImeMode = (ImeMode)resources.GetObject("txtScript.ImeMode");
			this.txtScript.Location = (Point)resources.GetObject("txtScript.Location");
			this.txtScript.MaxLength = (int)resources.GetObject("txtScript.MaxLength");
			this.txtScript.Multiline = (bool)resources.GetObject("txtScript.Multiline");
			this.txtScript.Name = "txtScript";
			this.txtScript.PasswordChar = (char)resources.GetObject("txtScript.PasswordChar");
			this.txtScript.RightToLeft = (RightToLeft)resources.GetObject("txtScript.RightToLeft");
			this.txtScript.ScrollBars = (ScrollBars)resources.GetObject("txtScript.ScrollBars");
			this.txtScript.Size = (Size)resources.GetObject("txtScript.Size");
			this.txtScript.TabIndex = (int)resources.GetObject("txtScript.TabIndex");
			this.txtScript.Text = resources.GetString("txtScript.Text");
			this.txtScript.TextAlign = (HorizontalAlignment)resources.GetObject("txtScript.TextAlign");
			this.txtScript.Visible = (bool)resources.GetObject("txtScript.Visible");
			this.txtScript.WordWrap = (bool)resources.GetObject("txtScript.WordWrap");
			// 
			// lblObject
			// 
			this.lblObject.AccessibleDescription = (string)resources.GetObject("label1.AccessibleDescription");
			this.lblObject.AccessibleName = (string)resources.GetObject("label1.AccessibleName");
			this.lblObject.Anchor = (AnchorStyles)resources.GetObject("label1.Anchor");
			this.lblObject.AutoSize = (bool)resources.GetObject("label1.AutoSize");
			this.lblObject.Dock = (DockStyle)resources.GetObject("label1.Dock");
			this.lblObject.Enabled = (bool)resources.GetObject("label1.Enabled");
			this.lblObject.Font = (Font)resources.GetObject("label1.Font");
			this.lblObject.Image = (Image)resources.GetObject("label1.Image");
			this.lblObject.ImageAlign = (ContentAlignment)resources.GetObject("label1.ImageAlign");
			this.lblObject.ImageIndex = (int)resources.GetObject("label1.ImageIndex");
			this.lblObject.ImeMode = (ImeMode)resources.GetObject("label1.ImeMode");
			this.lblObject.Location = (Point)resources.GetObject("label1.Location");
			this.lblObject.Name = "label1";
			this.lblObject.RightToLeft = (RightToLeft)resources.GetObject("label1.RightToLeft");
			this.lblObject.Size = (Size)resources.GetObject("label1.Size");
			this.lblObject.TabIndex = (int)resources.GetObject("label1.TabIndex");
			this.lblObject.Text = resources.GetString("label1.Text");
			this.lblObject.TextAlign = (ContentAlignment)resources.GetObject("label1.TextAlign");
			this.lblObject.Visible = (bool)resources.GetObject("label1.Visible");
			// 
			// objectCombo
			// 
			this.objectCombo.AccessibleDescription = (string)resources.GetObject("objectCombo.AccessibleDescription");
			this.objectCombo.AccessibleName = (string)resources.GetObject("objectCombo.AccessibleName");
			this.objectCombo.Anchor = (AnchorStyles)resources.GetObject("objectCombo.Anchor");
			this.objectCombo.BackgroundImage = (Image)resources.GetObject("objectCombo.BackgroundImage");
			this.objectCombo.Dock = (DockStyle)resources.GetObject("objectCombo.Dock");
			this.objectCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.objectCombo.Enabled = (bool)resources.GetObject("objectCombo.Enabled");
			this.objectCombo.Font = (Font)resources.GetObject("objectCombo.Font");
			this.objectCombo.ImeMode = (ImeMode)resources.GetObject("objectCombo.ImeMode");
			this.objectCombo.IntegralHeight = (bool)resources.GetObject("objectCombo.IntegralHeight");
			this.objectCombo.ItemHeight = (int)resources.GetObject("objectCombo.ItemHeight");
			this.objectCombo.Location = (Point)resources.GetObject("objectCombo.Location");
			this.objectCombo.MaxDropDownItems = (int)resources.GetObject("objectCombo.MaxDropDownItems");
			this.objectCombo.MaxLength = (int)resources.GetObject("objectCombo.MaxLength");
			this.objectCombo.Name = "objectCombo";
			this.objectCombo.RightToLeft = (RightToLeft)resources.GetObject("objectCombo.RightToLeft");
			this.objectCombo.Size = (Size)resources.GetObject("objectCombo.Size");
			this.objectCombo.TabIndex = (int)resources.GetObject("objectCombo.TabIndex");
			this.objectCombo.Text = resources.GetString("objectCombo.Text");
			this.objectCombo.Visible = (bool)resources.GetObject("objectCombo.Visible");
			this.objectCombo.SelectedIndexChanged += new EventHandler(this.objectCombo_SelectedIndexChanged);
			// 
			// lblEvent
			// 
			this.lblEvent.AccessibleDescription = (string)resources.GetObject("label2.AccessibleDescription");
			this.lblEvent.AccessibleName = (string)resources.GetObject("label2.AccessibleName");
			this.lblEvent.Anchor = (AnchorStyles)resources.GetObject("label2.Anchor");
			this.lblEvent.AutoSize = (bool)resources.GetObject("label2.AutoSize");
			this.lblEvent.Dock = (DockStyle)resources.GetObject("label2.Dock");
			this.lblEvent.Enabled = (bool)resources.GetObject("label2.Enabled");
			this.lblEvent.Font = (Font)resources.GetObject("label2.Font");
			this.lblEvent.Image = (Image)resources.GetObject("label2.Image");
			this.lblEvent.ImageAlign = (ContentAlignment)resources.GetObject("label2.ImageAlign");
			this.lblEvent.ImageIndex = (int)resources.GetObject("label2.ImageIndex");
			this.lblEvent.ImeMode = (ImeMode)resources.GetObject("label2.ImeMode");
			this.lblEvent.Location = (Point)resources.GetObject("label2.Location");
			this.lblEvent.Name = "label2";
			this.lblEvent.RightToLeft = (RightToLeft)resources.GetObject("label2.RightToLeft");
			this.lblEvent.Size = (Size)resources.GetObject("label2.Size");
			this.lblEvent.TabIndex = (int)resources.GetObject("label2.TabIndex");
			this.lblEvent.Text = resources.GetString("label2.Text");
			this.lblEvent.TextAlign = (ContentAlignment)resources.GetObject("label2.TextAlign");
			this.lblEvent.Visible = (bool)resources.GetObject("label2.Visible");
			// 
			// eventCombo
			// 
			this.eventCombo.AccessibleDescription = (string)resources.GetObject("eventCombo.AccessibleDescription");
			this.eventCombo.AccessibleName = (string)resources.GetObject("eventCombo.AccessibleName");
			this.eventCombo.Anchor = (AnchorStyles)resources.GetObject("eventCombo.Anchor");
			this.eventCombo.BackgroundImage = (Image)resources.GetObject("eventCombo.BackgroundImage");
			this.eventCombo.Dock = (DockStyle)resources.GetObject("eventCombo.Dock");
			this.eventCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.eventCombo.Enabled = (bool)resources.GetObject("eventCombo.Enabled");
			this.eventCombo.Font = (Font)resources.GetObject("eventCombo.Font");
			this.eventCombo.ImeMode = (ImeMode)resources.GetObject("eventCombo.ImeMode");
			this.eventCombo.IntegralHeight = (bool)resources.GetObject("eventCombo.IntegralHeight");
			this.eventCombo.ItemHeight = (int)resources.GetObject("eventCombo.ItemHeight");
			this.eventCombo.Location = (Point)resources.GetObject("eventCombo.Location");
			this.eventCombo.MaxDropDownItems = (int)resources.GetObject("eventCombo.MaxDropDownItems");
			this.eventCombo.MaxLength = (int)resources.GetObject("eventCombo.MaxLength");
			this.eventCombo.Name = "eventCombo";
			this.eventCombo.RightToLeft = (RightToLeft)resources.GetObject("eventCombo.RightToLeft");
			this.eventCombo.Size = (Size)resources.GetObject("eventCombo.Size");
			this.eventCombo.TabIndex = (int)resources.GetObject("eventCombo.TabIndex");
			this.eventCombo.Text = resources.GetString("eventCombo.Text");
			this.eventCombo.Visible = (bool)resources.GetObject("eventCombo.Visible");
			this.eventCombo.SelectedIndexChanged += new EventHandler(this.eventCombo_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = (string)resources.GetObject("btnOK.AccessibleDescription");
			this.btnOK.AccessibleName = (string)resources.GetObject("btnOK.AccessibleName");
			this.btnOK.Anchor = (AnchorStyles)resources.GetObject("btnOK.Anchor");
			this.btnOK.BackgroundImage = (Image)resources.GetObject("btnOK.BackgroundImage");
			this.btnOK.Dock = (DockStyle)resources.GetObject("btnOK.Dock");
			this.btnOK.Enabled = (bool)resources.GetObject("btnOK.Enabled");
			this.btnOK.FlatStyle = (FlatStyle)resources.GetObject("btnOK.FlatStyle");
			this.btnOK.Font = (Font)resources.GetObject("btnOK.Font");
			this.btnOK.Image = (Image)resources.GetObject("btnOK.Image");
			this.btnOK.ImageAlign = (ContentAlignment)resources.GetObject("btnOK.ImageAlign");
			this.btnOK.ImageIndex = (int)resources.GetObject("btnOK.ImageIndex");
			this.btnOK.ImeMode = (ImeMode)resources.GetObject("btnOK.ImeMode");
			this.btnOK.Location = (Point)resources.GetObject("btnOK.Location");
			this.btnOK.Name = "btnOK";
			this.btnOK.RightToLeft = (RightToLeft)resources.GetObject("btnOK.RightToLeft");
			this.btnOK.Size = (Size)resources.GetObject("btnOK.Size");
			this.btnOK.TabIndex = (int)resources.GetObject("btnOK.TabIndex");
			this.btnOK.Text = resources.GetString("btnOK.Text");
			this.btnOK.TextAlign = (ContentAlignment)resources.GetObject("btnOK.TextAlign");
			this.btnOK.Visible = (bool)resources.GetObject("btnOK.Visible");
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = (string)resources.GetObject("btnCancel.AccessibleDescription");
			this.btnCancel.AccessibleName = (string)resources.GetObject("btnCancel.AccessibleName");
			this.btnCancel.Anchor = (AnchorStyles)resources.GetObject("btnCancel.Anchor");
			this.btnCancel.BackgroundImage = (Image)resources.GetObject("btnCancel.BackgroundImage");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Dock = (DockStyle)resources.GetObject("btnCancel.Dock");
			this.btnCancel.Enabled = (bool)resources.GetObject("btnCancel.Enabled");
			this.btnCancel.FlatStyle = (FlatStyle)resources.GetObject("btnCancel.FlatStyle");
			this.btnCancel.Font = (Font)resources.GetObject("btnCancel.Font");
			this.btnCancel.Image = (Image)resources.GetObject("btnCancel.Image");
			this.btnCancel.ImageAlign = (ContentAlignment)resources.GetObject("btnCancel.ImageAlign");
			this.btnCancel.ImageIndex = (int)resources.GetObject("btnCancel.ImageIndex");
			this.btnCancel.ImeMode = (ImeMode)resources.GetObject("btnCancel.ImeMode");
			this.btnCancel.Location = (Point)resources.GetObject("btnCancel.Location");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = (RightToLeft)resources.GetObject("btnCancel.RightToLeft");
			this.btnCancel.Size = (Size)resources.GetObject("btnCancel.Size");
			this.btnCancel.TabIndex = (int)resources.GetObject("btnCancel.TabIndex");
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnCancel.TextAlign = (ContentAlignment)resources.GetObject("btnCancel.TextAlign");
			this.btnCancel.Visible = (bool)resources.GetObject("btnCancel.Visible");
			// 
			// ScriptEditor
			// 
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = (string)resources.GetObject("$this.AccessibleDescription");
			this.AccessibleName = (string)resources.GetObject("$this.AccessibleName");
			this.Anchor = (AnchorStyles)resources.GetObject("$this.Anchor");
			this.AutoScaleBaseSize = (Size)resources.GetObject("$this.AutoScaleBaseSize");
			this.AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
			this.AutoScrollMargin = (Size)resources.GetObject("$this.AutoScrollMargin");
			this.AutoScrollMinSize = (Size)resources.GetObject("$this.AutoScrollMinSize");
			this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			this.CancelButton = this.btnCancel;
			this.ClientSize = (Size)resources.GetObject("$this.ClientSize");
			this.Controls.AddRange( new Control[] {
				this.btnCancel,
				this.btnOK,
				this.eventCombo,
				this.lblEvent,
				this.objectCombo,
				this.lblObject,
				this.txtScript } );
			this.Dock = (DockStyle)resources.GetObject("$this.Dock");
			this.Enabled = (bool)resources.GetObject("$this.Enabled");
			this.Font = (Font)resources.GetObject("$this.Font");
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.ImeMode = (ImeMode)resources.GetObject("$this.ImeMode");
			this.Location = (Point)resources.GetObject("$this.Location");
			this.MaximumSize = (Size)resources.GetObject("$this.MaximumSize");
			this.MinimumSize = (Size)resources.GetObject("$this.MinimumSize");
			this.Name = "ScriptEditor";
			this.RightToLeft = (RightToLeft)resources.GetObject("$this.RightToLeft");
			this.StartPosition = (FormStartPosition)resources.GetObject("$this.StartPosition");
			this.Text = resources.GetString("$this.Text");
			this.Visible = (bool)resources.GetObject("$this.Visible");
			this.ResumeLayout( false );
		}
		#endregion

		private void objectCombo_SelectedIndexChanged( object sender, EventArgs e )
		{
			FillEventCombo();
			this.m_lastObjectIndex = this.objectCombo.SelectedIndex;
		}

		/// <summary>
		/// Index 0 gets the report events and every other index gets the three section events;
		/// clearing the selection lets the next pick raise SelectedIndexChanged.
		/// </summary>
		private void FillEventCombo()
		{
			this.eventCombo.Items.Clear();
			if( this.objectCombo.SelectedIndex == 0 )
			{
				this.eventCombo.Items.Add( "ReportStart" );
				this.eventCombo.Items.Add( "ReportEnd" );
				this.eventCombo.Items.Add( "PageStart" );
				this.eventCombo.Items.Add( "PageEnd" );
				this.eventCombo.Items.Add( "DataInitialize" );
				this.eventCombo.Items.Add( "FetchData" );
				this.eventCombo.Items.Add( "NoData" );
				this.eventCombo.SelectedIndex = -1;
				return;
			}
			this.eventCombo.Items.Add( "Format" );
			this.eventCombo.Items.Add( "BeforePrint" );
			this.eventCombo.Items.Add( "AfterPrint" );
			this.eventCombo.SelectedIndex = -1;
		}

		private void eventCombo_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( this.eventCombo.SelectedIndex == -1 )
				return;

			// E.g. "ActiveReport" and "ReportStart" give "ActiveReport_ReportStart".
			string handlerName = string.Format( "{0}_{1}",
				(string)this.objectCombo.Items[this.objectCombo.SelectedIndex],
				(string)this.eventCombo.Items[this.eventCombo.SelectedIndex] );

			// The first occurrence anywhere in the text counts, including inside a longer name or
			// a comment.
			int position = FindInScript( handlerName );
			if( position != -1 )
			{
				this.txtScript.SelectionStart = position;
				this.txtScript.SelectionLength = 0;
				return;
			}

			StringBuilder sb = new StringBuilder();
			int existingLength = this.txtScript.Text.Length;
			if( existingLength != 0 )
			{
				sb.Append( this.txtScript.Text );
				sb.Append( "\r\n" );
			}

			// For these two languages no stub is written and the text is left unchanged.
			if( this.m_designer.Report.ScriptLanguage == "VB.NET" )
				return;
			if( this.m_designer.Report.ScriptLanguage == "VBScript" )
				return;

			// FetchData handlers take a bool eof and return it; every other handler is void and
			// parameterless.
			bool isFetchData = handlerName.EndsWith( "FetchData" );
			string signature;
			if( isFetchData )
				signature = "public bool " + handlerName + "(bool eof)";
			else
				signature = "public void " + handlerName + "()";

			sb.Append( signature );
			sb.Append( "\r\n" );
			sb.Append( "{" );
			sb.Append( "\r\n" );
			if( isFetchData )
			{
				sb.Append( "\treturn eof;" );
				sb.Append( "\r\n" );
			}
			sb.Append( "\r\n" );
			sb.Append( "}" );
			sb.Append( "\r\n" );

			this.txtScript.Text = sb.ToString();
			// The header is the signature plus its CRLF, and 3 more skips "{" and its CRLF, so the
			// caret lands on the line after the brace. E.g. "public void
			// ActiveReport_ReportStart()" is 38 characters, giving a header of 40 and a caret at
			// 43 in an empty script, or 10 + 2 + 40 + 3 = 55 after 10 existing characters.
			int headerLength = signature.Length + 2;
			if( existingLength == 0 )
				this.txtScript.SelectionStart = headerLength + 3;
			else
				this.txtScript.SelectionStart = existingLength + 2 + headerLength + 3;
			this.txtScript.SelectionLength = 0;
			this.txtScript.Focus();
		}

		private int FindInScript( string name )
		{
			return this.txtScript.Text.IndexOf( name );
		}

		private void btnOK_Click( object sender, EventArgs e )
		{
			this.m_script = this.txtScript.Text;
			// Both sides are trimmed, so edits that only change surrounding whitespace leave the
			// report's script unassigned.
			string oldScript = this.m_designer.Report.Script == null ? null : this.m_designer.Report.Script.Trim();
			string newScript = this.m_script == null ? null : this.m_script.Trim();
			if( oldScript != newScript )
			{
				this.m_designer.Report.Script = this.m_script;
			}
			this.DialogAccepted = true;
			this.Close();
		}
	}
}
