// Test helpers for the game: a fresh device (no saved data), the server stand-in on a free loopback
// port that the game's setting points at, and the boot the host does.
using System;
using System.Reflection;
using Galvitia;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public abstract class GameTest : EngineTest
	{
		protected readonly GameServer.GameServer Server;

		/// <summary>
		/// Each test starts as a fresh device. Saved prefs, the cached save data and the menu's
		/// pending launch scene are cleared, so nothing carries over from an earlier test in the
		/// same process. The game's server URL is pointed at this server before anything boots.
		/// </summary>
		protected GameTest()
		{
			PlayerPrefs.DeleteAll();
			SetStatic(typeof(LocalSaveData), "s_Inst", null);
			SetStatic(typeof(MenuMain), "launchChildScene", null);
			NetworkQueueManager.Clear();
			Server = new GameServer.GameServer(GameServer.GameServer.FreePort());
			ProjDepend.serverURL = Server.Url;
			Server.Start();
		}

		public override void Dispose()
		{
			base.Dispose();
			Server.Dispose();
		}

		private static void SetStatic(Type type, string name, object value)
		{
			// GetField returns null when the private static is renamed, so this throws
			// NullReferenceException instead of silently skipping the reset.
			type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}

		protected static GameSystem Game { get { return SingletonMonoBehaviour<GameSystem>.Inst; } }

		// The signed-up player's state as the server keeps it (the scene asset's part: a test seeds it here).
		protected Newtonsoft.Json.Linq.JObject ServerPlayer()
		{
			var players = (System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JObject>)typeof(GameServer.GameServer)
				.GetField("m_Players", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Server);
			// This is the server's own JObject, not a copy, so a test's edits to it change what
			// the server answers next. It throws KeyNotFoundException if no player has signed up
			// yet.
			return players[LocalSaveData.Inst.UUID];
		}

		protected static void RunUntil(Func<bool> condition, int maxFrames = 300)
		{
			// The condition is checked before every frame, so the loop stops as soon as it holds.
			// The assert checks again, so a condition that turns true on the last frame still
			// passes.
			for (int i = 0; i < maxFrames && !condition(); i++) Player.RunFrame();
			Assert.True(condition(), "the game did not get there in " + maxFrames + " frames");
		}

		protected static T Find<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		// The screen once it is shown and played in.
		protected static T Screen<T>() where T : Component
		{
			RunUntil(() => Find<T>() != null);
			// Two more frames after it first exists, so it has played in before the test touches
			// it.
			Player.RunFrames(2);
			return Find<T>();
		}

		protected static bool IsLoaded(string sceneName)
		{
			return UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName).isLoaded;
		}
	}
}
