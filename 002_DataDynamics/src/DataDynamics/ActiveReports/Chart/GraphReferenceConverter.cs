namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// A converter class to be used to allow the property grid to display a picklist of 
	/// named graph components.  Each property that will have a picklist of values generated
	/// by this class needs to include the following attribute:
	/// <c>[TypeConverter(typeof(the-subclass-of-this-class))]</c>
	/// </summary>
	[System.ComponentModel.BrowsableAttribute(false)]
	public abstract class GraphReferenceConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Base classes that implements this method should find all available components that a particular
		/// object can later be bound to or associated with.
		/// This method is implemented on specific sub-classes of this converter and should implement
		/// specific rules related to perform this task.
		/// </summary>
		/// <param name="startSearchItem">Search Start component</param>
		/// <returns>list of components</returns>
		protected abstract INamedComponent[] findAvailableComponents(IGraphItem startSearchItem);

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.CanConvertFrom"/>
		/// </summary>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.CanConvertTo"/>
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if ((destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && ObjectType != null) || 
				destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.ConvertFrom"/>
		/// </summary>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				string name = (string)value;
				// An empty string and the "(none)" label both mean no reference, matching what
				// ConvertTo shows for null.
				if (name.Length == 0 || name == "(none)")
				{
					return null;
				}
				INamedComponent[] availableComponents = findComponents(context);							
				foreach (INamedComponent component in availableComponents)
				{
					if (component.Name == name)
					{
						return component;
					}
				}
				// A name that matches no available component is rejected rather than silently
				// cleared, so a stale name surfaces as an error.
				throw new System.InvalidOperationException(string.Format(
					culture,
					"Can't find component named {0}",
					name));
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.ConvertTo"/>
		/// </summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// Null is shown as "(none)" so the picklist has a visible entry for clearing the
			// reference; ConvertFrom maps it back to null.
			if (destinationType == typeof(string) && value == null)
			{
				return "(none)";
			}
			// Only when a subclass supplies ObjectType; the descriptor uses its parameterless
			// constructor, so that type needs one.
			if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && ObjectType != null)
			{
				System.Reflection.ConstructorInfo constructorInfo = ObjectType.GetConstructor(new System.Type[]{});
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(constructorInfo, null, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.GetStandardValues"/>
		/// </summary>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			System.Collections.ArrayList availables = new System.Collections.ArrayList();
			// The null entry comes first so the list always offers "no reference", even when no
			// components are found.
			availables.Add(null);							
			INamedComponent[] availableComponents = findComponents(context);
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			foreach (INamedComponent availableComponent in availableComponents)
			{
				// Unnamed components and repeated names are skipped, since ConvertFrom resolves by
				// name and could only ever return the first match.
				if (availableComponent.Name != null &&
					availableComponent.Name.Length > 0 &&
					!names.Contains(availableComponent.Name))
				{
					availables.Add(availableComponent);
					names.Add(availableComponent.Name);
				}
			}
			return new System.ComponentModel.TypeConverter.StandardValuesCollection(availables);
		}


		/// <summary>
		/// With several items selected, the instance is an array and only components valid for
		/// every selected item are offered.
		/// </summary>
		private INamedComponent[] findComponents(System.ComponentModel.ITypeDescriptorContext context)
		{
			INamedComponent[] availableComponents = null;
			if (context.Instance is IGraphItem)
			{
				availableComponents = findAvailableComponents((IGraphItem)context.Instance);
			}
			else
			{
				// Any instance that is neither an IGraphItem nor an array fails the cast here.
				foreach (IGraphItem item in (System.Array)context.Instance)
				{					
					availableComponents = mergeCollections(availableComponents, findAvailableComponents(item));
				}
			}
			return availableComponents;
		}

		/// <summary>
		/// Returns the intersection, keeping the order of the first list; null on the left means
		/// "nothing merged yet", so the first item's list is taken whole.
		/// </summary>
		private static INamedComponent[] mergeCollections(INamedComponent[] components1, INamedComponent[] components2)
		{
			if (components1 == null) return components2;
			
			System.Collections.ArrayList components2List = new System.Collections.ArrayList(components2);
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			foreach (INamedComponent component in components1)
			{
				if (components2List.Contains(component))
				{
					result.Add(component);
				}
			}

			return (INamedComponent[])result.ToArray(typeof(INamedComponent));
		}



		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.GetStandardValuesExclusive"/>
		/// </summary>
		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Exclusive: the grid allows only listed values, not free text.
			return true;
		}
        
		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.GetStandardValuesSupported"/>
		/// </summary>
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Classes can override this property to add their type to the <see cref="InstanceDescriptor"/> returned
		/// by the converter.  If they do, they also need to add a default constructor for those objects.
		/// </summary>
		protected virtual System.Type ObjectType
		{
			get
			{
				return null;
			}
		}
	}
}
