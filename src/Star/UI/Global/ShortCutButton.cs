/*
 * Shows one shortcut icon, picked from a fixed sprite array by enum value. It shows a numeric
 * badge only when the value is positive. When the button callback runs, it raises OnClick with the
 * stored shortcut, so SetShortCutTransit should be called before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using Star.UI.Global;

namespace Star.UI.Global
{
	/// <summary>
	/// ショートカットボタン
	/// </summary>
	public class ShortCutButton : MonoBehaviour
	{
		public event System.Action<GlobalUI.eShortCutButton> OnClick;

		[SerializeField]
		CustomButton m_Button = null;

		GlobalUI.eShortCutButton	m_ShortCut;

		[SerializeField]
		Sprite[] m_Sprite = null;        // 今回は固定なのでここで持つ。
							// ボタンは差し替えもあったりでGlobalUI上に持つので揃えるならそっち

		[SerializeField]
		Image m_IconImage = null;

		[SerializeField]
		PrefabCloner	m_BadgeCloner = null;
		int				m_BadgeValue;

		#region 設定
		/// <summary>
		/// 遷移先を設定
		/// </summary>
		/// <param name="shortCut"></param>
		public void SetShortCutTransit(GlobalUI.eShortCutButton shortCut)
		{
			m_ShortCut = shortCut;
			// The enum value indexes m_Sprite directly, so the array must follow enum order and
			// have an entry for each value used.
			m_IconImage.sprite = m_Sprite[(int)shortCut];
		}
		#endregion

		#region バッジ
		/// <summary>
		/// バッジ値を設定
		/// </summary>
		public void SetBadgeValue(int badgeValue = -1)
		{
			m_BadgeValue = badgeValue;

			// Zero and the default -1 both hide the badge; a value of 3 activates it and applies
			// 3.
			if(m_BadgeValue > 0)
			{
				m_BadgeCloner.gameObject.SetActive(true);
				m_BadgeCloner.GetInst<Badge>().Apply(m_BadgeValue);
			}
			else
			{
				m_BadgeCloner.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// バッジ値を取得
		/// </summary>
		public int GetBadgeValue()
		{
			return m_BadgeValue;
		}
		#endregion

		public void OnClickButtonCallBack()
		{
			OnClick.Call(m_ShortCut);
		}
	}
}
