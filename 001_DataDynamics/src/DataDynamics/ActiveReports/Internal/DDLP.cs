using System;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;

namespace DataDynamics.ActiveReports.Internal
{
	#region DDLP
	/// <summary>
	/// License provider for the report components.
	/// </summary>
	public class DDLP : LicenseProvider
	{
		readonly Guid m_licenseType;
		public static string m_kValue;
		public static string m_kValuePro;
		static readonly byte[] m_byPublicKey;

		#region GetLicense

		/// <summary>
		/// Gets the license for the given type.
		/// </summary>
		/// <returns><see cref="License"/>.</returns>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string strLicense;

			// Opened only once; a missing "Licenses" key leaves hklm null, which the design-time
			// branch treats as unlicensed.
			RegistryKey hklm = Registry.ClassesRoot.OpenSubKey("Licenses");
			//In design mode, read the license from the registry
			if (context.UsageMode == LicenseUsageMode.Designtime)
			{
                // The registry subkey is named by the GUID string of m_licenseType, and its
                // default value holds the key.
                RegistryKey productKey = hklm == null ? null : hklm.OpenSubKey(m_licenseType.ToString());
				if (productKey == null)
					return new DesignTimeLicense(this, "");

				// Get the license key from the registry
				strLicense = (string) productKey.GetValue(null);

                // Either the standard or the pro value is accepted, but the standard value is
                // always the one saved and returned below.
                if (m_kValue != strLicense && m_kValuePro != strLicense)
					return new DesignTimeLicense(this, "");
				// Save the license key in our config file
				context.SetSavedLicenseKey(type, m_kValue);
				// Return the license information
				return new DesignTimeLicense(this, m_kValue);
			}

			// RUNTIME

			// Compare the license in the context with the license in the config file
			strLicense = context.GetSavedLicenseKey(type, null);

            // Both matches yield a license carrying m_kValue; any other saved key, including null,
            // returns null.
            if (m_kValue == strLicense)
                return new RuntimeRegLicense(this, m_kValue);
            else if (m_kValuePro == strLicense)
                return new RuntimeRegLicense(this, m_kValue);

			return null;
		}

		#endregion

		#region LicenseClasses

		#region RuntimeRegLicense
		/// <summary>
		/// Summary description for RuntimeRegLicense.
		/// </summary>
		public class RuntimeRegLicense : License
		{
			DDLP m_owner;
			string m_strLicenseKey;

			/// <summary>
			/// Initializes a new instance of the RuntimeRegLicense class.
			/// </summary>
			public RuntimeRegLicense()
			{
				m_owner = null;
				m_strLicenseKey = null;
			}

			/// <summary>
			/// Initializes a new instance of the RuntimeRegLicense class.
			/// </summary>
			public RuntimeRegLicense(DDLP obj, string strLicenseKey)
			{
				m_owner = obj;
				m_strLicenseKey = strLicenseKey;
			}

			public override string LicenseKey
			{
				get { return m_strLicenseKey; }
			}

			public override void Dispose()
			{
				m_owner = null;
				m_strLicenseKey = null;
			}

		}
		#endregion

		#region DesignTimeLicense
		/// <summary>
		/// Summary description for DesignTimeLicense.
		/// </summary>
		public class DesignTimeLicense : License
		{
			DDLP m_owner;
			string m_strLicenseKey;

			/// <summary>
			/// Initializes a new instance of the DesignTimeLicense class.
			/// </summary>
			public DesignTimeLicense(DDLP owner, string strLicenseKey)
			{
				m_owner = owner;
				m_strLicenseKey = strLicenseKey;
			}

			public override string LicenseKey
			{
				get { return m_strLicenseKey; }
			}

			public override void Dispose()
			{
				m_owner = null;
				m_strLicenseKey = null;
			}

		}
		#endregion

		#endregion

		/// <summary>
		/// Expects four comma-separated parts: three inputs to the checker and a 20-character key
		/// compared against its output.
		/// </summary>
		public static bool ValidateAppSettingsKey(string key)
		{
			string keyValue = key;
			string[] splitKeys = keyValue.Split(new[] { ',' });

			// A string with three commas gives four parts; any other count is rejected before the
			// embedded data is loaded.
			if (splitKeys.Length != 4)
				return false;

			// verify license key
			// extract public key from the internal resource
			byte[] privateKey = ActiveReports.Utility.Memory.fda(m_byPublicKey);

			// load assembly 'key' from memory
			Assembly asm = Assembly.Load(privateKey);
			// Forces every type in the loaded assembly to be resolved before an instance is
			// created.
			asm.GetTypes();

			// create instance of 'CKC' type
			object obj = asm.CreateInstance("WKG.CKC");

			// invoke method 'CK' of type 'CKC'
			object rslt = obj.GetType().GetMethod("CK").Invoke(obj, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance, Type.DefaultBinder, new object[] { splitKeys[0], splitKeys[1], splitKeys[2], m_kValuePro }, null);
			// A non-string result becomes null, and ToCharArray then throws instead of returning
			// false.
			var result = rslt as string;

			var computedKey = result.ToCharArray();
			var storedKey = splitKeys[3].ToCharArray();

			// These seven positions (0, 4, 5, 11, 12, 18, 19) are excluded from the comparison by
			// setting them to the same character on both sides.
			computedKey[19] = 'x';
			computedKey[18] = 'x';
			computedKey[12] = 'x';
			computedKey[5] = 'x';
			computedKey[4] = 'x';
			computedKey[0] = 'x';
			computedKey[11] = 'x';

			// Both arrays must hold at least 20 characters or these writes throw.
			storedKey[19] = 'x';
			storedKey[18] = 'x';
			storedKey[12] = 'x';
			storedKey[5] = 'x';
			storedKey[4] = 'x';
			storedKey[0] = 'x';
			storedKey[11] = 'x';

			bool isValidProKey = true;
			int i = 0;
			// The loop runs all 20 positions even after a mismatch.
			for (; i < 20; i++)
			{
				if (computedKey[i] != storedKey[i])
				{
					isValidProKey = false;
				}
			}

			// When the pro value gives no match, the same parts are checked again against
			// m_kValue.
			if (!isValidProKey)
			{
				keyValue = key;
                splitKeys = keyValue.Split(new[] { ',' });

                rslt = obj.GetType().GetMethod("CK").Invoke(obj, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance, Type.DefaultBinder, new object[] { splitKeys[0], splitKeys[1], splitKeys[2], m_kValue }, null);
                result = rslt as string;

                computedKey = result.ToCharArray();
			    storedKey = splitKeys[3].ToCharArray();

                computedKey[19] = 'x';
                computedKey[18] = 'x';
                computedKey[12] = 'x';
                computedKey[5] = 'x';
                computedKey[4] = 'x';
                computedKey[0] = 'x';
                computedKey[11] = 'x';

                storedKey[19] = 'x';
                storedKey[18] = 'x';
                storedKey[12] = 'x';
                storedKey[5] = 'x';
                storedKey[4] = 'x';
                storedKey[0] = 'x';
                storedKey[11] = 'x';

                isValidProKey = true;
                for (i = 0; i < 20; i++)
                {
                    if (computedKey[i] != storedKey[i])
                    {
                        isValidProKey = false;
                    }
                }
			}

			// True if either the pro or the standard check matched.
			return isValidProKey;
		}
		
	}
	#endregion
}
