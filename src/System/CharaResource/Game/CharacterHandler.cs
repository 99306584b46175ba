/*
 * Drives one character object. It keeps its own copies of the character, named and weapon
 * parameters, and owns a CharacterResource that loads the character's assets. Once loading ends,
 * it builds the battle or menu logic that matches its mode. Each frame, Update ticks the resource
 * first; while preparing it only polls PrepareMain, and otherwise it updates the mode logic and
 * then the animation. Prepare and PrepareWithoutResourceSetup both use the resource made in
 * SetupInInstantiate, so they must come after it. The render flags for the body and weapons are
 * stored even before models exist and are applied again when those models are attached.
 */
using UnityEngine;


namespace Star
{
	public class CharacterHandler : MonoBehaviour
	{
		//---------------------------------------------
		// ◇内部クラス.
		//---------------------------------------------

		public enum ePrepareWithoutResourceSetup
		{   //読み込み前に遅延行っているセットアップ処理.
			/// <summary>
			/// None means no staged setup is running; First builds animation and battle logic at
			/// once, before any assets; Second starts the resource load whose end PrepareMain waits
			/// for.
			/// </summary>
			None	= -1,	//なし.
			First,			//初回 パラメータやアニメ等のセットアップ.
			Second,			//リソースロードの開始アクション.
			Done,			//全ての作業が終了した.
		}

		//---------------------------------------------
		// ◇メンバー変数.
		//---------------------------------------------

		private Transform			m_Transform;	//CacheTransform.

		/// <summary>
		/// Holds the result of Copy.DeepCopy on the source given to SetupInInstantiate, not the
		/// source reference; null when that source was null.
		/// </summary>
		private NamedParam			m_NamedParam;

		/// <summary>
		/// Stored the same way as m_NamedParam; CharaID, UniqueID, GetNickName and the alchemist
		/// weapon checks all read from it.
		/// </summary>
		private CharacterParam		m_CharaParam;

		/// <summary>
		/// Created anew by each SetupInInstantiate call; Update ticks it every frame, and
		/// PrepareMain waits on its IsPreparing.
		/// </summary>
		private CharacterResource	m_CharaResource;

		/// <summary>
		/// The sphere added in Awake; the setter lets other code put a different collider here.
		/// </summary>
		private Collider			m_TouchCollider;

		//! モード.
		private CharacterDefine.eMode	m_Mode				= CharacterDefine.eMode.None;
		//! 友軍種別.(依頼・合成素材キャラに割り当てられる)
		public CharacterDefine.eFriendType	m_FriendType		= CharacterDefine.eFriendType.None;

		//! ユーザーの操作キャラか.
		private bool					m_IsUserControl;

		/// <summary>
		/// Set by Prepare and PrepareWithoutResourceSetup; while true, Update only polls
		/// PrepareMain and skips the mode and animation updates.
		/// </summary>
		private bool					m_IsPreparing;

		//! 読み込み前に遅延行っているセットアップ処理.
		private ePrepareWithoutResourceSetup	m_PrepareWithoutResourceSetup = ePrepareWithoutResourceSetup.None;

		// バトル.
		private CharacterBattle			m_CharaBattle;
		
		// メニュー.
		private CharacterMenu			m_CharaMenu;

		// アニメ.
		private CharacterAnim			m_CharaAnim;

		//描画設定.

		//!< 描画の描画設定.
		private bool					m_IsEnableRender	= true;
		/// <summary>
		/// Last value given to SetEnableRender; SetupCharaModel applies it again to newly attached
		/// models.
		/// </summary>
		public	bool					IsEnableRender	{ get { return m_IsEnableRender; } }
		//!< 武器の描画設定(左右同時).
		private bool					m_IsEnableRenderWeapon	= true;
		//!< 武器の描画設定.
		private bool[]					m_IsEnableRenderWeapons	= new bool[] { true, true }; // 右手・左手
		/// <summary>
		/// Returns the array itself, indexed by the int value of eWeaponIndex.
		/// </summary>
		public	bool[]					IsEnableRenderWeapon { get { return m_IsEnableRenderWeapons; } }
		//!< 影の描画設定.
		private bool					m_IsEnableRenderShadow	= true;
		/// <summary>
		/// The shadow is shown only when both this flag and IsEnableRender are true.
		/// </summary>
		public	bool					IsEnableRenderShadow { get { return m_IsEnableRenderShadow; } }

