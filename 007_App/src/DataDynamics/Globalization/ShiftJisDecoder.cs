namespace DataDynamics.Globalization
{
	public partial class ShiftJisDecoder
	{
	}
}
