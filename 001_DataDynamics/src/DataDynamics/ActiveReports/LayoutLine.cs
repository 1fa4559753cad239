/*
 * Records one horizontal line of a layout: its bounds, the cells that sit above and below it, and
 * the neighboring lines that callers link through Previous and Next. The cell lists are created on
 * first access and hold untyped objects. Reset empties the line for reuse and keeps any list
 * already allocated. Dispose clears and drops the lists and the neighbor links.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Text;

namespace DataDynamics.ActiveReports
{
	internal class LayoutLine : IDisposable
	{
		#region fields
		private System.Collections.ArrayList m_cellsUpper;
		private System.Collections.ArrayList m_cellsLower;
		private System.Drawing.RectangleF m_horzLineBounds;
		private LayoutLine m_leftNeighbor;
		private LayoutLine m_rightNeighbor;
		protected bool disposed = false;
		#endregion
		public LayoutLine()
		{
		}

		/// <summary>
		/// Passes false, so the finalizer does no cleanup; only an explicit Dispose clears the
		/// lists and links.
		/// </summary>
		~LayoutLine()
		{
			Dispose(false);
		}

		/// <summary>
		/// The disposed flag makes repeated calls do nothing after the first. Clearing the lists
		/// releases their references to the cells, and nulling the neighbors detaches this line
		/// from the chain.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposing && !disposed )
			{
				if ( m_cellsUpper != null )
				{
					m_cellsUpper.Clear();
					m_cellsUpper = null;
				}
				if ( m_cellsLower != null )
				{
					m_cellsLower.Clear();
					m_cellsLower = null;
				}
				m_leftNeighbor = null;
				m_rightNeighbor = null;
				disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Unlike Dispose, this keeps the list objects, so later UpperCells and LowerCells access
		/// reuses them instead of allocating new ones.
		/// </summary>
		public void Reset()
		{
			if ( m_cellsUpper != null )
			{
				m_cellsUpper.Clear();
			}
			if ( m_cellsLower != null )
			{
				m_cellsLower.Clear();
			}
			m_horzLineBounds = RectangleF.Empty;
			m_leftNeighbor = null;
			m_rightNeighbor = null;
		}

		public System.Collections.ArrayList UpperCells
		{
			get
			{
				if ( m_cellsUpper == null )
				{
					m_cellsUpper = new System.Collections.ArrayList();
				}
				return m_cellsUpper;
			}
		}

		public System.Collections.ArrayList LowerCells
		{
			get
			{
				if ( m_cellsLower == null )
				{
					m_cellsLower = new System.Collections.ArrayList();
				}
				return m_cellsLower;
			}
		}

		public LayoutLine Previous
		{
			get
			{
				return m_leftNeighbor;
			}
			set
			{
				m_leftNeighbor = value;
			}
		}

		public LayoutLine Next
		{
			get
			{
				return m_rightNeighbor;
			}
			set
			{
				m_rightNeighbor = value;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// A list that was never created is left out of the text, so a missing count means the
			// list was never accessed, not that it is empty.
			sb.AppendFormat("\tHorizontal Line, Bounds {0}\r\n", m_horzLineBounds);
			if ( m_cellsUpper != null )
			{
				sb.AppendFormat("\tUpper Cell Count: {0}\r\n", m_cellsUpper.Count);
			}

			if ( m_cellsLower != null )
			{
				sb.AppendFormat("\tLower Cell Count: {0}\r\n", m_cellsLower.Count);
			}
			return sb.ToString();
		}

		public RectangleF Bounds
		{
			get
			{
				return m_horzLineBounds;
			}
			set
			{
				m_horzLineBounds = value;
			}
		}
	}
}
