using System;
namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// This class provides data for an event that is raised when the value
	/// of a property is changed.
	/// </summary>
	public class XYVAlueChangedEventArgs : EventArgs
	{
		private string newValue = null;
		private string oldValue = null;
		private string propertyName = "";

		/// <summary>
		/// Creates a new instance of this class
		/// </summary>
		public XYVAlueChangedEventArgs()
		{ }
		/// <summary>
		/// Fills all three values in one step; none is checked, so null or empty strings pass
		/// through unchanged to handlers.
		/// </summary>
		public XYVAlueChangedEventArgs(string propName,string oldVal, string newVal)
		{

			propertyName = propName;
			oldValue = oldVal;
			newValue = newVal;
		
		}
		/// <summary>
		/// Defaults to an empty string, while OldValue and NewValue default to null, when the
		/// parameterless constructor is used.
		/// </summary>
		public string PropertyName
		{
			get
			{
				return propertyName;
			}
		}
		public string OldValue
		{
			get
			{
				return oldValue;
			}
		}
		public string NewValue
		{
			get
			{
				return newValue;
			}
		}
	}
}
