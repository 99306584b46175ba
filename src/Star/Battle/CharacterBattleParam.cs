/*
 * Holds one character's battle state and derives its battle stats from it. SetupParams must run
 * first: it stores the owner, builds fixed base stats (the character's parameters, then friendship
 * correction, then town buff, then weapon bonuses), sets up default element coefficients, fills HP
 * on first use and creates any missing buff or state containers. Attack, magic, defense, magic
 * defense and luck getters multiply the fixed base by the matching status buff stack, while max HP
 * and speed return the fixed base as is. Buff setters push turn-limited entries onto BuffStack
 * objects, and the DecreaseTurn and Reset methods expire or clear them. Fields marked
 * SerializeField carry HP, buffs, abnormal states, barrier and recast, while NonSerialized fields
 * are rebuilt by SetupParams.
 */
namespace Star {
	//*******************************************************
	// キャラクターのバトルステータス.
	//*******************************************************
	[System.Serializable]
	public class CharacterBattleParam {

		//*******************************************************
		// メンバ変数.
		//*******************************************************
		[System.NonSerialized]
		private CharacterHandler m_Owner;
		/// <summary>
		/// Parsed in SetupParams from the owner's party leader skill ID.
		/// </summary>
		[System.NonSerialized]
		private BattleLeaderSkill	m_LeaderSkill;
		/// <summary>
		/// Reference to the array passed to SetupParams; indices 0 to 6 correct Hp, Atk, Mgc, Def,
		/// MDef, Spd, Luck, and index 7 plus an element value gives that element's resistance.
		/// </summary>
		[System.NonSerialized]
		private float[]				m_TownBuff;
		
		/// <summary>
		/// Base stats after friendship, town and weapon corrections; every Fixed getter starts from
		/// these.
		/// </summary>
		[System.NonSerialized]
		private int					m_FixedBaseHp;
		[System.NonSerialized]
		private int					m_FixedBaseAtk;
		[System.NonSerialized]
		private int					m_FixedBaseMgc;
		[System.NonSerialized]
		private int					m_FixedBaseDef;
		[System.NonSerialized]
		private int					m_FixedBaseMDef;
		[System.NonSerialized]
		private int					m_FixedBaseSpd;
		[System.NonSerialized]
		private int					m_FixedBaseLuck;

		/// <summary>
		/// One resistance buff stack per element, indexed by the element enum value.
		/// </summary>
		[UnityEngine.SerializeField]
		private BattleDefine.BuffStack[]	ResistElem = new BattleDefine.BuffStack[(int)eElementType.Num];
		/// <summary>
		/// Per-element damage coefficient from the character's own element, later scaled by
		/// resistance in FixedElementCoef.
		/// </summary>
		[System.NonSerialized]
		private float[]						m_DefaultElementCoef = new float[(int)eElementType.Num];

		/// <summary>
		/// One buff stack per status, indexed by BattleDefine.eStatus.
		/// </summary>
		[UnityEngine.SerializeField]
		private BattleDefine.BuffStack[]		StsBuffs = new BattleDefine.BuffStack[(int)BattleDefine.eStatus.Num];
		/// <summary>
		/// One abnormal state per eStateAbnormal value, each carrying whether the character resists
		/// it.
		/// </summary>
		[UnityEngine.SerializeField]
		private BattleDefine.StateAbnormal[]	Abnmls = new BattleDefine.StateAbnormal[(int)eStateAbnormal.Num];

		[UnityEngine.SerializeField]
		private BattleDefine.BuffStack		AbnmlDisableBuff;
		[UnityEngine.SerializeField]
		private BattleDefine.BuffStack		AbnmlAddProbBuff;
		[UnityEngine.SerializeField]
		private BattleDefine.NextBuff[]		NextBuffs = new BattleDefine.NextBuff[(int)BattleDefine.eNextBuff.Num];
		[UnityEngine.SerializeField]
		private BattleDefine.BuffStack		WeakElemBonusBuff;
		[UnityEngine.SerializeField]
		private BattleDefine.BuffStack		HateChange;

		[UnityEngine.SerializeField]
		private BattleDefine.RegeneData		Regene;
		/// <summary>
		/// Cut ratio of the barrier; stays 0 while no barrier is active.
		/// </summary>
		[UnityEngine.SerializeField]
		private float						Barrier;
		/// <summary>
		/// Hits the barrier can take; ResetBarrier runs once this reaches 0 or below.
		/// </summary>
		[UnityEngine.SerializeField]
		private int							BarrierCount;
		
		//行動不能により、Hpが０になることがある. 詳しくはBattleDefine参照.
		[UnityEngine.SerializeField]
		private int					Hp = -1;											// 現在HP.
		/// <summary>
		/// Clamped to 0 through ChargeCountMax by CalcChargeCount, but SetChargeCount writes it
		/// unclamped.
		/// </summary>
		[System.NonSerialized]
		private int					m_ChargeCount;										// 現在チャージCT.
		[UnityEngine.SerializeField]
		private BattleDefine.eDeadDetail	DeadDetail;
		[System.NonSerialized]
		private bool				m_IsGuard;
		[System.NonSerialized]
		private bool				m_WasAttacked;										//攻撃を受けたか. 主に睡眠から起きたかを判定する.
		[System.NonSerialized]
		private bool				m_WasAttackedOnSleeping;							//睡眠状態で攻撃を受けたか.

