// Stand-in for the ZeroFormatter library: the list that a deserialized IList<T> member becomes, marking its owner dirty when changed.
using System;
using System.Collections;
using System.Collections.Generic;
using ZeroFormatter.Interfaces;

namespace ZeroFormatter.Interfaces
{
    /// <summary>A decoded collection that reports its own changes to the owner's DirtyTracker.</summary>
    internal interface ITrackedCollection
    {
    }
}

namespace ZeroFormatter.Formatters
{
    /// <summary>
    /// A list read from bytes. Every change marks the tracker of the record that owns it dirty, so
    /// that record is re-encoded instead of copied from its original bytes.
    /// </summary>
    internal sealed class TrackedList<T> : IList<T>, IReadOnlyList<T>, ITrackedCollection
    {
        readonly List<T> items;
        readonly DirtyTracker tracker;

        internal TrackedList(List<T> items, DirtyTracker tracker)
        {
            this.items = items;
            this.tracker = tracker;
        }

        void Changed()
        {
            if (tracker != null)
            {
                tracker.Dirty();
            }
        }

        public T this[int index]
        {
            get { return items[index]; }
            set
            {
                items[index] = value;
                Changed();
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            items.Add(item);
            Changed();
        }

        public void Clear()
        {
            items.Clear();
            Changed();
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            Changed();
        }

        public bool Remove(T item)
        {
            var removed = items.Remove(item);
            if (removed)
            {
                Changed();
            }
            return removed;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            Changed();
        }
    }
}
