using App.Styling;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Hands a new control its own style: an OverrideStyle on the named style of the default
	/// style sheet, until the control's report applies its own sheet.
	/// </summary>
	internal class StyleRepository
	{
		internal static readonly StyleRepository Manager = new StyleRepository();

		internal OverrideStyle CreateInstance(string styleName)
		{
			OverrideStyle style = new OverrideStyle();
			style.ApplyParentStyleSheet(ActiveReport.DefaultStyles);
			style.StyleName = styleName;
			return style;
		}
	}
}