		// 武具の情報.
		private	WeaponParam				m_WeaponParam;

		//キャラクターのボイス.
		private SoundHandler m_VoiceSoundHndl = new SoundHandler();


		//---------------------------------------------
		// ◆アクセサ.
		//---------------------------------------------

		public Transform		CacheTransform		{ get { return m_Transform; } }

		public Collider			TouchCollider
		{
			get { return m_TouchCollider; }
			set { m_TouchCollider = value; }
		}
		
		public CharacterResource	CharaResource	{ get { return m_CharaResource; } }
		public CharacterBattle		CharaBattle		{ get { return m_CharaBattle; } }
		public CharacterMenu		CharaMenu		{ get { return m_CharaMenu; } }
		public CharacterAnim		CharaAnim		{ get { return m_CharaAnim; } }
		public CharacterParam		CharaParam		{ get { return m_CharaParam; } }

		/// <summary>
		/// Reads through m_CharaParam, so it needs SetupInInstantiate to have received a non-null
		/// CharacterParam.
		/// </summary>
		public int  CharaID		{ get { return m_CharaParam.CharaID; } }
		public uint UniqueID	{ get { return m_CharaParam.UniqueID; } }

		/// <summary>
		/// Reads through m_CharaBattle, which is only created in battle mode.
		/// </summary>
		public BattleAIData			BattleAIData { get { return m_CharaBattle.BattleAIData; } }

		public NamedParam			NamedParam		{ get { return m_NamedParam; } }

		public WeaponParam			WeaponParam		{ get { return m_WeaponParam; } set { m_WeaponParam = value; } }

		public CharacterDefine.eMode	Mode		{ get { return m_Mode; } }

		public bool			IsUserControl		{ get { return m_IsUserControl; } }

		public CharacterDefine.eFriendType FriendType { get { return m_FriendType; } }
		/// <summary>
		/// Any value other than None counts as a friend character.
		/// </summary>
		public bool IsFriendChara { get { return m_FriendType != CharacterDefine.eFriendType.None; } }

		public SoundHandler			VoiceSoundHndl	{ get { return m_VoiceSoundHndl; } }

		//---------------------------------------------
		// ◆初期化.
		//---------------------------------------------

		void Awake()
		{
			// Caches the transform that CacheTransform returns.
			m_Transform = GetComponent<Transform>();

			// Every character starts on the Character layer; CharacterMenu.Setup later moves menu
			// characters to the UI layer.
			gameObject.layer = LayerMask.NameToLayer("Character");

			m_TouchCollider = gameObject.AddComponent<SphereCollider>();
			SphereCollider sphereCollider = m_TouchCollider as SphereCollider;
			if (sphereCollider != null)
			{	//キャラの当たり判定の位置.
				// The center is 0.38 up and the radius is 0.38, so the sphere's lowest point is at
				// 0.38 - 0.38 = 0, the object's origin.
				sphereCollider.center = new Vector3(0.0f, 0.38f, 0.0f);
				sphereCollider.radius = 0.38f;
			}
		}

		//---------------------------------------------
		// ◆更新.
		//---------------------------------------------

		void Update()
		{
			// The resource is ticked even while preparing, because PrepareMain can only finish
			// after the resource's own work has finished.
			if(m_CharaResource != null)
			{
				m_CharaResource.Update();
			}

			if(m_IsPreparing == true)
			{
				// Returning here keeps the mode logic and the animation from updating until the
				// setup they depend on is done.
				PrepareMain();
				return;
			}

			// Modes other than Battle and Menu get no logic update, only the animation update
			// below.
			switch(m_Mode)
			{
				case CharacterDefine.eMode.Battle:
					if(m_CharaBattle != null)
					{
						m_CharaBattle.Update();
					}
					break;

				case CharacterDefine.eMode.Menu:
					if(m_CharaMenu != null)
					{
						m_CharaMenu.Update();
					}
					break;
			}

			if(m_CharaAnim != null)
			{
				m_CharaAnim.Update();
			}
		}

