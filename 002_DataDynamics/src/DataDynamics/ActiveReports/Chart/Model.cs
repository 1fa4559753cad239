using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;

namespace DataDynamics.ActiveReports.Chart
{
	using Line = DataDynamics.ActiveReports.Chart.Graphics.Line;
	#region Interfaces

	/// <summary>A part of the chart's object tree: it knows its parents and tells them when it changes.</summary>
	public interface IGraphItem
	{
		bool IsAttachable { get; set; }
		IGraphItem Parent { get; }
		void AttachParent(IGraphItem parent);
		bool IsDirty { get; set; }
	}

	/// <summary>An object that writes and reads itself as XML.</summary>
	public interface IGraphXmlSerializable
	{
		XmlNode ToXml(string nodeName, GraphXmlSerializationContext context);
		void FromXml(XmlNode node, GraphXmlSerializationContext context);
	}

	/// <summary>A list that is emptied before XML is read into it.</summary>
	public interface ClearableList
	{
		void Clear();
	}

	/// <summary>Draws and measures the border of the chart or of a chart area instead of the chart.</summary>
	public interface ICustomBorderDrawer
	{
		/// <summary>Draws the border in the rectangle; device is the chart's drawing device.</summary>
		void DrawBorder(RectangleF rect, object device);
		BorderSizes MeasureBorder();
	}

	/// <summary>An item with PreDraw and PostDraw events.</summary>
	public interface ICustomDrawer
	{
		event CustomDrawEventHandler PreDraw;
		event CustomDrawEventHandler PostDraw;
	}

	/// <summary>Compares two items by their property values.</summary>
	public interface IEqualsByProperties
	{
		bool EqualsByProperties(object obj);
	}

	/// <summary>An item that may take part in hit testing.</summary>
	public interface IMouseEnabled
	{
		bool NeedMouseHandling();
	}

	/// <summary>A title or legend that docks to a side of the chart or of a chart area.</summary>
	public interface IChartAreaHost
	{
		DockType DockType { get; }
		ChartArea Area { get; }
	}

	/// <summary>An item with the standard series properties.</summary>
	public interface StandardProperties
	{
	}

	/// <summary>The axes every chart area has, by their index in its Axes.</summary>
	public enum StandardAxis { AxisX, AxisX2, AxisY, AxisY2, AxisZ }

	#endregion

	#region Points and small items

	/// <summary>A point of 3D space (light source position).</summary>
	[TypeConverter(typeof(Point3d.Converter))]
	public sealed class Point3d : Item
	{
		private float x, y, z;

		public Point3d()
		{
		}

		public Point3d(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float X { get { return x; } set { x = value; NotifyOnAnyPropertyChange(value); } }
		public float Y { get { return y; } set { y = value; NotifyOnAnyPropertyChange(value); } }
		public float Z { get { return z; } set { z = value; NotifyOnAnyPropertyChange(value); } }

		public override bool Equals(object obj)
		{
			Point3d p = obj as Point3d;
			return p != null && p.x == x && p.y == y && p.z == z;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 1) ^ (z.GetHashCode() << 2);
		}

		/// <summary>Reads and writes "x; y; z".</summary>
		public sealed class Converter : TxExpandableObjectConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string s = value as string;
				if (s == null)
					return base.ConvertFrom(context, culture, value);
				string[] parts = s.Split(';');
				if (parts.Length != 3)
					throw new FormatException(s);
				return new Point3d(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				Point3d p = value as Point3d;
				if (destinationType == typeof(string) && p != null)
					return string.Format(CultureInfo.InvariantCulture, "{0}; {1}; {2}", p.x, p.y, p.z);
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}

	/// <summary>The border of the chart, of an area, of a title or legend: a line and a shadow.</summary>
	[TypeConverter(typeof(Border.Converter))]
	public sealed class Border : Item
	{
		private Line line;
		private int shadowWeight;
		private Color shadowColor = Color.Gray;
		private ChartCore.LineBorder coreBorder;
		private int coreGeneration;

