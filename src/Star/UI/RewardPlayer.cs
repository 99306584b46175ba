/*
 * Reward popup gated by a reservation: Open does nothing unless SetReserveOpen(true) came first,
 * and each reservation allows one opening. It shows ADV gem rewards when an ADV reward is given,
 * otherwise quest clear gold. IsOpen stays true until the close button hides the texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// 報酬の表示. 開く予約(SetReserveOpen)がある時だけ開き、閉じるボタンまで出しておく.
	/// クエストの報酬(クリアのゴールド)か、ADVの報酬(キャラからのプレゼントのジェム).
	/// </summary>
	public class RewardPlayer : SingletonMonoBehaviour<RewardPlayer>
	{
		public class ADVReward
		{
			public List<eCharaNamedType> m_NamedList;
			public int m_AdvGem;
		}

		[SerializeField]
		private Text m_TitleText = null;
		[SerializeField]
		private Text m_RewardText = null;

		private bool m_IsReserveOpen;
		private bool m_IsOpen;

		protected override void Awake()
		{
			base.Awake();
			SetVisible(false);
		}

		public void SetReserveOpen(bool isReserve)
		{
			m_IsReserveOpen = isReserve;
		}

		public void Open(BattleResult questResult, ADVReward advReward = null)
		{
			if (!m_IsReserveOpen)
			{
				return;
			}
			m_IsReserveOpen = false;
			if (advReward != null)
			{
				NamedListDB db = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.NamedListDB;
				// Nicknames are joined with 、, so two characters give A、Bからのプレゼント.
				m_TitleText.text = string.Join("、", advReward.m_NamedList.ConvertAll(named => db.GetParam(named).m_NickName)) + "からのプレゼント";
				m_RewardText.text = "ジェム ×" + advReward.m_AdvGem;
			}
			else
			{
				// questResult is read only on this branch, so it may be null when an ADV reward is
				// passed.
				m_TitleText.text = questResult.m_IsFirstClear ? "初回クリア報酬" : "クリア報酬";
				m_RewardText.text = "ゴールド ×" + questResult.m_RewardGold;
			}
			SetVisible(true);
			m_IsOpen = true;
		}

		public bool IsOpen()
		{
			return m_IsOpen;
		}

		public void OnClickClose()
		{
			SetVisible(false);
			m_IsOpen = false;
		}

		private void SetVisible(bool isVisible)
		{
			m_TitleText.gameObject.SetActive(isVisible);
			m_RewardText.gameObject.SetActive(isVisible);
		}
	}
}
