/*
 * Deactivates its own GameObject whenever Desactive is called.
 */
using UnityEngine;

namespace Assets.Scripts.GUI
{
    public class HelpPanelHideAnimController : MonoBehaviour {

        //Called by animation event
        public void Desactive()
        {
            gameObject.SetActive(false);
        }
    }
}
