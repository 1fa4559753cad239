/*
 * Supplies licenses for report components through the .NET LicenseManager and checks application
 * keys. In run-time usage, GetLicense reads the default value of a subkey under Licenses in
 * HKEY_CLASSES_ROOT, compares it with the expected key string and saves it into the license
 * context. Otherwise it takes the key already saved in the context and returns a ValidLicense on a
 * match, or null. ValidateAppSettingsKey checks a four-part comma-separated key against a value
 * computed by a dynamically loaded assembly.
 */
namespace DataDynamics.ActiveReports.InternalC 
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Security.Permissions;
	using Microsoft.Win32;

	#region Define License

	public class ReportLicenseProvider : LicenseProvider
	{
		#region Field Members
		internal const string ValidKey = "LICENSE-KEY-PLACEHOLDER";
		private readonly System.Guid cKeyValue; 
		private static readonly byte[] AssemblyKeyValue;
		#endregion

		#region Override: License Provider

		/// <summary>
		/// License 파일을 불러 유효성 검사
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string licKey;
			RegistryKey rk = Registry.ClassesRoot.OpenSubKey("Licenses");

			// License 불러오기

			if (context.UsageMode == LicenseUsageMode.Runtime) 
			{
				#region Load License Key
				// A missing Licenses key or subkey gives an InvalidLicense with an empty key
				// string.
				RegistryKey subrk = rk == null ? null : rk.OpenSubKey(cKeyValue.ToString()); 
				if ( subrk == null ) 
				{ 
					return new InvalidLicense(this,""); 
				} 
				licKey = (string)subrk.GetValue(null); 
				if ( "LICENSE-KEY-PLACEHOLDER" != licKey ) 
				{ 
					return new InvalidLicense(this,""); 
				} 

				// attach (Licensekey -> license)
				context.SetSavedLicenseKey(type,licKey);
				return new InvalidLicense(this,licKey);
				#endregion
			}
			
			// When no key is saved, GetSavedLicenseKey returns the default passed in, null, so the
			// method returns null, which LicenseManager treats as no license.
			licKey = context.GetSavedLicenseKey(type,null);
 		
			if ( "LICENSE-KEY-PLACEHOLDER" == licKey )
			{
				return new ValidLicense(this,"LICENSE-KEY-PLACEHOLDER");
			}
			
			return null;
		}

		#endregion

		#region Public additional function
		/// <summary>
		/// For AppSettings special key check
		/// </summary>
		/// <param name="key">app key</param>
		/// <return>true - valid, false = invalid</return>
		public static bool ValidateAppSettingsKey(string key)
		{
			// Any exception lands in the empty catch and yields false. This includes a failed
			// ReflectionPermission demand, a null key, or a fourth part shorter than 20
			// characters.
			bool bRetValue = false;
			#region Struct_180A5126_E940_47d5_9A31_CAEF64E1EA17
			
			try
			{
				ReflectionPermission permission = new ReflectionPermission(ReflectionPermissionFlag.MemberAccess); 
				permission.Demand();
			
				string[] keys = key.Split(',');

				// AppKey Check
				if (keys.Length != 4)
					return false;

				// The first three key parts and a fixed value are passed to the CK method of the
				// loaded type, and its string result is compared with the fourth part.
				byte[] btArry = Checksums.KeyDecryptor.Decrypt(AssemblyKeyValue);
				Assembly assembly = System.Reflection.Assembly.Load(btArry);

				assembly.GetTypes();
				object obj = assembly.CreateInstance("WKG.CKC"); 

				object ret = obj.GetType().GetMethod("CK").Invoke(
					obj, BindingFlags.InvokeMethod|
					BindingFlags.Instance|BindingFlags.Public, null, 
					new string[] { keys[0], keys[1], keys[2], DataDynamicsLicenseProvider.KValuePro },null);

				
				string retstr = ret as string;

				char[] retary = retstr.ToCharArray();
				char[] inary = keys[3].ToCharArray();


				// Seven character positions are overwritten with 'x' in both arrays, so the loop
				// compares only the remaining positions of the first 20 characters.
				retary[19] = 'x'; retary[18] = 'x'; retary[12] = 'x'; 
				retary[5] = 'x'; retary[4] = 'x'; retary[0] = 'x'; 
				retary[11] = 'x';  
				inary[19] = 'x'; inary[18] = 'x'; inary[12] = 'x'; 
				inary[5] = 'x'; inary[4] = 'x'; inary[0] = 'x'; 
				inary[11] = 'x'; 
				bRetValue = true;
				for(int i=0;i<20;i++)
				{
					if(retary[i] != inary[i])
						bRetValue = false;
				}

				// On a mismatch, the same check is repeated with
				// DataDynamicsLicenseProvider.KValue in place of KValuePro, so either value can
				// validate the key.
				if ( bRetValue == false )
				{
					keys = key.Split(',');
					ret = obj.GetType().GetMethod("CK").Invoke(
						obj, BindingFlags.InvokeMethod|
						BindingFlags.Instance|BindingFlags.Public, null, 
						new string[] { keys[0], keys[1], keys[2], DataDynamicsLicenseProvider.KValue },null);
				
					retstr = ret as string;

					retary = retstr.ToCharArray();
					inary = keys[3].ToCharArray();


					retary[19] = 'x'; retary[18] = 'x'; retary[12] = 'x'; 
					retary[5] = 'x'; retary[4] = 'x'; retary[0] = 'x'; 
					retary[11] = 'x';							
					inary[19] = 'x'; inary[18] = 'x'; inary[12] = 'x'; 
					inary[5] = 'x'; inary[4] = 'x'; inary[0] = 'x'; 
					inary[11] = 'x'; 
					bRetValue = true;
					for(int i=0;i<20;i++)
					{
						if(retary[i] != inary[i])
							bRetValue = false;
					}

				}
			}
			catch(Exception)
			{
			} 

			#endregion
			return bRetValue;
		}

		#endregion

		#region Inner class

		/// <summary>
		/// Carries only the key string; Dispose drops the provider reference and the key.
		/// </summary>
		internal class ValidLicense : License
		{
			private ReportLicenseProvider StructRef;
			private string StructString;
	
			public ValidLicense(ReportLicenseProvider obj, string strLicenseKey)
			{
				StructRef = obj;
				StructString = strLicenseKey;
			}
			public override string LicenseKey
			{
				get
				{
					return StructString;
				}
			}
			public override void Dispose()
			{
				StructRef = null;
				StructString = null;
			}
		}

		/// <summary>
		/// Has the same members as ValidLicense, so the two differ only in their type.
		/// </summary>
		internal class InvalidLicense : License
		{
			private ReportLicenseProvider StructRef;
			private string StructString;

			public InvalidLicense(ReportLicenseProvider owner, string strLicenseKey)
			{
				StructRef = owner;
				StructString = strLicenseKey;
			}

			public override string LicenseKey 
			{
				get 
				{
					return StructString;
				}
			}

			public override void Dispose()
			{
				StructRef = null;
				StructString = null;
			}
		}

		#endregion

	}
	#endregion
}
