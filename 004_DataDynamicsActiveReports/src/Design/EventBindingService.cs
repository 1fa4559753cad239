/*
 * Connects the report designer's property grid to event handler methods kept by the report's
 * script modifiers. GetEventProperties turns each event of the selected component into an
 * EventPropertyDescriptor whose text is the handler name the modifiers report for that event.
 * Editing that text calls SetEventBinding on the modifiers of the component's site.
 * CreateUniqueMethodName proposes handler names from the section or report class name, and
 * ShowCode(component, event) asks the design window to navigate to a handler. The public
 * currentComponent field must hold the component being shown before GetEventProperties runs,
 * because it decides which object the handlers are looked up for.
 */
using System;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using DataDynamics.ActiveReports.Design.InternalC;

namespace DataDynamics.ActiveReports.Design
{
    internal class EventBindingService : IEventBindingService
    {
        private DesignerHost m_host;
        public object currentComponent = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="designHost">designhost</param>
        public EventBindingService(DesignerHost designHost) 
        {
            m_host = designHost;
        }

        #region IEventBindingService implementations
        string IEventBindingService.CreateUniqueMethodName(IComponent component, EventDescriptor e) 
        {
            if(component == null)
                return null;

            // Names follow "owner_event": a section named Detail with event Format gives
            // "Detail_Format". A sited report uses the report class name from the modifiers, and
            // an unsited report gets the bare event name.
            if(component is Section)
            {
                Section sec = (Section)component;
                return sec.Name + "_" + e.Name;
            }
            else if(component is ActiveReport)
            {
                ISite site = component.Site;
                if(site != null)
                {
                    ReportDesignSite designer = site.Container as ReportDesignSite;
                    if(designer != null)
                        return designer.modifiers.reportClassName + "_" + e.Name;
                }
                else
                    return e.Name;
            }
            // Other components, and a sited report whose container is not a ReportDesignSite, get
            // null.
            return null;
        }

        ICollection IEventBindingService.GetCompatibleMethods(EventDescriptor e) 
        {
            // No existing methods are offered, so the grid has nothing to list for an event.
            return new ArrayList();
        }

        EventDescriptor IEventBindingService.GetEvent(PropertyDescriptor property)
        {
            if(property is EventPropertyDescriptor) 
                return ((EventPropertyDescriptor)property).eventDescriptor;
            else
                return null;
        }

        PropertyDescriptorCollection IEventBindingService.GetEventProperties(EventDescriptorCollection events)
        {
            // A null collection yields null rather than an empty collection.
            if(events == null) return null;

            int i, count = events.Count;
            PropertyDescriptor[] props = new PropertyDescriptor[count];
            
            for(i=0;i<count;i++) 
            {
                // this collect all the necessary attributes from the events, so later when the property grid assign...
                //...a dropdown to our custom event properties, we have the essential attributes.
                AttributeCollection propAttributes = TypeDescriptor.GetAttributes(typeof(EventFieldValue));
                Attribute[] attrs = new Attribute[propAttributes.Count];
                propAttributes.CopyTo(attrs, 0);
                
                string fieldVal = "";
                
                ReportDesignSite designer = m_host.HostContainer as ReportDesignSite;
                if (designer != null)
                {
                    // While the modifiers are loading scripts the whole call returns null. This is
                    // checked both before and after RequestEventMethod, so no partial collection
                    // is returned.
                    if (designer.modifiers.isLoadingScripts)
                        return null;
                    // "$this" stands for the report itself; only a Section in currentComponent
                    // switches the lookup to that section's name.
                    string goName = "$this";
                    if (currentComponent is Section)
                        goName = ((Section)currentComponent).Name;
                    fieldVal = designer.modifiers.RequestEventMethod(goName, events[i]);

                    if (designer.modifiers.isLoadingScripts)
                        return null;

                    // Without a ReportDesignSite, or when no method is found, the property shows
                    // an empty string.
                    if (fieldVal == null)
                        fieldVal = "";
                }
                PropertyDescriptor propDesc = new EventPropertyDescriptor(events[i], events[i].Name, fieldVal, attrs);
                props[i] = propDesc;
            }

            return new PropertyDescriptorCollection(props);
        }

