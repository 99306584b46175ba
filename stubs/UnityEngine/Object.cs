// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject) and its life cycle. No renderer, no physics.
// Unity calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name; so does this.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's object model without rendering or physics: a destroyed Object compares equal to null
	/// and tests false, Destroy queues it for Player, and Instantiate clones whole GameObject trees
	/// and points references at the copies.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		/// <summary>
		/// The tooltip text is dropped, whereas Unity keeps it in the attribute's tooltip field.
		/// </summary>
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only one required type is taken; Unity's RequireComponent also takes two or three.
		/// </summary>
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	public class Object
	{
		private static int s_NextID = 1;
		private readonly int m_InstanceID = s_NextID++;
		internal bool m_Destroyed;

		public string name { get; set; } = string.Empty;


		public override string ToString() { return name; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }

		public override int GetHashCode() { return m_InstanceID; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			// The delay t is ignored and the object is queued at once; Unity waits t seconds.
			Player.QueueDestroy(obj);
		}


		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child is kept by moving its whole root; Unity keeps only root objects and warns
			// for a child.
			if (go != null) go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Player.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.m_Components) {
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null, false); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T obj = Instantiate(original);
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return obj;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T obj = Instantiate(original, parent);
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return obj;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }

		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// ScriptableObjects and other non-scene objects get a shallow memberwise copy that
			// shares reference fields; Unity copies their serialized data.
			if (original is ScriptableObject || !(original is GameObject || original is Component)) {
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = GameObject.CloneTree(src, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map) {
				if (pair.Value is Component comp) Remap(comp, map);
			}
			clone.transform.SetParent(parent, worldPositionStays);
			if (parent == null) clone.m_Scene = SceneManagement.SceneManager.ActiveSceneData;
			clone.ActivateTree();
			return original is GameObject ? clone : map[original];
		}

		// References into the copied tree point at the copies; serialized plain classes are copied, as Unity does.
		private static void Remap(object target, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(target);
					if (v != null) f.SetValue(target, Copy(v, map, depth, SceneManagement.SceneBuilder.IsSerialized(f)));
				}
			}
		}

		private static object Copy(object v, Dictionary<Object, Object> map, int depth, bool serialized)
		{
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type type = v.GetType();
			if (v is Array arr && type.GetArrayRank() == 1 && (serialized || typeof(Object).IsAssignableFrom(type.GetElementType()))) {
				var copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) {
					if (copy.GetValue(i) != null) copy.SetValue(Copy(copy.GetValue(i), map, depth, serialized), i);
				}
				return copy;
			}
			if (!serialized || depth >= SceneManagement.SceneBuilder.MaxDepth) return v;
			if (v is System.Collections.IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object e in list) l.Add(e == null ? null : Copy(e, map, depth, true));
				return l;
			}
			if (!type.IsClass || !type.IsSerializable || type.Assembly == typeof(object).Assembly) return v;
			object clone = s_MemberwiseClone.Invoke(v, null);
			Remap(clone, map, depth + 1);
			return clone;
		}

		private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal object ShallowCopy() { return MemberwiseClone(); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public new string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Awoken && m_GameObject.activeInHierarchy) Player.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }

		internal bool m_Awoken;
		internal bool m_Started;
	}

	public class MonoBehaviour : Behaviour
	{
	}
}
