/*
 * Builds a scrolling pane of editors for one selected chart object and keeps its title in step.
 * Assigning SelectedObject calls RefreshPane, which may swap the selection for a parent item or
 * the chart control, clears the inner panel and adds one CustomPropertyPane per property whose
 * type maps to a supported editor type; RefreshTitle then writes the caption. For a Series, the
 * property list comes from its chart type config, not from reflection. Static tables built in the
 * static constructor supply default templates per supported type and cache subclass-to-base
 * lookups. Drill-down panes assign their value back to SelectedObject, rebuilding the pane around
 * that sub-object.
 */
namespace DataDynamics.ActiveReports.Chart.Designer
{
	#region Using

	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Reflection;
	
	using DataDynamics.ActiveReports.Chart.Designer;
	using DataDynamics.ActiveReports.Chart.Graphics;
	using DataDynamics.ActiveReports.Chart.Globalization;

	#endregion

	internal class ObjectPropertiesPane : System.Windows.Forms.UserControl
	{
		#region Contols

		private YaPanel panelPropertiesBox;
		private System.Windows.Forms.Panel panelProperties;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Data

		/// <summary>
		/// Holds the object after any redirection in RefreshPane, which can differ from the value
		/// last assigned.
		/// </summary>
		private object selectedObject = null;
		private bool showTitle = true;
		private SharpGraph graphControl = null;	

		/// <summary>
		/// Template value for each supported type; BuildDefaultValue hands out clones of these.
		/// </summary>
		private static Hashtable _defProperties;
		/// <summary>
		/// Maps a property type to the supported type it matched; starts with each supported type
		/// mapped to itself and gains entries as subclasses are looked up.
		/// </summary>
		private static Hashtable _supportedTypes;

		#endregion

		#region ctor

