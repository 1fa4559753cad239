/*
 * Tracks groups of design objects for one container. Each GroupNode holds members that are design
 * objects or nested groups, a hashtable maps every member to the group that holds it, and a list
 * keeps only the outermost groups. Calling GetNode repeatedly from an object climbs through its
 * enclosing groups. HasSelectedAncestor and SelectionManager use that walk to find which level of
 * a nest is selected.
 */
using System;
using System.Collections;
using System.Security.Permissions;
namespace  DataDynamics.ActiveReports.Design
{
	

	#region GroupTree definition
	internal class GroupTree		//identify the group and container
	{
		/// <summary>
		/// Selection state is stored on the group, not on its members.
		/// </summary>
		public class GroupNode
		{
			bool m_bActive=false;
			ArrayList m_children=new ArrayList();

			public bool IsSelected
			{
				get
				{
					return m_bActive;
				}
				set
				{
					m_bActive=value;
				}
			}

			public void AddMember(object val)
			{
				m_children.Add(val);
			}
			/// <summary>
			/// Unions the members' bounds, recursing into nested groups. Any exception is
			/// swallowed. With no members, index 0 throws and RectangleF.Empty comes back; a throw
			/// partway returns the union built so far.
			/// </summary>
			public System.Drawing.RectangleF GetBounds2(){
				System.Drawing.RectangleF ret=System.Drawing.RectangleF.Empty;
				try
				{
				
					ReflectionPermission perm = new ReflectionPermission(ReflectionPermissionFlag.MemberAccess);
					perm.Demand();

					if (m_children[0] is GroupNode)
					{
						ret=((GroupNode)m_children[0]).GetBounds2();
					}
					else
					{
						ret=((IDesignObject)m_children[0]).GetBounds();
					}
					
					for (int i=1;i<m_children.Count;i++)
					{
						if (m_children[i] is GroupNode)
						{
							ret=System.Drawing.RectangleF.Union(ret,((GroupNode)m_children[i]).GetBounds2());
						}
						else
						{
							ret=System.Drawing.RectangleF.Union(ret,((IDesignObject)m_children[i]).GetBounds());
						}
					}
				}
				catch (Exception)
				{
				}
				return ret;
			}

		}

		private ArrayList m_alGroups=new ArrayList();
		/// <summary>
		/// Maps each member to the group holding it; a nested group is itself a key, which lets
		/// GetNode climb outward.
		/// </summary>
		private Hashtable m_htAssocitateMapping=new Hashtable();

		public GroupNode GetNode(object obj)
		{
			if (!m_htAssocitateMapping.ContainsKey(obj))
				return null;
			return (GroupNode)m_htAssocitateMapping[obj];
		}

		/// <summary>
		/// Starts at the object's own group, so it is also true when that group is selected. For an
		/// object in unselected A nested in selected B, the walk reaches B and returns true.
		/// </summary>
		public bool HasSelectedAncestor(object obj)
		{
			GroupNode parentObj=GetNode(obj);

			while (parentObj!=null)
			{
				if (parentObj.IsSelected)
					return true;
				else
					parentObj=GetNode(parentObj);
			}

			return false;
		}
		
		public ArrayList GetSelectedNodes()
		{
			ArrayList activeList=new ArrayList();

			for (int i=0;i<m_alGroups.Count;i++)
			{
				if (((GroupNode)m_alGroups[i]).IsSelected)
					activeList.Add(m_alGroups[i]);
			}
			return activeList;
		}
		/// <summary>
		/// Hashtable.Add throws on a key that is already mapped, so an object can sit in only one
		/// group. Members that were top-level groups leave m_alGroups, which keeps that list to
		/// outermost groups only.
		/// </summary>
		public GroupNode CreateGroup(ArrayList objects)
		{
			 GroupNode newGroup=new GroupNode();
			 
			 for (int i=objects.Count,j=0;j<i;j++)
			 {
				 m_htAssocitateMapping.Add(objects[j],newGroup);
				 newGroup.AddMember(objects[j]);

				 if (m_alGroups.Contains(objects[j]))
					 m_alGroups.Remove(objects[j]);
			 }

			 m_alGroups.Add(newGroup);

			 return newGroup;

		}

		public int Count
		{
			get
			{
				return m_alGroups.Count;
			}
		}

		public GroupNode this[int index]
		{
			get
			{
				return (GroupNode)m_alGroups[index];
			}
		}
	}
	#endregion

}
