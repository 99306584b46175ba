/*
 * Turns a stand position into a stage point by indexing its integer value into a fixed X table.
 */
using UnityEngine;

namespace Star.ADV
{
	public static class ADVUtility
	{
		// 立ち位置の座標 (ステージ上, 画面幅 1334).
		private static readonly float[] STAND_POSITION_X = { -320f, -960f, 0f, 320f, 960f };

		public static Vector3 GetStandPosition(eADVStandPosition position)
		{
			return new Vector3(STAND_POSITION_X[(int)position], 0f, 0f);
		}
	}
}
