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
	}
}