		public Border() : this(new Line(Color.Black, 0), 0, Color.Gray)
		{
		}

		public Border(Line line, int shadowWeight, Color shadowColor)
		{
			Line = line;
			this.shadowWeight = shadowWeight;
			this.shadowColor = shadowColor;
		}

		public Line Line
		{
			get { return line; }
			set { line = value; NotifyOnAnyPropertyChange(value); }
		}

		[DefaultValue(0)]
		public int ShadowWeight
		{
			get { return shadowWeight; }
			set
			{
				if (value < 0)
					throw new ArgumentException(Globalization.ResourceLoader.GetFormattedString("Exception_Argument_InvalidValueNegative", value, "ShadowWeight"), "ShadowWeight");
				shadowWeight = value;
				NotifyOnAnyPropertyChange(value);
			}
		}

		public Color ShadowColor
		{
			get { return shadowColor; }
			set { shadowColor = value; NotifyOnAnyPropertyChange(value); }
		}

		internal ChartCore.LineBorder ToCoreObject(int generation)
		{
			if (((IGraphItem)this).IsDirty || coreBorder == null || (generation != 0 && generation != coreGeneration))
			{
				coreBorder = new ChartCore.LineBorder(line, shadowWeight);
				coreBorder.ShadowColor = shadowColor;
				coreGeneration = generation;
				((IGraphItem)this).IsDirty = false;
			}
			return coreBorder;
		}

		internal ChartCore.LineBorder GetCoreBorder(int generation) { return ToCoreObject(generation); }
		internal ChartCore.LineBorder ToCoreBorder(int generation) { return ToCoreObject(generation); }

		public override object Clone()
		{
			Border clone = (Border)base.Clone();
			clone.line = line == null ? null : (Line)line.Clone();
			clone.coreBorder = null;
			return clone;
		}

		public override bool Equals(object obj)
		{
			Border b = obj as Border;
			return b != null && Equals(line, b.line) && shadowWeight == b.shadowWeight && shadowColor == b.shadowColor;
		}

		public override int GetHashCode()
		{
			return (line == null ? 0 : line.GetHashCode()) ^ shadowWeight ^ shadowColor.GetHashCode();
		}

		[Browsable(false)]
		public sealed class Converter : Styling.StyleConverter
		{
			public Converter() : base(typeof(Border)) { }
		}
	}

	#endregion

	#region Collections

	/// <summary>A collection that is an item of the chart tree: its items get it as parent, and changes mark it dirty.</summary>
	public abstract class ItemCollection : CollectionBase, IGraphItem, ICloneable, ClearableList
	{
		private IGraphItem parent;
		private bool attachable = true;
		private bool dirty;

		public event EventHandler Change;

		bool IGraphItem.IsAttachable
		{
			get { return attachable; }
			set { attachable = value; }
		}

		IGraphItem IGraphItem.Parent
		{
			get { return parent; }
		}

		void IGraphItem.AttachParent(IGraphItem newParent)
		{
			if (!attachable)
				return;
			parent = newParent;
			((IGraphItem)this).IsDirty = true;
		}

		bool IGraphItem.IsDirty
		{
			get { return dirty; }
			set
			{
				dirty = value;
				if (!value)
					return;
				if (parent != null)
					parent.IsDirty = true;
				if (Change != null)
					Change(this, EventArgs.Empty);
			}
		}

		/// <summary>Whether items are attached to the collection as their parent.</summary>
		protected virtual bool OwnsItems
		{
			get { return true; }
		}

		protected override void OnInsertComplete(int index, object value)
		{
			IGraphItem item = value as IGraphItem;
			if (OwnsItems && item != null)
				item.AttachParent(this);
			((IGraphItem)this).IsDirty = true;
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnInsertComplete(index, newValue);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Item item = value as Item;
			if (OwnsItems && item != null)
				item.RemoveParent(this);
			((IGraphItem)this).IsDirty = true;
		}

