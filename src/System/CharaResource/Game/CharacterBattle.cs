/*
 * Holds a character's battle-side state: its owner handler, a parameter object created along with
 * it, AI data, display name, party and a moving flag. Setup binds the owner and, on the call made
 * after resources are loaded, sets the facing. Destroy drops the owner and party references.
 * Update and LateUpdate do nothing.
 */
namespace Star
{
	/// <summary>
	/// バトルのAIデータ.
	/// </summary>
	public class BattleAIData
	{
	}

	/// <summary>
	/// キャラのバトル部分. 進行はバトル側が行い、ここはパラメータと所属を持つ.
	/// </summary>
	public class CharacterBattle
	{
		private CharacterHandler		m_Owner;

		private CharacterBattleParam	m_Param = new CharacterBattleParam();

		private BattleAIData			m_BattleAIData;

		public CharacterBattleParam	Param			{ get { return m_Param; } }
		public BattleAIData			BattleAIData	{ get { return m_BattleAIData; } }

		//表示名(BattleUtility.SetupCharaNameOnBattleで入る).
		public string				Name			{ get; set; }
		//所属パーティ.
		public BattlePartyData		MyParty			{ get; set; }
		//移動中(iTweenの移動完了で落ちる).
		public bool					IsMoveTo		{ get; set; }

		/// <summary>
		/// セットアップ. isBeforeResourceならリソースの読み込み前の先行分.
		/// </summary>
		public void Setup(CharacterHandler owner, bool isBeforeResource)
		{
			m_Owner = owner;
			if(!isBeforeResource)
			{	//味方は左向き、敵は右向き.
				// CharaAnim is touched only on the later call, because the early call comes before
				// resources are loaded.
				m_Owner.CharaAnim.ChangeDir(m_Owner.IsUserControl ? CharacterDefine.eDir.L : CharacterDefine.eDir.R, false);
			}
		}

		public void Update()
		{
		}

		public void LateUpdate()
		{
		}

		public void Destroy()
		{
			m_Owner = null;
			MyParty = null;
		}
	}
}
