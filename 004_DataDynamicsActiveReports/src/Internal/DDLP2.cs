/*
 * Supplies component licenses and checks comma-separated application keys. At design time,
 * GetLicense reads a value from the Licenses registry hive and compares it with a constant. On a
 * match it saves that value into the license context, so a later runtime call can find it and
 * return a design license. ValidateAppSettingsKey loads an assembly from a byte array and calls
 * its CK method with the first three key fields and a constant. It then compares the result with
 * the fourth field, with some character positions masked out, and retries once with a second
 * constant.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using DataDynamics.ActiveReports.Internal;

namespace DataDynamics.ActiveReports.Internal
{
	public class DDLP2 : System.ComponentModel.LicenseProvider
	{
        /// <summary>
        /// This is the expected key text. Both the registry value and the saved runtime key are
        /// checked against it by string equality.
        /// </summary>
        internal const string m_kValue = "LICENSE_KEY_PLACEHOLDER";

		/// <summary>
		/// Its string form names the subkey that GetLicense opens under the Licenses hive.
		/// </summary>
		private readonly Guid m_lkey;

        private static readonly byte[] encKey = new byte[] { /* ENCRYPTION_KEY_PLACEHOLDER */ };

        /// <summary>
        /// Returned only at runtime, when the saved key equals m_kValue. It just carries that key.
        /// </summary>
        internal class LicenseDesign : System.ComponentModel.License
        {
            DDLP2 m_owner;
            string m_strLicenseKey;

            public LicenseDesign(DDLP2 obj, string strLicenseKey)
            {
                m_owner = obj;
                m_strLicenseKey = strLicenseKey;
            }

            public override void Dispose()
            {
                m_owner = null;
                m_strLicenseKey = null;
            }

            public override string LicenseKey
            {
                get { return m_strLicenseKey; }
            }
        }
		
		/// <summary>
		/// Every design-time path returns this type. LicenseKey is empty unless the registry value
		/// matched m_kValue.
		/// </summary>
		private class LicenseTrial : System.ComponentModel.License
		{
			DDLP2 m_owner;
			string m_strLicenseKey;

			public LicenseTrial(DDLP2 owner, string strLicenseKey)
			{
				m_owner = owner;
				m_strLicenseKey = strLicenseKey;
			}
			
			public override void Dispose()
			{
				m_owner = null;
				m_strLicenseKey = null;
			}

			public override string LicenseKey
			{
				get { return m_strLicenseKey; }
			}
		}
		
		// Default constructor
		public DDLP2()
		{
        }

        /// <summary>
        /// At design time a LicenseTrial always comes back, so only its key tells a match from a
        /// miss. At runtime the result is a LicenseDesign on a saved-key match, and null otherwise.
        /// </summary>
        public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions)
        {
            string lic = null;
            RegistryKey licensesKey;
            licensesKey = Registry.ClassesRoot.OpenSubKey("Licenses");

            if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
            {

                RegistryKey licenseKey;
                licenseKey = licensesKey.OpenSubKey(m_lkey.ToString());

                if (licenseKey == null)
                {
                    return new LicenseTrial(this, "");
                }


                // The key is stored as the subkey's default (unnamed) value.
                lic = (string)licenseKey.GetValue(null);
                if (m_kValue != lic)
                {
                    return new LicenseTrial(this, "");
                }

                // Saving the key here is what lets the runtime branch later find it through
                // GetSavedLicenseKey.
                context.SetSavedLicenseKey(type, lic);
                return new LicenseTrial(this, lic);
            }
            else
            {
                // Reads the key that was recorded for this type at design time.
                lic = context.GetSavedLicenseKey(type, null);

                if (m_kValue == lic)
                {
                    return new LicenseDesign(this, m_kValue);
                }
                else
                {
                    return null;
                }
            }
        }

        public static bool ValidateAppSettingsKey(string key)
        {
            // Expects exactly four fields, for example "a,b,c,d". Any other count fails before the
            // assembly is loaded.
            string[] arr = key.Split(new char[] { ',' });
            if (arr.Length != 4)
            {
                return false;
            }

            byte[] wkgc = f.bj.abg(encKey);
            Assembly assm = System.Reflection.Assembly.Load(wkgc);
            System.Type[] all = assm.GetTypes();
            System.Object obj = assm.CreateInstance("WKG.CKC");

            // CK receives fields 0 to 2 plus DDLP.m_kValuePro. Its string result is then compared
            // with field 3.
            System.Object s2 = obj.GetType().GetMethod("CK").Invoke(obj, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, System.Type.DefaultBinder, new object[] { arr[0], arr[1], arr[2], DDLP.m_kValuePro }, null);
            string sks = s2 as string;
            char[] sks_chars = sks.ToCharArray();
            char[] ks0_chars = arr[3].ToCharArray();

            // Positions 0, 4, 5, 11, 12, 18 and 19 are overwritten with 'x' in both arrays, so
            // they never affect the match. Both strings need at least 20 characters.
            sks_chars[19] = 'x';
            sks_chars[18] = 'x';
            sks_chars[12] = 'x';
            sks_chars[5] = 'x';
            sks_chars[4] = 'x';
            sks_chars[0] = 'x';
            sks_chars[11] = 'x';
            ks0_chars[19] = 'x';
            ks0_chars[18] = 'x';
            ks0_chars[12] = 'x';
            ks0_chars[5] = 'x';
            ks0_chars[4] = 'x';
            ks0_chars[0] = 'x';
            ks0_chars[11] = 'x';

            bool bIsCorrect = true;
            // Only the first 20 characters are compared, so anything beyond them in either string
            // is ignored.
            for (int q = 0; q < 20; q++)
            {
                if (sks_chars[q] != ks0_chars[q])
                {
                    bIsCorrect = false;
                }
            }
            if (!bIsCorrect)
            {
                // Second pass: repeats the same masking and comparison, with DDLP.m_kValue in
                // place of m_kValuePro.
                arr = key.Split(new char[] { ',' });

                s2 = obj.GetType().GetMethod("CK").Invoke(obj, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, System.Type.DefaultBinder, new object[] { arr[0], arr[1], arr[2], DDLP.m_kValue }, null);
                sks = s2 as string;
                sks_chars = sks.ToCharArray();
                ks0_chars = arr[3].ToCharArray();

                sks_chars[19] = 'x';
                sks_chars[18] = 'x';
                sks_chars[12] = 'x';
                sks_chars[5] = 'x';
                sks_chars[4] = 'x';
                sks_chars[0] = 'x';
                sks_chars[11] = 'x';
                ks0_chars[19] = 'x';
                ks0_chars[18] = 'x';
                ks0_chars[12] = 'x';
                ks0_chars[5] = 'x';
                ks0_chars[4] = 'x';
                ks0_chars[0] = 'x';
                ks0_chars[11] = 'x';

                bIsCorrect = true;
                for (int q = 0; q < 20; q++)
                {
                    if (sks_chars[q] != ks0_chars[q])
                    {
                        bIsCorrect = false;
                    }
                }
            }

            // True if either pass matched every unmasked position.
            return bIsCorrect;
        }
    }
}
