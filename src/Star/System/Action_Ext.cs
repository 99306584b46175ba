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
	}
}
