using System.Resources;

namespace Resources
{
	/// <summary>
	/// The designer's strings, looked up by name in its string table (Strings.resx); the caller's
	/// text is the fallback when the table holds no such name. The method names are the ones the
	/// callers use.
	/// </summary>
	internal sealed class Localizer
	{
		private static ResourceManager resources;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resources == null)
				{
					resources = new ResourceManager("Resources.Strings", typeof(Localizer).Assembly);
				}
				return resources;
			}
		}

		internal static ResourceManager Resources
		{
			get { return ResourceManager; }
		}

		internal static string GetString(string name, string defaultValue)
		{
			return Localization.ResourceStrings.GetString(ResourceManager, name, defaultValue);
		}

		internal static string GetValue(string name, string defaultValue)
		{
			return GetString(name, defaultValue);
		}

		internal static string LookupString(string name, string defaultValue)
		{
			return GetString(name, defaultValue);
		}

		internal static string GetLocalizedString(string name, string defaultValue)
		{
			return GetString(name, defaultValue);
		}
	}
}
