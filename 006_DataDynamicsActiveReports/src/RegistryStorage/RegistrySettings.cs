/*
 * Reads and writes named values under HKEY_CURRENT_USER\Software\<company>\<application>; the
 * company and application names are fixed by the first call to Initialize. Setters create the key
 * path when needed. Getters open it read-only and return the caller's default when the key or the
 * value is missing. Booleans are stored as the integers 1 and 0.
 */
using Microsoft.Win32;

namespace RegistryStorage
{
	internal class RegistrySettings
	{
		internal class RegistryLocation
		{
			internal string CompanyName;
			internal string ApplicationName;

			public RegistryLocation(string companyName,string applicationName)
			{
				CompanyName=companyName;
				ApplicationName=applicationName;
			}
		}

		/// <summary>
		/// Null until Initialize runs; every method below dereferences it, so Initialize must be
		/// called first.
		/// </summary>
		public static RegistrySettings.RegistryLocation Location=null;


		public static void Initialize(string companyName,string applicationName)
		{
			// Later calls with different names are ignored, so the first location sticks.
			if(Location==null)
			{
				Location=new RegistrySettings.RegistryLocation(companyName, applicationName);
			}
		}

		public static Microsoft.Win32.RegistryKey OpenSettingsKey(bool bCreate)
		{
			Microsoft.Win32.RegistryKey RootKey;
			RootKey=Registry.CurrentUser.OpenSubKey("Software"); 
			RegistryKey CompanyKey;
			if(bCreate)
			{
				// Creates the company key first, then the application key beneath it, and returns
				// the application key open for writing.
				Registry.CurrentUser.CreateSubKey("Software\\"+
					Location.CompanyName);
				CompanyKey=Registry.CurrentUser.CreateSubKey("Software\\"+
					Location.CompanyName+"\\"+
					Location.ApplicationName);
				return CompanyKey;
			}
			else
			{
				// Returns null when the company key or the application key does not exist.
				RegistryKey CompanyParentKey=RootKey.OpenSubKey(Location.CompanyName);
				if(CompanyParentKey==null)
					return null;
				RegistryKey CompanyParentKey1=CompanyParentKey.OpenSubKey(Location.ApplicationName);

				return CompanyParentKey1;
			}
			
		}

		public static void SetString(string PropertyName,string Value)
		{
			Microsoft.Win32.RegistryKey CompanyParentKey=OpenSettingsKey(true);
			CompanyParentKey.SetValue(PropertyName,Value);

		}

		public static void SetInt(string PropertyName,int Value)
		{
			Microsoft.Win32.RegistryKey CompanyParentKey=OpenSettingsKey(true);
			CompanyParentKey.SetValue(PropertyName,Value);
		}

		public static void SetBool(string PropertyName,bool Value)
		{
			Microsoft.Win32.RegistryKey CompanyParentKey=OpenSettingsKey(true);
			// true is stored as 1 and false as 0, matching GetBool.
			CompanyParentKey.SetValue(PropertyName,Value==true?1:0);
		}

		public static string GetString(string PropertyName,string DefaultValue)
		{
			Microsoft.Win32.RegistryKey CompanyParentKey=OpenSettingsKey(false);
			object res=null;
			if(CompanyParentKey!=null)
				res=CompanyParentKey.GetValue(PropertyName);
			if(res!=null)
				return (string)res;
			else
				return DefaultValue;
		}

		public static int GetInt(string PropertyName,int DefaultValue)
		{
			Microsoft.Win32.RegistryKey CompanyParentKey=OpenSettingsKey(false);
			object res=null;
			if(CompanyParentKey!=null)
				res=CompanyParentKey.GetValue(PropertyName);
			// The value is cast directly, so it must have been stored as an integer.
			if(res!=null)
				return(int)res;
			else
				return DefaultValue;
		}

		public static bool GetBool(string PropertyName,bool DefaultValue)
		{
			Microsoft.Win32.RegistryKey CompanyParentKey=OpenSettingsKey(false);
			object res=null;
			if(CompanyParentKey!=null)
				res=CompanyParentKey.GetValue(PropertyName);
			// Only a stored 1 reads as true; any other integer reads as false.
			if(res!=null)
				return ((int)res==1)?true:false;
			else
				return DefaultValue;
		}


	}
}
