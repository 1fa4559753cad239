/*
 * Numeric codes naming the kinds of form controls, from labels up to tab pages.
 */
namespace DataDynamics.ActiveReports.Wizard
{
	enum ControlID
	{
        Label = 100,
        Rectangle = 101,
        Line = 102,
        Image = 103,
        CommandButton = 104,
        OptionButton = 105,
        CheckBox = 106,
        OptionGroup = 107,
        BoundObjectFrame = 108,
        TextBox = 109,
        ListBox = 110,
        ComboBox = 111,
        Subform = 112,
        /// <summary>
        /// Codes are not contiguous: 113, 115 to 117, 120 and 121 have no member, so casting those
        /// numbers gives an unnamed value.
        /// </summary>
        ObjectFrame = 114,
        PageBreak = 118,
        CustomControl = 119,
        ToggleButton = 122,
        TabCtl = 123,
        Page = 124
	}
}
