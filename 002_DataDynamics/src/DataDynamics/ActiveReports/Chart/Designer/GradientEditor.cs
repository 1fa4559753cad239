/*
 * Lets the user pick a gradient fill type through a toolbar drop-down list. The list holds one
 * LocalizedItem per GradientType value, in the enum's order. Each row shows a swatch built by
 * CreateBrush from the current start and end colors, followed by the item's localized text. Picked
 * reads the selected entry back through GradientTypeAtItemIndex into _Type, and Draw uses _Type
 * for the button face. The color setters have no getters and affect the face and all rows.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Graphics = System.Drawing.Graphics;

	#region GradientEditor

	internal class GradientEditor : HostedToolBarButton, IItemPainter, IListItemPainter
	{
		#region Properties

		public Color StartColor
		{
			set { _StartColor = value; }
		}

		public Color EndColor
		{
			set { _EndColor = value; }
		}

		public GradientType GradientStyle
		{
			get { return _Type; }
			set { _Type = value; }
		}

		#endregion

		#region Implementations

		protected override Control createHostedControl()
		{
		    OwnerDrawListBox lb = new OwnerDrawListBox( this );
			lb.Visible = false;
			lb.IntegralHeight = false;
			lb.DrawMode = DrawMode.OwnerDrawFixed;
			// One menu-font line plus 2 px per row.
			lb.ItemHeight = SystemInformation.MenuFont.Height+2;
			
			// Resolve item list

			lb.Entries.Clear();

			// Rows follow the enum's declaration order. The type is recovered from each stored
			// item rather than from the row position.
			GradientType[] dts = (GradientType[])Enum.GetValues( typeof( GradientType ) );
			foreach( GradientType gt in dts )
                lb.Entries.Add(new EditorHelpers.LocalizedItem(gt, typeof(GradientType)));

			// Try to give some visual stimuli symbolizing the size

			lb.Size = new Size( 10, lb.Entries.Count * lb.ItemHeight + 4 );

			return lb;
		}

		void IItemPainter.Draw( System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot )
		{
			if( null == Parent )
				return;

			Rectangle rect = bounds;
			// The swatch is 3 px smaller on every side than the button, e.g. 24x22 becomes 18x16.
			rect.Inflate( - 3, - 3 );

			using( Brush brush = CreateBrush( rect, _Type ) )
			{
				// CreateBrush returns null for a type its switch does not cover; then nothing is
				// filled.
				if( null != brush )
				{
					g.FillRectangle( brush, rect );
					g.DrawRectangle( SystemPens.ControlText, rect );
				}
			}

            // The disabled hatch is drawn whether or not a swatch was painted.
            if (!enabled)
                FillHatchedBackground(g, bounds);
		}

		void IListItemPainter.DrawItem( System.Drawing.Graphics g, Rectangle bounds, int index, bool selected )
		{
			if( index < 0 )
				return;

		    OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			if( null == lb )
				return;

			using( Brush brush = new SolidBrush( selected ? SystemColors.Highlight : lb.BackColor ) )
				g.FillRectangle( brush, bounds.Left, bounds.Top, bounds.Width, bounds.Height );

		    EditorHelpers.LocalizedItem tag = (EditorHelpers.LocalizedItem)lb.Entries[index];
            GradientType gt = (GradientType) tag.Item;

            Rectangle rect = bounds;
			// The swatch is 1.5 times the row height wide before shrinking. An 18 px row gives
			// 27x18, then 23x14 after the inflate.
			rect.Width = rect.Height* 3 / 2;
			rect.Inflate( -2, -2 );

			using( Brush brush = CreateBrush( rect, gt ) )
			{
				if( null != brush )
				{
					g.FillRectangle( brush, rect );
					g.DrawRectangle( SystemPens.ControlText, rect );
				}
			}

            
			// The text starts 4 px past the shrunk swatch width.
			g.DrawString( tag.ToString(), SystemInformation.MenuFont, SystemBrushes.ControlText, new Point( bounds.Left + rect.Width + 4, bounds.Top ) );
		}

		void IListItemPainter.Picked()
		{
            OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			if( null != lb )
				_Type = GradientTypeAtItemIndex( lb.SelectedIndex );
		}

		#endregion

		#region Internals

		private GradientType GradientTypeAtItemIndex( int index )
		{
            OwnerDrawListBox lb = hostedControl as OwnerDrawListBox;
			// A missing list or a negative index (no selection) falls back to Vertical, the
			// field's default.
			if( null == lb || index < 0 || index > lb.Entries.Count )
				return GradientType.Vertical;

            EditorHelpers.LocalizedItem tag = (EditorHelpers.LocalizedItem)lb.Entries[index];
            return (GradientType)tag.Item;
		}

		private Brush CreateBrush( Rectangle rect, GradientType dt )
		{
            Brush brush = null;
			switch( dt )
			{
				case GradientType.DiagonalUp:
					// BackwardDiagonal blends from the upper right to the lower left;
					// ForwardDiagonal below blends from the upper left to the lower right.
					brush = new LinearGradientBrush( rect, _StartColor, _EndColor, LinearGradientMode.BackwardDiagonal );
					break;
				case GradientType.DiagonalDown:
					brush = new LinearGradientBrush( rect, _StartColor, _EndColor, LinearGradientMode.ForwardDiagonal );
					break;
				case GradientType.FromCenter:
				case GradientType.FromCorner:
				{
					// The circle's diameter is the rectangle's diagonal so the circle reaches
					// every corner. A 23x14 rect gives sqrt(529 + 196) ≈ 26.9.
					float diam = (float)Math.Sqrt( rect.Width * rect.Width + rect.Height * rect.Height );
					GraphicsPath gp = new GraphicsPath();
					// Integer halves, so odd sizes put the center up to half a pixel left of or
					// above the true middle.
					PointF center = new PointF( rect.Left + rect.Width / 2, rect.Top + rect.Height / 2 );
					gp.AddEllipse( center.X - diam / 2, center.Y - diam / 2, diam, diam );
					// FromCenter puts the start color at the center and the end color on the
					// circle; FromCorner swaps the two colors.
					brush = new PathGradientBrush( gp ){ CenterPoint = center, CenterColor = ( GradientType.FromCenter == dt ) ? _StartColor : _EndColor, SurroundColors = new Color[] { ( GradientType.FromCenter == dt ) ? _EndColor : _StartColor } };
					break;
				}
				case GradientType.Horizontal:
					brush = new LinearGradientBrush( rect, _StartColor, _EndColor, LinearGradientMode.Horizontal );
					break;
				case GradientType.Vertical:
					brush = new LinearGradientBrush( rect, _StartColor, _EndColor, LinearGradientMode.Vertical );
					break;
			}
			return brush;
		}

		#endregion

		#region Fields

		/// <summary>
		/// The face shows Vertical until another row is picked or GradientStyle is set.
		/// </summary>
		private GradientType _Type = GradientType.Vertical;
		private Color _StartColor = Color.Black;
		private Color _EndColor = Color.White;

		#endregion
	}

	#endregion
}
