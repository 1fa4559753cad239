/*
 * Holds one ruler selection step: the previous and new rectangles plus a band index; receivers
 * read an empty NewRect as the end of the selection.
 */
using System;
using System.Drawing;
namespace DataDynamics.ActiveReports
{
	internal class RulerSelectionEventArgs: EventArgs
	{
		private Rectangle m_rcCurrent;
		private Rectangle m_rcNew;
		private int m_iBand;
		public Rectangle CurrentRect
		{
			get { return m_rcCurrent; }
		}
		public Rectangle NewRect
		{
			get { return m_rcNew; }
		}
		public int Band
		{
			get { return m_iBand; }
		}
		public RulerSelectionEventArgs(Rectangle rcCurrent, Rectangle rcNew, int band)
		{
			m_rcCurrent = rcCurrent;
			m_rcNew = rcNew;
			m_iBand = band;
		}
	}
}
