/*
 * Handlers for an axis-editing control that copy each field the user edits onto the axis in
 * currentAxis. The change and validating handlers return early while loadingAxis is true, so
 * control updates made during that time are not written back to the axis. The collection editor
 * drives the control: OnSelectionChange passes the selected item to LoadAxis, and the Editor
 * setter supplies the editor that OnTitleBoxChanged notifies. Numeric text fields are committed in
 * their Validating handlers through ParseNumericInput. Bad input or a throwing axis setter is
 * reported through errorProvider, and in the Validating handlers the focus change is also
 * cancelled.
 */
namespace DataDynamics.ActiveReports.Chart.Designer
{
	#region Using directives

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Resources;
	using System.Windows.Forms;
	using ComponentModel = System.ComponentModel;

	#endregion

	/// <summary>
	/// Dialog to design the axis.
	/// </summary>
	internal partial class AxisEditor : UserControl, IDesignerEditor
	{
		#region Properties

		/// <summary>
		/// Reads the title box directly, so it reflects typed text even when it differs from the
		/// axis title.
		/// </summary>
		public string TitleText
		{
			get { return titleBox.Text; }
		}

		public AxisBase EditedAxis
		{
			get { return currentAxis; }
		}

		#endregion

		/// <summary>
		/// Handles title change.
		/// </summary>
		private void OnTitleBoxChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.Title = titleBox.Text;
			// Hands the updated axis back to the collection editor. OnTitleTextChanged sets the
			// same title without this step.
			collectionEditor.ReplaceItem(currentAxis);
		}

