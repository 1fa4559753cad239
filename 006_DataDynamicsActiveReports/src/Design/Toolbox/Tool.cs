/*
 * Abstract base for the items shown inside a GroupListbar group. It holds text, colors, font,
 * padding, image ids and enabled and visible flags, plus drawing geometry, hit-test geometry and
 * pressed and hover state. Subclasses measure, draw and clone themselves through the abstract
 * members. Each setter acts only when the value really changes: look-only properties repaint just
 * this tool's area, while properties that change its size make the owning list lay out again. The
 * ISerializable path stores the basic fields, and the binary Save/Load format also carries the
 * flat look and an optional font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	[Serializable()]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public abstract class Tool : Component, System.Runtime.Serialization.ISerializable
	{
		#region Variables
		private string text = "Tool";
		private bool enabled = true;
		private bool visible = true;
		private Font font =null;
		private Color foreColor = Color.Empty;
		private int horizontalPadding = 2;
		private int verticalPadding = 2;
		private int toolSmallImageId = -1;
		private int toolLargeImageId = -1;
		/// <summary>
		/// Holds the settings exposed through FlatLook, HighLightColor and PressedColor; it is
		/// internal, so other classes in the assembly can reach it directly.
		/// </summary>
		internal ToolAppearance stAppearance = new ToolAppearance();
		/// <summary>
		/// Location and Size together make up Bounds, which is the area that InvalidateBounds
		/// repaints.
		/// </summary>
		private PointF location;
		private SizeF size;
		/// <summary>
		/// The owning list, set through the write-only ListControl property. While it is null,
		/// setters only store their values, and Font and ForeColor have nothing to fall back to.
		/// </summary>
		private GroupListbar listControl;
		private Group group;
		/// <summary>
		/// Separate geometry for HitTestBounds, kept apart from the drawn Bounds.
		/// </summary>
		private PointF hitTestLocation;
		private SizeF hitTestSize;
		private object tag;
		private bool pressed = false;
		private bool hover = false;
		#endregion
		#region constructor/destructor
		public Tool()
		{
		}
		/// <summary>
		/// Reads the keys that GetObjectData writes; the flat look and font are not part of this
		/// format, so they are not restored here.
		/// </summary>
		protected Tool (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			text = info.GetString("text");
			enabled = info.GetBoolean("enabled");
			visible = info.GetBoolean("visible");
			int foreArgb = info.GetInt32("forecolor");
			// An ARGB of 0 is read as Color.Empty, because Empty.ToArgb() gives 0. An explicit
			// color whose ARGB bits are all zero therefore also comes back as Empty.
			foreColor = foreArgb == 0 ? Color.Empty : Color.FromArgb(foreArgb);
			horizontalPadding = info.GetInt32("horizontalPadding");
			verticalPadding = info.GetInt32("verticalPadding");
			toolSmallImageId = info.GetInt32("toolSmallImageId");
			toolLargeImageId = info.GetInt32("toolLargeImageId");
		}
		void System.Runtime.Serialization.ISerializable.GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("text", text);
			info.AddValue("enabled",enabled);
			info.AddValue("visible",visible);
			info.AddValue("forecolor",foreColor.ToArgb());
			info.AddValue("horizontalPadding",horizontalPadding);
			info.AddValue("verticalPadding",verticalPadding);
			info.AddValue("toolSmallImageId", toolSmallImageId);
			info.AddValue("toolLargeImageId", toolLargeImageId);
		}
		#endregion

		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		#region New Properties
		internal GroupListbar ParentControl
		{
			get
			{
				return listControl;
			}
		}
		internal PointF PointHitTest
		{
			get
			{
				return hitTestLocation;
			}
			set
			{
				hitTestLocation = value;
			}
		}
		internal SizeF SizeHitTest
		{
			get
			{
				return hitTestSize;
			}
			set
			{
				hitTestSize = value;
			}
		}
		internal PointF Location
		{
			get
			{
				return location;
			}
			set
			{
				if(location!=value)
				{
					location= value;
				}
				hitTestLocation.X = hitTestLocation.X + location.X;
				hitTestLocation.Y = hitTestLocation.Y + location.Y;
			}
		}
		internal SizeF Size
		{
			get
			{
				return size;
			}
			set
			{
				size= value;
			}
		}
		[DefaultValue(true)]
		[Category("Behavior")]
		internal RectangleF Bounds
		{
			get
			{
				// Built from Location and Size: Location (4,10) with Size (60,18) gives a
				// rectangle from (4,10) to (64,28).
				RectangleF rect = (RectangleF)Rectangle.Empty;
				rect.Location = location;
				rect.Size = size;
				return rect;
			}
		}
		[DefaultValue(true)]
		[Category("Behavior")]
		internal RectangleF HitTestBounds
		{
			get
			{
				RectangleF rect = (RectangleF)Rectangle.Empty;
				rect.Location = hitTestLocation;
				rect.Size = hitTestSize;
				return rect;
			}
		}
		internal GroupListbar ListControl
		{
			set
			{
				listControl= value;
			}
		}
		internal Group Group
		{
			get
			{
				return group;
			}
			set
			{
				group= value;
			}
		}
		/// <summary>
		/// Mouse state; a change repaints only this tool's area.
		/// </summary>
		internal bool Pressed
		{
			get
			{
				return pressed;
			}
			set
			{
				if(pressed != value)
				{
					pressed = value;
					InvalidateBounds();
				}
			}
		}
		internal bool Hover
		{
			get
			{
				return hover;
			}
			set
			{
				if(hover != value)
				{
					hover = value;
					InvalidateBounds();
				}
			}
		}
		/// <summary>
		/// Example: Bounds (10,20,50,16) with the list Offset (0,-5) gives (10,15,50,16). Inflating
		/// by 1 gives (9,14,52,18), which is rounded to integers and invalidated on the list.
		/// Without a list nothing is repainted.
		/// </summary>
		internal void InvalidateBounds()
		{
			if(listControl != null)
			{
				RectangleF rect = Bounds;
				rect.Offset(listControl.Offset);
				rect.Inflate(1,1);
				listControl.Invalidate(System.Drawing.Rectangle.Round(rect));
			}
		}
		/// <summary>
		/// The write order must match Load field for field. The font follows a boolean flag and is
		/// written only when the flag is true.
		/// </summary>
		internal virtual void Save(BinaryWriter writer)
		{
			writer.Write(text);
			writer.Write(enabled);
			writer.Write(visible);
			writer.Write(foreColor.ToArgb());
			writer.Write(horizontalPadding);
			writer.Write(verticalPadding);
			writer.Write(toolSmallImageId);
			writer.Write(toolLargeImageId);
			writer.Write(stAppearance.flatLook);
			bool hasFont = font != null;
			writer.Write(hasFont);
			if(hasFont)
			{
				SerializeFont.Write(writer,font);
			}
		}

		/// <summary>
		/// Reads in the order Save wrote. A false font flag leaves the current font field
		/// unchanged.
		/// </summary>
		internal virtual void Load(BinaryReader reader)
		{
			text = reader.ReadString();
			enabled = reader.ReadBoolean();
			visible = reader.ReadBoolean();
			int foreArgb = reader.ReadInt32();
			foreColor = foreArgb == 0 ? Color.Empty : Color.FromArgb(foreArgb);
			horizontalPadding = reader.ReadInt32();
			verticalPadding = reader.ReadInt32();
			toolSmallImageId = reader.ReadInt32();
			toolLargeImageId = reader.ReadInt32();
			stAppearance.flatLook = reader.ReadBoolean();
			bool hasFont = reader.ReadBoolean();
			if(hasFont)
			{
				font = SerializeFont.Read(reader);
			}
		}

		#endregion
		#region Public Properties
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				if(enabled!=value)
				{
					enabled= value;
					InvalidateBounds();
				}
			}
		}
		/// <summary>
		/// Unlike the other appearance setters, this one does not invalidate anything, so the new
		/// look appears on the next redraw.
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool FlatLook
		{
			get
			{
				return stAppearance.flatLook;
			}
			set
			{
				stAppearance.flatLook = value;
			}
		}
		[DefaultValue(typeof(Color), "Empty")]
		[Category("Appearance")]
		public Color ForeColor
		{
			// Falls back to the list's ForeColor when no color is stored, and to Empty when there
			// is no list. The setter compares against the stored field, not against this result.
			get
			{
				if(Color.Empty != foreColor)
				{
					return foreColor;
				}
				if(listControl!=null)
				{
					return listControl.ForeColor;
				}
				return Color.Empty;
			}
			set
			{
				if(foreColor!=value)
				{
					foreColor= value;
					InvalidateBounds();
				}
			}
		}
		[DefaultValue(typeof(Color), "Empty")]
		[Category("Appearance")]
		public Color HighLightColor
		{
			get
			{
				return stAppearance.highLightColor;
			}
			set
			{
				if(stAppearance.highLightColor!=value)
				{
					stAppearance.highLightColor = value;
					InvalidateBounds();
				}
			}
		}
		[DefaultValue(typeof(Color), "Empty")]
		[Category("Appearance")]
		public Color PressedColor
		{
			get
			{
				return stAppearance.pressedColor;
			}
			set
			{
				if(stAppearance.pressedColor!=value)
				{
					stAppearance.pressedColor = value;
					InvalidateBounds();
				}
			}
		}
		[DefaultValue(null)]		
		[Category("Appearance")]
		public Font Font
		{
			// Same fallback as ForeColor: the stored font, then the list's font, then null.
			get
			{
				if(font!=null)
				{
					return font;
				}
				if(listControl!=null)
				{
					return listControl.Font;
				}
				return null;
			}
			set
			{
				// A different font changes the text size, so the list lays out and repaints as a
				// whole rather than invalidating just this tool.
				if((Font)font!=value)
				{
					font = value;
					if(listControl!=null)
					{
						listControl.PerformLayout();
						listControl.Invalidate();
					}
				}
			}
		}
		[DefaultValue(2)]		
		[Category("Appearance")]
		public int HorizontalPadding
		{
			get
			{
				return horizontalPadding;
			}
			set
			{
				// Padding changes the tool's measured size, so the whole list lays out again
				// instead of repainting only this tool.
				if(horizontalPadding!=value)
				{
					horizontalPadding= value;
					if(listControl!=null)
					{
						listControl.PerformLayout();
						listControl.Invalidate();
					}
				}
			}
		}
		[Category("Appearance")]
		[DefaultValue(2)]
		public int VerticalPadding
		{
			get
			{
				return verticalPadding;
			}
			set
			{
				if(verticalPadding!=value)
				{
					verticalPadding= value;
					if(listControl!=null)
					{
						listControl.PerformLayout();
						listControl.Invalidate();
					}
				}
			}
		}
		[DefaultValue(true)]
		[Category("Behavior")]
		public virtual bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				// Showing or hiding a tool moves the tools around it, hence the full layout pass.
				if(visible!=value)
				{
					visible= value;
					if(listControl!=null)
					{
						listControl.PerformLayout();
						listControl.Invalidate();
					}
				}
			}
		}
		[DefaultValue("Text")]
		[Category("Behavior")]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				if(text!=value)
				{
					text= value;
					if(listControl!=null)
					{
						listControl.PerformLayout();
						listControl.Invalidate();
					}
				}
			}
		}
		[DefaultValue(-1)]
		[Category("Images")]
		public int SmallImageId
		{
			get 
			{
				return toolSmallImageId;
			}
			set 
			{
				if(toolSmallImageId != value)
				{
					toolSmallImageId = value;
					InvalidateBounds();
				}
			}
		}
		[DefaultValue(-1)]
		[Category("Images")]
		public int LargeImageId
		{
			get 
			{
				return toolLargeImageId;
			}
			set 
			{
				if(toolLargeImageId != value)
				{
					toolLargeImageId = value;
					InvalidateBounds();
				}
			}
		}
		#endregion
		#region Other methods
		/// <summary>
		/// Each concrete tool returns the size it needs within the given bounds; Draw and Clone are
		/// the other hooks it must supply.
		/// </summary>
		public abstract SizeF CalcSize(Graphics graphics,RectangleF bounds);
		public abstract void Draw(Graphics graphics,PointF location);
		public abstract Tool Clone();
		[DefaultValue(true)]
		[Category("Behavior")]
		internal abstract RectangleF TextBounds{get;}
		/// <summary>
		/// Needs a list set through ListControl: it hands this tool to the list's EditCaption and
		/// starts editing. With no list, the call throws a NullReferenceException.
		/// </summary>
		public void Edit()
		{
			listControl.EditCaption.SetTool(this);
			listControl.EditCaption.Edit();
		}
		#endregion
	}
}
