/*
 * A doubly linked list of PointerItem nodes holding Unity objects, with Start and End as its ends
 * and Last as each node's previous link. Adding relinks the node it is given, so a node must not
 * sit in another list. Removal patches the neighbours and the ends, and foreach walks from Start
 * through Next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointerArray<T> : IEnumerable where T : Object
{
    public PointerItem<T> Start;
    public PointerItem<T> End;

    public void AddToEnd(PointerItem<T> item)
    {
        if (End != null)
            End.Next = item;

        item.Last = End;
        item.Next = null;

        End = item;

        if (Start == null)
            Start = End;
    }

    public void AddToStart(PointerItem<T> item)
    {
        if (Start != null)
            Start.Last = item;

        item.Next = Start;
        item.Last = null;

        Start = item;


        if (End == null)
            End = Start;
    }

    public void AddToEnd(T obj)
    {
        AddToEnd(new PointerItem<T>() { Object = obj });
    }

    public void AddToStart(T obj)
    {
        AddToStart(new PointerItem<T>() { Object = obj });
    }

    /// <summary>
    /// Null is ignored, which also makes Remove(obj) do nothing when FindItem finds no match.
    /// Removing the only node leaves both Start and End null.
    /// </summary>
    public void Remove(PointerItem<T> item)
    {
        if (item == null)
            return;

        if (item == Start)
            Start = item.Next;

        if (item == End)
            End = item.Last;

        if (item.Last != null)
            item.Last.Next = item.Next;

        if (item.Next != null)
            item.Next.Last = item.Last;

        item.Last = null;
        item.Next = null;
    }

    public void Remove(T obj)
    {
        Remove(FindItem(obj));
    }

    public PointerItem<T> FindItem(T obj)
    {
        foreach (PointerItem<T> item in this)
        {
            if (item.Object == obj)
                return item;
        }

        return null;
    }

    /// <summary>
    /// Only the ends are dropped; the nodes keep their links to each other.
    /// </summary>
    public void Clear()
    {
        End = null;
        Start = null;
    }


    public IEnumerator GetEnumerator()
    {
        return new PointerArrayEnumerator<T>(Start);
    }
}

public class PointerItem<T>
{
    public T Object;

    public PointerItem<T> Last;
    public PointerItem<T> Next;
}

public class PointerArrayEnumerator<T> : IEnumerator
{
    private readonly PointerItem<T> _startItem;

    public PointerArrayEnumerator(PointerItem<T> item)
    {
        _startItem = item;
        Current = null;
    }

    object IEnumerator.Current
    {
        get { return Current; }
    }

    /// <summary>
    /// A null Current marks the position before the first node, so the first call loads the start
    /// item; the walk ends when Next is null.
    /// </summary>
    public bool MoveNext()
    {
        if (Current == null)
        {
            Current = _startItem;
            return Current != null;
        }
        Current = Current.Next;
        return Current != null;
    }

    public void Reset()
    {
        Current = null;
    }

    public PointerItem<T> Current { get; private set; }
}
