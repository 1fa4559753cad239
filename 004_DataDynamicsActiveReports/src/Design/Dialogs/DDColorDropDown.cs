/*
 * Shows a color as a swatch panel beside a read-only text that names it, and lets the user pick
 * another from a DDColorPopup opened under the control. A pick from the popup is applied through
 * SelectedColor, which updates both the swatch and the text, and then ColorChanged is raised.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DataDynamics.ActiveReports.Design;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using TextBox = System.Windows.Forms.TextBox;
	/// <summary>
	/// Color drop down control
	/// </summary>
	internal class DDColorDropDown : UserControl
	{
		private Panel colorWell;
		private Button btnChooseColor;
		private TextBox textBox1;
		private System.ComponentModel.Container components = null;
		private Color m_color = Color.Empty;
		

		public DDColorDropDown()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// The current color
		/// </summary>
		public Color SelectedColor
		{
			get{ return m_color; }
			set
			{
				m_color = value;
				// Empty and Transparent both count as no color: the text shows the localized none
				// string and the well turns white.
				if(m_color == Color.Empty || m_color == Color.Transparent)
				{
					this.textBox1.Text = global::Resources.Localizer.LookupString("none", "(None)");
					this.colorWell.BackColor = Color.White;
				}
				else
				{
					this.colorWell.BackColor = m_color;
					// Named colors show their name and others show decimal R,G,B, such as
					// 255,128,0; alpha is not shown.
					this.textBox1.Text = (m_color.IsNamedColor) ? m_color.Name : 
						string.Format("{0},{1},{2}", m_color.R, m_color.G, m_color.B);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.DrawRectangle(System.Drawing.SystemPens.ControlDark, 
				0,
				0,
				Width - 1,
				Height - 1);
		}

		
		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DDColorDropDown));
			this.colorWell = new System.Windows.Forms.Panel();
			this.btnChooseColor = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// colorWell
			// 
			this.colorWell.AccessibleDescription = ((string)(resources.GetObject("colorWell.AccessibleDescription")));
			this.colorWell.AccessibleName = ((string)(resources.GetObject("colorWell.AccessibleName")));
			this.colorWell.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("colorWell.Anchor")));
			this.colorWell.AutoScroll = ((bool)(resources.GetObject("colorWell.AutoScroll")));
			this.colorWell.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("colorWell.AutoScrollMargin")));
			this.colorWell.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("colorWell.AutoScrollMinSize")));
			this.colorWell.BackColor = System.Drawing.Color.Red;
			this.colorWell.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("colorWell.BackgroundImage")));
			this.colorWell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.colorWell.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("colorWell.Dock")));
			this.colorWell.Enabled = ((bool)(resources.GetObject("colorWell.Enabled")));
			this.colorWell.Font = ((System.Drawing.Font)(resources.GetObject("colorWell.Font")));
			this.colorWell.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("colorWell.ImeMode")));
			this.colorWell.Location = ((System.Drawing.Point)(resources.GetObject("colorWell.Location")));
			this.colorWell.Name = "colorWell";
			this.colorWell.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("colorWell.RightToLeft")));
			this.colorWell.Size = ((System.Drawing.Size)(resources.GetObject("colorWell.Size")));
			this.colorWell.TabIndex = ((int)(resources.GetObject("colorWell.TabIndex")));
			this.colorWell.Text = resources.GetString("colorWell.Text");
			this.colorWell.Visible = ((bool)(resources.GetObject("colorWell.Visible")));
			// 
			// btnChooseColor
			// 
			this.btnChooseColor.AccessibleDescription = ((string)(resources.GetObject("btnChooseColor.AccessibleDescription")));
			this.btnChooseColor.AccessibleName = ((string)(resources.GetObject("btnChooseColor.AccessibleName")));
			this.btnChooseColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnChooseColor.Anchor")));
			this.btnChooseColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChooseColor.BackgroundImage")));
			this.btnChooseColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnChooseColor.Dock")));
			this.btnChooseColor.Enabled = ((bool)(resources.GetObject("btnChooseColor.Enabled")));
			this.btnChooseColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnChooseColor.FlatStyle")));
			this.btnChooseColor.Font = ((System.Drawing.Font)(resources.GetObject("btnChooseColor.Font")));
			this.btnChooseColor.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnChooseColor.Image")));
			this.btnChooseColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnChooseColor.ImageAlign")));
			this.btnChooseColor.ImageIndex = ((int)(resources.GetObject("btnChooseColor.ImageIndex")));
			this.btnChooseColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnChooseColor.ImeMode")));
			this.btnChooseColor.Location = ((System.Drawing.Point)(resources.GetObject("btnChooseColor.Location")));
			this.btnChooseColor.Name = "btnChooseColor";
			this.btnChooseColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnChooseColor.RightToLeft")));
			this.btnChooseColor.Size = ((System.Drawing.Size)(resources.GetObject("btnChooseColor.Size")));
			this.btnChooseColor.TabIndex = ((int)(resources.GetObject("btnChooseColor.TabIndex")));
			this.btnChooseColor.Text = resources.GetString("btnChooseColor.Text");
			this.btnChooseColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnChooseColor.TextAlign")));
			this.btnChooseColor.Visible = ((bool)(resources.GetObject("btnChooseColor.Visible")));
			this.btnChooseColor.Click += new System.EventHandler(this.btnChooseColor_Click);
			// 
			// textBox1
			// 
			this.textBox1.AccessibleDescription = ((string)(resources.GetObject("textBox1.AccessibleDescription")));
			this.textBox1.AccessibleName = ((string)(resources.GetObject("textBox1.AccessibleName")));
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBox1.Anchor")));
			this.textBox1.AutoSize = ((bool)(resources.GetObject("textBox1.AutoSize")));
			this.textBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBox1.BackgroundImage")));
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBox1.Dock")));
			this.textBox1.Enabled = ((bool)(resources.GetObject("textBox1.Enabled")));
			this.textBox1.Font = ((System.Drawing.Font)(resources.GetObject("textBox1.Font")));
			this.textBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBox1.ImeMode")));
			this.textBox1.Location = ((System.Drawing.Point)(resources.GetObject("textBox1.Location")));
			this.textBox1.MaxLength = ((int)(resources.GetObject("textBox1.MaxLength")));
			this.textBox1.Multiline = ((bool)(resources.GetObject("textBox1.Multiline")));
			this.textBox1.Name = "textBox1";
			this.textBox1.PasswordChar = ((char)(resources.GetObject("textBox1.PasswordChar")));
			this.textBox1.ReadOnly = true;
			this.textBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBox1.RightToLeft")));
			this.textBox1.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBox1.ScrollBars")));
			this.textBox1.Size = ((System.Drawing.Size)(resources.GetObject("textBox1.Size")));
			this.textBox1.TabIndex = ((int)(resources.GetObject("textBox1.TabIndex")));
			this.textBox1.TabStop = false;
			this.textBox1.Text = resources.GetString("textBox1.Text");
			this.textBox1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBox1.TextAlign")));
			this.textBox1.Visible = ((bool)(resources.GetObject("textBox1.Visible")));
			this.textBox1.WordWrap = ((bool)(resources.GetObject("textBox1.WordWrap")));
			// 
			// DDColorDropDown
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.textBox1,
                                                                          this.btnChooseColor,
                                                                          this.colorWell});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DDColorDropDown";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.ResumeLayout(false);

		}
		#endregion

		private void btnChooseColor_Click(object sender, System.EventArgs e)
		{
			DDColorPopup popup = new DDColorPopup();
			// Right and Bottom are in the parent's coordinates, so the parent converts them to
			// screen coordinates. The popup's right edge lines up with this control's right edge,
			// just below it. Parent must be set when the button is clicked.
			Point f = new Point(this.Right - popup.Width, this.Bottom);
			f = this.Parent.PointToScreen(f);
			popup.Left = f.X;
			popup.Top = f.Y;
			popup.ColorChanged += new DDColorPopup.ColorChangedHandler(this.popup_ColorChanged);
			popup.TopMost = true;
			popup.Show();
		}

		private void popup_ColorChanged(object sender, DDColorPopup.ColorEventArgs e)
		{
			// Setting the property rather than the field updates the swatch and text before
			// ColorChanged listeners run.
			SelectedColor = e.Color;
			if(ColorChanged!=null)
				ColorChanged(this, EventArgs.Empty);
		}

		public event System.EventHandler ColorChanged;
	}
}
