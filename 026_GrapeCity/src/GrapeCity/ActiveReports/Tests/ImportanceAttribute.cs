using System;
using System.ComponentModel;

namespace GrapeCity.ActiveReports.Tests
{
    /// <summary>
    /// Only one importance is allowed per class, and subclasses inherit it.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter)),
        AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ImportanceAttribute : InformationAttribute
	{
		readonly private TestImportance _importance;

        /// <summary>
        /// Creates a new ImportanceAttribute with the provided TestImportance value
        /// </summary>
        /// <param name="importance">TestImportance value</param>
		public ImportanceAttribute(TestImportance importance)
		{
			_importance = importance;
		}

        /// <summary>
        /// TestImportance value
        /// </summary>
        [Category("Data")]
        public TestImportance Importance
        {
            get { return _importance; }
        }

        /// <summary>
        /// overrides the base class ToSting and returns a string of "Importance:" + the value of the Importance property
        /// </summary>
        /// <returns>string descripting the Importance</returns>
        public override string ToString()
        {
            // Formats the enum by name, e.g. "Importance: " followed by the value.
            return String.Format("Importance: {0}", _importance);
        }
	}
}
