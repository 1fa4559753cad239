using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace DataDynamics.ActiveReports.Chart.InternalC
{
	/// <summary>Serializes chart items to designer code with the default object serializer.</summary>
	public class NodeSerializer : CodeDomSerializer
	{
		private static CodeDomSerializer GetBase(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(object), typeof(CodeDomSerializer));
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			return GetBase(manager).Serialize(manager, value);
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return GetBase(manager).Deserialize(manager, codeObject);
		}
	}

	/// <summary>Shows a chart collection as "(Collection)" in a property grid.</summary>
	public class StdCollectionTypeConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return "(Collection)";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>Expands a named chart item in a property grid.</summary>
	public class TitleTypeConverter : TxExpandableObjectConverter
	{
	}

	public class AxisTypeConverter : TxExpandableObjectConverter
	{
	}

	public class AxisBaseTypeConverter : TxExpandableObjectConverter
	{
	}

	public class CustomAxisTypeConverter : TxExpandableObjectConverter
	{
	}

	public class LegendTypeConverter : TxExpandableObjectConverter
	{
	}

	public class LegendItemTypeConverter : TxExpandableObjectConverter
	{
	}

	public class SeriesTypeConverter : TxExpandableObjectConverter
	{
	}

	public class WallRangeTypeConverter : TxExpandableObjectConverter
	{
	}

	public class AnnoLineTypeConverter : TxExpandableObjectConverter
	{
	}

	public class AnnoTextTypeConverter : TxExpandableObjectConverter
	{
	}

	/// <summary>A double that shows NaN as "Auto" (a value computed by the chart).</summary>
	public class DoubleConverterWithAuto : DoubleConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null && (s.Trim().Length == 0 || string.Compare(s.Trim(), "Auto", true, CultureInfo.InvariantCulture) == 0))
				return double.NaN;
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is double && double.IsNaN((double)value))
				return "Auto";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>A float that shows NaN as "Auto".</summary>
	public class FloatConverterWithAuto : SingleConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null && (s.Trim().Length == 0 || string.Compare(s.Trim(), "Auto", true, CultureInfo.InvariantCulture) == 0))
				return float.NaN;
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is float && float.IsNaN((float)value))
				return "Auto";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>Edits a chart collection whose items are not designer components.</summary>
	public class ComponentlessCollectionEditor : CollectionEditor
	{
		public ComponentlessCollectionEditor(Type type) : base(type)
		{
		}
	}

	/// <summary>Edits annotations; new items are text bars or lines.</summary>
	public class AnnotationEditor : CollectionEditor
	{
		public AnnotationEditor(Type type) : base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Annotations.AnnotationTextBar), typeof(Annotations.AnnotationLine) };
		}
	}
}

namespace DataDynamics.ActiveReports.Chart.Editors
{
	/// <summary>Edits the adjacent axes of a wall range in a property grid.</summary>
	public class AxesSelectEditor : System.Drawing.Design.UITypeEditor
	{
	}
}
