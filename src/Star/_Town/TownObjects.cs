namespace Star
{
	// タウンの建築物・キャラ・メニューのハンドル. 建築機能は最初のコミットに無く、型だけを使う.
	public class FieldObjHandleBuild
	{
	}

	public class FieldObjHandleChara
	{
	}

	public class TownBuilder
	{
	}

	public class TownObjHandleMenu
	{
	}
}
