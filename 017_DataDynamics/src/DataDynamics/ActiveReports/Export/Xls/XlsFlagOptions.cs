using System;

namespace DataDynamics.ActiveReports.Export.Xls
{
	
	/// <summary>
	/// Bit 0x0002 is not defined. Combine the values with bitwise OR.
	/// </summary>
	[Flags]
	internal enum XlsFlagOptions
	{
		Flag1		= 0x0001	,
		Flag4		= 0x0004	,
		Flag8		= 0x0008	,
		Flag16		= 0x0010	,
		Flag32		= 0x0020	,
		Flag64		= 0x0040	,
		Flag128		= 0x0080	,
	
	}
}
