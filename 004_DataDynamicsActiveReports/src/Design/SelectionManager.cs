/*
 * Keeps the list of selected design objects for a surface, the container whose children are being
 * selected, and an optional service that tracks which object is primary. SelectAt turns a click
 * into selection changes, drilling through nested groups before it reaches single objects. Select
 * and DeselectExcept change the list directly. SelChanged tells listeners of changes unless
 * Suspend has been called and Resume not yet.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataDynamics.ActiveReports.Design
{
	#region SelectionManager
	//This class is responsible for manageing selection
	internal class SelectionManager
	{
		DesignContainer m_rootContainer;
		/// <summary>
		/// Null until SelectAt first gets a hit, which then sets it to the root; it changes when a
		/// click lands in another container.
		/// </summary>
		DesignContainer m_focusContainer=null;
		public ISelectionService PrimarySelector=null;

		ArrayList m_Selections=new ArrayList();
		
		/// <summary>
		/// Reset at the start of each SelectAt and set by any deselection or toggle; it decides
		/// whether SelectAt raises SelChanged.
		/// </summary>
		bool m_bSelectionChanged=false;
		bool m_bSuspended=false;
		
		public event System.EventHandler SelChanged=null;

		public SelectionManager(DesignContainer rootContainer)
		{
			m_rootContainer=rootContainer;
		}

		public bool GetSelectionState(IDesignObject obj)
		{
			if (PrimarySelector==null)
				return false;
			else
				return (PrimarySelector.GetPrimaryDesObject()==obj);
		}

		public int Count
		{
			get
			{
				return m_Selections.Count;
			}
		}

		public int IndexOf(IDesignObject obj)
		{
			return m_Selections.IndexOf(obj);
		}
		
		public IDesignObject this[int index]
		{
			get
			{
				return (IDesignObject)m_Selections[index];
			}
		}

		public PointF GetPrimaryOffset()
		{
			if (m_focusContainer==null)
				return new PointF(0,0);
			else
				return m_focusContainer.GetAbsoluteLocation();
		}

		public void DeselectAllIfAny()
		{
			if (!IsNoSelection())
			{
				DeselectExcept(null);
				RaiseSelChanged();
			}
		}

		internal void Suspend()
		{
			m_bSuspended=true;
		}

		internal void Resume()
		{
			m_bSuspended=false;
		}

		internal void RaiseSelChanged()
		{
			if (m_bSuspended)
				return;

			if (SelChanged!=null)
				SelChanged(this,new EventArgs());
		}

		private bool IsNoSelection()
		{
			return (m_Selections.Count==0);
		}

		/// <summary>
		/// Removing at j shifts the rest down, so both j and the bound i step back. For example,
		/// with [A,B,C] and exception B: A goes, j returns to 0, B is kept, C goes, leaving [B].
		/// </summary>
		public void DeselectExcept(object exception)
		{
			for (int i=m_Selections.Count,j=0;j<i;j++)
			{
				if (m_Selections[j]!=exception)
				{
					IDesignObject each=(IDesignObject)m_Selections[j];
					each.IsSelected=false;
					m_bSelectionChanged=true;
                    
					if (m_focusContainer!=null)
						m_focusContainer.InvalidateElement(each);
					else
						m_rootContainer.InvalidateElement(each);

					m_Selections.RemoveAt(j);

					j--;
					i--;
				}
			}
		}

		public event System.EventHandler DeselectAll=null;

		/// <summary>
		/// An already selected object is left alone and no event is raised. Unlike SelectAt, this
		/// invalidates through the root container and clears any primary selection.
		/// </summary>
		public void Select(IDesignObject Object
			,bool bContinousSelection)
		{
			if (Object.IsSelected)
				return;

			if (!bContinousSelection)
			{
				DeselectExcept(null);

				if (DeselectAll!=null)
					DeselectAll(this,new EventArgs());
			}

			// now set the selection
			Object.IsSelected=true;
			m_Selections.Add(Object); 
			
			m_rootContainer.InvalidateElement(Object);

			if (PrimarySelector!=null)
				PrimarySelector.SetPrimarySelection(null,null);

			RaiseSelChanged();
		}	

		public bool SelectAt(PointF hitP,bool bContinousSelection)
		{
			IDesignObject Object=null;
			IDesignObject collected=null;
			m_bSelectionChanged=false;

			if (!m_rootContainer.HitTestPoint(hitP,ref collected,ref Object))
				return false;
			
			if (m_focusContainer==null)
				m_focusContainer=m_rootContainer;
			
			// For a hit in another container, a continuous click is refused, since
			// m_focusContainer cannot be null here. Otherwise everything is deselected and focus
			// moves to that container.
			if (m_focusContainer!=collected)
			{
				if (bContinousSelection && m_focusContainer!=null)
					return false;

				DeselectExcept(null);
				if (DeselectAll!=null)
					DeselectAll(this,new EventArgs());
				
				m_focusContainer=(DesignContainer)collected;
			}
			
			bool lastState=Object.IsSelected;

			// A plain click on an unselected object clears every other selection first.
			if (!bContinousSelection && !lastState)
			{
				DeselectExcept(Object);
				if (DeselectAll!=null)
					DeselectAll(this,new EventArgs());
			}

			// Clicking a member of an unselected group selects a group instead; the walk stops
			// just below the first selected ancestor. For an object in group A inside group B, the
			// first click selects B, the second A, and only a third reaches the object.
			if (m_focusContainer!=null)
			{
				GroupTree groups=m_focusContainer.GetSelection();
				GroupTree.GroupNode node=groups.GetNode(Object);
				if (node!=null && !node.IsSelected)
				{
					GroupTree.GroupNode topNode=null;
					while (node!=null && !node.IsSelected)
					{
						topNode=node;
						node=groups.GetNode(node);
					}

					topNode.IsSelected=true;
					m_focusContainer.InvalidateHandle(topNode);
					RaiseSelChanged();
					return true;
				}
			}

			// Toggles when the object was unselected, or on a continuous click. Adding makes it
			// primary when the service counts more than one selected. Removing the primary hands
			// that role to the last object left in the list.
			if (lastState == false || bContinousSelection==true)
			{
				bool nowSelected=!Object.IsSelected;
				Object.IsSelected=nowSelected;
				m_bSelectionChanged=true;

				if (nowSelected)
				{			
					m_Selections.Add(Object); 

					if (PrimarySelector!=null)
					{	
						if (PrimarySelector.GetTotalSelectionCount()>1)
							PrimarySelector.SetPrimarySelection(m_rootContainer.surface,Object);
						else
							PrimarySelector.SetPrimarySelection(null,null);
					}
				}
				else	//get one and deselectit
				{
					m_Selections.Remove(Object);

					if (PrimarySelector!=null)
					{
						if (PrimarySelector.GetPrimaryDesObject()==Object)
						{
							if (PrimarySelector.GetTotalSelectionCount()>1)
								PrimarySelector.SetPrimarySelection(m_rootContainer.surface,(IDesignObject)m_Selections[m_Selections.Count-1]);
							else
								PrimarySelector.SetPrimarySelection(null,null);
						}
						else
						{
							PrimarySelector.SetPrimarySelection(null,null);
						}
					}
				}

				m_focusContainer.InvalidateElement(Object);

				if (m_bSelectionChanged)
					RaiseSelChanged();

				// false here means a continuous click deselected the object.
				return nowSelected;
			}

			// A plain click on an object already in a multiple selection only makes it primary and
			// keeps the rest selected.
			if (PrimarySelector!=null)
			{
				if (lastState==true && PrimarySelector.GetTotalSelectionCount()>1 && PrimarySelector.GetPrimaryDesObject()!=Object)
				{
					PrimarySelector.SetPrimarySelection(m_rootContainer.surface,Object);
				}
			}

			if (m_bSelectionChanged)
				RaiseSelChanged();

			return true;
		}
	}
	#endregion
}
