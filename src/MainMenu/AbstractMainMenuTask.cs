/*
 * Base for main-menu tasks; subclasses call FinalizeTask to tell MainMenuManager the current task
 * is done.
 */
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.MainMenu
{
    public abstract class AbstractMainMenuTask : MonoBehaviour
    {

        protected AbstractMainMenuTask()
        {
        }

        protected void FinalizeTask()
        {
            MainMenuManager.Instance.ActualTaskFinished();
        }
    }
}
