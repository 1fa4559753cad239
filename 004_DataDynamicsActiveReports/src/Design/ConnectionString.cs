/*
 * Parses a semicolon-separated key=value connection string into a case-insensitive dictionary and
 * records, for each recognised synonym, which spelling the string actually used. The string
 * constructor splits the text outside double quotes, trims both sides of each pair and fills both
 * tables. Translate maps a standard key such as data source back to the spelling in use, so the
 * named properties read and write whichever key is present, while the indexer does a raw lookup.
 * Comparison and output methods work from these stored pairs.
 */
using System.Collections;
using System.Collections.Specialized;

namespace DataDynamics.ActiveReports.Design
{
	public class ConnectionString : System.ICloneable
	{
		private static string AddrSynonym = "addr";
		private static string AddressSynonym = "address";
		private static string AppSynonym = "app";
		private static string ConnectionTimeoutSynonym = "connection timeout";
		private static string DatabaseSynonym = "database";
		private static string ExtendedPropertiesSynonym = "extended properties";
		private static string InitialFileNameSynonym = "initial file name";
		private static string LanguageSynonym = "language";
		private static string NetSynonym = "net";
		private static string NetworkAddressSynonym = "network address";
		private static string NetworkSynonym = "network";
		private static string PersistSecurityInfoSynonym = "persistsecurityinfo";
		private static string PwdSynonym = "pwd";
		private static string ServerSynonym = "server";
		private static string TimeoutSynonym = "timeout";
		private static string TrustedConnectionSynonym = "trusted connection";
		private static string UidSynonym = "uid";
		private static string WsidSynonym = "wsid";
		public static string ApplicationNameKey = "application name";
		public static string AttachDBFileNameKey = "attachdbfilename";
		public static string ConnectTimeoutKey = "connect timeout";
		public static string ConnectionLifeTimeKey = "connection lifetime";
		public static string ConnectionResetKey = "connection reset";
		public static string CurrentLanguageKey = "current language";
		public static string DataSourceKey = "data source";
		public static string EnlistKey = "enlist";
		public static string InitialCatalogKey = "initial catalog";
		public static string IntegratedSecurityKey = "integrated security";
		public static string MaxPoolSizeKey = "max pool size";
		public static string MinPoolSizeKey = "min pool size";
		public static string NetworkLibraryKey = "network library";
		public static string PacketSizeKey = "packet size";
		public static string PasswordKey = "password";
		public static string PersistSecurityInfoKey = "persist security info";
		public static string PoolingKey = "pooling";
		public static string PromptKey = "prompt";
		public static string ProviderKey = "provider";
		public static string UserIdKey = "user id";
		public static string WindowHandleKey = "window handle";
		public static string WorkstationIdKey = "workstation id";
		/// <summary>
		/// Shared by all instances and built lazily by EnsureSynonyms; it maps an alternative
		/// keyword to its standard key.
		/// </summary>
		private static StringDictionary synonyms = null;
		/// <summary>
		/// Parsed pairs keyed by the key as written. StringDictionary folds keys to lower case, so
		/// lookups ignore case.
		/// </summary>
		private StringDictionary properties;
		/// <summary>
		/// Maps a standard key to the synonym that appeared in the source string. For example,
		/// Server=x stores data source -&gt; server.
		/// </summary>
		private StringDictionary translations;

		/// <summary>
		/// Uses both dictionaries as given without copying them, so later edits through this
		/// instance change the caller's tables.
		/// </summary>
		public ConnectionString(StringDictionary propertyTable, StringDictionary translationTable)
		{
			properties = propertyTable;
			translations = translationTable;
		}

		public ConnectionString(string connectionString)
		{
			properties = new StringDictionary();
			translations = new StringDictionary();

			int equalsIndex;
			string key;
			string value;
			string standardKey;
			// Conditions without an '=' are skipped, including the empty ones produced by ";;".
			foreach (string condition in SplitConditions(connectionString))
			{
				equalsIndex = condition.IndexOf('=');
				if (equalsIndex != -1)
				{
					key = condition.Substring(0, equalsIndex).Trim();
					value = condition.Substring(equalsIndex + 1).Trim();
					// StringDictionary.Add throws on a duplicate key, ignoring case, so
					// "Server=a;server=b" fails. A synonym and its standard key, such as server
					// and data source, are stored as two separate entries.
					properties.Add(key, value);
					standardKey = Synonym(key);
					// Standard keys themselves return null here, so only synonyms get a
					// translation. If two synonyms of one key appear, the later one wins.
					if (standardKey != null)
					{
						translations[standardKey] = key;
					}
				}
			}
		}
		public string[] SqlDbKeywords
		{
			get
			{
				// Builds a fresh array on every call, so a caller may change it without affecting
				// other callers.
				return new string[]{ApplicationNameKey, AttachDBFileNameKey, ConnectTimeoutKey, CurrentLanguageKey, DataSourceKey, InitialCatalogKey, IntegratedSecurityKey, NetworkLibraryKey, PasswordKey, PersistSecurityInfoKey, UserIdKey, WorkstationIdKey, ConnectionLifeTimeKey, ConnectionResetKey, EnlistKey, MaxPoolSizeKey, MinPoolSizeKey, PacketSizeKey, PoolingKey};
			}
		}
		/// <summary>
		/// The key is trimmed, and the lookup ignores case. So " Server" gives data source, and an
		/// unknown or already standard key gives null.
		/// </summary>
		public static string Synonym(string key)
		{
			EnsureSynonyms();
			return synonyms[key.Trim()];
		}

