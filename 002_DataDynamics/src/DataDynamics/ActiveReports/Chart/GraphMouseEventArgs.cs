using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart
{
	/// <summary>
	/// Represents the source of event for graph device.
	/// </summary>
	public sealed class GraphMouseEventArgs : MouseEventArgs
	{
		#region Fields (4)

		int _itemCount = -1;
		PointF _point = PointF.Empty;
		Control _control = null;
		ShapeRegion _shapeArea = null;

		#endregion Fields

		#region Constructors (2)

		/// <summary>
		/// No point index is known here, so -1 is stored and PointIndex returns -1.
		/// </summary>
		internal GraphMouseEventArgs( MouseEventArgs e, ShapeRegion shapeArea, Control control )
			: this( e, shapeArea, control, -1 ) {}
		
		internal GraphMouseEventArgs( MouseEventArgs e, ShapeRegion shapeArea, Control control, int pointIndex )
			: base( e.Button, e.Clicks, e.X, e.Y, e.Delta )
		{
			_control = control;
			_shapeArea = shapeArea;
			_itemCount = pointIndex;
			// Without a shape transform or active graphics, UserX and UserY stay at 0, since
			// _point keeps PointF.Empty.
			if( shapeArea.shapeTransform != null && shapeArea.View.activeGraphics != null )
			{
				PointF[] points = {
					 new PointF( e.X, e.Y )
				 };
				// The shape transform is applied to the device pixel first. The active graphics
				// then maps that result into user coordinates, so the order of these two steps
				// matters.
				shapeArea.shapeTransform.TransformPoints( points );
				_point = shapeArea.View.activeGraphics.TransformDeviceToUser( points[ 0 ] );
			}
		}

		#endregion Constructors

		#region Properties (6)

		/// <summary>
		/// The number of mouse-selected point(items) in case of <see cref="Series"/>.
		/// </summary>
		[Obsolete( "Please use PointIndex instead" )]
		[Browsable( false )]
		public int ItemCount
		{
			get
			{
				return _itemCount;
			}
		}

		/// <summary>
		/// Gets the <see cref="DataPoint"/> index of the selected <see cref="Series"/>.
		/// </summary>
		public int PointIndex
		{
			// Returns the same value as the obsolete ItemCount. It is -1 when the event was built
			// without a point index.
			get
			{
				return _itemCount;
			}
		}

		/// <summary>
		/// Gets the x-axis value on user coordinate system.
		/// </summary>
		public float UserX
		{
			get
			{
				return _point.X;
			}
		}

		/// <summary>
		/// Gets the y-axis value on user coordinate system.
		/// </summary>
		public float UserY
		{
			get
			{
				return _point.Y;
			}
		}

		/// <summary>
		/// Control surface at mouse down.
		/// </summary>
		public Control Control
		{
			get
			{
				return _control;
			}
		}

		/// <summary>
		/// Shape area of mouse down.
		/// </summary>
		internal ShapeRegion ShapeArea
		{
			get
			{
				return _shapeArea;
			}
		}

		#endregion Properties
	}
}
