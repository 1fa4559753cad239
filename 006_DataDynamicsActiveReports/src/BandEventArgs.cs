/*
 * Two event argument types carry band ruler actions: BandHitEventArgs reports a drag or
 * size-to-fit hit on a band with its screen point and hit offset, and BandSizeEndEventArgs reports
 * the end of a band resize with its vertical difference and double-click flag.
 */
using System;
using System.Drawing;

namespace DataDynamics.ActiveReports {
	internal class BandHitEventArgs : EventArgs {
		private int m_iBandIndex;
		private Point m_ptScreen;
		private int m_iHitOffset;
		private bool m_bSizeToFit;

		public BandHitEventArgs(int bandIndex, Point ptScreen, int hitOffset, bool sizeToFit) {
			m_iBandIndex = bandIndex;
			m_ptScreen = ptScreen;
			m_bSizeToFit = sizeToFit;
			m_iHitOffset = hitOffset;
		}

		public int BandIndex {
			get { return m_iBandIndex; }
		}

		public Point ScreenPoint {
			get { return m_ptScreen; }
		}

		public int HitOffset {
			get { return m_iHitOffset; }
		}

		public bool SizeToFit {
			get { return m_bSizeToFit; }
		}
	}

	internal class BandSizeEndEventArgs : EventArgs {
		private int m_iBandIndex = 0;
		private float m_yDiff = 0;
		private bool m_bDoubleClick = false;

		/// <summary>
		/// Leaves DoubleClick false, so the receiver handles the event as the end of an edge drag.
		/// </summary>
		public BandSizeEndEventArgs(int bandIndex, float yDiff) {
			m_iBandIndex = bandIndex;
			m_yDiff = yDiff;
		}

		public BandSizeEndEventArgs(int bandIndex, float yDiff, bool doubleClick) {
			m_iBandIndex = bandIndex;
			m_yDiff = yDiff;
			m_bDoubleClick = doubleClick;
		}

		public int BandIndex {
			get { return m_iBandIndex; }
		}

		public float YDiff {
			get { return m_yDiff; }
		}

		public bool DoubleClick {
			get { return m_bDoubleClick; }
		}
	}
}
