/*
 * Declares the shared enumerations of the Star namespace. Each one is a plain set of named integer
 * constants with no behavior. Many end in a Num or Max member whose value equals the count of
 * entries before it, and reserved placeholder members keep blocks of values at fixed offsets. Most
 * values are explicit, so inserting or reordering members shifts values only in the enums that
 * leave them implicit. Renumbering any member changes every integer already stored under that
 * name.
 */
namespace Star
{
	/// <summary>
	/// Num = 5 counts None through Cross (0 to 4). Test = 1000 sits far outside that range, so a
	/// loop from 0 up to Num never reaches it.
	/// </summary>
	public enum eADVCategory
	{
		None = 0,
		Story = 1,
		Event = 2,
		Chara = 3,
		Cross = 4,
		Num = 5,
		Test = 1000
	}

	/// <summary>
	/// Members have no explicit values, so StandPic is 0 and Face is 1. Inserting a member above
	/// Face shifts Face's value.
	/// </summary>
	public enum eADVCharaListPicType
	{
		StandPic,
		Face
	}

	/// <summary>
	/// Story and Event hold the same values (1 and 2) as in eADVCategory, so an int cast between
	/// the two enums keeps them. Num here is 3, though, not 5.
	/// </summary>
	public enum eADVLibraryCategory
	{
		None = 0,
		Story = 1,
		Event = 2,
		Num = 3
	}

	public enum eADVMotAction
	{
		None = 0,
		Move = 1,
		Scale = 2
	}

	public enum eActionAggregationState
	{
		Wait = 0,
		Play = 1,
		Finish = 2
	}

	/// <summary>
	/// None = 0 lies below the three age bands, so a zero-initialized field reads as None.
	/// </summary>
	public enum eAgeType
	{
		None = 0,
		Age15 = 1,
		Age16_19 = 2,
		Age20 = 3
	}

	/// <summary>
	/// Values fall in three blocks: Self at 0–20 (21 values), MyParty at 21–41 (21 values) and
	/// TgtParty at 42–67 (26 values). Reserve slots pad each block.
	/// </summary>
	public enum eBattleAICommandConditionType
	{
		Self_HpRange = 0,
		Self_StateAbnormal = 1,
		Self_StatusChange = 2,
		Self_ChargeCount = 3,
		Self_Reserve_4 = 4,
		Self_Reserve_5 = 5,
		Self_Reserve_6 = 6,
		Self_Reserve_7 = 7,
		Self_Reserve_8 = 8,
		Self_Reserve_9 = 9,
		Self_Reserve_10 = 10,
		Self_Reserve_11 = 11,
		Self_Reserve_12 = 12,
		Self_Reserve_13 = 13,
		Self_Reserve_14 = 14,
		Self_Reserve_15 = 15,
		Self_Reserve_16 = 16,
		Self_Reserve_17 = 17,
		Self_Reserve_18 = 18,
		Self_Reserve_19 = 19,
		Self_Reserve_20 = 20,
		/// <summary>
		/// MyParty_AliveNum opens the second block at 21, so Self_Reserve_20 = 20 is the last self
		/// slot. Renaming a reserve member into a real condition leaves every later value
		/// unchanged.
		/// </summary>
		MyParty_AliveNum = 21,
		MyParty_Reserve_1 = 22,
		MyParty_Reserve_2 = 23,
		MyParty_Reserve_3 = 24,
		MyParty_Reserve_4 = 25,
		MyParty_Reserve_5 = 26,
		MyParty_Reserve_6 = 27,
		MyParty_Reserve_7 = 28,
		MyParty_Reserve_8 = 29,
		MyParty_Reserve_9 = 30,
		MyParty_Reserve_10 = 31,
		MyParty_Reserve_11 = 32,
		MyParty_Reserve_12 = 33,
		MyParty_Reserve_13 = 34,
		MyParty_Reserve_14 = 35,
		MyParty_Reserve_15 = 36,
		MyParty_Reserve_16 = 37,
		MyParty_Reserve_17 = 38,
		MyParty_Reserve_18 = 39,
		MyParty_Reserve_19 = 40,
		MyParty_Reserve_20 = 41,
		/// <summary>
		/// The target-party block holds six named conditions (42–47) ahead of its twenty reserves.
		/// </summary>
		TgtParty_AliveNum = 42,
		TgtParty_StateAbnormalCount = 43,
		TgtParty_NormalAttackUseCount = 44,
		TgtParty_SkillUseCount = 45,
		TgtParty_TogetherAttackUseCount = 46,
		TgtParty_MemberChangeCount = 47,
		TgtParty_Reserve_1 = 48,
		TgtParty_Reserve_2 = 49,
		TgtParty_Reserve_3 = 50,
		TgtParty_Reserve_4 = 51,
		TgtParty_Reserve_5 = 52,
		TgtParty_Reserve_6 = 53,
		TgtParty_Reserve_7 = 54,
		TgtParty_Reserve_8 = 55,
		TgtParty_Reserve_9 = 56,
		TgtParty_Reserve_10 = 57,
		TgtParty_Reserve_11 = 58,
		TgtParty_Reserve_12 = 59,
		TgtParty_Reserve_13 = 60,
		TgtParty_Reserve_14 = 61,
		TgtParty_Reserve_15 = 62,
		TgtParty_Reserve_16 = 63,
		TgtParty_Reserve_17 = 64,
		TgtParty_Reserve_18 = 65,
		TgtParty_Reserve_19 = 66,
		TgtParty_Reserve_20 = 67,
		/// <summary>
		/// Num = 69 is one past Flag, so it is the count of every value from 0 to 68.
		/// </summary>
		Flag = 68,
		Num = 69
	}

