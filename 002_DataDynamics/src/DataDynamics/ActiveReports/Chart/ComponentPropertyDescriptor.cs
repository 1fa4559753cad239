/*
 * Wraps another property descriptor and forwards reads, reset, type information and serialization
 * checks to it. Writes go through the component's IComponentChangeService when the component has a
 * site. That service hears about the change before and after the value is set, and a canceled
 * checkout leaves the value unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design; // For the designer classes.


namespace DataDynamics.ActiveReports.Chart
{
	internal sealed class ComponentPropertyDescriptor : PropertyDescriptor
	{

		public ComponentPropertyDescriptor(PropertyDescriptor parent, object component)
			: base(parent)
		{
			this.parentDescriptor = parent;
			this.component = component;
		}

		public override bool CanResetValue(object obj)
		{
			return parentDescriptor.CanResetValue(obj);
		}

		public override Type ComponentType
		{
			get
			{
				return parentDescriptor.ComponentType;
			}
		}

		public override object GetValue(object obj)
		{
			return parentDescriptor.GetValue(obj);
		}

		public override bool IsReadOnly
		{
			get
			{
				return parentDescriptor.IsReadOnly;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return parentDescriptor.PropertyType;
			}
		}

		public override void ResetValue(object obj)
		{
			parentDescriptor.ResetValue(obj);
		}

		public override void SetValue(object obj, object value)
		{
			// GetSite yields null for a component without a site. In that case the value is set
			// with no change notifications.
			ISite site = GetSite(component);
			IComponentChangeService changeService = null;

		
			if (site != null)
			{
				changeService = (IComponentChangeService)
					site.GetService(typeof(IComponentChangeService));
			}

			// First, verify that this value can be set on the object.
			object oldValue = parentDescriptor.GetValue(obj);
			// OnComponentChanging may refuse the change by throwing CheckoutException. A Canceled
			// result returns silently, and any other checkout failure is rethrown.
			if (changeService != null)
			{
				try
				{
					changeService.OnComponentChanging(component, this);
				}
				catch (CheckoutException cex)
				{
					if (cex == CheckoutException.Canceled)
						return;
					throw cex;
				}
			}

			// Now, set the value, and fire our events.
			try
			{
				parentDescriptor.SetValue(obj, value);
				OnValueChanged(obj, EventArgs.Empty); //Fire Value.Change event
			}
			finally
			{
				// OnComponentChanged is reported from finally, so it runs even when the wrapped
				// SetValue throws. oldValue was read before the change.
				if (changeService != null)
				{
					// Now notify the change service that the change was successful.
					changeService.OnComponentChanged(component, this, oldValue, value);
				}
			}
		}

		public override bool ShouldSerializeValue(object obj)
		{
			// An instance whose exact type differs from the wrapped ComponentType always counts as
			// needing serialization, and that includes subclasses.
			if (parentDescriptor.ComponentType != obj.GetType())
				return true;

			return parentDescriptor.ShouldSerializeValue(obj);
		}

		/// <summary>
		/// component is the object announced to the change service. It can differ from the obj
		/// passed to each call.
		/// </summary>
		private object component;
		private PropertyDescriptor parentDescriptor;
	}
}