		//メンバー入れ替え命令可能になるまでのターン（倒された時のみ入れ替え時間短縮）
		[UnityEngine.SerializeField]
		private int					MCRecast;

		//*******************************************************
		// パラメータセットアップ.
		//*******************************************************
		/// <summary>
		/// セットアップ.
		/// </summary>
		public void SetupParams(CharacterHandler owner, float[] townBuffParams ) {
			//※初回Hp代入処理やSetupParamsを使いまわす箇所があるのであまり変更しないこと。

			m_Owner = owner;

			// Only read inside the named-character branch below.
			DatabaseManager dbMng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;

			// リーダースキルパラメータ.
			m_LeaderSkill = BattleLeaderSkillParser.Parse(m_Owner.CharaBattle.MyParty.GetLeaderSkillID(), m_Owner);
			// 街のスキルバフパラメータ.
			m_TownBuff = townBuffParams;

			// Order matters: friendship and town corrections apply to the character's own stats,
			// and weapon values are added afterwards, so corrections do not scale the weapon
			// bonus.
			m_FixedBaseHp = m_Owner.CharaParam.Hp;
			m_FixedBaseAtk = m_Owner.CharaParam.Atk;
			m_FixedBaseDef = m_Owner.CharaParam.Def;
			m_FixedBaseMDef = m_Owner.CharaParam.MDef;
			m_FixedBaseMgc = m_Owner.CharaParam.Mgc;
			m_FixedBaseSpd = m_Owner.CharaParam.Spd;
			m_FixedBaseLuck = m_Owner.CharaParam.Luck;

			if (m_Owner.NamedParam != null) {
				// Friendship correction runs only when the owner has named data, looked up by
				// named type and friendship value.
				NamedListDB_Param namedListParam = dbMng.NamedListDB.GetParam(m_Owner.CharaParam.NamedType);
				NamedFriendshipExpDB_Param namedFriendParam = dbMng.NamedFriendshipExpDB.GetParam(m_Owner.NamedParam.FriendShip, namedListParam.m_FriendshipTableID);
				m_FixedBaseHp = EditUtility.CalcParamCorrect(m_FixedBaseHp, namedFriendParam.m_CorrectHp);
				m_FixedBaseAtk = EditUtility.CalcParamCorrect(m_FixedBaseAtk, namedFriendParam.m_CorrectAtk);
				m_FixedBaseDef = EditUtility.CalcParamCorrect(m_FixedBaseDef, namedFriendParam.m_CorrectDef);
				m_FixedBaseMDef = EditUtility.CalcParamCorrect(m_FixedBaseMDef, namedFriendParam.m_CorrectMDef);
				m_FixedBaseMgc = EditUtility.CalcParamCorrect(m_FixedBaseMgc, namedFriendParam.m_CorrectMgc);
				m_FixedBaseSpd = EditUtility.CalcParamCorrect(m_FixedBaseSpd, namedFriendParam.m_CorrectSpd);
				m_FixedBaseLuck = EditUtility.CalcParamCorrect(m_FixedBaseLuck, namedFriendParam.m_CorrectLuck);
			}

			if (m_TownBuff != null) {
				// Town buff indices are not in stat order here: Mgc reads index 2 while Def and
				// MDef read 3 and 4.
				m_FixedBaseHp = EditUtility.CalcParamCorrect(m_FixedBaseHp, m_TownBuff[0]);
				m_FixedBaseAtk = EditUtility.CalcParamCorrect(m_FixedBaseAtk, m_TownBuff[1]);
				m_FixedBaseDef = EditUtility.CalcParamCorrect(m_FixedBaseDef, m_TownBuff[3]);
				m_FixedBaseMDef = EditUtility.CalcParamCorrect(m_FixedBaseMDef, m_TownBuff[4]);
				m_FixedBaseMgc = EditUtility.CalcParamCorrect(m_FixedBaseMgc, m_TownBuff[2]);
				m_FixedBaseSpd = EditUtility.CalcParamCorrect(m_FixedBaseSpd, m_TownBuff[5]);
				m_FixedBaseLuck = EditUtility.CalcParamCorrect(m_FixedBaseLuck, m_TownBuff[6]);
			}

			// 武器更新.
			if (m_Owner.WeaponParam != null) {
				// 武器分足す.
				m_FixedBaseAtk += m_Owner.WeaponParam.Atk;
				// Weapons add only to Atk, Def, MDef and Mgc; Hp, Spd and Luck keep their
				// corrected values.
				m_FixedBaseDef += m_Owner.WeaponParam.Def;
				m_FixedBaseMDef += m_Owner.WeaponParam.MDef;
				m_FixedBaseMgc += m_Owner.WeaponParam.Mgc;
			}
			
			// 固有属性によるデフォルト属性補正のセットアップ.
			BattleCommandParser.SetupDefaultElementCoef(m_Owner.CharaParam.ElementType, ref m_DefaultElementCoef);

			// HPが適用されていない場合はフルを入れる.
			if( Hp == -1 ){
				// Hp starts at -1, so only the first setup fills HP; a repeated SetupParams keeps
				// the current HP, and SetHp(-1) before setup makes it fill again.
				RecoveryFullHp();
			}

			// クライアント・サーバ通信時にSetupParamが実行されたとき対策として初回HP代入後にbBufStat生成.
			// 属性耐性.
			for (int i = 0; i < ResistElem.Length; i++)
			{
				// Each container is created only when null, so running SetupParams again keeps
				// existing buffs and states.
				if (ResistElem[i] == null)
				{
					ResistElem[i] = new BattleDefine.BuffStack();
				}
			}
			// ステータスバフ.
			for (int i = 0; i < StsBuffs.Length; i++)
			{
				if (StsBuffs[i] == null)
				{
					StsBuffs[i] = new BattleDefine.BuffStack();
				}
			}
			// 状態異常.
			for (int i = 0; i < Abnmls.Length; i++)
			{
				if (Abnmls[i] == null)
				{
					// Each index of the owner's IsRegistAbnormals gives the resistance flag for
					// the same abnormal state.
					Abnmls[i] = new BattleDefine.StateAbnormal(m_Owner.CharaParam.IsRegistAbnormals[i], 0);
				}
			}
			// 状態異常無効.
			if (AbnmlDisableBuff == null)
			{
				AbnmlDisableBuff = new BattleDefine.BuffStack();
			}
			// 状態異常確率アップ.
			if (AbnmlAddProbBuff == null)
			{
				AbnmlAddProbBuff = new BattleDefine.BuffStack();
			}
			// 次バフ.
			for (int i = 0; i < NextBuffs.Length; i++)
			{
				if (NextBuffs[i] == null)
				{
					NextBuffs[i] = new BattleDefine.NextBuff();
				}
			}
			// 弱属性ダメージボーナス.
			if (WeakElemBonusBuff == null)
			{
				WeakElemBonusBuff = new BattleDefine.BuffStack();
			}
			// 敵視変化.
			if (HateChange == null)
			{
				HateChange = new BattleDefine.BuffStack();
			}
			// 継続回復.
			if (Regene == null)
			{
				// Empty regen entry with no owner name, turn 0 and power 0.
				Regene = new BattleDefine.RegeneData(null, 0, 0);
			}
		}
		

