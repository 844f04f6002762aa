// Part of the Unity engine stand-in (stubs/UnityEngine): UI widgets that hold their state (UnityEngine.UI),
// the event system (UnityEngine.EventSystems), UnityEvent (UnityEngine.Events), Canvas and CanvasGroup.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem cur;

        /// <summary>The enabled event system; a scene always holds one, so a missing one is made as a placeholder.</summary>
        public static EventSystem current
        {
            get
            {
                // Unity returns null here when no event system is enabled. This stub instead
                // creates a placeholder GameObject whose EventSystem registers itself in OnEnable,
                // so callers never get null.
                if (!cur) new GameObject("EventSystem") { placeholder = true }.AddComponent<EventSystem>();
                return cur;
            }
            set { cur = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Unity also sends deselect and select events to the old and new selection. This stub only
        /// records the object and ignores the event data.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }

        void OnEnable() { if (!cur) cur = this; }
        void OnDisable() { if (cur == this) cur = null; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        /// <summary>Interactable, active and enabled, and no parent CanvasGroup blocks interaction.</summary>
        internal bool Usable()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            for (var g = gameObject; !(g is null); g = g.parentGo)
                if (g.components.OfType<CanvasGroup>().Any(cg => !cg.destroyed && !cg.interactable)) return false;
            return true;
        }

        /// <summary>The next active sibling below this one in the hierarchy that holds a Selectable, or null.</summary>
        public Selectable FindSelectableOnDown()
        {
            // Unity's FindSelectableOnDown follows the widget's navigation settings, which by
            // default pick the nearest selectable by on-screen position. This stub ignores layout
            // and returns the first active later sibling that holds a live Selectable.
            var p = gameObject.parentGo;
            if (p == null) return null;
            return p.children.Skip(p.children.IndexOf(gameObject) + 1).Where(g => g.activeInHierarchy)
                .Select(g => g.components.OfType<Selectable>().FirstOrDefault(s => !s.destroyed)).FirstOrDefault(s => s != null);
        }

        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject, null); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && Usable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        bool on;
        /// <summary>Fires onValueChanged only when the value changes, as the engine does.</summary>
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && Usable()) isOn = !isOn;
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public string text { get; set; } = "";
        internal bool focused;

        public void ActivateInputField() { focused = true; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Select();
            ActivateInputField();
        }
    }

    public class Slider : Selectable
    {
        float v;
        public float value { get { return v; } set { v = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }
}
