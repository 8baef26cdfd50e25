// Stand-in for the engine's UI (UnityEngine.UI), events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): the values and calls the scripts use; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour { }

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	public class Slider : Behaviour
	{
		float max = 1f, current;
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		/// <summary>Kept within 0 and maxValue.</summary>
		public float value { get { return current; } set { current = Math.Clamp(value, 0f, Math.Max(0f, max)); } }
	}

	public class Toggle : Behaviour
	{
		bool on = true;
		/// <summary>
		/// Listeners get no argument here, unlike Unity's Toggle, whose onValueChanged passes the
		/// new value.
		/// </summary>
		public UnityEvent onValueChanged = new UnityEvent();
		/// <summary>A change calls the toggle's handlers.</summary>
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(); }
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
		/// <summary>
		/// True whenever something is selected, unlike Unity, which checks whether the pointer is
		/// over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject() { return currentSelectedGameObject != null; }
	}

	public class PointerEventData
	{
		public int pointerId;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
