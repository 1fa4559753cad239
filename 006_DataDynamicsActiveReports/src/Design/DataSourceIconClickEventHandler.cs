/*
 * Declares two delegates with identical signatures, each taking DataSourceIconClickEventArgs.
 */
namespace DataDynamics.ActiveReports.Design
{
	public delegate void DataSourceIconClickEventHandler(object sender, DataSourceIconClickEventArgs e);

	public delegate void DatasourceClickEventHandler(object sender, DataSourceIconClickEventArgs e);
}
