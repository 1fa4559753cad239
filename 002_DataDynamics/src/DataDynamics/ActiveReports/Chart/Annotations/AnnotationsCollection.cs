using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using DataDynamics.ActiveReports.Chart.InternalC;
using DataDynamics.ActiveReports.Chart.Exchange;

namespace DataDynamics.ActiveReports.Chart.Annotations
{
	#region AnnotationsCollection
	/// <summary>
	/// Holds annotations. Text bars are auto-named, and lines are wired to their connected text
	/// bars when core objects are built.
	/// </summary>
	[Editor(typeof(AnnotationEditor),typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(StdCollectionTypeConverter))]
	public sealed class AnnotationsCollection:CollectionBase,IGraphItem,ICloneable,IGraphXmlSerializable,IDisposable
	{
		/// <summary>
		/// Generated names run from AnnotationTextBar1 to AnnotationTextBar999, after which
		/// insertion fails.
		/// </summary>
		private const int MaxUnnamedAnnotations=1000;

		/// <summary>
		/// Fired when one of the annotations in the collection has changed.
		/// </summary>
		public event EventHandler Change;

		/// <summary>
		/// Clones the collection
		/// </summary>
		/// <returns>A clone copy of the collection</returns>
		public object Clone()
		{
			AnnotationsCollection col=new AnnotationsCollection();
			foreach(Annotation a in this)
				col.Add((Annotation)a.Clone());
			return col;
		}
#region IGraphItem
		#region IGraphItem Members

		bool IGraphItem.IsAttachable
		{
			get{return _attachable;}
			set{_attachable=value;}
		}
		
		void IGraphItem.AttachParent(IGraphItem parent)
		{
			if(!_attachable)return;
			parentItem=parent;
			((IGraphItem)this).IsDirty=true;
		}

		IGraphItem IGraphItem.Parent
		{
			get{return parentItem;}
		}

		/// <summary>
		/// Always reports dirty. Setting true notifies the parent and raises Change.
		/// </summary>
		bool IGraphItem.IsDirty
		{
			get{return true;}
			set
			{
				if(value && parentItem!=null)
					parentItem.IsDirty=true;
				if(value && Change!=null)
					Change(this,EventArgs.Empty);
			}
		}

		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of empty AnnotationsCollection class.
		/// </summary>
		public AnnotationsCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of AnnotationsCollection class containing elements copied from specified array.
		/// </summary>
		/// <param name="annArray">Array of Annotations.</param>
		public AnnotationsCollection(Annotation[] annArray)
		{
			AddRange(annArray);
		}

		#endregion
		

		#region CollectionBase methods
		/// <summary>
		/// Gets or sets an element by index.
		/// </summary>
		/// <value>Element.</value>
		public Annotation this[int index]
		{
			get{return (Annotation)this.List[index];}
			set
			{
				this.List[index]=value;
				((IGraphItem)value).AttachParent(this);
			}
		}

