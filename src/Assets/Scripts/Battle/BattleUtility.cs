/*
 * Holds static helpers for setting up a battle and saving its state, plus serializable records
 * that describe the events of a skill action. BattleUtility reads its tables from the database
 * manager held by the GameSystem singleton. Quest data yields a BattleOccurEnemy, and its waves
 * feed CreateScheduleDropItems, with the bonus from CalcDropItemProbAdd passed in as probAdd.
 * BSDToSaveResponse turns battle state into a compact string, SaveResponseToBSD reads it back, and
 * GetQuestIDFromSaveResponse reuses that decoding. The SkillActionEvent_ subclasses hold data
 * only, while SkillActionInfo_DamageEffect builds an effect ID from its type and grade.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace Star
{
	/// <summary>
	/// Battleで汎用的に使いそうな物の共通化.
	/// </summary>
	public static class BattleUtility
	{
		/// <summary>
		/// Fetches the BattleDefineDB on first access and keeps it in m_CacheBtlDefDB, so later
		/// reads skip the singleton lookup; a null result is not cached as found, so the lookup is
		/// simply retried on the next access.
		/// </summary>
		private static BattleDefineDB CacheBtlDefDB
		{
			get
			{
				if( m_CacheBtlDefDB == null )
				{
					m_CacheBtlDefDB = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.BattleDefineDB;
				}
				return m_CacheBtlDefDB;
			}
		}
	
		/// <summary>
		/// BattleDefineから所定の値を取る.
		/// </summary>
		public static float DefVal( eBattleDefineDB def )
		{
			// Indexes m_Params by the enum's integer value, so the params array must be ordered to
			// match eBattleDefineDB.
			return CacheBtlDefDB.m_Params[ (int)def ].m_Value;
		}

		/// <summary>
		/// Static, so once filled it stays cached for every later battle.
		/// </summary>
		private static BattleDefineDB m_CacheBtlDefDB = null;

		/// <summary>
		/// バトル用データから、キャラ表示名を取得し、バトルデータに設定しておく.
		/// これはResource上のデータでは無く、データベースの都合上
		/// 事前取得しておく必要がある.
		/// </summary>
		public static void SetupCharaNameOnBattle( List<CharacterHandler> charas )
		{
			if( charas == null )
			{
				return;
			}


			DatabaseManager dbmng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			for ( int i = 0; i < charas.Count; i++ )
			{
				CharacterHandler ch = charas[i];
				// Null slots are skipped, and the remaining entries are still named.
				if ( ch == null )
				{
					continue;
				}

				// ユーザー操作キャラか？そうでなければ敵キャラ.
				if ( ch.IsUserControl )
				{
					// Player-controlled characters are named from CharaListDB by CharaID; every
					// other character is treated as an enemy and named from QuestEnemyListDB,
					// which stores the name in m_CharaName rather than m_Name.
					CharacterListDB_Param prm = dbmng.CharaListDB.GetParam( ch.CharaID );
					ch.CharaBattle.Name = prm.m_Name;
				}
				else
				{
					QuestEnemyListDB_Param prm = dbmng.QuestEnemyListDB.GetParam( ch.CharaID );
					ch.CharaBattle.Name = prm.m_CharaName;
				}
			}
		}

		public static string GetBattleBgResourcePath( int bgID)
		{
			// The ID is appended as plain decimal text, so bgID 12 gives
			// "Battle/BattleBG/BattleBG_12.muast".
			StringBuilder sb = new StringBuilder();
			sb.Append("Battle/BattleBG/BattleBG_");
			sb.Append( bgID);
			sb.Append(".muast");

			return sb.ToString();
		}

		public static int[] GetBorderFromSkillLvs()
		{
			// Reads the three skill-level borders in the order 0, 1, 2; each float is cast to int,
			// which truncates toward zero, so 2.9 becomes 2.
			int[] tbl = new int[]{ (int)BattleUtility.CacheBtlDefDB.m_Params[(int)eBattleDefineDB.BorderFromSkillLv_0].m_Value,
				(int)BattleUtility.CacheBtlDefDB.m_Params[(int)eBattleDefineDB.BorderFromSkillLv_1].m_Value,
				(int)BattleUtility.CacheBtlDefDB.m_Params[(int)eBattleDefineDB.BorderFromSkillLv_2].m_Value, };
			return tbl;
		}

		public static void CreateOccurEnemy( ref QuestListDB_Param questParam
			, out BattleOccurEnemy out_occurEnemy
		)
		{
			QuestWaveListDB wdb = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.QuestWaveListDB;
			QuestWaveRandomListDB rdb = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.QuestWaveRandomListDB;

			// A new BattleOccurEnemy is always created here and filled through Setup from the
			// quest row and both wave tables.
			out_occurEnemy = new BattleOccurEnemy();
			out_occurEnemy.Setup( ref questParam, ref wdb, ref rdb );

		}

		public static void CreateScheduleDropItems( BattleOccurEnemy occurEnemy
			, float probAdd
			, out List<BattleDropItems> out_scheduleDropItems
		)
		{
			// The list is created before anything else, so it is empty rather than null when the
			// enemy has no waves.
			out_scheduleDropItems = new List<BattleDropItems>();

			QuestWaveDropItemDB db = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.QuestWaveDropItemDB;
			List<BattleOccurEnemy.OneWave> waves = occurEnemy.GetWaves();
			if ( waves != null )
			{
				for ( int i = 0; i < waves.Count; i++ )
				{
					BattleOccurEnemy.OneWave wv = waves[i];

					BattleDropItems di = new BattleDropItems();
					// There is one drop slot per enemy, and the index matches m_Enemies, so slot j
					// belongs to enemy j.
					di.Items = new BattleDropItem[wv.m_Enemies.Count];
					for ( int j = 0; j < di.Items.Length; j++ )
					{
						BattleDropItem dip = new BattleDropItem();
						int dropID = wv.m_Enemies[j].m_DropID;
						// A drop ID of -1 marks an enemy with no drop; its slot keeps a default
						// BattleDropItem on which Setup is never called.
						if ( dropID != -1 )
						{
							QuestWaveDropItemDB_Param prm
								= db.GetParam( dropID );
							dip.Setup( ref prm, probAdd );
						}
						di.Items[j] = dip;
					}
					out_scheduleDropItems.Add( di );
				}
			}
		}


		public static float CalcDropItemProbAdd( List<int> charaIDs, ref QuestListDB_Param questParam )
		{
			float prob = 0f;
			// The quest lists its bonus character IDs as one string separated by ';'. Pieces that
			// fail to parse, such as the empty piece after a trailing ';', are skipped.
			if ( !string.IsNullOrEmpty( questParam.m_ItemDropCorrectCharaIDs ) )
			{
				string[] slt = questParam.m_ItemDropCorrectCharaIDs.Split(';');
				for ( int i = 0; i < slt.Length; i++ )
				{
					int id = 0;
					if ( int.TryParse( slt[i], out id ) )
					{
						bool isHit = false;
						for ( int j = 0; j < charaIDs.Count; j++ )
						{
							if ( charaIDs[j] == id )
							{
								// 参加キャラにいた.
								isHit = true;
								break;
							}
						}
						// The bonus is applied once, not summed. For "10;20" and a party of {20,
						// 5}, ID 10 misses, ID 20 hits, and the result is
						// m_ItemDropProbabilityAdd. With no match the result stays 0.
						if ( isHit )
						{
							prob = questParam.m_ItemDropProbabilityAdd;
							break;
						}
					}
				}
			}

			return prob;
		}

		public static string BSDToSaveResponse(BattleSystemData bsd)
		{
			try
			{
				if (bsd == null)
				{
					return string.Empty;
				}
				string json = JsonUtility.ToJson(bsd);
				// JsonUtility output is wrapped in braces. The first and last characters are cut
				// so that only the inner fields are compressed, and SaveResponseToBSD puts the
				// braces back.
				json = json.Remove(0, 1);
				json = json.Remove(json.Length - 1, 1);

				string save = Base64Compress.Base64CompressFromString(json);
                return save;
			}
			catch (Exception e)
			{
				// Any failure while serializing or compressing is logged and returns an empty
				// string, the same value a null input gives.
				Debug.LogFormat("BSDToSaveResponse except:{0}", e);
				return string.Empty;
			}
		}

		public static BattleSystemData SaveResponseToBSD(string save)
		{
			try
			{
				// A null or empty input returns null, and so does any failure while decompressing
				// or parsing below.
				if (string.IsNullOrEmpty(save))
				{
					return null;
				}
				string json = Base64Compress.StringFromBase64Compress(save);
				json = "{" + json + "}";
				BattleSystemData bsd = JsonUtility.FromJson<BattleSystemData>(json);
				return bsd;
			}
			catch (Exception e)
			{
				Debug.LogFormat("SaveResponseToBSD except:{0}", e);
				return null;
			}
		}

		public static int GetQuestIDFromSaveResponse(string save)
		{
			BattleSystemData data = SaveResponseToBSD(save);
			if (data != null)
			{
				return data.QuestID;
			}
			// -1 means the save string was empty or could not be decoded.
			return -1;
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionInfo_DamageEffect
	{
		public byte m_Grade;
		public eDmgEffectType m_EffectType = eDmgEffectType.None;
		public eDmgEffectSeType m_SeType = eDmgEffectSeType.None;

		public static readonly byte[] DAMAGE_EFFECT_RANGE = new byte[2]{ 0, 3 };

		public string TempEffectID
		{
			get
			{
				switch ( m_EffectType )
				{
					case eDmgEffectType.PL_Single:
						// The grade is padded to two digits, so grade 3 gives
						// "ef_btl_dmg_single_03".
						return string.Format("ef_btl_dmg_single_{0:D2}", m_Grade );
					case eDmgEffectType.PL_All:
						// The all-target player effect always uses the Fire element's part of the
						// ID.
						return string.Format("ef_btl_dmg_all_{0}_{1:D2}",
							SkillActionUtility.ConvertEffectID_element( eElementType.Fire ), m_Grade );
					// The four enemy attack types share one pattern, and ConvertEffectID_dmgEnemy
					// supplies the part that differs for each type.
					case eDmgEffectType.EN_Slash:
					case eDmgEffectType.EN_Blow:
					case eDmgEffectType.EN_Bite:
					case eDmgEffectType.EN_Claw:
						return string.Format("ef_btl_dmg_enemy_attack_{0}_{1:D2}",
							SkillActionUtility.ConvertEffectID_dmgEnemy( m_EffectType ), m_Grade );

					case eDmgEffectType.None:
					default:
						// None and any type not listed here give an empty ID.
						return string.Empty;
				}
			}
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_Solve : SkillActionEvent_Base
	{
		public byte m_Index;
		public float m_Option_0;
		[Tooltip("効果が「攻撃」の場合、ダメージエフェクトを発生するか")]
		public bool m_IsEnableDamageEffect;

		/// <summary>
		/// This holds the type and grade from which TempEffectID builds the effect name.
		/// </summary>
		public SkillActionInfo_DamageEffect m_DamageEffect;
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_DamageAnim : SkillActionEvent_Base
	{
		public SkillActionEvent_DamageAnim()
		{
		}
	}

}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_DamageEffect : SkillActionEvent_Base
	{
		public SkillActionInfo_DamageEffect m_DamageEffect;

		public SkillActionEvent_DamageEffect()
		{
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_EffectPlay : SkillActionEvent_Base
	{
		public string m_EffectID;
		public eSkillActionEffectPosType m_TargetPosType;
		public eSkillActionLocatorType m_TargetPosLocatorType;
		public Vector2 m_TargetPosOffset;

		public SkillActionEvent_EffectPlay() : base()
		{
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_EffectAttach : SkillActionEvent_Base
	{
		public string m_EffectID;
		/// <summary>
		/// An EffectDetach event carries a field of the same short type and name.
		/// </summary>
		public short m_UniqueID;
		public eSkillActionEffectAttachTo m_AttachTo;
		public eSkillActionLocatorType m_AttachToLocatorType;
		public Vector2 m_PosOffset;

		public SkillActionEvent_EffectAttach() : base()
		{
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_EffectDetach : SkillActionEvent_Base
	{
		public short m_UniqueID;

		public SkillActionEvent_EffectDetach()
		{
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_TrailAttach : SkillActionEvent_Base
	{
		public string m_EffectID;
		public short m_UniqueID;
		public eSkillActionTrailAttachTo m_AttachTo;
		public eSkillActionLocatorType m_AttachToLocatorType;
		public Vector2 m_PosOffset;
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_TrailDetach : SkillActionEvent_Base
	{
		/// <summary>
		/// This matches the m_UniqueID field of TrailAttach in type and name.
		/// </summary>
		public short m_UniqueID;

		public SkillActionEvent_TrailDetach()
		{
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_WeaponVisible : SkillActionEvent_Base
	{
		public bool m_IsLeftWeapon;
		public bool m_IsVisible;
		public bool m_IsPosReset;
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_WeaponReset : SkillActionEvent_Base
	{
		public SkillActionEvent_WeaponReset()
		{
		}
	}

}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_PlaySE : SkillActionEvent_Base
	{
		public string m_CueName;
		public SkillActionEvent_PlaySE() : base()
		{
		}
	}
}

namespace Star
{
	[Serializable]
	public class SkillActionEvent_PlayVoice : SkillActionEvent_Base
	{
		public string m_VoiceCueName;
		public SkillActionEvent_PlayVoice() : base()
		{
		}
	}
}

namespace Star
{
	/// <summary>
	/// This is the common base of every SkillActionEvent_ class here, and each of them inherits
	/// m_Frame from it.
	/// </summary>
	[Serializable]
	public class SkillActionEvent_Base
	{
		/// <summary>
		/// フレーム数.
		/// </summary>
		public int m_Frame;
	}
}
