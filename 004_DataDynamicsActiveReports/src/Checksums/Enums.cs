/*
 * Internal enums for operation outcomes and for click, selection and scroll kinds, plus an
 * int-returning notification delegate. Outcomes below zero are the failure-type ones, such as
 * error, cancel and timeout.
 */
using System;

namespace Checksums
{
	internal enum OperationResult
	{
		Success = 0,
		Pending = 1,
		Done = 2,
		Error = -1,
		Cancelled = -2,
		TimedOut = -3,
		Aborted = -4,
		Invalid = -5,
		Unknown = -6,
	}

	internal delegate int ProcessEventHandler(object sender, NotifyEventParams eventArgs);

	internal enum ClickKind
	{
		Default = 0,
		Single = 1,
		Multiple = 9,
		Unspecified = -1,
	}

	internal enum SelectionKind
	{
		Primary = 1,
		Secondary = 2,
		None = 0,
	}

	internal enum ScrollKind
	{
		Invalid = -1,
		Start = 0,
		First = 1,
		Second = 2,
		Third = 3,
		Fourth = 4,
	}
}
