using System;
using App.Styling;

namespace DataDynamics.ActiveReports
{

	/// <summary>
	/// Summary description for StyleSheet.
	/// </summary>
	public class StyleSheet
	{
		private App.Styling.StyleSheet _styleSheet;

		internal StyleSheet(ActiveReport report)
		{
			// Wraps the report's live style collection, so changes here affect the report
			// directly.
			_styleSheet = report.Styles;
		}

		/// <summary>
		/// StyleSheet count.
		/// </summary>
		public int Count
		{
			get{return _styleSheet.Count;}
		}


		/// <summary>
		/// Gets the style by specified index.
		/// </summary>
		public Style this[int index]
		{
			get
			{
				// Checked here so callers get a localized ArgumentOutOfRangeException rather than
				// whatever the inner collection throws.
				if (index < 0 || index >= this._styleSheet.Count)
					throw new ArgumentOutOfRangeException(Localization.ResourceStrings.GetString("StyleException1","index"), Localization.ResourceStrings.GetString("StyleException2","Stylesheet index is out of range"));
				ElementStyle rule = _styleSheet[index];
				return new Style(rule);
			}
		}

		/// <summary>
		/// Removes a style specified by its index.
		/// </summary>
		public void Remove(int index)
		{
			if(index < 0 || index >= this._styleSheet.Count)
				throw new System.ArgumentOutOfRangeException(Localization.ResourceStrings.GetString("StyleException1","Index"));
			//Remove rule by its name.
			this._styleSheet.RemoveStyle(this._styleSheet[index].ClassName);
		}

		/// <summary>
		/// Removes a style specified by its name.
		/// </summary>
		public void Remove(string name)
		{
			ElementStyle rule = this._styleSheet.GetStyle(name);
			if(rule == null)
				throw new System.ArgumentException(Localization.ResourceStrings.GetString("StyleException3","name"), Localization.ResourceStrings.GetString("StyleException4","Style doesn't exist or invalid style name"));
			this._styleSheet.RemoveStyle(name);
		}

		/// <summary>
		/// Add a new style without parent.
		/// </summary>
		public void Add(string name)
		{
			// The new style copies the first style's CSS text, or starts empty when the sheet has
			// none. No duplicate-name check is made here.
			this._styleSheet.AddStyle(name, this._styleSheet.Count == 0 ? "" : this._styleSheet[0].CssText);
		}

		/// <summary>
		///  Add a new style with parent.
		/// </summary>
		public void Add(string name, string nameOfParent)
		{
			// Both checks run before anything is added, so a failed call leaves the sheet
			// unchanged.
			ElementStyle rule = this._styleSheet.GetStyle(name);
			if(rule != null)
				throw new ArgumentException(Localization.ResourceStrings.GetString("StyleException3","Name"), Localization.ResourceStrings.GetString("StyleException5","Style already exists"));
			rule = this._styleSheet.GetStyle(nameOfParent);
			if(rule == null)
				throw new ArgumentException(Localization.ResourceStrings.GetString("StyleException6","NameOfParent"), Localization.ResourceStrings.GetString("StyleException7","Parent style not found"));
			this._styleSheet.AddStyle(name, "");
			// AddStyle is assumed to append, so the last entry is taken to be the style just
			// added.
			this._styleSheet[this._styleSheet.Count-1].ParentStyle = rule;
		}

		/// <summary>
		/// Gets style by specified name.
		/// </summary>
		public Style this[string name]
		{
			get
			{
				// Unknown names throw instead of returning null, unlike the section lookup by
				// name.
				ElementStyle rule = this._styleSheet.GetStyle(name);
				if(rule == null)
					throw new System.ArgumentException(Localization.ResourceStrings.GetString("StyleException3","name"), Localization.ResourceStrings.GetString("StyleException4","Style doesn't exist or invalid style name"));
				Style style = new Style(rule);
				return style;
			}
		}
	}
}
