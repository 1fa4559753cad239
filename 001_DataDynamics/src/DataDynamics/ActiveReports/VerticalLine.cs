/*
 * Records one vertical line of a layout: its bounds, the cells to its left and right, and the
 * lines above and below it, which callers link through Previous and Next. Both cell lists are
 * allocated lazily on first access and hold untyped objects. Reset empties the line for reuse
 * while keeping existing lists, and Dispose clears and releases the lists and neighbor links.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Text;

namespace DataDynamics.ActiveReports
{
	internal class VerticalLine : IDisposable
	{
		#region fields
		private System.Collections.ArrayList m_cellsAtLeft;
		private System.Collections.ArrayList m_cellsAtRight;
		private System.Drawing.RectangleF m_vertLineBounds;
		private VerticalLine m_topNeighbor;
		private VerticalLine m_bottomNeighbor;
		protected bool disposed = false;
		#endregion
		public VerticalLine()
		{
		}

		/// <summary>
		/// Calls Dispose with false, which skips all cleanup; the lists and links are released only
		/// by an explicit Dispose.
		/// </summary>
		~VerticalLine()
		{
			Dispose(false);
		}

		/// <summary>
		/// After the first call, the disposed flag turns repeat calls into no-ops. The lists are
		/// cleared before being nulled, so their cell references are released.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposing && !disposed )
			{
				if ( m_cellsAtLeft != null )
				{
					m_cellsAtLeft.Clear();
					m_cellsAtLeft = null;
				}
				if ( m_cellsAtRight != null )
				{
					m_cellsAtRight.Clear();
					m_cellsAtRight = null;
				}
				m_topNeighbor = null;
				m_bottomNeighbor = null;
				disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Keeps the list objects, so a reused line does not reallocate them through LeftCells or
		/// RightCells.
		/// </summary>
		public void Reset()
		{
			if ( m_cellsAtLeft != null )
			{
				m_cellsAtLeft.Clear();
			}
			if ( m_cellsAtRight != null )
			{
				m_cellsAtRight.Clear();
			}
			m_vertLineBounds = RectangleF.Empty;
			m_topNeighbor = null;
			m_bottomNeighbor = null;
		}

		public System.Collections.ArrayList LeftCells
		{
			get
			{
				if ( m_cellsAtLeft == null )
				{
					m_cellsAtLeft = new System.Collections.ArrayList();
				}
				return m_cellsAtLeft;
			}
		}

		public System.Collections.ArrayList RightCells
		{
			get
			{
				if ( m_cellsAtRight == null )
				{
					m_cellsAtRight = new System.Collections.ArrayList();
				}
				return m_cellsAtRight;
			}
		}

		public RectangleF Bounds
		{
			get
			{
				return m_vertLineBounds;
			}
			set
			{
				m_vertLineBounds = value;
			}
		}

		public VerticalLine Previous
		{
			get
			{
				return m_topNeighbor;
			}
			set
			{
				m_topNeighbor = value;
			}
		}

		public VerticalLine Next
		{
			get
			{
				return m_bottomNeighbor;
			}
			set
			{
				m_bottomNeighbor = value;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Counts appear only for lists that have been created; a line whose lists were never
			// touched prints just its bounds.
			sb.AppendFormat("\tVertical Line, Bounds {0}\r\n", m_vertLineBounds);
			if ( m_cellsAtLeft != null )
			{
				sb.AppendFormat("\tLeft Cells Count: {0}\r\n", m_cellsAtLeft.Count);
			}

			if ( m_cellsAtRight != null )
			{
				sb.AppendFormat("\tRight Cells Count: {0}\r\n", m_cellsAtRight.Count);
			}
			return sb.ToString();
		}
	}
}
