using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Chart
{
	internal sealed partial class ObjectCloner
	{
		/// <summary>
		/// Returns array of PropertyInfos which holds those properties that are
		/// not in the given array of strings.
		/// </summary>
		/// <param name="properties">PropertyInfo[] array to process.</param>
		/// <param name="propertiesToExclude">String array of property names.</param>
		/// <returns>Array of PropertyInfos which holds those properties that are
		/// not in the given array of strings.</returns>
		public static PropertyInfo[] FilterPropertyInfos(PropertyInfo[] properties, string[] propertiesToExclude)
		{
			// Matching is exact and case-sensitive. Duplicate exclusion names are harmless, and a
			// null properties or propertiesToExclude array throws.
			ArrayList temp = new ArrayList();
			Hashtable filter = new Hashtable();

			for (int i = 0; i < propertiesToExclude.Length; i++)
			{
				string exc = propertiesToExclude[i];
				filter[exc] = true;
			}

			for (int i = 0; i < properties.Length; i++)
			{
				PropertyInfo prop = properties[i];
				// An indexer miss on Hashtable returns null, so a null result means the name is
				// not excluded.
				if (filter[prop.Name] == null)
				{
					temp.Add(prop);
				}
			}

			// Keeps the input order of the remaining properties.
			return (PropertyInfo[])temp.ToArray(typeof(PropertyInfo));
		}

		/// <summary>
		/// Returns PropertyDescriptorCollection which holds those properties that are
		/// not in the given array of strings.
		/// </summary>
		/// <param name="allProperties">PropertyDescriptorCollection to process.</param>
		/// <param name="propertiesToExclude">String array of property names.</param>
		/// <returns>PropertyDescriptorCollection which holds those properties that are
		/// not in the given array of strings.</returns>
		public static PropertyDescriptorCollection FilterPropertyDescriptors(PropertyDescriptorCollection allProperties,
			string[] propertiesToExclude)
		{
			// Contains does a linear scan per descriptor, which is fine for short exclusion lists.
			// Input order is kept.
			ArrayList temp = new ArrayList();
			ArrayList exclude = new ArrayList(propertiesToExclude);

			foreach (PropertyDescriptor desc in allProperties)
			{
				if (exclude.Contains(desc.Name))
				{
					continue;
				}

				temp.Add(desc);
			}

			return new PropertyDescriptorCollection(
				(PropertyDescriptor[])temp.ToArray(typeof(PropertyDescriptor)));
		}

		/// <summary>
		/// Returns StandardValueCollection which holds those values that are
		/// passed through given converter.
		/// </summary>
		/// <param name="context">The context to use.</param>
		/// <param name="converter">Converter which is used to filter values.</param>
		/// <param name="valuesCollection">StandardValueCollection to process.</param>
		/// <returns>StandardValueCollection which holds those values that are
		/// passed through given converter.</returns>
		public static TypeConverter.StandardValuesCollection FilterStandardValues(ITypeDescriptorContext context, TypeConverter converter,
			TypeConverter.StandardValuesCollection valuesCollection)
		{
			// Keeps only values the converter accepts in this context. The result can be empty.
			ArrayList temp = new ArrayList();

			foreach (object o in valuesCollection)
			{
				if (converter.IsValid(context, o))
				{
					temp.Add(o);
				}
			}

			return new TypeConverter.StandardValuesCollection(temp);
		}
	}
}
