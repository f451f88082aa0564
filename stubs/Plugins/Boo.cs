// Stand-in for Boo.Lang.Runtime.RuntimeServices (the Boo runtime the compiled scripts call):
// only EqualityOperator, Coerce and UnboxInt32.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
			{
				return true;
			}
			return lhs == null ? rhs.Equals(null) : lhs.Equals(rhs);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
			{
				return value;
			}
			return toType == typeof(string) ? value.ToString() : Convert.ChangeType(value, toType);
		}

		public static int UnboxInt32(object value)
		{
			return value is int i ? i : Convert.ToInt32(Math.Truncate(Convert.ToDouble(value)));
		}
	}
}
