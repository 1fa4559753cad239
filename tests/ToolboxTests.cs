/*
 * Tests the designer toolbox on a shown form. Its Report Controls group lists the expected items,
 * and a simulated click on a tool raises ToolClick and selects that tool. A save and reload keeps
 * the groups and tools following the toolbox's colour.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Design.Toolbox;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class ToolboxTests
	{
		/// <summary>
		/// OnMouseDown and OnMouseUp are protected on Control, so reflection calls them with a
		/// left-button event at the given point.
		/// </summary>
		private static void Mouse(Control control, string method, Point p)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
		}

		[Test]
		public void ToolboxHoldsTheReportControlsAndAClickSelectsOne()
		{
			using (Form form = new Form())
			{
				Toolbox toolbox = new Toolbox();
				toolbox.Dock = DockStyle.Fill;
				form.Controls.Add(toolbox);
				// Showing the form lays out the toolbox, which gives the tools the hit-test bounds
				// used below.
				form.Show();
				Assert.AreEqual(new[] { "Label", "TextBox", "CheckBox", "Picture", "Line", "Shape", "RichTextBox", "Barcode", "SubReport", "PageBreak", "OleObject", "ChartControl" },
					toolbox.GetToolboxItems("Report Controls").Cast<ToolboxItem>().Select(i => i.DisplayName).ToArray());

				Tool clicked = null;
				toolbox.ToolClick += (s, e) => clicked = e.Tool;
				Tool textBox = toolbox.Groups[0].Tools["TextBox"];
				// Four pixels in from the tool's corner lands inside its bounds.
				Point p = Point.Round(textBox.HitTestBounds.Location + new SizeF(4, 4));
				Mouse(toolbox, "OnMouseDown", p);
				Mouse(toolbox, "OnMouseUp", p);
				Assert.AreSame(textBox, clicked);
				Assert.AreEqual("DataDynamics.ActiveReports.TextBox", toolbox.GetSelectedToolboxItem().TypeName);
			}
		}

		[Test]
		public void SavedAndReloadedToolboxKeepsInheritingItsColour()
		{
			using (Form form = new Form())
			{
				Toolbox toolbox = new Toolbox();
				form.Controls.Add(toolbox);
				form.Show();
				var stream = new System.IO.MemoryStream();
				toolbox.Save(stream);
				stream.Position = 0;
				toolbox.Load(stream);
				Assert.AreEqual(toolbox.ForeColor, toolbox.Groups[0].ForeColor);
				Assert.AreEqual(toolbox.ForeColor, toolbox.Groups[0].Tools["TextBox"].ForeColor);
			}
		}
	}
}
