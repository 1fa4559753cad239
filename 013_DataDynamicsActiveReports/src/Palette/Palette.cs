/*
 * Three small int enums whose zero members, Hidden, Ascending and Off, are their default values.
 */
namespace Palette
{
	internal enum ViewState : int
	{
		Hidden = 0,
		Collapsed = 1,
		Expanded = 2,
		Pinned = 3,
		Floating = 4,
	}

	internal enum SortOrder : int
	{
		Ascending = 0,
		Descending = 1,
	}

	internal enum ToggleState : int
	{
		Off = 0,
		On = 1,
	}
}
