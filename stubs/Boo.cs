// Stand-in for the UnityScript/Boo runtime (UnityScript.Lang.Array, Boo.Lang.Hash, Boo.Lang.Runtime.RuntimeServices): members src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {

	// UnityScript's dynamic array: an untyped, growable list.
	public class Array : IEnumerable {
		readonly List<object> items = new List<object>();

		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }

		public int length { get { return items.Count; } }
		public int Count { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int push(object value) { items.Add(value); return items.Count; }
		public int Push(object value) { return push(value); }
		public int Add(object value) { return push(value); }
		public object pop() {
			if (items.Count == 0) return null;
			object v = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return v;
		}
		public object Pop() { return pop(); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void clear() { items.Clear(); }
		public void Clear() { items.Clear(); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public override string ToString() { return string.Join(",", items); }
	}
}

namespace Boo.Lang {

	public class Hash : Hashtable {
		public Hash() { }
	}
}

namespace Boo.Lang.Runtime {

	public static class RuntimeServices {

		public static int UnboxInt32(object value) {
			if (value is int) return (int)value;
			if (value == null) throw new InvalidCastException("Cannot unbox null to int.");
			return ((IConvertible)value).ToInt32(null);
		}
	}
}
