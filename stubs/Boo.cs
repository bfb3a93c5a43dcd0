// Stand-in for the Boo runtime, written for this project: late-bound member access, operators and
// conversions by reflection over public members, with numeric promotion and coercion.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		internal static object Member(object target, string name, Func<PropertyInfo, object, object> property, Func<FieldInfo, object, object> field) {
			Type type = target.GetType();
			PropertyInfo p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null) return property(p, target);
			FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (f != null) return field(f, target);
			throw new MissingMemberException(type.Name, name);
		}

		public static void SetProperty(object target, string name, object value) {
			Member(target, name, (p, t) => { p.SetValue(t, Coerce(value, p.PropertyType)); return null; }, (f, t) => { f.SetValue(t, Coerce(value, f.FieldType)); return null; });
		}

		static bool IsNumber(object value) { return value != null && value.GetType().IsPrimitive && !(value is bool) && !(value is char); }

		static bool IsNumberType(Type type) { return type.IsPrimitive && type != typeof(bool) && type != typeof(char); }

		// Numbers convert to any number type (to the nearest whole number for an integer type, as
		// Convert does); other values convert when they are of the type or through an implicit
		// operator.
		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && IsNumberType(toType)) return Convert.ChangeType(value, toType);
			foreach (Type owner in new[] { toType, value.GetType() })
				foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if (m.Name == "op_Implicit" && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						return m.Invoke(null, new[] { value });
			throw new InvalidCastException("Cannot convert " + value.GetType().Name + " to " + toType.Name);
		}

		internal static bool Fits(ParameterInfo[] parameters, object[] args) {
			if (parameters.Length != args.Length) return false;
			for (int i = 0; i < args.Length; i++) {
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !(type.IsInstanceOfType(args[i]) || (IsNumber(args[i]) && IsNumberType(type)))) return false;
			}
			return true;
		}

		internal static object Call(MethodInfo method, object target, object[] args) {
			ParameterInfo[] parameters = method.GetParameters();
			object[] coerced = new object[args.Length];
			for (int i = 0; i < args.Length; i++) coerced[i] = Coerce(args[i], parameters[i].ParameterType);
			try {
				return method.Invoke(target, coerced);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Two numbers are promoted to the wider of int, long, float and double; anything else goes
		// to a user operator of either operand's type, such as Vector3 * float.
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs) {
			if (IsNumber(lhs) && IsNumber(rhs)) {
				double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
				Type wide = lhs is double || rhs is double ? typeof(double) : lhs is float || rhs is float ? typeof(float) : lhs is long || rhs is long ? typeof(long) : typeof(int);
				switch (operatorName) {
					case "op_Addition": return Convert.ChangeType(a + b, wide);
					case "op_Subtraction": return Convert.ChangeType(a - b, wide);
					case "op_Multiply": return Convert.ChangeType(a * b, wide);
					case "op_LessThanOrEqual": return a <= b;
				}
			}
			object[] args = { lhs, rhs };
			foreach (object operand in args)
				if (operand != null)
					foreach (MethodInfo m in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
						if (m.Name == operatorName && Fits(m.GetParameters(), args)) return Call(m, null, args);
			throw new MissingMethodException("no " + operatorName + " for " + lhs + " and " + rhs);
		}

		public static bool ToBool(object value) {
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			return true;
		}
	}
}
