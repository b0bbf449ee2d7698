/*
 * Keeps items in a list laid out as a binary tree, where index i has children 2i+1 and 2i+2 and no
 * child compares before its parent, so index 0 holds the least item. Insert appends and sifts up;
 * PopRoot moves the last item to the root and sifts down, and needs a non-empty heap. Find and
 * ToList go in storage order, not sorted order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Binary min-heap ordered by the comparison given (negative = a before b).
/// </summary>
public class Heap<T>
{
	private List<T> _items = new List<T>();
	private Comparison<T> _compare;

	public Heap(Comparison<T> compare) {
		_compare = compare;
	}

	public int Count {
		get { return _items.Count; }
	}

	public void Insert(T item) {
		_items.Add(item);
		SiftUp(_items.Count - 1);
	}

	public T PopRoot() {
		T root = _items[0];
		int last = _items.Count - 1;
		_items[0] = _items[last];
		_items.RemoveAt(last);
		if(_items.Count > 0) {
			SiftDown(0);
		}
		return root;
	}

	public T Find(Predicate<T> match) {
		for(int i = 0; i < _items.Count; i++) {
			if(match(_items[i])) {
				return _items[i];
			}
		}
		return default(T);
	}

	// rebuild the order after an item's key was changed in place
	public void Heapify() {
		// Starts at Count/2-1, the last index with a child; with 7 items it sifts 2, 1, then 0.
		for(int i = _items.Count / 2 - 1; i >= 0; i--) {
			SiftDown(i);
		}
	}

	public void Clear() {
		_items.Clear();
	}

	public List<T> ToList() {
		return new List<T>(_items);
	}

	private void SiftUp(int index) {
		while(index > 0) {
			int parent = (index - 1) / 2;
			if(_compare(_items[index], _items[parent]) >= 0) {
				break;
			}
			Swap(index, parent);
			index = parent;
		}
	}

	private void SiftDown(int index) {
		int count = _items.Count;
		while(true) {
			int left = index * 2 + 1;
			int right = left + 1;
			int smallest = index;
			if(left < count && _compare(_items[left], _items[smallest]) < 0) {
				smallest = left;
			}
			if(right < count && _compare(_items[right], _items[smallest]) < 0) {
				smallest = right;
			}
			if(smallest == index) {
				break;
			}
			Swap(index, smallest);
			index = smallest;
		}
	}

	private void Swap(int a, int b) {
		T temp = _items[a];
		_items[a] = _items[b];
		_items[b] = temp;
	}
}
