/*
 * Declares four empty handle and builder types.
 */
namespace Star
{
	// タウンの建築物・キャラ・メニューのハンドル. 建築機能はここに無く、型だけを使う.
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