		//*******************************************************
		// バトルステータスチェック.
		//*******************************************************
		/// <summary>
		/// 最大HPの取得.
		/// </summary>
		public int FixedMaxHp() {
			// No buff applies to max HP, so it stays equal to the fixed base HP until SetupParams
			// runs again.
			int fixedParam = m_FixedBaseHp;

			return fixedParam;
		}

		/// <summary>
		/// 攻撃力の取得.
		/// </summary>
		public int FixedAtk() {
			// バフ.
			float buff = 1f + StsBuffs[(int)BattleDefine.eStatus.Atk].GetValue();
			// バフ掛ける.
			int fixedParam = (int)(m_FixedBaseAtk* buff);
			// With base 1000 and a buff value of 0.2 the result is 1200; a buff of -0.3 gives 700,
			// and the cast drops any fraction.
			return fixedParam;
		}

		/// <summary>
		/// 魔力の取得.
		/// </summary>
		public int FixedMgc() {
			// バフ.
			float buff = 1f + StsBuffs[(int)BattleDefine.eStatus.Mgc].GetValue();
			// バフ掛ける.
			int fixedParam = (int)(m_FixedBaseMgc* buff);
			// Same rule as FixedAtk, using the Mgc buff stack.
			return fixedParam;
		}

		/// <summary>
		/// 防御力の取得.
		/// </summary>
		public int FixedDef() {
			// バフ.
			float buff = 1f + StsBuffs[(int)BattleDefine.eStatus.Def].GetValue();
			// バフ掛ける.
			int fixedParam = (int)(m_FixedBaseDef* buff);
			// Same rule as FixedAtk, using the Def buff stack.
			return fixedParam;
		}

		/// <summary>
		/// 魔法防御力の取得.
		/// </summary>
		public int FixedMDef() {
			// バフ.
			float buff = 1f + StsBuffs[(int)BattleDefine.eStatus.MDef].GetValue();
			// バフ掛ける.
			int fixedParam = (int)(m_FixedBaseMDef* buff);
			// Same rule as FixedAtk, using the MDef buff stack.
			return fixedParam;
		}

		/// <summary>
		/// 速度の取得.
		/// </summary>
		public int FixedSpd() {
			// Speed returns the fixed base without the Spd buff stack; GetStatusBuffValue reads
			// that stack separately.
			int fixedParam = m_FixedBaseSpd;

			return fixedParam;
		}

