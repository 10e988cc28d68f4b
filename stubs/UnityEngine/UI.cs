// Stand-in for the engine's UI: Canvas, CanvasGroup and the UnityEngine.UI components (Graphic, Image, Text,
// Selectable, Button, Slider, ScrollRect, GraphicRaycaster). They keep their values; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // With none set, the shared default UI material, as in the engine.
        public virtual Material material
        {
            get { return m_Material ?? (defaultMaterial ?? (defaultMaterial = new Material { name = "Default UI Material" })); }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        // Left to Awake (the object's own Graphic) rather than filled with a placeholder.
        [SerializeField, HideInInspector] Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        // The target graphic defaults to the Graphic on the same object.
        protected virtual void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }
    }

    /// <summary>
    /// Empty here, while UnityEngine.UI's Button has an onClick event that a click raises.
    /// </summary>
    public class Button : Selectable { }

    /// <summary>
    /// Unlike UnityEngine.UI's Slider, this one exposes no minValue, maxValue or wholeNumbers
    /// properties, and values clamp to the private range fields.
    /// </summary>
    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [NonSerialized] SliderEvent m_OnValueChanged;

        // A changed value calls the listeners, as the scene's slider calls its handlers.
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public SliderEvent onValueChanged => m_OnValueChanged ?? (m_OnValueChanged = new SliderEvent());

        public class SliderEvent : Events.UnityEvent<float> { }
    }

    /// <summary>
    /// Empty here, while UnityEngine.UI's ScrollRect moves a content RectTransform and keeps a
    /// scroll position.
    /// </summary>
    public class ScrollRect : UIBehaviour { }

    /// <summary>
    /// Empty here, while UnityEngine.UI's GraphicRaycaster finds the graphics under a pointer for
    /// the EventSystem.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour { }
}
