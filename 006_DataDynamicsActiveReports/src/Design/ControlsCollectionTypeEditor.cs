/*
 * A collection editor for a report section's controls that offers a fixed list of control types to
 * add and, when a designer host can be found, creates and destroys items through that host.
 * GetEditStyle must run before editing: it reads the section from the descriptor context and
 * caches the section's host. CreateInstance and DestroyInstance then use that cached host to
 * decide how items are made and removed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using DataDynamics.ActiveReports;

namespace DataDynamics.ActiveReports.Design
{
	[ToolboxItem(false)]
	public class ControlsCollectionTypeEditor : CollectionEditor
	{
		private Section m_Section;
		private IDesignerHost m_Designer;

		/// <summary>
		/// Types offered in the editor's add list; CreateNewItemTypes hands back this same array on
		/// every call.
		/// </summary>
		private Type[] m_NewItemTypes =new Type[]{
                                                        typeof(Label),
                                                        typeof(TextBox),
                                                        typeof(CheckBox),
                                                        typeof(Picture),
                                                        typeof(RichTextBox),
                                                        typeof(Shape),
                                                        typeof(Barcode),
                                                        typeof(ChartControl)	,
                                                        typeof(CustomControl),
                                                        typeof(Line),
                                                        typeof(OleObject),
                                                        typeof(PageBreak),
                                                        typeof(ReportInfo)
                                                 };
		
		/// <summary>
		/// The default constructor edits a ControlCollection.
		/// </summary>
		public ControlsCollectionTypeEditor():base(typeof(ControlCollection))
		{

		}

		public ControlsCollectionTypeEditor(Type type):base(type)
		{

		}

		protected override Type[] CreateNewItemTypes()
		{
			return m_NewItemTypes;
		}

		protected override object CreateInstance(Type type)
		{
			// With no host cached (no sited section seen by GetEditStyle), the base editor creates
			// a plain instance that is not registered with any designer container.
			if (m_Designer==null)
				return base.CreateInstance (type);
			
			// Creating through the host sites the new control in the designer's container, so it
			// appears as a design-time component.
			return m_Designer.CreateComponent(type);
		}

		protected override void DestroyInstance(object instance)
		{
			// Mirrors CreateInstance: items are destroyed the same way they were created, so
			// host-created components are removed from the host's container.
			if (m_Designer==null)
				base.DestroyInstance(instance);
			else
				m_Designer.DestroyComponent(instance as IComponent);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Only a sited Section yields a host; for any other instance the cached host keeps its
			// earlier value.
			m_Section =context.Instance as Section;
			if (m_Section!=null)
			{
				IComponent component = m_Section as IComponent;
				if ((null!=component)&&(component.Site!=null))
				{
					m_Designer = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				}
			}
			if (null!= context)
			{
				if (null!=context.Instance)
				{
					// A modal dialog is used whenever there is an instance to edit; otherwise the
					// base style decides.
					return UITypeEditorEditStyle.Modal;
				}
			}
			return base.GetEditStyle (context);
		}
	}
}