		/// <summary>
		/// Gets an element in the collection by name.
		/// </summary>
		/// <value>Element.</value>
		public Annotation this[string annotationName]
		{
			get
			{
				foreach(Annotation ann in this.List)
				{
					if(ann.Name==annotationName)
						return ann;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds Annotation to the end of the collection.
		/// </summary>
		/// <param name="value">Element value.</param>
		/// <returns>The zero-based index at which the value has been added.</returns>
		public int Add(Annotation value)
		{
			return (this.List.Add(value));
		}
		
		/// <summary>
		/// Adds a collection of Annotations to the end of the collection.
		/// </summary>
		/// <param name="value">Element values.</param>
		public void AddRange(Annotation[] value)
		{
			if (value != null && value.Length>0) 
			{
				foreach(Annotation a in value)
					Add(a);
			}
		}

		/// <summary>
		/// Determines whether a specific element is in the collection.
		/// </summary>
		/// <param name="value">Element value.</param>
		/// <returns>true if the collection contains the specified value; otherwise, false.</returns>
		public bool Contains(Annotation value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Copies the collection values to a one-dimensional array, starting at the specified index in the array.
		/// </summary>
		/// <param name="array">The one-dimensional destination array.</param>
		/// <param name="index">The index in array at which to start copying.</param>
		public void CopyTo(Annotation[] array, int index)
		{
			((ICollection)this.List).CopyTo(array,index);
		}

		/// <summary>
		/// Returns the index of specified value in the collection.
		/// </summary>
		/// <param name="value">The value to search.</param>
		/// <returns>Index of the value if found, otherwise minus one.</returns>
		public int IndexOf(Annotation value)
		{
			return this.List.IndexOf(value); 
		}

		/// <summary>
		/// Inserts value into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The value to insert.</param>
		public void Insert(int index, Annotation value)
		{
			this.List.Insert(index,value);
		}

		/// <summary>
		/// Remove specified element from the collection.
		/// </summary>
		/// <param name="value">Element to remove.</param>
		public void Remove(Annotation value)
		{
			// Detaches the removed annotation by giving it a null parent. The annotation is
			// detached even if it was not in the list.
			this.List.Remove(value);
			((IGraphItem)value).AttachParent(null);
		}

		/// <summary>
		/// Converts the collection to an array.
		/// </summary>
		/// <returns>Newly allocated array.</returns>
		public Annotation[] ToArray()
		{
			Annotation[] anns = new Annotation[this.List.Count];
			((ICollection)this.List).CopyTo(anns,0);
			return anns;
		}

		/// <summary>
		/// Only text bars are auto-named. Lines keep their names as given.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			Annotation ann=(Annotation)value;
			if(ann is AnnotationTextBar)
			{
				//Check Name
				SetAnnotation((AnnotationTextBar)ann);
			}
			((IGraphItem)ann).AttachParent(this);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			Annotation ann=(Annotation)newValue;
			if(ann is AnnotationTextBar)
			{
				//Check Name
				SetAnnotation((AnnotationTextBar)ann);
			}
			((IGraphItem)ann).AttachParent(this);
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

		#region Core Object Creation
		/// <summary>
		/// Returns null for an empty collection. First every connectable core object is added, then
		/// every line is added and connected, so line endpoints attach to text bars that already
		/// exist.
		/// </summary>
		internal ChartCore.CoreAnnotationCollection GetNativeHolder(int generation)
		{
			return ToCoreCollection(generation);
		}

		internal ChartCore.CoreAnnotationCollection ToCoreCollection(int generation)
		{
			if(this.Count==0)return null;
			if(((IGraphItem)this).IsDirty || _2dAnnCol==null
				|| generation!=0 && generation!=_2dAnnCol_Generation)
			{
				_2dAnnCol=new ChartCore.CoreAnnotationCollection();
				foreach(Annotation ann in this)
				{
					ChartCore.CoreAnnotation _2dAnn=(ChartCore.CoreAnnotation)ann.GetCoreObject(generation);
					if(_2dAnn is ChartCore.CoreConnectableAnnotation)
						_2dAnnCol.Annotations.Add(_2dAnn);
				}
				foreach(Annotation ann in this)
				{
					if(ann is AnnotationLine)
					{
						AnnotationLine al=(AnnotationLine)ann;
						ChartCore.CoreAnnotationLine _2dAnnLine=(ChartCore.CoreAnnotationLine)al.GetCoreObject(generation);
						_2dAnnCol.Annotations.Add(_2dAnnLine);
						// Core objects are cached per annotation, so this returns the same
						// instance already added above, provided the connected text bar belongs to
						// this collection.
						ChartCore.CoreConnectableAnnotation start=al.StartConnection!=null
							?(ChartCore.CoreConnectableAnnotation)al.StartConnection.GetCoreObject(generation):null;
						ChartCore.CoreConnectableAnnotation end=al.EndConnection!=null
							?(ChartCore.CoreConnectableAnnotation)al.EndConnection.GetCoreObject(generation):null;
						if(start!=null)start.Connect(_2dAnnLine.StartPoint,al.StartConnectionIndex);
						if(end!=null)end.Connect(_2dAnnLine.EndPoint,al.EndConnectionIndex);
					}
				}
				((IGraphItem)this).IsDirty=false;
				_2dAnnCol_Generation=generation;
			}
			return _2dAnnCol;
		}
		#endregion
		#region locals
		private ChartCore.CoreAnnotationCollection _2dAnnCol=null;
		private int _2dAnnCol_Generation=0;
		#endregion

		#region New Add Methods and Clear

		/// <summary>
		/// Clear all items in the collection.
		/// </summary>
		public void Clear()
		{
			base.Clear();
			((IGraphItem)this).IsDirty=true;
		}

		/// <summary>
		/// Remove item by index.
		/// </summary>
		/// <param name="index">Index of removing item.</param>
		public void RemoveAt(int index)
		{
			// Goes through Remove so the annotation is detached from this collection.
			Remove(this[index]);
		}

        /// <summary>
        /// Perform object disposal.
        /// </summary>
		public void Dispose()
		{
            // Disposes the annotations but leaves them in the collection.
            foreach(Annotation ann in this)
            {
                ann.Dispose();
            }
			GC.SuppressFinalize(this);
		}


		#endregion

		#region To/From Xml
		/// <summary>
		/// Replaces the contents. Child element names are matched to the simple names of exported
		/// types derived directly from Annotation. Unknown elements are skipped. Each type needs a
		/// public parameterless constructor, or Invoke fails on a null constructor.
		/// </summary>
		void IGraphXmlSerializable.FromXml(XmlNode node,GraphXmlSerializationContext context)
		{
			this.Clear();

			Type t=typeof(Annotation);
			Assembly asm=t.Assembly;
			Hashtable annotationTypes=new Hashtable();
			foreach(Type t2 in asm.GetExportedTypes())
			{
				if(t2.BaseType==t)
				{
					annotationTypes.Add(t2.Name,t2);
				}
			}
			foreach(XmlNode annNode in node.ChildNodes)
			{
				Type annType=((Type)annotationTypes[annNode.Name]);
				if(annType!=null)
				{
					ConstructorInfo ci=annType.GetConstructor(new Type[0]);
					object ann=ci.Invoke(null);
					GraphXmlHelper.DeserializeNode(ref ann,annNode,annType,context);
					Add((Annotation)ann);
				}
			}
		}

		/// <summary>
		/// Each annotation is written under its type's simple name, which is the key FromXml uses
		/// to find the type again.
		/// </summary>
		XmlNode IGraphXmlSerializable.ToXml(string nodeName,GraphXmlSerializationContext context)
		{
			XmlElement coll=context.Doc.CreateElement(nodeName);
			foreach(Annotation ann in this)
			{
				XmlNode n=GraphXmlHelper.SerializeNode(ann,ann.GetType().Name,context);
				coll.AppendChild(n);
			}
			return coll;
		}

		#endregion

		#region Private
		/// <summary>
		/// Blank names get the lowest free AnnotationTextBar number. The name lookup covers all
		/// annotations, not just text bars.
		/// </summary>
		private void SetAnnotation(AnnotationTextBar t)
		{
			if(t.Name==null || t.Name.Trim().Length==0)
			{
				//generate name
				for(int i=1;i<AnnotationsCollection.MaxUnnamedAnnotations;i++)
				{
					string name="AnnotationTextBar" + i;
					if(this[name]==null)
					{
						t.Name=name;
						return;
					}
				}
				throw new ArgumentException("Name should be unique","Name");
			}
		}
		#endregion

		/// <summary>
		/// Only text bar names must be unique. Line names are not checked.
		/// </summary>
		internal void ValidateTextBarNames()
		{
			ArrayList names=new ArrayList();
			foreach(Annotation a in this)
			{
				if(!(a is AnnotationTextBar))
					continue;
				string name=a.Name;
				if(names.Contains(name))
					throw new ArgumentException(string.Format("AnnotationTextBar named '{0}' already defined",name),"Name");
				names.Add(name);
			}
		}
		#region
		internal IGraphItem parentItem=null;
		bool _attachable=true;
		#endregion
	
	}
	#endregion
}
