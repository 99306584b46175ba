// Stand-in for the Unity engine's built-in components: Animation (plays for its clip's length, a
// blank clip ends at once), Camera, Renderer and Material as plain data (nothing is drawn), colliders as
// plain data (no physics), LayerMask, and the Android JNI classes as plain stand-ins (there is no Java VM
// here: calls do nothing and give defaults).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal AnimationState(AnimationClip clip) { this.clip = clip; name = clip.name; }
		public AnimationClip clip { get; }
		public string name { get; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; } = WrapMode.Once;
		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public class Animation : Behaviour
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public void AddClip(AnimationClip c, string newName)
		{
			c.name = newName;
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(c));
			if (clip == null) clip = c;
		}


		public AnimationState this[string animName]
		{
			get {
				if (clip != null && !m_States.Any(s => s.clip == clip)) AddClip(clip, clip.name);
				return m_States.FirstOrDefault(s => s.name == animName);
			}
		}

		public bool isPlaying { get { return m_States.Any(Playing); } }

		public bool IsPlaying(string animName) { return m_States.Any(s => s.name == animName && Playing(s)); }

		private static bool Playing(AnimationState s)
		{
			return s.enabled && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever || s.time < s.length);
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animName)
		{
			AnimationState st = this[animName];
			if (st == null) return false;
			foreach (AnimationState s in m_States) s.enabled = false;
			st.enabled = true;
			st.time = 0f;
			return true;
		}

		public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }

		/// <summary>
		/// Empty here; Unity's Sample applies the current state of the enabled animations to the
		/// object at once.
		/// </summary>
		public void Sample() { }

		private void Update()
		{
			foreach (AnimationState s in m_States) if (s.enabled) s.time += Time.deltaTime * s.speed;
		}
	}

	// Draw order only (nothing is drawn).
	public class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		private float m_Aspect;
		// Width over height: the screen's, unless set.
		public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; } set { m_Aspect = value; } }
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	// The built-in layers (a project's own layers are not known here: -1, as Unity gives for an unknown name).
	public static class LayerMask
	{
		private static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Builtin, layerName); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Gives a new Shader for any name, even one no shader has; Unity returns null for a name
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? string.Empty; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.m_Values) m_Values[p.Key] = p.Value; }
		public Shader shader { get; set; }
		public void SetColor(string prop, Color c) { m_Values[prop] = c; }
		public Color GetColor(string prop) { return m_Values.TryGetValue(prop, out object v) ? (Color)v : Color.white; }
		public void SetTexture(string prop, Texture t) { m_Values[prop] = t; }
	}

	public class Renderer : Component
	{
		private Material m_Material;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get; set; }
		public Material material
		{
			get {
				if (m_Material == null && sharedMaterial != null) m_Material = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
		public T GetStatic<T>(string fieldName) { return Default<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
		public void Dispose() { }

		private static T Default<T>()
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(string.Empty) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public delegate void AndroidJavaRunnable();
}

namespace UnityEngine.Rendering
{
	// The namespace of Unity's render pipeline types; no renderer here, so none is needed.
	internal static class RenderingNamespace { }
}
