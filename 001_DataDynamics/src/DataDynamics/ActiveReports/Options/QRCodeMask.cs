namespace DataDynamics.ActiveReports.Options
{
	/// <summary>
	/// QR Code data mask: Auto lets the encoder pick the pattern with the lowest penalty; the
	/// others force the mask whose 3-bit reference the name carries.
	/// </summary>
	public enum QRCodeMask
	{
		Auto = -1,
		Mask000 = 0,
		Mask001 = 1,
		Mask010 = 2,
		Mask011 = 3,
		Mask100 = 4,
		Mask101 = 5,
		Mask110 = 6,
		Mask111 = 7,
	}
}
