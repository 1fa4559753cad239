/*
 * Small enums for measurement units, toolbar state, the twelve zoom steps and export targets.
 */
namespace DataDynamics.ActiveReports.Design
{
	public enum MeasurementUnits
	{
		US = 0,
		Metric = 1
	}

	internal enum ToolbarState
	{
		Idle = 0,
		Active = 1,
		Disabled = 2
	}

	internal enum ZoomStep
	{
		/// <summary>
		/// Zoom steps are numbered 0 to 11, so Step1 is value 0.
		/// </summary>
		Step1 = 0,
		Step2 = 1,
		Step3 = 2,
		Step4 = 3,
		Step5 = 4,
		Step6 = 5,
		Step7 = 6,
		Step8 = 7,
		Step9 = 8,
		Step10 = 9,
		Step11 = 10,
		Step12 = 11
	}

	internal enum ExportTarget
	{
		Pdf = 0,
		Html = 1,
		Rtf = 2,
		Excel = 3,
		Text = 4
	}
}