		/// <summary>
		/// 幸運の取得.
		/// </summary>
		public int FixedLuck(bool ignoreStatusBufCoef = false) {
			// バフ.
			float buff = 1f + StsBuffs[(int)BattleDefine.eStatus.Luck].GetValue();
			// ignoreStatusBufCoefがtrueならば、ステータスバフを無効にする
			if (ignoreStatusBufCoef) {
				// Ignoring the buff makes the result equal the fixed base luck.
				buff = 1f;
			}
			// バフ掛ける.
			int fixedParam = (int)(m_FixedBaseLuck * buff);
			return fixedParam;
		}

		//*******************************************************
		// メインステータスパラメータ.
		//*******************************************************
		/// <summary>
		/// Hp取得.
		/// </summary>
		public int GetHp() {
			return Hp;
		}
		/// <summary>
		/// Hp割合取得.
		/// </summary>
		public float GetHpRatio() {
			// With Hp 450 and max 1000 this gives 0.45.
			return (float)Hp / (float)FixedMaxHp();
		}
		/// <summary>
		/// Hp設定.
		/// </summary>
		public void SetHp(int hp) {
			// No clamp: any value, including one above max HP or below 0, is stored as given.
			Hp = hp;
		}
		/// <summary>
		/// Hp計算.
		/// </summary>
		public int CalcHp(int val) {
			// 現在Hpに回復量を足し、0未満か最大Hpを超えるなら0と最大Hpで切り捨てる.
			Hp += val;
			// With Hp 900 and max 1000, val 300 gives 1000 and val -1500 gives 0; DeadDetail is
			// not changed here.
			Hp = UnityEngine.Mathf.Clamp(Hp, 0, FixedMaxHp());
			return Hp;
		}
		/// <summary>
		/// Hp全快.
		/// </summary>
		public int RecoveryFullHp() {
			// Hp-MaxHp.
			Hp = FixedMaxHp();
			// Uses FixedMaxHp, so it only gives the right value after SetupParams has set the
			// fixed base HP.
			return Hp;
		}
		/// <summary>
		/// 指定したHp割合の間にいるか.
		/// </summary>
		public bool IsHpRange(float minRatio, float maxRatio) {
			//最大HPとパラメータから計算する.
			int minHp = (int)(FixedMaxHp() * minRatio);
			// Both bounds are truncated and inclusive: with max 1000 and ratios 0.25 and 0.5 the
			// range is 250 to 500, and with max 999 the upper bound becomes 499.
			int maxHp = (int)(FixedMaxHp() * maxRatio);

			//Hpが条件に合致するか.
			if (Hp >= minHp && Hp <= maxHp) {
				return true;
			}

			return false;
		}
		/// <summary>
		/// 街バフパラメータ取得.
		/// </summary>
		public float[] GetTownBuffParams() {
			// Returns the same array reference that SetupParams stored, or null if none was given.
			return m_TownBuff;
		}

		/// <summary>
		/// チャージカウントの取得.
		/// </summary>
		public int GetChargeCount() {
			return m_ChargeCount;
		}

		/// <summary>
		/// チャージカウントの代入.
		/// </summary>
		public void SetChargeCount(int chargeCount) {
			m_ChargeCount = chargeCount;
		}

		/// <summary>
		/// 最大チャージカウント.
		/// </summary>
		public int GetChargeCountMax() {
			// Read from the owner's parameters each time, so a change there changes the cap.
			return m_Owner.CharaParam.ChargeCountMax;
		}

		/// <summary>
		/// チャージカウント計算.
		/// </summary>
		public int CalcChargeCount(int val) {
			// 現在チャージカウントに加算し、0未満か最大値を超えるなら0と最大値で切り捨てる.
			m_ChargeCount += val;
			// With count 4 and max 5, val 3 gives 5 and val -10 gives 0.
			m_ChargeCount = UnityEngine.Mathf.Clamp(m_ChargeCount, 0, GetChargeCountMax());
			return m_ChargeCount;
		}

		/// <summary>
		/// チャージカウントが満タンか.
		/// </summary>
		public bool IsChargeCountMax() {
			// True also when SetChargeCount stored a value above the max.
			if( m_ChargeCount >= GetChargeCountMax() ){
				return true;
			}

			return false;
		}

		/// <summary>
		/// 死亡状態か.
		/// </summary>
		public bool IsDead() {
			//Hp 0がベースだが、条件により多く残ることがある.

			//単純なHp 0か.
			if( Hp <= 0 ){
				//Hpが0で.
				if( DeadDetail != BattleDefine.eDeadDetail.Alive ){
					//死亡状態として扱う.
					return true;
				}
			}

			// Reached when Hp is above 0 or DeadDetail is still Alive, so a character at 0 Hp
			// whose detail is Alive counts as living.
			return false;
		}

		public BattleDefine.eDeadDetail GetDeadDetail() {
			return DeadDetail;
		}

		public void SetDeadDetail(BattleDefine.eDeadDetail deadDetail) {
			DeadDetail = deadDetail;
		}

		public void UpdateDeadDetailIfReady() {
			// Moves Dead_Ready to Dead_Complete and leaves every other detail as it is.
			if (DeadDetail == BattleDefine.eDeadDetail.Dead_Ready) {
				DeadDetail = BattleDefine.eDeadDetail.Dead_Complete;
			}
		}