		/// <summary>
		/// Several synonyms map to the same standard key. For example, addr, address, network
		/// address and server all map to data source.
		/// </summary>
		private static void EnsureSynonyms()
		{
			if (synonyms == null)
			{
				synonyms = new StringDictionary();
				synonyms.Add(AddrSynonym, DataSourceKey);
				synonyms.Add(AddressSynonym, DataSourceKey);
				synonyms.Add(ConnectionTimeoutSynonym, ConnectTimeoutKey);
				synonyms.Add(DatabaseSynonym, InitialCatalogKey);
				synonyms.Add(ExtendedPropertiesSynonym, AttachDBFileNameKey);
				synonyms.Add(InitialFileNameSynonym, AttachDBFileNameKey);
				synonyms.Add(LanguageSynonym, CurrentLanguageKey);
				synonyms.Add(NetSynonym, NetworkLibraryKey);
				synonyms.Add(NetworkAddressSynonym, DataSourceKey);
				synonyms.Add(NetworkSynonym, NetworkLibraryKey);
				synonyms.Add(PwdSynonym, PasswordKey);
				synonyms.Add(PersistSecurityInfoSynonym, PersistSecurityInfoKey);
				synonyms.Add(ServerSynonym, DataSourceKey);
				synonyms.Add(TimeoutSynonym, ConnectTimeoutKey);
				synonyms.Add("trusted_connection", IntegratedSecurityKey);
				synonyms.Add(UidSynonym, UserIdKey);
				synonyms.Add(WsidSynonym, WorkstationIdKey);
				synonyms.Add(AppSynonym, ApplicationNameKey);
			}
		}

