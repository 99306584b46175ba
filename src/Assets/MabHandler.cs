/// <summary>
/// MAB(アニメーション)の情報を管理するハンドラ
/// </summary>
public class MabHandler
{
	/// <summary>
	/// アニメーションイベント (GalvitiaAnimEventNotifierから通知される)
	/// </summary>
	public class MabAnimEvent
	{
	}
}
