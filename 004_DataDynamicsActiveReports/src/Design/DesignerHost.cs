/*
 * Hosts report components at design time. The constructor fills a private ServiceContainer with
 * the host itself, two change notifiers, a property filter, a placeholder code type and an event
 * binding service. GetService answers from that container and lazily supplies ambient properties.
 * GetDesigner picks a designer class by component type, initializes it and caches it per
 * component. The nested FilterService rewrites property lists so measurement, location, size and
 * format properties use custom descriptors. Transactions and loading are always reported as
 * inactive, and component creation returns null.
 */
namespace DataDynamics.ActiveReports.Design 
{
	using System;
	using System.CodeDom;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Runtime.InteropServices;
	using DataDynamics.ActiveReports.Design.InternalC;
	using DataDynamics.ActiveReports.Design.Internal;

	[ComVisible(false)]
	internal class DesignerHost : IDesignerHost, IServiceContainer, IServiceProvider
	{
		IComponent component;
		IContainer container = null;
		/// <summary>
		/// Kept as the concrete type so owners can call its Raise helpers, which
		/// IComponentChangeService does not declare.
		/// </summary>
		public ComponentChangeService componentChangeService = null;
		internal FilterService filterService = null;
		internal EventBindingService eventBindingService=null;
		public bool hideDataSourceVerb = false;
		System.Windows.Forms.AmbientProperties ambientProperties = null;
		/// <summary>
		/// Registered under IARComponentChangeService. It is a separate object from
		/// componentChangeService, so subscribers to one never see notifications raised on the
		/// other.
		/// </summary>
		internal ARComponentChangeNotifier arComponentChangeService = null;

		/// <summary>
		/// ctor
		/// </summary>
		public DesignerHost(IComponent component,IContainer container)
		{
			this.component = component;
			this.container = container;
			// ServiceContainer is set by a field initializer, so it already exists when the
			// constructor body runs. ServiceContainer.AddService throws if a service type is
			// registered twice, so each type here is added only once.
			ServiceContainer.AddService(typeof(IDesignerHost),this);

			this.componentChangeService = new ComponentChangeService();

			this.arComponentChangeService = new ARComponentChangeNotifier();
			ServiceContainer.AddService(typeof(IComponentChangeService),this.componentChangeService);
			ServiceContainer.AddService(typeof(IARComponentChangeService),this.arComponentChangeService);

			// The as cast gives null when the container is not a ReportDesignSite. FilterService
			// keeps this reference and reads loadAssemblyFromName and DesignWindow from it while
			// filtering.
			ReportDesignSite designSite=this.HostContainer as ReportDesignSite;
			this.filterService = new FilterService(designSite);

			ServiceContainer.AddService(typeof(ITypeDescriptorFilterService),this.filterService);

			// Registered under CodeTypeDeclaration, so any request for that service receives an
			// empty declaration.
			CodeTypeDeclaration typeDeclaration = new PlaceholderTypeDeclaration();
			ServiceContainer.AddService(typeof(CodeTypeDeclaration),typeDeclaration);

			eventBindingService = new EventBindingService(this);
			ServiceContainer.AddService(typeof (IEventBindingService),eventBindingService);

		}
		
		public IContainer HostContainer
		{
			get
			{
				return this.container;
			}
		}
	
		/// <summary>
		/// Container lookups win. Only when the container has nothing for AmbientProperties does
		/// the host create one, with a white background and black foreground, and store it so every
		/// later request gets the same object. Any other unregistered type yields null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType) 
		{
			object service = ServiceContainer.GetService(serviceType);
			if (service == null)
			{
				if (serviceType == typeof(System.Windows.Forms.AmbientProperties))
				{
					if (this.ambientProperties == null)
					{
						this.ambientProperties = new System.Windows.Forms.AmbientProperties();
						this.ambientProperties.BackColor = Color.White;
						this.ambientProperties.ForeColor = Color.Black;
					}
					return this.ambientProperties;
				}
			}
			return service;
		}

		
	
		/// <summary>
		/// Implementation of IDesignerHost
		/// </summary>
		IContainer IDesignerHost.Container
		{
			get
			{
				return this.container;
			}
		}

		/// <summary>
		/// InTransaction and Loading are always false, TransactionDescription is empty, and
		/// CreateTransaction returns null, so callers get no transaction object from this host.
		/// </summary>
		bool IDesignerHost.InTransaction
		{
			get
			{
				return false;
			}
		}

		bool IDesignerHost.Loading
		{
			get
			{
				return false;
			}
		}

		IComponent IDesignerHost.RootComponent
		{
			get
			{
				return this.component;
			}
		}

