namespace Star
{
	public static class GachaDefine
	{
		/// <summary>
		/// プレイ料金種別.
		/// </summary>
		public enum eCostType
		{
			/// <summary>
			/// Values are not contiguous: Free is 0, Consume is 2, and 1 is unused.
			/// </summary>
			Invalid = -1,	// 未指定時の検査用.

			Free = 0,	// 無料.
			Consume = 2,	// 消費.
		}

		/// <summary>
		/// プレイタイプ.
		/// </summary>
		public enum ePlayType
		{
			/// <summary>
			/// Starts at 1, so default(ePlayType) is 0 and matches no play type.
			/// </summary>
			Unlimited = 1,	// 無制限プレイ.
			Gem1 = 2,		// 単発プレイ.
			Gem10 = 3,		// 連続プレイ.
			Item = 4,		// アイテムプレイ.
		}

		public enum eCheckPlay
		{
			/// <summary>
			/// Ok is 0, so an unset check result reads as Ok.
			/// </summary>
			Ok = 0,
			GemIsShort,		// 魔晶石不足エラー.
			ItemIsShort,	// アイテム不足エラー.
		}

		/// <summary>
		/// ガチャ抽選ができるか列挙型.
		/// </summary>
		public enum eReturnGachaPlay
		{
			/// <summary>
			/// Success is 0, so an unset result reads as success; Unknown is 7.
			/// </summary>
			Success = 0,			// 成功.
			GachaOutOfPeriod,		// ガチャ終了.
			GachaDrawLimit,			// ガチャ規定回数まで引いた.
			GemIsShort,				// 魔晶石足りない.
			UnlimitedGemIsShort,	// 無制限ガチャで魔晶石足りない.
			ItemIsShort,			// アイテム足りない.
			GachaStepDrawLimit,		// ガチャステップ規定回数まで引いた.
			Unknown,				// 不明.
		}
	}
}
