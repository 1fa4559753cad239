using System.Drawing;
using DataDynamics.ActiveReports.Export.Text;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class TextExportTests
	{
		// Texts of one band share a line unless they overlap horizontally by more than 20 percent
		// of the wider one: the overlap, in percent, of the right one against the left one.
		[TestCase(400, 1000, 60)]
		[TestCase(1200, 1000, 0)]
		[TestCase(0, 2000, 50)]
		public void HorizontalOverlapIsAPercentOfTheWiderText(int left, int width, int expected)
		{
			PageObject leftText = new PageObject(0);
			leftText.Bounds = new Rectangle(0, 0, 1000, 200);
			PageObject rightText = new PageObject(0);
			rightText.Bounds = new Rectangle(left, 0, width, 200);
			Assert.AreEqual(expected, rightText.GetOverlapPercent(leftText));
		}
	}
}
