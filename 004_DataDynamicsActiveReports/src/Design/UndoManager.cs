namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	
	/// <summary>
	/// A manager for "undo" and "redo" operations.
	/// </summary>
	public class UndoManager
	{
		/// <summary>
		/// Event raised when the undo/redo state of the manager changes.
		/// </summary>
		public event EventHandler Changed;
		internal event EventHandler Reset;

		// This is the delegate type for the "AddItem" event
        internal delegate void AddItemHandler(string description, int proxyid);
		// This is the event that external code calls to register interest in additions
		internal event AddItemHandler AddItem;
		/// <summary>
		/// Null means empty. Both lists are created on first use and set back to null by Clear.
		/// </summary>
		private ArrayList undo=null;
		private ArrayList redo=null;
		private int lastId=0;
		/// <summary>
		/// Set only while Undo runs, so any unit recorded during an undo goes to the redo list.
		/// Redo leaves it false, so units recorded during a redo go back to the undo list.
		/// </summary>
		private bool undoOrRedo=false;
		private ArrayList compositeStack=new ArrayList();

		/// <summary>
		/// Abstract undo/redo unit.
		/// </summary>
		internal abstract class UndoCommand
		{
			protected UndoManager undoManager;
			/// <summary>
			/// The description of the operation to be undone.
			/// </summary>
			public string name=null;

            internal int Id=0;

			public UndoCommand():
				base()
			{
				this.undoManager=null;
			}

			public UndoManager Manager
			{
				set
				{
					undoManager=value;
					// Each assignment draws a fresh Id, so a unit added to a composite after
					// AddUndoItem ends up with a newer one.
					Id=undoManager.NextId();
				}
			}

			public virtual void Do()
			{}
		}

		internal class CompositeUndoUnit : UndoCommand
		{
			#region Overrides

			public override void Do()
			{
				undoManager.BeginComposite(name);
				int l=units.Count;
				// Children run newest first. The Begin/EndComposite pair gathers the steps
				// recorded while undoing into a single entry with the same description. units is
				// then cleared, so a composite runs only once.
				for(int i=l-1;i>=0;i--)
				{
					UndoCommand oneItem=(UndoCommand)units[i];
					oneItem.Do();
				}

				units.Clear();
				undoManager.EndComposite();
			}
			#endregion
			#region Methods

			public void Add(UndoCommand undoUnit)
			{
				units.Add(undoUnit);
				undoUnit.Manager=undoManager;
			}
			#endregion

			#region Properties
			public int Count 
			{
				get{return units.Count;}
			}
			#endregion

			#region Data members
			private ArrayList units = new ArrayList();
			#endregion
		}

		/// <summary>
		/// Construct a new, empty undo manager.
		/// </summary>
		public UndoManager()
		{
		}
		private int NextId()
		{
			// Ids start at 1 and keep rising. Clear does not reset them.
			return lastId=lastId+1;
		}
		/// <summary>
		/// Returns the number of undo operations being managed.
		/// </summary>
		/// <value>Returns zero if there are no operations.</value>
		public int UndoCount
		{
			get
			{
				if(undo==null)
					return 0;
				return undo.Count;
			}
		}
		/// <summary>
		/// Returns the number of redo operations being managed.
		/// </summary>
		/// <value>Returns zero if there are no operations.</value>
		public int RedoCount
		{
			get
			{
				if(redo==null)
					return 0;
				return redo.Count;
			}
		}

		private void OnChanged()
		{
			// Handlers receive null EventArgs.
			if(Changed!=null)
				Changed(this,null);
		}

		/// <summary>
		/// Undoes the most recent operation.
		/// </summary>
		public void Undo()
		{
			if (undo==null || undo.Count==0)
				return;
			
			undoOrRedo=true;
			int l=undo.Count-1;
			UndoCommand unit=(UndoCommand)undo[l];
			// The unit stays on the list while it runs. Removing it afterwards keeps the undo
			// list's last entry unchanged while new units go to redo.
			unit.Do();
			undo.RemoveAt(l);
			undoOrRedo=false;
			OnChanged();
		}

		/// <summary>
		/// Redoes the most recently undone operation.
		/// </summary>
		public void Redo()
		{
			if (redo==null || redo.Count==0)
				return;
			
			int l=redo.Count-1;
			UndoCommand unit=(UndoCommand)redo[l];
			unit.Do();
			redo.RemoveAt(l);
			OnChanged();
		}

		/// <summary>
		/// Null out both lists of undo/redo items.
		/// </summary>
		public void Clear()
		{
			undo = null;
			redo = null;
			OnChanged();
			if (Reset != null)
				Reset(this, EventArgs.Empty);
		}

		internal void BeginComposite(string Description)
		{
			CompositeUndoUnit item=new CompositeUndoUnit();
			item.Manager=this;
			item.name=Description;
			compositeStack.Add(item);
		}

		internal void EndComposite()
		{
			
			if(compositeStack.Count>0)
			{
				CompositeUndoUnit block=(CompositeUndoUnit)compositeStack[compositeStack.Count-1];
				compositeStack.RemoveAt(compositeStack.Count-1);
				// An empty composite is dropped. A nested one is added to its parent rather than
				// to a list.
				if(block.Count!=0)
				{
					if(compositeStack.Count==0)
					{
						AddUndoItem(block);
					}
					else
					{
						CompositeUndoUnit parent=(CompositeUndoUnit)compositeStack[compositeStack.Count-1];
						parent.Add(block);
					}
				}
			}
		}
		internal void AddUndoItem(UndoCommand unit)
		{
			CompositeUndoUnit cg=null;
			if( compositeStack.Count>0 )
				cg=(CompositeUndoUnit)compositeStack[compositeStack.Count-1];
			
			unit.Manager =this;
			
			if(undoOrRedo==true)
			{
				// Units added inside an open composite raise neither AddItem nor Changed. Only the
				// composite raises them when it is closed.
				if(cg!=null)
				{
					cg.Add(unit);
					return;
				}
				else
				{
					if(redo==null)
						redo=new ArrayList();
					redo.Add(unit);

					// Add it to the list
					OnAddItem(unit.name, unit.Id);
				}
			}
			else
			{
				if(cg!=null)
				{
					cg.Add(unit);
					return;
				}
				else
				{
					if(undo==null)
						undo=new ArrayList();
					undo.Add(unit);

					// Add it to the list
					OnAddItem(unit.name, unit.Id);
				}
			}
			OnChanged();
		}

		

		void OnAddItem(string description, int proxyid)
		{
			if (AddItem != null)
			{
				AddItem(description,proxyid);
			}
		}
		
		/// <summary>
		/// Returns the description of the undo operation at the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string UndoDescription(int index)
		{
			if (undo==null || index < 0 || index >= undo.Count)
				throw new ArgumentOutOfRangeException(global::Resources.Localizer.LookupString("IndexOutOfRange","Index"));
			// Index 0 is the oldest entry, and Count-1 is the one Undo runs next.
			return ((UndoCommand)undo[index]).name;
		}
		/// <summary>
		/// Returns the description of the redo operation at the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string RedoDescription(int index)
		{
			if (redo==null || index < 0 || index >= redo.Count)
				throw new ArgumentOutOfRangeException(global::Resources.Localizer.LookupString("IndexOutOfRange","Index"));
			return ((UndoCommand)redo[index]).name;
		}
	}
}
