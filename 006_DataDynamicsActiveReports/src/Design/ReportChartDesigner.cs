/*
 * Design-time support for a chart control inside a report designer. Initialize builds four
 * collection wrappers around the chart, and PreFilterProperties substitutes designer-owned
 * descriptors for the chart's Series, ChartAreas, Legends and Titles, so the property grid and
 * serializer read them from this designer. The Verbs menu routes each command to a handler. Most
 * handlers bracket a ChartControl.ExecuteAction call with component-change notifications so the
 * host records the edit. Some handlers then ask the root ReportDesigner to redraw.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design; 
using System.Windows.Forms.ComponentModel;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design;
using System.Collections;

using DataDynamics.ActiveReports.Chart.InternalC;
using DataDynamics.ActiveReports.Design.Dialogs;
using DataDynamics.ActiveReports.Design.Controls;
using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Designer attached to a ChartControl. It adds chart collection properties and context-menu
	/// verbs on top of the base report control designer.
	/// </summary>
	public class ReportChartDesigner : ReportControlDesigner
	{
		
		/// <summary>
		/// Built on the first read of Verbs and reused afterwards.
		/// </summary>
		DesignerVerbCollection	mobjVerbs = null;
		#region Chart Properties
		/// <summary>
		/// Private and hidden here; PreFilterProperties exposes them through browsable descriptors
		/// that point at this designer type, so the grid reaches these getters instead of the
		/// component's own properties.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		private SeriesCollection Series
		{
			get
			{return mobjSeries;}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		private ChartAreasCollection ChartAreas
		{
			get
			{return mobjChartAreas;}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		private LegendsCollection Legends
		{
			get
			{return mobjLegends;}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		private TitlesCollection Titles
		{
			get
			{return mobjTitles;}
		}
		#endregion
		/// <summary>
		/// Created once in Initialize, each wrapping the same ChartControl; they back the four
		/// shadowed properties.
		/// </summary>
		SeriesCollection		mobjSeries;
		ChartAreasCollection	mobjChartAreas;
		LegendsCollection		mobjLegends;
		TitlesCollection		mobjTitles;
		
		public ReportChartDesigner()
		{
		}

		/// <summary>
		/// Runs when a chart is first created in the designer, after the base defaults are applied.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults ();
			
			IDesignerHost			designerHost = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			IComponentChangeService	changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			// The default chart content is built inside a changing/changed pair with a null
			// member, marking the whole component as modified so undo and code serialization
			// capture it.
			if (this.Component is ChartControl)
			{
				ChartControl chartcontrol = this.Component as ChartControl;
				if (changeService != null)
					changeService.OnComponentChanging(this.Component, null);
				chartcontrol.CreateDefaultChart(designerHost);
				if (changeService != null)
					changeService.OnComponentChanged(this.Component, null, null, null);
			}
		}

		/// <summary>
		/// The collections are created from the component cast to ChartControl before
		/// base.Initialize runs, so they exist by the time the base class touches properties.
		/// </summary>
		public override void Initialize(IComponent component) 
		{
			ChartControl cc = component as ChartControl;
			
			mobjSeries		= new SeriesCollection(cc);
			mobjChartAreas	= new ChartAreasCollection(cc);
			mobjLegends		= new LegendsCollection(cc);
			mobjTitles		= new TitlesCollection(cc);
			base.Initialize (component);
		}

		/// <summary>
		/// For each of the four names, if the component exposes that property, its descriptor is
		/// replaced by one built on this designer type. Because the new descriptors name
		/// ReportChartDesigner as their owner, reads and writes go to the private properties above.
		/// Setting Content visibility makes the serializer write the collection items rather than
		/// the collection reference.
		/// </summary>
		protected override void PreFilterProperties(IDictionary  properties)
		{
			PropertyDescriptor      property;
			Attribute               categoryAttribute = null;
			Attribute               descriptionAttribute = null;

			// The base filter runs first, so the dictionary already holds the component's
			// descriptors that are inspected below.
			base.PreFilterProperties (properties);
			
			if (properties.Contains("Series")) 
			{
				property = (PropertyDescriptor)properties["Series"];

				// Category and Description are copied from the original descriptor so the
				// replacement appears under the same grid group with the same help text.
				foreach(Attribute attr in property.Attributes)
				{
					if (attr is System.ComponentModel.CategoryAttribute)
						categoryAttribute = attr;
					if (attr is System.ComponentModel.DescriptionAttribute)
						descriptionAttribute = attr;
				}
				// Removing before reassigning keeps exactly one entry under the key.
				properties.Remove("Series");
				properties["Series"] = TypeDescriptor.CreateProperty(
					typeof(ReportChartDesigner), 
					"Series", 
					typeof(SeriesCollection), 
					new Attribute[] {
						BrowsableAttribute.Yes, 
						new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
						categoryAttribute, descriptionAttribute });
			}
			if (properties.Contains("ChartAreas")) 
			{
				property = (PropertyDescriptor)properties["ChartAreas"];
				foreach(Attribute attr in property.Attributes)
				{
					if (attr is System.ComponentModel.CategoryAttribute)
						categoryAttribute = attr;
					if (attr is System.ComponentModel.DescriptionAttribute)
						descriptionAttribute = attr;
				}
				properties.Remove("ChartAreas");
				properties["ChartAreas"] = TypeDescriptor.CreateProperty(
					typeof(ReportChartDesigner), 
					"ChartAreas", 
					typeof(ChartAreasCollection), 
					new Attribute[] {
						BrowsableAttribute.Yes,
						new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
						categoryAttribute, descriptionAttribute });
			}
			if (properties.Contains("Legends")) 
			{
				property = (PropertyDescriptor)properties["Legends"];
				foreach(Attribute attr in property.Attributes)
				{
					if (attr is System.ComponentModel.CategoryAttribute)
						categoryAttribute = attr;
					if (attr is System.ComponentModel.DescriptionAttribute)
						descriptionAttribute = attr;
				}
				properties.Remove("Legends");
				properties["Legends"] = TypeDescriptor.CreateProperty(
					typeof(ReportChartDesigner), 
					"Legends", 
					typeof(LegendsCollection), 
					new Attribute[] {
						BrowsableAttribute.Yes,
						new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
						categoryAttribute, descriptionAttribute });
			}
			if (properties.Contains("Titles")) 
			{
				property = (PropertyDescriptor)properties["Titles"];
				foreach(Attribute attr in property.Attributes)
				{
					if (attr is System.ComponentModel.CategoryAttribute)
						categoryAttribute = attr;
					if (attr is System.ComponentModel.DescriptionAttribute)
						descriptionAttribute = attr;
				}
				properties.Remove("Titles");
				properties["Titles"] = TypeDescriptor.CreateProperty(
					typeof(ReportChartDesigner), 
					"Titles", 
					typeof(TitlesCollection), 
					new Attribute[] {
						BrowsableAttribute.Yes,
						new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
						categoryAttribute, descriptionAttribute });
			}
		}
		#region DesignerVerbs
		/// <summary>
		/// Verb order here is the order shown in the context menu: Clear Chart, Load, Save As,
		/// Customize, Wizard, Data Source.
		/// </summary>
		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				if (mobjVerbs == null) 
				{
					mobjVerbs = new DesignerVerbCollection();
					// Each label is looked up in the designer resources by key, with the English
					// text as the fallback when the key is absent.
					DesignerVerb vClearChart = new DesignerVerb(	Resources.DesignerSettings.GetString("CHARTVERBCLEARCHART", "Clear Chart"), 
						new EventHandler (OnVerbClearChart));
					mobjVerbs.Add (vClearChart);

					DesignerVerb vLoadChart = new DesignerVerb(	Resources.DesignerSettings.GetString("CHARTVERBLOAD", "Load..."), 
						new EventHandler (OnVerbLoadChart));
					mobjVerbs.Add (vLoadChart);

					DesignerVerb vSaveChartAs = new DesignerVerb(	Resources.DesignerSettings.GetString("CHARTVERBSAVEAS", "Save As..."), 
						new EventHandler (OnVerbSaveChart));
					mobjVerbs.Add (vSaveChartAs);

					DesignerVerb vCustomizeChart = new DesignerVerb(	Resources.DesignerSettings.GetString("CHARTVERBCUSTOMIZE", "Customize..."), 
						new EventHandler (OnVerbCustomizeChart));
					mobjVerbs.Add (vCustomizeChart);

					DesignerVerb vWizardChart = new DesignerVerb(	Resources.DesignerSettings.GetString("CHARTVERBWIZARD", "Wizard..."), 
						new EventHandler (OnVerbWizardChart));
					mobjVerbs.Add (vWizardChart);
					
					DesignerVerb vDataSource = new DesignerVerb(	Resources.DesignerSettings.GetString("CHARTVERBDATASOURCE", "Data Source..."), 
						new EventHandler (OnVerbDataSource));
					mobjVerbs.Add (vDataSource);

				}
				return mobjVerbs;
			}
		}

		/// <summary>
		/// Loads a chart definition into the control.
		/// </summary>
		private void OnVerbLoadChart (object sender, EventArgs e)
		{
			ChartControl chartcontrol	= Component as ChartControl;
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (chartcontrol != null)
			{
				if (changeService != null)
					changeService.OnComponentChanging(this.Component, null);

				// The load runs between a changing notification with a null member and the changed
				// notifications below, so the host treats the whole component as edited.
				chartcontrol.ExecuteAction(ChartControl.UIAction.Load);
				
				if (changeService != null)
				{
					//here we tell designer host that the AutoRefresh property has changed.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(chartcontrol)["AutoRefresh"];

					changeService.OnComponentChanging(this.Component, pd);			
					changeService.OnComponentChanged(this.Component, pd, null, null);
					changeService.OnComponentChanged(this.Component, null, null, null);
				}

				// The root component's designer is asked to redraw so the loaded chart appears
				// without further user action.
				IDesignerHost	host	= (IDesignerHost)GetService (typeof(IDesignerHost));				
				if (host != null)
				{
					ReportDesigner	designer	= host.GetDesigner (host.RootComponent) as ReportDesigner;
					if (designer != null)
						designer.RefreshDesignerView();	
				}					
			}
		}
		/// <summary>
		/// Asks for confirmation, defaulting to Cancel, and clears the chart only if the user picks
		/// OK.
		/// </summary>
		private void OnVerbClearChart (object sender, EventArgs e)
		{
			ChartControl chartcontrol	= Component as ChartControl;
			IComponentChangeService changeService= (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (chartcontrol != null)
			{
				string strMessage = Resources.DesignerSettings.GetString("CLEARCHARTMESSAGEBOX", "The chart will be reverted back to an empty state.  Do you want to continue ?");
				string strCaption = Resources.DesignerSettings.GetString("CLEARCHARTCAPTION", "Clear Chart");
				DialogResult res = MessageBox.Show(strMessage, strCaption, 
					System.Windows.Forms.MessageBoxButtons.OKCancel, 
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxDefaultButton.Button2);
				if (res != DialogResult.OK)
					return;
				// The dirty handler is attached only while the clear runs, so a SetDirtyFired
				// raised during the action redraws the report view. Removing it with a fresh
				// delegate works because delegates with the same target and method compare equal.
				chartcontrol.SetDirtyFired += new EventHandler(OnChartControlSetDirtyFired);
				if (changeService != null)
					changeService.OnComponentChanging(this.Component, null);
				chartcontrol.ExecuteAction(ChartControl.UIAction.Clear);
				if (changeService != null)
					changeService.OnComponentChanged(this.Component, null, null, null);
				chartcontrol.SetDirtyFired -= new EventHandler(OnChartControlSetDirtyFired);
			}
		}
	
		/// <summary>
		/// Saving writes the chart out and does not change the component, so no change
		/// notifications are raised.
		/// </summary>
		private void OnVerbSaveChart (object sender, EventArgs e)
		{
			ChartControl chartcontrol	= Component as ChartControl;
			if (chartcontrol != null)
				chartcontrol.ExecuteAction(ChartControl.UIAction.SaveAs);
		}
		/// <summary>
		/// Handles SetDirtyFired during Clear and Customize by redrawing the root ReportDesigner
		/// view.
		/// </summary>
		private void OnChartControlSetDirtyFired(object sender, EventArgs e)
		{
			// Resolves the host through the component's site rather than through this designer's
			// GetService.
			IDesignerHost host = (IDesignerHost)this.Component.Site.GetService(typeof(IDesignerHost));
			if (host != null)
			{
				ReportDesigner designer = host.GetDesigner(host.RootComponent) as ReportDesigner;
				if (designer != null)
					designer.RefreshDesignerView ();
			}
		}
		/// <summary>
		/// Same pattern as Clear: the handler is temporarily attached for redraws and change
		/// notifications wrap the customize action.
		/// </summary>
		private void OnVerbCustomizeChart (object sender, EventArgs e)
		{
			ChartControl chartcontrol	= Component as ChartControl;
			IComponentChangeService changeService= GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (chartcontrol != null)
			{
				chartcontrol.SetDirtyFired += new EventHandler(OnChartControlSetDirtyFired);
				if (changeService != null)
					changeService.OnComponentChanging(this.Component, null);
				chartcontrol.ExecuteAction(ChartControl.UIAction.Customize);
				if (changeService != null)
					changeService.OnComponentChanged(this.Component, null, null, null);
				chartcontrol.SetDirtyFired -= new EventHandler(OnChartControlSetDirtyFired);
			}
		}

		/// <summary>
		/// Runs the chart wizard, passing the designer host to the action, and records the result
		/// as a whole-component change.
		/// </summary>
		private void OnVerbWizardChart (object sender, EventArgs e)
		{
			IDesignerHost designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			IComponentChangeService changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			ChartControl chartcontrol	= this.Component as ChartControl;
			if (chartcontrol != null)
			{
				if (changeService != null)
					changeService.OnComponentChanging(this.Component, null);
				chartcontrol.ExecuteAction(ChartControl.UIAction.Wizard,designerHost);
				
				if (changeService != null)
					changeService.OnComponentChanged(this.Component, null, null, null);
			}
		}
		
		/// <summary>
		/// Edits the chart's DataSource through a modal dialog. The dialog starts with the current
		/// value.
		/// </summary>
		private void OnVerbDataSource(object sender,EventArgs e)
		{
			ChartControl chartcontrol	= this.Component as ChartControl;
			if ( chartcontrol == null )
				return;

			// Without an IUIService the dialog cannot be shown as a host-owned modal, so the verb
			// does nothing.
			IUIService uiService = (IUIService)this.Component.Site.GetService(typeof(IUIService));
			if (uiService == null)
				return;
			
			DatasourceDialog dlg = new DatasourceDialog();
			dlg.Text = Resources.DesignerSettings.GetString("CHARTDATASOURCETITLE", "Chart Data Source");
			dlg.Datasource = chartcontrol.DataSource;
			if (uiService.ShowDialog(dlg) == DialogResult.OK)
			{
				// The new value is set through the property descriptor rather than directly on the
				// control, so the designer's change notifications and undo apply. If the component
				// has no DataSource property, nothing is written.
				PropertyDescriptor pdDataSource = TypeDescriptor.GetProperties(this.Component)["DataSource"];
				if (pdDataSource != null)
					pdDataSource.SetValue(this.Component,dlg.Datasource);
			}
			
		}
		#endregion



	}
}
