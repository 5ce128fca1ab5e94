using UnityEngine.Events;

namespace Assets.Scripts.GUI
{
    // Este objeto foi criado para receber os parâmetros necessários para criar multiplas opções na tela modal
    public class ModalPanelDetails
    {
        /// <summary>
        /// button1Details is required by NewChoice; button2, button3 and the toggle are optional.
        /// </summary>
        public string question;
        public EventButtonDetails button1Details;
        public EventButtonDetails button2Details;
        public EventButtonDetails button3Details;
        public ToggleDetails toggleDetails;
        /// <summary>
        /// Runs after the panel closes when back is pressed; may stay null.
        /// </summary>
        public UnityAction backKeyAction = null;

    }

    public class EventButtonDetails
    {
        public string buttonLabel;
        /// <summary>
        /// Added as a click listener after the panel's own close listener, so the panel closes first.
        /// </summary>
        public UnityAction action;
    }

    public class ToggleDetails
    {
        public string label;
        /// <summary>
        /// Receives the new toggle state on every change.
        /// </summary>
        public UnityAction<bool> actionValueChanged;
    }
}
