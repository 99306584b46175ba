using UnityEngine;

namespace Star
{
	/// <summary>
	/// タッチ入力の判定.
	/// </summary>
	public class InputTouch
	{
		public static InputTouch Inst { get; } = new InputTouch();

		/// <summary>
		/// このフレームで1本指のタッチが始まったか. 始まった位置を返す.
		/// </summary>
		public bool DetectTriggerOfSingleTouch(out Vector2 pos)
		{
			pos = Vector2.zero;
			if (Input.touchCount != 1 || Input.GetTouch(0).phase != TouchPhase.Began)
			{
				return false;
			}
			pos = Input.GetTouch(0).position;
			return true;
		}
	}
}
