using System;
using System.Collections;
namespace Rallador.SourceCode
{
/// <summary>
/// Helper class meant to be used as a collection of Item objects.  Represents a 
/// sequential collection.  
/// </summary>
internal class ItemCollection : IList, ICollection, IEnumerable, ICloneable
{   private const int DefaultCapacity = 16;

    /// <summary>
    /// Only the first count slots hold elements. The array length is the capacity, and the Capacity
    /// setter never lets it fall below DefaultCapacity.
    /// </summary>
    private Item[] items = new Item[DefaultCapacity];

    private int count = 0;

    /// <summary>
    /// Every mutation increments this, capacity changes included, so an open ItemEnumerator throws
    /// on its next MoveNext or Reset.
    /// </summary>
    private int version = 0;

   /// <summary>
    /// Creates a new ItemCollection instance with a default capacity.
    /// </summary>
    public ItemCollection()
    {
    }

    /// <summary>
    /// Adds a range of objects of an existing ItemCollection collection to the end of this collecton
    /// </summary>
    public ItemCollection(ItemCollection collection)
    {
        AddRange(collection);
    }


    /// <summary>
    /// Adds element of an existing Item array to the end of this collecton
    /// </summary>
    public ItemCollection(Item[] array)
    {
        AddRange(array);
    }

    /// <summary>
    /// Gets the number of elements contained in this collection.
    /// </summary>
    public int Count
    {   get { return count; }
    }
    /// <summary>
    /// Removes a number of elements starting at the specified index
    /// </summary>
    /// <param name="index">Index from which on the elements will be removed</param>
    /// <param name="count">Number of elements to remove</param>
    public void RemoveRange(int index, int count)
    {
        // Each removal shifts the later elements down one slot, so every pass removes at the same
        // index.
        for (int i= 0; i < count; ++i)
        {
            if (index >= Count)
                break;
            RemoveAt(index);
        }
    }
    /// <summary>
    /// Removes all elements from the specified index to the end of the collection
    /// </summary>
    /// <param name="index">Index from which on the elements will be removed</param>
    public void RemoveFrom(int index)
    {
        // Removes from index to the end. An index at or past Count leaves the collection
        // unchanged.
        while (index <= Count - 1)
            RemoveAt(index);
    }
    /// <summary>
    /// Copies the elements of this ItemCollection into an Item array.
    /// </summary>
    /// <param name="array">Array to copy elements into</param>
    public void CopyTo(Item[] array)
    {   CopyTo(array, 0);
    }

    
    /// <summary>
    /// Copies the elements of this ItemCollection into an Item array.
    /// </summary>
    /// <param name="array">Array to copy elements into</param>
    public void CopyTo(Item[] array, int start)
    {   if (count > array.GetUpperBound(0) + 1 - start)
        {   throw new System.ArgumentException("Destination array was not long enough.");
        }
        // GetUpperBound(0) + 1 is the length of a zero-based array, so the check above requires
        // count free slots from start onward.
        Array.Copy(items, 0, array, start, count);
    }

    /// <summary>
    /// Gets or sets an individual member of this colleciton.
    /// </summary>
    /// <param name="index">Index value of item to get or set.</param>
    public Item this[int index]
    {   get
        {   ValidateIndex(index);
            return items[index];
        }
        set
        {   ValidateIndex(index);
            version++;
            items[index] = value;
        }
    }

    /// <summary>
    /// Adds an instance of type Item to the end of this ItemCollection.
    /// </summary>
    /// <param name="item">The Item to be added to the end of this ItemCollection.</param>
    public int Add(Item item)
    {   if (NeedsGrowth())
        {   Grow();
        }
        version++;
        // NeedsGrowth guarantees a free slot at count. The returned value is the new element's
        // index.
        items[count] = item;
        return count++;
    }

    /// <summary>
    /// Removes all elements from this ItemCollection.
    /// </summary>
    public void Clear()
    {   version++;
        // The array is replaced rather than its slots nulled, which also resets capacity to 16.
        items = new Item[DefaultCapacity];
        count = 0;
    }

