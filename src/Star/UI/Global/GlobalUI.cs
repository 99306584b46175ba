/*
 * Shared header with the scene info window, back button and shortcut buttons. Scene info entries
 * form a stack: the newest one is shown, and removing one shows the remaining top or closes the
 * window. The back button, the Escape key and the shortcuts all call one registered callback,
 * passing false for back and true for a shortcut, and each first checks the global input block. A
 * shortcut's choice is recorded first, so the callback can read it and map it to a scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Star.UI.Global
{
	/// <summary>
	/// 全画面共通のUI (シーン情報、戻るボタン、ショートカットボタン).
	/// 戻るボタンとショートカットは登録されたコールバックを呼ぶ (ショートカットからは true).
	/// </summary>
	public class GlobalUI : MonoBehaviour
	{
		public enum eShortCutButton
		{
			Home,
			Edit,
			Gacha,
			Quest,
			Shop,
			Friend,
		}

		public class SceneInfoStack
		{
			public GlobalSceneInfoWindow.eBackButtonIconType m_BackButtonIconType;
			public eSceneInfo m_SceneInfo;
		}

		[SerializeField]
		private GlobalSceneInfoWindow m_SceneInfoWindow = null;
		[SerializeField]
		private ShortCutButton[] m_ShortCutButtons = null;

		private Action<bool> m_BackButtonCallBack;
		private List<SceneInfoStack> m_SceneInfoStacks = new List<SceneInfoStack>();
		private eShortCutButton m_SelectedShortCut;

		public bool IsSelectedShortCut { get; private set; }
		public eShortCutButton SelectedShortCutButton { get { return m_SelectedShortCut; } }

		private void Awake()
		{
			for (int i = 0; i < m_ShortCutButtons.Length; i++)
			{
				// Button i is bound to shortcut value i, so the array must follow the order of
				// eShortCutButton; the UI then starts hidden until Open.
				m_ShortCutButtons[i].SetShortCutTransit((eShortCutButton)i);
				m_ShortCutButtons[i].OnClick += OnClickShortCutButton;
			}
			gameObject.SetActive(false);
		}

		// Androidの戻るキーは戻るボタン.
		private void Update()
		{
			// Update only runs while the object is active, so Escape does nothing while the UI is
			// closed.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnClickBackButton();
			}
		}

		public void Open()
		{
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		public void SetSceneInfo(GlobalSceneInfoWindow.eBackButtonIconType backButtonIconType, eSceneInfo sceneInfo)
		{
			// Replaces the whole stack with a single entry.
			m_SceneInfoStacks.Clear();
			AddSceneInfoStack(backButtonIconType, sceneInfo);
		}

		public void CloseSceneInfo()
		{
			m_SceneInfoStacks.Clear();
			m_SceneInfoWindow.Close();
		}

		public SceneInfoStack AddSceneInfoStack(GlobalSceneInfoWindow.eBackButtonIconType backButtonIconType, eSceneInfo sceneInfo)
		{
			SceneInfoStack stack = new SceneInfoStack();
			stack.m_BackButtonIconType = backButtonIconType;
			stack.m_SceneInfo = sceneInfo;
			m_SceneInfoStacks.Add(stack);
			m_SceneInfoWindow.Open(backButtonIconType, sceneInfo);
			return stack;
		}

		public void RemoveSceneInfoStack(SceneInfoStack stack)
		{
			// Removes by reference, so any entry can be dropped, not just the top: with A then B
			// pushed, removing A keeps B shown.
			m_SceneInfoStacks.Remove(stack);
			if (m_SceneInfoStacks.Count > 0)
			{
				SceneInfoStack top = m_SceneInfoStacks[m_SceneInfoStacks.Count - 1];
				m_SceneInfoWindow.Open(top.m_BackButtonIconType, top.m_SceneInfo);
			}
			else
			{
				m_SceneInfoWindow.Close();
			}
		}

		public void SetBackButtonCallBack(Action<bool> callBack)
		{
			m_BackButtonCallBack = callBack;
		}

		public Action<bool> GetBackButtonCallBack()
		{
			return m_BackButtonCallBack;
		}

		// 戻るボタン. 入力ブロック中は受け付けない.
		public void OnClickBackButton()
		{
			if (SingletonMonoBehaviour<GameSystem>.Inst.InputBlock.IsBlockInput())
			{
				return;
			}
			m_BackButtonCallBack.Call(false);
		}

		// ショートカットボタン. 選ばれたものを記録して、戻るボタンのコールバックを呼ぶ. 入力ブロック中は受け付けない.
		public void OnClickShortCutButton(eShortCutButton shortCut)
		{
			if (SingletonMonoBehaviour<GameSystem>.Inst.InputBlock.IsBlockInput())
			{
				return;
			}
			m_SelectedShortCut = shortCut;
			// Stays true until ResetSelectedShortCut, so the flag outlives this click.
			IsSelectedShortCut = true;
			m_BackButtonCallBack.Call(true);
		}

		public void ResetSelectedShortCut()
		{
			IsSelectedShortCut = false;
		}

		// 選ばれたショートカットの遷移先.
		public SceneDefine.eSceneID GetShortCutTransitSceneID()
		{
			switch (m_SelectedShortCut)
			{
				case eShortCutButton.Edit:
					return SceneDefine.eSceneID.Edit;
				case eShortCutButton.Gacha:
					return SceneDefine.eSceneID.Gacha;
				case eShortCutButton.Quest:
					return SceneDefine.eSceneID.Quest;
				case eShortCutButton.Shop:
					return SceneDefine.eSceneID.Shop;
				case eShortCutButton.Friend:
					// Friend sets GlobalParam.IsMenuFriendStart as a side effect on every call,
					// then leads to the menu scene.
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuFriendStart = true;
					return SceneDefine.eSceneID.Menu;
				default:
					// Home, and the default Home value when nothing was chosen, lead to Town.
					return SceneDefine.eSceneID.Town;
			}
		}
	}
}
