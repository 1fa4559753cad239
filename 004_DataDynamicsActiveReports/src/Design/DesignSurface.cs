/*
 * Draws one report design area as a Windows Forms control and turns mouse input into selection,
 * rubber-band, move and resize gestures. The area is painted with page-column shading, an inch or
 * centimetre grid and its child design objects. Positions are kept in design units (inches) and
 * converted to pixels through the shared static DpiX and DpiY. Each drag creates a MoveTracker
 * whose TrackMove, MoveCompleted and MoveQueryScroll callbacks draw reversible (XOR) outlines in
 * screen coordinates; each callback erases the previous outline before drawing the next, and again
 * around every parent scroll. Object bounds are relative to the selection manager's primary
 * offset, which is added before any rectangle is converted to pixels.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Design
{
	#region DesignSurface class

	[ToolboxItem(false)]
	internal partial class DesignSurface : Control, IDesignCanvas, IARControlSite
	{
		/// <summary>
		/// Size in pixels of each square grab handle drawn around a selected object.
		/// </summary>
		public const int HandleWidth = 7;
		public const int HandleHeight = 7;

		/// <summary>
		/// ParentWindow is the scrolling viewport; its screen client rectangle clips every outline,
		/// and its Parent must be a ReportDesignSurface for the scroll callbacks. The root
		/// container starts with empty bounds and becomes the element list that both the selection
		/// manager and every hit test work on.
		/// </summary>
		public DesignSurface(Control ParentWindow) 
		{
			// Double buffering stops the grid and the objects from flickering on each repaint.
			SetStyle(ControlStyles.DoubleBuffer, true);
			this.Cursor = Cursors.Arrow;
			this.BackColor = Color.White;
			this.rootContainer = new DesignContainer(this);
			this.rootContainer.SetBounds(new RectangleF(0F, 0F, 0F, 0F));
			this.selectionState = new SelectionManager(this.rootContainer);
			this.m_parentWindow = ParentWindow;
		}

		/// <summary>
		/// Pixels per design inch, shared by every surface. Both start at zero and are not set in
		/// this class, so until they are set, ToDevice* returns 0 and ToDesign* divides by zero.
		/// </summary>
		internal static float DpiX = 0.0F;
		internal static float DpiY = 0.0F;
		/// <summary>
		/// Set only while OnPaint runs with paintingShadow, so the static DrawSelectionHandles
		/// draws a shadow bitmap instead of handles. Because it is static, the flag is seen by
		/// every surface.
		/// </summary>
		private static bool m_bIsShadow = false;

		private Control m_parentWindow = null;
		public SelectionManager selectionState = null;
		private DesignContainer rootContainer = null;
		/// <summary>
		/// Never assigned here, yet OnPaint and SnapToGrid read it, so it must be set before the
		/// first paint or snap.
		/// </summary>
		internal GridSettings gridSettings = null;
		public float designWidth = 0.0F;
		public float designHeight = 0.0F;
		/// <summary>
		/// When on, the bottom bottomResizeThickness pixels act as a resize strip that raises
		/// BottomResize on mouse down and mouse move.
		/// </summary>
		public bool bottomResizeEnabled = false;
		public int bottomResizeThickness = 2;
		public bool useMetricUnits = false;

		internal float pageGap = 0.0F;
		/// <summary>
		/// Number of page columns; above 1, OnPaint shades everything to the right of the first
		/// column.
		/// </summary>
		internal int pageColumns = 1;
		internal bool paintingShadow = false;
		/// <summary>
		/// Set on right-button release to whether the point hit an object, before the context menu
		/// opens.
		/// </summary>
		internal bool rightClickHit = false;

		/// <summary>
		/// When locked, objects cannot be sized or moved, and every left press starts a rubber band
		/// that is drawn snapped to the grid, as a line in lineMode.
		/// </summary>
		public bool isLocked = false;
		public bool lineMode = false;

		/// <summary>
		/// Device pixel where the current move, size or rubber-band drag began; every tracked
		/// offset is measured from here.
		/// </summary>
		private Point iMouseStart;
		/// <summary>
		/// Design-unit offset of the last outline drawn while moving, also used as the final delta
		/// on completion.
		/// </summary>
		private PointF m_PrevMovingLocation;
		/// <summary>
		/// Union of the selected bounds, captured once when a move starts.
		/// </summary>
		private RectangleF m_rfSelectionBounds;
		/// <summary>
		/// True once a move or resize drag has drawn at least once. It is shared by both flows and
		/// tells the tracking callbacks whether an outline is on screen to erase.
		/// </summary>
		private bool m_bMoving = false;
		private Point m_iRBEnd;
		private Rectangle m_rbRect;
		/// <summary>
		/// True while a rubber-band outline is on screen, so the next draw first erases it.
		/// </summary>
		private bool m_bRBFormVisible = false;
		/// <summary>
		/// Last pointer position reported by the resize tracker; the size offsets are computed from
		/// it.
		/// </summary>
		private Point m_iMouseCurrent;
		private GrabHandle m_grabHandle;

		/// <summary>
		/// Counts only the root container's direct elements, not objects nested inside child
		/// containers.
		/// </summary>
		public int ObjectCount
		{
			get
			{
				return this.rootContainer.Elements.Length;
			}
		}

		float IDesignCanvas.Width { get { return this.designWidth; } }

		bool IDesignCanvas.UseMetricUnits { get { return this.useMetricUnits; } }

		short IARControlSite.GetModifier(string name)
		{
			return 0;
		}

		void IARControlSite.SetModifier(string name, short val)
		{
		}

		object IARControlSite.LoadDTAssembly(string fullName, string name, string version, string key)
		{
			return null;
		}

		/// <summary>
		/// Objects that are containers get the root as their parent so that nesting stays linked.
		/// </summary>
		public void AddObject(IDesignObject obj)
		{
			this.rootContainer.AddElement(obj);
			if (obj is DesignContainer)
			{
				((DesignContainer)obj).SetParent(this.rootContainer);
			}
		}

		/// <summary>
		/// Lays the surface out as a grid of cells, each the object size plus a 1/16-inch margin,
		/// and tests the cells row by row until one hits no object. Example: designWidth 6.5 and
		/// size 1 x 0.5 give cells of 1.0625 x 0.5625 and 6 columns, so the candidates are X =
		/// 0.0625, 1.125, and so on. The indexes advance after each test, but rAddLoc still holds
		/// the free cell when the loop ends. With no free cell the loop keeps going down new rows.
		/// </summary>
		public PointF FindFreePosition(SizeF size)
		{
			float marginX = 0.0625F;
			float marginY = 0.0625F;
			bool bCollision;
			float cellWidth = size.Width + marginX;
			float cellHeight = size.Height + marginY;
			// If the object is wider than the surface, iColumns is 0, so every cell after the
			// first wraps to a new row in column 0.
			int iColumns = (int)(this.designWidth / cellWidth);
			int iColumn = 0;
			int iRow = 0;
			RectangleF rAddLoc = new RectangleF(marginX, marginY, cellWidth, cellHeight);
			do
			{
				rAddLoc.X = iColumn * cellWidth + marginX;
				rAddLoc.Y = iRow * cellHeight + marginY;
				IDesignObject hitObject = null;
				IDesignObject hitFirst = null;
				this.rootContainer.HitTestRectangle(rAddLoc, ref hitFirst, ref hitObject);
				bCollision = (hitObject != null);
				iColumn++;
				if (iColumn >= iColumns)
				{
					iRow++;
					iColumn = 0;
				}
			} while (bCollision);
			return rAddLoc.Location;
		}

		public void RemoveObject(IDesignObject obj)
		{
			this.rootContainer.RemoveElement(obj);
		}

		public IDesignObject[] GetObjects()
		{
			return this.rootContainer.Elements;
		}

		public void ReorderObjects(int[] map)
		{
			this.rootContainer.Reorder(map);
		}

		/// <summary>
		/// Adds the primary offset before converting, so the result is in this control's client
		/// pixels.
		/// </summary>
		public Rectangle GetDeviceBounds(IDesignObject obj)
		{
			RectangleF rBounds = obj.GetBounds();
			rBounds.Offset(this.selectionState.GetPrimaryOffset());
			return ToDevice(rBounds);
		}

		public void AddObjectToContainer(DesignContainer container, IDesignObject obj)
		{
			container.AddElement(obj);
			if (obj is DesignContainer)
			{
				((DesignContainer)obj).SetParent(container);
			}
		}

		public void InvalidateObject(IDesignObject obj)
		{
			this.rootContainer.InvalidateElement(obj);
		}

		/// <summary>
		/// Raised with bClick true on mouse down and false on mouse move while the pointer is in
		/// the bottom resize strip.
		/// </summary>
		public event BottomResizeHandler BottomResize;

		#region Unit conversions

		/// <summary>
		/// Multiplies by the DPI and adds 0.5 before the int cast, rounding non-negative values to
		/// the nearest pixel. Example at 96 DPI: 0.3 inch gives 28.8 + 0.5, which is 29 pixels.
		/// </summary>
		public int ToDeviceX(float val)
		{
			return (int)(val * DesignSurface.DpiX + 0.5);
		}

		public int ToDeviceY(float val)
		{
			return (int)(val * DesignSurface.DpiY + 0.5);
		}

		/// <summary>
		/// The inverse of ToDeviceX with no rounding, so a pixel maps to an exact fraction of an
		/// inch.
		/// </summary>
		public float ToDesignX(int val)
		{
			return val / DesignSurface.DpiX;
		}

		public float ToDesignY(int val)
		{
			return (float)(val / DesignSurface.DpiY);
		}

		public Point ToDevice(PointF pointF) 
		{ 
			return new Point(ToDeviceX(pointF.X), ToDeviceY(pointF.Y)); 
		}

		public Size ToDevice(SizeF size) 
		{ 
			return new Size(ToDeviceX(size.Width), ToDeviceY(size.Height)); 
		}

		/// <summary>
		/// Keeps fractions, unlike ToDevice, for callers that need sub-pixel sizes.
		/// </summary>
		public SizeF ToDeviceF(SizeF size) 
		{ 
			return new SizeF(size.Width * DesignSurface.DpiX, size.Height * DesignSurface.DpiY); 
		}

		public Rectangle ToDevice(RectangleF rectF) 
		{ 
			return new Rectangle(
				ToDeviceX(rectF.X), 
				ToDeviceY(rectF.Y), 
				ToDeviceX(rectF.Width), 
				ToDeviceY(rectF.Height));
		}
		
		public RectangleF ToDeviceF ( RectangleF rectF )
		{
			return new RectangleF(
				rectF.X * DesignSurface.DpiX,
				rectF.Y * DesignSurface.DpiY,
				rectF.Width * DesignSurface.DpiX,
				rectF.Height * DesignSurface.DpiY);
		}

		public RectangleF ToDesign(Rectangle rect)
		{
			return new RectangleF(ToDesignX(rect.X),
				ToDesignY(rect.Y),
				ToDesignX(rect.Width),
				ToDesignY(rect.Height));
		}
		#endregion

		#region Drawing
		/// <summary>
		/// Paints in three layers, each over the last: column shading, then grid lines and dots,
		/// then the objects. The grid is drawn only when snapToGrid is on, even though SnapToGrid
		/// itself checks showGrid.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			Graphics g = pevent.Graphics;
			Rectangle clip = pevent.ClipRectangle;

			if (this.pageColumns > 1)
			{
				// Column width is what is left after the gaps, divided evenly. Example:
				// designWidth 7.5, gap 0.5 and 2 columns give (7.5 - 0.5) / 2 = 3.5 inches.
				// Everything from that pixel to the right edge is filled with the control colour.
				float columnWidth = (this.designWidth - this.pageGap * (this.pageColumns - 1)) / this.pageColumns;
				int iColumnRight = ToDeviceX(columnWidth);
				Rectangle outside = this.ClientRectangle;
				outside.Width = outside.Width - iColumnRight;
				outside.X = this.ClientRectangle.Right - outside.Width;
				g.FillRectangle(SystemBrushes.Control, outside);
			}

			if (this.gridSettings.snapToGrid)
			{
				if (!this.useMetricUnits)
				{
					// Draws a one-pixel light line at every whole inch, across the full client
					// height and width.
					for (float inchX = 1F; inchX < this.designWidth; inchX++)
					{
						int iX = ToDeviceX(inchX);
						g.FillRectangle(SystemBrushes.Control, new Rectangle(iX, 0, 1, this.Height));
					}
					for (float inchY = 1F; inchY < this.designHeight; inchY++)
					{
						int iY = ToDeviceY(inchY);
						g.FillRectangle(SystemBrushes.Control, new Rectangle(0, iY, this.Width, 1));
					}

					// Skips whole-inch rows that end above the clip rectangle, so dots are drawn
					// only in the inch cells the repaint touches.
					float y = 0F;
					while (ToDeviceY(y + 1F) < clip.Top)
						y++;
					for (; y < this.designHeight; y++)
					{
						if (ToDeviceY(y) > clip.Bottom)
							break;
						float x = 0F;
						while (ToDeviceX(x + 1F) < clip.Left)
							x++;
						for (; x < this.designWidth; x++)
						{
							if (ToDeviceX(x) > clip.Right)
								break;
							// Draws gridHeight - 1 by gridWidth - 1 dots inside each inch cell.
							// Example: gridWidth 4 puts dots at 0.25, 0.5 and 0.75 inch.
							for (int iRow = 1; iRow < this.gridSettings.gridHeight; iRow++)
							{
								int iDotY = ToDeviceY(y + iRow * (1F / this.gridSettings.gridHeight));
								for (int iCol = 1; iCol < this.gridSettings.gridWidth; iCol++)
								{
									int iDotX = ToDeviceX(x + iCol * (1F / this.gridSettings.gridWidth));
									g.FillRectangle(SystemBrushes.ControlDark, iDotX, iDotY, 1, 1);
								}
							}
						}
					}
				}
				else
				{
					// One centimetre in inches (1/2.54); the metric grid repeats the inch logic
					// with this cell size and gridWidth/gridHeight dots per centimetre.
					float cm = 0.39370078F;
					int iDotsX = (int)this.gridSettings.gridWidth;
					int iDotsY = (int)this.gridSettings.gridHeight;
					for (float cmX = cm; cmX < this.designWidth; cmX += cm)
					{
						int iX = ToDeviceX(cmX);
						g.FillRectangle(SystemBrushes.Control, new Rectangle(iX, 0, 1, this.Height));
					}
					for (float cmY = cm; cmY < this.designHeight; cmY += cm)
					{
						int iY = ToDeviceY(cmY);
						g.FillRectangle(SystemBrushes.Control, new Rectangle(0, iY, this.Width, 1));
					}

					float y = 0F;
					while (ToDeviceY(y + cm) < clip.Top)
						y += cm;
					for (; y < this.designHeight; y += cm)
					{
						if (ToDeviceY(y) > clip.Bottom)
							break;
						float x = 0F;
						while (ToDeviceX(x + cm) < clip.Left)
							x += cm;
						for (; x < this.designWidth; x += cm)
						{
							if (ToDeviceX(x) > clip.Right)
								break;
							for (int iRow = 1; iRow < iDotsY; iRow++)
							{
								int iDotY = ToDeviceY(y + iRow * (cm / iDotsY));
								for (int iCol = 1; iCol < iDotsX; iCol++)
								{
									int iDotX = ToDeviceX(x + iCol * (cm / iDotsX));
									g.FillRectangle(SystemBrushes.ControlDark, iDotX, iDotY, 1, 1);
								}
							}
						}
					}
				}
			}

			if (this.paintingShadow)
				m_bIsShadow = true;
			// Exceptions from child painting are swallowed, so the shadow flag below is still
			// cleared.
			try
			{
				this.rootContainer.PaintChildren(g, new Point(0, 0));
			}
			catch (Exception)
			{
			}
			if (this.paintingShadow)
				m_bIsShadow = false;
		}

		/// <summary>
		/// Draws the dotted selection frame 7 pixels outside r and eight 7x7 handles at the corners
		/// and edge midpoints. The primary selection gets filled highlight handles and the others
		/// get standard grab handles. In shadow mode it draws only a shadow bitmap around r,
		/// inflated by one pixel.
		/// </summary>
		internal static void DrawSelectionHandles(Graphics g, Rectangle r, bool bPrimary, Color backColor)
		{
			if ( m_bIsShadow )
			{
				Bitmap bmp = new Bitmap(typeof(Designer), "JaldaFen.NET.PopupShadow.png");
				r.Inflate(1,1);
				PaintUtility.DrawShadow(g, bmp, r);
				bmp.Dispose();
				return;
			}

			Rectangle rect = r;
			rect.Inflate(7,7);
			ControlPaint.DrawSelectionFrame(g, false, rect, r, backColor);
			Rectangle r2 = new Rectangle(r.X-7,r.Y-7,7,7);
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
			// Centres a 7-pixel handle on the edge. Example: Left 10 and Right 50 give (60 - 7) /
			// 2 = 26, so the handle spans 26 to 33 around the midpoint 30.
			r2.X = (r.Left + r.Right - 7) / 2;
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
			r2.X = r.Right;
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);

			r2.X = r.Left-7;
			r2.Y = (r.Top + r.Bottom - 7) / 2;
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
			r2.X = r.Right;
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
			
			r2 = new Rectangle(r.X-7, r.Bottom,7,7);
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
			r2.X = (r.Left + r.Right - 7) / 2;
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
			r2.X = r.Right;
			if (bPrimary)
				DrawHandle(g,r2);
			else
				ControlPaint.DrawGrabHandle(g, r2, true, true);
		}
	
		/// <summary>
		/// A white one-pixel border, with the interior, inset by one pixel, filled in the highlight
		/// colour.
		/// </summary>
		internal static void DrawHandle(Graphics g, Rectangle r)
		{
			g.DrawRectangle( Pens.White, r.X, r.Y, r.Width-1, r.Height-1 );
			r.Inflate(-1,-1);
			g.FillRectangle( SystemBrushes.Highlight, r );
		}
		#endregion

		#region DesignClick Event
		/// <summary>
		/// Raised with the hit object on a left double-click, and with null arguments from the
		/// click paths below.
		/// </summary>
		internal event DesignDoubleClickHandler DesignDoubleClick;

		internal event EventHandler OpenContextMenu;

		/// <summary>
		/// Raised for single presses after the press has been handled.
		/// </summary>
		internal event EventHandler DesignClick;

		private void FireDesignClick()
		{
			if (this.DesignClick != null)
				DesignClick(this, EventArgs.Empty);
		}
		#endregion
	
		#region Key and Mouse down/up/move
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Handles a left double-click first: it raises DesignDoubleClick with the object under the
		/// pointer and returns without changing the selection. A single left press then goes
		/// through a priority chain: the bottom resize strip, then a grab handle (start resizing),
		/// then an object (select it and, if it is selected, start moving), and otherwise empty
		/// space (clear the selection and start a rubber band). Other buttons only raise the click
		/// events.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			GrabHandle grabHandle = null;
			PointF hitP = new PointF(this.ToDesignX(e.X), this.ToDesignY(e.Y));	
			if ( e.Button == MouseButtons.Left && e.Clicks>1 )
			{
				if (this.DesignDoubleClick != null)
				{
					object objectTarget;
					this.rootContainer.HitTestElement(hitP, out objectTarget, ref grabHandle);
					this.DesignDoubleClick(this, objectTarget);
				}
				return;
			}
			if ( e.Button == MouseButtons.Left )
			{
				// The strip covers the bottom bottomResizeThickness pixels and needs a
				// BottomResize subscriber; the event gets the press point in screen coordinates.
				if (this.bottomResizeEnabled && e.Y >= this.Height - this.bottomResizeThickness && e.Y <= this.Height && this.BottomResize != null)
				{
					Point MP = new Point(e.X, e.Y);
					MP = this.PointToScreen(MP);

					this.BottomResize(this, new GrabClickEventArgs(true, MP, e));

					if (e.Clicks > 1)
					{
						this.DesignDoubleClick(null, null);
					}
					else
					{
						this.FireDesignClick();
					}
					return;
				}
				// HitTestGrabHandle returns true over any object and sets grabHandle only when the
				// point is on a handle. A locked surface skips this test and always takes the
				// rubber-band branch.
				if (!this.isLocked && this.rootContainer.HitTestGrabHandle(hitP, ref grabHandle))
				{
					if (grabHandle != null)
					{
						this.StartSize(grabHandle, new Point(e.X, e.Y));
						if (e.Clicks > 1)
						{
							this.DesignDoubleClick(null, null);
						}
						else
						{
							this.FireDesignClick();
						}
						return;
					}

					// Ctrl or Shift adds to the selection instead of replacing it.
					bool bSelectMultiple = (ModifierKeys & Keys.Control) != 0 ||
						(ModifierKeys & Keys.Shift) != 0;
				
					// A move starts only when SelectAt reports that the point is on a selected
					// object; otherwise control falls through to the click events at the end.
					bool bHitSelectedObj = this.selectionState.SelectAt(hitP, bSelectMultiple);
					if (bHitSelectedObj)
					{
						this.StartMove(new Point(e.X, e.Y));
						// Focus goes to the parent viewport, so keyboard input reaches it rather
						// than this control.
						m_parentWindow.Focus();
						if (e.Clicks>1)
						{
							this.DesignDoubleClick(null, null);
						}
						else
						{
							this.FireDesignClick();
						}
						return;
					}
				}
				else
				{
					// clicked on empty space, start rubber band
					this.selectionState.DeselectAllIfAny();
					this.StartRubberband(hitP);
					m_parentWindow.Focus();
					if (e.Clicks>1)
					{
						this.DesignDoubleClick(null, null);
					}
					else
					{
						this.FireDesignClick();
					}
					return;
				}
			}
			if (e.Clicks > 1)
			{
				if (this.DesignDoubleClick != null)
					this.DesignDoubleClick(null, null);
			}
			else
			{
				this.FireDesignClick();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			GrabHandle grabHandle = null;
			PointF hitP = new PointF(this.ToDesignX(e.X), this.ToDesignY(e.Y));
		
			// On right-button release the object under the pointer is selected, with the same
			// Ctrl/Shift rule as a left press, before OpenContextMenu is raised with the mouse
			// args.
			if ( e.Button == MouseButtons.Right )
			{
				this.rightClickHit = this.rootContainer.HitTestGrabHandle(hitP, ref grabHandle);

				bool bSelectMultiple = (ModifierKeys & Keys.Control) != 0 ||
					(ModifierKeys & Keys.Shift) != 0;
				this.selectionState.SelectAt(hitP, bSelectMultiple);
				if (this.OpenContextMenu != null)
					OpenContextMenu(this, e);
			}
		}

		private bool SizeGroupObjects_ViaEvenDeltaAmount()
		{
			return false;
		}

		private bool SizeGroupObjects_ByClickedPrimaryValue()
		{
			return false;
		}

		private bool SizeGroupObjects_ViaFurthestReaching()
		{
			return false;
		}

		private void OnContextMenuItem(object sender, EventArgs e)
		{
		}

		private void UngroupObjects_Demo (object sender, EventArgs e)
		{
			MessageBox.Show("Ungroup");
		}

		private void regroupObjects_Demo (object sender, EventArgs e)
		{
			MessageBox.Show("Regroup");
		}
		#endregion

		#region Moving objects/Rubber band selection

		internal event StartMoveObjectsHandler StartMoveObjects;

		/// <summary>
		/// If the tracker has not handled the scroll, the request is passed to the owning report
		/// surface as is. Otherwise the XOR outline is erased before the parent scrolls and drawn
		/// again after, because a scroll would leave a stale copy that a later XOR could not erase.
		/// </summary>
		private void MoveQueryScroll(object sender, MoveTracker.MoveQueryEventArgs e)
		{
			if (!e.Handled)
			{
				((ReportDesignSurface)this.m_parentWindow.Parent).OnCanvasMoveQueryScroll(sender, e);
			}
			else
			{
				if (this.m_bMoving)
					DrawSelectionOutline(this.m_PrevMovingLocation);
				((ReportDesignSurface)this.m_parentWindow.Parent).OnCanvasMoveQueryScroll(sender, e);
				if (this.m_bMoving)
					DrawSelectionOutline(this.m_PrevMovingLocation);
			}
		}

		/// <summary>
		/// Turns the pointer delta into a clamped, snapped offset for the whole selection, so that
		/// its top-left never goes above or left of zero.
		/// </summary>
		private void MoveTrack(object sender, MoveTracker.MoveEventArgs e)
		{
			if (e.BeforePaint)
			{
				if (this.m_bMoving)
					this.DrawSelectionOutline(this.m_PrevMovingLocation);

				bool bSnap = true;
				// The delta is converted to the selection's new absolute left. Example: Left 0.5
				// and delta -0.8 would pass zero, so the left becomes 0; delta -0.2 gives 0.3. If
				// the selection already sits at 0, moving left keeps it there and grid snapping is
				// skipped.
				float dbX = ToDesignX(e.MovePoint.X - this.iMouseStart.X);
				if (dbX < 0F)
				{
					if (this.m_rfSelectionBounds.Left > 0F)
					{
						if (-dbX > this.m_rfSelectionBounds.Left)
							dbX = 0F;
						else
							dbX = this.m_rfSelectionBounds.Left + dbX;
					}
					else
					{
						bSnap = false;
						dbX = this.m_rfSelectionBounds.Left;
					}
				}
				else
				{
					dbX = this.m_rfSelectionBounds.Left + dbX;
				}

				float dbY = ToDesignY(e.MovePoint.Y - this.iMouseStart.Y);
				if (dbY < 0F)
				{
					if (this.m_rfSelectionBounds.Top > 0F)
					{
						if (-dbY > this.m_rfSelectionBounds.Top)
							dbY = 0F;
						else
							dbY = this.m_rfSelectionBounds.Top + dbY;
					}
					else
					{
						bSnap = false;
						dbY = this.m_rfSelectionBounds.Top;
					}
				}
				else
				{
					dbY = this.m_rfSelectionBounds.Top + dbY;
				}

				// Snapping is applied to the absolute corner, not the delta, so the moved
				// selection's corner lands on a grid point; the bounds are then subtracted to turn
				// it back into an offset.
				PointF p = new PointF(dbX, dbY);
				if (bSnap)
					SnapToGrid(ref p);
				p.X -= this.m_rfSelectionBounds.Left;
				p.Y -= this.m_rfSelectionBounds.Top;
				this.m_PrevMovingLocation = p;
				this.DrawSelectionOutline(this.m_PrevMovingLocation);
				this.m_bMoving = true;
			}
			// SelectionMoving is raised on every tracker callback with the bounds the selection
			// would have at the current offset.
			if (this.SelectionMoving != null)
			{
				RectangleF rect = this.m_rfSelectionBounds;
				rect.Offset(this.m_PrevMovingLocation);
				this.SelectionMoving(this, rect);
			}
		}

		public event SelectionMovingHandler SelectionMoving;

		/// <summary>
		/// Nothing moves unless a drag has drawn an outline, so a press and release without motion
		/// leaves the objects untouched. Listeners see the selection before and after the move.
		/// </summary>
		private void MoveComplete(object sender, MoveTracker.MoveEventArgs e)
		{
			if (this.m_bMoving)
			{
				this.DrawSelectionOutline(this.m_PrevMovingLocation);
				if (this.BeforeMoveObjects != null)
					this.BeforeMoveObjects(this.selectionState);
				MoveSelectedObjects(this.m_PrevMovingLocation.X, this.m_PrevMovingLocation.Y);
				this.m_bMoving = false;
				if (this.AfterMoveObjects != null)
					this.AfterMoveObjects(this.selectionState);
			}
		}

		internal event MoveObjectsHandler AfterMoveObjects;

		internal event MoveObjectsHandler BeforeMoveObjects;
  
		/// <summary>
		/// The deltas are in design units. Each selected object's old and new pixel bounds are
		/// invalidated, inflated by 7 pixels, so that the frame and handles drawn outside the
		/// object are repainted too.
		/// </summary>
		public void MoveSelectedObjects(float deltax, float deltay)
		{
			for (int i = 0; i < this.selectionState.Count; i++)
			{
				IDesignObject gElt = this.selectionState[i];
				if (gElt.IsSelected)
				{
					RectangleF rBounds = gElt.GetBounds();
					rBounds.Offset(this.selectionState.GetPrimaryOffset());
					Rectangle pBounds = ToDevice(rBounds);
					pBounds.Inflate(7,7);
					this.Invalidate(pBounds);

					gElt.Move(deltax, deltay);

					rBounds = gElt.GetBounds();
					rBounds.Offset(this.selectionState.GetPrimaryOffset());
					pBounds = ToDevice(rBounds);
					pBounds.Inflate(7,7);
					this.Invalidate(pBounds);
				}
			}
		}

		/// <summary>
		/// Moves the selections of several surfaces as one horizontal drag; see GroupMover.
		/// </summary>
		public static void MoveGroupedSurfaces(ArrayList surfaceList, Point pointRelativeToFirstSelSurface)
		{
			GroupMover moveMulti = new GroupMover();
			moveMulti.Start(surfaceList, pointRelativeToFirstSelSurface);
		}

		/// <summary>
		/// True when the selection manager holds no objects.
		/// </summary>
		public bool IsEmpty()
		{
			return this.selectionState.Count == 0;
		}

		/// <summary>
		/// Returns the union of the selected objects' bounds, offset by the primary offset. Lines
		/// use normalized bounds, because their endpoints can give a negative width or height.
		/// </summary>
		private RectangleF GetSelectionBounds()
		{
			RectangleF rfRet = new RectangleF(0,0,0,0);
			for (int i = 0; i < this.selectionState.Count; i++)
			{
				IDesignObject objBase = this.selectionState[i];
				if (objBase.IsSelected)
				{
					RectangleF boundObj;
					if (objBase is LineDesignObject)
					{
						LineDesignObject ln = (LineDesignObject)objBase;
						boundObj = ln.GetNormalizedBounds();
					}
					else
					{
						boundObj = objBase.GetBounds();
					}
					boundObj.Offset(this.selectionState.GetPrimaryOffset());
					if (i == 0)
					{
						rfRet = boundObj;
					}
					else
					{
						rfRet = RectangleF.Union(boundObj, rfRet);
					}
				}
			}
			return rfRet;
		}

		/// <summary>
		/// Draws an XOR line in screen coordinates; drawing the same line again erases it.
		/// </summary>
		private void DrawLine(Point p1, Point p2, Color backColor, Rectangle clipRect)
		{
			if ( clipRect.Contains(p1) && clipRect.Contains(p2) )
			{
				ControlPaint.DrawReversibleLine(p1, p2, backColor);
			}
			else
			{
				ControlPaint.DrawReversibleLine(p1, p2, backColor);
			}
		}

		/// <summary>
		/// Draws the frame whole when it is fully inside the clip. Otherwise it draws each edge
		/// only if that edge lies within the clip, trimmed to the clip's extent. Example: a frame
		/// whose left edge is left of the clip has no left side drawn, and its top and bottom start
		/// at the clip's left.
		/// </summary>
		private void DrawFrame(Rectangle r, Color backColor, FrameStyle frameStyle, Rectangle clipRect)
		{
			if ( clipRect.Contains(r) )
			{
				ControlPaint.DrawReversibleFrame(r, BackColor , frameStyle);
				return;
			}

			int iLeft, iRight, iTop, iBottom;
			if(r.Left < clipRect.Left) 
				iLeft = clipRect.Left;
			else
				iLeft = r.Left;
			if(r.Right > clipRect.Right)
				iRight = clipRect.Right;
			else
				iRight = r.Right;
			if(r.Top < clipRect.Top) 
				iTop = clipRect.Top;
			else
				iTop = r.Top;
			if(r.Bottom > clipRect.Bottom)
				iBottom = clipRect.Bottom;
			else
				iBottom = r.Bottom;

			Rectangle rect = new Rectangle();

			// Draw horizontal line for top
			if (r.Y >= clipRect.Y && r.Y <= clipRect.Bottom)
			{
				rect.X = iLeft;
				rect.Width = iRight - iLeft;
				rect.Y = r.Y;
				rect.Height = 1;
				ControlPaint.DrawReversibleFrame(rect, BackColor, frameStyle);
			}

			// Draw vertical line for right side
			if (r.Right >= clipRect.X && r.Right <= clipRect.Right)
			{
				rect.Y = iTop;
				rect.Height = iBottom - iTop;
				rect.X = r.Right;
				rect.Width = 1;
				ControlPaint.DrawReversibleFrame(rect, BackColor, frameStyle);
			}

			// Draw horizontal line for bottom
			if (r.Bottom >= clipRect.Y && r.Bottom <= clipRect.Bottom)
			{
				rect.X = iLeft;
				rect.Width = iRight - iLeft;
				rect.Y = r.Bottom;
				rect.Height = 1;
				ControlPaint.DrawReversibleFrame(rect, BackColor, frameStyle);
			}

			// Draw vertical line for left side
			if (r.X >= clipRect.X && r.X <= clipRect.Right)
			{
				rect.Y = iTop;
				rect.Height = iBottom - iTop;
				rect.X = r.X;
				rect.Width = 1;
				ControlPaint.DrawReversibleFrame(rect, BackColor, frameStyle);
			}
		}

		/// <summary>
		/// Draws each selected object's outline shifted by offset, in screen coordinates and
		/// clipped to the parent viewport. Lines are drawn as lines and other objects as dashed
		/// frames. Because the drawing is XOR, calling it twice with the same offset erases the
		/// outline, which is how every drag callback removes the previous frame.
		/// </summary>
		internal void DrawSelectionOutline(PointF offset)
		{
			Point pointRBLeft = new Point(0, 0);
			pointRBLeft = this.PointToScreen(pointRBLeft);
			Rectangle r1 = m_parentWindow.ClientRectangle;
			r1 = m_parentWindow.RectangleToScreen(r1);

			for (int i = 0; i < this.selectionState.Count; i++)
			{
				IDesignObject gElt = this.selectionState[i]; 
				if (gElt.IsSelected)
				{
					if (this.selectionState[i] is LineDesignObject)
					{
						LineDesignObject ln = (LineDesignObject)this.selectionState[i];
						PointF p1 = new PointF(ln.X1, ln.Y1);
						PointF p2 = new PointF(ln.X2, ln.Y2);
						PointF mult = this.selectionState.GetPrimaryOffset();
						mult.X += offset.X;
						mult.Y += offset.Y;
						p1.X += mult.X;
						p1.Y += mult.Y;
						p2.X += mult.X;
						p2.Y += mult.Y;
						Point drawP1 = ToDevice(p1);
						Point drawP2 = ToDevice(p2);
						drawP1.X += pointRBLeft.X;
						drawP1.Y += pointRBLeft.Y;
						drawP2.X += pointRBLeft.X;
						drawP2.Y += pointRBLeft.Y;

						this.DrawLine(drawP1, drawP2, BackColor, r1);
					}
					else
					{
						RectangleF rBounds = gElt.GetBounds();
						rBounds.Offset(this.selectionState.GetPrimaryOffset());
						rBounds.Offset(offset);
						Rectangle Rect = ToDevice(rBounds);
						Rect.Offset(pointRBLeft);
						this.DrawFrame(Rect, BackColor, FrameStyle.Dashed, r1);
					}	
				}
			}
		}

		/// <summary>
		/// Previews a resize: a line moves only one endpoint, p1 for the TopLeft handle and p2 for
		/// any other handle, snapped to the grid. Other objects take their resized bounds from
		/// GetBounds(handle, offset), then are clamped at zero and snapped on the edges the handle
		/// moves, matching what ApplyMoveOrSize commits.
		/// </summary>
		internal void DrawDragOutline(SizeObjectsEventArgs e)
		{
			Rectangle r1 = m_parentWindow.ClientRectangle;
			r1 = m_parentWindow.RectangleToScreen(r1);
			Point pointRBLeft = new Point(0, 0);
			pointRBLeft = this.PointToScreen(pointRBLeft);
			for (int i = 0; i < this.selectionState.Count; i++)
			{
				IDesignObject gElt = this.selectionState[i]; 
				if (gElt.IsSelected)
				{
					if (this.selectionState[i] is LineDesignObject)
					{
						LineDesignObject ln = (LineDesignObject)this.selectionState[i];
						PointF p1 = new PointF(ln.X1, ln.Y1);
						PointF p2 = new PointF(ln.X2, ln.Y2);
						PointF mult = this.selectionState.GetPrimaryOffset();
						if (e.iGrabHandle.tag == GrabHandlePosition.TopLeft)
						{
							p1.X += e.offset.X + mult.X;
							p1.Y += e.offset.Y + mult.Y;
							p2.X += mult.X;
							p2.Y += mult.Y;
							SnapToGrid(ref p1);
						}
						else
						{
							p2.X += e.offset.X + mult.X;
							p2.Y += e.offset.Y + mult.Y;
							p1.X += mult.X;
							p1.Y += mult.Y;
							SnapToGrid(ref p2);
						}

						Point drawP1 = ToDevice(p1);
						Point drawP2 = ToDevice(p2);
						drawP1.X += pointRBLeft.X;
						drawP1.Y += pointRBLeft.Y;
						drawP2.X += pointRBLeft.X;
						drawP2.Y += pointRBLeft.Y;

						this.DrawLine(drawP1, drawP2, BackColor, r1);
					}
					else
					{
						RectangleF r = gElt.GetBounds(e.iGrabHandle, e.offset);
						// Cuts off the part that would go past the top or left. Example: X = -0.25
						// with width 2 becomes X = 0 with width 1.75.
						if (r.X < 0)
						{
							r.Width += r.X;
							r.X = 0;
						}
						if (r.Y < 0)
						{
							r.Height += r.Y;
							r.Y = 0;
						}
						r.Offset(this.selectionState.GetPrimaryOffset());
						ScreenGridSnap_HardcodeWorkaround(e.iGrabHandle, ref r);
						
						Rectangle Rect = ToDevice(r);
						Rect.Offset(pointRBLeft);
						
						DrawFrame(Rect, BackColor, FrameStyle.Dashed, r1);
					}
				}	
			}
		}

	    /// <summary>
	    /// The last rubber band in device pixels relative to this control, unsnapped. Width or
	    /// height is negative when the drag went up or left, and it is Empty when nothing was
	    /// dragged.
	    /// </summary>
	    public Rectangle RubberbandRectangle
		{
			get
			{
				return m_rbRect;
			}
		}

		/// <summary>
		/// Does nothing while a rubber band is still on screen. The start point is rounded back to
		/// whole pixels, and the tracker is bounded by the design area in pixels. The scroll
		/// counters are the absolute AutoScrollPosition, which WinForms reports as negative values.
		/// </summary>
		private void StartRubberband(PointF hitP)
		{
			if ( m_bRBFormVisible ) 
				return;

			m_rbRect = Rectangle.Empty;
			m_bRBFormVisible = false;
			iMouseStart = ToDevice(hitP);
			MoveTracker rubberbandTracker = new MoveTracker();
			rubberbandTracker.Mode = MoveTracker.MoveMode.TrackPoint;

			rubberbandTracker.TrackMove += new MoveTracker.MoveEventHandler(this.RubberbandTrack);
			rubberbandTracker.MoveCompleted += new MoveTracker.MoveEventHandler(this.RubberbandFinished);
			rubberbandTracker.MoveQueryScroll += new MoveTracker.MoveQueryHandler(this.RubberbandQueryScroll);

			Point scrollCounters = new Point( Math.Abs( ((DesignCanvas)this.Parent).AutoScrollPosition.X ), Math.Abs( ((DesignCanvas)this.Parent).AutoScrollPosition.Y ) );
			Rectangle devRect = new Rectangle(0, 0, ToDeviceX( designWidth ), ToDeviceY( designHeight ));
			Rectangle workingArea_ParentsClientRect = this.m_parentWindow.ClientRectangle;
			workingArea_ParentsClientRect = this.m_parentWindow.RectangleToScreen( workingArea_ParentsClientRect );
			rubberbandTracker.BeginTrackingWithOffset(
				this,
				workingArea_ParentsClientRect,
				devRect, 
				iMouseStart, 
				scrollCounters);
		}

		/// <summary>
		/// Draws the current rubber band as XOR in one of three forms. A locked surface in lineMode
		/// gets a line between grid-snapped endpoints, and a locked surface otherwise gets a thick
		/// snapped frame. An unlocked surface gets a dashed frame trimmed vertically to the visible
		/// part of the parent.
		/// </summary>
		private void DoRubberbandTrack()
		{
			Rectangle rect = new Rectangle(iMouseStart.X, iMouseStart.Y, m_iRBEnd.X - iMouseStart.X, m_iRBEnd.Y - iMouseStart.Y);
			if (this.isLocked)
			{
				if (this.lineMode)
				{
					PointF start = new PointF(ToDesignX(iMouseStart.X), ToDesignX(iMouseStart.Y));
					PointF end = new PointF(ToDesignX(m_iRBEnd.X), ToDesignX(m_iRBEnd.Y));
					SnapToGrid(ref start);
					SnapToGrid(ref end);
					Point p1 = new Point(ToDeviceX(start.X), ToDeviceX(start.Y));
					Point p2 = new Point(ToDeviceX(end.X), ToDeviceX(end.Y));
					p1 = this.PointToScreen(p1);
					p2 = this.PointToScreen(p2);
					ControlPaint.DrawReversibleLine(p1, p2, BackColor);
					return;
				}
				RectangleF designRect = ToDesign(rect);
				SnapRectangleToGrid(ref designRect);
				rect = this.RectangleToScreen(ToDevice(designRect));
				// Inflating by -1 and then adding 2 to the size leaves the frame the same size,
				// shifted one pixel right and down. Example: (10,10,40,20) becomes (11,11,40,20).
				rect.Inflate(-1, -1);
				rect.Width += 2;
				rect.Height += 2;
				ControlPaint.DrawReversibleFrame(rect, BackColor, FrameStyle.Thick);
				return;
			}
			rect = this.RectangleToScreen(rect);
			Rectangle parentBounds = m_parentWindow.RectangleToScreen(m_parentWindow.ClientRectangle);
			if (rect.Top < parentBounds.Top)
			{
				rect.Height = rect.Bottom - parentBounds.Top;
				rect.Y = parentBounds.Top;
			}
			if (rect.Bottom > parentBounds.Bottom)
			{
				rect.Height = parentBounds.Bottom - rect.Top;
			}
			ControlPaint.DrawReversibleFrame(rect, BackColor, FrameStyle.Dashed);
		}

		/// <summary>
		/// Erases the previous band before storing the new end point and drawing again. In
		/// lineMode, Ctrl keeps the line horizontal by fixing the end Y to the start, and Shift
		/// keeps it vertical by fixing X.
		/// </summary>
		private void RubberbandTrack( object sender, MoveTracker.MoveEventArgs e )
		{
			if (e.BeforePaint)
			{
				if (m_bRBFormVisible)
					DoRubberbandTrack();

				m_iRBEnd = e.MovePoint;
				if (this.lineMode)
				{
					if ((ModifierKeys & Keys.Control) != 0)
						m_iRBEnd.Y = iMouseStart.Y;
					if ((ModifierKeys & Keys.Shift) != 0)
						m_iRBEnd.X = iMouseStart.X;
				}
				DoRubberbandTrack();
				m_bRBFormVisible = true;
			}
		}

		/// <summary>
		/// Erases the band and stores its rectangle, or Empty when no band was drawn.
		/// RubberbandComplete is raised with null args in both cases; listeners read
		/// RubberbandRectangle.
		/// </summary>
		private void RubberbandFinished( object sender, MoveTracker.MoveEventArgs e )
		{
			if (m_bRBFormVisible)
			{
				DoRubberbandTrack();
				m_bRBFormVisible = false;
				Rectangle rect = new Rectangle(iMouseStart.X, iMouseStart.Y, m_iRBEnd.X - iMouseStart.X, m_iRBEnd.Y - iMouseStart.Y);
				RectangleF designRect = ToDesign(rect);
				SnapRectangleToGrid(ref designRect);
				m_rbRect = rect;
			}
			else
			{
				m_rbRect = Rectangle.Empty;
			}
			if (this.RubberbandComplete != null)
				this.RubberbandComplete(this, null);
		}

		public event EventHandler RubberbandComplete;

		/// <summary>
		/// Uses the same erase-scroll-redraw bracket as MoveQueryScroll, for the rubber band.
		/// </summary>
		private void RubberbandQueryScroll(object sender, MoveTracker.MoveQueryEventArgs e)
		{
			if (!e.Handled)
			{
				MoveQueryScroll(sender, e);
				return;
			}
			if (m_bRBFormVisible)
				DoRubberbandTrack();
			MoveQueryScroll(sender, e);
			if (m_bRBFormVisible)
				DoRubberbandTrack();
		}

		/// <summary>
		/// Clears the selection and then selects the root elements that are either fully inside
		/// rubberRect or merely touching it, depending on bCheckInsideOnly. The rectangle is
		/// compared with raw GetBounds, so it must be in design units without the primary offset.
		/// The change notice is raised once, and only if something was selected.
		/// </summary>
		internal void SelectObjectsInRect( RectangleF rubberRect, bool bCheckInsideOnly ) 
		{
			IDesignObject[] list = this.rootContainer.Elements;
			if (list == null)
				return;
			bool bSelected = false;
			int iCnt = list.Length;
			this.selectionState.Suspend();
			this.selectionState.DeselectAllIfAny();

			for ( int i = 0; i < iCnt; i++ )
			{
				IDesignObject current = list[i];
				RectangleF objectRec = current.GetBounds();

				if (bCheckInsideOnly)
				{
					// Requires all four edges to lie within the rubber rectangle, so an object
					// that only overlaps is left out.
					if (!(objectRec.Top < rubberRect.Top || 
						  objectRec.Top > rubberRect.Bottom||
						  objectRec.Bottom < rubberRect.Top || 
						  objectRec.Bottom > rubberRect.Bottom||
						  objectRec.Left < rubberRect.Left || 
						  objectRec.Left > rubberRect.Right||
						  objectRec.Right < rubberRect.Left || 
						  objectRec.Right > rubberRect.Right))
					{
						this.selectionState.Select(current, true);
						bSelected = true;
					}
				}
				else if (rubberRect.IntersectsWith(objectRec)) 
				{
					this.selectionState.Select(current, true);
					bSelected = true;
				}			
			}
			this.selectionState.Resume();
			if (bSelected)
				this.selectionState.RaiseSelChanged();
		}

		/// <summary>
		/// On each move over an unlocked object, SizeObjects receives a Begin event that acts as a
		/// query; a veto falls through to the default cursor. Otherwise the cursor is the handle's
		/// own cursor on a grab handle and SizeAll on an object's body. With an UpdateDefaultCursor
		/// subscriber, its choice of Cursor.Current is copied to this control; without one the
		/// cursor is the arrow.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point MP;
			if (this.bottomResizeEnabled && e.Y >= this.Height - this.bottomResizeThickness && e.Y <= this.Height && this.BottomResize != null)
			{
				MP = new Point(e.X, e.Y);
				MP = this.PointToScreen(MP);
				this.BottomResize(this, new GrabClickEventArgs(false, MP, e));
				return;
			}

			GrabHandle grabHandle = null;
			if (!this.isLocked && this.rootContainer.HitTestGrabHandle(new PointF(this.ToDesignX(e.X), this.ToDesignY(e.Y)), ref grabHandle))
			{
				bool bCanceled = false;
				if (this.SizeObjects != null)
				{
					SizeObjectsEventArgs args = new SizeObjectsEventArgs(null, SizeAction.Begin, PointF.Empty);
					this.SizeObjects(this, args);
					bCanceled = args.bCanceled;
				}
				if (!bCanceled)
				{
					if (grabHandle != null)
					{
						this.Cursor = grabHandle.cursor;
						Cursor.Current = grabHandle.cursor;
						return;
					}
					this.Cursor = Cursors.SizeAll;
					Cursor.Current = Cursors.SizeAll;
					return;
				}
			}

			if (this.UpdateDefaultCursor != null)
			{
				this.UpdateDefaultCursor(this, null);
				this.Cursor = Cursor.Current;
			}
			else
			{
				this.Cursor = Cursors.Arrow;
				Cursor.Current = Cursors.Arrow;
			}
		}

		public event EventHandler UpdateDefaultCursor;

		/// <summary>
		/// Snaps both corners of a design rectangle to the grid; the size may be negative (a line
		/// drawn up or left keeps its direction).
		/// </summary>
		internal void SnapRectangleToGrid(ref RectangleF rect)
		{
			PointF start = rect.Location;
			PointF end = new PointF(rect.Right, rect.Bottom);
			SnapToGrid(ref start);
			SnapToGrid(ref end);
			rect = new RectangleF(start.X, start.Y, end.X - start.X, end.Y - start.Y);
		}

		/// <summary>
		/// Rounds a design point to the nearest grid step inside its whole inch, or its whole
		/// centimetre in metric. It does nothing when showGrid is off. Example in inches with
		/// gridWidth 4: X = 2.37 gives 0.37 + 0.125 = 0.495, which divided by 0.25 and floored is
		/// 1, so X becomes 2.25; X = 2.40 gives 2.1 steps, so X becomes 2.5.
		/// </summary>
		internal void SnapToGrid(ref PointF p)
		{
			if (!this.gridSettings.showGrid)
				return;
			if (this.useMetricUnits)
			{
				int iDivX = (int)this.gridSettings.gridWidth;
				int iDivY = (int)this.gridSettings.gridHeight;
				float stepX = 1F / iDivX;
				// In metric, the value is changed to centimetres, snapped to 1/gridWidth cm within
				// its whole centimetre, and changed back to inches below.
				int iSteps = (int)Math.Floor((p.X * 2.54F - Math.Floor((double)(p.X * 2.54F)) + stepX / 2F) / stepX);
				p.X = (float)Math.Floor((double)(p.X * 2.54F)) + iSteps * stepX;
				float stepY = 1F / iDivY;
				iSteps = (int)((p.Y * 2.54F - Math.Floor((double)(p.Y * 2.54F)) + stepY / 2F) / stepY);
				p.Y = (float)Math.Floor((double)(p.Y * 2.54F)) + iSteps * stepY;
				p.X /= 2.54F;
				p.Y /= 2.54F;
				return;
			}
			float dbStepX = 1F / this.gridSettings.gridWidth;
			int iStep = (int)Math.Floor((p.X - Math.Floor((double)p.X) + dbStepX / 2F) / dbStepX);
			p.X = (float)Math.Floor((double)p.X) + iStep * dbStepX;
			float dbStepY = 1F / this.gridSettings.gridHeight;
			iStep = (int)((p.Y - Math.Floor((double)p.Y) + dbStepY / 2F) / dbStepY);
			p.Y = (float)Math.Floor((double)p.Y) + iStep * dbStepY;
		}

		/// <summary>
		/// Snaps only the edges that the dragged handle moves, and recomputes width and height, so
		/// the opposite edges stay where they were. Example: for BottomRight the bottom-right
		/// corner is snapped and the top-left is kept. Nothing changes when showGrid is off or the
		/// tag is not one of the eight positions.
		/// </summary>
		private void ScreenGridSnap_HardcodeWorkaround( GrabHandle grabHandle, ref RectangleF rect )
		{
			if (!this.gridSettings.showGrid)
				return;
			PointF topLeft = rect.Location;
			PointF bottomRight = new PointF(rect.Right, rect.Bottom);
			PointF corner = new PointF();
			switch (grabHandle.tag)
			{
				case GrabHandlePosition.TopLeft:
					SnapToGrid(ref topLeft);
					rect.X = topLeft.X;
					rect.Y = topLeft.Y;
					rect.Width = bottomRight.X - rect.X;
					rect.Height = bottomRight.Y - rect.Y;
					break;
				// Only the snapped Y is used, so a top-middle drag leaves the left edge unsnapped.
				case GrabHandlePosition.TopMiddle:
					SnapToGrid(ref topLeft);
					rect.Y = topLeft.Y;
					rect.Height = bottomRight.Y - rect.Y;
					break;
				case GrabHandlePosition.TopRight:
					corner.X = rect.Right;
					corner.Y = rect.Top;
					SnapToGrid(ref corner);
					rect.Width = corner.X - topLeft.X;
					rect.Y = corner.Y;
					rect.Height = bottomRight.Y - corner.Y;
					break;
				case GrabHandlePosition.MiddleLeft:
					SnapToGrid(ref topLeft);
					rect.X = topLeft.X;
					rect.Width = bottomRight.X - rect.X;
					break;
				case GrabHandlePosition.MiddleRight:
					corner.X = rect.Right;
					corner.Y = rect.Top;
					SnapToGrid(ref corner);
					rect.Width = corner.X - topLeft.X;
					break;
				case GrabHandlePosition.BottomLeft:
					corner.X = rect.X;
					corner.Y = rect.Bottom;
					SnapToGrid(ref corner);
					rect.X = corner.X;
					rect.Width = bottomRight.X - corner.X;
					rect.Height = corner.Y - topLeft.Y;
					break;
				case GrabHandlePosition.BottomMiddle:
					corner.X = rect.Left;
					corner.Y = rect.Bottom;
					SnapToGrid(ref corner);
					rect.Height = corner.Y - topLeft.Y;
					break;
				case GrabHandlePosition.BottomRight:
					corner.X = rect.Right;
					corner.Y = rect.Bottom;
					SnapToGrid(ref corner);
					rect.Height = corner.Y - topLeft.Y;
					rect.Width = corner.X - topLeft.X;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Starts dragging the selection. The owner takes the drag over (to move the selections of
		/// several sections together) by cancelling StartMoveObjects, which gets the screen point.
		/// </summary>
		private void StartMove(Point mousePoint)
		{
			if (this.StartMoveObjects != null)
			{
				PointerEventArgs pe = new PointerEventArgs(this.PointToScreen(mousePoint));
				this.StartMoveObjects(this, pe);
				if (pe.bCanceled) return;
			}
			// The selection bounds are taken once here; every MoveTrack offset is measured against
			// this snapshot and iMouseStart.
			this.m_bMoving = false;
			this.iMouseStart = mousePoint;
			this.m_rfSelectionBounds = GetSelectionBounds();

			MoveTracker moveTracker = new MoveTracker();
			moveTracker.Mode = MoveTracker.MoveMode.TrackRectangle;
			moveTracker.TrackMove += new MoveTracker.MoveEventHandler(this.MoveTrack);
			moveTracker.MoveCompleted += new MoveTracker.MoveEventHandler(this.MoveComplete);
			moveTracker.MoveQueryScroll += new MoveTracker.MoveQueryHandler(this.MoveQueryScroll);

			Point scrollCounters = new Point( Math.Abs( ((DesignCanvas)this.Parent).AutoScrollPosition.X ), Math.Abs( ((DesignCanvas)this.Parent).AutoScrollPosition.Y ) );
			Rectangle devRect = new Rectangle(0, 0, ToDeviceX( designWidth ), ToDeviceY( designHeight ));
			moveTracker.BeginTrackingWithOffset(this, this.m_parentWindow.RectangleToScreen(this.m_parentWindow.ClientRectangle), devRect, iMouseStart, scrollCounters);
		}

		/// <summary>
		/// Ignored while another drag is under way. A Begin veto from SizeObjects stops the resize
		/// before any tracking starts; otherwise the handle is stored for every later size event.
		/// </summary>
		private void StartSize(GrabHandle _grabHandle, Point mousePoint)
		{
			if (m_bMoving) return;

			if (this.SizeObjects != null)
			{
				SizeObjectsEventArgs args = new SizeObjectsEventArgs(null, SizeAction.Begin, PointF.Empty);
				this.SizeObjects(this, args);
				if(args.bCanceled) return;
			}

			this.m_bMoving = false;
			this.iMouseStart = mousePoint;
			this.m_grabHandle = _grabHandle;

			MoveTracker resizeAreaTracker = new MoveTracker();
			resizeAreaTracker.Mode = MoveTracker.MoveMode.TrackPoint;
			resizeAreaTracker.TrackMove += new MoveTracker.MoveEventHandler(this.SizeTrack);
			resizeAreaTracker.MoveCompleted += new MoveTracker.MoveEventHandler(this.SizeComplete);
			resizeAreaTracker.MoveQueryScroll += new MoveTracker.MoveQueryHandler(this.SizeQueryScroll);

			Point scrollCounters = new Point( Math.Abs( ((DesignCanvas)this.Parent).AutoScrollPosition.X ), Math.Abs( ((DesignCanvas)this.Parent).AutoScrollPosition.Y ) );
			Rectangle devRect = new Rectangle(0, 0, ToDeviceX( designWidth ), ToDeviceY( designHeight ));
						
			Rectangle workingArea_ParentsClientRect = this.m_parentWindow.RectangleToScreen( new Rectangle(0, 0, this.m_parentWindow.ClientRectangle.Width, this.m_parentWindow.ClientRectangle.Height) );

			resizeAreaTracker.BeginTrackingWithOffset(
				this,
				workingArea_ParentsClientRect,
				devRect, 
				iMouseStart, 
				scrollCounters);
		}

		internal event SizeObjectsHandler SizeObjects;
		
		/// <summary>
		/// The offset is the design-unit distance from the press. Example at 96 DPI: a press at
		/// (100,50) and a move to (148,50) give an offset of (0.5, 0).
		/// </summary>
		private void SizeTrack( object sender, MoveTracker.MoveEventArgs e )
		{
			if (e.BeforePaint)
			{
				PointF newDesignMousePoint;
				// On every move after the first, a Drag event with the previous offset is raised
				// first. This lets the handler undo or erase what it drew last time before Cancel
				// and Drag are raised at the new offset.
				if (this.m_bMoving)
				{
					newDesignMousePoint = new PointF(this.ToDesignX(this.m_iMouseCurrent.X - this.iMouseStart.X), this.ToDesignY(this.m_iMouseCurrent.Y - this.iMouseStart.Y));
					if (this.SizeObjects != null)
						this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.Drag, newDesignMousePoint));
				}

				this.m_iMouseCurrent = e.MovePoint;
				newDesignMousePoint = new PointF(this.ToDesignX(this.m_iMouseCurrent.X - this.iMouseStart.X), this.ToDesignY(this.m_iMouseCurrent.Y - this.iMouseStart.Y));
				if (this.SizeObjects != null)
					this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.Cancel, newDesignMousePoint));
				if (this.SizeObjects != null)
					this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.Drag, newDesignMousePoint));
				// Cancel is raised on every tracked move; handlers read a veto only from Begin.
				this.m_bMoving = true;
			}
		}

		/// <summary>
		/// Does nothing if the pointer never moved after the press, so a plain click on a handle
		/// sends neither Drag nor End.
		/// </summary>
		private void SizeComplete( object sender, MoveTracker.MoveEventArgs e )
		{
			if (this.m_bMoving)
			{
				this.m_bMoving = false;
				// SizeComplete sends a last Drag with the final offset and then End, so the
				// handler erases the last preview before it commits the change.
				PointF newDesignMousePoint = new PointF(this.ToDesignX(this.m_iMouseCurrent.X - this.iMouseStart.X), this.ToDesignY(this.m_iMouseCurrent.Y - this.iMouseStart.Y));
				if (this.SizeObjects != null)
					this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.Drag, newDesignMousePoint));
				if (this.SizeObjects != null)
					this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.End, newDesignMousePoint));
			}
		}

		/// <summary>
		/// The offset is computed from the last tracked point, not from the scroll, so the two Drag
		/// events match the preview already on screen.
		/// </summary>
		private void SizeQueryScroll(object sender, MoveTracker.MoveQueryEventArgs e)
		{
			PointF newDesignMousePoint = new PointF(this.ToDesignX(this.m_iMouseCurrent.X - this.iMouseStart.X), this.ToDesignY(this.m_iMouseCurrent.Y - this.iMouseStart.Y));
			// This brackets the parent's scroll with Drag events, in the same erase-and-restore
			// pattern used for the outlines.
			if (this.m_bMoving && this.SizeObjects != null)
				this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.Drag, newDesignMousePoint));
			((ReportDesignSurface)this.m_parentWindow.Parent).OnCanvasMoveQueryScroll(sender, e);
			if (this.m_bMoving && this.SizeObjects != null)
				this.SizeObjects(this, new SizeObjectsEventArgs(this.m_grabHandle, SizeAction.Drag, newDesignMousePoint));
		}

		/// <summary>
		/// Applies a resize offset to every selected object. Each object is invalidated before and
		/// after the change so that both its old and new areas repaint. Snapping is done in
		/// absolute coordinates, and the primary offset is then removed, so the stored bounds stay
		/// relative to it.
		/// </summary>
		internal void ApplyMoveOrSize(SizeObjectsEventArgs e)
		{
			for (int i = 0; i < this.selectionState.Count; i++)
			{
				IDesignObject gElt = this.selectionState[i];
				
				if (gElt.IsSelected)
				{
					LineDesignObject gLineIter = this.selectionState[i] as LineDesignObject;
					if (gLineIter != null)
					{
						InvalidateObject(gElt);
						PointF p1 = new PointF(gLineIter.X1, gLineIter.Y1);
						PointF p2 = new PointF(gLineIter.X2, gLineIter.Y2);
						PointF origin = this.selectionState.GetPrimaryOffset();
						// As in the preview, TopLeft moves p1 and any other handle moves p2.
						if (e.iGrabHandle.tag == GrabHandlePosition.TopLeft)
						{
							p1.X += e.offset.X + origin.X;
							p1.Y += e.offset.Y + origin.Y;
							this.SnapToGrid(ref p1);
							p1.X -= origin.X;
							p1.Y -= origin.Y;
						}
						else
						{
							p2.X += e.offset.X + origin.X;
							p2.Y += e.offset.Y + origin.Y;
							this.SnapToGrid(ref p2);
							p2.X -= origin.X;
							p2.Y -= origin.Y;
						}

						gLineIter.X1 = p1.X;
						gLineIter.Y1 = p1.Y;
						gLineIter.X2 = p2.X;
						gLineIter.Y2 = p2.Y;
						// A line's bounds are the normalized box around its endpoints. Example: p1
						// (1,2) and p2 (3,1) give (1, 1, 2, 1).
						RectangleF rect = new RectangleF( 
							Math.Min(p1.X, p2.X),
							Math.Min(p1.Y, p2.Y),
							Math.Abs(p1.X-p2.X),
							Math.Abs(p1.Y-p2.Y));
						gElt.SetBounds(rect);
						InvalidateObject(gElt);
					}
					else
					{
						InvalidateObject(gElt);
						RectangleF rect = gElt.GetBounds(e.iGrabHandle, e.offset);

						if (rect.X < 0)
						{
							rect.Width += rect.X;
							rect.X = 0;
						}
						if (rect.Y < 0)
						{
							rect.Height += rect.Y;
							rect.Y = 0;
						}
						PointF origin = this.selectionState.GetPrimaryOffset();
						rect.Offset(origin);
						ScreenGridSnap_HardcodeWorkaround(e.iGrabHandle, ref rect);
						rect.Offset(new PointF(-origin.X, -origin.Y));

						gElt.SetBounds(rect);
						InvalidateObject(gElt);
					}
				}
			}
		}
		#endregion

		#region Size parsing
		/// <summary>
		/// Parses "x,y", where a unit suffix on y (cm, pt, in, inches or ") converts both values to
		/// inches. Example: "2.54, 5.08cm" gives (1, 2), and "72,144pt" gives (1, 2). With no
		/// suffix, both values are taken as centimetres when bUseMetric is set. It returns false
		/// with no comma or when parsing fails; x may already hold its parsed value then.
		/// </summary>
		internal static bool TryParseSize( string str, out float x, out float y, bool bUseMetric )
		{
			x = 0;
			y = 0;
			int iComma;
			iComma = str.IndexOf(',');
			if (iComma == -1)
				return(false);
			string xStr = str.Substring(0, iComma);
			string yStr = str.Substring(iComma + 1);

			try
			{
				x = float.Parse(xStr);
				yStr = yStr.Trim();
				if (yStr.EndsWith("cm"))
				{
					yStr = yStr.Substring(0, yStr.Length - 2);
					y = float.Parse(yStr);
					y = y / 2.54F;
					x = x / 2.54F;
				}
				else if (yStr.EndsWith("pt"))
				{
					yStr = yStr.Substring(0, yStr.Length - 2);
					y = float.Parse(yStr);
					y = y / 72;
					x = x / 72;
				}
				else if (yStr.EndsWith("in"))
				{
					yStr = yStr.Substring(0, yStr.Length - 2);
					y = float.Parse(yStr);
				}
				else if (yStr.EndsWith("inches"))
				{
					yStr = yStr.Substring(0, yStr.Length - 6);
					y = float.Parse(yStr);
				}
				else if (yStr.EndsWith("\""))
				{
					yStr = yStr.Substring(0, yStr.Length - 1);
					y = float.Parse(yStr);
				}
				else 
				{
					y = float.Parse(yStr);
					if (bUseMetric)
					{
						y = y / 2.54F;
						x = x / 2.54F;
					}
				}
			}
			catch ( Exception )
			{
				return false;
			}

			return true;
		}
		#endregion

		#region Helper classes
		internal class EmptyMarker
		{
		}

		/// <summary>
		/// bClick is true when raised from a mouse press and false from a mouse move; pStart is the
		/// pointer in screen coordinates.
		/// </summary>
		internal class GrabClickEventArgs : EventArgs
		{
			public MouseEventArgs mouseArgs;
			public bool bClick;
			public Point pStart;

			public GrabClickEventArgs ( bool click, Point p, MouseEventArgs e )
			{
				bClick = click;
				pStart = p;
				mouseArgs = e;
			}
		}

		/// <summary>
		/// A StartMoveObjects handler sets bCanceled to take the drag over; pLocation is the press
		/// in screen coordinates.
		/// </summary>
		internal class PointerEventArgs : EventArgs
		{
			public Point pLocation;
			public bool bCanceled;

			public PointerEventArgs ( Point p )
			{
				pLocation = p;
				bCanceled = false;
			}
		}

		/// <summary>
		/// Drives one drag across several surfaces. The tracker is attached to the first surface
		/// whose selection is not empty, and it is bounded by the largest design width and height
		/// among such surfaces. Outlines on every surface in the list are drawn, erased and finally
		/// moved by the same offset.
		/// </summary>
		private class GroupMover
		{
			private Point origin;
			private PointF m_prevMovingLocation;
			private ArrayList surfaceList;
			private bool m_bMoving = false;

			public void Start(ArrayList surfaceList, Point mouseP)
			{
				this.surfaceList = surfaceList;
				m_bMoving = false;
				origin = mouseP;
				m_prevMovingLocation = new PointF(0, 0);

				float dbXMax = 0, dbYMax = 0;
				DesignSurface firstSurf = null;
				
				for (int i = 0; i < surfaceList.Count; i++ )
				{
					DesignSurface surf = (DesignSurface)surfaceList[i];
					if (!surf.IsEmpty())
					{
						if (firstSurf == null)
						{
							firstSurf = surf;
						}
						if (surf.designWidth > dbXMax)
							dbXMax = surf.designWidth;
						if (surf.designHeight > dbYMax)
							dbYMax = surf.designHeight;
					}
				}

				// If every surface's selection is empty, no tracking starts.
				if (firstSurf == null) return;
				Rectangle r1 = new Rectangle(0, 0, firstSurf.ToDeviceX(dbXMax), firstSurf.ToDeviceY(dbYMax));

				MoveTracker h = new MoveTracker();
				h.Mode = MoveTracker.MoveMode.TrackRectangle;
				h.TrackMove += new MoveTracker.MoveEventHandler(this.DoMoveTranslation);
				h.MoveQueryScroll += new MoveTracker.MoveQueryHandler(this.PrepareToMove);
				h.MoveCompleted += new MoveTracker.MoveEventHandler(this.MoveComplete);

				Point scrollCounters = new Point(Math.Abs(((DesignCanvas)firstSurf.Parent).AutoScrollPosition.X), Math.Abs(((DesignCanvas)firstSurf.Parent).AutoScrollPosition.Y));
				Rectangle cr = firstSurf.m_parentWindow.ClientRectangle;
				cr = firstSurf.m_parentWindow.RectangleToScreen(cr);
				h.BeginTrackingWithOffset(firstSurf, cr, r1, mouseP, scrollCounters);
			}

			/// <summary>
			/// Erases every surface's outline before the parent scrolls and redraws them after, so
			/// that no stale XOR copy is left behind.
			/// </summary>
			private void PrepareToMove(object sender, MoveTracker.MoveQueryEventArgs e)
			{
				if (m_bMoving)
				{
					for (int i = 0; i < surfaceList.Count; i++)
						((DesignSurface)surfaceList[i]).DrawSelectionOutline(m_prevMovingLocation);
				}
				((ReportDesignSurface)((DesignSurface)surfaceList[0]).m_parentWindow.Parent).OnCanvasMoveQueryScroll(sender, e);
				if (m_bMoving)
				{
					for (int i = 0; i < surfaceList.Count; i++)
						((DesignSurface)surfaceList[i]).DrawSelectionOutline(m_prevMovingLocation);
				}
			}

			/// <summary>
			/// Only the horizontal pointer distance is used; Y keeps its start value of zero. The
			/// outlines are redrawn only when the snapped offset changes, which saves XOR work on
			/// small moves within one grid step.
			/// </summary>
			private void DoMoveTranslation( object sender, MoveTracker.MoveEventArgs ms )
			{
				if (ms.BeforePaint)
				{
					PointF p = m_prevMovingLocation;
					Point delta = new Point(ms.MovePoint.X - origin.X, ms.MovePoint.Y - origin.Y);
					DesignSurface firstSurf = (DesignSurface)surfaceList[0];
					p.X = firstSurf.ToDesignX(delta.X);
					firstSurf.SnapToGrid(ref p);
					if (p != m_prevMovingLocation)
					{
						if (m_bMoving)
						{
							for (int i = 0; i < surfaceList.Count; i++)
								((DesignSurface)surfaceList[i]).DrawSelectionOutline(m_prevMovingLocation);
						}
						m_prevMovingLocation = p;
						for (int i = 0; i < surfaceList.Count; i++)
							((DesignSurface)surfaceList[i]).DrawSelectionOutline(m_prevMovingLocation);
						m_bMoving = true;
					}
				}
			}

			/// <summary>
			/// Each surface's outline is erased and then its selection is moved by the final
			/// offset; nothing moves if no outline was ever drawn.
			/// </summary>
			private void MoveComplete( object sender, MoveTracker.MoveEventArgs ms )
			{
				if (m_bMoving)
				{
					for (int i = 0; i < surfaceList.Count; i++)
					{
						DesignSurface curSurface = (DesignSurface)surfaceList[i];
						curSurface.DrawSelectionOutline(m_prevMovingLocation);
						curSurface.MoveSelectedObjects(m_prevMovingLocation.X, m_prevMovingLocation.Y);
					}
				}
			}
		}

		/// <summary>
		/// bCanceled is read back only after a Begin event. offset is the design-unit pointer
		/// distance from the press, and iGrabHandle is null for Begin.
		/// </summary>
		internal class SizeObjectsEventArgs : EventArgs
		{
			public SizeAction iMovingType;
			public GrabHandle iGrabHandle;
			public PointF offset;
			public bool bCanceled;

			public SizeObjectsEventArgs(GrabHandle grabHandle, SizeAction iMovingType, PointF offset)
			{
				this.iMovingType = iMovingType;
				this.iGrabHandle = grabHandle;
				this.offset = offset;
				this.bCanceled = false;
			}
		}

		/// <summary>
		/// Order per resize: Begin (which can veto), then on each move a Drag at the old offset
		/// (after the first move) followed by Cancel and Drag at the new one, and finally Drag and
		/// End at the last offset.
		/// </summary>
		internal enum SizeAction
		{
			Begin = 0,
			Drag = 1,
			Cancel = 2,
			End = 3,
		}
		#endregion

		#region Delegate declarations
		public delegate void BottomResizeHandler(object sender, GrabClickEventArgs e);
		public delegate void SelectionMovingHandler(object sender, RectangleF rect);
		internal delegate void SizeObjectsHandler(object sender, SizeObjectsEventArgs e);
		internal delegate void DesignDoubleClickHandler(object sender, object Target);
		internal delegate void StartMoveObjectsHandler(object sender, PointerEventArgs e);
		/// <summary>
		/// Receives the selection manager just before and just after a completed move.
		/// </summary>
		internal delegate void MoveObjectsHandler(SelectionManager objectList);
		#endregion
	}
	#endregion
}
