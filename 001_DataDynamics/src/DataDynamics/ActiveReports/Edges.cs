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
		/// Each side is its own NumericUnit, so sides may use different unit types; Type reports
		/// only the left side's.
		/// </summary>
		NumericUnit mLeft			= new NumericUnit();
		NumericUnit mTop			= new NumericUnit();
		NumericUnit mRight			= new NumericUnit();
		NumericUnit mBottom			= new NumericUnit();

		#region Member Variables

		private float calculatedLeft;
		private float calculatedTop;
		private float calculatedRight;
		private float calculatedBottom;
		protected bool disposed = false;
		internal PropertyChangedEventHandler propertyChanged;

		#endregion Member Variables

		#region Object Construction & Destruction

		public Edges() 
		{
			// Changes on any side are forwarded through this object's propertyChanged with the
			// original event arguments.
			mLeft.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
			mTop.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
			mRight.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
			mBottom.propertyChanged += new PropertyChangedEventHandler(OnNumericUnitChanged);
		}
		/// <summary>
		/// Finalization is suppressed because Dispose(true) already released the four sides.
		/// </summary>
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		
		public virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeated Dispose calls do nothing.
			if (disposing && !disposed)
			{
				if (mLeft != null)
				{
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
		/// Converts every side to inches; Top and Bottom also use width-based conversion, so a
		/// percentage on them is a percentage of containersWidth.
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
		/// Replacing a side does not move the change handler to the new NumericUnit, so later edits
		/// to it are not forwarded.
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
		/// Value is the total of two opposite sides: reading doubles Left, writing splits it
		/// evenly. Example: setting 0.5 gives each side 0.25, and reading returns 0.5.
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
		/// Binary order is left, top, right, bottom; Load must read in the same order.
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
		/// Attributes are named prefix plus side, e.g. prefix "Padding" gives PaddingLeftType and
		/// PaddingLeftData.
		/// </summary>
		internal virtual bool WriteXml(XmlElement controlNode, string prefix)
		{
			mLeft.WriteXml(prefix + "Left", controlNode);
			mTop.WriteXml(prefix + "Top", controlNode);
			mRight.WriteXml(prefix + "Right", controlNode);
			mBottom.WriteXml(prefix + "Bottom", controlNode);

			return true;
		}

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
		/// Re-raises with this object as sender so listeners see the Edges rather than the
		/// individual side.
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
	/// Adds a SameAsWholeTable flag, defaulting to true, on top of the four padding sides.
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
			// If the attribute is absent the current value, normally true, is kept.
			XmlAttributeHelper.TryGetBoolAttribute(controlNode, "SameAsWholeTable", ref bSameAsWholeTable);
				
			return true;
		}
		#endregion Xml

		#region Stream

		/// <summary>
		/// The flag follows the four sides in the stream, so Load reads it after base.Load.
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

	internal class SpacingEdges : Edges 
	{
		#region Constructor

		/// <summary>
		/// Spacing starts at zero inches on every side instead of the Auto type a new NumericUnit
		/// has.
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

	#region TableAttributes

	/// <summary>
	/// This class holds attributes that describe the structure of a table
	/// </summary>
	[ToolboxItem(false)]
	internal class TableAttributes : System.ComponentModel.Component 
	{
		#region Member Variables
		
		private Table Owner;

		private Border border;
		private Border rules;

		internal PropertyChangedEventHandler PropertyChanged;

		private SpacingEdges mCellSpacing = new SpacingEdges();
		private Padding m_CellPadding = new Padding();
		private NumericUnit m_Width = new NumericUnit();
		private NumericUnit m_Height = new NumericUnit();
		#endregion Member Variables

		#region Object Construction

		public TableAttributes(){}

		/// <summary>
		/// Only this constructor wires child change handlers; the parameterless one leaves them
		/// unsubscribed.
		/// </summary>
		internal TableAttributes(Table table)
		{
			Owner = table;
			mCellSpacing.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			m_CellPadding.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			// Reading Border and Rules here creates them. Border's getter already subscribes on
			// creation, so Border's handler is attached twice and each border change is forwarded
			// twice.
			Border.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			Rules.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			m_Width.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			m_Height.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
		}

		/// <summary>
		/// The finalizer calls Dispose(true), so child objects are torn down even when the runtime
		/// finalizes this instance.
		/// </summary>
		~TableAttributes()
		{
			Dispose(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (mCellSpacing != null)
				{
					mCellSpacing.propertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					mCellSpacing.Dispose();
					mCellSpacing = null;
				}
				if (m_CellPadding != null)
				{
					m_CellPadding.propertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					m_CellPadding.Dispose();
					m_CellPadding = null;
				}
				if (m_Width != null)
				{
					m_Width.propertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					m_Width.Dispose();
					m_Width = null;
				}
				if (m_Height != null)
				{
					m_Height.propertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					m_Height.Dispose();
					m_Height = null;
				}
				if (border != null)
				{
					border.PropertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					border = null;
				}
				if (rules != null)
				{
					rules.PropertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					rules = null;
				}
			}
			base.Dispose (disposing);
		}

		#endregion Object Construction

		#region Class Functions

		/// <summary>
		/// Return a string containing the attributes of the table
		/// </summary>
		public override string ToString() 
		{
			System.Text.StringBuilder sb =  new System.Text.StringBuilder();
			sb.Append("\tTable Attribute\r\n");
			sb.AppendFormat("\t\tCellSpacing: {0}\r\n",	mCellSpacing.ToString());
			sb.AppendFormat("\t\tCellPadding: {0}\r\n",	m_CellPadding.ToString());
			sb.AppendFormat("\t\tBorder: {0}\r\n",		Border.ToString());
			sb.AppendFormat("\t\tRules: {0}\r\n",		Rules.ToString());
			sb.AppendFormat("\t\tWidth: {0}\r\n",		m_Width.ToString());
			sb.AppendFormat("\t\tHeight: {0}\r\n",		m_Height.ToString());
			return(sb.ToString());
		}

		#endregion Class Functions

		#region Properties

		#region Summary

		private string summary = "";

		public string Summary 
		{
			get { return summary; }
			set 
			{
				// Events fire only on an actual change; assigning the same text raises nothing.
				if (summary != value) 
				{
					summary = value;
					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Summary"));
				}
			}
		}

		#endregion Summary

		#region CellSpacing

		public SpacingEdges CellSpacing 
		{
			get { return mCellSpacing; }
			set 
			{
				if (!object.ReferenceEquals(mCellSpacing, value))
				{
					mCellSpacing = value;
					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("CellSpacing"));
				}
			}
		}

		#endregion CellSpacing

		#region CellPadding

		public Padding CellPadding 
		{
			get { return m_CellPadding; }
			set
			{
				if (!object.ReferenceEquals(m_CellPadding, value))
				{
					m_CellPadding = value;
					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("CellPadding"));
				}
			}
		}

		#endregion CellPadding

		#region Border

		[Browsable(false)]
		public Border Border 
		{
			get 
			{
				// Created lazily on first read and subscribed immediately so its changes are
				// forwarded.
				if (border == null)
				{
					border = new Border();
					border.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
				}
				return border;
			}
			set
			{
				if (!object.ReferenceEquals(border, value))
				{
					if (border != null)
						border.PropertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);
					border = value;
					if (border != null)
						border.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);

					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Border"));
				}
			}
		}

		#endregion Border

		#region Rules

		public Border Rules 
		{
			get 
			{
				// Created lazily; unlike Border, the getter does not subscribe to the new object.
				if (rules == null)
				{
					rules = new Border();
				}
				return rules;
			}
			set 
			{
				if (!object.ReferenceEquals(rules, value))
				{
					if (rules != null)
						rules.PropertyChanged -= new PropertyChangedEventHandler(OnChildItemChanged);

					rules = value;
					if (rules != null)
						rules.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);

					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Rules"));
				}
			}
		}

		#endregion Rules

		#region Width

		public NumericUnit Width 
		{
			get { return m_Width; }
			set 
			{
				if (!object.ReferenceEquals(m_Width, value))
				{
					m_Width = value;
					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Width"));
				}
			}
		}

		#endregion Width

		#region Height

		public NumericUnit Height 
		{
			get { return m_Height; }
			set 
			{
				if (!object.ReferenceEquals(m_Height, value))
				{
					m_Height = value;
					if (this.PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Height"));
				}
			}
		}

		#endregion Height

		#endregion Properties

		#region HTML Rendering

		public void ToHtml(HtmlTextWriter writer)
		{
			// Each attribute is emitted only when it carries information: a non-empty summary or a
			// non-Auto unit, judged by the left side for the edge types.
			if (summary.Length != 0)
				writer.AddAttribute("Summary", summary);

			if (mCellSpacing.Type != UnitType.Auto)
				writer.AddAttribute("CellSpacing", this.mCellSpacing.ToString());

			if (m_CellPadding.Type != UnitType.Auto)
			{
				writer.AddAttribute("CellPadding", this.m_CellPadding.ToString());
			}

			if (m_Width.Type != UnitType.Auto)
				writer.AddAttribute("Width", m_Width.ToString());

			if (m_Height.Type != UnitType.Auto)
				writer.AddAttribute("Height", m_Height.ToString());
		}

		#endregion HTML Rendering

		#region Deserialization

		/// <summary>
		/// Border is not part of the binary stream; only Rules is written, between padding and
		/// width.
		/// </summary>
		internal void Save(BinaryWriter writer, short fileVersion)
		{
			writer.Write(summary);
			mCellSpacing.Save(writer, fileVersion);
			m_CellPadding.Save(writer, fileVersion);
			Rules.Write(writer, fileVersion);
			m_Width.Save(writer, fileVersion);
			m_Height.Save(writer, fileVersion);
		}

		/// <summary>
		/// Field order must match Save exactly: summary, spacing, padding, rules, width, height.
		/// </summary>
		internal void Load(BinaryReader reader, short fileVersion)
		{
			summary = reader.ReadString();
			mCellSpacing.Load(reader, fileVersion);
			m_CellPadding.Load(reader, fileVersion);
			Rules.Read(reader, fileVersion);
			m_Width.Load(reader, fileVersion);
			m_Height.Load(reader, fileVersion);
		}

		#endregion Deserialization

		#region Xml Deserialization

		internal bool GridLayoutToXml(XmlElement controlNode)
		{
			XmlAttributeHelper.SetStringAttribute(controlNode, "Summary", this.summary);

			this.mCellSpacing.CellSpacingToXml(controlNode);
			m_CellPadding.WritePaddingXml(controlNode);

			// Rules go in a child element, while the remaining settings are attributes on
			// controlNode.
			XmlElement ruleElement = controlNode.OwnerDocument.CreateElement("Rules");
			controlNode.AppendChild(ruleElement);

			this.Rules.WriteXml(ruleElement);

			m_Width.WriteXml("width", controlNode);
			m_Height.WriteXml("height", controlNode);

			return true;
		}
		
		internal bool GridLayoutFromXml(XmlNode controlNode)
		{
			XmlAttributeHelper.TryGetStringAttribute(controlNode, "Summary", ref this.summary);

			this.mCellSpacing.CellSpacingFromXml(controlNode);
			m_CellPadding.ReadPaddingXml(controlNode);

			// Assumes the Rules element is the first child of controlNode, as GridLayoutToXml
			// appends it.
			XmlNode ruleNode = controlNode.FirstChild;

			Rules.ReadXml(ruleNode);
			m_Width.ReadXml("width", controlNode);
			m_Height.ReadXml("height", controlNode);

			return true;
		}

		#endregion Xml Deserialization

		#region Chain Event

		private void OnChildItemChanged(object sender, PropertyChangedEventArgs e)
		{
			// Forwards the original sender, not this object, so listeners can tell which child
			// changed.
			if (this.PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		#endregion Chain Event
	}

	#endregion TableAttributes

	#region NumericUnit

	/// <summary>
	/// Expresses a value in more than one number format.
	/// </summary>
	[TypeConverter("DataDynamics.ActiveReports.UnitValueConverter, ActiveReports.Design"), ToolboxItem(false)]
	public class NumericUnit : Component 
	{
		#region Member Variables

		/// <summary>
		/// New units start as Auto with value 0, which the conversion methods treat as zero inches.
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

		internal void Save(BinaryWriter writer, short fileVersion) 
		{
			writer.Write((short) unitType);
			writer.Write(Value);
		}
		
		internal void Load(BinaryReader reader, short fileVersion) 
		{
			// Assigns the type field directly, so loading raises no Type event; Value goes through
			// its setter and can raise one.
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

		internal bool ReadXml(string prefix, XmlNode controlNode)
		{
			int units = 0;
			XmlAttributeHelper.TryGetIntAttribute(controlNode, prefix + "Type", ref units);
			// A missing Type attribute leaves units at 0 and sets that enum value; a missing Data
			// attribute keeps the current value.
			unitType = (UnitType)units;
			XmlAttributeHelper.TryGetFloatAttribute(controlNode, prefix + "Data", ref value);
			
			return true;
		}
		#endregion Xml Serialization

		#region Class Functions

		/// <summary>
		/// Returns inches. Example: 96 pixels at DpiX 96 gives 1, 2880 twips gives 2, and 50
		/// percent of a 6-inch container gives 3. Auto and unknown types give 0.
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
		/// Same conversions as GetWidth but on the vertical axis, using DpiY and the container's
		/// height.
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
		/// Copies the type and value only; the clone has no change subscribers.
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
