/*
 * Holds the items dropped by one wave entry in a Unity-serializable list. Setup rolls each
 * configured slot independently against its probability plus a bonus and appends each hit. Results
 * are read back by count and index. GetTreasureBoxIndex looks up each drop's rarity in the item DB
 * and returns the highest chest tier from 0 to 2, or -1.
 */
using System;
using System.Collections.Generic;
using Galvitia;
using UnityEngine;

namespace Star
{
	[Serializable]
	public class BattleDropItems
	{
		public BattleDropItem[]	Items;
	}

	[Serializable]
	public class BattleDropItem
	{
		[Serializable]
		public class DropData
		{
			public int ID;
			public int Num;
		}
		[SerializeField]	private List<DropData>	Datas = new List<DropData>();

		//================================================================
		//ドロップがあるかどうか
		public bool IsDrop()
		{
			if(GetDropDataNum() > 0) return true;
			return false;
		}

		//------------------------------------------------
		//ドロップデータの数を取得
		public int GetDropDataNum()
		{
			return Datas.Count;
		}

		//------------------------------------------------
		//インデックス指定でデータの取得
		public DropData GetDropDataAt(int index)
		{
			return Datas[index];
		}

		//================================================================
		//抽出
		public void Setup(ref QuestWaveDropItemDB_Param ref_param, float probAdd)
		{
			// The ID, probability and count arrays are read in parallel by the same index. Setup
			// appends to Datas without clearing it, so a second call adds to the drops from the
			// first.
			for (int i = 0; i < ref_param.m_DropItemIDs.Length; ++i)
			{
				int ID = ref_param.m_DropItemIDs[i];
				// An ID of -1 marks an empty slot; it is skipped without a random roll.
				if(ID == -1) continue;

				// Probability 30 with probAdd 10 drops when the roll is at most 40; a total of 100
				// or more always drops.
				float prob = UnityEngine.Random.Range(0.0f, 100.0f);
				float dropProb = ref_param.m_DropProbabilitys[i] + probAdd;
				if(prob <= dropProb)
				{
					//ドロップ
					DropData data = new DropData();
					data.ID = ref_param.m_DropItemIDs[i];
					// A configured count of 0 or less still yields one item.
					data.Num = Mathf.Max(1, ref_param.m_DropItemNums[i]);
					Datas.Add(data);
				}
			}
		}

		//================================================================
		//ドロップした報酬の中で最も等級の高い宝箱のインデックスを取得する
		public int GetTreasureBoxIndex()
		{
			// Starting at -1 makes an empty drop list return -1; drops of Star2 and Star4 items
			// give max(0, 1) = 1.
			int max = -1;

			for (int i = 0; i < Datas.Count; ++i)
			{
				int index = ConvertItemIdToTreasureBoxIndex(Datas[i].ID);
				if(index > max)
				{
					max = index;
				}
			}

			return max;
		}

		//------------------------------------------------
		//宝箱のインデックスに変換
		public static int ConvertItemIdToTreasureBoxIndex(int itemID)
		{
			// -1 returns early without a DB lookup.
			if(itemID == -1) return -1;
			return ConvertRareToTreasureBoxIndex((eRare)ItemListDB_Ext.GetParam(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ItemListDB, itemID).m_Rare);
		}

		//------------------------------------------------
		//宝箱の番号に変換
		public static int ConvertRareToTreasureBoxIndex(eRare rare)
		{
			switch(rare)
			{
				case eRare.Star1:
				case eRare.Star2:
					return 0;
				case eRare.Star3:
				case eRare.Star4:
					return 1;
				case eRare.Star5:
					return 2;
				default:
					// Any rarity outside Star1 to Star5 gets -1, the same as no chest.
					return -1;
			}
		}
	}
}
