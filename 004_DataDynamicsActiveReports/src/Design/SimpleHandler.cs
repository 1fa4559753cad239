namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// Update properties delegate definition
	/// </summary>
	internal delegate void SimpleHandler();

	/// <summary>
	/// Component property changed handler
	/// </summary>
	internal delegate void ComponentPropertyChangedHandler(object component, string propertyName);
}
