using System;
using System.Collections;
namespace Rallador.SourceCode
{
/// <summary>
/// Helper class meant to be used as a collection of Marker objects.
/// Represents a sequential collection.  
/// </summary>
internal sealed class MarkerCollection : IList, ICollection, IEnumerable, ICloneable
{   private const int DefaultCapacity = 16;

    /// <summary>
    /// Only the first count slots are live. The Capacity setter keeps the length at DefaultCapacity
    /// or more.
    /// </summary>
    private Marker[] items = new Marker[DefaultCapacity];

    private int count = 0;

    /// <summary>
    /// Every change, capacity changes included, increments this and invalidates any open
    /// MarkerEnumerator.
    /// </summary>
    private int version = 0;

   /// <summary>
    /// Creates a new MarkerCollection instance with a default capacity.
    /// </summary>
    public MarkerCollection()
    { 
    }

    /// <summary>
    /// Adds a range of objects of an existing MarkerCollection collection to the end of this collecton
    /// </summary>
    public MarkerCollection(MarkerCollection collection)
    {
        AddRange(collection);
    }


    /// <summary>
    /// Adds element of an existing Marker array to the end of this collecton
    /// </summary>
    public MarkerCollection(Marker[] array)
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
    /// Copies the elements of this MarkerCollection into a Marker array.
    /// </summary>
    /// <param name="array">Array to copy elements into</param>
    public void CopyTo(Marker[] array)
    {   CopyTo(array, 0);
    }

    /// <summary>
    /// Copies the elements of this MarkerCollection into a Marker array.
    /// </summary>
    /// <param name="array">Array to copy elements into</param>
    public void CopyTo(Marker[] array, int start)
    {   if (count > array.GetUpperBound(0) + 1 - start)
        {   throw new System.ArgumentException("Destination array was not long enough.");
        }
        // The check above requires count slots from start to the end of the destination.
        Array.Copy(items, 0, array, start, count);
    }

    /// <summary>
    /// Gets or sets an individual member of this colleciton.
    /// </summary>
    /// <param name="index">Index value of item to get or set.</param>
    public Marker this[int index]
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
    /// Adds an instance of type Marker to the end of this MarkerCollection.
    /// </summary>
    /// <param name="item">The Marker to be added to the end of this MarkerCollection.</param>
    public int Add(Marker item)
    {   if (NeedsGrowth())
        {   Grow();
        }
        version++;
        // NeedsGrowth leaves a free slot at count. The returned value is the new marker's index.
        items[count] = item;
        return count++;
    }

    /// <summary>
    /// Removes all elements from this MarkerCollection.
    /// </summary>
    public void Clear()
    {   version++;
        // A fresh array also resets capacity to 16.
        items = new Marker[DefaultCapacity];
        count = 0;
    }

