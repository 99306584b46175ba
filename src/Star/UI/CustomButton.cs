/*
 * Exposes the Button's interactable flag through an Interactable property.
 */
namespace Star.UI
{
	public class CustomButton : UnityEngine.UI.Button
	{
		public bool Interactable
		{
			get { return interactable; }
			set { interactable = value; }
		}
	}
}
