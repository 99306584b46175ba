/*
 * A root component that persists across scenes, owns the game-wide managers and UI references, and
 * drives startup. Awake creates the plain managers. The first Update loads the master data, shows
 * the loading screen and starts login, and the login callback marks the system as available. Every
 * frame it also advances the fade and sprite managers, so other code reads fade state that this
 * Update keeps current.
 */
using Galvitia;
using Star.UI;
using Star.UI.BackGround;
using Star.UI.Global;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// ゲーム全体のシステム. 各マネージャを持ち、起動時にマスターデータを読み、サーバーへログインする.
	/// </summary>
	public class GameSystem : SingletonMonoBehaviour<GameSystem>
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			LoginWait,
			Available,
		}

		/// <summary>
		/// These fields are assigned in the Unity inspector, and the getters below return them as
		/// they are.
		/// </summary>
		[SerializeField]
		private GlobalUI m_GlobalUI = null;
		[SerializeField]
		private LoadingUI m_LoadingUI = null;
		[SerializeField]
		private UIBackGroundManager m_BackGroundManager = null;
		[SerializeField]
		private CommonMessageWindow m_CmnMsgWindow = null;
		[SerializeField]
		private ConnectingIcon m_ConnectingIcon = null;
		[SerializeField]
		private NetworkQueueManager m_NetworkQueueManager = null;
		[SerializeField]
		private OverlayUIPlayerManager m_OverlayUIMng = null;
		[SerializeField]
		private TutorialMessage m_TutorialMessage = null;

		private eStep m_Step = eStep.None;

		public GlobalUI GlobalUI { get { return m_GlobalUI; } }
		public LoadingUI LoadingUI { get { return m_LoadingUI; } }
		public UIBackGroundManager BackGroundManager { get { return m_BackGroundManager; } }
		public CommonMessageWindow CmnMsgWindow { get { return m_CmnMsgWindow; } }
		public ConnectingIcon ConnectingIcon { get { return m_ConnectingIcon; } }
		public OverlayUIPlayerManager OverlayUIMng { get { return m_OverlayUIMng; } }
		public TutorialMessage TutorialMessage { get { return m_TutorialMessage; } }

		public SoundManager SoundMng { get; private set; }
		public VoiceController VoiceCtrl { get; private set; }
		public DatabaseManager DbMng { get; private set; }
		public UserDataManager UserDataMng { get; private set; }
		public GameGlobalParameter GlobalParam { get; private set; }
		public LoginManager LoginManager { get; private set; }
		public FadeManager FadeMng { get; private set; }
		public TutorialManager TutorialMng { get; private set; }
		public SpriteManager SpriteMng { get; private set; }
		public QuestManager QuestMng { get; private set; }
		public InputBlock InputBlock { get; private set; }
		public Gacha Gacha { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			// When another instance already holds the singleton, this one builds no managers and
			// stays at step None.
			if (Inst != this)
			{
				return;
			}
			SoundMng = new SoundManager();
			VoiceCtrl = new VoiceController();
			DbMng = new DatabaseManager();
			UserDataMng = new UserDataManager();
			GlobalParam = new GameGlobalParameter();
			LoginManager = new LoginManager();
			FadeMng = new FadeManager();
			TutorialMng = new TutorialManager();
			SpriteMng = new SpriteManager();
			QuestMng = new QuestManager();
			InputBlock = new InputBlock();
			Gacha = new Gacha();
			m_Step = eStep.First;
		}

		private void Update()
		{
			// These calls run before the step switch, so fades keep progressing in every step,
			// including while login is pending.
			FadeMng.Update();
			SpriteMng.Update();
			switch (m_Step)
			{
				// Only the First step has work; LoginWait and Available match no case, so this
				// block runs once after Awake.
				case eStep.First:
					DbMng.Load();
					m_LoadingUI.Open(LoadingUI.eDisplayMode.Default, eTipsCategory.None);
					LoginManager.Request_Login(OnCompleteLogin);
					m_Step = eStep.LoginWait;
					break;
			}
		}

		private void OnCompleteLogin(bool isSuccess)
		{
			if (isSuccess)
			{
				// A failed login leaves the step at LoginWait, so IsAvailable stays false, and
				// nothing here tries the login again.
				m_Step = eStep.Available;
			}
		}

		// プッシュ通知の登録. 通知サービスは外部のもので、ここには無い.
		public void RegisterPushNotificationService()
		{
		}

		public bool IsAvailable()
		{
			return m_Step == eStep.Available;
		}
	}
}