		/// <summary>
		/// With keywords, each key is looked up raw, without synonym translation. So server=x and
		/// data source=x differ when compared on data source.
		/// </summary>
		public bool CompareUsing(ConnectionString connection, string[] keywords)
		{
			if (keywords == null || keywords.Length == 0)
			{
				return Equals(connection);
			}
			foreach (string key in keywords)
			{
				if (!StringEqual(this[key], connection[key]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Both strings are parsed first, so any parse error, such as a duplicate key, comes from
		/// here.
		/// </summary>
		public static bool Equivalent(string connectionString1, string connectionString2)
		{
			ConnectionString connection1 = new ConnectionString(connectionString1);
			ConnectionString connection2 = new ConnectionString(connectionString2);
			return connection1.Equivalent(connection2);
		}

		/// <summary>
		/// Integrated security must match exactly, including null on both sides. The user id is
		/// compared only when integrated security is not set.
		/// </summary>
		public bool Equivalent(ConnectionString connection)
		{
			// The values are compared with ordinal, case-sensitive equality, so True and true do
			// not match.
			if (StringEqual(IntegratedSecurity, connection.IntegratedSecurity))
			{
				if (IntegratedSecurity == null)
				{
					return StringEqual(Source, connection.Source) && StringEqual(Catalog, connection.Catalog) && StringEqual(UserName, connection.UserName);
				}
				return StringEqual(Source, connection.Source) && StringEqual(Catalog, connection.Catalog);
			}
			return false;
		}

		/// <summary>
		/// A double quote toggles quoted mode, and semicolons inside quotes do not split. For
		/// example, a="x;y";b=2 gives a="x;y" and b=2, with the quotes kept in the value.
		/// </summary>
		private string[] SplitConditions(string connectionString)
		{
			ArrayList conditions = new ArrayList();
			int i;
			int start = 0;
			int length = connectionString.Length;
			bool inQuotes = false;
			for (i = 0; i < length; i++)
			{
				char ch = connectionString[i];
				if (ch == '"')
				{
					inQuotes = !inQuotes;
				}
				if ((ch == ';') && (!inQuotes))
				{
					conditions.Add(connectionString.Substring(start, i - start));
					start = (i + 1);
				}
			}
			// Adds text after the last separator. A trailing ';' adds no extra entry.
			if (start < length)
			{
				conditions.Add(connectionString.Substring(start, length - start));
			}
			return (string[])conditions.ToArray(typeof(string));
		}

		public ConnectionString FilterUsing(string[] keywords)
		{
			// Round-trips through ToStringUsing and the parser. Keywords are looked up raw, so
			// only keys stored under exactly those names survive.
			return new ConnectionString(ToStringUsing(keywords));
		}

		public bool HasLoginInformation()
		{
			// Integrated security counts whatever its value. A user id alone, without a password,
			// does not.
			return (UserName != null && Password != null) || IntegratedSecurity != null;
		}

		public bool IsEmpty()
		{
			// Entries set to null through the indexer still count, so such a string is not empty.
			return Count == 0;
		}

		public void Remove(string key)
		{
			// Unlike the indexer, the key is not trimmed before removal.
			properties.Remove(key);
		}
		object System.ICloneable.Clone()
		{
			// Copies both tables so that edits to the clone leave this instance unchanged.
			return new ConnectionString(CopyOf(properties), CopyOf(translations));
		}

		private static StringDictionary CopyOf(StringDictionary source)
		{
			StringDictionary copy = new StringDictionary();
			foreach (DictionaryEntry entry in source)
			{
				copy.Add((string)entry.Key, (string)entry.Value);
			}
			return copy;
		}

		public override string ToString()
		{
			string result = "";
			string[] keys = new string[Count];
			string[] values = new string[Count];
			// Keys and values are copied separately and paired by index, relying on both
			// collections enumerating the same underlying table in the same order.
			properties.Keys.CopyTo(keys, 0);
			properties.Values.CopyTo(values, 0);
			for (int i = 0; i < Count; i++)
			{
				if (result.Length != 0)
				{
					result += ";";
				}
				// Keys come out lower-cased, in hashtable order rather than source order. A null
				// value is written as key= with nothing after it.
				result = result + keys[i] + "=" + values[i];
			}
			return result;
		}

		public string ToStringUsing(string[] keywords)
		{
			string result = "";
			string value;
			// Output follows the keyword order. Keywords whose value is null are left out.
			foreach (string keyword in keywords)
			{
				value = this[keyword];
				if (value != null)
				{
					if (result.Length != 0)
					{
						result += ";";
					}
					result = result + keyword + "=" + value;
				}
			}
			return result;
		}

		public string Translate(string key)
		{
			// Returns the synonym spelling when one was parsed, otherwise the trimmed key. With
			// Server=x, Translate("data source") gives server, so Source reads
			// properties["server"].
			string trimmed = key.Trim();
			string translation = translations[trimmed];
			if (translation == null)
			{
				return trimmed;
			}
			return translation;
		}

		public string Catalog
		{
			get
			{
				return this[Translate("initial catalog")];
			}
			set
			{
				this[Translate("initial catalog")] = value;
			}
		}

		public int Count
		{
			get
			{
				return properties.Count;
			}
		}

		public string IntegratedSecurity
		{
			get
			{
				return this[Translate("integrated security")];
			}
			set
			{
				this[Translate("integrated security")] = value;
			}
		}

		public string this[string key]
		{
			get
			{
				return properties[key.Trim()];
			}
			set
			{
				// Setting null keeps the key with a null value rather than removing it. Non-null
				// values are trimmed.
				if (value != null)
				{
					properties[key.Trim()] = value.Trim();
				}
				else
				{
					properties[key.Trim()] = null;
				}
			}
		}

		public string Password
		{
			get
			{
				return this[Translate("password")];
			}
			set
			{
				this[Translate("password")] = value;
			}
		}

		public string Prompt
		{
			get
			{
				return this[Translate("prompt")];
			}
			set
			{
				this[Translate("prompt")] = value;
			}
		}

		public string Provider
		{
			get
			{
				return this[Translate("provider")];
			}
			set
			{
				this[Translate("provider")] = value;
			}
		}

		public string Source
		{
			get
			{
				return this[Translate("data source")];
			}
			set
			{
				this[Translate("data source")] = value;
			}
		}

		public string UserName
		{
			get
			{
				return this[Translate("user id")];
			}
			set
			{
				this[Translate("user id")] = value;
			}
		}

		public string WindowHandle
		{
			get
			{
				return this[Translate("window handle")];
			}
			set
			{
				this[Translate("window handle")] = value;
			}
		}

		/// <summary>
		/// This is ordinal equality that treats two nulls as equal and null versus non-null as
		/// unequal.
		/// </summary>
		public static bool StringEqual(string str1, string str2)
		{
			if (str1 != null && str2 != null)
			{
				return str1 == str2;
			}
			return string.Equals(str1, str2);
		}
	}
}
