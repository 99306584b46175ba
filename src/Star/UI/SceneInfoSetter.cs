/*
 * Pushes a scene info entry onto the global UI on Open and, when a back-button action is set,
 * saves the current back-button handler and installs its own. Close removes that entry and
 * restores the saved handler, so Open and Close must be paired. m_SceneDefineName is parsed into
 * eSceneInfo by name, and Enum.Parse throws if it matches no member.
 */
using Star.UI.Global;
using UnityEngine;
using UnityEngine.Events;

namespace Star.UI
{
	/// <summary>
	/// 戻り時の制御はここ
	/// </summary>
	public class SceneInfoSetter : MonoBehaviour
	{
		[SerializeField]
		UnityAction OnClickBackButton;
		[SerializeField]
		UnityAction OnClickShortCutButton;
		[SerializeField]
		GlobalSceneInfoWindow.eBackButtonIconType m_BackButtonType;
		[SerializeField]
		string m_SceneDefineName;
		System.Action<bool>				m_SavedCallBack;
		GlobalUI.SceneInfoStack			m_SceneInfoStack;

		/// <summary>
		/// コールバックを使用するためのシーン情報を変更する
		/// </summary>
		public void Open()
		{
			m_SceneInfoStack = SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.AddSceneInfoStack(m_BackButtonType, (eSceneInfo)System.Enum.Parse(typeof(eSceneInfo), m_SceneDefineName));
			if(OnClickBackButton != null)
			{
				m_SavedCallBack = SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.GetBackButtonCallBack();
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButtonCallBack);
			}
		}

		/// <summary>
		/// シーン情報を元に戻す
		/// </summary>
		public void Close()
		{
			if(m_SceneInfoStack != null)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.RemoveSceneInfoStack(m_SceneInfoStack);
			}

			if(OnClickBackButton != null)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(m_SavedCallBack);
			}
		}


		public void OnClickBackButtonCallBack(bool isShortCut)
		{
			if(!isShortCut)
			{
				// Open installs this handler only when OnClickBackButton is set; the shortcut
				// action may be null.
				OnClickBackButton();
			}
			else
			{
				OnClickShortCutButton?.Invoke();
			}
		}

	}
}
