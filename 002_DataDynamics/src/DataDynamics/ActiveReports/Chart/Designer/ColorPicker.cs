/*
 * Builds a tabbed colour chooser with three pages: a grid of 48 fixed swatches plus 16 editable
 * custom swatches, a list of the public static Color properties of Color sorted by alpha, hue,
 * saturation and brightness, and a list of the Color properties of SystemColors sorted by name.
 * Clicks, Enter or a mouse release on a swatch or list item end in OnPicked. OnPicked raises
 * Picked with the colour and then asks a parent that implements IFormCloser to close. Custom
 * swatches are edited through a ColorDialog subclass whose Win32 hook hides the OK button and
 * closes the dialog when Add is pressed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	// Implements the ColorPicker providing developers the ability to select predefined custom or system colors using a tab strip.
	internal class ColorPicker : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Tab strip that holds the three pages; changing its selected tab moves keyboard focus to
		/// the page's first control.
		/// </summary>
		private FlatTabControl tabControl;
		private System.Windows.Forms.TabPage customColorsTab;
		private System.Windows.Forms.TabPage webColorsTab;
		private System.Windows.Forms.TabPage systemColorsTab;
		/// <summary>
		/// Owner-drawn list filled in the constructor with the Color properties of Color, sorted by
		/// ColorHueComparer.
		/// </summary>
		private ColorListBox webColorsListbox;
		/// <summary>
		/// Owner-drawn list filled in the constructor with the Color properties of SystemColors,
		/// sorted by ColorNameComparer.
		/// </summary>
		private ColorListBox systemColorsListbox;
		private ColorPicker.Palette palette;

		public event PickerEventHandler Picked;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sixteen slots, one for each custom swatch of the palette. The palette is handed this
		/// same array, so colours written by the custom colour dialog land here as well.
		/// </summary>
		private System.Drawing.Color[] customColors = new System.Drawing.Color[16];

		#region [ Constructor, Dispose ]

		/// <summary>
		/// Fills the custom slots with White before InitializeComponent builds the controls. Then
		/// replaces the palette's array of sixteen Empty colours with this array, and loads and
		/// sorts both colour lists.
		/// </summary>
		public ColorPicker()
		{
			// This call is required by the Windows Form Designer.
			for ( int i = 0; i < this.customColors.Length; i++ )
				this.customColors[i] = Color.White;

			InitializeComponent();

			palette.CustomColors = this.customColors;

			// instead of containing a List<Color> object, we box the colors
			// as objects and store them in an array. they get unboxed in
			// the comparers below, and cast back to Color
			// objects.
			Object[] systemColors = GetColorProperties( typeof( SystemColors ) );
			Array.Sort( systemColors, new ColorNameComparer() );
			systemColorsListbox.ColorValues = systemColors;

			Object[] webColors = GetColorProperties( typeof( Color ) );
			Array.Sort( webColors, new ColorHueComparer() );
			webColorsListbox.ColorValues = webColors;
		}

		/// <summary>
		/// Uses reflection to collect the value of every property of type Color whose getter is
		/// both public and static. Each value is read with a null target because the getters are
		/// static. Instance properties and Color properties without a getter are skipped, and a
		/// type with no such properties yields an empty array.
		/// </summary>
		public static object[] GetColorProperties( Type enumType )
		{
			// Both flags must be present, so the test below masks the getter's attributes and
			// compares the result with the full mask.
			MethodAttributes Attribs = MethodAttributes.Public | MethodAttributes.Static;

			PropertyInfo[] Properties = enumType.GetProperties();
			ArrayList Results = new ArrayList();
			for (int i=0; i<Properties.Length; i++)
			{
				PropertyInfo CurPropertyInfo = Properties[i];
	
				if ( CurPropertyInfo.PropertyType == typeof(Color) )
				{
					MethodInfo GetMethodInfo = CurPropertyInfo.GetGetMethod();

					if ( GetMethodInfo != null &&
						( GetMethodInfo.Attributes & Attribs ) == Attribs )
					{
						Object[] NoArgs = new Object[] {};
						Results.Add( CurPropertyInfo.GetValue(null, NoArgs) );
					}
				}
			}			

			return Results.ToArray();
		}

		// we unbox the colors and compare them.
		private class ColorNameComparer : IComparer
		{
			int IComparer.Compare( object x, object y )
			{
				// Uses a plain String.Compare of the colour names, so system colours are listed
				// alphabetically.
				return String.Compare( ((Color) x).Name, ((Color) y).Name ); 
			}
		}

		// we unbox the colors and compare them.
		private class ColorHueComparer : IComparer
		{
			int IComparer.Compare( object x, object y )
			{
				Color cx = (Color) x;
				Color cy = (Color) y;

				// Alpha is compared first, so a colour with alpha 0 sorts ahead of every opaque
				// colour whatever its hue.
				int r = (int) cx.A - (int) cy.A;
				if ( r != 0 ) 
					return Math.Sign( r );

				// Among colours with equal alpha, the order is by hue, then saturation, then
				// brightness, with Math.Sign reducing each float difference to -1, 0 or 1.
				float d = (float) cx.GetHue() - (float) cy.GetHue();
				if ( d != 0 ) 
					return Math.Sign( d );

				d = (float) cx.GetSaturation() - (float) cy.GetSaturation();
				if ( d != 0 ) 
					return Math.Sign( d );

				d = (float) cx.GetBrightness() - (float) cy.GetBrightness();
				return Math.Sign( d );
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		/// <summary>
		/// Handlers run before the parent is closed, so a subscriber still sees the picker while it
		/// is hosted.
		/// </summary>
		protected virtual void OnPicked( ColorChangedEventArgs e )
		{
			if ( Picked != null ) Picked( this, e );

			if ( Parent is IFormCloser )
				((IFormCloser) Parent).OnClose();
		}

		#region [ Windows Form Designer generated code ]
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (ColorPicker));
			this.tabControl = new FlatTabControl();
			this.customColorsTab = new System.Windows.Forms.TabPage();
			this.palette = new ColorPicker.Palette();
			this.webColorsTab = new System.Windows.Forms.TabPage();
			this.webColorsListbox = new ColorListBox();
			this.systemColorsTab = new System.Windows.Forms.TabPage();
			this.systemColorsListbox = new ColorListBox();
			this.tabControl.SuspendLayout();
			this.customColorsTab.SuspendLayout();
			this.webColorsTab.SuspendLayout();
			this.systemColorsTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.AccessibleDescription = resources.GetString("tabControl.AccessibleDescription");
			this.tabControl.AccessibleName = resources.GetString("tabControl.AccessibleName");
			this.tabControl.SelectedTabColor = System.Drawing.Color.AliceBlue;
			this.tabControl.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControl.Alignment")));
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl.Anchor")));
			this.tabControl.TabStyle = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControl.Appearance")));
			this.tabControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl.BackgroundImage")));
			this.tabControl.Controls.Add(this.customColorsTab);
			this.tabControl.Controls.Add(this.webColorsTab);
			this.tabControl.Controls.Add(this.systemColorsTab);
			this.tabControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl.Dock")));
			this.tabControl.Enabled = ((bool)(resources.GetObject("tabControl.Enabled")));
			this.tabControl.Font = ((System.Drawing.Font)(resources.GetObject("tabControl.Font")));
			this.tabControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl.ImeMode")));
			this.tabControl.UnselectedTabColor = System.Drawing.Color.FromArgb(125, 165, 224);
			this.tabControl.HighlightColor = System.Drawing.Color.FromArgb(202, 225, 252);
			this.tabControl.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControl.ItemSize")));
			this.tabControl.Location = ((System.Drawing.Point)(resources.GetObject("tabControl.Location")));
			this.tabControl.Name = "tabControl";
			this.tabControl.BorderColor = System.Drawing.Color.FromArgb(0, 45, 150);
			this.tabControl.Padding = ((System.Drawing.Point)(resources.GetObject("tabControl.Padding")));
			this.tabControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl.RightToLeft")));
			this.tabControl.SelectedIndex = 0;
			this.tabControl.ShowToolTips = ((bool)(resources.GetObject("tabControl.ShowToolTips")));
			this.tabControl.Size = ((System.Drawing.Size)(resources.GetObject("tabControl.Size")));
			this.tabControl.TabIndex = ((int)(resources.GetObject("tabControl.TabIndex")));
			this.tabControl.Text = resources.GetString("tabControl.Text");
			this.tabControl.TextColor = System.Drawing.Color.Black;
			this.tabControl.Visible = ((bool)(resources.GetObject("tabControl.Visible")));
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// customColorsTab
			// 
			this.customColorsTab.AccessibleDescription = resources.GetString("customColorsTab.AccessibleDescription");
			this.customColorsTab.AccessibleName = resources.GetString("customColorsTab.AccessibleName");
			this.customColorsTab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("customColorsTab.Anchor")));
			this.customColorsTab.AutoScroll = ((bool)(resources.GetObject("customColorsTab.AutoScroll")));
			this.customColorsTab.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("customColorsTab.AutoScrollMargin")));
			this.customColorsTab.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("customColorsTab.AutoScrollMinSize")));
			this.customColorsTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("customColorsTab.BackgroundImage")));
			this.customColorsTab.Controls.Add(this.palette);
			this.customColorsTab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("customColorsTab.Dock")));
			this.customColorsTab.Enabled = ((bool)(resources.GetObject("customColorsTab.Enabled")));
			this.customColorsTab.Font = ((System.Drawing.Font)(resources.GetObject("customColorsTab.Font")));
			this.customColorsTab.ImageIndex = ((int)(resources.GetObject("customColorsTab.ImageIndex")));
			this.customColorsTab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("customColorsTab.ImeMode")));
			this.customColorsTab.Location = ((System.Drawing.Point)(resources.GetObject("customColorsTab.Location")));
			this.customColorsTab.Name = "customColorsTab";
			this.customColorsTab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("customColorsTab.RightToLeft")));
			this.customColorsTab.Size = ((System.Drawing.Size)(resources.GetObject("customColorsTab.Size")));
			this.customColorsTab.TabIndex = ((int)(resources.GetObject("customColorsTab.TabIndex")));
			this.customColorsTab.Text = resources.GetString("customColorsTab.Text");
			this.customColorsTab.ToolTipText = resources.GetString("customColorsTab.ToolTipText");
			this.customColorsTab.Visible = ((bool)(resources.GetObject("customColorsTab.Visible")));
			// 
			// palette
			// 
			this.palette.AccessibleDescription = resources.GetString("palette.AccessibleDescription");
			this.palette.AccessibleName = resources.GetString("palette.AccessibleName");
			this.palette.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("palette.Anchor")));
			this.palette.BackColor = System.Drawing.Color.AliceBlue;
			this.palette.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palette.BackgroundImage")));
			this.palette.CustomColors = new System.Drawing.Color[] {
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty,
																	   Color.Empty};
			this.palette.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("palette.Dock")));
			this.palette.Enabled = ((bool)(resources.GetObject("palette.Enabled")));
			this.palette.Font = ((System.Drawing.Font)(resources.GetObject("palette.Font")));
			this.palette.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("palette.ImeMode")));
			this.palette.Location = ((System.Drawing.Point)(resources.GetObject("palette.Location")));
			this.palette.Name = "palette";
			this.palette.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("palette.RightToLeft")));
			this.palette.SelectedColor = System.Drawing.Color.Empty;
			this.palette.Size = ((System.Drawing.Size)(resources.GetObject("palette.Size")));
			this.palette.TabIndex = ((int)(resources.GetObject("palette.TabIndex")));
			this.palette.Text = resources.GetString("palette.Text");
			this.palette.Visible = ((bool)(resources.GetObject("palette.Visible")));
			this.palette.Picked += new System.EventHandler(this.palette_Picked);
			// 
			// webColorsTab
			// 
			this.webColorsTab.AccessibleDescription = resources.GetString("webColorsTab.AccessibleDescription");
			this.webColorsTab.AccessibleName = resources.GetString("webColorsTab.AccessibleName");
			this.webColorsTab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("webColorsTab.Anchor")));
			this.webColorsTab.AutoScroll = ((bool)(resources.GetObject("webColorsTab.AutoScroll")));
			this.webColorsTab.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("webColorsTab.AutoScrollMargin")));
			this.webColorsTab.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("webColorsTab.AutoScrollMinSize")));
			this.webColorsTab.BackColor = System.Drawing.Color.AliceBlue;
			this.webColorsTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("webColorsTab.BackgroundImage")));
			this.webColorsTab.Controls.Add(this.webColorsListbox);
			this.webColorsTab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("webColorsTab.Dock")));
			this.webColorsTab.Enabled = ((bool)(resources.GetObject("webColorsTab.Enabled")));
			this.webColorsTab.Font = ((System.Drawing.Font)(resources.GetObject("webColorsTab.Font")));
			this.webColorsTab.ImageIndex = ((int)(resources.GetObject("webColorsTab.ImageIndex")));
			this.webColorsTab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("webColorsTab.ImeMode")));
			this.webColorsTab.Location = ((System.Drawing.Point)(resources.GetObject("webColorsTab.Location")));
			this.webColorsTab.Name = "webColorsTab";
			this.webColorsTab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("webColorsTab.RightToLeft")));
			this.webColorsTab.Size = ((System.Drawing.Size)(resources.GetObject("webColorsTab.Size")));
			this.webColorsTab.TabIndex = ((int)(resources.GetObject("webColorsTab.TabIndex")));
			this.webColorsTab.Text = resources.GetString("webColorsTab.Text");
			this.webColorsTab.ToolTipText = resources.GetString("webColorsTab.ToolTipText");
			this.webColorsTab.Visible = ((bool)(resources.GetObject("webColorsTab.Visible")));
			// 
			// webColorsListbox
			// 
			this.webColorsListbox.AccessibleDescription = resources.GetString("webColorsListbox.AccessibleDescription");
			this.webColorsListbox.AccessibleName = resources.GetString("webColorsListbox.AccessibleName");
			this.webColorsListbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("webColorsListbox.Anchor")));
			this.webColorsListbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("webColorsListbox.BackgroundImage")));
			this.webColorsListbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.webColorsListbox.ColorValues = null;
			this.webColorsListbox.ColumnWidth = ((int)(resources.GetObject("webColorsListbox.ColumnWidth")));
			this.webColorsListbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("webColorsListbox.Dock")));
			this.webColorsListbox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.webColorsListbox.Enabled = ((bool)(resources.GetObject("webColorsListbox.Enabled")));
			this.webColorsListbox.Font = ((System.Drawing.Font)(resources.GetObject("webColorsListbox.Font")));
			this.webColorsListbox.HorizontalExtent = ((int)(resources.GetObject("webColorsListbox.HorizontalExtent")));
			this.webColorsListbox.HorizontalScrollbar = ((bool)(resources.GetObject("webColorsListbox.HorizontalScrollbar")));
			this.webColorsListbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("webColorsListbox.ImeMode")));
			this.webColorsListbox.IntegralHeight = ((bool)(resources.GetObject("webColorsListbox.IntegralHeight")));
			this.webColorsListbox.ItemHeight = ((int)(resources.GetObject("webColorsListbox.ItemHeight")));
			this.webColorsListbox.Location = ((System.Drawing.Point)(resources.GetObject("webColorsListbox.Location")));
			this.webColorsListbox.Name = "webColorsListbox";
			this.webColorsListbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("webColorsListbox.RightToLeft")));
			this.webColorsListbox.ScrollAlwaysVisible = ((bool)(resources.GetObject("webColorsListbox.ScrollAlwaysVisible")));
			this.webColorsListbox.Size = ((System.Drawing.Size)(resources.GetObject("webColorsListbox.Size")));
			this.webColorsListbox.TabIndex = ((int)(resources.GetObject("webColorsListbox.TabIndex")));
			this.webColorsListbox.Visible = ((bool)(resources.GetObject("webColorsListbox.Visible")));
			this.webColorsListbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorListKeyDown);
			this.webColorsListbox.Click += new System.EventHandler(this.ColorListClick);
			// 
			// systemColorsTab
			// 
			this.systemColorsTab.AccessibleDescription = resources.GetString("systemColorsTab.AccessibleDescription");
			this.systemColorsTab.AccessibleName = resources.GetString("systemColorsTab.AccessibleName");
			this.systemColorsTab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("systemColorsTab.Anchor")));
			this.systemColorsTab.AutoScroll = ((bool)(resources.GetObject("systemColorsTab.AutoScroll")));
			this.systemColorsTab.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("systemColorsTab.AutoScrollMargin")));
			this.systemColorsTab.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("systemColorsTab.AutoScrollMinSize")));
			this.systemColorsTab.BackColor = System.Drawing.Color.AliceBlue;
			this.systemColorsTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("systemColorsTab.BackgroundImage")));
			this.systemColorsTab.Controls.Add(this.systemColorsListbox);
			this.systemColorsTab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("systemColorsTab.Dock")));
			this.systemColorsTab.Enabled = ((bool)(resources.GetObject("systemColorsTab.Enabled")));
			this.systemColorsTab.Font = ((System.Drawing.Font)(resources.GetObject("systemColorsTab.Font")));
			this.systemColorsTab.ImageIndex = ((int)(resources.GetObject("systemColorsTab.ImageIndex")));
			this.systemColorsTab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("systemColorsTab.ImeMode")));
			this.systemColorsTab.Location = ((System.Drawing.Point)(resources.GetObject("systemColorsTab.Location")));
			this.systemColorsTab.Name = "systemColorsTab";
			this.systemColorsTab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("systemColorsTab.RightToLeft")));
			this.systemColorsTab.Size = ((System.Drawing.Size)(resources.GetObject("systemColorsTab.Size")));
			this.systemColorsTab.TabIndex = ((int)(resources.GetObject("systemColorsTab.TabIndex")));
			this.systemColorsTab.Text = resources.GetString("systemColorsTab.Text");
			this.systemColorsTab.ToolTipText = resources.GetString("systemColorsTab.ToolTipText");
			this.systemColorsTab.Visible = ((bool)(resources.GetObject("systemColorsTab.Visible")));
			// 
			// systemColorsListbox
			// 
			this.systemColorsListbox.AccessibleDescription = resources.GetString("systemColorsListbox.AccessibleDescription");
			this.systemColorsListbox.AccessibleName = resources.GetString("systemColorsListbox.AccessibleName");
			this.systemColorsListbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("systemColorsListbox.Anchor")));
			this.systemColorsListbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("systemColorsListbox.BackgroundImage")));
			this.systemColorsListbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.systemColorsListbox.ColorValues = null;
			this.systemColorsListbox.ColumnWidth = ((int)(resources.GetObject("systemColorsListbox.ColumnWidth")));
			this.systemColorsListbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("systemColorsListbox.Dock")));
			this.systemColorsListbox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.systemColorsListbox.Enabled = ((bool)(resources.GetObject("systemColorsListbox.Enabled")));
			this.systemColorsListbox.Font = ((System.Drawing.Font)(resources.GetObject("systemColorsListbox.Font")));
			this.systemColorsListbox.HorizontalExtent = ((int)(resources.GetObject("systemColorsListbox.HorizontalExtent")));
			this.systemColorsListbox.HorizontalScrollbar = ((bool)(resources.GetObject("systemColorsListbox.HorizontalScrollbar")));
			this.systemColorsListbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("systemColorsListbox.ImeMode")));
			this.systemColorsListbox.IntegralHeight = ((bool)(resources.GetObject("systemColorsListbox.IntegralHeight")));
			this.systemColorsListbox.ItemHeight = ((int)(resources.GetObject("systemColorsListbox.ItemHeight")));
			this.systemColorsListbox.Location = ((System.Drawing.Point)(resources.GetObject("systemColorsListbox.Location")));
			this.systemColorsListbox.Name = "systemColorsListbox";
			this.systemColorsListbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("systemColorsListbox.RightToLeft")));
			this.systemColorsListbox.ScrollAlwaysVisible = ((bool)(resources.GetObject("systemColorsListbox.ScrollAlwaysVisible")));
			this.systemColorsListbox.Size = ((System.Drawing.Size)(resources.GetObject("systemColorsListbox.Size")));
			this.systemColorsListbox.TabIndex = ((int)(resources.GetObject("systemColorsListbox.TabIndex")));
			this.systemColorsListbox.Visible = ((bool)(resources.GetObject("systemColorsListbox.Visible")));
			this.systemColorsListbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorListKeyDown);
			this.systemColorsListbox.Click += new System.EventHandler(this.ColorListClick);
			// 
			// ColorPicker
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.tabControl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ColorPicker";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.tabControl.ResumeLayout(false);
			this.customColorsTab.ResumeLayout(false);
			this.webColorsTab.ResumeLayout(false);
			this.systemColorsTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The palette raises Picked only after it has set SelectedColor, so reading that property
		/// here gets the newly chosen colour.
		/// </summary>
		private void palette_Picked(object sender, System.EventArgs e)
		{
			ColorChangedEventArgs cpp = new ColorChangedEventArgs(
				palette.SelectedColor);
			this.OnPicked(cpp);
		}

		/// <summary>
		/// Shared by both colour lists. A click that leaves no item selected does nothing, and the
		/// selected item is unboxed from object back to Color.
		/// </summary>
		private void ColorListClick(object sender, System.EventArgs e)
		{
			ListBox list = (ListBox) sender;
			if ( list.SelectedItem == null )
				return;
			ColorChangedEventArgs cpp = new ColorChangedEventArgs((Color) list.SelectedItem);
     		this.OnPicked(cpp);
		}

		/// <summary>
		/// Enter in a list acts like a click, so a colour can be chosen with the keyboard alone.
		/// </summary>
		private void ColorListKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Return ) 
				ColorListClick( sender, System.EventArgs.Empty );
		}

		/// <summary>
		/// Focuses the first child of the newly selected page, which is the palette or a list, so
		/// that the arrow keys and Enter go straight to it.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TabPage tabPage = tabControl.SelectedTab;
			if ( tabPage != null && tabPage.Controls.Count > 0 ) 
				tabPage.Controls[0].Focus();
		}

		/// <summary>
		/// Passes focus received by the picker on to the control on the current page.
		/// </summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			tabControl_SelectedIndexChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// Draws the swatch grid and tracks two separate things: selection, the grid cell that
		/// holds keyboard focus, and selectedColor, the colour that was chosen. Cells 0..47 show
		/// the fixed colours and cells 48..63 show the shared custom array.
		/// </summary>
		private class Palette : System.Windows.Forms.Control
		{
			#region [ Constructor ]
			public const int GridColumns = 8;
			public const int GridRows = 8;

			/// <summary>
			/// 8 × 8 = 64 cells, which equals BaseSwatchCount 48 plus CustomSwatchCount 16.
			/// </summary>
			public const int GridCellCount = GridColumns * GridRows;	
			public const int SwatchSize = 16;
			public const int BaseSwatchCount = 48;
			public const int CustomSwatchCount = 16;
			public const int GridMargin = 8;
			/// <summary>
			/// Each cell takes 24 pixels: an 8-pixel gap and then a 16-pixel swatch. Cell column 3,
			/// for example, spans x 80..96.
			/// </summary>
			public const int CellPitch = 24;

			/// <summary>
			/// Row-major table of 48 colours that fill cells 0..47, which are the first six rows of
			/// the grid.
			/// </summary>
			private static readonly Color[] standard =
				{
					Color.FromArgb(255, 255, 255),  Color.FromArgb(255, 192, 192),   Color.FromArgb(255, 224, 192),
					Color.FromArgb(255, 255, 192),  Color.FromArgb(192, 255, 192),   Color.FromArgb(192, 255, 255),
					Color.FromArgb(192, 192, 255),  Color.FromArgb(255, 192, 255),   Color.FromArgb(224, 224, 224),
					Color.FromArgb(255, 128, 128),  Color.FromArgb(255, 192, 128),   Color.FromArgb(255, 255, 128),
					Color.FromArgb(128, 255, 128),  Color.FromArgb(128, 255, 255),   Color.FromArgb(128, 128, 255),
					Color.FromArgb(255, 128, 255),  Color.FromArgb(192, 192, 192),   Color.FromArgb(255, 0, 0),
					Color.FromArgb(255, 128, 0),    Color.FromArgb(255, 255, 0),     Color.FromArgb(0, 255 , 0),
					Color.FromArgb(0, 255, 255),    Color.FromArgb(0, 0, 255),       Color.FromArgb(255, 0, 255),
					Color.FromArgb(128, 128, 128),  Color.FromArgb(192, 0, 0),       Color.FromArgb(192, 64, 0),
					Color.FromArgb(192, 192, 0),    Color.FromArgb(0, 192, 0),       Color.FromArgb(0, 192, 192),
					Color.FromArgb(0, 0, 192),      Color.FromArgb(192, 0, 192),     Color.FromArgb(64, 64, 64),
					Color.FromArgb(128, 0, 0),      Color.FromArgb(128, 64, 0),      Color.FromArgb(128, 128, 0),
					Color.FromArgb(0, 128, 0),      Color.FromArgb(0, 128, 128),     Color.FromArgb(0, 0, 128),
					Color.FromArgb(128, 0, 128),    Color.FromArgb(0, 0, 0),         Color.FromArgb(64, 0, 0),
					Color.FromArgb(128, 64, 64),    Color.FromArgb(64, 64, 0),       Color.FromArgb(0, 64, 0),
					Color.FromArgb(0, 64, 64),      Color.FromArgb(0, 0, 64),        Color.FromArgb(64, 0, 64)
				};
			
			private Color[] custom;
			/// <summary>
			/// Column and row of the focused cell; MoveSelection keeps both within 0..7.
			/// </summary>
			private System.Drawing.Point selection;			
			private System.Drawing.Color selectedColor;

			private System.EventHandler PickedEvent;

			public Color[] CustomColors
			{
				get { return custom; }
				set
				{
					custom = value;
					Invalidate();
				}
			}

			/// <summary>
			/// Linear index of the focused cell, across + 8 × down.
			/// </summary>
			internal int FocusIndex
			{
				get { return this.PointToCell(selection);}
			}

			public Color SelectedColor
			{
				get { return selectedColor; }
				set
				{
					// Both the cell that shows the old colour and the cell that shows the new one
					// are repainted, and keyboard focus moves to the cell of the new colour.
					if ( ! value.Equals( selectedColor ) )
					{
						InvalidateCell( selectedColor );
						selectedColor = value;
						MoveSelection( this.ColorToCell( value ) );
						InvalidateCell( selectedColor );
					}
				}
			}

			#endregion
		
			#region [ Event ]

			public event System.EventHandler Picked
			{
				add { PickedEvent += value; }
				remove { PickedEvent -= value; }
			}

			protected void RaisePicked( System.EventArgs e ) 
			{
				if ( PickedEvent != null )
					PickedEvent( this, e );
			}

			#endregion

			#region [ Color - Cell Mapping ] 

			/// <summary>
			/// Cell (2, 1), for example, gives a 16 × 16 rectangle at (56, 32).
			/// </summary>
			private void PointToRect( int across, int down, ref Rectangle rect )
			{
				rect.X = GridMargin + across * CellPitch;
				rect.Y = GridMargin + down * CellPitch;
				rect.Width = rect.Height = SwatchSize;
			}

			/// <summary>
			/// Scans row by row and returns the first cell whose colour equals c. A colour that is
			/// on no cell maps to Point.Empty, which is cell (0, 0).
			/// </summary>
			private System.Drawing.Point ColorToCell( Color c )
			{
				for ( int i=0; i<GridRows; i++ )
					for ( int j=0; j<GridColumns; j++ )
						if ( PointToColor( j, i ).Equals( c ) )
							return new System.Drawing.Point( j, i );

				return System.Drawing.Point.Empty;
			}

			private Color PixelToColor( int x, int y )
			{
				return CellToColor( PixelsToCell( x, y ) );
			}

			private Color PointToColor( int across, int down )
			{
				return CellToColor( PointToCell( across, down ) );			
			}

			/// <summary>
			/// Indices below 48 read the fixed table and 48..63 read the custom array, so index 50
			/// is custom[2].
			/// </summary>
			private Color CellToColor( int index )
			{
				if ( index < Palette.BaseSwatchCount ) 
					return standard[ index ];

				return custom[ index - Palette.BaseSwatchCount ];
			}

			/// <summary>
			/// Converts client pixels to a cell, returning (-1, -1) for points outside the 8 × 8
			/// grid or in the gap before a swatch. For example, x 30 gives column 1 with offset 6,
			/// which is under 8, so the result is (-1, -1), while x 35 has offset 11 and gives
			/// column 1.
			/// </summary>
			private System.Drawing.Point Pixel2Point( int x, int y )
			{
				int across = x / CellPitch;
				int down = y / CellPitch;

				// check for outside border
				if ( across < 0 || down < 0 || across >= GridColumns || down >= GridRows )
					return new System.Drawing.Point( -1, -1 );

				// if inside margin, skip (-1, -1)
				if ( (x - CellPitch*across) < GridMargin ||  (y - CellPitch*down) < GridMargin )
					return new System.Drawing.Point( -1, -1 );

				return new System.Drawing.Point( across, down );
			}

			private int PixelsToCell( int x, int y )
			{				
				return PointToCell( Pixel2Point( x, y ) );
			}

			private int PointToCell( System.Drawing.Point pt )
			{
				return PointToCell( pt.X, pt.Y );
			}

			/// <summary>
			/// Keeps the (-1, -1) marker as -1 so that callers can reject a miss; otherwise the
			/// result is row-major, so (3, 2) gives 19.
			/// </summary>
			private int PointToCell( int across, int down )
			{
				if ( across == -1 || down == -1 ) 
					return -1;

				return across + Palette.GridColumns * down;
			}

			/// <summary>
			/// Inverse of PointToCell: 19 gives column 19 % 8 = 3 and row 19 / 8 = 2.
			/// </summary>
			internal System.Drawing.Point IndexToCell( int cell )
			{
				int x = cell % Palette.GridColumns;
				int y = cell / Palette.GridColumns;
				return new System.Drawing.Point( x, y );
			} 

			#endregion

			/// <summary>
			/// Repaints the first grid cell that shows the current selectedColor, padded by 5
			/// pixels so that the 3-pixel selection border is cleared as well. The search compares
			/// against the field and not the argument, which is why the SelectedColor setter calls
			/// it once before and once after changing the field.
			/// </summary>
			private void InvalidateCell( System.Drawing.Color c )
			{
				for ( int i=0; i<GridRows; i++ )
					for ( int j=0; j<GridColumns; j++ )
						if ( selectedColor.Equals( PointToColor( j, i ) ) )
						{
							Rectangle rect = new Rectangle();
							this.PointToRect( j, i, ref rect );
							Invalidate( Rectangle.Inflate( rect, 5, 5) );
							break;
						}
			}

			/// <summary>
			/// Repaints the focused cell padded by 5 pixels, which also covers the focus rectangle
			/// drawn 4 pixels outside the swatch.
			/// </summary>
			private void InvalidateCell()
			{
				Rectangle rect = new Rectangle();
				this.PointToRect( selection.X, selection.Y, ref rect );
				Invalidate( Rectangle.Inflate( rect, 5, 5 ) );
			}

			#region [ Event Handling ]

			/// <summary>
			/// The arrow keys are claimed as input so that they reach OnKeyDown rather than moving
			/// focus. F2 is refused here so that it goes to ProcessDialogKey.
			/// </summary>
			protected override bool IsInputKey( Keys keyData )
			{
				switch ( keyData )
				{
					case Keys.Left:
					case Keys.Right:
					case Keys.Up:
					case Keys.Down:
						return true;

					case Keys.F2:
						return false;
				}
				return base.IsInputKey( keyData );
			}

			/// <summary>
			/// Opens the colour dialog for the custom slot customIndex, 0..15. Unless it is
			/// cancelled, the slot is overwritten, the new colour is selected and Picked is raised.
			/// The dialog is disposed in either case.
			/// </summary>
			protected virtual void LaunchDialog( int customIndex ) 
			{			
				this.Invalidate();
				ColorPicker.CustomColorDialog dlg = new ColorPicker.CustomColorDialog();
				dlg.FullOpen = true;
				if ( DialogResult.Cancel != dlg.ShowDialog() )
				{
					custom[customIndex] = dlg.Color;
					this.SelectedColor = custom[customIndex];
					RaisePicked( System.EventArgs.Empty );
				}
				dlg.Dispose();
			}

			/// <summary>
			/// The focus rectangle is drawn only while the control is focused, so the focused cell
			/// is repainted on each change of focus.
			/// </summary>
			protected override void OnGotFocus( EventArgs e )
			{
				base.OnGotFocus( e );
				InvalidateCell();
			}

			protected override void OnKeyDown( KeyEventArgs e )
			{
				base.OnKeyDown( e );

				switch ( e.KeyCode )
				{
					case Keys.Return:
						// Enter both selects the colour under the focus cell and raises Picked;
						// Space below selects it without raising Picked.
						this.SelectedColor = PointToColor( selection.X, selection.Y );
						InvalidateCell();
						RaisePicked( System.EventArgs.Empty );
						break;

					case Keys.Space:
						this.SelectedColor = PointToColor( selection.X, selection.Y );
						InvalidateCell();
						break;

					// Arrow moves rely on MoveSelection to clamp, so Left in column 0 leaves the
					// focus where it is.
					case Keys.Left:
						MoveSelection( new System.Drawing.Point( selection.X - 1, selection.Y ) );
						break;
					case Keys.Right:
						MoveSelection( new System.Drawing.Point( selection.X + 1, selection.Y ) );
						break;
					case Keys.Up:
						MoveSelection( new System.Drawing.Point( selection.X , selection.Y - 1 ) );
						break;
					case Keys.Down:
						MoveSelection( new System.Drawing.Point( selection.X, selection.Y + 1 ) );
						break;
				}
			}

			protected override void OnLostFocus( EventArgs e )
			{
				base.OnLostFocus( e );
				InvalidateCell();
			}

			protected override void OnMouseDown( MouseEventArgs me )
			{
				base.OnMouseDown(me);

				// Pressing the left button only moves focus to the cell under the pointer. The
				// colour is chosen when the button is released.
				if ( me.Button == MouseButtons.Left )
				{
					System.Drawing.Point p = this.Pixel2Point( me.X, me.Y );
					if ( p.X != -1 && p.Y != -1 && p != selection )
						MoveSelection( p );
				}
			}

			protected override void OnMouseMove( MouseEventArgs me )
			{
				base.OnMouseMove(me);
				if ( me.Button == MouseButtons.Left )
				{			
					// While the left button is held, focus follows the pointer over the swatches,
					// but only when the point lies within Bounds and on a swatch.
					if ( Bounds.Contains( me.X, me.Y ) )
					{
						System.Drawing.Point p = this.Pixel2Point( me.X, me.Y );
						if ( p.X != -1 && p.Y != -1 && p != selection )
							MoveSelection( p );
					}
				}
			}

			protected override void OnMouseUp( MouseEventArgs me )
			{
				base.OnMouseUp(me);
				if ( me.Button == MouseButtons.Left )
				{
					// Releasing the left button over a swatch selects that cell's colour and
					// raises Picked, while a release in a gap does nothing.
					System.Drawing.Point p = this.Pixel2Point( me.X, me.Y  );
					if ( p.X != -1 && p.Y != -1 )
					{
						MoveSelection( p );						
						this.SelectedColor = PointToColor( selection.X, selection.Y );
						RaisePicked( System.EventArgs.Empty );
					}
				}
				else
					if ( me.Button == MouseButtons.Right )
				{
					// A right click opens the editor only for custom cells 48..63. For example, a
					// right click on cell (2, 7) gives index 58, which is custom slot 10.
					int index = PixelsToCell( me.X, me.Y );
					if ( index != -1 && index >= BaseSwatchCount && index < GridCellCount )
						LaunchDialog( index - BaseSwatchCount );
				}
			}

			protected override void OnPaint( System.Windows.Forms.PaintEventArgs pe )
			{
				// Fill background
				System.Drawing.Graphics graphics = pe.Graphics;
				// Clears the whole client area first because every swatch, border and focus mark
				// below is repainted from scratch.
				graphics.FillRectangle( new SolidBrush( BackColor ), ClientRectangle ); 

				Rectangle rect = new Rectangle();
				bool selected = false;

				// Draw palette cells
				for ( int j=0; j<GridColumns; j++ )
					for ( int i=0; i<GridRows; i++ )
					{
						Color c = CellToColor( this.PointToCell( j, i ) );
						this.PointToRect( j, i, ref rect );

						// The flag limits the selection border to the first matching cell in
						// column-by-column order, so a colour that appears on several swatches is
						// outlined once.
						if ( c.Equals( selectedColor ) && !selected )
						{
							ControlPaint.DrawBorder( 
								graphics, 
								Rectangle.Inflate( rect, 3, 3 ), 
								SystemColors.ControlText, 
								ButtonBorderStyle.Solid );
							selected = true;
						}
						
						if ( selection.X == j && selection.Y == i )
						{
							if ( Focused )
							{
								ControlPaint.DrawFocusRectangle( 
									graphics, 
									Rectangle.Inflate( rect, 4, 4 ), 
									SystemColors.ControlText, 
									SystemColors.Control );
							}
						}		

						// etched rectangle
						ControlPaint.DrawBorder(
							graphics, 
							Rectangle.Inflate( rect, 2, 2 ), 
							SystemColors.Control, 1, ButtonBorderStyle.Inset, 
							SystemColors.Control, 1, ButtonBorderStyle.Inset,
							SystemColors.Control, 1, ButtonBorderStyle.Inset,
							SystemColors.Control, 1, ButtonBorderStyle.Inset );			

						// set the color of the cell with a hard brush.
						graphics.FillRectangle( new SolidBrush( c ), rect );  

					}
			}

			/// <summary>
			/// F2 opens the editor for the focused cell only when that cell is custom, in which
			/// case the key is consumed; otherwise it gets default dialog-key handling.
			/// </summary>
			protected override bool ProcessDialogKey( Keys keyData )
			{
				if ( keyData == Keys.F2 )
				{
					int customIndex = PointToCell(selection.X, selection.Y);
					if ( customIndex >= BaseSwatchCount && customIndex < GridCellCount )
					{
						LaunchDialog( customIndex - BaseSwatchCount );
						return true;
					}
				}

				return base.ProcessDialogKey (keyData);
			}

			/// <summary>
			/// Clamps the requested cell into the 8 × 8 grid, so (-1, 5) becomes (0, 5). Only when
			/// the cell actually changes are the old and new cells repainted.
			/// </summary>
			private void MoveSelection( System.Drawing.Point newFocus )
			{
				if ( newFocus.X < 0 ) 
					newFocus.X = 0;

				if ( newFocus.Y < 0 ) 
					newFocus.Y = 0;

				if ( newFocus.X >= GridColumns ) 
					newFocus.X = GridColumns - 1;

				if ( newFocus.Y >= GridRows ) 
					newFocus.Y = GridRows - 1;

				if ( selection != newFocus )
				{
					InvalidateCell();
					selection = newFocus;
					InvalidateCell();
				}
			}

			#endregion
		}

		/// <summary>
		/// Win32 message constants and user32/kernel32 imports used by the colour dialog hook, plus
		/// helpers that pack and split 16-bit words.
		/// </summary>
		private class NativeMethods
		{
			public const int SwpHideWindow = 128;
			public const int WmInitDialog = 272;
			public const int WmCommand = 273;
			public const int DialogItemMessage = 211;

			[DllImport("user32.dll", EntryPoint = "SendDlgItemMessage", CharSet = CharSet.Auto)]
			public static extern IntPtr SendDlgItemMessage( IntPtr hDlg, int nIDDlgItem, int Msg, IntPtr wParam, IntPtr lParam );

			[DllImport("user32.dll", EntryPoint = "GetDlgItem", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern IntPtr GetDlgItem( IntPtr hWnd, int nIDDlgItem );

			[DllImport("user32.dll", EntryPoint = "EnableWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern bool EnableWindow( IntPtr hWnd, bool enable );

			[DllImport("user32.dll", EntryPoint = "SetWindowPos", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern bool SetWindowPos( IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags );

			[DllImport("user32.dll", EntryPoint = "GetDlgItemInt", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern int GetDlgItemInt( IntPtr hWnd, int nIDDlgItem, bool[] err, bool signed );

			[DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
			public static extern IntPtr PostMessage( IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam );

			[DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto)]
			public static extern IntPtr GetModuleHandle( string modName );

			public static int MakeLParam( int low, int high )
			{
				// Puts high in the upper 16 bits and the low 16 bits of low below it, so
				// MakeLParam(1, 0) gives 1.
				return (high << 16) | (low & 0xffff);
			}

			public static int HiWord( int n )
			{
				return (n >> 16) & 0xffff;
			}

			public static int LoWord( int n )
			{
				return n & 0xffff;
			}
		}

		/// <summary>
		/// ColorDialog whose hook hides its OK button and treats Add as the confirming action.
		/// Color stays Empty until Add is pressed.
		/// </summary>
		internal class CustomColorDialog : System.Windows.Forms.ColorDialog
		{
			/// <summary>
			/// Dialog control IDs used by the hook for the hue, saturation, luminosity, red, green
			/// and blue edit fields, the Add button and the solid-colour button.
			/// </summary>
			private const int HueEdit = 703;
			private const int SaturationEdit = 704;
			private const int LuminosityEdit = 705;
			private const int RedEdit = 706;
			private const int GreenEdit = 707;
			private const int BlueEdit = 708;
			private const int AddButton = 712;
			private const int SolidButton = 719;

			protected override IntPtr HookProc( IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam )
			{
				switch ( msg )
				{
					case NativeMethods.WmInitDialog:
						// Sends message DialogItemMessage with wParam 3 to each of the six value
						// edit fields when the dialog initialises.
						NativeMethods.SendDlgItemMessage( hWnd, HueEdit, NativeMethods.DialogItemMessage, (IntPtr) 3, IntPtr.Zero );
						NativeMethods.SendDlgItemMessage( hWnd, SaturationEdit, NativeMethods.DialogItemMessage, (IntPtr) 3, IntPtr.Zero );
						NativeMethods.SendDlgItemMessage( hWnd, LuminosityEdit, NativeMethods.DialogItemMessage, (IntPtr) 3, IntPtr.Zero );
						NativeMethods.SendDlgItemMessage( hWnd, RedEdit, NativeMethods.DialogItemMessage, (IntPtr) 3, IntPtr.Zero );
						NativeMethods.SendDlgItemMessage( hWnd, GreenEdit, NativeMethods.DialogItemMessage, (IntPtr) 3, IntPtr.Zero );
						NativeMethods.SendDlgItemMessage( hWnd, BlueEdit, NativeMethods.DialogItemMessage, (IntPtr) 3, IntPtr.Zero );

						// hide the solid color button
						IntPtr item = NativeMethods.GetDlgItem( hWnd, SolidButton );
						NativeMethods.EnableWindow( item, false );
						NativeMethods.SetWindowPos( item, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SwpHideWindow );

						// hide the OK button
						item = NativeMethods.GetDlgItem( hWnd, 1 );
						NativeMethods.EnableWindow( item, false );
						NativeMethods.SetWindowPos( item, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SwpHideWindow );

						// Starts Color as Empty, so the dialog has no colour until Add sets one.
						this.Color = Color.Empty;
						break;

					case NativeMethods.WmCommand:
						// The low word of a WM_COMMAND wParam carries the control ID, which is how
						// a press of Add is recognised.
						if ( AddButton == NativeMethods.LoWord( wParam.ToInt32() ) )
						{
							bool[] err = new bool[1];
							// Reads the red, green and blue fields as unsigned integers, and each
							// value is narrowed to a byte.
							byte red = (byte) NativeMethods.GetDlgItemInt( hWnd, RedEdit, err, false );
							byte green = (byte) NativeMethods.GetDlgItemInt( hWnd, GreenEdit, err, false );
							byte blue = (byte) NativeMethods.GetDlgItemInt( hWnd, BlueEdit, err, false );
							this.Color = Color.FromArgb( red, green, blue );

							// close the dialog as if OK had been pressed
							NativeMethods.PostMessage( hWnd, NativeMethods.WmCommand, (IntPtr) NativeMethods.MakeLParam( 1, 0 ), NativeMethods.GetDlgItem( hWnd, 1 ) );
							// Returns here without calling base.HookProc once Add has been
							// handled; the posted OK command then ends the dialog with a result
							// that is not Cancel.
							return IntPtr.Zero;
						}
						break;
				}

				return base.HookProc( hWnd, msg, wParam, lParam );
			}
		}
	}

}
