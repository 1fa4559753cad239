/*
 * A combo box with an edit button that picks the component feeding the wizard's preview chart.
 * Setting Parent disables the combo, adds one "ActiveReport DataSource" entry and takes the
 * preview's ParentHost as the source. When the source changes, every series' X and Y members are
 * cleared, the preview's DataSource is assigned and the wizard is notified through
 * OnDatasourceChanged. ActiveDataMembers and AxisDataMembers expose the members of the chosen
 * source.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	internal class DataSourceEdit : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The entry text for no data source; DataSourceSelectedIndexChanged uses the same literal.
		/// </summary>
		private const string None="(none)";
		/// <summary>
		/// Positions of the two "New ...DataAdapter" entries, which InitComboDataSource adds first.
		/// </summary>
		private const int adoIndex=0;
		private const int sqlIndex=1;
		private DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx comboBoxDataSource;
		private System.ComponentModel.IContainer components;
		private DataDynamics.ActiveReports.Chart.Designer.ToolStripButtonEx buttonEditDataSource;
		private System.Windows.Forms.ToolTip toolTip1;

		private WizardForm parent = null;
		/// <summary>
		/// The component currently bound to the preview; null means none.
		/// </summary>
		private IComponent dataSource = null;
		/// <summary>
		/// Makes DataSourceSelectedIndexChanged return early while Parent fills the combo.
		/// </summary>
		private bool isInit=false;

		public DataSourceEdit()
		{
			InitializeComponent();
		}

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
			this.comboBoxDataSource = new DataDynamics.ActiveReports.Chart.Designer.ComboBoxEx();
			this.buttonEditDataSource = new DataDynamics.ActiveReports.Chart.Designer.ToolStripButtonEx();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// comboBoxDataSource
			// 
			this.comboBoxDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataSource.Location = new System.Drawing.Point(2, 2);
			this.comboBoxDataSource.Name = "comboBoxDataSource";
			this.comboBoxDataSource.Size = new System.Drawing.Size(204, 21);
			this.comboBoxDataSource.TabIndex = 0;
			this.toolTip1.SetToolTip(this.comboBoxDataSource, "Choose data source or select new data source type");
			this.comboBoxDataSource.SelectedIndexChanged += new System.EventHandler(this.DataSourceSelectedIndexChanged);
			// 
			// buttonEditDataSource
			// 
			this.buttonEditDataSource.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonEditDataSource.Location = new System.Drawing.Point(206, 2);
			this.buttonEditDataSource.Name = "buttonEditDataSource";
			this.buttonEditDataSource.Size = new System.Drawing.Size(20, 20);
			this.buttonEditDataSource.TabIndex = 1;
			this.buttonEditDataSource.Text = "...";
			this.toolTip1.SetToolTip(this.buttonEditDataSource, "Modify selected data source");
			this.buttonEditDataSource.Click += new System.EventHandler(this.buttonEditDataSource_Click);
			// 
			// DataSourceEdit
			// 
			this.Controls.Add(this.comboBoxDataSource);
			this.Controls.Add(this.buttonEditDataSource);
			this.DockPadding.All = 2;
			this.Name = "SeriesDataPane";
			this.Size = new System.Drawing.Size(228, 24);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Get available DataMembers (also DataTable[DataField] )for SeriesSource
		/// </summary>
		public ArrayList ActiveDataMembers
		{
			get
			{
				// Returns null rather than an empty list when there is no source; AxisDataMembers
				// differs only by passing true.
				if(dataSource!=null)
					return BindingUtil.GetDataMembers(dataSource, false);
				else
					return null;
			}
		}

		/// <summary>
		/// Get available DataMembers (also DataTable[DataField] )for SeriesYSource
		/// </summary>
		public ArrayList AxisDataMembers
		{
			get
			{
				if(dataSource!=null)
					return BindingUtil.GetDataMembers(dataSource, true);
				else return null;
			}
		}

		private void InitComboDataSource()
		{
			// The edit button stays disabled until a selection turns it on.
			buttonEditDataSource.Enabled=false;

			comboBoxDataSource.Items.Clear();
			// Without a designer host only "(none)" is offered. Otherwise the order is the two
			// new-adapter entries (indexes 0 and 1), then each adapter's site name, then "(none)".
			if(parent==null || parent.DesignerHost==null)
			{
				comboBoxDataSource.Items.Add(None);
				return;
			}
			comboBoxDataSource.Items.AddRange(new object[]{"New OleDbDataAdapter...", "New SqlDataAdapter..."});

			foreach(IComponent component in parent.DesignerHost.Container.Components)
			{
				if(DataDynamics.ActiveReports.Chart.Designer.Util.IsIDataAdapter(component))
					comboBoxDataSource.Items.Add(component.Site.Name);
			}
			comboBoxDataSource.Items.Add(None);
			
			// The drop-down is made as wide as the widest measured entry so that long names show
			// in full.
			int maxWidth=0;
			string[] txts=new string[comboBoxDataSource.Items.Count];
			for(int i=0; i<txts.Length; i++)
				txts[i]=comboBoxDataSource.Items[i] as string;
			{
				using(System.Drawing.Graphics g=comboBoxDataSource.CreateGraphics())
					foreach(string s in txts)
						maxWidth=Math.Max(maxWidth, (int)g.MeasureString(s, comboBoxDataSource.Font).Width);
				comboBoxDataSource.DropDownWidth=maxWidth;
			}	
		}

		private void buttonEditDataSource_Click(object sender, System.EventArgs e)
		{
			// Runs the current source's designer verb, then tells the wizard the source may have
			// changed.
			IDesigner designer = parent.DesignerHost.GetDesigner(dataSource);
			if(designer != null && designer.Verbs.Count > 5)
			{
			  // Calls the verb at index 5 only when the designer offers at least six verbs.
			  designer.Verbs[5].Invoke();
			  parent.OnDatasourceChanged(this);
			}
		}

		private void DataSourceSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Does nothing during Parent setup or when there is no designer host.
			if(isInit || parent.DesignerHost==null)
				return;

			if(comboBoxDataSource.SelectedIndex==adoIndex ||
				comboBoxDataSource.SelectedIndex==sqlIndex)
			{
				bool cancelDataSource = false;

				// Creates an OleDb or Sql adapter in the designer host, chosen by the entry index,
				// then runs its designer's first verb.
				IComponent component = DataDynamics.ActiveReports.Chart.Designer.Util.CreateDataAdapter(
					((comboBoxDataSource.SelectedIndex==adoIndex)
						? "System.Data.OleDb.OleDbDataAdapter"
						: "System.Data.SqlClient.SqlDataAdapter"),
					parent.DesignerHost);

				if(component!=null)
				{
					IDesigner designer = parent.DesignerHost.GetDesigner(component);
					if(designer != null && designer.Verbs.Count > 0)
					{
						designer.Verbs[0].Invoke();
					}
					// The new adapter is kept only if it now has a select command with non-empty
					// text. With empty CommandText it is destroyed and "(none)" is selected.
					if(component is System.Data.OleDb.OleDbDataAdapter)
					{
						System.Data.OleDb.OleDbDataAdapter adapter=((System.Data.OleDb.OleDbDataAdapter)component);
						if(adapter.SelectCommand != null &&
							adapter.SelectCommand.CommandText.Length>0)
						{
							cancelDataSource=true;
						}
					}
					else if(component is System.Data.SqlClient.SqlDataAdapter)
					{
						System.Data.SqlClient.SqlDataAdapter adapter=((System.Data.SqlClient.SqlDataAdapter)component);
						if(adapter.SelectCommand != null &&
							adapter.SelectCommand.CommandText.Length>0)
						{
							cancelDataSource=true;
						}
					}
				}
				if(cancelDataSource==true)
				{
					dataSource = component;
					comboBoxDataSource.Items.Add(component.Site.Name);
					// When this changes the index it re-enters the handler, which finds dataSource
					// already equal to the named component and returns.
					comboBoxDataSource.SelectedItem = component.Site.Name;
				}
				else
				{
					dataSource = null;
					if(component!=null)
					{
						parent.DesignerHost.DestroyComponent(component);
					}
					comboBoxDataSource.SelectedItem = "(none)";
				}
			}
			else
			{
				// Other entries are looked up by site name; choosing the current source again
				// returns before the series are cleared.
				if(dataSource == parent.DesignerHost.Container.Components[(string)comboBoxDataSource.SelectedItem])
					return; //assign the same
				else
					dataSource = parent.DesignerHost.Container.Components[(string)comboBoxDataSource.SelectedItem];
			}
			// Editing is offered only for OleDb or Sql adapters.
			buttonEditDataSource.Enabled = (dataSource is System.Data.OleDb.OleDbDataAdapter) || 
				(dataSource is System.Data.SqlClient.SqlDataAdapter);

			// Clears the X and Y members so no series keeps members chosen for the previous
			// source.
			foreach(DataDynamics.ActiveReports.Chart.Series s in parent.PreviewControl.Series)
			{
				s.ValueMemberX = string.Empty;
				s.ValueMembersY = string.Empty;
			}
			try 
			{
				// If the preview rejects the source, the message box reports it as unsupported.
				parent.PreviewControl.DataSource = dataSource;
				parent.OnDatasourceChanged(this);
			}catch (Exception ex)
			{
				MessageBox.Show( this.parent, "This type of data source is not yet supported.\n" + ex.Message, "Wrong datasource" );
			}
		}
	
		/// <summary>
		/// Parent Wizard
		/// </summary>
		public WizardForm Parent
		{
			set
			{
				// The handler is off while the combo is disabled and given its one entry. The
				// source is ParentHost as IComponent, which is null if ParentHost is not one.
				this.parent = value;
				isInit = true;
				comboBoxDataSource.Enabled = false;
				comboBoxDataSource.Items.Add("ActiveReport DataSource");
				this.dataSource = parent.PreviewControl.ParentHost as IComponent;

				buttonEditDataSource.Enabled = true;
				isInit = false;
			}
		}
	}
}
