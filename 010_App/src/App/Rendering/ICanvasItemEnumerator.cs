/*
 * Declares a peekable, resettable cursor over a page's canvas items.
 */
using DataDynamics.ActiveReports.Document;
namespace App.Rendering {
	internal interface ICanvasItemEnumerator {
		CanvasItem PeekNext();
		bool MoveNext();
		void Reset();
		CanvasItem Current {
			get;
		}
	}
}
