/*
 * Maps each top-level scene ID and each additively loaded child UI scene ID to the Unity scene
 * name that SceneLoader passes to SceneManager. The two enums are the keys and the two
 * dictionaries are the only lookup tables. Looking up an ID that has no entry throws
 * KeyNotFoundException from the dictionary indexer.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// シーン定義. シーン名はそのシーンのメインのクラス名.
	/// </summary>
	public static class SceneDefine
	{
		public enum eSceneID
		{
			/// <summary>
			/// None is -1, so Title starts at 0. None has no entry in SCENE_NAMES, so it cannot be
			/// loaded by name.
			/// </summary>
			None = -1,
			Title,
			Download,
			Town,
			Room,
			Menu,
			Edit,
			Gacha,
			GachaPlay,
			Shop,
			Training,
			Quest,
			Battle,
			ADV,
			MoviePlay,
			Present,
			LoginBonus,
		}

		/// <summary>
		/// Some names differ from the enum member (Town maps to "TownMain") while Title, Download,
		/// Quest, MoviePlay and Present map to their own names. For SceneManager to load a scene by
		/// name, the string must match a scene in the build settings.
		/// </summary>
		public static readonly Dictionary<eSceneID, string> SCENE_NAMES = new Dictionary<eSceneID, string>
		{
			{ eSceneID.Title, "Title" },
			{ eSceneID.Download, "Download" },
			{ eSceneID.Town, "TownMain" },
			{ eSceneID.Room, "RoomMain" },
			{ eSceneID.Menu, "MenuMain" },
			{ eSceneID.Edit, "EditMain" },
			{ eSceneID.Gacha, "GachaMain" },
			{ eSceneID.GachaPlay, "GachaPlayMain" },
			{ eSceneID.Shop, "ShopMain" },
			{ eSceneID.Training, "TrainingMain" },
			{ eSceneID.Quest, "Quest" },
			{ eSceneID.Battle, "BattleMain" },
			{ eSceneID.ADV, "ADVMain" },
			{ eSceneID.MoviePlay, "MoviePlay" },
			{ eSceneID.Present, "Present" },
			{ eSceneID.LoginBonus, "LoginBonusMain" },
		};

		// 子シーン(画面単位で加算ロードされるUI).
		public enum eChildSceneID
		{
			NPCCharaDisplayUI,
			MenuTopUI,
			MenuHelpUI,
			MenuFriendUI,
			EditTopUI,
			PartyEditUI,
			CharaListUI,
			LimitBreakUI,
			LimitBreakResultUI,
			MasterEquipUI,
			SupportEditUI,
			LoginBonusUI,
			RoomUI,
			RoomShopListUI,
			GachaSelectUI,
			UpgradeUI,
			UpgradeResultUI,
			EvolutionUI,
			EvolutionResultUI,
		}

		/// <summary>
		/// Holds the scene name for one child scene. SceneLoader reads m_SceneName for both
		/// additive loads and unloads.
		/// </summary>
		public class ChildSceneInfo
		{
			public string m_SceneName;

			public ChildSceneInfo(string sceneName)
			{
				m_SceneName = sceneName;
			}
		}

		/// <summary>
		/// Each entry's scene name equals its enum member's name. A new eChildSceneID member with
		/// no entry here makes SceneLoader's lookups for it throw.
		/// </summary>
		public static readonly Dictionary<eChildSceneID, ChildSceneInfo> CHILD_SCENE_INFOS = new Dictionary<eChildSceneID, ChildSceneInfo>
		{
			{ eChildSceneID.NPCCharaDisplayUI, new ChildSceneInfo("NPCCharaDisplayUI") },
			{ eChildSceneID.MenuTopUI, new ChildSceneInfo("MenuTopUI") },
			{ eChildSceneID.MenuHelpUI, new ChildSceneInfo("MenuHelpUI") },
			{ eChildSceneID.MenuFriendUI, new ChildSceneInfo("MenuFriendUI") },
			{ eChildSceneID.EditTopUI, new ChildSceneInfo("EditTopUI") },
			{ eChildSceneID.PartyEditUI, new ChildSceneInfo("PartyEditUI") },
			{ eChildSceneID.CharaListUI, new ChildSceneInfo("CharaListUI") },
			{ eChildSceneID.LimitBreakUI, new ChildSceneInfo("LimitBreakUI") },
			{ eChildSceneID.LimitBreakResultUI, new ChildSceneInfo("LimitBreakResultUI") },
			{ eChildSceneID.MasterEquipUI, new ChildSceneInfo("MasterEquipUI") },
			{ eChildSceneID.SupportEditUI, new ChildSceneInfo("SupportEditUI") },
			{ eChildSceneID.LoginBonusUI, new ChildSceneInfo("LoginBonusUI") },
			{ eChildSceneID.RoomUI, new ChildSceneInfo("RoomUI") },
			{ eChildSceneID.RoomShopListUI, new ChildSceneInfo("RoomShopListUI") },
			{ eChildSceneID.GachaSelectUI, new ChildSceneInfo("GachaSelectUI") },
			{ eChildSceneID.UpgradeUI, new ChildSceneInfo("UpgradeUI") },
			{ eChildSceneID.UpgradeResultUI, new ChildSceneInfo("UpgradeResultUI") },
			{ eChildSceneID.EvolutionUI, new ChildSceneInfo("EvolutionUI") },
			{ eChildSceneID.EvolutionResultUI, new ChildSceneInfo("EvolutionResultUI") },
		};
	}
}
