/*
 * Declares record types for data tables plus a few quest and store constants. They have only
 * public fields, with no methods or checks. Most structs are marked Serializable, and each table
 * row is one *_Param value. Rows holding several entries nest an array of a matching *_Data
 * struct. Because these are structs, a default instance carries zero numbers and null strings and
 * arrays, so any reader has to handle null arrays.
 */
using System;

namespace Star
{
	[Serializable]
	public struct MoviePlayListDB_Param
	{
		public string m_FileName;
	}

	[Serializable]
	public struct PopUpStateIconListDB_Param
	{
		public int m_PopUpType;
		public int m_StateIconType;
		public string[] m_Text;
	}

	[Serializable]
	public struct ProfileVoiceListDB_Param
	{
		public string m_CueName;
		public string m_Category;
		public string m_Title;
		public int m_Friendship;
	}

	[Serializable]
	public struct QuestADVTriggerDB_Param
	{
		public int m_TriggerType;
		public int m_TriggerID;
		public int m_AdvID;
	}

	public static class QuestDefine
	{
		public enum eDifficulty
		{
			Normal = 0,
			Hard = 1,
			Star = 2,
			Num = 3
		}

		public enum eClearRank
		{
			None = 0,
			Star1 = 1,
			Star2 = 2,
			StarMax = 3,
			Num = 4
		}

		public enum eReturnLogAdd
		{
			Success = 0,
			StaminaIsShort = 1,
			QuestOutOfPerod = 2,
			QuestOrderLimit = 3,
			ItemIsShort = 4,
			Unknown = 5
		}

		/// <summary>
		/// This enum and eReturnLogAdd agree on 0 and 1 but differ from 2 upward (KeyItemIsShort
		/// here, QuestOutOfPerod there), so a value of one cannot be read as the other.
		/// </summary>
		public enum eQuestLogAddResult
		{
			Success = 0,
			StaminaIsShort = 1,
			KeyItemIsShort = 2,
			AnyExConditionError = 3
		}

		/// <summary>
		/// Repeats eDifficulty.Num (3) as a compile-time constant. Nothing links the two, so adding
		/// a difficulty means changing both.
		/// </summary>
		public const int DIFFICULTY_NUM = 3;

		public const int STORY_EVENT_TYPE = -1;
	}

	[Serializable]
	public struct QuestWaveDropItemDB_Param
	{
		public int m_ID;
		/// <summary>
		/// The three arrays are separate fields and nothing here keeps their lengths equal, so
		/// indexing them together requires checking each length.
		/// </summary>
		public int[] m_DropItemIDs;
		public int[] m_DropItemNums;
		public float[] m_DropProbabilitys;
	}

	/// <summary>
	/// Takes no arguments and returns nothing. Invoking an instance that is null throws
	/// NullReferenceException.
	/// </summary>
	public delegate void RefreshCallback();

	[Serializable]
	public struct RetireTipsListDB_Data
	{
		public int m_ImageID;
		public string m_Title;
		public string m_Text;
	}

	[Serializable]
	public struct RetireTipsListDB_Param
	{
		public int m_ID;
		public RetireTipsListDB_Data[] m_Datas;
	}

	/// <summary>
	/// Not marked Serializable, unlike most structs here, so serializers that require that
	/// attribute do not handle it. The same holds for RoomWakeUpKey.
	/// </summary>
	public struct RoomAnimAccessKey
	{
		public uint m_AccessKey;
		public string[] m_KeyName;
	}

	[Serializable]
	public struct RoomListDB_Param
	{
		public int m_ID;
		public int m_BgID;
		public int m_WallID;
		public int m_FloorID;
	}

	public struct RoomWakeUpKey
	{
		public RoomCharaActMode.eMode m_Type;
		public float m_Percent;
	}

	[Serializable]
	public struct SceneInfoListDB_Param
	{
		public int m_SceneID;
		public string m_ResourceName;
		public string m_SceneName;
	}

	[Serializable]
	public struct ScheduleHolydayDB_Param
	{
		public int m_ID;
		/// <summary>
		/// Year is a short, and month and day are bytes, so they are limited to -32768..32767 and
		/// 0..255. Nothing here checks for a valid calendar date.
		/// </summary>
		public short m_OptionGroup;
		public short m_Year;
		public byte m_Month;
		public byte m_Day;
	}

	[Serializable]
	public struct SkillContentAndEffectCombiDB_Param
	{
		/// <summary>
		/// A byte, so IDs are limited to 0–255.
		/// </summary>
		public byte m_ID;
		public float[] m_Thresholds;
	}

	[Serializable]
	public struct SkillContentListDB_Data
	{
		/// <summary>
		/// An sbyte, so the value ranges from -128 to 127.
		/// </summary>
		public sbyte m_SkillLvCoef;
		public int m_Target;
		public int m_Type;
		public float[] m_Args;
	}

	[Serializable]
	public struct SkillContentListDB_Param
	{
		public int m_ID;
		public SkillContentListDB_Data[] m_Datas;
	}

