/*
 * Defines a chart annotation drawn as a line from a start point to an end point, which can be tied
 * to text bars at connection indexes 0 through 8. The connection setters mark the item dirty, and
 * the Line setter sends a property change. ToCoreObject builds a cached core line from the current
 * points and style. AnnotationsCollection.ToCoreCollection reads the connection properties to join
 * the core line's endpoints to the text bars' core objects. Clone gives the copy its own points
 * and style and drops the cache.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Chart.Globalization;
using Gr=DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;

namespace DataDynamics.ActiveReports.Chart.Annotations
{
	[TypeConverter(typeof(AnnoLineTypeConverter))]
	public sealed class AnnotationLine:Annotation
	{
		/// <summary>
		/// The connection index setters accept only 0 through 8 inclusive; for example, 9 or -1
		/// throws ArgumentException.
		/// </summary>
		private const int MinConnectionIndex=0;
		private const int MaxConnectionIndex=8;

		#region Constructors
		public AnnotationLine()
		{
			// Points are assigned through the properties, so each starts at the origin already
			// attached to this line as its parent.
			this.StartPoint=new Gr::Point2d(0f,0f);
			this.EndPoint=new Gr::Point2d(0f,0f);
			this.Line=new Gr::Line();
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			AnnotationLine al=(AnnotationLine)base.Clone();
			// The points and style are reassigned through the setters, so the copy holds its own
			// clones attached to the copy.
			al.StartPoint=(Gr::Point2d)_start.Clone();
			al.EndPoint=(Gr::Point2d)_end.Clone();
			al.Line=(Gr::Line)_line.Clone();
			// Clearing the cache makes the copy's first ToCoreObject call build a fresh core
			// object instead of returning this line's.
			al._2dObject=null;
			al._2dObject_Generation=0;
			return al;
		}
		#endregion

		#region Design-Time Properties
		[Category("Position")]
		public Gr::Point2d StartPoint
		{
			get{return _start;}
			set
			{
				_start=value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		[Category("Position")]
		public Gr::Point2d EndPoint
		{
			get{return _end;}
			set
			{
				_end=value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		[Category("Style")]
		[DefaultValue(typeof(Graphics.Line),"(Default)")]
		public Gr::Line Line
		{
			get {return _line;}
			set
			{
				// Null is replaced by a default Line, so the getter never yields null. Assigning
				// the current instance again sends no notification.
				DataDynamics.ActiveReports.Chart.Graphics.Line l = value;
				if (l == null)
					l = new DataDynamics.ActiveReports.Chart.Graphics.Line();
				if(!object.ReferenceEquals(_line,l))
				{
					_line = l;
					NotifyOnAnyPropertyChange(l);
				}
			}
		}
		#endregion

		#region Connections

		[DefaultValue(null)]
		[Category("Connections")]
		public AnnotationTextBar StartConnection
		{
			get{return _start_connect;}
			set
			{
				// The connection is only stored here. It takes effect when the owning collection
				// builds its core collection.
				_start_connect=value;
				((IGraphItem)this).IsDirty=true;
			}
		}

		[DefaultValue(null)]
		[Category("Connections")]
		public AnnotationTextBar EndConnection
		{
			get{return _end_connect;}
			set
			{
				_end_connect=value;
				((IGraphItem)this).IsDirty=true;
			}
		}

		[DefaultValue(0)]
		[Category("Connections")]
		public int StartConnectionIndex
		{
			get{return _start_inx;}
			set
			{
				if(value<MinConnectionIndex || value>MaxConnectionIndex)
					throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange",new object[]{value,"StartConnectionIndex",MinConnectionIndex,MaxConnectionIndex}),"StartConnectionIndex");
				_start_inx=value;
				((IGraphItem)this).IsDirty=true;
			}
		}

		[DefaultValue(0)]
		[Category("Connections")]
		public int EndConnectionIndex
		{
			get{return _end_inx;}
			set
			{
				if(value<MinConnectionIndex || value>MaxConnectionIndex)
					throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_Argument_InvalidRange",new object[]{value,"EndConnectionIndex",MinConnectionIndex,MaxConnectionIndex}),"EndConnectionIndex");
				_end_inx=value;
				((IGraphItem)this).IsDirty=true;
			}
		}

		#endregion

		#region Hidden Run-Time Properties
		/// <summary>
		/// Hidden from the property grid. It only forwards to the base Name.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		public override string Name
		{
			get{return base.Name;}
			set{base.Name=value;}
		}

		#endregion
		#region Private
		private Gr::Point2d _start;
		private Gr::Point2d _end;
		private Gr::Line _line;
		AnnotationTextBar _start_connect=null;
		AnnotationTextBar _end_connect=null;
		private int _start_inx=0;
		private int _end_inx=0;
		#endregion
		#region Core Obj + Locals
		private ChartCore.CoreAnnotationLine _2dObject=null;
		private int _2dObject_Generation=0;
		#endregion
		#region Core Obj Creation
		internal override ChartCore.ObjectBase ToCoreObject(int generation)
		{
			// Rebuilds when dirty, when nothing is cached, or when a nonzero generation differs
			// from the cached one. For example, with generation 3 cached, a call with 5 rebuilds,
			// while calls with 3 or 0 reuse the cache.
			if(((IGraphItem)this).IsDirty || _2dObject==null
				|| generation!=0 && generation!=_2dObject_Generation)
			{
				_2dObject= new ChartCore.CoreAnnotationLine();
				_2dObject.Line=Line;
				// Coordinates are read at build time, so later point changes reach the core object
				// only on a rebuild.
				_2dObject.StartPoint=new ChartCore.CorePoint2d(this.StartPoint.X,this.StartPoint.Y);
				_2dObject.EndPoint=new ChartCore.CorePoint2d(this.EndPoint.X,this.EndPoint.Y);
				if(((IMouseEnabled)this).NeedMouseHandling())
					_2dObject.MouseHandler=this;
				((IGraphItem)this).IsDirty=false;
				_2dObject_Generation=generation;
			}
			// Runs on every call, including cache hits, so the anti-alias mode is reapplied
			// without a rebuild.
			ApplyAntiAliasMode(_2dObject);
			return _2dObject;
		}
		#endregion
		#region Obvious
		[Browsable(false)]
		public override String AnnotationClass
		{
			get{return "Line";}
		}

		public override string ToString()
		{
			return "(line)";
		}
		#endregion
	}
}
