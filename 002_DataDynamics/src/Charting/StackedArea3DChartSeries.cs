/*
 * Renders stacked area series in 3D. DrawStacked turns each category point's data into cumulative
 * world levels, splits the chart into AreaSegment slabs between neighbouring points, and paints
 * flat outlines of every band (DrawBackForStackedAreaSeries) on a front and a back plane around
 * the slabs. Each AreaSegment builds AreaFace rectangles for the lower and upper surface of every
 * band, and it draws end caps on the first and last slab. Slabs and faces are both ordered from
 * the device's eye vector before drawing, and every draw call depends on the plane set just before
 * it. DrawStacked ends by setting the plane back to the category and value axes at its shifted
 * origin.
 */
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartCore;
using System.Drawing;
using System;

namespace Charting
{
	internal partial class StackedArea3DChartSeries : StackedAreaChartSeries
	{
		public StackedArea3DChartSeries( ChartLayer layer ) : base( layer,false )
		{
		}

		protected StackedArea3DChartSeries( ChartLayer layer,bool isStacked100 ) : base( layer,isStacked100 )
		{
		}

		/// <summary>
		/// Draw area chart
		/// </summary>
		/// <param name="device"></param>
		/// <param name="data">A 2D array of source data.</param>
		protected override void DrawStacked(GraphicsDevice device,double[,] data)
		{
			// Both casts assume the layer uses a PointAxis for categories and a LogarithmicAxis
			// for values; every world coordinate below comes from these two.
			PointAxis category = ChartEnvironment.AxisX as PointAxis;
			LogarithmicAxis value = ChartEnvironment.AxisY as LogarithmicAxis;

			int begin,end;
			category.GetPointsRange( out begin,out end );
			// end is used as the point count: xValues is indexed from 0 while the axis index is
			// i+begin, and each entry is the midpoint of its category slot.
			float[] xValues = new float[end];
			for( int i = 0; i < end; i++ )
			{
				float left,right;
				category.GetPointBounds( i+begin,out left,out right );
				xValues[ i ] = ( left+right )/2;
			}

			// lineWidth is the slab depth along Z for the rest of the method: the first series'
			// BarStyle Gap, capped by ContextHeight*ContextWidth.
			float lineWidth = Math.Min( ( ChartEnvironment.SeriesCollection[ 0 ].SeriesStyle as BarStyle ).Gap,ChartEnvironment.ContextHeight*ChartEnvironment.ContextWidth );

			ArrayList fillFaces = new ArrayList();
			int count = data.GetLength( 0 );
			// yValues[i] holds count+1 levels for point i: level 0 is the world position of value
			// 0 and level j+1 is the top of series j.
			float[][] yValues = new float[end][];
			for( int j = 0; j < end; j++ )
			{
				yValues[ j ] = new float[count+1];
			}

			for( int i = 0; i < end; i++ )
			{
				yValues[ i ][ 0 ] = value.ToWorldFromValue( 0d );
				double stackSum = 0d;
				for( int j = 0; j < count; j++ )
				{
					// Running sum of data values, converted to world. For example, values 2 and 3
					// give levels at the world positions of 0, 2 and 5.
					stackSum += data[ j,i ];
					yValues[ i ][ j+1 ] = value.ToWorldFromValue( stackSum );
					// Records the top of series j at point i in world coordinates.
					SetPointInfo( j,i,new PointF( xValues[ i ],yValues[ i ][ j+1 ] ) );
				}
				// A segment joins points i-1 and i, so n points give n-1 segments and a single
				// point gives none; with exactly two points the one segment gets both edge flags.
				if( i != 0 )
				{
					AreaSegment area = new AreaSegment( xValues[ i-1 ],xValues[ i ],yValues[ i-1 ],yValues[ i ],lineWidth );
					if( i == 1 )
						area.HasLeftEdge = true;
					if( i == end-1 )
						area.HasRightEdge = true;
					fillFaces.Add( area );
				}
			}

			// The front plane is offset by half the depth, and the back outlines are later drawn
			// lineWidth behind it along Z.
			Vector3d transform = device.Transform;
			transform.Move += lineWidth/2;
			device.SetPlane( transform,category.Axis,value.Axis );

			// Segments whose centre X lies farther from the eye's X are drawn first.
			fillFaces.Sort( new AreaSegment.AreaSegmentComparer( device ) );

			Vector3d axisX = device.VectorX;
			Vector3d axisY = device.VectorY;
			Vector3d axisZ = device.VectorZ;

			// Each flag says whether the front plane or the plane lineWidth behind it faces away
			// from the eye.
			bool upperIsInverted = device.IsBackPlane( transform,axisX,axisY );
			bool lowerIsInverted = device.IsBackPlane( Vector3d.Sum( transform,Vector3d.Multiply( axisZ,-lineWidth ) ),axisX,axisY );
		
			// Within a pass the order is back outline, then the segments (pass 1 only), then front
			// outline. With neither plane inverted, firstBase is 0 and secondBase is 1, so pass 0
			// draws the front outline and pass 1 the back outline and then the segments; with both
			// inverted, pass 0 draws the back outline and pass 1 the segments and then the front
			// outline.
			int firstBase = upperIsInverted ? 1 : 0;
			int	secondBase = lowerIsInverted ? 0 : 1;

			AreaPoints backdropPoints = new AreaPoints( xValues,yValues );

			for( int i = 0; i < 2; i++ )
			{
				if( i == secondBase )
				{
					device.SetPlane( Vector3d.Sum( transform,Vector3d.Multiply( axisZ,-lineWidth ) ),axisX,axisY );
					DrawBackForStackedAreaSeries( device,ChartEnvironment,backdropPoints );
				}
				if( i == 1 )
				{
					device.SetPlane( transform,axisX,axisY );

					foreach ( AreaSegment t in fillFaces )
					{
						t.DrawSegment( device,ChartEnvironment );
					}
				}
				if( i == firstBase )
				{
					device.SetPlane( transform,axisX,axisY );
					DrawBackForStackedAreaSeries( device,ChartEnvironment,backdropPoints );
				}
			}

			// Leaves the plane on the category and value axes at the shifted origin for whatever
			// draws next.
			device.SetPlane( transform,category.Axis,value.Axis );
		}

