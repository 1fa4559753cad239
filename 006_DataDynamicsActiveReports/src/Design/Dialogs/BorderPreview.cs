/*
 * Draws a clickable preview of a four-sided border and reports which side the user clicked. The
 * owner fills the Edges struct with a style and color per side. OnPaintBackground paints the
 * sunken frame, the corner marks of the inset area and centered sample text. OnPaint then turns
 * Edges into a report Border and lets it render itself inside that inset. A left click is tested
 * against strips along each edge in the order top, left, right, bottom, and the first strip hit
 * raises BorderClick with that edge, then Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DDRD = DataDynamics.ActiveReports.Design.Dialogs;
using DataDynamics.ActiveReports;
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal class BorderPreview:UserControl
	{
		public BorderPreview()                                                 
		{
			BackColor = SystemColors.ControlLightLight;
			// UserPaint makes both paint overrides do the drawing, and ResizeRedraw repaints
			// everything on resize because every drawn position is computed from Width and Height.
			SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// marginSize is the pixel inset of the bordered area from the control's edge; hitTolerance
		/// is how many pixels a click may land beside that inset and still count for an edge.
		/// </summary>
		private readonly int marginSize = 10, hitTolerance = 12;
		internal delegate void BorderClickHandler (FormatBorderDialog.BorderEdge theEdge);
		[Category("Action"), Browsable(true), 
		Description("Occurs when a border edge of the previewed border is clicked on.")]
		
		internal event BorderPreview.BorderClickHandler BorderClick;
									  
		internal struct BorderEdges
		{
			public DDRD.ColumnIndex LeftStyle;
			
			public System.Drawing.Color LeftColor;
			
			public DDRD.ColumnIndex TopStyle;
			
			public System.Drawing.Color TopColor;
			
			public DDRD.ColumnIndex RightStyle;
			
			public System.Drawing.Color RightColor;
			
			public DDRD.ColumnIndex BottomStyle;
			
			public System.Drawing.Color BottomColor;
			
			public bool IsVisible;    
		}

        /// <summary>
        /// Assigning Edges does not repaint the control, so call Invalidate afterwards for OnPaint
        /// to read the new values.
        /// </summary>
        internal BorderEdges Edges;

		// draws the preview background
		protected override void OnPaintBackground(PaintEventArgs args)
		{
			Graphics g = args.Graphics;
			Rectangle boundary = new Rectangle (0,0,Width, Height);
			
			SolidBrush backgroundBrush = new SolidBrush(BackColor), 
				foreBrush = new SolidBrush(ForeColor);
			
			ControlPaint.DrawBorder3D(g,boundary,Border3DStyle.Sunken);
			// The sunken frame is Border3DSize pixels thick on each side, so the fill is shrunk by
			// that much to keep the frame visible.
			Rectangle area = Rectangle.Inflate(boundary, 
				-SystemInformation.Border3DSize.Width, 
				-SystemInformation.Border3DSize.Height);
			g.FillRectangle(backgroundBrush, area);

			Rectangle margin = Rectangle.Inflate(boundary, -marginSize, -marginSize);
			DrawMarginCross(g, margin.Left, margin.Top);
			DrawMarginCross(g, margin.Left, margin.Bottom);
			DrawMarginCross(g, margin.Right, margin.Top);
			DrawMarginCross(g, margin.Right, margin.Bottom);

			string text = "Text";
			SizeF sz = new SizeF(margin.Size.Width, margin.Size.Height);
			sz = g.MeasureString(text, Font, sz);
			PointF	ptStart = PointF.Empty;
			// Centering is computed relative to the inset rectangle, and the Offset below shifts
			// the result back by marginSize. Example: a 100-pixel-wide inset with 24-pixel-wide
			// text gives X = 38, which is drawn at 48.
			ptStart.X = (margin.Width - sz.Width)/2;
			ptStart.Y = (margin.Height - sz.Height)/2;
			RectangleF area1 = new RectangleF(ptStart, sz);
			area1.Offset(marginSize,marginSize);
					
			g.DrawString (text, Font, foreBrush, area1);
			
			foreBrush.Dispose();
			backgroundBrush.Dispose();      
		}                                   

		// draws the preview
		protected override void OnPaint(PaintEventArgs args)
		{
			Graphics g = args.Graphics;
			DataDynamics.ActiveReports.Border b = new DataDynamics.ActiveReports.Border();
			// A side set to None is switched off. Otherwise the cast reuses the ColumnIndex
			// numeric value as a BorderLineStyle, so both enums must keep matching values, and a
			// color is copied only for drawn sides.
			if (Edges.LeftStyle == DDRD.ColumnIndex.None) 
				b.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			else
			{
				b.LeftStyle = (DataDynamics.ActiveReports.BorderLineStyle)Edges.LeftStyle;
				
				b.LeftColor = Edges.LeftColor;
			}

			if (Edges.TopStyle ==  DDRD.ColumnIndex.None) 
				b.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			else
			{
				b.TopStyle = (DataDynamics.ActiveReports.BorderLineStyle)Edges.TopStyle;
				
				b.TopColor = Edges.TopColor;
			}

            if (Edges.RightStyle == DDRD.ColumnIndex.None)
                b.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            else
			{
				b.RightStyle = (DataDynamics.ActiveReports.BorderLineStyle)Edges.RightStyle;
				
				b.RightColor = Edges.RightColor;
			}

            if (Edges.BottomStyle == DDRD.ColumnIndex.None)
                b.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            else
            {
                // new style is set only if it's not "(No Change)"
				b.BottomStyle = (DataDynamics.ActiveReports.BorderLineStyle)Edges.BottomStyle;
				
				b.BottomColor = Edges.BottomColor;
			}

			Rectangle boundary = new Rectangle (0,0,Width, Height), 
				area;

			boundary.Inflate( -marginSize, -marginSize);
			DataDynamics.ActiveReports.Border.BorderMargins bm = b.Margins;
			// Each side is moved further inward by half its margin, using integer division, so a
			// margin of 3 moves it by 1.
			area = Rectangle.FromLTRB (boundary.Left + bm.Left/2, boundary.Top + bm.Top/2,  boundary.Right - bm.Right/2, boundary.Bottom - bm.Bottom/2);
			// Dividing pixels by the device DPI gives inches, the unit in which this rectangle
			// goes to Render; at 96 DPI a width of 192 pixels becomes 2.
			RectangleF	ar = new RectangleF(area.X/g.DpiX, area.Y/g.DpiY, area.Width/g.DpiX, area.Height/g.DpiY);
			b.Render(g, ar);
		}

		private void DrawMarginCross(Graphics g, int x, int y)
		{
			Pen pen = new Pen (SystemColors.ControlDark, 1);
			g.DrawLine (pen, x - 3, y, x + 3, y);
			g.DrawLine (pen, x, y - 3, x, y + 3);
			pen.Dispose();
		}

		protected override void OnMouseDown(MouseEventArgs args)
		{
			// Any other button raises Click without BorderClick and skips the hit test.
			if (args.Button != MouseButtons.Left)
			{
				base.OnClick(args);
				return;
			}
			Point pt = new Point (args.X, args.Y);

			FormatBorderDialog.BorderEdge which;

			// Each match returns, so a click in a corner where two strips overlap goes to the edge
			// that is tested first.
			Rectangle hitArea, boundary = new Rectangle (0, 0, Width, Height);
			boundary.Inflate(-marginSize, -marginSize);

			// top border
			hitArea = boundary;
			hitArea.Y -= hitTolerance;
			// Example: with the inset top at 10, Y becomes -2 and Height becomes 22, so rows -2 to
			// 19 across the inset width count as the top.
			hitArea.Height = hitArea.Y + 2*hitTolerance;
			if (hitArea.Contains (pt)) 
			{
				which = FormatBorderDialog.BorderEdge.Top;
				OnBorderClick(which);
				base.OnClick(args);					
				return;
			}

			// left border
			hitArea = boundary;
			hitArea.X -= hitTolerance;
			hitArea.Width = 2*hitTolerance;
			if (hitArea.Contains (pt)) 
			{
				which = FormatBorderDialog.BorderEdge.Left;
				OnBorderClick(which);
				base.OnClick(args);
				return;
			}
			
			// right border
			hitArea = boundary;
			hitArea.Width += hitTolerance;
			// X is set after Width grows. With a control 200 wide the inset spans 10 to 190, Right
			// becomes 202, and the strip starts at 178.
			hitArea.X = hitArea.Right - 2*hitTolerance;
			if (hitArea.Contains (pt)) 
			{
				which = FormatBorderDialog.BorderEdge.Right;
				OnBorderClick(which);
				base.OnClick(args);
				return;
			}
			
			// bottom border
			hitArea = boundary;
			hitArea.Height += hitTolerance;
			hitArea.Y = hitArea.Bottom - 2*hitTolerance;
			if (hitArea.Contains (pt)) 
			{
				which = FormatBorderDialog.BorderEdge.Bottom;
				OnBorderClick(which);
				base.OnClick(args);
			}
		}
		/// <summary>
		/// BorderClick is raised only when a handler is attached.
		/// </summary>
		internal virtual void OnBorderClick(FormatBorderDialog.BorderEdge theEdge)
		{
			if(BorderClick != null)
			{
				BorderClick(theEdge);
			}
		}
		#region Cleanup
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion
	}
}
