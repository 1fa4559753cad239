/*
 * Implements ITypeDescriptorFilterService by handing property, attribute and event filtering to
 * the component's designer when it implements IDesignerFilter. Each method runs the pre hook and
 * then the post hook on the same dictionary and returns true. It returns false, leaving the
 * dictionary untouched, when no such designer exists.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;

namespace DataDynamics.ActiveReports.Design
{
	internal class TypeDescriptorFilterService:ITypeDescriptorFilterService
	{
		public IDesignerHost Host;
		public TypeDescriptorFilterService(IDesignerHost host)
		{
			Host = host;
		}
		private IDesignerFilter GetFilter(IComponent component)
		{
			// Yields null both for components with no designer and for designers that do not
			// implement IDesignerFilter.
			return Host.GetDesigner(component) as IDesignerFilter;
		}
		
		public bool FilterProperties(IComponent component, IDictionary properties)
		{
			IDesignerFilter filter = GetFilter(component);

			if (null != filter)
			{
				// Pre-filtering runs first so that entries it adds are already in place when
				// post-filtering adjusts them.
				filter.PreFilterProperties(properties);
				filter.PostFilterProperties(properties);
				return true;
			}
			return false;
		}
		public bool FilterAttributes(IComponent component, IDictionary attributes)
		{
			IDesignerFilter filter = GetFilter(component);

			if (null != filter)
			{
				filter.PreFilterAttributes(attributes);
				filter.PostFilterAttributes(attributes);
				return true;
			}
			return false;
		}
		public bool FilterEvents(IComponent component, IDictionary events)
		{
			IDesignerFilter filter = GetFilter(component);
			
			if (null != filter)
			{
				filter.PreFilterEvents(events);
				filter.PostFilterEvents(events);
				return true;
			}
			return false;
		}
	}
}