        /// <summary>
        /// Returns null, so the service offers no lookup from an event back to its property.
        /// </summary>
        PropertyDescriptor IEventBindingService.GetEventProperty(EventDescriptor e)
        {
            return null;
        }

        bool IEventBindingService.ShowCode() 
        {
            return false;
        }

        /// <summary>
        /// Returns false when the host container is not a ReportDesignSite or has no design window;
        /// otherwise it navigates to the component's event and returns true.
        /// </summary>
        bool IEventBindingService.ShowCode(IComponent component, EventDescriptor e)
        {
            ReportDesignSite designer = m_host.HostContainer as ReportDesignSite;
            if(designer == null || designer.DesignWindow == null) 
                return false;

            designer.DesignWindow.NavigateToComponentEvent(component, e);
            return true;
        }
        bool IEventBindingService.ShowCode(int lineNumber) 
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Grid property for one event whose string value is the handler name. It caches that name
        /// and forwards changes to the script modifiers of the component's site.
        /// </summary>
        internal class EventPropertyDescriptor : PropertyDescriptor 
        {
            /// <summary>
            /// Handler name shown in the grid; SetValue stores "" in place of null.
            /// </summary>
            private string m_value = "";
            private EventNameConverter m_converter = null;
            internal EventDescriptor eventDescriptor = null;	
            public string pendingValue = "";

            public EventDescriptor Event
            {
                get
                {
                    return eventDescriptor;
                }
            }

            public EventPropertyDescriptor(EventDescriptor eventDesc, string name, string fieldVal, Attribute[] attributes)
                :base(name, attributes)
            {
                eventDescriptor = eventDesc;
                m_value = fieldVal;
            }

            /// <summary>
            /// True whenever the cached name is non-null, which holds after any SetValue.
            /// </summary>
            public override bool CanResetValue(object component) 
            {
                return GetValue(component) != null;
            }

            /// <summary>
            /// Reset passes null, which SetValue does not ignore, unlike an empty string; it clears
            /// the binding by sending "" to the modifiers.
            /// </summary>
            public override void ResetValue(object component)
            {
                SetValue(component, null);
            }

            public override void SetValue(object component, object val)
            {
                // currently we don't support Handles so disregard if assign nothing.
                if((string)val == "") return;

                if(component is IComponent) 
                {
                    ISite site = ((IComponent)component).Site;
                    if(site != null)
                    {
                        ReportDesignSite designer = site.Container as ReportDesignSite;
                        if(designer != null)
                        {
                            // A site named "ActiveReport" is addressed as "$this", and other
                            // components use their site name. Components without a site, or
                            // outside a ReportDesignSite, only update the cached name.
                            designer.modifiers.SetEventBinding((site.Name == "ActiveReport")?"$this":site.Name, this.eventDescriptor.Name, (val == null)?"":val.ToString());
                        }
                    }
                }

                // we just need to remember the field value if changed.
                m_value = (val == null)?"":val.ToString();
            }

            public override object GetValue(object component) 
            {
                return m_value;
            }

            /// <summary>
            /// The converter is created once per descriptor on first use and reused afterwards.
            /// </summary>
            public override TypeConverter Converter 
            {
                get 
                {
                    if(m_converter == null) 
                    {
                        m_converter = new EventNameConverter(eventDescriptor);
                    }
                    return m_converter;
                }
            }

            public override Type ComponentType
            {                
                get
                {
                    return eventDescriptor.ComponentType;
                }
            }
            
            /// <summary>
            /// Reporting EventFieldValue as the property type matches the attributes gathered from
            /// that type in GetEventProperties.
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    return typeof(EventFieldValue);
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override bool ShouldSerializeValue(object obj)
            {
                return CanResetValue(obj);
            }
        }
    }
}
