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

		public void Load()
		{
			SoundBgmListDB = Resources.Load<SoundBgmListDB>(PATH + "SoundBgmListDB");
			SoundCueSheetDB = Resources.Load<SoundCueSheetDB>(PATH + "SoundCueSheetDB");
			SoundHomeBgmListDB = Resources.Load<SoundHomeBgmListDB>(PATH + "SoundHomeBgmListDB");
			SceneInfoListDB = Resources.Load<SceneInfoListDB>(PATH + "SceneInfoListDB");
		}
	}
}
