using UnityEngine;

namespace Star
{
	/// <summary>
	/// ドラゴンガチャプレイのメインステート.
	/// </summary>
	public class GachaPlayState_Main : GachaPlayState
	{
		/// <summary>
		/// ドラゴンガチャプレイのシーン管理用クラス.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public GachaPlayState_Main(GachaPlayMain owner) : base(owner)
		{
		}

		/// <summary>
		/// 本クラスを実行しているゲームステートのIDを返す純粋仮想関数.
		/// </summary>
		/// <returns>The state I.</returns>
		public override int GetStateID()
		{
			return GachaPlayMain.STATE_MAIN;
		}

		/// <summary>
		/// ステート開始時.
		/// </summary>
		public override void OnStateEnter()
		{
		}

		/// <summary>
		/// ステートの終了.
		/// </summary>
		public override void OnStateExit()
		{
		}

		/// <summary>
		/// ステートの破棄時.
		/// </summary>
		public override void OnDispose()
		{
		}

		/// <summary>
		/// ステート更新.
		/// </summary>
		public override int OnStateUpdate()
		{
			return -1;
		}
	}
}
