/*
 * Base for chart objects, tracking parent links, a dirty flag that spreads upward, and
 * reflection-based XML reading and writing. Setting an item dirty marks every parent dirty in turn
 * and raises Change, so an edit deep in the tree reaches the root. AttachParent records owners and
 * then runs ValidateRootProperties, which walks the first-parent chain to the root holder. ToXml
 * and FromXml walk public instance properties and pass each value to GraphXmlHelper.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using MouseEventArgs=System.Windows.Forms.MouseEventArgs;

namespace DataDynamics.ActiveReports.Chart
{
    /// <summary>
    /// Base class for most graphic objects in sharpGraph
    /// </summary>
	public abstract class Item : IGraphItem, ICloneable, IGraphXmlSerializable
	{
		#region Parent

		/// <summary>
		/// Owner list. Its first entry is Parent, and only a few item kinds may hold more than one
		/// owner.
		/// </summary>
		private ArrayList parents = new ArrayList();


		bool IGraphItem.IsAttachable
		{
			get
			{
				return IsAttachable;
			}
			set
			{
				IsAttachable = value;
			}
		}


		protected virtual bool IsAttachable
		{
			get
			{
				return isAttachable;
			}

			set
			{
				isAttachable = value;
			}
		}

		private bool isAttachable = true;

		public event EventHandler Change;

		#endregion

		#region Children

		/// <summary>
		/// Returns the first-parent chain from the nearest parent up to the root, excluding this
		/// item.
		/// </summary>
		public System.Collections.ArrayList InternalGetParents()
		{
			ArrayList result = new ArrayList();
			for (IGraphItem p = ((IGraphItem)this).Parent; p != null; p = p.Parent)
			{
				result.Add(p);
			}
			return result;
		}

		IGraphItem IGraphItem.Parent
		{
			get
			{
				return Parent;
			}
		}

		internal IGraphItem[] Parents
		{
			get
			{
				return (IGraphItem[])parents.ToArray(typeof(IGraphItem));
			}
		}

		internal virtual IGraphItem Parent
		{
			get
			{
				if (parents.Count == 0)
					return null;
				return (IGraphItem)parents[0];
			}
		}

		void IGraphItem.AttachParent(IGraphItem parent)
		{
			AttachParent(parent);
		}

		internal virtual void AttachParent(IGraphItem parent)
		{
			if (!isAttachable)
				return;

			// A null parent marks this item dirty, which also reaches the current parents, and
			// then detaches it from all of them.
			if (parent == null)
			{
				((IGraphItem)this).IsDirty = true;
				parents.Clear();
			}
			else
			{
				if (!parents.Contains(parent))
				{
					// Adding a second distinct parent throws unless the item is an AxisBase,
					// Series, Backdrop, ChartArea or Legend. Attaching a parent that is already in
					// the list is allowed.
					if (this is AxisBase == false && this is Series == false
						&& this is DataDynamics.ActiveReports.Chart.Graphics.Backdrop == false && this is ChartArea == false
						&& this is Legend == false && parents.Count >= 1)
					{
						throw new System.Exception(
							"It is not intended to have more then 1 parent for objects except AxisBase or Series or BackdropInfo or ChartArea or Legend");
					}
					parents.Add(parent);
				}

				// Clearing and then setting the flag leaves the item dirty, marks every parent
				// dirty and raises Change, even if the item was already dirty.
				IsDirty = false;
				IsDirty = true;
			}

			ValidateRootProperties();
		}

		internal void RemoveParent(IGraphItem parent)
		{
			parents.Remove(parent);
		}

		internal void ValidateRootProperties()
		{
			IGraphItem parent = this;
			while (parent.Parent != null)
			{
				parent = parent.Parent;
			}

			SharpGraphPropertyHolder spgParent = parent as SharpGraphPropertyHolder;
			// Checks run only when the root is a SharpGraphPropertyHolder bound to a graph, with
			// dirty tracking not suspended.
			if (spgParent != null && spgParent.graph != null && !spgParent.suspendDirty)
			{
				CheckPropertiesValidityImpl(spgParent.graph);
			}
		}

		protected virtual void CheckPropertiesValidityImpl(SharpGraph control)
		{
			//do nothing here
		}

		#endregion

		#region Dirty mechanism

		private bool isDirty = false;

		bool IGraphItem.IsDirty
		{
			get
			{
				return IsDirty;
			}
			set
			{
				IsDirty = value;
			}
		}

		protected virtual bool IsDirty
		{
			get
			{
				return isDirty;
			}

			set
			{
				// Setting false when already clean returns early. Setting true always propagates,
				// so a parent reached by several paths is marked once per path.
				if (!value && value == IsDirty)
					return;

				isDirty = value;

				if (isDirty)
				{
					foreach (IGraphItem parent in parents)
					{
						parent.IsDirty = true;
					}
					if (Change != null)
						Change(this, EventArgs.Empty);
				}
			}
		}

		protected virtual void NotifyOnAnyPropertyChange(object newValue)
		{
			// A new IGraphItem value is adopted as a child. Attaching dirties the child, which in
			// turn dirties this item.
			if (newValue != null && newValue is IGraphItem)
			{
				((IGraphItem)newValue).AttachParent(this);
			}
			else
			{
				((IGraphItem)this).IsDirty = true;
			}
		}

		internal void ResetDirty()
		{
			isDirty = false;
		}

		#endregion

		#region Serialization

		#region IGraphXmlSerializable Members

		System.Xml.XmlNode IGraphXmlSerializable.ToXml(string nodeName, GraphXmlSerializationContext context)
		{
			return ToXml(nodeName, context);
		}

		internal virtual System.Xml.XmlNode ToXml(string nodeName, GraphXmlSerializationContext context)
		{
			XmlElement node = context.Doc.CreateElement(nodeName);
			PropertyInfo[] props = GetPropertiesForXmlSerialization(context);
			foreach (PropertyInfo prop in props)
			{
				// Properties marked with PropertyMarkerAttribute are skipped; every other public
				// instance property becomes a child element named after it.
				if (Attribute.GetCustomAttribute(prop, typeof(PropertyMarkerAttribute)) != null)
					continue;

				object val = prop.GetValue(this, null);
				XmlNode childNode = Exchange.GraphXmlHelper.SerializeNode(val, prop.Name, context);
				node.AppendChild(childNode);
			}

			return node;
		}

		internal virtual PropertyInfo[] GetPropertiesForXmlSerialization(GraphXmlSerializationContext context)
		{
			return GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
		}

		void IGraphXmlSerializable.FromXml(XmlNode node, GraphXmlSerializationContext context)
		{
			FromXml(node, context);
		}

		internal virtual void FromXml(XmlNode node, GraphXmlSerializationContext context)
		{
			PropertyInfo[] props = GetPropertiesForXmlSerialization(context);
			foreach (PropertyInfo prop in props)
			{
				XmlNode childNode = node.SelectSingleNode(prop.Name);
				if (childNode != null)
				{
					try
					{
						object val = prop.GetValue(this, null);
						Exchange.GraphXmlHelper.DeserializeNode(ref val, childNode, prop.PropertyType, context);
						// Lists that are not arrays were filled in place, so only other values are
						// assigned back. Outside strict import a failing property is skipped.
						if (!(val is System.Collections.IList) || val.GetType().IsArray)
							prop.SetValue(this, val, null);
					}
					catch(Exception ex)
					{
						if (context.StrictImport)
							throw ex;
					}
				}
			}
		}

		#endregion

		#region ICloneable

		public virtual object Clone()
		{
			Item item = (Item)MemberwiseClone();
			// The shallow copy shares all other fields with the source, including event handlers,
			// but gets an empty parent list so it starts detached.
			item.parents = new ArrayList();
			return item;
		}

		#endregion

		#region Special cases

		internal virtual void ClearIngoingReferences()
		{
			if (Parents == null) return;
			foreach (object parent in Parents)
			{
				PropertyInfo[] props = parent.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
				foreach (PropertyInfo prop in props)
				{
					try
					{
						if (prop.CanWrite)
						{
							// Any writable public property of a parent that holds this exact
							// instance is set to null; exceptions from getters or setters are
							// ignored.
							if (object.ReferenceEquals(prop.GetValue(parent, null), this))
							{
								prop.SetValue(parent, null, null);
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
