using System;
using Galvitia;
using Star.UI;

namespace Star
{
	public static class APIUtility
	{
		/// <summary>
		/// エラーをOKボタンだけのウィンドウで表示.
		/// </summary>
		public static void ShowErrorWindowOk(string message, Action onClose = null)
		{
			SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, "エラー", message, null, (int answer) => onClose.Call());
		}

		/// <summary>
		/// タイトルへ戻る. 通信とグローバルUIを閉じ、isTransit ならタイトルシーンへ遷移.
		/// </summary>
		public static void ReturnTitle(bool isTransit)
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			gameSystem.GlobalUI.Close();
			gameSystem.GlobalUI.ResetSelectedShortCut();
			NetworkQueueManager.Clear();
			if (isTransit)
			{
				SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Title);
			}
		}

		public static void wwwToUserData(WWWTypes.Player src, UserData dest)
		{
			dest.ID = src.id;
			dest.Name = src.name;
			dest.MyCode = src.myCode;
			dest.Comment = src.comment;
			dest.Lv = src.level;
			dest.Exp = src.exp;
			dest.Gold = src.gold;
			dest.UnlimitedGem = src.unlimitedGem;
			dest.LimitedGem = src.limitedGem;
			dest.Stamina = src.stamina;
			dest.StaminaMax = src.staminaMax;
		}
	}
}
