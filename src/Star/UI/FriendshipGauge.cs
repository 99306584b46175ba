/*
 * Shows friendship as value/max (exp), with the max looked up by expTableID in the named
 * friendship experience table; friendship 3, max 10 and exp 250 give 絆 3/10 (250).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// 友情度(絆)のゲージ. 友情度と、その経験値表での最大を出す.
	/// </summary>
	public class FriendshipGauge : MonoBehaviour
	{
		[SerializeField]
		private Text m_Text = null;

		public void Apply(int friendship, long exp, sbyte expTableID)
		{
			int max = NamedFriendshipExpDB_Ext.GetFriendShipMax(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.NamedFriendshipExpDB, expTableID);
			m_Text.text = "絆 " + friendship + "/" + max + " (" + exp + ")";
		}
	}
}
