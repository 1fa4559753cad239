using System.Resources;

namespace Localization
{
	/// <summary>
	/// The report engine's strings, looked up by name; the caller's text is the fallback when no
	/// string table holds the name. The method names are the ones the callers use.
	/// </summary>
	internal sealed class ResourceStrings
	{
		private static ResourceManager resources;

		internal static ResourceManager Resources
		{
			get
			{
				if (resources == null)
				{
					resources = new ResourceManager("DataDynamics.ActiveReports.Resources.Strings", typeof(ResourceStrings).Assembly);
				}
				return resources;
			}
		}

		internal static string GetString(string name, string defaultValue)
		{
			return GetString(Resources, name, defaultValue);
		}

		/// <summary>
		/// The named string of a string table, or defaultValue when the table has none.
		/// </summary>
		internal static string GetString(ResourceManager table, string name, string defaultValue)
		{
			string s = null;
			try
			{
				s = table.GetString(name);
			}
			catch (MissingManifestResourceException)
			{
			}
			return (s == null || s.Length == 0) ? defaultValue : s;
		}

		internal static string GetText(string name, string defaultValue)
		{
			return GetString(name, defaultValue);
		}

		internal static string GetLocalizedString(string name, string defaultValue)
		{
			return GetString(name, defaultValue);
		}
	}

	/// <summary>
	/// The string table the engine's dialogs read, set when a report is created.
	/// </summary>
	internal sealed class LocalizationSettings
	{
		internal static ResourceManager Resources;
	}
}
