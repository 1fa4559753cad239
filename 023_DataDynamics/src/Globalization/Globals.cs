/*
 * Lazily creates one ResourceManager over the wizard's string table in the executing assembly and
 * looks strings up, substituting the caller's default for missing entries.
 */
using System;
using System.Resources;
using System.Reflection;

namespace DataDynamics.Globalization
{
	internal class Globals 
	{
		private static ResourceManager stringResourceManager;

		/// <summary>
		/// Gets the ResourceManager for String resources
		/// </summary>
		internal static ResourceManager StringResourceManager 
		{
			get 
			{
				if (stringResourceManager == null) 
				{
					stringResourceManager = new ResourceManager("DataDynamics.ActiveReports.ItemWizard.Resources.Strings", Assembly.GetExecutingAssembly());
				}

				return stringResourceManager;
			}
		}

		internal static string GetString(string resourceName, string defaultValue)
		{
			// Locks on the manager object itself, so lookups run one at a time.
			lock (StringResourceManager)
			{
                string result;
				result = StringResourceManager.GetString(resourceName);
				// An empty resource is treated the same as a missing one.
				if (result == null || result.Length == 0)
				{
					result = defaultValue;
				}
                return result;
			}
		}
	}
}
