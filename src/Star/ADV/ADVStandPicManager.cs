/*
 * Keeps the stand pictures on one ADV stage. Create makes a named child GameObject under the stage
 * with an ADVStandPic already set up and positioned, and lookups match on that GameObject name.
 * Entries are never removed from the list, so destroyed pictures remain as Unity nulls, which the
 * lookups skip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.ADV
{
	/// <summary>
	/// ステージ上の立ち絵. キャラ名(ADVCharacterListDB の m_ADVCharaID)で引く.
	/// </summary>
	public class ADVStandPicManager
	{
		private ADVPlayer m_Player;
		private Transform m_Stage;
		private List<ADVStandPic> m_StandPics = new List<ADVStandPic>();

		public ADVStandPicManager(ADVPlayer player, Transform stage)
		{
			m_Player = player;
			m_Stage = stage;
		}

		// 登場させる.
		public ADVStandPic Create(string chara, Vector3 position)
		{
			ADVStandPic standPic = new GameObject(chara).AddComponent<ADVStandPic>();
			standPic.transform.SetParent(m_Stage, false);
			standPic.Setup(m_Player);
			standPic.SetPosition(position);
			m_StandPics.Add(standPic);
			return standPic;
		}

		// ステージに居なければ null.
		public ADVStandPic GetStandPic(string chara)
		{
			// If two pictures share a name, the first one created is returned.
			return m_StandPics.Find((ADVStandPic sp) => sp != null && sp.name == chara);
		}

		public bool IsPlayingMotion()
		{
			return m_StandPics.Exists((ADVStandPic sp) => sp != null && sp.IsPlayingMotion());
		}

		public void Destroy()
		{
			foreach (ADVStandPic sp in m_StandPics)
			{
				Object.Destroy(sp.gameObject);
			}
		}

		public bool IsDestroyed()
		{
			// Unity's Object.Destroy takes effect after the current frame, so this becomes true a
			// frame after Destroy. An empty list counts as destroyed.
			return m_StandPics.TrueForAll((ADVStandPic sp) => sp == null);
		}
	}
}
