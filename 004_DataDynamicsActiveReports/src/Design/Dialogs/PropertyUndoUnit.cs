/*
 * Undo step for one property of a Border: it keeps the border, the member descriptor and both
 * values, and Do writes the old value back through the descriptor.
 */
namespace DataDynamics.ActiveReports.Design.Dialogs
{
	using System;
	using DataDynamics.ActiveReports;
	using System.ComponentModel;
	using DataDynamics.ActiveReports.Design;
	/// <summary>
	/// Undo unit that restores the previous value of a border property.
	/// </summary>
	internal class PropertyUndoUnit : UndoManager.UndoCommand
	{

        private object oldVal;
        private object newVal;
		private Border target;
		private MemberDescriptor descriptor;

        public PropertyUndoUnit(Border border, MemberDescriptor member, object oldVal, object newVal )
		{
			target=border;
			descriptor=member;
			this.oldVal=oldVal;
			this.newVal=newVal;
		}

		/// <summary>
		/// Only members that are PropertyDescriptors are written; any other member, or an exception
		/// from the setter, leaves the border unchanged.
		/// </summary>
		public override void Do()
		{
			try
			{
                PropertyDescriptor prop = descriptor as PropertyDescriptor;
                if (prop != null)
                    prop.SetValue(target, oldVal);
			}
			catch(Exception)
			{}
		}
	}
}
