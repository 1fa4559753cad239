/*
 * Draws a vertical strip of image-and-caption tiles by hand and lets the user select one of them
 * with a mouse click. TileItem holds a caption, a bitmap loaded from an embedded resource, and the
 * bounds that TileList assigns in OnLayout. OnPaint draws a sunken frame and asks each item to
 * draw itself, and MouseDown hit-tests the same bounds. Tiles only show and respond to clicks
 * after they are added to Items and a layout pass has run. The list disposes the bitmaps when the
 * control is disposed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace DataDynamics.ActiveReports.Design.Dialogs
{
	/// <summary>
	/// One tile; Bounds stays empty until TileList.OnLayout sets it.
	/// </summary>
	internal class TileItem
	{
		public TileItem( string caption, System.Type resType, string resourceName)
		{
			this.Caption = caption;
			// The resource name is resolved against the given type's namespace in that type's
			// assembly.
			this.Image = new Bitmap( resType, resourceName );
		}

		public void ReleaseImage()
		{
			if( this.Image != null )
			{
				this.Image.Dispose();
			}
		}

		public void Draw( Graphics graphics, Font font, StringFormat format, bool selected )
		{
			RectangleF bounds = this.Bounds;
			// The left and top edges are dark and the right and bottom edges are light, so the
			// selected tile looks sunken.
			if( selected )
			{
				ControlPaint.DrawBorder( graphics, 
					Rectangle.Round(bounds), 
					SystemColors.ControlDarkDark, 1, ButtonBorderStyle.Solid, 
					SystemColors.ControlDarkDark, 1, ButtonBorderStyle.Solid, 
					SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid, 
					SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
			}

			// Contents sit 4 pixels inside the tile, and the bottom font-height strip of that area
			// is kept for the caption.
			bounds.Inflate( -4f, -4f );

			int fontHeight = font.Height;
			RectangleF imageBounds = bounds;
			imageBounds.Height -= fontHeight;
			// The image is drawn 48 by 48 pixels, offset by half the difference between the area
			// and the bitmap's own size.
			graphics.DrawImage( this.Image, 
				imageBounds.Left + (imageBounds.Width - this.Image.Width) / 2f,
				imageBounds.Top + (imageBounds.Height - this.Image.Height ) / 2f,
				48f, 48f );

			RectangleF textBounds = bounds;
			textBounds.Y = imageBounds.Bottom;
			textBounds.Height = fontHeight;

			graphics.DrawString( this.Caption, font, SystemBrushes.ControlText, textBounds, format );
		}


		public string Caption;
		public Bitmap Image;
		public RectangleF Bounds;
	}


	internal class TileList : System.Windows.Forms.UserControl
	{
		private const int TreeItemHeight = 60;
		private const int Gap = 4;
		/// <summary>
		/// Hides the inherited Padding property; it serves as both the edge inset and the gap
		/// between tiles.
		/// </summary>
		private new const int Padding = 4;
		private const int Border = 4;
		private System.Collections.ArrayList m_items;
		private System.EventHandler selectionChanged;

		public event System.EventHandler SelectionChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				selectionChanged = (System.EventHandler)System.Delegate.Combine(selectionChanged, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				selectionChanged = (System.EventHandler)System.Delegate.Remove(selectionChanged, value);
			}
		}

		private int m_itemHeight = TreeItemHeight;
		private int m_curSel = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TileList()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Font = new Font("Arial",8f);
			// The control paints itself with double buffering and redraws fully on resize; because
			// it is not Selectable, it never takes focus.
			SetStyle( ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint, true );
			SetStyle( ControlStyles.Selectable, false );

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Bitmaps are released whether or not disposing is true, and emptying the list keeps a
			// second Dispose from releasing them again.
			if( this.m_items != null )
			{
				foreach( TileItem item in this.m_items )
				{
					item.ReleaseImage();
				}
				this.m_items.Clear();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Size = new Size(144,376);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TileList_MouseDown);
		}
		#endregion

		public int ItemHeight
		{
			get{ return this.m_itemHeight; }
			// Repaints, but tile bounds only change at the next layout pass.
			set
			{
				if( this.m_itemHeight != value )
				{
					this.m_itemHeight = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Setting this repaints but does not raise SelectionChanged; a value that matches no item
		/// leaves every tile unselected.
		/// </summary>
		public int SelectedIndex
		{
			get{ return this.m_curSel; }

			set
			{
				if( this.m_curSel != value )
				{
					this.m_curSel = value;
					Invalidate();
				}
			}
		}

		public ArrayList Items
		{
			get
			{
				if( this.m_items == null )
				{
					this.m_items = new ArrayList();
				}
				return this.m_items;
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
		{
			RectangleF rcBounds = (RectangleF)this.ClientRectangle;
			Rectangle rc = Rectangle.Round(rcBounds);
			Graphics graphics = pevent.Graphics;

			// Fills the area 2 pixels in, then draws two 1-pixel frames outward that are dark
			// top-left and light bottom-right, forming a sunken edge.
			rc.Inflate( -2, -2 );
			graphics.FillRectangle( SystemBrushes.ControlDark, rc );

			rc.Inflate( 1, 1 );
			ControlPaint.DrawBorder( graphics, 
				rc, 
				SystemColors.ControlDarkDark, 1, ButtonBorderStyle.Solid, 
				SystemColors.ControlDarkDark, 1, ButtonBorderStyle.Solid, 
				SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid, 
				SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);

			rc.Inflate( 1, 1 );
			ControlPaint.DrawBorder( graphics, 
				rc, 
				SystemColors.ControlDark, 1, ButtonBorderStyle.Solid, 
				SystemColors.ControlDark, 1, ButtonBorderStyle.Solid, 
				SystemColors.ControlLight, 1, ButtonBorderStyle.Solid, 
				SystemColors.ControlLight, 1, ButtonBorderStyle.Solid);

			if( this.m_items == null ) return;

			// Tiles laid out past the frame are clipped at its inner edge.
			rc.Inflate( -2, -2 );
			graphics.IntersectClip( rc );
			StringFormat format = StringFormat.GenericDefault.Clone() as StringFormat;
			format.Alignment = StringAlignment.Center;

			int c = this.m_items.Count;
			for( int i = 0; i < c; i++ )
			{
				TileItem item = (TileItem) this.m_items[i];
				item.Draw( graphics, this.Font, format, i == this.m_curSel );
			}
		}

		/// <summary>
		/// Stacks tiles from the top at a 4-pixel inset, each as wide as the client area less 8.
		/// E.g. a 144-pixel-wide control with ItemHeight 60 gives 136-wide tiles at y = 4, 68, 132.
		/// </summary>
		protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
		{
			if( this.m_items == null ) return;
			RectangleF rc = (RectangleF)this.ClientRectangle;
			rc.Y += Padding;
			rc.X += Padding;
			rc.Width -= Padding * 2;
			rc.Height = this.m_itemHeight;

			int itemStep = this.m_itemHeight + Padding;

			foreach( TileItem item in this.m_items )
			{
				item.Bounds = rc;
				rc.Offset( 0, itemStep );
			}
		}

		private void TileList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( this.m_items == null ) return;
			{
				int c = this.m_items.Count;
				for( int i = 0; i < c; i++ )
				{
					TileItem item = (TileItem) this.m_items[i];
					// The first tile whose bounds contain the point is selected; a click outside
					// every tile keeps the current selection.
					if( item.Bounds.Contains( e.X, e.Y) )
					{
						// Assigned directly, so clicking the already selected tile still raises
						// SelectionChanged.
						this.m_curSel = i;
						Invalidate( false );
						if( this.selectionChanged != null )
							selectionChanged.Invoke( this, System.EventArgs.Empty );
						break;
					}
				}
			}
		}
	}
}