		/// <summary>
		/// 被攻撃のオンオフ.
		/// </summary>
		public void SetWasAttacked(bool flg) {
			// Cleared and set by callers; this class only stores it.
			m_WasAttacked = flg;
		}

		/// <summary>
		/// 被攻撃状態か.
		/// </summary>
		public bool WasAttacked() {
			return m_WasAttacked;
		}

		public void SetWasAttackedOnSleeping(bool flg) {
			// Read by CanPossibleCancelSleep together with the sleep state.
			m_WasAttackedOnSleeping = flg;
		}

		public bool WasAttackedOnSleeping() {
			return m_WasAttackedOnSleeping;
		}

		//*******************************************************
		// 属性効果値. 
		//*******************************************************
		/// <summary>
		/// 属性耐性をセット.
		/// </summary>
		public void SetResistElement(eElementType elementType, eSkillTurnConsume turnConsume, int turn, float value)
		{
			// The stored turn is one more than given, so turn 3 is kept as 4, the same adjustment
			// the other buff setters make.
			ResistElem[(int)elementType].Add(new BattleDefine.BuffData(turnConsume, turn + 1, value));
		}
		
		/// <summary>
		/// 属性耐性取得.
		/// </summary>
		public BattleDefine.BuffStack GetResistElement(eElementType elementType) {
			// Returns the stack object itself, so changes made by the caller affect this
			// character.
			return ResistElem[(int)elementType];
		}

		/// <summary>
		/// 属性耐性効果値取得.
		/// </summary>
		public float GetResistElementValue(eElementType elementType) {
			return ResistElem[(int)elementType].GetValue();
		}

		/// <summary>
		/// デフォルト属性補正取得.
		/// </summary>
		public float GetDefaultElementCoef(eElementType elementType)
		{
			return m_DefaultElementCoef[(int)elementType];
		}
		
		/// <summary>
		/// 街バフの属性耐性値取得.
		/// </summary>
		/// <param name="elementType">Element type.</param>
		public float GetResistElementTownBuffValue(eElementType elementType)
		{
			if (m_TownBuff != null)
			{
				// Element resistance from the town buff starts at index 7; without town buff the
				// resistance is 0.
				return m_TownBuff[7 + (int)elementType];
			}
			return 0.0f;
		}

		/// <summary>
		/// 属性補正値計算.
		/// </summary>
		public float FixedElementCoef(eElementType elementType)
		{
			// バフのElement効果値取得.
			float resistParam = GetResistElementValue(elementType);
			// 街バフの属性値取得.
			resistParam += GetResistElementTownBuffValue(elementType);

			// The coefficient is default times (1 - resistance): default 1.5 with buff 0.2 and
			// town 0.1 gives 1.5 - 0.45 = 1.05, and negative resistance raises it.
			float fixedParam = m_DefaultElementCoef[(int)elementType] - (m_DefaultElementCoef[(int)elementType] * resistParam);
			return fixedParam;
		}

		/// <summary>
		/// 属性耐性のリセット.
		/// </summary>
		public void ResetResistElement(eElementType elementType) {
			ResistElem[(int)elementType].Clear();
		}
		/// <summary>
		/// 属性耐性の全リセット.
		/// </summary>
		public void ResetResistElementAll() {
			for (int i = 0; i < ResistElem.Length; i++) {
				// Clears every element stack; SetupParams must have created them first.
				ResistElem[i].Clear();
			}
		}
		/// <summary>
		/// 属性耐性のターン更新.
		/// </summary>
		public void DecreaseTurnResistElementAll(bool isMyTurn) {
			for (int i = 0; i < ResistElem.Length; i++) {
				// isMyTurn is passed on to each stack, which decides which entries count down.
				ResistElem[i].DecreaseTurn(isMyTurn);
			}
		}

		/// <summary>
		/// 属性フラグ取得.
		/// </summary>
		public int[] GetResistElementFlags() {
			// Each entry is 1, -1 or 0 by the sign of that element's resistance buff value.
			int[] flags = new int[(int)eElementType.Num];

			for (int i = 0; i < flags.Length; i++) {
				float value = GetResistElementValue((eElementType)i);

				//0より上ならプラスフラグON.
				if (value > 0.0f) {
					flags[i] = 1;
				} else if (value < 0.0f) {
					flags[i] = -1;
				} else {
					flags[i] = 0;
				}
			}

			return flags;
		}

		/// <summary>
		/// 属性変化.
		/// </summary>
		public void ElementChange(eElementType elementType) {
			m_Owner.CharaParam.ElementType = elementType;
			// Writes the new element into the owner's shared parameters, then rebuilds the default
			// coefficients so FixedElementCoef uses the new element.
			BattleCommandParser.SetupDefaultElementCoef(m_Owner.CharaParam.ElementType, ref m_DefaultElementCoef);
		}

