using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	/// <summary>
	/// An enumeration which specifies the horizontal and vertical alignment for
	/// the background image in buttons
	/// </summary>
	public enum ImageAlignment
	{
		/// <summary>
		/// Left Aligned
		/// </summary>
		Left,
		/// <summary>
		/// Top Aligned
		/// </summary>
		Top,
		/// <summary>
		/// Right Aligned
		/// </summary>
		Right,
		/// <summary>
		/// Bottom Aligned
		/// </summary>
		Bottom
	}

	/// <summary>
	/// An enumeration of the scrolling directions for the scroll buttons
	/// </summary>
	public enum ScrollDirection
	{
		/// <summary>
		/// Left
		/// </summary>
		Left,
		/// <summary>
		/// Top
		/// </summary>
		Top,
		/// <summary>
		/// Right
		/// </summary>
		Right,
		/// <summary>
		/// Bottom
		/// </summary>
		Bottom
	}

	/// <summary>
	/// Whether a toolbox button stays pressed (Check) after a click
	/// </summary>
	public enum ButtonStyle
	{
		Normal,
		Check
	}

	/// <summary>
	/// How the tool area of the list bar is filled
	/// </summary>
	public enum BackgroundStyle
	{
		Normal,
		GradientVertical,
		GradientHorizontal,
		Picture
	}

	/// <summary>
	/// The look of the list bar
	/// </summary>
	public enum GroupListbarStyle
	{
		Normal
	}

	/// <summary>
	/// The type tag written before each tool when a group is saved
	/// </summary>
	public enum ToolType
	{
		Button,
		LinkButton
	}
}
