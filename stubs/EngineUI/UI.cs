// Stands in for the engine's UnityEngine.UI widgets: they keep their state; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        static readonly Material defaultUIMaterial = new Material { name = "Default UI Material" };
        Material ownMaterial;

        public Color color = Color.white;

        // Without a material of its own a graphic uses the default one, so material is never null.
        public Material material
        {
            get { return ownMaterial != null ? ownMaterial : defaultUIMaterial; }
            set { ownMaterial = value; }
        }

        public Material defaultMaterial { get { return defaultUIMaterial; } }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;

        public Image image
        {
            // Unity gives the target graphic as an Image; this stub looks up an Image on the same
            // object.
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";

        // Selecting the field tells the selection handlers on its object, as the event system does.
        public void Select()
        {
            foreach (Component component in GetComponents<Component>())
            {
                ISelectHandler handler = component as ISelectHandler;
                if (handler != null)
                {
                    handler.OnSelect(new BaseEventData());
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        /// <summary>
        /// These are plain fields: unlike Unity, changing minValue or maxValue does not re-clamp
        /// value.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        private float currentValue;

        public float value
        {
            get { return currentValue; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == currentValue)
                {
                    return;
                }
                currentValue = clamped;
                onValueChanged.Invoke(currentValue);
            }
        }
    }
}
