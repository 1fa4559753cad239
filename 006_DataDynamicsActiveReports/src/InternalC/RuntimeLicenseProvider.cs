/*
 * Supplies component licenses and checks keys. At design time GetLicense reads the default value
 * of a registry key under HKEY_CLASSES_ROOT\Licenses named after the class id and, if it equals
 * the expected key, saves it in the license context. At run time it returns a ValidatedLicense
 * only when the saved key matches, and null otherwise. ValidateAppSettingsKey splits a
 * comma-separated key into four parts, asks an assembly loaded from bytes to compute a check
 * string from the first three parts, and compares that string with the fourth part, retrying with
 * a second value if the first comparison fails.
 */
using System;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.InternalC
{
	/// <summary>
	/// License provider class.
	/// </summary>
	public class RuntimeLicenseProvider:LicenseProvider
	{
		internal const string ExpectedLicenseKey="LICENSE_KEY_PLACEHOLDER";
		private readonly Guid licenseClassId=new Guid("11000818-035e-3857-0032-850621780115");
		private static readonly byte[] validatorData=new byte[] {122,95,92,41,29,29,22,31,32,22,11,42,22,82,68,70,93,70,67,56,52,32,92,29,22,68,56,41,29,29,27,25,53,70,31,61,26,53,70,66,85,87,75,70,40};
		
		public override License GetLicense(LicenseContext context,Type type,object instance,bool allowExceptions)
		{
			string lickey;			
			RegistryKey rk = Registry.ClassesRoot.OpenSubKey("Licenses");			

			// At design time the result is always an UnlicensedLicense; it carries the found key
			// on a match and an empty string otherwise.
			if (context.UsageMode==LicenseUsageMode.Designtime)
			{
				RegistryKey rk2 = rk.OpenSubKey(licenseClassId.ToString());
				if (rk2==null)
					return new UnlicensedLicense(this,"");
				lickey=(string)rk2.GetValue(null);
				if (ExpectedLicenseKey!=lickey)
					return new UnlicensedLicense(this,"");				
				// Saving the key lets the run-time branch below find it through
				// GetSavedLicenseKey.
				context.SetSavedLicenseKey(type,lickey);
				return new UnlicensedLicense(this,lickey);
			}	
			// At run time the key saved at design time must equal the expected key exactly;
			// allowExceptions is not consulted, and a mismatch gives null.
			lickey=context.GetSavedLicenseKey(type,null);
			if (ExpectedLicenseKey==lickey)
				return new ValidatedLicense(this,ExpectedLicenseKey);
			return null;			
		}

		

		public static bool ValidateAppSettingsKey(string key)
		{
			bool IsValidKey=false;
			try
			{
				// If the reflection demand fails, the catch below makes the method return false.
				ReflectionPermission rp = new ReflectionPermission(ReflectionPermissionFlag.MemberAccess);
				rp.Demand();
				// get SPT
				string[] sptMas = key.Split(',');
				// The key must have exactly four comma-separated parts.
				if (sptMas.Length!=4)
					return false;

				//get assembly
				byte[] bytes=global::Notifications.ca.avn(validatorData);
				Assembly lic=Assembly.Load(bytes);
				System.Type[] types=lic.GetTypes();
				object p=lic.CreateInstance("WKG.CKC");
				
				// CK receives the first three parts and a value from DDLP and returns the string
				// that the fourth part is compared with.
				object r=p.GetType().GetMethod("CK").Invoke(
					p,
					BindingFlags.Instance|BindingFlags.Public|BindingFlags.InvokeMethod,
					null,
					new object[]{sptMas[0],sptMas[1],sptMas[2],DDLP.KValuePro},									
					null );
								
				string mfgMatch = (String) r; 

				char[] validChars = mfgMatch.ToCharArray(); 
				char[] checkChars = sptMas[3].ToCharArray(); 							
				// Positions 0, 4, 5, 11, 12, 18 and 19 are overwritten in both arrays, so the
				// strings need to agree only at the other 13 of the first 20 characters.
				validChars[19]='x';
				validChars[18]='x';
				validChars[12]='x';				
				validChars[5]='x';
				validChars[4]='x';
				validChars[0]='x';
				validChars[11]='x';

				checkChars[19]='x';
				checkChars[18]='x';
				checkChars[12]='x';
				checkChars[5]='x';
				checkChars[4]='x';
				checkChars[0]='x';
				checkChars[11]='x';
				
				bool isValid=true;
				int i;
				// Only the first 20 characters are compared; a shorter string throws, and the
				// catch turns that into false.
				for (i = 0; i < 20; ++i)          
				{                         
					if ( validChars[i] != checkChars[i] )
					{                                  
						isValid = false;                    
					}              
				}
				// On a mismatch the same check is repeated with DDLP.KValue in place of
				// DDLP.KValuePro, and the second pass decides the result.
				if (!isValid)
				{
					sptMas = key.Split(','); 
					r=p.GetType().GetMethod("CK").Invoke(
						p,
						BindingFlags.Instance|BindingFlags.Public|BindingFlags.InvokeMethod,
						null,
						new object[]{sptMas[0],sptMas[1],sptMas[2],DDLP.KValue},									
						null );
								
					mfgMatch = (String) r; 

					validChars = mfgMatch.ToCharArray(); 
					checkChars = sptMas[3].ToCharArray(); 							
					validChars[19]='x';
					validChars[18]='x';
					validChars[12]='x';				
					validChars[5]='x';
					validChars[4]='x';
					validChars[0]='x';
					validChars[11]='x';

					checkChars[19]='x';
					checkChars[18]='x';
					checkChars[12]='x';
					checkChars[5]='x';
					checkChars[4]='x';
					checkChars[0]='x';
					checkChars[11]='x';

					isValid=true;
					for(i=0;i<20;i++)
					{
						if(validChars[i]!=checkChars[i])
							isValid=false;
					}
				}
				IsValidKey=isValid;

			}
			catch(Exception)
			{
			}
			// Stays false when any step above throws.
			return IsValidKey;
		}
		
		/// <summary>
		/// Returned at run time when the saved key matches; Dispose drops its references.
		/// </summary>
		internal class ValidatedLicense:License
		{
			private RuntimeLicenseProvider owner;
			private string licenseKey;

			public ValidatedLicense(RuntimeLicenseProvider obj,string strLicenseKey)
			{
				owner=obj;
				licenseKey=strLicenseKey;
			}

			public override string LicenseKey
			{
				get
				{
					return licenseKey;
				}
			}
			public override void Dispose()
			{
				owner=null;
				licenseKey=null;	
			}
		}
		
		/// <summary>
		/// Returned at design time, carrying either the found key or an empty string.
		/// </summary>
		internal class UnlicensedLicense:License
		{
			private RuntimeLicenseProvider provider;
			private string licenseKey;

			public UnlicensedLicense(RuntimeLicenseProvider owner,string strLicenseKey)
			{
				provider=owner;
				licenseKey=strLicenseKey;
			}

			public override string LicenseKey
			{
				get
				{
					return licenseKey;
				}
			}
			public override void Dispose()
			{
				provider=null;
				licenseKey=null;
			}
		}
	}
}
