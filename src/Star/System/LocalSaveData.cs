/*
 * Keeps small per-device settings as one JSON string in PlayerPrefs. Inst loads it lazily on first
 * access and falls back to defaults when nothing is stored. JsonUtility serializes the public
 * fields, and changes persist only after Save is called.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 端末に保存するデータ (PlayerPrefs).
	/// </summary>
	public class LocalSaveData
	{
		private const string KEY = "LocalSaveData";

		private static LocalSaveData s_Inst;

		public static LocalSaveData Inst
		{
			get
			{
				if (s_Inst == null)
				{
					string json = PlayerPrefs.GetString(KEY, null);
					s_Inst = string.IsNullOrEmpty(json) ? new LocalSaveData() : JsonUtility.FromJson<LocalSaveData>(json);
				}
				return s_Inst;
			}
		}

		// 端末のUUID (サーバー登録で受け取る).
		public string UUID;

		// バトル前のADVを、見たことがあれば飛ばす.
		public bool ADVSkipOnBattle;

		// 編成で選んでいたパーティ.
		public int SelectedPartyIndex;

		// 出したことのあるチュートリアルTips.
		public System.Collections.Generic.List<int> OccurredTipsIDs = new System.Collections.Generic.List<int>();

		public void Save()
		{
			PlayerPrefs.SetString(KEY, JsonUtility.ToJson(this));
			// Writes PlayerPrefs to disk right away instead of waiting for the application to
			// quit.
			PlayerPrefs.Save();
		}
	}
}
