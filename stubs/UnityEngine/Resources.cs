// Stand-in for Unity's Resources, assets and JsonUtility. Resources.Load reads Resources/<path> from the
// output folder: text and JSON as a TextAsset, JSON into a ScriptableObject, a prefab described by JSON
// (see SceneBuilder); anything else (prefab, sprite, texture, sound) is a blank placeholder named after
// the path. A missing text file gives null. JsonUtility is handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string m_Text;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		/// <summary>
		/// Encodes the read text as UTF-8, unlike Unity, whose TextAsset.bytes gives the file's raw
		/// bytes, so a binary file does not come back unchanged here.
		/// </summary>
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture?.name ?? string.Empty };
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		private static readonly List<(ResourceRequest, Func<Object>)> s_Requests = new List<(ResourceRequest, Func<Object>)>();

		static Resources() { Player.FrameStep += Step; }

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		private static string FindFile(string path)
		{
			string full = Path.Combine(Root, path);
			if (File.Exists(full)) return full;
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		internal static string ReadText(string path)
		{
			string file = FindFile(path);
			return file == null ? null : File.ReadAllText(file);
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string text = ReadText(path);
			if (type == typeof(TextAsset) || (type == typeof(Object) && text != null)) {
				return text == null ? null : new TextAsset(text) { name = Path.GetFileName(path) };
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				if (text == null) return null;
				if (type.IsAbstract || type == typeof(ScriptableObject)) return null;
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(text, so);
				so.name = Path.GetFileName(path);
				return so;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				GameObject prefab = SceneManagement.SceneBuilder.BuildPrefab(path, text);
				if (type == typeof(GameObject)) return prefab;
				// A prefab lacking the asked component gets one added here, and a path with no
				// file still yields a built prefab, whereas Unity's Load gives null in both cases.
				return prefab.GetComponent(type) ?? prefab.AddComponent(type);
			}
			return Placeholder(type, path);
		}

		/// <summary>
		/// Unity's Load gives null for a path with no asset; this stub instead returns a blank 1×1
		/// texture or sprite, an empty prefab or a fresh instance, named after the path.
		/// </summary>
		private static Object Placeholder(Type type, string path)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1) { name = Path.GetFileName(path) }, new Rect(0, 0, 1, 1), Vector2.zero);
			if (type == typeof(Object)) type = typeof(GameObject);
			if (type == typeof(GameObject)) return SceneManagement.SceneBuilder.BuildPrefab(path, null);
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(o => o != null).ToArray();
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

		// Done at the next frame.
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var req = new ResourceRequest();
			s_Requests.Add((req, () => Load(path, type)));
			return req;
		}

		private static void Step()
		{
			var now = s_Requests.ToArray();
			s_Requests.Clear();
			foreach (var (req, load) in now) {
				req.asset = load();
				req.Complete();
			}
		}

		/// <summary>
		/// Empty body: nothing is freed, unlike Unity, which unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	public static class JsonUtility
	{
		// Unity's rule (SceneBuilder.IsSerialized): fields only, no properties.
		private class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var list = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (SceneManagement.SceneBuilder.IsSerialized(f)) list.Add(f);
					}
				}
				return list;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				return p;
			}
		}

		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return string.Empty;
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			return JsonConvert.DeserializeObject(json, type, Settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
		}
	}
}
