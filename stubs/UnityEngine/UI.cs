// Stand-in for Unity UI, its events and the EventSystem: components that keep what the scripts set.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (var call in listeners.ToArray())
			{
				try { call(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; private set; }
		void OnEnable() => current = this;
		/// <summary>True in the frame of a UI click.</summary>
		public bool IsPointerOverGameObject() => Player.PointerOverUI;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Behaviour
	{
		public float minValue = 0f, maxValue = 1f;
		[SerializeField] float m_Value;
		public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
	}

	/// <summary>The content moves left by the position times how far it is wider than the view.</summary>
	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		[SerializeField] float m_Horizontal;
		public float horizontalNormalizedPosition
		{
			get => m_Horizontal;
			set
			{
				m_Horizontal = value;
				if (content == null) return;
				float view = ((RectTransform)transform).rect.width;
				content.anchoredPosition = new Vector2(-value * Math.Max(0f, content.rect.width - view), content.anchoredPosition.y);
			}
		}
	}

	public class CanvasScaler : Behaviour
	{
		public float matchWidthOrHeight = 1f;
	}
}
