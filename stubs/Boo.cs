// Stand-in for the UnityScript/Boo runtime (UnityScript.Lang.Array, Boo.Lang.Hash, Boo.Lang.Runtime.RuntimeServices): members src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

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

		// Numeric values convert to the target numeric type; assignable values pass through.
		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			MethodInfo op = FindConversion(value.GetType(), toType);
			if (op != null) return op.Invoke(null, new object[] { value });
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		static MethodInfo FindConversion(Type from, Type to) {
			foreach (Type t in new[] { from, to })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to) {
						ParameterInfo[] p = m.GetParameters();
						if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(from)) return m;
					}
			return null;
		}

		public static int UnboxInt32(object value) {
			if (value is int) return (int)value;
			if (value == null) throw new InvalidCastException("Cannot unbox null to int.");
			return ((IConvertible)value).ToInt32(null);
		}

		// Uses a user-defined == when either operand's type has one (so a destroyed
		// UnityEngine.Object equals null), otherwise Equals.
		public static bool EqualityOperator(object lhs, object rhs) {
			if (ReferenceEquals(lhs, rhs)) return true;
			MethodInfo op = FindEquality(lhs, rhs);
			if (op != null) return (bool)op.Invoke(null, new object[] { lhs, rhs });
			if (lhs == null || rhs == null) return false;
			return lhs.Equals(rhs);
		}

		static MethodInfo FindEquality(object lhs, object rhs) {
			foreach (object o in new[] { lhs, rhs }) {
				if (o == null) continue;
				for (Type t = o.GetType(); t != null; t = t.BaseType) {
					MethodInfo m = t.GetMethod("op_Equality", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
					if (m == null) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 2 && Accepts(p[0].ParameterType, lhs) && Accepts(p[1].ParameterType, rhs)) return m;
				}
			}
			return null;
		}

		static bool Accepts(Type t, object v) { return v == null ? !t.IsValueType : t.IsInstanceOfType(v); }

		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
	}
}
