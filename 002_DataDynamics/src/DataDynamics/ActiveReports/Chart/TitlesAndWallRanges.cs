/*
 * Holds three chart containers. TitlesCollection stores titles, names blank ones and docks newly
 * inserted ones to a chart area of the owning chart. WallRange carries a value range, a primary
 * axis, adjacent axes, a backdrop and a border, and turns them into a cached core WallGridLine.
 * WallRangesCollection gathers the core objects of its ranges. Both collections report themselves
 * always dirty and pass a true IsDirty up to their parent; only TitlesCollection also raises
 * Change.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using DataDynamics.ActiveReports.Chart.Globalization;
using DataDynamics.ActiveReports.Chart.Graphics;
using DataDynamics.ActiveReports.Chart.InternalC;

namespace DataDynamics.ActiveReports.Chart
{
	[Editor(typeof(ComponentlessCollectionEditor),typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	public sealed class TitlesCollection: CollectionBase,IGraphItem,ICloneable
	{
		/// <summary>
		/// Caps automatic naming: SetTitle tries Title1 through Title999 and throws if every one of
		/// them is taken.
		/// </summary>
		private const int MaxUnnamedTitles=1000;

		/// <summary>
		/// Each clone goes through Add, so the insert hooks name and attach it to the new
		/// collection, which itself has no parent.
		/// </summary>
		public object Clone()
		{
			TitlesCollection col=new TitlesCollection();
			foreach(Title t in this)
				col.Add((Title)t.Clone());
			return col;
		}

		/// <summary>
		/// Raised each time IsDirty is set to true, including from AttachParent, removals and
		/// Clear.
		/// </summary>
		internal event EventHandler Change;

		bool IGraphItem.IsAttachable
		{
			get{return _attachable;}
			set{_attachable=value;}
		}
		
		IGraphItem IGraphItem.Parent
		{
			get{return _parent;}
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			if(!_attachable)return;
			_parent=parent;
			((IGraphItem)this).IsDirty=true;
		}

		bool IGraphItem.IsDirty
		{
			// The getter always reports dirty. The setter ignores false and only propagates true.
			get{return true;}
			set
			{
				if(value && _parent!=null)
					_parent.IsDirty=true;
				if(value && Change!=null)
					Change(this,EventArgs.Empty);
			}
		}

		public Title this[int index]
		{
			get{return (Title)this.List[index];}
			set
			{
				// Setting List runs OnSetComplete, which already names and attaches the title
				// before this line attaches it again.
				this.List[index]=value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		public Title this[string titleName]
		{
			get
			{
				// Linear search for the first title with that name, or null. SetTitle treats null
				// as meaning the name is free.
				foreach(Title t in this.List)
				{
					if(t.Name==titleName)
						return t;
				}
				return null;
			}
		}

		public int Add(Title value)
		{
			return (this.List.Add(value));
		}
		
		public void AddRange(Title[] value)
		{
			if (value != null && value.Length>0) 
			{
				foreach(Title t in value)
					Add(t);
			}
		}

		public bool Contains(Title value)
		{
			return this.List.Contains(value);
		}

		public void CopyTo(Title[] array, int index)
		{
			((ICollection)this.List).CopyTo(array,index);
		}

		public int IndexOf(Title value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, Title value)
		{
			this.List.Insert(index,value);
		}

		public void Remove(Title value)
		{
			// Only marks the collection dirty when the title was present. Because List.Remove also
			// triggers OnRemoveComplete, Change fires twice for one removal. The title keeps its
			// parent link.
			if(this.List.Contains(value))
			{
				this.List.Remove(value);
				((IGraphItem)this).IsDirty=true;
			}
		}

		IGraphItem _parent=null;
		bool _attachable=true;

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			Title t=(Title)newValue;
			SetTitle(t);
			((IGraphItem)t).AttachParent(this);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			// After insertion the title is named, then attached, then docked. A title whose dock
			// area was never set goes to the chart's first area. When a designer is active, a
			// title pointing at an area outside the chart's areas is rebound to the chart's area
			// with the same name.
			Title t=(Title)value;
			SetTitle(t);
			((IGraphItem)t).AttachParent(this);
			// ParentControl is null unless the parent is a SharpGraphPropertyHolder, so
			// collections without one skip docking.
			SharpGraph g=this.ParentControl;
			if(g!=null)
			{
				if(!t.dockAreaSet)
				{
					ChartArea area=g.GetFirstChartArea();
					if(area!=null)
						t.DockArea=area;
				}
				else if(g.CurrentDesigner!=null
					&& t.DockArea!=null
					&& !g.ChartAreas.Contains(t.DockArea))
				{
					t.DockArea=g.ChartAreas[t.DockArea.Name];
				}
			}
		}

		private void SetTitle(Title t)
		{
			// Only null or whitespace names are replaced, using the lowest free number. For
			// example, with Title1 and Title3 present, a blank title becomes Title2. Duplicate
			// non-blank names pass here and are caught by ValidateUniqueNames.
			if(t.Name==null || t.Name.Trim().Length==0)
			{
				//generate name
				for(int i=1;i<MaxUnnamedTitles;i++)
				{
					string name="Title" + i;
					if(this[name]==null)
					{
						t.Name=name;
						return;
					}
				}
				throw new ArgumentException("Name should be unique","Name");
			}
		}
	
		protected override void OnClearComplete()
		{
			((IGraphItem)this).IsDirty=true;
			base.OnClearComplete();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((IGraphItem)this).IsDirty=true;
			base.OnRemoveComplete(index,value);
		}

		/// <summary>
		/// Throws on the first name that repeats an earlier one, scanning in list order.
		/// </summary>
		internal void ValidateUniqueNames()
		{
			ArrayList names=new ArrayList();
			foreach(Title t in this)
			{
				string name=t.Name;
				if(names.Contains(name))
					throw new ArgumentException(ResourceLoader.GetFormattedString("Exception_NonUniqueName",new object[]{"Title",name}),"Name");
				names.Add(name);
			}
		}

		internal SharpGraph ParentControl
		{
			get
			{
				SharpGraphPropertyHolder sph=_parent as SharpGraphPropertyHolder;
				if(sph!=null)
					return sph.graph;
				return null;
			}
		}
	}

	/// <summary>
	/// A value range tied to axes, with its own backdrop and border, that the chart turns into a
	/// core wall grid line.
	/// </summary>
	[TypeConverter(typeof(WallRangeTypeConverter))]
	public sealed class WallRange: MouseEnabledComponent,IEqualsByProperties
	{
		#region overrides
		public override object Clone()
		{
			WallRange p=(WallRange)base.Clone();
			p.Backdrop=(Backdrop)_backdrop.Clone();
			p.Border=(Border)_border.Clone();

			// The copy gets its own AxesCollection attached to the copy, holding the same axis
			// objects as this range.
			p._adjacentAxes=new AxesCollection();
			((IGraphItem)p._adjacentAxes).AttachParent(p);
			foreach(AxisBase axis in _adjacentAxes)
				p._adjacentAxes.Add(axis);

			// Clearing the cache makes the copy build its own WallGridLine on first use.
			p._2dXmlObject=null;
			p._2dXmlGeneration=0;

			return p;
		}

		protected override bool NeedMouseHandling()
		{
			return true;
		}
		#endregion
		public WallRange()
		{
			// The adjacent-axes list is attached to this range as its parent.
			_adjacentAxes=new AxesCollection(false);
			((IGraphItem)_adjacentAxes).AttachParent(this);
			Backdrop = new DataDynamics.ActiveReports.Chart.Graphics.Backdrop();
			Border = new Border();
		}

		#region design time properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(DataDynamics.ActiveReports.Chart.Editors.AxesSelectEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public AxesCollection AdjacentAxes
		{
			get{return _adjacentAxes;}
		}

		[DefaultValue(null)]
		public AxisBase PrimaryAxis
		{
			get{return _primaryAxis;}
			set
			{
				// Each setter skips notification when the value is unchanged, compared by
				// reference for objects and by value for numbers and flags.
				if(!object.ReferenceEquals(_primaryAxis,value))
				{
					_primaryAxis=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(false)]
		public bool DrawOnTopOfGridLines
		{
			get{return _drawOnTopOfGridLines;}
			set
			{
				if(_drawOnTopOfGridLines!=value)
				{
					_drawOnTopOfGridLines=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		/// <summary>
		/// Nothing enforces an order between StartValue and EndValue; both default to 0.
		/// </summary>
		[DefaultValue(0.0)]
		[TypeConverter(typeof(DoubleConverter))]
		public double StartValue
		{
			get{return _startValue;}
			set
			{
				if(_startValue!=value)
				{
					_startValue=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(0.0)]
		[TypeConverter(typeof(DoubleConverter))]
		public double EndValue
		{
			get{return _endValue;}
			set
			{
				if(_endValue!=value)
				{
					_endValue=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}
		
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(DataDynamics.ActiveReports.Chart.Graphics.Backdrop),"(Default)")]
		public DataDynamics.ActiveReports.Chart.Graphics.Backdrop Backdrop
		{
			get {return _backdrop;}
			set
			{
				if(!object.ReferenceEquals(_backdrop,value))
				{
					_backdrop = value;
					this.NotifyOnAnyPropertyChange(value);
				}
			}
		}

		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Visible 
		{
			get {return _visible;}
			set
			{
				if(_visible!=value)
				{
					_visible=value;
					NotifyOnAnyPropertyChange(value);
				}
			}
		}
		
		[DefaultValue(typeof(Border),"(Default)")]
		[RefreshProperties(RefreshProperties.All)]
		public Border Border
		{ 
			get {return _border;}
			set
			{
				if(!object.ReferenceEquals(_border,value))
				{
					_border = value;
					this.NotifyOnAnyPropertyChange(value);
				}
			}
		}

		#endregion

		bool _visible=true;
		AxisBase _primaryAxis=null;
		bool _drawOnTopOfGridLines=false;
		double _startValue=0;
		double _endValue=0;

		Backdrop _backdrop;
		Border _border;
		AxesCollection _adjacentAxes;

		internal override ChartCore.ObjectBase ToCoreObject(int generation)
		{
			// Same rule as the other core builders: rebuild when dirty, when nothing is cached, or
			// when a nonzero generation differs from the cached one. Anti-alias mode is applied
			// only during a rebuild.
			if(((IGraphItem)this).IsDirty || _2dXmlObject==null
				|| generation!=0 && generation!=_2dXmlGeneration)
			{
				_2dXmlObject=new ChartCore.WallGridLine();
				_2dXmlObject.Border=Border.ToCoreBorder(generation);
				_2dXmlObject.Backdrop=(ChartCore.BackdropElement)Backdrop.GetCoreObject(generation);
				_2dXmlObject.Visible = Visible;
				_2dXmlObject.Axes=_adjacentAxes.ToCoreCollection(generation);
				_2dXmlObject.DrawOnTop = DrawOnTopOfGridLines;
				_2dXmlObject.EndValue = EndValue;
				// With no PrimaryAxis, the core axis is null.
				_2dXmlObject.Axis=PrimaryAxis==null?null:(ChartCore.CoreAxis)PrimaryAxis.GetCoreObject(generation);
				_2dXmlObject.StartValue = StartValue;
				if(((IMouseEnabled)this).NeedMouseHandling())
				{
					_2dXmlObject.MouseHandler = this;
				}
				ApplyAntiAliasMode(_2dXmlObject);
				((IGraphItem)this).IsDirty=false;
				_2dXmlGeneration=generation;
			}
			return _2dXmlObject;
		}

		#region IEqualsByProperties Members
		bool IEqualsByProperties.EqualsByProperties(object obj)
		{
			if(obj is WallRange)
			{
				WallRange a=(WallRange)obj;

				// Compares anti-alias mode, backdrop, border, flags, values and primary axis. When
				// all of these match, both adjacent-axis lists must have the same count and every
				// axis here must appear in the other list, in any order. Objects that are not a
				// WallRange fall back to base.Equals.
				bool equals=this.HasSameAntiAliasMode(a) &&
					this.Backdrop.Equals(a.Backdrop)
					&& this.Border.Equals(a.Border)
					&& this.Visible.Equals(a.Visible)
					&& object.Equals(this.PrimaryAxis,a.PrimaryAxis)
					&& this.DrawOnTopOfGridLines.Equals(a.DrawOnTopOfGridLines)
					&& this.StartValue.Equals(a.StartValue)
					&& this.EndValue.Equals(a.EndValue);
				if(equals)
				{
					if(this.AdjacentAxes.Count!=a.AdjacentAxes.Count)
						return false;
					foreach(AxisBase axis in this.AdjacentAxes)
					{
						if(!a.AdjacentAxes.Contains(axis))
							return false;
					}
				}
				return equals;
			}
			return base.Equals(obj);
		}
		#endregion

		#region
		private ChartCore.WallGridLine _2dXmlObject=null;
		private int _2dXmlGeneration=0;
		#endregion
	}

	/// <summary>
	/// Unlike TitlesCollection, this collection raises no Change event and does not name new items.
	/// </summary>
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	[Editor(typeof(ComponentlessCollectionEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class WallRangesCollection:CollectionBase,IGraphItem,ICloneable
	{
		#region ICloneable Members

		public object Clone()
		{
			WallRangesCollection col=new WallRangesCollection();
			foreach(WallRange w in this)
				col.Add((WallRange)w.Clone());
			return col;
		}

		#endregion

		#region IGraphItem Members
		internal IGraphItem parentItem=null;

		bool IGraphItem.IsAttachable
		{
			get{return _attachable;}
			set{_attachable=value;}
		}
		
		IGraphItem IGraphItem.Parent
		{
			get{return parentItem;}
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			if(!_attachable)return;
			parentItem=parent;
			((IGraphItem)this).IsDirty=true;
		}

		bool IGraphItem.IsDirty
		{
			get{return true;}
			set
			{
				// Only true is passed up to the parent; false is ignored.
				if(value && parentItem!=null)
					parentItem.IsDirty=true;
			}
		}

		bool _attachable=true;

		#endregion

		#region CollectionBase overrides
		/// <summary>
		/// Internal constructor, so only code in this assembly creates these collections.
		/// </summary>
		internal WallRangesCollection()
		{
		}

		public WallRange this[int index]
		{
			get{return (WallRange)this.List[index];}
			set
			{
				// The indexer's set does not go through OnInsert, so it attaches the range itself.
				this.List[index]=value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		public WallRange this[string wallRangeName]
		{
			get
			{
				foreach(WallRange ar in this.List)
				{
					if(ar.Name==wallRangeName)
						return ar;
				}
				return null;
			}
		}

		public int Add(WallRange value)
		{
			return (this.List.Add(value));
		}
		
		public void AddRange(WallRange[] value)
		{
			if (value != null && value.Length>0) 
			{
				foreach(WallRange ar in value)
					Add(ar);
			}
		}

		public bool Contains(WallRange value)
		{
			return this.List.Contains(value);
		}

		public void CopyTo(WallRange[] array, int index)
		{
			((ICollection)this.List).CopyTo(array,index);
		}

		public int IndexOf(WallRange value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, WallRange value)
		{
			this.List.Insert(index,value);
		}

		public void Remove(WallRange value)
		{
			// Marks dirty here and again through OnRemoveComplete. The removed range keeps its
			// parent link.
			this.List.Remove(value);
			((IGraphItem)this).IsDirty=true;
		}

		protected override void OnInsert(int index, object value)
		{
			// The range is attached before it is stored, in OnInsert rather than OnInsertComplete.
			if(value is WallRange)
			{
				WallRange tl = (WallRange)value;
				((IGraphItem)tl).AttachParent(this);
			}
			base.OnInsert(index, value);
		}

		protected override void OnClearComplete()
		{
			((IGraphItem)this).IsDirty=true;
			base.OnClearComplete();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((IGraphItem)this).IsDirty=true;
			base.OnRemoveComplete(index,value);
		}

		#endregion

		#region Core Object
		internal ChartCore.WallGridLineCollection ToCoreCollection(int generation)
		{
			// Builds a new collection on every call without caching, while each range reuses its
			// own cached WallGridLine. Null core objects are skipped, and an empty list gives an
			// empty collection rather than null.
			ChartCore.WallGridLineCollection coreLines = new ChartCore.WallGridLineCollection();
			foreach(WallRange w in this)
			{
				ChartCore.WallGridLine coreLine=(ChartCore.WallGridLine)w.GetCoreObject(generation);
				if(coreLine!=null)
					coreLines.Add(coreLine);
			}
			return coreLines;
		}
		#endregion
	}
}
