using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DataDynamics.Utility {
	/// <summary>
	/// general xml writing reader utility methods.
	/// </summary>
	internal class XmlAttributeHelper {
		#region ReadAttribute
		/// <summary>
		/// Given a XmlElement, returns the attribute of the element with given name.
		/// </summary>
		/// <param name="node">XmlElement</param>
		/// <param name="name">name of the attribute.</param>
		internal static int GetIntAttribute(XmlNode node, string name) {
			node = node.Attributes.GetNamedItem(name);
			if (node == null)
				return -1;
			// Uses the current culture and throws on text that is not an integer.
			return int.Parse(node.Value);
		}
		internal static void SetIntAttribute(XmlElement elm, string name, int val) {
			XmlAttribute att = elm.OwnerDocument.CreateAttribute(name);
			att.Value = val.ToString();
			elm.Attributes.Append(att);
		}
		/// <summary>
		/// the attribute String value.
		/// </summary>
		public static bool TryGetStringAttribute(XmlNode node, string attribName, ref string val) {
			node = node.Attributes.GetNamedItem(attribName);
			if (node == null)
				return false;
			val = node.Value;
			return true;
		}
		/// <summary>
		/// Get the attribute Boolean value.
		/// </summary>
		public static bool TryGetBoolAttribute(XmlNode node, string attribName, ref bool val) {
			node = node.Attributes.GetNamedItem(attribName);
			// Returns false without changing val when the attribute is missing, so val keeps its
			// default.
			if (node == null)
				return false;
			// Accepts "true", "false", or an integer where any nonzero value is true; other text
			// throws.
			if (node.Value == "true")
				val = true;
			else if (node.Value == "false")
				val = false;
			else
				val = Convert.ToBoolean(int.Parse(node.Value));
			return true;
		}
		/// <summary>
		/// Get the attribute int value.
		/// </summary>
		public static bool TryGetIntAttribute(XmlNode node, string attribName, ref int val) {
			node = node.Attributes.GetNamedItem(attribName);
			if (node == null)
				return false;

			val = int.Parse(node.Value);
			return true;
		}
		/// <summary>
		/// Get the attribute float value.
		/// </summary>
		public static bool TryGetFloatAttribute(XmlNode node, string attribName, ref float val) {
			node = node.Attributes.GetNamedItem(attribName);
			if (node == null)
				return false;

			// Parsed with the current culture, as SetFloatAttribute writes it; a file written
			// under a culture with a different decimal separator can fail to load or load a
			// different value.
			val = float.Parse(node.Value);
			return true;
		}
		#endregion

		#region Read/write Font
		/// <summary>
		/// Reads the font from element and returns it.
		/// </summary>
		/// <param name="controlNode">Control Element</param>
		/// <returns>false if not successful.</returns>
		internal static bool TryGetFont(XmlNode controlNode, ref Font font) {
			XmlNode node = controlNode.Attributes.GetNamedItem("Font");
			if (node == null)
				return false;
			string fontName = node.Value;

			node = controlNode.Attributes.GetNamedItem("FontSize");
			// Both Font and FontSize are required; if either is missing font is left unchanged.
			if (node == null)
				return false;
			// FontSize is in points, as SetFontAttributes writes SizeInPoints, and Font(name,
			// size, style) takes points.
			float emSize = Convert.ToSingle(node.Value);

			node = controlNode.Attributes.GetNamedItem("FontStyle");
			FontStyle fontStyle;
			if (node == null)
				fontStyle = FontStyle.Regular;
			else
				fontStyle = (FontStyle) int.Parse(node.Value);
			font = new Font(fontName, emSize, fontStyle);
			return true;
		}

		/// <summary>
		/// Saves the font into given XmlElement.
		/// </summary>
		public static void SetFontAttributes(XmlElement elm, Font font) {
			XmlAttribute att = elm.OwnerDocument.CreateAttribute("Font");
			att.Value = font.Name;
			elm.Attributes.Append(att);
			att = elm.OwnerDocument.CreateAttribute("FontSize");
			att.Value = font.SizeInPoints.ToString();
			elm.Attributes.Append(att);
			// FontStyle is left out for Regular, and TryGetFont reads a missing attribute as
			// Regular.
			if (font.Style != FontStyle.Regular) {
				att = elm.OwnerDocument.CreateAttribute("FontStyle");
				att.Value = ((int) font.Style).ToString();
				elm.Attributes.Append(att);
			}
		}
		#endregion

		#region Write Methods
		public static void SetBoolAttribute(XmlElement elm, string name, bool flag) {
			XmlAttribute att = elm.OwnerDocument.CreateAttribute(name);
			// Written as "1" or "0", which TryGetBoolAttribute reads through the integer path.
			att.Value = (flag ? "1" : "0");
			elm.Attributes.Append(att);
		}

		public static void SetStringAttribute(XmlElement elm, string name, string val) {
			XmlAttribute att = elm.OwnerDocument.CreateAttribute(name);
			att.Value = val;
			elm.Attributes.Append(att);
		}

		public static void SetFloatAttribute(XmlElement elm, string name, float val) {
			XmlAttribute att = elm.OwnerDocument.CreateAttribute(name);
			att.Value = val.ToString();
			elm.Attributes.Append(att);
		}

		/// <summary>
		///  save the color value to the xmlelement.
		/// </summary>
		public static void SetColorAttribute(XmlElement elm, string name, Color color) {
			// Stores only red, green and blue, so alpha is lost, and empty or transparent becomes
			// white.
			SetIntAttribute(elm, name, DrawingUtility.ColorToInt(color));
		}

		/// <summary>
		/// Write the ARGB value of the color.
		/// </summary>
		public static void SetArgbAttribute(XmlElement elm, string name, Color color) {
			// Keeps alpha, unlike SetColorAttribute; the two forms cannot be read back the same
			// way.
			SetIntAttribute(elm, name, color.ToArgb());
		}
		#endregion
	}
}
