/*
 * Array-backed list that exposes its buffer and count directly, so callers can index without
 * bounds or version checks. Add and Insert grow the buffer by doubling, starting at 32 slots.
 * Removals shift later items down and clear the freed slot. Clear keeps the memory, while Release
 * drops it. Only indexes below size hold live items.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Better List alternative -- has fast Add, Remove and Insert operations, not to mention ability to safely remove items while traversing the list.
/// </summary>

public class BetterList<T>
{
	/// <summary>
	/// Direct access to the buffer. Note that you should not use its 'Length' parameter, but instead use BetterList.size.
	/// </summary>

	public T[] buffer;

	/// <summary>
	/// Direct access to the buffer's size. Note that it's only public for performance reasons. It's not meant to be used directly.
	/// </summary>

	public int size = 0;

	/// <summary>
	/// For 'for' loops, use <example>for (int i = 0, imax = list.size; i < imax; ++i)</example>
	/// This way the size() function doesn't get called every iteration and performance is improved.
	/// </summary>

	[DebuggerHidden]
	public T this[int i]
	{
		// No check against size: indexes from size up to the buffer length return old or default
		// values, and the buffer may be null.
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	/// <summary>
	/// Support for 'foreach' operations.
	/// </summary>

	[DebuggerStepThrough]
	public IEnumerator<T> GetEnumerator ()
	{
		if (buffer != null)
		{
			// size is read on each step, so items appended during foreach are visited too.
			for (int i = 0; i < size; ++i)
			{
				yield return buffer[i];
			}
		}
	}

	/// <summary>
	/// Convenience function. I recommend using .buffer instead.
	/// </summary>

	public T[] ToArray () { Trim(); return buffer; }

	/// <summary>
	/// Helper function that expands the size of the array, maintaining the content.
	/// </summary>

	void AllocateMore ()
	{
		// Capacity example: null gives 32, 32 gives 64 and 64 gives 128; a capacity below 16 still
		// jumps to 32.
		T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
		if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
		buffer = newList;
	}

	/// <summary>
	/// Trim the unnecessary memory, resizing the buffer to be of 'Length' size.
	/// Call this function only if you are sure that the buffer won't need to resize anytime soon.
	/// </summary>

	void Trim ()
	{
		// Afterwards buffer.Length equals size, or buffer is null when the list is empty, so
		// ToArray returns null for an empty list.
		if (size > 0)
		{
			if (size < buffer.Length)
			{
				T[] newList = new T[size];
				for (int i = 0; i < size; ++i) newList[i] = buffer[i];
				buffer = newList;
			}
		}
		else buffer = null;
	}

	/// <summary>
	/// Clear the array by resetting its size to zero. Note that the memory is not actually released.
	/// </summary>

	public void Clear () { size = 0; }

	/// <summary>
	/// Clear the array and release the used memory.
	/// </summary>

	public void Release () { size = 0; buffer = null; }

	/// <summary>
	/// Add the specified item to the end of the list.
	/// </summary>

	public void Add (T item)
	{
		// Grows only when full; size is incremented after the write.
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	/// <summary>
	/// Insert an item at the specified index, pushing the entries back.
	/// </summary>

	public void Insert (int index, T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();

		// An index outside 0..size-1, including size itself, appends at the end instead of
		// failing.
		if (index > -1 && index < size)
		{
			// Shifts from the end toward index so nothing is overwritten; the slot at size exists
			// because of the growth check above.
			for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
			buffer[index] = item;
			++size;
		}
		else Add(item);
	}

	/// <summary>
	/// Returns 'true' if the specified item is within the list.
	/// </summary>

	public bool Contains (T item)
	{
		if (buffer == null) return false;
		// Equals is called on each stored element.
		for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return true;
		return false;
	}

	/// <summary>
	/// Return the index of the specified item.
	/// </summary>

	public int IndexOf (T item)
	{
		if (buffer == null) return -1;
		for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return i;
		return -1;
	}

	/// <summary>
	/// Remove the specified item from the list. Note that RemoveAt() is faster and is advisable if you already know the index.
	/// </summary>

	public bool Remove (T item)
	{
		if (buffer != null)
		{
			// Removes only the first match.
			EqualityComparer<T> comp = EqualityComparer<T>.Default;

			for (int i = 0; i < size; ++i)
			{
				if (comp.Equals(buffer[i], item))
				{
					--size;
					buffer[i] = default(T);
					// Shifts later items down, then clears the old last slot so the buffer keeps
					// no extra reference.
					for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
					buffer[size] = default(T);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Remove an item at the specified index.
	/// </summary>

	public void RemoveAt (int index)
	{
		// Out-of-range indexes are ignored without error.
		if (buffer != null && index > -1 && index < size)
		{
			--size;
			buffer[index] = default(T);
			for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
			buffer[size] = default(T);
		}
	}

	/// <summary>
	/// Remove an item from the end.
	/// </summary>

	public T Pop ()
	{
		if (buffer != null && size != 0)
		{
			// An empty list returns default(T) instead of throwing.
			T val = buffer[--size];
			buffer[size] = default(T);
			return val;
		}
		return default(T);
	}

	/// <summary>
	/// Mimic List's sort function.
	/// </summary>

	[DebuggerHidden, DebuggerStepThrough]
	public void Sort (CompareFunc comparer)
	{
		// Bubble sort whose passes restart near the first swap position, which keeps equal items
		// in order. Example: [3,1,2] becomes [1,2,3] after two swaps in the first pass, and a
		// second pass with no swaps ends the loop.
		int start = 0;
		int max = size - 1;
		bool changed = true;

		while (changed)
		{
			changed = false;

			for (int i = start; i < max; ++i)
			{
				// Compare the two values
				if (comparer(buffer[i], buffer[i + 1]) > 0)
				{
					// Swap the values
					T temp = buffer[i];
					buffer[i] = buffer[i + 1];
					buffer[i + 1] = temp;
					changed = true;
				}
				else if (!changed)
				{
					// Until the first swap of a pass, start trails one step behind i, so the next
					// pass begins just before the point where this pass first swapped.
					start = (i != 0) ? i - 1 : 0;
				}
			}
		}
	}

	/// <summary>
	/// Comparison function should return -1 if left is less than right, 1 if left is greater than right, and 0 if they match.
	/// </summary>

	public delegate int CompareFunc (T left, T right);
}
