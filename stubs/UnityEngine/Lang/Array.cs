// Stand-in for the engine's script runtime (not the real one): UnityScript's untyped Array and Boo's
// RuntimeServices.Coerce, as far as src/ uses them.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>A list of untyped values.</summary>
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		/// <summary>Removes and returns the first value.</summary>
		public object Shift()
		{
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return toType == typeof(string) ? value.ToString() : Convert.ChangeType(value, toType);
		}
	}
}
