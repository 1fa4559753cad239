/*
 * Designs a report CustomControl by also creating the designer declared on the control it wraps.
 * Initialize runs the base designer, requires a CustomControl, reads the wrapped control's
 * DesignerAttribute, then instantiates and initializes that designer on the wrapped control.
 */
namespace DataDynamics.ActiveReports.Design 
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;

	internal class CustomControlDesigner : ReportControlDesigner
	{
		#region declarations
		CustomControl customControl;
		#endregion declarations

		public CustomControlDesigner()
		{
		}	

		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
			// Base initialization has already run by the time a wrong component type raises
			// ArgumentException.
			customControl = c as CustomControl;
			if (customControl == null)
			{
				throw new ArgumentException();
			}
			AttributeCollection attrs = TypeDescriptor.GetAttributes(customControl.Control);
			if (attrs == null)
			{
				return;
			}
			Attribute attr = attrs[typeof(DesignerAttribute)];
			if (attr == null)
			{
				return;
			}
			
			Type aType2 = Type.GetType(((DesignerAttribute)attr).DesignerTypeName);
			// If the type resolves, the wrapped control first receives the wrapper's site, so its
			// designer looks up services through the same host.
			if (aType2 != null)
			{
				((IComponent)customControl.Control).Site = ((IComponent)customControl).Site;
				ComponentDesigner designer = Activator.CreateInstance(aType2) as ComponentDesigner;
				if (designer != null)
				{
					designer.Initialize((IComponent)customControl.Control);
					// Exceptions from InitializeNonDefault are swallowed; Initialize has already
					// completed at this point.
					try
					{
						designer.InitializeNonDefault();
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
				return base.Verbs;
			}
		}
	}
}
