/*
 * Defines a surface that converts design-space floats to device integers and back, per axis and
 * for points and rectangles, invalidates an object for repaint, and reports its zoom and whether
 * it is editable.
 */
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Design
{
	internal interface IDesignSurface
	{
		int ToDeviceX(float val);
	
		int ToDeviceY(float val);
	
		float ToDesignX(int val);
	
		float ToDesignY(int val);

		      
		Rectangle ToDevice(RectangleF rectF);

		Point ToDevice(PointF pointF);
       
		RectangleF ToDesign(Rectangle rect);

		void InvalidateObject(IDesignObject obj);

		bool IsEditable
		{
			get;
		}

		float Zoom
		{
			get;
		}
	}

	
	/// <summary>
	/// This delegate and the five after it mirror the signatures of ARNETDesignerEvents methods,
	/// with CodeNavigateHandler matching UpdateReportCodeModel.
	/// </summary>
	internal delegate void SetToolboxCursorHandler(ref bool bUpdated);

	
	internal delegate void ReportChangedHandler(bool bDirty);

	
	internal delegate void NotifyFocusHandler();
   
	
	internal delegate void CodeDomDirtyHandler(bool bDirty);
   
	
	internal delegate void LockBrowserHandler(bool bLock);
        
	
	internal delegate void CodeNavigateHandler(int operation, string objectName, string eventName, string methodName);


	/// <summary>
	/// This is the namespace's own interface; inside this namespace it takes precedence over the
	/// ISelectionService from the imported System.ComponentModel.Design.
	/// </summary>
	internal interface ISelectionService
	{
		void SetPrimarySelection(IDesignSurface surface, IDesignObject primarySel);

		IDesignObject GetPrimaryDesObject();

		int GetTotalSelectionCount();
	}
}