		protected override void OnClearComplete()
		{
			((IGraphItem)this).IsDirty = true;
		}

		void ClearableList.Clear()
		{
			Clear();
		}

		public virtual object Clone()
		{
			ItemCollection clone = (ItemCollection)Activator.CreateInstance(GetType(), true);
			foreach (object item in List)
				clone.InnerList.Add(item is ICloneable ? ((ICloneable)item).Clone() : item);
			foreach (object item in clone.InnerList)
				if (clone.OwnsItems && item is IGraphItem)
					((IGraphItem)item).AttachParent(clone);
			return clone;
		}
	}

	/// <summary>The axes of a chart area: the five standard axes first, then custom axes.</summary>
	[Editor(typeof(ComponentlessCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	public sealed class AxesCollection : ItemCollection
	{
		private readonly bool owner;

		public AxesCollection() : this(true)
		{
		}

		/// <summary>A collection that owns its axes; a non-owning one only lists axes of an area.</summary>
		public AxesCollection(bool owner)
		{
			this.owner = owner;
		}

		protected override bool OwnsItems
		{
			get { return owner; }
		}

		public AxisBase this[int index]
		{
			get { return (AxisBase)List[index]; }
			set { List[index] = value; }
		}

		public AxisBase this[string name]
		{
			get
			{
				foreach (AxisBase axis in List)
					if (axis.Name == name)
						return axis;
				return null;
			}
		}

		public int Add(AxisBase axis)
		{
			return List.Add(axis);
		}

		public bool Contains(AxisBase axis)
		{
			return List.Contains(axis);
		}

		public int IndexOf(AxisBase axis)
		{
			return List.IndexOf(axis);
		}

		/// <summary>An axis changed: the area that owns the collection rebuilds and scales its axes again.</summary>
		internal void ForceMinMaxRecalculation()
		{
			((IGraphItem)this).IsDirty = true;
		}

		internal ChartCore.AxisList ToCoreCollection(int generation)
		{
			ChartCore.AxisList list = new ChartCore.AxisList();
			foreach (AxisBase axis in List)
			{
				ChartCore.CoreAxis core = axis.GetCoreObject(generation) as ChartCore.CoreAxis;
				if (core != null)
					list.Add(core);
			}
			return list;
		}

		/// <summary>The standard axes of a new chart area.</summary>
		internal static AxesCollection CreateStandard()
		{
			AxesCollection axes = new AxesCollection(true);
			ChartCore.AxisDirection[] directions = { ChartCore.AxisDirection.XAxis, ChartCore.AxisDirection.XAxis, ChartCore.AxisDirection.ValueAxis, ChartCore.AxisDirection.ValueAxis, ChartCore.AxisDirection.DepthAxis };
			string[] names = { "AxisX", "AxisX2", "AxisY", "AxisY2", "AxisZ" };
			for (int i = 0; i < names.Length; i++)
			{
				Axis axis = new Axis();
				axis.SetNameInternal(names[i]);
				axis.Direction = directions[i];
				if (i == 0)
					axis.AxisType = AxisType.Categorical;
				if (i == 1 || i == 3 || i == 4)
					axis.Visible = false;
				axes.Add(axis);
			}
			return axes;
		}
	}

	/// <summary>Explicit labels of an axis, by tick number.</summary>
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	public sealed class LabelsCollection : ItemCollection
	{
		public string this[int index]
		{
			get { return (string)List[index]; }
			set { List[index] = value; }
		}

		public int Add(string label)
		{
			return List.Add(label);
		}

		public void AddRange(string[] labels)
		{
			foreach (string label in labels)
				Add(label);
		}

		internal string[] GetLabels()
		{
			return (string[])InnerList.ToArray(typeof(string));
		}
	}

	#endregion
}
