/*
 * Provides a small design-time host for reports. ServiceDesignerHost keeps a root component and
 * container and registers the services designers ask for in a ServiceContainer: change
 * notification, type filtering, code declaration and event binding. It hands out one cached
 * designer per component, chosen by the component's type. Its nested DesignTypeFilterService
 * rewrites the property grid entries of reports, sections and controls, replacing measurements
 * with descriptors that show and parse inches or centimetres according to the adapter's
 * m_UseMetricUnits flag. MeasurementConverter and UnitConverter handle that text using 2.54 cm per
 * inch. The transaction and component-creation members return null or false.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.CodeDom;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using DataDynamics.ActiveReports.Design.InternalC;

namespace DataDynamics.ActiveReports.Design
{
	[System.Runtime.InteropServices.ComVisible(false)]	
	internal class ServiceDesignerHost : IDesignerHost, IServiceContainer, IServiceProvider
	{
		/// <summary>
		/// The root returned by IDesignerHost.RootComponent; its runtime type name becomes
		/// RootComponentClassName.
		/// </summary>
		IComponent	m_RootComponent = null;
		IContainer	m_RootContainer = null;
		public ComponentChangeNotifier componentChangeService = null;
		internal DesignTypeFilterService typeFilterService = null;
		internal EventBindingService eventBindingService = null;
		public bool isEnabled = false;
		AmbientProperties _ambientProperties = null;
		internal ARComponentChangeService arComponentChangeService = null;
		/// <summary>
		/// Holds every service registered by the constructor or through the IServiceContainer
		/// members; GetService asks it first.
		/// </summary>
		ServiceContainer m_ServiceContainer = new ServiceContainer();
		
		/// <summary>
		/// Maps each component to the designer GetDesigner created for it, so repeated requests
		/// return the same instance.
		/// </summary>
		Hashtable mDesignerMap = new Hashtable();
		DictionaryService m_DictionaryService = null;

		public IContainer HostContainer
		{
			get{return m_RootContainer;}
		}

		/// <summary>
		/// Registers the host itself as IDesignerHost, both change services, the property filter, a
		/// DesignCodeTypeDeclaration under CodeTypeDeclaration, and the event binding service. The
		/// filter receives the container cast to DesignAdapter, so its unit flag and helpers come
		/// from that adapter; with any other container the cast yields null.
		/// </summary>
		public ServiceDesignerHost(IComponent component, IContainer container)
		{
			m_RootComponent = component;
			m_RootContainer = container;
			
			m_ServiceContainer.AddService(typeof(IDesignerHost), this);

			componentChangeService = new ComponentChangeNotifier();
			arComponentChangeService = new ARComponentChangeService();
			m_ServiceContainer.AddService(typeof(IComponentChangeService), componentChangeService);
			m_ServiceContainer.AddService(typeof(IARComponentChangeService), arComponentChangeService);
			
			DesignAdapter tmpAdapter = this.HostContainer as DesignAdapter;
			typeFilterService = new DesignTypeFilterService (tmpAdapter);
			m_ServiceContainer.AddService(typeof(ITypeDescriptorFilterService), typeFilterService);

			CodeTypeDeclaration typeDecl = new DesignCodeTypeDeclaration();
			m_ServiceContainer.AddService(typeof(CodeTypeDeclaration), typeDecl);

			// Event handler
			this.eventBindingService = new EventBindingService (this);
			m_ServiceContainer.AddService(typeof(IEventBindingService),this.eventBindingService);
		}

		#region ServiceContainer
		/// <summary>
		/// Registered services win. Only when none is found for AmbientProperties does the host
		/// build one (white background, black foreground) and reuse it on later calls.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			object	retVal = m_ServiceContainer.GetService(serviceType);
			if(retVal==null && serviceType==typeof(AmbientProperties))
			{
				if(_ambientProperties==null)
				{
					_ambientProperties = new AmbientProperties();
					_ambientProperties.BackColor = Color.White;
					_ambientProperties.ForeColor = Color.Black;
				}
				return _ambientProperties;
			}
			return retVal;
		}
		#endregion
		#region IDesignerHost Members
		System.ComponentModel.IContainer IDesignerHost.Container
		{
			get{return m_RootContainer;}
		}

		/// <summary>
		/// The host never reports an open transaction or loading, and both CreateTransaction
		/// overloads return null.
		/// </summary>
		bool IDesignerHost.InTransaction
		{
			get{return false;}
		}

		bool IDesignerHost.Loading
		{
			get{return false;}
		}

		System.ComponentModel.IComponent IDesignerHost.RootComponent
		{
			get{return m_RootComponent;}
		}

		string IDesignerHost.RootComponentClassName
		{
			get
			{
				// Gives an empty string when there is no root; otherwise the namespace-qualified
				// type name from Type.ToString.
				if(m_RootComponent==null)
					return "";
				else
					return m_RootComponent.GetType().ToString();
			}
		}

		string IDesignerHost.TransactionDescription
		{
			get{return "";}
		}

		public event System.EventHandler Activated;

		public event System.EventHandler Deactivated;

		public event System.EventHandler LoadComplete;

		public event System.ComponentModel.Design.DesignerTransactionCloseEventHandler TransactionClosed;

		public event System.ComponentModel.Design.DesignerTransactionCloseEventHandler TransactionClosing;

		public event System.EventHandler TransactionOpened;

		public event System.EventHandler TransactionOpening;

		void IDesignerHost.Activate()
		{
		}

		/// <summary>
		/// Both CreateComponent overloads return null without adding anything to the container.
		/// </summary>
		System.ComponentModel.IComponent IDesignerHost.CreateComponent(System.Type componentClass)
		{
			return null;
		}

		System.ComponentModel.IComponent IDesignerHost.CreateComponent(System.Type componentClass, string name)
		{
			return null;
		}

		System.ComponentModel.Design.DesignerTransaction IDesignerHost.CreateTransaction()
		{
			return null;
		}

		System.ComponentModel.Design.DesignerTransaction IDesignerHost.CreateTransaction(string description)
		{
			return null;
		}

		void IDesignerHost.DestroyComponent(System.ComponentModel.IComponent component)
		{
		}

		/// <summary>
		/// Checks run in a fixed order and the first match wins: Section and its subclasses,
		/// ActiveReport, the exact RichTextBox and ChartControl types, CustomControl, then any
		/// other ARControl. A subclass of RichTextBox or ChartControl therefore falls through to
		/// the later tests. Any other component gets null.
		/// </summary>
		System.ComponentModel.Design.IDesigner IDesignerHost.GetDesigner(System.ComponentModel.IComponent component)
		{
			if (component is Section || component.GetType().IsSubclassOf(typeof(Section)))
			{
				if(mDesignerMap.Contains(component))
					return (IDesigner)mDesignerMap[component];
				SectionDesigner sd = new SectionDesigner();
				// The designer enters the map before Initialize runs, so a GetDesigner call made
				// during initialization receives this same instance, not a second one.
				mDesignerMap.Add(component,sd);
				sd.Initialize(component);
				return sd;
			}
			else if (component is ActiveReport)
			{
				if(mDesignerMap.Contains(component))
					return (IDesigner)mDesignerMap[component];
				ActiveReportDesigner rd = new ActiveReportDesigner();
				mDesignerMap.Add(component,rd);
				// The report designer is given this host before Initialize, so its initialization
				// can use the host directly.
				rd._host = this;
				rd.Initialize(component);
				return rd;
			}
			else if (component.GetType() == typeof(DataDynamics.ActiveReports.RichTextBox))
			{
				if(mDesignerMap.Contains(component))
					return (IDesigner)mDesignerMap[component];
				RichTextBoxDesigner rtd = new RichTextBoxDesigner();
				mDesignerMap.Add(component,rtd);
				rtd.Initialize(component);
				return rtd;
			}
			else if (component.GetType() == typeof(DataDynamics.ActiveReports.ChartControl))			
			{
				if(mDesignerMap.Contains(component))
					return (IDesigner)mDesignerMap[component];
				ChartControlDesigner cd = new ChartControlDesigner();
				mDesignerMap.Add(component,cd);
				cd.Initialize(component);
				return cd;
			}
			else if (component is CustomControl)
			{
				if(mDesignerMap.Contains(component))
					return (IDesigner)mDesignerMap[component];
				DataDynamics.ActiveReports.Design.CustomControlDesigner ccd = new DataDynamics.ActiveReports.Design.CustomControlDesigner ();
				mDesignerMap.Add(component,ccd);
				ccd.Initialize(component);
				return ccd;
			}	
			else if (component is ARControl)
			{
				if(mDesignerMap.Contains(component))
					return (IDesigner)mDesignerMap[component];
				ReportControlDesigner rptCd = new ReportControlDesigner();
				mDesignerMap.Add(component,rptCd);
				rptCd.Initialize(component);
				return rptCd;
			}
			return null;
		}

		/// <summary>
		/// Type.GetType without an assembly-qualified name searches only the calling assembly and
		/// the core library; an unresolved name gives null.
		/// </summary>
		System.Type IDesignerHost.GetType(string typeName)
		{
			return Type.GetType(typeName);
		}
		#endregion

		#region IServiceContainer Members
		/// <summary>
		/// All IServiceContainer members forward to m_ServiceContainer, so services added through
		/// them are found by GetService.
		/// </summary>
		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			m_ServiceContainer.AddService(serviceType,callback);
		}

		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			m_ServiceContainer.AddService(serviceType,callback,promote);
		}

		void IServiceContainer.AddService(Type serviceType, object serviceInstance)
		{
			m_ServiceContainer.AddService(serviceType,serviceInstance);
		}

		void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote)
		{
			m_ServiceContainer.AddService(serviceType,serviceInstance,promote);
		}

		void IServiceContainer.RemoveService(Type serviceType)
		{
			m_ServiceContainer.RemoveService(serviceType);
		}

		void IServiceContainer.RemoveService(Type serviceType, bool promote)
		{
			m_ServiceContainer.RemoveService(serviceType,promote);
		}
		#endregion

		#region Property Filter
		/// <summary>
		/// Installed as ITypeDescriptorFilterService, so the type descriptor runs it when building
		/// the property and event lists of a component.
		/// </summary>
		internal class DesignTypeFilterService : ITypeDescriptorFilterService
		{
			DesignAdapter m_tmpAdapter;

			/// <summary>
			/// Attributes declared on the ModifierValue type, copied once here and passed to every
			/// Modifiers property this filter adds.
			/// </summary>
			Attribute[] m_ModifierValueAttributes;
			
			public DesignTypeFilterService(DesignAdapter adapter)
			{
				m_tmpAdapter = adapter;
				AttributeCollection ModifierAttributes = TypeDescriptor.GetAttributes(typeof(ModifierValue));
				m_ModifierValueAttributes = new Attribute[ModifierAttributes.Count];
				ModifierAttributes.CopyTo(m_ModifierValueAttributes,0);
			}
			
			bool ITypeDescriptorFilterService.FilterProperties(IComponent component,
				System.Collections.IDictionary properties)
			{
				bool retVal = true;
				bool isControl = component is DataDynamics.ActiveReports.ARControl;
				bool isSection = component is DataDynamics.ActiveReports.Section;
				bool isRpt = component is DataDynamics.ActiveReports.ActiveReport;
				// Only reports, sections and ARControls are filtered; other components keep their
				// properties unchanged.
				if (isControl || isSection || isRpt)
				{
					//Copy entries to array to get around removing items from property table
					if (properties.Count != 0)
					{
						#region Filter The properties
						// Entries are copied into an array first because removing from or adding
						// to the dictionary while enumerating it would fail. Each element is a
						// DictionaryEntry whose Value is the descriptor.
						object [] keys = new object[properties.Count];
						properties.CopyTo(keys, 0);
						for (int i=0;i<keys.Length;i++)
						{
							PropertyDescriptor prop = (PropertyDescriptor)((DictionaryEntry)keys[i]).Value;
							// Read-only properties are dropped from the grid, though the rules
							// below still see the same descriptor.
							if (prop.IsReadOnly)
							{ 
								properties.Remove(prop.Name);
							}
					
							if (isSection)
							{ 
								if (prop.Name == "Height")
								{
									// The section Height becomes a MeasurementProperty seeded with
									// the current height, so the grid shows it in inches or, in
									// metric mode, in centimetres.
									properties.Remove("Height");
									float tmpVal = ((DataDynamics.ActiveReports.Section)component).Height;
									Attribute[] attrs = new Attribute[]{};
									properties.Add("Height",
										new MeasurementProperty(prop,component,tmpVal,"Height",attrs,m_tmpAdapter.m_UseMetricUnits));
								}
								else if(prop.Name == "ColumnSpacing")
								{
									properties.Remove("ColumnSpacing");
									// ColumnSpacing is read by casting the section to Detail.
									float tmpVal = ((DataDynamics.ActiveReports.Detail)component).ColumnSpacing;
									Attribute[] attrs = new Attribute[]{};
									properties.Add("ColumnSpacing",
										new MeasurementProperty(prop,component,tmpVal,"ColumnSpacing",attrs,m_tmpAdapter.m_UseMetricUnits));
								}
							}
							else if (isRpt)
							{
								// On a report only PrintWidth is rewritten, and reports never get
								// the Modifiers entry added below.
								if(prop.Name == "PrintWidth")
								{
									properties.Remove("PrintWidth");
									float tmpVal = ((DataDynamics.ActiveReports.ActiveReport)component).PrintWidth;
									Attribute[] attrs = new Attribute[]{};

									properties.Add("PrintWidth",
										new MeasurementProperty(prop,component,tmpVal,"PrintWidth",attrs,m_tmpAdapter.m_UseMetricUnits));
								}
							}
							else if (isControl)
							{
								string tc = prop.Name;
								if (tc == "Location") 
								{
									// The Category attributes of ARControl.Location are copied so
									// the replacement stays in the same grid category.
									Type t = typeof(ARControl);
									Type p = typeof(System.ComponentModel.CategoryAttribute);
									PropertyInfo pi = t.GetProperty("Location");
									Attribute[] atts =  
										(Attribute[])pi.GetCustomAttributes(p, false);

									properties.Remove(tc);

									PointF p1 = ((ARControl)component).Location;
									// Location is wrapped as a ControlLocation carrying the unit
									// flag, which UnitConverter reads when scaling its values.
									ControlLocation cl = new ControlLocation(p1.X, p1.Y, 
										m_tmpAdapter.m_UseMetricUnits);
									properties.Add(tc, 
										new LocationProperty(prop,component,cl, tc, atts, m_tmpAdapter.m_UseMetricUnits));
								}
								else if (tc == "Size") 
								{
									// Size is handled like Location, with a ControlSize that
									// carries the metric flag.
									properties.Remove(tc);
									SizeF p1 = ((ARControl)component).Size; 
									ControlSize cs = new ControlSize(p1.Width, p1.Height,
										m_tmpAdapter.m_UseMetricUnits); 
									
									Type t1 = typeof(ARControl);
									Type p2 = typeof(System.ComponentModel.CategoryAttribute);
									PropertyInfo pi1 = t1.GetProperty("Size");
									Attribute[] atts =  
										(Attribute[])pi1.GetCustomAttributes(p2, false); 

									properties.Add(tc, new SizeProperty(prop,component,cs, tc, atts, m_tmpAdapter.m_UseMetricUnits));  
								}

								// Type-specific rules run after the Location and Size rewrite. For
								// a PageBreak, the freshly added Size entry is therefore removed
								// again, along with DataField.
								if(component is DataDynamics.ActiveReports.PageBreak)
								{
									if(prop.Name == "Size" || prop.Name == "DataField")
										properties.Remove(prop.Name);
								}
								else if (component is DataDynamics.ActiveReports.Shape)
								{
									if (prop.Name == "DataField")
										properties.Remove(prop.Name);
								}
								else if (component is DataDynamics.ActiveReports.CustomControl)
								{
									if (prop.Name == "DataField")
										properties.Remove(prop.Name);
								}
								else if (component is DataDynamics.ActiveReports.Line)
								{
									// For a Line, DataField is removed and each endpoint
									// coordinate is replaced by a MeasurementProperty holding the
									// line's current value.
									switch (prop.Name) 
									{
										case "DataField":
											properties.Remove(prop.Name);
											break;
										case "X1":
											properties.Remove("X1");
											float tmpVal = ((DataDynamics.ActiveReports.Line)component).X1;
											Attribute[] attrs = new Attribute[]{};
											properties.Add("X1",
												new MeasurementProperty(
												prop,
												component,	// new target
												tmpVal, 
												"X1", 
												attrs,
												m_tmpAdapter.m_UseMetricUnits));
											break;
										case "Y1":
											
											properties.Remove("Y1");
											float tmpVal1 = ((DataDynamics.ActiveReports.Line)component).Y1;
											Attribute[] attrs1 = new Attribute[]{};
											properties.Add("Y1",
												new MeasurementProperty(
												prop,
												component,	// new target
												tmpVal1,
												"Y1", 
												attrs1,
												m_tmpAdapter.m_UseMetricUnits));
											break;
										case "X2":
											
											properties.Remove("X2");
											float tmpVal2 = ((DataDynamics.ActiveReports.Line)component).X2;
											Attribute[] attrs2 = new Attribute[]{};
											properties.Add("X2",
												new MeasurementProperty(
												prop,
												component,	// new target
												tmpVal2, 
												"X2", 
												attrs2,
												m_tmpAdapter.m_UseMetricUnits));
											break;
										case "Y2":
											properties.Remove("Y2");
											float tmpVal3 = ((DataDynamics.ActiveReports.Line)component).Y2;
											Attribute[] attrs3 = new Attribute[]{};
											properties.Add("Y2",
												new MeasurementProperty(
												prop,
												component,	// new target
												tmpVal3, 
												"Y2", 
												attrs3,
												m_tmpAdapter.m_UseMetricUnits));
											break;
									}
								}
								else if (component is DataDynamics.ActiveReports.RichTextBox)
								{
									switch (prop.Name) 
									{
										case "ForeColor":
											// For a RichTextBox, meeting ForeColor calls
											// bSetForeColor on the adapter's dsRtBForeColor when
											// its bEnableLvl returns true; the property itself
											// stays in place.
											if(m_tmpAdapter.dsRtBForeColor.bEnableLvl())
												m_tmpAdapter.dsRtBForeColor.bSetForeColor();
											break;
									}
								}
								else if(component is DataDynamics.ActiveReports.TextBox)
								{
									switch (prop.Name) 
									{
										case "OutputFormat" :
											// OutputFormat is removed first, then re-added as an
											// OutputFormatProperty. If anything in the try block
											// throws, the message is shown and the entry stays
											// removed.
											properties.Remove("OutputFormat");
											Type t = typeof(DataDynamics.ActiveReports.TextBox);
											PropertyInfo pi = t.GetProperty("OutputFormat"); 
											Attribute[] atts = null;
											try 
											{
												Type pp1 = typeof(System.ComponentModel.CategoryAttribute);
												int numAtt1 = 0;
												Attribute[] pa1 =
													(Attribute[])pi.GetCustomAttributes(pp1, false);
												if (pa1 != null) 
												{
													numAtt1 = pa1.Length;
												}

												Type pp2 = typeof(System.ComponentModel.DescriptionAttribute);
												int numAtt2 = 0;
												Attribute[] pa2 =
													(Attribute[])pi.GetCustomAttributes(pp2, false);
												if (pa2 != null) 
												{
													numAtt2 = pa2.Length;
												}

												// The new array holds the Category attributes
												// followed by the Description attributes. Example:
												// one of each gives count 2, with atts[0] from
												// pa1[0] and atts[1] from pa2[0], because z carries
												// on from numAtt1.
												int count = numAtt1 + numAtt2;
												atts = new Attribute[count];
												#region Add the attributes
												int z = 0;
												if (pa1 != null) 
												{
													for (; z < numAtt1; z++) 
														atts[z] = pa1[z];
												}
												if (pa2 != null) 
												{
													for (; z < count; z++) 
														atts[z] = pa2[z - numAtt1];
												}
												  
												#endregion

												properties.Add("OutputFormat", 
													new OutputFormatProperty(component, prop, "OutputFormat", atts)); 

											}
											catch(System.Exception e)
											{
												MessageBox.Show(e.Message);
											}
											break;
										default:
											break; 
									}
								}


							}
							//Add an additional property
							if ((!properties.Contains("Modifiers")) && (!isRpt))
							{
								// This runs on every pass of the loop, but the Contains check
								// means Modifiers is added once, on the first pass, for sections
								// and controls.
								properties.Add("Modifiers",
									new ModifiersProperty(m_tmpAdapter,component, this.m_ModifierValueAttributes));
							}
						}
						#endregion

					}
				}
				
				// Always true, which tells the type descriptor the filtered result may be cached.
				return retVal;
			}
			bool ITypeDescriptorFilterService.FilterEvents(IComponent component,
				System.Collections.IDictionary events)
			{
				//Hide all events.
				if (component is ARControl)
					events.Clear();
				// Every event of an ARControl was cleared above, so the grid shows none for report
				// controls; other components keep theirs.
				return true; 
			}
			bool ITypeDescriptorFilterService.FilterAttributes(IComponent component,
				System.Collections.IDictionary attributes)
			{
				// Attributes pass through untouched.
				return true;
			}
		}
		#endregion
		#region DictionaryService
			/// <summary>
			/// A two-way lookup: m_value maps keys to values and m_key maps values back to keys,
			/// and SetValue keeps the two in step.
			/// </summary>
			internal class DictionaryService : IDictionaryService
			{

				private Hashtable m_value;
				private Hashtable m_key;

				public DictionaryService()
				{
					this.m_value = new Hashtable();
					this.m_key = new Hashtable();
				}
						

				#region IDictionaryService Members

					object IDictionaryService.GetKey(object val)
					{
						if(!this.m_key.Contains(val))
						{
							// A missing entry is only logged to the console; the Hashtable indexer
							// then returns null.
							Console.WriteLine("IDictionaryService asked for key, not found ");
						}
						return this.m_key[val];
					}

					object IDictionaryService.GetValue(object key)
					{
						if(!this.m_value.Contains(key))
						{
							Console.Write("IDictionaryService asked for object, not found  key=");
							Console.WriteLine(key.ToString());
						}
						return this.m_value[key];
					}

					void IDictionaryService.SetValue(object key, object val)
					{
						Console.Write("Adding dictionary item key=");
						Console.Write(key.ToString());
						Console.Write("  object=");
						Console.WriteLine(val.ToString());

						// Both tables are written. A value stored under two keys maps back to the
						// later key.
						this.m_value[key] = val;
						this.m_key[val] = key;
					}

				#endregion
			}
		#endregion
	}

	#region MeasurementConverter
	/// <summary>
	/// Converts between inch floats and text. The metric flag decides both how bare numbers are
	/// read and how values are printed.
	/// </summary>
	public class MeasurementConverter : TypeConverter
	{
		private bool _bUseMetricUnits;

		#region Constructors
		public MeasurementConverter(bool bUseMetricUnits)
		{
			_bUseMetricUnits = bUseMetricUnits;
		}
		#endregion

		#region Helper methods
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if ((sourceType == typeof(string)) || (sourceType == typeof(float)))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if ((destinationType == typeof(string)) || (destinationType == typeof(float)))
				return true;
			
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object val)
		{
			// do the conversion
			if (val == null)
				return (val);

			if(val is string)
			{
				// The unit is chosen by suffix: "cm" divides by 2.54, "in", "inch" and "inches"
				// are taken as inches, and a bare number follows the metric flag. Example:
				// "5.08cm" gives 2, "3in" gives 3, and "5.08" gives 2 in metric mode or 5.08
				// otherwise.
				if((((string)val).EndsWith("cm")))
				{
					// The text before the first "cm" is parsed with Single.Parse, which uses the
					// current culture and throws FormatException on non-numeric text.
					string tmpstr = ((string)val).Substring(0, ((string)val).IndexOf("cm"));
					float f = Single.Parse(tmpstr);
					return f / 2.54f;
				}
				else if(((string)val).EndsWith("in"))
					{
						string tmpstr = ((string)val).Substring(0, ((string)val).IndexOf("in"));
						float f = Single.Parse(tmpstr);
						return f;
					}
					else if(((string)val).EndsWith("inch"))
						{
							string tmpstr = ((string)val).Substring(0, ((string)val).IndexOf("inch"));
							float f = Single.Parse(tmpstr);
							return f;
						}
						else if(((string)val).EndsWith("inches"))
							{
								string tmpstr = ((string)val).Substring(0, ((string)val).IndexOf("inches"));
								float f = Single.Parse(tmpstr);
								return f;
							}
							else 
							{
								float f = Single.Parse((string)val);
								if(_bUseMetricUnits)
									return f / 2.54f;
								return f;
							}
			}
			
			return base.ConvertFrom(context, culture, val);
		}

		public override object ConvertTo(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// In metric mode the value goes through InchToCm and prints with up to two
				// decimals and " cm"; otherwise it prints with up to three decimals and " in".
				// Example: 1.25 gives "1.25 in".
				if(_bUseMetricUnits)
					return String.Format("{0:0.##} cm", DataDynamics.ActiveReports.ActiveReport.InchToCm((float)val));
				else
					return String.Format("{0:0.###} in", (float)val);
			}

			return base.ConvertTo(context, culture, val, destinationType);
		}

		public	override	bool	GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}
		#endregion
	}
	#endregion

	#region MeasurementProperty
	/// <summary>
	/// A grid descriptor for one float measurement: it keeps its own copy of the value and writes
	/// every change through to the original descriptor prop.
	/// </summary>
	internal class MeasurementProperty : PropertyDescriptor
	{
		private float val;
		private bool bUseMetricUnits;
		private object target;
		private PropertyDescriptor prop;

		#region Constructors
		public MeasurementProperty(PropertyDescriptor targetPropDesc, object targetObject, 
			float val, string name, Attribute[] newAttributes, 
			bool bUseMetricUnits) : base(name, newAttributes) 
		{
			this.val = val;
			this.target = targetObject;
			this.prop = targetPropDesc;
			this.bUseMetricUnits = bUseMetricUnits;
		}
		#endregion

		#region Helper methods
		public override bool CanResetValue(object component) 
		{
			return true; 
		}

		public override void ResetValue(object component)
		{
			// Reset writes zero both to the cached value and through the wrapped descriptor.
			val =0;
			prop.SetValue(component, val);
		}

		public override void SetValue(object component, object val) 
		{
			// A non-float argument leaves the cache as it is and writes the previous value back
			// through prop.
			if(val is float)
				this.val = (float)val;
			prop.SetValue(component, this.val);
		}

		public override object GetValue(object component)
		{	
			// Returns the cached value, not a fresh read from the component, so only changes made
			// through this descriptor show here.
			return val;
		}
		public override TypeConverter Converter 
		{
			// Each access builds a new converter carrying the unit flag given at construction.
			get { return new MeasurementConverter(bUseMetricUnits);	}
		}

		public override Type ComponentType 
		{
			get	{return	target.GetType(); }
		}

		public override Type PropertyType 
		{
			get	{return typeof(float);	}
		}

		public override bool IsReadOnly 
		{
			get	{return	false;	}
		}

		public override bool ShouldSerializeValue(object obj) 
		{
			// Always true because CanResetValue always returns true, so the value is always
			// serialized.
			return CanResetValue(obj);
		}

		#endregion
	}
	#endregion
	#region UnitConverter
	/// <summary>
	/// Converts number text for the members of ControlLocation and ControlSize; the context's
	/// instance decides whether metric scaling applies.
	/// </summary>
	public class UnitConverter : TypeConverter
	{
		public UnitConverter()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// We can only handle strings.
			if (sourceType == typeof(string))
				return (true);
			return (base.CanConvertFrom (context, sourceType));
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(float))
				return (true);
			return (base.CanConvertTo (context, destinationType));
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value)
		{
			if (value is string) 
			{
				float retVal = Single.Parse((string)value);
				// A non-null context is required here. The metric flag comes from m_usemetric on
				// ControlLocation or m_useMetricUnits on ControlSize; any other instance keeps the
				// number as inches. Example: "2.54" on a metric instance becomes 1.
				if (context.Instance is DataDynamics.ActiveReports.Design.InternalC.ControlLocation) 
				{
					if (((DataDynamics.ActiveReports.Design.InternalC.ControlLocation)context.Instance).m_usemetric) 
					{
						retVal = retVal / 2.54f;
					}
				}
				else if ((context.Instance is DataDynamics.ActiveReports.Design.InternalC.ControlSize) &&
					((DataDynamics.ActiveReports.Design.InternalC.ControlSize)context.Instance).m_useMetricUnits) 
				{
					retVal = retVal / 2.54f;
				}
				return retVal;
			}
			return (base.ConvertFrom (context, culture, value));
		}

		public override object ConvertTo(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object val, Type destinationType)
		{
			if (destinationType == null) 
				throw new ArgumentNullException(Localization.StringResources.GetString("UnitConverterArgumentError","destinationType"));
			
			// Only float to string is handled. Metric instances print the value times 2.54 with up
			// to two decimals, others the value with up to three. Example: 1 prints "2.54" or "1".
			// Any other request returns null.
			if (destinationType == typeof(string) && val is float) 
			{
				if (context.Instance is DataDynamics.ActiveReports.Design.InternalC.ControlLocation) 
				{
					if (((DataDynamics.ActiveReports.Design.InternalC.ControlLocation)context.Instance).m_usemetric) 
					{
						return String.Format("{0:0.##}",((float)val*2.54));
					}
				}
				else if ((context.Instance is DataDynamics.ActiveReports.Design.InternalC.ControlSize)
					&& ((DataDynamics.ActiveReports.Design.InternalC.ControlSize)context.Instance).m_useMetricUnits) 
				{
					return String.Format("{0:0.##}",((float)val*2.54));
				}

				return String.Format("{0:0.###}",(float)val);
			}
			return (null);
		}
	}
	#endregion

}
