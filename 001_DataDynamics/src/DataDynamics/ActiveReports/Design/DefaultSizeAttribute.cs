using System;
using System.Drawing;

namespace DataDynamics.ActiveReports.Design
{
    /// <summary>
    /// Indicates default size of the field for control when it is first added to the design surface.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All)]
    public	class	DefaultSizeAttribute : Attribute
    {
        /// <summary>
        /// Width and height in inches, as the constructor documents. They are stored as given with
        /// no range check, so zero or negative sizes are kept.
        /// </summary>
        private	SizeF					m_Size;

        /// <summary>
        /// Creates a new <see cref="DefaultSizeAttribute"/> object.
        /// </summary>
        /// <param name="width">
        /// Width of the control on the design surface,
        /// digit means distance between vertex, the unit is 'inch'
        /// </param>
        /// <param name="height">
        /// The height of the control on the design surface,
        /// digit means distance between vertex, the unit is 'inch'
        /// </param>
        public DefaultSizeAttribute( float width, float height)
        {
            m_Size.Width = width;
            m_Size.Height = height;
        }

        /// <summary>
        /// Default size of the control on the design surface.
        /// </summary>
        public	SizeF	Size
        {
            get
            {
                return m_Size;
            }
            // Settable after construction, so an instance's Size may differ from its constructor
            // arguments.
            set
            {
                m_Size = value;
            }
        }
    }
}
