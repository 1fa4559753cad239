/*
 * Provides a modeless find dialog for a ReportViewerControl. The typed text and the chosen options
 * become FindOptions for the report document's SearchPages, and the result either moves the viewer
 * to the matching page or shows a beginning or end message. The search position is a page index
 * that persists between searches, so repeated Find Next calls continue from the last result.
 * Entered strings go into a bounded history that AddToHistory updates and LoadHistory copies back
 * into the combo box after each search. Showing the dialog disables a toolbar tool and hiding it
 * re-enables it; closing only hides the form, so one instance is reused.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Toolbar;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class FindDialog : Form
	{
		#region Member variables	

		private ReportViewerControl m_reportViewer;
		private System.Windows.Forms.Button m_bnFindNext;
		private System.Windows.Forms.Button m_bnCancel;
		private System.Windows.Forms.GroupBox m_gbDirection;
		private System.Windows.Forms.RadioButton m_rbUp;
		private System.Windows.Forms.ErrorProvider m_epTextNotFound;
		private System.Windows.Forms.Label m_lbFind;
		private ReturnKeyComboBox m_cbFind;
		private System.Windows.Forms.CheckBox m_cbMatchWholeWord;
		private System.Windows.Forms.CheckBox m_cbMatchCase;
		private System.Windows.Forms.RadioButton m_rbDown;
		private System.Windows.Forms.Label m_lbError;
		/// <summary>
		/// Zero-based page index passed by ref to SearchPages and updated by it, so the next search
		/// starts from the page of the previous result; the viewer's CurrentPage is this value plus
		/// one.
		/// </summary>
		private int m_PageNumber = 0;
		/// <summary>
		/// Search history in the order AddToHistory keeps it; the combo box items are rebuilt from
		/// this list, not the reverse.
		/// </summary>
		private StringCollection m_findStrings = new StringCollection();
		/// <summary>
		/// Upper bound on history entries; once 10 are held, each new string evicts one before
		/// being inserted.
		/// </summary>
		private int c_historyLength = 10;
		private System.ComponentModel.Container components = null;

		internal FindDialog(ReportViewerControl theReportViewer)
		{
			m_reportViewer = theReportViewer;

			InitializeComponent();
			// Wired after InitializeComponent because m_cbFind only exists once that has run.
			m_cbFind.ComboEditReturn += new ReturnKeyEventHandler( m_cbFind_ComboEditReturn );

			// History is still empty here, so this just clears the combo box items.
			LoadHistory(0);
		}

		/// <summary>
		/// Backing delegate for the Find event; it is raised after every AtStart, AtEnd or Found
		/// search result.
		/// </summary>
		private FindEventHandler m_onFind;
		/// <summary>
		/// Raised as the find dialog finds a text string.
		/// </summary>
		[
		Category("Find"),
		Description("Raised as the find dialog finds a text string.")
		]
		internal event FindEventHandler Find
		{
			add
			{
				m_onFind += value;
			}
			remove 
			{
				m_onFind -= value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FindDialog));
			this.m_lbFind = new System.Windows.Forms.Label();
			this.m_cbFind = new DataDynamics.ActiveReports.Viewer.ReturnKeyComboBox();
			this.m_bnFindNext = new System.Windows.Forms.Button();
			this.m_bnCancel = new System.Windows.Forms.Button();
			this.m_cbMatchWholeWord = new System.Windows.Forms.CheckBox();
			this.m_cbMatchCase = new System.Windows.Forms.CheckBox();
			this.m_gbDirection = new System.Windows.Forms.GroupBox();
			this.m_rbUp = new System.Windows.Forms.RadioButton();
			this.m_rbDown = new System.Windows.Forms.RadioButton();
			this.m_epTextNotFound = new System.Windows.Forms.ErrorProvider();
			this.m_lbError = new System.Windows.Forms.Label();
			this.m_gbDirection.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_lbFind
			// 
			this.m_lbFind.AccessibleDescription = resources.GetString("m_lbFind.AccessibleDescription");
			this.m_lbFind.AccessibleName = resources.GetString("m_lbFind.AccessibleName");
			this.m_lbFind.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lbFind.Anchor")));
			this.m_lbFind.AutoSize = ((bool)(resources.GetObject("m_lbFind.AutoSize")));
			this.m_lbFind.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lbFind.Dock")));
			this.m_lbFind.Enabled = ((bool)(resources.GetObject("m_lbFind.Enabled")));
			this.m_epTextNotFound.SetError(this.m_lbFind, resources.GetString("m_lbFind.Error"));
			this.m_lbFind.Font = ((System.Drawing.Font)(resources.GetObject("m_lbFind.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_lbFind, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lbFind.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_lbFind, ((int)(resources.GetObject("m_lbFind.IconPadding"))));
			this.m_lbFind.Image = ((System.Drawing.Image)(resources.GetObject("m_lbFind.Image")));
			this.m_lbFind.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lbFind.ImageAlign")));
			this.m_lbFind.ImageIndex = ((int)(resources.GetObject("m_lbFind.ImageIndex")));
			this.m_lbFind.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lbFind.ImeMode")));
			this.m_lbFind.Location = ((System.Drawing.Point)(resources.GetObject("m_lbFind.Location")));
			this.m_lbFind.Name = "m_lbFind";
			this.m_lbFind.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lbFind.RightToLeft")));
			this.m_lbFind.Size = ((System.Drawing.Size)(resources.GetObject("m_lbFind.Size")));
			this.m_lbFind.TabIndex = ((int)(resources.GetObject("m_lbFind.TabIndex")));
			this.m_lbFind.Text = resources.GetString("m_lbFind.Text");
			this.m_lbFind.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lbFind.TextAlign")));
			this.m_lbFind.Visible = ((bool)(resources.GetObject("m_lbFind.Visible")));
			// 
			// m_cbFind
			// 
			this.m_cbFind.AccessibleDescription = resources.GetString("m_cbFind.AccessibleDescription");
			this.m_cbFind.AccessibleName = resources.GetString("m_cbFind.AccessibleName");
			this.m_cbFind.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbFind.Anchor")));
			this.m_cbFind.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbFind.BackgroundImage")));
			this.m_cbFind.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbFind.Dock")));
			this.m_cbFind.Enabled = ((bool)(resources.GetObject("m_cbFind.Enabled")));
			this.m_epTextNotFound.SetError(this.m_cbFind, resources.GetString("m_cbFind.Error"));
			this.m_cbFind.Font = ((System.Drawing.Font)(resources.GetObject("m_cbFind.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_cbFind, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_cbFind.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_cbFind, ((int)(resources.GetObject("m_cbFind.IconPadding"))));
			this.m_cbFind.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbFind.ImeMode")));
			this.m_cbFind.IntegralHeight = ((bool)(resources.GetObject("m_cbFind.IntegralHeight")));
			this.m_cbFind.ItemHeight = ((int)(resources.GetObject("m_cbFind.ItemHeight")));
			this.m_cbFind.Location = ((System.Drawing.Point)(resources.GetObject("m_cbFind.Location")));
			this.m_cbFind.MaxDropDownItems = ((int)(resources.GetObject("m_cbFind.MaxDropDownItems")));
			this.m_cbFind.MaxLength = ((int)(resources.GetObject("m_cbFind.MaxLength")));
			this.m_cbFind.Name = "m_cbFind";
			this.m_cbFind.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbFind.RightToLeft")));
			this.m_cbFind.Size = ((System.Drawing.Size)(resources.GetObject("m_cbFind.Size")));
			this.m_cbFind.TabIndex = ((int)(resources.GetObject("m_cbFind.TabIndex")));
			this.m_cbFind.Text = resources.GetString("m_cbFind.Text");
			this.m_cbFind.Visible = ((bool)(resources.GetObject("m_cbFind.Visible")));
			// 
			// m_bnFindNext
			// 
			this.m_bnFindNext.AccessibleDescription = resources.GetString("m_bnFindNext.AccessibleDescription");
			this.m_bnFindNext.AccessibleName = resources.GetString("m_bnFindNext.AccessibleName");
			this.m_bnFindNext.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_bnFindNext.Anchor")));
			this.m_bnFindNext.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_bnFindNext.BackgroundImage")));
			this.m_bnFindNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_bnFindNext.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_bnFindNext.Dock")));
			this.m_bnFindNext.Enabled = ((bool)(resources.GetObject("m_bnFindNext.Enabled")));
			this.m_epTextNotFound.SetError(this.m_bnFindNext, resources.GetString("m_bnFindNext.Error"));
			this.m_bnFindNext.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_bnFindNext.FlatStyle")));
			this.m_bnFindNext.Font = ((System.Drawing.Font)(resources.GetObject("m_bnFindNext.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_bnFindNext, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_bnFindNext.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_bnFindNext, ((int)(resources.GetObject("m_bnFindNext.IconPadding"))));
			this.m_bnFindNext.Image = ((System.Drawing.Image)(resources.GetObject("m_bnFindNext.Image")));
			this.m_bnFindNext.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bnFindNext.ImageAlign")));
			this.m_bnFindNext.ImageIndex = ((int)(resources.GetObject("m_bnFindNext.ImageIndex")));
			this.m_bnFindNext.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_bnFindNext.ImeMode")));
			this.m_bnFindNext.Location = ((System.Drawing.Point)(resources.GetObject("m_bnFindNext.Location")));
			this.m_bnFindNext.Name = "m_bnFindNext";
			this.m_bnFindNext.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_bnFindNext.RightToLeft")));
			this.m_bnFindNext.Size = ((System.Drawing.Size)(resources.GetObject("m_bnFindNext.Size")));
			this.m_bnFindNext.TabIndex = ((int)(resources.GetObject("m_bnFindNext.TabIndex")));
			this.m_bnFindNext.Text = resources.GetString("m_bnFindNext.Text");
			this.m_bnFindNext.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bnFindNext.TextAlign")));
			this.m_bnFindNext.Visible = ((bool)(resources.GetObject("m_bnFindNext.Visible")));
			this.m_bnFindNext.Click += new System.EventHandler(this.OnFindNext);
			// 
			// m_bnCancel
			// 
			this.m_bnCancel.AccessibleDescription = resources.GetString("m_bnCancel.AccessibleDescription");
			this.m_bnCancel.AccessibleName = resources.GetString("m_bnCancel.AccessibleName");
			this.m_bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_bnCancel.Anchor")));
			this.m_bnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_bnCancel.BackgroundImage")));
			this.m_bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_bnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_bnCancel.Dock")));
			this.m_bnCancel.Enabled = ((bool)(resources.GetObject("m_bnCancel.Enabled")));
			this.m_epTextNotFound.SetError(this.m_bnCancel, resources.GetString("m_bnCancel.Error"));
			this.m_bnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_bnCancel.FlatStyle")));
			this.m_bnCancel.Font = ((System.Drawing.Font)(resources.GetObject("m_bnCancel.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_bnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_bnCancel.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_bnCancel, ((int)(resources.GetObject("m_bnCancel.IconPadding"))));
			this.m_bnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_bnCancel.Image")));
			this.m_bnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bnCancel.ImageAlign")));
			this.m_bnCancel.ImageIndex = ((int)(resources.GetObject("m_bnCancel.ImageIndex")));
			this.m_bnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_bnCancel.ImeMode")));
			this.m_bnCancel.Location = ((System.Drawing.Point)(resources.GetObject("m_bnCancel.Location")));
			this.m_bnCancel.Name = "m_bnCancel";
			this.m_bnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_bnCancel.RightToLeft")));
			this.m_bnCancel.Size = ((System.Drawing.Size)(resources.GetObject("m_bnCancel.Size")));
			this.m_bnCancel.TabIndex = ((int)(resources.GetObject("m_bnCancel.TabIndex")));
			this.m_bnCancel.Text = resources.GetString("m_bnCancel.Text");
			this.m_bnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bnCancel.TextAlign")));
			this.m_bnCancel.Visible = ((bool)(resources.GetObject("m_bnCancel.Visible")));
			this.m_bnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// m_cbMatchWholeWord
			// 
			this.m_cbMatchWholeWord.AccessibleDescription = resources.GetString("m_cbMatchWholeWord.AccessibleDescription");
			this.m_cbMatchWholeWord.AccessibleName = resources.GetString("m_cbMatchWholeWord.AccessibleName");
			this.m_cbMatchWholeWord.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbMatchWholeWord.Anchor")));
			this.m_cbMatchWholeWord.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_cbMatchWholeWord.Appearance")));
			this.m_cbMatchWholeWord.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbMatchWholeWord.BackgroundImage")));
			this.m_cbMatchWholeWord.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cbMatchWholeWord.CheckAlign")));
			this.m_cbMatchWholeWord.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbMatchWholeWord.Dock")));
			this.m_cbMatchWholeWord.Enabled = ((bool)(resources.GetObject("m_cbMatchWholeWord.Enabled")));
			this.m_epTextNotFound.SetError(this.m_cbMatchWholeWord, resources.GetString("m_cbMatchWholeWord.Error"));
			this.m_cbMatchWholeWord.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_cbMatchWholeWord.FlatStyle")));
			this.m_cbMatchWholeWord.Font = ((System.Drawing.Font)(resources.GetObject("m_cbMatchWholeWord.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_cbMatchWholeWord, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_cbMatchWholeWord.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_cbMatchWholeWord, ((int)(resources.GetObject("m_cbMatchWholeWord.IconPadding"))));
			this.m_cbMatchWholeWord.Image = ((System.Drawing.Image)(resources.GetObject("m_cbMatchWholeWord.Image")));
			this.m_cbMatchWholeWord.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cbMatchWholeWord.ImageAlign")));
			this.m_cbMatchWholeWord.ImageIndex = ((int)(resources.GetObject("m_cbMatchWholeWord.ImageIndex")));
			this.m_cbMatchWholeWord.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbMatchWholeWord.ImeMode")));
			this.m_cbMatchWholeWord.Location = ((System.Drawing.Point)(resources.GetObject("m_cbMatchWholeWord.Location")));
			this.m_cbMatchWholeWord.Name = "m_cbMatchWholeWord";
			this.m_cbMatchWholeWord.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbMatchWholeWord.RightToLeft")));
			this.m_cbMatchWholeWord.Size = ((System.Drawing.Size)(resources.GetObject("m_cbMatchWholeWord.Size")));
			this.m_cbMatchWholeWord.TabIndex = ((int)(resources.GetObject("m_cbMatchWholeWord.TabIndex")));
			this.m_cbMatchWholeWord.Text = resources.GetString("m_cbMatchWholeWord.Text");
			this.m_cbMatchWholeWord.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cbMatchWholeWord.TextAlign")));
			this.m_cbMatchWholeWord.Visible = ((bool)(resources.GetObject("m_cbMatchWholeWord.Visible")));
			// 
			// m_cbMatchCase
			// 
			this.m_cbMatchCase.AccessibleDescription = resources.GetString("m_cbMatchCase.AccessibleDescription");
			this.m_cbMatchCase.AccessibleName = resources.GetString("m_cbMatchCase.AccessibleName");
			this.m_cbMatchCase.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cbMatchCase.Anchor")));
			this.m_cbMatchCase.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_cbMatchCase.Appearance")));
			this.m_cbMatchCase.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cbMatchCase.BackgroundImage")));
			this.m_cbMatchCase.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cbMatchCase.CheckAlign")));
			this.m_cbMatchCase.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cbMatchCase.Dock")));
			this.m_cbMatchCase.Enabled = ((bool)(resources.GetObject("m_cbMatchCase.Enabled")));
			this.m_epTextNotFound.SetError(this.m_cbMatchCase, resources.GetString("m_cbMatchCase.Error"));
			this.m_cbMatchCase.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_cbMatchCase.FlatStyle")));
			this.m_cbMatchCase.Font = ((System.Drawing.Font)(resources.GetObject("m_cbMatchCase.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_cbMatchCase, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_cbMatchCase.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_cbMatchCase, ((int)(resources.GetObject("m_cbMatchCase.IconPadding"))));
			this.m_cbMatchCase.Image = ((System.Drawing.Image)(resources.GetObject("m_cbMatchCase.Image")));
			this.m_cbMatchCase.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cbMatchCase.ImageAlign")));
			this.m_cbMatchCase.ImageIndex = ((int)(resources.GetObject("m_cbMatchCase.ImageIndex")));
			this.m_cbMatchCase.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cbMatchCase.ImeMode")));
			this.m_cbMatchCase.Location = ((System.Drawing.Point)(resources.GetObject("m_cbMatchCase.Location")));
			this.m_cbMatchCase.Name = "m_cbMatchCase";
			this.m_cbMatchCase.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cbMatchCase.RightToLeft")));
			this.m_cbMatchCase.Size = ((System.Drawing.Size)(resources.GetObject("m_cbMatchCase.Size")));
			this.m_cbMatchCase.TabIndex = ((int)(resources.GetObject("m_cbMatchCase.TabIndex")));
			this.m_cbMatchCase.Text = resources.GetString("m_cbMatchCase.Text");
			this.m_cbMatchCase.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cbMatchCase.TextAlign")));
			this.m_cbMatchCase.Visible = ((bool)(resources.GetObject("m_cbMatchCase.Visible")));
			// 
			// m_gbDirection
			// 
			this.m_gbDirection.AccessibleDescription = resources.GetString("m_gbDirection.AccessibleDescription");
			this.m_gbDirection.AccessibleName = resources.GetString("m_gbDirection.AccessibleName");
			this.m_gbDirection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gbDirection.Anchor")));
			this.m_gbDirection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gbDirection.BackgroundImage")));
			this.m_gbDirection.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.m_rbUp,
																						 this.m_rbDown});
			this.m_gbDirection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gbDirection.Dock")));
			this.m_gbDirection.Enabled = ((bool)(resources.GetObject("m_gbDirection.Enabled")));
			this.m_epTextNotFound.SetError(this.m_gbDirection, resources.GetString("m_gbDirection.Error"));
			this.m_gbDirection.Font = ((System.Drawing.Font)(resources.GetObject("m_gbDirection.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_gbDirection, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_gbDirection.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_gbDirection, ((int)(resources.GetObject("m_gbDirection.IconPadding"))));
			this.m_gbDirection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gbDirection.ImeMode")));
			this.m_gbDirection.Location = ((System.Drawing.Point)(resources.GetObject("m_gbDirection.Location")));
			this.m_gbDirection.Name = "m_gbDirection";
			this.m_gbDirection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gbDirection.RightToLeft")));
			this.m_gbDirection.Size = ((System.Drawing.Size)(resources.GetObject("m_gbDirection.Size")));
			this.m_gbDirection.TabIndex = ((int)(resources.GetObject("m_gbDirection.TabIndex")));
			this.m_gbDirection.TabStop = false;
			this.m_gbDirection.Text = resources.GetString("m_gbDirection.Text");
			this.m_gbDirection.Visible = ((bool)(resources.GetObject("m_gbDirection.Visible")));
			// 
			// m_rbUp
			// 
			this.m_rbUp.AccessibleDescription = resources.GetString("m_rbUp.AccessibleDescription");
			this.m_rbUp.AccessibleName = resources.GetString("m_rbUp.AccessibleName");
			this.m_rbUp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbUp.Anchor")));
			this.m_rbUp.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbUp.Appearance")));
			this.m_rbUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbUp.BackgroundImage")));
			this.m_rbUp.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbUp.CheckAlign")));
			this.m_rbUp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbUp.Dock")));
			this.m_rbUp.Enabled = ((bool)(resources.GetObject("m_rbUp.Enabled")));
			this.m_epTextNotFound.SetError(this.m_rbUp, resources.GetString("m_rbUp.Error"));
			this.m_rbUp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbUp.FlatStyle")));
			this.m_rbUp.Font = ((System.Drawing.Font)(resources.GetObject("m_rbUp.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_rbUp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_rbUp.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_rbUp, ((int)(resources.GetObject("m_rbUp.IconPadding"))));
			this.m_rbUp.Image = ((System.Drawing.Image)(resources.GetObject("m_rbUp.Image")));
			this.m_rbUp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbUp.ImageAlign")));
			this.m_rbUp.ImageIndex = ((int)(resources.GetObject("m_rbUp.ImageIndex")));
			this.m_rbUp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbUp.ImeMode")));
			this.m_rbUp.Location = ((System.Drawing.Point)(resources.GetObject("m_rbUp.Location")));
			this.m_rbUp.Name = "m_rbUp";
			this.m_rbUp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbUp.RightToLeft")));
			this.m_rbUp.Size = ((System.Drawing.Size)(resources.GetObject("m_rbUp.Size")));
			this.m_rbUp.TabIndex = ((int)(resources.GetObject("m_rbUp.TabIndex")));
			this.m_rbUp.Text = resources.GetString("m_rbUp.Text");
			this.m_rbUp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbUp.TextAlign")));
			this.m_rbUp.Visible = ((bool)(resources.GetObject("m_rbUp.Visible")));
			// 
			// m_rbDown
			// 
			this.m_rbDown.AccessibleDescription = resources.GetString("m_rbDown.AccessibleDescription");
			this.m_rbDown.AccessibleName = resources.GetString("m_rbDown.AccessibleName");
			this.m_rbDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_rbDown.Anchor")));
			this.m_rbDown.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_rbDown.Appearance")));
			this.m_rbDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_rbDown.BackgroundImage")));
			this.m_rbDown.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbDown.CheckAlign")));
			this.m_rbDown.Checked = true;
			this.m_rbDown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_rbDown.Dock")));
			this.m_rbDown.Enabled = ((bool)(resources.GetObject("m_rbDown.Enabled")));
			this.m_epTextNotFound.SetError(this.m_rbDown, resources.GetString("m_rbDown.Error"));
			this.m_rbDown.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_rbDown.FlatStyle")));
			this.m_rbDown.Font = ((System.Drawing.Font)(resources.GetObject("m_rbDown.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_rbDown, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_rbDown.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_rbDown, ((int)(resources.GetObject("m_rbDown.IconPadding"))));
			this.m_rbDown.Image = ((System.Drawing.Image)(resources.GetObject("m_rbDown.Image")));
			this.m_rbDown.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbDown.ImageAlign")));
			this.m_rbDown.ImageIndex = ((int)(resources.GetObject("m_rbDown.ImageIndex")));
			this.m_rbDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_rbDown.ImeMode")));
			this.m_rbDown.Location = ((System.Drawing.Point)(resources.GetObject("m_rbDown.Location")));
			this.m_rbDown.Name = "m_rbDown";
			this.m_rbDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_rbDown.RightToLeft")));
			this.m_rbDown.Size = ((System.Drawing.Size)(resources.GetObject("m_rbDown.Size")));
			this.m_rbDown.TabIndex = ((int)(resources.GetObject("m_rbDown.TabIndex")));
			this.m_rbDown.TabStop = true;
			this.m_rbDown.Text = resources.GetString("m_rbDown.Text");
			this.m_rbDown.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_rbDown.TextAlign")));
			this.m_rbDown.Visible = ((bool)(resources.GetObject("m_rbDown.Visible")));
			// 
			// m_epTextNotFound
			// 
			this.m_epTextNotFound.DataMember = null;
			this.m_epTextNotFound.Icon = ((System.Drawing.Icon)(resources.GetObject("m_epTextNotFound.Icon")));
			// 
			// m_lbError
			// 
			this.m_lbError.AccessibleDescription = resources.GetString("m_lbError.AccessibleDescription");
			this.m_lbError.AccessibleName = resources.GetString("m_lbError.AccessibleName");
			this.m_lbError.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lbError.Anchor")));
			this.m_lbError.AutoSize = ((bool)(resources.GetObject("m_lbError.AutoSize")));
			this.m_lbError.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lbError.Dock")));
			this.m_lbError.Enabled = ((bool)(resources.GetObject("m_lbError.Enabled")));
			this.m_epTextNotFound.SetError(this.m_lbError, resources.GetString("m_lbError.Error"));
			this.m_lbError.Font = ((System.Drawing.Font)(resources.GetObject("m_lbError.Font")));
			this.m_epTextNotFound.SetIconAlignment(this.m_lbError, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lbError.IconAlignment"))));
			this.m_epTextNotFound.SetIconPadding(this.m_lbError, ((int)(resources.GetObject("m_lbError.IconPadding"))));
			this.m_lbError.Image = ((System.Drawing.Image)(resources.GetObject("m_lbError.Image")));
			this.m_lbError.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lbError.ImageAlign")));
			this.m_lbError.ImageIndex = ((int)(resources.GetObject("m_lbError.ImageIndex")));
			this.m_lbError.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lbError.ImeMode")));
			this.m_lbError.Location = ((System.Drawing.Point)(resources.GetObject("m_lbError.Location")));
			this.m_lbError.Name = "m_lbError";
			this.m_lbError.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lbError.RightToLeft")));
			this.m_lbError.Size = ((System.Drawing.Size)(resources.GetObject("m_lbError.Size")));
			this.m_lbError.TabIndex = ((int)(resources.GetObject("m_lbError.TabIndex")));
			this.m_lbError.Text = resources.GetString("m_lbError.Text");
			this.m_lbError.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lbError.TextAlign")));
			this.m_lbError.Visible = ((bool)(resources.GetObject("m_lbError.Visible")));
			// 
			// FindDialog
			// 
			this.AcceptButton = this.m_bnFindNext;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.m_bnCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_lbError,
																		  this.m_gbDirection,
																		  this.m_cbMatchCase,
																		  this.m_cbMatchWholeWord,
																		  this.m_bnCancel,
																		  this.m_bnFindNext,
																		  this.m_cbFind,
																		  this.m_lbFind});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "FindDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.VisibleChanged += new System.EventHandler(this.OnFindDialogVisibleChanged);
			this.m_gbDirection.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		// Handler for the click event on the cancel button.
		private void OnCancel(object sender, System.EventArgs e)
		{
			// Hiding raises VisibleChanged, which clears the find selection and re-enables the
			// tool as well.
			Visible = false;
			DataDynamics.ActiveReports.Toolbar.Tool theFindTool = m_reportViewer.Toolbar.Tools.ToolById(6);
			if( null != theFindTool )
				theFindTool.Enabled = true;
		}

		// Handler when return is pressed in the combo edit field
		private void m_cbFind_ComboEditReturn(object sender, EventArgs e)
		{
			bool found = false;
			// Exact, case-sensitive comparison against each combo item.
			for(int i = 0, count = m_cbFind.Items.Count; i < count; i++ )
			{
				if( (string)m_cbFind.Items[i] == m_cbFind.Text )
				{
					found = true;
					break;
				}
			}
			if( !found )
			{
				int index = m_cbFind.Items.Add( m_cbFind.Text );
				m_cbFind.SelectedIndex = index; 
			}

			// OnFindNext rebuilds the combo items from the history, so the item added above lasts
			// only until then.
			OnFindNext(sender, e);

		}

		// Handler for the click event on the find next button.
		private void OnFindNext(object sender, System.EventArgs e)
		{
			// Recorded before searching, so the text enters the history even when nothing is
			// found.
			int selection = AddToHistory( m_cbFind.Text );
			DataDynamics.ActiveReports.Document.FindOptions options = new DataDynamics.ActiveReports.Document.FindOptions();

			options.MatchCase = m_cbMatchCase.Checked;
			options.MatchWholeWord = m_cbMatchWholeWord.Checked;
			options.Reverse = m_rbUp.Checked;
			float top = 0;
			string strError;
			// Other PaintMode values fall through the switch, leaving the viewer and error label
			// unchanged; only the history reload below runs.
			DataDynamics.ActiveReports.Document.PaintMode retCode = m_reportViewer.ReportDocument.SearchPages( m_cbFind.Text, options, ref m_PageNumber, ref top );

			switch( retCode )
			{
					// beginning-of-document
				case DataDynamics.ActiveReports.Document.PaintMode.AtStart:
					m_reportViewer.CurrentPage = m_PageNumber + 1;
					strError = Localization.LocalizedStrings.GetStringOrDefault("ErrorBeginningOfPages", "Beginning of pages");
					m_epTextNotFound.SetError(m_lbError, strError);
					m_lbError.Text = strError;
					// Only the view that holds focus is repainted; the first view is used when the
					// second lacks focus.
					if( m_reportViewer.SecondReportView.ContainsFocus )
						m_reportViewer.SecondReportView.PageView.Invalidate();
					else
						m_reportViewer.FirstReportView.PageView.Invalidate();

					if( null != m_onFind )
						m_onFind.Invoke( this, new FindEventArgs( retCode == DataDynamics.ActiveReports.Document.PaintMode.Found, m_PageNumber + 1 ));
					break;

					// end-of-document
				case DataDynamics.ActiveReports.Document.PaintMode.AtEnd:
					m_reportViewer.CurrentPage = m_PageNumber + 1;
					strError = Localization.LocalizedStrings.GetStringOrDefault("ErrorEndOfPages", "End of pages");
					m_epTextNotFound.SetError(m_lbError, strError);
					m_lbError.Text = strError;
					if( m_reportViewer.SecondReportView.ContainsFocus )
						m_reportViewer.SecondReportView.PageView.Invalidate();
					else
						m_reportViewer.FirstReportView.PageView.Invalidate();

					if( null != m_onFind )
						m_onFind.Invoke( this, new FindEventArgs( retCode == DataDynamics.ActiveReports.Document.PaintMode.Found, m_PageNumber + 1 ));
					break;

					// found
				case DataDynamics.ActiveReports.Document.PaintMode.Found:
					m_reportViewer.CurrentPage = m_PageNumber + 1;
					m_epTextNotFound.SetError(m_lbError, "");
					m_lbError.Text = "";

					if( ViewType.Normal == m_reportViewer.ViewMode )
					{
						// The hit position is scaled by zoom and the page's top margin subtracted
						// before ScaleVertical, e.g. top 100 at zoom 1.5 with margin 20 gives 130
						// before scaling.
						m_reportViewer.PageOffset = (int)DataDynamics.ActiveReports.Document.UnitConverter.ScaleVertical((int)(top * m_reportViewer.ZoomFactor) - m_reportViewer.ReportDocument.Pages[m_PageNumber].Margins.Top);
						if( m_reportViewer.SecondReportView.ContainsFocus )
							m_reportViewer.SecondReportView.PageView.Invalidate();
						else
							m_reportViewer.FirstReportView.PageView.Invalidate();
					}
					else
					{
						// Continuous view has no page offset; the focused view moves its selected
						// node instead.
						if( m_reportViewer.SecondContinuousView.ContainsFocus )
							m_reportViewer.SecondContinuousView.ChangeSelectedNode();
						else
							m_reportViewer.FirstContinuousView.ChangeSelectedNode();
					}					

					if( null != m_onFind )
						m_onFind.Invoke( this, new FindEventArgs( retCode == DataDynamics.ActiveReports.Document.PaintMode.Found, m_PageNumber + 1 ));
					break;
			}

			// Reselects the entry for the searched text so it stays shown in the edit field.
			LoadHistory(selection);
		}
		// Handler when the find dialog becomes visible
		private void OnFindDialogVisibleChanged( object sender, System.EventArgs e )
		{
			if( Visible )
			{
				DataDynamics.ActiveReports.Toolbar.Tool theFindTool = m_reportViewer.Toolbar.Tools.ToolById(6);
				if( null != theFindTool )
					theFindTool.Enabled = false;
			}
			else
			{
				m_reportViewer.ReportDocument.ClearFindTextSelection();
				DataDynamics.ActiveReports.Toolbar.Tool theFindTool = m_reportViewer.Toolbar.Tools.ToolById(6);
				if( null != theFindTool )
					theFindTool.Enabled = true;
				m_reportViewer.InvalidateViews();
			}
		}

		#endregion

		#region Overridden base class methods

		/// <summary>
		/// Cancels the close and hides the form instead, so the dialog and its history survive for
		/// the next use.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			this.Visible = false;
			e.Cancel = true;
		}

		#endregion

		#region Miscellaneous Implementation
		/// <summary>
		/// Returns the history index of strText. An existing string keeps its position; with 3
		/// entries a new one is appended at index 3; with 10 entries the last is dropped and the
		/// new one inserted at index 0.
		/// </summary>
		internal int AddToHistory( string strText )
		{
			int index = m_findStrings.IndexOf( strText );
			if( -1 == index )
			{
				// not found
				int count = m_findStrings.Count;
				// is full?
				if( count >= c_historyLength )
				{
					// remove the oldest entry
					m_findStrings.RemoveAt( count - 1 );
					// add the new entry
					m_findStrings.Insert( 0, strText );
					index = 0;
				}
				else
				{
					m_findStrings.Add( strText );
					index = count;
				}
			}
			return index;
		}

		/// <summary>
		/// Clears and refills the combo box; a selection outside 0..Count-1 leaves nothing
		/// selected.
		/// </summary>
		internal void LoadHistory(int selection)
		{
			m_cbFind.Items.Clear();
			for( int i = 0, count = m_findStrings.Count; i < count; i++ )
			{
				m_cbFind.Items.Add( m_findStrings[i] );
				if( i == selection )
					m_cbFind.SelectedIndex = selection;
			}

		}

		internal void FocusFindBox()
		{
			m_cbFind.Select();
		}

		#endregion
	}
}
namespace DataDynamics.ActiveReports.Viewer
{
	/// <summary>
	/// Signature for listeners of the dialog's Find event.
	/// </summary>
	public delegate void FindEventHandler(object sender, DataDynamics.ActiveReports.Viewer.FindEventArgs e);
}
