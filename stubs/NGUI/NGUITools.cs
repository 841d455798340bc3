// Stand-in for NGUI's helpers: NGUITools and BetterList<T> (NGUI's list with a public size).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Widgets under the object look up their panel again, after the object was moved to another parent.</summary>
	public static void MarkParentAsChanged(GameObject go)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.ParentHasChanged();
	}
}

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(8, buffer.Length * 2));
		buffer[size++] = item;
	}

	public void Clear()
	{
		buffer = new T[0];
		size = 0;
	}

	public int IndexOf(T item)
	{
		for (int i = 0; i < size; i++)
			if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Contains(T item) { return IndexOf(item) >= 0; }

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		System.Array.Copy(buffer, i + 1, buffer, i, size - i - 1);
		buffer[--size] = default(T);
		return true;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
