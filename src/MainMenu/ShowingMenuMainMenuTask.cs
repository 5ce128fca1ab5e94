/*
 * Shows the main menu button panel on start, then reports the task as finished.
 */
using Assets.Scripts.GUI.MainMenu;

namespace Assets.Scripts.MainMenu
{
    class ShowingMenuMainMenuTask : AbstractMainMenuTask
    {
        
        private void Start()
        {
            MainMenuButtonsController.Instance.Panel.SetActive(true);
            this.FinalizeTask();
        }
    }
}
