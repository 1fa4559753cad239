using System.Resources;

namespace DataDynamics.ActiveReports.Package
{
	/// <summary>
	/// The package's and converter's strings, looked up by name; the caller's text is the fallback
	/// when no string table holds the name.
	/// </summary>
	internal sealed class Globals
	{
		private static ResourceManager resources = new ResourceManager("DataDynamics.ActiveReports.Package.Strings", typeof(Globals).Assembly);

		private Globals()
		{
		}

		internal static string GetString(string name, string defaultValue)
		{
			string s = null;
			try
			{
				s = resources.GetString(name);
			}
			catch (MissingManifestResourceException)
			{
			}
			return (s == null || s.Length == 0) ? defaultValue : s;
		}
	}
}
