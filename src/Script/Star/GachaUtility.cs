/*
 * Answers gacha cost and play questions from Gacha.GachaData and Gacha.StepGachaData, and builds
 * the dialog text shown before a play, either a confirmation or a shortage notice. Cost fields use
 * -1 for an option that is not set, 0 for free and positive values for a charged amount. The small
 * predicates test only those fields and never look at the player's balance. CheckPlay and
 * CheckStepPlay combine them with the balances from GameSystem's UserDataMng and the texts from
 * DbMng, and return an eCheckPlay result plus the window type, title and message a caller can
 * show. Step gachas read the cost of the current step, found by wrapping m_StepCurrent with
 * m_StepMax.
 */
namespace Star
{
	/// <summary>
	/// ガチャ関連のユーティリティクラス
	/// </summary>
	public static class GachaUtility
	{
		/// <summary>
		/// 不正な課金量（無料でも有料でもない）か
		/// </summary>
		public static bool IsCostInvalid(int amount)
		{
			// Only -1 counts as invalid; any other negative value, such as -2, makes this check
			// and the free and charged checks below all return false.
			if (amount == -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 必要課金量が無料か
		/// </summary>
		public static bool IsCostFree(int amount)
		{
			if (amount == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 必要課金量が有料か
		/// </summary>
		public static bool IsCostConsume(int amount)
		{
			if (amount > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャでアイテム消費を行う設定（課金額とアイテム数）になっているか
		/// </summary>
		public static bool IsExistPlayItem(Gacha.GachaData gachaData)
		{
			// Both an item ID other than -1 and a positive amount are needed; a set ID with an
			// amount of 0 still reports no item play.
			if (gachaData.m_Cost_ItemID != -1 && gachaData.m_Cost_ItemAmount > 0)
			{
				return true;
			}
			return false;
		}

		public static bool IsExistPlayItem(Gacha.StepGachaData gachaData)
		{
			// Step gachas never report an item cost here, so only gem costs apply to them.
			return false;
		}

		/// <summary>
		/// 指定ガチャでアイテム消費を行うことが可能か
		/// </summary>
		public static bool IsEnablePlayItem(Gacha.GachaData gachaData)
		{
			// Same configuration test as IsExistPlayItem, then the held count must cover the cost:
			// holding 3 with a cost of 3 passes, holding 2 fails.
			if (gachaData.m_Cost_ItemID != -1 && gachaData.m_Cost_ItemAmount > 0)
			{
				int itemNum = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetItemNum(gachaData.m_Cost_ItemID);
				if (itemNum >= gachaData.m_Cost_ItemAmount)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャでアイテム消費を行うことが可能か
		/// </summary>
		public static bool IsEnablePlayItem(Gacha.StepGachaData gachaData)
		{
			return false;
		}

		/// <summary>
		/// 指定ガチャでわくわく石1を消費可能か
		/// </summary>
		public static bool IsEnablePlayGem1(Gacha.GachaData gachaData)
		{
			// Only checks that a single-draw gem cost is configured; whether the player can afford
			// it is checked later in CheckPlay.
			if (gachaData.m_Cost_Gem1 != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャでわくわく石初回10連を消費可能か
		/// </summary>
		public static bool IsEnablePlayFirst10(Gacha.GachaData gachaData)
		{
			// The first-ten-draw price applies only while no ten-draw has been played on this
			// gacha, that is while m_PlayNum_Gem10Total is still 0.
			if (gachaData.m_Cost_First10 != -1 && gachaData.m_PlayNum_Gem10Total == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャでわくわく石10連を消費可能か
		/// </summary>
		public static bool IsEnablePlayGem10(Gacha.GachaData gachaData)
		{
			if (gachaData.m_Cost_Gem10 != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャが無料石の消費設定になっているか
		/// </summary>
		public static bool IsExistPlayUnlimitedGem(Gacha.GachaData gachaData)
		{
			if (gachaData.m_Cost_UnlimitedGem1 != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャで無料石を消費可能か
		/// </summary>
		public static bool IsEnablePlayUnlimitedGem(Gacha.GachaData gachaData)
		{
			// Needs a configured free-gem cost and a daily count of 0, so after one such play this
			// returns false while the daily counter is nonzero.
			if (gachaData.m_Cost_UnlimitedGem1 != -1 && gachaData.m_PlayNum_UnlimitedGem1Daily == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャのフッチャー表示用の使用回数を取得
		/// </summary>
		public static int GetPlayNum(Gacha.GachaData gachaData)
		{
			// Each ten-draw adds 10 while the other counters add 1 per play; e.g. Gem1 3, Gem10 2,
			// free gem 1, item 0 gives 3 + 20 + 1 + 0 = 24.
			int num = gachaData.m_PlayNum_Gem1Total + gachaData.m_PlayNum_Gem10Total * 10 + gachaData.m_PlayNum_UnlimitedGem1Total + gachaData.m_PlayNum_Item1Total;
			// 連動ガチャかつリセット型なら残数は限界数で除算した余りで良い
			if (gachaData.m_Type == eGachaType.Won && gachaData.m_WonIsReset)
			{
				// With m_WonLimit 10 the 24 above becomes 4; m_WonLimit must be nonzero here or
				// the modulo throws DivideByZeroException.
				num %= gachaData.m_WonLimit;
			}
			return num;
		}

		/// <summary>
		/// 指定ガチャでわくわく石（有料）を消費可能か
		/// </summary>
		public static bool IsEnablePlayLimitedGemStep(Gacha.StepGachaData gachaData)
		{
			// Reads the cost of the wrapped current step, so the index stays inside m_Steps as
			// long as m_StepMax matches its length and m_StepCurrent is not negative.
			if (gachaData.m_Steps[GetCurrentStep(gachaData)].m_Cost_LimitedGem != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ガチャでわくわくの実（無料）を消費可能か
		/// </summary>
		public static bool IsEnablePlayUnlimitedGemStep(Gacha.StepGachaData gachaData)
		{
			if (gachaData.m_Steps[GetCurrentStep(gachaData)].m_Cost_UnlimitedGem != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定ステップガチャの現在ステップを取得
		/// </summary>
		public static int GetCurrentStep(Gacha.StepGachaData gachaData)
		{
			// Wraps the running step counter into 0..m_StepMax-1; e.g. m_StepCurrent 7 with
			// m_StepMax 5 gives index 2, shown to the user as step 3. An m_StepMax of 0 throws.
			return gachaData.m_StepCurrent % gachaData.m_StepMax;
		}

		/// <summary>
		/// 指定ステップガチャの最大ステップ数を取得
		/// </summary>
		public static int GetMaxStep(Gacha.StepGachaData gachaData)
		{
			return gachaData.m_StepMax;
		}

		/// <summary>
		/// 指定したガチャプレイチェック
		/// </summary>
		public static GachaDefine.eCheckPlay CheckPlay(Gacha.GachaData gachaData, GachaDefine.ePlayType playType, out UI.CommonMessageWindow.eType out_windowType, out string out_messageTitle, out string out_message)
		{
			out_windowType = UI.CommonMessageWindow.eType.OK;
			out_messageTitle = null;
			out_message = null;
			GameSystem inst = SingletonMonoBehaviour<GameSystem>.Inst;
			// num is the draw count shown in the message and num2 the cost; num2 starts at
			// int.MaxValue and keeps it for any play type none of the branches below sets.
			int num = 1;
			int num2 = int.MaxValue;
			if (playType == GachaDefine.ePlayType.Item)
			{
				num = 1;
				// An item play is a single draw costing m_Cost_ItemAmount of the item.
				num2 = gachaData.m_Cost_ItemAmount;
			}
			else
			{
				if (playType == GachaDefine.ePlayType.Gem10)
				{
					num = 10;
				}
				else
				{
					num = 1;
				}
				if (playType == GachaDefine.ePlayType.Gem10)
				{
					// A ten-draw uses the first-time price while it is still available, else the
					// regular ten-draw price.
					bool flag = GachaUtility.IsEnablePlayFirst10(gachaData);
					if (flag)
					{
						num2 = gachaData.m_Cost_First10;
					}
					else
					{
						num2 = gachaData.m_Cost_Gem10;
					}
				}
				else if (playType == GachaDefine.ePlayType.Gem1)
				{
					num2 = gachaData.m_Cost_Gem1;
				}
				else if (playType == GachaDefine.ePlayType.Unlimited)
				{
					num2 = gachaData.m_Cost_UnlimitedGem1;
				}
			}

			// データチェック
			switch (playType)
			{
			// わくわくの実不足
			case GachaDefine.ePlayType.Unlimited:
				// Free gem and paid gem plays share the same shortage texts but check different
				// balances; both return before any confirmation text is built.
				if (inst.UserDataMng.UserData.IsShortOfUnlimitedGem(num2))
				{
					out_windowType = UI.CommonMessageWindow.eType.YES_NO;
					out_messageTitle = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayGemIsShortTitle);
					out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayGemIsShort);
					return GachaDefine.eCheckPlay.GemIsShort;
				}
				break;

			// わくわく石不足
			case GachaDefine.ePlayType.Gem1:
			case GachaDefine.ePlayType.Gem10:
				if (inst.UserDataMng.UserData.IsShortOfGem(num2))
				{
					out_windowType = UI.CommonMessageWindow.eType.YES_NO;
					out_messageTitle = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayGemIsShortTitle);
					out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayGemIsShort);
					return GachaDefine.eCheckPlay.GemIsShort;
				}
				break;

			// アイテム不足
			case GachaDefine.ePlayType.Item:
				// An item shortage uses an OK-only window with the item name looked up in
				// ItemListDB, while gem shortages use YES_NO.
				if (inst.UserDataMng.GetItemNum(gachaData.m_Cost_ItemID) < num2)
				{
					ItemListDB_Param param = ItemListDB_Ext.GetParam(inst.DbMng.ItemListDB, gachaData.m_Cost_ItemID);
					out_windowType = UI.CommonMessageWindow.eType.OK;
					out_messageTitle = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayItemIsShortTitle);
					out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayItemIsShort, new object[]
					{
						param.m_Name
					});
					return GachaDefine.eCheckPlay.ItemIsShort;
				}
				break;
			}

			// リクエスト
			out_windowType = UI.CommonMessageWindow.eType.YES_NO;
			out_messageTitle = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayConfirmTitle);
			if (playType == GachaDefine.ePlayType.Item)
			{
				ItemListDB_Param param2 = ItemListDB_Ext.GetParam(inst.DbMng.ItemListDB, gachaData.m_Cost_ItemID);
				// Arguments are item name, cost and draw count, in that order, so the message text
				// must use that order; the gem text gets only cost and draw count.
				out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayConfirmItem, new object[]
				{
					param2.m_Name,
					num2,
					num
				});
			}
			else
			{
				out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayConfirm, new object[]
				{
					num2,
					num
				});
			}
			return GachaDefine.eCheckPlay.Ok;
		}

		/// <summary>
		/// 指定したステップガチャプレイチェック
		/// </summary>
		public static GachaDefine.eCheckPlay CheckStepPlay(Gacha.StepGachaData stepGachaData, out UI.CommonMessageWindow.eType out_windowType, out string out_messageTitle, out string out_message)
		{
			out_windowType = UI.CommonMessageWindow.eType.OK;
			out_messageTitle = null;
			out_message = null;
			GameSystem inst = SingletonMonoBehaviour<GameSystem>.Inst;
			int currentStep = GachaUtility.GetCurrentStep(stepGachaData);
			int maxStep = GachaUtility.GetMaxStep(stepGachaData);
			int num = 0;
			bool flag = false;
			// The free-gem cost of the current step wins when it is set; otherwise the paid gem
			// cost is used and checked against the paid balance.
			if (GachaUtility.IsEnablePlayUnlimitedGemStep(stepGachaData))
			{
				num = stepGachaData.m_Steps[currentStep].m_Cost_UnlimitedGem;
				flag = inst.UserDataMng.UserData.IsShortOfUnlimitedGem(num);
			}
			else
			{
				num = stepGachaData.m_Steps[currentStep].m_Cost_LimitedGem;
				flag = inst.UserDataMng.UserData.IsShortOfGem(num);
			}

			// データチェック
			if (flag)
			{
				out_windowType = UI.CommonMessageWindow.eType.YES_NO;
				out_messageTitle = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayGemIsShortTitle);
				out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayGemIsShort);
				return GachaDefine.eCheckPlay.GemIsShort;
			}

			// リクエスト
			out_windowType = UI.CommonMessageWindow.eType.YES_NO;
			out_messageTitle = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayConfirmTitle);
			// The step is shown 1-based, so index 2 of 5 appears as step 3 of 5.
			out_message = inst.DbMng.GetTextMessage(eText_MessageDB.GachaPlayConfirmStep, new object[]
			{
				num,
				currentStep + 1,
				maxStep
			});
			return GachaDefine.eCheckPlay.Ok;
		}
	}
}
