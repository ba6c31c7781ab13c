// Stand-in for NGUI: BetterList<T>, the growable list NGUI passes its geometry and symbols in.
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

	void Grow(int min)
	{
		int capacity = (buffer == null) ? 32 : buffer.Length;
		while (capacity < min) capacity <<= 1;
		if (buffer != null && buffer.Length >= capacity) return;
		T[] next = new T[capacity];
		if (buffer != null && size > 0) System.Array.Copy(buffer, next, size);
		buffer = next;
	}

	/// <summary>Makes room for at least the given count of items without changing size.</summary>
	public void Prepare(int count)
	{
		Grow(count);
	}

	public void Add(T item)
	{
		Grow(size + 1);
		buffer[size++] = item;
	}

	public void AddRange(BetterList<T> items)
	{
		if (items == null || items.size == 0) return;
		Grow(size + items.size);
		System.Array.Copy(items.buffer, 0, buffer, size, items.size);
		size += items.size;
	}

	public void Insert(int index, T item)
	{
		Grow(size + 1);
		if (index < size) System.Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}

	public bool Contains(T item)
	{
		return IndexOf(item) >= 0;
	}

	public int IndexOf(T item)
	{
		for (int i = 0; i < size; ++i)
			if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		int index = IndexOf(item);
		if (index < 0) return false;
		RemoveAt(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		// There is no range check here; NGUI's RemoveAt ignores an index outside the list.
		--size;
		if (index < size) System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	/// <summary>Removes and returns the last item.</summary>
	public T Pop()
	{
		// An empty list throws here and leaves size at -1; NGUI's Pop returns default instead.
		T item = buffer[--size];
		buffer[size] = default(T);
		return item;
	}

	public void Clear()
	{
		if (buffer != null) System.Array.Clear(buffer, 0, size);
		size = 0;
	}

	public T[] ToArray()
	{
		T[] items = new T[size];
		if (size > 0) System.Array.Copy(buffer, items, size);
		return items;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