		public ObjectPropertiesPane()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ObjectPropertiesPane));
			this.panelPropertiesBox = new YaPanel();
			this.panelProperties = new System.Windows.Forms.Panel();
			this.panelPropertiesBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelPropertiesBox
			// 
			this.panelPropertiesBox.AccessibleDescription = resources.GetString("panelPropertiesBox.AccessibleDescription");
			this.panelPropertiesBox.AccessibleName = resources.GetString("panelPropertiesBox.AccessibleName");
			this.panelPropertiesBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPropertiesBox.Anchor")));
			this.panelPropertiesBox.AutoScroll = ((bool)(resources.GetObject("panelPropertiesBox.AutoScroll")));
			this.panelPropertiesBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPropertiesBox.AutoScrollMargin")));
			this.panelPropertiesBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPropertiesBox.AutoScrollMinSize")));
			this.panelPropertiesBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPropertiesBox.BackgroundImage")));
			this.panelPropertiesBox.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(45)), ((System.Byte)(150)));
			this.panelPropertiesBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPropertiesBox.BorderWidth = 1;
			this.panelPropertiesBox.Controls.Add(this.panelProperties);
			this.panelPropertiesBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPropertiesBox.Dock")));
			this.panelPropertiesBox.Enabled = ((bool)(resources.GetObject("panelPropertiesBox.Enabled")));
			this.panelPropertiesBox.TitleEndColor = System.Drawing.Color.FromArgb(((System.Byte)(3)), ((System.Byte)(56)), ((System.Byte)(147)));
			this.panelPropertiesBox.Expandable = false;
			this.panelPropertiesBox.Font = ((System.Drawing.Font)(resources.GetObject("panelPropertiesBox.Font")));
			this.panelPropertiesBox.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panelPropertiesBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPropertiesBox.ImeMode")));
			this.panelPropertiesBox.Location = ((System.Drawing.Point)(resources.GetObject("panelPropertiesBox.Location")));
			this.panelPropertiesBox.Name = "panelPropertiesBox";
			this.panelPropertiesBox.State = default(DesignerPage);
			this.panelPropertiesBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPropertiesBox.RightToLeft")));
			this.panelPropertiesBox.Size = ((System.Drawing.Size)(resources.GetObject("panelPropertiesBox.Size")));
			this.panelPropertiesBox.TitleStartColor = System.Drawing.Color.FromArgb(((System.Byte)(89)), ((System.Byte)(135)), ((System.Byte)(214)));
			this.panelPropertiesBox.TabIndex = ((int)(resources.GetObject("panelPropertiesBox.TabIndex")));
			this.panelPropertiesBox.TabStop = false;
			this.panelPropertiesBox.Text = resources.GetString("panelPropertiesBox.Text");
			this.panelPropertiesBox.TitleTextColor = System.Drawing.Color.White;
			this.panelPropertiesBox.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.panelPropertiesBox.Visible = ((bool)(resources.GetObject("panelPropertiesBox.Visible")));
			// 
			// panelProperties
			// 
			this.panelProperties.AccessibleDescription = resources.GetString("panelProperties.AccessibleDescription");
			this.panelProperties.AccessibleName = resources.GetString("panelProperties.AccessibleName");
			this.panelProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelProperties.Anchor")));
			this.panelProperties.AutoScroll = ((bool)(resources.GetObject("panelProperties.AutoScroll")));
			this.panelProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelProperties.AutoScrollMargin")));
			this.panelProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelProperties.AutoScrollMinSize")));
			this.panelProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelProperties.BackgroundImage")));
			this.panelProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelProperties.Dock")));
			this.panelProperties.DockPadding.All = 4;
			this.panelProperties.Enabled = ((bool)(resources.GetObject("panelProperties.Enabled")));
			this.panelProperties.Font = ((System.Drawing.Font)(resources.GetObject("panelProperties.Font")));
			this.panelProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelProperties.ImeMode")));
			this.panelProperties.Location = ((System.Drawing.Point)(resources.GetObject("panelProperties.Location")));
			this.panelProperties.Name = "panelProperties";
			this.panelProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelProperties.RightToLeft")));
			this.panelProperties.Size = ((System.Drawing.Size)(resources.GetObject("panelProperties.Size")));
			this.panelProperties.TabIndex = ((int)(resources.GetObject("panelProperties.TabIndex")));
			this.panelProperties.Text = resources.GetString("panelProperties.Text");
			this.panelProperties.Visible = ((bool)(resources.GetObject("panelProperties.Visible")));
			// 
			// ObjectPropertiesPane
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.panelPropertiesBox);
			this.DockPadding.Bottom = 1;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ObjectPropertiesPane";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.panelPropertiesBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		// ShowTitle - sets/gets value indicating the property pane title should be displayed
		[DefaultValue(true)]
		public bool ShowTitle
		{
			get { return this.showTitle; }
			set
			{
				// Only a real change re-titles, using the current selection.
				if (this.showTitle != value)
				{
					this.showTitle = value; 
					RefreshTitle(this.selectedObject);
				}
			}
		}

		// SelectedObject - Sets/gets the object to browse
		// Used to set the object displayed by the object data browser.
		
		public object SelectedObject
		{
			get { return this.selectedObject; }
			set
			{
				try
				{
					RefreshPane(value);
					// Uses the field rather than value, so the caption names the redirected
					// object.
					RefreshTitle(this.selectedObject);
				}
				catch (Exception e)
				{
					// RefreshPane may already have stored the new selection and added some panes
					// before failing; only the caption reports the error.
					RefreshTitle(e);
				}
			}
		}

		#endregion

		#region Methods

		// Sets the chart control used in place of top-level items
		public void SetGraphControl(SharpGraph graphControl)
		{
			this.graphControl = graphControl;
		}
		
		private void RefreshTitle(object obj)
		{
			string strText=String.Empty;
			if (this.showTitle)
			{
				// With the title hidden, the caption is cleared to an empty string.
				if (obj==null)
					strText = ResourceLoader.GetString("Control_PropertiesPane_DefTitle");
				else if (obj is Exception)
					strText = ResourceLoader.GetFormattedString("Control_PropertiesPane_ErrText", new object[] { ((Exception)(obj)).Message });
				else
				{
					string format = "{0}: {1}";
					// These types get just their display name; any other object gets "Name:
					// ToString()".
					if(obj is Backdrop || obj is Line || obj is PlaneItem ||
						obj is SharpGraph || obj is Marker || obj is LabelInfo)
						format = "{0}";

					strText = string.Format(format,EditorHelpers.GetPropertyDisplayName(obj.GetType().Name),obj.ToString());
				}
			}

			this.panelPropertiesBox.Text = strText;
		}

		private enum PaneMode : int {Require = 0, NoRequire = 1 }
		private void RefreshPane(object selectedObject)
		{	
			this.SuspendLayout();
			this.panelProperties.SuspendLayout();
			this.panelPropertiesBox.SuspendLayout();
			try
			{

			// An Item whose type maps to a supported, non-drill-down type (Backdrop, Line, Border,
			// FontInfo) is not shown itself; its first parent is shown instead, or the chart
			// control when there is exactly one parent and a chart control has been set.
			if(selectedObject != null && selectedObject is Item && IsExtendedProperty(selectedObject.GetType()))
			{
				ArrayList parents = ((Item)(selectedObject)).InternalGetParents();
				if(parents.Count==1 && graphControl!=null)
					selectedObject = graphControl;
				else
					selectedObject = parents[0];  
			}

			this.selectedObject = selectedObject;

			// Emply panel
			int i = this.panelProperties.Controls.Count;
			// Removing from the end keeps the remaining indices valid.
			while(--i >= 0)
				this.panelProperties.Controls.RemoveAt(i);

			if(selectedObject is Series)
			{
				#region Draw series p[roperty panel

				Series series = selectedObject as Series;
				ChartTypeConfig config = series.ChartConfig;
				// A null config yields no panes.
				for(int j=0; config != null && j < config.PropertiesTypes.Length; j++)						
				{
					KeyValuePair kvp = config.PropertiesTypes[j];
					PropertyDescriptor descriptor = series.Properties.PropertyDescriptions.Find(kvp.Key,false);
					// A key with no descriptor gives a null type; BuildEditor then returns null
					// and the key is skipped.
					Type type = descriptor != null ? descriptor.PropertyType : null;
					Control editor = BuildEditor(type);
					if(editor != null)
					{
						CustomPropertyPane pane = new CustomPropertyPane();
						pane.Dock = DockStyle.Top;
						if(IsDrillDownByDefault(type))
						{
							pane.DrillDownVisible = true;
							pane.DrillDown += new PropertyPaneHandler(OnDrillDown);
						}
						pane.BindCustomProperty(BuildDefaultValue(type),editor,series.Properties,kvp);
						this.panelProperties.Controls.Add(pane);
						// With DockStyle.Top, moving each new pane to the front of the z-order
						// makes the panes stack top to bottom in the order they were added.
						pane.BringToFront();
					}
				}

				#endregion
			}
			else if(selectedObject != null)
				{
				#region Draw common property panel

				// Every public property is tried; only those whose type maps to a supported type
				// get a pane.
				PropertyInfo[] properties = selectedObject.GetType().GetProperties();

				for(int j=0, len = properties.Length; j < len; j++)
					{
					// A failure on one property is swallowed so the remaining properties still get
					// panes.
					try
					{
						PropertyInfo property = properties[j];								

						Control editor = BuildEditor(property.PropertyType);
						if(editor != null)
						{
							CustomPropertyPane pane = new CustomPropertyPane();
							pane.Dock = DockStyle.Top;
							if(IsDrillDownByDefault(property.PropertyType))
							{
								pane.DrillDownVisible = true;
								pane.DrillDown += new PropertyPaneHandler(OnDrillDown);
							}
							pane.BindProperty(BuildDefaultValue(property.PropertyType),editor,selectedObject,property);
								
							this.panelProperties.Controls.Add(pane);
							pane.BringToFront();
						}
					}
					catch{}
				}

				#endregion
			}

			}
			finally
			{
			// Refresh panel
			this.panelProperties.Visible = false;
			// The panel is hidden while its docked panes are laid out and shown again afterwards.
			this.panelProperties.ResumeLayout(true);
			this.panelProperties.Visible = true;
			this.panelPropertiesBox.ResumeLayout(false);
			this.ResumeLayout(false);
			}

			// set visible area
			if(this.panelProperties.Controls.Count > 0)
				this.panelProperties.ScrollControlIntoView(this.panelProperties.Controls[this.panelProperties.Controls.Count-1]);
		}

		private void OnDrillDown(CustomPropertyPane sender)
		{
			// A null value leaves the selection unchanged; otherwise the whole pane is rebuilt for
			// the sub-object.
			object selectedObject = sender.Value;
			if(selectedObject != null)
				this.SelectedObject = selectedObject;
		}

		private Control BuildEditor(Type propertyType)
		{
			// Subclasses of a supported type get the editor of that base type.
			propertyType = GetSupportedType(propertyType);

			if (typeof(Backdrop) == propertyType)
				return new ToolBarFillStyle(true);
			if (typeof(DataDynamics.ActiveReports.Chart.Graphics.Line) == propertyType)
				return new ToolBarLineStyle(true);
			if (typeof(Border) == propertyType)
				return new ToolBarBorderStyle(true);
			if (typeof(FontInfo) == propertyType)
				return new ToolBarFont(true);
			if (typeof(Marker) == propertyType)
				return new PropertyEditors.MarkerEditor();
			if (typeof(LabelInfo) == propertyType)
				return new ToolBarLabelInfo();
			
			// Null tells callers the property has no editor, so no pane is built for it.
			return null;
		}

		#endregion

		#region Supported types

		static ObjectPropertiesPane()
		{
			_defProperties = new Hashtable();
			_supportedTypes = new Hashtable();

			// The Marker template differs from a plain Marker: size 10, triangle style, label on
			// top with a two-decimal value format.
			Marker m = new Marker();
			m.Size = 10;
			m.Label.Alignment = Alignment.Top;
			m.Style = MarkerStyle.Triangle;
			m.Label.Format = "{Value:#.00}";
			_defProperties[m.GetType()] = m;
			_defProperties[typeof(Backdrop)] = new Backdrop();
			_defProperties[typeof(DataDynamics.ActiveReports.Chart.Graphics.Line)] = new DataDynamics.ActiveReports.Chart.Graphics.Line();
			_defProperties[typeof(Border)] = new Border();
			_defProperties[typeof(FontInfo)] = new FontInfo();
			_defProperties[typeof(LabelInfo)] = new LabelInfo();

			Type[] types = {typeof(Marker),typeof(Backdrop),typeof(DataDynamics.ActiveReports.Chart.Graphics.Line),typeof(Border),typeof(FontInfo),typeof(LabelInfo)};
			foreach(Type key in types)
				_supportedTypes[key] = key;
		}

		private static Type GetSupportedType(Type propertyType)
		{
			if(propertyType == null)
				return null;

			// Exact or previously cached types are resolved without scanning.
			if(_supportedTypes.ContainsKey(propertyType))
				return (Type)_supportedTypes[propertyType];

			Type foundType = null;

			// The first supported base found is cached at 467, so later lookups of the same
			// subclass take the fast path; unmatched types are not cached and are scanned again
			// each time.
			foreach(Type type in _supportedTypes.Keys)
				if(type.IsAssignableFrom(propertyType))
					{
					foundType = type;
					break;
				}

			if(foundType != null)
				_supportedTypes[propertyType] = foundType;

			return foundType;
		}

		private static object BuildDefaultValue(Type propertyType)
		{
			propertyType = GetSupportedType(propertyType);
			object obj = propertyType != null ? _defProperties[propertyType] : null;
			// Cloneable templates are copied so edits in one pane cannot change the shared
			// default; non-cloneable ones are returned as they are.
			return obj is ICloneable ? ((ICloneable)(obj)).Clone() : obj;
		}

		private static bool IsDrillDownByDefault(Type type)
		{
			return (typeof(Marker).IsAssignableFrom(type) || typeof(LabelInfo).IsAssignableFrom(type));
		}

		private static bool IsExtendedProperty(Type type)
		{
			type = GetSupportedType(type);
			// Supported types that are not Marker or LabelInfo (or their subclasses) count as
			// extended; null or unsupported types do not.
			return type != null && !IsDrillDownByDefault(type);
		}

		#endregion	
	}
}
