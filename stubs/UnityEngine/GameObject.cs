// Stand-in for the Unity engine: GameObject, Transform (plain maths) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal SceneManagement.SceneData m_Scene;
		private bool m_ActiveSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, SceneManagement.SceneManager.ActiveSceneData) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, SceneManagement.SceneData scene)
		{
			this.name = name;
			m_Scene = scene;
			var tr = new Transform();
			tr.m_GameObject = this;
			m_Components.Add(tr);
			Player.Register(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.gameObject.m_Scene); } }

		internal SceneManagement.SceneData RootScene { get { return transform.root.gameObject.m_Scene; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) ActivateTree();
			else if (was && !now) DeactivateTree();
		}

		// Awake (once) and OnEnable for each enabled behaviour in the active part of this tree.
		internal void ActivateTree()
		{
			if (!activeInHierarchy || Player.Building) return;
			foreach (Component c in m_Components.ToArray()) Player.Wake(c);
			foreach (Transform child in transform.Children.ToArray()) {
				if (child.gameObject.m_ActiveSelf) child.gameObject.ActivateTree();
			}
		}

		private void DeactivateTree()
		{
			foreach (Transform child in transform.Children.ToArray()) {
				if (child.gameObject.m_ActiveSelf) child.gameObject.DeactivateTree();
			}
			foreach (Component c in m_Components.ToArray()) {
				if (c is Behaviour b && b.m_Awoken && b.enabled) Player.Call(b, "OnDisable");
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) {
				if (type == typeof(RectTransform) && !(transform is RectTransform)) {
					var rt = new RectTransform();
					rt.m_GameObject = this;
					rt.Replace(transform);
					m_Components[0] = rt;
					return rt;
				}
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			// UI objects (a Graphic, or any object under a RectTransform) carry a RectTransform, as under a Canvas.
			if (!(transform is RectTransform) && (typeof(UI.Graphic).IsAssignableFrom(type) || transform.parent is RectTransform)) AddComponent(typeof(RectTransform));
			var comp = (Component)Activator.CreateInstance(type, true);
			comp.m_GameObject = this;
			SceneManagement.SceneBuilder.InitSerialized(comp);
			m_Components.Add(comp);
			if (activeInHierarchy && !Player.Building) Player.Wake(comp);
			return comp;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		private void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transform.Children) child.gameObject.Collect(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// Compares the whole name only; Unity treats a name containing '/' as a path through
			// the hierarchy, which this stub does not.
			return Player.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		// A copy of this tree (components copied field by field), not yet woken.
		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, SceneManagement.SceneManager.ActiveSceneData);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			if (src.transform is RectTransform srt) {
				var rt = (RectTransform)go.AddComponent(typeof(RectTransform));
				rt.anchoredPosition = srt.anchoredPosition;
				rt.sizeDelta = srt.sizeDelta;
			}
			go.transform.CopyFrom(src.transform);
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components.Skip(1)) {
				if (c.m_Destroyed) continue;
				var copy = (Component)c.ShallowCopy();
				copy.m_GameObject = go;
				if (copy is Behaviour b) { b.m_Awoken = false; b.m_Started = false; }
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.Children) {
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
				cc.transform.CopyFrom(child);
			}
			return go;
		}
	}


	public partial class Transform : Component, IEnumerable
	{
		private Transform m_Parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void Replace(Transform old)
		{
			CopyFrom(old);
			m_Parent = old.m_Parent;
			if (m_Parent != null) m_Parent.Children[m_Parent.Children.IndexOf(old)] = this;
			Children.AddRange(old.Children);
			foreach (Transform c in Children) c.m_Parent = this;
		}

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scl = lossyScale;
			if (m_Parent != null) m_Parent.Children.Remove(this);
			m_Parent = p;
			if (p != null) {
				p.Children.Add(this);
			} else {
				gameObject.m_Scene = SceneManagement.SceneManager.ActiveSceneData;
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
		}

		private static float Div(float a, float b) { return b == 0f ? a : a / b; }



		/// <summary>
		/// Objects without a parent are left as they are here, while Unity also reorders root
		/// objects among the scene's roots.
		/// </summary>
		public void SetAsLastSibling()
		{
			if (m_Parent == null) return;
			m_Parent.Children.Remove(this);
			m_Parent.Children.Add(this);
		}

		public void SetAsFirstSibling()
		{
			if (m_Parent == null) return;
			m_Parent.Children.Remove(this);
			m_Parent.Children.Insert(0, this);
		}

		public Transform Find(string n)
		{
			Transform cur = this;
			foreach (string part in n.Split('/')) {
				cur = cur.Children.FirstOrDefault(c => c.gameObject.name == part);
				if (cur == null) return null;
			}
			return cur;
		}

		public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }

		public Matrix4x4 localToWorldMatrix
		{
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.localToWorldMatrix.inverse.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}



	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Built from sizeDelta and pivot alone, with no anchors, so it matches Unity only where
		/// the anchors meet at one point; with stretched anchors Unity's rect also depends on the
		/// parent's size.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
