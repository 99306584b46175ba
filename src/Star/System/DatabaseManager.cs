/*
 * Holds every master-data table as a Unity asset loaded from the Resources folder under Database/,
 * and offers lookups into the two text tables. Load must run before any table property or text
 * lookup is used, because every property is null until then. GameSystem calls Load on the first
 * frame of its update loop. Each table is fetched synchronously by a fixed asset name, so one Load
 * call does not return until all the tables are in memory.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// マスターデータ. Resources/Database/ から読む.
	/// </summary>
	public class DatabaseManager
	{
		/// <summary>
		/// This prefix is joined to each asset name. For example, "Database/" + "ItemListDB" loads
		/// Resources/Database/ItemListDB.
		/// </summary>
		private const string PATH = "Database/";

		/// <summary>
		/// Each property is assigned once by Load and has a private setter, so callers can read the
		/// tables but cannot swap them.
		/// </summary>
		public SoundBgmListDB SoundBgmListDB { get; private set; }
		public SoundCueSheetDB SoundCueSheetDB { get; private set; }
		public SoundHomeBgmListDB SoundHomeBgmListDB { get; private set; }
		public SceneInfoListDB SceneInfoListDB { get; private set; }
		public SoundSeListDB SoundSeListDB { get; private set; }
		public CharacterListDB CharaListDB { get; private set; }
		public CharacterLimitBreakListDB CharaLimitBreakListDB { get; private set; }
		public CharacterExpDB CharaExpDB { get; private set; }
		public CharacterEvolutionListDB CharaEvolutionListDB { get; private set; }
		public TutorialTipsListDB TutorialTipsListDB { get; private set; }
		public Text_MessageDB TextMessageDB { get; private set; }
		public Text_CommonDB TextCommonDB { get; private set; }
		public WeaponListDB WeaponListDB { get; private set; }
		public SkillExpDB SkillExpDB { get; private set; }
		public NamedListDB NamedListDB { get; private set; }
		public NamedFriendshipExpDB NamedFriendshipExpDB { get; private set; }
		public ClassListDB ClassListDB { get; private set; }
		public LeaderSkillListDB LeaderSkillListDB { get; private set; }
		public BattleDefineDB BattleDefineDB { get; private set; }
		public QuestListDB QuestListDB { get; private set; }
		public QuestWaveListDB QuestWaveListDB { get; private set; }
		/// <summary>
		/// Load never assigns this property, which is why it keeps its default.
		/// </summary>
		public QuestWaveRandomListDB QuestWaveRandomListDB { get; private set; }	// ランダム出現のデータは無い(null).
		public QuestWaveDropItemDB QuestWaveDropItemDB { get; private set; }
		public QuestEnemyListDB QuestEnemyListDB { get; private set; }
		public ItemListDB ItemListDB { get; private set; }
		public RoomObjectListDB RoomObjectListDB { get; private set; }
		public FieldItemDropListDB FieldItemDropListDB { get; private set; }
		public TownObjectListDB TownObjectListDB { get; private set; }
		public ADVListDB ADVListDB { get; private set; }
		public ADVCharacterListDB ADVCharacterListDB { get; private set; }
		public ADVTextTagArgListDB ADVTextTagArgListDB { get; private set; }
		public ADVEmotionListDB ADVEmotionListDB { get; private set; }
		public ADVMotionListDB ADVMotionListDB { get; private set; }
		public GachaCutInListDB GachaCutInListDB { get; private set; }

		public void Load()
		{
			// Resources.Load returns null when no asset of that name and type exists, so a missing
			// table shows up later as a null property rather than as an error here.
			SoundBgmListDB = Resources.Load<SoundBgmListDB>(PATH + "SoundBgmListDB");
			SoundCueSheetDB = Resources.Load<SoundCueSheetDB>(PATH + "SoundCueSheetDB");
			SoundHomeBgmListDB = Resources.Load<SoundHomeBgmListDB>(PATH + "SoundHomeBgmListDB");
			SceneInfoListDB = Resources.Load<SceneInfoListDB>(PATH + "SceneInfoListDB");
			SoundSeListDB = Resources.Load<SoundSeListDB>(PATH + "SoundSeListDB");
			CharaListDB = Resources.Load<CharacterListDB>(PATH + "CharacterListDB");
			CharaLimitBreakListDB = Resources.Load<CharacterLimitBreakListDB>(PATH + "CharacterLimitBreakListDB");
			CharaExpDB = Resources.Load<CharacterExpDB>(PATH + "CharacterExpDB");
			CharaEvolutionListDB = Resources.Load<CharacterEvolutionListDB>(PATH + "CharacterEvolutionListDB");
			TutorialTipsListDB = Resources.Load<TutorialTipsListDB>(PATH + "TutorialTipsListDB");
			TextMessageDB = Resources.Load<Text_MessageDB>(PATH + "Text_MessageDB");
			TextCommonDB = Resources.Load<Text_CommonDB>(PATH + "Text_CommonDB");
			WeaponListDB = Resources.Load<WeaponListDB>(PATH + "WeaponListDB");
			SkillExpDB = Resources.Load<SkillExpDB>(PATH + "SkillExpDB");
			NamedListDB = Resources.Load<NamedListDB>(PATH + "NamedListDB");
			NamedFriendshipExpDB = Resources.Load<NamedFriendshipExpDB>(PATH + "NamedFriendshipExpDB");
			ClassListDB = Resources.Load<ClassListDB>(PATH + "ClassListDB");
			LeaderSkillListDB = Resources.Load<LeaderSkillListDB>(PATH + "LeaderSkillListDB");
			BattleDefineDB = Resources.Load<BattleDefineDB>(PATH + "BattleDefineDB");
			QuestListDB = Resources.Load<QuestListDB>(PATH + "QuestListDB");
			QuestWaveListDB = Resources.Load<QuestWaveListDB>(PATH + "QuestWaveListDB");
			QuestWaveDropItemDB = Resources.Load<QuestWaveDropItemDB>(PATH + "QuestWaveDropItemDB");
			QuestEnemyListDB = Resources.Load<QuestEnemyListDB>(PATH + "QuestEnemyListDB");
			ItemListDB = Resources.Load<ItemListDB>(PATH + "ItemListDB");
			RoomObjectListDB = Resources.Load<RoomObjectListDB>(PATH + "RoomObjectListDB");
			FieldItemDropListDB = Resources.Load<FieldItemDropListDB>(PATH + "FieldItemDropListDB");
			TownObjectListDB = Resources.Load<TownObjectListDB>(PATH + "TownObjectListDB");
			ADVListDB = Resources.Load<ADVListDB>(PATH + "ADVListDB");
			ADVCharacterListDB = Resources.Load<ADVCharacterListDB>(PATH + "ADVCharacterListDB");
			ADVTextTagArgListDB = Resources.Load<ADVTextTagArgListDB>(PATH + "ADVTextTagArgListDB");
			ADVEmotionListDB = Resources.Load<ADVEmotionListDB>(PATH + "ADVEmotionListDB");
			ADVMotionListDB = Resources.Load<ADVMotionListDB>(PATH + "ADVMotionListDB");
			GachaCutInListDB = Resources.Load<GachaCutInListDB>(PATH + "GachaCutInListDB");
		}

		/// <summary>
		/// A linear search over the message table. The first entry whose m_ID equals the enum's
		/// integer value wins, and an unknown id returns an empty string instead of throwing.
		/// </summary>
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

		public string GetTextMessage(eText_MessageDB id, params object[] args)
		{
			// Fills the {0}, {1} placeholders in the text that was looked up; for example, "Lv{0}"
			// with the argument 5 gives "Lv5". An unknown id formats the empty string, so the
			// result is empty. Text with more placeholders than args makes string.Format throw a
			// FormatException.
			return string.Format(GetTextMessage(id), args);
		}

		public string GetTextCommon(eText_CommonDB id)
		{
			// The same first-match lookup as GetTextMessage, run against the common text table,
			// with an empty string for an unknown id.
			for (int i = 0; i < TextCommonDB.m_Params.Length; i++)
			{
				if (TextCommonDB.m_Params[i].m_ID == (int)id)
				{
					return TextCommonDB.m_Params[i].m_Text;
				}
			}
			return string.Empty;
		}
	}
}
