/*
 * Status enums and one delegate type. The zero value is Low, Success, Start and Empty, and
 * ErrorCode keeps its failure codes negative.
 */
namespace Status
{
	internal enum Priority : int
	{
		Normal = 1,
		High = 2,
		Low = 0,
	}

	internal enum ErrorCode : int
	{
		Success = 0,
		Warning = 1,
		Info = 2,
		/// <summary>
		/// Every failure code is below zero, so a test for less than 0 covers all six.
		/// </summary>
		Failure = -1,
		Timeout = -2,
		Cancelled = -3,
		Denied = -4,
		Missing = -5,
		Invalid = -6,
	}

	internal delegate int EventHandlerCallback(object sender, de eventArgs);

	internal enum Alignment : int
	{
		Unspecified = -1,
		Start = 0,
		Center = 1,
		End = 2,
		Justify = 3,
		Fill = 4,
	}

	internal enum ResultKind : int
	{
		Empty = 0,
		Single = 1,
		Multiple = 9,
		Unknown = -1,
	}
}
