/*
 * Declares internal enums for scrolling, thumb state, action results and drag phases, plus an
 * int-returning command delegate.
 */
namespace Checksum
{
	internal enum ScrollDirection
	{
		None = 0,
		Up = 1,
		Down = 2
	}


	internal enum ThumbState
	{
		Idle = 0,
		Dragging = 1,
		/// <summary>
		/// Released is 9, not 2, so ThumbState values are not consecutive.
		/// </summary>
		Released = 9,
		Cancelled = -1
	}


	internal enum ActionResult
	{
		Ok = 0,
		Pending = 1,
		Partial = 2,
		/// <summary>
		/// Every non-success result is negative, from -1 down to -6.
		/// </summary>
		Failed = -1,
		Denied = -2,
		Missing = -3,
		Invalid = -4,
		Busy = -5,
		Timeout = -6
	}
	
	
	
	internal delegate int CommandHandler(object sender, CommandEventArgs eventArgs);

	internal enum DragPhase
	{
		Cancel = -1,
		Start = 0,
		Move = 1,
		Hover = 2,
		Drop = 3,
		End = 4,
	}

}
