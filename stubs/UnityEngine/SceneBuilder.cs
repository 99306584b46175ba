// Stand-in for what Unity's scene and prefab assets hold. A scene (or a prefab described in
// Resources/<path>.json) is one root object; each null serialized field of a Component or GameObject
// type gets a fresh one on a child object named after the field. A description file gives the values
// the code reads that this cannot make up: its keys are component type names on the root, their values
// the fields to set; a JSON object standing for a Component/GameObject field (or array element) becomes a
// child object named by its "name" (else the field's) carrying that component, filled the same way; a key
// "/Name" (on the root or in a component's object) is a child object of that name, described as the root is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine.SceneManagement
{
	internal static class SceneBuilder
	{
		internal const int MaxDepth = 6;

		private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		// Unity's rule: public fields and [SerializeField] ones, unless [NonSerialized].
		internal static bool IsSerialized(FieldInfo f)
		{
			// Unlike Unity, this does not exclude readonly fields or field types Unity cannot
			// serialize, such as dictionaries.
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		internal static Type FindComponentType(string simpleName)
		{
			if (s_Types.TryGetValue(simpleName, out Type found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Object).Assembly)) {
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				Type t = types.FirstOrDefault(x => x.Name == simpleName && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
				if (t != null) return s_Types[simpleName] = t;
			}
			return null;
		}

		internal static void BuildScene(string sceneName, SceneData scene)
		{
			Player.Building = true;
			GameObject root;
			try {
				root = new GameObject(sceneName, scene);
				Type main = FindComponentType(sceneName);
				if (main != null) root.AddComponent(main);
				Describe(root, Resources.ReadText("Scenes/" + sceneName));
				FillTree(root, 0);
			} finally {
				Player.Building = false;
			}
			root.ActivateTree();
		}

		// A prefab: an object outside every scene (a template for Instantiate).
		internal static GameObject BuildPrefab(string path, string json)
		{
			Player.Building = true;
			try {
				var root = new GameObject(Path.GetFileName(path), (SceneData)null);
				Describe(root, json);
				FillTree(root, 0);
				return root;
			} finally {
				Player.Building = false;
			}
		}

		private static void Describe(GameObject root, string json)
		{
			if (!string.IsNullOrEmpty(json)) Describe(root, JObject.Parse(json));
		}

		// A key "/Name" is a child object of that name, described the same way (a child with several components).
		private static void Describe(GameObject root, JObject json)
		{
			foreach (var prop in json.Properties()) {
				if (prop.Name.StartsWith("/")) {
					var child = new GameObject(prop.Name.Substring(1));
					child.transform.SetParent(root.transform, false);
					Describe(child, (JObject)prop.Value);
					FillTree(child, 1);
					continue;
				}
				Type type = TypeNamed(prop.Name);
				if (type == null) throw new InvalidDataException("no component type " + prop.Name);
				Component comp = root.GetComponent(type) ?? root.AddComponent(type);
				Populate(comp, (JObject)prop.Value);
			}
		}

		// The parts that a plain class of a component describes go under that component's object.
		private static void Populate(object target, JObject values, Transform owner = null)
		{
			Transform parent = (target as Component)?.transform ?? owner;
			foreach (var prop in values.Properties()) {
				if (prop.Name == "name" || prop.Name == "$type") continue;
				if (prop.Name.StartsWith("/") && target is Component) {
					var child = new GameObject(prop.Name.Substring(1));
					child.transform.SetParent(parent, false);
					Describe(child, (JObject)prop.Value);
					FillTree(child, 1);
					continue;
				}
				MemberInfo member = FindMember(target.GetType(), prop.Name);
				if (member == null) throw new InvalidDataException(target.GetType().Name + " has no field " + prop.Name);
				Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
				object value = Convert(prop.Value, type, prop.Name, parent);
				if (member is FieldInfo fi) fi.SetValue(target, value); else ((PropertyInfo)member).SetValue(target, value);
			}
		}

		// A component type of the game's, else of the engine's.
		private static Type TypeNamed(string name)
		{
			return FindComponentType(name) ?? typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
		}

		private static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
				if (m != null) return m;
			}
			return null;
		}

		private static object Convert(JToken token, Type type, string name, Transform parent)
		{
			if (token.Type == JTokenType.Null) return null;
			if (type.IsArray && token is JArray arr) {
				Type et = type.GetElementType();
				Array a = Array.CreateInstance(et, arr.Count);
				for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], et, name + i, parent), i);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType && token is JArray list) {
				var l = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				for (int i = 0; i < list.Count; i++) l.Add(Convert(list[i], et, name + i, parent));
				return l;
			}
			if ((typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) && token is JObject obj && parent != null) {
				var go = new GameObject((string)obj["name"] ?? name);
				go.transform.SetParent(parent, false);
				Type ct = obj["$type"] != null ? TypeNamed((string)obj["$type"]) : type;
				object comp = ct == typeof(GameObject) ? go : (object)go.AddComponent(ct);
				Populate(comp is GameObject g ? g.transform : comp, obj);
				return comp;
			}
			if (token is JObject o && !type.IsPrimitive && type != typeof(string) && !type.IsValueType) {
				object inst = Activator.CreateInstance(type, true);
				if (inst is Object named && o["name"] != null) named.name = (string)o["name"];
				Populate(inst, o, parent);
				return inst;
			}
			return token.ToObject(type, JsonUtility.Serializer);
		}

		// As Unity's serializer does for a new component: null serialized arrays, lists and
		// [Serializable] classes of the game are made empty.
		internal static void InitSerialized(object target, int depth = 0)
		{
			if (depth > MaxDepth || target.GetType().Assembly == typeof(Object).Assembly) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized(f) || f.IsInitOnly) continue;
					Type ft = f.FieldType;
					if (f.GetValue(target) != null) continue;
					if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (ft.IsClass && !ft.IsAbstract && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& ft.IsSerializable && ft.GetConstructor(Type.EmptyTypes) != null) {
						object inst = Activator.CreateInstance(ft);
						f.SetValue(target, inst);
						InitSerialized(inst, depth + 1);
					}
				}
			}
		}

		// A part that the description made under this component is filled in turn.
		private static void FillChild(Component comp, object part, int depth)
		{
			if (part is Component pc && pc && pc.gameObject != comp.gameObject && pc.transform.IsChildOf(comp.transform)) FillTree(pc.gameObject, depth + 1);
		}

		internal static void FillTree(GameObject go, int depth)
		{
			foreach (Component c in go.m_Components.ToArray()) Fill(c, depth);
		}

		// Each null serialized Component/GameObject field gets a fresh one on a child named after the field.
		internal static void Fill(Component comp, int depth)
		{
			if (depth >= MaxDepth || comp.GetType().Assembly == typeof(Object).Assembly) return;
			for (Type t = comp.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized(f)) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(comp);
					if (value is IEnumerable parts && !(value is string)) {
						foreach (object part in parts) FillChild(comp, part, depth);
						continue;
					}
					if (!(typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject)) || ft.IsAbstract) continue;
					if (value is Object existing && existing) {
						FillChild(comp, existing, depth);
						continue;
					}
					var child = new GameObject(f.Name);
					child.transform.SetParent(comp.transform, false);
					if (ft == typeof(GameObject)) {
						f.SetValue(comp, child);
					} else {
						f.SetValue(comp, ft == typeof(Transform) ? child.transform : child.AddComponent(ft));
						FillTree(child, depth + 1);
					}
				}
			}
		}
	}
}

namespace UnityEngine
{
	public partial class Transform
	{
		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parent) if (t == other) return true;
			return false;
		}
	}
}
