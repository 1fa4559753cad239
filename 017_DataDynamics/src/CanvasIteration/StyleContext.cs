using System;
using System.Collections;
using System.Drawing;
using App.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace CanvasIteration
{
	/// <summary>
	/// The drawing state while the Excel export walks a page's canvas items (colours, font,
	/// alignment, angle, clip, section and control); each layout element keeps a copy.
	/// </summary>
	internal class StyleContext : ICloneable
	{
		private Page page;
		private Color backColor;
		private Stack savedClips = new Stack();

		public StyleContext(Page page)
		{
			this.page = page;
			Reset();
		}

		public Color ForeColor;
		public Font Font;
		public TextAlignment TextAlignment;
		public VerticalTextAlignment VerticalTextAlignment;
		/// <summary>In tenths of a degree, as the document stores it.</summary>
		public int TextAngle;
		public short PenWidth;
		public PenStyles PenStyle;
		public bool IsTransparent;
		public bool IsRightToLeft;
		public bool NoFilling;
		public bool NoLines;
		public bool ClipRectSet;
		public RectangleF ClipRect;
		public SectionType SectionType = SectionType.None;
		public ControlInfo LastControlInfo;
		public ControlType CurrentControlType = ControlType.None;
		public string ControlName;
		public string Content;

		/// <summary>Setting a colour also sets IsTransparent from its alpha.</summary>
		public Color BackColor
		{
			get { return backColor; }
			set
			{
				backColor = value;
				IsTransparent = value.A == 0;
			}
		}

		/// <summary>The text angle in degrees, counter-clockwise (the document's tenths, sign flipped).</summary>
		public int Angle
		{
			get { return -TextAngle / 10; }
		}

		/// <summary>Back to the default style; the clip, section and control stay.</summary>
		public void Reset()
		{
			ForeColor = Color.Black;
			BackColor = Color.Transparent;
			Font = null;
			TextAlignment = TextAlignment.Left;
			VerticalTextAlignment = VerticalTextAlignment.Top;
			TextAngle = 0;
			PenWidth = 1;
			PenStyle = PenStyles.Solid;
		}

		public void SetFontIndex(short fontIndex)
		{
			if (page != null && fontIndex >= 0 && fontIndex < page.Fonts.Count)
				Font = page.Fonts[fontIndex];
		}

		/// <summary>A new clip only narrows the current one.</summary>
		public void IntersectClip(RectangleF rect)
		{
			ClipRect = ClipRectSet ? RectangleF.Intersect(ClipRect, rect) : rect;
			ClipRectSet = true;
		}

		public void SaveState()
		{
			savedClips.Push(ClipRectSet ? (object)ClipRect : null);
		}

		public void RestoreState()
		{
			if (savedClips.Count == 0)
				return;
			object clip = savedClips.Pop();
			ClipRectSet = clip != null;
			ClipRect = ClipRectSet ? (RectangleF)clip : RectangleF.Empty;
		}

		public object Clone()
		{
			StyleContext copy = (StyleContext)MemberwiseClone();
			copy.savedClips = (Stack)savedClips.Clone();
			return copy;
		}

		/// <summary>The same state as 007's DrawState, for ClipGeometry's text measuring.</summary>
		internal DrawState ToDrawState()
		{
			DrawState state = new DrawState(page);
			if (Font != null)
				state.Font = Font;
			state.VerticalAlignment = VerticalTextAlignment;
			if (ClipRectSet)
				state.SetClip(ClipRect);
			return state;
		}
	}
}
