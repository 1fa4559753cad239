namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// Delegate definition for OnColorChange method
	/// </summary>
	internal delegate void ColorChangedHandler(System.Drawing.Color theColor);
}
