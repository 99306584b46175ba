//! フレンドのデータの状態定義
namespace Star
{
	public static class FriendDefine
	{
		//! [フレンドの登録状況タイプ]
		public enum eType
		{
			//! フレンド
			Friend,
			//! 相手からのフレンド申請
			OpponentPropose,
			//! 自分からのフレンド申請
			SelfPropose,
			//! ゲスト
			Guest,
		};

		//!　特定のタイプのフレンドデータを取得する時に使用
		public enum eGetAllType
		{
			/// <summary>
			/// Values are single bits and Both is 3, so test membership with a bitwise AND.
			/// </summary>
			Friend = 1,// 1
			Guest = 2,// 2
			Both = Friend | Guest // フレンドとゲスト＝3
		};
	};
}
