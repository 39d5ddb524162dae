// Stand-in for Unity's UI module (UnityEngine.UI): graphics, buttons, toggles, slider, scroll view
// and layout groups. State lives in public or [SerializeField] fields so Object.Instantiate copies it.
// Nothing is drawn; the host prints what these components hold.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        protected Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>The target graphic when it is an Image.</summary>
        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>A click raises onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// A check box. Setting isOn to a new value raises onValueChanged; in a ToggleGroup, turning one
    /// on turns the others off, and unless the group allows it the last one cannot be turned off.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        protected void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        protected void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }

        private void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }

        /// <summary>A click flips isOn when the toggle is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        protected List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        protected void Start()
        {
            EnsureValidState();
        }

        protected void OnEnable()
        {
            EnsureValidState();
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
            {
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
            }
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        /// <summary>Without allowSwitchOff one toggle is on: the first, if none is.</summary>
        public void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0]);
            }
            List<Toggle> on = m_Toggles.FindAll(t => t.isOn);
            for (int i = 1; i < on.Count; i++)
            {
                on[i].isOn = false;
            }
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t.isOn);
        }
    }

    /// <summary>A value between minValue and maxValue; a change raises onValueChanged.</summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        protected float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>Setting a bound clamps the value again.</summary>
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // Clamped as Mathf.Clamp does: below min gives min, else above max gives max.
            float newValue = input < m_MinValue ? m_MinValue : (input > m_MaxValue ? m_MaxValue : input);
            if (m_Value != newValue)
            {
                m_Value = newValue;
                m_OnValueChanged.Invoke(newValue);
            }
        }
    }

    /// <summary>A scroll view: its content moves inside it.</summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }
    }

    /// <summary>
    /// Places the active children when enabled and every frame while enabled, from the top-left
    /// corner (no padding, upper-left alignment); the children keep their own sizes unless a grid
    /// gives them its cell size.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        protected void OnEnable()
        {
            SetLayout();
        }

        protected void LateUpdate()
        {
            SetLayout();
        }

        protected List<RectTransform> ActiveChildren()
        {
            List<RectTransform> children = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.gameObject.activeSelf && child is RectTransform rect)
                {
                    children.Add(rect);
                }
            }
            return children;
        }

        /// <summary>Puts the child at (x, y) down and right of the parent's top-left corner, w by h in size.</summary>
        protected static void SetChild(RectTransform child, float x, float y, float w, float h)
        {
            child.anchorMin = new Vector2(0f, 1f);
            child.anchorMax = new Vector2(0f, 1f);
            child.sizeDelta = new Vector2(w, h);
            child.anchoredPosition = new Vector2(x + w * child.pivot.x, -y - h * (1f - child.pivot.y));
        }

        public abstract void SetLayout();
    }

    /// <summary>Stacks the children top to bottom.</summary>
    public class VerticalLayoutGroup : LayoutGroup
    {
        public override void SetLayout()
        {
            float offset = 0f;
            foreach (RectTransform child in ActiveChildren())
            {
                Rect rect = child.rect;
                SetChild(child, 0f, offset, rect.width, rect.height);
                offset += rect.height;
            }
        }
    }

    /// <summary>Places the children in cells row by row, as many per row as the group's width holds.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public override void SetLayout()
        {
            float width = ((RectTransform)transform).rect.width;
            int columns = Math.Max(1, (int)Math.Floor((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            List<RectTransform> children = ActiveChildren();
            for (int i = 0; i < children.Count; i++)
            {
                SetChild(children[i], (i % columns) * (m_CellSize.x + m_Spacing.x), (i / columns) * (m_CellSize.y + m_Spacing.y),
                    m_CellSize.x, m_CellSize.y);
            }
        }
    }
}
