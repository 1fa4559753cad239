/*
 * Provides a component description whose constructor text is used as a resource key and replaced
 * by the localized text on first read.
 */
using System;

namespace DataDynamics.ActiveReports.Export.Rtf
{
	[AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
	internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute		
	{
		private bool localized;

		public LocalizedDescriptionAttribute(string description) : base(description) 
		{
			this.localized = false;
		}

		public override string Description 
		{
			get 
			{
				if (!this.localized) 
				{
					this.localized = true;
					// After the first read the stored value is the lookup result; if that lookup
					// returns null, the description stays null.
					this.DescriptionValue = LocalizedStrings.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}
}
