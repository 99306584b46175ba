using System;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void Boot_LoadsTheDataAndSignsIn()
		{
			Assert.True(Host.Program.Boot());
			Assert.Equal("ステラ", Game.UserDataMng.UserData.Name);
			Assert.Equal(50000, Game.UserDataMng.UserData.Gold);
			Assert.False(string.IsNullOrEmpty(LocalSaveData.Inst.UUID));
			Assert.NotNull(Game.DbMng.SoundBgmListDB);
		}

		[Fact]
		public void Boot_WithNoServer_ShowsTheConnectionErrorAndStaysUnavailable()
		{
			// With the server gone, Boot fails on the connection.
			Server.Dispose();
			Assert.False(Host.Program.Boot());
			Assert.True(Game.CmnMsgWindow.IsActive());
			Assert.Contains(Game.CmnMsgWindow.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "cURL 通信エラー");
			// Closing the error does not retry. After a few frames the game is still unavailable.
			Game.CmnMsgWindow.OnClickButton(0);
			Player.RunFrames(5);
			Assert.False(Game.IsAvailable());
		}

		[Fact]
		public void Boot_WithAnUnknownDevice_ShowsThePlayerNotFoundError()
		{
			// A UUID the server has no player for.
			LocalSaveData.Inst.UUID = "no-such-device";
			Assert.False(Host.Program.Boot());
			Assert.Contains(Game.CmnMsgWindow.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text.StartsWith("該当するユーザーが見つかりませんでした。"));
		}

		[Fact]
		public void ResultMessages_TellTimeoutFromConnectionError()
		{
			// A timeout and a connection error get distinct texts. Other codes get the generic
			// text with their code number, 102 here.
			Assert.Equal("cURL タイムアウト", WWWTypes.ResultCode.CURL_CONNECTION_TIMEOUT.ToMessageString());
			Assert.Equal("cURL 通信エラー", WWWTypes.ResultCode.CURL_CONNETION_ERROR.ToMessageString());
			Assert.Equal("通信エラーが発生しました。\n[エラーコード：102]", WWWTypes.ResultCode.INVALID_PARAMETERS.ToMessageString());
		}
	}
}
