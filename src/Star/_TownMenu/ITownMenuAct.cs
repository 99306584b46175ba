/*
 * Town menu action contract with a builder setup call and a per-menu update call.
 */
namespace Star
{
	// 建築物に応じて機能を提供するためのインターフェース.
	public interface ITownMenuAct
	{
		void SetUp( TownBuilder pbuild );
		void UpdateMenu( TownObjHandleMenu pmenu );
	}
}
