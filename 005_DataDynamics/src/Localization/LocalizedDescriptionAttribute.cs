/*
 * Provides a DescriptionAttribute whose constructor string is a resource key. On the first read of
 * Description, the key is replaced by the matching text from a ResourceManager shared by every
 * instance. That manager is built lazily from a static base name against the executing assembly.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Localization
{
	/// <summary>
	/// Description attribute whose text is looked up in a resource table.
	/// </summary>
	[AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private static ResourceManager s_resourceManager;
		private static string s_resourceBaseName;
		/// <summary>
		/// Set before GetString, so the lookup runs at most once per instance, even if it throws.
		/// </summary>
		private bool m_localized = false;

		internal LocalizedDescriptionAttribute(string resourceName) : base(resourceName)
		{
		}

		internal LocalizedDescriptionAttribute(string resourceName, string resourceBaseName) : base(resourceName)
		{
			// Overwrites the static base name shared by every instance.
			s_resourceBaseName = resourceBaseName;
		}

		/// <summary>
		/// Has no effect once the manager exists, because DefaultResourceManager builds one only
		/// while it is null.
		/// </summary>
		internal static string ResourceBaseName
		{
			set
			{
				s_resourceBaseName = value;
			}
		}

		public static ResourceManager DefaultResourceManager
		{
			get
			{
				if (s_resourceManager == null)
				{
					// With no base name, null comes back, and Description returns the key and
					// tries again on the next read.
					if (s_resourceBaseName == null)
						return null;
					if (s_resourceBaseName.Length == 0)
						return null;
					s_resourceManager = new ResourceManager(s_resourceBaseName, Assembly.GetExecutingAssembly());
				}
				return s_resourceManager;
			}
			set
			{
				s_resourceManager = value;
			}
		}

		public override string Description
		{
			get
			{
				if (!m_localized)
				{
					try
					{
						ResourceManager manager = DefaultResourceManager;
						if (manager == null)
							return base.Description;

						// Locking the shared manager serializes lookups across instances.
						lock (manager)
						{
							m_localized = true;
							DescriptionValue = DefaultResourceManager.GetString(base.Description);
						}
					}
					catch (ArgumentNullException)
					{
					}
					catch (InvalidOperationException)
					{
					}
					catch (MissingManifestResourceException)
					{
					}
				}
				return DescriptionValue;
			}
		}
	}
}
