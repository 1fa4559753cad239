using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataDynamics.GDI
{
	/// <summary>The saved states of a device context, each with the id it was saved under.</summary>
	internal class ContextStateStore
	{
		internal class SavedState
		{
			public int Id = -1;
			public Pen DrawPen;
			public Brush FillBrush;
			public Font TextFontW;
			public Color TextColor, BackColor;
			public DrawMode MixMode;
			public BackgroundMode BackgroundMode;
			public PolyFillMode PolyFillMode;
			public MapMode MapMode;
			public TextAlignment2 TextAlign;
			public int CharExtra;
			public Size WindowExt, ViewportExt;
			public Point WindowOrg, ViewportOrg;
			public Matrix World;
			public PointF PenPosition;
		}
	}

	/// <summary>
	/// The state of the device context a metafile is played on: its objects, modes, current
	/// position and the mapping of logical units to the page. A logical point goes through the
	/// world transform, then the window to viewport mapping, to device units; device units are
	/// scaled to page inches from the metafile's frame and placed at <see cref="CurrentPosition"/>.
	/// </summary>
	internal class GraphicsState
	{
		public Pen DrawPen = new Pen(Color.Black, 0);
		public Brush FillBrush = new SolidBrush(Color.White);
		public Font TextFontW = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Point);
		public Color TextColor = Color.Black;
		public Color BackColor = Color.White;
		/// <summary>The mix mode.</summary>
		public DrawMode MixMode = DrawMode.CopyPen;
		/// <summary>The background mode.</summary>
		public BackgroundMode BackgroundMode = GDI.BackgroundMode.Opaque;
		/// <summary>The polygon fill mode.</summary>
		public PolyFillMode PolyFillMode = GDI.PolyFillMode.Alternate;
		/// <summary>The mapping mode.</summary>
		public MapMode MapMode = GDI.MapMode.MM_TEXT;
		public TextAlignment2 TextAlign = TextAlignment2.TOP;
		/// <summary>The escapement of the text, in tenths of a degree.</summary>
		public int CharExtra;
		public float StrokeScale = 1;
		/// <summary>The resolution font heights are taken at, so that they come out in logical units.</summary>
		public float PageUnitAdjustment = 72;
		public GraphicsPath GPath;
		public bool UseGraphicsPath;
		/// <summary>The current position, in page coordinates.</summary>
		public PointF PenPosition;
		/// <summary>Where the frame of the metafile is placed on the page, in inches.</summary>
		public PointF CurrentPosition;
		public Size WindowExt = new Size(1, 1), ViewportExt = new Size(1, 1);
		public Point WindowOrg, ViewportOrg;
		public ArrayList OLEObjects = new ArrayList();
		private Matrix world = new Matrix();
		/// <summary>Device units to inches, and the device point at the frame's top left corner.</summary>
		internal float ScaleX = 1 / 96f, ScaleY = 1 / 96f;
		internal PointF FrameOrigin;
		private readonly ArrayList states = new ArrayList();

		/// <summary>The fill colour of the brush: empty for a pattern, transparent for the null brush.</summary>
		public Color FillColor
		{
			get
			{
				if (FillBrush is SolidBrush)
					return ((SolidBrush)FillBrush).Color.A == 0 ? Color.Transparent : ((SolidBrush)FillBrush).Color;
				if (FillBrush is HatchBrush)
					return ((HatchBrush)FillBrush).ForegroundColor;
				return Color.Empty;
			}
		}

		/// <summary>The pen width on the page, in inches; a zero width pen is one device unit wide.</summary>
		public float StrokeWidth
		{
			get
			{
				if (DrawPen.Width <= 0)
					return ScaleX * StrokeScale;
				PointF v = new PointF(DrawPen.Width, 0);
				TransformVector(ref v);
				return (float)Math.Sqrt(v.X * v.X + v.Y * v.Y) * StrokeScale;
			}
		}

		private PointF ToDevice(PointF p, bool vector)
		{
			PointF[] pts = { p };
			if (vector)
				world.TransformVectors(pts);
			else
				world.TransformPoints(pts);
			p = pts[0];
			if (MapMode == GDI.MapMode.MM_ISOTROPIC || MapMode == GDI.MapMode.MM_ANISOTROPIC)
			{
				float sx = WindowExt.Width == 0 ? 1 : (float)ViewportExt.Width / WindowExt.Width;
				float sy = WindowExt.Height == 0 ? 1 : (float)ViewportExt.Height / WindowExt.Height;
				if (vector)
					return new PointF(p.X * sx, p.Y * sy);
				return new PointF((p.X - WindowOrg.X) * sx + ViewportOrg.X, (p.Y - WindowOrg.Y) * sy + ViewportOrg.Y);
			}
			return vector ? p : new PointF(p.X - WindowOrg.X + ViewportOrg.X, p.Y - WindowOrg.Y + ViewportOrg.Y);
		}

		public void TransformPoint(ref PointF p)
		{
			PointF d = ToDevice(p, false);
			p = new PointF(CurrentPosition.X + (d.X - FrameOrigin.X) * ScaleX, CurrentPosition.Y + (d.Y - FrameOrigin.Y) * ScaleY);
		}

		public void TransformPoints(PointF[] points)
		{
			for (int i = 0; i < points.Length; i++)
				TransformPoint(ref points[i]);
		}

		private void TransformVector(ref PointF v)
		{
			PointF d = ToDevice(v, true);
			v = new PointF(d.X * ScaleX, d.Y * ScaleY);
		}

		/// <summary>Maps a logical extent to points on the page, e.g. a font height.</summary>
		public void TransformSize(ref PointF size)
		{
			TransformVector(ref size);
			size = new PointF(Math.Abs(size.X * 72), Math.Abs(size.Y * 72));
		}

		public RectangleF TransformRectangle(Rectangle r)
		{
			PointF a = r.Location, b = new PointF(r.Right, r.Bottom);
			TransformPoint(ref a);
			TransformPoint(ref b);
			return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
		}

		public void SetTransform(Matrix matrix)
		{
			world = matrix.Clone();
		}

		public void MultiplyTransform(Matrix matrix, MatrixOrder order)
		{
			world.Multiply(matrix, order);
		}

		/// <summary>The current state as a saved state; setting it makes a saved state current.</summary>
		public ContextStateStore.SavedState ClipPath
		{
			get
			{
				ContextStateStore.SavedState s = new ContextStateStore.SavedState();
				s.DrawPen = DrawPen; s.FillBrush = FillBrush; s.TextFontW = TextFontW;
				s.TextColor = TextColor; s.BackColor = BackColor; s.MixMode = MixMode;
				s.BackgroundMode = BackgroundMode; s.PolyFillMode = PolyFillMode; s.MapMode = MapMode;
				s.TextAlign = TextAlign; s.CharExtra = CharExtra; s.WindowExt = WindowExt; s.ViewportExt = ViewportExt;
				s.WindowOrg = WindowOrg; s.ViewportOrg = ViewportOrg; s.World = world.Clone(); s.PenPosition = PenPosition;
				return s;
			}
			set
			{
				DrawPen = value.DrawPen; FillBrush = value.FillBrush; TextFontW = value.TextFontW;
				TextColor = value.TextColor; BackColor = value.BackColor; MixMode = value.MixMode;
				BackgroundMode = value.BackgroundMode; PolyFillMode = value.PolyFillMode; MapMode = value.MapMode;
				TextAlign = value.TextAlign; CharExtra = value.CharExtra; WindowExt = value.WindowExt; ViewportExt = value.ViewportExt;
				WindowOrg = value.WindowOrg; ViewportOrg = value.ViewportOrg; world = value.World.Clone(); PenPosition = value.PenPosition;
			}
		}

		public void SaveState()
		{
			SaveState(-1);
		}

		public void SaveState(int id)
		{
			ContextStateStore.SavedState s = ClipPath;
			s.Id = id;
			states.Add(s);
		}

		/// <summary>
		/// Restores a saved state: a negative value counts back from the last one saved, a positive
		/// one is the number of the state. Returns how many states were taken off.
		/// </summary>
		public int RestoreState(int relative)
		{
			int keep = relative < 0 ? states.Count + relative : relative - 1;
			if (keep < 0 || keep >= states.Count)
				return 0;
			int count = states.Count - keep;
			ClipPath = (ContextStateStore.SavedState)states[keep];
			states.RemoveRange(keep, count);
			return count;
		}

		/// <summary>
		/// Restores the last state saved under an id and takes it off with all saved after it;
		/// returns them from the oldest on, or null when no state has the id.
		/// </summary>
		public ContextStateStore.SavedState[] RestoreStateReturnStack(int id)
		{
			int at = states.Count - 1;
			while (at >= 0 && ((ContextStateStore.SavedState)states[at]).Id != id)
				at--;
			if (at < 0)
				return null;
			ContextStateStore.SavedState[] result = (ContextStateStore.SavedState[])states.GetRange(at, states.Count - at).ToArray(typeof(ContextStateStore.SavedState));
			ClipPath = result[0];
			states.RemoveRange(at, result.Length);
			return result;
		}
	}
}
