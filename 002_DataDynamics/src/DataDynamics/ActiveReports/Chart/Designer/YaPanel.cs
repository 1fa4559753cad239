/*
 * A container control with an optional title bar that can collapse the panel down to that bar and
 * expand it again. UpdateTitleBarHeight caches the header height in mCurrentHeaderHeight, based on
 * the title text, font, arrow image and BorderHeight. OnPaint, IsInTitle, Expand and
 * DisplayRectangle all read that cached value, so layout is redone when it changes. A left click
 * on the title of an Expandable panel, or setting State, runs Expand. Expand swaps Height between
 * the saved expanded height and the header height, then raises PanelStateChanged. The nested
 * designer keeps dropped child controls and the design grid inside DisplayRectangle, below the
 * title.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Represents a panel with expandable/collapsable ability.
	/// </summary>
	internal class YaPanel : System.Windows.Forms.ContainerControl
	{
		/// <summary>
		/// Vertical gap between the top of the title and the expand/collapse arrow.
		/// </summary>
		private const int _topOffset = 2;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Arrow images are picked by the DesignerPage value of the current state, so their order
		/// in the resource must follow that enum.
		/// </summary>
		private System.Windows.Forms.ImageList imageListArrows;

		/// <summary>
		/// Raises when panel state changed from collapsed to expanded or
		/// from expanded to collapsed.
		/// </summary>
		[Description("Raised when panel state has changed.")]
		[Category("State")]
		public event ItemChangedHandler PanelStateChanged;

		/// <summary>
		/// Minimum header height, exposed as BorderHeight; zero means the header is sized from the
		/// text and arrow only.
		/// </summary>
		private int _titleHeight = 0;
		private BorderStyle _borderStyle = BorderStyle.None;
		private int _borderWidth = 1;
		private Color _titleFrom = Theme.PanelCaptionTop;
		private Color _titleTo = Theme.PanelCaptionBottom;
		private bool _expandable = false;
		private DesignerPage _panelState = DesignerPage.Expanded;
		private LinearGradientMode _titleGradientMode = LinearGradientMode.Vertical;
		private Color _borderColor = Theme.CaptionNotActiveBorder;
		private Color _titleTextColor = Color.Black;
		private Font _titleFont = new Font(FontFamily.GenericSansSerif, 8f);
		/// <summary>
		/// Height to restore on expand; Expand saves it when collapsing, and PanelHeight sets it.
		/// </summary>
		private int mDefaultHeight = 0;
		/// <summary>
		/// Cached header height; it is 0 whenever Text is empty.
		/// </summary>
		private int mCurrentHeaderHeight = 0;

		/// <summary>
		/// Initializes new instance of YaPanel class.
		/// </summary>
		public YaPanel()
		{
			InitializeComponent();

			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			TabStop = false;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = 
				new System.Resources.ResourceManager(typeof(YaPanel));
			imageListArrows = new System.Windows.Forms.ImageList(components);
			imageListArrows.ImageSize = new System.Drawing.Size(8, 8);
			imageListArrows.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListArrows.ImageStream"));
			imageListArrows.TransparentColor = System.Drawing.Color.Red;
		}

		#region Properties
		/// <summary>
		/// Gets or sets whether the panel is expandable or not.
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Specifies whether panel is expandable or not.")]
        public bool Expandable
		{
			get
			{
				return _expandable;
			}
			set
			{
				if(_expandable!=value)
				{
					_expandable = value;
					// Repaints so the arrow appears or disappears; clicks and the hand cursor also
					// check this flag.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the panel state.
		/// </summary>
        [Browsable(false)]
        public DesignerPage State
        {
            get
            {
                return _panelState;
            }
            set
            {
                // Only a real change runs Expand, so assigning the current state raises no event.
                if (_panelState != value)
                {
                    _panelState = value;
                    Expand();
                }
            }
        }
		/// <summary>
		/// Gets or sets panel's title text.
		/// </summary>
		[Category("Title")]
		[Browsable(true)]
		[Description("The text contained in the title bar.")]
        public override string Text
        {
			get
			{
				return base.Text;
			}
			set
			{
				if(base.Text!=value)
				{
					// The header is remeasured only when the text switches between empty and
					// non-empty; other text edits keep the cached header height.
					bool relayout = (base.Text==string.Empty) != (value==string.Empty);
					base.Text = value;
					if(relayout)
						this.UpdateTitleBarHeight();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used at the start of the color gradient
		/// displayed as the background of the title bar.
		/// </summary>
		[Category("Title")]
		[Description("The color used at the start of the color gradient" +
			" displayed as the background of the title bar.")]
        public Color TitleStartColor
        {
            get
            {
                return _titleFrom;
            }
            set
            {
                if (_titleFrom != value)
                {
                    _titleFrom = value;
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets the color used at the end of the color gradient displayed 
		/// as the background of the title bar.
		/// </summary>
        [Description("The color used at the end of the color gradient" +
			" displayed as the background of the title bar.")]
		[Category("Title")]
        public Color TitleEndColor
        {
            get
            {
                return _titleTo;
            }
            set
            {
                if (_titleTo != value)
                {
                    _titleTo = value;
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets the direction of the color gradient displayed as the background
		/// of the title bar.
		/// </summary>
        [Description("The direction of the color gradient" +
			" displayed as the background of the title bar.")]
		[Category("Title")]
        public LinearGradientMode TitleGradientMode
        {
            get
            {
                return _titleGradientMode;
            }
            set
            {
                if (_titleGradientMode != value)
                {
                    _titleGradientMode = value;
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets the height, in pixels, of the panel border.
		/// </summary>
		/// <remarks>Default value is 0.</remarks>
		[Category("Title")]
		[DefaultValue(0)]
		[Description("The height of the border around the panel in pixels.")]
		public int BorderHeight
		{
			get { return _titleHeight;}
			set
			{
				if (_titleHeight != value)
				{
					_titleHeight = value;
					// Remeasuring applies the new minimum, and re-lays out the children if the
					// header height moves.
					UpdateTitleBarHeight();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color to draw the text.
		/// </summary>
		[DefaultValue(4294967295L)]
		[Category("Title")]
		[Description("The color to draw title text.")]
		public Color TitleTextColor
		{
			get{return _titleTextColor;}
			set
			{
				if(_titleTextColor!=value)
				{
					_titleTextColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the font to draw title text.
		/// </summary>
		[Category("Title")]
		[Description("The font to draw title text.")]
		public Font TitleFont
		{
			get{return _titleFont;}
			set
			{
				// Compared by reference, so assigning an equal but distinct Font object still
				// remeasures.
				if (!object.ReferenceEquals(_titleFont,value))
				{
					_titleFont = value;
					UpdateTitleBarHeight();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the panel border.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the border around the panel.")]
		public Color BorderColor
		{
			get{return _borderColor;}
			set
			{
				if(_borderColor!=value)
				{
					_borderColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width, in pixels, of the panel border.
		/// </summary>
		/// <remarks>Default value is 1.</remarks>
		[Category("Appearance")]
		[Description("The width of the border around the panel in pixels.")]
		public int BorderWidth
		{
			get{return _borderWidth;}
			set
			{
				// Negative and unchanged values are ignored. Layout reruns because
				// DisplayRectangle insets the children by this width when a border style is set.
				if(_borderWidth != value && value >=0)
				{
					_borderWidth = value;
					PerformLayout();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the panel's height.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets panel's height.")]
		public int PanelHeight
		{
			get
			{
				return Height;
			}
			set
			{
				// Stores the expanded height even while collapsed, so the next expand restores it;
				// Height itself changes only when expanded.
				mDefaultHeight = Math.Max(0,value);
				if( _panelState == DesignerPage.Expanded )
					Height = value;
			}
		}

        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    // DisplayRectangle, the collapsed height and the painting use the border width
                    // only when this is not None.
                    PerformLayout();
                    Invalidate();
                }
            }
        }
		#endregion

		#region Implementation

		private void UpdateTitleBarHeight()
		{
			int prevHeight = mCurrentHeaderHeight;
			// No text means no header at all.
			if(Text == string.Empty)
				mCurrentHeaderHeight = 0;
			else
			{
                // Measures on a screen Graphics, which does not depend on this control's own
                // handle.
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    Size captionSize = g.MeasureString(Text, TitleFont).ToSize();
                    // Example: a 13-pixel caption gives 17, and the 8-pixel arrow gives 12, so the
                    // header is 17 unless BorderHeight is larger, such as 20.
                    int height = captionSize.Height + 4;
                    if (imageListArrows != null)
                        height = Math.Max(height, imageListArrows.ImageSize.Height + 4);
                    height = Math.Max(height, this._titleHeight);
                    mCurrentHeaderHeight = height;
                }
			}

			// Lays out again only when the height moved, since DisplayRectangle depends on it.
			if(prevHeight!=mCurrentHeaderHeight)
				PerformLayout();
		}

		private void Expand()
		{
			switch (_panelState)
			{								
				case DesignerPage.Collapsed:
					// Saves the expanded height before shrinking. The collapsed size is the header
					// plus both borders: a 17-pixel header with a 1-pixel border gives 19, and
					// with empty Text only the borders remain.
					mDefaultHeight = Height;					
					Height = mCurrentHeaderHeight+
						(BorderStyle!=BorderStyle.None?BorderWidth*2:0);
					break;
				
				case DesignerPage.Expanded:
					// Restores the height saved on collapse or set through PanelHeight.
					Height = mDefaultHeight;
					break;
			}
			Invalidate();
			// Raised after the resize, so handlers see the new Height and State.
			OnPanelStateChanged(new PanelStateChangedEventArgs(this));
		}

		protected virtual void OnPanelStateChanged(PanelStateChangedEventArgs e)
		{
			if(PanelStateChanged!=null)
				PanelStateChanged(this,e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			bool inTitle = IsInTitle(e.X,e.Y) && _expandable;
			// XOR changes the cursor only when its hand state disagrees with the pointer position,
			// avoiding a reassignment on every move.
			if ((Cursor == Cursors.Hand) ^ inTitle)
				Cursor = inTitle ? Cursors.Hand : Cursors.Default;

			base.OnMouseMove (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if(e.Button == MouseButtons.Left && _expandable && IsInTitle(e.X,e.Y))
			{
				// Toggles the field directly rather than through State, then runs Expand, which
				// raises the event.
				_panelState = (_panelState==DesignerPage.Collapsed?DesignerPage.Expanded:
					DesignerPage.Collapsed);
				Expand();
			}
		}

        private bool IsInTitle(int x, int y)
		{
			// The title area lies inside the border when one is drawn and extends from its top
			// edge down by the header height. With a 1-pixel border and a 17-pixel header, that
			// covers y from 1 to 17 inclusive.
			Rectangle rectTitle = new Rectangle(Point.Empty, Size);
			if(BorderStyle != BorderStyle.None)
				rectTitle.Inflate(-BorderWidth, -BorderWidth);
			rectTitle.Height = (Text == string.Empty ? 0 : mCurrentHeaderHeight);

			return rectTitle.Contains(x, y);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
            // A transparent back color lets the parent background show through; otherwise the
            // dirty area is filled with BackColor.
            if (this.BackColor == Color.Transparent)
                base.InvokePaintBackground(this, e);
            else
            {
                using (Brush b = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(b, e.Graphics.ClipBounds);
                }
            }

			// clip out the inner area where child controls will draw
            Region clip = new Region(new Rectangle(Point.Empty, Size));
		
			// Clipping out the child area below the header and inside the border confines the
			// fills below to the border ring and the header.
			Rectangle clientRect = new Rectangle(0, mCurrentHeaderHeight,
				ClientSize.Width, ClientSize.Height - mCurrentHeaderHeight);
			if(BorderStyle != BorderStyle.None)
				clientRect.Inflate(-_borderWidth, -_borderWidth);

			clip.Exclude(clientRect);
			e.Graphics.Clip = clip;

			Rectangle rect = new Rectangle(Point.Empty, Size);

			if (BorderStyle != BorderStyle.None)
			{
				using (Brush b = new SolidBrush(_borderColor))
				{
					// The whole rectangle gets the border color. The clip leaves it visible only
					// as the border ring and behind the header, which DrawTitle then paints over.
					e.Graphics.FillRectangle(b, rect);
					rect.Inflate(-BorderWidth, -BorderWidth);
				}
			}

			if ( Text != string.Empty )
				DrawTitle(e.Graphics, rect);
		}

		private void DrawTitle(System.Drawing.Graphics g, Rectangle rect)
		{
			// rect arrives already inset by the border; only its height is replaced with the
			// header height.
			rect.Height = mCurrentHeaderHeight;
			if(Text == string.Empty || rect.Width<1 || rect.Height<1)
				return;

			Brush br = null;
			if(Enabled)
			{
				br = new LinearGradientBrush(rect, _titleFrom, _titleTo,_titleGradientMode);
				g.FillRectangle(br, rect);
			}
			else
			{
				// A disabled panel builds its gradient colors through ColorStop values with
				// saturation 0.
				ColorStop cf1 = new ColorStop();
				cf1.Color = _titleFrom;
				cf1.Saturation = 0f;
				ColorStop cf2 = new ColorStop();
				cf2.Color = _titleTo;
				cf2.Saturation = 0f;
				br = new LinearGradientBrush(rect, cf1.Color, cf2.Color,_titleGradientMode);
				g.FillRectangle(br, rect);
			}

			if (br != null)
                br.Dispose();

			// A transparent text color skips the text but not the arrow.
			if (TitleFont != null &&  _titleTextColor!=Color.Transparent)
			{
				StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;

				// Disabled text is drawn with ControlPaint.DrawStringDisabled in ForeColor,
				// ignoring TitleTextColor.
				if (Enabled)
					using (Brush brText = new SolidBrush(_titleTextColor))
					{
						g.DrawString(Text, 
							TitleFont,
							brText,
							rect,
							sf);
					}
				else
					ControlPaint.DrawStringDisabled(g,
						Text, 
						TitleFont,
						ForeColor,
						rect,
						sf);
				}

			if (_expandable)
			{
				GraphicsUnit unit = GraphicsUnit.Display;
                const int _rightOffset = 2;
				// The arrow sits 2 pixels from the right edge of the title and _topOffset below
				// its top: for a title ending at x=200, an 8-pixel arrow starts at x=190.
				int i = imageListArrows.ImageSize.Width + _rightOffset;
				int tx = rect.Right - i;
				int ty = rect.Top + _topOffset;
				// The source rectangle is the image's full bounds, so the whole arrow image is
				// drawn into a destination of ImageSize.
				RectangleF imageRect = imageListArrows.Images[(int)_panelState].GetBounds(ref unit);
				Rectangle srcRect = new Rectangle(new Point((int)imageRect.Left, (int)imageRect.Top), 
					imageRect.Size.ToSize());
				Rectangle dstRect = new Rectangle(new Point(tx, ty), imageListArrows.ImageSize);
				g.DrawImage(imageListArrows.Images[(int)_panelState], dstRect, srcRect, unit);
			}
		}

        /// <summary>
        /// Gets the area of the control used by child controls.
        /// </summary>
        /// <value>A Rectangle representing the size and location of the display rectangle.</value>
        public override Rectangle DisplayRectangle
        {
            get
            {
                // Children go below the header and inside the border and DockPadding, with width
                // and height clamped at 0. Example: a 200x150 client, a 17-pixel header, a 1-pixel
                // border and no padding give (1, 18, 198, 131).
                Size size = this.ClientSize;
                int titlebarHeight = mCurrentHeaderHeight;
                int border = 0;
                int leftpad = 0;
                if (BorderStyle != BorderStyle.None)
                    border = _borderWidth;
                titlebarHeight += DockPadding.Top;
                leftpad = DockPadding.Left;

                return new Rectangle(
                    leftpad + border,
                    titlebarHeight + border,
                    Math.Max(size.Width - border * 2 - leftpad - DockPadding.Right, 0),
                    Math.Max(size.Height - border * 2 - titlebarHeight - DockPadding.Bottom, 0)
                    );
            }
        }

		#endregion

		/// <summary>
		/// Designer for YaPanel.
		/// </summary>
		internal class YaPanelDesigner : ParentControlDesigner
		{
			#region DefaultControlLocation
			/// <summary>
			/// Gets the top-left corner of the user's region in the container,
			/// in client coordinates.
			/// </summary>
			protected override System.Drawing.Point DefaultControlLocation
			{
				get
				{
					YaPanel yaPanel = (YaPanel)this.Control;
					Rectangle rect = yaPanel.DisplayRectangle;
					// New child controls are placed at the top-left of the area below the title.
					return rect.Location;
				}
			}
			#endregion

			#region OnPaintAdornments
			/// <summary>
			/// Paints a grid on the control.
			/// Avoids the gray grid on the DisplayRectangle in the VS.NET design time.
			/// </summary>
			protected override void OnPaintAdornments(PaintEventArgs pe)
			{
				// The grid is drawn only over DisplayRectangle, grown by one pixel each way, so
				// the title and border carry no grid.
				if(DrawGrid)
				{
					Control control = this.Control;
					Rectangle rect = control.DisplayRectangle;
					rect.Width++;
					rect.Height++;	
					ControlPaint.DrawGrid(pe.Graphics, rect, GridSize, control.BackColor);
				}
			}

			#endregion

		}

	}
}
