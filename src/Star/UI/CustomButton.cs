namespace Star.UI
{
	public class CustomButton : UnityEngine.UI.Button
	{
	}
}
