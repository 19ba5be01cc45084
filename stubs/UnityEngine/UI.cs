// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: widgets keep their values; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
    }

    public class Slider : MonoBehaviour
    {
        private float _value;
        private float _minValue;
        private float _maxValue = 1f;

        public float minValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        /// <summary>
        /// Clamped between minValue and maxValue.
        /// </summary>
        public float value
        {
            get => _value;
            // The setter only clamps: unlike Unity's Slider, it never rounds to whole numbers and
            // raises no onValueChanged event.
            set => _value = Mathf.Clamp(value, _minValue, _maxValue);
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
