using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;
	/// <summary>The axis editor's controls: four tabs (general, labels, title, placement of a custom axis).</summary>
	internal partial class AxisEditor
	{
		/// <summary>
		/// Each row steps down by RowHeight; labels sit 3 lower so they line up with the 21-high
		/// controls.
		/// </summary>
		private const int RowHeight = 24;
		private const int LabelWidth = 90;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			errorProvider = new ErrorProvider();
			tabControl = new FlatTabControl();
			generalPage = NewPage("General");
			labelsPage = NewPage("Labels");
			titlePage = NewPage("Title");
			placementPage = NewPage("Placement");

			SuspendLayout();

			// General: visibility, line and arrow, scale, ticks
			generalPanel = NewPanel("General", generalPage);
			linePanel = generalPanel;
			int y = 22;
			visibleCheck = NewCheck("Visible", generalPanel, ref y, new EventHandler(OnVisibleChanged));
			linesLabel = NewLabel("Line", generalPanel, y);
			lineStyleBar = new ToolBarLineStyle(true);
			Place(lineStyleBar, generalPanel, ref y);
			arrowLabel = NewLabel("Arrow", generalPanel, y);
			arrowCombo = NewCombo(generalPanel, ref y, true);
			arrowCombo.SelectedIndexChanged += new EventHandler(OnArrowChanged);
			generalPanel.Height = y + 4;

			scalePanel = NewPanel("Scale", generalPage);
			y = 22;
			axisTypeZeroRadio = NewRadio("Logarithmic", scalePanel, 4);
			axisTypeOneRadio = NewRadio("Numerical", scalePanel, 110);
			axisTypeTwoRadio = NewRadio("Categorical", scalePanel, 216);
			y += RowHeight;
			minValueLabel = NewLabel("Minimum", scalePanel, y);
			minCombo = NewNumericCombo(scalePanel, ref y, new CancelEventHandler(OnMinValidating));
			maxValueLabel = NewLabel("Maximum", scalePanel, y);
			maxCombo = NewNumericCombo(scalePanel, ref y, new CancelEventHandler(OnMaxValidating));
			positionLabel = NewLabel("Position", scalePanel, y);
			positionCombo = NewNumericCombo(scalePanel, ref y, new CancelEventHandler(OnPositionValidating));
			offsetLabel = NewLabel("Tick offset", scalePanel, y);
			tickOffsetCombo = NewNumericCombo(scalePanel, ref y, new CancelEventHandler(OnTickOffsetValidating));
			scaleHeaderLabel = NewLabel("Scale", scalePanel, y);
			scaleCombo = NewCombo(scalePanel, ref y, false);
			scaleCombo.SelectedIndexChanged += new EventHandler(OnScaleChanged);
			scaleCombo.Validating += new CancelEventHandler(OnScaleValidating);
			scaleCombo.Validated += new EventHandler(OnScaleChanged);
			displayScaleCheck = NewCheck("Display scale", scalePanel, ref y, new EventHandler(OnDisplayScaleChanged));
			scalePanel.Height = y + 4;

			tickOptionsPanel = NewPanel("Ticks", generalPage);
			y = 22;
			tickLabel = NewLabel("Major / minor", tickOptionsPanel, y);
			y += 18;
			majorTickEditor = new AxisTickEditor();
			Place(majorTickEditor, tickOptionsPanel, ref y);
			minorTickEditor = new AxisTickEditor();
			Place(minorTickEditor, tickOptionsPanel, ref y);
			tickOptionsPanel.Height = y + 4;

			// Labels
			labelPanel = NewPanel("Labels", labelsPage);
			y = 22;
			labelsVisibleCheck = NewCheck("Visible", labelPanel, ref y, new EventHandler(OnLabelsVisibleChanged));
			labelFontBar = new ToolBarFont(true);
			Place(labelFontBar, labelPanel, ref y);
			labelFormatLabel = NewLabel("Format", labelPanel, y);
			labelFormatBox = new HoverTextBox();
			labelFormatBox.Validating += new CancelEventHandler(OnLabelFormatValidating);
			labelFormatBox.Enter += new EventHandler(OnErrorFieldEntered);
			PlaceRight(labelFormatBox, labelPanel, ref y);
			smartLabelsCheck = NewCheck("Smart labels", labelPanel, ref y, new EventHandler(OnSmartLabelsChanged));
			labelOptionsPanel = new Panel();
			labelOptionsPanel.SetBounds(0, y, 320, 3 * RowHeight);
			labelPanel.Controls.Add(labelOptionsPanel);
			int oy = 0;
			gapLabel = NewLabel("Gap", labelOptionsPanel, oy);
			gapUpDown = new HoverNumericUpDown();
			gapUpDown.Maximum = 1000;
			gapUpDown.ValueChanged += new EventHandler(OnLabelsGapChanged);
			PlaceRight(gapUpDown, labelOptionsPanel, ref oy);
			labelsInsideCheck = NewCheck("Labels inside", labelOptionsPanel, ref oy, new EventHandler(OnLabelsInsideChanged));
			staggerLabelsCheck = NewCheck("Stagger labels", labelOptionsPanel, ref oy, new EventHandler(OnStaggerLabelsChanged));
			y += labelOptionsPanel.Height;
			labelsTextBox = new HoverTextBox();
			labelsTextBox.Multiline = true;
			labelsTextBox.ScrollBars = ScrollBars.Vertical;
			labelsTextBox.Height = 80;
			labelsTextBox.TextChanged += new EventHandler(OnLabelsTextChanged);
			Place(labelsTextBox, labelPanel, ref y);
			labelPanel.Height = y + 4;

			// Title
			titlePanel = NewPanel("Title", titlePage);
			y = 22;
			titleBox = new HoverTextBox();
			titleBox.TextChanged += new EventHandler(OnTitleTextChanged);
			titleBox.Leave += new EventHandler(OnTitleBoxChanged);
			Place(titleBox, titlePanel, ref y);
			titleFontBar = new ToolBarFont(true);
			Place(titleFontBar, titlePanel, ref y);
			titlePanel.Height = y + 4;

			// Placement of a custom axis
			placementPanel = new Panel();
			placementPanel.Dock = DockStyle.Fill;
			placementPage.Controls.Add(placementPanel);
			y = 4;
			parentLabel = NewLabel("Parent axis", placementPanel, y);
			parentAxisCombo = NewCombo(placementPanel, ref y, true);
			parentAxisCombo.SelectedIndexChanged += new EventHandler(OnParentAxisChanged);
			minDerivedCheck = NewCheck("Minimum from parent", placementPanel, ref y, new EventHandler(OnMinDerivedChanged));
			maxDerivedCheck = NewCheck("Maximum from parent", placementPanel, ref y, new EventHandler(OnMaxDerivedChanged));
			lengthLabel = NewLabel("Length", placementPanel, y);
			placementLengthCombo = NewNumericCombo(placementPanel, ref y, new CancelEventHandler(OnPlacementLengthValidating));
			locationLabel = NewLabel("Location", placementPanel, y);
			placementLocationCombo = NewNumericCombo(placementPanel, ref y, new CancelEventHandler(OnPlacementLocationValidating));

			tabControl.Dock = DockStyle.Fill;
			tabControl.TabPages.AddRange(new TabPage[] { generalPage, labelsPage, titlePage, placementPage });
			Controls.Add(tabControl);
			Name = "AxisEditor";
			Size = new Size(340, 420);
			ResumeLayout(false);
		}

		private static TabPage NewPage(string text)
		{
			TabPage page = new TabPage(text);
			page.AutoScroll = true;
			return page;
		}

		/// <summary>A titled panel stacked under the ones already on the page.</summary>
		private static YaPanel NewPanel(string text, TabPage page)
		{
			YaPanel panel = new YaPanel();
			panel.Text = text;
			panel.Dock = DockStyle.Top;
			page.Controls.Add(panel);
			// Bringing a Top-docked panel to the front makes it dock last, so it sits below the
			// panels added before it.
			panel.BringToFront();
			return panel;
		}

		private static Label NewLabel(string text, Control parent, int y)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(4, y + 3, LabelWidth, 18);
			parent.Controls.Add(label);
			return label;
		}

		private static CheckBox NewCheck(string text, Control parent, ref int y, EventHandler handler)
		{
			CheckBox check = new CheckBox();
			check.Text = text;
			check.CheckedChanged += handler;
			check.SetBounds(4, y, 300, 20);
			parent.Controls.Add(check);
			y += RowHeight;
			return check;
		}

		private RadioButton NewRadio(string text, Control parent, int x)
		{
			RadioButton radio = new RadioButton();
			radio.Text = text;
			// All three radios share row 22 side by side; the caller then advances y by one row.
			radio.SetBounds(x, 22, 104, 20);
			radio.Click += new EventHandler(OnAxisTypeChanged);
			radio.Enter += new EventHandler(OnErrorFieldEntered);
			parent.Controls.Add(radio);
			return radio;
		}

		private static HoverComboBox NewCombo(Control parent, ref int y, bool dropDownList)
		{
			HoverComboBox combo = new HoverComboBox();
			combo.DropDownStyle = dropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			PlaceRight(combo, parent, ref y);
			return combo;
		}

		/// <summary>A combo for a number, with "Auto" for NaN (the value derived from the data).</summary>
		private HoverComboBox NewNumericCombo(Control parent, ref int y, CancelEventHandler validating)
		{
			HoverComboBox combo = NewCombo(parent, ref y, false);
			// The "Auto" entry is always the first item.
			combo.Items.Add("Auto");
			combo.Validating += validating;
			combo.Enter += new EventHandler(OnErrorFieldEntered);
			return combo;
		}

		private static void PlaceRight(Control control, Control parent, ref int y)
		{
			control.SetBounds(LabelWidth + 8, y, 200, 21);
			control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			parent.Controls.Add(control);
			y += RowHeight;
		}

		private static void Place(Control control, Control parent, ref int y)
		{
			control.SetBounds(4, y, 310, control.Height);
			control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			parent.Controls.Add(control);
			// The next row starts 4 below the control's own height, which varies by control.
			y += control.Height + 4;
		}
	}
}
