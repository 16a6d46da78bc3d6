// Stand-in for the UnityScript runtime (Boo.Lang and UnityScript.Lang), which no package registry
// serves: only the members that the converted scripts call, doing their work with .NET reflection
// and conversions.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boxed numbers are equal by value whatever their type (a boxed 7 equals 7 and 7.0f).
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return Equals(lhs, rhs);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// Calls the named public method of target with args, as UnityScript's late-bound calls do.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			MethodInfo method = target.GetType().GetMethod(name, types);
			if (method == null) throw new MissingMethodException(target.GetType().Name, name);
			return method.Invoke(target, args);
		}
	}
}
