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

		/// <summary>The names of the styles of a type: "(Default)" first, then the registered ones in order.</summary>
		public static string[] GetNames(Type type)
		{
			ArrayList names = new ArrayList();
			string prefix = type.FullName + "/";
			lock (styles)
				foreach (string key in styles.Keys)
					if (key.StartsWith(prefix))
						names.Add(key.Substring(prefix.Length));
			names.Sort();
			names.Insert(0, DefaultName);
			return (string[])names.ToArray(typeof(string));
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

	/// <summary>Lists the named styles of a type to pick one, and saves the edited item as a new named style.</summary>
	internal class StyleEditorControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox list = new System.Windows.Forms.ListBox();
		private System.Windows.Forms.TextBox nameBox = new System.Windows.Forms.TextBox();
		private System.Windows.Forms.Button saveButton = new System.Windows.Forms.Button();
		private Type type;
		private object objectValue;
		private string value = string.Empty;

		public event EventHandler ValueChanged;

		public StyleEditorControl()
		{
			Size = new System.Drawing.Size(200, 180);
			list.SetBounds(4, 4, 192, 142);
			list.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			list.Click += new EventHandler(OnPick);
			nameBox.SetBounds(4, 152, 126, 20);
			nameBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			saveButton.SetBounds(134, 151, 62, 22);
			saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			saveButton.Text = "Save";
			saveButton.Click += new EventHandler(OnSave);
			Controls.AddRange(new System.Windows.Forms.Control[] { list, nameBox, saveButton });
		}

		/// <summary>The type whose styles are listed.</summary>
		public Type Type
		{
			get { return type; }
			set { type = value; FillList(); }
		}

		/// <summary>The item being edited, saved by the Save button.</summary>
		public object ObjectValue
		{
			get { return objectValue; }
			set { objectValue = value; }
		}

		/// <summary>The name of the chosen style.</summary>
		public string Value
		{
			get { return value; }
			set { this.value = value == null ? string.Empty : value; list.SelectedItem = this.value; }
		}

		/// <summary>The window that owns the dialogs this control opens.</summary>
		public System.Windows.Forms.Control DialogsOwner;

		private void FillList()
		{
			list.Items.Clear();
			if (type != null)
				list.Items.AddRange(StyleManager.GetNames(type));
			list.SelectedItem = value;
		}

		private void OnPick(object sender, EventArgs e)
		{
			if (list.SelectedItem == null)
				return;
			value = (string)list.SelectedItem;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void OnSave(object sender, EventArgs e)
		{
			string name = nameBox.Text.Trim();
			if (name.Length == 0 || name == StyleManager.DefaultName || !(objectValue is ICloneable))
				return;
			StyleManager.Register(name, ((ICloneable)objectValue).Clone());
			FillList();
			Value = name;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
	}
}
