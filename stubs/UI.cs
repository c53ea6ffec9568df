// Stand-in for Unity's UI (UnityEngine.UI: Image, Text, Button, Toggle; RectTransform; UnityEvent), its event
// system (EventTrigger pointer methods, the pointer-over-UI flag that the host sets), SpriteRenderer and TextMesh.
// Plain: only what the game's scripts call; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta = new Vector2(100, 30);
        /// <summary>
        /// The corner is always at zero; in Unity it sits at minus pivot times size.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        List<UnityAction> mCalls = new List<UnityAction>();
        public void AddListener(UnityAction call) { mCalls.Add(call); }
        public void Invoke() { foreach (UnityAction c in mCalls.ToArray()) c(); }
    }

    public class UnityEvent<T>
    {
        List<UnityAction<T>> mCalls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) { mCalls.Add(call); }
        public void Invoke(T arg) { foreach (UnityAction<T> c in mCalls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float mFillAmount = 1f;
        // Kept between 0 and 1, as Unity does.
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// Does nothing here, unlike Unity, which sizes the RectTransform to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        /// <summary>
        /// Setting isOn calls no listeners, unlike Unity, which invokes onValueChanged on a change.
        /// </summary>
        public bool isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        // The host's touches are on the battlefield; its taps on the UI come as clicks.
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
