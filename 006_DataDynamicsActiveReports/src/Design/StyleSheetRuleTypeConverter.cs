/*
 * Describes a StyleSheetRule to designer serialization as a constructor call and gives it a short
 * text form for display. A rule with a parent is rebuilt from its CSS text, its class name and its
 * parent's class name, while a rule without one uses only the first two.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using DDCssLib;

namespace DataDynamics.ActiveReports.Design
{
	public class StyleSheetRuleTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if(destinationType == typeof(InstanceDescriptor)) 
			{
				return true;
			}
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				StyleSheetRule rule = value as StyleSheetRule;
				// The three-argument constructor is chosen only when there is a parent, so the
				// parent link comes back by the parent's class name.
				if (rule.ParentStyleSheetRule != null)
				{
					ConstructorInfo ctor = typeof(StyleSheetRule).GetConstructor(new Type[] {typeof(string), typeof(string), typeof(string)});
					// If the matching constructor is missing, control goes on to the string check
					// and then the base converter.
					if (ctor != null)
					{
						return new InstanceDescriptor(ctor, new object[] {rule.CSSText, rule.ClassName, rule.ParentStyleSheetRule.ClassName});
					}
				}
				else
				{
					ConstructorInfo ctor = typeof(StyleSheetRule).GetConstructor(new Type[] {typeof(string), typeof(string)});
					if (ctor != null)
					{
						return new InstanceDescriptor(ctor, new object[] {rule.CSSText, rule.ClassName});
					}
				}
			}
			if (destinationType == typeof(string))
			{
				StyleSheetRule rule = value as StyleSheetRule;
				// The display text is a fixed label followed by the class name, so rules that
				// differ only in CSS text look the same.
				return string.Format("Connection String: {0}", rule.ClassName);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
