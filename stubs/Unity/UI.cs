// Stand-in for the Unity engine (Events, EventSystems, UI) and TextMeshPro: plain state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Instantiate gives the copy new, empty events.
    internal interface IUnityEvent { }

    public class UnityEvent : IUnityEvent
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }

    public class UnityEvent<T0> : IUnityEvent
    {
        readonly List<UnityAction<T0>> calls = new();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // The first enabled one.
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault();
        GameObject selected;
        public GameObject currentSelectedGameObject => selected ? selected : null;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
    }

    public class PointerEventData
    {
        public enum InputButton { Left, Right }
        public PointerEventData(EventSystem eventSystem) { }
        public InputButton button { get; set; }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour { public Color color { get; set; } = Color.white; }

    public class Image : Graphic { public Sprite sprite { get; set; } }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public void Select()
        {
            // Unity's Select does nothing when there is no current EventSystem; this stub creates
            // one first, so the selection always lands.
            if (EventSystem.current == null) new GameObject("EventSystem").AddComponent<EventSystem>();
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }

        // The nearest one above (1) or below (-1).
        Selectable FindVertical(int dir)
        {
            float y = transform.position.y, x = transform.position.x;
            // Unity follows each Selectable's navigation settings; this stub ignores them and
            // picks the nearest interactable one by vertical distance, breaking ties by horizontal
            // distance.
            return FindObjectsOfType<Selectable>().Where(s => s != this && s.interactable && (s.transform.position.y - y) * dir > 0)
                .OrderBy(s => Math.Abs(s.transform.position.y - y)).ThenBy(s => Math.Abs(s.transform.position.x - x))
                .FirstOrDefault();
        }
        public Selectable FindSelectableOnUp() => FindVertical(1);
        public Selectable FindSelectableOnDown() => FindVertical(-1);
    }

    public class Toggle : Selectable { public bool isOn { get; set; } }

    public class Slider : Selectable
    {
        float v;
        /// <summary>
        /// The range is fixed to 0..1 here, with no minValue or maxValue as in Unity.
        /// </summary>
        public float value { get => v; set => v = Mathf.Clamp(value, 0f, 1f); }
    }

    public class HorizontalLayoutGroup : MonoBehaviour { public float spacing { get; set; } }
}

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
        /// <summary>
        /// A fixed 10 units per character rather than a measured width, so "abc" gives 30.
        /// </summary>
        public float preferredWidth => 10f * t.Length;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text = null) => this.text = text;
            public string text { get; set; }
        }
        int v;
        public List<OptionData> options { get; set; } = new();
        public int value
        {
            get => v;
            set { if (value != v && options.Count > 0) v = Mathf.Clamp(value, 0, options.Count - 1); }
        }
        public void ClearOptions() { options.Clear(); v = 0; }
        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData(o)));
    }
}
