/*
 * Declares an int-returning font enumeration callback that takes a font handle and three integers.
 */
namespace Native
{
	internal delegate int FontEnumProc(DeviceContextHandle logFont, int lpntme, int FontType, int lParam);
}
