using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	/// <summary>A designer or wizard form that SharpGraph opens on itself.</summary>
	internal interface ISGDesigner
	{
		void Init(SharpGraph control, IDesignerHost designerHost, params object[] extraParameters);
		Item ActiveItem { get; set; }
	}

	/// <summary>A page of the designer form that edits one of the chart's collections.</summary>
	internal interface IDesignerEditor
	{
		CollectionEditor Editor { set; }
		ChartDesignerForm Form { set; }
		SharpGraph Chart { set; }
		void OnCollectionChange(CollectionChangeKind type);
		void OnSelectionChange(object selectedItem);
		void OnItemAddEvent(out object newItem);
		bool ActivateItem(ArrayList parentCollection);
	}

	internal enum CollectionChangeKind { ADD, DELETE, LoadItemsFinished, area, legend }

	/// <summary>Draws a tool bar button's face.</summary>
	internal interface IItemPainter
	{
		void Draw(System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot);
	}

	/// <summary>Draws the items of a drop-down list and takes the picked one.</summary>
	internal interface IListItemPainter
	{
		void DrawItem(System.Drawing.Graphics g, Rectangle bounds, int index, bool selected);
		void Picked();
	}

	/// <summary>A drop-down host that closes when its content has been picked.</summary>
	internal interface IFormCloser
	{
		void OnClose();
	}

	internal delegate void ItemEditHandler(object sender, GridSizeEventArgs e);
	internal delegate void ItemEventHandler(object sender, GridSizeEventArgs e);
	internal delegate void NotifyHandler(object sender, EventArgs e);
	internal delegate void PropertyPaneHandler(CustomPropertyPane sender);
	internal delegate void TemplateChangedHandler(object sender, object templateObject);
	internal delegate void PickerEventHandler(object sender, ColorChangedEventArgs e);
	internal delegate void ItemChangedHandler(object sender, PanelStateChangedEventArgs e);

	/// <summary>Expanded or collapsed state of a YaPanel (the value indexes its arrow images).</summary>
	internal enum DesignerPage { Expanded = 0, Default = 0, Panel3D = 0, ALL_SHOW = 0, Professional = 0, Normal = 0, Collapsed = 1, ONLY_SHOW = 1, Disabled = 1 }

	/// <summary>Border of a StepBar: none, a thin frame, or the top edge only (inset in a list of steps).</summary>
	internal enum ItemKind { NoBorder = 0, Zero = 0, Thin = 1, One = 1, Inset = 2 }

	/// <summary>A step of the designer or the wizard: its title bar, its page type and the page once made.</summary>
	internal class StepDescriptor
	{
		public StepBar statusPage;
		public Type typeFormControl;
		public Control formControlInstance;
		public bool enabledPreview;
		public string stepDescription;

		public StepDescriptor(StepBar statusPage, Type formType, bool isPreviewAvailable, string description)
		{
			this.statusPage = statusPage;
			typeFormControl = formType;
			enabledPreview = isPreviewAvailable;
			stepDescription = description;
		}

		public Type Type { get { return typeFormControl; } }

		public Control Control
		{
			get { return formControlInstance; }
			set { formControlInstance = value; }
		}

		/// <summary>The page is made on the first visit and kept.</summary>
		public bool isControlLoaded { get { return formControlInstance != null; } }

		public bool isInited { get { return formControlInstance != null; } }
	}

	/// <summary>Colour pairs of the designer's gradient buttons.</summary>
	internal sealed class Gradients
	{
		private Gradients()
		{
		}

		internal struct ButtonColorSet
		{
			public readonly Color ColorStart;
			public readonly Color ColorEnd;

			public ButtonColorSet(Color color) : this(color, color)
			{
			}

			public ButtonColorSet(Color start, Color end)
			{
				ColorStart = start;
				ColorEnd = end;
			}

			public Color Color1 { get { return ColorStart; } }
			public Color Color2 { get { return ColorEnd; } }
		}
	}

	/// <summary>The designer's colour scheme.</summary>
	internal sealed class ChartColors
	{
		private ChartColors()
		{
		}

		public static readonly Color ColorDefault = SystemColors.Control;
		public static readonly Color LightGray = Color.FromArgb(235, 235, 235);
		public static readonly Color BorderColor = SystemColors.ControlDark;
		public static readonly Color BorderColorHot = Color.FromArgb(49, 106, 197);
		public static readonly Color Selected1 = Color.FromArgb(255, 200, 80);
		public static readonly Color ButtonBackColor1 = Color.FromArgb(224, 224, 224);
		public static readonly Color ButtonBackColorHot1 = Color.FromArgb(255, 244, 204);
		public static readonly Color ButtonBackColorHot2 = Color.FromArgb(255, 208, 145);
		public static readonly Color ScrollbarNormal1 = Color.FromArgb(240, 240, 240);
		public static readonly Color ScrollbarNormal2 = Color.FromArgb(214, 214, 214);
		public static readonly Color ScrollbarHot1 = ButtonBackColorHot1;
		public static readonly Color ScrollbarHot2 = ButtonBackColorHot2;
		public static readonly Color ScrollbarPressed1 = Color.FromArgb(254, 145, 78);
		public static readonly Color ScrollbarPressed2 = Color.FromArgb(255, 211, 142);
	}

	/// <summary>Colours of the designer's captions, panels and pages.</summary>
	internal sealed class Theme
	{
		private Theme()
		{
		}

		public static readonly Color DropDownBackColor = SystemColors.Window;
		public static readonly Color GridLineColor = SystemColors.ControlLight;
		public static readonly Color PanelCaptionTop = Color.FromArgb(89, 135, 214);
		public static readonly Color PanelCaptionBottom = Color.FromArgb(3, 56, 147);
		public static readonly Color CaptionNormalFrom = Color.FromArgb(227, 239, 255);
		public static readonly Color CaptionNormalTo = Color.FromArgb(173, 209, 255);
		public static readonly Color CaptionActiveTop = Color.FromArgb(255, 244, 204);
		public static readonly Color CaptionNotActiveTop = Color.FromArgb(255, 208, 145);
		public static readonly Color CaptionNotActiveBorder = Color.FromArgb(0, 45, 150);
		public static readonly Color PAGE_BACK_STA_COL = Color.FromArgb(89, 135, 214);
		public static readonly Color PAGE_BACK_END_COL = Color.FromArgb(3, 56, 147);
		public static readonly Color STEP_PREVIEW_OUTER_BACK_COL = Color.FromArgb(214, 223, 247);
	}

	/// <summary>Colours of the designer's tab controls.</summary>
	internal sealed class DesignerColors
	{
		private DesignerColors()
		{
		}

		public static readonly Color WhiteTab = Color.White;
		public static readonly Color TabsLine = Color.FromArgb(127, 157, 185);
		public static readonly Color WhitePen = Color.White;
	}
}

namespace DataDynamics.ActiveReports.Chart.Designer.PropertyEditors
{
	/// <summary>An editor control that shows and edits one property value.</summary>
	internal interface IValueEditor
	{
		object Value { get; set; }
	}
}

namespace DataDynamics.ActiveReports.Chart.Wizard
{
	/// <summary>A page of the chart wizard.</summary>
	internal interface IWizardPage
	{
		WizardForm Host { set; }
		void OnDatasourceChanged();
	}
}
