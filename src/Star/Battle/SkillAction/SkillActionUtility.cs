/*
 * Turns battle enum values into lowercase text pieces for effect IDs, and declares the enums for
 * damage effect kinds, where an effect is placed, character locators, and what effects and trails
 * attach to. The two converters are separate lookups. Any value without its own case gives an
 * empty string: None, Moon-less defaults, and the player-side damage kinds.
 */
namespace Star
{
	// ダメージエフェクトの種類. PL_:プレイヤー側の攻撃, EN_:敵の攻撃.
	public enum eDmgEffectType
	{
		/// <summary>
		/// None is -1, so PL_Single starts at 0 and the declared order fixes each later member's
		/// integer value.
		/// </summary>
		None = -1,
		PL_Single,
		PL_All,
		EN_Slash,
		EN_Blow,
		EN_Bite,
		EN_Claw,
	}

	// エフェクトを出す位置.
	public enum eSkillActionEffectPosType
	{
		Self,
		Target,
		MyPartyCenter,
		TgtPartyCenter,
	}

	// キャラのロケーター.
	public enum eSkillActionLocatorType
	{
		Root,
		Body,
		Head,
		WeaponL,
		WeaponR,
	}

	// エフェクトを付ける先.
	public enum eSkillActionEffectAttachTo
	{
		Self,
		Target,
	}

	// 軌跡を付ける先.
	public enum eSkillActionTrailAttachTo
	{
		Self,
		Target,
	}

	public static class SkillActionUtility
	{
		// エフェクトIDの属性部分.
		public static string ConvertEffectID_element(eElementType elementType)
		{
			switch (elementType)
			{
				case eElementType.Fire: return "fire";
				case eElementType.Water: return "water";
				case eElementType.Earth: return "earth";
				case eElementType.Wind: return "wind";
				case eElementType.Moon: return "moon";
				case eElementType.Sun: return "sun";
				default: return string.Empty;
			}
		}

		// 敵の攻撃のダメージエフェクトIDの種類部分.
		public static string ConvertEffectID_dmgEnemy(eDmgEffectType effectType)
		{
			// Only the four EN_ kinds produce a piece; PL_Single and PL_All fall to default.
			switch (effectType)
			{
				case eDmgEffectType.EN_Slash: return "slash";
				case eDmgEffectType.EN_Blow: return "blow";
				case eDmgEffectType.EN_Bite: return "bite";
				case eDmgEffectType.EN_Claw: return "claw";
				default: return string.Empty;
			}
		}
	}
}
