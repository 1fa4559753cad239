/*
 * Ordered level scale from None 0 to Highest 4, with Unset as -1.
 */
namespace Common
{
	internal enum LevelKind
	{
		Unset		= -1,
		None		= 0x00,
		Low			= 0x01,
		Medium		= 0x02,
		High		= 0x03,
		Highest		= 0x04
	}
}