    /// <summary>
    /// Determines if a value is in this collection.
    /// </summary>
    /// <param name="item">The Marker to check for.</param>
    /// <returns>true if the value is in the collection; otherwise, false.</returns>
    public bool Contains(Marker item)
    {   if (IndexOf(item) != -1)
        {   return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the index of a Marker in this MarkerCollection.
    /// </summary>
    /// <param name="item">The Marker to locate in this MarkerCollection.</param>
    /// <returns>The index of the Marker if found in the list; otherwise, -1.</returns>
    public int IndexOf(Marker item)
    {   for (int i = 0; i < count; ++i)
        {   if (items[i] == item)
            {   return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Inserts a Marker into this collection at the specified index.
    /// </summary>
    /// <param name="item">The object to insert.</param>
    /// <param name="position">The index at which value should be inserted.</param>
    public void Insert(int position, Marker item)
    {   ValidateIndex(position, true);
        // Position may equal count, which appends.
        if (NeedsGrowth())
        {   Grow();
        }
        version++;
        // Overlapping copy that moves the tail up one slot to open position.
        Array.Copy(items, position, items, position+1, count-position);
        items[position] = item;
        count++;
    }

    /// <summary>
    /// Removes the first occurrence of a specific Marker from this MarkerCollection.
    /// </summary>
    /// <param name="item">The Marker to remove from this MarkerCollection.</param>
    public void Remove(Marker item)
    {   int i = IndexOf(item);
        // A missing marker throws ArgumentException.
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
        // Decremented before the copy so count - index counts only the elements after index.
        count--;
        Array.Copy(items, index + 1, items, index, count-index);
        // Capacity drops to count but never below 16. With 20 markers in 64 slots, one removal
        // gives 19 slots.
        if (NeedsShrink())
        {   Shrink();
        }
    }

    /// <summary>
    /// Returns an IEnumerator for this MarkerCollection.
    /// </summary>
    /// <returns>An IEnumerator for this MarkerCollection.</returns>
    public MarkerCollection.MarkerEnumerator GetItemEnumerator()
    {   return new MarkerCollection.MarkerEnumerator(this);
    }

    /// <summary>
    /// Creates a shallow copy of the MarkerCollection.
    /// </summary>
    public MarkerCollection Duplicate()
    {  
        // Shares the Marker instances and keeps the same capacity and version.
        MarkerCollection clone = new MarkerCollection();
        clone.AddRange(this);
        clone.Capacity = items.Length;
        clone.version = version;
        return clone;
    }
    /// <summary>
    /// Gets or sets the capacity of this MarkerCollection.
    /// </summary>
    public int Capacity
    {   get
        {   return items.Length;
        }
        // Clamped up to count and to DefaultCapacity. An unchanged length returns early without
        // bumping version.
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
            Marker[] newItems = new Marker[value];
            Array.Copy(items, 0, newItems, 0, count);
            items = newItems;
        }
    }

    /// <summary>
    /// Adds the elements of a MarkerCollection to the end of this MarkerCollection.
    /// </summary>
    /// <param name="collection">The MarkerCollection whose elements should be added to the end of this MarkerCollection.</param>
    public void AddRange(MarkerCollection collection)
    {   version++;
        // Capacity grows by the incoming count before the copy so the tail fits.
        Capacity += collection.Count;
        Array.Copy(collection.items, 0, items, count, collection.count);
        count += collection.Count;
    }

    /// <summary>
    /// Adds the elements of a Marker array to the end of this MarkerCollection.
    /// </summary>
    /// <param name="array">The Marker array whose elements should be added to the end of this collection.</param>
    public void AddRange(Marker[] array)
    {   version++;
        Capacity += array.Length;
        Array.Copy(array, 0, items, count, array.Length);
        count += array.Length;
    }

    private void ValidateIndex(int index)
    {   ValidateIndex(index, false);
    }

    /// <summary>
    /// allowEqualEnd lets Insert use index == count.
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
    /// Doubles capacity, for example 16 to 32. count is never below 16 here.
    /// </summary>
    private void Grow()
    {   if (NeedsGrowth())
        {   Capacity = count * 2;
        }
    }

    /// <summary>
    /// True when at most half the slots are used.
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
    /// Clear and capacity changes replace this array.
    /// </summary>
    object ICollection.SyncRoot
    {   get { return items.SyncRoot; }
    }

    /// <summary>
    /// Throws InvalidCastException unless array is a Marker[].
    /// </summary>
    void ICollection.CopyTo(Array array, int start)
    {   CopyTo((Marker[])array, start);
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
        {   this[index] = (Marker)value;
        }
    }

    /// <summary>
    /// A non-Marker argument throws InvalidCastException, as in the other IList members.
    /// </summary>
    int IList.Add(object item)
    {   return Add((Marker)item);
    }

    bool IList.Contains(object item)
    {   return Contains((Marker)item);
    }

    int IList.IndexOf(object item)
    {   return IndexOf((Marker)item);
    }

    void IList.Insert(int position, object item)
    {   Insert(position, (Marker)item);
    }

    void IList.Remove(object item)
    {   Remove((Marker)item);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {   return GetItemEnumerator();
    }

    object ICloneable.Clone()
    {   return Duplicate();
    }

/// <summary>
/// Fails on MoveNext or Reset once the collection's version differs from the one captured here.
/// </summary>
internal class MarkerEnumerator : IEnumerator
{   private MarkerCollection collection;
    private int index;
    private int version;

    internal MarkerEnumerator(MarkerCollection tc)
    {   collection = tc;
        // Before the first element. CurrentItem throws until MoveNext returns true.
        index=-1;
        version = tc.version;
    }

    /// <summary>
	/// Gets the element in the collection at the current position of the enumerator.
	/// </summary>
		public Marker CurrentItem
		{   get { return collection[index]; }
		}
               

    /// <summary>
    /// Advances the enumerator to the next element of the Marker array.
    /// </summary>
    /// <returns>true if the enumerator was sucessfully advanced to the next element; false if the enumerator has passed the end of the Marker array.</returns>
    public bool MoveNext()
    {   if (version != collection.version)
        {   throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
        }
        ++index;
        // Once past the end, every further call returns false.
        return (index < collection.Count); 
    }

    /// <summary>
    /// Sets the enumerator to its initial position, which is before the first element in the Marker array.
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
