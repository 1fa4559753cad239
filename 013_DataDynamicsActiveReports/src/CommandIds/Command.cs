/*
 * Integer command identifiers: eleven consecutive items from 1, plus UserBase at 32000.
 */
namespace CommandIds
{
	internal enum Command : int
	{
		Item1 = 1,
		Item2 = 2,
		Item3 = 3,
		Item4 = 4,
		Item5 = 5,
		Item6 = 6,
		Item7 = 7,
		Item8 = 8,
		Item9 = 9,
		Item10 = 10,
		Item11 = 11,
		UserBase = 32000,
	}
}
