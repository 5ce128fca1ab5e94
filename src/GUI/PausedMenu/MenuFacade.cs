/*
 * Lets UI events resume through PauseMenuManager.Instance without changing its menu state.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.PausedMenu
{
    public class MenuFacade : MonoBehaviour
    {
        public void Resume()
        {
            PauseMenuManager.Instance.Resume();
        }
    }
}
