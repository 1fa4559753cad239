/*
 * A Windows Forms user control that shows a chart axis's settings across tabbed pages. The
 * constructor fills the scale list with powers of ten and the arrow list with localized arrow
 * types. LoadAxis then copies one axis into the widgets, keeps that axis in currentAxis and raises
 * loadingAxis while it fills them. The placement page appears only when the axis is a CustomAxis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	internal partial class AxisEditor : System.Windows.Forms.UserControl, IDesignerEditor
	{
		#region Constants

		/// <summary>
		/// Bounds the exponents offered in the scale list: -12 through 12 gives 25 items, and each
		/// item's index is its exponent plus 12.
		/// </summary>
		private const int MaxExponent = 12;

		/// <summary>
		/// Joins the axis labels into the multi-line labels box, one label per line.
		/// </summary>
		private const string LabelSeparator = "\r\n";

		/// <summary>
		/// Shown in the parent axis list in place of a null entry.
		/// </summary>
		private const string NoneText = "(none)";

		#endregion 

		#region Data

		private FlatTabControl tabControl;

		#region Page 1 widgets

		private System.Windows.Forms.TabPage generalPage;
		private System.Windows.Forms.Label scaleHeaderLabel;
		private System.Windows.Forms.Label positionLabel;
		private System.Windows.Forms.Label labelFormatLabel;
		private System.Windows.Forms.CheckBox visibleCheck;

		private ToolBarLineStyle lineStyleBar;

		private System.Windows.Forms.RadioButton axisTypeOneRadio;
		private System.Windows.Forms.RadioButton axisTypeZeroRadio;

		#endregion 

		#region Page 2 widgets

		private System.Windows.Forms.TabPage labelsPage;
		private HoverNumericUpDown gapUpDown;
		private HoverTextBox labelsTextBox;
		private ToolBarFont labelFontBar;
		private HoverTextBox labelFormatBox;
		private System.Windows.Forms.CheckBox labelsVisibleCheck;

		#endregion 
		#region Page 3 widgets

		private TabPage titlePage;
		private ToolBarFont titleFontBar;
		private HoverTextBox titleBox;
		private TabPage placementPage;
		private Panel placementPanel;
		private Label parentLabel;
		private Label lengthLabel;
		private Label locationLabel;
		private HoverComboBox parentAxisCombo;
		private CheckBox minDerivedCheck;
		private CheckBox maxDerivedCheck;
		private AxisTickEditor minorTickEditor;
		private Label tickLabel;
		private HoverComboBox arrowCombo;
		private RadioButton axisTypeTwoRadio;
		private CheckBox smartLabelsCheck;
		private AxisTickEditor majorTickEditor;
		private ErrorProvider errorProvider;
		private Label minValueLabel;
		private Label maxValueLabel;
		private HoverComboBox scaleCombo;
		private CheckBox displayScaleCheck;
		private Label arrowLabel;
		private CheckBox labelsInsideCheck;
		private Label linesLabel;
		private Panel labelOptionsPanel;

		private System.Windows.Forms.Label gapLabel;
		private HoverComboBox positionCombo;
		private Label offsetLabel;
		private HoverComboBox tickOffsetCombo;
		private HoverComboBox minCombo;
		private HoverComboBox maxCombo;
		private CheckBox staggerLabelsCheck;
		private YaPanel generalPanel;
		private YaPanel scalePanel;
		private YaPanel labelPanel;
		private YaPanel titlePanel;
		private YaPanel linePanel;
		private YaPanel tickOptionsPanel;
		private HoverComboBox placementLengthCombo;
		private HoverComboBox placementLocationCombo;

		#endregion 

		private System.ComponentModel.Container components = null;
		private CollectionEditor collectionEditor = null;
		private AxisBase currentAxis = null;
		/// <summary>
		/// True while LoadAxis is copying axis values into the widgets, so that state can be told
		/// apart from user edits.
		/// </summary>
		private bool loadingAxis = false;

		#endregion 
		#region Constructors

		public AxisEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			scaleCombo.Sorted = false;
			scaleCombo.Items.Clear();
			// Each item pairs an exponential form with a plain decimal, and keeps the exponent
			// itself as its value.
			for (int i = -MaxExponent; i <= MaxExponent; ++i)
			{
				// Show the desired precision.
				double p = Math.Pow(10, Math.Abs(i));
				string s = p.ToString("#,#.0");
				// For negative exponents the text for 10^|i| is reversed and its third character
				// dropped. With '.' as the decimal separator and i = -2, "100.0" reverses to
				// "0.001", which becomes "0.01".
				if (i < 0)
				{
					char[] chars = s.ToCharArray();
					Array.Reverse(chars);
					StringBuilder sb = new StringBuilder(chars.Length);
					sb.Append(chars, 0, 2);
					sb.Append(chars, 3, chars.Length - 3);
					s = sb.ToString();
				}

				// Format the precision with exponential formatting e.g. 0.001 -> 1e-03.
				double v = Math.Pow(10, i);
				// Items therefore read like "1e-02   0.01".
				s = v.ToString("0.#e+00") + "   " + s;
				scaleCombo.Items.Add(new NamedValue(s, i));
			}

			parentAxisCombo.Items.Clear();
			arrowCombo.Items.Clear();
			// Only these three arrow types are offered, wrapped so that each shows localized text.
			object[] osPlacements = new object[] { ArrowType.None, ArrowType.Lines, ArrowType.Triangle };
			foreach (object o in osPlacements)
				arrowCombo.Items.Add(new EditorHelpers.LocalizedItem(o, typeof(ArrowType)));
		}

		#endregion 
		#region Public methods

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();

				currentAxis = null;
				collectionEditor = null;
			}
			base.Dispose(disposing);
		}

		#endregion 
		#region Private methods

		/// <summary>
		/// A NaN value selects the combo's first item as the default. In that case the combo must
		/// hold at least one item, or setting the index fails.
		/// </summary>
		private void SetNumericText(double value, ComboBox comboBox)
		{
			// Set the UI value.
			if (Double.IsNaN(value))
			{
				// The default.
				comboBox.SelectedIndex = 0;
				comboBox.Text = comboBox.SelectedItem.ToString();
			}
			else
			{
				comboBox.Text = value.ToString();
			}
		}

		private void LoadAxis(AxisBase axis)
		{
			// Raised before any widget changes, because every assignment below can fire change
			// events.
			loadingAxis = true;
			currentAxis = axis;
			Enabled = axis != null;
			
			// A null axis disables the control and clears only the line and font toolbars; the
			// other widgets keep their old values.
			if (axis == null)
			{
				lineStyleBar.SetLine(null);
				labelFontBar.SetFont(null);
				return;
			}

			visibleCheck.Checked = axis.Visible;
			(axis.AxisType == AxisType.Logarithmic ? axisTypeZeroRadio : axis.AxisType == AxisType.Numerical ? axisTypeOneRadio : axisTypeTwoRadio).Checked = true;
			arrowCombo.SelectedItem = new EditorHelpers.LocalizedItem(axis.Arrow, typeof(ArrowType));
			labelsInsideCheck.Checked = axis.LabelsInside;
			displayScaleCheck.Checked = axis.DisplayScale;

			titleBox.Text = axis.Title;
			titleFontBar.SetFont(axis.TitleFont);

			labelFontBar.SetFont(axis.LabelFont);
			labelFormatBox.Text = axis.LabelFormat;
			lineStyleBar.SetLine(axis.Line);
			labelsVisibleCheck.Checked = axis.LabelsVisible;
			staggerLabelsCheck.Checked = axis.StaggerLabels;
			smartLabelsCheck.Checked = axis.SmartLabels;
			gapUpDown.Value = (decimal)axis.LabelsGap;

			majorTickEditor.LoadTick(axis.MajorTick);
			minorTickEditor.LoadTick(axis.MinorTick);

			SetNumericText(axis.Min, minCombo);
			SetNumericText(axis.Max, maxCombo);
			SetNumericText(axis.Position, positionCombo);
			SetNumericText(axis.TickOffset, tickOffsetCombo);

			int selected = -1;
			int i = scaleCombo.Items.Count;
			// Searches from the last item down and stops at the first exponent whose power of ten
			// equals Scale exactly. For example, a scale of 1000 matches exponent 3 at index 15.
			while (--i >= 0 && selected < 0)
			{
				NamedValue exponentItem = scaleCombo.Items[i] as NamedValue;

				if (axis.Scale == Math.Pow(10, exponentItem.Value))
					selected = i;
			}

			// A scale that is not an exact listed power of ten is shown as plain text instead.
			if (selected < 0)
				scaleCombo.Text = axis.Scale.ToString();
			else
				scaleCombo.SelectedIndex = selected;

			StringBuilder sb = new StringBuilder();
			// A separator goes before every label, and the leading one is cut off afterwards.
			// Labels "A" and "B" become "\r\nA\r\nB" and then "A\r\nB".
			foreach (string s in axis.Labels)
			{
				sb.Append(LabelSeparator);
				sb.Append(s);
			}
			if (sb.Length > 0)
				labelsTextBox.Text = sb.ToString(LabelSeparator.Length, sb.Length - LabelSeparator.Length);
			else
				labelsTextBox.Text = String.Empty;

			CustomAxis customAxis = axis as CustomAxis;
			if (customAxis != null)
			{
				minDerivedCheck.Checked = customAxis.MinDerived;
				maxDerivedCheck.Checked = customAxis.MaxDerived;

				SetNumericText(customAxis.PlacementLength, placementLengthCombo);
				SetNumericText(customAxis.PlacementLocation, placementLocationCombo);
				parentAxisCombo.Items.Clear();
				// The parent choices come from the Axis type converter's standard values. The
				// AxisContext carries the custom axis as its instance, so the converter is asked
				// in terms of that axis.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Axis));
				AxisContext context = new AxisContext();
				context.Instance = customAxis;
				ICollection axisCollection = converter.GetStandardValues(context);

				foreach (AxisBase ax in axisCollection)
				{
					// A null standard value is listed as NoneText so that the list can offer "no
					// parent".
					if (ax != null)
						parentAxisCombo.Items.Add(ax);
					else
						parentAxisCombo.Items.Add(NoneText);
				}

				parentAxisCombo.SelectedItem = customAxis.Parent;

				// The check avoids adding the placement page twice when one custom axis follows
				// another.
				if (!tabControl.TabPages.Contains(placementPage))
					tabControl.TabPages.Add(placementPage);
			}
			else
			{
				// For non-custom axes the placement page is hidden and the first tab is selected
				// again, so a removed page cannot stay selected.
				tabControl.TabPages.Remove(placementPage);
				tabControl.SelectedIndex = 0;
			}
		
			loadingAxis = false;
		}
		
		#endregion
	}
}
