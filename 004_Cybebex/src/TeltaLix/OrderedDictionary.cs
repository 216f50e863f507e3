using System;
using System.Collections;
using System.Collections.Generic;

namespace TeltaLix
{
	/// <summary>
	/// A dictionary that keeps its entries in insertion order, so they can also be reached by
	/// position (KeyAt, ValueAt). Add throws on a key that is already there, like Dictionary.
	/// </summary>
	public class OrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		readonly List<TKey> keys = new List<TKey> ();
		readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue> ();

		public int Count {
			get { return keys.Count; }
		}

		public List<TKey> Keys {
			get { return new List<TKey> (keys); }
		}

		public List<TValue> Values {
			get { return keys.ConvertAll (k => values [k]); }
		}

		/// <summary>
		/// Setting a key that is not there adds it at the end.
		/// </summary>
		public TValue this [TKey key] {
			get { return values [key]; }
			set {
				if (!values.ContainsKey (key))
					keys.Add (key);
				values [key] = value;
			}
		}

		/// <summary>
		/// The value at a position (the callers' citems[citems.Count - 1]); for an int key type
		/// this overload is the one chosen, so such dictionaries are read by key with ContainsKey/Remove only.
		/// </summary>
		public TValue this [int index] {
			get { return ValueAt (index); }
		}

		public void Add (TKey key, TValue value)
		{
			values.Add (key, value);
			keys.Add (key);
		}

		public bool ContainsKey (TKey key)
		{
			return values.ContainsKey (key);
		}

		public bool Remove (TKey key)
		{
			if (!values.Remove (key))
				return false;
			keys.Remove (key);
			return true;
		}

		public TKey KeyAt (int index)
		{
			return keys [index];
		}

		public TValue ValueAt (int index)
		{
			return values [keys [index]];
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator ()
		{
			foreach (TKey key in keys.ToArray ())
				yield return new KeyValuePair<TKey, TValue> (key, values [key]);
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
	}
}
