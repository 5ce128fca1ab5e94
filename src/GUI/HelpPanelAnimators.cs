/*
 * Prefab list for HelpPanel, indexed by AnimatorType; entries must follow the enum order, and NONE
 * needs no entry.
 */
using UnityEngine;

namespace Assets.Scripts.GUI
{
    public class HelpPanelAnimators : MonoBehaviour {

        public enum AnimatorType
        {
            DOUBLE_TOUCH,
            SLIDE_TOUCH,
            SUPPLY_HELP,
            PROPELLANT_HELP,
            DATAPOINT_HELP,
            NONE
        }

        public GameObject[] Animators;
    }
}
