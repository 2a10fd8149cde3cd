// Stand-in for the engine's UI and event types (UnityEngine.UI, UnityEngine.Events): only the
// members the game calls. Nothing is drawn; the example's host prints texts and sliders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        /// <summary>Calls the listeners there were when it began.</summary>
        public void Invoke() { foreach (var call in listeners.ToList()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (var call in listeners.ToList()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        /// <summary>Kept within minValue..maxValue; a change calls onValueChanged.</summary>
        public float value
        {
            get => current;
            set
            {
                float next = Mathf.Clamp(value, minValue, maxValue);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(next);
            }
        }
    }
}
