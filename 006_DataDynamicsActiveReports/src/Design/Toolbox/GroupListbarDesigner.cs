/*
 * Design-time support for a GroupListbar. Initialize binds to the control and routes the control's
 * DesignerSelection event into the host's selection service. GetHitTest decides which clicks on
 * the design surface reach the control itself. The handlers that add a group or a tool wrap the
 * change in a named designer transaction, with changing and changed notifications for the affected
 * collection property. On disposal it destroys each tool and group through the designer host. The
 * members that read the lc field depend on Initialize having set it first.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
	using ISelectionService = System.ComponentModel.Design.ISelectionService;
	public class GroupListbarDesigner : 
		ControlDesigner
	{
		#region Variables
		/// <summary>
		/// Keeps the service whose ComponentRemoved event Initialize subscribes to; it stays null
		/// when the host offers no such service.
		/// </summary>
		IComponentChangeService changeService;
		/// <summary>
		/// The designed control, cast from Control in Initialize.
		/// </summary>
		GroupListbar lc;
		#endregion
		#region Constructor/Destructor
		public GroupListbarDesigner()
		{
		}
		#endregion
		#region Other Methods
		protected override void Dispose(bool disposing)
		{
			// Groups and tools are removed from last to first, so RemoveAt never shifts an index
			// still to be visited; every tool of a group is destroyed before the group itself.
			if(disposing)
			{
				IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
				// Any exception during teardown is swallowed, a missing host included, so
				// base.Dispose still runs afterwards.
				try
				{
					Tool tool;
					Group group;
					int n = lc.Groups.Count;
					for(int i=n-1;i>-1;i--)
					{
						group = lc.Groups[i];
						int m = group.Tools.Count;
						for(int j=m-1;j>-1;j--)
						{
							tool = group.Tools[j];
							host.DestroyComponent(tool);
							group.Tools.RemoveAt(j);
						}
						host.DestroyComponent(group);
						lc.Groups.RemoveAt(i);
					}
				}
				catch{}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Returning the groups makes the designer treat them as belonging to this control, for
		/// example when the control is copied or deleted.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get { return lc.Groups; }
		}
		/// <summary>
		/// Returning true hands the mouse to the control at design time. That happens only over a
		/// group; a Tool, a RectangleF area or empty space leaves the click to the designer.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			//--Calling base class to Determine if component is hit.
			base.GetHitTest(point);
			//--Convert Screen Coordinates to Client Coordinates
			point = lc.PointToClient(point);
			
			object value = lc.HitTest(point.X, point.Y);
			
			if(value is Tool)
			{
				return false;
			}

			if(value is RectangleF)
			{
				return false;
			}
			
			if(value is Group)
			{
				return true;
			}
			
			//--default
			return false;
		}
		/// <summary>
		/// Builds a new, empty collection on each call, so the designer shows no verbs for this
		/// control.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection dvc = new DesignerVerbCollection();
				return dvc;

			}
		}
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			lc = (GroupListbar)Control;
			// Lets the control push design-time clicks into the designer's selection.
			lc.DesignerSelection += new EventHandler(OnDesignerSelection);
			
			changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(changeService != null)
			{
				changeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
			}
		}
		/// <summary>
		/// Creates a Button through the host so it is sited and named. Adds it to the selected
		/// group's Tools between changing and changed notifications for that property, inside a
		/// transaction that the finally block commits.
		/// </summary>
		void AddButtonClick(object sender, EventArgs args)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null)return;
			PropertyDescriptor propName = TypeDescriptor.GetProperties(typeof(Group))["Tools"];
			if(host == null)return;
			DesignerTransaction transaction = null;
			try
			{
				try
				{
					// The transaction name is the site name followed by the action, for example
					// "groupListbar1AddButton".
					transaction = host.CreateTransaction(Component.Site.Name + "AddButton");
					RaiseComponentChanging(propName);
				}
				catch(CheckoutException exc)
				{
					if(exc == CheckoutException.Canceled)
					{
						transaction.Cancel();
					}
				}
				Button button = (Button)host.CreateComponent(typeof(Button));
				lc.Selected.Tools.Add(button);
				RaiseComponentChanged(propName,null,null);
			}
			finally
			{
				transaction.Commit();
			}
		}
		/// <summary>
		/// Same steps as AddButtonClick, but for a LinkButton; it does nothing when no group is
		/// selected.
		/// </summary>
		void AddLinkButtonClick(object sender, EventArgs args)
		{
			if(lc.Selected != null)
			{
				IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
				if(host == null)return;
				PropertyDescriptor propName = TypeDescriptor.GetProperties(typeof(Group))["Tools"];
				if(host == null)return;
				DesignerTransaction transaction = null;
				try
				{
					try
					{
						transaction = host.CreateTransaction(Component.Site.Name + "AddLinkButton");
						RaiseComponentChanging(propName);
					}
					catch(CheckoutException exc)
					{
						if(exc == CheckoutException.Canceled)
						{
							transaction.Cancel();
						}
					}
					LinkButton linkButton = (LinkButton)host.CreateComponent(typeof(LinkButton));
					lc.Selected.Tools.Add(linkButton);
					RaiseComponentChanged(propName,null,null);
				}
				finally
				{
					transaction.Commit();
				}
			}
		}
		/// <summary>
		/// Adds a new Group to the control's Groups collection, raising the notifications for the
		/// Groups property rather than Tools.
		/// </summary>
		void AddGroupClick(object sender, EventArgs args)
		{
			if(lc != null)
			{
				IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
				if(host == null)return;
				PropertyDescriptor propName = TypeDescriptor.GetProperties(typeof(GroupListbar))["Groups"];
				if(host == null)return;
				DesignerTransaction transaction = null;
				try
				{
					try
					{
						transaction = host.CreateTransaction(Component.Site.Name + "AddGroup");
						RaiseComponentChanging(propName);
					}
					catch(CheckoutException exc)
					{
						if(exc == CheckoutException.Canceled)
						{
							transaction.Cancel();
						}
					}
					Group group = (Group)host.CreateComponent(typeof(Group));
					lc.Groups.Add(group);
					RaiseComponentChanged(propName,null,null);
				}
				finally
				{
					transaction.Commit();
				}
			}
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Replaces the whole current selection with the object that raised the event.
		/// </summary>
		void OnDesignerSelection(object sender, EventArgs e)
		{
			ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
			if(service == null)return;
			service.SetSelectedComponents(new object[] {sender});
		}
		/// <summary>
		/// Attached in Initialize, but its body is empty, so removals trigger nothing here.
		/// </summary>
		void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
		}
		#endregion
	}
}
