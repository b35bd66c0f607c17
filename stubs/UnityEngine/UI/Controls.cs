// Stand-in for Unity's UI (UnityEngine.UI): Button, Toggle and ToggleGroup. The example program
// and the tests press them by invoking their events or setting isOn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : MonoBehaviour
    {
        private bool on;
        private ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>
        /// A new value fires onValueChanged; turning on also turns the group's other toggles off.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                if (on && !(toggleGroup is null))
                {
                    toggleGroup.TurnOthersOff(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (!(toggleGroup is null))
                {
                    toggleGroup.toggles.Remove(this);
                }
                toggleGroup = value;
                if (!(toggleGroup is null))
                {
                    toggleGroup.toggles.Add(this);
                }
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        internal void TurnOthersOff(Toggle keep)
        {
            toggles.RemoveAll(t => t.destroyed);
            foreach (Toggle toggle in toggles.ToArray())
            {
                if (!ReferenceEquals(toggle, keep))
                {
                    toggle.isOn = false;
                }
            }
        }
    }
}
