/*
 * Tracks the current drawing state for rendering onto a Graphics. Colors, pen style and width,
 * text settings, the selected font and printing mode all live in mState. Setters mark the pen or
 * brush as stale, so the Pen and Brush getters build new objects only when next read after a
 * change. SetFont(int) resolves an index against the fonts list, and Reset restores the default
 * state but keeps the printing flag. Outside printing mode, Graphics must be assigned before Pen
 * is read, because the pen width then depends on the wrapped graphics object.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
 
namespace DataDynamics.ActiveReports.Document
{
	#region RenderContext
	public class RenderContext
	{
		public IList fonts;
		/// <summary>
		/// Scale used for the pen width while printing, in place of the graphics scale.
		/// </summary>
		private const float convert=100f;
		private Brush mBrush;
		private Pen mPen;
		internal ee mGraphicsBox;
		public Stack stkClipRegions;
		public float scaleFactorX;
		public float scaleFactorY;
		public PointF origin=PointF.Empty;
		internal dp mState=dp.mDefault;

		#region Constructor
		internal RenderContext()
		{
			this.stkClipRegions=new Stack();
		}
		#endregion
		#region Properties
		public int TextAngle
		{
			get
			{
				// The stored value is divided by 10 and negated, so a stored 900 reads as -90; the
				// setter stores the raw value unscaled.
				return -(int)((int)this.mState.mTextAngle/10);
			}
			
			set
			{
				this.mState.mTextAngle=(uint)value;
			}
		}
		
		public TextAlignment TextAlignment
		{
			get
			{
				return this.mState.mTextAlign;
			}
			set
			{
				this.mState.mTextAlign=value;
			}
		}
		
		public bool RightToLeft
		{
			get
			{
				return this.mState.rtl;
			}
			set
			{
				this.mState.rtl=value;
			}
		}

        public VerticalTextAlignment VerticalTextAlignment
		{
			get
			{
				return this.mState.mVAlign;
			}
			set
			{
				this.mState.mVAlign=value;
			}
		}

        public bool VerticalText
		{
			get
			{
				return this.mState.VerticalText;
			}
			set
			{
				this.mState.VerticalText=value;
			}
		}

		public Color BackColor
		{
			get
			{
				// An unset background reads as white and is saved as white on that first read.
				if (this.mState.backColor == Color.Empty)
					this.mState.backColor=Color.White;

				return this.mState.backColor;
			}
			set
			{
				if (this.mState.backColor!=value)
				{
					this.mState.backColor=value;
					this.mState.brush=true;
				}
			}
		}

		public Color ForeColor
		{
			get
			{
				if (this.mState.foreColor == Color.Empty)
					this.mState.foreColor=Color.Black;
				return this.mState.foreColor;
			}
			set
			{
				if (this.mState.foreColor!=value)
				{
					this.mState.foreColor=value;
					this.mState.pen=true;
				}
			}
		}

		public Pen Pen
		{
            get
			{
				if (this.mState.pen)
				{
					// Width is penWidth times the scale, divided by 144: while printing, a
					// thickness of 144 gives 144*100/144 = 100.
					this.mPen=new Pen(this.ForeColor,this.mState.penWidth*(this.Printing?convert:this.mGraphicsBox.m_dblGraphicsScale)/144);
					if (this.mPen!=null)
						this.mPen.DashStyle=this.mState.penDash;
					this.mState.pen=false;
				}
				return this.mPen;
			}
		}
		
		public Brush Brush
		{
			get
			{
				if (this.mState.brush)
				{
					this.mBrush=new SolidBrush(this.BackColor);
					this.mState.brush=false;
				}

				return this.mBrush;
			}
		}

		public bool BackStyleTransparent
		{
			get
			{
				return this.mState.isTransparent;
			}
			set
			{
				this.mState.isTransparent=value;
			}
		}
		
		public Graphics Graphics
		{
			get
			{
				return this.mGraphicsBox.mGraphics;
			}
			set
			{
				this.mGraphicsBox=new ee(value);
			}
		}

		public PenStyles PenStyle
		{
			get
			{
				return this.mState.penStyle;
			}
			set
			{
				// Only a real change marks the pen stale; Transparent sets the transparency flag
				// but keeps the previous dash style.
				if (this.mState.penStyle!=value)
				{
					this.mState.penStyle=value;
					this.mState.pen=true;
					switch (this.mState.penStyle)
					{
						case PenStyles.Dash: 
							this.mState.isPenTransparent=false;
							this.mState.penDash=DashStyle.Dash;
							break;
								
						case PenStyles.DashDot: 
							this.mState.isPenTransparent=false;
							this.mState.penDash=DashStyle.DashDot;
							break;
								
						case PenStyles.DashDotDot: 
							this.mState.isPenTransparent=false;
							this.mState.penDash=DashStyle.DashDotDot;
							break;
								
						case PenStyles.Dot: 
							this.mState.isPenTransparent=false;
							this.mState.penDash=DashStyle.Dot;
							break;
								
						case PenStyles.Solid: 
							this.mState.isPenTransparent=false;
							this.mState.penDash=DashStyle.Solid;
							break;

						case PenStyles.Transparent: 
							this.mState.isPenTransparent=true;
							break;
					}
				}
			}
		}


		public bool PenStyleTransparent
		{
			get
			{
				return this.mState.isPenTransparent;
			}
		}


		public short PenThickness
		{
			get
			{
				return this.mState.penWidth;
			}
			set
			{
				this.mState.penWidth=value;
				this.mState.pen=true;
			}
		}

		public Font Font
		{
			get
			{
				// With no font selected, an Arial 8 font is created and kept as the selection.
				if (this.mState.selectedFont==null)
					this.mState.selectedFont=new Font("Arial",8,FontStyle.Regular);
				return this.mState.selectedFont;
			}
		}

		internal void SetFont(Font theFont)
		{
			this.mState.selectedFont=theFont;
		}

		public int CurrentFontIndex
		{
			get
			{
				return this.mState.selectedFontIndex;
			}
		}
		
		public void SetFont(int fontIndex)
		{
			// Only a different index triggers a lookup, and the font is fetched only when a fonts
			// list is attached; otherwise just the index changes.
			if (this.mState.selectedFontIndex!=fontIndex)
			{
				this.mState.selectedFontIndex=fontIndex;
				if (this.fonts!=null)
					this.mState.selectedFont=(Font)this.fonts[this.mState.selectedFontIndex];
			}
		}

		
		public bool Printing
		{
			get
			{
				return this.mState.mPrinting;
			}
			set
			{
				this.mState.mPrinting=value;
			}
		}

		#endregion
		#region Public Methods
		public void Reset()
		{
			bool printmode;

			// Printing mode survives the reset while all other settings return to dp.mDefault; the
			// clip is cleared only when a graphics object is attached.
			printmode=this.mState.mPrinting;
			this.mState=dp.mDefault;
			this.mState.mPrinting=printmode;

			if (this.mGraphicsBox!=null && this.mGraphicsBox.mGraphics!=null)
				this.mGraphicsBox.mGraphics.ResetClip();
		}

		#endregion
	}
	#endregion

}
