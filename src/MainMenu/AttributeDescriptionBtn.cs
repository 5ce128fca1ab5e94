/*
 * Shows a help panel with the localized text whose key is stored in Description. The panel uses no
 * animator, and its back key does nothing extra.
 */
using Assets.Scripts.GUI;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.MainMenu
{
    public class AttributeDescriptionBtn : MonoBehaviour
    {
        public string Description;

        public void OnClickDescription()
        {
            HelpPanel.Instance.ShowHelp(
            new HelpPanelDetails()
            {
                description = LangProvider.GetText(Description),
                animatorType = GUI.HelpPanelAnimators.AnimatorType.NONE,
                backKeyAction = () => { }
            }
            );
        }
    }
}
