/*
 * Supplies localized strings from one ResourceManager over the executing assembly's Strings
 * resources. The manager is created on first use and kept in a static field. A caller-given
 * default is returned when a name is missing or empty.
 */
using System.Reflection;
using System.Resources;
using DataDynamics.Globalization;

namespace DataDynamics.Globalization
{
	///Description: Access to all the difference resource files.
	internal class Globals
	{
		private static ResourceManager stringResourceManager;

		internal static ResourceManager StringResourceManager
		{
			get
			{
				if (stringResourceManager == null)
				{
					stringResourceManager = new ResourceManager("DataDynamics.ActiveReports.ItemWizard.Resources.Strings",Assembly.GetExecutingAssembly());
				}
				return stringResourceManager;
			}

		}

		internal static string GetString(string resourceName,string defaultValue)
		{
			// Lookups are serialized by locking on the shared manager instance.
			lock(StringResourceManager)
			{
				string localString = StringResourceManager.GetString(resourceName);
				// A value that is found but has zero length falls back to defaultValue as well.
				if (localString == null || localString.Length == 0)
				{
					//return the default if we couldn't find a value
					localString = defaultValue;
				}

				return localString;
			}
		}
	}
}