		/// <summary>
		/// Draws one filled and bordered polygon per series band in the current plane, skipping
		/// series whose style is not a BarStyle.
		/// </summary>
		private void DrawBackForStackedAreaSeries( GraphicsDevice device,ChartLayer layer,AreaPoints points )
		{
			float[] xValues = points.XValues;
			float[][] yValues = points.YValues;
			int xCount = points.PointCount;
			int yCount = points.SeriesCount;
			// The polygon runs along the lower level left to right, then back along the upper
			// level right to left; for 3 points, slots 0, 1, 2 hold the lower level and slots 5,
			// 4, 3 the upper level. The same array is refilled for every band.
			PointF[] facePoints = new PointF[ 2*xCount ];
			for( int i = 0; i < yCount; i++ )
			{
				int j;
				for( j = 0; j < xCount; j++ )
				{
					facePoints[ j ].X = xValues[ j ];
					facePoints[ j ].Y = yValues[ j ][ i ];
					facePoints[ 2*xCount-1-j  ].X = xValues[ j ];
					facePoints[ 2*xCount-1-j  ].Y = yValues[ j ][ i+1 ];
				}

				BarStyle style = layer.SeriesCollection[ i ].SeriesStyle as BarStyle;
				if( style != null )
				{
					device.DrawPolygon( style.Fill.OwnedBackdrop,facePoints );
					device.DrawPolyline( style.Border,facePoints,true );
				}
			}
		}

		/// <summary>
		/// A flat rectangle in 3D spanned from topLeft by lenX along ortX and lenY along ortY; lenY
		/// can be negative, as in the faces DrawSegment builds.
		/// </summary>
		private sealed class AreaFace
		{
			private Vector3d topLeft;
			private Vector3d ortX;
			private Vector3d ortY;
			private Vector3d normal;
			private float lenX;
			private float lenY;

			private BarStyle style;
			private Vector3d[] points;

			private Vector3d upCenter;

			public Vector3d[] Corners
			{
				get
				{
					return points;
				}
			}

			public Vector3d Center
			{
				get
				{
					return upCenter;
				}
			}

