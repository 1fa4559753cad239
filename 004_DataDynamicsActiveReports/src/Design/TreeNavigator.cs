/*
 * Walks a tree of design objects in post-order: each node's children are visited before the node,
 * either first to last or last to first. The constructor and MoveNext descend to the first leaf,
 * and two parallel stacks record the path of ancestor lists and positions.
 */
using System;
using System.Collections;

namespace DataDynamics.ActiveReports.Design
{
	internal class TreeNavigator
	{
		private ArrayList rootList;
		private ArrayList currentList;
		private int currentIndex;
		private bool backwards = false;
		/// <summary>
		/// listStack and indexStack grow and shrink together; their top entries locate the current
		/// node's parent.
		/// </summary>
		private Stack listStack = new Stack();
		private Stack indexStack = new Stack();

		public TreeNavigator(ArrayList objList, bool bBackwards)
		{
			backwards = bBackwards;
			currentList = objList;
			rootList = objList;
			if (!backwards)
				currentIndex = 0;
			else
				currentIndex = currentList.Count - 1;
			// Descends to the first leaf in walk order; a node whose children are null or empty
			// stops the descent and becomes Current.
			for (ArrayList children; currentList != null && currentList.Count != 0;)
			{
				IDesignObject childObject = (IDesignObject)currentList[currentIndex];
				children = childObject.GetChildren();
				if (children == null)
					break;
				if (children.Count == 0)
					return;
				listStack.Push(currentList);
				indexStack.Push(currentIndex);
				currentList = children;
				if (!backwards)
					currentIndex = 0;
				else
					currentIndex = currentList.Count - 1;
			}
		}

		public IDesignObject Current
		{
			get
			{
				// An index one past either end of the list means the walk is finished.
				if (currentIndex == currentList.Count || currentIndex == -1)
					return null;
				return (IDesignObject)currentList[currentIndex];
			}
		}

		/// <summary>
		/// Generation 0 is the parent and 1 is the grandparent; a generation at or beyond the stack
		/// depth returns null.
		/// </summary>
		public IDesignObject GetAncestor(int generation)
		{
			if (generation >= listStack.Count)
				return null;
			if (generation == 0)
				return (IDesignObject)(((ArrayList)listStack.Peek())[(int)indexStack.Peek()]);
			Stack poppedLists = new Stack();
			Stack poppedIndexes = new Stack();
			ArrayList list = null;
			int index = 0;
			// Pops generation+1 levels, so the last entry popped locates the requested ancestor.
			for (int level = 0; level <= generation; level++)
			{
				list = (ArrayList)listStack.Pop();
				index = (int)indexStack.Pop();
				poppedLists.Push(list);
				poppedIndexes.Push(index);
			}
			IDesignObject result = (IDesignObject)(list[index]);
			// Pushes the entries back in reverse so both stacks end as they began.
			for (int level = 0; level <= generation; level++)
			{
				list = (ArrayList)poppedLists.Pop();
				index = (int)poppedIndexes.Pop();
				listStack.Push(list);
				indexStack.Push(index);
			}
			return result;
		}

		public void MoveNext()
		{
			if (currentIndex == currentList.Count || currentIndex == -1)
				return;
			if (backwards)
				currentIndex--;
			else
				currentIndex++;
			if (currentIndex != currentList.Count && currentIndex != -1)
			{
				ArrayList arrayList;
				for (; currentList != null && currentList.Count != 0;)
				{
					IDesignObject childObject = (IDesignObject)currentList[currentIndex];
					arrayList = childObject.GetChildren();
					if (arrayList == null)
						break;
					if (arrayList.Count == 0)
						return;
					listStack.Push(currentList);
					indexStack.Push(currentIndex);
					currentList = arrayList;
					if (!backwards)
						currentIndex = 0;
					else
						currentIndex = currentList.Count - 1;
				}
			}
			else
			{
				// At the root, the out-of-range index stays, so Current returns null.
				if (currentList == rootList)
					return;
				// Returning to the parent makes it Current, since its children have all been
				// visited.
				currentList = (ArrayList)listStack.Pop();
				currentIndex = (int)indexStack.Pop();
			}
		}
	}
}
