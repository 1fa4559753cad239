/*
 * Describes an object placed on a design surface. It reads and sets its bounds as design-space
 * floats, hit-tests points against its resize handles, moves by deltas, and paints both its
 * content and its selection outline. It also exposes its children, its selection state and a tag.
 * It keeps a link to an IDesignSurface, which converts between design and device coordinates.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Export.Xml;
using DataDynamics.ActiveReports.Serialization;

namespace DataDynamics.ActiveReports.Design
{
	internal interface IDesignObject
	{
		System.Drawing.RectangleF GetBounds();
		
		
		System.Drawing.RectangleF GetBounds( ResizeHandle handle, System.Drawing.PointF offset );
        
		
		void SetBounds( System.Drawing.RectangleF rect );
        
		
		/// <summary>
		/// handle is passed by ref so the method can write back which ResizeHandle was hit,
		/// alongside the bool result.
		/// </summary>
		bool SimpleHitTest(PointF p, ref ResizeHandle handle);
        
		
		void SetSurface( IDesignSurface surface );
        
		
		IDesignSurface GetSurface();

		
		TrackHandle[] GetTrackHandles();

		
		void Move( float deltax, float deltay );
	        
		
		void PaintContent(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, Point offsetP);

		
		void PaintSelectionRect(Graphics g, Point offsetP, RenderSurface surface, bool bPrimarySel);

		
		System.Collections.ArrayList GetChildren();
		
		
		bool Selected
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