			public AreaFace( Vector3d o,Vector3d ortX,Vector3d ortY,
				float lenX,float lenY,BarStyle style )
			{
				this.topLeft = o;
				this.ortX = ortX;
				this.ortY = ortY;
				// The normal is the cross product of the two edge directions, so it flips when
				// either direction flips; GetSide depends on it.
				this.normal = Vector3d.VectorProduct( ortX,ortY );
				this.lenX = lenX;
				this.lenY = lenY;
				this.style = style;

				// Corners 0 and 1 are diagonally opposite, so their midpoint is the rectangle's
				// centre.
				this.points = new Vector3d[4];
				points[ 0 ] = topLeft;
				points[ 1 ] = Vector3d.Sum( Vector3d.Sum( topLeft,Vector3d.Multiply( ortX,lenX ) ),Vector3d.Multiply( ortY,lenY ) );
				points[ 2 ] = Vector3d.Sum( topLeft,Vector3d.Multiply( ortX,lenX ) );
				points[ 3 ] = Vector3d.Sum( topLeft,Vector3d.Multiply( ortY,lenY ) );

				this.upCenter = Vector3d.Multiply( Vector3d.Sum( points[ 0 ],points[ 1 ] ),0.5f );
			}

			public int GetSide( Vector3d point )
			{
				// Dot product of the normal with (point - topLeft): +1 or -1 for the two sides of
				// the face's plane, 0 on it.
				float scalar = Vector3d.ScalarProduct( this.normal,Vector3d.Sum( Vector3d.Negate( this.topLeft ),point ) );
				return Math.Sign( scalar );
			}

			public void DrawFace( GraphicsDevice device )
			{
				// Drawn in the face's own plane coordinates, from (0,0) to (lenX,lenY).
				PointF[] pf =
					new PointF[]
						{
							new PointF( 0,0 ),
							new PointF( lenX,0 ),
							new PointF( lenX,lenY ),
							new PointF( 0,lenY )
						};

				using ( new GraphicsDevice.DeviceScope( device ) )
				{
					device.SetPlane( this.topLeft,this.ortX,this.ortY );
					device.DrawPolygon( style.Fill.OwnedBackdrop,pf );
				}
			}

			/// <summary>
			/// Orders AreaFace objects for drawing, using the eye vector captured at construction.
			/// </summary>
			internal sealed class AreaFaceComparer : IComparer
			{
				private Vector3d rayEye;

				public AreaFaceComparer( GraphicsDevice device )
				{
					rayEye = device.GetEyeVector();
				}

				public int Compare( object x,object y )
				{
					if( x == y ) return 0;

					AreaFace xBand = ( AreaFace )x;
					AreaFace yBand = ( AreaFace )y;

					// scx1 and scy1 give the side of each face's plane on which the eye lies.
					int scx1 = xBand.GetSide( rayEye );
					int scy1 = yBand.GetSide( rayEye );
					// xVets holds yBand's corners and yVets holds xBand's corners.
					Vector3d [] xVets = yBand.Corners;
					Vector3d [] yVets = xBand.Corners;
					// Faces with identical corners, such as the shared level between two stacked
					// bands, are ordered at once when the eye is on different sides of them: the
					// face whose positive side or plane holds the eye comes first.
					bool isEqual = true;
					for ( int i = 0; i < yVets.Length && isEqual != false; i++ )
					{
						isEqual = Vector3d.IsEqual( yVets[ i ],xVets[ i ] );
					}
					if ( isEqual && scx1 != scy1 )
					{
						return scx1 >= 0 ? -1 : 1;
					}

					// scx2 is the side of x's plane for y's first corner off that plane, and scy2
					// the side of y's plane for x's first corner off it; either stays 0 when all
					// corners lie on the plane.
					int scx2 = 0;
					int scy2 = 0;
					for ( int i = 0; i < xVets.Length; i++ )
					{
						scx2 = xBand.GetSide( xVets[ i ] );
						if ( scx2 != 0 ) break;
					}
					for ( int i = 0; i < xVets.Length; i++ )
					{
						scy2 = yBand.GetSide( yVets[ i ] );
						if ( scy2 != 0 ) break;
					}
					// xOrder is -1 when y lies on the eye's side of x, and yOrder is -1 when x
					// lies on the eye's side of y; if they disagree, xOrder decides. For example
					// scx1=1, scx2=1, scy1=1, scy2=-1 give -1 and 1, so x comes first.
					int xOrder = scx1 == scx2 ? -1 : 1;
					int yOrder = scy1 == scy2 ? -1 : 1;

					if ( (xOrder+yOrder) == 0 )
						return xOrder;

					// Otherwise the face with the lower centre Y comes first.
					return Math.Sign(xBand.Center.Y-yBand.Center.Y);
				}
			}
		}

