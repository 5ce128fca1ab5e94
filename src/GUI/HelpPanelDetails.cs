/*
 * Value type that describes a help panel through its text, its animator type and a back-key
 * action, which is null when left unset.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.GUI {
    public struct HelpPanelDetails {
        public string description;
        public HelpPanelAnimators.AnimatorType animatorType;
        public UnityAction backKeyAction;
    }
}
