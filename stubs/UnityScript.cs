// Stand-in for the UnityScript runtime, written for this project: the dynamic Array and the
// reflection helpers that code compiled from UnityScript calls by member name.
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang {

	public class Array {
		readonly List<object> items;

		public Array(params object[] items) { this.items = new List<object>(items); }

		public static implicit operator Array(System.Array values) {
			Array array = new Array();
			foreach (object value in values) array.items.Add(value);
			return array;
		}

		public int length { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public void Push(object value) { items.Add(value); }

		public void Clear() { items.Clear(); }

		public object Pop() {
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
	}

	public static class UnityRuntimeServices {
		public abstract class ValueTypeChange { }

		public class MemberValueTypeChange : ValueTypeChange {
			internal readonly object target, value;
			internal readonly string member;

			public MemberValueTypeChange(object target, string member, object value) {
				this.target = target;
				this.member = member;
				this.value = value;
			}
		}

		public static object GetProperty(object target, string name) {
			return RuntimeServices.Member(target, name, (p, t) => p.GetValue(t), (f, t) => f.GetValue(t));
		}

		// Calls the public method of that name whose parameters take the arguments.
		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType) {
			foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				if (method.Name == name && !method.IsGenericMethod && RuntimeServices.Fits(method.GetParameters(), args))
					return RuntimeServices.Call(method, target, args);
			throw new System.MissingMethodException(target.GetType().Name, name);
		}

		// A value-type copy that was changed is written back to the member it was read from.
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes) {
			foreach (MemberValueTypeChange change in changes)
				if (change.value != null && change.value.GetType().IsValueType)
					RuntimeServices.SetProperty(change.target, change.member, change.value);
		}
	}
}
