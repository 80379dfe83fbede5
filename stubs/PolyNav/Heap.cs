// Small working replacement for PolyNav's heap: a binary heap whose first item is the one that compares highest.
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int heapIndex { get; set; }
}

public class Heap<T> where T : IHeapItem<T>
{
    private readonly T[] items;
    private int count;

    public Heap(int maxHeapSize)
    {
        items = new T[maxHeapSize];
    }

    public int Count
    {
        get { return count; }
    }

    public void Add(T item)
    {
        item.heapIndex = count;
        items[count] = item;
        count++;
        SortUp(item);
    }

    public T RemoveFirst()
    {
        T first = items[0];
        count--;
        items[0] = items[count];
        items[0].heapIndex = 0;
        items[count] = default(T);
        if (count > 0)
        {
            SortDown(items[0]);
        }
        return first;
    }

    public bool Contains(T item)
    {
        int index = item.heapIndex;
        return index >= 0 && index < count && Equals(items[index], item);
    }

    public void UpdateItem(T item)
    {
        SortUp(item);
    }

    private void SortUp(T item)
    {
        while (item.heapIndex > 0)
        {
            T parent = items[(item.heapIndex - 1) / 2];
            if (item.CompareTo(parent) <= 0)
            {
                return;
            }
            Swap(item, parent);
        }
    }

    private void SortDown(T item)
    {
        while (true)
        {
            int left = item.heapIndex * 2 + 1;
            if (left >= count)
            {
                return;
            }
            int best = left;
            if (left + 1 < count && items[left + 1].CompareTo(items[left]) > 0)
            {
                best = left + 1;
            }
            if (item.CompareTo(items[best]) >= 0)
            {
                return;
            }
            Swap(item, items[best]);
        }
    }

    private void Swap(T a, T b)
    {
        int indexA = a.heapIndex;
        items[indexA] = b;
        items[b.heapIndex] = a;
        a.heapIndex = b.heapIndex;
        b.heapIndex = indexA;
    }
}
