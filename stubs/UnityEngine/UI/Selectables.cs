// Stand-in for Unity: UI controls (Button, Toggle, Slider, Scrollbar, Dropdown). Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    // Setting a value that changes raises onValueChanged, as Unity does.
    public class Toggle : Behaviour
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Slider : Behaviour
    {
        float current, min, max = 1f;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue
        {
            get => min;
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Scrollbar : Behaviour
    {
        float current;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Dropdown : Behaviour
    {
        int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        // As Unity: ignored when unchanged or when there are no options; clamped to the options.
        public int value
        {
            get => current;
            set
            {
                if (value == current || options.Count == 0)
                    return;
                current = Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(current);
            }
        }

        [Serializable]
        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }
    }
}
