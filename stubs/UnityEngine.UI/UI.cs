// Stand-in for Unity's engine (UnityEngine.UI): graphics, texts, images, buttons, toggles, sliders, scroll views and dropdowns as components holding their values and raising their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        Graphic target;
        public bool interactable { get; set; } = true;
        // An unassigned target graphic is the object's own Graphic, else a new Image (as a button made in the editor has).
        Graphic targetGraphic
        {
            get
            {
                if (!target) target = GetComponent<Graphic>();
                if (!target) target = gameObject.AddComponent<Image>();
                return target;
            }
            set => target = value;
        }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        /// <summary>
        /// Nothing in this stub raises onClick from input; in Unity, a click or submit on an
        /// interactable button does.
        /// </summary>
        [field: NonSerialized] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        /// <summary>
        /// There is no isOn here, so the event fires only when invoked and not on a state change as
        /// in Unity.
        /// </summary>
        [field: NonSerialized] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float min, max = 1, v;
        [field: NonSerialized] public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => min; set { if (min == value) return; min = value; this.value = v; } }
        public float maxValue { get => max; set { if (max == value) return; max = value; this.value = v; } }
        public float value
        {
            get => v;
            set
            {
                float c = Mathf.Clamp(value, min, max);
                if (c == v) return;
                v = c;
                onValueChanged.Invoke(v);
            }
        }
    }

    // The host scrolls by setting content.anchoredPosition; LateUpdate reports the move as Unity's ScrollRect does.
    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2? prev;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        [field: NonSerialized] public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        RectTransform View => viewport ? viewport : transform as RectTransform;

        // Content and view extents along an axis, in the view's space.
        void Extents(int a, out float cMin, out float cSize, out float vMin, out float vSize)
        {
            var c = new Vector3[4];
            content.GetWorldCorners(c);
            Vector3 lo = View.InverseTransformPoint(c[0]), hi = View.InverseTransformPoint(c[2]);
            var r = View.rect;
            cMin = a == 0 ? lo.x : lo.y; cSize = a == 0 ? hi.x - lo.x : hi.y - lo.y;
            vMin = a == 0 ? r.xMin : r.yMin; vSize = a == 0 ? r.width : r.height;
        }

        float Get(int a)
        {
            if (!content) return 0;
            Extents(a, out var cMin, out var cSize, out var vMin, out var vSize);
            if (cSize <= vSize || Mathf.Approximately(cSize, vSize)) return vMin > cMin ? 1 : 0;
            return (vMin - cMin) / (cSize - vSize);
        }

        void LateUpdate()
        {
            if (!content) return;
            if (prev.HasValue && prev.Value != content.anchoredPosition) onValueChanged.Invoke(new Vector2(Get(0), Get(1)));
            prev = content.anchoredPosition;
        }
    }

    public class Dropdown : Selectable
    {
        readonly List<string> opts = new List<string>();
        public void AddOptions(List<string> options) => opts.AddRange(options);
        /// <summary>
        /// Options are stored, but there is no value, options list or onValueChanged as on Unity's
        /// Dropdown.
        /// </summary>
        public void ClearOptions() => opts.Clear();
    }
}
