using UnityEngine;

namespace Assets.Scripts.GUI.DeathMenu
{
    /// <summary>
    /// Restart modal, need to confirm the restart
    /// </summary>
    class RestartModal : MonoBehaviour
    {
        /// <summary>
        /// List of btns to disabled
        /// </summary>
        public GameObject[] BtnsToDisable;

        /// <summary>
        /// Show the modal
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            for (int i = 0; i < BtnsToDisable.Length; i++)
            {
                BtnsToDisable[i].SetActive(false);
            }
        }

        /// <summary>
        /// Close the modal
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
            for (int i = 0; i < BtnsToDisable.Length; i++)
            {
                BtnsToDisable[i].SetActive(true);
            }
        }

        /// <summary>
        /// Uses activeSelf, so a modal under an inactive parent still counts as visible.
        /// </summary>
        public bool IsVisible()
        {
            return gameObject.activeSelf;
        }
    }
}