    /// <summary>
    /// Determines if a value is in this collection.
    /// </summary>
    /// <param name="item">The Item to check for.</param>
    /// <returns>true if the value is in the collection; otherwise, false.</returns>
    public bool Contains(Item item)
    {   if (IndexOf(item) != -1)
        {   return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the index of an Item in this ItemCollection.
    /// </summary>
    /// <param name="item">The Item to locate in this ItemCollection.</param>
    /// <returns>The index of the Item if found in the list; otherwise, -1.</returns>
    public int IndexOf(Item item)
    {   for (int i = 0; i < count; ++i)
        {   if (items[i] == item)
            {   return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Inserts an Item into this collection at the specified index.
    /// </summary>
    /// <param name="item">The object to insert.</param>
    /// <param name="position">The index at which value should be inserted.</param>
    public void Insert(int position, Item item)
    {   ValidateIndex(position, true);
        // Position may equal count, which appends.
        if (NeedsGrowth())
        {   Grow();
        }
        version++;
        // Array.Copy handles the overlapping ranges and shifts the tail up one slot. With count 3
        // and position 1, slots 1..2 move to 2..3.
        Array.Copy(items, position, items, position+1, count-position);
        items[position] = item;
        count++;
    }

    /// <summary>
    /// Removes the first occurrence of a specific Item from this ItemCollection.
    /// </summary>
    /// <param name="item">The Item to remove from this ItemCollection.</param>
    public void Remove(Item item)
    {   int i = IndexOf(item);
        // An item that is not found throws instead of being ignored.
        if (i < 0)
        {   throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
        }
        RemoveAt(i);
    }

    /// <summary>
    /// Removes the element at the specified index of this collection.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveAt(int index)
    {   ValidateIndex(index);
        version++;
        // count drops first, so count - index is the number of elements after the removed one.
        count--;
        Array.Copy(items, index + 1, items, index, count-index);
        // Shrinking sets capacity to count, floored at 16. With 17 elements in 32 slots, one
        // removal leaves 16 slots.
        if (NeedsShrink())
        {   Shrink();
        }
    }

    /// <summary>
    /// Returns an IEnumerator for this ItemCollection.
    /// </summary>
    /// <returns>An IEnumerator for this ItemCollection.</returns>
    public ItemCollection.ItemEnumerator GetItemEnumerator()
    {   return new ItemCollection.ItemEnumerator(this);
    }

    /// <summary>
    /// Creates a shallow copy of the ItemCollection.
    /// </summary>
    public ItemCollection Duplicate()
    {  
        // Shallow copy, so the elements are shared. The clone ends with this collection's capacity
        // and version number.
        ItemCollection clone = new ItemCollection();
        clone.AddRange(this);
        clone.Capacity = items.Length;
        clone.version = version;
        return clone;
    }
    /// <summary>
    /// Gets or sets the capacity of this ItemCollection.
    /// </summary>
    public int Capacity
    {   get
        {   return items.Length;
        }
        // Values below count or DefaultCapacity are raised to them: setting 5 with 10 elements
        // gives 16. An unchanged length returns early and does not bump version.
        set
        {   if (value < count)
            {   value = count;
            }
            if (value < DefaultCapacity)
            {   value = DefaultCapacity;
            }
            if (items.Length == value)
            {   return;
            }
            version++;
            Item[] newItems = new Item[value];
            Array.Copy(items, 0, newItems, 0, count);
            items = newItems;
        }
    }

    /// <summary>
    /// Adds the elements of an ItemCollection to the end of this ItemCollection.
    /// </summary>
    /// <param name="collection">The ItemCollection whose elements should be added to the end of this ItemCollection.</param>
    public void AddRange(ItemCollection collection)
    {   version++;
        // This grows before copying. Capacity += adds the incoming count to the current capacity,
        // which is never less than count, so the copy below has room.
        Capacity += collection.Count;
        Array.Copy(collection.items, 0, items, count, collection.count);
        count += collection.Count;
    }

    /// <summary>
    /// Adds the elements of an Item array to the end of this ItemCollection.
    /// </summary>
    /// <param name="array">The Item array whose elements should be added to the end of this collection.</param>
    public void AddRange(Item[] array)
    {   version++;
        // Same growth rule as the collection overload. Elements are copied as they are, nulls
        // included.
        Capacity += array.Length;
        Array.Copy(array, 0, items, count, array.Length);
        count += array.Length;
    }

    private void ValidateIndex(int index)
    {   ValidateIndex(index, false);
    }

    /// <summary>
    /// allowEqualEnd permits index == count, the append position Insert needs.
    /// </summary>
    private void ValidateIndex(int index, bool allowEqualEnd)
    {   int end = (allowEqualEnd) ? (count) : (count - 1);
        if (index < 0 || index > end)
        {   throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
        }
    }

    private bool NeedsGrowth()
    {   return count >= Capacity;
    }

    /// <summary>
    /// Doubles capacity. Since capacity is at least 16, count is too when this runs, so 16 grows to
    /// 32.
    /// </summary>
    private void Grow()
    {   if (NeedsGrowth())
        {   Capacity = count * 2;
        }
    }

    /// <summary>
    /// True once no more than half the slots are in use.
    /// </summary>
    private bool NeedsShrink()
    {   return count <= (items.Length / 2);
    }

    private void Shrink()
    {   if (NeedsShrink())
        {   Capacity = count;
        }
    }

    bool ICollection.IsSynchronized
    {   get { return items.IsSynchronized; }
    }

    /// <summary>
    /// Clear and capacity changes replace the backing array, so this object changes with them.
    /// </summary>
    object ICollection.SyncRoot
    {   get { return items.SyncRoot; }
    }

    /// <summary>
    /// Throws InvalidCastException unless array is an Item[].
    /// </summary>
    void ICollection.CopyTo(Array array, int start)
    {   CopyTo((Item[])array, start);
    }

    bool IList.IsFixedSize
    {   get { return false; }
    }

    bool IList.IsReadOnly
    {   get { return false; }
    }

    object IList.this[int index]
    {   get
        {   return this[index];
        }
        set
        {   this[index] = (Item)value;
        }
    }

    /// <summary>
    /// A non-Item argument throws InvalidCastException. The other IList members cast the same way.
    /// </summary>
    int IList.Add(object item)
    {   return Add((Item)item);
    }

    bool IList.Contains(object item)
    {   return Contains((Item)item);
    }

    int IList.IndexOf(object item)
    {   return IndexOf((Item)item);
    }

    void IList.Insert(int position, object item)
    {   Insert(position, (Item)item);
    }

    void IList.Remove(object item)
    {   Remove((Item)item);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {   return GetItemEnumerator();
    }

    object ICloneable.Clone()
    {   return Duplicate();
    }

/// <summary>
/// Captures the collection's version and stops with InvalidOperationException once they differ.
/// </summary>
internal class ItemEnumerator : IEnumerator
{   private ItemCollection collection;
    private int index;
    private int version;

    internal ItemEnumerator(ItemCollection tc)
    {   collection = tc;
        // Starts before the first element. CurrentItem throws ArgumentOutOfRangeException until
        // MoveNext returns true, and again past the end.
        index=-1;
        version = tc.version;
    }

    /// <summary>
	/// Gets the element in the collection at the current position of the enumerator.
	/// </summary>
		public Item CurrentItem
		{   get { return collection[index]; }
		}
               

    /// <summary>
    /// Advances the enumerator to the next element of the Item array.
    /// </summary>
    /// <returns>true if the enumerator was sucessfully advanced to the next element; false if the enumerator has passed the end of the Item array.</returns>
    public bool MoveNext()
    {   if (version != collection.version)
        {   throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
        }
        ++index;
        // Past the end, index keeps rising and each further call returns false.
        return (index < collection.Count); 
    }

    /// <summary>
    /// Sets the enumerator to its initial position, which is before the first element in the Item array.
    /// </summary>
    public void Reset()
    {   if (version != collection.version)
        {   throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
        }
        index = -1;
    }

    object IEnumerator.Current
    {   get { return CurrentItem; }
    }
}

}
}
