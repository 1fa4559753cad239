/*
 * A modal dialog for choosing and editing a report's data source through four tabs: OLE DB, SQL,
 * XML and unbound. A caller sets DataSource, which copies the given object into the private
 * dataSource field, fills the matching tab and selects it. When OK is clicked, bnOk_Click updates
 * or replaces that field from whichever tab is selected. Reading DataSource afterwards returns the
 * result. The tab order built in the constructor must match DataSourceKind, because bnOk_Click
 * casts the selected tab index to that enum.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Data;

using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Interop;
using System.IO;
using System.Reflection;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal class DatasourceDialog : Form
	{
		private System.Windows.Forms.Button bnOk;
		private System.Windows.Forms.Button bnCancel;
		/// <summary>
		/// Values 0 to 3 must stay in the same order as the pages added to tabControl in the
		/// constructor, since bnOk_Click compares them against SelectedIndex.
		/// </summary>
		private enum DataSourceKind	{ OleDb, Sql, Xml, Unbound }
		private DataDynamics.ActiveReports.Tabs.Controls.TabPage oleDBPage;
		private DataDynamics.ActiveReports.Tabs.Controls.TabPage sqlPage;
		private DataDynamics.ActiveReports.Tabs.Controls.TabPage xmlPage;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private DataDynamics.ActiveReports.Tabs.Controls.TabPage unboundPage;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnOleBuildConnection;
		private System.Windows.Forms.Button btnSqlBuildConnection;
		private System.Windows.Forms.NumericUpDown oleTimeout;
		private System.Windows.Forms.TextBox oleConnection;
		private System.Windows.Forms.TextBox oleQuery;
		private System.Windows.Forms.NumericUpDown sqlTimeout;
		private System.Windows.Forms.TextBox sqlConnection;
		private System.Windows.Forms.TextBox sqlQuery;
		private DataDynamics.ActiveReports.Tabs.Controls.TabControl tabControl;
		private System.Windows.Forms.OpenFileDialog openXmlFileDialog;
		private System.Windows.Forms.Button btnSelectXMLFile;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox xmlFileURL;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox xmlRecordsetPattern;
		private System.Windows.Forms.Panel okCancelPanel;
		private System.Windows.Forms.RichTextBox rtbUnbound;

		/// <summary>
		/// The dialog's working copy of the data source; null stands for unbound or for no source.
		/// </summary>
		object dataSource = null;
		private System.ComponentModel.Container components = null;

		// loads a resource stream, preferring the satellite assembly
		// of the current UI culture
		System.IO.Stream GetLocalizedResourceStream(string name)
		{
			//determine the various language settings
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			// The resource stream comes from the UI culture's satellite assembly when one exists,
			// and from this assembly otherwise.
			System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			System.Reflection.Assembly satelliteAssembly = null;
			System.IO.Stream stream = null;
			
			//try to get the satellite assembly
			try
			{
				// GetSatelliteAssembly throws FileNotFoundException when no satellite exists for
				// the culture, which sends control to the parent-culture fallback below.
				satelliteAssembly = currentAssembly.GetSatelliteAssembly(culture);
            }
			catch (System.IO.FileNotFoundException)
			{
				//if it fails, try the satellite assembly of the parent culture
				if (culture.Name.Length > 2 && culture.Parent != null)
				{
					try
					{
						satelliteAssembly = currentAssembly.GetSatelliteAssembly(culture.Parent);
					}
					catch (System.IO.FileNotFoundException)
					{
						satelliteAssembly = null;
					}
				}
				else
				{
					satelliteAssembly = null;
				}
			}
			// Attempt to load resource from either the satellite assembly
			// or our assembly.
			if(satelliteAssembly != null)
			{
				// A satellite can exist without this particular resource, so a null result still
				// falls back to this assembly's manifest.
				stream = satelliteAssembly.GetManifestResourceStream(name);
				if(stream == null)
				{
					stream = currentAssembly.GetManifestResourceStream(name);
				}
			}
			else
			{
				stream = currentAssembly.GetManifestResourceStream(name);
			}
			// Can be null when neither assembly holds the resource; both callers in the
			// constructor check for that.
			return stream;
		}

		public DatasourceDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The localized icon replaces the one set in InitializeComponent only when the
			// resource is found.
			Stream stream = GetLocalizedResourceStream( "DataDynamics.ActiveReports.Design.Resources.DataSource.ico");
			if ( stream != null )
				Icon = new Icon(stream);

			stream = GetLocalizedResourceStream("DataDynamics.ActiveReports.Design.Resources.UnboundDataSource.rtf");
			if(stream != null)
				rtbUnbound.LoadFile(stream, RichTextBoxStreamType.RichText);

			// create image list and put images in them
			ImageList imageList = new ImageList();
			// Images are added in tab order, so indices 0 to 3 below line up with the pages they
			// decorate.
			imageList.Images.Add(Images.OleDbTab);
			imageList.Images.Add(Images.SqlTab);
			imageList.Images.Add(Images.XmlTab);
			imageList.Images.Add(Images.UnboundTab);

			tabControl.ImageList = imageList;

			oleDBPage.ImageIndex = 0;
			// The pages are added here in DataSourceKind order (OleDb, Sql, Xml, Unbound) so that
			// SelectedIndex can be cast to that enum.
			tabControl.TabPages.Add(oleDBPage);
			sqlPage.ImageIndex = 1;
			tabControl.TabPages.Add(sqlPage);
			xmlPage.ImageIndex = 2;
			tabControl.TabPages.Add(xmlPage);
			unboundPage.ImageIndex = 3;
			tabControl.TabPages.Add(unboundPage);
			tabControl.SelectedTab = oleDBPage;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DatasourceDialog));
			this.bnOk = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.tabControl = new DataDynamics.ActiveReports.Tabs.Controls.TabControl();
			this.oleDBPage = new DataDynamics.ActiveReports.Tabs.Controls.TabPage();
			this.oleTimeout = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.oleConnection = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.oleQuery = new System.Windows.Forms.TextBox();
			this.btnOleBuildConnection = new System.Windows.Forms.Button();
			this.sqlPage = new DataDynamics.ActiveReports.Tabs.Controls.TabPage();
			this.sqlTimeout = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.sqlConnection = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.sqlQuery = new System.Windows.Forms.TextBox();
			this.btnSqlBuildConnection = new System.Windows.Forms.Button();
			this.xmlPage = new DataDynamics.ActiveReports.Tabs.Controls.TabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.xmlRecordsetPattern = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.xmlFileURL = new System.Windows.Forms.TextBox();
			this.btnSelectXMLFile = new System.Windows.Forms.Button();
			this.unboundPage = new DataDynamics.ActiveReports.Tabs.Controls.TabPage();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.openXmlFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.okCancelPanel = new System.Windows.Forms.Panel();
			this.rtbUnbound = new System.Windows.Forms.RichTextBox();
			this.oleDBPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.oleTimeout)).BeginInit();
			this.sqlPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sqlTimeout)).BeginInit();
			this.xmlPage.SuspendLayout();
			this.unboundPage.SuspendLayout();
			this.okCancelPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bnOk
			// 
			this.bnOk.AccessibleDescription = resources.GetString("bnOk.AccessibleDescription");
			this.bnOk.AccessibleName = resources.GetString("bnOk.AccessibleName");
			this.bnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnOk.Anchor")));
			this.bnOk.BackColor = System.Drawing.SystemColors.Control;
			this.bnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnOk.BackgroundImage")));
			this.bnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnOk.Dock")));
			this.bnOk.Enabled = ((bool)(resources.GetObject("bnOk.Enabled")));
			this.bnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnOk.FlatStyle")));
			this.bnOk.Font = ((System.Drawing.Font)(resources.GetObject("bnOk.Font")));
			this.bnOk.Image = ((System.Drawing.Image)(resources.GetObject("bnOk.Image")));
			this.bnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOk.ImageAlign")));
			this.bnOk.ImageIndex = ((int)(resources.GetObject("bnOk.ImageIndex")));
			this.bnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnOk.ImeMode")));
			this.bnOk.Location = ((System.Drawing.Point)(resources.GetObject("bnOk.Location")));
			this.bnOk.Name = "bnOk";
			this.bnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnOk.RightToLeft")));
			this.bnOk.Size = ((System.Drawing.Size)(resources.GetObject("bnOk.Size")));
			this.bnOk.TabIndex = ((int)(resources.GetObject("bnOk.TabIndex")));
			this.bnOk.Text = resources.GetString("bnOk.Text");
			this.bnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOk.TextAlign")));
			this.bnOk.Visible = ((bool)(resources.GetObject("bnOk.Visible")));
			this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
			// 
			// bnCancel
			// 
			this.bnCancel.AccessibleDescription = resources.GetString("bnCancel.AccessibleDescription");
			this.bnCancel.AccessibleName = resources.GetString("bnCancel.AccessibleName");
			this.bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnCancel.Anchor")));
			this.bnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.bnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnCancel.BackgroundImage")));
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnCancel.Dock")));
			this.bnCancel.Enabled = ((bool)(resources.GetObject("bnCancel.Enabled")));
			this.bnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnCancel.FlatStyle")));
			this.bnCancel.Font = ((System.Drawing.Font)(resources.GetObject("bnCancel.Font")));
			this.bnCancel.Image = ((System.Drawing.Image)(resources.GetObject("bnCancel.Image")));
			this.bnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnCancel.ImageAlign")));
			this.bnCancel.ImageIndex = ((int)(resources.GetObject("bnCancel.ImageIndex")));
			this.bnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnCancel.ImeMode")));
			this.bnCancel.Location = ((System.Drawing.Point)(resources.GetObject("bnCancel.Location")));
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnCancel.RightToLeft")));
			this.bnCancel.Size = ((System.Drawing.Size)(resources.GetObject("bnCancel.Size")));
			this.bnCancel.TabIndex = ((int)(resources.GetObject("bnCancel.TabIndex")));
			this.bnCancel.Text = resources.GetString("bnCancel.Text");
			this.bnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnCancel.TextAlign")));
			this.bnCancel.Visible = ((bool)(resources.GetObject("bnCancel.Visible")));
			// 
			// tabControl
			// 
			this.tabControl.AccessibleDescription = resources.GetString("tabControl.AccessibleDescription");
			this.tabControl.AccessibleName = resources.GetString("tabControl.AccessibleName");
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl.Anchor")));
			this.tabControl.AutoScroll = ((bool)(resources.GetObject("tabControl.AutoScroll")));
			this.tabControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabControl.AutoScrollMargin")));
			this.tabControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabControl.AutoScrollMinSize")));
			this.tabControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl.BackgroundImage")));
			this.tabControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl.Dock")));
			this.tabControl.Enabled = ((bool)(resources.GetObject("tabControl.Enabled")));
			this.tabControl.Font = ((System.Drawing.Font)(resources.GetObject("tabControl.Font")));
			this.tabControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl.ImeMode")));
			this.tabControl.Location = ((System.Drawing.Point)(resources.GetObject("tabControl.Location")));
			this.tabControl.Name = "tabControl";
			this.tabControl.ShowTooltip = true;
			this.tabControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl.RightToLeft")));
			this.tabControl.Size = ((System.Drawing.Size)(resources.GetObject("tabControl.Size")));
			this.tabControl.TabIndex = ((int)(resources.GetObject("tabControl.TabIndex")));
			this.tabControl.Visible = ((bool)(resources.GetObject("tabControl.Visible")));
			// 
			// oleDBPage
			// 
			this.oleDBPage.AccessibleDescription = resources.GetString("oleDBPage.AccessibleDescription");
			this.oleDBPage.AccessibleName = resources.GetString("oleDBPage.AccessibleName");
			this.oleDBPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("oleDBPage.Anchor")));
			this.oleDBPage.AutoScroll = ((bool)(resources.GetObject("oleDBPage.AutoScroll")));
			this.oleDBPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("oleDBPage.AutoScrollMargin")));
			this.oleDBPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("oleDBPage.AutoScrollMinSize")));
			this.oleDBPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("oleDBPage.BackgroundImage")));
			this.oleDBPage.Selected = false;
			this.oleDBPage.Highlighted = false;
			this.oleDBPage.Controls.Add(this.oleTimeout);
			this.oleDBPage.Controls.Add(this.label11);
			this.oleDBPage.Controls.Add(this.label9);
			this.oleDBPage.Controls.Add(this.oleConnection);
			this.oleDBPage.Controls.Add(this.label10);
			this.oleDBPage.Controls.Add(this.oleQuery);
			this.oleDBPage.Controls.Add(this.btnOleBuildConnection);
			this.oleDBPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("oleDBPage.Dock")));
			this.oleDBPage.Enabled = ((bool)(resources.GetObject("oleDBPage.Enabled")));
			this.oleDBPage.Font = ((System.Drawing.Font)(resources.GetObject("oleDBPage.Font")));
			this.oleDBPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("oleDBPage.ImeMode")));
			this.oleDBPage.Location = ((System.Drawing.Point)(resources.GetObject("oleDBPage.Location")));
			this.oleDBPage.Name = "oleDBPage";
			this.oleDBPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("oleDBPage.RightToLeft")));
			this.oleDBPage.Size = ((System.Drawing.Size)(resources.GetObject("oleDBPage.Size")));
			this.oleDBPage.TabIndex = ((int)(resources.GetObject("oleDBPage.TabIndex")));
			this.oleDBPage.Text = resources.GetString("oleDBPage.Text");
			this.oleDBPage.Title = resources.GetString("oleDBPage.Title");
			this.oleDBPage.Visible = ((bool)(resources.GetObject("oleDBPage.Visible")));
			// 
			// oleTimeout
			// 
			this.oleTimeout.AccessibleDescription = resources.GetString("oleTimeout.AccessibleDescription");
			this.oleTimeout.AccessibleName = resources.GetString("oleTimeout.AccessibleName");
			this.oleTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("oleTimeout.Anchor")));
			this.oleTimeout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("oleTimeout.Dock")));
			this.oleTimeout.Enabled = ((bool)(resources.GetObject("oleTimeout.Enabled")));
			this.oleTimeout.Font = ((System.Drawing.Font)(resources.GetObject("oleTimeout.Font")));
			this.oleTimeout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("oleTimeout.ImeMode")));
			this.oleTimeout.Location = ((System.Drawing.Point)(resources.GetObject("oleTimeout.Location")));
			this.oleTimeout.Name = "oleTimeout";
			this.oleTimeout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("oleTimeout.RightToLeft")));
			this.oleTimeout.Size = ((System.Drawing.Size)(resources.GetObject("oleTimeout.Size")));
			this.oleTimeout.TabIndex = ((int)(resources.GetObject("oleTimeout.TabIndex")));
			this.oleTimeout.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("oleTimeout.TextAlign")));
			this.oleTimeout.ThousandsSeparator = ((bool)(resources.GetObject("oleTimeout.ThousandsSeparator")));
			this.oleTimeout.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("oleTimeout.UpDownAlign")));
			this.oleTimeout.Value = new System.Decimal(new int[] {
															  30,
															  0,
															  0,
															  0});
			this.oleTimeout.Visible = ((bool)(resources.GetObject("oleTimeout.Visible")));
			// 
			// label11
			// 
			this.label11.AccessibleDescription = resources.GetString("label11.AccessibleDescription");
			this.label11.AccessibleName = resources.GetString("label11.AccessibleName");
			this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label11.Anchor")));
			this.label11.AutoSize = ((bool)(resources.GetObject("label11.AutoSize")));
			this.label11.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label11.Dock")));
			this.label11.Enabled = ((bool)(resources.GetObject("label11.Enabled")));
			this.label11.Font = ((System.Drawing.Font)(resources.GetObject("label11.Font")));
			this.label11.Image = ((System.Drawing.Image)(resources.GetObject("label11.Image")));
			this.label11.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label11.ImageAlign")));
			this.label11.ImageIndex = ((int)(resources.GetObject("label11.ImageIndex")));
			this.label11.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label11.ImeMode")));
			this.label11.Location = ((System.Drawing.Point)(resources.GetObject("label11.Location")));
			this.label11.Name = "label11";
			this.label11.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label11.RightToLeft")));
			this.label11.Size = ((System.Drawing.Size)(resources.GetObject("label11.Size")));
			this.label11.TabIndex = ((int)(resources.GetObject("label11.TabIndex")));
			this.label11.Text = resources.GetString("label11.Text");
			this.label11.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label11.TextAlign")));
			this.label11.Visible = ((bool)(resources.GetObject("label11.Visible")));
			// 
			// label9
			// 
			this.label9.AccessibleDescription = resources.GetString("label9.AccessibleDescription");
			this.label9.AccessibleName = resources.GetString("label9.AccessibleName");
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label9.Anchor")));
			this.label9.AutoSize = ((bool)(resources.GetObject("label9.AutoSize")));
			this.label9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label9.Dock")));
			this.label9.Enabled = ((bool)(resources.GetObject("label9.Enabled")));
			this.label9.Font = ((System.Drawing.Font)(resources.GetObject("label9.Font")));
			this.label9.Image = ((System.Drawing.Image)(resources.GetObject("label9.Image")));
			this.label9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label9.ImageAlign")));
			this.label9.ImageIndex = ((int)(resources.GetObject("label9.ImageIndex")));
			this.label9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label9.ImeMode")));
			this.label9.Location = ((System.Drawing.Point)(resources.GetObject("label9.Location")));
			this.label9.Name = "label9";
			this.label9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label9.RightToLeft")));
			this.label9.Size = ((System.Drawing.Size)(resources.GetObject("label9.Size")));
			this.label9.TabIndex = ((int)(resources.GetObject("label9.TabIndex")));
			this.label9.Text = resources.GetString("label9.Text");
			this.label9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label9.TextAlign")));
			this.label9.Visible = ((bool)(resources.GetObject("label9.Visible")));
			// 
			// oleConnection
			// 
			this.oleConnection.AccessibleDescription = resources.GetString("oleConnection.AccessibleDescription");
			this.oleConnection.AccessibleName = resources.GetString("oleConnection.AccessibleName");
			this.oleConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("oleConnection.Anchor")));
			this.oleConnection.AutoSize = ((bool)(resources.GetObject("oleConnection.AutoSize")));
			this.oleConnection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("oleConnection.BackgroundImage")));
			this.oleConnection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("oleConnection.Dock")));
			this.oleConnection.Enabled = ((bool)(resources.GetObject("oleConnection.Enabled")));
			this.oleConnection.Font = ((System.Drawing.Font)(resources.GetObject("oleConnection.Font")));
			this.oleConnection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("oleConnection.ImeMode")));
			this.oleConnection.Location = ((System.Drawing.Point)(resources.GetObject("oleConnection.Location")));
			this.oleConnection.MaxLength = ((int)(resources.GetObject("oleConnection.MaxLength")));
			this.oleConnection.Multiline = ((bool)(resources.GetObject("oleConnection.Multiline")));
			this.oleConnection.Name = "oleConnection";
			this.oleConnection.PasswordChar = ((char)(resources.GetObject("oleConnection.PasswordChar")));
			this.oleConnection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("oleConnection.RightToLeft")));
			this.oleConnection.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("oleConnection.ScrollBars")));
			this.oleConnection.Size = ((System.Drawing.Size)(resources.GetObject("oleConnection.Size")));
			this.oleConnection.TabIndex = ((int)(resources.GetObject("oleConnection.TabIndex")));
			this.oleConnection.Text = resources.GetString("oleConnection.Text");
			this.oleConnection.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("oleConnection.TextAlign")));
			this.oleConnection.Visible = ((bool)(resources.GetObject("oleConnection.Visible")));
			this.oleConnection.WordWrap = ((bool)(resources.GetObject("oleConnection.WordWrap")));
			this.oleConnection.GotFocus += new System.EventHandler(this.textBox_GotFocus);
			this.oleConnection.LostFocus += new System.EventHandler(this.textBox_LostFocus);
			// 
			// label10
			// 
			this.label10.AccessibleDescription = resources.GetString("label10.AccessibleDescription");
			this.label10.AccessibleName = resources.GetString("label10.AccessibleName");
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label10.Anchor")));
			this.label10.AutoSize = ((bool)(resources.GetObject("label10.AutoSize")));
			this.label10.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label10.Dock")));
			this.label10.Enabled = ((bool)(resources.GetObject("label10.Enabled")));
			this.label10.Font = ((System.Drawing.Font)(resources.GetObject("label10.Font")));
			this.label10.Image = ((System.Drawing.Image)(resources.GetObject("label10.Image")));
			this.label10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.ImageAlign")));
			this.label10.ImageIndex = ((int)(resources.GetObject("label10.ImageIndex")));
			this.label10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label10.ImeMode")));
			this.label10.Location = ((System.Drawing.Point)(resources.GetObject("label10.Location")));
			this.label10.Name = "label10";
			this.label10.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label10.RightToLeft")));
			this.label10.Size = ((System.Drawing.Size)(resources.GetObject("label10.Size")));
			this.label10.TabIndex = ((int)(resources.GetObject("label10.TabIndex")));
			this.label10.Text = resources.GetString("label10.Text");
			this.label10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.TextAlign")));
			this.label10.Visible = ((bool)(resources.GetObject("label10.Visible")));
			// 
			// oleQuery
			// 
			this.oleQuery.AccessibleDescription = resources.GetString("oleQuery.AccessibleDescription");
			this.oleQuery.AccessibleName = resources.GetString("oleQuery.AccessibleName");
			this.oleQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("oleQuery.Anchor")));
			this.oleQuery.AutoSize = ((bool)(resources.GetObject("oleQuery.AutoSize")));
			this.oleQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("oleQuery.BackgroundImage")));
			this.oleQuery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("oleQuery.Dock")));
			this.oleQuery.Enabled = ((bool)(resources.GetObject("oleQuery.Enabled")));
			this.oleQuery.Font = ((System.Drawing.Font)(resources.GetObject("oleQuery.Font")));
			this.oleQuery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("oleQuery.ImeMode")));
			this.oleQuery.Location = ((System.Drawing.Point)(resources.GetObject("oleQuery.Location")));
			this.oleQuery.MaxLength = ((int)(resources.GetObject("oleQuery.MaxLength")));
			this.oleQuery.Multiline = ((bool)(resources.GetObject("oleQuery.Multiline")));
			this.oleQuery.Name = "oleQuery";
			this.oleQuery.PasswordChar = ((char)(resources.GetObject("oleQuery.PasswordChar")));
			this.oleQuery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("oleQuery.RightToLeft")));
			this.oleQuery.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("oleQuery.ScrollBars")));
			this.oleQuery.Size = ((System.Drawing.Size)(resources.GetObject("oleQuery.Size")));
			this.oleQuery.TabIndex = ((int)(resources.GetObject("oleQuery.TabIndex")));
			this.oleQuery.Text = resources.GetString("oleQuery.Text");
			this.oleQuery.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("oleQuery.TextAlign")));
			this.oleQuery.Visible = ((bool)(resources.GetObject("oleQuery.Visible")));
			this.oleQuery.WordWrap = ((bool)(resources.GetObject("oleQuery.WordWrap")));
			this.oleQuery.GotFocus += new System.EventHandler(this.oleQuery_GotFocus);
			this.oleQuery.LostFocus += new System.EventHandler(this.oleQuery_LostFocus);
			// 
			// btnOleBuildConnection
			// 
			this.btnOleBuildConnection.AccessibleDescription = resources.GetString("btnOleBuildConnection.AccessibleDescription");
			this.btnOleBuildConnection.AccessibleName = resources.GetString("btnOleBuildConnection.AccessibleName");
			this.btnOleBuildConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOleBuildConnection.Anchor")));
			this.btnOleBuildConnection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOleBuildConnection.BackgroundImage")));
			this.btnOleBuildConnection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOleBuildConnection.Dock")));
			this.btnOleBuildConnection.Enabled = ((bool)(resources.GetObject("btnOleBuildConnection.Enabled")));
			this.btnOleBuildConnection.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOleBuildConnection.FlatStyle")));
			this.btnOleBuildConnection.Font = ((System.Drawing.Font)(resources.GetObject("btnOleBuildConnection.Font")));
			this.btnOleBuildConnection.Image = ((System.Drawing.Image)(resources.GetObject("btnOleBuildConnection.Image")));
			this.btnOleBuildConnection.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOleBuildConnection.ImageAlign")));
			this.btnOleBuildConnection.ImageIndex = ((int)(resources.GetObject("btnOleBuildConnection.ImageIndex")));
			this.btnOleBuildConnection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOleBuildConnection.ImeMode")));
			this.btnOleBuildConnection.Location = ((System.Drawing.Point)(resources.GetObject("btnOleBuildConnection.Location")));
			this.btnOleBuildConnection.Name = "btnOleBuildConnection";
			this.btnOleBuildConnection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOleBuildConnection.RightToLeft")));
			this.btnOleBuildConnection.Size = ((System.Drawing.Size)(resources.GetObject("btnOleBuildConnection.Size")));
			this.btnOleBuildConnection.TabIndex = ((int)(resources.GetObject("btnOleBuildConnection.TabIndex")));
			this.btnOleBuildConnection.Text = resources.GetString("btnOleBuildConnection.Text");
			this.btnOleBuildConnection.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOleBuildConnection.TextAlign")));
			this.btnOleBuildConnection.Visible = ((bool)(resources.GetObject("btnOleBuildConnection.Visible")));
			this.btnOleBuildConnection.Click += new System.EventHandler(this.btnOleBuildConnection_Click);
			// 
			// sqlPage
			// 
			this.sqlPage.AccessibleDescription = resources.GetString("sqlPage.AccessibleDescription");
			this.sqlPage.AccessibleName = resources.GetString("sqlPage.AccessibleName");
			this.sqlPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("sqlPage.Anchor")));
			this.sqlPage.AutoScroll = ((bool)(resources.GetObject("sqlPage.AutoScroll")));
			this.sqlPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("sqlPage.AutoScrollMargin")));
			this.sqlPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("sqlPage.AutoScrollMinSize")));
			this.sqlPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sqlPage.BackgroundImage")));
			this.sqlPage.Selected = false;
			this.sqlPage.Highlighted = false;
			this.sqlPage.Controls.Add(this.sqlTimeout);
			this.sqlPage.Controls.Add(this.label1);
			this.sqlPage.Controls.Add(this.label2);
			this.sqlPage.Controls.Add(this.sqlConnection);
			this.sqlPage.Controls.Add(this.label3);
			this.sqlPage.Controls.Add(this.sqlQuery);
			this.sqlPage.Controls.Add(this.btnSqlBuildConnection);
			this.sqlPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("sqlPage.Dock")));
			this.sqlPage.Enabled = ((bool)(resources.GetObject("sqlPage.Enabled")));
			this.sqlPage.Font = ((System.Drawing.Font)(resources.GetObject("sqlPage.Font")));
			this.sqlPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("sqlPage.ImeMode")));
			this.sqlPage.Location = ((System.Drawing.Point)(resources.GetObject("sqlPage.Location")));
			this.sqlPage.Name = "sqlPage";
			this.sqlPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sqlPage.RightToLeft")));
			this.sqlPage.Size = ((System.Drawing.Size)(resources.GetObject("sqlPage.Size")));
			this.sqlPage.TabIndex = ((int)(resources.GetObject("sqlPage.TabIndex")));
			this.sqlPage.Text = resources.GetString("sqlPage.Text");
			this.sqlPage.Title = resources.GetString("sqlPage.Title");
			this.sqlPage.Visible = ((bool)(resources.GetObject("sqlPage.Visible")));
			// 
			// sqlTimeout
			// 
			this.sqlTimeout.AccessibleDescription = resources.GetString("sqlTimeout.AccessibleDescription");
			this.sqlTimeout.AccessibleName = resources.GetString("sqlTimeout.AccessibleName");
			this.sqlTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("sqlTimeout.Anchor")));
			this.sqlTimeout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("sqlTimeout.Dock")));
			this.sqlTimeout.Enabled = ((bool)(resources.GetObject("sqlTimeout.Enabled")));
			this.sqlTimeout.Font = ((System.Drawing.Font)(resources.GetObject("sqlTimeout.Font")));
			this.sqlTimeout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("sqlTimeout.ImeMode")));
			this.sqlTimeout.Location = ((System.Drawing.Point)(resources.GetObject("sqlTimeout.Location")));
			this.sqlTimeout.Name = "sqlTimeout";
			this.sqlTimeout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sqlTimeout.RightToLeft")));
			this.sqlTimeout.Size = ((System.Drawing.Size)(resources.GetObject("sqlTimeout.Size")));
			this.sqlTimeout.TabIndex = ((int)(resources.GetObject("sqlTimeout.TabIndex")));
			this.sqlTimeout.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("sqlTimeout.TextAlign")));
			this.sqlTimeout.ThousandsSeparator = ((bool)(resources.GetObject("sqlTimeout.ThousandsSeparator")));
			this.sqlTimeout.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("sqlTimeout.UpDownAlign")));
			this.sqlTimeout.Value = new System.Decimal(new int[] {
															  30,
															  0,
															  0,
															  0});
			this.sqlTimeout.Visible = ((bool)(resources.GetObject("sqlTimeout.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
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
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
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
			// sqlConnection
			// 
			this.sqlConnection.AccessibleDescription = resources.GetString("sqlConnection.AccessibleDescription");
			this.sqlConnection.AccessibleName = resources.GetString("sqlConnection.AccessibleName");
			this.sqlConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("sqlConnection.Anchor")));
			this.sqlConnection.AutoSize = ((bool)(resources.GetObject("sqlConnection.AutoSize")));
			this.sqlConnection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sqlConnection.BackgroundImage")));
			this.sqlConnection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("sqlConnection.Dock")));
			this.sqlConnection.Enabled = ((bool)(resources.GetObject("sqlConnection.Enabled")));
			this.sqlConnection.Font = ((System.Drawing.Font)(resources.GetObject("sqlConnection.Font")));
			this.sqlConnection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("sqlConnection.ImeMode")));
			this.sqlConnection.Location = ((System.Drawing.Point)(resources.GetObject("sqlConnection.Location")));
			this.sqlConnection.MaxLength = ((int)(resources.GetObject("sqlConnection.MaxLength")));
			this.sqlConnection.Multiline = ((bool)(resources.GetObject("sqlConnection.Multiline")));
			this.sqlConnection.Name = "sqlConnection";
			this.sqlConnection.PasswordChar = ((char)(resources.GetObject("sqlConnection.PasswordChar")));
			this.sqlConnection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sqlConnection.RightToLeft")));
			this.sqlConnection.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("sqlConnection.ScrollBars")));
			this.sqlConnection.Size = ((System.Drawing.Size)(resources.GetObject("sqlConnection.Size")));
			this.sqlConnection.TabIndex = ((int)(resources.GetObject("sqlConnection.TabIndex")));
			this.sqlConnection.Text = resources.GetString("sqlConnection.Text");
			this.sqlConnection.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("sqlConnection.TextAlign")));
			this.sqlConnection.Visible = ((bool)(resources.GetObject("sqlConnection.Visible")));
			this.sqlConnection.WordWrap = ((bool)(resources.GetObject("sqlConnection.WordWrap")));
			this.sqlConnection.GotFocus += new System.EventHandler(this.textBox_GotFocus);
			this.sqlConnection.LostFocus += new System.EventHandler(this.textBox_LostFocus);
			// 
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// sqlQuery
			// 
			this.sqlQuery.AccessibleDescription = resources.GetString("sqlQuery.AccessibleDescription");
			this.sqlQuery.AccessibleName = resources.GetString("sqlQuery.AccessibleName");
			this.sqlQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("sqlQuery.Anchor")));
			this.sqlQuery.AutoSize = ((bool)(resources.GetObject("sqlQuery.AutoSize")));
			this.sqlQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sqlQuery.BackgroundImage")));
			this.sqlQuery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("sqlQuery.Dock")));
			this.sqlQuery.Enabled = ((bool)(resources.GetObject("sqlQuery.Enabled")));
			this.sqlQuery.Font = ((System.Drawing.Font)(resources.GetObject("sqlQuery.Font")));
			this.sqlQuery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("sqlQuery.ImeMode")));
			this.sqlQuery.Location = ((System.Drawing.Point)(resources.GetObject("sqlQuery.Location")));
			this.sqlQuery.MaxLength = ((int)(resources.GetObject("sqlQuery.MaxLength")));
			this.sqlQuery.Multiline = ((bool)(resources.GetObject("sqlQuery.Multiline")));
			this.sqlQuery.Name = "sqlQuery";
			this.sqlQuery.PasswordChar = ((char)(resources.GetObject("sqlQuery.PasswordChar")));
			this.sqlQuery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sqlQuery.RightToLeft")));
			this.sqlQuery.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("sqlQuery.ScrollBars")));
			this.sqlQuery.Size = ((System.Drawing.Size)(resources.GetObject("sqlQuery.Size")));
			this.sqlQuery.TabIndex = ((int)(resources.GetObject("sqlQuery.TabIndex")));
			this.sqlQuery.Text = resources.GetString("sqlQuery.Text");
			this.sqlQuery.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("sqlQuery.TextAlign")));
			this.sqlQuery.Visible = ((bool)(resources.GetObject("sqlQuery.Visible")));
			this.sqlQuery.WordWrap = ((bool)(resources.GetObject("sqlQuery.WordWrap")));
			this.sqlQuery.GotFocus += new System.EventHandler(this.textBox_GotFocus);
			this.sqlQuery.LostFocus += new System.EventHandler(this.textBox_LostFocus);
			// 
			// btnSqlBuildConnection
			// 
			this.btnSqlBuildConnection.AccessibleDescription = resources.GetString("btnSqlBuildConnection.AccessibleDescription");
			this.btnSqlBuildConnection.AccessibleName = resources.GetString("btnSqlBuildConnection.AccessibleName");
			this.btnSqlBuildConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnSqlBuildConnection.Anchor")));
			this.btnSqlBuildConnection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSqlBuildConnection.BackgroundImage")));
			this.btnSqlBuildConnection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnSqlBuildConnection.Dock")));
			this.btnSqlBuildConnection.Enabled = ((bool)(resources.GetObject("btnSqlBuildConnection.Enabled")));
			this.btnSqlBuildConnection.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnSqlBuildConnection.FlatStyle")));
			this.btnSqlBuildConnection.Font = ((System.Drawing.Font)(resources.GetObject("btnSqlBuildConnection.Font")));
			this.btnSqlBuildConnection.Image = ((System.Drawing.Image)(resources.GetObject("btnSqlBuildConnection.Image")));
			this.btnSqlBuildConnection.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSqlBuildConnection.ImageAlign")));
			this.btnSqlBuildConnection.ImageIndex = ((int)(resources.GetObject("btnSqlBuildConnection.ImageIndex")));
			this.btnSqlBuildConnection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnSqlBuildConnection.ImeMode")));
			this.btnSqlBuildConnection.Location = ((System.Drawing.Point)(resources.GetObject("btnSqlBuildConnection.Location")));
			this.btnSqlBuildConnection.Name = "btnSqlBuildConnection";
			this.btnSqlBuildConnection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnSqlBuildConnection.RightToLeft")));
			this.btnSqlBuildConnection.Size = ((System.Drawing.Size)(resources.GetObject("btnSqlBuildConnection.Size")));
			this.btnSqlBuildConnection.TabIndex = ((int)(resources.GetObject("btnSqlBuildConnection.TabIndex")));
			this.btnSqlBuildConnection.Text = resources.GetString("btnSqlBuildConnection.Text");
			this.btnSqlBuildConnection.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSqlBuildConnection.TextAlign")));
			this.btnSqlBuildConnection.Visible = ((bool)(resources.GetObject("btnSqlBuildConnection.Visible")));
			this.btnSqlBuildConnection.Click += new System.EventHandler(this.btnSqlBuildConnection_Click);
			// 
			// xmlPage
			// 
			this.xmlPage.AccessibleDescription = resources.GetString("xmlPage.AccessibleDescription");
			this.xmlPage.AccessibleName = resources.GetString("xmlPage.AccessibleName");
			this.xmlPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("xmlPage.Anchor")));
			this.xmlPage.AutoScroll = ((bool)(resources.GetObject("xmlPage.AutoScroll")));
			this.xmlPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("xmlPage.AutoScrollMargin")));
			this.xmlPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("xmlPage.AutoScrollMinSize")));
			this.xmlPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("xmlPage.BackgroundImage")));
			this.xmlPage.Selected = false;
			this.xmlPage.Highlighted = false;
			this.xmlPage.Controls.Add(this.label5);
			this.xmlPage.Controls.Add(this.xmlRecordsetPattern);
			this.xmlPage.Controls.Add(this.label4);
			this.xmlPage.Controls.Add(this.xmlFileURL);
			this.xmlPage.Controls.Add(this.btnSelectXMLFile);
			this.xmlPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("xmlPage.Dock")));
			this.xmlPage.Enabled = ((bool)(resources.GetObject("xmlPage.Enabled")));
			this.xmlPage.Font = ((System.Drawing.Font)(resources.GetObject("xmlPage.Font")));
			this.xmlPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("xmlPage.ImeMode")));
			this.xmlPage.Location = ((System.Drawing.Point)(resources.GetObject("xmlPage.Location")));
			this.xmlPage.Name = "xmlPage";
			this.xmlPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("xmlPage.RightToLeft")));
			this.xmlPage.Size = ((System.Drawing.Size)(resources.GetObject("xmlPage.Size")));
			this.xmlPage.TabIndex = ((int)(resources.GetObject("xmlPage.TabIndex")));
			this.xmlPage.Text = resources.GetString("xmlPage.Text");
			this.xmlPage.Title = resources.GetString("xmlPage.Title");
			this.xmlPage.Visible = ((bool)(resources.GetObject("xmlPage.Visible")));
			// 
			// label5
			// 
			this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
			this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
			this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
			this.label5.Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
			this.label5.Name = "label5";
			this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
			this.label5.Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
			this.label5.TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
			this.label5.Text = resources.GetString("label5.Text");
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
			this.label5.Visible = ((bool)(resources.GetObject("label5.Visible")));
			// 
			// xmlRecordsetPattern
			// 
			this.xmlRecordsetPattern.AccessibleDescription = resources.GetString("xmlRecordsetPattern.AccessibleDescription");
			this.xmlRecordsetPattern.AccessibleName = resources.GetString("xmlRecordsetPattern.AccessibleName");
			this.xmlRecordsetPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("xmlRecordsetPattern.Anchor")));
			this.xmlRecordsetPattern.AutoSize = ((bool)(resources.GetObject("xmlRecordsetPattern.AutoSize")));
			this.xmlRecordsetPattern.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("xmlRecordsetPattern.BackgroundImage")));
			this.xmlRecordsetPattern.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("xmlRecordsetPattern.Dock")));
			this.xmlRecordsetPattern.Enabled = ((bool)(resources.GetObject("xmlRecordsetPattern.Enabled")));
			this.xmlRecordsetPattern.Font = ((System.Drawing.Font)(resources.GetObject("xmlRecordsetPattern.Font")));
			this.xmlRecordsetPattern.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("xmlRecordsetPattern.ImeMode")));
			this.xmlRecordsetPattern.Location = ((System.Drawing.Point)(resources.GetObject("xmlRecordsetPattern.Location")));
			this.xmlRecordsetPattern.MaxLength = ((int)(resources.GetObject("xmlRecordsetPattern.MaxLength")));
			this.xmlRecordsetPattern.Multiline = ((bool)(resources.GetObject("xmlRecordsetPattern.Multiline")));
			this.xmlRecordsetPattern.Name = "xmlRecordsetPattern";
			this.xmlRecordsetPattern.PasswordChar = ((char)(resources.GetObject("xmlRecordsetPattern.PasswordChar")));
			this.xmlRecordsetPattern.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("xmlRecordsetPattern.RightToLeft")));
			this.xmlRecordsetPattern.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("xmlRecordsetPattern.ScrollBars")));
			this.xmlRecordsetPattern.Size = ((System.Drawing.Size)(resources.GetObject("xmlRecordsetPattern.Size")));
			this.xmlRecordsetPattern.TabIndex = ((int)(resources.GetObject("xmlRecordsetPattern.TabIndex")));
			this.xmlRecordsetPattern.Text = resources.GetString("xmlRecordsetPattern.Text");
			this.xmlRecordsetPattern.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("xmlRecordsetPattern.TextAlign")));
			this.xmlRecordsetPattern.Visible = ((bool)(resources.GetObject("xmlRecordsetPattern.Visible")));
			this.xmlRecordsetPattern.WordWrap = ((bool)(resources.GetObject("xmlRecordsetPattern.WordWrap")));
			// 
			// label4
			// 
			this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
			this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
			this.label4.Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
			this.label4.Name = "label4";
			this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
			this.label4.Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
			this.label4.TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
			this.label4.Text = resources.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
			this.label4.Visible = ((bool)(resources.GetObject("label4.Visible")));
			// 
			// xmlFileURL
			// 
			this.xmlFileURL.AccessibleDescription = resources.GetString("xmlFileURL.AccessibleDescription");
			this.xmlFileURL.AccessibleName = resources.GetString("xmlFileURL.AccessibleName");
			this.xmlFileURL.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("xmlFileURL.Anchor")));
			this.xmlFileURL.AutoSize = ((bool)(resources.GetObject("xmlFileURL.AutoSize")));
			this.xmlFileURL.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("xmlFileURL.BackgroundImage")));
			this.xmlFileURL.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("xmlFileURL.Dock")));
			this.xmlFileURL.Enabled = ((bool)(resources.GetObject("xmlFileURL.Enabled")));
			this.xmlFileURL.Font = ((System.Drawing.Font)(resources.GetObject("xmlFileURL.Font")));
			this.xmlFileURL.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("xmlFileURL.ImeMode")));
			this.xmlFileURL.Location = ((System.Drawing.Point)(resources.GetObject("xmlFileURL.Location")));
			this.xmlFileURL.MaxLength = ((int)(resources.GetObject("xmlFileURL.MaxLength")));
			this.xmlFileURL.Multiline = ((bool)(resources.GetObject("xmlFileURL.Multiline")));
			this.xmlFileURL.Name = "xmlFileURL";
			this.xmlFileURL.PasswordChar = ((char)(resources.GetObject("xmlFileURL.PasswordChar")));
			this.xmlFileURL.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("xmlFileURL.RightToLeft")));
			this.xmlFileURL.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("xmlFileURL.ScrollBars")));
			this.xmlFileURL.Size = ((System.Drawing.Size)(resources.GetObject("xmlFileURL.Size")));
			this.xmlFileURL.TabIndex = ((int)(resources.GetObject("xmlFileURL.TabIndex")));
			this.xmlFileURL.Text = resources.GetString("xmlFileURL.Text");
			this.xmlFileURL.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("xmlFileURL.TextAlign")));
			this.xmlFileURL.Visible = ((bool)(resources.GetObject("xmlFileURL.Visible")));
			this.xmlFileURL.WordWrap = ((bool)(resources.GetObject("xmlFileURL.WordWrap")));
			// 
			// btnSelectXMLFile
			// 
			this.btnSelectXMLFile.AccessibleDescription = resources.GetString("btnSelectXMLFile.AccessibleDescription");
			this.btnSelectXMLFile.AccessibleName = resources.GetString("btnSelectXMLFile.AccessibleName");
			this.btnSelectXMLFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnSelectXMLFile.Anchor")));
			this.btnSelectXMLFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelectXMLFile.BackgroundImage")));
			this.btnSelectXMLFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnSelectXMLFile.Dock")));
			this.btnSelectXMLFile.Enabled = ((bool)(resources.GetObject("btnSelectXMLFile.Enabled")));
			this.btnSelectXMLFile.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnSelectXMLFile.FlatStyle")));
			this.btnSelectXMLFile.Font = ((System.Drawing.Font)(resources.GetObject("btnSelectXMLFile.Font")));
			this.btnSelectXMLFile.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectXMLFile.Image")));
			this.btnSelectXMLFile.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSelectXMLFile.ImageAlign")));
			this.btnSelectXMLFile.ImageIndex = ((int)(resources.GetObject("btnSelectXMLFile.ImageIndex")));
			this.btnSelectXMLFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnSelectXMLFile.ImeMode")));
			this.btnSelectXMLFile.Location = ((System.Drawing.Point)(resources.GetObject("btnSelectXMLFile.Location")));
			this.btnSelectXMLFile.Name = "btnSelectXMLFile";
			this.btnSelectXMLFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnSelectXMLFile.RightToLeft")));
			this.btnSelectXMLFile.Size = ((System.Drawing.Size)(resources.GetObject("btnSelectXMLFile.Size")));
			this.btnSelectXMLFile.TabIndex = ((int)(resources.GetObject("btnSelectXMLFile.TabIndex")));
			this.btnSelectXMLFile.Text = resources.GetString("btnSelectXMLFile.Text");
			this.btnSelectXMLFile.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSelectXMLFile.TextAlign")));
			this.btnSelectXMLFile.Visible = ((bool)(resources.GetObject("btnSelectXMLFile.Visible")));
			this.btnSelectXMLFile.Click += new System.EventHandler(this.btnSelectXMLFile_Click);
			// 
			// unboundPage
			// 
			this.unboundPage.AccessibleDescription = resources.GetString("unboundPage.AccessibleDescription");
			this.unboundPage.AccessibleName = resources.GetString("unboundPage.AccessibleName");
			this.unboundPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("unboundPage.Anchor")));
			this.unboundPage.AutoScroll = ((bool)(resources.GetObject("unboundPage.AutoScroll")));
			this.unboundPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("unboundPage.AutoScrollMargin")));
			this.unboundPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("unboundPage.AutoScrollMinSize")));
			this.unboundPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("unboundPage.BackgroundImage")));
			this.unboundPage.Selected = false;
			this.unboundPage.Highlighted = false;
			this.unboundPage.Controls.Add(this.rtbUnbound);
			this.unboundPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("unboundPage.Dock")));
			this.unboundPage.Enabled = ((bool)(resources.GetObject("unboundPage.Enabled")));
			this.unboundPage.Font = ((System.Drawing.Font)(resources.GetObject("unboundPage.Font")));
			this.unboundPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unboundPage.ImeMode")));
			this.unboundPage.Location = ((System.Drawing.Point)(resources.GetObject("unboundPage.Location")));
			this.unboundPage.Name = "unboundPage";
			this.unboundPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unboundPage.RightToLeft")));
			this.unboundPage.Size = ((System.Drawing.Size)(resources.GetObject("unboundPage.Size")));
			this.unboundPage.TabIndex = ((int)(resources.GetObject("unboundPage.TabIndex")));
			this.unboundPage.Text = resources.GetString("unboundPage.Text");
			this.unboundPage.Title = resources.GetString("unboundPage.Title");
			this.unboundPage.Visible = ((bool)(resources.GetObject("unboundPage.Visible")));
			// 
			// textBox1
			// 
			this.textBox1.AccessibleDescription = resources.GetString("textBox1.AccessibleDescription");
			this.textBox1.AccessibleName = resources.GetString("textBox1.AccessibleName");
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBox1.Anchor")));
			this.textBox1.AutoSize = ((bool)(resources.GetObject("textBox1.AutoSize")));
			this.textBox1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.textBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBox1.BackgroundImage")));
			this.textBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBox1.Dock")));
			this.textBox1.Enabled = ((bool)(resources.GetObject("textBox1.Enabled")));
			this.textBox1.Font = ((System.Drawing.Font)(resources.GetObject("textBox1.Font")));
			this.textBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBox1.ImeMode")));
			this.textBox1.Location = ((System.Drawing.Point)(resources.GetObject("textBox1.Location")));
			this.textBox1.MaxLength = ((int)(resources.GetObject("textBox1.MaxLength")));
			this.textBox1.Multiline = ((bool)(resources.GetObject("textBox1.Multiline")));
			this.textBox1.Name = "textBox1";
			this.textBox1.PasswordChar = ((char)(resources.GetObject("textBox1.PasswordChar")));
			this.textBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBox1.RightToLeft")));
			this.textBox1.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBox1.ScrollBars")));
			this.textBox1.Size = ((System.Drawing.Size)(resources.GetObject("textBox1.Size")));
			this.textBox1.TabIndex = ((int)(resources.GetObject("textBox1.TabIndex")));
			this.textBox1.Text = resources.GetString("textBox1.Text");
			this.textBox1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBox1.TextAlign")));
			this.textBox1.Visible = ((bool)(resources.GetObject("textBox1.Visible")));
			this.textBox1.WordWrap = ((bool)(resources.GetObject("textBox1.WordWrap")));
			// 
			// openXmlFileDialog
			// 
			this.openXmlFileDialog.DefaultExt = "xml";
			this.openXmlFileDialog.Filter = resources.GetString("openXmlFileDialog.Filter");
			this.openXmlFileDialog.Title = resources.GetString("openXmlFileDialog.Title");
			// 
			// okCancelPanel
			// 
			this.okCancelPanel.AccessibleDescription = resources.GetString("okCancelPanel.AccessibleDescription");
			this.okCancelPanel.AccessibleName = resources.GetString("okCancelPanel.AccessibleName");
			this.okCancelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okCancelPanel.Anchor")));
			this.okCancelPanel.AutoScroll = ((bool)(resources.GetObject("okCancelPanel.AutoScroll")));
			this.okCancelPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("okCancelPanel.AutoScrollMargin")));
			this.okCancelPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("okCancelPanel.AutoScrollMinSize")));
			this.okCancelPanel.BackColor = System.Drawing.SystemColors.Control;
			this.okCancelPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okCancelPanel.BackgroundImage")));
			this.okCancelPanel.Controls.Add(this.bnOk);
			this.okCancelPanel.Controls.Add(this.bnCancel);
			this.okCancelPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("okCancelPanel.Dock")));
			this.okCancelPanel.Enabled = ((bool)(resources.GetObject("okCancelPanel.Enabled")));
			this.okCancelPanel.Font = ((System.Drawing.Font)(resources.GetObject("okCancelPanel.Font")));
			this.okCancelPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("okCancelPanel.ImeMode")));
			this.okCancelPanel.Location = ((System.Drawing.Point)(resources.GetObject("okCancelPanel.Location")));
			this.okCancelPanel.Name = "okCancelPanel";
			this.okCancelPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("okCancelPanel.RightToLeft")));
			this.okCancelPanel.Size = ((System.Drawing.Size)(resources.GetObject("okCancelPanel.Size")));
			this.okCancelPanel.TabIndex = ((int)(resources.GetObject("okCancelPanel.TabIndex")));
			this.okCancelPanel.Text = resources.GetString("okCancelPanel.Text");
			this.okCancelPanel.Visible = ((bool)(resources.GetObject("okCancelPanel.Visible")));
			// 
			// rtbUnbound
			// 
			this.rtbUnbound.AccessibleDescription = resources.GetString("rtbUnbound.AccessibleDescription");
			this.rtbUnbound.AccessibleName = resources.GetString("rtbUnbound.AccessibleName");
			this.rtbUnbound.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rtbUnbound.Anchor")));
			this.rtbUnbound.AutoSize = ((bool)(resources.GetObject("rtbUnbound.AutoSize")));
			this.rtbUnbound.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rtbUnbound.Dock")));
			this.rtbUnbound.Enabled = ((bool)(resources.GetObject("rtbUnbound.Enabled")));
			this.rtbUnbound.Font = ((System.Drawing.Font)(resources.GetObject("rtbUnbound.Font")));
			this.rtbUnbound.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rtbUnbound.ImeMode")));
			this.rtbUnbound.Location = ((System.Drawing.Point)(resources.GetObject("rtbUnbound.Location")));
			this.rtbUnbound.MaxLength = ((int)(resources.GetObject("rtbUnbound.MaxLength")));
			this.rtbUnbound.Multiline = ((bool)(resources.GetObject("rtbUnbound.Multiline")));
			this.rtbUnbound.Name = "rtbUnbound";
			this.rtbUnbound.ReadOnly = true;
			this.rtbUnbound.RightMargin = ((int)(resources.GetObject("rtbUnbound.RightMargin")));
			this.rtbUnbound.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rtbUnbound.RightToLeft")));
			this.rtbUnbound.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("rtbUnbound.ScrollBars")));
			this.rtbUnbound.Size = ((System.Drawing.Size)(resources.GetObject("rtbUnbound.Size")));
			this.rtbUnbound.TabIndex = ((int)(resources.GetObject("rtbUnbound.TabIndex")));
			this.rtbUnbound.Visible = ((bool)(resources.GetObject("rtbUnbound.Visible")));
			this.rtbUnbound.WordWrap = ((bool)(resources.GetObject("rtbUnbound.WordWrap")));
			this.rtbUnbound.ZoomFactor = (float)(resources.GetObject("rtbUnbound.ZoomFactor"));
			// 
			// DatasourceDialog
			// 
			this.AcceptButton = this.bnOk;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.bnCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.okCancelPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DatasourceDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.oleDBPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.oleTimeout)).EndInit();
			this.sqlPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sqlTimeout)).EndInit();
			this.xmlPage.ResumeLayout(false);
			this.unboundPage.ResumeLayout(false);
			this.okCancelPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Resets the inputs to blank values or the "Select * from " template and drops the held
		/// source, so the next OK on a filled tab creates a fresh object.
		/// </summary>
		internal void ClearConnectionFields()
		{
			sqlConnection.Text = string.Empty;
			sqlQuery.Text = "Select * from ";

			oleConnection.Text = string.Empty;
			oleQuery.Text = "Select * from ";

			xmlFileURL.Text = string.Empty;
			xmlRecordsetPattern.Text = string.Empty;

			dataSource = null;
		}

		private void btnOleBuildConnection_Click(object sender, System.EventArgs e)
		{
			string connectionString = string.Empty;
			// The text box is overwritten only when the call returns true; otherwise the user's
			// existing text stays.
			bool yResult = DBUtil.BuildConnectionString(Handle, ref connectionString);

			if (yResult) 
			{
				oleConnection.Text = connectionString;
			}
	
		}

		private void btnSqlBuildConnection_Click(object sender, System.EventArgs e)
		{
			string connectionString = string.Empty;
			bool yResult = DBUtil.BuildConnectionString(Handle, ref connectionString);

			if (yResult) 
			{
				// The built string is parsed and re-rendered with the SqlDbKeywords set before it
				// is shown.
				ConnectionString cstr = new ConnectionString(connectionString);
				sqlConnection.Text = cstr.ToStringUsing(cstr.SqlDbKeywords);
			}
		}

		private void bnOk_Click(object sender, System.EventArgs e)
		{
			// The selected tab alone decides the kind of result; the other tabs' fields are
			// ignored.
			switch(tabControl.SelectedIndex)
			{
				case (int)DataSourceKind.OleDb:
					// If both the connection and the query are blank, the result is null, the same
					// as unbound.
					if (oleConnection.Text.Trim().Length == 0 && oleQuery.Text.Trim().Length == 0)
					{
						dataSource=null;
						break;
					}

					OleDBDataSource oleDataSource;
					// An existing source of the same type is updated in place, so any properties
					// this dialog does not edit are kept; a source of a different type is
					// replaced.
					if (dataSource is OleDBDataSource) 
					{
						oleDataSource = dataSource as OleDBDataSource;
					} 
					else
					{
						oleDataSource = new OleDBDataSource();
						dataSource = oleDataSource;
					}

					oleDataSource.ConnectionString = oleConnection.Text.Trim();
					oleDataSource.SQL = oleQuery.Text.Trim();
					// NumericUpDown.Value is a decimal, so it is cast to int; the designer default
					// is 30.
					oleDataSource.CommandTimeout = (int)oleTimeout.Value;

					break;
				case (int)DataSourceKind.Sql:
					if (sqlConnection.Text.Trim().Length == 0 && sqlQuery.Text.Trim().Length == 0)
					{
						dataSource=null;
						break;
					}

					SqlDBDataSource sqlDataSource;
					if (dataSource is SqlDBDataSource) 
					{
						sqlDataSource = dataSource as SqlDBDataSource;
					} 
					else
					{
						sqlDataSource = new SqlDBDataSource();
						dataSource = sqlDataSource;
					}

					sqlDataSource.ConnectionString = sqlConnection.Text.Trim();
					sqlDataSource.SQL = sqlQuery.Text.Trim();
					sqlDataSource.CommandTimeout = (int)sqlTimeout.Value;

					break;
				case (int)DataSourceKind.Xml:
					// If both the file and the pattern are blank, the result is null.
					if (xmlFileURL.Text.Trim().Length == 0 && xmlRecordsetPattern.Text.Trim().Length == 0)
					{
						dataSource=null;
						break;
					}

					XMLDataSource xmlDataSource;
					if (dataSource is XMLDataSource) 
					{
						xmlDataSource = dataSource as XMLDataSource;
					} 
					else
					{
						xmlDataSource = new XMLDataSource();
						dataSource = xmlDataSource;
					}

					xmlDataSource.FileURL = xmlFileURL.Text.Trim();
					xmlDataSource.RecordsetPattern = xmlRecordsetPattern.Text.Trim();

					break;
				case (int)DataSourceKind.Unbound:
					dataSource=null;
					break;
			}
		}

		

		/// <summary>
		/// The result is read back after OK. A null value leaves both the fields and the selected
		/// tab unchanged.
		/// </summary>
		public object DataSource
		{
			get
			{
				return dataSource;
			}
			set
			{
				if (value != null)
				{
					if (value is OleDBDataSource)
					{
						OleDBDataSource ds = value as OleDBDataSource;
						// The copy carries only these three properties, so edits in the dialog
						// never change the caller's object.
						dataSource = new OleDBDataSource { ConnectionString = ds.ConnectionString, SQL = ds.SQL, CommandTimeout = ds.CommandTimeout };

						oleConnection.Text = ds.ConnectionString;
						oleQuery.Text = ds.SQL;
						tabControl.SelectedIndex = 0;
						// This reads the timeout from the copy just made, which holds the same
						// value as ds.
						oleTimeout.Value = (dataSource as OleDBDataSource).CommandTimeout;

					}
					else if (value is SqlDBDataSource)
					{
						SqlDBDataSource ds = value as SqlDBDataSource;
						dataSource = new SqlDBDataSource { ConnectionString = ds.ConnectionString, SQL = ds.SQL, CommandTimeout = ds.CommandTimeout };

						sqlConnection.Text = ds.ConnectionString;
						sqlQuery.Text = ds.SQL;
						sqlTimeout.Value = ds.CommandTimeout;
						tabControl.SelectedIndex = 1;

					}
					else if (value is XMLDataSource)
					{
						XMLDataSource ds = value as XMLDataSource;
						dataSource = new XMLDataSource { FileURL = ds.FileURL, RecordsetPattern = ds.RecordsetPattern };

						xmlFileURL.Text = ds.FileURL;
						xmlRecordsetPattern.Text = ds.RecordsetPattern;
						tabControl.SelectedIndex = 2;

					}
					else 
					{
						// Any other non-null type selects the unbound tab but leaves dataSource as
						// it was, so clicking OK from there yields null.
						tabControl.SelectedIndex = 3;
					}
				}
			}
		}

		private void btnSelectXMLFile_Click(object sender, System.EventArgs e)
		{
			// The path is filled in only when the file dialog returns OK.
			DialogResult yResult = openXmlFileDialog.ShowDialog(this);

			if (yResult == DialogResult.OK)
			{
				xmlFileURL.Text = openXmlFileDialog.FileName;
			}
		}

		protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			// The custom tab control recomputes its own layout after every form layout pass, for
			// example on a resize.
			tabControl.Recalculate();
		}

		/// <summary>
		/// This handler is shared by oleConnection, sqlConnection and sqlQuery. Clearing
		/// AcceptButton stops Enter from clicking OK while one of them has focus.
		/// </summary>
		private void textBox_GotFocus(object sender, System.EventArgs e)
		{
			AcceptButton = null;
		}

		private void textBox_LostFocus(object sender, System.EventArgs e)
		{
			// Restores OK as the Enter target once focus leaves the text box.
			AcceptButton = bnOk;
		}

		/// <summary>
		/// These oleQuery handlers do the same as the shared pair above.
		/// </summary>
		private void oleQuery_GotFocus(object sender, System.EventArgs e)
		{
			AcceptButton = null;
		}

		private void oleQuery_LostFocus(object sender, System.EventArgs e)
		{
			AcceptButton = bnOk;

		}

	}
}
