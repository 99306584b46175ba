/*
 * A serializable record of one equipped weapon: its ID and four stat values (Atk, Mgc, Def, MDef).
 */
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
		public int Atk { get; set; }
		public int Mgc { get; set; }
		public int Def { get; set; }
		public int MDef { get; set; }
	}
}
