global using SparseArray = System.Collections.SparseArray;

using System.Collections.Generic;

namespace System.Collections
{
	/// <summary>
	/// Objects stored by a long index. Reading an index that holds nothing gives null, storing null
	/// frees the index, and enumerating yields the stored objects in index order.
	/// </summary>
	public class SparseArray : IEnumerable
	{
		private SortedDictionary<long, object> items = new SortedDictionary<long, object>();

		public object this[long index]
		{
			get
			{
				object value;
				items.TryGetValue(index, out value);
				return value;
			}
			set
			{
				if (value == null)
				{
					items.Remove(index);
				}
				else
				{
					items[index] = value;
				}
			}
		}

		public int Count
		{
			get { return items.Count; }
		}

		public void addNotReplace(long index, object value)
		{
			if (!items.ContainsKey(index))
			{
				this[index] = value;
			}
		}

		public bool ContainsKey(long index)
		{
			return items.ContainsKey(index);
		}

		public bool Contains(long index)
		{
			return items.ContainsKey(index);
		}

		public void RemoveAt(long index)
		{
			items.Remove(index);
		}

		public void Clear()
		{
			items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return items.Values.GetEnumerator();
		}
	}
}
