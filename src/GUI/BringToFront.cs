/*
 * Moves this object to the end of its siblings each time it is enabled, so UI draws it above them.
 */
using UnityEngine;

namespace Assets.Scripts.GUI {
    public class BringToFront : MonoBehaviour {
        void OnEnable() {
            transform.SetAsLastSibling();
        }
    }
}
