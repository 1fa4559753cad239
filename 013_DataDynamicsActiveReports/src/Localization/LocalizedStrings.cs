/*
 * Hands out three lazily created resource managers that read string tables embedded in the
 * executing assembly, and offers lookups that fall back to a caller-supplied default. Each manager
 * is built on first access of its property and then reused, and each lookup locks on a manager
 * while it reads. A missing key and an empty string both yield the default.
 */
namespace Localization {
	using System.Reflection;


	/// <summary>
	/// Localized resources for the Viewer component
	/// </summary>
	internal class LocalizedStrings
	{
		/// <summary>
		/// Backing field for Strings; null until the first get, or after null is assigned through
		/// the setter, which makes the next get build a new manager.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		private static System.Resources.ResourceManager descresMan;
		private static System.Resources.ResourceManager catresMan;

		internal static System.Resources.ResourceManager Strings
		{
			get
			{
				if (resourceMan == null) 
				{					
					resourceMan = new System.Resources.ResourceManager("DataDynamics.ActiveReports.Viewer.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());				
				}
				return resourceMan;				
			}
            set 
            {
                resourceMan = value;
            }
		}

        internal static System.Resources.ResourceManager Descriptions
        {
            get
            {
                if (descresMan == null)
                {
                    descresMan = new System.Resources.ResourceManager("DataDynamics.ActiveReports.Viewer.Resources.Descriptions", System.Reflection.Assembly.GetExecutingAssembly());
                }
                return descresMan;
            }
         }

        internal static System.Resources.ResourceManager Categories
        {
            get
            {
                if (catresMan == null)
                {
                    catresMan = new System.Resources.ResourceManager("DataDynamics.ActiveReports.Viewer.Resources.Categories", System.Reflection.Assembly.GetExecutingAssembly());
                }
                return catresMan;
            }
        }

		/// <summary>
		/// ResourceManager.GetString returns null for an unknown key, so null and empty text are
		/// treated alike; for example a key mapped to an empty string still returns defaultValue.
		/// </summary>
		internal static string GetStringOrDefault(string resourceName, string defaultValue)
		{
			lock(Strings)
			{
				string val = Strings.GetString(resourceName);

				if(val==null || val.Length==0)
				{
					val = defaultValue;
				}
				return val;
			}
		}

        internal static string GetDescriptionOrDefault(string resourceName, string defaultValue)
        {
            lock (Strings)
            {
                string val = Descriptions.GetString(resourceName);
                if (val == null || val.Length == 0)
                {
                    val = defaultValue;
                }
                return val;
            }
        }

        internal static string GetCategoryOrDefault(string resourceName, string defaultValue)
        {
            // Reading Categories here creates catresMan if needed, which the next line relies on
            // because it reads the field directly.
            lock (Categories)
            {
                string val = catresMan.GetString(resourceName);
                if (val == null || val.Length == 0)
                {
                    val = defaultValue;
                }
                return val;
            }
        }
	}
}
