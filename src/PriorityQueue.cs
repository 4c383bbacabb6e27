/*
 * A list kept sorted by ascending priority serves as the queue for the grid searches: Add scans
 * for the insertion point, and GetFirst removes the front element.
 */
using UnityEngine;
using System.Collections.Generic;

public class PriorityQueue<T> {
    private List<ValuePriority<T>> Datastorage = new List<ValuePriority<T>>();

    public PriorityQueue() {
    }

    /// <summary>
    /// Throws on an empty queue, so callers check Count first.
    /// </summary>
    public ValuePriority<T> GetFirst() {
        ValuePriority<T> valp = Datastorage[0];
        Datastorage.RemoveAt(0);
        return (valp);
    }

    public void Add(ValuePriority<T> valp) {
        // Inserts before the first strictly greater priority, so equal priorities leave in
        // insertion order.
        int index = Datastorage.FindIndex(0, v => v.Priority > valp.Priority);
        if(index == -1) {
            Datastorage.Add(valp);
        } else {
            Datastorage.Insert(index, valp);
        }
    }

    public int Count() {
        return Datastorage.Count;
    }
}

public class ValuePriority<T> {
    public T Value;
    public float Priority;
    public ValuePriority(T value, float priority) {
        this.Value = value;
        this.Priority = priority;
    }
}

public class Point {
    public int X;
    public int Y;
    public Point(int x, int y) {
        this.X = x;
        this.Y = y;
    }
}
