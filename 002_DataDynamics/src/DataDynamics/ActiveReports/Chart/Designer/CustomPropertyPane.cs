/*
 * A designer pane that shows one editor control for a single value under a titled panel, and binds
 * that value to one of three sources: a key in a CustomProperties collection, a reflected property
 * on a holder object, or a plain stored value. A Bind method must be called first. It nulls the
 * fields of the other sources, so Value reads and writes through exactly one of them, then
 * InitializeUserInterface places the editor, sizes the pane and sets the checkbox and link.
 * Unchecking the default box fills the value from the editor or a template, checking it clears the
 * value, and clicking the link raises DrillDown.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	#region CustomPropertyPane

	internal class CustomPropertyPane : UserControl
	{
		private System.ComponentModel.Container components = null;
		private YaPanel panelControl;
		private CheckBox checkBoxUseDefault;
		private Label labelDrillDown;
		private CustomProperties customProperties = null;
		private PropertyPaneHandler drillDown = null;
		private object objectTemplate = null;
		private object objectHolder = null;
		private PropertyInfo propertyInfo = null;
		private KeyValuePair propertyKey = null;
		private object objectValue = null;
		private Control propertyControl = null;
		/// <summary>
		/// Set while InitializeUserInterface changes the checkbox, so
		/// checkBoxUseDefault_CheckedChanged ignores that change and does not write Value.
		/// </summary>
		private bool inProgress = false;
		private bool drillDownVisible = false;

		#region Constructors and destructor
		public CustomPropertyPane()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) 
				{
					components.Dispose();
				}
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomPropertyPane));
            this.panelControl = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.checkBoxUseDefault = new System.Windows.Forms.CheckBox();
            this.labelDrillDown = new System.Windows.Forms.Label();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.AccessibleDescription = resources.GetString("panelControl.AccessibleDescription");
            this.panelControl.AccessibleName = resources.GetString("panelControl.AccessibleName");
            this.panelControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelControl.Anchor")));
            this.panelControl.AutoScroll = ((bool)(resources.GetObject("panelControl.AutoScroll")));
            this.panelControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelControl.AutoScrollMargin")));
            this.panelControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelControl.AutoScrollMinSize")));
            this.panelControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelControl.BackgroundImage")));
            this.panelControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
            this.panelControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelControl.BorderWidth = 1;
            this.panelControl.Controls.Add(this.checkBoxUseDefault);
            this.panelControl.Controls.Add(this.labelDrillDown);
            this.panelControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelControl.Dock")));
            this.panelControl.DockPadding.All = 4;
            this.panelControl.Enabled = ((bool)(resources.GetObject("panelControl.Enabled")));
            this.panelControl.TitleEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(56)))), ((int)(((byte)(147)))));
            this.panelControl.Expandable = false;
            this.panelControl.Font = ((System.Drawing.Font)(resources.GetObject("panelControl.Font")));
            this.panelControl.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelControl.ImeMode")));
            this.panelControl.Location = ((System.Drawing.Point)(resources.GetObject("panelControl.Location")));
            this.panelControl.Name = "panelControl";
            this.panelControl.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Normal;
            this.panelControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelControl.RightToLeft")));
            this.panelControl.Size = ((System.Drawing.Size)(resources.GetObject("panelControl.Size")));
            this.panelControl.TitleStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(135)))), ((int)(((byte)(214)))));
            this.panelControl.TabIndex = ((int)(resources.GetObject("panelControl.TabIndex")));
            this.panelControl.TabStop = false;
            this.panelControl.Text = resources.GetString("panelControl.Text");
            this.panelControl.TitleTextColor = System.Drawing.Color.White;
            this.panelControl.TitleFont = new System.Drawing.Font("Tahoma", 8F);
            this.panelControl.Visible = ((bool)(resources.GetObject("panelControl.Visible")));
            // 
            // checkBoxUseDefault
            // 
            this.checkBoxUseDefault.AccessibleDescription = resources.GetString("checkBoxUseDefault.AccessibleDescription");
            this.checkBoxUseDefault.AccessibleName = resources.GetString("checkBoxUseDefault.AccessibleName");
            this.checkBoxUseDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxUseDefault.Anchor")));
            this.checkBoxUseDefault.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxUseDefault.Appearance")));
            this.checkBoxUseDefault.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxUseDefault.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxUseDefault.BackgroundImage")));
            this.checkBoxUseDefault.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxUseDefault.CheckAlign")));
            this.checkBoxUseDefault.Checked = true;
            this.checkBoxUseDefault.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseDefault.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxUseDefault.Dock")));
            this.checkBoxUseDefault.Enabled = ((bool)(resources.GetObject("checkBoxUseDefault.Enabled")));
            this.checkBoxUseDefault.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxUseDefault.FlatStyle")));
            this.checkBoxUseDefault.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxUseDefault.Font")));
            this.checkBoxUseDefault.ForeColor = System.Drawing.Color.White;
            this.checkBoxUseDefault.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxUseDefault.Image")));
            this.checkBoxUseDefault.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxUseDefault.ImageAlign")));
            this.checkBoxUseDefault.ImageIndex = ((int)(resources.GetObject("checkBoxUseDefault.ImageIndex")));
            this.checkBoxUseDefault.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxUseDefault.ImeMode")));
            this.checkBoxUseDefault.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxUseDefault.Location")));
            this.checkBoxUseDefault.Name = "checkBoxUseDefault";
            this.checkBoxUseDefault.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxUseDefault.RightToLeft")));
            this.checkBoxUseDefault.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxUseDefault.Size")));
            this.checkBoxUseDefault.TabIndex = ((int)(resources.GetObject("checkBoxUseDefault.TabIndex")));
            this.checkBoxUseDefault.Text = resources.GetString("checkBoxUseDefault.Text");
            this.checkBoxUseDefault.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxUseDefault.TextAlign")));
            this.checkBoxUseDefault.Visible = ((bool)(resources.GetObject("checkBoxUseDefault.Visible")));
            this.checkBoxUseDefault.CheckedChanged += new System.EventHandler(this.checkBoxUseDefault_CheckedChanged);
            // 
            // labelDrillDown
            // 
            this.labelDrillDown.AccessibleDescription = resources.GetString("labelDrillDown.AccessibleDescription");
            this.labelDrillDown.AccessibleName = resources.GetString("labelDrillDown.AccessibleName");
            this.labelDrillDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDrillDown.Anchor")));
            this.labelDrillDown.AutoSize = ((bool)(resources.GetObject("labelDrillDown.AutoSize")));
            this.labelDrillDown.BackColor = System.Drawing.Color.Transparent;
            this.labelDrillDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelDrillDown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDrillDown.Dock")));
            this.labelDrillDown.Enabled = ((bool)(resources.GetObject("labelDrillDown.Enabled")));
            this.labelDrillDown.Font = ((System.Drawing.Font)(resources.GetObject("labelDrillDown.Font")));
            this.labelDrillDown.ForeColor = System.Drawing.Color.LightCyan;
            this.labelDrillDown.Image = ((System.Drawing.Image)(resources.GetObject("labelDrillDown.Image")));
            this.labelDrillDown.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDrillDown.ImageAlign")));
            this.labelDrillDown.ImageIndex = ((int)(resources.GetObject("labelDrillDown.ImageIndex")));
            this.labelDrillDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDrillDown.ImeMode")));
            this.labelDrillDown.Location = ((System.Drawing.Point)(resources.GetObject("labelDrillDown.Location")));
            this.labelDrillDown.Name = "labelDrillDown";
            this.labelDrillDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDrillDown.RightToLeft")));
            this.labelDrillDown.Size = ((System.Drawing.Size)(resources.GetObject("labelDrillDown.Size")));
            this.labelDrillDown.TabIndex = ((int)(resources.GetObject("labelDrillDown.TabIndex")));
            this.labelDrillDown.Text = resources.GetString("labelDrillDown.Text");
            this.labelDrillDown.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDrillDown.TextAlign")));
            this.labelDrillDown.Visible = ((bool)(resources.GetObject("labelDrillDown.Visible")));
            this.labelDrillDown.Click += new System.EventHandler(this.labelDrillDown_Click);
            // 
            // CustomPropertyPane
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelControl);
            this.DockPadding.Bottom = 4;
            this.DockPadding.Top = 4;
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "CustomPropertyPane";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		public bool DrillDownVisible
		{
			get
			{
				return drillDownVisible;
			}
			set
			{
				drillDownVisible = value;
				// The link shows only when drill-down is allowed and the default box is unchecked,
				// meaning a value is in use.
				this.labelDrillDown.Visible = this.drillDownVisible && !checkBoxUseDefault.Checked;
			}
		}
		#endregion

		#region Control initialization
		public void BindProperty( object newObjectTemplate, Control control, object propertyHolderObject, PropertyInfo propertyInfo )
		{
			// Assigned before the argument checks, so the template is replaced even when a check
			// throws.
			objectTemplate = newObjectTemplate;

			if( control == null )
			{
				throw new ArgumentNullException( "control" );
			}
			if( propertyHolderObject == null )
			{
				throw new ArgumentNullException( "propertyHolderObject" );
			}
			if( propertyInfo == null )
			{
				throw new ArgumentNullException( "propertyInfo" );
			}
			this.customProperties = null;
			this.propertyKey = null;
			this.objectHolder = propertyHolderObject;
			this.propertyInfo = propertyInfo;
			this.objectValue = null;

			// Value now reads through propertyInfo on the holder, because the custom-property
			// fields were nulled just above.
			InitializeUserInterface( this.propertyInfo.Name, control, this.Value );
		}

		public void BindCustomProperty( object newObjectTemplate, Control control, CustomProperties customProperties, KeyValuePair propertyKey )
		{
			objectTemplate = newObjectTemplate;

			if( control == null )
			{
				throw new ArgumentNullException( "control" );
			}
			if( customProperties == null )
			{
				throw new ArgumentNullException( "customProperties" );
			}
			if( propertyKey == null )
			{
				throw new ArgumentNullException( "propertyKey" );
			}
			this.customProperties = customProperties;
			this.propertyKey = propertyKey;
			this.objectHolder = null;
			this.propertyInfo = null;
			this.objectValue = null;

			InitializeUserInterface( propertyKey.Key, control, this.Value );
		}

		public void BindValue( Control control, object objectValue, string objectTypeName )
		{
			objectTemplate = null;

			if( control == null )
			{
				throw new ArgumentNullException( "control" );
			}
			if( objectValue == null )
			{
				throw new ArgumentNullException( "objectValue" );
			}
			this.customProperties = null;
			this.propertyKey = null;
			this.objectHolder = null;
			this.propertyInfo = null;
			this.objectValue = objectValue;

			InitializeUserInterface( objectTypeName, control, this.Value );
		}

		public void BindPlaceholder( string propertyName, Control control )
		{
		}
		#endregion

		#region Property Access
		public object Value
		{
			get
			{
				// Custom property first, then reflected property, then the stored value; the Bind
				// methods null the unused sources so one path applies.
				if( customProperties != null && propertyKey != null )
				{
					return customProperties[ propertyKey.Key ];
				}
				else if( propertyInfo != null && objectHolder != null )
				{
					return propertyInfo.GetValue( objectHolder, null );
				}
				return objectValue;
			}
			set
			{
				if( customProperties != null && propertyKey != null )
				{
					customProperties[ propertyKey.Key ] = value;
				}
				else if( propertyInfo != null && objectHolder != null )
				{
					propertyInfo.SetValue( objectHolder, value, null );
				}
				else
				{
					objectValue = value;
				}
			}
		}
		#endregion

		#region Helper methods
		private void InitializeUserInterface( string propertyName, Control control, object displayedObject )
		{
			inProgress = true;

			this.propertyControl = control;
			this.panelControl.Text = EditorHelpers.GetPropertyDisplayName( propertyName );

			PropertyEditors.IValueEditor pe = control as PropertyEditors.IValueEditor;
			bool hasValue = false;
			if( pe != null )
			{
				pe.Value = displayedObject;
				// hasValue reflects what the editor holds after the assignment, which may differ
				// from displayedObject.
				hasValue = pe.Value != null;
			}

			// The default checkbox is offered only for custom-property bindings.
			this.checkBoxUseDefault.Visible = customProperties != null;
			this.checkBoxUseDefault.Checked = !hasValue;
			this.labelDrillDown.Visible = drillDownVisible && hasValue;
			// With no value and no template to create one from, the whole pane is disabled.
			this.Enabled = hasValue || objectTemplate != null;

			#region Add size
			panelControl.SuspendLayout();
			foreach( Control c in panelControl.Controls )
			{
				if( c != checkBoxUseDefault && c != labelDrillDown )
				{
					panelControl.Controls.Remove( c );
				}
			}
			// Panel chrome (PanelHeight minus its display area) plus editor height plus padding;
			// e.g. PanelHeight 60, display height 40, editor 21 and padding 4+4 give 49.
			this.Height = panelControl.PanelHeight - panelControl.DisplayRectangle.Height +
				control.Height + DockPadding.Top + DockPadding.Bottom;
			if( control != null )
			{
				panelControl.Controls.Add( control );
				control.Dock = DockStyle.Fill;
			}

			DesignerPage state = Enabled ? DesignerPage.Normal : DesignerPage.Disabled;
			if( state != panelControl.State )
			{
				SuspendLayout();
				panelControl.State = state;
				// After a state change the height is recomputed from the panel's height in its new
				// state plus padding, replacing the value set above.
				this.Height = panelControl.PanelHeight + DockPadding.Top + DockPadding.Bottom;
				ResumeLayout( true );
			}
			panelControl.ResumeLayout( true );
			#endregion

			inProgress = false;
		}

		private void checkBoxUseDefault_CheckedChanged( object sender, EventArgs e )
		{
			if( inProgress )
			{
				return;
			}
			// Checked means "use default", so the editor is enabled only when the box is
			// unchecked.
			bool enabled = !( ( ( CheckBox )sender ).Checked );
			object oldValue = Value;
			if( enabled )
			{
				object newValue = null;
				PropertyEditors.IValueEditor pe = this.propertyControl as PropertyEditors.IValueEditor;
				if( pe != null )
				{
					newValue = pe.Value;
					if( newValue == null )
					{
						// When the editor holds nothing, an Item template is cloned and any other
						// template is assigned directly, then shown in the editor.
						newValue = objectTemplate is Item ? ( ( Item )objectTemplate ).Clone() : objectTemplate;
						pe.Value = newValue;
					}
				}
				Value = newValue;
			}
			else
			{
				// Writes null only when something was set, so an empty value is not written again.
				if( oldValue != null )
				{
					Value = null;
				}
			}
			this.propertyControl.Enabled = enabled;
			this.labelDrillDown.Visible = drillDownVisible && enabled;
		}

		private void labelDrillDown_Click( object sender, EventArgs e )
		{
			// Needs both a subscriber and DrillDownVisible; the link's own visibility is not
			// checked here.
			if( drillDown != null && DrillDownVisible )
			{
				drillDown( this );
			}
		}
		#endregion

		#region Events
		public event PropertyPaneHandler DrillDown
		{
			add
			{
				drillDown += value;
			}
			remove
			{
				drillDown -= value;
			}
		}
		#endregion
	}
	#endregion
}