		/// <summary>
		/// Handles visible checking.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.Visible = (sender as CheckBox).Checked;
		}

		/// <summary>
		/// Handles scale display changes.
		/// </summary>
		private void OnDisplayScaleChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.DisplayScale = (sender as CheckBox).Checked;
		}

		/// <summary>
		/// Handles scale change.
		/// </summary>
		private void OnScaleChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			// A selected item gives ten to the power of its value, e.g. value 3 gives 1000. With
			// no selection, blank text leaves the default 1.0. Unparseable text returns early,
			// leaving the axis scale unchanged.
			double scale = 1.0;
			if (scaleCombo.SelectedIndex >= 0)
			{
				NamedValue node = scaleCombo.Items[scaleCombo.SelectedIndex] as NamedValue;
				scale = Math.Pow(10.0, (double)node.Value);
			}
			else if (scaleCombo.Text.Trim() != String.Empty)
			{
				if (!Double.TryParse(scaleCombo.Text, out scale))
				{
					return;
				}
			}
			currentAxis.Scale = scale;
		}

		private void OnScaleValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Handles axis type change.
		/// </summary>
		private void OnAxisTypeChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			// All three radios are cleared first, so only the radio whose assignment fails below
			// shows a message.
			errorProvider.SetError(axisTypeZeroRadio, String.Empty);
			errorProvider.SetError(axisTypeOneRadio, String.Empty);
			errorProvider.SetError(axisTypeTwoRadio, String.Empty);
			// The zero radio maps to Logarithmic and the one radio to Numerical. Any other sender
			// falls through to Categorical.
			AxisType type = (sender == axisTypeZeroRadio) ? AxisType.Logarithmic
				: (sender == axisTypeOneRadio) ? AxisType.Numerical : AxisType.Categorical;
			try
			{
				currentAxis.AxisType = type;
			}
			catch (System.Exception ex)
			{
				errorProvider.SetError(sender as Control, ex.Message);
			}
		}

		/// <summary>
		/// Handles title change
		/// </summary>
		private void OnTitleTextChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.Title = titleBox.Text;
		}

		#region Label Events

		/// <summary>
		/// Handles inside label checking.
		/// </summary>
		private void OnLabelsInsideChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.LabelsInside = (sender as CheckBox).Checked;
		}

		private void OnArrowChanged(object sender, System.EventArgs e)
		{
			// Unlike the other handlers, this one also guards against no axis being loaded.
			if (loadingAxis || currentAxis == null)
			{
				return;
			}
			// This is a direct cast: with nothing selected, reading item.Item throws.
			EditorHelpers.LocalizedItem item = (EditorHelpers.LocalizedItem)arrowCombo.SelectedItem;
			currentAxis.Arrow = (ArrowType)item.Item;
		}

		/// <summary>
		/// Handles label values change
		/// </summary>
		private void OnLabelsTextChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.Labels.Clear();
			// Splits on '\n' only. "A\r\nB" yields "A\r" and "B", and a trailing newline adds an
			// empty last label.
			currentAxis.Labels.AddRange(labelsTextBox.Text.Split('\n'));
		}

		/// <summary>
		/// Handles label valuse visible
		/// </summary>
		private void OnLabelsVisibleChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.LabelsVisible = labelsVisibleCheck.Checked;
		}

		/// <summary>
		/// Handles gap change	/// </summary>
		private void OnLabelsGapChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			// The decimal value is truncated toward zero, e.g. 2.7 becomes 2.
			currentAxis.LabelsGap = (int)gapUpDown.Value;
		}

		/// <summary>
		/// Handles label format change.
		/// </summary>
		private void OnLabelFormatValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			try
			{
				// The format is committed on Validating. If the setter throws, the error is shown
				// and e.Cancel keeps focus in the box.
				currentAxis.LabelFormat = labelFormatBox.Text;
			}
			catch (System.Exception ex)
			{
				errorProvider.SetError(sender as Control, ex.Message);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Handles the error clear
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnErrorFieldEntered(object sender, System.EventArgs e)
		{
			// Clears any earlier error on the control as soon as the user returns to it.
			errorProvider.SetError(sender as Control, String.Empty);
		}

		/// <summary>
		/// Handles the manual layout
		/// </summary>
		private void OnSmartLabelsChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.SmartLabels = (sender as CheckBox).Checked;
			// Manual label options are only editable when smart labels are off.
			labelOptionsPanel.Enabled = !currentAxis.SmartLabels;
		}

		/// <summary>
		/// Handles the position change.
		/// </summary>
		private void OnPositionValidating(object sender, CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			double value = 0;
			if (ParseNumericInput(sender as Control, e, ref value))
			{
				currentAxis.Position = value;
			}
		}

		private void OnTickOffsetValidating(object sender, CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}

			double value = 0;
			if (ParseNumericInput(sender as Control, e, ref value))
			{
				currentAxis.TickOffset = value;
			}
		}

		/// <summary>
		/// Returns true and writes value only when there is something to store. A null control
		/// returns false and leaves value as passed. A combo box with a selected item yields NaN
		/// instead of parsing its text. Other text is parsed with Double.Parse and written back in
		/// its round-tripped form, e.g. "1.50" becomes "1.5". A parse failure cancels validation,
		/// shows the exception message and returns false, so the caller skips the assignment.
		/// </summary>
		private bool ParseNumericInput(Control sender, CancelEventArgs e, ref double value)
		{
			bool ret = true;
			if (sender == null)
			{
				return false;
			}

			if (sender is ComboBox && (sender as ComboBox).SelectedIndex >= 0)
			{
                // The selected item itself is not read. NaN is what the caller assigns to the axis
                // property.
                value = Double.NaN;
            }
			else
			{
				try
				{
					value = Double.Parse(sender.Text);
					sender.Text = value.ToString();
				}
				catch (Exception ex)
				{
					e.Cancel = true;
					errorProvider.SetError(sender, ex.Message);
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// Handles range min/max changes
		/// </summary>
		private void OnMinValidating(object sender, CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}

			double value = 0;
			if (ParseNumericInput(sender as Control, e, ref value))
			{
				currentAxis.Min = value;
			}
		}

		private void OnMaxValidating(object sender, CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}

			double value = 0;
			if (ParseNumericInput(sender as Control, e, ref value))
			{
				currentAxis.Max = value;
			}
		}

		#endregion

		/// <summary>
		/// Handles stagger change
		/// </summary>
		private void OnStaggerLabelsChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			currentAxis.StaggerLabels = (sender as CheckBox).Checked;
		}

		#region Linked axis

		/// <summary>
		/// Each linked-axis handler casts currentAxis to CustomAxis, so these controls must only
		/// fire while a CustomAxis is loaded, or the cast throws.
		/// </summary>
		private void OnParentAxisChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			((CustomAxis)currentAxis).Parent = parentAxisCombo.SelectedItem as Axis;
		}

		private void OnMinDerivedChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			((CustomAxis)currentAxis).MinDerived = minDerivedCheck.Checked;
		}

		private void OnMaxDerivedChanged(object sender, System.EventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}
			((CustomAxis)currentAxis).MaxDerived = maxDerivedCheck.Checked;
		}

		private void OnPlacementLocationValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}

			double value = 0;
			if (ParseNumericInput(sender as Control, e, ref value))
			{
				((CustomAxis)currentAxis).PlacementLocation = value;
			}
		}

		private void OnPlacementLengthValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (loadingAxis)
			{
				return;
			}

			double value = 0;
			if (ParseNumericInput(sender as Control, e, ref value))
			{
				((CustomAxis)currentAxis).PlacementLength = value;
			}
		}

		#endregion

		#region IDesignerEditor Members

		/// <summary>
		/// Always reports that no item was activated.
		/// </summary>
		public bool ActivateItem(ArrayList parentCollection)
		{
			return false;
		}

		/// <summary>
		/// The value is ignored.
		/// </summary>
		public ChartDesignerForm Form
		{
			set
			{
				// nothing
			}
		}

		/// <summary>
		/// The value is ignored.
		/// </summary>
		public SharpGraph Chart
		{
			set
			{
				// nothing
			}
		}

		/// <summary>
		/// Kept so OnTitleBoxChanged can push title changes back to the collection.
		/// </summary>
		public CollectionEditor Editor
		{
			set
			{
				collectionEditor = value;
			}
		}

		public void OnCollectionChange(CollectionChangeKind type)
		{
			// nothing
		}

		/// <summary>
		/// A selection that is not an AxisBase arrives at LoadAxis as null.
		/// </summary>
		public void OnSelectionChange(object selectedItem)
		{
			LoadAxis(selectedItem as AxisBase);
		}

		/// <summary>
		/// The editor never creates axes, so the new item is always null.
		/// </summary>
		public void OnItemAddEvent(out object newItem)
		{
			// we not adding new items here...
			newItem = null;
		}

		#endregion

		#region Nested Classes

		/// <summary>
		/// Minimal type-descriptor context in which only Instance holds state. Container,
		/// PropertyDescriptor and every service lookup return null. OnComponentChanging always
		/// returns true, and OnComponentChanged does nothing.
		/// </summary>
		internal sealed class AxisContext : ITypeDescriptorContext
		{
			private object contextInstance;

			#region ITypeDescriptorContext Members

			public bool OnComponentChanging()
			{
				return true;
			}

			public void OnComponentChanged()
			{
			}

			public IContainer Container
			{
				get { return null; }
			}

			public object Instance
			{
				get { return contextInstance; }
				set { contextInstance = value; }
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get { return null; }
			}

			#endregion

			#region IServiceProvider Members

			public object GetService(Type serviceType)
			{
				return null;
			}

			#endregion
		}

		#endregion
	}
}
