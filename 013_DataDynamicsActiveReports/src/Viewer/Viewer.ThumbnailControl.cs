/*
 * Shows a report document's pages as a scrollable grid of small previews, each row led by the
 * number of its first page. OnLayout measures the largest page and works out the cell size, the
 * row-number column width, the column count and the scroll extent. OnPaint and HitTest walk the
 * pages in the same row-major order to place cells. Clicks, the selected-index setter and the
 * arrow and page keys move the selection or the scroll position, and a click also moves the parent
 * viewer to that page. Document events trigger a fresh layout, and the control disposes the
 * document it holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class ThumbnailControl : ScrollableControl, IDisposable
	{
        public enum ThumbnailMode
        {
            Grid = 5
        }

		private DataDynamics.ActiveReports.Document.Document m_document;
        private ReportViewerObject m_parentControl;

		private bool m_dirty = false;

		private SizeF	m_pageSize = SizeF.Empty;
		private int		m_columns = 0;
		private int		m_columnWidth = 0;
		private int		m_selectedIndex = -1;
        private float m_zoomFactor = 0.1f;
        private bool disposed = false;

	    public ThumbnailControl()
		{
            // Double buffering and painting only in WM_PAINT avoid flicker, and ResizeRedraw
            // repaints on resize because the column count depends on the client width.
            SetStyle(ControlStyles.DoubleBuffer |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint, true);
            
            // Selectable lets the control take focus on click so ProcessCmdKey receives the scroll
            // keys.
            SetStyle(ControlStyles.Selectable, true);

			AutoScroll = true;
		}
		#region Public Properties
		public DataDynamics.ActiveReports.Document.Document CurrentDocument
		{
			// Moves the event handlers from the old document to the new one so only the current
			// document triggers layouts, then relays out and repaints; null clears the view.
			set
			{
				if (m_document != null)
				{
					m_document.InProgressChanged -=new DataDynamics.ActiveReports.Document.CellEventHandler(m_document_InProgressChanged);
					m_document.Pages.Changed -=new DataDynamics.ActiveReports.Document.ChangedEventHandler(OnPagesChanged);
				}

				m_document = value;

				if (m_document != null)
				{
					m_document.InProgressChanged +=new DataDynamics.ActiveReports.Document.CellEventHandler(m_document_InProgressChanged);
					m_document.Pages.Changed +=new DataDynamics.ActiveReports.Document.ChangedEventHandler(OnPagesChanged);
				}
				
				PerformLayout();
			    Invalidate();
			}
		}

		internal ReportViewerObject ReportViewer
		{
			// The parent's splitter is enabled only while this control is hidden.
			set
			{
				m_parentControl = value;
				
				if( m_parentControl != null )
				{
					m_parentControl.AllowSplitter = !Visible;
				}
			}
		}

		public int SelectedPageIndex
		{
			get
			{
				return m_selectedIndex;
			}
			// Setting the index never notifies the parent viewer; only a click does.
			set
			{
				if( m_selectedIndex != value )
				{
					m_selectedIndex = value;
					RectangleF		r = GetThumbnailBounds( m_selectedIndex );
					Graphics gfx = null;
					if (Created)
					{
						gfx = this.CreateGraphics();
					}
					else
						gfx = Graphics.FromHwnd(IntPtr.Zero);

					// DisplayRectangle.Top is the negative scroll offset, so its absolute value is
					// the current scroll position; a cell outside the visible band is scrolled to
					// the top of the view.
					if (r.Top < Math.Abs(DisplayRectangle.Top) ||
						r.Bottom > Math.Abs(DisplayRectangle.Top) + ClientRectangle.Height)
					{
					    AutoScrollPosition = new Point(0, (int)r.Y);
					}
					gfx.Dispose();
                    Invalidate();
				}
			}
		}	
		#endregion

		#region Protected Methods
		#region Helper Functions
		/// <summary>
		/// Replays the paint layout in client coordinates, which include the scroll offset, and
		/// returns the index of the first cell containing the point, or -1.
		/// </summary>
		private int HitTest( Point pt )
		{
			int		count = 0;
			
			if( m_document != null )
				count = m_document.Pages.Count;

			RectangleF		r = (RectangleF)Rectangle.Empty;
			
			for( int i = 0; i < count; i++ )
			{
				// A new row starts every m_columns pages, and its first cell sits to the right of
				// the page-number column.
				if( i % m_columns == 0 )
				{
					if( r == (RectangleF)Rectangle.Empty )
					{
						r.Size = m_pageSize;
						r.X = this.DisplayRectangle.X + m_columnWidth;
						r.Y = this.DisplayRectangle.Y;
					}
					else
					{
						r.Offset(0, r.Height );
						r.X = this.DisplayRectangle.X + m_columnWidth;
					}
				}
				else
				{
					r.Offset( r.Width, 0);
				}

				if( r.Contains( pt ) )
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Gives a page's cell in scrolled content coordinates, without the scroll offset, as
		/// SelectedPageIndex needs for AutoScrollPosition. It returns Empty when there is no
		/// document, no layout yet or the index is out of range.
		/// </summary>
		private RectangleF GetThumbnailBounds( int index )
		{
			int		count = 0;

			if( m_document == null || m_columns == 0 ) return RectangleF.Empty;

			count = m_document.Pages.Count;

			RectangleF		r = (RectangleF)Rectangle.Empty;
			
			for( int i = 0; i < count; i++ )
			{
				if( i % m_columns == 0 )
				{
					if( r == (RectangleF)Rectangle.Empty )
					{
						r.Size = m_pageSize;
					}
					else
					{
						r.Offset(0, r.Height );
					}
					r.X = m_columnWidth;
				}
				else
				{
					r.Offset( r.Width, 0);
				}

				if( index == i ) return r;
			}

			return RectangleF.Empty;
		}
		#endregion

		/// <summary>
		/// Sizes are computed only once the handle exists and pages are present; otherwise the
		/// previous column width and count stay as they were.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			SizeF		maxPageSize = SizeF.Empty;
			m_pageSize = SizeF.Empty;

			int c = 0;
			if (m_document != null)
				c = m_document.Pages.Count;

			if( c > 0 )
			{
				// The first layout with pages selects page 0.
				if( -1 == m_selectedIndex )
					m_selectedIndex = 0;
				
				foreach( DataDynamics.ActiveReports.Document.Page page in m_document.Pages )
				{
					SizeF		size = page.Size;
					
					if( size.Width > maxPageSize.Width )
						maxPageSize.Width = size.Width;
					
					if( size.Height > maxPageSize.Height )
						maxPageSize.Height = size.Height;
				}

				// Every cell is sized to the largest page, so pages of mixed sizes line up in a
				// regular grid.
				maxPageSize.Width *= m_zoomFactor;
				maxPageSize.Height *= m_zoomFactor;

				if (Created)
				{
					Graphics gfx = null;
					try
					{
						try
						{
						    gfx = this.CreateGraphics();
						}
						catch(System.Exception)
						{
							gfx = Graphics.FromHwnd(IntPtr.Zero);
						}
						
						// Page sizes times DPI give pixels, and 10 pixels of padding are added per
						// cell. Example: an 8.5 by 11 page at zoom 0.1 and 96 DPI gives 91.6 by
						// 115.6.
						m_pageSize.Width = maxPageSize.Width*gfx.DpiX + 10;
						m_pageSize.Height = maxPageSize.Height*gfx.DpiY + 10;
						SizeF sz = gfx.MeasureString(string.Format(" {0} ", c-1), this.Font);
						m_columnWidth = (int)Math.Round(sz.Width) + 10;
						// Example: client width 400 and column width 30 give (400-30)/91.6, so 4
						// columns; 10 pages then need 3 rows, and the scroll size becomes 396 by
						// 347.
						m_columns = (int)((ClientRectangle.Width - m_columnWidth)/m_pageSize.Width);
                        if (m_columns <= 0)
							m_columns = 1;
						
						int rc = 0;
						try
						{
							rc = c/m_columns;
							if (c%m_columns > 0)
								rc++;
						}
						catch(DivideByZeroException)
						{
						}

						this.AutoScrollMinSize = new Size((int)Math.Round(m_pageSize.Width*m_columns + m_columnWidth),
							(int)Math.Round(m_pageSize.Height*rc));
					}
					finally
					{
						if (gfx != null)
							gfx.Dispose();
					}
				}
			}

			base.OnLayout (levent);
		}
		/// <summary>
		/// Each cell is drawn as a white page rectangle with a shadow, a tan frame when selected
		/// and the scaled page content.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Graphics g = e.Graphics;

            float dpix = g.DpiX;
            float dpiy = g.DpiY;


			Rectangle r = ClientRectangle;
			Brush backgroundBrush = new SolidBrush(SystemColors.AppWorkspace);
			e.Graphics.FillRectangle(backgroundBrush, r);
			backgroundBrush.Dispose();

			DataDynamics.ActiveReports.Document.PagesCollection pages = null;
			int c = 0;
			if (m_document != null)
			{
				pages = m_document.Pages;
				c = pages.Count;
			}

			if( c > 0 )
			{
				bool			skipProcessed = false;
				RectangleF		thumbnailBounds = (RectangleF)Rectangle.Empty;
				RectangleF		thumbnail = RectangleF.Empty;
				RectangleF		pageScaledBounds = RectangleF.Empty;
				backgroundBrush = new SolidBrush( Color.White );

				StringFormat fmt = (StringFormat.GenericDefault.Clone() as StringFormat);
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;
				
				Brush			shade = new SolidBrush( Color.FromArgb( 0x40, 0, 0, 0 ) );
                // Layout may not have produced sizes yet, for example before the handle existed,
                // so it is requested again before the grid is used.
                if (m_columns < 1 || m_pageSize == System.Drawing.SizeF.Empty)
                {
                    this.PerformLayout();
                }
				int			col = 0;

				for( int i = 0; i < c; i++ )
				{
					// col advances in step with i, including skipped cells, so row breaks match
					// HitTest and GetThumbnailBounds.
					if( col % m_columns == 0 )
					{
						if( thumbnailBounds == (RectangleF)Rectangle.Empty )
						{
							thumbnailBounds.Size = m_pageSize;
							thumbnailBounds.X = DisplayRectangle.X;
							thumbnailBounds.Y = DisplayRectangle.Y;
						}
						else
						{
							thumbnailBounds.Offset( 0, thumbnailBounds.Height );
							thumbnailBounds.X = DisplayRectangle.X;
						}

						RectangleF	number = thumbnailBounds;
						number.Width = m_columnWidth;
						
						// The number column shows the 1-based number of the row's first page.
						e.Graphics.DrawString(string.Format(" {0} ", i+1), this.Font, SystemBrushes.ControlText, number,
							StringFormat.GenericDefault );
						thumbnailBounds.Offset( m_columnWidth, 0);
					}
					else
					{
						thumbnailBounds.Offset( thumbnailBounds.Width, 0);
					}

					// Cells are laid out top to bottom. After the first visible thumbnail, a
					// hidden one that starts below the clip means all later ones are below it
					// too, so the loop stops there.
					if( !g.IsVisible( thumbnailBounds ) )
					{
						col++;
						if( skipProcessed && thumbnailBounds.Top >= e.ClipRectangle.Bottom ) break;

						continue;
					}
					else if( !skipProcessed )
						skipProcessed = true;

					DataDynamics.ActiveReports.Document.Page	page = pages[i];

					thumbnail = thumbnailBounds;
					// The cell is inset by 5 pixels, half the padding, and then gets the page's
					// own scaled size, so a smaller page fills only the top-left part of its cell.
					thumbnail.Inflate( -5, -5 );
					thumbnail.Width = page.Size.Width * m_zoomFactor * dpix;
					thumbnail.Height = page.Size.Height * m_zoomFactor * dpiy;
					
					e.Graphics.FillRectangle(backgroundBrush, thumbnail);
					
					RectangleF bounds = thumbnail;

					// Both branches draw the shadow 3 pixels out from the page; the selected page
					// also gets a 2-pixel tan frame 2 pixels out.
					if( m_selectedIndex == i )
					{
						bounds.Inflate(2, 2);
                        Pen p = new  Pen(Color.Tan, 2);
                        e.Graphics.DrawRectangle(p, Rectangle.Round(bounds));
                        p.Dispose();
						bounds.Inflate(1, 1);
						PageView.DrawPageShadow(g, shade, Rectangle.Round(bounds));					
					}
					else
					{
						bounds.Inflate(3, 3);
						PageView.DrawPageShadow(g, shade, Rectangle.Round(bounds));
					}

					bounds = thumbnail;
					e.Graphics.DrawRectangle(Pens.Black, Rectangle.Round(bounds));

					// page.Draw receives the bounds in inches, found by dividing the pixel bounds
					// by the DPI.
					pageScaledBounds.X = thumbnail.X / dpix;
					pageScaledBounds.Y = thumbnail.Y / dpiy;
					pageScaledBounds.Width = thumbnail.Width / dpix;
					pageScaledBounds.Height = thumbnail.Height / dpiy;
					
					page.Draw(g, pageScaledBounds);

					col++;
				}

				shade.Dispose();
				backgroundBrush.Dispose();
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			Point pt = Point.Empty;
			pt.X = e.X;
			pt.Y = e.Y;
			int index = HitTest( pt );
			// Only a hit on a different page changes the selection and sets the viewer's 1-based
			// Page.
			if( -1 != index && m_parentControl != null && m_selectedIndex != index)
			{
				m_selectedIndex = index;
				this.Invalidate();
                m_parentControl.Control.Page = index + 1;
			}
            Focus();
		}

        /// <summary>
        /// AutoScrollPosition reads back negative offsets but is set with positive ones, so each
        /// case builds the new offset and hands it back as a positive value. Down and PageDown
        /// clamp to the scroll maximum, and Up and PageUp clamp to the top.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Point scrollPoint;
            
            switch (keyData)
            {
                case Keys.PageDown:
                    {
                        scrollPoint = this.AutoScrollPosition;
                        scrollPoint.Y = Math.Min(this.AutoScrollMinSize.Height - ClientRectangle.Height,
                            Math.Abs(scrollPoint.Y - this.ClientRectangle.Height));
                        this.AutoScrollPosition = scrollPoint;
                    }
                    return true;
                // Example: position -300 and client height 200 give -100, so the view scrolls to
                // 100; -100 would give +100, which clamps to 0.
                case Keys.PageUp:
                    {
                        scrollPoint = this.AutoScrollPosition;
                        scrollPoint.Y = scrollPoint.Y + ClientRectangle.Height;
                        if (scrollPoint.Y > 0)
                        {
                            scrollPoint.Y = 0;
                        }
                        else
                        {
                            scrollPoint.Y = Math.Abs(scrollPoint.Y);
                        }
                        this.AutoScrollPosition = scrollPoint;
                    }
                    return true;
                // Up and Down move by one cell height, which equals one row.
                case Keys.Down:
                    {
                        scrollPoint = this.AutoScrollPosition;
                        scrollPoint.Y = Math.Min(this.AutoScrollMinSize.Height - ClientRectangle.Height,
                            Math.Abs(scrollPoint.Y - (int)this.m_pageSize.Height));
                        this.AutoScrollPosition = scrollPoint;
                    }
                    return true;
                case Keys.Up:
                    {
                        scrollPoint = this.AutoScrollPosition;
                        scrollPoint.Y = scrollPoint.Y + (int)this.m_pageSize.Height;
                        if (scrollPoint.Y > 0)
                        {
                            scrollPoint.Y = 0;
                        }
                        else
                        {
                            scrollPoint.Y = Math.Abs(scrollPoint.Y);
                        }
                        this.AutoScrollPosition = scrollPoint;
                    }
                    return true;
                    
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
	    #endregion

        #region Internal Methods
        internal void UpdateSplitterState()
		{
            if (m_parentControl != null)
                m_parentControl.AllowSplitter = !Visible;
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// m_dirty mirrors IsLoaded, and layout runs only while it is false. Invoke is used off the
		/// UI thread because control layout must run on the thread that owns the handle.
		/// </summary>
		private void m_document_InProgressChanged(object sender, DataDynamics.ActiveReports.Document.InProgressEventArgs e)
		{
            m_dirty = e.IsLoaded;
			if( !e.IsLoaded )
				if (InvokeRequired)
					Invoke( new MethodInvoker( PerformLayout ) );
                else
                    PerformLayout();
		}
		
        /// <summary>
        /// Page changes relay out only while m_dirty is false.
        /// </summary>
        private void OnPagesChanged(object sender, System.EventArgs e)
		{
			if (!m_dirty)
				if (InvokeRequired) 
					Invoke( new MethodInvoker( PerformLayout ) );
				else
					PerformLayout();
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			base.Dispose();
		}

        /// <summary>
        /// The flag makes repeat calls do nothing. Handlers are removed before the document is
        /// disposed so it can no longer call into this control.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                if (m_document != null)
                {
                    m_document.InProgressChanged -= new DataDynamics.ActiveReports.Document.CellEventHandler(m_document_InProgressChanged);
                    m_document.Pages.Changed -= new DataDynamics.ActiveReports.Document.ChangedEventHandler(OnPagesChanged);

                    m_document.Dispose();
                    m_document = null;
                }
                this.disposed = true;
            }
        }

		#endregion
	}
}