	public enum eBattleAICommandTargetSingleConditionType
	{
		Dying = 0,
		Element = 1,
		Class = 2,
		StateAbnormal = 3,
		WeakElement = 4,
		Num = 5
	}

	/// <summary>
	/// None = 0 and Any = 1 are the only choices, and Num = 2 is their count.
	/// </summary>
	public enum eBattleAIConditionStateAbnomral
	{
		None = 0,
		Any = 1,
		Num = 2
	}

	public enum eBattleAIPatternChangeConditionType
	{
		DeadCount = 0,
		Num = 1
	}

	/// <summary>
	/// Members are distinct indexes from 0 to 63 with no gaps, and Max = 64 is their count, so a
	/// table indexed by these values needs 64 entries.
	/// </summary>
	public enum eBattleDefineDB
	{
		OrderValueBaseMin = 0,
		OrderValueBaseMax = 1,
		OrderValueDecreaseStart = 2,
		OrderValueDecreaseInterval = 3,
		OrderValueMin = 4,
		OrderValueMax = 5,
		MemberChangeRecast = 6,
		DamageRandMin = 7,
		DamageRandMax = 8,
		RecoverBonusMin = 9,
		RecoverBonusMax = 10,
		RecoverBonusInterval = 11,
		RecoverBonusPlus = 12,
		RecoverBonusSameElement = 13,
		GuardCoef = 14,
		ElementCoefRegist = 15,
		ElementCoefWeak = 16,
		ElementCoefRegistMin = 17,
		ElementCoefRegistMax = 18,
		ElementCoefDefaultMin = 19,
		ElementCoefDefaultMax = 20,
		ElementCoefWeakMin = 21,
		ElementCoefWeakMax = 22,
		CriticalProbablityMax = 23,
		CriticalStrongElementCoef = 24,
		CriticalCoef = 25,
		CriticalAdjustmentCoef = 26,
		TogetherCharge_OnAttack = 27,
		TogetherCharge_OnAttack_weak = 28,
		TogetherCharge_OnAttack_regist = 29,
		TogetherCharge_OnAttackCriticalCoef = 30,
		TogetherCharge_OnDamage = 31,
		TogetherCharge_OnDamage_weak = 32,
		TogetherCharge_OnDamage_regist = 33,
		TogetherCharge_OnStun = 34,
		TogetherAttackChainCoef_0 = 35,
		TogetherAttackChainCoef_1 = 36,
		TogetherAttackChainCoef_2 = 37,
		StateAbnormalConfusion_Turn = 38,
		StateAbnormalParalysis_Turn = 39,
		StateAbnormalParalysis_CancelProbability = 40,
		StateAbnormalPoison_Turn = 41,
		StateAbnormalPoison_DamageRatio = 42,
		StateAbnormalBearish_Turn = 43,
		StateAbnormalSleep_Turn = 44,
		StateAbnormalSleep_LoadFactor = 45,
		StateAbnormalUnhappy_Turn = 46,
		StateAbnormalSilence_Turn = 47,
		StateAbnormalIsolation_Turn = 48,
		HateValueMin = 49,
		HateValueMax = 50,
		HateAIConditionCoef = 51,
		HateValueJoin1 = 52,
		DyingHpRatio = 53,
		RegistedFriendTurn = 54,
		UnregistedFriendTurn = 55,
		StunValueMax = 56,
		StunAdditiveOrderValueRatioWhenStun = 57,
		StunAdditiveOrderValueRatioWhenAttacked = 58,
		StunDecreaseValueOnTurnStart = 59,
		BorderFromSkillLv_0 = 60,
		BorderFromSkillLv_1 = 61,
		BorderFromSkillLv_2 = 62,
		/// <summary>
		/// Adding an entry after DamageDiv without raising Max leaves Max unequal to the entry
		/// count.
		/// </summary>
		DamageDiv = 63,
		Max = 64
	}

