/*
 * Converts chart object graphs to and from XmlNode trees, and renders a SharpGraph onto a bitmap
 * or device. SerializeNode chooses a form by the value's kind: a self-serializing object, list,
 * dictionary, bitmap, null, or converter text, and it recurses into items. DeserializeNode
 * reverses this and fills existing instances where it can. Both share the context's
 * RegisteredComponents table, which on write maps named components to Guids and on read maps id
 * strings back to objects.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using ChartData;
using ChartRendering.Text;

namespace DataDynamics.ActiveReports.Chart.Exchange
{
	internal sealed class GraphXmlHelper
	{
		
		private GraphXmlHelper()
		{
			
		}
		
		/// <summary>
		/// Creates a 32-bit ARGB bitmap of the requested size and wraps its GDI+ Graphics in the
		/// chart's GDI device. It then renders the chart into it, so the returned bitmap holds the
		/// drawn image.
		/// </summary>
		public static Bitmap RenderToBitmap(SharpGraph sharpGraphControl, int width, int height)
		{
			Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
			DataDynamics.ActiveReports.Chart.Graphics.ChartGraphics dev = new GdiChartGraphics(g);
			DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device = new GdiDevice(dev);
			RenderToDevice(sharpGraphControl, device, width, height);
			return bmp;
		}

		public static void RenderToDevice(SharpGraph sharpGraphControl, DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, int width, int height)
		{
			ChartRenderer renderer = new ChartRenderer();
			renderer.Device = device;

			// The device's Volume and Viewport are set before the engine is prepared, so rendering sees
			// the target size.
			device.Volume = new DataDynamics.ActiveReports.Chart.Graphics.Bar( width, height, 100 );
			device.Viewport = new Rectangle(0, 0, width, height);

			sharpGraphControl.PrepareCoreEngine(renderer);
			renderer.Render(new System.Drawing.RectangleF(0, 0, width, height));
		}

		


		public static XmlNode SerializeNode(object obj, string nodeName, GraphXmlSerializationContext context)
		{
			XmlNode node = null;
			bool isNamedComponent = obj is INamedComponent;
            // A named component already in the table is written as an empty element whose
            // reference-id attribute carries its Guid, and none of its content is written again.
            if (isNamedComponent && context.RegisteredComponents != null)
			{
				object value = context.RegisteredComponents[obj];
				if (value != null)
				{
					Guid id = (Guid)value;
					XmlElement referenceNode = context.Doc.CreateElement(nodeName);
					XmlAttribute referenceIdAttr = context.Doc.CreateAttribute("reference-id");
					referenceIdAttr.Value = id.ToString();
					referenceNode.Attributes.Append(referenceIdAttr);
					return referenceNode;
				}
			}


			IGraphXmlSerializable toXML = obj as IGraphXmlSerializable;
			if (toXML != null)
			{
				node = toXML.ToXml(nodeName, context);
			}
			else if (obj is IList)
			{
				IList list = (IList)obj;
				XmlElement listNode = context.Doc.CreateElement(nodeName);
				foreach (object item in list)
				{
					// Each item element is named after the item's runtime type name, or "Object"
					// for a null item, so DeserializeNode can pick the item type from the element
					// name.
					XmlNode itemNode = SerializeNode(item, item == null ? typeof(object).Name : item.GetType().Name, context);
					listNode.AppendChild(itemNode);
				}
				node = listNode;
			}
			else if (obj is IDictionary)
			{
				IDictionary hash = (IDictionary)obj;
				XmlElement hashNode = context.Doc.CreateElement(nodeName);
				foreach (object key in hash.Keys)
				{
					object item = hash[key];
					XmlNode itemNode = SerializeNode(item, item == null ? typeof(object).Name : item.GetType().Name, context);
					hashNode.AppendChild(itemNode);
					XmlAttribute keyAttr = context.Doc.CreateAttribute("key");
					// Keys are stored as their ToString text, so after a round trip every key
					// comes back as a string.
					keyAttr.Value = key.ToString();
					itemNode.Attributes.Append(keyAttr);
				}
				node = hashNode;
			}
			else if (obj is Bitmap)
			{
				Bitmap image = (Bitmap)obj;
				MemoryStream stream = new MemoryStream();
				// The image is saved as PNG and base64-encoded inside a CDATA section;
				// DeserializeNode reads it back only when the target type is Image.
				image.Save(stream, ImageFormat.Png);
				byte[] content = stream.GetBuffer();
				string s = Convert.ToBase64String(content);
				XmlElement imageNode = context.Doc.CreateElement(nodeName);
				imageNode.AppendChild(context.Doc.CreateCDataSection( s ));
				node = imageNode;
			}
			else if (obj == null)
			{
				XmlElement nullNode = context.Doc.CreateElement(nodeName);
				nullNode.SetAttribute("special-value", "null");
				node = nullNode;
			}
			else
			{
				TypeConverter converter = TypeDescriptor.GetConverter(obj.GetType());
				// Text uses the invariant culture, so 1.5 is written as "1.5" whatever the current
				// culture is; a converter that returns null causes NotImplementedException.
				string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, obj);
				if (s == null)
				{
					throw new NotImplementedException("Serialization to XML is not supported by " + obj.GetType().FullName);
				}
				XmlElement itemNode = context.Doc.CreateElement(nodeName);
				XmlText textNode = context.Doc.CreateTextNode(s);
				itemNode.AppendChild(textNode);
				node = itemNode;
			}

            if (isNamedComponent && context.RegisteredComponents != null)
			{
				// The first time a named component is written it gets a fresh Guid in an id
				// attribute. Later occurrences in the same context become reference-id elements.
				Guid id = Guid.NewGuid();
				context.RegisteredComponents.Add(obj, id);
				XmlAttribute idAttr = context.Doc.CreateAttribute("id");
				idAttr.Value = id.ToString();
				node.Attributes.Append(idAttr);
			}
			return node;
		}

		/// <summary>
		/// obj carries the existing value in and the result out. Callers pass the property's
		/// current value so that collections and self-serializing objects are filled in place.
		/// </summary>
		public static void DeserializeNode(ref object obj, XmlNode node, Type objType, GraphXmlSerializationContext context)
		{
			XmlAttribute idAttr = node.Attributes["reference-id"];
            if (idAttr != null && context.RegisteredComponents != null)
			{
				// On read the table is keyed by the id string. An id element must therefore be
				// read before any reference-id element that points to it; a reference with no
				// match throws.
				object value = context.RegisteredComponents[idAttr.Value];
				if (value == null)
				{
					throw new InvalidOperationException("Can't resolve reference to " + idAttr.Value + " for " + node.Name);
				}
				obj = value;
				return;
			}


			bool processAndLeaveNull = false;
			XmlAttribute spValueAttr = node.Attributes["special-value"];
			if (spValueAttr != null && spValueAttr.Value == "null")
			{
				processAndLeaveNull = true;
			}
			// Only types implementing IGraphXmlSerializable, or Hashtable, are built here through
			// their parameterless constructor. Other types depend on an existing instance or on
			// the converter branch, and a null marker skips construction.
			if (obj == null && !processAndLeaveNull)
			{
				if (objType.GetInterface(typeof(IGraphXmlSerializable).FullName) != null || objType == typeof(Hashtable))
				{
					ConstructorInfo ctor = objType.GetConstructor(new Type[]{});
					obj = ctor.Invoke(new object[]{});
				}
			}

			IGraphXmlSerializable fromXML = obj as IGraphXmlSerializable;
			if (fromXML != null)
			{
				fromXML.FromXml(node, context);
			}
			else if (obj is IList || objType.IsArray)
			{
				IList list = obj as IList;
				MethodInfo addMethod;
				Type itemType;
				// Arrays cannot grow, so items are gathered in an ArrayList and converted to the
				// element type at the end. Other lists are cleared and refilled in place, with the
				// item type taken from the first parameter of the list's Add method.
				if (objType.IsArray)
				{
					ArrayList tmpList = new ArrayList();
					addMethod = tmpList.GetType().GetMethod("Add");
					itemType = objType.GetElementType();
					list = tmpList;
				}
				else
				{
					ClearableList xList = list as ClearableList;
					if (xList != null)
						xList.Clear();
					else
						list.Clear();
					Type listType = list.GetType();
					addMethod = listType.GetMethod("Add");
					ParameterInfo pInfo = addMethod.GetParameters()[0];
					itemType = pInfo.ParameterType;
				}
				foreach (XmlNode itemNode in node)
				{
                    object item=null;
					// An element named exactly after the item type is read as that type. Any other
					// name is looked up as a type and must be a subclass of the item type, or an
					// exception is thrown.
					if (itemNode.Name == itemType.Name)
					{
						DeserializeNode(ref item, itemNode, itemType, context);
					}
					else
					{
						DeserializeNode(ref item, itemNode, GetType(itemType, itemNode.Name), context);
						if (!item.GetType().IsSubclassOf(itemType))
						{
							throw new Exception("Wrong collection item " + itemNode.Name);
						}
					}
					addMethod.Invoke(list, new object[]{item});
				}
				if (objType.IsArray)
				{
					obj = ((ArrayList)list).ToArray(itemType);
				}
			}
			else if (objType == typeof(System.Drawing.Image))
			{
				XmlCDataSection cdataNode = node.FirstChild as XmlCDataSection;
				if (cdataNode != null)
				{
					string cDataString = cdataNode.Value;
					byte[] content = Convert.FromBase64String(cDataString);
					MemoryStream stream = new MemoryStream(content);
					System.Drawing.Image image = new Bitmap(stream);
					obj = image;
				}
				else
				{
					obj = null;
				}
			}
			else if (obj is IDictionary)
			{
				IDictionary dict = (IDictionary)obj;
				foreach (XmlNode itemNode in node.ChildNodes)
				{
					XmlAttribute keyAttr = itemNode.Attributes["key"];
					if (keyAttr == null)
					{
						throw new InvalidOperationException("Subnode of Hastable doesn't contain key attribute");
					}
					// Dictionary item types come from the element name through ResolveTypeName,
					// and keys are added as the key attribute's string.
					Type itemType = ResolveTypeName(itemNode.Name);
					object item = null;
					DeserializeNode(ref item, itemNode, itemType, context);
					dict.Add(keyAttr.Value, item);
				}
			}
			else
			{
				TypeConverter converter = TypeDescriptor.GetConverter(objType);
				string txt;
				if (node.FirstChild != null)
				{
					if (node.FirstChild is XmlText)
					{
						txt = ((XmlText)node.FirstChild).Value;
					}
					else
					{
						txt = node.FirstChild.Value;
					}
				}
				else
				{
					txt = "";
				}
				try
				{
					if (objType == typeof(object))
					{
						obj = txt;
					}
					else if (objType == typeof(Double) && txt == Double.NaN.ToString())
					{
						obj = Double.NaN;
					}
					else if (objType == typeof(Single) && txt == Single.NaN.ToString())
					{
						obj = Single.NaN;
					}
					else if (txt.Length == 0 && objType != typeof(string))
					{
						obj = null;
					}
					else
					{
						obj = converter.ConvertFromString(null, CultureInfo.InvariantCulture, txt);
					}
				}
				catch (Exception)
				{
					// Outside strict import a failed conversion leaves null. In strict import the
					// exception is still caught here, and obj keeps the value it had on entry.
					if (!context.StrictImport)
					{
						obj = null;
					}
				}
			}

			// Registers the result under its id so that later reference-id elements resolve to it.
			idAttr = node.Attributes["id"];
            if (idAttr != null && context.RegisteredComponents != null)
			{
				context.RegisteredComponents.Add(idAttr.Value, obj);
			}
		}
		
		/// <summary>
		/// Searches the public types of this assembly for a short-name match, plus those of the
		/// base type's assembly when it differs, and throws when none matches.
		/// </summary>
		private static Type GetType(Type baseType, string name)
		{
			ArrayList types = new ArrayList();
			Assembly asm = typeof(GraphXmlHelper).Assembly;
			types.AddRange(asm.GetExportedTypes());
			if (baseType.Assembly != asm)
			{
				types.AddRange(baseType.Assembly.GetExportedTypes());
			}
			// The chart shares its assembly with report classes of the same short names, so a type
			// in the namespace of the base type is preferred.
			Type found = null;
			foreach (Type type in types)
			{
				if (type.Name == name && (found == null || type.Namespace == baseType.Namespace))
				{
					found = type;
				}
			}
			if (found != null)
				return found;
			throw new Exception("Can't find type for " + name);
		}

		static readonly string[] namespaces = new string[]{"DataDynamics.ActiveReports.Chart", "DataDynamics.ActiveReports.Chart.Graphics", "System", "System.Collections"};

		/// <summary>
		/// Tries each namespace in order with Type.GetType, which without an assembly name looks in
		/// the calling assembly and the core library. For example, "Double" fails in both chart
		/// namespaces and resolves to System.Double, and "Hashtable" resolves to
		/// System.Collections.Hashtable.
		/// </summary>
		internal static Type ResolveTypeName(string typeName)
		{
			foreach (string ns in namespaces)
			{
				Type type = Type.GetType(ns + "." + typeName);
				if (type != null)
				{
					return type;
				}
			}
			throw new InvalidOperationException("Can't find Type for " + typeName);
		}
	}
}
