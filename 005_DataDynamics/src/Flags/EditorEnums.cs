/*
 * Defines editor enums for border sides, alignment, editor commands and view modes.
 */
using System;

namespace Flags
{
	

	/// <summary>
	/// Values are distinct powers of two, so sides can be combined with bitwise OR and tested with
	/// AND.
	/// </summary>
	internal enum BorderFlags
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8
	}

	internal enum Alignment
	{
		Start = 0,
		Center = 1,
		End = 2,
		Stretch = 3
	}
	
	
    
	/// <summary>
	/// Values are not contiguous, and Indent is 6 although it is listed last, so they cannot serve
	/// as array indexes.
	/// </summary>
	internal enum EditorCommand
	{
		None = 0,
		Cut = 1,
		Copy = 2,
		Paste = 4,
		Delete = 5,
		Undo = 10,
		Redo = 11,
		SelectAll = 12,
		Find = 20,
		Replace = 21,
		GoTo = 22,
		Indent = 6
	}
	
	
	internal enum ViewMode
	{
		Normal = 0,
		Preview = 1,
		Source = 2
	}
}