	/// <summary>
	/// Area, Contents, Buf and Menu take implicit values 0 to 3 in declaration order. In eCharaStay
	/// the same names Buf and Menu are 3 and 4, so an int cast between the two enums does not keep
	/// the names.
	/// </summary>
	public enum eBuildPointCategory
	{
		Area,
		Contents,
		Buf,
		Menu
	}

	public enum eCallBackType
	{
		MoveBuild = 0,
		SwapBuild = 1,
		RemoveBuild = 2,
		ScheduleChange = 3,
		Event = 4,
		StayChange = 5,
		CompBuild = 6,
		LevelUp = 7
	}

	public enum eCharaBuildUp
	{
		Add = 0,
		Del = 1,
		ChangeRoom = 2
	}

	public enum eCharaEvoRecipeType
	{
		Default = 0,
		Only = 1
	}

	/// <summary>
	/// None = -1 sits outside the 0–109 range of the Named members, which gives 110 non-negative
	/// values and no count member. Because None is not zero, an uninitialized field reads as
	/// Named_0000 rather than None.
	/// </summary>
	public enum eCharaNamedType
	{
		None = -1,
		Named_0000 = 0,
		Named_0001 = 1,
		Named_0002 = 2,
		Named_0003 = 3,
		Named_0004 = 4,
		Named_0005 = 5,
		Named_0006 = 6,
		Named_0007 = 7,
		Named_0008 = 8,
		Named_0009 = 9,
		Named_0010 = 10,
		Named_0011 = 11,
		Named_0012 = 12,
		Named_0013 = 13,
		Named_0014 = 14,
		Named_0015 = 15,
		Named_0016 = 16,
		Named_0017 = 17,
		Named_0018 = 18,
		Named_0019 = 19,
		Named_0020 = 20,
		Named_0021 = 21,
		Named_0022 = 22,
		Named_0023 = 23,
		Named_0024 = 24,
		Named_0025 = 25,
		Named_0026 = 26,
		Named_0027 = 27,
		Named_0028 = 28,
		Named_0029 = 29,
		Named_0030 = 30,
		Named_0031 = 31,
		Named_0032 = 32,
		Named_0033 = 33,
		Named_0034 = 34,
		Named_0035 = 35,
		Named_0036 = 36,
		Named_0037 = 37,
		Named_0038 = 38,
		Named_0039 = 39,
		Named_0040 = 40,
		Named_0041 = 41,
		Named_0042 = 42,
		Named_0043 = 43,
		Named_0044 = 44,
		Named_0045 = 45,
		Named_0046 = 46,
		Named_0047 = 47,
		Named_0048 = 48,
		Named_0049 = 49,
		Named_0050 = 50,
		Named_0051 = 51,
		Named_0052 = 52,
		Named_0053 = 53,
		Named_0054 = 54,
		Named_0055 = 55,
		Named_0056 = 56,
		Named_0057 = 57,
		Named_0058 = 58,
		Named_0059 = 59,
		Named_0060 = 60,
		Named_0061 = 61,
		Named_0062 = 62,
		Named_0063 = 63,
		Named_0064 = 64,
		Named_0065 = 65,
		Named_0066 = 66,
		Named_0067 = 67,
		Named_0068 = 68,
		Named_0069 = 69,
		Named_0070 = 70,
		Named_0071 = 71,
		Named_0072 = 72,
		Named_0073 = 73,
		Named_0074 = 74,
		Named_0075 = 75,
		Named_0076 = 76,
		Named_0077 = 77,
		Named_0078 = 78,
		Named_0079 = 79,
		Named_0080 = 80,
		Named_0081 = 81,
		Named_0082 = 82,
		Named_0083 = 83,
		Named_0084 = 84,
		Named_0085 = 85,
		Named_0086 = 86,
		Named_0087 = 87,
		Named_0088 = 88,
		Named_0089 = 89,
		Named_0090 = 90,
		Named_0091 = 91,
		Named_0092 = 92,
		Named_0093 = 93,
		Named_0094 = 94,
		Named_0095 = 95,
		Named_0096 = 96,
		Named_0097 = 97,
		Named_0098 = 98,
		Named_0099 = 99,
		Named_0100 = 100,
		Named_0101 = 101,
		Named_0102 = 102,
		Named_0103 = 103,
		Named_0104 = 104,
		Named_0105 = 105,
		Named_0106 = 106,
		Named_0107 = 107,
		Named_0108 = 108,
		Named_0109 = 109
	}

