/*
 * Attribute subclasses that get their category and description text through TiffLocalizer. The
 * category first asks the base class and uses the localizer's lookup only when that returns null.
 * The description replaces its own text with the localizer's result on the first read of
 * Description.
 */
using System;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Export.Tiff
{
	#region Attributes
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			string res = base.GetLocalizedString (value);
			if(res != null)
				return res;
			else
				return TiffLocalizer.GetString(value);
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		bool m_tranlated = false;
		public LocalizedDescriptionAttribute(string description) : base(description)
		{
			m_tranlated = false;
		}

		public override string Description
		{
			get
			{
				// The flag limits the lookup to the first read; later reads return the replaced
				// text without going back to the resource manager.
				if(!m_tranlated)
				{
					m_tranlated = true;
					DescriptionValue = TiffLocalizer.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}
	#endregion
}
