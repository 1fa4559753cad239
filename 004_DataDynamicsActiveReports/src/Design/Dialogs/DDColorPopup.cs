/*
 * A drop-down color picker form with three tabs: a custom color well, a list of named colors and a
 * list of system colors. The constructor first builds the controls, then fills both lists by
 * reflection and sorts the named colors with ColorComparer. Both lists are owner-drawn as a swatch
 * followed by the color name. Any pick raises ColorChanged with the chosen Color and then closes
 * the form. Losing focus closes it without raising the event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Dialogs
{
	internal class DDColorPopup : Form
	{
		private System.Windows.Forms.TabControl colorTabs;
		private System.Windows.Forms.TabPage customPage;
		private System.Windows.Forms.TabPage webPage;
		private System.Windows.Forms.ListBox webColorListBox;
		private System.Windows.Forms.TabPage systemPage;
		private System.Windows.Forms.ListBox systemColorListBox;
		private DDColorWell colorWell;
		private System.ComponentModel.Container components = null;

		private object[] systemNames;
		private object[] webNames;
		private bool itemHeightOk = false;

		public DDColorPopup()
		{
			InitializeComponent();

			colorWell = new DDColorWell();
			colorWell.Dock = System.Windows.Forms.DockStyle.Fill;

			customPage.Controls.Add(colorWell);
			colorWell.ColorClick += new EventHandler(OnColorSelected);

            // Both lists hold Color values rather than names, so the draw handler and the
            // selection handlers cast items straight back to Color.
            systemNames = GetColorValues(typeof(System.Drawing.SystemColors));
            webNames = GetColorValues(typeof(System.Drawing.Color));

			int count = systemNames.Length;
			for (int i = 0; i < count; i++) 
			{
				systemColorListBox.Items.Add((Color)systemNames[i]);
			}

            // Only the named colors are sorted; the system colors keep the order that reflection
            // returns.
            Array.Sort(webNames, new ColorComparer());
			count = webNames.Length;
			for (int i = 0; i < count; i++) 
			{
				webColorListBox.Items.Add((Color)webNames[i]);
			}

			systemColorListBox.DrawItem += new DrawItemEventHandler(ColorListBox_DrawItem);
			webColorListBox.DrawItem += new DrawItemEventHandler(ColorListBox_DrawItem);
		}

		private void ColorListBox_DrawItem(object sender, DrawItemEventArgs die)
		{
			ListBox lb = (ListBox)sender;
			object item = lb.Items[die.Index];

			// The flag is one field shared by both list boxes, so ItemHeight is reset once, on
			// whichever list draws first.
			if (!itemHeightOk) 
			{
				itemHeightOk = true;
				lb.ItemHeight = lb.Font.Height;
			}

			Graphics gfx = die.Graphics;
			Rectangle bounds = die.Bounds;

			die.DrawBackground();

			Color c = (Color)item;
			// The outline is one pixel narrower and shorter than the fill because DrawRectangle
			// covers width+1 by height+1 pixels. For a 16-pixel row both shapes cover the same
			// 22×12 area at (x+2, y+2), and the text at x+26 leaves a 2-pixel gap.
			gfx.FillRectangle(new SolidBrush(c), new Rectangle(bounds.X + 2, bounds.Y + 2, 22, bounds.Height - 4));
			gfx.DrawRectangle(SystemPens.WindowText, new Rectangle(bounds.X + 2, bounds.Y + 2, 21, bounds.Height - 4 - 1));
			gfx.DrawString(c.Name, this.Font, new SolidBrush(die.ForeColor), bounds.X + 26, bounds.Y);
		}

		/// <summary>
		/// Keeps only properties of type Color whose getter is both public and static, so GetValue
		/// can take a null target.
		/// </summary>
		private object[] GetColorValues(Type enumType) 
		{
			ArrayList values = new ArrayList();

			MethodAttributes attrs = MethodAttributes.Static|MethodAttributes.Public;
			PropertyInfo[] pinfos = enumType.GetProperties();
			foreach( PropertyInfo pinfo in pinfos )
			{
				if( !(pinfo.PropertyType == typeof(Color)) )
					continue;

				MethodInfo getter = pinfo.GetGetMethod();
				if( getter == null )
					continue;

				if( (getter.Attributes&attrs) != attrs )
					continue;

				Color color = (Color)pinfo.GetValue(null, null);
				values.Add(color);
			}
			return values.ToArray();
		}

		private class ColorComparer : IComparer
		{
			/// <summary>
			/// Orders by alpha, then hue, then saturation, then brightness. Transparent (A=0)
			/// therefore sorts first, and red (hue 0) comes before lime (hue 120). Colors that tie
			/// on all four return 0, and Array.Sort may leave them in any order.
			/// </summary>
			public int Compare(object c1, object c2)
			{
				Color color1 = (Color)c1;
				Color color2 = (Color)c2;
				if( color1.A < color2.A )
					return -1;
				else if( color1.A > color2.A )
					return 1;
				else if( (float)color1.GetHue() < (float)color2.GetHue() )
					return -1;
				else if( (float)color1.GetHue() > (float)color2.GetHue() )
					return 1;
				else if( (float)color1.GetSaturation() < (float)color2.GetSaturation() )
					return -1;
				else if( (float)color1.GetSaturation() > (float)color2.GetSaturation() )
					return 1;
				else if( (float)color1.GetBrightness() < (float)color2.GetBrightness() )
					return -1;
				else if( (float)color1.GetBrightness() > (float)color2.GetBrightness() )
					return 1;
				return 0;
			}
		}

		#region INIT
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DDColorPopup));
			this.colorTabs = new System.Windows.Forms.TabControl();
			this.customPage = new System.Windows.Forms.TabPage();
			this.webPage = new System.Windows.Forms.TabPage();
			this.webColorListBox = new System.Windows.Forms.ListBox();
			this.systemPage = new System.Windows.Forms.TabPage();
			this.systemColorListBox = new System.Windows.Forms.ListBox();
			this.colorTabs.SuspendLayout();
			this.webPage.SuspendLayout();
			this.systemPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// colorTabs
			// 
			this.colorTabs.AccessibleDescription = ((string)(resources.GetObject("colorTabs.AccessibleDescription")));
			this.colorTabs.AccessibleName = ((string)(resources.GetObject("colorTabs.AccessibleName")));
			this.colorTabs.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("colorTabs.Alignment")));
			this.colorTabs.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("colorTabs.Anchor")));
			this.colorTabs.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("colorTabs.Appearance")));
			this.colorTabs.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("colorTabs.BackgroundImage")));
			this.colorTabs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.customPage,
																				this.webPage,
																				this.systemPage});
			this.colorTabs.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("colorTabs.Dock")));
			this.colorTabs.Enabled = ((bool)(resources.GetObject("colorTabs.Enabled")));
			this.colorTabs.Font = ((System.Drawing.Font)(resources.GetObject("colorTabs.Font")));
			this.colorTabs.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("colorTabs.ImeMode")));
			this.colorTabs.ItemSize = ((System.Drawing.Size)(resources.GetObject("colorTabs.ItemSize")));
			this.colorTabs.Location = ((System.Drawing.Point)(resources.GetObject("colorTabs.Location")));
			this.colorTabs.Name = "colorTabs";
			this.colorTabs.Padding = ((System.Drawing.Point)(resources.GetObject("colorTabs.Padding")));
			this.colorTabs.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("colorTabs.RightToLeft")));
			this.colorTabs.SelectedIndex = 0;
			this.colorTabs.ShowToolTips = ((bool)(resources.GetObject("colorTabs.ShowToolTips")));
			this.colorTabs.Size = ((System.Drawing.Size)(resources.GetObject("colorTabs.Size")));
			this.colorTabs.TabIndex = ((int)(resources.GetObject("colorTabs.TabIndex")));
			this.colorTabs.Text = resources.GetString("colorTabs.Text");
			this.colorTabs.Visible = ((bool)(resources.GetObject("colorTabs.Visible")));
			// 
			// customPage
			// 
			this.customPage.AccessibleDescription = ((string)(resources.GetObject("customPage.AccessibleDescription")));
			this.customPage.AccessibleName = ((string)(resources.GetObject("customPage.AccessibleName")));
			this.customPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("customPage.Anchor")));
			this.customPage.AutoScroll = ((bool)(resources.GetObject("customPage.AutoScroll")));
			this.customPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("customPage.AutoScrollMargin")));
			this.customPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("customPage.AutoScrollMinSize")));
			this.customPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("customPage.BackgroundImage")));
			this.customPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("customPage.Dock")));
			this.customPage.Enabled = ((bool)(resources.GetObject("customPage.Enabled")));
			this.customPage.Font = ((System.Drawing.Font)(resources.GetObject("customPage.Font")));
			this.customPage.ImageIndex = ((int)(resources.GetObject("customPage.ImageIndex")));
			this.customPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("customPage.ImeMode")));
			this.customPage.Location = ((System.Drawing.Point)(resources.GetObject("customPage.Location")));
			this.customPage.Name = "customPage";
			this.customPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("customPage.RightToLeft")));
			this.customPage.Size = ((System.Drawing.Size)(resources.GetObject("customPage.Size")));
			this.customPage.TabIndex = ((int)(resources.GetObject("customPage.TabIndex")));
			this.customPage.Text = resources.GetString("customPage.Text");
			this.customPage.ToolTipText = resources.GetString("customPage.ToolTipText");
			this.customPage.Visible = ((bool)(resources.GetObject("customPage.Visible")));
			// 
			// webPage
			// 
			this.webPage.AccessibleDescription = ((string)(resources.GetObject("webPage.AccessibleDescription")));
			this.webPage.AccessibleName = ((string)(resources.GetObject("webPage.AccessibleName")));
			this.webPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("webPage.Anchor")));
			this.webPage.AutoScroll = ((bool)(resources.GetObject("webPage.AutoScroll")));
			this.webPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("webPage.AutoScrollMargin")));
			this.webPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("webPage.AutoScrollMinSize")));
			this.webPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("webPage.BackgroundImage")));
			this.webPage.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.webColorListBox});
			this.webPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("webPage.Dock")));
			this.webPage.Enabled = ((bool)(resources.GetObject("webPage.Enabled")));
			this.webPage.Font = ((System.Drawing.Font)(resources.GetObject("webPage.Font")));
			this.webPage.ImageIndex = ((int)(resources.GetObject("webPage.ImageIndex")));
			this.webPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("webPage.ImeMode")));
			this.webPage.Location = ((System.Drawing.Point)(resources.GetObject("webPage.Location")));
			this.webPage.Name = "webPage";
			this.webPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("webPage.RightToLeft")));
			this.webPage.Size = ((System.Drawing.Size)(resources.GetObject("webPage.Size")));
			this.webPage.TabIndex = ((int)(resources.GetObject("webPage.TabIndex")));
			this.webPage.Text = resources.GetString("webPage.Text");
			this.webPage.ToolTipText = resources.GetString("webPage.ToolTipText");
			this.webPage.Visible = ((bool)(resources.GetObject("webPage.Visible")));
			// 
			// webColorListBox
			// 
			this.webColorListBox.AccessibleDescription = ((string)(resources.GetObject("webColorListBox.AccessibleDescription")));
			this.webColorListBox.AccessibleName = ((string)(resources.GetObject("webColorListBox.AccessibleName")));
			this.webColorListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("webColorListBox.Anchor")));
			this.webColorListBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("webColorListBox.BackgroundImage")));
			this.webColorListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.webColorListBox.ColumnWidth = ((int)(resources.GetObject("webColorListBox.ColumnWidth")));
			this.webColorListBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("webColorListBox.Dock")));
			this.webColorListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.webColorListBox.Enabled = ((bool)(resources.GetObject("webColorListBox.Enabled")));
			this.webColorListBox.Font = ((System.Drawing.Font)(resources.GetObject("webColorListBox.Font")));
			this.webColorListBox.HorizontalExtent = ((int)(resources.GetObject("webColorListBox.HorizontalExtent")));
			this.webColorListBox.HorizontalScrollbar = ((bool)(resources.GetObject("webColorListBox.HorizontalScrollbar")));
			this.webColorListBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("webColorListBox.ImeMode")));
			this.webColorListBox.IntegralHeight = ((bool)(resources.GetObject("webColorListBox.IntegralHeight")));
			this.webColorListBox.ItemHeight = ((int)(resources.GetObject("webColorListBox.ItemHeight")));
			this.webColorListBox.Location = ((System.Drawing.Point)(resources.GetObject("webColorListBox.Location")));
			this.webColorListBox.Name = "webColorListBox";
			this.webColorListBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("webColorListBox.RightToLeft")));
			this.webColorListBox.ScrollAlwaysVisible = ((bool)(resources.GetObject("webColorListBox.ScrollAlwaysVisible")));
			this.webColorListBox.Size = ((System.Drawing.Size)(resources.GetObject("webColorListBox.Size")));
			this.webColorListBox.TabIndex = ((int)(resources.GetObject("webColorListBox.TabIndex")));
			this.webColorListBox.Visible = ((bool)(resources.GetObject("webColorListBox.Visible")));
			this.webColorListBox.SelectedIndexChanged += new System.EventHandler(this.OnWebColorSelected);
			// 
			// systemPage
			// 
			this.systemPage.AccessibleDescription = ((string)(resources.GetObject("systemPage.AccessibleDescription")));
			this.systemPage.AccessibleName = ((string)(resources.GetObject("systemPage.AccessibleName")));
			this.systemPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("systemPage.Anchor")));
			this.systemPage.AutoScroll = ((bool)(resources.GetObject("systemPage.AutoScroll")));
			this.systemPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("systemPage.AutoScrollMargin")));
			this.systemPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("systemPage.AutoScrollMinSize")));
			this.systemPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("systemPage.BackgroundImage")));
			this.systemPage.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.systemColorListBox});
			this.systemPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("systemPage.Dock")));
			this.systemPage.Enabled = ((bool)(resources.GetObject("systemPage.Enabled")));
			this.systemPage.Font = ((System.Drawing.Font)(resources.GetObject("systemPage.Font")));
			this.systemPage.ImageIndex = ((int)(resources.GetObject("systemPage.ImageIndex")));
			this.systemPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("systemPage.ImeMode")));
			this.systemPage.Location = ((System.Drawing.Point)(resources.GetObject("systemPage.Location")));
			this.systemPage.Name = "systemPage";
			this.systemPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("systemPage.RightToLeft")));
			this.systemPage.Size = ((System.Drawing.Size)(resources.GetObject("systemPage.Size")));
			this.systemPage.TabIndex = ((int)(resources.GetObject("systemPage.TabIndex")));
			this.systemPage.Text = resources.GetString("systemPage.Text");
			this.systemPage.ToolTipText = resources.GetString("systemPage.ToolTipText");
			this.systemPage.Visible = ((bool)(resources.GetObject("systemPage.Visible")));
			// 
			// systemColorListBox
			// 
			this.systemColorListBox.AccessibleDescription = ((string)(resources.GetObject("systemColorListBox.AccessibleDescription")));
			this.systemColorListBox.AccessibleName = ((string)(resources.GetObject("systemColorListBox.AccessibleName")));
			this.systemColorListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("systemColorListBox.Anchor")));
			this.systemColorListBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("systemColorListBox.BackgroundImage")));
			this.systemColorListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.systemColorListBox.ColumnWidth = ((int)(resources.GetObject("systemColorListBox.ColumnWidth")));
			this.systemColorListBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("systemColorListBox.Dock")));
			this.systemColorListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.systemColorListBox.Enabled = ((bool)(resources.GetObject("systemColorListBox.Enabled")));
			this.systemColorListBox.Font = ((System.Drawing.Font)(resources.GetObject("systemColorListBox.Font")));
			this.systemColorListBox.HorizontalExtent = ((int)(resources.GetObject("systemColorListBox.HorizontalExtent")));
			this.systemColorListBox.HorizontalScrollbar = ((bool)(resources.GetObject("systemColorListBox.HorizontalScrollbar")));
			this.systemColorListBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("systemColorListBox.ImeMode")));
			this.systemColorListBox.IntegralHeight = ((bool)(resources.GetObject("systemColorListBox.IntegralHeight")));
			this.systemColorListBox.ItemHeight = ((int)(resources.GetObject("systemColorListBox.ItemHeight")));
			this.systemColorListBox.Location = ((System.Drawing.Point)(resources.GetObject("systemColorListBox.Location")));
			this.systemColorListBox.Name = "systemColorListBox";
			this.systemColorListBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("systemColorListBox.RightToLeft")));
			this.systemColorListBox.ScrollAlwaysVisible = ((bool)(resources.GetObject("systemColorListBox.ScrollAlwaysVisible")));
			this.systemColorListBox.Size = ((System.Drawing.Size)(resources.GetObject("systemColorListBox.Size")));
			this.systemColorListBox.TabIndex = ((int)(resources.GetObject("systemColorListBox.TabIndex")));
			this.systemColorListBox.Visible = ((bool)(resources.GetObject("systemColorListBox.Visible")));
			this.systemColorListBox.SelectedIndexChanged += new System.EventHandler(this.OnSysColorSelected);
			// 
			// this
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.colorTabs});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DDColorPopup";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.Deactivate += new System.EventHandler(this.OnFormDeactivate);
			this.colorTabs.ResumeLayout(false);
			this.webPage.ResumeLayout(false);
			this.systemPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region EVENTS
		public delegate void ColorChangedHandler(object sender, ColorEventArgs e);
		public event ColorChangedHandler ColorChanged;
		#endregion

		#region HANDLERS
		/// <summary>
		/// Clicking outside the popup deactivates it, which dismisses it without raising
		/// ColorChanged.
		/// </summary>
		private void OnFormDeactivate(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void OnColorSelected(object sender, EventArgs e)
		{
			if( ColorChanged != null )
				ColorChanged(this, new ColorEventArgs(colorWell.SelectedColor));
			this.Close();
		}
		private void OnWebColorSelected(object sender, System.EventArgs e)
		{
			// SelectedIndexChanged also fires on keyboard movement, so the first change of
			// selection picks that color and closes the form.
			Color c = (Color)webColorListBox.Items[webColorListBox.SelectedIndex];
			if( ColorChanged != null )
				ColorChanged(this, new ColorEventArgs(c));
			this.Close();
		}
		private void OnSysColorSelected(object sender, System.EventArgs e)
		{
			Color c = (Color)systemColorListBox.Items[systemColorListBox.SelectedIndex];
			if( ColorChanged != null )
				ColorChanged(this, new ColorEventArgs(c));
			this.Close();
		}
		#endregion

		#region INNER TYPES
		/// <summary>
		/// Carries the picked color to ColorChanged subscribers; the value is read-only after
		/// construction.
		/// </summary>
		public class ColorEventArgs : EventArgs
		{
			private Color color;
			public ColorEventArgs(Color color)
			{
				this.color = color;
			}

			public Color Color
			{
				get{return color;}
			}
		}
		#endregion INNER TYPES

	}
}
