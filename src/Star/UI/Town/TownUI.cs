/*
 * Passes each transit button's target to the TownMain found among the parents.
 */
namespace Star.UI
{
	/// <summary>
	/// タウン画面. 遷移ボタンでその遷移先をタウンに知らせる.
	/// </summary>
	public class TownUI : MenuUIBase
	{
		public void OnClickTransitButton(TownMain.eTransit transit)
		{
			GetComponentInParent<TownMain>().StartTransit(transit);
		}
	}
}
