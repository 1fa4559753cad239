/*
 * Export option bits combined with |; no member uses the value 0x0002.
 */
using System;

namespace DataDynamics.ActiveReports.Export.Xls
{
	
	[Flags]
	internal enum XlsFlagOptions
	{
		ExportAllPages		= 0x0001	,
		StatisticsAfterClean		= 0x0004	,
		AdaptOverlaps		= 0x0008	,
		NoCollapsing		= 0x0010	,
		TraceLayout		= 0x0020	,
		BackgroundColor		= 0x0040	,
		Flag128		= 0x0080	,
	
	}
}
