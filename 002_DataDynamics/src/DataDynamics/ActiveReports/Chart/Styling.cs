using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;

namespace DataDynamics.ActiveReports.Chart.Styling
{
	/// <summary>
	/// Named styles of chart items. "(Default)" names a new item of the type with its default
	/// settings; other names are those registered with Register.
	/// </summary>
	internal sealed class StyleManager
	{
		public const string DefaultName = "(Default)";
		private static readonly Hashtable styles = new Hashtable();

		private StyleManager()
		{
		}

		public static void Register(string name, object style)
		{
			lock (styles)
				styles[style.GetType().FullName + "/" + name] = style;
		}

		/// <summary>A new item of the type styled as named.</summary>
		public static object GetValue(Type type, string name)
		{
			if (name == null || name.Length == 0 || name == DefaultName)
				return Activator.CreateInstance(type);
			object style;
			lock (styles)
				style = styles[type.FullName + "/" + name];
			if (style == null)
				throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString(Globalization.ChartStringKeys.ExceptionInvalidStyleName, name), "name");
			return ((ICloneable)style).Clone();
		}

		/// <summary>The name of the style the item has, or an empty string for an unnamed one.</summary>
		public static string GetName(object value)
		{
			if (value == null)
				return string.Empty;
			if (value.Equals(Activator.CreateInstance(value.GetType())))
				return DefaultName;
			lock (styles)
				foreach (DictionaryEntry entry in styles)
					if (entry.Value.GetType() == value.GetType() && entry.Value.Equals(value))
						return ((string)entry.Key).Substring(value.GetType().FullName.Length + 1);
			return string.Empty;
		}
	}

	/// <summary>Converts a style name to a chart item and back, and items to instance descriptors.</summary>
	[Browsable(false)]
	public class StyleConverter : TxExpandableObjectConverter
	{
		private readonly Type type;

		public StyleConverter(Type type)
		{
			this.type = type;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return StyleManager.GetValue(type, (string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && type.IsInstanceOfType(value))
				return StyleManager.GetName(value);
			if (destinationType == typeof(InstanceDescriptor) && type.IsInstanceOfType(value))
			{
				InstanceDescriptor result = ObjectCloner.TryCreateInstanceDescriptor(value);
				if (result != null)
					return result;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>Lets a chart item be picked by style name in a property grid.</summary>
	public class StyleEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}
	}
}
