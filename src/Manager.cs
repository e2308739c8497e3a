using System.Collections.Generic;

/// <summary>
/// List without duplicates plus a count that Register and Unregister keep equal to its size.
/// </summary>
public class Manager<T> {
	public List<T> collection;
	public int numRegistrants;

	public Manager() {
		collection = new List<T>();
	}

	public void Destroy() {
		// Removes the first item until the count reaches zero, then drops the list so later calls
		// fail.
		while (numRegistrants > 0) {
			Unregister(collection[0]);
		}
		collection = null;
	}

	public bool Register(T item) {
		// Duplicates are refused and reported as false.
		if (!collection.Contains(item)) {
			collection.Add(item);
			numRegistrants++;
			return true;
		}
		return false;
	}

	public bool Unregister(T item) {
		int index = collection.IndexOf(item);
		if (index != -1) {
			collection.RemoveAt(index);
			numRegistrants--;
			return true;
		}
		return false;
	}

	public T GetObjectAtIndex(int idx) {
		return collection[idx];
	}

	public bool Contains(T item) {
		return collection.Contains(item);
	}
}
