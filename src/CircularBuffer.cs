using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the newest items up to a capacity; adding past it drops the oldest. Index 0 is the oldest item.
/// </summary>
public class CircularBuffer<T> : IEnumerable<T>
{
	readonly int m_capacity;
	readonly List<T> m_items = new List<T>();

	public CircularBuffer(int capacity) : this(capacity, null)
	{
	}

	/// <summary> Starts with the given items, oldest first; past the capacity only the newest stay. </summary>
	public CircularBuffer(int capacity, IEnumerable<T> items)
	{
		m_capacity = capacity;
		if (items != null)
		{
			foreach (T item in items)
			{
				Add(item);
			}
		}
	}

	public int Count
	{
		get { return m_items.Count; }
	}

	public T this[int index]
	{
		get { return m_items[index]; }
	}

	public void Add(T item)
	{
		m_items.Add(item);
		if (m_items.Count > m_capacity)
		{
			m_items.RemoveAt(0);
		}
	}

	public T[] ToArray()
	{
		return m_items.ToArray();
	}

	public IEnumerator<T> GetEnumerator()
	{
		return m_items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
