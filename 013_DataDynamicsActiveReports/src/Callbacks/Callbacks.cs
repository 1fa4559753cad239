/*
 * Two callback delegate types: one takes no arguments, the other takes an index and a value.
 */
namespace Callbacks
{
	internal delegate void Action();

	internal delegate void IndexedValueAction(int index, object value);
}
