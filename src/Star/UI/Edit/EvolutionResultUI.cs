/*
 * Evolution result screen. It shows the source and destination names joined by an arrow, and plays
 * out on close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// 進化の結果画面. 進化前と後のキャラの名前を出す. 閉じるボタンでアウトする.
	/// </summary>
	public class EvolutionResultUI : MenuUIBase
	{
		[SerializeField]
		private Text m_NameText = null;

		public void Setup(EditMain.EvolutionResultData data)
		{
			base.Setup();
			CharacterListDB db = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaListDB;
			// Reads as "SourceName → DestName".
			m_NameText.text = db.GetParam(data.m_SrcCharaID).m_Name + " → " + db.GetParam(data.m_DestCharaID).m_Name;
		}

		public void OnClickCloseButton()
		{
			PlayOut();
		}
	}
}
