/*
 * Declares a forward iterator over canvas items: peek, advance, reset, current.
 */
using DataDynamics.ActiveReports.Document;

namespace Canvas
{
	interface ICanvasItemIterator
	{
		CanvasItem PeekNext();
		bool MoveNext();
		void Reset();
		
		CanvasItem Current { get;}
	}

}
