/*
 * Draws a caption-style strip: a vertical gradient background, an optional icon at the left, up to
 * two stacked lines of title text, and an optional border. OnPaint runs these steps in order.
 * PaintShadow advances a shared left offset, and PaintTitle then uses that offset as the left edge
 * of the text. The gradient colors come from Theme and depend on the Highlighted flag and on
 * whether the mouse is over the control, unless UseTheme is false. Each StepTitle gets this
 * control as its owner, so edits to its text, color or font repaint the bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	[System.Serializable]
	internal class StepBar : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components = null;
		private const int _maxTitles = 2;
		/// <summary>
		/// Two fixed slots, indexed 0 and 1 by FirstTitle and SecondTitle; PaintTitle walks them in
		/// that order from top to bottom.
		/// </summary>
		private StepTitle[] _titles = new StepTitle[_maxTitles];
		private ItemKind _border = ItemKind.Thin;
		private System.Drawing.Image _shadow = null;
		private bool _canPost = false;
		/// <summary>
		/// Set by the first mouse move and cleared on mouse leave; OnPaint uses it to pick the
		/// hover colors.
		/// </summary>
		private bool _mousePosted = false;
		private bool _useStandardColors = true;
		private Color _foreColor = Color.Black;
		private Color _backColor = Color.White;

		public StepBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			
			FirstTitle = new StepTitle();
			SecondTitle = new StepTitle();
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color BorderColor
		{
			get{ return _foreColor;}
			// Repaints only when custom colors are in use, because while UseTheme is on this color
			// is not painted.
			set
			{
				if(_foreColor!=value)
				{
					_foreColor = value;
					if(!_useStandardColors)
						Invalidate();
				}
			}
		}
		[DefaultValue(typeof(Color), "White")]
		public Color GradientStartColor
		{
			get{return _backColor;}
			// Same rule as BorderColor: the value is always stored, but a repaint happens only
			// when UseTheme is off.
			set
			{
				if(_backColor!=value)
				{
					_backColor = value;
					if(!_useStandardColors)
						Invalidate();
				}
			}
		}
		[DefaultValue(true)]
		public bool UseTheme 
		{
			get{ return _useStandardColors;}
			set
			{
				if(_useStandardColors!=value)
				{
					_useStandardColors = value;
					Invalidate();
				}
			}
		}
		[DefaultValue(false)]
		public bool Highlighted
		{
			get{return _canPost;}
			set
			{
				if(_canPost!=value)
				{
					_canPost = value;
					Invalidate();
				}
			}
		}

		[DefaultValue(ItemKind.Thin)]
		public ItemKind Borders
		{
			get{return _border;}
			set
			{
				if(_border!=value)
				{
					_border = value;
					Invalidate();
				}
			}
		}

		public System.Drawing.Image Icon
		{
			get{return _shadow;}
			set
			{
				if(_shadow!=value)
				{
					_shadow = value;
					Invalidate();
				}
			}
		}

		public StepTitle FirstTitle
		{
			get{return _titles[0];}
			// The setter needs a non-null title because it calls SetOwner on it at once; that
			// owner link is what lets later title edits invalidate this bar.
			set
			{
				_titles[0] = value;
				_titles[0].SetOwner(this);
			}
		}
		public StepTitle SecondTitle
		{
			get{return _titles[1];}
			set
			{
				_titles[1] = value;
				_titles[1].SetOwner(this);
			}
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// Invalidates once on entering rather than on every move, since hover is only a flag.
			if(!_mousePosted)
			{
				_mousePosted = true;
				Invalidate();
			}
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			if(_mousePosted)
			{
				_mousePosted = false;
				Invalidate();
			}
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Hover reverses the gradient. A highlighted bar runs NotActiveTop to ActiveTop
			// normally and the reverse on hover. An unhighlighted bar swaps its Normal pair for
			// NotActiveTop to ActiveTop on hover. Highlighted without hover and hover without
			// highlight therefore paint the same.
			Color clrFrom = _canPost
				? (_mousePosted ? Theme.CaptionActiveTop : Theme.CaptionNotActiveTop)
				: (_mousePosted ? Theme.CaptionNotActiveTop : Theme.CaptionNormalFrom);
			Color clrTo	  = _canPost
				? (_mousePosted ? Theme.CaptionNotActiveTop : Theme.CaptionActiveTop)
				: (_mousePosted ? Theme.CaptionActiveTop : Theme.CaptionNormalTo);
			Color borderColor = Theme.CaptionNotActiveBorder;

			if(!_useStandardColors)
			{
				// With custom colors, the gradient runs from GradientStartColor at the top to the
				// control's own BackColor at the bottom, and BorderColor strokes the border.
				clrFrom = BackColor;
				clrTo = _backColor;
				borderColor = _foreColor;
			}


			// The brush takes clrTo as its first color, so clrTo is the top color of the vertical
			// gradient.
			using(Brush brCaption = new LinearGradientBrush(
					  ClientRectangle, clrTo, clrFrom, LinearGradientMode.Vertical))
			{
				pe.Graphics.FillRectangle(brCaption, ClientRectangle);
			}

			int leftOffset = 0;
		
			PaintShadow(pe, ref leftOffset);

			// Two more pixels of gap before the text: with no icon the text starts at x=2, and
			// with a 16-pixel icon it starts at 16+2+2=20.
			leftOffset += 2;

			PaintTitle(pe, leftOffset);
			
			// draw border around the edge of this control
			if(_border!=ItemKind.NoBorder)
			{
				using(Pen penBorder =new Pen(borderColor))
				{
					Rectangle rectDraw = ClientRectangle;
					// Shrinking by one keeps the right and bottom strokes inside the client area.
					rectDraw.Width-=1; rectDraw.Height-=1;
					
					// Thin draws a full frame; any other kind except NoBorder draws only the top
					// edge.
					if(_border==ItemKind.Thin)
						pe.Graphics.DrawRectangle(penBorder, rectDraw);
					else
						pe.Graphics.DrawLine(penBorder, rectDraw.Location, new Point(rectDraw.Right, rectDraw.Top));
				}
			}

			base.OnPaint (pe);
		}

		private void PaintShadow(System.Windows.Forms.PaintEventArgs pe, ref int leftOffset)
		{
		
			// The icon is drawn only when it fits with 2 pixels of margin on each side in both
			// directions; otherwise leftOffset stays unchanged.
			if(_shadow!=null && _shadow.Width>0)
			{
				if(Bounds.Width>= 2+2+_shadow.Width && _shadow.Height>0)
				{
					if(Bounds.Height >= 2 + 2 + _shadow.Height)
					{

						Rectangle rectBounds = Bounds;
					

						int shadowX = 2;
						// Centers the icon vertically: a 16-pixel icon in a 24-pixel-high bar sits
						// at y=4.
						int shadowY = (rectBounds.Height - _shadow.Height) / 2;

						Rectangle dstRect = new Rectangle(
							shadowX, shadowY, _shadow.Width, _shadow.Height);
						// Advances the offset by the icon width plus 2: a 16-pixel icon adds
						// 16+4-2=18.
						leftOffset += _shadow.Width+shadowX*2-2;
				
						ImageAttributes attr = null;
				

						pe.Graphics.DrawImage(_shadow, dstRect, 0, 0, _shadow.Width, _shadow.Height, GraphicsUnit.Pixel, attr);

					}
				}
			}
		}
		private void PaintTitle(System.Windows.Forms.PaintEventArgs pe, int leftOffset)
		{
			// The first pass finds which titles fit. Each non-empty title needs 2 pixels plus its
			// rounded-up font height, and the loop stops at the first title that would push the
			// total past the bar height plus 4. topStringIndex stays -1 when nothing fits, and
			// then nothing is drawn.
			int totalHeight = 0;
			int topStringIndex = -1;
			int i;
            
            //двигаемся по массиву строк и определяем какое колличество
            //строк поместится на экране
            for(i=0;i<_titles.Length;i++)
			{
				if(_titles[i].Text==string.Empty)
					continue;

				//отступ между строк
				int smallOffset = 2;
				
				int currentHeight = smallOffset+(int)Math.Ceiling(_titles[i].TextFont.GetHeight(pe.Graphics));
				if(totalHeight+currentHeight>Bounds.Height+4)
					break;

				totalHeight +=(currentHeight);
				topStringIndex = i;
			}
            	        
			StringFormat sf = new StringFormat();
			sf.Alignment = sf.LineAlignment = StringAlignment.Near;
			// Long titles are cut with an ellipsis instead of running past their row.
			sf.Trimming = StringTrimming.EllipsisCharacter;
			if(RightToLeft == RightToLeft.Yes)
				sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			// Centers the block of lines vertically: two 16-pixel lines in a 40-pixel bar start at
			// (40-32+2)/2=5. The width leaves 2 pixels free at the right; the height is set per
			// line below.
			Rectangle rectText = new Rectangle(leftOffset, (Bounds.Height - totalHeight+2) / 2, 
				Bounds.Width-leftOffset - 2, 0);

			for(i=0;i<=topStringIndex;i++)
			{
				StepTitle title = _titles[i];
				if(title.Text==string.Empty)
					continue;

				// Each row is 2 pixels plus the truncated font height tall, and the next row
				// starts right below it.
				rectText.Height = 2+(int)title.TextFont.GetHeight(pe.Graphics);

				Brush brText = new SolidBrush(title.TextColor);
				try
				{
					pe.Graphics.DrawString(title.Text, title.TextFont, 
						brText, rectText, sf);
				}
				finally
				{
					if(brText!=null)
						brText.Dispose();
				}

				rectText.Y+=rectText.Height;
			}
		}

	}
}
