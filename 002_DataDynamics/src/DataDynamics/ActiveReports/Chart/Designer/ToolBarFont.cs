/*
 * Provides a toolbar control that edits a FontInfo object in place: its face, size, bold, italic
 * and underline flags, color and angle, and optionally the alignment of a text object, reached
 * through reflection. Callers load a value through SetFont, SetTitle, ApplyFont or Value, and
 * SetTools then copies the font's fields into the toolbar buttons. Button clicks and drop-downs go
 * through FontValueChange(ToolBarButton), which writes the state of the chosen button back into
 * that same FontInfo. A pick from the style drop-down copies a whole template through
 * FontValueChange(FontInfo). FontInfo is a reference type, so edits reach the caller's object
 * directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using DataDynamics.ActiveReports.Chart.Designer.PropertyEditors;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using System.CodeDom;
using System.CodeDom.Compiler;

using Microsoft.Win32;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	internal class ToolBarFont : UserControl, IValueEditor
	{
		private ChartToolBar toolBarFontStyle;
		private StyleDropDownItem chooseStyle;
		private ToolBarButton tb4Sep1;
		private FontFamilyEditor tbFontFace;
		private ToolBarButton tb4Sep2;
		private NumericListEditor tbFontSize;
		private ToolBarButton tb4Sep3;
		private ToolBarButton tbFontBold;
		private ToolBarButton tbFontItalic;
		private ToolBarButton tbFontUnderline;
		private ColorEditor chooseTextColor;
		private ImageList imageList1;
		private TextAlignEditor tbTextAlign;
		private ToolBarButton tbSep5;
		private TextAngleEditor chooseAngle;
		private Label labelStyle;
		private System.ComponentModel.IContainer components;

		public ToolBarFont() : this(false)
		{
		}

		public ToolBarFont(bool isStyleAvailable)
		{		
			InitializeComponent();	
			chooseStyle.ValueType = typeof(FontInfo);
			chooseStyle.valueChanged += new TemplateChangedHandler(ToolBarFont_StyleChanged);		
		
			// Matches the control's height to the toolbar, which InitializeComponent has just
			// built.
			Height = toolBarFontStyle.Height;
			toolBarFontStyle.ButtonSize = Size.Empty;
			if(isStyleAvailable)
			{
				StyleAvailable = true;
			}
		}

		/// <summary>
		/// Holds the object being edited. textObject and textAlignProperty are always set together,
		/// and both stay null unless the alignment button is shown.
		/// </summary>
		private FontInfo fontInfo = null;
		private object textObject = null;
		private PropertyInfo textAlignProperty = null;
		/// <summary>
		/// The label and the style drop-down are shown or hidden as a pair, and the getter reads
		/// only the drop-down.
		/// </summary>
		public bool StyleAvailable
		{
			get
			{
				return chooseStyle.Visible;
			}
			set
			{
				chooseStyle.Visible = labelStyle.Visible = value;
			}
		}

		public void SetFont(FontInfo font)
		{
			ApplyFont(font, null, null);
		}
		/// <summary>
		/// Passes the title's Alignment property so that the alignment button edits the title
		/// directly. A null title clears the font and hides the alignment button.
		/// </summary>
		public void SetTitle(Title title)
		{
			if(title != null)
			{
				ApplyFont(title.Font, title, typeof(Title).GetProperty("Alignment"));
			}
			else
			{
				SetFont(null);
			}
		}
		/// <summary>
		/// Layout is suspended only when the alignment button's visibility actually changes. The
		/// property value is cast to Alignment, so the property must be of that type. When font is
		/// null, the buttons keep their previous values.
		/// </summary>
		public void ApplyFont(FontInfo font, object textObject, PropertyInfo textAlignProperty)
		{
			fontInfo = font;
			bool showTextAlign = textAlignProperty != null && textObject != null;
			if(tbTextAlign.Visible != showTextAlign)
			{
				this.SuspendLayout();
				tbTextAlign.Visible = showTextAlign;
				this.ResumeLayout(true);
			}

			if(tbTextAlign.Visible)
			{
				this.textObject = textObject;
				this.textAlignProperty = textAlignProperty;
				tbTextAlign.SelectedAlignment = (Alignment)textAlignProperty.GetValue(textObject, null);
			}
			else
			{
				this.textObject = null;
				this.textAlignProperty = null;
			}

			if(font != null)
			{
				chooseStyle.StoredValue = fontInfo;	
				SetTools();		
				chooseStyle.RefreshName();
			}
		}

		/// <summary>
		/// If the value set is not a FontInfo, the `as` cast gives null, which clears the editor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				return fontInfo;
			}
			set
			{
				SetFont(value as FontInfo);
			}
		}

		/// <summary>
		/// Font size and angle are truncated to int, so a size of 10.5 shows as 10.
		/// </summary>
		private void SetTools()
		{
			if(fontInfo == null)
			{
				return;
			}
			chooseTextColor.SelectedColor = fontInfo.Color;
			chooseAngle.Angle = (int)fontInfo.Angle;

			tbFontFace.FontFamilyName = fontInfo.Font.Name;
			tbFontSize.NumericValue = (int)fontInfo.Font.Size;

			tbFontBold.Pushed = fontInfo.Font.Bold;
			tbFontItalic.Pushed = fontInfo.Font.Italic;
			tbFontUnderline.Pushed = fontInfo.Font.Underline;

			toolBarFontStyle.Invalidate();
		}

		/// <summary>
		/// Rebuilds the Font from the template's parts and keeps the old font if the constructor
		/// throws. SetTools still runs when either side is null and returns early when fontInfo is
		/// null.
		/// </summary>
		private void FontValueChange(FontInfo template)
		{
			if(template != null && fontInfo != null)
			{
				fontInfo.Color = template.Color;
				fontInfo.Angle = template.Angle;
				Font oldFont = fontInfo.Font;
				try
				{
					fontInfo.Font = new Font(template.Font.Name, template.Font.Size, template.Font.Style, template.Font.Unit, template.Font.GdiCharSet, template.Font.GdiVerticalFont);
				}
				catch
				{
					MessageBox.Show(this, "invalid font!");
					fontInfo.Font = oldFont;
				}
			}
			SetTools();
			toolBarFontStyle.Invalidate(true);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(ToolBarFont));
			this.toolBarFontStyle = new DataDynamics.ActiveReports.Chart.Designer.ChartToolBar();
			this.chooseStyle = new StyleDropDownItem();
			this.tb4Sep1 = new ToolBarButton();
			this.tbFontFace = new FontFamilyEditor();
			this.tb4Sep2 = new ToolBarButton();
			this.tbFontSize = new NumericListEditor();
			this.tb4Sep3 = new ToolBarButton();
			this.tbFontBold = new ToolBarButton();
			this.tbFontItalic = new ToolBarButton();
			this.tbFontUnderline = new ToolBarButton();
			this.tbTextAlign = new TextAlignEditor();
			this.tb4Sep4 = new ToolBarButton();
			this.chooseTextColor = new ColorEditor();
			this.tbSep5 = new System.Windows.Forms.ToolBarButton();
			this.chooseAngle = new TextAngleEditor();
			this.imageList1 = new ImageList(this.components);
			this.labelStyle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// toolBarFontStyle
			// 
			this.toolBarFontStyle.AccessibleDescription = resources.GetString("toolBarFontStyle.AccessibleDescription");
			this.toolBarFontStyle.AccessibleName = resources.GetString("toolBarFontStyle.AccessibleName");
			this.toolBarFontStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarFontStyle.Anchor")));
			this.toolBarFontStyle.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarFontStyle.Appearance")));
			this.toolBarFontStyle.AutoSize = ((bool)(resources.GetObject("toolBarFontStyle.AutoSize")));
			this.toolBarFontStyle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarFontStyle.BackgroundImage")));
			this.toolBarFontStyle.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.chooseStyle,
																						this.tb4Sep1,
																						this.tbFontFace,
																						this.tb4Sep2,
																						this.tbFontSize,
																						this.tb4Sep3,
																						this.tbFontBold,
																						this.tbFontItalic,
																						this.tbFontUnderline,
																						this.tbTextAlign,
																						this.tb4Sep4,
																						this.chooseTextColor,
																						this.tbSep5,
																						this.chooseAngle});
			this.toolBarFontStyle.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarFontStyle.ButtonSize")));
			this.toolBarFontStyle.Divider = false;
			this.toolBarFontStyle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarFontStyle.Dock")));
			this.toolBarFontStyle.DropDownArrows = ((bool)(resources.GetObject("toolBarFontStyle.DropDownArrows")));
			this.toolBarFontStyle.Enabled = ((bool)(resources.GetObject("toolBarFontStyle.Enabled")));
			this.toolBarFontStyle.Font = ((System.Drawing.Font)(resources.GetObject("toolBarFontStyle.Font")));
			this.toolBarFontStyle.ImageList = this.imageList1;
			this.toolBarFontStyle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarFontStyle.ImeMode")));
			this.toolBarFontStyle.Location = ((System.Drawing.Point)(resources.GetObject("toolBarFontStyle.Location")));
			this.toolBarFontStyle.Name = "toolBarFontStyle";
			this.toolBarFontStyle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarFontStyle.RightToLeft")));
			this.toolBarFontStyle.ShowToolTips = ((bool)(resources.GetObject("toolBarFontStyle.ShowToolTips")));
			this.toolBarFontStyle.Size = ((System.Drawing.Size)(resources.GetObject("toolBarFontStyle.Size")));
			this.toolBarFontStyle.TabIndex = ((int)(resources.GetObject("toolBarFontStyle.TabIndex")));
			this.toolBarFontStyle.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarFontStyle.TextAlign")));
			this.toolBarFontStyle.Visible = ((bool)(resources.GetObject("toolBarFontStyle.Visible")));
			this.toolBarFontStyle.Wrappable = ((bool)(resources.GetObject("toolBarFontStyle.Wrappable")));
			this.toolBarFontStyle.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.fontToolBar_ButtonDropDown);
			this.toolBarFontStyle.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.fontToolBar_ButtonClick);
			// 
			// chooseStyle
			// 
			this.chooseStyle.Enabled = ((bool)(resources.GetObject("chooseStyle.Enabled")));
			this.chooseStyle.ImageIndex = ((int)(resources.GetObject("chooseStyle.ImageIndex")));
			this.chooseStyle.ValueType = null;
			this.chooseStyle.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseStyle.Text = resources.GetString("chooseStyle.Text");
			this.chooseStyle.ToolTipText = resources.GetString("chooseStyle.ToolTipText");
			this.chooseStyle.Visible = ((bool)(resources.GetObject("chooseStyle.Visible")));
			// 
			// tb4Sep1
			// 
			this.tb4Sep1.Enabled = ((bool)(resources.GetObject("tb4Sep1.Enabled")));
			this.tb4Sep1.ImageIndex = ((int)(resources.GetObject("tb4Sep1.ImageIndex")));
			this.tb4Sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tb4Sep1.Text = resources.GetString("tb4Sep1.Text");
			this.tb4Sep1.ToolTipText = resources.GetString("tb4Sep1.ToolTipText");
			this.tb4Sep1.Visible = ((bool)(resources.GetObject("tb4Sep1.Visible")));
			// 
			// tbFontFace
			// 
			this.tbFontFace.Enabled = ((bool)(resources.GetObject("tbFontFace.Enabled")));
			this.tbFontFace.FontFamilyName = "";
			this.tbFontFace.ImageIndex = ((int)(resources.GetObject("tbFontFace.ImageIndex")));
			this.tbFontFace.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbFontFace.Text = resources.GetString("tbFontFace.Text");
			this.tbFontFace.ToolTipText = resources.GetString("tbFontFace.ToolTipText");
			this.tbFontFace.Visible = ((bool)(resources.GetObject("tbFontFace.Visible")));
			// 
			// tb4Sep2
			// 
			this.tb4Sep2.Enabled = ((bool)(resources.GetObject("tb4Sep2.Enabled")));
			this.tb4Sep2.ImageIndex = ((int)(resources.GetObject("tb4Sep2.ImageIndex")));
			this.tb4Sep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tb4Sep2.Text = resources.GetString("tb4Sep2.Text");
			this.tb4Sep2.ToolTipText = resources.GetString("tb4Sep2.ToolTipText");
			this.tb4Sep2.Visible = ((bool)(resources.GetObject("tb4Sep2.Visible")));
			// 
			// tbFontSize
			// 
			this.tbFontSize.Enabled = ((bool)(resources.GetObject("tbFontSize.Enabled")));
			this.tbFontSize.NumericValue = -1;
			this.tbFontSize.ImageIndex = ((int)(resources.GetObject("tbFontSize.ImageIndex")));
			this.tbFontSize.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbFontSize.Text = resources.GetString("tbFontSize.Text");
			this.tbFontSize.ToolTipText = resources.GetString("tbFontSize.ToolTipText");
			this.tbFontSize.Visible = ((bool)(resources.GetObject("tbFontSize.Visible")));
			// 
			// tb4Sep3
			// 
			this.tb4Sep3.Enabled = ((bool)(resources.GetObject("tb4Sep3.Enabled")));
			this.tb4Sep3.ImageIndex = ((int)(resources.GetObject("tb4Sep3.ImageIndex")));
			this.tb4Sep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tb4Sep3.Text = resources.GetString("tb4Sep3.Text");
			this.tb4Sep3.ToolTipText = resources.GetString("tb4Sep3.ToolTipText");
			this.tb4Sep3.Visible = ((bool)(resources.GetObject("tb4Sep3.Visible")));
			// 
			// tbFontBold
			// 
			this.tbFontBold.Enabled = ((bool)(resources.GetObject("tbFontBold.Enabled")));
			this.tbFontBold.ImageIndex = ((int)(resources.GetObject("tbFontBold.ImageIndex")));
			this.tbFontBold.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbFontBold.Text = resources.GetString("tbFontBold.Text");
			this.tbFontBold.ToolTipText = resources.GetString("tbFontBold.ToolTipText");
			this.tbFontBold.Visible = ((bool)(resources.GetObject("tbFontBold.Visible")));
			// 
			// tbFontItalic
			// 
			this.tbFontItalic.Enabled = ((bool)(resources.GetObject("tbFontItalic.Enabled")));
			this.tbFontItalic.ImageIndex = ((int)(resources.GetObject("tbFontItalic.ImageIndex")));
			this.tbFontItalic.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbFontItalic.Text = resources.GetString("tbFontItalic.Text");
			this.tbFontItalic.ToolTipText = resources.GetString("tbFontItalic.ToolTipText");
			this.tbFontItalic.Visible = ((bool)(resources.GetObject("tbFontItalic.Visible")));
			// 
			// tbFontUnderline
			// 
			this.tbFontUnderline.Enabled = ((bool)(resources.GetObject("tbFontUnderline.Enabled")));
			this.tbFontUnderline.ImageIndex = ((int)(resources.GetObject("tbFontUnderline.ImageIndex")));
			this.tbFontUnderline.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbFontUnderline.Text = resources.GetString("tbFontUnderline.Text");
			this.tbFontUnderline.ToolTipText = resources.GetString("tbFontUnderline.ToolTipText");
			this.tbFontUnderline.Visible = ((bool)(resources.GetObject("tbFontUnderline.Visible")));
			// 
			// tbTextAlign
			// 
			this.tbTextAlign.Enabled = ((bool)(resources.GetObject("tbTextAlign.Enabled")));
			this.tbTextAlign.ImageIndex = ((int)(resources.GetObject("tbTextAlign.ImageIndex")));
			this.tbTextAlign.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbTextAlign.Text = resources.GetString("tbTextAlign.Text");
			this.tbTextAlign.ToolTipText = resources.GetString("tbTextAlign.ToolTipText");
			this.tbTextAlign.Visible = ((bool)(resources.GetObject("tbTextAlign.Visible")));
			// 
			// tb4Sep4
			// 
			this.tb4Sep4.Enabled = ((bool)(resources.GetObject("tb4Sep4.Enabled")));
			this.tb4Sep4.ImageIndex = ((int)(resources.GetObject("tb4Sep4.ImageIndex")));
			this.tb4Sep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tb4Sep4.Text = resources.GetString("tb4Sep4.Text");
			this.tb4Sep4.ToolTipText = resources.GetString("tb4Sep4.ToolTipText");
			this.tb4Sep4.Visible = ((bool)(resources.GetObject("tb4Sep4.Visible")));
			// 
			// chooseTextColor
			// 
			this.chooseTextColor.Enabled = ((bool)(resources.GetObject("chooseTextColor.Enabled")));
			this.chooseTextColor.ImageIndex = ((int)(resources.GetObject("chooseTextColor.ImageIndex")));
			this.chooseTextColor.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseTextColor.Text = resources.GetString("chooseTextColor.Text");
			this.chooseTextColor.ToolTipText = resources.GetString("chooseTextColor.ToolTipText");
			this.chooseTextColor.Visible = ((bool)(resources.GetObject("chooseTextColor.Visible")));
			// 
			// tbSep5
			// 
			this.tbSep5.Enabled = ((bool)(resources.GetObject("tbSep5.Enabled")));
			this.tbSep5.ImageIndex = ((int)(resources.GetObject("tbSep5.ImageIndex")));
			this.tbSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbSep5.Text = resources.GetString("tbSep5.Text");
			this.tbSep5.ToolTipText = resources.GetString("tbSep5.ToolTipText");
			this.tbSep5.Visible = ((bool)(resources.GetObject("tbSep5.Visible")));
			// 
			// chooseAngle
			// 
			this.chooseAngle.Angle = 0;
			this.chooseAngle.Enabled = ((bool)(resources.GetObject("chooseAngle.Enabled")));
			this.chooseAngle.ImageIndex = ((int)(resources.GetObject("chooseAngle.ImageIndex")));
			this.chooseAngle.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.chooseAngle.Text = resources.GetString("chooseAngle.Text");
			this.chooseAngle.ToolTipText = resources.GetString("chooseAngle.ToolTipText");
			this.chooseAngle.Visible = ((bool)(resources.GetObject("chooseAngle.Visible")));
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Lime;
			// 
			// labelStyle
			// 
			this.labelStyle.AccessibleDescription = resources.GetString("labelStyle.AccessibleDescription");
			this.labelStyle.AccessibleName = resources.GetString("labelStyle.AccessibleName");
			this.labelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelStyle.Anchor")));
			this.labelStyle.AutoSize = ((bool)(resources.GetObject("labelStyle.AutoSize")));
			this.labelStyle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelStyle.Dock")));
			this.labelStyle.Enabled = ((bool)(resources.GetObject("labelStyle.Enabled")));
			this.labelStyle.Font = ((System.Drawing.Font)(resources.GetObject("labelStyle.Font")));
			this.labelStyle.Image = ((System.Drawing.Image)(resources.GetObject("labelStyle.Image")));
			this.labelStyle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStyle.ImageAlign")));
			this.labelStyle.ImageIndex = ((int)(resources.GetObject("labelStyle.ImageIndex")));
			this.labelStyle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelStyle.ImeMode")));
			this.labelStyle.Location = ((System.Drawing.Point)(resources.GetObject("labelStyle.Location")));
			this.labelStyle.Name = "labelStyle";
			this.labelStyle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelStyle.RightToLeft")));
			this.labelStyle.Size = ((System.Drawing.Size)(resources.GetObject("labelStyle.Size")));
			this.labelStyle.TabIndex = ((int)(resources.GetObject("labelStyle.TabIndex")));
			this.labelStyle.Text = resources.GetString("labelStyle.Text");
			this.labelStyle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelStyle.TextAlign")));
			this.labelStyle.Visible = ((bool)(resources.GetObject("labelStyle.Visible")));
			// 
			// ToolBarFont
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.toolBarFontStyle);
			this.Controls.Add(this.labelStyle);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ToolBarFont";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}

		#endregion

		System.Windows.Forms.ToolBarButton tb4Sep4;

		/// <summary>
		/// Hosted buttons open their own drop-down first. Style picks are left out here because
		/// they arrive through ToolBarFont_StyleChanged.
		/// </summary>
		private void fontToolBar_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button is HostedToolBarButton)
			{
				(e.Button as HostedToolBarButton).DoDropDown();
			}
			if(e.Button != chooseStyle)
			{
				FontValueChange(e.Button);
				chooseStyle.RefreshName();
			}
		}

		private void ToolBarFont_StyleChanged(object sender, object templateObject)
		{
			if(sender == chooseStyle)
			{
				FontValueChange(templateObject as FontInfo);
			}
		}

		private void fontToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			FontValueChange(e.Button);
			chooseStyle.RefreshName();
		}

		/// <summary>
		/// Color, angle and alignment each write one field. Any other button rebuilds the Font from
		/// every face, size and style control at once, keeping the old unit, character set and
		/// vertical flag. With Bold and Underline pushed, for example, the style becomes
		/// Bold|Underline.
		/// </summary>
		private void FontValueChange(ToolBarButton button)
		{
			if(fontInfo == null)
			{
				return;
			}
			if(button == chooseTextColor)
			{
				fontInfo.Color = chooseTextColor.SelectedColor;
			}
			else if(button == chooseAngle)
			{
				fontInfo.Angle = chooseAngle.Angle;
			}
			else if(button == tbTextAlign)
			{
				if(textObject != null)
				{
					// textObject is set only while the alignment button is visible, so the
					// reflection call needs both fields.
					this.textAlignProperty.SetValue(textObject, tbTextAlign.SelectedAlignment, null); 
				}
			}
			else
			{
				Font oldFont = fontInfo.Font;
				try
				{
					// The Font constructor throws for a size of zero or less, such as the size
					// editor's initial -1, and the previous font is then restored.
					fontInfo.Font = new Font(tbFontFace.FontFamilyName, tbFontSize.NumericValue, (tbFontBold.Pushed ? System.Drawing.FontStyle.Bold : 0) | (tbFontItalic.Pushed ? System.Drawing.FontStyle.Italic : 0) | (tbFontUnderline.Pushed ? System.Drawing.FontStyle.Underline : 0), oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);
				}
				catch
				{
					MessageBox.Show(this, "invalid font!");
					fontInfo.Font = oldFont;
				}
			}
		}
	}
}
