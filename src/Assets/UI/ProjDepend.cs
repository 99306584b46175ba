using UnityEngine;

/// <summary>
/// プロジェクト依存の画面設定
/// </summary>
public static class ProjDepend
{
	//UI空間のサイズ
	public static Vector2 uiSpaceSize = new Vector2( 1334, 750 );

	//アスペクト調整方法
	public static GameScreen.ASPECT_ADJUST_TYPE aspectAdjustType = GameScreen.ASPECT_ADJUST_TYPE.DEFAULT;

	//ゲームサーバーのURL (ポートは環境変数 STAR_SERVER_PORT、既定 18480)
	public static string serverURL = "http://127.0.0.1:" + ( System.Environment.GetEnvironmentVariable( "STAR_SERVER_PORT" ) ?? "18480" ) + "/";
}
