namespace Star.UI
{
	/// <summary>
	/// NPCの立ち絵. 絵は Texture/NPC/npc_(名前の小文字).
	/// </summary>
	public static class NpcIllust
	{
		public enum eNpc
		{
			Claire,
			Summon,
		}
	}
}
