/*
 * Declares a cursor over canvas items that can report the current item, peek ahead, advance and
 * reset.
 */
namespace CanvasIteration
{
	internal interface ICanvasItemCursor
	{
		DataDynamics.ActiveReports.Document.CanvasItem Current {get;}
		DataDynamics.ActiveReports.Document.CanvasItem PeekNext();   
		bool MoveNext();
		void Reset();
	}
}
