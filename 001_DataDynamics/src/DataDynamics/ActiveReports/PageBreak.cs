using System;
using System.Drawing;
using System.Xml;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.InternalC;

using System.ComponentModel;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Defines an invisible control that represents a page break within a section.
	/// </summary>
	[
	DefaultProperty("Enabled")
	]
	public sealed class PageBreak : ARControl, IPersistControl, IControlLayout
	{
		/// <summary>
		/// Returns a new instance of the PageBreak class.
		/// </summary>
		public PageBreak()
		{
			enabled = true;
		}

		// Data fields
		private bool enabled;

		/// <summary>
		/// Gets or sets a value indicating whether the control is enabled.
		/// </summary>
		/// <value>true or false (default true).</value>
		[Category("Behavior"), DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;

				MarkDirty(true);
			}
		}

		#region IPersistControl Members

		bool IPersistControl.WriteXml(XmlElement controlNode)
		{
			ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.PageBreak");
			WriteXmlNode(controlNode);

			// Only the vertical position is kept, converted from inches to twips (1440 per inch):
			// 0.5in becomes 720. Left, Width and Height are always written as 0.
			ReportFormatHelper.AppendIntAttribute(controlNode, "Top", (int)(Location.Y * 1440.0));
			ReportFormatHelper.AppendIntAttribute(controlNode, "Left", 0);
			ReportFormatHelper.AppendIntAttribute(controlNode, "Width", 0);
			ReportFormatHelper.AppendIntAttribute(controlNode, "Height", 0);
			
			if (!enabled)
				ReportFormatHelper.AppendBoolAttribute(controlNode, "Enabled", false);

			return true;
		}

		bool IPersistControl.ReadXml(XmlNode controlNode)
		{
			if (!ReadXmlNode(controlNode))
				return false;

			// Enabled is written only when false, so the default true is set first and stays when
			// the attribute is absent.
			this.enabled = true;
			XmlAttributeReader.ReadBool(controlNode, "Enabled", ref this.enabled);

			// The size is forced to a fixed 10in × 0.055555556in (1/18in) marker. The Width is
			// reset only when the Height differs.
			if (Size.Height != 0.055555556f)
				Size = new System.Drawing.SizeF(10f, 0.055555556f);

			return true;
		}

		#endregion

		#region IControlLayout Members
		/// <summary>
		/// The break is handled by layout elsewhere, so nothing is drawn on the page.
		/// </summary>
		void IControlLayout.Render(GraphicsCache cache, Page page, System.Drawing.PointF pageOffset, float startPos, float endPos)
		{
		}
		#endregion
	}
}
