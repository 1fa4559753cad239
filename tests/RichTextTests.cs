using System;
using System.Collections;
using App.Styling;
using ExpressionEngine;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class RichTextTests
	{
		/// <summary>
		/// Compiles an expression the way Section does for a DataField "=…", with fields asked for
		/// through GetNamedValue at each evaluation.
		/// </summary>
		private static ExpressionEvaluator Compile(string expression, Hashtable fields)
		{
			ExpressionEvaluator evaluator = new ExpressionEvaluator(expression);
			evaluator.AddNamedValue("rpt", fields);
			evaluator.CheckNamedItem += delegate(string name) { return fields.ContainsKey(name); };
			evaluator.GetNamedValue += delegate(string name, out object value) { value = fields[name]; };
			Assert.IsTrue(evaluator.Compile(), expression);
			return evaluator;
		}

		[Test]
		public void CalculatedFieldIsEvaluatedForEachRecord()
		{
			Hashtable fields = new Hashtable();
			fields["Price"] = 2.5m;
			fields["Qty"] = 4;
			ExpressionEvaluator evaluator = Compile("Price*Qty", fields);
			Assert.AreEqual(10m, evaluator.GetResult());
			fields["Qty"] = 6;
			Assert.AreEqual(15m, evaluator.GetResult());
		}

		[Test]
		public void ExpressionOperatorsFollowPrecedenceAndTypes()
		{
			Hashtable fields = new Hashtable();
			fields["A"] = 7;
			fields["Name"] = "x";
			Assert.AreEqual(17, Compile("A + 2 * 5", fields).GetResult());
			Assert.AreEqual(3, Compile("A / 2", fields).GetResult());
			Assert.AreEqual("yes", Compile("A > 5 && A != 8 ? \"yes\" : \"no\"", fields).GetResult());
			Assert.AreEqual("x7", Compile("[Name] + A", fields).GetResult());
			Assert.AreEqual(-3.5, Compile("-(double)A / 2", fields).GetResult());
			Assert.AreEqual(2.0, Compile("System.Math.Sqrt(4)", fields).GetResult());
			Assert.AreEqual(2, Compile("rpt.Count", fields).GetResult());
		}

		[Test]
		public void UnknownIdentifierFailsToCompile()
		{
			ExpressionEvaluator evaluator = new ExpressionEvaluator("Missing + 1");
			Assert.Throws<Exception>(delegate { evaluator.Compile(); });
		}

		[Test]
		public void StyleTextIsParsedIntoTheStyleProperties()
		{
			IStyleBase style = new ElementStyle("font-family: 'Times New Roman'; font-size: 14pt; font-weight: bold; font-style: italic; "
				+ "text-decoration: underline line-through; color: #ff0000; background-color: rgb(0,0,255); text-align: right; vertical-align: middle; ddo-char-set: 0", "Normal", null);
			Assert.AreEqual("Times New Roman", style.Text);
			Assert.AreEqual(14f, style.Width);
			Assert.AreEqual(Scale.Bold, style.Shading);
			Assert.AreEqual(Spacing.Italic, style.Alignment);
			Assert.AreEqual(App.Styling.Flags.Underline | App.Styling.Flags.LineThrough, style.Borders);
			Assert.AreEqual(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), style.ForeColor.ToArgb());
			Assert.AreEqual(System.Drawing.Color.FromArgb(0, 0, 255).ToArgb(), style.BackColor.ToArgb());
			Assert.AreEqual(Level.Right, style.Quality);
			Assert.AreEqual(Density.Middle, style.Pitch);
			StringAssert.Contains("text-align: right", style.FontFamily);
			StringAssert.Contains("ddo-char-set: 0", style.FontFamily);
		}
	
		private static string RunScript(ae.EventScriptHost.ScriptLanguage language, string code)
		{
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			ae.EventScriptHost host = new ae.EventScriptHost();
			host.AddCode(code);
			host.AddThisObject(label);
			host.AddObject("lbl", label.GetType(), label);
			host.Language = language;
			host.InvokeEvent("Detail_Format");
			host.Dispose();
			return label.Text;
		}

		[Test]
		public void CSharpScriptChangesAControlInASectionEvent()
		{
			Assert.AreEqual("C# 3", RunScript(ae.EventScriptHost.ScriptLanguage.CSharp,
				"public void Detail_Format() { lbl.Text = \"C# \" + (1 + 2); }"));
		}

		[Test]
		public void VisualBasicScriptChangesAControlInASectionEvent()
		{
			Assert.AreEqual("VB 3", RunScript(ae.EventScriptHost.ScriptLanguage.VBNet,
				"Public Sub Detail_Format()\r\n lbl.Text = \"VB \" & (1 + 2)\r\nEnd Sub"));
		}

		[Test]
		public void ScriptCompileErrorNamesTheScriptLine()
		{
			DataDynamics.ActiveReports.ReportException e = Assert.Throws<DataDynamics.ActiveReports.ReportException>(delegate { RunScript(ae.EventScriptHost.ScriptLanguage.CSharp, "public void Detail_Format() {\r\n lbl.Nothing = 1; }"); });
			StringAssert.Contains("line 2", e.Message);
		}
	}
}
