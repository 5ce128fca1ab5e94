/*
 * Listener for the main menu's five buttons, with one click method for each button.
 */
namespace Assets.Scripts.GUI.MainMenu {
    public interface IMainMenuButtonsListener {
        void OnClickPlay();

        void OnClickHangar();

        void OnClickSocial();

        void OnClickExit();

        void OnClickOpenCrystalStore();
    }
}
