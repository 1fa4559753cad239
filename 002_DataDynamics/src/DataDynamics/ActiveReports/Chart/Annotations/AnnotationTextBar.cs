#region Using?
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

using DataDynamics.ActiveReports.Chart;
using DataDynamics.ActiveReports.Chart.Annotations;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;

using ChartCore;
#endregion

namespace DataDynamics.ActiveReports.Chart.Annotations
{
	/// <summary>
	/// Class describing one "text bar" annotation.
	/// </summary>
	[
	TypeConverter(typeof(AnnoTextTypeConverter)),
	DesignerSerializer (typeof(NodeSerializer), typeof(CodeDomSerializer)),
	]
	public sealed class AnnotationTextBar : Annotation
	{
		#region Backing fields

		// Placement of the rectangle relative to anchor point.
		private AnchorPlacementType		anchorPlacement	=	AnchorPlacementType.TopLeft;
		// Backdrop of the bar.
		private Graphics.Backdrop		backdrop;
		// Bar outline.
		private Graphics.Line			outline;
		// Point where this annotation is anchored.
		private Graphics.Point2d		anchorPoint;
		// Width of the bar.
		private float					width			=	0.0f;
		// Height of the bar.
		private float					height			=	0.0f;
		// Rotation angle of the bar.
		private float					rotAngle		=	0.0f;
		// Font to use when drawing text.
		private FontInfo				font;
		// Text to draw.
		private string					text			=	null;
		/// <summary>
		/// The core drawing object built for this bar, cached so repeated calls to ToCoreObject can
		/// reuse it instead of building a new one each time.
		/// </summary>
		private CoreAnnotationText	indAnnoEarthbed	=	null;
		/// <summary>
		/// The generation that indAnnoEarthbed was built for; ToCoreObject compares it with the
		/// requested generation to decide whether to rebuild.
		/// </summary>
		private int							indAnnoEarthbedDirty	=	0;
		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>Deep copy of this instance.</returns>
		public override object Clone()
		{
			// The style objects are cloned and assigned through the setters, so each copy gets
			// attached to the clone as its parent rather than to this instance.
			AnnotationTextBar	anno	=	(AnnotationTextBar)base.Clone();
			anno.Backdrop		=	backdrop != null ? (Graphics.Backdrop)backdrop.Clone() : null;
			anno.Line			=	(Graphics.Line)outline.Clone();
			anno.AnchorPoint	=	(Graphics.Point2d)anchorPoint.Clone();
			anno.Font			=	(FontInfo)font.Clone();
			anno.Text			=	text;
		
			// The clone must not share this instance's cached core object. Clearing the cache
			// makes its first ToCoreObject call build its own.
			anno.indAnnoEarthbed		=	null;
			anno.indAnnoEarthbedDirty	=	0;
			
			return anno;
		}

		#endregion

