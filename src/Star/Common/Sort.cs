/*
 * Sorts a list stably by pairing each item with its original index and using that index to break
 * ties, since List.Sort alone is unstable. For example, equal items at positions 0 and 3 keep that
 * order.
 */
using System;
using System.Collections.Generic;

namespace Star {
	//Listの安定ソート
	public static class Sort {
		//安定ソート実現。
		public static void StableSort<T>(List<T> list, Comparison<T> comparison) {
			List<KeyValuePair<int, T>> indexedList = new List<KeyValuePair<int, T>>(list.Count);
			for (int i = 0; i < list.Count; ++i) {
				indexedList.Add(new KeyValuePair<int, T>(i, list[i]));
			}
			indexedList.Sort (
				(KeyValuePair<int, T> x, KeyValuePair<int, T> y) =>
				{
					int result = comparison (x.Value, y.Value);
					if( result == 0 ) {
						result = x.Key.CompareTo (y.Key);
					}
					return result;
				}
			);

			for (int i = 0; i < list.Count; ++i) {
				list [i] = indexedList [i].Value;
			}
		}
	}
}