		private sealed partial class AreaSegment
		{
			/// <summary>
			/// left and right are the world X of the segment's two points; leftValues and
			/// rightValues hold its levelCount stacked levels at each point, bounding levelCount-1
			/// bands.
			/// </summary>
			private float left;
			private float right;
			private int levelCount;
			private float[] leftValues;
			private float[] rightValues;
			private float depth;
			private PointF center;
			/// <summary>
			/// The edge flags make DrawSegment draw end caps, and DrawStacked sets them only on the
			/// first and last segment.
			/// </summary>
			private bool hasLeftEdge;
			private bool hasRightEdge;

			public PointF Center
			{
				get
				{
					return center;
				}
			}

			public bool HasLeftEdge
			{
				set
				{
					hasLeftEdge = value;
				}
			}

			public bool HasRightEdge
			{
				set
				{
					hasRightEdge = value;
				}
			}

			/// <summary>
			/// Draws the slab between two points from the current device transform and axes, so the
			/// caller must set the plane first: sorted upper and lower faces of every band, plus
			/// end caps where the edge flags are set.
			/// </summary>
			public void DrawSegment( GraphicsDevice device,ChartLayer layer )
			{
				Vector3d t = device.Transform;
				Vector3d axisX = device.VectorX;
				Vector3d axisY = device.VectorY;
				Vector3d axisZ = device.VectorZ;

				ArrayList fillFaces = new ArrayList();

				for( int i = 0; i < levelCount-1; i++ )
				{
					BarStyle style = layer.SeriesCollection[ i ].SeriesStyle as BarStyle;

					// Lower face of band i starts at the left point's level i on the plane shifted
					// by t.Move, runs along the sloped level line to the right point, and extends
					// depth along -Z.
					Vector3d topLeft = Vector3d.Sum( Vector3d.Sum( Vector3d.Multiply( axisX,left ),Vector3d.Multiply( axisY,leftValues[ i ] ) ),Vector3d.Multiply( axisZ,t.Move ) );
					Vector3d ortY = Vector3d.Sum( Vector3d.Multiply( axisX,right-left ),Vector3d.Multiply( axisY,rightValues[ i ]-leftValues[ i ] ) );
					float height = ortY.Length;
					// Dividing by its length makes ortY a unit direction, while height keeps the
					// length.
					ortY = Vector3d.Normalize( ortY,height );
					fillFaces.Add( new AreaFace( topLeft,ortY,axisZ,height,-depth,style ) );

					topLeft = Vector3d.Sum( Vector3d.Sum( Vector3d.Multiply( axisX,left ),Vector3d.Multiply( axisY,leftValues[ i+1 ] ) ),Vector3d.Multiply( axisZ,t.Move ) );
					ortY = Vector3d.Sum( Vector3d.Multiply( axisX,right-left ),Vector3d.Multiply( axisY,rightValues[ i+1 ]-leftValues[ i+1 ] ) );
					height = ortY.Length;
					ortY = Vector3d.Normalize( ortY,height );
					// Upper face of band i lies on level i+1 with the same extent but is spanned
					// with -axisZ and +depth, so its normal is opposite to that of the next band's
					// lower face on the same level.
					fillFaces.Add( new AreaFace( topLeft,ortY,Vector3d.Negate( axisZ ),height,depth,style ) );
				}

				fillFaces.Sort( new AreaFace.AreaFaceComparer( device ) );

				using ( new GraphicsDevice.DeviceScope( device ) )
				{
					// Each side flag is 1 when that end's cap plane faces away from the eye, else
					// 0; a cap is drawn in the pass matching its flag, so 0 draws before the faces
					// and 1 after them.
					int leftSide = device.IsBackPlane( Vector3d.Sum( t,Vector3d.Multiply( axisX,left ) ),axisZ,axisY ) ? 1 : 0;
					int rightSide = device.IsBackPlane( Vector3d.Sum( t,Vector3d.Multiply( axisX,right ) ),Vector3d.Negate( axisZ ),axisY ) ? 1 : 0;
					// isInvertedFilled tests the plane through the lowest level at the left point
					// and picks the band order for caps: with levelCount 4, true gives bands 0, 1,
					// 2 and false gives 2, 1, 0.
					bool isInvertedFilled = device.IsBackPlane( Vector3d.Sum( Vector3d.Sum( t,Vector3d.Multiply( axisX,left ) ),Vector3d.Multiply( axisY,leftValues[ 0 ] ) ),axisX,Vector3d.Negate( axisZ ) );

					int firstBase = isInvertedFilled ? 0 : levelCount-2;
					int lastBase = isInvertedFilled ? levelCount-1 : -1;
					int step = isInvertedFilled ? 1 : -1;

					for( int i = 0; i < 2; i++ )
					{
						int j = firstBase;
						while( j != lastBase )
						{
							ChartSeries series = layer.SeriesCollection[ j ];
							BarStyle style = ( BarStyle )series.SeriesStyle;
							if( hasLeftEdge && i == leftSide )
							{
								PointF[] pf =
									new PointF[]
										{
											new PointF( 0,leftValues[ j ] ),
											new PointF( depth,leftValues[ j ] ),
											new PointF( depth,leftValues[ j+1 ] ),
											new PointF( 0,leftValues[ j+1 ] )
										};

								// The left cap lies in the Z-Y plane at x = left, starting depth
								// behind the shifted origin, between levels j and j+1.
								device.SetPlane( Vector3d.Sum( Vector3d.Sum( t,Vector3d.Multiply( axisX,left ) ),Vector3d.Multiply( axisZ,-depth ) ),axisZ,axisY );
								device.DrawPolygon( style.Fill.OwnedBackdrop,pf );
								device.DrawPolyline( style.Border,pf,true,false );
							}
							if( hasRightEdge && i == rightSide )
							{
								PointF[] pf =
									new PointF[]
										{
											new PointF( 0,rightValues[ j ] ),
											new PointF( depth,rightValues[ j ] ),
											new PointF( depth,rightValues[ j+1 ] ),
											new PointF( 0,rightValues[ j+1 ] )
										};

								// The right cap lies at x = right and is spanned with -Z, so it
								// runs from the shifted origin back by depth.
								device.SetPlane( Vector3d.Sum( t,Vector3d.Multiply( axisX,right ) ),Vector3d.Negate( axisZ ),axisY );
								device.DrawPolygon( style.Fill.OwnedBackdrop,pf );
								device.DrawPolyline( style.Border,pf,true,false );
							}
							j += step;
						}
						// Faces are drawn once, between the two cap passes, on the plane of the
						// current transform.
						if ( i == 0 )
						{
							device.SetPlane( t,axisX,axisY );

							foreach ( AreaFace t1 in fillFaces )
							{
								t1.DrawFace( device );
							}
						}
					}
				}
			}

