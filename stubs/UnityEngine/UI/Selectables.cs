// Stands in for UnityEngine.UI's Selectable, Button, Toggle, ToggleGroup, InputField and ScrollRect: clicks and values change real state.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        Image m_Image;

        /// <summary>The target graphic; a button that has no Image gets one, as every Button prefab holds one.</summary>
        public Image image
        {
            get
            {
                if (m_Image == null)
                {
                    m_Image = GetComponent<Image>();
                }
                if (m_Image == null)
                {
                    m_Image = gameObject.AddComponent<Image>();
                }
                return m_Image;
            }
            set => m_Image = value;
        }

        /// <summary>Interactable unless switched off here or by an enabled CanvasGroup above, as in Unity.</summary>
        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick;
        public ButtonClickedEvent onClick => m_OnClick ??= new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        ToggleEvent m_OnValueChanged;
        public ToggleEvent onValueChanged => m_OnValueChanged ??= new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public ToggleGroup group { get; set; }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    if (value && group != null)
                    {
                        group.NotifyToggleOn(this);
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>In a group the toggle that is on stays on (Unity's default: the group does not allow switching off).</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable() && !(isOn && group != null))
            {
                isOn = !isOn;
            }
        }
    }

    /// <summary>The toggles whose group this is: turning one on turns the others off.</summary>
    public class ToggleGroup : UIBehaviour
    {
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other.group == this && other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        string m_Text = "";

        /// <summary>What is typed; the text component shows it.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                m_Text = value;
                if (textComponent != null)
                {
                    textComponent.text = value;
                }
            }
        }

        public Text textComponent { get; set; }

        /// <summary>Unity focuses the field for typing here; the host's "type" sets the text.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        ScrollRectEvent m_OnValueChanged;
        public ScrollRectEvent onValueChanged => m_OnValueChanged ??= new ScrollRectEvent();
    }
}
