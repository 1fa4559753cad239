/*
 * A wizard user control that lets the user pick the chart's data source from a drop-down and open
 * that source's editor. Setting Wizard adds one fixed entry, disables the drop-down and takes the
 * preview control's parent host as the current source. Choosing either of the first two entries
 * creates a new OleDb or Sql data adapter through the designer host and runs its first designer
 * verb. The adapter is kept only if it ends up with a non-empty select command; otherwise it is
 * destroyed. After a change, the preview's series value members are cleared, the source is
 * assigned to the preview, and the wizard is notified.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using DataDynamics.ActiveReports.Chart.Designer;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	[ToolboxItem(false)]
	internal class WizardDataSourceEdit: System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Entry meaning no data source; it is selected when a newly created adapter is discarded.
		/// </summary>
		const string _none = "(none)";


		private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox comboBoxDataSource;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DataDynamics.ActiveReports.Chart.Designer.HoverButton buttonEditDataSource;

		private WizardForm _form=null;


		private IComponent sourceComponent=null;
		/// <summary>
		/// Raised while Wizard is being assigned so that OnDataSourceSelectionChanged ignores
		/// selection events fired during setup.
		/// </summary>
		bool _firstTime=false;
		private System.Windows.Forms.ToolTip toolTip1;
	
		public WizardDataSourceEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardDataSourceEdit));
			this.comboBoxDataSource = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
			this.buttonEditDataSource = new DataDynamics.ActiveReports.Chart.Designer.HoverButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// comboBoxDataSource
			// 
			this.comboBoxDataSource.AccessibleDescription = resources.GetString("comboBoxDataSource.AccessibleDescription");
			this.comboBoxDataSource.AccessibleName = resources.GetString("comboBoxDataSource.AccessibleName");
			this.comboBoxDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxDataSource.Anchor")));
			this.comboBoxDataSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxDataSource.BackgroundImage")));
			this.comboBoxDataSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxDataSource.Dock")));
			this.comboBoxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataSource.Enabled = ((bool)(resources.GetObject("comboBoxDataSource.Enabled")));
			this.comboBoxDataSource.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxDataSource.Font")));
			this.comboBoxDataSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxDataSource.ImeMode")));
			this.comboBoxDataSource.IntegralHeight = ((bool)(resources.GetObject("comboBoxDataSource.IntegralHeight")));
			this.comboBoxDataSource.ItemHeight = ((int)(resources.GetObject("comboBoxDataSource.ItemHeight")));
			this.comboBoxDataSource.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxDataSource.Location")));
			this.comboBoxDataSource.MaxDropDownItems = ((int)(resources.GetObject("comboBoxDataSource.MaxDropDownItems")));
			this.comboBoxDataSource.MaxLength = ((int)(resources.GetObject("comboBoxDataSource.MaxLength")));
			this.comboBoxDataSource.Name = "comboBoxDataSource";
			this.comboBoxDataSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxDataSource.RightToLeft")));
			this.comboBoxDataSource.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxDataSource.Size")));
			this.comboBoxDataSource.TabIndex = ((int)(resources.GetObject("comboBoxDataSource.TabIndex")));
			this.comboBoxDataSource.Text = resources.GetString("comboBoxDataSource.Text");
			this.toolTip1.SetToolTip(this.comboBoxDataSource, resources.GetString("comboBoxDataSource.ToolTip"));
			this.comboBoxDataSource.Visible = ((bool)(resources.GetObject("comboBoxDataSource.Visible")));
			this.comboBoxDataSource.SelectedIndexChanged += new System.EventHandler(this.OnDataSourceSelectionChanged);
			// 
			// buttonEditDataSource
			// 
			this.buttonEditDataSource.AccessibleDescription = resources.GetString("buttonEditDataSource.AccessibleDescription");
			this.buttonEditDataSource.AccessibleName = resources.GetString("buttonEditDataSource.AccessibleName");
			this.buttonEditDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonEditDataSource.Anchor")));
			this.buttonEditDataSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonEditDataSource.BackgroundImage")));
			this.buttonEditDataSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonEditDataSource.Dock")));
			this.buttonEditDataSource.Enabled = ((bool)(resources.GetObject("buttonEditDataSource.Enabled")));
			this.buttonEditDataSource.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonEditDataSource.FlatStyle")));
			this.buttonEditDataSource.Font = ((System.Drawing.Font)(resources.GetObject("buttonEditDataSource.Font")));
			this.buttonEditDataSource.Image = ((System.Drawing.Image)(resources.GetObject("buttonEditDataSource.Image")));
			this.buttonEditDataSource.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEditDataSource.ImageAlign")));
			this.buttonEditDataSource.ImageIndex = ((int)(resources.GetObject("buttonEditDataSource.ImageIndex")));
			this.buttonEditDataSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonEditDataSource.ImeMode")));
			this.buttonEditDataSource.Location = ((System.Drawing.Point)(resources.GetObject("buttonEditDataSource.Location")));
			this.buttonEditDataSource.Name = "buttonEditDataSource";
			this.buttonEditDataSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonEditDataSource.RightToLeft")));
			this.buttonEditDataSource.Size = ((System.Drawing.Size)(resources.GetObject("buttonEditDataSource.Size")));
			this.buttonEditDataSource.TabIndex = ((int)(resources.GetObject("buttonEditDataSource.TabIndex")));
			this.buttonEditDataSource.Text = resources.GetString("buttonEditDataSource.Text");
			this.buttonEditDataSource.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEditDataSource.TextAlign")));
			this.toolTip1.SetToolTip(this.buttonEditDataSource, resources.GetString("buttonEditDataSource.ToolTip"));
			this.buttonEditDataSource.Visible = ((bool)(resources.GetObject("buttonEditDataSource.Visible")));
			this.buttonEditDataSource.Click += new System.EventHandler(this.OnToolEditCurrentComponentClick);
			// 
			// WizardDataSourceEdit
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.comboBoxDataSource);
			this.Controls.Add(this.buttonEditDataSource);
			this.DockPadding.All = 2;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DataSourceEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Data members of the current source, from BindingUtil with false; null while no source is
		/// chosen. AllDataMembers differs only in passing true.
		/// </summary>
		public System.Collections.ArrayList DataMembers
		{
			get
			{
				if ( sourceComponent == null )
					return null;
				return BindingUtil.GetDataMembers(sourceComponent, false);
			}
		}

		public System.Collections.ArrayList AllDataMembers
		{
			get
			{
				if ( sourceComponent == null )
					return null;
				return BindingUtil.GetDataMembers(sourceComponent, true);
			}
		}

		private void UpdateAndSelectDataSorcesFromComponents() 
		{
			buttonEditDataSource.Enabled = false;
			comboBoxDataSource.Items.Clear();

			if( _form == null || _form.DesignerHost == null )
			{			
				comboBoxDataSource.Items.Add( _none );
				return;
			}

			comboBoxDataSource.Items.AddRange(new object[] {"New OleDbDataAdapter...","New SqlDataAdapter..."});

			foreach( IComponent c in _form.DesignerHost.Container.Components )
			{
				if ( DataMemberBinding.IsDataSource( c ) )
					comboBoxDataSource.Items.Add( c.Site.Name );
			}
			comboBoxDataSource.Items.Add( _none );
			int width = 0;
			using (System.Drawing.Graphics g = comboBoxDataSource.CreateGraphics())
			{
				foreach (object s in comboBoxDataSource.Items)
				{
					width = Math.Max(width, (int)g.MeasureString(s.ToString(), comboBoxDataSource.Font).Width);
				}
				comboBoxDataSource.DropDownWidth = width;
			}
		}

		/// <summary>
		/// Runs the source's first designer verb and then notifies the wizard; nothing happens when
		/// the designer is missing or has no verbs. This requires Wizard to have been set.
		/// </summary>
		private void OnToolEditCurrentComponentClick(object sender, System.EventArgs e)
		{
			System.ComponentModel.Design.IDesigner designer;
			designer = _form.DesignerHost.GetDesigner(sourceComponent);

			if (designer != null && designer.Verbs.Count > 0)
			{
				System.ComponentModel.Design.DesignerVerb verb;
				verb = designer.Verbs[0];
				verb.Invoke();

				_form.NotifyDatasourceChanged(this);
			}
		}


		private void OnDataSourceSelectionChanged(object sender, System.EventArgs e)
		{
			if (_firstTime)
				return;
			if (_form.DesignerHost == null)
				return;

			// Indexes 0 and 1 mean a new adapter is wanted: 0 creates an OleDbDataAdapter and 1
			// creates a SqlDataAdapter.
			if (comboBoxDataSource. SelectedIndex == 0 || comboBoxDataSource.SelectedIndex == 1)
			{
				bool check = false;
				// must create a new data source.
				IComponent c=DataMemberBinding.CreateNamedComponent(comboBoxDataSource.SelectedIndex == 0 ? "System.Data.OleDb.OleDbDataAdapter" : "System.Data.SqlClient.SqlDataAdapter",_form.DesignerHost); 
				if (c != null)
				{
					System.ComponentModel.Design.IDesigner designer;
				
					designer = _form.DesignerHost.GetDesigner(c);
					// After the first verb runs, check records whether the adapter now has a
					// select command with text.
					if (designer != null && designer.Verbs.Count > 0)
					{
						System.ComponentModel.Design.DesignerVerb verb;
						verb = designer.Verbs[0];
						verb.Invoke();
					}
					if (c is OleDbDataAdapter)
					{
						OleDbDataAdapter o=c as OleDbDataAdapter;
						if (o.SelectCommand != null && o.SelectCommand.CommandText.Length > 0)
							check = true;
					}
					else if (c is SqlDataAdapter)
					{
						SqlDataAdapter sql=c as SqlDataAdapter;
						if (sql.SelectCommand != null && sql.SelectCommand.CommandText.Length > 0)
							check = true;
					}
				}
			
				if (check)
				{
					sourceComponent = c;
					// Selecting the added name raises this handler again. That nested call takes
					// the lookup branch, finds the same component already set and returns early,
					// so only the outer call rebinds the preview.
					comboBoxDataSource.Items.Add( c.Site.Name);
					comboBoxDataSource.SelectedItem = c.Site.Name;
				}	
				else
				{
					// An adapter without a select command is removed from the designer so that no
					// empty component stays in the host.
					sourceComponent = null;

					if (c != null)
						_form.DesignerHost.DestroyComponent( c);

					comboBoxDataSource.SelectedItem = _none;
				}
			}
			else
			{
				// Other entries are looked up by name in the designer container; choosing the
				// current source again returns without touching the preview.
				if (sourceComponent != _form.DesignerHost.Container.Components[(String)comboBoxDataSource.SelectedItem] )
					sourceComponent = _form.DesignerHost.Container.Components[(String)comboBoxDataSource.SelectedItem];
				else 
					return;
			}

			// The edit button is enabled only for the two adapter types.
			buttonEditDataSource.Enabled = sourceComponent is System.Data.OleDb.OleDbDataAdapter || sourceComponent is System.Data.SqlClient.SqlDataAdapter;

			// Old X and Y member names are cleared before rebinding because they were chosen
			// against the previous source.
			foreach( Series s in _form.PreviewControl.Series )
			{
				s.ValueMemberX = String.Empty;
				s.ValueMembersY = String.Empty;
			}

			// If the preview rejects the source, the exception text is shown in a localized error
			// box and the wizard is not notified.
			try
			{
				_form.PreviewControl.DataSource = sourceComponent;
				
				//force update.
				_form.NotifyDatasourceChanged(this);
			}
			catch( Exception ex )
			{
				MessageBox.Show( _form, DataDynamics.ActiveReports.Chart.Globalization.ResourceLoader.GetFormattedString( "Message_DataSource_NotSupportedType", new object[] { ex.Message } ), _form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Write-only, and it must be set before either handler fires because both dereference
		/// _form. The source becomes null when the parent host is not an IComponent.
		/// </summary>
		public WizardForm Wizard
		{set
		 {
			 _form = value;
			
			 _firstTime = true;
			 comboBoxDataSource.Enabled = false;
			 comboBoxDataSource.Items.Add( "ActiveReport DataSource");

			 sourceComponent = _form.PreviewControl.ParentHost as IComponent;
			 buttonEditDataSource.Enabled = true;
			 _firstTime = false;	 
		 }
		}
	} // class WizardDataSourceEdit 
} // namespace DataDynamics.ActiveReports.Chart.Wizard
