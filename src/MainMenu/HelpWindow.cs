/*
 * Toggles a help window through the "Show" and "Hide" animator triggers. It listens for the back
 * key only while shown, so pressing back closes it through the same toggle.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.FX;
    using Assets.Scripts.PlayerPkg;
    using UnityEngine;

    public class HelpWindow : MonoBehaviour, IInputBackListener
    {
        public Animator animator;

        public AudioClip ShowHelpAudio;
        public AudioClip HideHelpAudio;

        /// <summary>
        /// Flipped after every toggle, which picks the branch for the next click.
        /// </summary>
        bool isShowing = false;

        public void OnHelpButtonClick()
        {
            if (!isShowing)
            {
                InputController.Instance.AddListener(this);
                SoundManager.Instance.PlayAudio(ShowHelpAudio);

                animator.SetTrigger("Show");
            }
            else
            {
                InputController.Instance.RemoveListener(this);
                SoundManager.Instance.PlayAudio(HideHelpAudio);

                animator.SetTrigger("Hide");
            }

            isShowing = !isShowing;
        }

        void OnDestroy()
        {
            // A window destroyed while shown stops listening for the back key.
            InputController.Instance.RemoveListener(this);
        }

        /// <summary>
        /// Only reached while shown, since the listener is removed on hide, so this always closes
        /// the window.
        /// </summary>
        public void OnBackKeyPress()
        {
            OnHelpButtonClick();
        }
    }
}