		/// <summary>
		/// Returns the runtime type's full name via Type.ToString, or an empty string when there is
		/// no root component.
		/// </summary>
		string IDesignerHost.RootComponentClassName
		{
			get
			{
				if(this.component==null)
					return "";
				return this.component.GetType().ToString();
			}
		}

		string IDesignerHost.TransactionDescription
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Each host event keeps a private delegate behind accessors that lock on this instance.
		/// </summary>
		EventHandler activeEvent;
		public event EventHandler Activated
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 
				activeEvent += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 
				activeEvent -= value;}
		}

		EventHandler deactiveEvent;
		public event EventHandler Deactivated
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { 
				deactiveEvent += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { 
				deactiveEvent -= value;}
		}

		EventHandler loadEvent;
		public event EventHandler LoadComplete
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { loadEvent += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { loadEvent -= value;}
		}

		DesignerTransactionCloseEventHandler transactionCloseEvent;
		public event DesignerTransactionCloseEventHandler TransactionClosed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { transactionCloseEvent+= value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { transactionCloseEvent-= value;}
		}

		DesignerTransactionCloseEventHandler transactionClosingEvent;
		public event DesignerTransactionCloseEventHandler TransactionClosing
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { transactionClosingEvent+= value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { transactionClosingEvent-= value;}
		}

		EventHandler transactionOpenedEvent;
		public event EventHandler TransactionOpened
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { transactionOpenedEvent += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { transactionOpenedEvent -= value;}
		}

		EventHandler transactionOpeningEvent;
		public event EventHandler TransactionOpening
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { transactionOpeningEvent += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { transactionOpeningEvent -= value;}
		}

		void IDesignerHost.Activate()
		{
		}

		/// <summary>
		/// Both overloads return null without using the type or the name.
		/// </summary>
		IComponent IDesignerHost.CreateComponent(Type componentClass)
		{
			return null;
		}

		IComponent IDesignerHost.CreateComponent(Type componentClass,string name)
		{
			return null;
		}

		DesignerTransaction IDesignerHost.CreateTransaction()
		{
			return null;
		}

		DesignerTransaction IDesignerHost.CreateTransaction(string description)
		{
			return null;
		}

		void IDesignerHost.DestroyComponent(IComponent component)
		{
		}

		/// <summary>
		/// Designer cache keyed by component. GetDesigner fills it so each component gets a single
		/// designer instance, and nothing in this class removes entries.
		/// </summary>
		private Hashtable designers = new Hashtable();
		private DictionaryService dictionaryService = null;

		/// <summary>
		/// Branch order decides the designer: Section and its subclasses first, then ActiveReport,
		/// then exactly RichTextBox (subclasses fall through), then CustomControl, then ARControl.
		/// A CustomControl therefore gets a CustomControlDesigner even if it is also an ARControl.
		/// Other components get null and nothing is cached. A null component fails at the GetType
		/// call.
		/// </summary>
		IDesigner IDesignerHost.GetDesigner(IComponent component)
		{
			// This function becomes very important,
			// because you can control which designer is being used
			// for each component.

			if(component is ActiveReports.Section || component.GetType().IsSubclassOf(typeof(DataDynamics.ActiveReports.Section)))
			{
				// A cached designer is returned without being reinitialized. A new one is added
				// only after Initialize succeeds, so an Initialize that throws leaves nothing
				// cached, and the next call tries again.
				if (this.designers.Contains(component))
				{
					return (IDesigner)this.designers[component];
				}
				SectionDesigner sectionDesigner = new SectionDesigner();
				sectionDesigner.Initialize(component);
				designers.Add(component, sectionDesigner);
				return sectionDesigner;
			}
			else if (component is ActiveReports.ActiveReport)
			{
				if (this.designers.Contains(component))
				{
					return (IDesigner)this.designers[component];
				}
				ReportDesigner reportDesigner = new ReportDesigner();
				// DesignHost is assigned before Initialize, so the report designer already holds
				// the host while it initializes.
				reportDesigner.DesignHost = this;
				reportDesigner.Initialize(component);
				designers.Add(component, reportDesigner);
				return reportDesigner;
			}
			else if (component.GetType()==typeof(DataDynamics.ActiveReports.RichTextBox))
			{
				if (this.designers.Contains(component))
				{
					return (IDesigner)this.designers[component];
				}
				RichTextBoxDesigner richTextBoxDesigner=new RichTextBoxDesigner();
				richTextBoxDesigner.Initialize(component);
				designers.Add(component,richTextBoxDesigner);
				return richTextBoxDesigner;
			}
			else if (component is ActiveReports.CustomControl)
			{
				if (this.designers.Contains(component))
				{
					return (IDesigner)this.designers[component];
				}
				CustomControlDesigner customControlDesigner = new CustomControlDesigner();
				customControlDesigner.Initialize(component);
				designers.Add(component, customControlDesigner);
				return customControlDesigner;
			}
			else if (component is ActiveReports.ARControl)
			{
				if (this.designers.Contains(component))
				{
					return (IDesigner)this.designers[component];
				}
				ReportControlDesigner controlDesigner = new ReportControlDesigner();
				controlDesigner.Initialize(component);
				designers.Add(component, controlDesigner);
				return controlDesigner;
			}
			return null;
		}

		/// <summary>
		/// Resolves through Type.GetType, which returns null for a name it cannot find instead of
		/// throwing.
		/// </summary>
		Type IDesignerHost.GetType(string typeName)
		{
			return Type.GetType(typeName);
		}

		#region Implementation of IServiceContainer
		/// <summary>
		/// Each IServiceContainer member forwards to the private container, so services added or
		/// removed here are the same ones GetService reads.
		/// </summary>
		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			this.ServiceContainer.AddService(serviceType,callback);
		}

		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			this.ServiceContainer.AddService(serviceType,callback,promote);
		}

		void IServiceContainer.AddService(Type serviceType, object serviceInstance)
		{
			this.ServiceContainer.AddService(serviceType,serviceInstance);
		}

		void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote)
		{
			this.ServiceContainer.AddService(serviceType,serviceInstance,promote);
		}

		void IServiceContainer.RemoveService(Type serviceType)
		{
			this.ServiceContainer.RemoveService(serviceType);
		}

		void IServiceContainer.RemoveService(Type serviceType, bool promote)
		{
			this.ServiceContainer.RemoveService(serviceType,promote);
		}

		#endregion Implementation of IServiceContainer

		/// <summary>
		/// Created without a parent, so a promote flag has no outer container to push to and the
		/// service stays here.
		/// </summary>
		private ServiceContainer ServiceContainer=new ServiceContainer();

		/// <summary>
		/// Registered as ITypeDescriptorFilterService. TypeDescriptor passes it each component's
		/// property, event and attribute dictionaries, and it rewrites those of report controls,
		/// sections and reports in place.
		/// </summary>
		internal class FilterService : ITypeDescriptorFilterService
		{
			readonly ReportDesignSite designSite;
			/// <summary>
			/// Attributes of the ModifierValue type, copied once here and passed to every
			/// ModifiersPropertyDescriptor the filter adds.
			/// </summary>
			readonly Attribute[] modifierAttributes;

			public FilterService(ReportDesignSite adapter)
			{
				this.designSite=adapter;
				AttributeCollection col=TypeDescriptor.GetAttributes(typeof(ModifierValue));
				this.modifierAttributes=new Attribute[col.Count];
				col.CopyTo(this.modifierAttributes,0);
			}
			/// <summary>
			/// Returning true lets TypeDescriptor cache the filtered result. Components that are
			/// not controls, sections or reports are returned untouched, and so are empty
			/// dictionaries.
			/// </summary>
			bool ITypeDescriptorFilterService.FilterProperties(IComponent component,IDictionary properties)
			{
				bool cacheResults=true;

				bool isControl=component is DataDynamics.ActiveReports.ARControl;
				bool isSection=component is ActiveReports.Section;
				bool isReport=component is ActiveReports.ActiveReport;
				if(!(isControl || isSection || isReport))
					return cacheResults;
	
				if(properties.Count==0)			
					return cacheResults;
			
				// The loop removes and re-adds keys, so it walks a snapshot array; enumerating the
				// Hashtable itself while changing it would throw. Descriptors added during the
				// loop are never visited.
				object[] entries=new object[properties.Count];
				properties.CopyTo(entries,0);
				for(int i=0;i < entries.Length;i++)
				{
					PropertyDescriptor pdescr=(PropertyDescriptor)((DictionaryEntry)entries[i]).Value;
					// Read-only descriptors are dropped, but the branches below still run for this
					// entry and may add a replacement under the same name.
					if(pdescr.IsReadOnly)		
						properties.Remove(pdescr.Name);

					if(isSection )
					{
						// The original descriptor is replaced by a MeasurementPropertyDescriptor
						// built from it and the section's current height, with an empty attribute
						// array.
						if(pdescr.Name=="Height")
						{
							properties.Remove("Height");
							float height=((Section)component).Height;
							Attribute[] attrs=new Attribute[0]; 
							properties.Add("Height",new MeasurementPropertyDescriptor(pdescr,component,height,"Height",attrs,this.designSite.loadAssemblyFromName));
						}
						if(pdescr.Name=="ColumnSpacing")
						{
							properties.Remove("ColumnSpacing");
							// The cast to Detail means any section exposing a ColumnSpacing
							// property must be a Detail, or InvalidCastException is thrown.
							float columnSpacing=((DataDynamics.ActiveReports.Detail)component).ColumnSpacing;
							Attribute[] attrs=new Attribute[0]; 
							properties.Add("ColumnSpacing",new MeasurementPropertyDescriptor(pdescr,component,columnSpacing,"ColumnSpacing",attrs,this.designSite.loadAssemblyFromName));
						}
					}
					else if(isReport)
					{
						// The same replacement is applied to the report's PrintWidth.
						if(pdescr.Name=="PrintWidth")
						{
							properties.Remove("PrintWidth");
							float printWidth=((ActiveReport)component).PrintWidth;
							Attribute[] attrs=new Attribute[0]; 
							properties.Add("PrintWidth",new MeasurementPropertyDescriptor(pdescr,component,printWidth,"PrintWidth",attrs,this.designSite.loadAssemblyFromName));
						}
					}
					else if(isControl)
					{
						switch (pdescr.Name)
						{
							case "Location":
							{
								// Category attributes are read by reflection from
								// ARControl.Location and given to the replacement descriptor. The
								// control's current X and Y become a ControlLocation value.
								Type aType1=typeof(ARControl);
								Type attributeType2=typeof(CategoryAttribute);
								System.Reflection.PropertyInfo pinfo3=aType1.GetProperty("Location");	
								Attribute[] fcTags=(Attribute[])pinfo3.GetCustomAttributes(attributeType2,false);
								properties.Remove("Location");
								PointF location = ((ARControl)component).Location;
								ControlLocation controlLocation=new ControlLocation(location.X,location.Y,this.designSite.loadAssemblyFromName);
								properties.Add("Location",new ControlLocationPropertyDescriptor(pdescr,component,controlLocation,"Location",fcTags,this.designSite.loadAssemblyFromName));
								break;
							}
							case "Size":
							{
								// Works like Location, but the ControlSize carries width and
								// height, and the category comes from ARControl.Size.
								properties.Remove("Size");
								SizeF sz=((ARControl)component).Size;
								ControlSize size=new ControlSize(sz.Width,sz.Height,this.designSite.loadAssemblyFromName);
								Type controlType = typeof(ARControl);
								Type attributeType = typeof(CategoryAttribute);
								System.Reflection.PropertyInfo pinfo = controlType.GetProperty("Size");	
								Attribute[] tags=(Attribute[])pinfo.GetCustomAttributes(attributeType,false);
								properties.Add("Size",new ControlSizePropertyDescriptor(pdescr,component,size,"Size",tags,this.designSite.loadAssemblyFromName));
								break;
							}
						}
					}
					// A second chain, keyed on concrete type, where the first match wins. It runs
					// after the replacements above, so for a PageBreak any Size descriptor added
					// by the ARControl branch is removed again.
					if(component is ActiveReports.PageBreak)
					{
						if(pdescr.Name=="Size" || pdescr.Name=="DataField")
							properties.Remove(pdescr.Name);
					}
					else if (component is ActiveReports.Shape)
					{
						if(pdescr.Name=="DataField")
							properties.Remove(pdescr.Name);
					}
					else if (component is ActiveReports.CustomControl)
					{
						if(pdescr.Name=="DataField")
							properties.Remove(pdescr.Name);
					}
					else if (component is ActiveReports.Line)
					{
						// Line endpoints X1, Y1, X2 and Y2 each become a
						// MeasurementPropertyDescriptor holding the current coordinate, and
						// DataField is dropped.
						switch (pdescr.Name)
						{
							case "DataField":
							{
								properties.Remove(pdescr.Name);
								break;
							}
							case "X1":
							{
								properties.Remove("X1");
								float x1=((ActiveReports.Line)component).X1;
								Attribute[] attrs=new Attribute[0]; 
								properties.Add("X1",new MeasurementPropertyDescriptor(pdescr,component,x1,"X1",attrs,this.designSite.loadAssemblyFromName));
								break;
							}
							case "Y1":
							{
								properties.Remove("Y1");
								float y1=((ActiveReports.Line)component).Y1;
								Attribute[] attrs=new Attribute[0]; 
								properties.Add("Y1",new MeasurementPropertyDescriptor(pdescr,component,y1,"Y1",attrs,this.designSite.loadAssemblyFromName));
								break;
							}
							case "X2":
							{
								properties.Remove("X2");
								float x2=((ActiveReports.Line)component).X2;
								Attribute[] attrs=new Attribute[0]; 
								properties.Add("X2",new MeasurementPropertyDescriptor(pdescr,component,x2,"X2",attrs,this.designSite.loadAssemblyFromName));
								break;
							}
							case "Y2":
							{
								properties.Remove("Y2");
								float y2=((ActiveReports.Line)component).Y2;
								Attribute[] attrs=new Attribute[0]; 
								properties.Add("Y2",new MeasurementPropertyDescriptor(pdescr,component,y2,"Y2",attrs,this.designSite.loadAssemblyFromName));
								break;
							}
						}
					}
					else if (component is ActiveReports.RichTextBox)					
					{
						switch (pdescr.Name)		
						{
							case "ForeColor":
							{
								// Filtering a RichTextBox's ForeColor has a side effect: any RTF
								// edit in progress in the design window is ended, while the
								// property itself is left unchanged.
								if (designSite.DesignWindow.IsRtfEditorActive()==true)
								{
									designSite.DesignWindow.EndRtfEdit();
								}
								break;
							}
						}
					}
					else if (component is ActiveReports.TextBox)
					{
						switch (pdescr.Name)
						{
							case "OutputFormat":
							{
								// OutputFormat is replaced by an OutputFormatPropertyDescriptor
								// that keeps the Category attributes of TextBox.OutputFormat.
								properties.Remove("OutputFormat");
								Type aType2=typeof(TextBox);
								Type attributeType2=typeof(CategoryAttribute);
								System.Reflection.PropertyInfo pinfo2=aType2.GetProperty("OutputFormat");	
								Attribute[] wxTags=(Attribute[])pinfo2.GetCustomAttributes(attributeType2,false);
								properties.Add("OutputFormat",new OutputFormatPropertyDescriptor(component,pdescr,"OutputFormat",wxTags));
								break;
							}
						}
					}				
					// This is checked on every entry but can succeed only once. The first pass
					// adds Modifiers for a control or section unless one is already present, later
					// passes find it, and a report never gets one.
					if(!properties.Contains("Modifiers"))
					{
						if (!isReport)
						{
							properties.Add("Modifiers",new ModifiersPropertyDescriptor(designSite,component,this.modifierAttributes));
						}
					}
				
				}

				return cacheResults;
			}	
				
			/// <summary>
			/// Every event of an ARControl is removed, so none is offered for such components;
			/// other components keep theirs. Caching is always allowed.
			/// </summary>
			bool ITypeDescriptorFilterService.FilterEvents(IComponent component,IDictionary events)
			{
				if(component is ActiveReports.ARControl)
				{
					events.Clear();
				}
				return true;
			}
		
			/// <summary>
			/// Attributes pass through unchanged.
			/// </summary>
			bool ITypeDescriptorFilterService.FilterAttributes(IComponent component,IDictionary attributes)
			{
				return true;
			}
		}

		/// <summary>
		/// Two-way map between keys and values, kept in two Hashtables that SetValue updates
		/// together.
		/// </summary>
		internal class DictionaryService : IDictionaryService
		{
			private Hashtable valuesByKey;
			private Hashtable keysByValue;

			public DictionaryService()
			{
				this.valuesByKey=new Hashtable();
				this.keysByValue=new Hashtable();
			}

			/// <summary>
			/// A missing value is written to the console and null is returned, because the
			/// Hashtable indexer yields null for an absent key.
			/// </summary>
			object IDictionaryService.GetKey(object val)
			{
				if (!this.keysByValue.Contains(val))
				{
					System.Console.WriteLine("IDictionaryService asked for key, not found ");	
				}
				return this.keysByValue[val];
			}

			/// <summary>
			/// The same lookup in the forward direction, with the missing key written to the
			/// console.
			/// </summary>
			object IDictionaryService.GetValue(object key)
			{
				if (!this.valuesByKey.Contains(key))
				{
					System.Console.Write("IDictionaryService asked for object, not found  key=");
					System.Console.WriteLine(key.ToString());
				}
				return this.valuesByKey[key];
			}

			/// <summary>
			/// Both items are logged via ToString, so a null key or value throws before anything is
			/// stored. Otherwise both maps are overwritten for this pair.
			/// </summary>
			void IDictionaryService.SetValue(object key, object val)
			{
				System.Console.Write("Adding dictionary item key=");
				System.Console.Write(key.ToString());
				System.Console.Write("  object=");
				System.Console.WriteLine(val.ToString());
				valuesByKey[key]= val;
				keysByValue[val]= key;
				
			}
		}
	}
}
