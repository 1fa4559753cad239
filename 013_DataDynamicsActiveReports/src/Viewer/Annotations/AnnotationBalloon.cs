/*
 * A balloon-shaped annotation that draws a bordered, filled outline and then its text, and stores
 * a BallonQuadrant value. The outline path and the text rectangle are cached and rebuilt through
 * UpdateBalloonRegion. Render rebuilds them with a live Graphics when the DPI differs, the print
 * mode changes or no path exists yet. Any property change or a load rebuilds them with no
 * Graphics. Save writes the base data followed by the quadrant as an int32, and Load reads them
 * back in that same order.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Document.Drawing;

namespace DataDynamics.ActiveReports.Viewer.Annotations
{
	[ToolboxItem(false)]
	public partial class AnnotationBalloon : AnnotationText
	{
		/// <summary>
		/// These are read once when the type is initialized, so later changes to the system metrics
		/// are not picked up.
		/// </summary>
		internal static readonly int FrameBorderHeight = System.Windows.Forms.SystemInformation.FrameBorderSize.Height;
		internal static readonly int CaptionHeight = System.Windows.Forms.SystemInformation.ToolWindowCaptionHeight;
		public enum BallonQuadrant
		{
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight,
			LeftTop,
			LeftBottom,
			RightTop,
			RightBottom,
			None
		}

		#region Members
		RectangleF textRect = RectangleF.Empty;
		BallonQuadrant quad;
		GraphicsPath path;
		/// <summary>
		/// This records the print mode that the cached geometry was built for, so that Render can
		/// detect a switch between screen and printer.
		/// </summary>
		bool bPrinting = false;		
		#endregion

		public AnnotationBalloon()
		{
			this.borderRect = new BorderRectangle();
			// Dispose removes this handler by creating an equal delegate, which works because
			// delegates compare by target and method.
			this.PropertyChanged+=new PropertyChangedEventHandler(OnAnnotationPropChanged);
		}

		[Category("Appearance")]
		public BallonQuadrant Quadrant
		{
			get{return this.quad;}
			set
			{
				// Assigning the current value raises no notification and so causes no rebuild.
				if ( this.quad != value)
				{
					this.quad = value;
					InvokePropChanged("Quadrant");
				}
			}
		}

		public override void Render(Graphics graphics, PointF location, bool printing, bool evaluation)
		{
			// The geometry depends on the device resolution and the print mode, so a change in
			// either forces a rebuild before anything is drawn.
			if ( dpiCurrent.X != graphics.DpiX || dpiCurrent.Y != graphics.DpiY || this.path == null 
				|| this.bPrinting != printing )
			{
				this.bPrinting = printing;
				UpdateBalloonRegion(graphics, printing); 
			}
			Color backColor = Color ;
			PointF pageLocation = UnitConverter.ScalePointToDpiForPrinting(graphics, location, printing);
			// Translate here
			PointF boundsLocation = UnitConverter.ScalePointToDpiForPrinting(graphics, this.Bounds.Location, printing);
			// The path is drawn relative to the annotation, so the origin moves by page offset
			// plus bounds offset. For example, a page at (10,20) and bounds at (5,5) give an
			// origin of (15,25), after DPI scaling.
			graphics.TranslateTransform(boundsLocation.X+pageLocation.X,boundsLocation.Y+pageLocation.Y);
							
			Pen pen = new Pen(this.borderRect.Color,2);
			SolidBrush brush = new SolidBrush(backColor);
					
			graphics.DrawPath(pen,path);
			graphics.FillPath(brush,path);
			pen.Dispose();
			brush.Dispose();			
					
			// Restore
			graphics.TranslateTransform(-(boundsLocation.X+pageLocation.X),-(boundsLocation.Y+pageLocation.Y));
			// Render Text
			RectangleF textrect = this.textRect;
			// The transform has already been undone here, so the text rectangle is shifted by hand
			// by the same offset.
			textrect.Offset(boundsLocation.X+pageLocation.X,boundsLocation.Y+pageLocation.Y);
			Brush textBrush = new SolidBrush(this.ForeColor);
			graphics.DrawString(this.Text,this.Font,textBrush,textrect,this.stringFormat);
			textBrush.Dispose();
		}

		void OnAnnotationPropChanged(object sender, PropertyChangedEventArgs e)
		{
			this.UpdateBalloonRegion(null, false);
		}
				
		internal override void Load(BinaryReader reader, short version)
		{
			base.Load (reader, version);
			// This must come after base.Load, which matches the write order in Save.
			this.quad = (BallonQuadrant) reader.ReadInt32();		
			UpdateBalloonRegion(null, false); 
		}

		internal override void Save(BinaryWriter writer, short version)
		{
			base.Save (writer,version);
			writer.Write((int)this.quad);
		}

		protected override void Dispose(bool disposing)
		{			
			if ( disposing ) 
			{
				this.PropertyChanged-=new PropertyChangedEventHandler(this.OnAnnotationPropChanged);
			}
			base.Dispose (disposing);
		}
	}
}
