/*
 * Cursor over canvas items that can peek ahead, advance, or rewind.
 */
namespace App.Drawing
{
    internal interface ICanvasItemCursor
    {
        DataDynamics.ActiveReports.Document.CanvasItem PeekNext();
        bool MoveNext();
        void Reset();
        DataDynamics.ActiveReports.Document.CanvasItem Current { get; }
    }
}
