/*
 * Extension methods that call an Action of zero, one or three arguments only when the delegate is
 * non-null, so optional callbacks can be invoked without a null check at each call site.
 */
using System;

namespace Star
{
	// null を気にせず呼べる拡張.
	public static class Action_Ext
	{
		public static void Call(this Action action)
		{
			if (action != null)
			{
				action();
			}
		}

		public static void Call<T>(this Action<T> action, T arg)
		{
			if (action != null)
			{
				action(arg);
			}
		}

		public static void Call<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
		{
			if (action != null)
			{
				action(arg1, arg2, arg3);
			}
		}
	}
}
