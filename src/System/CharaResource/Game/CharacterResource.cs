/*
 * Prepares a character without loading any asset: Prepare creates one empty model object named
 * from the resource type and ID plus an empty shadow object, parents both under the owner's
 * transform keeping their local values, hands them to the owner and marks preparation done at
 * once. Voice is never available, and Destroy clears the done flag and the owner.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// キャラのリソース(モデル・影・ボイス).
	/// モデルのリソースはここには無いので、生成はすぐに終わり空のモデルと影を渡す.
	/// </summary>
	public class CharacterResource
	{
		private CharacterHandler	m_Owner;
		private eCharaResourceType	m_ResourceType;
		private int					m_ResourceID;

		private bool				m_IsDonePrepare;

		//ボイスのデータは無い.
		public bool		IsAvailableVoice	{ get { return false; } }
		public string	VoiceCueSheetName	{ get { return string.Empty; } }

		public void Setup(CharacterHandler owner, eCharaResourceType resourceType, int resourceID)
		{
			m_Owner = owner;
			m_ResourceType = resourceType;
			m_ResourceID = resourceID;
		}

		//読み込みを待つものは無い.
		public void Update()
		{
		}

		/// <summary>
		/// 生成. 空のモデルと影をオーナーに付ける.
		/// </summary>
		public void Prepare()
		{
			GameObject model = new GameObject(m_ResourceType + "_" + m_ResourceID);
			model.transform.SetParent(m_Owner.CacheTransform, false);
			m_Owner.SetupCharaModel(new GameObject[] { model });

			GameObject shadow = new GameObject("Shadow");
			shadow.transform.SetParent(m_Owner.CacheTransform, false);
			m_Owner.SetupShadow(shadow);

			m_IsDonePrepare = true;
		}

		public bool IsPreparing()
		{
			return false;
		}

		public bool IsDonePrepare()
		{
			return m_IsDonePrepare;
		}

		public void Destroy()
		{
			m_IsDonePrepare = false;
			m_Owner = null;
		}
	}
}
