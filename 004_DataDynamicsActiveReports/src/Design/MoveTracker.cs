/*
 * Runs a mouse drag on a design surface by adding a one-pixel overlay control to the target,
 * giving it mouse capture and drawing reversible guide lines as the pointer moves. BeginTracking
 * copies Scroll into the overlay and starts it. The overlay then calls back through TrackMove on
 * each position change, through MoveQueryScroll while the pointer is held past the scroll bounds,
 * and through MoveCompleted on the next button press or release. Positions are clamped first to
 * the screen-space scroll bounds and then, in the line modes, to the client-space MoveBounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DataDynamics.ActiveReports.Design
{
		internal class MoveTracker
		{
			/// <summary>
			/// Bit flags, so a TrackRectangle query can combine a horizontal and a vertical direction,
			/// e.g. Left|Up is 0x05.
			/// </summary>
			public enum MoveDirection
			{
				Left=0x01,
				Right=0x02,
				Up=0x04,
				Down=0x08
			}
			/// <summary>
			/// Horizontal and Vertical draw guide lines and lock the drag to one axis; TrackPoint and TrackRectangle
			/// draw no lines, and only TrackRectangle asks for scrolling while free.
			/// </summary>
			public enum MoveMode
			{
				None,
				Horizontal,
				Vertical,
				TrackPoint,
				TrackRectangle
			}
			/// <summary>
			/// Passed to MoveQueryScroll. Handled starts false, and the handler may set Position,
			/// which TrackRectangle mode reads back after a handled second call.
			/// </summary>
			public class MoveQueryEventArgs:EventArgs
			{
				public MoveQueryEventArgs(MoveDirection direction,int distance,Point position)
				{
					m_direction=direction;
					m_distance=distance;
					m_position=position;
				}

				public MoveDirection Direction
				{
					get 
					{
						return m_direction;
					}
				}

				public int Distance
				{
					get
					{
						return m_distance;
					}
				}

				public Point Position
				{
					get
					{
						return m_position;
					}
					set
					{
						m_position=value;
					}
				}
				public bool Handled
				{
					get
					{
						return m_handled;
					}
					set
					{
						m_handled=value;
					}
				}
				MoveDirection m_direction;
				int m_distance;
				Point m_position;
				bool m_handled=false;
			}
			/// <summary>
			/// Each constructor fills only one of Position or MovePoint; the other stays at its
			/// default of zero or (0,0). The int form serves the line modes and MoveCompleted, and
			/// the Point form serves TrackPoint and TrackRectangle.
			/// </summary>
			public class MoveEventArgs:EventArgs
			{
				int m_position;
				bool m_iBeforePaint;
				Point m_movePoint;

				public MoveEventArgs(int position,bool beforePaint)
				{
					m_position=position;
					m_iBeforePaint=beforePaint;
				}

				public MoveEventArgs(Point movePoint,bool beforePaint)
				{
					m_movePoint=movePoint;
					m_iBeforePaint=beforePaint;
				}

				public int Position
				{
					get
					{
						return m_position;
					}
				}	

				public bool BeforePaint
				{
					get
					{
						return m_iBeforePaint;
					}
				}

				public Point MovePoint
				{
					get
					{
						return m_movePoint;
					}
				}

			}
			/// <summary>
			/// Receives the overlay's last point when a drag ends, so MoveCompleted handlers can
			/// read the full point here.
			/// </summary>
			public Point CurrentPosition=new Point(0,0);
			/// <summary>
			/// Copied into the overlay only by BeginTracking and BeginTrackingWithOffset, so
			/// changing Scroll mid-drag has no effect on that drag.
			/// </summary>
			public int ScrollValue;
			private MoveOverlay m_overlay;

			/// <summary>
			/// The overlay takes the mouse during a drag and reports back to this tracker.
			/// </summary>
			public MoveTracker()
			{
				m_overlay=new MoveOverlay(this);
			}
			/// <summary>
			/// Raised once from EndMove, after Position has been updated.
			/// </summary>
			public event MoveEventHandler MoveCompleted=null;
			public Point Position
			{
				get
				{
					return CurrentPosition;
				}
				set
				{
					CurrentPosition=value;
				}
			}
			public int Scroll
			{
				get
				{
					return ScrollValue;
				}
				set
				{
					ScrollValue=value;
				}
			}

			/// <summary>
			/// Raised while the pointer is held past the scroll bounds. Setting Handled makes the
			/// overlay call the handler a second time with the same arguments.
			/// </summary>
			public event MoveQueryHandler MoveQueryScroll=null;
			public event MoveEventHandler TrackMove=null;

			public void BeginTracking(Control targetControl,Rectangle scrollBounds,Rectangle bounds,Point curPoint)
			{
				// Must come before Start, which subtracts ScrollOffset from the starting Y
				// straight away.
				m_overlay.ScrollOffset=Scroll;
				m_overlay.Start(targetControl,scrollBounds,bounds,curPoint);
			}

			public void BeginTrackingWithOffset(Control targetControl,Rectangle scrollBounds,Rectangle bounds,Point curPoint,Point initialScrollOffset)
			{
				m_overlay.ScrollOffset=Scroll;
				m_overlay.StartWithOffset(targetControl,scrollBounds,bounds,curPoint,initialScrollOffset);
			}

			/// <summary>
			/// Client-space limits for the line modes; each start replaces it with its bounds
			/// argument. A Width or Height of -1 leaves the right or bottom side open.
			/// </summary>
			public Rectangle OverlayBounds
			{
				get
				{
					return m_overlay.MoveBounds;
				}
				set
				{
					m_overlay.MoveBounds=value;
				}
			}

			/// <summary>
			/// Start reads this to decide which lines to draw, so set it before BeginTracking.
			/// </summary>
			public MoveMode Mode
			{
				get
				{
					return m_overlay.Mode;
				}
				set
				{
					m_overlay.Mode=value;
				}
			}

			/// <summary>
			/// Number of adjacent one-pixel lines drawn per guide; for example, 3 at x=100 draws
			/// x=100, 101 and 102.
			/// </summary>
			public int LineCount
			{
				get
				{
					return m_overlay.LineCount;
				}
				set
				{
					m_overlay.LineCount=value;
				}
			}

			public delegate void MoveEventHandler(object sender,  MoveEventArgs e); 

			public delegate void MoveQueryHandler(object sender, MoveQueryEventArgs e);

			/// <summary>
			/// Invisible helper that holds mouse capture for the drag. It is added to the target's
			/// Controls on start and removed in EndMove.
			/// </summary>
			protected class MoveOverlay:Control
			{
				private Control m_ctlTarget;
				private Control m_ctlBoundControl;
				/// <summary>
				/// Gates the mouse handlers, so events arriving before a start or after EndMove are
				/// ignored.
				/// </summary>
				private bool m_bStarted=false;

				private Point m_ptOrigin=new Point(0,0);
				private Point m_ptLast=new Point(0,0);
				
				internal Rectangle MoveBounds=new Rectangle(0,0,0,0);
				private Rectangle m_rcClipBounds;
				private Rectangle m_rcScrollBounds;

				internal MoveMode Mode=MoveMode.Vertical;

				private Color m_clrDrawn=Color.Black;
				internal int LineCount=1;
				private Point m_ptInitialScrollOffset=new Point(0,0);

				private MoveTracker m_MouseMoveController;

				public MoveOverlay(MoveTracker controller)
				{
					m_MouseMoveController=controller;
				}
				/// <summary>
				/// Despite the name, this is the vertical scroll offset taken off Y positions in
				/// Vertical mode and at start.
				/// </summary>
				private int m_iMouseScrollDelta=1;

				public int ScrollOffset
				{
					get
					{
						return m_iMouseScrollDelta;
					}
					set
					{
						m_iMouseScrollDelta=value;
					}
				}

				public void Start(Control targetControl,Rectangle scrollBounds,Rectangle bounds,Point curPoint)
				{
					StartWithOffset(targetControl,scrollBounds,bounds,curPoint,new Point(0,0));
				}

				/// <summary>
				/// A second start without an EndMove first detaches the overlay from the previous
				/// target, ignoring any failure there.
				/// </summary>
				public void StartWithOffset(Control targetControl,Rectangle scrollBounds,Rectangle bounds,Point curPoint,Point initialScrollOffset)
				{
					m_ptInitialScrollOffset=initialScrollOffset;
					m_rcScrollBounds=scrollBounds;
					if(m_ctlTarget!=null)
					{
						//remove ourselves from previous Capture
						try
						{
							m_ctlTarget.Controls.Remove(this);
						}
						catch (Exception){}
					}
					//get a new hooked control
					m_ctlTarget=targetControl;
					//add ourselves to Capture the mouse
					m_ctlTarget.Controls.Add(this);
					m_ctlBoundControl=targetControl;

					MoveBounds=bounds;

					this.Location=new Point(0,0);
					// One pixel, not none: Mono puts a zero-sized window's screen origin 5 pixels
					// off its host's, and every tracked point came out that much off.
					this.Size=new Size(1,1);
					// With capture set, mouse input goes to the overlay wherever the pointer is,
					// until EndMove releases it.
					this.Capture=true;

					Point toScreenP=new Point(0,0);
					toScreenP=targetControl.PointToScreen(toScreenP);

					// Put in the same vertical space as Vertical positions in OnMouseMove, so the
					// first erase hits the lines drawn here.
					curPoint.Y-=ScrollOffset;

					m_ptOrigin=curPoint;
					m_ptLast=curPoint;

					if (Mode==MoveMode.Horizontal)
					{

						// Lines are XOR-drawn in screen coordinates: the client position plus the
						// control's screen origin, stopping before the scroll bounds' right edge,
						// which is also in screen space. For example, x=100 with origin 300 and
						// LineCount 2 draws x=400 and 401.
						for (int i=curPoint.X+toScreenP.X,k=0;k<LineCount & i+k-toScreenP.X < m_rcScrollBounds.Right-toScreenP.X;k++)
						{
							ControlPaint.DrawReversibleLine(
								new Point(i+k,bounds.Top+toScreenP.Y),
								new Point(i+k,bounds.Bottom+toScreenP.Y),
								m_clrDrawn);
						}
					}
					else if (Mode==MoveMode.Vertical)
					{
						for (int i=curPoint.Y+toScreenP.Y,k=0;k<LineCount & i+k-toScreenP.Y < m_rcScrollBounds.Bottom-toScreenP.Y;k++)
						{
							ControlPaint.DrawReversibleLine(
								new Point(bounds.Left+toScreenP.X,i+k),
								new Point(bounds.Right+toScreenP.X,i+k),
								m_clrDrawn);
						}
					}

					m_bStarted=true;
				}

				/// <summary>
				/// Any press or release ends the drag.
				/// </summary>
				protected override void OnMouseDown(MouseEventArgs e)
				{
					if (!m_bStarted)
						return;

					EndMove();
				}

				protected override void OnMouseUp(MouseEventArgs e)
				{
					if (!m_bStarted)
						return;

					EndMove();
				}

				/// <summary>
				/// Maps how far the pointer is past the scroll bounds to a scroll step: over 64
				/// gives 32, over 48 gives 16, over 32 gives 12, over 24 gives 8, over 16 gives 4,
				/// over 8 gives 2, and anything else gives 1. For example, 40 px gives 12.
				/// </summary>
				private int GetMoveSpd(int mouseDelta)
				{
					int del=mouseDelta;

					if (del > 64) del=32;
					else if (del > 64)  del=20;
					else if (del > 48)  del=16;
					else if (del > 32)  del=12;
					else if (del > 24)  del=8;
					else if (del > 16)  del=4;
					else if (del > 8)  del=2;
					else del= 1;

					return del;
				}

				protected override void OnMouseMove(MouseEventArgs eArgs)
				{
					
					if (!m_bStarted)
						return;
					else
					{
						Point scrollDelta=new Point(0,0);

						Point pInScreen;
						if (Mode == MoveMode.Vertical)
							pInScreen=PointToScreen(new Point(eArgs.X,eArgs.Y-ScrollOffset));
						else
							pInScreen=PointToScreen(new Point(eArgs.X,eArgs.Y));

						// Converting through the screen puts the point in the bound control's
						// client coordinates.
						pInScreen=m_ctlBoundControl.PointToClient(pInScreen);

						// Despite its name, scrollDelta becomes the bound control's client origin
						// in screen coordinates. It converts the screen-space scroll bounds and
						// lines to client space and back.
						scrollDelta=m_ctlBoundControl.PointToScreen(scrollDelta);

						// Screen position of the lines currently drawn, needed to erase them
						// before the new ones go on.
						int iSavedX=m_ptLast.X+scrollDelta.X;
						int iSavedY=m_ptLast.Y+scrollDelta.Y;

						Point newP=pInScreen;

						bool bUnderRestrict=false;

						// Clamps to the scroll bounds, which are in screen space. bUnderRestrict
						// is set only for the axis the mode tracks: in Vertical mode, hitting the
						// left edge clamps X but asks for no scroll. An empty rectangle skips this
						// clamp, and TrackPoint is never clamped.
						if (Mode!=MoveMode.TrackPoint
							&& m_rcScrollBounds!=Rectangle.Empty)
						{
							if (newP.X < m_rcScrollBounds.X-scrollDelta.X)
							{
								newP.X=m_rcScrollBounds.X-scrollDelta.X;
								if (Mode!=MoveMode.Vertical)
									bUnderRestrict=true;
							}
							if (newP.X > m_rcScrollBounds.Right-scrollDelta.X)
							{
								newP.X=m_rcScrollBounds.Right-scrollDelta.X;
								if (Mode!=MoveMode.Vertical)
									bUnderRestrict=true;
							}

							if (newP.Y < m_rcScrollBounds.Y-scrollDelta.Y)
							{
								if (Mode!=MoveMode.Horizontal)
									bUnderRestrict=true;
								newP.Y=m_rcScrollBounds.Y-scrollDelta.Y;
							}

							if (newP.Y > m_rcScrollBounds.Bottom-scrollDelta.Y)
							{
								if (Mode!=MoveMode.Horizontal)
									bUnderRestrict=true;
								newP.Y=m_rcScrollBounds.Bottom-scrollDelta.Y;
							}
						}
						// The line modes must also stay inside MoveBounds, while TrackRectangle is
						// held only by the scroll bounds.
						if (Mode!=MoveMode.TrackPoint
							&& Mode != MoveMode.TrackRectangle)
						{
							if (newP.X < MoveBounds.X)
							{
								newP.X=MoveBounds.X;
							}
							if (MoveBounds.Width!=-1 && newP.X > MoveBounds.Right)
							{
								newP.X=MoveBounds.Right;
							}
							
							if (newP.Y < MoveBounds.Y)
							{
								newP.Y=MoveBounds.Y;
							}
							
							if (MoveBounds.Height!=-1 && newP.Y > MoveBounds.Bottom)
							{
								newP.Y=MoveBounds.Bottom;
							}
						}

						// Each step erases the old lines by XOR-drawing them again, then draws the
						// new ones. TrackMove fires between the two with BeforePaint true, while
						// no line is on screen, and again afterwards with false. The X passed is
						// relative to MoveBounds.Left: with Left 20 and the pointer at 95,
						// handlers get 75.
						if (Mode==MoveMode.Horizontal)
						{
							if (newP.X!=m_ptLast.X)
							{
								for (int i=iSavedX,k=0;k<LineCount & i+k-scrollDelta.X < m_rcScrollBounds.Right-scrollDelta.X;k++)
									ControlPaint.DrawReversibleLine(
										new Point(i+k,MoveBounds.Top+scrollDelta.Y),
										new Point(i+k,MoveBounds.Bottom+scrollDelta.Y),
										m_clrDrawn);
									
								m_ptLast.X=newP.X;
								iSavedX=m_ptLast.X+scrollDelta.X;
								if (m_MouseMoveController.TrackMove!=null)
									m_MouseMoveController.TrackMove(m_MouseMoveController,
										new MoveEventArgs(m_ptLast.X-MoveBounds.Left,true));
					
								for (int i=iSavedX,k=0;k<LineCount & i+k-scrollDelta.X < m_rcScrollBounds.Right-scrollDelta.X;k++)
									ControlPaint.DrawReversibleLine(
										new Point(i+k,MoveBounds.Top+scrollDelta.Y),
										new Point(i+k,MoveBounds.Bottom+scrollDelta.Y),
										m_clrDrawn);
						
								if (m_MouseMoveController.TrackMove!=null)
									m_MouseMoveController.TrackMove(m_MouseMoveController,
										new MoveEventArgs(m_ptLast.X-MoveBounds.Left,false));
							}
							else
							{
								// The position did not change but was clamped, so the pointer is
								// held at an edge. Direction is Right when the pointer is at or
								// past the right edge and Left otherwise; for example, 40 px past
								// the right edge asks Right with speed 12. Position carries the
								// current X relative to MoveBounds.Left.
								if (bUnderRestrict)	// any scroll
								{
									if  (m_MouseMoveController.MoveQueryScroll!=null) // scroll need
									{
										MoveQueryEventArgs nowPointArg
											=new MoveQueryEventArgs(
												((pInScreen.X >=
													m_rcScrollBounds.Right-scrollDelta.X)?
													MoveDirection.Right:MoveDirection.Left),
													GetMoveSpd((pInScreen.X >=
															m_rcScrollBounds.Right-scrollDelta.X)?
														pInScreen.X-(m_rcScrollBounds.Right-scrollDelta.X):
														m_rcScrollBounds.Left-scrollDelta.X-pInScreen.X),
													new Point(m_ptLast.X-MoveBounds.Left,0));
										nowPointArg.Handled=false;

										//Callback
										m_MouseMoveController.MoveQueryScroll(m_MouseMoveController,nowPointArg);

										// When Handled, the lines come off before the second
										// request and go back on afterwards at the same screen
										// spot, so nothing the handler repaints gets XORed over.
										// TrackMove here passes the overlay as sender, not the
										// tracker.
										if (nowPointArg.Handled)
										{

										for (int i=iSavedX,k=0;k<LineCount & i+k-scrollDelta.X < m_rcScrollBounds.Right-scrollDelta.X;k++)
											ControlPaint.DrawReversibleLine(
												new Point(i+k,MoveBounds.Top+scrollDelta.Y),
												new Point(i+k,MoveBounds.Bottom+scrollDelta.Y),
												m_clrDrawn);

										if (m_MouseMoveController.TrackMove!=null)
											m_MouseMoveController.TrackMove(this,new MoveEventArgs(m_ptLast.X-MoveBounds.Left,true));

										m_MouseMoveController.MoveQueryScroll(m_MouseMoveController,nowPointArg);
								
										for (int i=iSavedX,k=0;k<LineCount & i+k-scrollDelta.X < m_rcScrollBounds.Right-scrollDelta.X;k++)
											ControlPaint.DrawReversibleLine(
												new Point(i+k,MoveBounds.Top+scrollDelta.Y),
												new Point(i+k,MoveBounds.Bottom+scrollDelta.Y),
												m_clrDrawn);
										if (m_MouseMoveController.TrackMove!=null)
											m_MouseMoveController.TrackMove(this,new MoveEventArgs(m_ptLast.X-MoveBounds.Left,false)); 
										}
									}
								}
							}
						}
						else if (Mode==MoveMode.Vertical)
						{
							// Follows the same erase, notify and draw order as Horizontal, but the
							// Y sent is m_ptLast.Y itself, already less ScrollOffset, and not
							// relative to MoveBounds.
							if (newP.Y!=m_ptLast.Y)
							{
								for (int i=iSavedY,k=0;k<LineCount & i+k-scrollDelta.Y < m_rcScrollBounds.Bottom-scrollDelta.Y;k++)
								{
									ControlPaint.DrawReversibleLine(
										new Point(MoveBounds.Left+scrollDelta.X,i+k),
										new Point(MoveBounds.Right+scrollDelta.X,i+k),
										m_clrDrawn);
								}
								m_ptLast.Y=newP.Y;
								iSavedY=m_ptLast.Y+scrollDelta.Y;
								if (m_MouseMoveController.TrackMove!=null)
									m_MouseMoveController.TrackMove(m_MouseMoveController,
										new MoveEventArgs(m_ptLast.Y,true));
				
								for (int i=iSavedY,k=0;k<LineCount & i+k-scrollDelta.Y < m_rcScrollBounds.Bottom-scrollDelta.Y;k++)
								{
									ControlPaint.DrawReversibleLine(
										new Point(MoveBounds.Left+scrollDelta.X,i+k),
										new Point(MoveBounds.Right+scrollDelta.X,i+k),
										m_clrDrawn);
								}

								if (m_MouseMoveController.TrackMove!=null)
									m_MouseMoveController.TrackMove(m_MouseMoveController,
										new MoveEventArgs(m_ptLast.Y,false));
							}
							else
							{
								if (bUnderRestrict)	// any scroll
								{
									if  (m_MouseMoveController.MoveQueryScroll!=null) // scroll need
									{
										bool bDirection=false;
										int iDist=0;

										// At or above the top edge asks Up with the distance above
										// it; any other clamp here is at the bottom and asks Down.
										if (pInScreen.Y <= m_rcScrollBounds.Top-scrollDelta.Y)
										{
											bDirection=true;
											iDist=m_rcScrollBounds.Top-scrollDelta.Y-pInScreen.Y;
										}
										else
										{
											iDist=pInScreen.Y-(m_rcScrollBounds.Bottom-scrollDelta.Y);
										}
										MoveQueryEventArgs nowPointArg=new MoveQueryEventArgs(
																	(bDirection?MoveDirection.Up:MoveDirection.Down),
																	GetMoveSpd(iDist),
																	new Point(0,m_ptLast.Y));
										nowPointArg.Handled=false;

										//Callback
										m_MouseMoveController.MoveQueryScroll(m_MouseMoveController,nowPointArg);

										// In this mode, only a BeforePaint false TrackMove follows
										// the handled second request.
										if (nowPointArg.Handled)
										{
											for (int i=iSavedY,k=0;k<LineCount & i+k-scrollDelta.Y < m_rcScrollBounds.Bottom-scrollDelta.Y;k++)
											{
												ControlPaint.DrawReversibleLine(
													new Point(MoveBounds.Left+scrollDelta.X,i+k),
													new Point(MoveBounds.Right+scrollDelta.X,i+k),
													m_clrDrawn);
											}

											//scroll smooth scroll, with new position
											m_MouseMoveController.MoveQueryScroll(m_MouseMoveController,nowPointArg);

											for (int i=iSavedY,k=0;k<LineCount & i+k-scrollDelta.Y < m_rcScrollBounds.Bottom-scrollDelta.Y;k++)
											{
												ControlPaint.DrawReversibleLine(
													new Point(MoveBounds.Left+scrollDelta.X,i+k),
													new Point(MoveBounds.Right+scrollDelta.X,i+k),
													m_clrDrawn);
											}

											if (m_MouseMoveController.TrackMove!=null)
												m_MouseMoveController.TrackMove(this,new MoveEventArgs(m_ptLast.Y,false));
										}
									}
								}
							}
						}
						else if (Mode==MoveMode.TrackPoint)
						{
							// Reports every change of position, unclamped and only with
							// BeforePaint true.
							if (newP.X != m_ptLast.X
								|| newP.Y != m_ptLast.Y)
							{
								m_ptLast=newP;

								//Callback
								if (m_MouseMoveController.TrackMove!=null)
									m_MouseMoveController.TrackMove(this,
										new MoveEventArgs(new Point(m_ptLast.X,m_ptLast.Y),true));
							}
						}
						else if (Mode == MoveMode.TrackRectangle)
						{
							// Unlike TrackPoint, TrackRectangle can also ask for scrolling, after first
							// reporting any change in position.
							if (newP.X != m_ptLast.X
								|| newP.Y != m_ptLast.Y)
							{
								m_ptLast=newP;

								//Callback
								if (m_MouseMoveController.TrackMove!=null)
									m_MouseMoveController.TrackMove(this,
										new MoveEventArgs(new Point(m_ptLast.X,m_ptLast.Y),true));
							}

							// Directions combine as flags, but delta keeps the last overshoot
							// checked, so a vertical one wins. For example, 10 px left and 30 px
							// below gives Left|Down (0x09) and GetMoveSpd(30), which is 8. delta
							// stays 0 when the raw pointer is inside the bounds, and then no
							// scroll is asked.
							if (bUnderRestrict)
							{
								int delta=0;
								int nDirec=0;
								if (pInScreen.X < m_rcScrollBounds.X-scrollDelta.X)
								{
									nDirec|=(int)MoveDirection.Left;
									delta=(m_rcScrollBounds.X-scrollDelta.X)
										-pInScreen.X;
								}
								if (pInScreen.X > m_rcScrollBounds.Right-scrollDelta.X)
								{
									nDirec|=(int)MoveDirection.Right;
									delta=pInScreen.X-(m_rcScrollBounds.Right-scrollDelta.X);
								}
								if (pInScreen.Y < m_rcScrollBounds.Y-scrollDelta.Y)
								{
									nDirec|=(int)MoveDirection.Up;
									delta=(m_rcScrollBounds.Y-scrollDelta.Y)
										-pInScreen.Y;
								}
								if (pInScreen.Y > m_rcScrollBounds.Bottom-scrollDelta.Y)
								{
									nDirec|=(int)MoveDirection.Down;
									delta=pInScreen.Y-(m_rcScrollBounds.Bottom-scrollDelta.Y);
								}

								if (delta!=0 && m_MouseMoveController.MoveQueryScroll!=null)
								{
									MoveQueryEventArgs argMouseUp=new MoveQueryEventArgs((MoveDirection)nDirec,
										GetMoveSpd(delta),new Point(0,0));

									m_MouseMoveController.MoveQueryScroll(m_MouseMoveController,argMouseUp);
									if (argMouseUp.Handled)
									{
										m_MouseMoveController.MoveQueryScroll(m_MouseMoveController,argMouseUp);
										// Keeps the Position the handler left after the second
										// call.
										m_ptInitialScrollOffset=argMouseUp.Position;
									}
								}
							}
						}
					}
				}

				/// <summary>
				/// m_bStarted is cleared first so later mouse events are ignored. The lines are
				/// then XOR-drawn once more to erase them, and Position is stored before
				/// MoveCompleted fires so handlers can read the final point.
				/// </summary>
				private void EndMove()
				{

					m_bStarted=false;
					Point toScreenP=new Point(0,0);
					toScreenP=m_ctlBoundControl.PointToScreen(toScreenP);

					if (Mode==MoveMode.Horizontal)
					{
						for (int i=m_ptLast.X+toScreenP.X,k=0;k<LineCount & i+k-toScreenP.X < m_rcScrollBounds.Right-toScreenP.X;k++)
						{
							ControlPaint.DrawReversibleLine(
								new Point(i+k,MoveBounds.Top+toScreenP.Y),
								new Point(i+k,MoveBounds.Bottom+toScreenP.Y),
								m_clrDrawn);
						}
					}
					else if (Mode==MoveMode.Vertical)
					{
						for (int i=m_ptLast.Y+toScreenP.Y,k=0;k<LineCount & i+k-toScreenP.Y < m_rcScrollBounds.Bottom-toScreenP.Y;k++)
						{
							ControlPaint.DrawReversibleLine(
								new Point(MoveBounds.Left+toScreenP.X,i+k),
								new Point(MoveBounds.Right+toScreenP.X,i+k),
								m_clrDrawn);
						}
					}
					
					m_MouseMoveController.Position=m_ptLast;
					if (m_MouseMoveController.MoveCompleted != null)
					{
						// Horizontal reports X and every other mode reports Y. Both are in client
						// coordinates and, unlike TrackMove in Horizontal mode, not relative to
						// MoveBounds.
						m_MouseMoveController.MoveCompleted(m_MouseMoveController,new MoveEventArgs((Mode==MoveMode.Horizontal)?m_ptLast.X:m_ptLast.Y,false));
					}

					if (m_ctlTarget != null)
					{
						m_ctlTarget.Controls.Remove(this);
					}

					m_ctlTarget=null;
					m_ctlBoundControl=null;

					this.Capture=false;
				}
			}
		}
}
