/*
 * Blocks input while any object has asked for a block. The set holds each object only once, so
 * repeated block requests from one object are released by a single unblock, while two different
 * objects need two unblocks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 入力のブロック. ブロックを頼んだオブジェクトが1つでもあれば入力を受け付けない.
	/// </summary>
	public class InputBlock
	{
		private HashSet<GameObject> m_BlockObjs = new HashSet<GameObject>();

		public void SetBlockObj(GameObject obj, bool isBlock)
		{
			if (isBlock)
			{
				m_BlockObjs.Add(obj);
			}
			else
			{
				m_BlockObjs.Remove(obj);
			}
		}

		public bool IsBlockInput()
		{
			return m_BlockObjs.Count > 0;
		}
	}
}
