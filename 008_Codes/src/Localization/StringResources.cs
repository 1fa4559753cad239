/*
 * Supplies localized strings from a resource manager that is created lazily from a fixed base name
 * in the executing assembly. A secondary lookup is also provided, but its manager is always null,
 * so it always returns null.
 */
namespace Localization
{
	using System.Text;
	using System.Reflection;
	using System.Resources;
	
	internal class StringResources
	{
		internal static ResourceManager ResourceManager
		{
			get
			{
				// Assigning null through the setter makes the next read create a new manager, so
				// the getter never returns null.
				if (resources == null)
					resources = new ResourceManager( "DataDynamics.ActiveReports.Export.Pdf.Resources.Strings", Assembly.GetExecutingAssembly());
				return resources;
			}
			set
			{
				resources = value;
			}
		}

		internal static ResourceManager FallbackResourceManager
		{
			get
			{
				return null;
			}
		}
		internal static string GetString( string resourceName, string defaultValue )
		{
			if( ResourceManager == null ) return null;
			string val;
			// Reads are locked on the manager so calls from different threads do not overlap. A
			// missing or empty entry falls back to defaultValue.
			lock(resources)
			{
				val = resources.GetString(resourceName);
				if (val == null || val.Length == 0)
					val = defaultValue;
			}
			return val;
		}
		internal static string GetFallbackString( string resourceName, string defaultValue )
		{
			// FallbackResourceManager always returns null, so this returns null without reading
			// cul_resources.
			if( FallbackResourceManager == null ) return null;
			string val;
			lock(cul_resources)
			{
				val = cul_resources.GetString(resourceName); 
				if (val == null || val.Length == 0)
					val = defaultValue;
			}
			return val;
		}

		private static ResourceManager resources = null;
		private static ResourceManager cul_resources = null;
	}
}
