/*
 * Sets up a report custom control for design time. After the normal report-control setup, it reads
 * the DesignerAttribute on the wrapped control, creates that designer by reflection and
 * initializes it against the wrapped control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.CodeDom;
using System.CodeDom.Compiler;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports;
using System.Drawing.Drawing2D;


namespace DataDynamics.ActiveReports.Design
{
	internal class CustomControlDesigner : ReportControlDesigner
	{
		/// <summary>
		/// The CustomControl given to Initialize; its Control property is the wrapped control whose
		/// own designer gets loaded.
		/// </summary>
		private DataDynamics.ActiveReports.CustomControl m_CustomObj;

		public CustomControlDesigner() 
		{
		}

		public override void Initialize(IComponent c)
		{
			// Perform default initialization.
			base.Initialize (c);

			// Set the custom control.
			this.m_CustomObj = c as DataDynamics.ActiveReports.CustomControl;
							
			if(this.m_CustomObj == null)
			{
				throw new System.ArgumentException();
			}

			AttributeCollection attributes = TypeDescriptor.GetAttributes(this.m_CustomObj.Control);
		
			if (attributes == null) 
			{
				return;
			}
		
			Attribute	designerAttribute;
			// Get the design time attribute, using the indexer.
			designerAttribute= attributes[typeof(System.ComponentModel.DesignerAttribute)];
		
			if( designerAttribute == null )
			{
				return;
			}
			// Type.GetType gives null for a name it cannot resolve, and then no inner designer is
			// made.
			Type DesignerType = Type.GetType(((DesignerAttribute)designerAttribute).DesignerTypeName);
		
		
			if( DesignerType != null )
			{
				// The wrapped control takes the wrapper's site before its designer initializes, so
				// that designer reaches the host's services.
				this.m_CustomObj.Control.Site = this.m_CustomObj.Site;
				ComponentDesigner d = Activator.CreateInstance(DesignerType) as System.ComponentModel.Design.ComponentDesigner;
				if( d != null )
				{
					d.Initialize(this.m_CustomObj.Control);
					// Exceptions from InitializeNonDefault are swallowed; the inner designer stays
					// initialized.
					try
					{
						d.InitializeNonDefault ();
					}
					catch (Exception)
					{
					}
				}
		
			}
		}
		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				// Return the design time verbs.
				return base.Verbs;
			}
		}
	}
}
