/*
 * Copies typed attribute values from a layout XmlNode into the caller's fields by ref. Four core
 * readers handle string, bool, int and float by forwarding to XmlAttributeHelper. Every other
 * method is an alias that forwards to one of those four, so each type is parsed in a single place
 * and a call returns whatever the core reader returns.
 */
using System.Xml;
using DataDynamics.Utility;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Reads a layout's attributes into the controls' fields: each method leaves the value as it
	/// is and returns false when the node has no such attribute. The several names per type are
	/// the names the controls call.
	/// </summary>
	internal static class XmlAttributeReader
	{
		/// <summary>
		/// The four core readers, one per field type; each passes node, name and the ref field
		/// straight to XmlAttributeHelper, so the field is written only through that helper.
		/// </summary>
		internal static bool ReadString(XmlNode node, string name, ref string value) { return XmlAttributeHelper.TryGetStringAttribute(node, name, ref value); }
		internal static bool ReadBool(XmlNode node, string name, ref bool value) { return XmlAttributeHelper.TryGetBoolAttribute(node, name, ref value); }
		internal static bool ReadInt(XmlNode node, string name, ref int value) { return XmlAttributeHelper.TryGetIntAttribute(node, name, ref value); }
		internal static bool ReadFloat(XmlNode node, string name, ref float value) { return XmlAttributeHelper.TryGetFloatAttribute(node, name, ref value); }

		/// <summary>
		/// The ReadAttribute overloads choose the string or bool reader from the type of the ref
		/// argument at compile time.
		/// </summary>
		internal static bool ReadAttribute(XmlNode node, string name, ref string value) { return ReadString(node, name, ref value); }
		internal static bool ReadAttribute(XmlNode node, string name, ref bool value) { return ReadBool(node, name, ref value); }

		/// <summary>
		/// String aliases; each behaves exactly as ReadString.
		/// </summary>
		internal static bool GetString(XmlNode node, string name, ref string value) { return ReadString(node, name, ref value); }
		internal static bool LoadString(XmlNode node, string name, ref string value) { return ReadString(node, name, ref value); }
		internal static bool ReadStringAttribute(XmlNode node, string name, ref string value) { return ReadString(node, name, ref value); }

		/// <summary>
		/// Bool aliases; each behaves exactly as ReadBool.
		/// </summary>
		internal static bool GetBool(XmlNode node, string name, ref bool value) { return ReadBool(node, name, ref value); }
		internal static bool GetBoolAttribute(XmlNode node, string name, ref bool value) { return ReadBool(node, name, ref value); }
		internal static bool LoadBool(XmlNode node, string name, ref bool value) { return ReadBool(node, name, ref value); }
		internal static bool ReadBoolAttribute(XmlNode node, string name, ref bool value) { return ReadBool(node, name, ref value); }

		/// <summary>
		/// Int aliases; all eight behave exactly as ReadInt, so a change to int parsing belongs in
		/// ReadInt or the helper, not here.
		/// </summary>
		internal static bool GetAttributeInt(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool GetInt(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool GetInt32Attr(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool GetIntAttribute(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool LoadInt(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool ReadInt32(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool ReadIntAttribute(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }
		internal static bool TryReadInt(XmlNode node, string name, ref int value) { return ReadInt(node, name, ref value); }

		/// <summary>
		/// The only float alias; it behaves exactly as ReadFloat.
		/// </summary>
		internal static bool ReadFloatAttribute(XmlNode node, string name, ref float value) { return ReadFloat(node, name, ref value); }
	}
}
