/*
 * Supplies the drop-down pieces used by GenericValueEditor. DropDownButton paints either a combo
 * arrow or three dots. DropDownEditor fills a list with the editor's standard values and shows it
 * through IWindowsFormsEditorService. DropDownListBox is owner-drawn and can paint a colour swatch
 * beside or instead of each item's text. DropDownHost is a tool-window form that hosts one control
 * and follows its size. EditValue builds and sizes the list and hands it to the service; a
 * selection change in the list closes the drop-down, and the selected item becomes the returned
 * value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class DropDownButton : Button
	{
		/// <summary>
		/// When true, the button paints an ellipsis instead of a combo arrow.
		/// </summary>
		private bool dropped;
		/// <summary>
		/// Set while the left button is held, so the combo arrow paints as pushed.
		/// </summary>
		private bool pressed;

		public DropDownButton()
		{
			// The button can be selected but stays out of the tab order, because TabStop is set to
			// false below.
			this.SetStyle(ControlStyles.Selectable, true);

			BackColor = SystemColors.Control;
			ForeColor = SystemColors.ControlText;
			TabStop = false;
			IsDefault = false;
			dropped = false;
			this.Cursor = Cursors.Default;
		}

        public bool ShowEllipsis
        {
            get
            {
                return dropped;
            }
            set
            {
                // Skips the repaint when the value is unchanged.
                if (dropped == value)
                {
                    return;
                }
                dropped = value;
                this.Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs arg)
        {
            base.OnMouseDown(arg);
            if (arg.Button == MouseButtons.Left)
            {
                pressed = true;
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs arg)
        {
            base.OnMouseUp(arg);
            if (arg.Button == MouseButtons.Left)
            {
                pressed = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// In ellipsis mode the normal button face is painted first, then three 2x2 dots 4 px
        /// apart. cx starts 5 px left of centre so the 10 px row is centred: a width of 20 puts
        /// dots at x 5, 9 and 13, 5 px above the bottom.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            Rectangle r = ClientRectangle;
            if (dropped)
            {
                base.OnPaint(pe);
                int cx = r.X + r.Width / 2 - 5;
                int cy = r.Bottom - 5;
                Brush b = new SolidBrush(Enabled ? SystemColors.ControlText : SystemColors.GrayText);
                g.FillRectangle(b, cx, cy, 2, 2);
                g.FillRectangle(b, cx + 4, cy, 2, 2);
                g.FillRectangle(b, cx + 8, cy, 2, 2);
                b.Dispose();
            }
            else
            {
                // A disabled button always draws Inactive, whatever the pressed state.
                ControlPaint.DrawComboButton(g, r, Enabled ? (pressed ? ButtonState.Pushed : ButtonState.Normal) : ButtonState.Inactive);
            }
        }
    }

    /// <summary>
    /// Viewer ComboBox editor.
    /// </summary>
	internal class DropDownEditor : UITypeEditor
    {
        private GenericValueEditor valueEditor;
        private DropDownListBox listBox;
        private IWindowsFormsEditorService edSvc;

        public DropDownEditor(GenericValueEditor editor)
        {
            valueEditor = editor;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The service is taken from the first provider and reused on later calls.
            if (edSvc == null)
            {
                edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }

            if (edSvc != null)
            {
                // The list and its handler are created once; later calls only refill the list.
                if (listBox == null)
                {
                    listBox = new DropDownListBox(valueEditor);
                    listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);
                }

                object[] objs = valueEditor.GetStandardValues_();

                listBox.Items.Clear();

                int nMaxWidth = 0;
                Font f = listBox.Font;
                using (Graphics g = listBox.CreateGraphics())
                {
                    for (int i = 0; i < objs.Length; i++)
                    {
                        object item = objs[i];
                        // A standard value that appears twice is added only once.
                        if (!listBox.Items.Contains(item))
                        {
                            string sDisplayName = valueEditor.GetItemText(item);
                            // Text widths are measured only when text will be shown. For
                            // value-only lists nMaxWidth stays 0, so the width comes from the
                            // editor bounds.
                            if (!valueEditor.ForValueOnly)
                            {
                                SizeF sz = g.MeasureString(sDisplayName, f);
                                nMaxWidth = (int)Math.Max(nMaxWidth, sz.Width);
                            }
                            listBox.Items.Add(item);
                        }
                    }
                }

                // Leaves room for the 20 px swatch and its offsets drawn by DropDownListBox; for
                // example, 80 px of text becomes 104 px.
                if (valueEditor.ColorEditing)
                {
                    nMaxWidth += 24;
                }

                Rectangle r = valueEditor.Bounds;

                listBox.SelectedItem = value;
                // Height is clamped between one line plus 2 px and 200 px, so long lists scroll.
                listBox.Height = Math.Max(f.Height + 2, Math.Min(200, listBox.PreferredHeight));
                // The list is never narrower than the editor: 104 px of content in a 120 px editor
                // gives 120.
                listBox.Width = Math.Max(nMaxWidth, r.Width);
                // Blocks until the drop-down closes. A selection change closes it through
                // listBox_SelectedIndexChanged.
                edSvc.DropDownControl(listBox);
                if (listBox.SelectedItem != null)
                {
                    return listBox.SelectedItem;
                }
            }

            // With no service, or with no selection, the original value is returned unchanged.
            return value;
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            edSvc.CloseDropDown();
        }
    }

    /// <summary>
    /// ComboBox items that support painting values.
    /// </summary>
    internal class DropDownListBox : ListBox
    {
        private GenericValueEditor control;
        public DropDownListBox(GenericValueEditor control)
        {
            this.control = control;
            
            BorderStyle = BorderStyle.None;
            // OwnerDrawVariable makes the list call OnMeasureItem for each row's height and
            // OnDrawItem to paint it.
            IntegralHeight = false;
            DrawMode = DrawMode.OwnerDrawVariable;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // The background is drawn before the index check, so even index -1 clears its area.
            if (e.Index < 0 || e.Index >= Items.Count) return;

            object obj = Items[e.Index];
            Rectangle r = e.Bounds;

            if (control.ColorEditing)
            {
                Pen borderPen = new Pen(ForeColor);
                try
                {
					Rectangle r_ = e.Bounds;
					// One pixel shorter so that the border from DrawRectangle, which covers
					// width+1 by height+1, stays inside the item.
					r_.Height -= 1;
					if (control.ForValueOnly)
					{
						r_.X += 2;
						r_.Width -= 5;
					}
					else
					{
						// The swatch sits at X+2 and is 20 px wide, and the text starts 22 px in.
						// Bounds at X 0 with width 150 give a swatch from 2 to 22 and text from 22
						// with width 128.
						r_.Width = 20;
						r_.X += 2;
						r.X += 22;
						r.Width -= 22;
					}

					control.painter.PaintValue(obj, e.Graphics, r_);
					e.Graphics.DrawRectangle(borderPen, r_);
                }
                finally
                {
                    borderPen.Dispose();
                }
            }

            // Text is skipped only when the list shows colour swatches alone.
            if (!(control.ForValueOnly && control.ColorEditing))
            {
                Brush brush = new SolidBrush(e.ForeColor);
                StringFormat format = new StringFormat();
                try
                {
                    e.Graphics.DrawString(control.GetItemText(obj), this.Font, brush, r, format);
                }
                finally
                {
                    brush.Dispose();
                    format.Dispose();
                }
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Each row gets one extra pixel, matching the pixel taken off the swatch height.
            e.ItemHeight += 1;
        }
    }

    internal class DropDownHost : Form
    {
		private Control content;
		private IWindowsFormsEditorService service;

		public DropDownHost(IWindowsFormsEditorService service)
		{
			// Manual start position lets the caller place the form.
			this.StartPosition = FormStartPosition.Manual;
			content = null;
			ShowInTaskbar = false;
			ControlBox = false;
			MinimizeBox = false;
			MaximizeBox = false;
			Text = "";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Visible = false;
			this.service = service;
		}

		/// <summary>
		/// Raises the system-colour change again so the form and its children repaint with current
		/// colours.
		/// </summary>
		internal void RefreshColors()
		{
			OnSystemColorsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Closes the drop-down on a left mouse click.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs me)
		{
			if (me.Button == System.Windows.Forms.MouseButtons.Left)
			{
				service.CloseDropDown();
			}
			base.OnMouseDown (me);
		}

		protected override void OnClosed(EventArgs args)
		{
			// Only a host that is still visible asks the service to close the drop-down.
			if (this.Visible) service.CloseDropDown();
			base.OnClosed (args);
		}

		protected override void OnDeactivate(EventArgs args)
		{
			if (this.Visible) service.CloseDropDown();
			base.OnDeactivate (args);
		}

		public Control HostedControl
		{
			get { return content; }
			set
			{
				// The previous control is removed before the new one is added, so the form hosts
				// at most one control.
				if (content != null)
				{
					Controls.Remove(content);
					content = null;
				}
				if (value != null)
				{
					content = value;
					Controls.Add(content);
					// The form is 2 px larger than the content in each direction.
					Size = new Size(2 + content.Width, 2 + content.Height);
					content.Location = new Point(0, 0);
					content.Visible = true;
					content.Resize += new EventHandler(editControl_Resize);
				}

				// An empty host is disabled.
				Enabled = content != null;
			}
		}

		private void editControl_Resize(object o, EventArgs e)
		{
			if (content != null)
			{
				// Keeps the right edge fixed. If the width grows from 102 to 132, Left moves 30 px
				// left, so the form widens toward the left.
				int w = Width;
				Size = new Size(2 + content.Width, 2 + content.Height);
				Left -= Width - w;
			}
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (content != null)
			{
				// Every bounds change resizes the content first, then sizes the form from what the
				// content accepted, plus 2 px. A ListBox that ends up at zero height is given one
				// item's height so it does not collapse.
				content.SetBounds(0, 0, width - 2, height - 2);
				width = content.Width;
				height = content.Height;
				if ((height == 0) && (content is ListBox))
				{
					height = ((ListBox) content).ItemHeight;
					content.Height = height;
				}
				width = width + 2;
				height = height + 2;
			}
			base.SetBoundsCore (x, y, width, height, specified);
		}
    }
}