	[Serializable]
	public struct SkillExpDB_Param
	{
		public int m_ID;
		public int m_Lv;
		/// <summary>
		/// A uint here but an int in WeaponExpDB_Param, so values above int.MaxValue fit only here.
		/// Copying between the two needs a checked conversion.
		/// </summary>
		public uint m_NextExp;
	}

	[Serializable]
	public struct SkillLvCoefDB_Param
	{
		/// <summary>
		/// Nothing enforces that m_LvRangeMin is at most m_LvRangeMax.
		/// </summary>
		public int m_LvRangeMin;
		public int m_LvRangeMax;
		public float[] m_Coefs;
	}

	[Serializable]
	public struct SoundBgmListDB_Param
	{
		public int m_ID;
		public string m_CueName;
		public int m_CueSheetID;
	}

	[Serializable]
	public struct SoundCueSheetDB_Param
	{
		public string m_CueSheet;
		public string m_ACB;
		public string m_AWB;
	}

	[Serializable]
	public struct SoundHomeBgmListDB_Param
	{
		/// <summary>
		/// Start and end are kept as raw strings, with no parsing or format check in this struct.
		/// </summary>
		public string m_StartAt;
		public string m_EndAt;
		public int m_CueID;
	}

	[Serializable]
	public struct SoundSeListDB_Param
	{
		public int m_ID;
		public string m_CueName;
		public int m_CueSheetID;
	}

	[Serializable]
	public struct SoundVoiceControllListDB_Param
	{
		public int m_ID;
		public SoundVoiceControllListDB_Data[] m_Datas;
	}

	[Serializable]
	public struct SoundVoiceListDB_Param
	{
		public int m_ID;
		public string m_CueName;
	}

	[Serializable]
	public struct StarDefineDB_Param
	{
		public int m_ID;
		public float m_Value;
	}

	public static class StoreDefine
	{
		public enum eUIType
		{
			Normal = 0,
			FirstOnly = 1
		}
	}

	[Serializable]
	public struct Text_CommonDB_Param
	{
		public int m_ID;
		public string m_Text;
	}

	/// <summary>
	/// Same layout as Text_CommonDB_Param but a separate type, so a value of one cannot be assigned
	/// to the other without copying the fields.
	/// </summary>
	[Serializable]
	public struct Text_MessageDB_Param
	{
		public int m_ID;
		public string m_Text;
	}

	[Serializable]
	public struct TipsDB_Param
	{
		public int m_ID;
		public int m_Category;
		public string m_Title;
		public string m_Text;
	}

	[Serializable]
	public struct TownObjectBuffDB_Data
	{
		public int m_TargetConditionType;
		public int m_TargetCondition;
		public int m_BuffType;
		public float[] m_Value;
	}

	[Serializable]
	public struct TownObjectBuffDB_Param
	{
		public int m_ID;
		public TownObjectBuffDB_Data[] m_Datas;
	}

	[Serializable]
	public struct TownObjectBuildSubCodeDB_Param
	{
		public int m_ID;
		public ushort m_Category;
		public int m_ActionNo;
		public ushort m_ExtentionScriptID;
		public int m_ExtentionFunKey;
	}

	[Serializable]
	public struct TownShopListDB_Param
	{
		public int m_ID;
	}

	[Serializable]
	public struct TutorialMessageListDB_Param
	{
		public int m_ID;
		public int m_Position;
		public string m_Text;
	}

	[Serializable]
	public struct TutorialTipsListDB_Data
	{
		public int m_ImageID;
		public string m_Title;
		public string m_Text;
	}

	[Serializable]
	public struct TutorialTipsListDB_Param
	{
		public int m_ID;
		/// <summary>
		/// These flags are bytes, not bools, so any value from 0 to 255 can appear. A test against
		/// 0 covers every non-zero value, while a test against 1 does not.
		/// </summary>
		public byte m_IsAPI;
		public byte m_IsCloseAfterViewAllPages;
		public TutorialTipsListDB_Data[] m_Datas;
	}

	[Serializable]
	public struct TweetListDB_Param
	{
		public int m_ID;
		public string m_Text;
		public string m_VoiceCueName;
		public int m_Category;
	}

	[Serializable]
	public struct UniqueSkillSoundDB_Data
	{
		public int m_PlayFrame;
		public string m_CueID;
	}

	[Serializable]
	public struct UniqueSkillSoundDB_Param
	{
		public string m_CueSheet;
		public UniqueSkillSoundDB_Data[] m_Datas;
	}

	[Serializable]
	public struct WeaponExpDB_Param
	{
		public int m_ID;
		public int m_Lv;
		public int m_NextExp;
		public int m_UpgradeAmount;
	}

	[Serializable]
	public struct WebDataListDB_Param
	{
		public int m_ID;
		public string m_WebAdress;
	}

	[Serializable]
	public struct WordLibraryListDB_Param
	{
		public string m_TitleName;
		public string m_Descript;
	}
}
