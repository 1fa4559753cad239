/*
 * Holds per-row layout data and the comparers that order rows and column bands by Position.
 * RowLayout keeps its position, height, its cells, and per-column flags and styles in hybrid
 * dictionaries keyed by column index. LocalizedDescriptionAttribute swaps its text for a resource
 * lookup the first time Description is read. ExportResources creates one shared
 * ResourceManager-backed loader on first use and returns null strings when that loader could not
 * be created.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

namespace Layout
{
	/// <summary>
	/// Sorts entries by their offset.
	/// </summary>
	internal class EntryOffsetComparer : IComparer
	{
		public static readonly EntryOffsetComparer Instance = new EntryOffsetComparer();

		private EntryOffsetComparer() 
		{
		}
		
        // IComparer Members:
		
		public int Compare(object x, object y)
		{
			// Non-ColumnBand arguments, null included, throw ArgumentException.
			if(!(x is ColumnBand))
			{
				throw new System.ArgumentException("x");
			}
			if(!(y is ColumnBand))
			{
				throw new System.ArgumentException("y");
			}
			
			ColumnBand x1 = (ColumnBand)x, y1 = (ColumnBand)y;
			// Compares by Position alone; bands with equal Position compare as equal, and the order among
			// them depends on the sort used.
			float diff = x1.Position - y1.Position;
			if (diff < 0)
			{
				return   -1;
			}

			if (diff > 0)
			{
				return   1;
			}

			return 0;
		}
	}



	/// <summary>
	/// Keeps data for excel row.
	/// </summary>
	internal class RowLayout
	{
		/// <summary>
		/// Only true values are stored, because false removes the key, so the presence of a key is
		/// what marks a flag as set.
		/// </summary>
		private System.Collections.Specialized.HybridDictionary columnFlags;
		private System.Collections.Specialized.HybridDictionary columnStyles;
		private float position;
		private PageItemCollection cells;
		private float height = 0;

		public RowLayout()
		{
			cells = new PageItemCollection();
			columnFlags = new System.Collections.Specialized.HybridDictionary();
			columnStyles = new System.Collections.Specialized.HybridDictionary();
		}

		public RowLayout (float position, float height) : this ()
		{
			this.position = position;
			this.height = height;
		}
	
		/// <summary>
		/// Returns a new list copied from the style keys, so changing the list leaves the stored
		/// styles unchanged.
		/// </summary>
		public System.Collections.ArrayList StyledColumnIndexes
		{
			get
			{
				return new System.Collections.ArrayList(columnStyles.Keys);
			}
		}

		public float Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}

		public float Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// For example, position 10 and height 5.5 give a Bottom of 15.5.
		/// </summary>
		public float Bottom
		{
			get
			{
				return position + height;
			}
		}

		public PageItemCollection Cells
		{
			get
			{
				return cells;
			}
		}


		public bool HasColumnFlag(int columnIndex)
		{
			object obj = columnFlags[columnIndex];
			if (obj == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A row with no cells still counts as non-empty when any column flag is set; column styles
		/// are ignored here.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if (cells.Count > 0)
				{
					return false;
				}
				if (columnFlags.Keys.Count > 0)
				{
					return false;
				}
				return true;
			}
		}
		
		public void SetColumnFlag(int columnIndex, bool value)
		{
			if (value)
			{
				columnFlags[columnIndex] = value;
			}
			else
			{
				columnFlags.Remove(columnIndex);
			}
		
		} 

		
		/// <summary>
		/// Returns null for a column index that has no style, because the dictionary indexer yields
		/// null for a missing key.
		/// </summary>
		public CanvasIteration.StyleContext GetColumnStyle (int columnIndex)
		{
			return (CanvasIteration.StyleContext) columnStyles[columnIndex];
		}

		public void SetColumnStyle (int columnIndex, CanvasIteration.StyleContext value)
		{
			columnStyles[columnIndex] = value;
		}

	} // class RowLayout 

}

namespace Layout
{
	/// <summary>
	/// Sorts rows by their position.
	/// </summary>
	internal class RowPositionComparer : IComparer
	{
		public static readonly RowPositionComparer Instance = new RowPositionComparer();

		private RowPositionComparer() 
		{
		}
		
        // IComparer Members:
		
		public int Compare(object x, object y)
		{
			if(!(x is RowLayout))
			{
				throw new System.ArgumentException("x");
			}
			if(!(y is RowLayout))
			{
				throw new System.ArgumentException("y");
			}
			
			RowLayout x1 = (RowLayout)x, y1 = (RowLayout)y;
			float diff = x1.Position - y1.Position;
			if (diff < 0)
			{
				return   -1;
			}

			if (diff > 0)
			{
				return   1;
			}

			return 0;
		}
	}
}


namespace DataDynamics.ActiveReports.Export.Xls
{
	/// <summary>
	/// Defines the <c>Description</c> attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
		internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Set after the first lookup so that the resource is read only once per attribute
		/// instance.
		/// </summary>
		private bool localized;

		public LocalizedDescriptionAttribute(string description) : base (description)
		{
			localized = false;
		}

		/// <summary>
		/// On the first read, the description passed to the constructor is used as the resource
		/// name, and the string found replaces the stored value that later reads return.
		/// </summary>
		public override string Description
		{
			get
			{
				if (!localized)
				{
					localized = true;
					base.DescriptionValue = ExportResources.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}



	/// <summary>
	/// Provides a functionality for getting full names of resources.
	/// </summary>
	internal sealed class ExportResources
	{
		private const string ResourceBaseName = "DataDynamics.ActiveReports.Export.Xls.strings";
		internal const string DescriptionKey = "Description_XlsExport";
		internal const string TweaksDescriptionKey = "Desc_XlsExport_Tweaks";
		internal const string AutoRowHeightDescriptionKey = "Desc_XlsExport_AutoRowHeight";
		internal const string MinRowHeightDescriptionKey = "Desc_XlsExport_MinRowHeight";
		internal const string UseCellMergingDescriptionKey = "Desc_XlsExport_UseCellMerging";
		internal const string RemoveVerticalSpaceDescriptionKey = "Desc_XlsExport_RemoveVerticalSpace";
		internal const string MultiSheetDescriptionKey = "Desc_XlsExport_MultiSheet";
		internal const string MinColumnWidthDescriptionKey = "Desc_XlsExport_MinColumnWidth";
		internal const string FileFormatDescriptionKey = "Desc_XlsExport_FileFormat";
		internal const string DisplayGridLinesDescriptionKey = "Desc_XlsExport_DisplayGridLines";

		private ResourceManager resourceManager;

		/// <summary>
		/// Looks up the strings resource in the assembly that contains this type's module.
		/// </summary>
		private ExportResources()
		{
			this.resourceManager = new ResourceManager("DataDynamics.ActiveReports.Export.Xls.strings", this.GetType().Module.Assembly);
		}

		/// <summary>
		/// Double-checked creation: the unlocked check avoids the lock once an instance exists, and
		/// the second check inside the lock stops two threads from both creating one. A constructor
		/// exception is caught and written to the trace log, leaving instance null, so this call
		/// returns null and a later call tries again.
		/// </summary>
		private static ExportResources GetLoader()
		{
			if (instance == null)
			{
				App.Diagnostics.TraceLog.TraceFormat(
					"Begin GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}])",
					new object[] { CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture });
				string exceptionString = "<none>";
				lock (typeof (ExportResources))
				{
					try
					{
						if (instance == null)
						{
							instance = new ExportResources();
						}
					}
					catch (Exception e)
					{
						exceptionString = e.ToString();
					}
					finally
					{
						App.Diagnostics.TraceLog.TraceFormat(
							"End GetLoader (loader==null, CurrentUICulture:[{0}], CurrentCulture:[{1}], ExceptionString=[{2}])",
							new object[] { CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture, exceptionString });
					}
				}
			}
			return instance;
		}

		public static string GetFormattedString(string name, params object[] args)
		{
			return GetFormattedString(null, name, args);
		}

		/// <summary>
		/// A null culture lets the ResourceManager use the current UI culture; when args is null or
		/// empty the stored text is returned without String.Format, so its braces are left as they
		/// are.
		/// </summary>
		public static string GetFormattedString(CultureInfo culture, string name, params object[] args)
		{
			ExportResources a = GetLoader();
			if (a == null)
			{
				return null;
			}
			string format = a.resourceManager.GetString(name, culture);
			if ((args != null) && (args.Length > 0))
			{
				return String.Format(format, args);
			}
			return format;
		}

		public static string GetString(string name)
		{
			return GetString(null, name);
		}

		/// <summary>
		/// Returns null if the loader could not be created; otherwise it returns whatever the
		/// ResourceManager finds for name.
		/// </summary>
		public static string GetString(CultureInfo culture, string name)
		{
			ExportResources a = GetLoader();
			if (a == null)
			{
				return null;
			}
			return a.resourceManager.GetString(name, culture);
		}

		/// <summary>
		/// Shared by all callers and assigned only in GetLoader.
		/// </summary>
		static private ExportResources instance = null;
	}
}
