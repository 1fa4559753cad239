/*
 * Implements a toolbox control: a stack of clickable group headers where the selected group's
 * tools fill the space between the headers above and below it. LayoutPanel is the core and runs on
 * every PerformLayout. It measures and positions the headers and the visible tools, builds the
 * thin drop-target strips and shows or hides the scroll buttons. PaintTo draws from the rectangles
 * that LayoutPanel stores, and HitTest uses the same rectangles to map a point to a group, tool or
 * drop strip. Mouse handlers and drag-and-drop handlers share hover, press and drag fields to
 * track clicks, scrolling, group switching and moving or copying tools between positions and
 * groups. Save and Load write and read the layout in a private binary form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	#region GroupListbar

	/// <summary>
	/// Provides a simple toolbox implementation for ActiveReports.
	/// </summary>
	[Serializable]
	[ToolboxBitmap(typeof(GroupListbar))]
	[DefaultEvent("ToolClick")]
	[ToolboxItem(false)]
	[Designer("DataDynamics.ActiveReports.Design.Toolbox.GroupListbarDesigner")]
	public class GroupListbar : System.Windows.Forms.UserControl, ISerializable, ISupportInitialize
	{
		#region Fields

		#region Private

		/// <summary>
		/// Assigning either image list through its property re-runs layout and repaints, since
		/// tools are measured during layout.
		/// </summary>
		private System.Windows.Forms.ImageList	_smallImages;
		private System.Windows.Forms.ImageList	_largeImages;
        private EditCaption _editCaption;
		/// <summary>
		/// Cached background brush; it is rebuilt on next use whenever _regenerateBackground is set
		/// (style, colour, size or dock changes).
		/// </summary>
		private Brush	_brushBackground;
		private bool	_regenerateBackground = true;
		private Brush	_brushForeColor;
		private bool	_regenerateForeColor;
		private BackgroundStyle	_backgroundStyle;
		private BorderStyle		_borderStyle;
		private Color	_gradientStartColor;
		private Color	_gradientEndColor;
		private GroupCollection	_groups;
		private Group	_selected;
		private Group	_hoverGroup;
		private Group	_nextGroup;
		/// <summary>
		/// Sum of the heights of visible headers up to and including the selected one, plus
		/// one-pixel gaps; set by LayoutPanel.
		/// </summary>
		private float	_groupsHeight;
		/// <summary>
		/// Sum of the heights of visible headers after the selected one, plus gaps; these headers
		/// are placed in the bottom band.
		/// </summary>
		private float	_toolsHeight;
		/// <summary>
		/// Bottom band holding the headers after the selected group.
		/// </summary>
		private RectangleF	_rect;
		/// <summary>
		/// Top band holding the headers from the first visible group through the selected one.
		/// </summary>
		private RectangleF	_rectGroups;
		/// <summary>
		/// 8-pixel strips at the top and bottom of the tools area; hovering a drag over them
		/// enables the auto-scroll timers.
		/// </summary>
		private RectangleF	_scrollUpRect;
		private RectangleF	_scrollDownRect;
		/// <summary>
		/// Area between the two header bands where the selected group's tools are drawn.
		/// </summary>
		private RectangleF	_rectTools;
		/// <summary>
		/// One 2-pixel drop strip above each visible tool plus a trailing one below the last, so
		/// its length is the visible tool count plus one.
		/// </summary>
		private RectangleF[] _arrInsertRect;
		/// <summary>
		/// Index of the drop strip most recently matched by HitTest or chosen as the trailing strip
		/// in OnDragOver; PaintTo uses it to shape the indicator ends.
		/// </summary>
		private int _indexInsert;
		/// <summary>
		/// Drop strip currently highlighted during a drag; empty means no indicator is drawn.
		/// </summary>
		private RectangleF	_dragInsertRect;
		private ToolCapture	_toolCapture;
		private GroupCapture _groupCapture;
		private System.Windows.Forms.Cursor	_oldCursor;
		private GroupListbarStyle	_style;
		//Button press
		private Tool	_pressButtonTool;
		private Tool	_toolHover;
		/// <summary>
		/// First index into the selected group's VisibleTools that is laid out; scrolling moves it
		/// by one.
		/// </summary>
		private int		_viewFromPos;
		/// <summary>
		/// Last visible tool index reached during layout.
		/// </summary>
		private int		_viewEndPos;
		/// <summary>
		/// Index of the last entry in VisibleTools (count minus one).
		/// </summary>
		private int		_viewEndPosWhole;
		private bool	_flatLook;
		//Reorder Tool
		private Group	_dragSourceGroup;
		/// <summary>
		/// True between a left press on a tool of a reorderable group and either the drag start or
		/// the release.
		/// </summary>
		private bool	_mouseDown;
		private Tool	_dragTool;
		/// <summary>
		/// Index of the dragged tool in its source group's full Tools list, not in VisibleTools.
		/// </summary>
		private int		_dragIndex;
		/// <summary>
		/// Client point of the press, compared with the system drag size to decide between a click
		/// and a drag.
		/// </summary>
		private Point	_dragPoint;
		/// <summary>
		/// Set when this control starts a drag; drag handlers ignore drags it did not start.
		/// </summary>
		private bool	_isDragDrop;
		private ScrollButton _topLeftScrollButton;
		private ScrollButton _bottomRightScrollButton;
		private Guid	_guid;
		
		#endregion

		#endregion
	
		#region Components
		
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Both timers tick every 200 ms during a drag: timerList scrolls up, timerTools scrolls
		/// down.
		/// </summary>
		private System.Windows.Forms.Timer timerList;
		private System.Windows.Forms.Timer timerTools;
		private System.ComponentModel.License license;

		#endregion

		#region Events

		/// <summary>
		/// A Tool click event is fired when a mouse has been clicked.
		/// </summary>
		[Category("Action"),Browsable( false)]
		public event ToolClickEventHandler ToolClick;
		/// <summary>
		/// A GroupChanged event is fired when a Group changed.
		/// </summary>
		[Category("Action"),Browsable( false)]
		public event GroupChangedEventHandler GroupChanged;
		/// <summary>
		/// A DragDropError event is fired when a tool dragdrop to error position.
		/// </summary>
		[Category("Drag Drop"),Browsable( false)]
		public event DragDropErrorEventHandler DragDropError;
		[Category("Designer"),Browsable( false)]
		public event EventHandler DesignerSelection;

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Stores the appearance settings and the group collection under fixed key names; any code
		/// reading this data must use the same keys. Save and Load use a separate binary format.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("backgroundStyle", _backgroundStyle, typeof(BackgroundStyle));
			info.AddValue("borderStyles", _borderStyle, typeof(BorderStyle));
			info.AddValue("gradientStartColor", _gradientStartColor);
			info.AddValue("gradientEndColor", _gradientEndColor);
			info.AddValue("BackColor", this.BackColor);
			info.AddValue("ForeColor", this.ForeColor);
			info.AddValue("Groups", _groups);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup only when called through Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
					components = null;
				}
				if( license != null )
				{
					license.Dispose();
					license = null;
				}
				if( _groups != null )
				{
					// The collection is cleared before its reference is dropped.
					_groups.Clear();
					_groups = null;
				}

				// These go through the lazy properties, so a button is created here if it did not
				// exist yet.
				this.TopLeftScrollButton.ButtonClick -= new ButtonClickEventHandler(buttonUp_ButtonClick);
				this.BottomRightScrollButton.ButtonClick -= new ButtonClickEventHandler(buttonDown_ButtonClick);
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Internal entry point that lets helpers raise ToolClick with the clicked tool.
		/// </summary>
		internal void FireToolClick(Tool aTool)
		{
			this.OnToolClicked(new ToolClickEventArgs(aTool));
		}
		/// <summary>
		/// Raises the <see cref="ToolClick"/> event.
		/// </summary>
		/// <param name="e">
		/// The ToolClicked event.
		/// </param>
		protected virtual void OnToolClicked(ToolClickEventArgs e)
		{
			// Checks for subscribers first, since raising an event with none attached would throw.
			if(ToolClick != null)
				ToolClick(this, e);
		}
		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.ContextMenuChanged"/> event.
		/// </summary>
		/// <param name="e">The ContextMenuChanged event.</param>
		protected override void OnContextMenuChanged(EventArgs e)
		{ }

		#endregion

		#region Properties

		internal Guid Guid
		{
			get
			{
				return _guid;
			}
		}
		/// <summary>
		/// Gets or sets the background style.
		/// </summary>
		private GroupListbarStyle Style
		{
			get
			{
				return _style;
			}
			set
			{
				// Repaints only on an actual change.
				if(_style != value)
				{
					_style = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the Tool Images.
		/// </summary>
		[Browsable(false)]
		public System.Windows.Forms.ImageList SmallImages
		{
			get { return _smallImages; }
			set
			{
				if(_smallImages != value)
				{
					_smallImages = value;
					PerformLayout();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the Tool Images.
		/// </summary>
		[Browsable(false)]
		public System.Windows.Forms.ImageList LargeImages
		{
			get { return _largeImages; }
			set
			{
				if(_largeImages != value)
				{
					_largeImages = value;
					PerformLayout();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets a value indicating the ListBar EditCaption.
		/// </summary>
		internal EditCaption EditCaption
		{
			get
			{
                // Created on first access and bound to this control, then reused.
                if (_editCaption == null)
                {
                    _editCaption = new EditCaption(this);
                }
                return _editCaption;
			}
		}
		/// <summary>
		/// Gets a value indicating the Offset.
		/// </summary>
		internal PointF Offset
		{
			get
			{
				// Always the origin; no offset is applied.
				return PointF.Empty;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the current Group.
		/// </summary>
		[Browsable(false), Category( "Groups")]
		public Group Selected
		{
			get 
			{
				// Reading Selected has side effects: with no selection and at least one group, it
				// picks the first group and re-runs layout and painting.
				if(_selected == null && _groups != null && _groups.Count > 0)
				{
					_selected = _groups[0];
					PerformLayout();
					Invalidate();
				}
				return _selected;
			}
			set
			{
				// Switches groups with a short slide animation drawn straight onto the screen,
				// then repaints and raises GroupChanged.
				if (_selected != value)
				{
					// With no previous selection the value is just stored and the method returns
					// before layout, painting or GroupChanged.
					bool initializing = null == this._selected;

					RectangleF rectStart = RectangleF.Empty;
					RectangleF rectFinish = RectangleF.Empty;
					int indexOld = _groups.IndexOf(_selected);
					int indexNext = _groups.IndexOf(_nextGroup);
					int indexNew = _groups.IndexOf(value);
					bool visiUpButton = false;
					bool visiDownButton = false;
					bool movingup = false;
					// Moving up means the new group's index is lower than the old one, so its
					// tools open above the old position.
					if (indexOld > indexNew)
						movingup = true;
					Graphics graphics = this.CreateGraphics();
					Bitmap memBitmap = null;
					Graphics memGraphics = null;
						
					if (!initializing)
					{
						// Scroll buttons are hidden during the animation so they do not appear in
						// the snapshots, and are restored afterwards.
						if(this._topLeftScrollButton != null)
						{
							visiUpButton = _topLeftScrollButton.Visible;
							if(_topLeftScrollButton.Visible)
								_topLeftScrollButton.Visible = false;
						}
						if(this._bottomRightScrollButton != null)
						{
							visiDownButton = _bottomRightScrollButton.Visible;
							if(_bottomRightScrollButton.Visible)
								_bottomRightScrollButton.Visible = false;
						}
							
						// For an upward move the old layout is captured into memBitmap before the
						// selection changes, because layout will rearrange the headers.
						if (movingup)
						{
							memBitmap = new Bitmap(base.ClientRectangle.Width, base.ClientRectangle.Height, graphics);
							memGraphics = Graphics.FromImage(memBitmap);
							SolidBrush BackBrush = new SolidBrush(this.BackColor);
							memGraphics.FillRectangle(BackBrush, base.ClientRectangle);
							BackBrush.Dispose();
							PaintTo(memGraphics);
							memGraphics.Dispose();
							// rectStart covers the old tools area, from below the old selected
							// header to the next header or the client bottom.
							rectStart.X = _selected.Bounds.X;
							rectStart.Y = _selected.Bounds.Bottom;
							rectStart.Width = _selected.Bounds.Width;
							if(_nextGroup != null)
								rectStart.Height = _nextGroup.Bounds.Top - rectStart.Y;
							else
								rectStart.Height = base.ClientRectangle.Bottom - rectStart.Y;
							// rectFinish is the matching area under the new group's header in the
							// old layout, used as the source region in memBitmap.
							rectFinish.Location = value.Bounds.Location;
							rectFinish.Y = value.Bounds.Bottom;
							rectFinish.Width = value.Bounds.Width;
							if(_nextGroup != null)
								rectFinish.Height = _nextGroup.Bounds.Top - rectFinish.Y;
							else
								rectFinish.Height = base.ClientRectangle.Bottom - rectFinish.Y;
						}
					}
					this._selected = value;
					if (initializing)
						return;
					// A newly selected group always starts scrolled to its first tool.
					_viewFromPos = 0;
					_viewEndPos = 0;
					// Layout now places the headers for the new selection, so the snapshot below
					// shows the final look.
					PerformLayout();

					Bitmap bmp;
					Graphics g; 
					RectangleF destRect;
					float destScrollingY, destScrollingHeight;
					bool isHandleCreated = base.IsHandleCreated;
					if (isHandleCreated )
					{
						//Render the image off screen first
						bmp = new Bitmap(base.ClientRectangle.Width, base.ClientRectangle.Height, graphics);
						if(null != bmp)
						{
							//draw first replace group at  a offscreen surface
							if ((bmp.Width != base.ClientRectangle.Width)||(bmp.Height != base.ClientRectangle.Height))
							{
								bmp = new Bitmap(base.ClientRectangle.Width, base.ClientRectangle.Height, graphics);
							}
							g = Graphics.FromImage(bmp);
							SolidBrush BackBrush = new SolidBrush(this.BackColor);
							g.FillRectangle(BackBrush, base.ClientRectangle);
							BackBrush.Dispose();
							// bmp now holds the fully painted new layout, off screen.
							PaintTo(g);
							g.Dispose();
							
							destRect = RectangleF.Empty;
							destScrollingY = 0;
							destScrollingHeight = 0;
							// Each frame advances a quarter of the tools height; for example, with
							// tools height 200 the step is 50 pixels.
							if (movingup)	
							{
								destRect = rectStart;
								destScrollingY = rectStart.Top;
								destScrollingHeight = _rectTools.Height/4 ;
							}
							else
							{
								// For a downward move both rectangles are rebuilt from header
								// bounds in the new layout.
								Group previousgroup = _groups[indexNext];
								rectFinish.Location = previousgroup.Bounds.Location; 
									
								rectFinish.Width = previousgroup.Bounds.Width;
								if (_nextGroup != null)
									rectFinish.Height = _nextGroup.Bounds.Bottom - rectFinish.Y;
								else
									rectFinish.Height = base.ClientRectangle.Bottom - rectFinish.Y - 2;


								rectStart.X = _selected.Bounds.X;
								rectStart.Y = _selected.Bounds.Bottom;
								rectStart.Width = _selected.Bounds.Width;
								if (_nextGroup != null)
									rectStart.Height = _nextGroup.Bounds.Top - rectStart.Y;
								else
									rectStart.Height = base.ClientRectangle.Bottom - rectStart.Y - 2;
								destRect = rectStart;
								destScrollingY = rectStart.Bottom;
								destScrollingHeight = _rectTools.Height/4 ;
							}

							RectangleF clientRectangle = base.ClientRectangle;
							RectangleF destRectangle = clientRectangle;
							// Four frames. Moving up, the split line steps from rectStart.Top
							// toward rectStart.Bottom - 1, so with a top of 40, a bottom of 240
							// and a step of 50 it sits at 90, 140, 190 and 239. The new image is
							// drawn above the line and the old one below.
							for (int i = 0; i < 4; i++)
							{
								if (movingup)
								{
									destScrollingY += destScrollingHeight;
									if((destScrollingY) > (rectStart.Bottom-1))
									{
										destScrollingY = rectStart.Bottom - 1;
									}
									destRect.Y = destScrollingY;
									destRect.Height = (rectStart.Bottom - destScrollingY);

									rectFinish.Height = destRect.Height;

									clientRectangle.Height = destScrollingY - base.ClientRectangle.Top;
									destRectangle.Height = destScrollingY - base.ClientRectangle.Top;
									graphics.DrawImage(bmp, clientRectangle, destRectangle, GraphicsUnit.Pixel);
								}
								else
								{
									// Moving down, the line steps up from rectStart.Bottom but
									// never past rectStart.Y + 1.
									destScrollingY -= destScrollingHeight;
									if((destScrollingY) < (rectStart.Y + 1))
									{
										destScrollingY = rectStart.Y + 1;
									}
									destRect.Y = destScrollingY;
									destRect.Height = (rectStart.Bottom - destScrollingY);
									rectFinish.Height = destRect.Height;

								}
								if (movingup)
								{
									graphics.DrawImage(memBitmap, destRect, rectFinish, GraphicsUnit.Pixel);
								}
								else
								{
									graphics.DrawImage(bmp, destRect, rectFinish, GraphicsUnit.Pixel);
								}
								// Blocks the UI thread for 15 ms per frame, about 60 ms in total.
								System.Threading.Thread.Sleep(15);
							}
							graphics.Dispose();
							if (visiUpButton) _topLeftScrollButton.Visible = visiUpButton;
							if (visiDownButton) _bottomRightScrollButton.Visible = visiDownButton;
							PerformLayout();
						}
					}
					// A normal repaint replaces the animation frames; GroupChanged follows only
					// for real changes after the first selection.
					Invalidate();
					if(GroupChanged != null)
						GroupChanged(this, new GroupChangedEventArgs(_selected));
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the Groups.
		/// </summary>
		[Category("Groups"),Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GroupCollection Groups
		{
			get 
			{
				// Created lazily and owned by this control, so reading Groups never returns null.
				if (_groups == null)
					_groups = new GroupCollection(this);
				return _groups;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the panel back image style
		/// </summary>
		[Category("Appearance"), Browsable(false), DefaultValue(BackgroundStyle.Normal)]
		public BackgroundStyle BackgroundStyle
		{
			get { return _backgroundStyle; }
			set
			{
				if (_backgroundStyle != value)
				{
					// Picture style needs BackgroundImage to be set first, otherwise it throws.
					if (value == BackgroundStyle.Picture && BackgroundImage == null)
						throw (new Exception("Background Image is null"));
					_backgroundStyle = value;
					_regenerateBackground = true;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the gradient and normal back color.
		/// </summary>
		[Category("Appearance"), Browsable(false), DefaultValue(true)]
		public bool FlatLook
		{
			get { return _flatLook; }
			set
			{
				if (_flatLook != value)
				{
					_flatLook = value;
                    // Also pushes the setting to the group collection so the headers follow it.
                    _groups.FlatLook = value;
					PerformLayout();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Scrolls the tools list one item per wheel notch event, using the same limits as the
		/// scroll buttons.
		/// </summary>
		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			
			//only when the mouse pointer in client area, use for scroll
			if(!base.ClientRectangle.Contains(e.X, e.Y)) return;
			
			if(e.Delta < 0)
			{
				// Does nothing when the last tool is already laid out and no down button is shown,
				// meaning nothing is hidden below.
				if(_viewEndPos == _viewEndPosWhole && (!BottomRightScrollButton.Visible)) return;
				// Wheel down (negative delta) advances the first shown tool by one, capped at the
				// last index.
				if(_viewFromPos < _viewEndPosWhole)
				{
					++_viewFromPos;
					PerformLayout();
					Invalidate();
				}
			}
			else
			{
				if(_viewFromPos > 0)
				{
					--_viewFromPos;
					PerformLayout();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the lighter color of the 
		/// </summary>
		[Category("Appearance"), Browsable(false), DefaultValue(typeof(Color), "White")]
		public Color GradientStartColor
		{
			get { return _gradientStartColor; }
			set
			{
				if (_gradientStartColor != value)
				{
					_gradientStartColor = value;
					_regenerateBackground = true;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the border style of the toolbox control.
		/// </summary>
		[Category("Appearance"), Browsable(false), DefaultValue(typeof(BorderStyle), "Normal")]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the darker color of the 
		/// </summary>
		[Category("Appearance"), Browsable(false), DefaultValue(typeof(Color), "Black")]
		public Color GradientEndColor
		{
			get { return _gradientEndColor; }
			set
			{
				if (_gradientEndColor != value)
				{
					_gradientEndColor = value;
					_regenerateBackground = true;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets whether the left mouse button is down.
		/// </summary>
		internal bool IsMouseDown
		{
			get { return _mouseDown; }
			set { _mouseDown = value; }
		}
		/// <summary>
		/// Gets a value indicating the bottom right scrool button.
		/// </summary>
		internal ScrollButton BottomRightScrollButton
		{
			get 
			{
				if(_bottomRightScrollButton == null)
				{
					_bottomRightScrollButton = new ScrollButton(ScrollDirection.Bottom);
					_bottomRightScrollButton.Parent = this;
				}
				return _bottomRightScrollButton;
			}
		}
		/// <summary>
		/// Gets a value indicating the top left scroll button.
		/// </summary>
		internal ScrollButton TopLeftScrollButton
		{
			get 
			{
				if(_topLeftScrollButton == null)
				{
					_topLeftScrollButton = new ScrollButton(ScrollDirection.Top);
					_topLeftScrollButton.Parent = this;
				}
				return _topLeftScrollButton;
			}
		}
		/// <summary>
		/// Gets a value indicating the background brush.
		/// </summary>
		private Brush BackgroundBrush
		{
			get
			{
				// Only Normal and the two gradient styles build a brush; for other styles the
				// cached brush stays as it was.
				if (_regenerateBackground)
				{
					switch (_backgroundStyle)
					{
						case BackgroundStyle.Normal:
							_brushBackground = new SolidBrush(this.BackColor);
							_regenerateBackground = false;
							break;
						case BackgroundStyle.GradientVertical:
						case BackgroundStyle.GradientHorizontal:
							System.Drawing.Drawing2D.LinearGradientMode gradientAngle = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
							if(_backgroundStyle == BackgroundStyle.GradientVertical)
								gradientAngle = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
							// The gradient spans the client rectangle at the time it is built,
							// which is why size and dock changes set the regenerate flag.
							_brushBackground = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, _gradientStartColor, _gradientEndColor, gradientAngle);
							_regenerateBackground = false;
							break;
					}
				}
				return _brushBackground;
			}
		}
		/// <summary>
		/// Gets a value indicating the man cursor class.
		/// </summary>
		internal GroupCapture HandleGroupCapture
		{
			// Mouse-capture helper, created on first use and bound to this control.
			get
			{
				if (_groupCapture == null)
					_groupCapture = new GroupCapture(this);
				return _groupCapture;
			}
		}
		/// <summary>
		/// Gets a value indicating the man cursor class.
		/// </summary>
		internal ToolCapture HandleToolCapture
		{
			get
			{
				// Tool capture helper, created on first use and handed enabled tools of
				// non-reorderable groups on mouse down.
				if (_toolCapture == null)
					_toolCapture = new ToolCapture(this);
				return _toolCapture;
			}
		}
		/// <summary>
		/// Gets a value indicating the NormalText forecolor brush.
		/// </summary>
		internal Brush BrushForeColor
		{
			get
			{
				// Built on first use and then reused until the regenerate flag is set.
				if (_brushForeColor == null || _regenerateForeColor)
				{
					_regenerateForeColor = false;
					_brushForeColor = new SolidBrush(this.ForeColor);
				}
				return _brushForeColor;
			}
		}

		#endregion
	
		#region Private Member
		/// <summary>
		/// Sets up the scroll timers and wires the scroll buttons to scroll the tools.
		/// </summary>
		public GroupListbar()
		{
			// The scroll buttons are created here through their lazy properties, and their clicks
			// scroll the tool list.
			InitializeComponent();
			TopLeftScrollButton.ButtonClick += new ButtonClickEventHandler(buttonUp_ButtonClick);
			BottomRightScrollButton.ButtonClick += new ButtonClickEventHandler(buttonDown_ButtonClick);
		}
		/// <summary>
		/// The timers live in the components container, so Dispose releases them. Their Tick events
		/// reuse the scroll-button handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerList = new System.Windows.Forms.Timer(this.components);
			this.timerTools = new System.Windows.Forms.Timer(this.components);
			this.timerList.Interval = 200;
			this.timerList.Tick += new System.EventHandler(this.buttonUp_ButtonClick);
			this.timerTools.Interval = 200;
			this.timerTools.Tick += new System.EventHandler(this.buttonDown_ButtonClick);
			// 
			// ListBar
			// 
			this.Name = "GroupListBar";
			this.Size = new System.Drawing.Size(150, 328);

		}
		/// <summary>
		/// Size changes invalidate the gradient brush, which depends on the client rectangle.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			_regenerateBackground = true;
			PerformLayout();
			Invalidate();
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged (e);
			_regenerateBackground = true;
			Invalidate();
		}

		/// <summary>
		/// Swaps width and height when docking changes between Top/Bottom and any other style. For
		/// example, 150x328 docked to Top becomes 328x150. Moving between Top and Bottom, or among
		/// the other styles, keeps the size.
		/// </summary>
		[Browsable(false)]
		public override DockStyle Dock {
			get 
			{
				return base.Dock;
			}
			set 
			{
				if(Dock != value)
				{
					switch( Dock )
					{
						case DockStyle.Top:
						case DockStyle.Bottom:
							switch( value )
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									break;
								default :
									int len = base.Size.Width;
									base.Width = base.Height;
									base.Height= len;
									break;
							}
							break ;
						default:
							switch( value )
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									int len = base.Size.Width;
									base.Width = base.Height;
									base.Height= len;
									break;
							}
							break;
					}
					base.Dock = value;
					this._regenerateBackground = true;
				}
			}
		}

		/// <summary>
		/// Lets helper classes select a group through the animated Selected setter.
		/// </summary>
		internal void HandleGroupSelect(Group group)
		{
			Selected = group;
		}
		/// <summary>
		/// Maps a client point to a Group, a Tool, a drop strip (a boxed RectangleF) or null.
		/// Regions are checked in order: top header band, tools area, bottom header band. In a
		/// header band with no header under the point it returns the current hover group, which may
		/// be null. Matching a drop strip also updates _indexInsert.
		/// </summary>
		public object HitTest(int x, int y)
		{
			if (_rectGroups.Contains(x, y))
			{
				foreach (Group group in Groups)
				{
					if (group.Visible)
					{
						RectangleF rect = group.Bounds;
						if (rect.Contains(x, y))
							return group;
					}
				}
				return _hoverGroup;
			}
			else if(_rectTools.Contains(x, y))
			{
				if(this.Selected == null)
					return null;
				try
				{
					// Only the laid-out window _viewFromPos.._viewEndPos (inclusive) is tested.
					int max = _viewEndPos + 1;
					for(int i = _viewFromPos; i < max; ++i)
					{
						Tool viewableTool = this.Selected.VisibleTools[i];
						if(viewableTool != null)
						{
							RectangleF rect1 = viewableTool.HitTestBounds;
							if(rect1.Contains(x, y))
								return viewableTool;
						}
					}

					int iLen;
					// Drop strips are tested only after every tool misses, since strips lie in the
					// gaps between tools.
					if(this._arrInsertRect == null)
						iLen = 0;
					else
						iLen = this._arrInsertRect.Length;
					for(int i = 0; i<iLen; ++i)
					{
						if (this._arrInsertRect[i].Contains(x, y))
						{
							_indexInsert = i;
							return this._arrInsertRect[i];
						}
					}
				}
				catch(ArgumentOutOfRangeException)
				{}
			}
			else if (_rect.Contains(x, y))
			{
				foreach (Group group in Groups)
				{
					if (group.Visible)
					{
						RectangleF rect = group.Bounds;
						if (rect.Contains(x, y))
							return group;
					}
				}
				return _hoverGroup;
			}
			return null;
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Tool hover is kept during a drag so drag handlers keep control of it.
			if (_toolHover != null && !_isDragDrop)
			{
				_toolHover.Hover = false;
				_toolHover = null;
				if (_oldCursor != null && this.Cursor != _oldCursor)
				{
					this.Cursor = _oldCursor;
					_oldCursor = null;
				}
			}
			if (_hoverGroup != null)
			{
				_hoverGroup.Hover = false;
				_hoverGroup = null;
				if (_oldCursor != null && this.Cursor != System.Windows.Forms.Cursors.Default)
				{
					this.Cursor = _oldCursor;
					_oldCursor = null;
				}
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While a reorder press is active, moving past the system drag size on either axis
			// starts a drag.
			if (_mouseDown)
			{
				if (Math.Abs(_dragPoint.X - e.X) > SystemInformation.DragSize.Width || Math.Abs(_dragPoint.Y - e.Y) > SystemInformation.DragSize.Height)
				{
					_isDragDrop = true;
					// DoDragDrop returns only after the drag ends, so the resets below run after
					// the drop handlers.
					DoDragDrop(_dragTool.Tag, DragDropEffects.Copy | DragDropEffects.Move);
					_mouseDown = false;
					_pressButtonTool.Pressed = false;
					_pressButtonTool.Hover = false;
				}
			}
			else
			{
				// Without a press, hit testing drives hover: tools and groups highlight, and
				// groups switch to the hand cursor.
				object b = HitTest(e.X, e.Y);
				if (b != null)
				{
					if (b is Tool)
					{
						if (_toolHover != (Tool)b)
						{
							if (_toolHover != null)
								_toolHover.Hover = false;
							_toolHover = (Tool)b;
							_toolHover.Hover = true;
						}
						if (_oldCursor != null && this.Cursor != _oldCursor)
						{
							this.Cursor = _oldCursor;
							_oldCursor = null;
						}
						if (_hoverGroup != null)
						{
							_hoverGroup.Hover = false;
							_hoverGroup = null;
						}
					}
					else if (b is Group)
					{
						if (_hoverGroup != (Group)b)
						{
							if (_hoverGroup != null)
								_hoverGroup.Hover = false;
							_hoverGroup = (Group)b;
							_hoverGroup.Hover = true;
						}
						// The prior cursor is saved only when switching to the hand, so it can be
						// restored when the pointer leaves a header.
						if (this.Cursor != System.Windows.Forms.Cursors.Hand)
						{
							_oldCursor = this.Cursor;
							this.Cursor = System.Windows.Forms.Cursors.Hand;
						}
						if (_toolHover != null)
						{
							_toolHover.Hover = false;
							_toolHover = null;
						}
					}
				}
				else
				{
					if (_toolHover != null)
					{
						_toolHover.Hover = false;
						_toolHover = null;
						if (_oldCursor != null && this.Cursor != _oldCursor)
						{
							this.Cursor = _oldCursor;
							_oldCursor = null;
						}
					}
					if (_hoverGroup != null)
					{
						_hoverGroup.Hover = false;
						_hoverGroup = null;
						if (_oldCursor != null && this.Cursor != _oldCursor)
						{
							this.Cursor = _oldCursor;
							_oldCursor = null;
						}
					}
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			MouseButtons button = e.Button;
			// Only the left button is handled here; other buttons go to the base handler.
			if (button != MouseButtons.Left)
			{
				base.OnMouseDown(e);
				return;
			}
			object hitReturn = HitTest(e.X, e.Y);
			if (hitReturn != null)
			{
				// In design mode the hit object is passed as the sender of DesignerSelection.
				if (this.DesignMode)
				{
					if (DesignerSelection != null)
						DesignerSelection(hitReturn, EventArgs.Empty);
				}
				if (hitReturn is Group)
				{
					this.HandleGroupCapture.HandleGroupMouseDown((Group)hitReturn);
				}
				else if (hitReturn is Tool)
				{
					Tool tool = (Tool)hitReturn;
					// In a non-reorderable group the press goes to the tool capture helper. In a
					// reorderable group it starts tracking a possible drag.
					if (!Selected.Reorder)
					{
						if (tool.Enabled)
							HandleToolCapture.HandleToolMouseDown(tool);
					}
					else
					{
						_pressButtonTool = tool;
						if (tool.Enabled)
							tool.Pressed = true;
						_mouseDown = true;
						_dragTool = tool;
						_dragSourceGroup = _selected;
						// Index in the full Tools list, needed later to remove the original after
						// a move.
						_dragIndex = _selected.Tools.IndexOf(_dragTool);
						_dragPoint.X = e.X;
						_dragPoint.Y = e.Y;
					}
				}
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_mouseDown)
			{
				// Raises ToolClick when movement stayed under the system drag size on at least one
				// axis.
				if (Math.Abs(_dragPoint.X - e.X) < SystemInformation.DragSize.Width || Math.Abs(_dragPoint.Y - e.Y) < SystemInformation.DragSize.Height)
				{
					if (_pressButtonTool.Enabled)
						FireToolClick(_pressButtonTool);
				}
				_pressButtonTool.Pressed = false;
				// Button tools toggle their Checked state on each release, whether or not a click
				// fired.
				if (_pressButtonTool is Button)
					((Button)_pressButtonTool).Checked = !((Button)_pressButtonTool).Checked;
				_pressButtonTool = null;
				_mouseDown = false;
			}
		}
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);
			// Only drags that this control started are handled.
			if(!_isDragDrop)
				return;
			_isDragDrop = false;
			// Stops auto-scroll and clears the drop indicator before working out the target.
			timerList.Enabled = false;
			timerTools.Enabled = false;
			if(!_dragInsertRect.IsEmpty)
			{
				_dragInsertRect = Rectangle.Empty;
				Invalidate(Rectangle.Round(_rectTools));
			}
			
			//convert
			Point point = new Point(drgevent.X, drgevent.Y);
			// Drag coordinates come in screen space and must be converted before hit testing.
			point = base.PointToClient(point);
			object o = HitTest(point.X, point.Y);
			if(o != null)
			{	//find the destination
				if(o is RectangleF)
				{	//Over Insert Rectangle
					RectangleF rect = (RectangleF)o;

					// With bit 0x0008 of KeyState set the drop copies the tool; otherwise it moves
					// it.
					if((0x0008 & drgevent.KeyState) == 0)
						drgevent.Effect = DragDropEffects.Move;
					else
						drgevent.Effect = DragDropEffects.Copy;

					// Finds which strip was hit by value equality; strip i sits above visible tool
					// i.
					int findIndex = -1;
					int iLen = _arrInsertRect.Length;
					int i = 0;
					for(; i < iLen; ++i)
					{
						if(rect == _arrInsertRect[i])
						{
							findIndex = i;
							break;
						}
					}
					// Positions past the last laid-out tool (the trailing strip) append to the
					// end; others map the visible index to its index in Tools.
					if(findIndex > _viewEndPos)
					{
						findIndex = this._selected.Tools.Count;
					}
					else
					{
						findIndex = _selected.Tools.IndexOf(_selected.VisibleTools[findIndex]);					    
					}

					if(findIndex>-1)
					{
                        // Dropping on the strip just above or just below the tool's own slot in
                        // the same group changes nothing and raises DragDropError. Because &&
                        // binds tighter than ||, drops into another group always go ahead.
                        if (findIndex != _dragIndex && findIndex != _dragIndex + 1 || _selected != _dragSourceGroup)
                        {
                            if (findIndex < _selected.Tools.Count)
                            {
                                if (drgevent.Effect == System.Windows.Forms.DragDropEffects.Move)
                                {
                                    // The tool is inserted before the original is removed.
                                    // Inserting ahead of it shifts the original one place down.
                                    // For example, with _dragIndex 3 and findIndex 1 the original
                                    // moves to 4, so index 4 is removed.
                                    _selected.Tools.Insert(findIndex, _dragTool);
                                    if (_selected == _dragSourceGroup)
                                    {
                                        if (findIndex < _dragIndex)
                                        {
                                            _selected.Tools.RemoveAt(_dragIndex + 1);
                                        }
                                        else
                                        {
                                            _selected.Tools.RemoveAt(_dragIndex);
                                        }
                                    }
                                    else
                                    {
                                        _dragSourceGroup.Tools.RemoveAt(_dragIndex);
                                    }
                                }
                                else
                                    if (drgevent.Effect == System.Windows.Forms.DragDropEffects.Copy)
                                    {
                                        // A copy inserts a clone, so the source group keeps the
                                        // original.
                                        Tool dragTool = _dragTool.Clone();
                                        _selected.Tools.Insert(findIndex, dragTool);
                                    }

                            }
                            else
                            {
                                if (drgevent.Effect == System.Windows.Forms.DragDropEffects.Move)
                                {
                                    // Appending puts the tool after its old slot, so the original
                                    // index is unaffected when removing.
                                    _selected.Tools.Add(_dragTool);
                                    if (_selected == _dragSourceGroup)
                                    {
                                        if (findIndex < _dragIndex)
                                        {
                                            _selected.Tools.RemoveAt(_dragIndex + 1);
                                        }
                                        else
                                        {
                                            _selected.Tools.RemoveAt(_dragIndex);
                                        }
                                    }
                                    else
                                    {
                                        _dragSourceGroup.Tools.RemoveAt(_dragIndex);
                                    }
                                }
                                else
                                    if (drgevent.Effect == System.Windows.Forms.DragDropEffects.Copy)
                                    {
                                        Tool dragTool = _dragTool.Clone();
                                        _selected.Tools.Add(dragTool);
                                    }

                            }
                            // Re-layout rebuilds tool positions and drop strips for the changed
                            // lists.
                            PerformLayout();
                            Invalidate();
                        }
                        else
                            if (DragDropError != null)
                                DragDropError(this, EventArgs.Empty);
                    }
                    else
                        if(DragDropError != null)
                            DragDropError(this, EventArgs.Empty);
                    // Drops landing on a tool or a group header fall through without any change.
                    return;
				}
			}
			else
			{
				// A point that HitTest maps to nothing is treated as a drop after the last tool,
				// and the tool is appended to the selected group.
				if((0x0008 & drgevent.KeyState) == 0)
					drgevent.Effect = DragDropEffects.Move;
				else
					drgevent.Effect = DragDropEffects.Copy;
				// The last strip index equals the visible tool count; only its comparison with
				// _dragIndex picks which original to remove.
				int findIndex = _arrInsertRect.Length - 1;
				if(drgevent.Effect == DragDropEffects.Move)
				{
					_selected.Tools.Add(_dragTool);
					if(_selected == _dragSourceGroup)
					{
						if(findIndex < _dragIndex)
						{
							_selected.Tools.RemoveAt(_dragIndex + 1);
						}
						else
						{
							_selected.Tools.RemoveAt(_dragIndex);
						}
					}
					else
					{
						_dragSourceGroup.Tools.RemoveAt(_dragIndex);
					}
				}
				else
					if(drgevent.Effect == DragDropEffects.Copy)
				{
					Tool dragTool = _dragTool.Clone();
					_selected.Tools.Add(dragTool);
				}

				PerformLayout();
				Invalidate();
			}
        }

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			// Effect stays None unless the pointer is over a valid drop position below.
			if(!_isDragDrop) return;
			
			drgevent.Effect = DragDropEffects.None;
			Point point = new Point(drgevent.X, drgevent.Y);
			// Must call this since MouseUp events aren't normally generated until the drag is finished
			point = base.PointToClient(point);
			// Hovering the top or bottom 8-pixel strip runs the matching timer, scrolling one tool
			// every 200 ms.
			if(_scrollUpRect.Contains(point.X, point.Y))
			{
				if(!timerList.Enabled) timerList.Enabled = true;
			}
			else
			{
				if(timerList.Enabled) timerList.Enabled = false;
			}
			if(_scrollDownRect.Contains(point.X, point.Y))
			{
				if(!timerTools.Enabled) timerTools.Enabled = true;
			}
			else
			{
				if(timerTools.Enabled) timerTools.Enabled = false;
			}
			
			object o = HitTest(point.X, point.Y);
			if(o != null)
			{	
				if (o is RectangleF)
				{
					if (_toolHover != null)
					{
						_toolHover.Hover = false;
						_toolHover = null;
					}
					// Remembers the strip so PaintTo draws the insertion marker there.
					_dragInsertRect = (RectangleF)o;
					if((0x0008 & drgevent.KeyState) == 0)
						drgevent.Effect = DragDropEffects.Move;
					else
						drgevent.Effect = DragDropEffects.Copy;

					Invalidate(Rectangle.Round(_rectTools));
				}
				else if (o is Tool)
				{
					// Over a tool no marker is drawn; the tool only shows hover, so Effect stays
					// None.
					Tool over = (Tool)o;
					if (!_dragInsertRect.IsEmpty)
					{
						_dragInsertRect = Rectangle.Empty;
						Invalidate(Rectangle.Round(_rectTools));
					}
					if (over != _toolHover)
					{
						if (_toolHover != null)
							_toolHover.Hover = false;
						_toolHover = over;
						_toolHover.Hover = true;
					}
				}
				else
				{

					if (!_dragInsertRect.IsEmpty)
					{
						_dragInsertRect = Rectangle.Empty;
						Invalidate(Rectangle.Round(_rectTools));
					}
					if (_toolHover != null)
					{
						_toolHover.Hover = false;
						_toolHover = null;
					}
					if (o is Group)
					{
						Group group = (Group)o;
						if (group.Enabled)
						{
							Rectangle gr = Rectangle.Round(group.Bounds);
							// The pointer must be at least 3 pixels inside an enabled header
							// before its group opens, which stops a switch when merely crossing a
							// header edge.
							gr.Inflate(-3, -3);
							if (gr.Contains(point))
							{
								// Switching groups during a drag runs the full animated selection.
								Selected = group;
							}
						}
					}
				}
			}
			else
			{
				// Outside every region the trailing strip is the candidate; it is highlighted only
				// when the pointer is below it.
				_indexInsert = this._arrInsertRect.Length - 1;

				RectangleF location = _arrInsertRect[_indexInsert];
				if (point.Y > location.Bottom)
				{
					if((0x0008 & drgevent.KeyState) == 0)
						drgevent.Effect = DragDropEffects.Move;
					else
						drgevent.Effect = DragDropEffects.Copy;
					if (location != _dragInsertRect)
						_dragInsertRect = location;
					PerformLayout();
					Invalidate(Rectangle.Round(_rectTools));
				}
				else
				{
					if(!_dragInsertRect.IsEmpty)
					{
						_dragInsertRect = Rectangle.Empty;
						Invalidate(Rectangle.Round(_rectTools));
					}
				}
				if(_toolHover != null)
				{
					_toolHover.Hover = false;
					_toolHover = null;
				}
			}
		}
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			// A drag leaving the control stops auto-scroll and drops the marker; a later drop is
			// ignored because _isDragDrop is cleared.
			if(_isDragDrop)
			{
				_isDragDrop = false;
				timerList.Enabled = false;
				timerTools.Enabled = false;
				if(!_dragInsertRect.IsEmpty)
				{
					_dragInsertRect = Rectangle.Empty;
					Invalidate(Rectangle.Round(_rectTools));
				}
			}
		}
		protected override void InitLayout()
		{	
			base.InitLayout ();
			// Forces an initial layout once the control is placed in its parent.
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			// Every layout pass recomputes the regions from scratch.
			LayoutPanel();
		}
		/// <summary>
		/// Runs in three stages: measure the visible headers, position them in the top and bottom
		/// bands, then lay out the selected group's tools with drop strips and scroll buttons.
		/// Every rectangle used by HitTest and PaintTo is set here.
		/// </summary>
		internal void LayoutPanel()
		{
			bool foundActive = false;
			_toolsHeight = 0;
			_groupsHeight = 0;
			SizeF controlSize = SizeF.Empty;
			_nextGroup = null;
			// Until a group is chosen the first one is open, as the Selected getter picks it.
			if (_selected == null && Groups.Count > 0)
				_selected = Groups[0];
				
			Graphics graphics = this.CreateGraphics();
				
			foreach (Group group in Groups)
			{
				group.ListControl = this;
				if (group.Visible)
				{
					// Each header adds its height plus a one-pixel gap; headers after the selected
					// one go into the bottom band total.
					controlSize = group.CalcSize(graphics, base.ClientRectangle);
						
					if (foundActive)
						_toolsHeight += controlSize.Height + 1;
					else
						_groupsHeight += controlSize.Height + 1;

					if (group == _selected)
					{
						foundActive = true;
						// The gap under the selected header is dropped. With three 20-pixel
						// headers and the second selected, _groupsHeight is 21+21-1=41 and
						// _toolsHeight is 21.
						_groupsHeight  -= 1;
					}
					else if (foundActive && _nextGroup == null)
						_nextGroup = group;
				}
			}
			// Continuing the example on a 150x328 client: after the one-pixel inset _rectGroups is
			// (1,1,148,41) and _rect starts at 327-21=306. The tools area spans 42 to 306 and is
			// then inset to (2,43,146,262).
			_rectGroups = (RectangleF)this.ClientRectangle;
			_rectGroups.Inflate(-1f, -1f);
			_rect = _rectGroups;
			_rectTools = _rectGroups;
			_rectGroups.Height = _groupsHeight;
			_rect.Y = _rect.Bottom - _toolsHeight;
			_rect.Height = _toolsHeight;
			_rectTools.Y = _rectGroups.Bottom;
			
			if(_toolsHeight>0)
				_rectTools.Height = _rect.Y - _rectTools.Y;
			else
				_rectTools.Height = _rectTools.Height - _rectTools.Y;
			_rectTools.Inflate(-1f,-1f);
			{
				PointF pointGroup = _rectGroups.Location;
				foreach (Group group in Groups)
				{
					if (group.Visible)
					{
						// After placing the selected header, the position jumps to the bottom
						// band, so later headers stack there.
						group.Location = pointGroup;
						controlSize = group.Size;
						pointGroup.Y += controlSize.Height + 1;
						if (group == _selected)
							pointGroup = _rect.Location;
					}
				}
			}
			#region PaintGroupTools
			if(_selected != null && !_rectTools.IsEmpty)
			{
				// The group recomputes its children, including VisibleTools, before they are
				// measured.
				_selected.CalcChilds();
				bool bFinish = false;
				SizeF buttonSize = SizeF.Empty;
				PointF loc = _rectTools.Location;
				loc.Y += 2;
				int count = _selected.VisibleTools.Count;
				// The strip array is reused when the count fits and cleared otherwise, so strips
				// for tools scrolled off the top stay empty.
				if (_arrInsertRect == null || (count + 1 != _arrInsertRect.Length))
				{
					_arrInsertRect = new RectangleF[count + 1];
				}
				else
				{
					Array.Clear(_arrInsertRect, 0, _arrInsertRect.Length);
				}
				RectangleF tempClient = this._rectTools;
				tempClient.Inflate(-1,-1);
				_viewEndPosWhole = count - 1;
				_viewEndPos = _viewEndPosWhole;
				// Tools start 2 pixels below the top of the area and advance by their integer
				// height plus 2. Each strip is placed in the 2-pixel gap above its tool.
				for (int i=_viewFromPos; i<count; i++)
				{
					Tool viewableTool = _selected.VisibleTools[i];
					viewableTool.ListControl = this;
					viewableTool.Group = _selected;
					if(viewableTool.Visible)
					{
						// Overwritten for each visible tool, so after the loop it holds the last
						// visible index laid out.
						_viewEndPos = i;
						buttonSize = viewableTool.CalcSize(graphics, tempClient);
						_arrInsertRect[i].Location = loc;
						_arrInsertRect[i].Y -= (i == _viewFromPos) ? 2 : 2;
						_arrInsertRect[i].Width = _rectTools.Width;
						_arrInsertRect[i].Height = (i == _viewFromPos) ? 2 : 2;

						if (i == _viewEndPosWhole)
						{
							if (_viewEndPosWhole != 0 || 1 == count)
							{
								// The trailing strip sits just below the last tool and is the
								// target for appending.
								_arrInsertRect[_viewEndPosWhole + 1].Location = loc;
								_arrInsertRect[_viewEndPosWhole + 1].Y += buttonSize.Height;
								_arrInsertRect[_viewEndPosWhole + 1].Width = _rectTools.Width;
								_arrInsertRect[_viewEndPosWhole + 1].Height = 2;
							}
						}
						viewableTool.Location = loc;
						loc.Y += (int)buttonSize.Height + 2;

						if(!bFinish)
						{
							// Notes that at least one tool extends past the bottom of the area;
							// this drives the down button.
							if(viewableTool.Bounds.Bottom > _rectTools.Bottom)
							{
								bFinish = true;
								_viewEndPos = i;
							}
						}
					}
				}
				if(bFinish)
				{
					// Anchored 2 pixels inside the bottom-right corner, and shown only if it fits
					// entirely within the tools area.
					BottomRightScrollButton.Location = Point.Round(new PointF(_rectTools.Right-BottomRightScrollButton.Width-2,_rectTools.Bottom-BottomRightScrollButton.Height-2));
					BottomRightScrollButton.Direction = ScrollDirection.Bottom;
					if(_rectTools.Contains(this.BottomRightScrollButton.Bounds))
					{
						if(!BottomRightScrollButton.Visible) BottomRightScrollButton.Show();
					}
					else
					{
						if(BottomRightScrollButton.Visible) BottomRightScrollButton.Hide();
					}
					
					
					// Bottom 8 pixels of the tools area act as the drag auto-scroll-down zone.
					_scrollDownRect = this._rectTools;
					_scrollDownRect.Y = (_scrollDownRect.Bottom-8);
					_scrollDownRect.Height = 8;					
				}
				else
				{
					if(BottomRightScrollButton.Visible)
					{
						BottomRightScrollButton.Hide();
						_scrollDownRect = RectangleF.Empty;
					}
				}
				
				// The up button is shown only after scrolling past the first tool, in the
				// top-right corner with an 8-pixel auto-scroll zone.
				if(_viewFromPos != 0)
				{						
					TopLeftScrollButton.Location = Point.Round(new PointF(_rectTools.Right-TopLeftScrollButton.Width-2,_rectTools.Top+2));
					TopLeftScrollButton.Direction = ScrollDirection.Top;
					if(_rectTools.Contains(this.TopLeftScrollButton.Bounds))
					{
						if(!TopLeftScrollButton.Visible) TopLeftScrollButton.Show();
					}
					else
					{
						if(TopLeftScrollButton.Visible) TopLeftScrollButton.Hide();
					}
					
					_scrollUpRect  = _rectTools;
					_scrollUpRect.Height = 8;
				}
				else
				{
					if(TopLeftScrollButton.Visible)
					{
						TopLeftScrollButton.Hide();
						_scrollUpRect = RectangleF.Empty;
					}
				}
				
			}
			else
			{
				
				// With no selection or an empty tools area, both buttons are hidden and the scroll
				// zones cleared.
				if(BottomRightScrollButton.Visible) BottomRightScrollButton.Hide();
				_scrollDownRect = RectangleF.Empty;

				if(TopLeftScrollButton.Visible) TopLeftScrollButton.Hide();
				_scrollUpRect = RectangleF.Empty;
			}
				
			#endregion
			// The Graphics from CreateGraphics is released after measuring.
			graphics.Dispose();
		}

		/// <summary>
		/// Draws in order: header bands, each visible header, border, tools-area background, the
		/// tools clipped to their area, and finally the drop marker on top. The animation in
		/// Selected also uses this to paint off screen.
		/// </summary>
		private void PaintTo(Graphics graphics)
		{
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			if (_groupsHeight > 0 && graphics.IsVisible(this._rectGroups))
				graphics.FillRectangle(SystemBrushes.Control, this._rectGroups);

			if (_toolsHeight > 0 && graphics.IsVisible(this._rect))
				graphics.FillRectangle(SystemBrushes.Control, this._rect);

			foreach (Group group in Groups)
			{
				if (group.Visible)
					group.PaintGroupList(graphics, PointF.Empty);
			}
			#region Paint the border
			// The border is drawn only when the style's underlying value is 0.
			if((int)_borderStyle == 0)
			{
				RelativePaint.BorderPaintUpDown(graphics, this.ClientRectangle, SystemColors.ControlDark, 1,
					SystemColors.ControlDark, 1, SystemColors.ControlLightLight, 1, SystemColors.ControlLightLight, 1);
			}
			#endregion
			#region Paint the background
			if (graphics.IsVisible(_rectTools))
			{
				switch (_backgroundStyle)
				{
					case BackgroundStyle.Normal:
					case BackgroundStyle.GradientVertical:
					case BackgroundStyle.GradientHorizontal:
						graphics.FillRectangle(this.BackgroundBrush, _rectTools);
						break;
					case BackgroundStyle.Picture:
						if (BackgroundImage != null)
						{
							graphics.DrawImage(BackgroundImage, _rectTools);
						}
						else
							_backgroundStyle = BackgroundStyle.Normal;
						break;
					
				}
				#region Paint the viewable tools
				if (_selected != null)
				{
					RectangleF rect = _rectTools;
					// Clipping keeps partly visible tools from drawing over the bottom header
					// band.
					graphics.IntersectClip(rect);
					
					_selected.PaintTools(graphics, _viewFromPos, _viewEndPos);
					#region ################
					// Draws the insertion marker as one eight-point path: a horizontal bar inset 2
					// pixels, moved 4 pixels down, with V-shaped ends 6 pixels wide.
					if(!_dragInsertRect.IsEmpty)
					{
						int buttonLength = _arrInsertRect.Length-1;
						RectangleF measureRect = _dragInsertRect;
						PointF [] arr = new PointF[8];
						measureRect.Inflate(-2,0);
						measureRect.Offset(0,4);
						arr[0].X = measureRect.X + 6;
						arr[0].Y = measureRect.Y;
						// Ends rise 4 pixels above the bar except at the first strip and drop 4
						// pixels below except at the trailing strip, so the marker points only
						// toward neighbouring tools.
						if(_indexInsert == 0)
						{
							arr[1].X = measureRect.X;
							arr[1].Y = measureRect.Y;
						}
						else
						{
							arr[1].X = measureRect.X;
							arr[1].Y = measureRect.Y-4;
						}
						if(buttonLength == _indexInsert)
						{
							arr[2].X = measureRect.X;
							arr[2].Y = measureRect.Y;
						}
						else
						{
							arr[2].X = measureRect.X;
							arr[2].Y = measureRect.Y+4;
						}
						arr[3].X = measureRect.X + 6;
						arr[3].Y = measureRect.Y;
						
						arr[4].X = measureRect.Right - 6;
						arr[4].Y = measureRect.Y;
						if(_indexInsert == 0)
						{
							arr[5].X = measureRect.Right;
							arr[5].Y = measureRect.Y;
						}
						else
						{
							arr[5].X = measureRect.Right;
							arr[5].Y = measureRect.Y-4;
						}
						if(buttonLength == _indexInsert)
						{
							arr[6].X = measureRect.Right;
							arr[6].Y = measureRect.Y;
						}
						else
						{
							arr[6].X = measureRect.Right;
							arr[6].Y = measureRect.Y+4;
						}
						arr[7].X = measureRect.Right - 6;
						arr[7].Y = measureRect.Y;
						System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
						path.AddLines(arr);
						graphics.FillPath(System.Drawing.Brushes.Black, path);
						graphics.DrawPath(System.Drawing.Pens.Black, path);
						path.Dispose();
					}
					#endregion
				}
				#endregion
			}
			#endregion
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			// All drawing is shared with the off-screen rendering in PaintTo.
			PaintTo(e.Graphics);
		}
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged (e);
		}
		/// <summary>
		/// Scrolls down one tool, from the down button or the auto-scroll timer, stopping once the
		/// last tool is laid out and no down button is shown.
		/// </summary>
		private void buttonDown_ButtonClick(object sender, EventArgs e)
		{
			if(_viewEndPos == _viewEndPosWhole && (!BottomRightScrollButton.Visible)) return;
			if(_viewFromPos < _viewEndPosWhole)
			{
				++_viewFromPos;
				PerformLayout();
				Invalidate();
			}
		}
		/// <summary>
		/// Scrolls up one tool until the first tool is shown again.
		/// </summary>
		private void buttonUp_ButtonClick(object sender, EventArgs e)
		{
			if(_viewFromPos > 0)
			{
				--_viewFromPos;
				PerformLayout();
				Invalidate();
			}
		}
		#endregion

		#region Public Method

		/// <summary>
		/// Save GroupListbar into stream
		/// </summary>
		/// <param name="stream"></param>
		public void Save(Stream stream)
		{
			// Layout: stream position as Int64, border style, background style, two ARGB colours,
			// flat flag, group count, then each group written by itself; Load must read in the
			// same order.
			BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
			long pos = stream.Position;
			writer.Write(pos);
			writer.Write((int)_borderStyle);
			writer.Write((int)_backgroundStyle);
			writer.Write(_gradientStartColor.ToArgb());
			writer.Write(_gradientEndColor.ToArgb());
			writer.Write(_flatLook);
			int groupsCount = _groups.Count;
			writer.Write(groupsCount);
			foreach (Group g in _groups)
			{
				g.Serialize(writer);
			}
		}
		/// <summary>
		/// Load GroupListbar from stream
		/// </summary>
		/// <param name="stream"></param>
		public void Load(Stream stream)
		{
			// Layout is suspended while the groups are rebuilt; stale selection, hover and
			// next-group references are cleared so no removed group is kept.
			this.SuspendLayout();
			this.Groups.Clear();
			this._selected = null; this._hoverGroup = null; this._nextGroup = null;
			BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);
			// The leading position value is read and discarded to keep the reader aligned.
			reader.ReadInt64();
			// Fields are set directly, bypassing the property setters and their checks and
			// repaints.
			_borderStyle = (BorderStyle)reader.ReadInt32();
			_backgroundStyle = (BackgroundStyle)reader.ReadInt32();
			_gradientStartColor = Color.FromArgb(reader.ReadInt32());
			_gradientEndColor = Color.FromArgb(reader.ReadInt32());
			_flatLook = reader.ReadBoolean();
			int cGroups = reader.ReadInt32();//groups count
			Group g;
			for (int i = 0; i < cGroups; i++)
			{
				g = new Group();
				g.Deserialize(reader);
				// _groups is already created here because Groups.Clear above went through the lazy
				// getter.
				_groups.Add(g);
			}
			// The first group is selected by field assignment, with no animation and no
			// GroupChanged event.
			if (cGroups > 0) _selected = Groups[0];
			this.ResumeLayout();
		}
		/// <summary>
		/// for designer serializetion
		/// </summary>
		public void BeginInit()
		{
			//do nothing
		}
		/// <summary>
		/// for designer serializetion
		/// </summary>
		public void EndInit()
		{
			//do nothing
		}

		#endregion
	}

	#endregion
}
