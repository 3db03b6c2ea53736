// Stand-in for UnityScript's runtime (Boo.Lang.Runtime and UnityScript.Lang), which the scripts,
// converted from UnityScript, still call: its growable Array and the runtime's comparison of values.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object> ();

		public Array (params object[] values)
		{
			items.AddRange (values);
		}

		public int length { get { return items.Count; } }

		// Setting an index past the end grows the array.
		public object this [int index] {
			get { return items [index]; }
			set {
				while (items.Count <= index)
					items.Add (null);
				items [index] = value;
			}
		}

		public void Add (object value, params object[] more)
		{
			items.Add (value);
			items.AddRange (more);
		}

		public Array Concat (Array other, params object[] more)
		{
			var result = new Array (items.ToArray ());
			result.items.AddRange (other.items);
			result.items.AddRange (more);
			return result;
		}

		public System.Array ToBuiltin (Type type)
		{
			System.Array result = System.Array.CreateInstance (type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue (items [i], i);
			return result;
		}

		public object Pop ()
		{
			object last = items [items.Count - 1];
			items.RemoveAt (items.Count - 1);
			return last;
		}

		public object Shift ()
		{
			object first = items [0];
			items.RemoveAt (0);
			return first;
		}

		public void RemoveAt (int index)
		{
			items.RemoveAt (index);
		}

		public void Clear ()
		{
			items.Clear ();
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Compares values: numbers by their value, whatever their type.
		public static bool EqualityOperator (object left, object right)
		{
			if (left is IConvertible && right is IConvertible && !(left is string) && !(right is string))
				return Convert.ToDouble (left) == Convert.ToDouble (right);
			return Equals (left, right);
		}
	}
}