		#region Public properties
		/// <summary>
		/// Placement of the bar rectangle relative to entry's anchor point.
		/// </summary>
		[
		DefaultValue (typeof (AnchorPlacementType), "TopLeft"),
		Category ("Position"),
		]
		public AnchorPlacementType AnchorPlacement
		{
			get
			{
				return anchorPlacement;
			}
			set
			{
				anchorPlacement	=	value;
				((IGraphItem)this).IsDirty	=	true;
			}
		}
		/// <summary>
		/// Backdrop of the rectangle. If null then nothing is drawn.
		/// </summary>
		[
		Category ("Style"),
		DefaultValue (typeof (DataDynamics.ActiveReports.Chart.Graphics.Backdrop), "(Default)"),
		]
		public Graphics.Backdrop Backdrop
		{
			get
			{
				return backdrop;
			}
			set
			{
				// Unlike the value-type setters, this sets IsDirty only for null; otherwise it only
				// attaches the new object to this bar.
				backdrop	=	value;
				if (value != null)
					((IGraphItem)value).AttachParent (this);
				else
					((IGraphItem)this).IsDirty	=	true;
			}
		}
		/// <summary>
		/// Describes the outline of the bar rectangle.
		/// </summary>
		[
		Category ("Style"),
		DefaultValue (typeof (Line), "(Default)"),
		]
		public Graphics.Line Line
		{
			get
			{
				return outline;
			}
			set
			{
				outline	=	value;
				((IGraphItem)value).AttachParent (this);
			}
		}
		/// <summary>
		/// This is the point this annotation is anchored to the chart.
		/// either relative to the plot area or the whole image (depending
		/// on the anchor type).
		/// </summary>
		[
		Category ("Position"),
		]
		public Graphics.Point2d AnchorPoint
		{
			get
			{
				return anchorPoint;
			}
			set
			{
				anchorPoint	=	value;
				((IGraphItem)value).AttachParent (this);
			}
		}
		/// <summary>
		/// Width of the rectangle, in image coordinates.
		/// </summary>
		[
		Category ("Position"),
		]
		public float Width
		{
			get
			{
				return width;
			}
			set
			{
				width	=	value;
				((IGraphItem)this).IsDirty	=	true;
			}
		}
		/// <summary>
		/// Height of the rectangle, in image coordinates.
		/// </summary>
		[
		Category ("Position"),
		]
		public float Height
		{
			get
			{
				return height;
			}
			set
			{
				height	=	value;
				((IGraphItem)this).IsDirty	=	true;
			}
		}
		/// <summary>
		/// Angle of rotation of the bar.
		/// </summary>
		[
		Category ("Position"),
		DefaultValue (0.0f),
		]
		public float RotationAngle
		{
			get
			{
				return rotAngle;
			}
			set
			{
				rotAngle		=	value;
				((IGraphItem)this).IsDirty			=	true;
			}
		}
		/// <summary>
		/// Font used to render text.
		/// </summary>
		[
		DefaultValue (typeof (FontInfo), "(Default)"),
		Category ("Style"),
		]
		public FontInfo Font
		{
			get
			{
				return font;
			}
			set
			{
				font	=	value;
				((IGraphItem)value).AttachParent (this);
			}
		}
		/// <summary>
		/// Text to draw.
		/// </summary>
		[
		DefaultValue (null),
		]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text			=	value;
				((IGraphItem)this).IsDirty			=	true;
			}
		}
		/// <summary>
		/// Gets or sets the name of the instance.
		/// </summary>
		[
		DefaultValue (null),
		]
		public override string Name
		{
			get
			{ return base.Name; }
			set
			{
				// The old name is kept so that a name that is empty or rejected by a parent
				// collection can be rolled back before the exception is passed on.
				string	oldName	=	base.Name;
				try
				{
					base.Name	=	value;
					if (base.Name == null || base.Name.Trim().Length == 0)
						throw new ArgumentException ("Name can't be null or empty", "Name");
					// Every AnnotationsCollection that holds this bar checks text bar names again
					// after the change, and may throw ArgumentException.
					foreach (IGraphItem it in Parents)
					{
						AnnotationsCollection	coll	=	it as AnnotationsCollection;
						if (coll != null)
							coll.ValidateTextBarNames();
					}
				}
				catch (ArgumentException e)
				{
					base.Name	=	oldName;
					throw e;
				}
				// This is reached only when the new name was accepted, so listeners never hear
				// about a rejected name.
				NotifyOnAnyPropertyChange (value);
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Create a new blank instance.
		/// </summary>
		public AnnotationTextBar()
		{
			// The setters are used here instead of the fields so that each default part is
			// attached to this bar as its parent.
			Backdrop		=	new Graphics.Backdrop();
			Line			=	new Graphics.Line();
			AnchorPoint		=	new Point2d();
			Font			=	new FontInfo ();
		}
		#endregion

		#region Core implementation
		/// <summary>
		/// Gets a core object equivalent to this one.
		/// </summary>
		internal override ObjectBase ToCoreObject(int generation)
		{
			// The cache is rebuilt when a property changed, when nothing is cached yet, or when a
			// nonzero generation differs from the one it was built for. Generation 0 never forces
			// a rebuild: if the cache was built at 3, a call with 4 rebuilds it, and a call with 0
			// reuses it.
			if (((IGraphItem)this).IsDirty
				|| indAnnoEarthbed == null
				|| (generation != 0 && generation != indAnnoEarthbedDirty)
				)
			{
				indAnnoEarthbed			= new CoreAnnotationText ();
				indAnnoEarthbed.AnchorPlacement		= (GridPosition)AnchorPlacement;
				indAnnoEarthbed.AnchorX		= AnchorPoint.X;
				indAnnoEarthbed.AnchorY		= AnchorPoint.Y;
				indAnnoEarthbed.Fill		= Backdrop != null ? (BackdropElement)Backdrop.GetCoreObject(generation) : null;
				indAnnoEarthbed.BorderLine		= Line;
				indAnnoEarthbed.TextStyle		= Font.GetCoreObject(generation);
				indAnnoEarthbed.Height		= Height;
				indAnnoEarthbed.Rotation		= RotationAngle;
				indAnnoEarthbed.Text		= Text;
				indAnnoEarthbed.Width		= Width;
				// The bar is handed to the core object only when it needs mouse handling;
				// otherwise MouseHandler keeps whatever CoreAnnotationText sets by default.
				if (((IMouseEnabled)this).NeedMouseHandling ())
					indAnnoEarthbed.MouseHandler	=	this;
				((IGraphItem)this).IsDirty						=	false;
				indAnnoEarthbedDirty		=	generation;
			}
			// This runs on every call, including when the cached object is reused.
			ApplyAntiAliasMode (indAnnoEarthbed);
			return indAnnoEarthbed;
		}
		#endregion
		#region Object
		/// <summary>
		/// Type name.
		/// </summary>
		[
		System.ComponentModel.Browsable (false),
		]
		public override string AnnotationClass
		{
			get
			{
				return "Text bar";
			}
		}
		#endregion
	}
}
