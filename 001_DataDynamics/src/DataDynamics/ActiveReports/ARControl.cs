/*
 * Holds the shared state and default behaviour of a report control: its name, visibility, tag,
 * data field, border, and a location and size stored as floats. Layout, cut, draw and render
 * requests go through internal wrappers that recompute border compensation and then call the
 * explicit IControlLayout members, which do nothing or return false in this class. The same fields
 * are saved to and restored from a compact binary form and from XML attributes. The binary and XML
 * readers write the raw location and size fields directly, so those loads skip clamping and change
 * events. Static helpers find the interop assembly through reflection and call its Initialize and
 * Terminate methods.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using Styling = App.Styling;
using ResourceStrings = Localization.ResourceStrings;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// A report control that acts as its own ISite, handing container, design mode and service
	/// lookups to the host site stored in _site.
	/// </summary>
	[ToolboxItem(false), DesignerAttribute("DataDynamics.ActiveReports.Design.ReportControlDesigner, Core")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ARControl : IComponent,IDisposable,ISite,IServiceProvider, DataDynamics.ActiveReports.Design.IPersistControl,IControlLayout
	{
		/// <summary>
		/// Multiplying a point value by this gives inches, for example 36 points * 1/72 = 0.5.
		/// </summary>
		internal const float InchesPerPoint=1/72f;

		/// <summary>
		/// Holds 1 plus the left and right border additions, so it ranges from 1 to 2.5 (two sides
		/// at 0.75 each).
		/// </summary>
		internal float BorderCompensationX;
		/// <summary>
		/// Holds 1 plus the top and bottom border additions, with the same range of 1 to 2.5.
		/// </summary>
		internal float BorderCompensationY;
		/// <summary>
		/// Called before every layout, cut, draw and render pass. It starts each axis at 1 and adds
		/// extra per side by line style: 0.25 for dashed and dotted styles, 0.5 for double
		/// and the thick solid, dashed and dotted styles, 0.75 for thick double and extra thick. For
		/// example, a dashed left and an extra thick right border give X = 1 + 0.25 + 0.75 = 2.0. Other styles add nothing.
		/// </summary>
		void IControlLayout.CompensateForBorder()
		{
			// Both factors are reset here rather than accumulated, so paths that call this twice
			// in a row, such as Draw, still end with the same values.
			BorderCompensationX=1;BorderCompensationY=1;
			switch(Border.LeftStyle)
			{
				case BorderLineStyle.Dot :
				case BorderLineStyle.Dash :
				case BorderLineStyle.DashDot :
				case BorderLineStyle.DashDotDot :
					BorderCompensationX+=0.25f;
					break;
				case BorderLineStyle.Double :
				case BorderLineStyle.ThickSolid :
				case BorderLineStyle.ThickDash :
				case BorderLineStyle.ThickDot :
				case BorderLineStyle.ThickDashDot :
				case BorderLineStyle.ThickDashDotDot :
					BorderCompensationX+=0.5f;
					break;
				case BorderLineStyle.ThickDouble :
				case BorderLineStyle.ExtraThickSolid :
					BorderCompensationX+=0.75f;
					break;
				default :			break;
			}
			switch(Border.RightStyle)
			{
				case BorderLineStyle.Dot :
				case BorderLineStyle.Dash :
				case BorderLineStyle.DashDot :
				case BorderLineStyle.DashDotDot :
					BorderCompensationX+=0.25f;
					break;
				case BorderLineStyle.Double :
				case BorderLineStyle.ThickSolid :
				case BorderLineStyle.ThickDash :
				case BorderLineStyle.ThickDot :
				case BorderLineStyle.ThickDashDot :
				case BorderLineStyle.ThickDashDotDot :
					BorderCompensationX+=0.5f;
					break;
				case BorderLineStyle.ThickDouble :
				case BorderLineStyle.ExtraThickSolid :
					BorderCompensationX+=0.75f;
					break;
				default :			break;
			}
			switch(Border.TopStyle)
			{
				case BorderLineStyle.Dot :
				case BorderLineStyle.Dash :
				case BorderLineStyle.DashDot :
				case BorderLineStyle.DashDotDot :
					BorderCompensationY+=0.25f;
					break;
				case BorderLineStyle.Double :
				case BorderLineStyle.ThickSolid :
				case BorderLineStyle.ThickDash :
				case BorderLineStyle.ThickDot :
				case BorderLineStyle.ThickDashDot :
				case BorderLineStyle.ThickDashDotDot :
					BorderCompensationY+=0.5f;
					break;
				case BorderLineStyle.ThickDouble :
				case BorderLineStyle.ExtraThickSolid :
					BorderCompensationY+=0.75f;
					break;
				default :			break;
			}
			switch(Border.BottomStyle)
			{
				case BorderLineStyle.Dot :
				case BorderLineStyle.Dash :
				case BorderLineStyle.DashDot :
				case BorderLineStyle.DashDotDot :
					BorderCompensationY+=0.25f;
					break;
				case BorderLineStyle.Double :
				case BorderLineStyle.ThickSolid :
				case BorderLineStyle.ThickDash :
				case BorderLineStyle.ThickDot :
				case BorderLineStyle.ThickDashDot :
				case BorderLineStyle.ThickDashDotDot :
					BorderCompensationY+=0.5f;
					break;
				case BorderLineStyle.ThickDouble :
				case BorderLineStyle.ExtraThickSolid :
					BorderCompensationY+=0.75f;
					break;
				default :			break;
			}
		}

		/// <summary>
		/// When this is null, Name is checked only for syntax, and BringToFront and SendToBack do
		/// nothing.
		/// </summary>
		internal ControlCollection ownerCollection = null;

		private bool _disposed = false;
		internal object parentObject = null;
		internal string controlName = string.Empty;
		internal bool isVisible = true;
		internal bool isLocked=false;
		/// <summary>
		/// Created on first read of Border; while it stays null, RenderControl draws no border and
		/// WriteXmlNode writes no border attributes.
		/// </summary>
		private Border _border=null;
		private object _tag=null;
		internal object boundValue = null;
		internal RectangleF bounds = new RectangleF();

		public ARControl()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Raises Disposed at most once, and only on the explicit Dispose path; the flag is set
		/// even when bdisposing is false.
		/// </summary>
		protected virtual void Dispose(bool bdisposing)
		{
			if (!_disposed)
			{
				if (bdisposing)
				{
					if(_OnDispose != null) _OnDispose(this, EventArgs.Empty);
				}
			}
			_disposed = true;
		}

		/// <summary>
		/// The host's site, assigned through ParentSite; when it is null, the ISite and
		/// IServiceProvider members return null or false.
		/// </summary>
		private System.ComponentModel.ISite _site = null;

		#region ISite Members and IComponent.Site
		IComponent ISite.Component
		{
			get { return this; }
		}

		IContainer ISite.Container
		{
			get 
			{
				if (_site == null) 
					return null;
				else
					return _site.Container;
			}
		}

		bool ISite.DesignMode
		{
			get 
			{
				if (_site == null)
					return false;
				else
					return _site.DesignMode;
			}
		}

		/// <summary>
		/// Setting the name through ISite writes controlName directly and skips the checks in the
		/// Name setter.
		/// </summary>
		string ISite.Name
		{
			get
			{
				return controlName;
			}
			set
			{
				controlName = value;
			}
		}

		/// <summary>
		/// Service requests go to the host site; without one, every service lookup returns null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (_site == null)
				return null;
			else
				return ((IServiceProvider)_site).GetService(serviceType);
		}

		/// <summary>
		/// The getter always returns this control and the setter ignores its value, so hosts attach
		/// their site through ParentSite.
		/// </summary>
		ISite IComponent.Site
		{
			get
			{
				return this;
			}
			set
			{
			}
		}

		#endregion

		private EventHandler _OnDispose = null;
		public event System.EventHandler Disposed 
		{
			// Add and remove are synchronized, so concurrent subscribers do not lose each other's
			// handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add{ _OnDispose  += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove  {_OnDispose  -= value;}
		}

		internal ISite ParentSite
		{
			get{return _site;}
			set{_site=value;}
		}

		public object Parent
		{
			get { return parentObject; }
		}
		[Category("Design")]
		[ParenthesizePropertyName(true)]
		public string Name
		{
			get{return controlName;}
			set
			{
				// Reassigning the current name is skipped without validation, so an existing name
				// is never rejected.
				if(controlName!=value)
				{
					// A control in a collection is checked by the collection, which can look at
					// the other names; a loose control gets only the syntax check. Both failures
					// throw ReportException.
					if(ownerCollection != null)
					{
						if(! ownerCollection.ValidateControlName(value))
							throw new ReportException(String.Format(ResourceStrings.GetString("ControlException1", "Invalid Control Name: \"{0}\""), value));
					}
					else
					{
						if(!ActiveReport.ValidateNameSyntax(value))
							throw new ReportException(String.Format(ResourceStrings.GetString("ControlException1", "Invalid Control Name: \"{0}\""), value));
					}
					controlName=value;
				}
			}
		}
		[Category("Behavior"), DefaultValue(true)]
		public bool Visible
		{
			get {return isVisible;}
			set
			{
				// Only marks the control dirty; unlike Size and Location it raises no
				// PropertyChanged.
				isVisible = value;
				MarkDirty(true);
			}
		}

		private ElementHandler _OnPropertyChanged = null;
		internal event ElementHandler OnPropertyChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add{ _OnPropertyChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove{ _OnPropertyChanged -= value; }
		}
		internal void RaisePropertyChanged(string name, object oldVal, object newVal)
		{
			if (_OnPropertyChanged != null)
				_OnPropertyChanged(this, new PropertyChangedArgs(name, oldVal, newVal));
		}
		internal void ApplyStyleSheet(Styling.StyleSheet styleSheet)
		{
			((IControlLayout)this).SetStyleSheet( styleSheet);
		}
		/// <summary>
		/// The identity and style sheet hooks are empty in this class.
		/// </summary>
		void IControlLayout.SetStyleSheet( Styling.StyleSheet styleSheet)
		{
		}
		void IControlLayout.NewIdentity(int cookie)
		{
		}
		void IControlLayout.DisposeIdentity(int cookie)
		{
		}

		public RectangleF GetBounds()
		{
			return new RectangleF(controlLocation, controlSize);
		}
		/// <summary>
		/// Goes through the Location and Size setters, so clamping applies, and two PropertyChanged
		/// events fire when both parts change, location first.
		/// </summary>
		public void SetBounds(RectangleF bounds)
		{
			this.Location=bounds.Location;
			this.Size=bounds.Size;
		}

		[Category("Appearance"), Browsable(false)]
		public Border Border
		{
			get 
			{
				if(_border == null)
					_border = new Border();
				return _border;
			}
		}
		internal bool CanFlexSize()
		{
			return ((IControlLayout)this).SupportsFlexSize();
		}
		bool IControlLayout.SupportsFlexSize()
		{
			return false;
		}		
		/// <summary>
		/// Returns false in this class, so callers keep the size they passed in.
		/// </summary>
		internal bool TryFlexSize(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, ref System.Drawing.SizeF size)
		{
			((IControlLayout)this).CompensateForBorder();
			return ((IControlLayout)this).FlexSize(cache, ref size);
		}
		bool IControlLayout.FlexSize(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, ref System.Drawing.SizeF size)
		{
			return false;
		}		
		/// <summary>
		/// Returns false in this class, leaving pos unchanged.
		/// </summary>
		internal bool TryCalcCut(ref float pos)
		{
			((IControlLayout)this).CompensateForBorder();
			return ((IControlLayout)this).CalcCut(ref pos);
		}
		bool IControlLayout.CalcCut(ref float pos)
		{
			return false;
		}
		/// <summary>
		/// Goes straight to CanCut without recomputing border compensation; the default answer is
		/// false.
		/// </summary>
		internal bool CanCutAt(float pos)
		{
			return ((IControlLayout)this).CanCut(pos);
		}
		bool IControlLayout.CanCut(float pos)
		{
			return false;
		}
		public void Draw(DataDynamics.ActiveReports.Design.IARControlSite surface, DataDynamics.ActiveReports.InternalC.GraphicsCache cache, System.Drawing.PointF offset)
		{
			((IControlLayout)this).CompensateForBorder();
			((IControlLayout)this).Draw(surface, cache, offset);
		}
		void IControlLayout.Draw(DataDynamics.ActiveReports.Design.IARControlSite surface, DataDynamics.ActiveReports.InternalC.GraphicsCache cache, System.Drawing.PointF offset)
		{
			((IControlLayout)this).CompensateForBorder();
		}
		/// <summary>
		/// Hidden controls produce no output at all, including no ControlInfoEnd call on the page.
		/// </summary>
		internal void RenderControl(DataDynamics.ActiveReports.InternalC.GraphicsCache gRef, DataDynamics.ActiveReports.Document.Page page, System.Drawing.PointF pageOffset, float startPos, float endPos)
		{
			if (isVisible)
			{
				((IControlLayout)this).CompensateForBorder();
				((IControlLayout)this).Render(gRef, page, pageOffset, startPos, endPos);
				// Subreports and page breaks never get a border from here, and a lazily created
				// but empty border is skipped too.
				if (_border != null && !(this is SubReport) && !_border.IsEmpty()
					&& !(this is PageBreak))
				{
					// The page receives a clone, so later edits to this control's border do not
					// change a page that was already rendered. The border box is the control's
					// location shifted by the page offset.
					page.DrawBorder(_border.Clone(), pageOffset.X + controlLocation.X , pageOffset.Y + controlLocation.Y, controlSize.Width, controlSize.Height);
				}
				// Called after both the control body and its border, closing the control's entry
				// on the page.
				page.ControlInfoEnd();
			}
		}
		void IControlLayout.Render(DataDynamics.ActiveReports.InternalC.GraphicsCache gRef, DataDynamics.ActiveReports.Document.Page page, System.Drawing.PointF pageOffset, float startPos, float endPos)
		{
			((IControlLayout)this).CompensateForBorder();
		}
		#region QuickSave/QuickLoad

		void IControlLayout.QuickSave(System.IO.BinaryWriter binWriter)
		{
			WriteState(binWriter);
		}
		/// <summary>
		/// Writes X, Y, width, height, visibility and tag, then a side mask byte and a style and
		/// ARGB colour for each set bit. The order left, right, top, bottom must match ReadState.
		/// </summary>
		internal void WriteState(System.IO.BinaryWriter binWriter)
		{
			binWriter.Write(controlLocation.X);
			binWriter.Write(controlLocation.Y);
			binWriter.Write(controlSize.Width);
			binWriter.Write(controlSize.Height);
			binWriter.Write(Visible);

			// A null tag is written as an empty string, so after ReadState it comes back as ""
			// rather than null.
			if(Tag == null)
				binWriter.Write(""); //0length = null
			else
				binWriter.Write(Tag.ToString());

			// Bits 1, 2, 4 and 8 mark left, right, top and bottom sides whose style is not None;
			// for example left and bottom give 9.
			byte bmask = 0;

			if(Border.LeftStyle != BorderLineStyle.None)
				bmask |= 1;
			if(Border.RightStyle != BorderLineStyle.None)
				bmask |= 2;
			if(Border.TopStyle != BorderLineStyle.None)
				bmask |= 4;
			if(Border.BottomStyle != BorderLineStyle.None)
				bmask |= 8;

			// With no border, a single zero byte ends the record, and no style or colour data
			// follows.
			if(bmask == 0) //default
			{
				binWriter.Write((byte)0);
				return;
			}

			binWriter.Write(bmask);

			if((bmask & 1) != 0)
			{
				binWriter.Write((byte)Border.LeftStyle);
				binWriter.Write(Border.LeftColor.ToArgb());
			}
			if((bmask & 2) != 0)
			{
				binWriter.Write((byte)Border.RightStyle);
				binWriter.Write(Border.RightColor.ToArgb());
			}
			if((bmask & 4) != 0)
			{
				binWriter.Write((byte)Border.TopStyle);
				binWriter.Write(Border.TopColor.ToArgb());
			}
			if((bmask & 8) != 0)
			{
				binWriter.Write((byte)Border.BottomStyle);
				binWriter.Write(Border.BottomColor.ToArgb());
			}
		}

		void IControlLayout.QuickLoad(System.IO.BinaryReader binReader)
		{
			ReadState(binReader);
		}

		/// <summary>
		/// Reads the fields in the order WriteState wrote them; location and size go into the raw
		/// fields without events, while Visible and Tag pass through their setters.
		/// </summary>
		internal void ReadState(System.IO.BinaryReader binReader)
		{
			controlLocation.X = binReader.ReadSingle();
			controlLocation.Y = binReader.ReadSingle();
			controlSize.Width = binReader.ReadSingle();
			controlSize.Height = binReader.ReadSingle();
			this.Visible = binReader.ReadBoolean();
			this.Tag = binReader.ReadString();

			byte bmask = 0;
			bmask = binReader.ReadByte();

			// A zero mask clears all four sides to None, whatever the border held before.
			if(bmask == 0)
			{
				this.Border.LeftStyle = BorderLineStyle.None;
				this.Border.RightStyle = BorderLineStyle.None;
				this.Border.TopStyle = BorderLineStyle.None;
				this.Border.BottomStyle = BorderLineStyle.None;
				return;
			}
			
			// With a nonzero mask, a side whose bit is clear keeps its current style and colour.
			if((bmask & 1) != 0)
			{
				this.Border.LeftStyle = (BorderLineStyle)binReader.ReadByte();
				this.Border.LeftColor = Color.FromArgb(binReader.ReadInt32());
			}
			if((bmask & 2) != 0)
			{
				this.Border.RightStyle = (BorderLineStyle)binReader.ReadByte();
				this.Border.RightColor = Color.FromArgb(binReader.ReadInt32());
			}
			if((bmask & 4) != 0)
			{
				this.Border.TopStyle = (BorderLineStyle)binReader.ReadByte();
				this.Border.TopColor = Color.FromArgb(binReader.ReadInt32());
			}
			if((bmask & 8) != 0)
			{
				this.Border.BottomStyle = (BorderLineStyle)binReader.ReadByte();
				this.Border.BottomColor = Color.FromArgb(binReader.ReadInt32());
			}
		}
		void IControlLayout.SetDefaultBoundValue(object val)
		{
		}
		void IControlLayout.SetDistinctValue(object val)
		{
		}
		#endregion

		bool DataDynamics.ActiveReports.Design.IPersistControl.WriteXml(System.Xml.XmlElement controlNode)
		{
			return this.WriteXmlNode(controlNode);
		}

		/// <summary>
		/// Always returns true. Name is always written; DataField only when it is not empty,
		/// Visible only when false, and Tag only when set.
		/// </summary>
		internal bool WriteXmlNode(System.Xml.XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute(controlNode, "Name", controlName);
			
			if(dataFieldName != null && dataFieldName.Length != 0)
				ReportFormatHelper.AppendStringAttribute(controlNode, "DataField", dataFieldName);

			if (!isVisible)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "Visible", isVisible);
			if (_tag != null)
				ReportFormatHelper.AppendStringAttribute(controlNode, "Tag", _tag.ToString());

			// The modifier is saved only when the site's container is an IARControlSite, looked up
			// by the current control name.
			if((_site != null) && (_site.Container != null)) 
			{
				DataDynamics.ActiveReports.Design.IARControlSite surf = _site.Container as DataDynamics.ActiveReports.Design.IARControlSite;
				if(surf != null)
				{
					short modifier = surf.GetModifier(controlName);
					ReportFormatHelper.AppendIntAttribute(controlNode, "MOD", modifier);
				}
			}
			// Sides with style None are left out entirely; colours equal to black are left out and
			// are restored as black by ReadXmlNode.
			if(_border != null)
			{
				if(_border.LeftStyle != BorderLineStyle.None)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "BorderLeftStyle", (int)_border.LeftStyle);
					if(_border.LeftColor != Color.Black)
						ReportFormatHelper.AppendIntAttribute(controlNode, "BorderLeftColor", ReportFormatHelper.ColorToInt(_border.LeftColor));
				}
				if(_border.TopStyle != BorderLineStyle.None)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "BorderTopStyle", (int)_border.TopStyle);
					if(_border.TopColor != Color.Black)
						ReportFormatHelper.AppendIntAttribute(controlNode, "BorderTopColor", ReportFormatHelper.ColorToInt(_border.TopColor));
				}
				if(_border.RightStyle != BorderLineStyle.None)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "BorderRightStyle", (int)_border.RightStyle);
					if(_border.RightColor != Color.Black)
						ReportFormatHelper.AppendIntAttribute(controlNode, "BorderRightColor", ReportFormatHelper.ColorToInt(_border.RightColor));
				}
				if(_border.BottomStyle != BorderLineStyle.None)
				{
					ReportFormatHelper.AppendIntAttribute(controlNode, "BorderBottomStyle", (int)_border.BottomStyle);
					if(_border.BottomColor != Color.Black)
						ReportFormatHelper.AppendIntAttribute(controlNode, "BorderBottomColor", ReportFormatHelper.ColorToInt(_border.BottomColor));
				}
			}
			return true;
		}

		bool DataDynamics.ActiveReports.Design.IPersistControl.ReadXml(System.Xml.XmlNode controlNode)
		{
			return this.ReadXmlNode(controlNode);
		}
		/// <summary>
		/// Returns false when Name or a required geometry attribute is missing. Fields read before
		/// the missing attribute stay changed, and malformed numbers throw instead of returning
		/// false.
		/// </summary>
		internal bool ReadXmlNode(System.Xml.XmlNode controlNode)
		{
			XmlNode node = controlNode.Attributes.GetNamedItem("Name");
			if (node == null) return false;
			controlName = node.Value;

			node = controlNode.Attributes.GetNamedItem("DataField");
			if(node != null)
				dataFieldName = node.Value;

			// Visibility defaults to true; only the value 0 hides the control, any other integer
			// keeps it visible, and a non-integer throws FormatException.
			isVisible =	true;
			node = controlNode.Attributes.GetNamedItem("Visible");
			if (node != null && (int.Parse(node.Value) == 0))
				isVisible = false;

			// The tag is reset, so a node without Tag clears any earlier value.
			_tag = null;
			node = controlNode.Attributes.GetNamedItem("Tag");
			if(node != null)
				_tag = node.Value;

			if((_site != null) && (_site.Container != null)) 
			{
				DataDynamics.ActiveReports.Design.IARControlSite surf = _site.Container as DataDynamics.ActiveReports.Design.IARControlSite;
				if(surf != null)
				{
					int m = -1;

					// The modifier is applied only when the site container is an IARControlSite
					// and MOD parses as an integer.
					if(XmlAttributeReader.TryReadInt(controlNode, "MOD", ref m))
					{
						surf.SetModifier(controlName, (short)m);
					}
				}
			}
			node = controlNode.Attributes.GetNamedItem("Left");
			// Without Left, all four of X1, Y1, X2 and Y2 are required, and the second pair is
			// stored as the width and height.
			if(node == null)
			{
				node = controlNode.Attributes.GetNamedItem("X1");
				if (node == null) return false;
				float left = float.Parse(node.Value, CultureInfo.InvariantCulture);
				node = controlNode.Attributes.GetNamedItem("Y1");
				if (node == null) return false;
				float top = float.Parse(node.Value, CultureInfo.InvariantCulture);
				node = controlNode.Attributes.GetNamedItem("X2");
				if (node == null) return false;
				float right = float.Parse(node.Value, CultureInfo.InvariantCulture);
				node = controlNode.Attributes.GetNamedItem("Y2");
				if (node == null) return false;
				float bottom = float.Parse(node.Value, CultureInfo.InvariantCulture);

				// Every coordinate is divided by 1440, for example X1="720" gives an X of 0.5.
				controlLocation.X = left/1440;
				controlLocation.Y = top/1440;
				controlSize.Width = right/1440;
				controlSize.Height = bottom/1440;
			}
			else if (xmlFormatVersion != 0)
			{
				controlLocation.X = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
				node = controlNode.Attributes.GetNamedItem("Top");
				if (node == null) return false;
				controlLocation.Y = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
				node = controlNode.Attributes.GetNamedItem("Width");
				if (node == null) return false;
				controlSize.Width = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
				node = controlNode.Attributes.GetNamedItem("Height");
				if (node == null) return false;
				controlSize.Height = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
			}
			else
			{
				controlLocation.X = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
				node = controlNode.Attributes.GetNamedItem("Top");
				if (node == null) return false;
				controlLocation.Y = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
				node = controlNode.Attributes.GetNamedItem("Width");
				if (node == null) return false;
				controlSize.Width = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
				node = controlNode.Attributes.GetNamedItem("Height");
				if (node == null) return false;
				controlSize.Height = float.Parse(node.Value, CultureInfo.InvariantCulture) / 1440;
			}
			// Reused for each side; a colour is applied only when TryReadInt succeeds, so a value
			// left over from another side is never used.
			int ctyp = 0;

			node = controlNode.Attributes.GetNamedItem("BorderLeftStyle");
			if(node != null)
			{
				if(_border == null) _border = new Border();
				_border.LeftStyle = (BorderLineStyle) int.Parse(node.Value);
				// Black is set first so that a missing colour attribute matches what WriteXmlNode
				// omits.
				_border.LeftColor = Color.Black;
				if(XmlAttributeReader.TryReadInt(controlNode, "BorderLeftColor", ref ctyp))
					_border.LeftColor = ReportFormatHelper.IntToColor(ctyp);
			}
			node = controlNode.Attributes.GetNamedItem("BorderTopStyle");
			if(node != null)
			{
				if(_border == null) _border = new Border();
				_border.TopStyle = (BorderLineStyle) int.Parse(node.Value);
				_border.TopColor = Color.Black;
				if(XmlAttributeReader.TryReadInt(controlNode, "BorderTopColor", ref ctyp))
					_border.TopColor = ReportFormatHelper.IntToColor(ctyp);
			}
			node = controlNode.Attributes.GetNamedItem("BorderRightStyle");
			if(node != null)
			{
				if(_border == null) _border = new Border();
				_border.RightStyle = (BorderLineStyle) int.Parse(node.Value);
				_border.RightColor = Color.Black;
				if(XmlAttributeReader.TryReadInt(controlNode, "BorderRightColor", ref ctyp))
					_border.RightColor = ReportFormatHelper.IntToColor(ctyp);
			}
			node = controlNode.Attributes.GetNamedItem("BorderBottomStyle");
			if(node != null)
			{
				if(_border == null) _border = new Border();
				_border.BottomStyle = (BorderLineStyle) int.Parse(node.Value);
				_border.BottomColor = Color.Black;
				if(XmlAttributeReader.TryReadInt(controlNode, "BorderBottomColor", ref ctyp))
					_border.BottomColor = ReportFormatHelper.IntToColor(ctyp);
			}
			return true;
		}

		[DefaultValue(null), TypeConverter(typeof(StringConverter)), Category("Data")]
		public object Tag
		{
			get {return _tag;}
			set
			{
				_tag = value;
				MarkDirty(true);
			}
		}

		/// <summary>
		/// Raw storage; writing these directly, as the readers do, bypasses clamping,
		/// NotifyLocationChanged, NotifySizeChanged and PropertyChanged.
		/// </summary>
		internal PointF controlLocation = new PointF(0, 0);
		internal SizeF controlSize = new SizeF(0, 0);

		[TypeConverter("DataDynamics.ActiveReports.Design.SizeFConverter")]
		[Category("Layout")]
		public SizeF Size 
		{
			get {return controlSize;}
			set
			{
				// Negative sides clamp to 0 and NaN or infinite sides keep the old value; for
				// example (-2, NaN) over an old (1, 3) gives (0, 3).
				SizeF size = value;
				if (size.Width < 0) size.Width = 0;
				if (size.Height < 0) size.Height = 0;

				if(Double.IsInfinity(size.Width) || Double.IsNaN(size.Width))
					size.Width = controlSize.Width;
				if(Double.IsInfinity(size.Height) || Double.IsNaN(size.Height))
					size.Height = controlSize.Height;

				// A result equal to the current size raises nothing and leaves the dirty flag
				// alone.
				if(controlSize!=size)
				{
					SizeF old = controlSize;
					controlSize = size;
					// The subclass hook runs before PropertyChanged listeners, so they see any
					// follow-up state it sets.
					NotifySizeChanged();
					RaisePropertyChanged("Size", old, controlSize);
					MarkDirty(true);
				}
			}
		}

		internal void NotifyLocationChanged()
		{
			InternalLocationChanged();
		}
		/// <summary>
		/// Overridable hooks, empty here, called only after an actual change.
		/// </summary>
		internal virtual void InternalLocationChanged()
		{
		}
		internal void NotifySizeChanged()
		{
			InternalSizeChanged();
		}
		internal virtual void InternalSizeChanged()
		{
		}

		[Category("Layout"), Browsable(false)]
		public float Left
		{
			get{ return controlLocation.X;}
		}
		[Category("Layout"), Browsable(false)]
		public float Top
		{
			get{ return controlLocation.Y;}
		}
		[Category("Layout"), Browsable(false)]
		public float Width
		{
			get{ return controlSize.Width;}
		}
		[Category("Layout"), Browsable(false)]
		public float Height
		{
			get{ return controlSize.Height;}
		}

		[TypeConverter("DataDynamics.ActiveReports.Design.PointFConverter")]
		[Category("Layout")]
		public PointF Location
		{
			get {return controlLocation;}
			set 
			{
				// Location is not clamped; negative or non-finite coordinates are stored as given.
				PointF oldVal = controlLocation;
				if(controlLocation!=value)
				{
					controlLocation = value;
					NotifyLocationChanged();
					RaisePropertyChanged("Location", oldVal, controlLocation);
					MarkDirty(true);
				}
			}
		}
		
		internal string dataFieldName = null;

		[DefaultValue(null)]
		[TypeConverter("DataDynamics.ActiveReports.Design.ReportFieldNameConverter")]
		[Category("Data")]
		public string DataField
		{
			get{ return dataFieldName;}
			// Stored without validation; ReadXmlNode keeps an earlier value when the node has no
			// DataField.
			set {dataFieldName = value;MarkDirty(true);}
		}

		internal bool needsRefresh=false;
		/// <summary>
		/// Sets a single flag; setting the same flag twice is harmless.
		/// </summary>
		internal void MarkDirty(bool flag)
		{
			needsRefresh = flag;
		}

		/// <summary>
		/// Anything other than Center, Right and Justify, including Left, maps to Left.
		/// </summary>
		internal static TextAlignment ToTextAlignment(Styling.CssHorizontalAlign tAlign)
		{
			switch(tAlign)
			{
				case Styling.CssHorizontalAlign.Center:	return TextAlignment.Center;
				case Styling.CssHorizontalAlign.Right:		return TextAlignment.Right;
				case Styling.CssHorizontalAlign.Justify:	return TextAlignment.Justify;
				default:						return TextAlignment.Left;
			}
		}

		/// <summary>
		/// Values outside the four alignments map to the style sheet's Default.
		/// </summary>
		internal static Styling.CssHorizontalAlign ToHorizontalAlignmentCode(TextAlignment tAlign)
		{
			switch(tAlign)
			{
				case TextAlignment.Justify:	return Styling.CssHorizontalAlign.Justify;
				case TextAlignment.Left:		return Styling.CssHorizontalAlign.Left;
				case TextAlignment.Center:	return Styling.CssHorizontalAlign.Center;
				case TextAlignment.Right:		return Styling.CssHorizontalAlign.Right;
				default:						return Styling.CssHorizontalAlign.Default;
			}
		}
        
        /// <summary>
        /// Everything other than Middle and Bottom maps to Top.
        /// </summary>
        internal static VerticalTextAlignment ToVerticalTextAlignment (Styling.CssVerticalAlign vAlign)
		{
			switch(vAlign)
			{
                case Styling.CssVerticalAlign.Middle:
                    return VerticalTextAlignment.Middle;
                case Styling.CssVerticalAlign.Bottom:
                    return VerticalTextAlignment.Bottom;
				default:
                    return VerticalTextAlignment.Top;
			}
		}

        /// <summary>
        /// Everything other than Middle and Bottom maps to Top.
        /// </summary>
        internal static Styling.CssVerticalAlign ToVerticalAlignmentCode(VerticalTextAlignment align)
		{
			switch(align)
			{
                case VerticalTextAlignment.Middle:
                    return Styling.CssVerticalAlign.Middle;
				case VerticalTextAlignment.Bottom:	
					return Styling.CssVerticalAlign.Bottom;
				default:	
					return Styling.CssVerticalAlign.Top;
			}
		}

        private EventHandler _OnViewChanged = null;
        [Browsable(false)]
        public event System.EventHandler ViewChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add{ _OnViewChanged += value;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove{_OnViewChanged -= value;}
        }

        internal void RaiseViewChanged()
        {
            if(_OnViewChanged != null)
            {
                // A new EventArgs is created on each raise.
                _OnViewChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Does nothing for a control outside a collection; otherwise the collection reorders it.
        /// </summary>
        public void BringToFront()
        {
            if (ownerCollection == null)
                return;
            ownerCollection.BringToFront(this);
        }
        public void SendToBack()
        {
            if (ownerCollection == null)
                return;
            ownerCollection.SendToBack(this);
        }

        /// <summary>
        /// Static, so one value affects the XML reading of every control.
        /// </summary>
        internal static int xmlFormatVersion = 0;
        /// <summary>
        /// Found once and then reused by InitializeInterop and TerminateInterop.
        /// </summary>
        internal static Type managedWrapperType = null;
        internal static Assembly interopAssembly = null;

		/// <summary>
		/// Looks up and caches the assembly and its ManagedWrapper type, then calls the static
		/// Initialize with no arguments. Any exception is swallowed, so a missing interop leaves
		/// both caches null.
		/// </summary>
		internal static void InitializeInterop()
		{
			try
			{
				if (interopAssembly == null)
				{
					interopAssembly = FindInteropAssembly();
				}
				// When the search finds nothing, the method returns and is retried on the next
				// call because the cache is still null.
				if (interopAssembly == null) return;

				if (managedWrapperType == null)
				{
					managedWrapperType = interopAssembly.GetType("ManagedWrapper");
					if (managedWrapperType == null) return;
				}

				if (managedWrapperType != null)
				{
					MethodInfo mi = managedWrapperType.GetMethod("Initialize");
					if (mi == null) return;
					mi.Invoke(null, null);
				}
			}
			catch{}
		}

		/// <summary>
		/// Runs only when InitializeInterop found the wrapper type; Terminate is invoked with no
		/// arguments and exceptions are swallowed.
		/// </summary>
		internal static void TerminateInterop()
		{
			if (managedWrapperType == null) return;
			try
			{
				MethodInfo mi = managedWrapperType.GetMethod("Terminate");
				if (mi != null)
				{
					mi.Invoke(null, null);
				}
			}
			catch{}
		}

		/// <summary>
		/// Returns null instead of throwing when every attempt fails.
		/// </summary>
		internal static Assembly FindInteropAssembly()
		{
			Assembly interop = null;
			try
			{
				Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
				string path = null;
				string path1 = null;
				int i;
				// Stops at an already loaded interop assembly, and on the way records the first
				// locations of the ActiveReports.Design2 and ActiveReports assemblies as fallback
				// folders.
				for (i = 0; i < asms.Length; i ++)
				{
					string name = asms[i].GetName().Name;
					if (name == "ActiveReports.Interop")
					{
						break;
					}
					else if (path == null && name == "ActiveReports.Design2")
					{
						path = asms[i].Location;
					}
					else if (path1 == null && name == "ActiveReports")
					{
						path1 = asms[i].Location;
					}
				}
				// The index only falls short of the array length when the loop broke on the
				// interop assembly.
				if (i != asms.Length)
				{
					interop = asms[i];
				}
				else
				{
					try
					{
						// The strong-name load asks for the same version as the assembly that
						// defines ActiveReport.
						string asmName = string.Format("ActiveReports.Interop, Version={0}, culture=neutral, PublicKeyToken=CC4967777C49A3FF", typeof(ActiveReport).Assembly.GetName().Version);
						interop = Assembly.Load(asmName);
					}
					catch (Exception)
					{
						try
						{
							// The folder fallbacks run only when the previous attempt throws; if
							// no ActiveReports location was recorded this step throws nothing and
							// the result stays null.
							if (path1 != null)
							{
								string pathName = Path.GetDirectoryName(path1) + Path.DirectorySeparatorChar + "ActiveReports.Interop.Dll";		
								interop = Assembly.LoadFrom(pathName);
							}
						}
						catch (Exception)
						{
							if (path != null)
							{
								try
								{
									string pathName = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar + "ActiveReports.Interop.Dll";
									interop = Assembly.LoadFrom(pathName);
								}
								catch (Exception)
								{
									// As a last resort the file name is loaded as a path relative
									// to the current directory.
									interop = Assembly.LoadFrom("ActiveReports.Interop.Dll");
								}
							}
							else
							{
								interop = Assembly.LoadFrom("ActiveReports.Interop.Dll");
								
							}
						}
					}
				}
			}
			catch{}
			return interop;
		}
	}
}
