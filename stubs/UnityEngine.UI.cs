// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems): only the members
// that src/ and host/ call.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    // A copied Button, Slider or Toggle starts with no listeners.
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Unity's Instantiate keeps listeners saved in the scene or prefab and drops only those
        /// added with AddListener; this stub drops both kinds.
        /// </summary>
        internal override Component CopyTo(GameObject owner)
        {
            Button c = (Button)base.CopyTo(owner);
            c.onClick = new UnityEvent();
            return c;
        }
    }

    public class Slider : Selectable
    {
        float min;
        float max = 1;
        float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue { get => min; set { min = value; Set(current); } }
        public float maxValue { get => max; set { max = value; Set(current); } }
        public float value { get => current; set => Set(value); }

        // The value stays within the bounds, and every change is told to the listeners.
        void Set(float v)
        {
            v = Math.Max(min, Math.Min(max, v));
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }

        internal override Component CopyTo(GameObject owner)
        {
            Slider c = (Slider)base.CopyTo(owner);
            c.onValueChanged = new UnityEvent<float>();
            return c;
        }
    }

    public class Toggle : Selectable
    {
        bool on;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override Component CopyTo(GameObject owner)
        {
            Toggle c = (Toggle)base.CopyTo(owner);
            c.onValueChanged = new UnityEvent<bool>();
            return c;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
    }
}
