// Stand-in for the Unity engine: UnityEngine.UI controls (Button, Toggle, Slider, InputField) whose events really fire.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        private Image _image;

        public bool interactable { get; set; } = true;

        // Unwired, it is the Image on the same object (made if missing), as a control made in the editor has.
        public Image image
        {
            get => _image != null ? _image : (_image = GetComponent<Image>() ?? gameObject.AddComponent<Image>());
            set => _image = value;
        }

        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    // A click (ExecuteEvents.pointerClickHandler) on an active, interactable button invokes onClick.
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    // Setting isOn to a new value invokes onValueChanged; a click flips it.
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    // Setting value clamps it to [minValue, maxValue] and invokes onValueChanged when it changes.
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (_value != v)
                {
                    _value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    // Setting text invokes onValueChanged when it changes; the host ends an edit by invoking onEndEdit with the text.
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public string text
        {
            get => _text;
            set
            {
                string v = value ?? string.Empty;
                if (_text != v)
                {
                    _text = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
