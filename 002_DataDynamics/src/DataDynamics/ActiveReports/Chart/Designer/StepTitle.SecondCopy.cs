/*
 * A serializable title made of text, colour and font that invalidates an attached control whenever
 * one of them actually changes. SetParent attaches the control. The setters compare with the
 * current value first, so reassigning the same value causes no repaint. The nested converter lets
 * designer serialization rebuild an instance through the three-argument constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	[Serializable]
	internal class StepTitle
	{
		public StepTitle()
			: this(string.Empty, Color.Black, new Font(FontFamily.GenericSansSerif, 8.0f))
		{
		}

		/// <summary>
		/// Null until SetParent is called; while it is null, changes repaint nothing.
		/// </summary>
		Control m_parent = null;
		internal void SetParent(Control parent)
		{
			m_parent = parent;
		}

		private void OnChanged()
		{
			if (m_parent!=null)
				m_parent.Invalidate();
		}

		private string _text;
		public string Text 
		{ 
			get { return _text; }
			set 
			{ 
				if (value==null)
					throw new ArgumentNullException("Text");
				if (_text!=value)
				{

					_text = value;
					OnChanged();
				}
			}
		}

		private Color _color;
		public Color Color 
		{ 
			get { return _color; }
			set 
			{ 
				if (_color!=value)
				{
					_color = value;
					OnChanged();
				}
			}
		}

		private Font _font;
		public Font Font 
		{ 
			get { return _font; }
			set 
			{ 
				if (value==null)
					throw new ArgumentNullException("Font");
				if (_font != value)
				{
					_font = value;
					OnChanged();
				}
			}
		}


		/// <summary>
		/// Assigns through the properties, so a null text or font throws ArgumentNullException.
		/// </summary>
		public StepTitle(string text, Color color, Font font)
		{
			Text = text;
			Color = color;
			Font = font;
		}


		public sealed class StepTitleConverter : ExpandableObjectConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo (context, destinationType);
			}

			/// <summary>
			/// Produces an InstanceDescriptor that pairs the (string, Color, Font) constructor with
			/// the value's current Text, Color and Font; any other request goes to the base
			/// converter.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, 
				System.Globalization.CultureInfo culture, 
				object value, Type destinationType)
			{
				if (destinationType == null)
					throw new ArgumentNullException("destinationType");
				if (destinationType == typeof(InstanceDescriptor) && value is StepTitle)
				{
					StepTitle o = (StepTitle)value;
					ConstructorInfo info = typeof(StepTitle).GetConstructor(new Type[] {
						typeof(string), typeof(Color), typeof(Font)});
					if (info != null)
						return new InstanceDescriptor(info,new object[] {
							o.Text, o.Color, o.Font});
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}

		}
	}
}
