using UnityEngine;

namespace Star
{
	/// <summary>
	/// マスターデータ. Resources/Database/ から読む.
	/// </summary>
	public class DatabaseManager
	{
		private const string PATH = "Database/";

		public SoundBgmListDB SoundBgmListDB { get; private set; }
		public SoundCueSheetDB SoundCueSheetDB { get; private set; }
		public SoundHomeBgmListDB SoundHomeBgmListDB { get; private set; }
		public SceneInfoListDB SceneInfoListDB { get; private set; }
		public SoundSeListDB SoundSeListDB { get; private set; }
		public CharacterListDB CharaListDB { get; private set; }
		public CharacterLimitBreakListDB CharaLimitBreakListDB { get; private set; }
		public TutorialTipsListDB TutorialTipsListDB { get; private set; }
		public Text_MessageDB TextMessageDB { get; private set; }

		public void Load()
		{
			SoundBgmListDB = Resources.Load<SoundBgmListDB>(PATH + "SoundBgmListDB");
			SoundCueSheetDB = Resources.Load<SoundCueSheetDB>(PATH + "SoundCueSheetDB");
			SoundHomeBgmListDB = Resources.Load<SoundHomeBgmListDB>(PATH + "SoundHomeBgmListDB");
			SceneInfoListDB = Resources.Load<SceneInfoListDB>(PATH + "SceneInfoListDB");
			SoundSeListDB = Resources.Load<SoundSeListDB>(PATH + "SoundSeListDB");
			CharaListDB = Resources.Load<CharacterListDB>(PATH + "CharacterListDB");
			CharaLimitBreakListDB = Resources.Load<CharacterLimitBreakListDB>(PATH + "CharacterLimitBreakListDB");
			TutorialTipsListDB = Resources.Load<TutorialTipsListDB>(PATH + "TutorialTipsListDB");
			TextMessageDB = Resources.Load<Text_MessageDB>(PATH + "Text_MessageDB");
		}

		public string GetTextMessage(eText_MessageDB id)
		{
			for (int i = 0; i < TextMessageDB.m_Params.Length; i++)
			{
				if (TextMessageDB.m_Params[i].m_ID == (int)id)
				{
					return TextMessageDB.m_Params[i].m_Text;
				}
			}
			return string.Empty;
		}
	}
}
