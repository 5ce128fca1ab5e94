/*
 * Adds a localized label and a sight effect to a MenuButton. Start translates ButtonText through
 * LangProvider, and SetActive turns the base button, the sight and the label on or off together.
 */
using UnityEngine.UI;
using Assets.Scripts.Utils;
using Assets.Scripts.GUI.Event;
using UnityEngine;


namespace Assets.Scripts.GUI.MainMenu
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class MainMenuButton : MenuButton {

        public string ButtonText;
        public EventSightEffect sight;
        public Text ButtonLabel;
        

        public override void Start() {
            base.Start();
			ButtonLabel.text = LangProvider.GetText(ButtonText);
		}

        public override void SetActive(bool active)
        {
            base.SetActive(active);
            sight.SetActive(active);
            ButtonLabel.gameObject.SetActive(active);
        }

    }
}
