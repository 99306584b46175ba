// The start: does what the Unity player does. Loads the named scene, runs frames and reads the user's
// actions from standard input, one a line (see README): "Type.Method [args]", "tap [x y]", "key K",
// "wait N", "screen". Prints every scene loaded and unloaded and every Debug.Log line.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Star.GameServer;

namespace Star.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 1) {
				Console.Error.WriteLine("usage: dotnet run --project host -- <Scene>");
				return 2;
			}
			return Run(args[0], Console.In, Console.Out);
		}

		public static int Run(string scene, TextReader input, TextWriter output)
		{
			Assembly.Load("Star");	// the game, as the player loads it before its first scene
			Player.Reset();
			Action<Scene, LoadSceneMode> loaded = (s, m) => output.WriteLine("[scene] loaded " + s.name);
			Action<Scene> unloaded = s => output.WriteLine("[scene] unloaded " + s.name);
			SceneManager.sceneLoaded += loaded;
			SceneManager.sceneUnloaded += unloaded;
			using var server = new GameServer.GameServer(new Uri(ProjDepend.serverURL).Port, Path.Combine(Application.persistentDataPath, "GameServer.json"));
			try {
				server.Start();
				Boot();
				SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
				Player.RunFrame();
				string line;
				while (!Application.isQuitting && (line = input.ReadLine()) != null) {
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					int frames = Act(line, output);
					for (int i = 0; i < frames && !Application.isQuitting; i++) Player.RunFrame();
				}
			} finally {
				SceneManager.sceneLoaded -= loaded;
				SceneManager.sceneUnloaded -= unloaded;
			}
			return 0;
		}

		// The boot objects: GameSystem (from its prefab) and SceneLoader; frames run until the game is
		// available or shows an error. True when it is available.
		public static bool Boot(int maxFrames = 300)
		{
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/GameSystem"));
			new GameObject("SceneLoader").AddComponent<SceneLoader>();
			GameSystem game = SingletonMonoBehaviour<GameSystem>.Inst;
			for (int i = 0; i < maxFrames && !game.IsAvailable() && !game.CmnMsgWindow.IsActive(); i++) Player.RunFrame();
			return game.IsAvailable();
		}

		// Applies one action; returns how many frames to run after it.
		private static int Act(string line, TextWriter output)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words[0]) {
			case "wait":
				return words.Length > 1 ? int.Parse(words[1]) : 1;
			case "screen":
				var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).ToList();
				scenes.Add(SingletonMonoBehaviour<GameSystem>.Inst.gameObject.scene);	// what DontDestroyOnLoad keeps
				foreach (Scene s in scenes) {
					foreach (GameObject go in s.GetRootGameObjects()) Print(go, 0, output);
				}
				return 0;
			case "tap":
				Player.QueueTap(words.Length > 2 ? float.Parse(words[1]) : Screen.width / 2f, words.Length > 2 ? float.Parse(words[2]) : Screen.height / 2f);
				return 1;
			case "key":
				Player.QueueKey(Enum.Parse<KeyCode>(words[1]));
				return 1;
			default:
				Call(words, output);
				return 1;
			}
		}

		private static void Print(GameObject go, int depth, TextWriter output)
		{
			if (!go.activeSelf) return;
			var sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
			foreach (UnityEngine.UI.Text t in go.GetComponents<UnityEngine.UI.Text>()) {
				if (!string.IsNullOrEmpty(t.text)) sb.Append(" \"").Append(t.text).Append('"');
			}
			output.WriteLine(sb.ToString());
			foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, output);
		}

		// "Type.Method args": the public method on the active component of that type, as a button calls it.
		private static void Call(string[] words, TextWriter output)
		{
			int dot = words[0].LastIndexOf('.');
			if (dot <= 0) { output.WriteLine("? " + words[0]); return; }
			string typeName = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
			MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == typeName);
			if (target == null) { output.WriteLine("? no active " + typeName); return; }
			string[] args = words.Skip(1).ToArray();
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) { output.WriteLine("? no " + typeName + "." + methodName + " with " + args.Length + " argument(s)"); return; }
			object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			method.Invoke(target, values);
		}

		private static object Convert(string text, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, text);
			return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