		//*******************************************************
		// ステータスバフ. 
		//*******************************************************
		/// <summary>
		/// ステータスバフをセット.
		/// </summary>
		public void SetStatusBuff(BattleDefine.eStatus status, eSkillTurnConsume turnConsume, int turn, float value)
		{
			// Turn is stored plus one, as in the other buff setters.
			StsBuffs[(int)status].Add(new BattleDefine.BuffData(turnConsume, turn + 1, value));
		}
		
		/// <summary>
		/// ステータスバフ取得.
		/// </summary>
		public BattleDefine.BuffStack GetStatusBuff(BattleDefine.eStatus status) {
			return StsBuffs[(int)status];
		}

		/// <summary>
		/// ステータスバフ効果値取得.
		/// </summary>
		public float GetStatusBuffValue(BattleDefine.eStatus status) {
			// Only the Spd stack is read with the flag set to true, and GetStatusBuffFlags reads
			// its result on a different scale.
			return StsBuffs[(int)status].GetValue(status == BattleDefine.eStatus.Spd);
		}

		/// <summary>
		/// ステータスバフのリセット.
		/// </summary>
		public void ResetStatusBuff(BattleDefine.eStatus status) {
			StsBuffs[(int)status].Clear();
		}
		/// <summary>
		/// ステータスバフの全リセット.
		/// </summary>
		public void ResetStatusBuffAll() {
			for (int i = 0; i < StsBuffs.Length; i++) {
				// Clears every status stack so all Fixed getters fall back to their fixed base.
				StsBuffs[i].Clear();
			}
		}
		/// <summary>
		/// ステータスバフのターン更新.
		/// </summary>
		public void DecreaseTurnStatusBuffAll(bool isMyTurn) {
			for (int i = 0; i < StsBuffs.Length; i++) {
				// Counts down every status stack with the same isMyTurn.
				StsBuffs[i].DecreaseTurn(isMyTurn);
			}
		}

		/// <summary>
		/// ステータスバフフラグ取得.
		/// </summary>
		public int[] GetStatusBuffFlags() {
			int[] flags = new int[(int)BattleDefine.eStatus.Num];

			for (int i = 0; i < flags.Length; i++) {
				BattleDefine.eStatus status = (BattleDefine.eStatus)i;
				float value = GetStatusBuffValue(status);

				// Non-speed statuses use the sign of the value: 0.2 gives 1, -0.2 gives -1.
				if ( status != BattleDefine.eStatus.Spd ) {
					//0より上ならプラスフラグON.
					if (value > 0.0f) {
						flags[i] = 1;
					} else if (value < 0.0f) {
						flags[i] = -1;
					} else {
						flags[i] = 0;
					}
				} else {
					//速度だけ別処理.
					if( value == 0.0f ){
						// Speed uses 0 for no value, 1 for any nonzero value up to 1.0 (negatives
						// included) and -1 above 1.0.
						flags[i] = 0;
					} else if( value <= 1.0f ){
						flags[i] = 1;
					} else {
						flags[i] = -1;
					}
				}
			}

			return flags;
		}

		//*******************************************************
		// 状態異常. 
		//*******************************************************
		/// <summary>
		/// 状態異常セット.
		/// </summary>
		public void SetStateAbnormal(eStateAbnormal stateAbnormal, int turn)
		{
			int index = (int)stateAbnormal;
			// Resisted states are set to turn 0 instead; in both cases the new turn overwrites any
			// remaining one rather than adding to it.
			if (Abnmls[index].IsRegist == false)
			{
				// +1でちょうど規定ターン分になる.
				Abnmls[index].Turn = turn + 1;
			}
			// 耐性アリなら入れない.
			else
			{
				Abnmls[index].Turn = 0;
			}
		}

		/// <summary>
		/// 状態異常取得.
		/// </summary>
		public BattleDefine.StateAbnormal GetStateAbnormal(eStateAbnormal stateAbnormal) {
			return Abnmls[(int)stateAbnormal];
		}

