/*
 * Selects the XLS output format; Xls97Plus is 0, so it is the default value.
 */
namespace DataDynamics.ActiveReports.Export.Xls
{
	public enum FileFormat
	{
		Xls97Plus	= 0,
		Xls95		= 1,
	}
}
