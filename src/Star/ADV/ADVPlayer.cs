/*
 * Plays one ADV script page by page: Play loads the JSON, places the starting stand pictures and
 * opens the first page, and after that Update either parses the page further or waits for a tap.
 * Tag handlers reached through the parser call WaitCharaMove, WaitMotion, PlayEmotion and
 * ShakeAll, and IsHold combines those waits with the talk window's own wait into the pause that
 * stops parsing. The Get lookups return master data rows by name, logging an error and returning
 * the default when a row is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Star.ADV
{
	/// <summary>
	/// ADVの再生. スクリプト(Resources/ADV/Script/[ADVID].json: 最初の立ち絵とページ)を1ページずつパーサーに通す.
	/// ウェイト・移動待ち・モーション待ちの間はページを止め、途中のタップで残りを一度に出し、ページの最後まで出たらタップで次のページへ.
	/// </summary>
	public class ADVPlayer : MonoBehaviour
	{
		[Serializable]
		public class Script
		{
			public StandPic[] m_StandPics;
			public string[] m_Pages;		// タグ付きの1ページの文字列
		}

		[Serializable]
		public struct StandPic
		{
			public string m_Chara;
			public string m_Position;		// 立ち位置のタグ引数 (left, center, ...)
		}

		private const float SHAKE_SEC = 0.5f;
		/// <summary>
		/// Indexed by eADVEmotionPosition, so CharaTop is 0; CharaDefault (-1) has to be resolved
		/// before it is used as an index.
		/// </summary>
		private static readonly Vector3[] EMOTION_OFFSETS = { new Vector3(0f, 360f, 0f), new Vector3(-160f, 300f, 0f), new Vector3(160f, 300f, 0f) };	// eADVEmotionPosition
		/// <summary>
		/// Indexed by eADVShakeType; each axis is a mask for the part of the offset that is kept
		/// while shaking.
		/// </summary>
		private static readonly Vector3[] SHAKE_AXES = { Vector3.right, Vector3.up, new Vector3(1f, 1f, 0f) };	// eADVShakeType

		[SerializeField]
		private UI.ADV.ADVTalkWindow m_TalkWindow;

		[SerializeField]
		private UI.ADV.ADVCalcText m_CalcText;

		[SerializeField]
		private TransformShaker m_Stage;		// 立ち絵を載せる. ShakeAll で揺らす.


		private ADVParser m_Parser;
		private Script m_Script;
		private int m_PageIdx;
		private string m_Text;				// 解析中のページ
		private int m_TextIdx;				// ここまで解析・表示済み
		private List<ADVParser.RubyData> m_RubyList = new List<ADVParser.RubyData>();
		private string m_WaitMoveChara;
		private bool m_IsWaitMotion;
		private float m_ShakeTime;
		private Vector3 m_ShakeAxis;
		private Vector3 m_ShakeOrigin;

		public int AdvID { get; private set; }
		public bool IsEnd { get; private set; }
		public ADVSoundManager SoundManager { get; private set; }
		public ADVStandPicManager StandPicManager { get; private set; }

		public void Play(int advID)
		{
			AdvID = advID;
			SoundManager = new ADVSoundManager();
			StandPicManager = new ADVStandPicManager(this, m_Stage.transform);
			m_Parser = new ADVParser(this, m_TalkWindow);

			TextAsset script = Resources.Load<TextAsset>("ADV/Script/" + advID);
			if (script == null)
			{
				Debug.LogError("ADVスクリプトがありません. ADVID：" + advID);
				IsEnd = true;
				return;
			}
			m_Script = JsonUtility.FromJson<Script>(script.text);
			foreach (StandPic standPic in m_Script.m_StandPics)
			{
				// The position name is looked up in the tag argument table, and that row's
				// m_EnumID is used as the stand position.
				StandPicManager.Create(standPic.m_Chara, ADVUtility.GetStandPosition((eADVStandPosition)GetADVTextTagParam(standPic.m_Position).m_EnumID));
			}
			// Starts at -1 because NextPage increments before it reads; a script with no pages
			// ends at once.
			m_PageIdx = -1;
			NextPage();
		}

		public void Destroy()
		{
			m_Script = null;
			if (SoundManager != null)
			{
				SoundManager.StopAll();
				SoundManager.Dispose();
				StandPicManager.Destroy();
			}
		}

		// 破棄が済んだら true.
		public bool UpdateDestroy()
		{
			// Also true when Play never ran, because no stand picture manager exists then.
			return StandPicManager == null || StandPicManager.IsDestroyed();
		}

		private void Update()
		{
			if (m_Script == null || IsEnd)
			{
				return;
			}
			Vector2 pos;
			bool isTap = InputTouch.Inst.DetectTriggerOfSingleTouch(out pos);
			// While the page is still being parsed or held, a tap skips to its end; without a tap,
			// parsing resumes once the hold is over.
			if (m_TextIdx < m_Text.Length || IsHold())
			{
				if (isTap)
				{
					SkipPage();
				}
				else if (!IsHold())
				{
					PlayPage();
				}
				return;
			}
			if (isTap)
			{
				NextPage();
			}
		}

		// 揺れは向きの成分だけ残し、終わったら元の位置へ.
		private void LateUpdate()
		{
			if (m_ShakeTime <= 0f)
			{
				return;
			}
			Transform stage = m_Stage.transform;
			m_ShakeTime -= Time.deltaTime;
			if (m_ShakeTime <= 0f)
			{
				m_Stage.Stop();
				stage.localPosition = m_ShakeOrigin;
			}
			else
			{
				// Horizontal masks by (1,0,0), so a shaker offset of (3,2,1) is kept as (3,0,0).
				stage.localPosition = m_ShakeOrigin + Vector3.Scale(stage.localPosition - m_ShakeOrigin, m_ShakeAxis);
			}
		}

		private void NextPage()
		{
			if (++m_PageIdx >= m_Script.m_Pages.Length)
			{
				IsEnd = true;
				return;
			}
			m_Text = m_Script.m_Pages[m_PageIdx];
			m_TextIdx = 0;
			m_RubyList.Clear();
			PlayPage();
		}

		// 待ちが入るまで解析して、解析済みの所までを出す.
		private void PlayPage()
		{
			// Each Parse call reaches at most the next tag, so a wait set by that tag stops the
			// loop before any later text is parsed.
			while (m_TextIdx < m_Text.Length && !IsHold())
			{
				m_Parser.Parse(ref m_Text, ref m_TextIdx, true, false, m_CalcText, ref m_RubyList);
			}
			m_TalkWindow.SetText(m_Text.Substring(0, m_TextIdx), m_RubyList);
		}

		// タップ: 待ちを終え、タップ待ちをとばしてページの残りを一度に出す. 移動は終点へ (ページ頭からの移動タグで).
		private void SkipPage()
		{
			List<ADVParser.RubyData> rubyList = null;
			// The first pass runs over the whole original page with execTag false, no measuring
			// text and no ruby list; its returned string is dropped, so only what the handlers do
			// counts.
			m_Parser.ParseAll(m_Script.m_Pages[m_PageIdx], false, true, null, ref rubyList);
			// The second pass parses the current, partly rewritten text again from its start, with
			// tags executed, and adds to the existing ruby list.
			m_Text = m_Parser.ParseAll(m_Text, true, true, m_CalcText, ref m_RubyList);
			m_TextIdx = m_Text.Length;
			m_WaitMoveChara = null;
			m_IsWaitMotion = false;
			// Clears the talk window's wait so that IsHold no longer pauses after the skip.
			m_TalkWindow.SetWait(0f);
			m_TalkWindow.SetText(m_Text, m_RubyList);
		}

		private bool IsHold()
		{
			if (m_WaitMoveChara != null)
			{
				ADVStandPic standPic = StandPicManager.GetStandPic(m_WaitMoveChara);
				if (standPic != null && standPic.IsMoving())
				{
					return true;
				}
				// A finished move, or a name with no stand picture, clears the wait so that later
				// checks skip it.
				m_WaitMoveChara = null;
			}
			if (m_IsWaitMotion)
			{
				if (StandPicManager.IsPlayingMotion())
				{
					return true;
				}
				m_IsWaitMotion = false;
			}
			return m_TalkWindow.IsWait();
		}

		public void WaitCharaMove(string chara)
		{
			m_WaitMoveChara = chara;
		}

		public void WaitMotion()
		{
			m_IsWaitMotion = true;
		}

		public void PlayEmotion(string chara, string emotionID, eADVEmotionPosition position)
		{
			ADVStandPic standPic = StandPicManager.GetStandPic(chara);
			ADVEmotionListDB_Param param = Find(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ADVEmotionListDB.m_Params, (ADVEmotionListDB_Param p) => p.m_EmotionID == emotionID, emotionID);
			if (standPic == null)
			{
				Debug.LogError("指定されたキャラクタが存在しません. キャラクタ：" + chara);
			}
			else if (param.m_EffectID != null)
			{
				if (position == eADVEmotionPosition.CharaDefault)
				{
					// The master data stores the default position as a number, which is cast to
					// the same enum.
					position = (eADVEmotionPosition)param.m_DefaultPosition;
				}
				standPic.PlayEmotion(param.m_EffectID, EMOTION_OFFSETS[(int)position], param.m_Loop != 0);
			}
		}

		public void ShakeAll(eADVShakeType type, float power)
		{
			if (m_ShakeTime > 0f)
			{
				// A shake that is already running is reset first, so the new origin is not taken
				// from a shaken position.
				m_Stage.transform.localPosition = m_ShakeOrigin;
			}
			m_ShakeOrigin = m_Stage.transform.localPosition;
			m_ShakeAxis = SHAKE_AXES[(int)type];
			m_ShakeTime = SHAKE_SEC;
			// The first argument is power divided by SHAKE_SEC, so a power of 10 gives 20.
			m_Stage.Play(power / SHAKE_SEC, power, m_Stage.transform);
		}

		public ADVTextTagArgDB_Param GetADVTextTagParam(string referenceName)
		{
			return Find(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ADVTextTagArgListDB.m_Params, (ADVTextTagArgDB_Param p) => p.m_ReferenceName == referenceName, referenceName);
		}

		public ADVCharacterListDB_Param GetADVCharacterParam(string chara)
		{
			return Find(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ADVCharacterListDB.m_Params, (ADVCharacterListDB_Param p) => p.m_ADVCharaID == chara, chara);
		}

		public ADVCharacterListDB_Data GetADVCharacterListDBData(string chara, string posePrefix)
		{
			// A character row with no data array is searched as an empty array, which logs the
			// missing pose and returns the default.
			return Find(GetADVCharacterParam(chara).m_Datas ?? new ADVCharacterListDB_Data[0], (ADVCharacterListDB_Data d) => d.m_PosePrefix == posePrefix, chara + "," + posePrefix);
		}

		public ADVMotionListDB_Param GetADVMotionParam(string motionID)
		{
			return Find(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ADVMotionListDB.m_Params, (ADVMotionListDB_Param p) => p.m_MotionID == motionID, motionID);
		}

		private static T Find<T>(T[] rows, Predicate<T> match, string name)
		{
			int i = Array.FindIndex(rows, match);
			if (i < 0)
			{
				Debug.LogError("ADVのマスターデータにありません：" + name);
				return default(T);
			}
			return rows[i];
		}
	}
}
