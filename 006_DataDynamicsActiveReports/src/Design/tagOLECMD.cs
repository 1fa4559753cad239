/*
 * Mutable class holding two public integer fields, cmdID and cmdf, with missing-XML-doc warnings
 * suppressed.
 */
#pragma warning disable 1591

namespace DataDynamics.ActiveReports.Design
{
	public sealed class tagOLECMD
	{
		public int cmdID;
		public int cmdf;
	}
}
