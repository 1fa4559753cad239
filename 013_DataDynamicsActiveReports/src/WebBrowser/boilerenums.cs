/*
 * Declares integer enums for host UI options, a print choice, COM error and command codes, context
 * bits and transfer stages.
 */
namespace DataDynamics.ActiveReports.WebBrowser
{
	internal enum HostUiFlags
	{
		/// <summary>
		/// Each member is a single bit, so members combine with |; for example, Dialog | No3DBorder
		/// is 0x5.
		/// </summary>
		Dialog = 0x0001,
		DisableHelpMenu = 0x0002,
		No3DBorder = 0x0004,
		ScrollDisabled = 0x0008
	}

	internal enum PrintOption
	{
		Default,
		Alternate
	}

	internal enum ComErrorCode
	{
		/// <summary>
		/// The unchecked casts are needed because these values exceed int.MaxValue. Each becomes a
		/// negative int, the same form a PreserveSig method returns, so the two compare directly.
		/// ComError21 lies below the rest of the sequence.
		/// </summary>
		ComError01	= unchecked((int)0x800C0002),
		ComError02	= unchecked((int)0x800C0003),
		ComError03	= unchecked((int)0x800C0004),
		ComError04	= unchecked((int)0x800C0005),
		ComError05	= unchecked((int)0x800C0006),
		ComError06	= unchecked((int)0x800C0007),
		ComError07	= unchecked((int)0x800C0008),
		ComError08	= unchecked((int)0x800C0009),
		ComError09	= unchecked((int)0x800C000a),
		ComError10	= unchecked((int)0x800C000b),
		ComError11	= unchecked((int)0x800C000c),
		ComError12	= unchecked((int)0x800C000d),
		ComError13	= unchecked((int)0x800C000e),
		ComError14	= unchecked((int)0x800C000f),
		ComError15	= unchecked((int)0x800C0010),
		ComError16	= unchecked((int)0x800C0014),
		ComError17	= unchecked((int)0x800C0015),
		ComError18	= unchecked((int)0x800C0016),
		ComError19	= unchecked((int)0x800C0017),
		ComError20	= unchecked((int)0x800C0018),
		ComError21	= unchecked((int)0x800BFD18),
		ComError22	= unchecked((int)0x800C0200),
		ComError23	= unchecked((int)0x800C0300)
	}

	internal enum CommandCode
	{
		Code400 = 400,
		Code401	= 401,
		Code402	= 402,
		Code403	= 403,
		Code404	= 404,
		Code405	= 405,
		Code406	= 406,
		Code407	= 407,
		Code408	= 408,
		Code409	= 409,
		Code410	= 410,
		Code411	= 411,
		Code412	= 412,
		Code413	= 413,
		Code414	= 414,
		Code415	= 415,
		Code449	= 449,
		Code500	= 500,
		Code501	= 501,
		Code502	= 502,
		Code503	= 503,
		Code504	= 504,
		Code505	= 505,
	}

	internal enum ContextFlags : int
	{
		Basic	= 1,
		SixteenFlag	= 16,
		ThirtyTwoFlag	= 32,
		SixtyFourFlag	= 64,
		/// <summary>
		/// Combined is 1 | 16 | 32 = 49 and leaves out SixtyFourFlag.
		/// </summary>
		Combined	= Basic | SixteenFlag | ThirtyTwoFlag
	}

	internal enum TransferStage
	{
		Zero,
		One,
		Two,
		Three,
	}
}
