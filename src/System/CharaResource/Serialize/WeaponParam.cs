using System;

namespace Star
{
	/// <summary>
	/// キャラクターが装備する武器.
	/// </summary>
	[Serializable]
	public class WeaponParam
	{
		public int WeaponID { get; set; }
	}
}
