// Stand-in for the UI toolkit: a growable list that hands out its buffer and keeps it when cleared.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    void AllocateMore()
    {
        T[] newList = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
        if (buffer != null && size > 0)
        {
            Array.Copy(buffer, newList, size);
        }
        buffer = newList;
    }

    /// <summary>Forgets the items but keeps the buffer.</summary>
    public void Clear()
    {
        size = 0;
    }

    /// <summary>Forgets the items and the buffer.</summary>
    public void Release()
    {
        size = 0;
        buffer = null;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            AllocateMore();
        }
        buffer[size++] = item;
    }
}
