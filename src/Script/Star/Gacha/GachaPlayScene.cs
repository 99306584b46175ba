/*
 * Shows a gacha result as text on one GameObject: Prepare builds it, Play shows either the first
 * result or the name list, and Update advances on each single tap while a result or the list is on
 * screen. The caller polls IsCompletePlay, then calls Destroy and polls IsCompleteDestroy. A tap
 * on the list ends play, except at the tutorial's gacha decide step, where play ends only when the
 * decide request calls back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
	/// <summary>
	/// ガチャ演出. 結果を1つずつ(キャラ名、カットインの台詞とボイス)タップまで見せ、最後に一覧をタップまで見せる.
	/// チュートリアルのガチャでは一覧のタップでその結果に決める(決定の画面は無い).
	/// </summary>
	public class GachaPlayScene
	{
		private enum eStep
		{
			None = -1,
			Prepared,
			Result,		// 1つずつ.
			List,		// 一覧.
			Decide,		// チュートリアル: 引いた結果に決める(応答待ち).
			End,
		}

		private eStep m_Step = eStep.None;
		private List<Gacha.Result> m_Results;
		private bool m_IsStartResult;
		private int m_Index;
		private GameObject m_Obj;
		private Text m_Text;
		private SoundHandler m_VoiceHndl = new SoundHandler();

		public void Prepare(List<Gacha.Result> results, Camera camera, bool isStartResult)
		{
			m_Results = results ?? new List<Gacha.Result>();
			m_IsStartResult = isStartResult;
			m_Obj = new GameObject("GachaPlayScene");
			if (camera != null)
			{
				m_Obj.transform.SetParent(camera.transform, false);
			}
			m_Text = m_Obj.AddComponent<Text>();
			m_Step = eStep.Prepared;
		}

		public bool IsCompletePrepare()
		{
			return m_Step != eStep.None;
		}

		// isStartResult (または結果なし) なら一覧から.
		public void Play()
		{
			// An empty result list has no first result to show, so play goes straight to the list,
			// which is then empty.
			if (m_IsStartResult || m_Results.Count == 0)
			{
				ShowList();
			}
			else
			{
				ShowResult(0);
			}
		}

		public bool IsCompletePlay()
		{
			return m_Step == eStep.End;
		}

		public void Update()
		{
			Vector2 pos;
			// Taps in the Prepared, Decide or End steps are ignored, so a tap during the decide
			// request can't end play early.
			if ((m_Step != eStep.Result && m_Step != eStep.List) || !InputTouch.Inst.DetectTriggerOfSingleTouch(out pos))
			{
				return;
			}
			if (m_Step == eStep.List)
			{
				m_Step = eStep.End;
				GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
				if (gameSystem.TutorialMng.GetTutorialSeq() == eTutorialSeq.GachaPlayed_NextIsGachaDecide)
				{
					m_Step = eStep.Decide;
					gameSystem.Gacha.Request_GachaDecide(() => m_Step = eStep.End);
				}
			}
			else if (m_Index + 1 < m_Results.Count)
			{
				ShowResult(m_Index + 1);
			}
			else
			{
				ShowList();
			}
		}

		public void Destroy()
		{
			SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.RemoveHndl(m_VoiceHndl, true);
			if (m_Obj != null)
			{
				Object.Destroy(m_Obj);
				m_Obj = null;
			}
		}

		public bool IsCompleteDestroy()
		{
			return m_Obj == null;
		}

		private void ShowResult(int index)
		{
			m_Index = index;
			m_Step = eStep.Result;
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			CharacterListDB_Param chara = gameSystem.DbMng.CharaListDB.GetParam(m_Results[index].m_CharaID);
			// Cut-in rows hold the character ID as a string, so the number is converted before the
			// comparison.
			GachaCutInListDB_Param cutIn = System.Array.Find(gameSystem.DbMng.GachaCutInListDB.m_Params, (GachaCutInListDB_Param p) => p.m_CharaID == chara.m_CharaID.ToString());
			m_Text.text = chara.m_Name + "\n" + cutIn.m_CutInText;
			// Stops the previous result's voice before this result's voice starts.
			gameSystem.SoundMng.RemoveHndl(m_VoiceHndl, true);
			if (!string.IsNullOrEmpty(cutIn.m_CutInVoiceCueName))
			{
				// Named type 12 gives the cue sheet Voice_Original_012.
				gameSystem.SoundMng.PlayVOICE(string.Format("Voice_Original_{0:D3}", chara.m_NamedType), cutIn.m_CutInVoiceCueName, m_VoiceHndl);
			}
		}

		private void ShowList()
		{
			m_Step = eStep.List;
			List<string> names = new List<string>();
			for (int i = 0; i < m_Results.Count; i++)
			{
				names.Add(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaListDB.GetParam(m_Results[i].m_CharaID).m_Name);
			}
			m_Text.text = string.Join("\n", names);
		}
	}
}
