/*
 * A page's ordered list of annotations that owns the SelectionService for them. RenderAll draws
 * every annotation in list order and then, on screen only, draws designer adorners for the
 * selected annotations. MoveSelected and HitTest work through each annotation's Designer.
 * SaveAnnotations writes an int32 count and, for each item, its type name followed by the item's
 * own data, and LoadAnnotations reads that stream back by recreating each type by name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.IO;

using DataDynamics.ActiveReports.Document.Drawing;

namespace DataDynamics.ActiveReports.Viewer.Annotations
{
	public class AnnotationCollection : CollectionBase
	{
		#region Members
		SelectionService selection = new SelectionService();
		Color backColor = Color.White;
		RectangleF pageRect = RectangleF.Empty;
		#endregion

		public AnnotationCollection()
		{
			
		}

		public Color BackColor
		{
			get{return this.backColor;}
			set {this.backColor = value;}
		}

		internal RectangleF PageRect
		{
			get{return this.pageRect;}
			set 
			{
				// This only stores the value, so annotations that are already in the list keep the
				// rectangle they received in Add.
				if ( pageRect!=value)
				{
					this.pageRect = value;
				}
			}
		}
		
		public void Add(Annotation annotation)
		{
			this.List.Add(annotation);
			// The designer gets the page rectangle that is current at the moment the annotation is
			// added.
			annotation.Designer.PageRectangle = this.PageRect;
		}

		public Annotation this[ int index ]
		{
			get{return this.List[index] as Annotation;}
		}
		
		public void Remove(Annotation annotation)
		{
			this.List.Remove(annotation);
		}

		public void Refresh(Annotation annotation)
		{
		}
		
		internal SelectionService SelectionService
		{
			get{return selection;}
		}

		internal void RenderAll(Graphics graphics, PointF location, bool printing, bool evaluation)
		{
			// List order is the drawing order, so later annotations paint over earlier ones.
			foreach( Annotation annotation in List)
			{
				annotation.Render(graphics, location, printing, evaluation);
			}

			// Render the selected component on top of other components
			if ( !printing )
			{
				object primary = this.selection.PrimarySelection;
				bool isanchorcomp  = false;
				ICollection col = this.selection.GetSelectedComponents();
				foreach( Annotation annotation in col)
				{
					isanchorcomp = (annotation == primary);
					// The last argument is false only for the primary selection and true for every
					// other selected annotation.
					annotation.Designer.Render(graphics, location ,(!isanchorcomp) );	
				}
			}
		}

		internal void MoveSelected(float x, float y)
		{
			{
				ICollection col = this.selection.GetSelectedComponents();
				foreach( Annotation annotation in col)
				{
					annotation.Designer.Move(x,y);
				}
			}
		}

		internal void SaveAnnotations(BinaryWriter writer, short version)
		{
			int nCount = this.List.Count;
			writer.Write(nCount);
			string str;
			foreach( Annotation annotation in List)
			{
				// Type.ToString gives the namespace-qualified name, which is what LoadAnnotations
				// resolves against the Annotation assembly.
				str = annotation.GetType().ToString();
				writer.Write(str);
				annotation.Save(writer, version);
			}
		}

		internal void LoadAnnotations(BinaryReader reader, short version)
		{			
			// The existing contents are replaced, and if loading throws partway through, the list
			// keeps only the items read before the failure.
			this.List.Clear();
			int nCount = reader.ReadInt32();
			for ( int idx = 0;idx < nCount; idx ++)
			{
				string typeAssemblyQualifiedName = reader.ReadString();
				Type annotationType = typeof(Annotation).Assembly.GetType(typeAssemblyQualifiedName);
				// Only concrete Annotation subclasses of this assembly, the names SaveAnnotations
				// writes, are created; any other name stops the load with InvalidDataException.
				if ( annotationType == null || annotationType.IsAbstract || !typeof(Annotation).IsAssignableFrom(annotationType))
				{
					throw new InvalidDataException("Unsupported annotation type: " + typeAssemblyQualifiedName);
				}
				Annotation annotation = Activator.CreateInstance(annotationType) as Annotation;
				annotation.Load(reader, version);
				this.List.Add(annotation);
			}
		}

		internal Annotation HitTest(float x, float y, float zoomFactor, ref AnnotationDesigner.HitTestPoints hitObject)
		{
			// The hit is reset first, so a miss returns null together with HitNull.
			hitObject = AnnotationDesigner.HitTestPoints.HitNull;
			Annotation retAnnotation = null;
			AnnotationDesigner.HitTestPoints hit;
			foreach( Annotation annotation in List)
			{
				hit = annotation.Designer.GetHitTest(x,y,zoomFactor);
				
				if ( hit != AnnotationDesigner.HitTestPoints.HitNull)
				{
					hitObject = hit;
					retAnnotation = annotation;
					// The first match in list order wins, which is the annotation drawn earliest.
					break;// We should get only single annotation
				}
			}
			return retAnnotation;
		}
	}
}
