/*
 * Holds the HTML-level layout settings of a table: summary text, cell spacing, cell padding, outer
 * border, inner rules, width and height. Each property setter raises PropertyChanged when a
 * different value or object is assigned. Changes made inside the hooked child objects are relayed
 * through OnChildItemChanged, so one listener on this object sees both kinds of change. The same
 * settings can be written as HTML attributes, saved to and loaded from a binary stream, and
 * written to and read from XML. Each pair of save and load methods must visit the values in the
 * same order.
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

		/// <summary>
		/// Raised with this object as sender when a property is replaced, and with the child as
		/// sender when a hooked child changes.
		/// </summary>
		internal PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Spacing, padding, width and height exist from construction, so their getters return an
		/// object until Dispose sets them to null. Border and rules are created on first access.
		/// </summary>
		private SpacingEdges mCellSpacing = new SpacingEdges();
		private Padding m_CellPadding = new Padding();
		private NumericUnit m_Width = new NumericUnit();
		private NumericUnit m_Height = new NumericUnit();
		#endregion Member Variables

		#region Object Construction

		/// <summary>
		/// Sets no owner and hooks no child relays, so changes inside the children do not reach
		/// PropertyChanged.
		/// </summary>
		public TableAttributes(){}

		internal TableAttributes(Table table)
		{
			Owner = table;
			mCellSpacing.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			m_CellPadding.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			Border.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			// The Rules getter creates the object without hooking it, so this line is what relays
			// changes made inside the rules.
			Rules.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			m_Width.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
			m_Height.propertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
		}

		~TableAttributes()
		{
			Dispose(true);
		}

		/// <summary>
		/// Spacing, padding, width and height are unhooked and disposed. After this runs, those
		/// fields are null.
		/// </summary>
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
				// Border and rules are only unhooked and dropped, not disposed.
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
			// Border and Rules go through their getters, so calling ToString creates them if they
			// do not exist yet.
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
				// Compares string values, so assigning an equal string raises no event.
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
				// Compares references, so a different object with equal values still raises
				// CellSpacing, while assigning the same instance raises nothing.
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
				if (border == null)
				{
					border = new Border();
					border.PropertyChanged += new PropertyChangedEventHandler(OnChildItemChanged);
				}
				return border;
			}
			set
			{
				// The relay subscription moves from the old border to the new one, so only the
				// current border's changes are forwarded. Assigning null leaves nothing hooked,
				// and the next get creates a fresh border.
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
				// Unlike Border, a rules object created here is not hooked.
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

		/// <summary>
		/// Adds attributes for the writer's next begin tag, so this must run before the table tag
		/// is opened. Values of type Auto and an empty summary are left out, and border and rules
		/// are not written here.
		/// </summary>
		public void ToHtml(HtmlTextWriter writer)
		{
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
		/// Field order must match Load exactly: summary, spacing, padding, rules, width, height.
		/// The outer border is not stored.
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

			// The rules get their own child element, while the other values go onto controlNode
			// itself.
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

			// Reading takes the first child as the rules element, so the rules must be the first
			// child that controlNode holds.
			XmlNode ruleNode = controlNode.FirstChild;

			Rules.ReadXml(ruleNode);
			m_Width.ReadXml("width", controlNode);
			m_Height.ReadXml("height", controlNode);

			return true;
		}

		#endregion Xml Deserialization

		#region Chain Event

		/// <summary>
		/// Forwards the child as sender together with the child's own event args, so listeners see
		/// which object changed and which of its properties.
		/// </summary>
		private void OnChildItemChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		#endregion Chain Event
	}

	#endregion TableAttributes
}
