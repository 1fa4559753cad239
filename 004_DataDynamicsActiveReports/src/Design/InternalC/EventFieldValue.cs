using System.Drawing.Design;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design.InternalC
{
	/// <summary>
	/// EventFieldValue type (value to be wrapped in proeprty grid "Events" section)
	/// </summary>
	[EditorAttribute("DataDynamics.ActiveReports.Design.EventFieldEditor",typeof(UITypeEditor))]
	[TypeConverterAttribute("DataDynamics.ActiveReports.Design.EventNameConverter")]
	internal class EventFieldValue
	{
        /// <summary>
        /// Starts empty rather than null, so Name never returns null from the default constructor.
        /// </summary>
        private string fieldvalue = "";

        /// <summary>
        /// Constructs an empty event value.
        /// </summary>
        public EventFieldValue()
        {
        }

        /// <summary>
        /// Constructs event value with specified
        /// method name.
        /// </summary>
        /// <param name="name">Method name reference related to an event.</param>
        public EventFieldValue(string name)
        {
            fieldvalue = name;
        }

        /// <summary>
        /// An event handler name
        /// </summary>
        public string Name
        {
            get
            {
                return fieldvalue;
            }

            set
            {
                // Null is stored as an empty string, keeping the no-handler case one value.
                if (value == null)
                {
                    fieldvalue = "";
                    return;
                }
                fieldvalue = value;
            }
        }

	}
}
