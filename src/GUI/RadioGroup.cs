/*
 * Treats a set of Unity toggles as one choice. SetValue turns on only the toggle at the given
 * index. OnToggleValueChange forwards an index, narrowed to a byte, to the single listener stored
 * by SetValueListener.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
    internal class RadioGroup : MonoBehaviour
    {

        public Toggle[] Toggles;
        UnityAction<byte> OnRadioValueChange;

        int lastId = -1;
        public void SetValueListener(UnityAction<byte> listener)
        {
            OnRadioValueChange = listener;
        }

        /// <summary>
        /// An index outside 0..Length-1, such as -1, turns every toggle off.
        /// </summary>
        public void SetValue(int toggle)
        {
            for (int i = 0; i < Toggles.Length; i++)
            {
                Toggles[i].isOn = (i == toggle);
            }
        }

        public void OnToggleValueChange(int toggleID)
        {
            if (OnRadioValueChange != null)
            {
                // The byte cast wraps indexes above 255, so 256 arrives as 0.
                OnRadioValueChange((byte)toggleID);
            }
        }
    }
}
