// Stand-in for Unity's UI controls: Button, Toggle with ToggleGroup, and InputField.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ToggleGroup : Behaviour
    {
        // Turns off every other toggle of this group that is on; each fires its onValueChanged.
        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle toggle in FindObjectsOfType<Toggle>())
            {
                if (toggle != on && toggle.group == this && toggle.isOn)
                {
                    toggle.isOn = false;
                }
            }
        }
    }

    public class Toggle : Behaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;
        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                // Turning off is never refused here; Unity keeps the last toggle of a group on
                // unless the group allows switching off.
                m_IsOn = value;
                if (value && group)
                {
                    group.TurnOthersOff(this);
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Behaviour
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}
