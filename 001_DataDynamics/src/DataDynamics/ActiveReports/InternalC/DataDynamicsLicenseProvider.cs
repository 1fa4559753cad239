/*
 * Decides whether the report components are licensed, through the LicenseProvider hooks of
 * System.ComponentModel. At design time GetLicense compares a registry value with two constant
 * keys and, on a match, saves the standard key in the license context; at run time it reads that
 * saved key back and returns a RuntimeRegLicense or null. ValidateAppSettingsKey checks a
 * four-part comma-separated key separately, by reflection on the shared static m_Session under a
 * lock on the type.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace DataDynamics.ActiveReports.InternalC
{
	/// <summary>
	/// License provider that checks the registry and the saved license keys.
	/// </summary>
	public class DataDynamicsLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// The registry value and saved key are compared against these two constants; ProKey is
		/// accepted wherever StandardKey is, but every license issued carries StandardKey.
		/// </summary>
		internal const string StandardKey = "aifoiansfnamsnfamnfoawrby";
		internal const string ProKey = "aifaiansfnamsnfamnfaawrby";

		public static string KValue
		{
			get { return StandardKey; }
		}

		public static string KValuePro
		{
			get { return ProKey; }
		}

		/// <summary>
		/// Its string form names the subkey read under HKEY_CLASSES_ROOT\Licenses at design time.
		/// </summary>
		readonly Guid m_LicensedType; 

		private static Assembly m_Assembly;
		private static object m_Session;
		private static readonly byte[] m_KeyData;
		
		public DataDynamicsLicenseProvider()
		{
		}
		
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			Microsoft.Win32.RegistryKey rkParent = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Licenses");
			string stringValue;
			// Design time issues a DesignTimeLicense in every case; its key is empty unless the
			// subkey exists and its default value equals one of the constants.
			if(context.UsageMode == LicenseUsageMode.Designtime)	// Only allow the application to be shown in this control designer if it's also licensed for stand-alone use.
			{
				Microsoft.Win32.RegistryKey rkChild = rkParent.OpenSubKey(m_LicensedType.ToString());	// Read the registry for this specific control type.
				if(rkChild == null)
					return new DesignTimeLicense(this, "");
				else
				{
					stringValue = (string)rkChild.GetValue(null);
					if (StandardKey != stringValue && ProKey != stringValue)
						return new DesignTimeLicense(this, "");
					else
					{
						// Saving StandardKey here, even when the registry held ProKey, is what the
						// runtime branch later reads back from the context.
						context.SetSavedLicenseKey(type, StandardKey);
						return new DesignTimeLicense(this, StandardKey);
					}
				}
			}
			else	// Runtime
			{
				// Run time ignores the registry and checks only the key saved in the context; any
				// other value, including null, returns a null license.
				stringValue = context.GetSavedLicenseKey(type, null);
				if( stringValue == StandardKey)
					// Return a RuntimeLicense (not an unlicensed one) because it's needed by the licensed control if you want that control to work at runtime.
					return new RuntimeRegLicense(this, StandardKey);
				else if( stringValue == ProKey)
					return new RuntimeRegLicense(this, StandardKey);
				else
					return null;
			}
		}

		public static bool ValidateAppSettingsKey(string key)
		{
			bool ret = true;
			try
			{
				// The key must have exactly four comma-separated parts; the first three, with
				// ProKey, go to the public instance method CK on m_Session.
				string[] ss = key.Split(',');
				if(ss.Length != 4)
					return false;
				object obj = null;
				lock (typeof(DataDynamicsLicenseProvider))
				{
					obj = m_Session.GetType().GetMethod("CK").Invoke(m_Session, System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, System.Type.DefaultBinder, new object[]{ ss[0], ss[1], ss[2], ProKey}, null);
				}
				string key1 = obj as string;
				char[] k1 = key1.ToCharArray();
				char[] k2 = ss[3].ToCharArray();
				// Positions 0, 4, 5, 11, 12, 18 and 19 are set to 'x' in both strings, so they
				// never affect the 20-character comparison below.
				k1[0 + 19] = 'x';
				k1[0 + 18] = 'x';
				k1[0 + 12] = 'x';
				k1[0 + 5] = 'x';
				k1[0 + 4] = 'x';
				k1[0 + 0] = 'x';
				k1[0 + 11] = 'x';
				k2[0 + 19] = 'x';
				k2[0 + 18] = 'x';
				k2[0 + 12] = 'x';
				k2[0 + 5] = 'x';
				k2[0 + 4] = 'x';
				k2[0 + 0] = 'x';
				k2[0 + 11] = 'x';
				// A string shorter than 20 characters throws on indexing, and the catch returns
				// false.
				for(int i = 0; i < 20; i++)
					if(k1[i] != k2[i])
						ret = false;

				// On a mismatch the same check repeats with StandardKey as CK's fourth argument;
				// the key is valid if either pass matches.
				if(!ret)
				{
					ss = key.Split(',');
					lock (typeof(DataDynamicsLicenseProvider))
					{
						obj = m_Session.GetType().GetMethod("CK").Invoke(m_Session, System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, System.Type.DefaultBinder, new object[]{ ss[0], ss[1], ss[2], StandardKey}, null);
					}
					key1 = obj as string;
					k1 = key1.ToCharArray();
					k2 = ss[3].ToCharArray();
					k1[0 + 19] = 'x';
					k1[0 + 18] = 'x';
					k1[0 + 12] = 'x';
					k1[0 + 5] = 'x';
					k1[0 + 4] = 'x';
					k1[0 + 0] = 'x';
					k1[0 + 11] = 'x';
					k2[0 + 19] = 'x';
					k2[0 + 18] = 'x';
					k2[0 + 12] = 'x';
					k2[0 + 5] = 'x';
					k2[0 + 4] = 'x';
					k2[0 + 0] = 'x';
					k2[0 + 11] = 'x';
					ret = true;
					for(int i = 0; i < 20; i++)
						if(k1[i] != k2[i])
							ret = false;
				}
			}
			catch(Exception)
			{
				ret = false;
			}

			return ret; 
		}

		/// <summary>
		/// Returned by GetLicense at run time; the parameterless constructor leaves both fields
		/// null.
		/// </summary>
		public class RuntimeRegLicense : License
		{
			private DataDynamicsLicenseProvider m_Parent;
			private string m_strKey;

			public RuntimeRegLicense()
			{
				m_Parent = null;
				m_strKey = null;
			}

			public RuntimeRegLicense(DataDynamicsLicenseProvider obj, string strLicenseKey)
			{
				m_Parent = obj;
				m_strKey = strLicenseKey;
			}
			public override string LicenseKey
			{
				get	{ return m_strKey;}
			}
			/// <summary>
			/// Dispose only clears the fields, so LicenseKey returns null afterwards.
			/// </summary>
			public override void Dispose()
			{
				m_Parent = null;
				m_strKey = null;
				return;
			}
		}

		/// <summary>
		/// Returned at design time, with an empty key when the registry check fails.
		/// </summary>
		public class DesignTimeLicense : License
		{
			private DataDynamicsLicenseProvider m_Parent;
			private string m_strKey;
			public DesignTimeLicense(DataDynamicsLicenseProvider owner, string strLicenseKey)
			{
				this.m_Parent = owner;
				this.m_strKey = strLicenseKey;
			}
			public override string LicenseKey
			{
				get	{ return m_strKey;}
			}
			public override void Dispose()
			{
				m_Parent = null;
				m_strKey = null;
				return;
			}
		}
	}
}
