using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Chart.Graphics
{
	/// <summary>
	/// The fill of an area: transparent, a solid colour, a hatch pattern, a gradient between two
	/// colours or a picture. When drawn, it is fitted to the bounds of the shape it fills.
	/// </summary>
	[TypeConverter(typeof(Backdrop.Converter))]
	public class Backdrop : Item
	{
		private BackdropStyle style = BackdropStyle.Solid;
		private Color color = Color.White;
		private Color color2 = Color.Black;
		private int alpha = 255;
		private GradientType gradient = GradientType.Vertical;
		private HatchStyle pattern = HatchStyle.BackwardDiagonal;
		private System.Drawing.Image picture;
		private PicturePutStyle pictureAlignment = PicturePutStyle.Stretched;
		private RectangleF bounds = new RectangleF(0, 0, 100, 100);
		private bool isInvertedY;
		private global::ChartCore.BackdropElement coreObject;
		private int coreGeneration;

		public Backdrop()
		{
		}

		public Backdrop(Color color) : this(color, 255)
		{
		}

		public Backdrop(Color color, int alpha)
		{
			this.color = color;
			this.alpha = alpha;
		}

		public Backdrop(BackdropStyle style, Color color, Color color2, GradientType gradient, HatchStyle pattern)
		{
			this.style = style;
			this.color = color;
			this.color2 = color2;
			this.gradient = gradient;
			this.pattern = pattern;
		}

		[DefaultValue(BackdropStyle.Solid)]
		public BackdropStyle Style
		{
			get { return style; }
			set { style = value; NotifyOnAnyPropertyChange(value); }
		}

		public Color Color
		{
			get { return color; }
			set { color = value; NotifyOnAnyPropertyChange(value); }
		}

		public Color Color2
		{
			get { return color2; }
			set { color2 = value; NotifyOnAnyPropertyChange(value); }
		}

		/// <summary>Opacity 0..255 applied to both colours.</summary>
		[DefaultValue(255)]
		public int Alpha
		{
			get { return alpha; }
			set
			{
				if (value < 0 || value > 255)
					throw new ArgumentOutOfRangeException("Alpha");
				alpha = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		[DefaultValue(GradientType.Vertical)]
		public GradientType Gradient
		{
			get { return gradient; }
			set { gradient = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(HatchStyle.BackwardDiagonal)]
		public HatchStyle Pattern
		{
			get { return pattern; }
			set { pattern = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(null)]
		public System.Drawing.Image Picture
		{
			get { return picture; }
			set { picture = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(PicturePutStyle.Stretched)]
		public PicturePutStyle PictureAlignment
		{
			get { return pictureAlignment; }
			set { pictureAlignment = value; NotifyOnAnyPropertyChange(value); }
		}

		#region Drawing values

		internal BackdropStyle GraphicsBackdropStyle { get { return style; } }

		/// <summary>The first colour with Alpha applied; setting it sets the colour and makes Alpha 255.</summary>
		internal Color GraphicsColor1
		{
			get { return Color.FromArgb(alpha * color.A / 255, color); }
			set { color2 = GraphicsColor2; color = value; alpha = 255; }
		}

		internal Color GraphicsColor2
		{
			get { return Color.FromArgb(alpha * color2.A / 255, color2); }
			set { color = GraphicsColor1; color2 = value; alpha = 255; }
		}

		internal System.Drawing.Image GraphicsPicture { get { return picture; } }

		/// <summary>The rectangle the fill was last fitted to (gradients and pictures span it).</summary>
		internal RectangleF Bounds { get { return bounds; } }

		/// <summary>The fill is drawn on a plane whose y axis points up, so gradients and pictures are mirrored.</summary>
		internal bool IsInvertedY
		{
			get { return isInvertedY; }
			set { isInvertedY = value; }
		}

		/// <summary>Nothing shows: transparent, fully clear colours, or a picture fill without picture.</summary>
		internal bool IsInvisible
		{
			get
			{
				switch (style)
				{
					case BackdropStyle.Transparent:
						return true;
					case BackdropStyle.Picture:
						return picture == null;
					case BackdropStyle.Solid:
						return GraphicsColor1.A == 0;
					default:
						return GraphicsColor1.A == 0 && GraphicsColor2.A == 0;
				}
			}
		}

		/// <summary>Something behind the fill may show through it.</summary>
		[Browsable(false)]
		public bool HasTransparency
		{
			get
			{
				switch (style)
				{
					case BackdropStyle.Transparent:
						return true;
					case BackdropStyle.Picture:
						return picture == null || pictureAlignment != PicturePutStyle.Stretched && pictureAlignment != PicturePutStyle.Tiled
							|| (picture.Flags & (int)System.Drawing.Imaging.ImageFlags.HasAlpha) != 0;
					case BackdropStyle.Solid:
						return GraphicsColor1.A < 255;
					default:
						return GraphicsColor1.A < 255 || GraphicsColor2.A < 255;
				}
			}
		}

		internal void FitToRectangle(RectangleF rect)
		{
			bounds = rect;
		}

		internal void FitToRectangle(PointF[] points)
		{
			bounds = GraphicsMath.BoundingBox(points);
		}

		internal void SetBoundRect(RectangleF rect)
		{
			FitToRectangle(rect);
		}

		#endregion

		internal global::ChartCore.ObjectBase GetCoreObject(int generation)
		{
			if (((IGraphItem)this).IsDirty || coreObject == null || (generation != 0 && generation != coreGeneration))
			{
				coreObject = new global::ChartCore.BackdropElement(this);
				coreGeneration = generation;
				((IGraphItem)this).IsDirty = false;
			}
			return coreObject;
		}

		public override object Clone()
		{
			Backdrop clone = (Backdrop)base.Clone();
			clone.coreObject = null;
			return clone;
		}

		/// <summary>Takes the settings of another backdrop, keeping this object (the chart holds on to it).</summary>
		public void CopyFrom(Backdrop source)
		{
			if (source == null)
				return;
			style = source.style;
			color = source.color;
			color2 = source.color2;
			alpha = source.alpha;
			gradient = source.gradient;
			pattern = source.pattern;
			picture = source.picture;
			pictureAlignment = source.pictureAlignment;
			((IGraphItem)this).IsDirty = true;
		}

		public override bool Equals(object obj)
		{
			Backdrop b = obj as Backdrop;
			if (b == null)
				return false;
			return style == b.style && color == b.color && color2 == b.color2 && alpha == b.alpha && gradient == b.gradient
				&& pattern == b.pattern && picture == b.picture && pictureAlignment == b.pictureAlignment;
		}

		public override int GetHashCode()
		{
			return style.GetHashCode() ^ color.GetHashCode() ^ (color2.GetHashCode() << 1) ^ alpha ^ gradient.GetHashCode();
		}

		/// <summary>Converts the style name "(Default)" and instance descriptors.</summary>
		[Browsable(false)]
		public class Converter : Styling.StyleConverter
		{
			public Converter() : base(typeof(Backdrop)) { }
		}
	}
}

namespace DataDynamics.ActiveReports.Chart
{
	using System.Drawing;
	using System.ComponentModel;
	using Backdrop = DataDynamics.ActiveReports.Chart.Graphics.Backdrop;

	/// <summary>The backdrop of the chart control and of legends.</summary>
	[TypeConverter(typeof(BackdropItem.Converter))]
	public sealed class BackdropItem : Backdrop
	{
		public BackdropItem()
		{
		}

		public BackdropItem(Color color) : base(color)
		{
		}

		[Browsable(false)]
		public new class Converter : Styling.StyleConverter
		{
			public Converter() : base(typeof(BackdropItem)) { }
		}
	}
}