		/// <summary>
		/// 遅め更新.
		/// </summary>
		void LateUpdate()
		{
			// Only battle logic has a late step, and it runs before the animation's late step.
			switch(m_Mode)
			{
				case CharacterDefine.eMode.Battle:
					if(m_CharaBattle != null)
					{
						m_CharaBattle.LateUpdate();
					}
					break;
			}
			if(m_CharaAnim != null)
			{
				m_CharaAnim.LateUpdate();
			}
		}

		//---------------------------------------------
		// ◆制御.
		//---------------------------------------------

		/// <summary>
		/// 作成・更新中.
		/// </summary>
		public bool IsPreparing()
		{
			return m_IsPreparing;
		}

		/// <summary>
		/// 作成完了.
		/// </summary>
		public bool IsDonePreparePerfect()
		{
			// True only when the handler has left its preparing state and the resource also
			// reports done; a handler with no resource is never done.
			if(IsPreparing() == false
			&& m_CharaResource != null && m_CharaResource.IsDonePrepare() == true)
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// InstantiateCharacter()から直接参照してほしくないので内部関数化
		/// </summary>
		/// <param name="srcCharaParam"></param>
		/// <param name="srcNamedParam"></param>
		/// <param name="srcWeaponParam"></param>
		/// <param name="resourceType"></param>
		/// <param name="resourceID"></param>
		/// <param name="uniqueID"></param>
		/// <param name="mode"></param>
		/// <param name="isUserControl"></param>
		/// <param name="friendType"></param>
		public void SetupInInstantiate(CharacterParam srcCharaParam, NamedParam srcNamedParam, WeaponParam srcWeaponParam, 
			eCharaResourceType resourceType, int resourceID, uint uniqueID, 
			CharacterDefine.eMode mode, bool isUserControl, CharacterDefine.eFriendType friendType)
		{
			// These three values are plain assignments, kept even when every parameter source is
			// null.
			m_Mode = mode;
			m_IsUserControl = isUserControl;

			m_FriendType = friendType;

			if(srcCharaParam != null)
			{
				m_CharaParam = Copy.DeepCopy(srcCharaParam);
				// The given unique ID replaces whatever the stored copy held, and UniqueID reads
				// it from here; with a null srcCharaParam the ID is not stored at all.
				m_CharaParam.UniqueID = uniqueID;
			}
			else
			{
				m_CharaParam = null;
			}

			if(srcNamedParam != null)
			{
				m_NamedParam = Copy.DeepCopy(srcNamedParam);
			}
			else
			{
				m_NamedParam = null;
			}

			if(srcWeaponParam != null)
			{
				m_WeaponParam = Copy.DeepCopy(srcWeaponParam);
			}
			else
			{
				m_WeaponParam = null;
			}

			// The resource gets a reference back to this handler, so the model, animation and
			// shadow setup methods below are probably driven from it.
			m_CharaResource = new CharacterResource();
			m_CharaResource.Setup(this, resourceType, resourceID);
		}

		/// <summary>
		/// 破棄.
		/// </summary>
		public void Destroy()
		{
			// The menu, battle, animation and resource parts are torn down in that order, and only
			// the ones that exist. CharacterManager calls this before it destroys the GameObject.
			if(m_CharaMenu != null)
			{
				m_CharaMenu.Destroy();
			}
			if(m_CharaBattle != null)
			{
				m_CharaBattle.Destroy();
			}
			if(m_CharaAnim != null)
			{
				m_CharaAnim.Destroy();
			}
			if(m_CharaResource != null)
			{
				m_CharaResource.Destroy();
			}
			
			//ボイスの破棄.
			if(m_VoiceSoundHndl != null)
			{
				// The voice handle is removed from the sound manager and cleared, so a second
				// Destroy skips this step and IsPlayingVoice then returns false.
				GameSystem.Inst.SoundMng.RemoveHndl(m_VoiceSoundHndl, true);
				m_VoiceSoundHndl = null;
			}
		}

		//---------------------------------------------
		// ◆生成.
		//---------------------------------------------

		/// <summary>
		/// 生成処理の実行.
		/// </summary>
		public void Prepare()
		{
			// Clears any staged setup left from PrepareWithoutResourceSetup before the load
			// starts; Update then polls PrepareMain each frame until the resource is done.
			m_IsPreparing					= true;
			m_PrepareWithoutResourceSetup	= ePrepareWithoutResourceSetup.None;
			m_CharaResource.Prepare();
		}
		/// <summary>
		/// 外部から作られたリソースでの生成処理の実行.
		/// </summary>
		/// <param name="isFirstPrepare"></param>
		public void PrepareWithoutResourceSetup(bool isFirstPrepare)
		{
			// Outside battle mode this returns without changing the preparing flag or the staged
			// setup.
			if(m_Mode != CharacterDefine.eMode.Battle)
			{	//現在は"対象の使用できるモード"が少ないので今はこのままで.
				return;
			}

			m_IsPreparing = true;

			// The expected order is a call with true, then a later call with false; each call runs
			// only the branch for its own stage.
			if(isFirstPrepare == true)
			{
				m_PrepareWithoutResourceSetup = ePrepareWithoutResourceSetup.First;
			}
			else
			{
				m_PrepareWithoutResourceSetup = ePrepareWithoutResourceSetup.Second;
			}

			switch(m_PrepareWithoutResourceSetup)
			{
				// First creates the animation and battle objects if they are missing and sets up
				// battle with true, all at once; it then clears m_IsPreparing, so Update resumes
				// normal ticking.
				case ePrepareWithoutResourceSetup.First:
				{
					switch(m_Mode)
					{
						case CharacterDefine.eMode.Battle:	//今使用しているのはバトルモードのみ.
						{
							//先にアニメと戦闘のセットアップ.
							if(m_CharaAnim == null)
							{
								m_CharaAnim = new CharacterAnim(this);
							}
							if(m_CharaBattle == null)
							{
								m_CharaBattle = new CharacterBattle();
							}
							m_CharaBattle.Setup(this, true);
						}
						break;
					}

					//これ以上やることがないなら生成フラグをオフにする.
					m_IsPreparing = false;
				}
				break;

				// Second leaves m_IsPreparing true and starts the resource load, so PrepareMain
				// later calls the battle Setup again, this time with false.
				case ePrepareWithoutResourceSetup.Second:
				{
					m_CharaResource.Prepare();
				}
				break;
			}
		}

		private void PrepareMain()
		{
			// PrepareMain waits here each frame until the resource reports it is no longer
			// preparing.
			if(m_CharaResource.IsPreparing() == true)
			{	//生成中.
				return;
			}

			switch(m_Mode)
			{
				case CharacterDefine.eMode.Battle:
				{
					// Reuses a battle object made by the First stage, if there is one, and sets it
					// up again with false.
					if(m_CharaBattle == null)
					{
						m_CharaBattle = new CharacterBattle();
					}
					m_CharaBattle.Setup(this, false);
				}
				break;
					
				case CharacterDefine.eMode.Menu:
				{
					if(m_CharaMenu == null)
					{
						m_CharaMenu = new CharacterMenu();
					}
					m_CharaMenu.Setup(this);
				}
				break;
			}

			// Cleared for every mode; modes other than Battle and Menu finish preparing without
			// any mode logic being created.
			m_IsPreparing = false;
		}

		/// <summary>
		/// キャラモデルのセットアップ.
		/// </summary>
		public void SetupCharaModel(GameObject[] modelObjs)
		{
			// Creates the animation object here if it is missing, so character models can arrive
			// before any mode setup.
			if(m_CharaAnim == null)
			{
				m_CharaAnim = new CharacterAnim(this);
			}
			m_CharaAnim.Setup();
			m_CharaAnim.AttachCharaModel(modelObjs);

			// Applying the stored flag again keeps a character that was hidden before its models
			// loaded hidden afterwards.
			SetEnableRender(m_IsEnableRender);
		}
		/// <summary>
		/// 武器モデルのセットアップ.
		/// </summary>
		public void SetupWeaponModel(GameObject[] modelObjs)
		{
			// Weapons need the animation object made by SetupCharaModel; without it this returns
			// before touching any render flag.
			if(m_CharaAnim == null)
			{
				return;
			}

			m_CharaAnim.AttachWeaponModel(modelObjs);

			// Each hand slot is shown only if a model exists at that index and its stored flag is
			// on. The SetEnableRenderWeapon call writes the result back into that flag. For
			// example, a one-element modelObjs turns slot 1 off and leaves it off until the flag
			// is set again.
			for(int i=0;i<(int)CharacterDefine.eWeaponIndex.Num;i++)
			{
				bool isRendering = false;
				if(i < modelObjs.Length && modelObjs[i] != null)
				{
					isRendering = m_IsEnableRenderWeapons[i];
					// This needs a non-null CharaParam; an alchemist's right-hand weapon is always
					// hidden here.
					if(CharaParam.ClassType == eClassType.Alchemist && i == (int)CharacterDefine.eWeaponIndex.R)
					{	//錬金術師は右手の武器を表示しないようにする.
						isRendering = false;
					}
				}
				SetEnableRenderWeapon( (CharacterDefine.eWeaponIndex)i, isRendering );
			}
		}

		/// <summary>
		/// スプリットがあるアニメの各アニメクリップの登録開始.
		/// </summary>
		/// <param name="partsIndex"></param>
		public void SetupAnimClip_Open(int partsIndex)
		{
			// Open, then one SetupAnimClip call per clip, then Close, are meant to bracket the
			// clips for a single partsIndex.
			if(m_CharaAnim == null)
			{
				return;
			}

			m_CharaAnim.AnimCtrlOpen(partsIndex);
		}

		/// <summary>
		/// アニメークリップの登録.
		/// </summary>
		public void SetupAnimClip(string actionKey, GameObject animPrefab, int partsIndex)
		{
			if(m_CharaAnim == null)
			{
				return;
			}
			if(animPrefab == null)
			{
				return;
			}

			// Takes the first GalvitiaAnimClipHolder found on the prefab or its children, which
			// can be null if there is none.
			GalvitiaAnimClipHolder clipHolder = animPrefab.GetComponentInChildren<GalvitiaAnimClipHolder>();
				
			m_CharaAnim.AddAnim(actionKey, clipHolder, partsIndex);
		}

		/// <summary>
		/// スプリットがあるアニメの各アニメクリップの登録終了.
		/// </summary>
		public void SetupAnimClip_Close(int partsIndex)
		{
			if(m_CharaAnim == null)
			{
				return;
			}

			m_CharaAnim.AnimCtrlClose(partsIndex);
		}

		/// <summary>
		/// 表情アニメクリップの登録.
		/// </summary>
		public void SetupFacialAnimClip(GameObject animPrefab)
		{
			if(m_CharaAnim == null)
			{
				return;
			}
			if(animPrefab == null)
			{
				return;
			}

			// The holder is found the same way as in SetupAnimClip, but it is added as a facial
			// animation with no parts index.
			GalvitiaAnimClipHolder clipHolder = animPrefab.GetComponentInChildren<GalvitiaAnimClipHolder>();
			
			m_CharaAnim.AddFacialAnim(clipHolder);
		}

		/// <summary>
		/// 影モデルのセットアップ.
		/// </summary>
		public void SetupShadow(GameObject modelObj)
		{
			if(m_CharaAnim == null)
			{
				return;
			}
			if(modelObj == null)
			{
				return;
			}

			m_CharaAnim.AttachShadow(modelObj);
		}

		//---------------------------------------------
		// ◆表示系.
		//---------------------------------------------

		/// <summary>
		/// 描画設定.
		/// </summary>
		/// <param name="flg"></param>
		public void SetEnableRender(bool flg)
		{
			// The flag is stored even when no models exist yet, so SetupCharaModel can apply it
			// later. Null model sets, and sets with no object, are skipped.
			m_IsEnableRender = flg;
			
			if(m_CharaAnim != null)
			{
				if(m_CharaAnim.ModelSets != null)
				{
					for(int i=0;i<m_CharaAnim.ModelSets.Length;i++)
					{
						if(m_CharaAnim.ModelSets[i] != null && m_CharaAnim.ModelSets[i].m_Obj != null)
						{
							m_CharaAnim.ModelSets[i].m_Obj.SetActive(flg);
						}
					}
				}

				if(m_CharaAnim.Shadow != null)
				{
					// The shadow follows this flag only if its own flag is also on: a hidden
					// shadow stays hidden when the character is shown.
					m_CharaAnim.Shadow.SetActive(m_IsEnableRenderShadow && flg);
				}
			}
		}

		/// <summary>
		/// 武器の描画設定(左右同時に切り替える).
		/// </summary>
		public void SetEnableRenderWeapon(bool flg)
		{
			// Only the master flag changes; each weapon object ends up active only if both the
			// master flag and that hand's flag are true.
			m_IsEnableRenderWeapon = flg;

			if(m_CharaAnim != null)
			{
				if(m_CharaAnim.WeaponModelSets != null)
				{
					// The loop runs to eWeaponIndex.Num, not to WeaponModelSets.Length, so the
					// array must have at least that many entries.
					for(int i=0;i<(int)CharacterDefine.eWeaponIndex.Num;i++)
					{
						if(m_CharaAnim.WeaponModelSets[i] != null && m_CharaAnim.WeaponModelSets[i].m_Obj != null)
						{
							m_CharaAnim.WeaponModelSets[i].m_Obj.SetActive(m_IsEnableRenderWeapon && m_IsEnableRenderWeapons[i]);
						}
					}
				}
			}
		}
		/// <summary>
		/// 武器の描画設定(左右(右手・左手)で分けて切り替える).
		/// 引数 isIgnoreMasterEnable を true にすれば、左右同時制御時のフラグを無視して強制で表示出来る.
		/// </summary>
		public void SetEnableRenderWeapon(CharacterDefine.eWeaponIndex wpnIndex, bool flg, bool isIgnoreMasterEnable = false)
		{
			int i = (int)wpnIndex;
			// The per-hand flag is always stored, even when there is no weapon model to change
			// yet.
			m_IsEnableRenderWeapons[i] = flg;

			if(m_CharaAnim != null)
			{
				if(m_CharaAnim.WeaponModelSets != null && m_CharaAnim.WeaponModelSets[i] != null && m_CharaAnim.WeaponModelSets[i].m_Obj != null)
				{
					// isIgnoreMasterEnable only affects this call. A later call to the master
					// overload combines the two flags again and can hide the weapon.
					if( !isIgnoreMasterEnable )
					{	// 左右同時の設定を加味.
						m_CharaAnim.WeaponModelSets[i].m_Obj.SetActive(m_IsEnableRenderWeapon && m_IsEnableRenderWeapons[i]);
					}
					else
					{	// 左右指定の設定を優先.
						m_CharaAnim.WeaponModelSets[i].m_Obj.SetActive(m_IsEnableRenderWeapons[i]);
					}
				}
			}
		}
		/// <summary>
		/// 武器の描画設定を初期化した状態で反映.
		/// </summary>
		public void RevertDefaultEnableRenderWeapon()
		{
			// The master flag is set to true first, so the per-hand calls below, which take the
			// master flag into account, show every weapon except an alchemist's right hand.
			m_IsEnableRenderWeapon = true;
			for(int i=0;i<(int)CharacterDefine.eWeaponIndex.Num;i++)
			{
				if( i == (int)CharacterDefine.eWeaponIndex.R && CharaParam.ClassType == eClassType.Alchemist )
				{
					SetEnableRenderWeapon( (CharacterDefine.eWeaponIndex)i, false );
				}
				else
				{
					SetEnableRenderWeapon( (CharacterDefine.eWeaponIndex)i, true );
				}
			}
		}

		/// <summary>
		/// 影の描画設定.
		/// </summary>
		public void SetEnableRenderShadow(bool flg)
		{
			m_IsEnableRenderShadow = flg;

			if(m_CharaAnim != null && m_CharaAnim.Shadow != null)
			{
				// Uses the same combined rule as SetEnableRender, so turning the shadow on has no
				// visible effect while the character itself is hidden.
				m_CharaAnim.Shadow.SetActive(m_IsEnableRenderShadow && m_IsEnableRender);
			}
		}

		public string GetNickName()
		{
			// A set NamedType takes priority and gives the nickname from NamedListDB; otherwise
			// the battle object's name is used, and with neither the result is an empty string.
			if(m_CharaParam != null && m_CharaParam.NamedType != eCharaNamedType.None)
			{
				return SingletonMonoBehaviour<GameSystem>.Inst.DbMng.NamedListDB.GetParam(m_CharaParam.NamedType).m_NickName;
			}
			else if(m_CharaBattle != null)
			{
				return m_CharaBattle.Name;
			}
			return string.Empty;
		}

		/// <summary>
		/// スケール値のリセット.
		/// </summary>
		public void ResetScale()
		{
			// Puts local scale back to 1 on every axis, for example after the stun scaling below.
			CacheTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		//---------------------------------------------
		// ◆サウンド
		//---------------------------------------------

		//ボイスの再生.
		public void PlayVoice(string cueName, float volume = 1.0f)
		{
			// Only plays when the resource reports that voice is available; the character's
			// current voice on this handle is removed first, so each character plays at most one
			// voice through it.
			if( m_CharaResource != null && m_CharaResource.IsAvailableVoice)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.RemoveHndl(m_VoiceSoundHndl, true);
				SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.PlayVOICE(m_CharaResource.VoiceCueSheetName, cueName, m_VoiceSoundHndl, volume);
			}
		}
		//ボイスの再生.
		public void PlayVoice( eSoundVoiceListDB cueID, float volume = 1.0f)
		{
			if( m_CharaResource != null && m_CharaResource.IsAvailableVoice)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.RemoveHndl(m_VoiceSoundHndl, true);
				// This overload looks the cue up by the character's NamedType, so it needs a
				// non-null m_CharaParam.
				SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.PlayVOICE(m_CharaParam.NamedType, cueID, m_VoiceSoundHndl, volume);
			}
		}

