/*
 * Master orb equip screen. It starts from the currently equipped orb, and clicking an orb only
 * changes the locally chosen managed ID and redraws the list. User data is not modified here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// マスターオーブ装備画面. 選んだオーブを装備中として出す (送信は戻る時にステートが行う).
	/// </summary>
	public class MasterEquipUI : MenuUIBase
	{
		[SerializeField]
		private Transform m_Content = null;

		public long CurrentEquipMasterOrbMngID { get; private set; }

		public override void Setup()
		{
			base.Setup();
			CurrentEquipMasterOrbMngID = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetEquipUserMasterOrbMngID();
			Refresh();
		}

		public void OnClickOrb(int index)
		{
			// index follows the order of UserMasterOrbDatas, which Refresh also uses to build the
			// rows.
			CurrentEquipMasterOrbMngID = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserMasterOrbDatas[index].MngID;
			Refresh();
		}

		private void Refresh()
		{
			List<string> texts = new List<string>();
			foreach (UserMasterOrbData orb in SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserMasterOrbDatas)
			{
				// The row for the currently chosen orb gets the " (装備)" mark.
				texts.Add("マスターオーブ" + orb.OrbID + " Lv." + orb.Lv + (orb.MngID == CurrentEquipMasterOrbMngID ? " (装備)" : string.Empty));
			}
			SetListTexts(m_Content, texts);
		}
	}
}