	public enum eCharaResourceType
	{
		Player,
		Enemy
	}

	public enum eCharaStay
	{
		Room = 0,
		Sleep = 1,
		Content = 2,
		Buf = 3,
		Menu = 4
	}

	/// <summary>
	/// This enum shares Error = 0 and Empty = 7 with eCharacterDataType. AfterLimitBreakParam,
	/// however, is 8 here and 5 there, so an int cast between the two does not keep that name.
	/// </summary>
	public enum eCharacterDataControllerType
	{
		Error = 0,
		ManagedBattleParty = 1,
		ManagedSupportParty = 2,
		UnmanagedSupportParty = 3,
		UnmanagedUserCharacterData = 4,
		EquipWeaponUnmanagedCharacterDataWrapper = 5,
		UnmanagedCharacterDataWrapper = 6,
		Empty = 7,
		AfterLimitBreakParam = 8,
		Locked = 9
	}

	public enum eCharacterDataType
	{
		Error = 0,
		UserCharacterData = 1,
		UserSupportData = 2,
		OutputCharaParam = 3,
		AfterUpgradeParam = 4,
		AfterLimitBreakParam = 5,
		AfterEvolutionParam = 6,
		Empty = 7,
		Lock = 8,
		GachaDetailMessage = 9
	}

	/// <summary>
	/// None = -1 keeps the five classes at 0–4, with Num = 5 as their count. The zero default is
	/// Fighter, not None.
	/// </summary>
	public enum eClassType
	{
		None = -1,
		Fighter = 0,
		Magician = 1,
		Priest = 2,
		Knight = 3,
		Alchemist = 4,
		Num = 5
	}

	/// <summary>
	/// Implicit values: Non is 0 and RoomLevel is 1.
	/// </summary>
	public enum eDefCheckUpType
	{
		Non,
		RoomLevel
	}

	public enum eDefListCategoryType
	{
		Town = 0,
		Room = 1,
		FldParty = 2
	}

	public enum eDefObjectListType
	{
		Build = 0,
		Room = 1,
		BG = 2,
		Wall = 3,
		Floor = 4,
		Bedding = 5,
		System = 6,
		FldChara = 7
	}

	/// <summary>
	/// None = -1 makes the zero default Slash. The five kinds occupy 0–4 with no count member.
	/// </summary>
	public enum eDmgEffectSeType
	{
		None = -1,
		Slash = 0,
		Blow = 1,
		Magic = 2,
		Bite = 3,
		Claw = 4
	}

	public enum eSkillTurnConsume
	{
		Self = 0,
		Other = 1
	}

	/// <summary>
	/// Each member's name carries a number 200 higher than its value, from voice_200 = 0 to
	/// voice_205 = 5.
	/// </summary>
	public enum eSoundVoiceListDB
	{
		voice_200 = 0,
		voice_201 = 1,
		voice_202 = 2,
		voice_203 = 3,
		voice_204 = 4,
		voice_205 = 5
	}

	/// <summary>
	/// Num = 8 counts the eight states at 0–7.
	/// </summary>
	public enum eStateAbnormal
	{
		Confusion = 0,
		Paralysis = 1,
		Poison = 2,
		Bearish = 3,
		Sleep = 4,
		Unhappy = 5,
		Silence = 6,
		Isolation = 7,
		Num = 8
	}
}