		//ボイスの再生.
		public void PlayVoiceRandom( eSoundVoiceListDB[] cueIDs, float volume = 1.0f)
		{
			if( m_CharaResource != null && m_CharaResource.IsAvailableVoice && cueIDs != null)
			{
				// Random.Range with ints leaves out the upper bound, so a three-element array
				// gives index 0, 1 or 2.
				int index = Random.Range(0, cueIDs.Length);
				PlayVoice(cueIDs[index], volume);
			}
		}
		//ボイスの再生.
		public void PlayVoiceRandom( string[] cueNames, float volume = 1.0f)
		{
			if( m_CharaResource != null && m_CharaResource.IsAvailableVoice && cueNames != null)
			{
				// Picks the index the same way as the ID overload, then plays the chosen cue name
				// through the name-based overload.
				int index = Random.Range(0, cueNames.Length);
				PlayVoice(cueNames[index], volume);
			}
		}
		
		public bool IsPlayingVoice()
		{
			// False once Destroy has cleared the handle, or when no voice is playing on it.
			if(m_VoiceSoundHndl != null && m_VoiceSoundHndl.IsPlaying() == true)
			{
				return true;
			}
			return false;
		}
		
		//---------------------------------------------
		// ◆ iTweenイベント.
		//---------------------------------------------

		void OnCompleteMoveTo()
		{
			// Runs as an iTween completion callback and marks the battle object's move as
			// finished.
			if(m_CharaBattle != null)
			{
				m_CharaBattle.IsMoveTo = false;
			}
		}

		void OnCompleteStunScale()
		{
			// Sets the Y scale back to 1, then punches it on the y axis by 1.0 for 0.16666667
			// seconds, about one sixth of a second.
			CacheTransform.localScaleY(1.0f);
			iTween.PunchScale(gameObject, iTween.Hash("y", 1.0f, "time", 0.16666667f));
		}
	}
}
