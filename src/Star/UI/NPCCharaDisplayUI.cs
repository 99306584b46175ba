/*
 * Shows an NPC image loaded from Resources and requests NPC voices; showing an image activates the
 * object, and PlayOut deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// メニュー等に表示するNPCキャラ.
	/// </summary>
	public class NPCCharaDisplayUI : MonoBehaviour
	{
		[SerializeField]
		private Image m_NpcImage = null;

		public void Setup()
		{
			m_NpcImage.sprite = Resources.Load<Sprite>("Texture/NPC/npc_claire");
			gameObject.SetActive(true);
		}

		public void PlayInVoice(eSoundVoiceControllListDB voiceID)
		{
			SingletonMonoBehaviour<GameSystem>.Inst.VoiceCtrl.Request(eSoundCueSheetDB.Voice_Original_003, voiceID.ToString(), true);
		}

		public void PlayInNpc(NpcIllust.eNpc npc)
		{
			// The path uses the lowercased enum name, so Summon loads Texture/NPC/npc_summon; a
			// missing asset leaves the image without a sprite.
			m_NpcImage.sprite = Resources.Load<Sprite>("Texture/NPC/npc_" + npc.ToString().ToLower());
			gameObject.SetActive(true);
		}

		public void PlayOut()
		{
			gameObject.SetActive(false);
		}
	}
}
