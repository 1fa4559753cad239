namespace DataDynamics.ActiveReports.WebBrowser
{
	using System.Runtime.InteropServices;

/// <summary>
/// Holds constants only and carries no data. Failure HRESULTs have the top bit set, so they need
/// unchecked to fit an int: 0x80004001 becomes -2147467263.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1, Size=1)]
internal struct StatusCodes
{
	/// <summary>
	/// S_OK
	/// </summary>
	public const int Ok = 0;

	/// <summary>
	/// S_FALSE
	/// </summary>
	public const int One = 1;

	/// <summary>
	/// E_NOTIMPL
	/// </summary>
	public const int NotImplemented = unchecked((int)0x80004001);

	/// <summary>
	/// E_INVALIDARG
	/// </summary>
	public const int InvalidArgument = unchecked((int)0x80070057);

	/// <summary>
	/// E_NOINTERFACE
	/// </summary>
	public const int NoInterface = unchecked((int)0x80004002);
}

/// <summary>
/// X then Y as 32-bit ints, 8 bytes, matching the native POINT.
/// </summary>
internal struct NativePoint 
{
	public int X, Y;
}
}
