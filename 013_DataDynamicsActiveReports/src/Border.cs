/*
 * Keeps a report border's line style and color for each of four edges, plus a shadow flag, in two
 * parallel four-element arrays indexed in ZoneKind order: Top, Left, Right, Bottom. Property
 * setters write those arrays and raise PropertyChanged. Read/Write and ReadXml/WriteXml move the
 * same state to and from a binary stream (two layouts chosen by file version) and XML attributes.
 * The Render overloads turn the state into GDI+ lines on a Graphics, or into BorderLine records
 * scaled back by DPI. Margins, MarginsInPoints and the Inflate methods derive insets from the same
 * static PenWidths table the drawing code uses, so layout space and drawn pen widths come from one
 * source.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections;

using DataDynamics.Utility;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// Summary description for Border class
    /// </summary>
    [TypeConverter(typeof(BorderConverter))]
    public class Border
    {
        #region Nested Class: BorderMargins
        /// <summary>
        /// Border class used for managing margins of natural border rectangle.
        /// </summary>
        public class BorderMargins
        {
            /// <summary>
            /// The four margins are fixed by the constructor and only read afterwards. Their units
            /// are whatever the caller fed in: raw PenWidths values from Margins, or DPI-scaled
            /// values from MarginsInPoints.
            /// </summary>
            int top   = 0;
            int left  = 0;
            int right = 0;
            int bottom= 0;

            /// <summary>
            /// Constructor with margin values
            /// </summary>
            /// <param name="argTop">Top margin</param>
            /// <param name="argLeft">Left margin</param>
            /// <param name="argBottom">Bottom margin</param>
            /// <param name="argRight">Right margin</param>
            internal BorderMargins(int argLeft, int argTop, int argRight, int argBottom)
            {
                // Arguments arrive in left, top, right, bottom order, which is how Margins and
                // MarginsInPoints pass them. Because the constructor is internal, only code in
                // this assembly can create instances.
                top     = argTop;
                left    = argLeft;
                right   = argRight;
                bottom  = argBottom;
            }

            /// <summary>
            /// Get the top margin
            /// </summary>
            public int Top { get { return top; } }

            /// <summary>
            /// Get the left margin
            /// </summary>
            public int Left { get { return left; } }
            
            /// <summary>
            /// Get the right margin
            /// </summary>
            public int Right { get { return right; } }
            
            /// <summary>
            /// Get the bottom margin
            /// </summary>
            public int Bottom { get { return bottom; } }

        } // end of Border.BorderMargins class

        #endregion

        #region Private data
        /// <summary>
        /// Backing delegate for PropertyChanged. Every property setter tests it for null and
        /// invokes it directly, so a handler runs on the thread that made the change.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// An event that clients can use to be notified whenever the
        /// border changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized takes a lock on the Border instance for add and remove, so two threads
            // subscribing at once cannot lose a handler while the delegate is being combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { propertyChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { propertyChanged -= value; }
        }

        // Colors
        Color[] _colors = new Color[]
        { 
            Color.Black,
            Color.Black,
            Color.Black,
            Color.Black 
        };

        // Shadow
        bool _shadow = false;

        /// <summary>
        /// Per-edge styles in ZoneKind order. A new array holds the enum's zero value on every
        /// edge, and that value indexes entry 0 of PenWidths and DashStyles. _colors starts as
        /// Black on all four edges, so a fresh border has default styles and black colors
        /// everywhere.
        /// </summary>
        private BorderLineStyle[] _borderstyle = new BorderLineStyle[4];

        #endregion

        /// <summary>
        /// Creates a new border.
        /// </summary>
        public Border()
        {
        }

        /// <summary>
        /// Returns an array of strings describing the border's parameters.
        /// </summary>
        public string[] ToStrings()
        {
            // The result always has four entries, each ending in CRLF, with the same text that
            // ToString joins into one string.
            string[] values = new string[4];
            StringBuilder sb = new StringBuilder();

            // Indexes 1, 0, 2, 3 are ZoneKind Left, Top, Right, Bottom, so the text reads left
            // first. Passing each color through FromArgb(ToArgb()) drops any known-color name, so
            // each color prints as its A, R, G, B components instead of a name such as Black.
            sb.AppendFormat("Colors, Left {0} Top {1} Right {2} Bottom {3}\r\n",
                Color.FromArgb(_colors[1].ToArgb()),
                Color.FromArgb(_colors[0].ToArgb()),
                Color.FromArgb(_colors[2].ToArgb()),
                Color.FromArgb(_colors[3].ToArgb())
                );
            values[0] = sb.ToString();

            sb = new StringBuilder();
            sb.AppendFormat("Border Styles, Left {0} Top {1} Right {2} Bottom {3}\r\n",
                _borderstyle[1],
                _borderstyle[0],
                _borderstyle[2],
                _borderstyle[3]
                );
            values[1] = sb.ToString();

            sb = new StringBuilder();
            sb.AppendFormat("Rectangle, Left {0} Top {1} Right {2} Bottom {3}\r\n",
                _borderstyle[1],
                _borderstyle[0],
                _borderstyle[2],
                _borderstyle[3]
                );
            values[2] = sb.ToString();

            // Only the top edge's pen width is reported. The style's integer value indexes
            // PenWidths, and the ItemKind cast to int is the width. For example, a top style whose
            // entry is Left02 prints "Pen Width 2".
            float width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]];
            sb = new StringBuilder();
            sb.AppendFormat("Pen Width {0}\r\n", width);
            values[3] = sb.ToString();

            return values;
        }

        /// <summary>
        /// Returns a string that represents this object.
        /// </summary>
        /// <returns>A string that represents this object.</returns>
        public override string ToString()
        {
            // Builds the same four lines as ToStrings, in the same order, but appends them to one
            // StringBuilder and returns a single string.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Colors, Left {0} Top {1} Right {2} Bottom {3}\r\n",
                Color.FromArgb(_colors[1].ToArgb()),
                Color.FromArgb(_colors[0].ToArgb()),
                Color.FromArgb(_colors[2].ToArgb()),
                Color.FromArgb(_colors[3].ToArgb())
                );
            sb.AppendFormat("Border Styles, Left {0} Top {1} Right {2} Bottom {3}\r\n",
                _borderstyle[1],
                _borderstyle[0],
                _borderstyle[2],
                _borderstyle[3]
                );
            sb.AppendFormat("Rectangle, Left {0} Top {1} Right {2} Bottom {3}\r\n",
                _borderstyle[1],
                _borderstyle[0],
                _borderstyle[2],
                _borderstyle[3]
                );
            float width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]];

            sb.AppendFormat("Pen Width {0}\r\n", width);

            return sb.ToString();
        }

        /// <summary>
        /// Gets the styles of border edges.
        /// </summary>
        [Browsable(false)]
        public BorderLineStyle[] LineStyleOfEdges
        {
            // Returns the internal array itself, not a copy. Writing through it changes the border
            // without going through the setters and without raising PropertyChanged.
            get { return _borderstyle; }
        }

        /// <summary>
        /// Gets the color of border edges.
        /// </summary>
        [Browsable(false)]
        public Color ColorOfEdges(int index)
        {
            // The index follows ZoneKind order: 0 Top, 1 Left, 2 Right, 3 Bottom. Any other value
            // throws IndexOutOfRangeException from the array access.
            return _colors[index];
        }

        /// <summary>
        /// Creates and returns a deep copy of this border obect.
        /// </summary>
        public Border Clone()
        {
            // The array copies already carry every value; the setter calls that follow assign the
            // same values again. Those setters raise PropertyChanged on ret, which has no
            // subscribers yet, and this instance's handlers are not carried over to the clone.
            Border ret = new Border();

            _colors.CopyTo(ret._colors, 0);
            _borderstyle.CopyTo(ret._borderstyle, 0);

            ret.TopColor	= TopColor;
            ret.LeftColor	= LeftColor;
            ret.BottomColor	= BottomColor;
            ret.RightColor	= RightColor;

            ret.TopStyle	= TopStyle;
            ret.LeftStyle	= LeftStyle;
            ret.BottomStyle	= BottomStyle;
            ret.RightStyle	= RightStyle;

            ret.Shadow	= _shadow;

            return ret;
        }

        /// <summary>
        /// Gets or sets the border color of top edge.
        /// </summary>
        [Category("Appearance")]
        public Color TopColor
        {
            // Index 0 is the same slot as ZoneKind.Top, which the setter uses.
            get { return _colors[0]; }
            set 
            { 
                // The comparison only skips a redundant store. The event is raised on every set,
                // even when the value does not change, and all the per-edge and aggregate setters
                // below follow this pattern.
                if (_colors[(int)ZoneKind.Top] != value) 
                    _colors[(int)ZoneKind.Top] = value;
                if (propertyChanged != null)
                    propertyChanged(this, new PropertyChangedEventArgs("TopColor"));
            }
        }
        
        /// <summary>
        /// Gets or sets the border color of bottom edge.
        /// </summary>
        [Category("Appearance")]
        public Color BottomColor
        {
            // Reads and writes slot 3, ZoneKind.Bottom.
            get { return _colors[(int)ZoneKind.Bottom]; }
            set 
            { 
                if (_colors[(int)ZoneKind.Bottom] != value) 
                    _colors[(int)ZoneKind.Bottom] = value;
                if (propertyChanged != null)
                    propertyChanged(this, new PropertyChangedEventArgs("BottomColor"));
            }
        }
        
        /// <summary>
        /// Gets or sets the border color of left edge.
        /// </summary>
        [Category("Appearance")]
        public Color LeftColor
        {
            // Reads and writes slot 1, ZoneKind.Left.
            get { return _colors[(int)ZoneKind.Left]; }
            set 
            { 
                if (_colors[(int)ZoneKind.Left] != value) 
                    _colors[(int)ZoneKind.Left] = value;
                if (propertyChanged != null)
                    propertyChanged(this, new PropertyChangedEventArgs("LeftColor"));
            }
        }
        
        /// <summary>
        /// Gets or sets the border color of right edge.
        /// </summary>
        [Category("Appearance")]
        public Color RightColor
        {
            // Reads and writes slot 2, ZoneKind.Right.
            get { return _colors[(int)ZoneKind.Right]; }
            set 
            { 
                if (_colors[(int)ZoneKind.Right] != value) 
                    _colors[(int)ZoneKind.Right] = value;
                if (propertyChanged != null)
                    propertyChanged(this, new PropertyChangedEventArgs("RightColor"));
            }
        }

        /// <summary>
        /// Gets or sets the border color of all edges.
        /// </summary>
        [Category("Appearance"), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(typeof(Color),"Black")]
        public Color Color
        {
            // The getter reports only the right edge, so when edges differ it does not describe
            // the others. The setter writes all four slots and raises one "Color" event, not the
            // four per-edge events. This property is hidden from designer serialization, so the
            // per-edge properties are the ones persisted.
            get { return _colors[(int)ZoneKind.Right]; }
            set 
            { 
                if (_colors[(int)ZoneKind.Left] != value) 
                    _colors[(int)ZoneKind.Left] = value;
                if (_colors[(int)ZoneKind.Right] != value)
                    _colors[(int)ZoneKind.Right] = value;
                if (_colors[(int)ZoneKind.Top] != value)
                    _colors[(int)ZoneKind.Top] = value;
                if (_colors[(int)ZoneKind.Bottom] != value)
                    _colors[(int)ZoneKind.Bottom] = value;
                if (propertyChanged != null)
                    propertyChanged(this, new PropertyChangedEventArgs("Color"));
            }
        }
        
        /// <summary>
        /// Gets or sets style of top edge of the border.
        /// </summary>
        [Category("Appearance")]
		public BorderLineStyle TopStyle
		{
			// Slot 0, ZoneKind.Top. Rendering, Margins and ToString all look this value up in
			// PenWidths and DashStyles.
			get { return _borderstyle[(int)ZoneKind.Top]; }
            set 
            { 
                if (_borderstyle[(int)ZoneKind.Top] != value)
                    _borderstyle[(int)ZoneKind.Top] = value;
                if (propertyChanged != null)
                    propertyChanged(this , new PropertyChangedEventArgs("TopStyle"));
            }
		}
        
        /// <summary>
        /// Gets or sets style of bottom edge of this border.
        /// </summary>
        [Category("Appearance")]
        public BorderLineStyle BottomStyle
		{
            // Slot 3, ZoneKind.Bottom. In the Render overload that takes explicit widths, this
            // style also decides how far above the rectangle's bottom the bottom line and the side
            // lines end.
            get { return _borderstyle[(int)ZoneKind.Bottom]; }
            set 
            { 
                if (_borderstyle[(int)ZoneKind.Bottom] != value)
                    _borderstyle[(int)ZoneKind.Bottom] = value;
                if (propertyChanged != null)
                    propertyChanged(this , new PropertyChangedEventArgs("BottomStyle"));
            }
        }
        
        /// <summary>
        /// Gets or sets style of left edge of this border.
        /// </summary>
        [Category("Appearance")]
		public BorderLineStyle LeftStyle
		{
            // Slot 1, ZoneKind.Left. It also decides whether bottom lines drawn in Render start
            // one unit further out.
            get { return _borderstyle[(int)ZoneKind.Left]; }
            set 
            { 
                if (_borderstyle[(int)ZoneKind.Left] != value)
                    _borderstyle[(int)ZoneKind.Left] = value;
                if (propertyChanged != null)
                    propertyChanged(this , new PropertyChangedEventArgs("LeftStyle"));
            }
        }

        /// <summary>
        /// Gets or sets style of right of this border.
        /// </summary>
        [Category("Appearance")]
		public BorderLineStyle RightStyle
		{
            // Slot 2, ZoneKind.Right. It also decides whether bottom lines drawn in Render end one
            // unit short, and whether the shadow moves outward for double styles.
            get { return _borderstyle[(int)ZoneKind.Right]; }
            set 
            { 
                if (_borderstyle[(int)ZoneKind.Right] != value)
                    _borderstyle[(int)ZoneKind.Right] = value;
                if (propertyChanged != null)
                    propertyChanged(this , new PropertyChangedEventArgs("RightStyle"));
            }
		}
        
        /// <summary>
        /// Gets or sets style of border.
        /// </summary>
        /// <remarks>
        /// Setting style of border causes the other edges set to given style.
        /// </remarks>
        [DefaultValue(BorderLineStyle.None),
        Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BorderLineStyle Style
        {
            // Like Color, the getter returns only the right edge's style. The setter applies one
            // style to all four edges and raises a single "Style" event.
            get { return _borderstyle[(int)ZoneKind.Right]; }
            set 
            {
                if (_borderstyle[(int)ZoneKind.Left] != value)
                    _borderstyle[(int)ZoneKind.Left] = value;
                if (_borderstyle[(int)ZoneKind.Right] != value)
                    _borderstyle[(int)ZoneKind.Right] = value;
                if (_borderstyle[(int)ZoneKind.Top] != value)
                    _borderstyle[(int)ZoneKind.Top] = value;
                if (_borderstyle[(int)ZoneKind.Bottom] != value)
                    _borderstyle[(int)ZoneKind.Bottom] = value;
                if (propertyChanged != null)
                    propertyChanged(this , new PropertyChangedEventArgs("Style"));
            }
        }

        /// <summary>
        /// Gets or sets boolean value indicates whehter or not 
        /// show shadow on onto this border.
        /// </summary>
        [Category("Appearance") ,DefaultValue(false)]
        public bool Shadow
        {
            // Shadow only adds the offset black L-shaped lines at the end of each Render overload.
            // It plays no part in Margins or IsEmpty.
            get { return _shadow; }
            set 
            { 
                if (_shadow != value)
                    _shadow = value;
                if (propertyChanged != null)
                    propertyChanged(this , new PropertyChangedEventArgs("Shadow"));
            }
        }
        /// <summary>
        /// Read a border from binary file
        /// </summary>
        /// <param name="reader"></param>
        public void Read(System.IO.BinaryReader reader, short fileVersion)
        {
            // The layout is chosen only by fileVersion, and nothing in the stream marks which one
            // was written, so callers must pass the version Write used. Below 3 the layout is: a
            // 16-bit value that is skipped, four Int32 styles, four Int32 packed colors, an Int16
            // shadow and an Int16 that is skipped, 38 bytes in all. From 3 on it is four Int16
            // styles, four Int32 ARGB values and one Boolean, 25 bytes.
            if (fileVersion < 3)
            {
                reader.ReadUInt16();
                // Slots are filled in array index order, 0 Top, 1 Left, 2 Right, 3 Bottom. Values
                // are cast without a range check, so a value outside the tables only fails later,
                // when rendering or Margins index PenWidths or DashStyles.
                _borderstyle[0] = (BorderLineStyle)reader.ReadInt32();
                _borderstyle[1] = (BorderLineStyle)reader.ReadInt32();
                _borderstyle[2] = (BorderLineStyle)reader.ReadInt32();
                _borderstyle[3] = (BorderLineStyle)reader.ReadInt32();
            }
            else
            {
                _borderstyle[0] = (BorderLineStyle)reader.ReadInt16();
                _borderstyle[1] = (BorderLineStyle)reader.ReadInt16();
                _borderstyle[2] = (BorderLineStyle)reader.ReadInt16();
                _borderstyle[3] = (BorderLineStyle)reader.ReadInt16();
            }
            // Both layouts store the four colors in Top, Left, Right, Bottom order. They are read
            // before the version test because each is an Int32 in either layout.
            int rgb1 = reader.ReadInt32();
            int rgb2 = reader.ReadInt32();
            int rgb3 = reader.ReadInt32();
            int rgb4 = reader.ReadInt32();
            if(fileVersion < 3)
            {
                // The legacy packing is 0x00BBGGRR. For example, 0x00563412 gives R = 0x12; the
                // (short) cast keeps 0x3412, and shifting right 8 gives G = 0x34; shifting right
                // 16 gives B = 0x56. The three-argument FromArgb makes the color fully opaque, so
                // any upper byte is ignored.
                _colors[(int)ZoneKind.Top] = Color.FromArgb((byte)rgb1,(byte)(((short)rgb1)>>8),(byte)(rgb1>>16));
                _colors[(int)ZoneKind.Left] = Color.FromArgb((byte)rgb2,(byte)(((short)rgb2)>>8),(byte)(rgb2>>16));
                _colors[(int)ZoneKind.Right] = Color.FromArgb((byte)rgb3,(byte)(((short)rgb3)>>8),(byte)(rgb3>>16));
                _colors[(int)ZoneKind.Bottom] = Color.FromArgb((byte)rgb4,(byte)(((short)rgb4)>>8),(byte)(rgb4>>16));
            }
            else
            {
                // Version 3 and later store the full 32-bit ARGB value, so alpha survives the
                // round trip.
                _colors[(int)ZoneKind.Top] = Color.FromArgb(rgb1);
                _colors[(int)ZoneKind.Left] = Color.FromArgb(rgb2);
                _colors[(int)ZoneKind.Right] = Color.FromArgb(rgb3);
                _colors[(int)ZoneKind.Bottom] = Color.FromArgb(rgb4);
            }
            if (fileVersion < 3)
            {
                // Any nonzero Int16 means the shadow is on. The following Int16 is read and
                // discarded so the stream position ends just past this border's record.
                this._shadow = (reader.ReadInt16() == 0) ? false : true;
                reader.ReadInt16();
            }
            else
            {
                _shadow = reader.ReadBoolean();
            }
        }
        /// <summary>
        /// Copy border current binding to destination 
        /// </summary>
        /// <param name="border"></param>
        public void CopyTo(Border border)
        {
            // Copies element by element into the destination's existing arrays, bypassing its
            // setters, so the destination raises no PropertyChanged. The destination must not be
            // null.
            _borderstyle.CopyTo(border._borderstyle, 0);
            _colors.CopyTo(border._colors, 0);
            border._shadow = this._shadow;
        }
        /// <summary>
        /// Write a border to binary file
        /// </summary>
        /// <param name="writer"></param>
        public void Write(System.IO.BinaryWriter writer, short fileVersion)
        {
            // Write produces exactly the layout that Read consumes for the same fileVersion; the
            // two must be changed together.
            if (fileVersion < 3)
            {
                // The zero short is written first as the leading 16-bit value that Read skips, and
                // written again as the trailing padding after the shadow flag.
                short zero = 0;
                writer.Write(zero);
                writer.Write((int)_borderstyle[0]);
                writer.Write((int)_borderstyle[1]);
                writer.Write((int)_borderstyle[2]);
                writer.Write((int)_borderstyle[3]);

                // Packs R into the low byte, G shifted left 8 and B shifted left 16. For example,
                // R 0x12, G 0x34, B 0x56 becomes 0x00563412. Alpha is not stored, so a translucent
                // color comes back opaque after a legacy round trip.
                int rgb = _colors[(int)ZoneKind.Top].R + (_colors[(int)ZoneKind.Top].G << 8) + (_colors[(int)ZoneKind.Top].B << 16);
                writer.Write(rgb);

                rgb = _colors[(int)ZoneKind.Left].R + (_colors[(int)ZoneKind.Left].G << 8) + (_colors[(int)ZoneKind.Left].B << 16);
                writer.Write(rgb);

                rgb = _colors[(int)ZoneKind.Right].R + (_colors[(int)ZoneKind.Right].G << 8) + (_colors[(int)ZoneKind.Right].B << 16);
                writer.Write( (rgb));

                rgb = _colors[(int)ZoneKind.Bottom].R + (_colors[(int)ZoneKind.Bottom].G << 8) + (_colors[(int)ZoneKind.Bottom].B << 16);
                writer.Write(rgb);

                // The shadow is stored as a short 1 or 0, followed by the zero padding that Read
                // discards.
                writer.Write((short)(_shadow?1:0));
                writer.Write(zero);
            }
            else
            {
                // Styles are narrowed to Int16 to match the four ReadInt16 calls in Read.
                writer.Write((short)(int)_borderstyle[0]);
                writer.Write((short)(int)_borderstyle[1]);
                writer.Write((short)(int)_borderstyle[2]);
                writer.Write((short)(int)_borderstyle[3]);
                // ToArgb keeps alpha, matching the single-argument FromArgb in Read.
                writer.Write(_colors[(int)ZoneKind.Top].ToArgb());
                writer.Write(_colors[(int)ZoneKind.Left].ToArgb());
                writer.Write(_colors[(int)ZoneKind.Right].ToArgb());
                writer.Write(_colors[(int)ZoneKind.Bottom].ToArgb());
                writer.Write(_shadow);
            }
        }
        /// <summary>
        /// Read a border from XML data
        /// </summary>
        /// <param name="controlNode"></param>
        public void ReadXml(XmlNode controlNode)
        {
            // An edge is touched only when its style attribute is present, and its color is read
            // only in that case. Edges with no style attribute keep their current style and color,
            // and Shadow is never read from XML. int.Parse throws FormatException if the style
            // text is not an integer.
            int temp;
            XmlNode item;
            if ((item = controlNode.Attributes.GetNamedItem("BorderLeftStyle")) != null)
            {
                this.LeftStyle = (BorderLineStyle) int.Parse(item.Value);
                // A result of -1 is taken as Black, the color WriteXml leaves unwritten. Any other
                // value is converted by DrawingUtility.ColorFromInt.
                temp = XmlAttributeHelper.GetIntAttribute(controlNode, "BorderLeftColor");
                if (temp == -1)
                {
                    this.LeftColor = Color.Black;
                }
                else
                {
                    this.LeftColor = DrawingUtility.ColorFromInt(temp);
                }
            }
            // Same pattern as the left edge, for the top attributes.
            if ((item = controlNode.Attributes.GetNamedItem("BorderTopStyle")) != null)
            {
                this.TopStyle = (BorderLineStyle) int.Parse(item.Value);
                temp = XmlAttributeHelper.GetIntAttribute(controlNode, "BorderTopColor");
                if (temp == -1)
                {
                    this.TopColor = Color.Black;
                }
                else
                {
                    this.TopColor = DrawingUtility.ColorFromInt(temp);
                }
            }
            // Same pattern, for the right attributes.
            if ((item = controlNode.Attributes.GetNamedItem("BorderRightStyle")) != null)
            {
                this.RightStyle = (BorderLineStyle) int.Parse(item.Value);
                temp = XmlAttributeHelper.GetIntAttribute(controlNode, "BorderRightColor");
                if (temp == -1)
                {
                    this.RightColor = Color.Black;
                }
                else
                {
                    this.RightColor = DrawingUtility.ColorFromInt(temp);
                }
            }
            // Same pattern, for the bottom attributes.
            if ((item = controlNode.Attributes.GetNamedItem("BorderBottomStyle")) != null)
            {
                this.BottomStyle = (BorderLineStyle) int.Parse(item.Value);
                temp = XmlAttributeHelper.GetIntAttribute(controlNode, "BorderBottomColor");
                if (temp == -1)
                {
                    this.BottomColor = Color.Black;
                }
                else
                {
                    this.BottomColor = DrawingUtility.ColorFromInt(temp);
                }
            }
        }
        /// <summary>
        /// Write this border to XML
        /// </summary>
        /// <param name="controlNode"></param>
        public void WriteXml(XmlElement controlNode)
        {
            // Only edges whose style is not None are written, and an edge's color only when it
            // differs from Color.Black. Color equality also compares whether the color is a named
            // color, so a black built by FromArgb, as Read produces, is still written. Shadow is
            // not written.
            if (this.LeftStyle != BorderLineStyle.None)
            {
                XmlAttributeHelper.SetIntAttribute(controlNode, "BorderLeftStyle", (int) this.LeftStyle);
                if (this.LeftColor != Color.Black)
                {
                    XmlAttributeHelper.SetIntAttribute(controlNode, "BorderLeftColor", DrawingUtility.ColorToInt(this.LeftColor));
                }
            }
            // Top edge, written under the same rules as the left edge.
            if (this.TopStyle != BorderLineStyle.None)
            {
                XmlAttributeHelper.SetIntAttribute(controlNode, "BorderTopStyle", (int) this.TopStyle);
                if (this.TopColor != Color.Black)
                {
                    XmlAttributeHelper.SetIntAttribute(controlNode, "BorderTopColor", DrawingUtility.ColorToInt(this.TopColor));
                }
            }
            // Right edge, written under the same rules.
            if (this.RightStyle != BorderLineStyle.None)
            {
                XmlAttributeHelper.SetIntAttribute(controlNode, "BorderRightStyle", (int) this.RightStyle);
                if (this.RightColor != Color.Black)
                {
                    XmlAttributeHelper.SetIntAttribute(controlNode, "BorderRightColor", DrawingUtility.ColorToInt(this.RightColor));
                }
            }
            // Bottom edge, written under the same rules.
            if (this.BottomStyle != BorderLineStyle.None)
            {
                XmlAttributeHelper.SetIntAttribute(controlNode, "BorderBottomStyle", (int) this.BottomStyle);
                if (this.BottomColor != Color.Black)
                {
                    XmlAttributeHelper.SetIntAttribute(controlNode, "BorderBottomColor", DrawingUtility.ColorToInt(this.BottomColor));
                }
            }
        }

        /// <summary>
        /// Returns dash style for the edge with specified index.
        /// </summary>
        /// <param name="edge"></param>
        public DashStyle PenStyle(int edge)
        {
            // edge is a ZoneKind-ordered index. The style's integer value selects the entry from
            // DashStyles, so an out-of-range edge or style throws IndexOutOfRangeException.
            return DashStyles[ (int)_borderstyle[edge] ];
        }

        /// <summary>
        /// Renders the border to the specified graphics. The other attributes 
        /// of the border and its underlying objects are considered during rendering 
        /// including its coordinates, color and other visual attributes. 
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="border"></param>
        public void Render(Graphics graphics, RectangleF border)
        {
            // Forwards with printing set to false, so the rectangle is scaled by the device's DPI.
            Render(graphics, border, false);
        }

        /// <summary>
        /// Scales the border rectangle, then draws each edge that is not None in the order top,
        /// left, bottom, right, and finally the shadow. Each edge creates and disposes its own Pen.
        /// The Graphics smoothing mode is changed only around dotted edges and restored right after
        /// them.
        /// </summary>
        public void Render(Graphics graphics, RectangleF border, bool printing)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            Pen pen;
            RectangleF rectRestBorder = border;
            GraphicsUnit gu = graphics.PageUnit;

            if(printing)
            {
                // When printing, coordinates are multiplied by 100. For example, X = 1.5 becomes
                // 150, while on screen at 96 DPI the same X becomes 144.
                rectRestBorder.X *= 100;
                rectRestBorder.Y *= 100;
                rectRestBorder.Width *= 100;
                rectRestBorder.Height *= 100;
            }
            else
            {
                rectRestBorder.X *= graphics.DpiX;
                rectRestBorder.Y *= graphics.DpiY;
                rectRestBorder.Width *= graphics.DpiX;
                rectRestBorder.Height *= graphics.DpiY;
            }

            // rect and width are scratch values reused by each edge's second line and by the
            // shadow; each use reassigns them before reading.
            RectangleF rect = RectangleF.Empty;
            float width = 0;

            //////Rendering top border.
            if(_borderstyle[(int)ZoneKind.Top] != BorderLineStyle.None)
            {
                // A Solid edge whose color is Color.Empty is drawn in black with the pen's default
                // dash style. Every other edge uses its stored color and its DashStyles entry.
                if(_colors[(int)ZoneKind.Top] == Color.Empty && _borderstyle[(int)ZoneKind.Top] == BorderLineStyle.Solid)
                    pen = new Pen(Color.Black);
                else  
                {
                    pen = new Pen(_colors[(int)ZoneKind.Top]);
                    pen.DashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Top] ]; 
                }

                // Dotted lines are antialiased. The caller's mode, saved in oldMode, is restored
                // right after this edge, so later edges draw with the original mode.
                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                }

                // The width is the integer PenWidths value, 0 to 3. Square caps extend each end by
                // half the width, so edges that meet at a corner overlap and leave no notch.
                pen.Width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]];
                pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

                graphics.DrawLine(
                    pen , 
                    rectRestBorder.X , rectRestBorder.Y ,
                    rectRestBorder.Right , rectRestBorder.Y
                );

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Top];
                // For double styles a second line is drawn on the rectangle inflated by twice the
                // pen width on every side. With width 2, the second top line lies 4 units above
                // the first and reaches 4 units past each end.
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;
                    width = 2f * pen.Width;
                    rect.Inflate(width , width);
                    graphics.DrawLine( pen , rect.X , rect.Y , rect.Right , rect.Y );
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = oldMode;
                }

                pen.Dispose();
            }

            //////Rendering left border.
            if(_borderstyle[(int)ZoneKind.Left] != BorderLineStyle.None)
            {
                // Same pen choice as the top edge, using the left edge's slot.
                if(_colors[(int)ZoneKind.Left] == Color.Empty && _borderstyle[(int)ZoneKind.Left] == BorderLineStyle.Solid)
                    pen = new Pen(Color.Black);
                else
                {
                    pen = new Pen(_colors[(int)ZoneKind.Left]);
                    pen.DashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Left] ];
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                }

                pen.Width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Left]];
                pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

                graphics.DrawLine(
                    pen , rectRestBorder.X , rectRestBorder.Y ,
                    rectRestBorder.X , rectRestBorder.Bottom 
                );

                // The second left line lies 2 × width to the left and is 2 × width longer at both
                // ends.
                BorderLineStyle style = _borderstyle[(int)ZoneKind.Left];
                if (style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;
                    width =  2f * pen.Width;
                    rect.Inflate(width , width);
                    graphics.DrawLine( pen , rect.X , rect.Y , rect.X , rect.Bottom );
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = oldMode;
                }

                pen.Dispose();
            }
            //////Rendering bottom border.
            if(_borderstyle[(int)ZoneKind.Bottom] != BorderLineStyle.None)
            {
                // Same pen choice, using the bottom edge's slot.
                if(_colors[(int)ZoneKind.Bottom] == Color.Empty && _borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.Solid)
                    pen = new Pen(Color.Black);
                else
                {
                    pen = new Pen(_colors[(int)ZoneKind.Bottom]);
                    pen.DashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Bottom] ];
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                }

                pen.Width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];
                pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

                // The bottom line ends 1 unit short of Right when its pen is wider than the right
                // edge's PenWidths value. For example, bottom width 2 and right width 1 give an
                // end at Right − 1. Independently, the start moves 1 unit left when the pen is
                // wider than the left edge's width.
                float adjustint = 0;
                if(_borderstyle[(int)ZoneKind.Right] != BorderLineStyle.None && pen.Width != (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]] && pen.Width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]])
                {
                    adjustint = (float)-1.0;
                }
                float adjustintL = 0;
                if(_borderstyle[(int)ZoneKind.Left] != BorderLineStyle.None && pen.Width  > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Left]])
                {
                    adjustintL = (float)-1.0;
                }

                graphics.DrawLine( 
                    pen , 
                    rectRestBorder.X + adjustintL , rectRestBorder.Bottom , 
                    rectRestBorder.Right + adjustint , rectRestBorder.Bottom 
                );

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Bottom];
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    // The second bottom line is 2 × width lower, on the inflated rectangle, with
                    // the same one-unit end adjustments applied to it.
                    rect = rectRestBorder;

                    width = 2f * pen.Width;
                    rect.Inflate(width , width);

                    graphics.DrawLine( 
                        pen , 
                        rect.X + adjustintL , rect.Bottom , 
                        rect.Right + adjustint , rect.Bottom 
                    );
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = oldMode;
                }

                pen.Dispose();
            }
            //////Rendering right border.
            if(_borderstyle[(int)ZoneKind.Right] != BorderLineStyle.None)
            {
                // Same pen choice, using the right edge's slot.
                if(_colors[(int)ZoneKind.Right] == Color.Empty && _borderstyle[(int)ZoneKind.Right] == BorderLineStyle.Solid)
                    pen = new Pen(Color.Black);
                else
                {
                    pen = new Pen(_colors[(int)ZoneKind.Right]);
                    pen.DashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Right] ];
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                }

                pen.Width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];
                pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

                float adjustint = 0;
                // The lower end is pulled up by 1 unit when this pen is wider than the bottom
                // edge's PenWidths value, and also when it is wider than the top edge's value.
                if(_borderstyle[(int)ZoneKind.Bottom] != BorderLineStyle.None && pen.Width != (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]] && pen.Width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]])
                {
                    adjustint = (float)-1.0;
                }
                float adjustintT = 0;
                if (_borderstyle[(int)ZoneKind.Top] != BorderLineStyle.None && pen.Width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]])
                {
                    adjustint = (float)-1.0;
                }

                graphics.DrawLine( 
                    pen , 
                    rectRestBorder.Right , rectRestBorder.Y + adjustintT , 
                    rectRestBorder.Right , rectRestBorder.Bottom + adjustint 
                );

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Right];
                // The second right line is 2 × width further right, using the same lower-end
                // adjustment.
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;

                    width = 2f * pen.Width;
                    rect.Inflate(width , width );

                    graphics.DrawLine( pen , rect.Right , rect.Y + adjustintT , rect.Right , rect.Bottom + adjustint );
                }

                if (pen.DashStyle == DashStyle.Dot)
                {
                    graphics.SmoothingMode = oldMode;
                }

                pen.Dispose();
            }
            //////Rendering shadow.
            if(_shadow)
            {
                rect = rectRestBorder;
                pen = new Pen(Brushes.Black , 3.0f);
                pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);
                // When the right edge is double, the rectangle is first grown by twice that edge's
                // table width so the shadow lies outside the outer line. For example, Right 100
                // with width 2 moves the shadow from 101.5 to 105.5.
                if(_borderstyle[(int)ZoneKind.Right] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Right] == BorderLineStyle.ThickDouble)
                {
                    width =(int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];
                    width *= 2f;
                    rect.Inflate(width , width);
                }
                graphics.DrawLine(
                    pen , 
                     rect.Right + 1.5f , rect.Y + 3.0f , 
                     rect.Right + 1.5f , rect.Bottom + 1.5f 
                );
                rect = rectRestBorder;
                // The rectangle is reset before the bottom check, so only a double bottom edge
                // shifts the horizontal shadow line downward.
                if(_borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.ThickDouble)
                {
                    width =(int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];
                    width *= 2f;
                    rect.Inflate(width , width);
                }
                graphics.DrawLine(
                    pen , 
                    rect.X + 3.0f , rect.Bottom + 1.5f , 
                    rect.Right + 1.5f ,rect.Bottom + 1.5f 
                );
                pen.Dispose();
            }
            //Restore page unit if it was changed
            if(gu == GraphicsUnit.Pixel)
                graphics.PageUnit = gu;

        }

		/// <summary>
		/// Draws a horizontal edge, Top or Bottom, at X1.Y from X1.X to X2.X; X2.Y is not read. A
		/// penWidth of 0 or less falls back to the PenWidths value. The PointF parameters are value
		/// copies, so the double-line offsets below change only this method's locals.
		/// </summary>
		private void RenderLine( Graphics graphics , SmoothingMode smoothingMode , float penWidth , PointF X1 , PointF X2, ZoneKind borderEdge)
		{
			if (_borderstyle[(int)borderEdge] != BorderLineStyle.None)
			{
				Pen pen;
				if(_colors[(int)borderEdge] == Color.Empty && _borderstyle[(int)borderEdge] == BorderLineStyle.Solid)
					pen = new Pen(Color.Black);
				else  
				{
					pen = new Pen(_colors[(int)borderEdge]);
					pen.DashStyle = DashStyles[ (int)_borderstyle[(int)borderEdge] ]; 
				}

                if (pen.DashStyle == DashStyle.Dot)
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
				}
                if (penWidth <= 0)
                    penWidth = (int)PenWidths[(int)_borderstyle[(int)borderEdge]];
				pen.Width = penWidth;

				// Inset alignment keeps the stroke of closed shapes inside their outline.
				pen.Alignment = PenAlignment.Inset;
				pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

				// The right end moves in 1 unit when the pen is wider than the right edge's table
				// width. The left start moves right 1 unit when the pen is wider than the left
				// edge's width. For example, width 3 with both side widths 1 draws from X1.X + 1
				// to X2.X − 1.
				float adjustint = 0;
				if(_borderstyle[(int)ZoneKind.Right] != BorderLineStyle.None && pen.Width != (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]] && pen.Width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]])
				{
					adjustint = -1;
				}
				float adjustintL = 0;
				if(_borderstyle[(int)ZoneKind.Left] != BorderLineStyle.None && pen.Width  > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Left]])
				{
					adjustintL = 1;
				}

					graphics.DrawLine( 
					pen, 
					new PointF( X1.X + adjustintL , X1.Y), 
					new PointF( X2.X + adjustint , X1.Y) 
					);

					BorderLineStyle style = _borderstyle[(int)borderEdge];
				if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
				{
					// The second line moves up for Top and down for Bottom by 2 × width, and both
					// ends extend 2 × width outward. With width 2, the second line sits 4 units
					// away and reaches 4 units past each end.
					if (borderEdge == ZoneKind.Top)
						X1.Y -= 2 * pen.Width;
					else
						X1.Y += 2 * pen.Width;
					X1.X -= 2 * pen.Width;
					X2.X += 2 * pen.Width;

					graphics.DrawLine( 
							pen, 
							new PointF( X1.X + adjustintL , X1.Y), 
							new PointF( X2.X + adjustint , X1.Y) 
							);
				}

                if (pen.DashStyle == DashStyle.Dot)
				{
					graphics.SmoothingMode = smoothingMode;
				}

				pen.Dispose();
			}
		}
		
		/// <summary>
		/// Draws a vertical edge, Left or Right, at Y1.X from Y1.Y to Y2.Y; Y2.X is not read. Its
		/// width fallback, pen choice and smoothing handling match RenderLine.
		/// </summary>
		private void RenderLeftLine( Graphics graphics , SmoothingMode smoothingMode , float penWidth , PointF Y1 , PointF Y2, ZoneKind borderEdge)
		{
			if (_borderstyle[(int)borderEdge] != BorderLineStyle.None)
			{
				Pen pen;
				if(_colors[(int)borderEdge] == Color.Empty && _borderstyle[(int)borderEdge] == BorderLineStyle.Solid)
					pen = new Pen(Color.Black);
				else  
				{
					pen = new Pen(_colors[(int)borderEdge]);
					pen.DashStyle = DashStyles[ (int)_borderstyle[(int)borderEdge] ]; 
				}

                if (pen.DashStyle == DashStyle.Dot)
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
				}
                if (penWidth <= 0)
                    penWidth = (int)PenWidths[(int)_borderstyle[(int)borderEdge]];
                pen.Width = penWidth;

				pen.Alignment = PenAlignment.Inset;
				pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);

				// The lower end moves up 1 unit when the pen is wider than the bottom edge's table
				// width. The upper start moves down 1 unit when the pen is wider than the top
				// edge's width.
				float adjustint = 0;
				if(_borderstyle[(int)ZoneKind.Bottom] != BorderLineStyle.None && pen.Width != (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]] && pen.Width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]])
				{
					adjustint = -1;
				}
				float adjustintR = 0;
				if(_borderstyle[(int)ZoneKind.Top] != BorderLineStyle.None && pen.Width  > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]])
				{
					adjustintR = 1;
				}

				graphics.DrawLine( 
					pen, 
					new PointF( Y1.X , Y1.Y + adjustintR), 
					new PointF( Y1.X , Y2.Y + adjustint) 
					);

					BorderLineStyle style = _borderstyle[(int)borderEdge];
				if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
				{
					// The second line moves left for Left and right for Right by 2 × width. Its
					// ends extend 2 × width up and down.
					if (borderEdge == ZoneKind.Left)
						Y1.X -= 2 * pen.Width;
					else
						Y1.X += 2 * pen.Width;
					Y1.Y -= 2 * pen.Width;
					Y2.Y += 2 * pen.Width;

					graphics.DrawLine( 
						pen, 
						new PointF( Y1.X , Y1.Y + adjustintR), 
						new PointF( Y1.X , Y2.Y + adjustint) 
						);
				}

                if (pen.DashStyle == DashStyle.Dot)
				{
					graphics.SmoothingMode = smoothingMode;
				}

				pen.Dispose();
			}
		}



        /// <summary>
        /// This overload lets the caller set each edge's width, where 0 or less means the table
        /// width. It draws top, bottom, left and right through RenderLine and RenderLeftLine, then
        /// the shadow. It scales the rectangle the same way as the other drawing overload.
        /// </summary>
        public void Render(Graphics graphics, RectangleF border, 
            float penWidthT, float penWidthL, float penWidthB, float penWidthR, bool printing)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            RectangleF rectRestBorder = border;
            GraphicsUnit gu = graphics.PageUnit;

            if(printing)
            {
                rectRestBorder.X *= 100.0f;
                rectRestBorder.Y *= 100.0f;
                rectRestBorder.Width *= 100.0f;
                rectRestBorder.Height *= 100.0f;
            }
            else
            {
                rectRestBorder.X *= graphics.DpiX;
                rectRestBorder.Y *= graphics.DpiY;
                rectRestBorder.Width *= graphics.DpiX;
                rectRestBorder.Height *= graphics.DpiY;
            }

			// The bottom width is resolved here because it also positions the lines. The bottom
			// line and both side lines stop factorBWidth above the rectangle's bottom: 3 × width
			// for double styles, otherwise 1 × width. With width 2 and a double style, the first
			// line is at Bottom − 6 and RenderLine's second line at Bottom − 2.
			if (penWidthB <= 0)
				penWidthB = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];
			float factorBWidth;
			if(_borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.ThickDouble)
				factorBWidth = penWidthB * 3;
			else
				factorBWidth = penWidthB;

			// The top edge runs along the scaled rectangle's top, from its left to its right.
			PointF X1 = new PointF(rectRestBorder.X, rectRestBorder.Y);
			PointF X2 = new PointF(rectRestBorder.Right, rectRestBorder.Y);
			RenderLine( graphics , oldMode , penWidthT , X1 , X2 , ZoneKind.Top);

			X1 = new PointF(rectRestBorder.X, rectRestBorder.Bottom - factorBWidth );
			X2 = new PointF(rectRestBorder.Right, rectRestBorder.Bottom - factorBWidth);
			RenderLine( graphics , oldMode , penWidthB , X1 , X2 , ZoneKind.Bottom);

			// The side lines start at the top and stop at the same raised bottom, so they meet the
			// bottom line, not the rectangle's bottom.
			PointF Y1 = new PointF(rectRestBorder.X, rectRestBorder.Y);
			PointF Y2 = new PointF(rectRestBorder.X, rectRestBorder.Bottom - factorBWidth);
			RenderLeftLine( graphics , oldMode , penWidthL , Y1 , Y2 , ZoneKind.Left);
			Y1 = new PointF(rectRestBorder.Right, rectRestBorder.Y);
			Y2 = new PointF(rectRestBorder.Right, rectRestBorder.Bottom - factorBWidth);
			RenderLeftLine( graphics , oldMode , penWidthR , Y1 , Y2 , ZoneKind.Right);
	
            // Used only by the shadow below.
            float width = 0;

			//////Rendering shadow.
			if(_shadow)
			{
				// Same shadow geometry as the other drawing overload. The inflation for double
				// edges uses the PenWidths table, not the explicit widths passed in.
				RectangleF rect = RectangleF.Empty;
				rect = rectRestBorder;
                Pen pen = new Pen(Brushes.Black, 3.0f);
                pen.SetLineCap(LineCap.Square, LineCap.Square, DashCap.Flat);
				if(_borderstyle[(int)ZoneKind.Right] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Right] == BorderLineStyle.ThickDouble)
				{
					width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];
					width *= 2;
					rect.Inflate(width , width);
				}
				graphics.DrawLine(
					pen , 
					 rect.Right + 1.5f , rect.Y + 3f , 
					 rect.Right + 1.5f , rect.Bottom + 1.5f 
					);

				rect = rectRestBorder;
				if(_borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.ThickDouble)
				{
					width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];
					width *= 2;
					rect.Inflate(width , width);
				}
				graphics.DrawLine(
					pen , 
					rect.X + 3f , rect.Bottom + 1.5f , 
					rect.Right + 1.5f , rect.Bottom + 1.5f 
					);
				pen.Dispose();
			}

           //Restore page unit if it was changed
            if(gu == GraphicsUnit.Pixel)
                graphics.PageUnit = gu;
        }


        /// <summary>
        /// Adds the line segments of this border, in inches, to the given list.
        /// </summary>
        /// <param name="borderLines"></param>
        /// <param name="border"></param>
        /// <param name="dpiX"></param>
        /// <param name="dpiY"></param>
        public void Render(ArrayList borderLines, RectangleF border, float dpiX, float dpiY)
        {
            // Adds BorderLine records to the list instead of drawing. The rectangle is multiplied
            // by the DPI values, geometry and adjustments are computed in that space, then every
            // coordinate is divided back. Widths are divided by dpiY for horizontal lines and by
            // dpiX for vertical ones. Edges are collected top, left, bottom, right, then shadow,
            // with a second record for each double edge.
            BorderLine line;
            PointF from = PointF.Empty;
            PointF to = PointF.Empty;
            // color, width and dashStyle are declared once and carry over from one edge to the
            // next.
            Color color = Color.Black;
            float width = 0.2f;
            DashStyle dashStyle = DashStyle.Solid;

            RectangleF rectRestBorder = RectangleF.Empty;
            // For example, dpiX 96 and border.X 0.5 give 48 before the later division brings it
            // back to 0.5.
            rectRestBorder.X = dpiX * border.X;
            rectRestBorder.Y = dpiY * border.Y;
            rectRestBorder.Width = dpiX * border.Width;
            rectRestBorder.Height = dpiY * border.Height;

            RectangleF rect = RectangleF.Empty;
            float inflate = 0;

            //////Collecting top border.
            if(_borderstyle[(int)ZoneKind.Top] != BorderLineStyle.None)
            {
                if(_colors[(int)ZoneKind.Top] == Color.Empty && _borderstyle[(int)ZoneKind.Top] == BorderLineStyle.Solid)
                    color = Color.Black;
                else
                {
                    color = _colors[(int)ZoneKind.Top];
                    dashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Top] ];
                }

                width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]];

                from.X = rectRestBorder.X / dpiX;
                from.Y = rectRestBorder.Y / dpiY;
                to.X = rectRestBorder.Right / dpiX;
                to.Y = rectRestBorder.Y / dpiY;
                // A table width of 2 at 96 DPI is stored as about 0.0208.
                line = new BorderLine(dashStyle, width / dpiY, color, from, to);
                borderLines.Add(line);

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Top];
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;
                    // The second top line's offset is 2 × width in the scaled space, the same rule
                    // as the drawing code.
                    inflate = 2f * width;
                    rect.Inflate(inflate , inflate);

                    from.X = rect.X / dpiX;
                    from.Y = rect.Y / dpiY;
                    to.X = rect.Right / dpiX;
                    to.Y = rect.Y / dpiY;
                    line = new BorderLine(dashStyle, width / dpiY, color, from, to);
                    borderLines.Add(line);
                }
            }

            //////Collecting left border.
            if(_borderstyle[(int)ZoneKind.Left] != BorderLineStyle.None)
            {
                if(_colors[(int)ZoneKind.Left] == Color.Empty && _borderstyle[(int)ZoneKind.Left] == BorderLineStyle.Solid)
                    color = Color.Black;
                else
                {
                    color = _colors[(int)ZoneKind.Left];
                    dashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Left] ];
                }

                width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Left]];

                from.X = rectRestBorder.X / dpiX;
                from.Y = rectRestBorder.Y / dpiY;
                to.X = rectRestBorder.X / dpiX;
                to.Y = rectRestBorder.Bottom / dpiY;
                // Vertical lines take their width from dpiX.
                line = new BorderLine(dashStyle, width / dpiX, color, from, to);
                borderLines.Add(line);

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Left];
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;
                    inflate = 2f * width;
                    rect.Inflate(inflate , inflate);

                    from.X = rect.X / dpiX;
                    from.Y = rect.Y / dpiY;
                    to.X = rect.X / dpiX;
                    to.Y = rect.Bottom / dpiY;
                    line = new BorderLine(dashStyle, width / dpiX, color, from, to);
                    borderLines.Add(line);
                }
            }

            //////Collecting bottom border.
            if(_borderstyle[(int)ZoneKind.Bottom] != BorderLineStyle.None)
            {
                if(_colors[(int)ZoneKind.Bottom] == Color.Empty && _borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.Solid)
                    color = Color.Black;
                else
                {
                    color = _colors[(int)ZoneKind.Bottom];
                    dashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Bottom] ];
                }

                width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];

                // These are the same one-unit end adjustments as in drawing, applied before the
                // division, so at 96 DPI the −1 becomes about −0.0104 after dividing.
                float adjustint = 0;
                if(_borderstyle[(int)ZoneKind.Right] != BorderLineStyle.None && width != (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]] && width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]])
                {
                    adjustint = (float)-1.0;
                }
                float adjustintL = 0;
                if(_borderstyle[(int)ZoneKind.Left] != BorderLineStyle.None && width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Left]])
                {
                    adjustintL = (float)-1.0;
                }

                from.X = (rectRestBorder.X + adjustintL) / dpiX;
                from.Y = rectRestBorder.Bottom / dpiY;
                to.X = (rectRestBorder.Right + adjustint) / dpiX;
                to.Y = rectRestBorder.Bottom / dpiY;
                line = new BorderLine(dashStyle, width / dpiY, color, from, to);
                borderLines.Add(line);

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Bottom];
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;
                    inflate = 2f * width;
                    rect.Inflate(inflate , inflate);

                    from.X = (rect.X + adjustintL) / dpiX;
                    from.Y = rect.Bottom / dpiY;
                    to.X = (rect.Right + adjustint) / dpiX;
                    to.Y = rect.Bottom / dpiY;
                    line = new BorderLine(dashStyle, width / dpiY, color, from, to);
                    borderLines.Add(line);
                }
            }

            //////Collecting right border.
            if(_borderstyle[(int)ZoneKind.Right] != BorderLineStyle.None)
            {
                if(_colors[(int)ZoneKind.Right] == Color.Empty && _borderstyle[(int)ZoneKind.Right] == BorderLineStyle.Solid)
                    color = Color.Black;
                else
                {
                    color = _colors[(int)ZoneKind.Right];
                    dashStyle = DashStyles[ (int)_borderstyle[(int)ZoneKind.Right] ];
                }

                width = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];

                float adjustint = 0;
                // The lower end is pulled up 1 scaled unit when this width exceeds the bottom's
                // table width, and also when it exceeds the top's.
                if(_borderstyle[(int)ZoneKind.Bottom] != BorderLineStyle.None && width != (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]] && width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]])
                {
                    adjustint = (float)-1.0;
                }
                float adjustintT = 0;
                if(_borderstyle[(int)ZoneKind.Top] != BorderLineStyle.None && width > (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]])
                {
                    adjustint = (float)-1.0;
                }

                from.X = rectRestBorder.Right / dpiX;
                from.Y = (rectRestBorder.Y + adjustintT) / dpiY;
                to.X = rectRestBorder.Right / dpiX;
                to.Y = (rectRestBorder.Bottom + adjustint) / dpiY;
                line = new BorderLine(dashStyle, width / dpiX, color, from, to);
                borderLines.Add(line);

                BorderLineStyle style = _borderstyle[(int)ZoneKind.Right];
                if(style == BorderLineStyle.Double || style == BorderLineStyle.ThickDouble)
                {
                    rect = rectRestBorder;
                    inflate = 2f * width;
                    rect.Inflate(inflate , inflate);

                    from.X = rect.Right / dpiX;
                    from.Y = (rect.Y + adjustintT) / dpiY;
                    to.X = rect.Right / dpiX;
                    to.Y = (rect.Bottom + adjustint) / dpiY;
                    line = new BorderLine(dashStyle, width / dpiX, color, from, to);
                    borderLines.Add(line);
                }
            }

            //////Collecting shadow.
            if(_shadow)
            {
                // The shadow records are solid black with width 3 divided by dpiX, and use the
                // same offsets as the drawing shadow.
                rect = rectRestBorder;
                color = Color.Black;
                dashStyle = DashStyle.Solid;
                width = 3.0f;
                if(_borderstyle[(int)ZoneKind.Right] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Right] == BorderLineStyle.ThickDouble)
                {
                    inflate = 2f * (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];
                    rect.Inflate(inflate , inflate);
                }
                from.X = (rect.Right + 1.5f) / dpiX;
                from.Y = (rect.Y + 3.0f) / dpiY;
                to.X = (rect.Right + 1.5f) / dpiX;
                to.Y = (rect.Bottom + 1.5f) / dpiY;
                line = new BorderLine(dashStyle, width / dpiX, color, from, to);
                borderLines.Add(line);

                rect = rectRestBorder;
                if(_borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.Double || _borderstyle[(int)ZoneKind.Bottom] == BorderLineStyle.ThickDouble)
                {
                    inflate = 2f * (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];
                    rect.Inflate(inflate , inflate);
                }
                from.X = (rect.X + 3.0f) / dpiX;
                from.Y = (rect.Bottom + 1.5f) / dpiY;
                to.X = (rect.Right + 1.5f) / dpiX;
                to.Y = (rect.Bottom + 1.5f) / dpiY;
                line = new BorderLine(dashStyle, width / dpiX, color, from, to);
                borderLines.Add(line);
            }
        }

        /// <summary>
        /// Each side is that edge's integer PenWidths value, 0 to 3, in the same units the Render
        /// overloads use for pen widths. A new object is built on every read, and Inflate and
        /// InflateInches use it.
        /// </summary>
        [Browsable(false)]
        public BorderMargins Margins
        {
            get
            {
                int left = (int) PenWidths[(int)_borderstyle[(int)ZoneKind.Left]];
                int top = (int) PenWidths[(int)_borderstyle[(int)ZoneKind.Top]];
                int right = (int) PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];
                int bottom = (int) PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];

                BorderMargins margin = new BorderMargins(left, top, right, bottom);

                return margin;
            }
        }

        /// <summary>
        /// Gets the margins of this border in the points.
        /// </summary>
        /// <param name="dpiX"></param>
        /// <param name="dpiY"></param>
        /// <remarks>
        /// This returns the margin in point.
        /// </remarks>
        [Browsable(false)]
        public BorderMargins MarginsInPoints(float dpiX, float dpiY)
        {
            // Each table width is multiplied by dpi / 72, then rounded half up by adding 0.5
            // before truncation. Width 2 at 96 DPI gives 2.667 + 0.5, which truncates to 3. Width
            // 1 gives 1.833, which truncates to 1.
            int left = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Left]];
            int top = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Top]];
            int right = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Right]];
            int bottom = (int)PenWidths[(int)_borderstyle[(int)ZoneKind.Bottom]];

            BorderMargins margin = new BorderMargins((int)((float)left * dpiX/72f+0.5f), (int)((float)top * dpiY/72f + 0.5f), (int)((float)right * dpiX/72f + 0.5f), (int)((float)bottom * dpiY/72f + 0.5f));

            return margin;
        }

        /// <summary>
        /// Inflates given rectangle regarding to the borders.
        /// </summary>
        /// <param name="bounds"></param>
        public RectangleF Inflate(  RectangleF bounds )
        {
            // Moves the origin in by the left and top margins and reduces the size by each pair's
            // sum, giving the area inside the border. For example, (10, 10, 100, 50) with margins
            // L1 T2 R1 B2 becomes (11, 12, 98, 46). Nothing clamps the result, so small bounds can
            // end with a negative size.
            Border.BorderMargins border = Margins;
            bounds.X += border.Left;
            bounds.Width -= (border.Left + border.Right);
            bounds.Y += border.Top;
            bounds.Height -= (border.Top + border.Bottom);

            return bounds;
        }

        /// <summary>
        /// Inflates given rectangle regarding to the borders and percentage.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="percentage"></param>
        public RectangleF Inflate(  RectangleF bounds , float percentage)
        {
            // Each margin is multiplied by percentage first. A value of 0 leaves the bounds
            // unchanged and 0.5 applies half, so (10, 10, 100, 50) with L2 R2 becomes X 11, Width
            // 98.
            Border.BorderMargins border = Margins;
            bounds.X += border.Left * percentage;
            bounds.Width -= (border.Left + border.Right) * percentage;
            bounds.Y += border.Top * percentage;
            bounds.Height -= (border.Top + border.Bottom) * percentage;

            return bounds;
        }

        /// <summary>
        /// Inflates given rectangle in inches regarding to the borders.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="inchBounds"></param>
        public RectangleF InflateInches( Graphics graphics , RectangleF inchBounds )
        {
            // Margins are divided by the Graphics DPI to convert them to inches. A margin of 2 at
            // 96 DPI moves X by about 0.0208 inch.
            BorderMargins border = Margins;
            inchBounds.X += border.Left / graphics.DpiX;
            inchBounds.Width -= (border.Left + border.Right) / graphics.DpiX;
            inchBounds.Y += border.Top / graphics.DpiY;
            inchBounds.Height -= (border.Top + border.Bottom) / graphics.DpiY;

            return inchBounds;
        }

        public bool IsEmpty()
        {
            // The result is true only when all four styles are None and all four colors equal
            // Color.Black; Shadow is not considered. Because Color equality also compares the
            // named state, a black loaded by Read through FromArgb makes this return false.
            bool retVal = false;

            retVal = 
            (
                this.TopStyle       == BorderLineStyle.None
             && this.BottomStyle    == BorderLineStyle.None
             && this.LeftStyle      == BorderLineStyle.None
             && this.RightStyle     == BorderLineStyle.None 
            );

            retVal = retVal && (
            this.TopColor       == Color.Black
             && this.BottomColor    == Color.Black
             && this.LeftColor      == Color.Black
             && this.RightColor     == Color.Black 
            );

            return retVal;
        }

        #region Private Data

        /// <summary>
        /// Indexed by a BorderLineStyle's integer value, and the ItemKind cast to int is the width,
        /// 0 to 3. Rendering, Margins, MarginsInPoints and ToString all look widths up here, so
        /// changing an entry moves drawn lines and layout insets together. A style value past the
        /// end throws IndexOutOfRangeException.
        /// </summary>
        internal static ItemKind[] PenWidths = 
        {
            ItemKind.Left00,
            ItemKind.Left01,
            ItemKind.Left01,
            ItemKind.Left01,
            ItemKind.Left01,
            ItemKind.Left01,

            ItemKind.Left01,
            ItemKind.Left02,
            ItemKind.Left02,
            ItemKind.Left02,

            ItemKind.Left02,

            ItemKind.Left02,
            ItemKind.Left02,
            ItemKind.Left03
        };

        /// <summary>
        /// Indexed the same way as PenWidths. It is consulted by PenStyle and by every render path,
        /// except for a Solid edge with Color.Empty, which keeps the pen's default dash.
        /// </summary>
        internal static DashStyle[] DashStyles =
        {
            DashStyle.Solid,
            DashStyle.Solid,
            DashStyle.Dash,
            DashStyle.Dot,
            DashStyle.DashDot,
            DashStyle.DashDotDot,

            DashStyle.Solid,
            DashStyle.Solid,
            DashStyle.Dash,
            DashStyle.Dot,
            DashStyle.DashDot,
            DashStyle.DashDotDot,

            DashStyle.Solid,
            DashStyle.Solid,
            DashStyle.Solid
        };
        #endregion
    }
}

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// The edges of a border in the order of its per-edge arrays.
	/// </summary>
	internal enum ZoneKind
	{
		/// <summary>
		/// The values 0 to 3 are the indexes into _colors and _borderstyle. They also fix the order
		/// of the binary fields and the slot order used by ColorOfEdges and PenStyle.
		/// </summary>
		Top, Left, Right, Bottom
	}

	/// <summary>
	/// Pen widths of the border line styles (the value is the width).
	/// </summary>
	internal enum ItemKind
	{
		/// <summary>
		/// Casting a member to int gives the pen width that PenWidths supplies: 0, 1, 2 or 3.
		/// </summary>
		Left00, Left01, Left02, Left03
	}
}
