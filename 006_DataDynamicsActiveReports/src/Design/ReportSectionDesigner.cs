/*
 * Shapes the design-time properties of report sections: Height, and ColumnSpacing on Detail
 * sections only, are replaced in the property grid by float properties declared on this designer,
 * which read and write the section through private accessors. The replacements keep the original
 * category and description and add a length converter, browsability and visible serialization.
 * Initialize must run before the accessors are used, since they rely on the section stored there.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports.Design
{
    public class ReportSectionDesigner : ComponentDesigner
    {
        private Section _section;
        private bool _version9 = false;

        public ReportSectionDesigner()
        {
            
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // _version9 becomes true when the package version begins with "8." or "9."; without a
            // package service it stays false.
            IPackageService s = GetService(typeof(IPackageService)) as IPackageService;
            if (s != null)
            {
                string version = s.Version;
                _version9 = (version.StartsWith("8.") || version.StartsWith("9."));
            }
            // Null when the component is not a Section.
            _section = Component as Section;
        }

        /// <summary>
        /// Each replacement is created against this designer type, so TypeDescriptor resolves its
        /// value through the private property of the same name here instead of the one on the
        /// section.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties (properties);

            Attribute cat = null, des = null;
            if (properties.Contains("Height"))
            {
                // Category and description are copied from the original descriptor before it is
                // removed.
                foreach (Attribute attr in ((PropertyDescriptor)properties["Height"]).Attributes)
                {
                    if (attr is CategoryAttribute)
                        cat = attr;
                    if (attr is DescriptionAttribute)
                        des = attr;
                }

                properties.Remove("Height");
                properties["Height"] = TypeDescriptor.CreateProperty(
                                           typeof(ReportSectionDesigner),
                                            "Height",
                                           typeof(float),
                                           new Attribute[] {
                                                                BrowsableAttribute.Yes,
                                                                new TypeConverterAttribute(typeof(LengthConverter)),
                                                                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                                                                des,
                                                                cat
                                                            });
            }

            // Only Detail sections get this replacement. cat and des still hold anything found on
            // Height, so a ColumnSpacing descriptor without its own category or description takes
            // Height's.
            if (Component is Detail && properties.Contains("ColumnSpacing"))
            {
                foreach (Attribute attr in ((PropertyDescriptor)properties["ColumnSpacing"]).Attributes)
                {
                    if (attr is CategoryAttribute)
                        cat = attr;
                    if (attr is DescriptionAttribute)
                        des = attr;
                }

                properties.Remove("ColumnSpacing");
                properties["ColumnSpacing"] = TypeDescriptor.CreateProperty(
                                           typeof(ReportSectionDesigner),
                                            "ColumnSpacing",
                                           typeof(float),
                                           new Attribute[] {
                                                                BrowsableAttribute.Yes,
                                                                new TypeConverterAttribute(typeof(LengthConverter)),
                                                                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                                                                des,
                                                                cat
                                                            });
            }
        }

        private float Height
        {
            get
            {
                return _section.Height;
            }
            set
            {
                _section.Height = value;
            }
        }

        private float ColumnSpacing
        {
            get
            {
                // Non-Detail sections report 0 and ignore writes.
                if (!(Component is Detail)) return 0f;
                else return ((Detail)_section).ColumnSpacing;
            }
            set
            {
                if (!(Component is Detail)) return;
                else ((Detail)_section).ColumnSpacing = value;
            }
        }
    }
}
