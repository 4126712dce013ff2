// Stand-in for the Unity engine's UI, events and TextMeshPro: the values the scripts set and read.
// Not the engine's code; written from how the scripts in src/ use it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    // Keeps its fill image at the normalized value, as the engine does for a filled image.
    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        public Image fillImage;
        float current;

        public float value
        {
            get { return current; }
            set
            {
                current = System.Math.Clamp(value, minValue, maxValue);
                if (fillImage != null)
                {
                    fillImage.fillAmount = (current - minValue) / (maxValue - minValue);
                }
            }
        }
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}
