/*
 * Holds one line of text with its color and font for a StepBar, and invalidates the owning control
 * whenever one of them actually changes. The owner is set later through SetOwner, so changes made
 * before then, including those in the constructors, repaint nothing. The nested converter lets the
 * Windows Forms designer serialize an instance as a call to the three-argument constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
namespace DataDynamics.ActiveReports.Chart.Designer
{
    [Serializable]
    [TypeConverter(typeof(StepTitle.Converter2))]
    internal class StepTitle
    {
        string _text;
        Color _color;
        Font _font;
        /// <summary>
        /// Null until SetOwner is called; OnChanged checks for this.
        /// </summary>
        Control _parent = null;

        internal void SetOwner(Control parent)
        {
            _parent = parent;
        }

        void OnChanged()
        {
            if (_parent!=null)
                _parent.Invalidate();
        }
      
        public string Text
        {
            get { return _text; }
            set 
            { 
                // Null is rejected; an empty string means the title takes no row in
                // StepBar.PaintTitle.
                if (value == null)
                    throw new ArgumentNullException("Text");

                if (_text != value)
                {
                    _text = value;
                    OnChanged();
                }

            }
        }
        
        public Color TextColor
        {
            get { return _color; }
            set { if (_color != value) { _color = value; OnChanged(); } }
        }
        
        public Font TextFont
        {
            get { return _font; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("Font");
                if (_font != value)
                {
                    _font = value; 
                    OnChanged(); 
                }

            }
        }

        /// <summary>
        /// Defaults: empty text, black, and an 8-point generic sans-serif font.
        /// </summary>
        public StepTitle()
            : this(string.Empty, Color.Black, new Font(FontFamily.GenericSansSerif, 8))
        {
        }

        /// <summary>
        /// Assigns through the setters, so a null text or font throws ArgumentNullException here
        /// too.
        /// </summary>
        public StepTitle(string text, Color color, Font font)
        {
            Text = text;
            TextColor = color;
            TextFont = font;
        }
        public sealed class Converter2 : ExpandableObjectConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context,
                Type destinationType)
            {
                // Reporting InstanceDescriptor support is what makes designer code generation emit
                // a constructor call for this type.
                if (destinationType == typeof(InstanceDescriptor))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context,
                CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == null)
                {
                    throw new ArgumentNullException("destinationType");
                }

                // Only StepTitle values become an InstanceDescriptor. The constructor lookup must
                // keep matching the (string, Color, Font) signature; otherwise the call falls
                // through to the base conversion.
                if ((destinationType == typeof(InstanceDescriptor)) && value is StepTitle)
                {
                    StepTitle step = (StepTitle)value;

                    ConstructorInfo ctor = typeof(StepTitle).GetConstructor(new Type[] {
						typeof(string), typeof(Color), typeof(Font) });
                    if (ctor != null)
                    {
                        return new InstanceDescriptor(ctor, new object[] { 
							step.Text, step.TextColor, step.TextFont});
                    }
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    };
}
