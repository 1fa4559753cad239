/*
 * Drives the end-user report designer hosted in a real form: each test gets a fresh form and
 * designer, feeds it mouse, drag-and-drop or dialog input, and checks the report it edits. The
 * helpers build on each other: Field reads private fields, Section fetches a section surface from
 * the inner designer, Mouse calls a protected mouse handler directly, Drag chains press, moves and
 * release, and AddFromToolbox arms a tool and drags it out. Tests that open a modal dialog start a
 * WinForms timer first, so its tick runs inside the dialog's message loop and can press the
 * dialog's buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using NUnit.Framework;
using TextBox = DataDynamics.ActiveReports.TextBox;
using RichTextBox = DataDynamics.ActiveReports.RichTextBox;

namespace Tests
{
	/// <summary>
	/// The end-user report designer (part 004) in a window under Xvfb, driven by the mouse on its
	/// section surfaces and by its actions, as the example's design start does.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class DesignerTests
	{
		/// <summary>
		/// Shared per test; SetUp replaces it and TearDown disposes it, which also disposes the
		/// designer placed inside it.
		/// </summary>
		private Form form;
		private Designer designer;

		[SetUp]
		public void SetUp()
		{
			// The form is shown before NewReport, and DoEvents then runs the queued messages, so
			// the surfaces exist before a test reaches into them.
			form = new Form();
			form.Size = new Size(900, 700);
			designer = new Designer();
			designer.Dock = DockStyle.Fill;
			form.Controls.Add(designer);
			form.Show();
			designer.NewReport();
			Application.DoEvents();
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		/// <summary>
		/// Looks only at fields declared on the runtime type itself, because GetField does not
		/// return private fields of base classes; a wrong name makes GetField return null and this
		/// line throw NullReferenceException.
		/// </summary>
		private static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		private Control Section(int index)
		{
			// Goes through the Designer's private "designer" field to its "surfaces" list; index 1
			// is the surface of report section 1, as the parent check in the first test confirms.
			return (Control)((ArrayList)Field(Field(designer, "designer"), "surfaces"))[index];
		}

		private static void Mouse(Control control, string method, Point p, int clicks)
		{
			// Invokes a protected On* handler by reflection, so no real cursor, focus or message
			// loop is needed; the button is always left and the wheel delta is 0.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0) });
		}

		/// <summary>A press on the surface, then the moves and release that its tracker takes.</summary>
		private static void Drag(Control surface, Point from, Point to)
		{
			Mouse(surface, "OnMouseDown", from, 1);
			// The press is expected to add the tracker as the surface's last child, and the moves
			// and release are sent to it rather than to the surface.
			Control tracker = surface.Controls[surface.Controls.Count - 1];
			// One intermediate move at the midpoint, e.g. (10,10) to (106,34) passes through
			// (58,22), before the final move to the end point.
			Mouse(tracker, "OnMouseMove", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2), 0);
			Mouse(tracker, "OnMouseMove", to, 0);
			Mouse(tracker, "OnMouseUp", to, 0);
			Application.DoEvents();
		}

		private ARControl AddFromToolbox(string tool, Point from, Point to)
		{
			// Arms the tool; the drag on section 1 then draws the new control, which the designer
			// leaves as the first selected item.
			designer.ToolBoxItem = tool;
			Drag(Section(1), from, to);
			return (ARControl)designer.Selection[0];
		}

		[Test]
		public void TextBoxPlacedMovedUndoneAndSavedRunsInTheEngine()
		{
			TextBox box = (TextBox)AddFromToolbox("TextBox", new Point(10, 10), new Point(106, 34));
			// The 96×24-pixel drag gives a 1 × 0.25 size, i.e. 96 pixels per unit in both
			// directions; the start at pixel 10 lands at 0.125.
			Assert.AreEqual(new RectangleF(0.125f, 0.125f, 1f, 0.25f), box.GetBounds());
			Assert.AreSame(designer.Report.Sections[1], box.Parent);
			// The tool is disarmed after one placement.
			Assert.IsNull(designer.ToolBoxItem);

			// The press at (30,20) lies inside the box, so this drag moves it; 48 pixels to the
			// right at 96 per unit is 0.5, taking X from 0.125 to 0.625.
			Drag(Section(1), new Point(30, 20), new Point(78, 20));
			Assert.AreEqual(new PointF(0.625f, 0.125f), box.Location);
			// Undo takes back only the move; the box stays placed at its first position.
			designer.ExecuteAction(DesignerAction.EditUndo);
			Assert.AreEqual(new PointF(0.125f, 0.125f), box.Location);

			// The layout is saved and run in a separate engine instance, so the file alone has to
			// carry the box; the box's text must appear on the single page.
			string file = Path.GetTempFileName();
			designer.SaveReport(file);
			ActiveReport report = new ActiveReport();
			report.LoadLayout(file);
			report.Run();
			Assert.AreEqual(1, report.Document.Pages.Count);
			CollectionAssert.Contains(EngineTests.Texts(report.Document.Pages[0]), "TextBox");
		}

		[Test]
		public void ToolboxItemDropPlacesTheNamedControl()
		{
			Control surface = Section(1);
			// The tool name is UTF-16 text ending in a NUL character, handed over as a stream
			// under the custom format the designer reads.
			MemoryStream name = new MemoryStream(System.Text.Encoding.Unicode.GetBytes("Line\0"));
			DataObject data = new DataObject("{5CC8D95A-E5F4-4882-996B-926DA0816C68}", name);
			// Drag events carry screen coordinates, so the surface point (48,24) is converted
			// first.
			Point p = surface.PointToScreen(new Point(48, 24));
			foreach (string e in new[] { "OnDragEnter", "OnDragOver", "OnDragDrop" })
				typeof(Control).GetMethod(e, BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(surface, new object[] { new DragEventArgs(data, 0, p.X, p.Y, DragDropEffects.All, DragDropEffects.Copy) });
			// The section starts empty, so the dropped line is its first control; (48,24) pixels
			// at 96 per unit gives (0.5, 0.25).
			Line line = (Line)designer.Report.Sections[1].Controls[0];
			Assert.AreEqual(new PointF(0.5f, 0.25f), new PointF(line.X1, line.Y1));
		}

		[Serializable]
		private class Deserialized
		{
			/// <summary>
			/// Static so the test can reset it and then see whether any instance finished
			/// deserializing; the OnDeserialized callback adds one for each such instance.
			/// </summary>
			public static int Count;

			[OnDeserialized]
			private void Counted(StreamingContext context)
			{
				Count++;
			}
		}

		/// <summary>Notes each type a stream names and leaves the binding to the formatter.</summary>
		private class NamesBinder : SerializationBinder
		{
			public readonly List<string[]> Names = new List<string[]>();

			public override Type BindToType(string assemblyName, string typeName)
			{
				Names.Add(new[] { assemblyName, typeName });
				// Returning null leaves the type resolution to BinaryFormatter while the requested
				// assembly and type are still recorded.
				return null;
			}
		}

		[Test]
		public void DotNetToolboxStreamReadsOnlyTheTypesOfAToolboxItem()
		{
			MemoryStream item = new MemoryStream();
			new BinaryFormatter().Serialize(item, new ToolboxItem(typeof(TextBox)));
			// Rewinds the stream so Deserialize reads from the start rather than the end.
			item.Position = 0;
			NamesBinder names = new NamesBinder();
			// Every type is named before any object is made; Mono's ToolboxItem has no constructor
			// to deserialize with, so the read itself may fail after that.
			try { new BinaryFormatter { Binder = names }.Deserialize(item); } catch (SerializationException) { }
			Assert.IsNotEmpty(names.Names);
			foreach (string[] name in names.Names)
				Assert.IsNotNull(new ToolboxItemBinder().BindToType(name[0], name[1]), name[1]);

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			// Hand-built stream: a header of shorts and strings followed by two serialized objects
			// of a type that a toolbox item is not made of.
			writer.Write((short)2);
			writer.Write("Deserialized");
			writer.Write((short)1);
			writer.Write("System.Windows.Forms");
			writer.Write((short)0);
			new BinaryFormatter().Serialize(stream, new Deserialized());
			new BinaryFormatter().Serialize(stream, new Deserialized());
			stream.Position = 0;
			Deserialized.Count = 0;
			Assert.IsNull(Designer.GetToolboxItemInfo(new DataObject(".NET Toolbox Item", stream)));
			// A zero count shows that no Deserialized object was completed, i.e. the stream's
			// types were refused before the objects were built.
			Assert.AreEqual(0, Deserialized.Count);
		}

		[Test]
		public void PageSettingsFromTheReportSettingsDialogChangeTheReport()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			// With no Interval set, the timer uses its default; the tick stops the timer first so
			// it acts only once, then takes the newest open form as the dialog.
			timer.Tick += delegate
			{
				timer.Stop();
				Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
				object sheet = dialog.GetType().GetProperty("PageSheet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog, null);
				((NumericUpDown)Field(sheet, "m_spinTopMargin")).Value = 0.5m;
				((Button)Field(dialog, "btnOK")).PerformClick();
			};
			timer.Start();
			// Blocks in the modal dialog until the tick presses OK; only then are the new margin
			// and the dirty flag checked.
			designer.ExecuteAction(DesignerAction.ReportSettings);
			Assert.AreEqual(0.5f, designer.Report.PageSettings.Margins.Top);
			Assert.IsTrue(designer.IsDirty);
		}

		[Test]
		public void BoxBorderFromTheFormatBorderDialogTakesTheColourItShows()
		{
			// The box is placed first so that it is the selection the border dialog applies to.
			ARControl box = AddFromToolbox("TextBox", new Point(10, 10), new Point(106, 34));
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Tick += delegate
			{
				timer.Stop();
				Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
				// The preset button is clicked through its protected OnClick handler, and the
				// border it sets must be solid black on top.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field(dialog, "btnPreset1"), new object[] { EventArgs.Empty });
				((Button)Field(dialog, "btnOk")).PerformClick();
			};
			timer.Start();
			designer.ExecuteAction(DesignerAction.FormatBorder);
			Assert.AreEqual(Color.Black.ToArgb(), box.Border.TopColor.ToArgb());
			Assert.AreEqual(BorderLineStyle.Solid, box.Border.TopStyle);
		}

		[Test]
		public void ReportExplorerFollowsALayoutTheDesignerLoads()
		{
			ReportExplorer explorer = new ReportExplorer();
			form.Controls.Add(explorer);
			// The explorer is attached before the load so it has to follow the loaded layout of
			// three sections, and after NewReport follow the new one.
			explorer.ReportDesigner = designer;
			designer.LoadReport(new MemoryStream(System.Text.Encoding.Unicode.GetBytes("<ActiveReportsLayout Version=\"3\"><Sections><Section Type=\"GroupHeader\" Name=\"CategoryHeader\" Height=\"300\" />"
				+ "<Section Type=\"Detail\" Name=\"Detail\" Height=\"300\" /><Section Type=\"GroupFooter\" Name=\"CategoryFooter\" Height=\"300\" /></Sections></ActiveReportsLayout>")));
			TreeView tree = (TreeView)Field(explorer, "objectTree");
			Assert.AreEqual("CategoryHeader", tree.Nodes[0].Nodes[0].Text);
			designer.NewReport();
			Assert.AreEqual(designer.Report.Sections[0].Name, tree.Nodes[0].Nodes[0].Text);
		}

		[Test]
		public void RichTextSelectionFontShowsInTheFontTools()
		{
			// The drag gives a 192×48-pixel box, i.e. 2 × 0.5; the double click at (50,30) falls
			// inside it and opens the editor as the surface's last child.
			AddFromToolbox("RichTextBox", new Point(10, 10), new Point(202, 58));
			Mouse(Section(1), "OnMouseDown", new Point(50, 30), 2);
			System.Windows.Forms.RichTextBox editor = (System.Windows.Forms.RichTextBox)Section(1).Controls[Section(1).Controls.Count - 1];
			editor.Text = "plain bold";
			// Selects characters 6 to 9, the word "bold" in "plain bold".
			editor.Select(6, 4);
			editor.SelectionFont = new Font("Courier New", 14, FontStyle.Bold);

			IARNETDesigner tools = designer;
			// Compared with the name the editor reports back, not "Courier New", because GDI+
			// falls back to another family when the requested one is not installed.
			Assert.AreEqual(editor.SelectionFont.Name, tools.GetSelFontName());
			Assert.AreEqual("14", tools.GetSelFontSize());
			Assert.IsTrue(designer.QueryActionChecked(DesignerAction.FormatFontBold));
		}
	}
}
