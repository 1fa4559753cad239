/*
 * Base for styles that apply one color to custom properties; CreateBackdrop gives a
 * transparent-style backdrop for Color.Transparent instead of a solid fill.
 */
using System.Drawing;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace DataDynamics.ActiveReports.Chart
{
	internal abstract class ColorStyleBase
	{
		public abstract void ApplyColor(CustomProperties properties, Color color);

		protected Backdrop CreateBackdrop(Color color)
		{
			if (color == Color.Transparent)
			{
				Backdrop backdrop = new Backdrop();
				backdrop.Style = BackdropStyle.Transparent;
				return backdrop;
			}

			return new Backdrop(color);
		}
	}
}
