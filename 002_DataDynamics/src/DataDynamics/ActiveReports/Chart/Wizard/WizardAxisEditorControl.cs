/*
 * A user control that edits one axis of the wizard's preview chart: visibility, title, labels,
 * tick marks, grid lines, label position and label format. Init stores the axis and the wizard
 * form, then Update copies the axis state into the controls. After that, each control's change
 * handler writes straight back to the axis. Update and most handlers share the _ignore flag so
 * that loading does not echo values back. Init has to run before any handler does work, because
 * every handler reads _axis. A chosen format is applied at once, while typed format text is
 * applied only on validation, with rejections shown through the error provider.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	using CheckBox = System.Windows.Forms.CheckBox;
	internal class WizardAxisEditorControl : System.Windows.Forms.UserControl
	{
        #region CONTROLS
        private System.Windows.Forms.CheckBox checkBoxVisible;
        private System.Windows.Forms.Label lblLabelFormat;
        private DataDynamics.ActiveReports.Chart.Designer.HoverTextBox textBoxTitle;
        private System.Windows.Forms.CheckBox checkBoxTickmarks;
        private System.Windows.Forms.CheckBox checkBoxGridlines;
        private System.Windows.Forms.CheckBox checkBoxAxisInside;
        private DataDynamics.ActiveReports.Chart.Designer.YaPanel panelTitle;
        private DataDynamics.ActiveReports.Chart.Designer.ToolBarFont toolBarFontTitle;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private DataDynamics.ActiveReports.Chart.Designer.HoverComboBox fcbLabelFormat;
        private System.Windows.Forms.CheckBox checkBoxLabels;
        #endregion
        /// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The axis under edit; null until Init, then read and written by every handler.
        /// </summary>
        private AxisBase _axis = null;
        /// <summary>
        /// Used only by UpdateTick, to reach the preview chart's first chart area.
        /// </summary>
        private WizardForm _wizardForm = null;
        /// <summary>
        /// True only while Update copies axis values into the controls.
        /// </summary>
        private bool _ignore = false;

		public WizardAxisEditorControl()
		{
            InitializeComponent();

            this.fcbLabelFormat.Items.Clear();
            // Offers an empty format, plain "{0}" and the two-decimal "{0:#.00}", under which 3.5
            // shows as 3.50.
            this.fcbLabelFormat.Items.AddRange(new object[]{
                                                               string.Empty, "{0}", "{0:#.00}"
                                                           });
        }
        #region Clean Up
        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on the disposing path; a finalizer call skips
			// them.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion
        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.checkBoxVisible = new System.Windows.Forms.CheckBox();
            this.checkBoxTickmarks = new System.Windows.Forms.CheckBox();
            this.checkBoxGridlines = new System.Windows.Forms.CheckBox();
            this.checkBoxAxisInside = new System.Windows.Forms.CheckBox();
            this.lblLabelFormat = new System.Windows.Forms.Label();
            this.panelTitle = new DataDynamics.ActiveReports.Chart.Designer.YaPanel();
            this.panelTitle.SuspendLayout();
            this.textBoxTitle = new DataDynamics.ActiveReports.Chart.Designer.HoverTextBox();
            this.toolBarFontTitle = new DataDynamics.ActiveReports.Chart.Designer.ToolBarFont();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.fcbLabelFormat = new DataDynamics.ActiveReports.Chart.Designer.HoverComboBox();
            this.checkBoxLabels = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxTitle.Location = new System.Drawing.Point(4, 24);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(296, 20);
            this.textBoxTitle.TabIndex = 0;
            this.textBoxTitle.Text = "";
            this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
            // 
            // checkBoxVisible
            // 
            this.checkBoxVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxVisible.Location = new System.Drawing.Point(8, 8);
            this.checkBoxVisible.Name = "checkBoxVisible";
            this.checkBoxVisible.Size = new System.Drawing.Size(84, 16);
            this.checkBoxVisible.TabIndex = 0;
            this.checkBoxVisible.Text = "Visible";
            this.checkBoxVisible.CheckedChanged += new System.EventHandler(this.checkBoxVisible_CheckedChanged);
            // 
            // checkBoxTickmarks
            // 
            this.checkBoxTickmarks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxTickmarks.Location = new System.Drawing.Point(8, 136);
            this.checkBoxTickmarks.Name = "checkBoxTickmarks";
            this.checkBoxTickmarks.Size = new System.Drawing.Size(120, 16);
            this.checkBoxTickmarks.TabIndex = 3;
            this.checkBoxTickmarks.Text = "Tick Marks";
            this.checkBoxTickmarks.CheckedChanged += new System.EventHandler(this.checkBoxTickmarks_CheckedChanged);
            // 
            // checkBoxGridlines
            // 
            this.checkBoxGridlines.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxGridlines.Location = new System.Drawing.Point(8, 152);
            this.checkBoxGridlines.Name = "checkBoxGridlines";
            this.checkBoxGridlines.Size = new System.Drawing.Size(120, 16);
            this.checkBoxGridlines.TabIndex = 4;
            this.checkBoxGridlines.Text = "Grid Lines";
            this.checkBoxGridlines.CheckedChanged += new System.EventHandler(this.checkBoxGridlines_CheckedChanged);
            // 
            // checkBoxAxisInside
            // 
            this.checkBoxAxisInside.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxAxisInside.Location = new System.Drawing.Point(8, 168);
            this.checkBoxAxisInside.Name = "checkBoxAxisInside";
            this.checkBoxAxisInside.Size = new System.Drawing.Size(120, 16);
            this.checkBoxAxisInside.TabIndex = 5;
            this.checkBoxAxisInside.Text = "Axis inside";
            this.checkBoxAxisInside.CheckedChanged += new System.EventHandler(this.checkBoxAxisInside_CheckedChanged);
            // 
            // lblLabelFormat
            // 
            this.lblLabelFormat.Location = new System.Drawing.Point(8, 188);
            this.lblLabelFormat.Name = "labelFormat";
            this.lblLabelFormat.Size = new System.Drawing.Size(76, 16);
            this.lblLabelFormat.TabIndex = 6;
            this.lblLabelFormat.Text = "Label Format:";
            this.lblLabelFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelTitle
            // 
            this.panelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.panelTitle.TitleEndColor = System.Drawing.Color.FromArgb(89, 135, 214);
            this.panelTitle.BorderColor = System.Drawing.Color.FromArgb(89, 135, 214);
            this.panelTitle.TitleStartColor = System.Drawing.Color.FromArgb(3, 56, 147);
            this.panelTitle.Controls.Add(this.toolBarFontTitle);
            this.panelTitle.Controls.Add(this.textBoxTitle);
            this.panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTitle.TitleGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelTitle.Location = new System.Drawing.Point(4, 28);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.State = DataDynamics.ActiveReports.Chart.Designer.DesignerPage.Expanded;
            this.panelTitle.Size = new System.Drawing.Size(304, 80);
            this.panelTitle.BorderWidth = 1;
            this.panelTitle.TabIndex = 1;
            this.panelTitle.TabStop = false;
            this.panelTitle.Text = "Title";
            this.panelTitle.TitleTextColor = System.Drawing.Color.White;
            this.panelTitle.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.panelTitle.Expandable = false;
            // 
            // toolBarFontTitle
            // 
            this.toolBarFontTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.toolBarFontTitle.Value = null;
            this.toolBarFontTitle.StyleAvailable = false;
            this.toolBarFontTitle.Location = new System.Drawing.Point(4, 48);
            this.toolBarFontTitle.Name = "toolBarFontTitle";
            this.toolBarFontTitle.Size = new System.Drawing.Size(296, 28);
            this.toolBarFontTitle.TabIndex = 1;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // fcbLabelFormat
            // 
            this.fcbLabelFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.fcbLabelFormat.Location = new System.Drawing.Point(86, 188);
            this.fcbLabelFormat.Name = "fcbLabelFormat";
            this.fcbLabelFormat.Size = new System.Drawing.Size(206, 21);
            this.fcbLabelFormat.TabIndex = 7;
            this.fcbLabelFormat.SelectedIndexChanged += new System.EventHandler(this.fcbLabelFormat_SelectedIndexChanged);
            this.fcbLabelFormat.Validated += new System.EventHandler(this.fcbLabelFormat_Validated);
            this.fcbLabelFormat.Validating += new System.ComponentModel.CancelEventHandler(this.fcbLabelFormat_Validating);
            // 
            // checkBoxLabels
            // 
            this.checkBoxLabels.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxLabels.Location = new System.Drawing.Point(8, 120);
            this.checkBoxLabels.Name = "checkBoxLabels";
            this.checkBoxLabels.Size = new System.Drawing.Size(120, 16);
            this.checkBoxLabels.TabIndex = 2;
            this.checkBoxLabels.Text = "Labels";
            this.checkBoxLabels.CheckedChanged += new System.EventHandler(this.checkBoxLabels_CheckedChanged);
            // 
            // AxisEditorControl
            // 
            this.Controls.Add(this.fcbLabelFormat);
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.checkBoxTickmarks);
            this.Controls.Add(this.checkBoxVisible);
            this.Controls.Add(this.checkBoxGridlines);
            this.Controls.Add(this.checkBoxAxisInside);
            this.Controls.Add(this.lblLabelFormat);
            this.Controls.Add(this.checkBoxLabels);
            this.Name = "AxisEditorControl";
            this.Size = new System.Drawing.Size(312, 216);
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public void Init(AxisBase axis, WizardForm wizardForm)
        {
            // The wizard form is stored before Update runs, so later grid-line changes can reach
            // the preview.
            _wizardForm = wizardForm;
            _axis = axis;
            // Reloads every control from the new axis, so one control instance can be pointed at
            // different axes in turn.
            Update();
        }
        private new void Update()
        {
            // Set while the controls are loaded from the axis so the handlers guarded by it don't
            // write the same values straight back. Visible and title handlers have no guard, so
            // loading still reassigns those two.
            _ignore = true;
            // Loading also switches SmartLabels on, so Init alters the axis even if the user
            // changes nothing.
            _axis.SmartLabels = true;
            toolBarFontTitle.SetFont(_axis.TitleFont);
            checkBoxVisible.Checked = _axis.Visible;
            fcbLabelFormat.Text = _axis.LabelFormat;
            textBoxTitle.Text = _axis.Title;
            checkBoxLabels.Checked = _axis.LabelsVisible;
            // A major tick counts as shown only when it is visible and has a nonzero length,
            // because unchecking the box zeroes the length rather than hiding the tick.
            checkBoxTickmarks.Checked = _axis.MajorTick.Visible && !(_axis.MajorTick.Length ==0);
            // Grid lines count as on if either the major or the minor grid line has both a
            // positive weight and a style other than None.
            checkBoxGridlines.Checked = ((_axis.MajorTick.GridLine.Weight > 0 && _axis.MajorTick.GridLine.Style != Graphics.LineStyle.None) ||
                (_axis.MinorTick.GridLine.Weight > 0 && _axis.MinorTick.GridLine.Style != Graphics.LineStyle.None));
            checkBoxAxisInside.Checked = _axis.LabelsInside;
            _ignore = false;
        }

        #region Event handlers

        private void checkBoxVisible_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unguarded, so the assignment made by Update writes the same value back.
            _axis.Visible = checkBoxVisible.Checked;
        }

        private void textBoxTitle_TextChanged(object sender, System.EventArgs e)
        {
            _axis.Title = textBoxTitle.Text;
        }

        private void checkBoxTickmarks_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_ignore) return;
            // The sender is the check box that raised the event, so its state is read rather than
            // a field.
            bool b = (sender as CheckBox).Checked;
            // Only the tick-marks box is wired to this handler, so in practice the tick is always
            // the major one and the minor branch is never reached.
            Tick tick = (checkBoxTickmarks == sender) ? _axis.MajorTick : _axis.MinorTick;
            if (tick == _axis.MajorTick)
            {
                if (b == false)
                {
                    // Unchecking leaves Visible as it is; Update then reads the zero length as
                    // unchecked.
                    tick.Length = 0;
                }
                else
                {
                    tick.Visible = true;
                }
            }
            else
            {
                tick.Visible = b;
            }
            // Grid lines are drawn only while both tick marks and grid lines are checked, so
            // unchecking tick marks also clears the grid line.
            UpdateTick(tick, (b && checkBoxGridlines.Checked));
            // Length is restored to 5 here because unchecking set it to 0; without this,
            // rechecking would leave a visible tick of zero length.
            if (b)
            {
                // Example: uncheck sets Length 0, recheck sets it to 5 and gives a solid black
                // line of weight 1 for the major tick.
                tick.Length = 5.0f;
                tick.Line.Style = (tick == _axis.MajorTick) ?
                    ActiveReports.Chart.Graphics.LineStyle.Solid :
                    ActiveReports.Chart.Graphics.LineStyle.None;
                tick.Line.Color = Color.Black;
                tick.Line.Weight = 1;
            }
        }

        private void checkBoxGridlines_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_ignore) return;
            // Grid lines stay off while tick marks are unchecked, even when this box is checked.
            bool b = (sender as CheckBox).Checked;
            // Only the major tick's grid line is changed here, although loading also treats a
            // minor grid line as checked.
            UpdateTick(_axis.MajorTick, (b && checkBoxTickmarks.Checked));
        }

        /// <summary>
        /// With display true, the tick gets a dotted black grid line of weight 1. With display
        /// false, the style becomes None and the weight 0, and Update's check, which needs both a
        /// positive weight and a non-None style, then reads it as off.
        /// </summary>
        private void UpdateTick(Tick tick, bool display)
        {
            if (display)
            {
                // Grid lines are drawn on the first chart area's XY wall, so that wall is made
                // visible in the preview. It is not hidden again when grid lines are turned off.
                _wizardForm.PreviewControl.ChartAreas[0].WallXY.Visible = true;
                // Dot style and weight 1 together satisfy Update's test, so reloading shows the
                // box checked.
                tick.GridLine.Style = ActiveReports.Chart.Graphics.LineStyle.Dot;
                tick.GridLine.Weight = 1;
                tick.GridLine.Color = Color.Black;
            }
            else
            {
                tick.GridLine.Style = ActiveReports.Chart.Graphics.LineStyle.None;
				tick.GridLine.Weight = 0;
            }
        }

        private void checkBoxAxisInside_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_ignore) return;
            // Only the label position changes; tick and grid settings stay as they are.
            _axis.LabelsInside = checkBoxAxisInside.Checked;
        }

        private void fcbLabelFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_ignore) return;
            try
            {
                // A setter that rejects the format throws; the message is shown beside the combo
                // box instead of being raised.
                _axis.LabelFormat = fcbLabelFormat.SelectedItem.ToString();
            }
            catch (Exception exc)
            {
                // The error stays set until Validated clears it; a later valid choice here does
                // not clear it.
                errorProvider.SetError((sender as Control), exc.Message);
            }
        }

        private void fcbLabelFormat_Validated(object sender, System.EventArgs e)
        {
            // Validated is raised only when Validating did not cancel, so the error disappears
            // once the axis accepts the format.
            errorProvider.SetError((sender as Control), string.Empty);
        }

        /// <summary>
        /// Typed text is applied here. Cancelling keeps focus in the field until the axis accepts
        /// the format, and Validated then clears the error.
        /// </summary>
        private void fcbLabelFormat_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_ignore) return;
            // Runs when focus leaves the combo box, so typed text that matches no list item still
            // reaches the axis.
            try { _axis.LabelFormat = fcbLabelFormat.Text; }
            catch (Exception exc)
            {
                errorProvider.SetError((sender as Control), exc.Message);
                // The event is cancelled only when the axis setter throws.
                e.Cancel = true;
            }
        }

        private void checkBoxLabels_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_ignore) return;
            // The labels gap is set to 1 whenever the labels box changes, whether it is checked or
            // unchecked.
            _axis.LabelsGap = 1;
            // The gap is set before visibility, so labels shown by this change already use a gap
            // of 1.
            _axis.LabelsVisible = checkBoxLabels.Checked;
        }
        #endregion
    
    }
}
