using System;

namespace Star
{
	/// <summary>
	/// 中断したバトルの保存データ. サーバーには BattleUtility.BSDToSaveResponse の文字列で預ける.
	/// </summary>
	[Serializable]
	public class BattleSystemData
	{
		public int QuestID = -1;
		public int Phase = -1;		// 進行中のウェーブ(-1:バトル開始前).
	}
}
