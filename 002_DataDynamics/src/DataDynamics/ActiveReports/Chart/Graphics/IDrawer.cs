using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics.Shapes;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
    /// <summary>
    /// Provides abstract interface for 2D rendering.
    /// </summary>
	public interface IDrawer
	{
		/// <summary>
		/// Draws the specified shape.
		/// </summary>
		/// <param name="s">Shape to be rendered.</param>
		void Draw(Shape s);
		/// <summary>
		/// Renders each shape in the collection, in its enumeration order.
		/// </summary>
		void Draw(ICollection s);

		/// <summary>
		/// Measures the text shape without drawing it.
		/// </summary>
		MeasureTextInfo MeasureText(Text textShape);
	}
}
