/*
 * Declares the integer enums the browser wrapper uses for load state, window and print options and
 * navigation phases. None carries [Flags], and several members alias one value, so the names alone
 * do not show which members combine.
 */
namespace DataDynamics.ActiveReports.WebBrowser
{
	internal enum LoadState
	{
		Idle = 0,
		Starting = 1,
		Running = 2,
		Stopping = 3,
		Stopped = 4
	}
	internal enum WindowFlags
	{
		None	= 0,
		One	= 1,
		Two	= 2,
		Three	= 3,
		Four	= 4,
		Five	= 5,
		Six = 6,

		Sixteen = 16,
		ThirtyTwo = 32,
		/// <summary>
		/// FortyEight is 16 | 32 = 48, and FortyEightMask below is 16 | 48, which is also 48.
		/// </summary>
		FortyEight = Sixteen | ThirtyTwo,
		SixtyFour = 64,
		OneTwentyEight = 128,
		FortyEightMask = Sixteen | FortyEight,
		SixteenMask = Sixteen,
		SixtyFourMask = SixtyFour,
		SixteenSecondMask = Sixteen,

		ZeroMask = 0,
		TwoFiftySix = 256,
		FiveTwelve = 512,
		SevenSixtyEight = TwoFiftySix | FiveTwelve,

		ZeroAlt = 0,
		FourK = 4096,
		EightK = 8192,
		SixteenK = 16384,
		ThirtyTwoK = 32768,
		SixtyFiveK = 65536,
		OneTwentyEightK = 131072,
		TwoFiftySixK = 262144,
		FiveTwentyFourK = 524288,
		MegaOne = 1048576,
		TwoMega = 2097152,
		TwoFiftySixKAlt = TwoFiftySixK,

		LowNibble = 0x000F,
		LowByte = 0x00F0,
		Mask3840 = 0x0F00,
		Mask12288 = 0x3000,
		Mask49152 = 0xC000
	}

	internal enum PrintFlags
	{
		None = 0,
		Unit = 1,
		Pair = 2,
		Quad = 4,
		Eight = 8,
		/// <summary>
		/// Ten equals Eight | Pair (8 + 2), so a value built with | cannot tell the two apart.
		/// </summary>
		Ten = 10,
		Twenty = 20,
		Forty = 40
	}

	internal enum NavigationPhase
	{
		Phase0 = 0,
		Phase1 = 1,
		Phase2 = 2,
		Phase3 = 3,
		Phase4 = 4,
		Phase5 = 5,
		Phase6 = 6
	}
}
