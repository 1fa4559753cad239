using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	/// <summary>
	/// A control of an Access report section: position and size in twips, border, colours (OLE) and font.
	/// </summary>
	public class AccessControl : AccessObject
	{
		internal AccessControl(object control) : base(control) {}

		public string Name { get { return (string)Get("Name"); } }
		public bool Visible { get { return Convert.ToBoolean(Get("Visible")); } }
		public string Tag { get { return Convert.ToString(Get("Tag")); } }
		public float Left { get { return Convert.ToSingle(Get("Left")); } }
		public float Top { get { return Convert.ToSingle(Get("Top")); } }
		public float Width { get { return Convert.ToSingle(Get("Width")); } }
		public float Height { get { return Convert.ToSingle(Get("Height")); } }
		public byte BorderStyle { get { return Convert.ToByte(Get("BorderStyle")); } }
		public byte BorderWidth { get { return Convert.ToByte(Get("BorderWidth")); } }
		public byte SpecialEffect { get { return Convert.ToByte(Get("SpecialEffect")); } }
		public int BorderColor { get { return Convert.ToInt32(Get("BorderColor")); } }
		public byte BackStyle { get { return Convert.ToByte(Get("BackStyle")); } }
		public int BackColor { get { return Convert.ToInt32(Get("BackColor")); } }
		public int ForeColor { get { return Convert.ToInt32(Get("ForeColor")); } }
		public string FontName { get { return (string)Get("FontName"); } }
		public short FontSize { get { return Convert.ToInt16(Get("FontSize")); } }
		/// <summary>Non-zero for bold (Access's FontBold).</summary>
		public short FontWeight { get { return Convert.ToInt16(Get("FontBold")); } }
		public bool FontItalic { get { return Convert.ToBoolean(Get("FontItalic")); } }
		public bool FontUnderline { get { return Convert.ToBoolean(Get("FontUnderline")); } }
		public byte TextAlign { get { return Convert.ToByte(Get("TextAlign")); } }
	}

	/// <summary>An Access label.</summary>
	public class AccessLabel : AccessControl
	{
		internal AccessLabel(object control) : base(control) {}

		public string Caption { get { return (string)Get("Caption"); } }
	}

	/// <summary>An Access text box: its control source (a field, or an expression after "=") and running sum.</summary>
	public class AccessTextbox : AccessControl
	{
		internal AccessTextbox(object control) : base(control) {}

		public string ControlSource { get { return (string)Get("ControlSource"); } }
		public byte RunningSum { get { return Convert.ToByte(Get("RunningSum")); } }
	}

	/// <summary>An Access line, given by its bounding box.</summary>
	public class AccessLine : AccessControl
	{
		internal AccessLine(object control) : base(control) {}
	}

	/// <summary>An Access rectangle.</summary>
	public class AccessRectangle : AccessControl
	{
		internal AccessRectangle(object control) : base(control) {}
	}

	/// <summary>An Access page break.</summary>
	public class AccessPagebreak : AccessControl
	{
		internal AccessPagebreak(object control) : base(control) {}
	}

	/// <summary>An Access subreport control: the report it shows (SourceObject, e.g. "Report.Details").</summary>
	public class AccessSubreport : AccessControl
	{
		internal AccessSubreport(object control) : base(control) {}

		public string SourceObjectName { get { return (string)Get("SourceObject"); } }
	}

	/// <summary>An Access image control: its picture, the section holding it and Access, for copying the picture out.</summary>
	public class AccessEmbeddedImage : AccessControl, IAccessImage
	{
		internal AccessEmbeddedImage(object control) : base(control) {}

		public byte SizeMode { get { return Convert.ToByte(Get("SizeMode")); } }
		public string Picture { get { return (string)Get("Picture"); } }
		public byte PictureType { get { return Convert.ToByte(Get("PictureType")); } }
		public byte PictureAlignment { get { return Convert.ToByte(Get("PictureAlignment")); } }
		public object Parent { get { return Get("Parent"); } }
		public object Application { get { return Get("Application"); } }

		public bool InSelection
		{
			get { return Convert.ToBoolean(Get("InSelection")); }
			set { AccessHelper.SetProperty(accessObject, "InSelection", value); }
		}
	}
}