		/// <summary>
		/// 状態異常があるか.
		/// </summary>
		public bool IsEnableStateAbnormalAny() {
			for (int i = 0; i < (int)eStateAbnormal.Num; i++) {
				// Stops at the first active state.
				if (Abnmls[i].IsEnable()) {
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// 状態異常判定.
		/// </summary>
		public bool IsEnableStateAbnormal(eStateAbnormal stateAbnormal) {
			return Abnmls[(int)stateAbnormal].IsEnable();
		}

		/// <summary>
		/// 状態異常のリセット.
		/// </summary>
		public void ResetStateAbnormal(eStateAbnormal stateAbnormal) {
			// Resets only the given state; the state's Reset decides what it keeps.
			Abnmls[(int)stateAbnormal].Reset();
		}
		/// <summary>
		/// 状態異常の全リセット.
		/// </summary>
		public void ResetStateAbnormalAll() {
			for (int i = 0; i < Abnmls.Length; i++) {
				Abnmls[i].Reset();
			}
		}
		/// <summary>
		/// 状態異常のターン更新.
		/// </summary>
		public void DecreaseTurnStateAbnormalAll(bool isMyTurn) {
			for (int i = 0; i < Abnmls.Length; i++) {
				// Counts down every abnormal state with the same isMyTurn.
				Abnmls[i].DecreaseTurn(isMyTurn);
			}
		}

		/// <summary>
		/// 睡眠状態でダメージを受け、起こせるか.
		/// </summary>
		public bool CanPossibleCancelSleep() {
			// Needs both a hit taken while asleep and sleep still being active.
			if( m_WasAttackedOnSleeping ){
				if( IsEnableStateAbnormal(eStateAbnormal.Sleep) == true ){
					return true;
				}
			}

			return false;
		}

		public void SetStateAbnormalDisableBuff(eSkillTurnConsume turnConsume, int turn) {
			// Adds a fixed value of 1.0 for the given turns plus one, so any active entry makes
			// the stack positive.
			AbnmlDisableBuff.Add(new BattleDefine.BuffData(turnConsume, turn + 1, 1.0f));
		}

		public BattleDefine.BuffStack GetStateAbnormalDisableBuff(){
			return AbnmlDisableBuff;
		}

		public bool GetStateAbnormalDisableBuffValue() {
			// True while the stack value is above 0, meaning at least one disable entry counts.
			return AbnmlDisableBuff.GetValue() > 0.0f;
		}

		public void ResetStateAbnormalDisableBuff() {
			AbnmlDisableBuff.Clear();
		}

		public bool[] GetStateAbnormalFlags() {
			// One flag per abnormal state, in eStateAbnormal order.
			bool[] flags = new bool[(int)eStateAbnormal.Num];

			for (int i = 0; i < flags.Length; i++) {
				flags[i] = IsEnableStateAbnormal((eStateAbnormal)i);
			}

			return flags;
		}

		/// <summary>
		/// 状態異常確率アップをセット.
		/// </summary>
		public void SetStateAbnormalAddProbabilityBuff(eSkillTurnConsume turnConsume, int turn, float value)
		{
			// Turn is stored plus one, as in the other buff setters.
			AbnmlAddProbBuff.Add(new BattleDefine.BuffData(turnConsume, turn + 1, value));
		}

		/// <summary>
		/// 状態異常確率アップ取得.
		/// </summary>
		public BattleDefine.BuffStack GetStateAbnormalAddProbabilityBuff() {
			return AbnmlAddProbBuff;
		}

		/// <summary>
		/// 状態異常確率アップ効果値取得.
		/// </summary>
		public float GetStateAbnormalAddProbabilityBuffValue() {
			return AbnmlAddProbBuff.GetValue();
		}

		/// <summary>
		/// 状態異常確率アップのリセット.
		/// </summary>
		public void ResetStateAbnormalAddProbabilityBuff() {
			AbnmlAddProbBuff.Clear();
		}
		
		//*******************************************************
		// 次のコマンドバフ. 
		//*******************************************************
		/// <summary>
		/// 次のコマンドバフをセット.
		/// </summary>
		public void SetNextBuff(BattleDefine.eNextBuff nextBuff, float value)
		{
			// Setting marks the slot Ready and overwrites any earlier value rather than stacking.
			NextBuffs[(int)nextBuff].Step = BattleDefine.NextBuff.eStep.Ready;
			NextBuffs[(int)nextBuff].Val = value;
		}

		/// <summary>
		/// 次のコマンドバフ取得.
		/// </summary>
		public BattleDefine.NextBuff GetNextBuff(BattleDefine.eNextBuff nextBuff) {
			return NextBuffs[(int)nextBuff];
		}

		/// <summary>
		/// 次のコマンドバフ補正取得.
		/// </summary>
		public float GetNextBuffCoef(BattleDefine.eNextBuff nextBuff) {
			// The coefficient comes from the slot's own step and value.
			return NextBuffs[(int)nextBuff].GetCoef();
		}

		/// <summary>
		/// 次のコマンドバフのリセット.
		/// </summary>
		public void ResetNextBuff(BattleDefine.eNextBuff nextBuff) {
			NextBuffs[(int)nextBuff].Reset();
		}
		/// <summary>
		/// 次のコマンドバフの全リセット.
		/// </summary>
		public void ResetNextBuffAll() {
			for (int i = 0; i < NextBuffs.Length; i++) {
				NextBuffs[i].Reset();
			}
		}

		/// <summary>
		/// 次のコマンドバフが発動済みにする.
		/// </summary>
		public void SetUsedNextBuffIfAvailable(BattleDefine.eNextBuff nextBuff) {
			// Marks the slot as used only if it is in a state that allows it; ResetNextBuffIfUsed
			// later clears the used slots.
			NextBuffs[(int)nextBuff].SetUsedIfAvailable();
		}

		/// <summary>
		/// 発動済みの次のコマンドバフをリセット.
		/// </summary>
		public void ResetNextBuffIfUsed() {
			for (int i = 0; i < NextBuffs.Length; i++) {
				// Clears only the slots that were marked used, leaving Ready ones for a later
				// command.
				NextBuffs[i].ResetIfUsed();
			}
		}
		
		
		/// <summary>
		/// 弱属性ダメージボーナスバフセット.
		/// </summary>
		public void SetWeakElementBonusBuff(eSkillTurnConsume turnConsume, int turn, float value)
		{
			// Turn is stored plus one, as in the other buff setters.
			WeakElemBonusBuff.Add(new BattleDefine.BuffData(turnConsume, turn + 1, value));
		}

		/// <summary>
		/// 弱属性ダメージボーナスバフ取得.
		/// </summary>
		public BattleDefine.BuffStack GetWeakElementBonusBuff() {
			return WeakElemBonusBuff;
		}

		/// <summary>
		/// 弱属性ダメージボーナスバフ効果値取得.
		/// </summary>
		public float GetWeakElementBonusBuffValue() {
			return WeakElemBonusBuff.GetValue();
		}

		/// <summary>
		/// 弱属性ダメージボーナスバフのリセット.
		/// </summary>
		public void ResetWeakElementBonusBuff() {
			WeakElemBonusBuff.Clear();
		}
		
		/// <summary>
		/// 変化率.
		/// </summary>
		public void SetHateChange(eSkillTurnConsume turnConsume, int turn, float value)
		{
			// Turn is stored plus one, as in the other buff setters.
			HateChange.Add(new BattleDefine.BuffData(turnConsume, turn + 1, value));
		}

		public BattleDefine.BuffStack GetHateChange() {
			return HateChange;
		}
		public float GetHateChangeValue() {
			return HateChange.GetValue();
		}
		public void ResetHateChange() {
			HateChange.Clear();
		}
		
		//*******************************************************
		// 継続回復（再生能力）.
		//*******************************************************
		/// <summary>
		/// 継続回復をセット.
		/// </summary>
		public void SetRegene(string ownerName, int turn, int power)
		{
			// Overwrites the single regen entry rather than adding a new one.
			Regene.OwnerName = ownerName;
			// Unlike the buff setters, the turn is stored as given without adding one.
			Regene.Turn = turn;
			Regene.Pow = power;
		}

		/// <summary>
		/// 継続回復取得.
		/// </summary>
		public BattleDefine.RegeneData GetRegene() {
			return Regene;
		}

		public float GetRegenePower() {
			return Regene.Pow;
		}

		/// <summary>
		/// 継続回復のリセット.
		/// </summary>
		public void ResetRegene() {
			Regene.Reset();
		}
		
		//*******************************************************
		// 壁.
		//*******************************************************
		/// <summary>
		/// 壁をセット.
		/// </summary>
		public void SetBarrier(float cutRatio, int count)
		{
			// A new barrier replaces the old ratio and count instead of adding to them.
			Barrier = cutRatio;
			BarrierCount = count;
		}

		public float GetBarrierCutRatio(){
			return Barrier;
		}
		
		public int GetBarrierCount(){
			return BarrierCount;
		}

		/// <summary>
		/// 壁耐久回数を減らす.
		/// </summary>
		public void DecreaseBarrier(){
			// With count 1 this drops to 0 and clears the barrier; with count 0 it drops to -1 and
			// the reset brings it back to 0.
			BarrierCount--;

			if( BarrierCount <= 0 ){
				ResetBarrier();
			}
		}

		/// <summary>
		/// 壁状態をリセットする.
		/// </summary>
		public void ResetBarrier() {
			// Zeroing the ratio along with the count means an empty barrier no longer cuts
			// anything.
			Barrier = 0f;
			BarrierCount = 0;
		}

		//*******************************************************
		// ガード.
		//*******************************************************
		public bool IsGuard() {
			// Not serialized, so it is only kept in memory.
			return m_IsGuard;
		}

		public void GuardOn() {
			// Stays on until GuardOff is called.
			m_IsGuard = true;
		}

		/// <summary>
		/// ガード解除.
		/// </summary>
		public void GuardOff() {
			// Clears the guard flag set by GuardOn.
			m_IsGuard = false;
		}

		//*******************************************************
		// メンバーチェンジ.
		//*******************************************************
		/// <summary>
		/// メンバーチェンジ命令までのリキャストタイム最大ターンをセット.
		/// </summary>
		public void MemberChangeRecastFull(){
			// The full recast is read from the battle define table and cast to int, dropping any
			// fraction.
			MCRecast = (int)BattleUtility.DefVal(eBattleDefineDB.MemberChangeRecast);
		}
		/// <summary>
		/// メンバーチェンジ命令までのリキャストタイムを0にする.
		/// </summary>
		public void MemberChangeRecastZero(){
			MCRecast = 0;
		}

		public void MemberChangeRecastDecrement(){
			// Never goes below 0, so extra decrements are harmless.
			MCRecast = UnityEngine.Mathf.Max( MCRecast - 1, 0 );
		}

		public int GetMemberChangeRecast(){
			return MCRecast;
		}
		public int GetMemberChangeRecastMax(){
			// Read from the same table entry as MemberChangeRecastFull, so the two agree.
			return (int)BattleUtility.DefVal(eBattleDefineDB.MemberChangeRecast);
		}
	}
}
