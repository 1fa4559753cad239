using System;
using System.Drawing;

using DataDynamics.ActiveReports.Chart.Styling;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>
	/// Toolbar drop-down that shows the current style name and hosts a StyleEditorControl;
	/// valueChanged receives the style value looked up from the chosen name.
	/// </summary>
	internal sealed class StyleDropDownItem : HostedToolBarButton, IItemPainter
	{
		public Type ValueType
		{
			get{return _type;}
			set
			{
				_type = value;
				if (HasHostedControl)
				{
					Editor.Type = value;
				}
			}
		}

		public object CurrentValue
		{
			// Looked up each time from ValueType and the displayed name, so it follows the last
			// name set by RefreshName or the editor.
			get{return StyleManager.GetValue(ValueType, _styleName);}
		}

		public object StoredValue
		{
			set
			{
				_value = value;
				if (HasHostedControl)
				{
					Editor.ObjectValue = value;
				}
			}
		}

		public void RefreshName()
		{
			// Parent must be set here; the name is derived from the stored value, not from the
			// editor.
			_styleName = ActiveReports.Chart.Styling.StyleManager.GetName(_value);
			Parent.Invalidate(Rectangle);
		}

		public override void DoDropDown()
		{
			// Clearing the cached control makes every drop-down build a fresh editor from the
			// current _type, _value and _styleName.
			hostedControl = null;
			base.DoDropDown();
		}

		internal StyleEditorControl Editor
		{
			get{return HostedControl as StyleEditorControl;}
		}

		protected override System.Windows.Forms.Control createHostedControl()
		{
			StyleEditorControl ctrl = new StyleEditorControl();
			ctrl.BackColor = System.Drawing.Color.AliceBlue;
			if (_type != null)
			{
				ctrl.Type = _type;
			}
			ctrl.ObjectValue = _value;
			ctrl.Value = _styleName;
			ctrl.DialogsOwner = Parent.TopLevelControl;
			ctrl.ValueChanged+=new EventHandler(OnValueChanged);
			return ctrl;
		}

		#region IItemPainter Members

		/// <summary>
		/// Draws the currently selected style name using the Graphics object provided.
		/// </summary>
		/// <param name="g">The Graphics with which to draw</param>
		/// <param name="bounds">The area in which to draw the value.</param>
		/// <param name="enabled">Indicates whether or not the control is enabled.</param>
		/// <param name="pressed">Indicates whether or not the control has been pressed.</param>
		/// <param name="hot">Indicates whether or not the control is in a hot state.</param>
		void IItemPainter.Draw(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, bool enabled, bool pressed, bool hot)
		{
			if (Parent == null)
			{
				return;
			}

			// Shrinks the box by one pixel top and bottom and widens it three pixels to the left.
			bounds.Inflate(0, -1);
			bounds.Offset(-3, 0);
			bounds.Width+=3;

			g.FillRectangle(System.Drawing.SystemBrushes.Window, bounds);

			StringFormat format=new StringFormat();
			format.Alignment=StringAlignment.Near;
			format.LineAlignment=StringAlignment.Center;
			format.FormatFlags|=StringFormatFlags.NoWrap;

			g.DrawString(_styleName, Parent.Font, SystemBrushes.ControlText, bounds, format);

			Rectangle drop=bounds;
			// The border runs twelve pixels past the text area to cover the drop arrow.
			drop.Width+=12;
			g.DrawRectangle(new Pen(SystemColors.Window), drop);

			if (!enabled)
			{
				FillHatchedBackground(g, bounds);
			}
		}

		#endregion

		private void OnValueChanged(object sender, EventArgs e)
		{
			StyleEditorControl ctrl = sender as StyleEditorControl;
			if (ctrl != null)
			{
				_styleName = ctrl.Value;
				// A "(custom)" name, in any case, is not reported, since it names no stored style.
				if (valueChanged != null && _styleName.ToLower() != "(custom)")
				{
					valueChanged(this, ActiveReports.Chart.Styling.StyleManager.GetValue(ValueType, _styleName));
				}
			}
			// Runs even when ctrl is null, so the sender must be a StyleEditorControl.
			if (ctrl.Parent is IFormCloser)
			{
				((IFormCloser)ctrl.Parent).OnClose();
			}
		}

		private string _styleName = string.Empty;
		private Type _type = null;
		private object _value = null;
		public TemplateChangedHandler valueChanged = null;
	}
}
