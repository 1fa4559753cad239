/*
 * Contract for every item on the design surface. It covers reading and setting bounds, bounds
 * while a grab handle is dragged, hit testing, painting, moving and listing children, plus the
 * IsSelected flag that SelectionManager reads and sets.
 */
using System.Collections;
using System.Drawing;
using DataDynamics.ActiveReports.InternalC;

namespace DataDynamics.ActiveReports.Design
{
	internal interface IDesignObject
	{
		RectangleF GetBounds();
		RectangleF GetBounds(GrabHandle handle,PointF offset);
		void SetBounds(RectangleF rect);
		/// <summary>
		/// handle is by ref so a hit can also report which grab handle lies under the point.
		/// </summary>
		bool SimpleHitTest(PointF p,ref GrabHandle handle);
		void SetSurface(IDesignCanvas surface);
		IDesignCanvas GetSurface();
		SelectionStyle[] GetTrackHandles();
		void Move(float deltax,float deltay);
		void PaintContent(GraphicsCache cache,Point offsetP);
		void PaintSelectionRect(Graphics g,Point offsetP,DesignSurface surface,bool bPrimarySel);
		ArrayList GetChildren();
		bool IsSelected
		{
			get;
			set;
		}
		object Tag
		{
			get;
			set;
		}
	}
}
