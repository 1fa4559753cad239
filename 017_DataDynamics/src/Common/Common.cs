/*
 * Shared status codes, a priority scale and a handler delegate that returns an int; every
 * ErrorCode fault is negative.
 */
namespace Common
{
	internal enum ErrorCode
	{				
		Ok				= 0	,
		Warn			= 1	,
		Error			= 2	,
		Fault1			= -1,
		Fault2			= -2,
		Fault3			= -3,
		Fault4			= -4,
		Fault5			= -5,
		Fault6			= -6,
	}

	internal enum Priority
	{
		Primary		= 0x0001,
		Secondary	= 0x0002,
		Default		= 0x0000
	}

	internal delegate int ResultHandler(object sender, fd eventArgs);
}
