/*
 * Result codes in which Unknown is the only negative value.
 */
namespace Common
{
	internal enum ResultCode
	{
		Success		= 0x00,
		Warning		= 0x01,
		Critical	= 0x09,
		Unknown		= -1
	}
}
