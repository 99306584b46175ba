/*
 * Tests BattleUI parts without a running battle. LoadUI instantiates the BattleMain scene prefab
 * from Resources and runs one frame before looking up BattleUI. The tests check the target
 * marker's mode, labels, position and cursor sprites for different element coefficients, how the
 * target and attack clicks are recorded, state icons built from a character's buffs, and a
 * treasure box moving to its target before calling back. Label searches inactive Images too and
 * reports whether the named one is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Star.UI.Battle;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class BattleUITests : GameTest
	{
		// The battle scene's UI as its description builds it.
		private static BattleUI LoadUI()
		{
			GameObject scene = Object.Instantiate(Resources.Load<GameObject>("Scenes/BattleMain"));
			// The extra frame lets the instantiated objects run Start before the UI is used.
			Player.RunFrame();
			return scene.GetComponentInChildren<BattleUI>();
		}

		private static bool Label(BattleUI ui, string name)
		{
			// First throws if no Image has that name, so a missing label fails the test.
			return ui.TargetMarker.GetComponentsInChildren<UnityEngine.UI.Image>(true).First(i => i.name == name).enabled;
		}

		[Fact]
		public void TargetMarker_WeakOverOne_ResistUnderOne_HiddenOnEnemyTurns_AndButtonsRecorded()
		{
			BattleUI ui = LoadUI();
			Transform enemy = new GameObject("Enemy").transform;
			enemy.position = new Vector3(2f, 0f, 0f);
			Assert.False(ui.IsTargetMarkerVisible());
			Assert.IsType<RectTransform>(ui.TargetMarker.transform);

			// A coefficient of 2 shows Weak, 0.5 shows Resist and 1 shows Normal; passing false
			// hides the marker.
			ui.SetTargetMarker(enemy, 2f, true);
			Assert.True(ui.IsTargetMarkerVisible());
			Assert.Equal((TargetMarker.eMode.Weak, true, false), (ui.TargetMode, Label(ui, "WeakLabel"), Label(ui, "ResistLabel")));
			Assert.Equal(new Vector3(200f, 150f, 0f), ui.TargetMarker.transform.localPosition);	// scale 100, 1.5 above.
			Assert.All(ui.TargetMarker.GetComponentsInChildren<UnityEngine.UI.Image>().Where(i => i.name.StartsWith("Cursor")), i => Assert.Equal("ui_battle_target_weak", i.sprite.name));
			ui.SetTargetMarker(enemy, 0.5f, true);
			Assert.Equal((TargetMarker.eMode.Resist, false, true), (ui.TargetMode, Label(ui, "WeakLabel"), Label(ui, "ResistLabel")));
			ui.SetTargetMarker(enemy, 1f, true);
			Assert.Equal((TargetMarker.eMode.Normal, false, false), (ui.TargetMode, Label(ui, "WeakLabel"), Label(ui, "ResistLabel")));
			ui.SetTargetMarker(enemy, 2f, false);
			Assert.False(ui.IsTargetMarkerVisible());

			int target = -1;
			// The OnTarget event receives the clicked index, and the attack click stays recorded
			// until ResetClickAttack.
			ui.OnTarget += i => target = i;
			ui.OnClickTarget(1);
			ui.OnClickAttack();
			Assert.Equal((1, 1, true), (target, ui.TargetIndex, ui.IsClickAttack));
			ui.ResetClickAttack();
			Assert.False(ui.IsClickAttack);
		}

		[Fact]
		public void StateIcons_AnAtkBuffShowsStatusAtkUp_GoneOnceItExpires()
		{
			Assert.True(Host.Program.Boot());
			BattleUI ui = LoadUI();
			CharacterManager mng = new CharacterManager();
			CharacterParam param = (CharacterParam)Copy.DeepCopy(Game.UserDataMng.GetUserCharaData(1).Param);
			param.NamedType = (eCharaNamedType)Game.DbMng.CharaListDB.GetParam(param.CharaID).m_NamedType;
			CharacterHandler chara = mng.InstantiateCharacter(param, null, null, eCharaResourceType.Player, param.CharaID, CharacterDefine.eMode.Battle, true, CharacterDefine.eFriendType.None);
			chara.Prepare();
			Player.RunFrame();
			// The character is given a party before SetupParams, as in a battle.
			chara.CharaBattle.MyParty = new BattlePartyData(new List<CharacterHandler> { chara }, 0);
			CharacterBattleParam p = chara.CharaBattle.Param;
			p.SetupParams(chara, null);

			ui.UpdateStateIcons(0, p, chara.CacheTransform);
			Assert.Empty(ui.StateIconOwner.GetIconTypes(0));
			// A one-turn +0.2 Atk buff is enough to produce a single StatusAtkUp icon.
			p.SetStatusBuff(BattleDefine.eStatus.Atk, eSkillTurnConsume.Self, 1, 0.2f);
			ui.UpdateStateIcons(0, p, chara.CacheTransform);
			Assert.Equal(new[] { eStateIconType.StatusAtkUp }, ui.StateIconOwner.GetIconTypes(0));
			StateIcon[] icons = ui.StateIconOwner.GetComponentsInChildren<StateIcon>();
			Assert.Equal("icon_status_atk", icons.Single(i => i.name != "StateIcon").GetComponentsInChildren<UnityEngine.UI.Image>()
				.Select(i => i.sprite?.name).First(n => n != null));

			p.DecreaseTurnStatusBuffAll(true);	// the turn it was set in, then its one turn.
			ui.UpdateStateIcons(0, p, chara.CacheTransform);
			Assert.Single(ui.StateIconOwner.GetIconTypes(0));
			p.DecreaseTurnStatusBuffAll(true);
			ui.UpdateStateIcons(0, p, chara.CacheTransform);
			Assert.Empty(ui.StateIconOwner.GetIconTypes(0));
			// Once the buff ends, the icon objects are removed, not just their types.
			Assert.Empty(ui.StateIconOwner.GetComponentsInChildren<StateIcon>());
		}

		[Fact]
		public void TreasureBox_MovesToItsTarget_ThenOnComplete()
		{
			BattleDropItem item = new BattleDropItem();
			// Sets the private Datas list directly so the box has a drop without any master data.
			SetField(item, "Datas", new List<BattleDropItem.DropData> { new BattleDropItem.DropData { ID = 2001, Num = 2 } });
			BattleDropObjectManager mng = new BattleDropObjectManager();
			mng.Setup(new GameObject("Boxes").transform);
			BattleDropItem done = null;
			// The callback hands back the same item once the move ends.
			mng.PlayTreasureBox(item, new Vector3(2f, 0f, 0f), new Vector3(0f, 2f, 0f), null, 0, d => done = d);

			int frames = 0;
			// Update is called by hand once per iteration, with a cap of 100.
			for (; mng.IsPlayingTreasureBox() && frames < 100; frames++) {
				Assert.Null(done);
				mng.Update();
			}
			Assert.Same(item, done);
			// The count shows that each Update advances the move by 1/30 of a second.
			Assert.Equal((int)(BattleTreasureBoxHandler.MOVE_SEC * 30f), frames);
		}
	}
}
