using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace DataDynamics.ActiveReports
{
	public class ControlCollection : CollectionBase, IDisposable
	{
		#region Variables
		private EventHandler m_changedHandler;
		private Section m_Parent = null;
		private bool m_DisposeCalled = false;
		internal bool isLocked = false;
		private ISite m_ParentSite = null;
		internal App.Styling.StyleSheet Styles = null;
		#endregion

		#region Constructors

		public ControlCollection()
		{
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~ControlCollection()
		{
			Dispose( false );
		}

		#endregion

		#region Properties

		/// <summary>
		/// Parent Section that holds the controls
		/// </summary>
		internal Section Parent
		{
			get{ return m_Parent; }
			set
			{
				m_Parent = value;
				for( int i=List.Count,j=0; j<i; j++)
					this[j].parentObject = m_Parent;
			}
		}

		#endregion

		#region IDisposable
		/// <summary>
		/// disposes collection content
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool bdisposing)
		{
			if (!m_DisposeCalled)
			{
				if (bdisposing)
				{
					foreach(ARControl var in List)
					{
						// Each control is detached from this collection before it is disposed.
						var.ParentSite = null;
						var.ownerCollection = null;
						var.Dispose();
					}
				}
			}
			// A later Dispose call does nothing. The finalizer path never touches the held
			// controls.
			m_DisposeCalled = true;
		}
		#endregion

		#region Events

		/// <summary>
		/// Event handler
		/// </summary>
		public event EventHandler Changed
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.m_changedHandler += value; } 
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.m_changedHandler -= value; } 
		}

		#endregion

		#region Methods
		/// <summary>
		/// Raises an exception if the collection is modified after the report starts to
		/// be generated
		/// </summary>
		private void CheckingReportRunningState()
		{
			if(isLocked)
				throw new ReportException(Localization.ResourceStrings.GetLocalizedString("ControlsException1","Controls can't be added or removed after report starts running. Please modify your ControlCollection in the ReportStart event" ));
		}

		private void OnChanged()
		{
			// Handlers receive the collection as sender and null event args.
			if( null != m_changedHandler )
				m_changedHandler( this, null );
		}

		internal ISite ParentSite
		{
			get
			{
				return (m_ParentSite);
			}
			set
			{
				m_ParentSite = value;
				// Pushes the new site down to every held control.
				for(int i=0;i<Count;i++)
				{
					((ARControl)List[i]).ParentSite = m_ParentSite;
				}
			}
		}

		/// <summary>
		/// Determines if the given control is in the collection
		/// </summary>
		/// <param name="control">A control instance that inherits from ActiveReport.Control</param>
		/// <returns><b>True</b> if the control is in the collection , <b>false</b> otherwise</returns>
		public bool Contains(ARControl control)
		{
			return List.Contains(control);
		}

		/// <summary>
		/// Adds a control to the collection responsible for generating
		/// layout, design and code that will position the control
		/// </summary>
		/// <param name="control">A control instance that inherits from ActiveReport.Control</param>
		private void AddControl(ARControl control)
		{
			// Throws before the control is changed in any way.
			CheckingReportRunningState();
			control.ParentSite = ParentSite;
			control.parentObject = m_Parent;
			control.ownerCollection = this;

			PropertyDescriptor oTextProperty = null;
			// A named, sited control whose name the report rejects has its name cleared, so it
			// gets a generated one below. Its Text is cleared only if it equals the old name, so
			// user-entered text is kept.
			if ((control.Name.Length != 0) && !(ValidateControlName(control.Name)) &&
				(((IComponent)control).Site != null) && (((IComponent)control).Site.Container != null))
			{
				//here we have a user-generated control with not valid name
				oTextProperty = TypeDescriptor.GetProperties(control)["Text"];
				if (oTextProperty != null)
				{
					string sText = oTextProperty.GetValue(control) as string;
					if (sText == control.Name)
						oTextProperty.SetValue(control, string.Empty);
				}
				control.controlName = string.Empty;
			}

			List.Add(control);
			if ((control.Name == null) || (control.Name.Length == 0))
			{
				bool bGenerateName = true;
				if (bGenerateName)
					control.Name = this.CreateNewControlName(control.GetType());

				// oTextProperty is only set in the rename path above. Text takes the new name only
				// if it was emptied there.
				if ((oTextProperty != null) && (Convert.ToString(oTextProperty.GetValue(control)).Length == 0))
					oTextProperty.SetValue(control, control.Name);
			}
			control.ApplyStyleSheet( Styles );
		}

		/// <summary>
		/// Adds a control to the collection responsible for generating
		/// layout, design and code that will position the control
		/// </summary>
		/// <param name="control">A control instance that inherits from ActiveReport.Control</param>
		public void Add(ARControl control)
		{
			AddControl(control);
			OnChanged();
		}

		/// <summary>
		/// Adds a range of controls to the collection
		/// </summary>
		/// <remarks>This is optimized to raise the update event only one time.
		/// </remarks>
		/// <param name="controls">An array of controls</param>
		public void AddRange(ARControl[] controls)
		{
			foreach(ARControl control in controls)
			{
				AddControl(control);
			}
			// Changed is raised once after all controls are added. If one add throws, the earlier
			// ones stay in the list and no event is raised.
			OnChanged();
		}

		/// <summary>
		/// Removes a given control from the collection
		/// </summary>
		/// <param name="control">A control instance that inherits from ActiveReport.Control</param>
		public void Remove(ARControl control)
		{
			CheckingReportRunningState();
			
			int nIndex = List.IndexOf(control);
			if (nIndex == -1)
				return;

			List.RemoveAt(nIndex);
			OnChanged();
		}

		public bool ValidateControlName(string name)
		{
			if ((name == null) || (name.Length == 0))
				return false;
			// Only a report reached through a SiteWrapper site decides validity. With any other
			// site or none, every name is rejected.
			if ((ParentSite != null) && (ParentSite is ActiveReport.SiteWrapper))
			{
				ActiveReport parent = ((ActiveReport.SiteWrapper)ParentSite).Report;
				return parent.ValidateControlName(name);
			}
			return false;

		}

		public string CreateNewControlName(Type type)
		{
			if ((ParentSite != null) && (ParentSite is ActiveReport.SiteWrapper))
			{
				ActiveReport parent = ((ActiveReport.SiteWrapper)ParentSite).Report;
				return parent.GenerateNewControlName(type.Name);
			}
			// With no report site, the result is the bare type name, which is not unique.
			return type.Name;
		}

		/// <summary>
		/// Allows for index based access to the collection
		/// </summary>
		public ARControl this[int index]
		{
			get { return (ARControl)List[index]; }
		}

		/// <summary>
		/// Provide accessor for named access to collection
		/// </summary>

		public ARControl this[string name]
		{
			get
			{
				for (int i=0;i<Count;i++)
				{
					if (((ARControl)List[i]).Name == name)
						return (ARControl)List[i];
				}
				// The match is case-sensitive and the first match wins. A name that isn't found
				// throws rather than returning null.
				throw new System.ArgumentException(Localization.ResourceStrings.GetLocalizedString("ControlsException2","Control name doesn't exist or invalid") , Localization.ResourceStrings.GetLocalizedString("ControlsException3","name"));
			}
		}

		public new void Clear()
		{
			CheckingReportRunningState();
			List.Clear();
			OnChanged();
		}

		public void CopyTo(ARControl[] values, int index)
		{
			List.CopyTo(values, index);
		}

		public void Insert(int index, ARControl value)
		{
			List.Insert(index, value);
			OnChanged();
		}

		internal void BringToFront(ARControl control)
		{
			int index = List.IndexOf(control);

			// If the control is absent or already last, nothing changes and Changed is not raised.
			if (index == -1 || index == List.Count - 1)
				return;

			// Appending first leaves the earlier index valid, because index is below the last
			// slot. For example, [A,B,C] bringing A gives [A,B,C,A], then removing slot 0 gives
			// [B,C,A].
			List.Add(control);
			List.RemoveAt(index);

			OnChanged();
		}

		/// <summary>
		/// Get the index of a specified control instance
		/// </summary>
		/// <param name="control">A control instance that inherits from ActiveReport.Control</param>
		/// <returns>zero based index</returns>
		public int IndexOf(ARControl control)
		{
			return this.List.IndexOf(control);
		}


		internal void SendToBack(ARControl control)
		{
			int index = List.IndexOf(control);

			if (index == -1 || index == 0)
				return;

			// Removing first and then inserting at slot 0 moves the control to the front of the
			// list. For example, [A,B,C] sending C gives [A,B], then [C,A,B].
			List.RemoveAt(index);
			List.Insert(0, control);

			OnChanged();
		}
		#endregion
	}
}