			/// <summary>
			/// Compares only X, so when device.IsPermute is set the eye vector's X and Y are
			/// swapped first.
			/// </summary>
			internal sealed class AreaSegmentComparer : IComparer
			{
				private readonly Vector3d rayEye;

				public AreaSegmentComparer( GraphicsDevice device )
				{
					rayEye = device.GetEyeVector();
					if ( device.IsPermute )
					{
						float temp = rayEye.X;
						rayEye.X = rayEye.Y;
						rayEye.Y = temp;
					}
				}

				public int Compare( object x,object y )
				{
					if( x == y ) return 0;
					
					AreaSegment xInfo = ( AreaSegment )x;
					AreaSegment yInfo = ( AreaSegment )y;
					// The centre farther from the eye's X sorts first: with eye X 10 and centres 2
					// and 8, offsets 8 and 2 give Sign(2-8) = -1, so centre 2 comes first.
					double xOffset = Math.Abs( rayEye.X - xInfo.Center.X );
					double yOffset = Math.Abs( rayEye.X - yInfo.Center.X );

					return Math.Sign( yOffset-xOffset );
				}
			}
		}

		/// <summary>
		/// Bundles point X positions with their per-point level arrays for
		/// DrawBackForStackedAreaSeries.
		/// </summary>
		private sealed class AreaPoints
		{
			private float[] xValues;
			private float[][] yValues;

			public AreaPoints( float[] xValues,float[][] yValues )
			{
				this.xValues = xValues;
				this.yValues = yValues;
			}

			public int PointCount
			{
				get
				{
					if ( xValues == null ) return 0;
					return xValues.Length;
				}
			}

			public int SeriesCount
			{
				get
				{
					// One less than the levels per point, since level 0 is the baseline; an empty
					// array gives 0.
					if ( yValues.Length <= 0 ) return 0;
					return yValues[ 0 ].Length-1;
				}
			}

			public float[] XValues
			{
				get
				{
					return xValues;
				}
			}

			public float[][] YValues
			{
				get
				{
					return yValues;
				}
			}
		}
	}
}
