/*
 * Declares the designer's menu command set, Command01 to Command43 under one GUID, and an extender
 * provider that gives each non-inherited component a design-time Name property backed by its site.
 * GetName reads the site name, and SetName trims the new name, validates it through the host's
 * INameCreationService and writes it back to the site.
 */
namespace DataDynamics.ActiveReports.Design
{
    using System;
    using System.Drawing.Design;
    using System.ComponentModel.Design;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
	using System.Runtime.InteropServices;

	internal class DesignerMenuCommands
	{
		public static readonly Guid CommandSetGuid;
		public static readonly CommandID Command01;
		public static readonly CommandID Command02;
		public static readonly CommandID Command03;
		public static readonly CommandID Command04;
		public static readonly CommandID Command05;
		public static readonly CommandID Command06;
		public static readonly CommandID Command07;
		public static readonly CommandID Command08;
		public static readonly CommandID Command09;
		public static readonly CommandID Command10;
		public static readonly CommandID Command11;
		public static readonly CommandID Command12;
		public static readonly CommandID Command13;
		public static readonly CommandID Command14;
		public static readonly CommandID Command15;
		public static readonly CommandID Command16;
		public static readonly CommandID Command17;
		public static readonly CommandID Command18;
		public static readonly CommandID Command19;
		public static readonly CommandID Command20;
		public static readonly CommandID Command21;
		public static readonly CommandID Command22;
		public static readonly CommandID Command23;
		public static readonly CommandID Command24;
		public static readonly CommandID Command25;
		public static readonly CommandID Command26;
		public static readonly CommandID Command27;
		public static readonly CommandID Command28;
		public static readonly CommandID Command29;
		public static readonly CommandID Command30;
		public static readonly CommandID Command31;
		public static readonly CommandID Command32;
		public static readonly CommandID Command33;
		public static readonly CommandID Command34;
		public static readonly CommandID Command35;
		public static readonly CommandID Command36;
		public static readonly CommandID Command37;
		public static readonly CommandID Command38;
		public static readonly CommandID Command39;
		public static readonly CommandID Command40;
		public static readonly CommandID Command41;
		public static readonly CommandID Command42;
		public static readonly CommandID Command43;
	}

    [
    ProvideProperty("Name", typeof(IComponent)),
    ]
    internal class NameExtender : IExtenderProvider
    {
        private IDesignerHost m_host;

        private static Attribute[] attributes = new Attribute[] { new NameVisibilityAttribute(true) };

        internal NameExtender(IDesignerHost host)
        {
            m_host  = host;
        }

        /// <summary>
        /// Any inheritance level other than NotInherited, such as Inherited or InheritedReadOnly,
        /// makes the component unextendable, so inherited components get no renamable Name.
        /// </summary>
        public virtual bool CanExtend(object o)
        {
            if (!TypeDescriptor.GetAttributes(o)[typeof(InheritanceAttribute)].Equals(InheritanceAttribute.NotInherited))
            {
                return false;   // don't rename something thats inherited.
            }

            return true;
        }
            
        public IDesignerHost DesignerHost
        {
            get { return m_host; }
        }
    
        /// <summary>
        /// Shown as (Name) in the Design category, left out when several components are selected
        /// together, and not written by the designer serializer, since the value is held on the
        /// site.
        /// </summary>
        [
        ParenthesizePropertyName(true),
        Category("Design"),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string GetName(IComponent comp)
        {
            // A component with no site has no name, and null is returned.
            ISite site = comp.Site;
            if (site != null)
            {
                return site.Name;
            }
            return null;
        }

        public virtual void SetName(IComponent comp, string newName)
        {
            // Surrounding whitespace is dropped first, so '  label1 ' is stored as 'label1'.
            newName = newName.Trim();
            ISite site = comp.Site;
            // An exact, case-sensitive match means nothing changes and the name service is not
            // consulted.
            if (newName.Equals(site.Name))
            {
                return;
            }
            INameCreationService nameCreator = m_host.GetService(typeof(INameCreationService)) as INameCreationService;
                // Validation runs only when the names differ beyond letter case: renaming 'Label1'
                // to 'label1' skips ValidateName, while 'Label2' is checked, and ValidateName
                // throws if the name is rejected, leaving the site name unchanged.
                if (String.Compare(newName, site.Name, true) != 0) {
                    nameCreator.ValidateName(newName);
                }
			site.Name = newName;
        }
    }
}
