/*
 * Holds a character's model, weapon and shadow objects, per-part tables of animation clips keyed
 * by action name, and a record of which action is playing, without driving any Animation
 * component. Clips are registered for one part index at a time between AnimCtrlOpen and
 * AnimCtrlClose. PlayAnim only stores the key, wrap mode and a zero timer, and Update advances
 * that timer until the action ends. ChangeDir can restart the playing action under its other
 * direction suffix.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// キャラのモデルとアニメ. アニメは名前で再生し、クリップの長さで終わる(ループは止めるまで).
	/// </summary>
	public class CharacterAnim
	{
		public class ModelSet
		{
			public GameObject m_Obj;

			public ModelSet(GameObject obj) { m_Obj = obj; }
		}

		private CharacterHandler	m_Owner;

		private ModelSet[]			m_ModelSets;
		private ModelSet[]			m_WeaponModelSets;
		private GameObject			m_Shadow;

		//パーツごとのアニメクリップ(アクションキー).
		private List<Dictionary<string, GalvitiaAnimClipHolder>> m_AnimClips = new List<Dictionary<string, GalvitiaAnimClipHolder>>();
		/// <summary>
		/// Holds -1 while no part is open, so AddAnim outside an Open/Close pair stores nothing.
		/// </summary>
		private int					m_OpenPartsIndex = -1;
		private List<GalvitiaAnimClipHolder> m_FacialAnimClips = new List<GalvitiaAnimClipHolder>();

		private CharacterDefine.eDir	m_Dir = CharacterDefine.eDir.L;

		//再生中のアニメ.
		private string				m_PlayingAnim;
		private WrapMode			m_WrapMode;
		private float				m_AnimTime;

		private bool				m_IsBlink;
		private int					m_FacialID = -1;

		public ModelSet[]			ModelSets		{ get { return m_ModelSets; } }
		public ModelSet[]			WeaponModelSets	{ get { return m_WeaponModelSets; } }
		public GameObject			Shadow			{ get { return m_Shadow; } }
		public CharacterDefine.eDir	Dir				{ get { return m_Dir; } }

		public CharacterAnim(CharacterHandler owner)
		{
			m_Owner = owner;
		}

		public void Setup()
		{
			// Clears clips and playback but leaves the models, shadow and direction as they are.
			m_PlayingAnim = null;
			m_AnimClips.Clear();
			m_FacialAnimClips.Clear();
		}

		public void Destroy()
		{
			m_Owner = null;
			m_ModelSets = null;
			m_WeaponModelSets = null;
			m_Shadow = null;
		}

		public void Update()
		{
			// A null key means nothing is playing. Loop, PingPong and ClampForever never end here,
			// so IsPlayingAnim stays true for them until PlayAnim or ChangeDir replaces the key.
			if(m_PlayingAnim == null || m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong || m_WrapMode == WrapMode.ClampForever)
			{
				return;
			}
			m_AnimTime += Time.deltaTime;
			// The length is the longest clip under this key across all parts: with part 0 at 1.2 s
			// and part 1 at 0.8 s, the action ends once 1.2 s have built up. A key with no clip in
			// any part has length 0, so it ends on the first Update.
			if(m_AnimTime >= GetAnimLength(m_PlayingAnim))
			{	//再生終了.
				m_PlayingAnim = null;
			}
		}

		public void LateUpdate()
		{
		}

		//---------------------------------------------
		// ◆モデル.
		//---------------------------------------------

		public void AttachCharaModel(GameObject[] modelObjs)
		{
			m_ModelSets = ToModelSets(modelObjs);
		}

		public void AttachWeaponModel(GameObject[] modelObjs)
		{
			// Always two slots (R, then L) whatever the input: extra objects are ignored and a
			// shorter array leaves the later slots null.
			m_WeaponModelSets = new ModelSet[(int)CharacterDefine.eWeaponIndex.Num];
			for(int i=0;i<m_WeaponModelSets.Length && i<modelObjs.Length;i++)
			{
				m_WeaponModelSets[i] = new ModelSet(modelObjs[i]);
			}
		}

		public void AttachShadow(GameObject modelObj)
		{
			m_Shadow = modelObj;
		}

		private static ModelSet[] ToModelSets(GameObject[] objs)
		{
			ModelSet[] sets = new ModelSet[objs.Length];
			for(int i=0;i<objs.Length;i++)
			{
				sets[i] = new ModelSet(objs[i]);
			}
			return sets;
		}

		//---------------------------------------------
		// ◆アニメクリップの登録.
		//---------------------------------------------

		public void AnimCtrlOpen(int partsIndex)
		{
			// Grows the list until partsIndex is a valid slot, so opening part 3 on an empty list
			// adds four empty tables and keeps any already there.
			while(m_AnimClips.Count <= partsIndex)
			{
				m_AnimClips.Add(new Dictionary<string, GalvitiaAnimClipHolder>());
			}
			m_OpenPartsIndex = partsIndex;
		}

		public void AddAnim(string actionKey, GalvitiaAnimClipHolder clipHolder, int partsIndex)
		{
			if(partsIndex != m_OpenPartsIndex || clipHolder == null)
			{
				return;
			}
			// Registering the same key twice in one part keeps the later clip.
			m_AnimClips[partsIndex][actionKey] = clipHolder;
		}

		public void AnimCtrlClose(int partsIndex)
		{
			m_OpenPartsIndex = -1;
		}

		public void AddFacialAnim(GalvitiaAnimClipHolder clipHolder)
		{
			if(clipHolder != null)
			{
				m_FacialAnimClips.Add(clipHolder);
			}
		}

		//クリップの長さ(パーツで最も長いもの). 無いクリップは0.
		private float GetAnimLength(string actionKey)
		{
			float length = 0.0f;
			for(int i=0;i<m_AnimClips.Count;i++)
			{
				GalvitiaAnimClipHolder clipHolder;
				if(m_AnimClips[i].TryGetValue(actionKey, out clipHolder))
				{
					length = Mathf.Max(length, clipHolder.m_AnimationTime);
				}
			}
			return length;
		}

		//---------------------------------------------
		// ◆向き・アニメ・表情.
		//---------------------------------------------

		/// <summary>
		/// 向きの変更. isReplayAnimなら再生中の向き付きアニメ(_L/_R)を新しい向きで再生し直す.
		/// </summary>
		public void ChangeDir(CharacterDefine.eDir dir, bool isReplayAnim)
		{
			CharacterDefine.eDir prevDir = m_Dir;
			m_Dir = dir;

			// Enum names give the suffix, so turning from L to R with "idle_L" playing restarts
			// "idle_R" from zero in the same wrap mode. A key without the old suffix, an unchanged
			// direction or an idle state leaves playback alone.
			string suffix = "_" + prevDir;
			if(isReplayAnim && prevDir != dir && m_PlayingAnim != null && m_PlayingAnim.EndsWith(suffix))
			{
				PlayAnim(m_PlayingAnim.Substring(0, m_PlayingAnim.Length - suffix.Length) + "_" + dir, m_WrapMode, 0.0f);
			}
		}

		public void PlayAnim(string actionKey, WrapMode wrapMode, float blendSec)
		{
			m_PlayingAnim = actionKey;
			m_WrapMode = wrapMode;
			m_AnimTime = 0.0f;
		}

		public bool IsPlayingAnim(string actionKey)
		{
			// Once a non-looping action ends the key becomes null, so this turns false for it
			// without any call from outside.
			return m_PlayingAnim == actionKey;
		}

		public void SetBlink(bool flg)
		{
			m_IsBlink = flg;
		}

		public void SetFacial(int facialID)
		{
			m_FacialID = facialID;
		}
	}
}
