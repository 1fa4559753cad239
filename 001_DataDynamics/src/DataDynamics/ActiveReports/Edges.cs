/*
 * Describes the four sides of a region as NumericUnit values, each carrying a unit type and a
 * number. Edges creates and listens to its four units, and re-raises their change notifications
 * through its own propertyChanged field with itself as sender. CalculateUnits turns each side into
 * a float through NumericUnit.GetWidth against a container width and caches the results for the
 * Calculated properties. Persistence always runs Left, Top, Right, Bottom, both to binary streams
 * and to XML attributes named by a prefix. Padding, CellPadding and SpacingEdges supply those
 * prefixes, and CellPadding adds a SameAsWholeTable flag after the four sides.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.ComponentModel;
using System.Xml;

using DataDynamics.Utility;

namespace DataDynamics.ActiveReports
{
	#region Edges

	/// <summary>
	/// The base class for representing the edges of a region
	/// </summary>
	[TypeConverter("DataDynamics.ActiveReports.EdgesConverter, ActiveReports.Design")]
	public class Edges : IDisposable 
	{
		/// <summary>
		/// Created along with the object so the constructor can subscribe to each one; every unit
		/// starts as UnitType.Auto with value 0.
		/// </summary>
		NumericUnit mLeft			= new NumericUnit();
		NumericUnit mTop			= new NumericUnit();
		NumericUnit mRight			= new NumericUnit();
		NumericUnit mBottom			= new NumericUnit();

		#region Member Variables

		/// <summary>
		/// Only CalculateUnits writes this cache, so the values stay 0 until it has run and are not
		/// refreshed when a side changes later.
		/// </summary>
		private float calculatedLeft;
		private float calculatedTop;
		private float calculatedRight;
		private float calculatedBottom;
		protected bool disposed = false;
		/// <summary>
		/// Shared change channel: the property setters here and in CellPadding raise it directly,
		/// and OnNumericUnitChanged raises it for changes inside a side.
		/// </summary>
		internal PropertyChangedEventHandler propertyChanged;

		#endregion Member Variables

		#region Object Construction & Destruction

		/// <summary>
		/// Subscribes to the four initial units so that their Type and Value changes surface
		/// through propertyChanged.
		/// </summary>
		public Edges() 
		{
			mLeft.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
			mTop.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
			mRight.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
			mBottom.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
		}
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		
		/// <summary>
		/// The disposed flag makes a second call do nothing, and calling with false also does
		/// nothing. Each side is unsubscribed before it is disposed and then set to null, so
		/// members that read a side throw NullReferenceException after disposal.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				if (mLeft != null)
				{
					// Removing a newly created delegate works because delegates compare equal when
					// their target and method match.
					mLeft.propertyChanged -= new PropertyChangedEventHandler(OnNumericUnitChanged);
					mLeft.Dispose(); mLeft = null;
				}
				if (mTop != null)
				{
					mTop.propertyChanged -= new PropertyChangedEventHandler(OnNumericUnitChanged);
					mTop.Dispose(); mTop = null;
				}
				if (mRight != null)
				{
					mRight.propertyChanged -= new PropertyChangedEventHandler(OnNumericUnitChanged);
					mRight.Dispose(); mRight = null;
				}
				if (mBottom != null)
				{
					mBottom.propertyChanged -= new PropertyChangedEventHandler(OnNumericUnitChanged);
					mBottom.Dispose(); mBottom = null;
				}
				disposed = true;
			}
		}
		#endregion Object Construction & Destruction

		#region Class Functions

		/// <summary>
		/// Every side, top and bottom included, is converted by GetWidth with the same graphics and
		/// containersWidth. For example, a Percentage side of 10 with containersWidth 8 caches 0.8.
		/// </summary>
		internal void CalculateUnits(Graphics graphics, float containersWidth)
		{
			this.calculatedLeft = mLeft.GetWidth(graphics, containersWidth);
			this.calculatedTop = mTop.GetWidth(graphics, containersWidth);
			this.calculatedRight = mRight.GetWidth(graphics, containersWidth);
			this.calculatedBottom = mBottom.GetWidth(graphics, containersWidth);
		}
	
		#endregion Class Functions

		#region Properties

		#region Left

		internal float CalculatedLeft 
		{
			get { return calculatedLeft; }
		}

		/// <summary>
		/// The setter compares by reference, so assigning the same instance raises nothing, while a
		/// different instance raises "Left". The Top, Right and Bottom setters follow the same
		/// pattern.
		/// </summary>
		public NumericUnit Left 
		{
			get { return mLeft; }
			set 
			{
				if (!object.ReferenceEquals(mLeft, value))
				{
					mLeft = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("Left"));
				}
			}
		}

		#endregion Left

		#region Top

		internal float CalculatedTop 
		{
			get { return calculatedTop; }
		}

		public NumericUnit Top 
		{
			get { return mTop; }
			set 
			{
				if (!object.ReferenceEquals(mTop, value))
				{
					mTop = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("Top"));
				}
			}
		}

		#endregion Top

		#region Right

		internal float CalculatedRight 
		{
			get { return calculatedRight; }
		}

		public NumericUnit Right 
		{
			get { return mRight; }
			set 
			{
				if (!object.ReferenceEquals(mRight, value))
				{
					mRight = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("Right"));
				}
			}
		}
		#endregion Right

		#region Bottom

		internal float CalculatedBottom 
		{
			get { return calculatedBottom; }
		}

		public NumericUnit Bottom 
		{
			get { return mBottom; }
			set 
			{
				if (!object.ReferenceEquals(mBottom, value))
				{
					mBottom = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("Bottom"));
				}
			}
		}

		#endregion Bottom

		#region Value

		/// <summary>
		/// The getter reports twice the left value, and the setter splits an assigned value evenly
		/// over all four sides. Setting 1 gives each side 0.5, and the getter then returns 1. Only
		/// the numbers change, never the unit types.
		/// </summary>
		public float Value
		{
			get { return Left.Value * 2; }
			set 
			{
				Left.Value = value / 2;
				Top.Value = value / 2;
				Bottom.Value = value / 2;
				Right.Value = value / 2;
			}
		}

		#endregion Value

		#region Type

		/// <summary>
		/// Set the type of the left, top, right and bottom edges to unit type to the unit
		/// type of the left edge.
		/// </summary>
		internal UnitType Type 
		{
			get { return Left.Type; }
			set 
			{
				Left.Type = value;
				Top.Type = value;
				Bottom.Type = value;
				Right.Type = value;
			}
		}

		#endregion Type

		#endregion Properties

		#region Serialization

		/// <summary>
		/// Each side is written as a short type followed by a float value, 6 bytes per side and 24
		/// in all; Load must read them in this same Left, Top, Right, Bottom order.
		/// </summary>
		internal virtual void Save(BinaryWriter writer, short fileVersion)
		{
			mLeft.Save(writer, fileVersion);
			mTop.Save(writer, fileVersion);
			mRight.Save(writer, fileVersion);
			mBottom.Save(writer, fileVersion);
		}

		internal virtual void Load(BinaryReader reader, short fileVersion)
		{
			mLeft.Load(reader, fileVersion);
			mTop.Load(reader, fileVersion);
			mRight.Load(reader, fileVersion);
			mBottom.Load(reader, fileVersion);
		}

		/// <summary>
		/// Attribute names join the prefix, the side and the NumericUnit suffix, so the prefix
		/// "Padding" yields PaddingLeftType and PaddingLeftData, and likewise for the other sides.
		/// </summary>
		internal virtual bool WriteXml(XmlElement controlNode, string prefix)
		{
			mLeft.WriteXml(prefix + "Left", controlNode);
			mTop.WriteXml(prefix + "Top", controlNode);
			mRight.WriteXml(prefix + "Right", controlNode);
			mBottom.WriteXml(prefix + "Bottom", controlNode);

			return true;
		}

		/// <summary>
		/// Reads the attributes named as in WriteXml; the units set their fields directly, so no
		/// change events are raised while reading.
		/// </summary>
		internal virtual bool ReadXml(XmlNode controlNode, string prefix) 
		{
			mLeft.ReadXml(prefix + "Left", controlNode);
			mTop.ReadXml(prefix + "Top", controlNode);
			mRight.ReadXml(prefix + "Right", controlNode);
			mBottom.ReadXml(prefix + "Bottom", controlNode);

			return true;
		}

		#endregion Serialization

		#region Chain Event

		/// <summary>
		/// Passes the inner event arguments on unchanged, so listeners see the side's property
		/// name, such as "Value" or "Type", with this Edges as the sender.
		/// </summary>
		private void OnNumericUnitChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.propertyChanged != null)
				propertyChanged(this, e);
		}

		#endregion Chain Event

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("Left: {0} Top: {1} Right: {2} Bottom: {3}", mLeft.ToString(), mTop.ToString(), mRight.ToString(), mBottom.ToString());
			return sb.ToString();
		}
	}

	#endregion Edges

	#region Padding

	/// <summary>
	/// Fixes the XML attribute prefix to "Padding" for the Edges serializers.
	/// </summary>
	public class Padding : Edges
	{
		#region Serialization

		internal bool WritePaddingXml(XmlElement controlNode)
		{
			this.WriteXml(controlNode, "Padding");
			return true;
		}

		internal bool ReadPaddingXml(XmlNode controlNode)
		{
			this.ReadXml(controlNode, "Padding");
			return true;
		}

		#endregion Serialization
	}

	#endregion Padding

	#region CellPadding
	/// <summary>
	/// Adds a SameAsWholeTable flag that defaults to true and raises a change event only when its
	/// value actually flips.
	/// </summary>
	public class CellPadding : Padding 
	{
		#region Properties
		[DefaultValue(true)]
		public bool SameAsWholeTable
		{
			get { return bSameAsWholeTable; }
			set 
			{
				if (bSameAsWholeTable != value)
				{
					bSameAsWholeTable = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("SameAsWholeTable"));
				}
			}
		}
		#endregion Properties

		private bool bSameAsWholeTable = true;

		#region Serialization
		#region Xml
		internal bool WriteCellPaddingXml(XmlElement controlNode)
		{
			this.WritePaddingXml(controlNode);
			XmlAttributeHelper.SetBoolAttribute(controlNode, "SameAsWholeTable", bSameAsWholeTable);
				
			return true;
		}

		internal bool ReadCellPaddingXml(XmlNode controlNode)
		{
			this.ReadPaddingXml(controlNode);
			XmlAttributeHelper.TryGetBoolAttribute(controlNode, "SameAsWholeTable", ref bSameAsWholeTable);
				
			return true;
		}
		#endregion Xml

		#region Stream

		/// <summary>
		/// Appends the flag as a single byte after the 24 bytes of the base sides, and Load reads
		/// it back from that same position.
		/// </summary>
		internal override void Save(BinaryWriter writer, short fileVersion)
		{
			base.Save(writer, fileVersion);
			writer.Write(bSameAsWholeTable);
		}

		internal override void Load(BinaryReader reader, short fileVersion)
		{
			base.Load(reader, fileVersion);
			bSameAsWholeTable = reader.ReadBoolean();
		}

		#endregion Stream

		#endregion Serialization
	}
	#endregion CellPadding

	#region SpacingEdges

	/// <summary>
	/// Edges whose sides start at 0 inches instead of Auto, serialized under the "Spacing" prefix.
	/// </summary>
	internal class SpacingEdges : Edges 
	{
		#region Constructor

		/// <summary>
		/// The values are already 0, so only the Type changes raise events, and nothing listens to
		/// propertyChanged yet during construction.
		/// </summary>
		public SpacingEdges() 
		{
			this.Left.Value = 0;
			this.Left.Type = UnitType.Inches;
			this.Right.Value = 0;
			this.Right.Type = UnitType.Inches;
			this.Top.Value = 0;
			this.Top.Type = UnitType.Inches;
			this.Bottom.Value = 0;
			this.Bottom.Type = UnitType.Inches;
		}

		#endregion Constructor

		#region Serialization

		internal bool CellSpacingToXml(XmlElement controlNode)
		{
			this.WriteXml(controlNode, "Spacing");
			return true;
		}

		internal bool CellSpacingFromXml(XmlNode controlNode)
		{
			this.ReadXml(controlNode, "Spacing");
			return true;
		}

		#endregion Serialization
	}

	#endregion SpacingEdges

	#region NumericUnit

	/// <summary>
	/// Expresses a value in more than one number format.
	/// </summary>
	[TypeConverter("DataDynamics.ActiveReports.UnitValueConverter, ActiveReports.Design"), ToolboxItem(false)]
	public class NumericUnit : Component 
	{
		#region Member Variables

		/// <summary>
		/// Starts as Auto with value 0; Auto falls to the default branch of GetWidth and GetHeight,
		/// which gives 0.
		/// </summary>
		private UnitType				unitType		= UnitType.Auto;
		private float					value			= 0F;
		internal PropertyChangedEventHandler	propertyChanged;

		#endregion Member Variables

		#region Properties

		public UnitType Type 
		{
			get { return unitType; }
			set 
			{
				if (unitType != value)
				{
					unitType = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("Type"));
				}
			}
		}

		public float Value 
		{
			get { return this.value; }
			set 
			{
				if (this.value != value)
				{
					this.value = value;
					if (this.propertyChanged != null)
						propertyChanged(this, new PropertyChangedEventArgs("Value"));
				}
			}
		}

		#endregion Properties
		
		#region Deserialize

		/// <summary>
		/// The unit type is written as a short before the value, and this order is the binary
		/// layout that Load reads back.
		/// </summary>
		internal void Save(BinaryWriter writer, short fileVersion) 
		{
			writer.Write((short) unitType);
			writer.Write(Value);
		}
		
		/// <summary>
		/// The unit type is set on the field without any event, while the value goes through the
		/// property and raises "Value" if it differs.
		/// </summary>
		internal void Load(BinaryReader reader, short fileVersion) 
		{
			unitType = (UnitType)reader.ReadInt16();
			Value = reader.ReadSingle();
		}

		#endregion Deserialize
		
		#region Xml Serialization
		internal bool WriteXml(string prefix, XmlElement controlNode)
		{
			XmlAttributeHelper.SetIntAttribute(controlNode, prefix + "Type", (int)unitType);
			XmlAttributeHelper.SetFloatAttribute(controlNode, prefix + "Data", value);
			
			return true;
		}

		/// <summary>
		/// units starts at 0, so unless the helper supplies a number, the cast gives (UnitType)0.
		/// The value field is passed by reference and keeps whatever the helper leaves in it, and
		/// no change events are raised.
		/// </summary>
		internal bool ReadXml(string prefix, XmlNode controlNode)
		{
			int units = 0;
			XmlAttributeHelper.TryGetIntAttribute(controlNode, prefix + "Type", ref units);
			unitType = (UnitType)units;
			XmlAttributeHelper.TryGetFloatAttribute(controlNode, prefix + "Data", ref value);
			
			return true;
		}
		#endregion Xml Serialization

		#region Class Functions

		/// <summary>
		/// The absolute types come back in inches: Inches as is, Pixel divided by the horizontal
		/// DPI (96 px at 96 DPI gives 1), and Twips divided by 1440 (720 gives 0.5). Percentage
		/// scales containersWidth, so 25 of 8 gives 2, and Auto or any other type gives 0.
		/// </summary>
		internal float GetWidth(Graphics graphics, float containersWidth)
		{
			switch (unitType) 
			{
				case UnitType.Inches:
					return Value;
				
				case UnitType.Pixel:
					return Value / graphics.DpiX;

				case UnitType.Percentage:
					return (Value * containersWidth) / 100;

				case UnitType.Twips:
					return Value / 1440;


				default:
					return 0;
			}    
		}


		/// <summary>
		/// Uses the same conversions as GetWidth, except that pixels divide by the vertical DPI and
		/// percentages scale containersHeight.
		/// </summary>
		internal float GetHeight(Graphics graphics, float containersHeight)
		{
			switch (unitType)
			{
				case UnitType.Inches:
					return Value;
				
				case UnitType.Pixel:
					return Value / graphics.DpiY;

				case UnitType.Percentage:
					return (Value * containersHeight) / 100;

				case UnitType.Twips:
					return Value / 1440;


				default:
					return 0;
			}    
		}

		#endregion Class Functions

		#region Overrides

		/// <summary>
		/// Auto prints with no value, and a type outside the listed cases prints an empty string.
		/// </summary>
		public override string ToString() 
		{
			switch (unitType) 
			{
				case UnitType.Pixel:
					return String.Format("Pixels: {0}", Value.ToString());
				case UnitType.Percentage:
					return String.Format("Percentage: {0}%", Value.ToString());
				case UnitType.Inches:
					return String.Format("Inches: {0}", Value.ToString());
				case UnitType.Twips:
					return String.Format("Twips: {0}", Value.ToString());
				case UnitType.Auto:
					return String.Format("Auto");
				
				default:
					return "";
			}
		}
		#endregion Overrides

		/// <summary>
		/// Copies the type and value into a fresh unit; change subscribers are not copied, so the
		/// clone raises events to no one until something subscribes.
		/// </summary>
		public NumericUnit Clone()
		{
			NumericUnit clone = new NumericUnit();
			clone.value = this.value;
			clone.unitType = this.unitType;
			return clone;
		}
	}

	#endregion NumericUnit
}
