/*
 * Holds a fixed color list and hands out colors cyclically, so index 7 of five colors yields color
 * 2.
 */
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart
{
	internal sealed class ColorSet
	{
		private Color[] m_colors = null;

		private ColorSet()
		{
		}

		public ColorSet(Color[] colors)
		{
			m_colors=colors;
		}

		public Color GetColor(int index)
		{
			return m_colors[index % m_colors.Length];
		}
	}
}
