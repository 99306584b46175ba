// Stand-in for UnityEngine.UI and UnityEngine.Events: plain data (nothing is drawn). A Button's onClick
// is a UnityEvent that the host or a test invokes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		/// <summary>
		/// This stub has no persistent (Inspector-set) listeners, so clearing removes every call,
		/// whereas Unity's RemoveAllListeners leaves persistent listeners in place.
		/// </summary>
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = string.Empty;
	}

	// No scrolling here: which directions may scroll.
	public class ScrollRect : Behaviour
	{
		public bool vertical { get; set; } = true;
	}

	// No layout is computed here: nothing to rebuild.
	public static class LayoutRebuilder
	{
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
