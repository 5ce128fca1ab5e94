/*
 * Shows a modal help message with an OK button, an optional animation prefab and back-key support.
 * ShowHelp replays the show animation and wires the OK button to close the panel and then run the
 * caller's action. It also swaps in the animation chosen by animatorType and registers for
 * back-key input. Closing plays the hide animation and unregisters, and one instance is kept in
 * Instance, starting hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.GUI
{
    public class HelpPanel : MonoBehaviour, IInputBackListener
    {
        //Inspector
        public Text description;
        public Button buttonOk;
        public Text buttonOkText;
        public AudioClip showModalAudio;
        public GameObject helpPanelObject;
        public Animator panelAnimator;
        public RectTransform helpAnimatorPanel;
        public HelpPanelAnimators helpPanelAnimators;

        //Instance
        public static HelpPanel Instance;

        /// <summary>
        /// Action from the last ShowHelp, run after closing when the back key is pressed.
        /// </summary>
        private UnityEngine.Events.UnityAction backKeyAction;
        /// <summary>
        /// Animation instance from the previous ShowHelp, destroyed on the next one.
        /// </summary>
        private GameObject oldAnimation;

        // Use this for initialization
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                helpPanelObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        public void ShowHelp(HelpPanelDetails details)
        {
            //workaround to prevent animation bug
            panelAnimator.gameObject.SetActive(false);
            // Switching the animator's object off and on restarts it before ShowAnimation is
            // played.
            panelAnimator.gameObject.SetActive(true);

            helpPanelObject.SetActive(true);
            panelAnimator.Play("ShowAnimation");
            buttonOk.gameObject.SetActive(false);

            description.text = details.description;

            // Clearing first stops listeners from earlier calls piling up; ClosePanel is added
            // before the caller's action, so it runs first.
            buttonOk.onClick.RemoveAllListeners();
            buttonOk.onClick.AddListener(ClosePanel);
            buttonOk.onClick.AddListener(details.backKeyAction);

            buttonOk.gameObject.SetActive(true);
            backKeyAction = details.backKeyAction;

            // The previous animation is destroyed even when the new type is NONE, which leaves no
            // animation shown.
            if (oldAnimation != null)
            {
                Destroy(oldAnimation);
            }

            if (details.animatorType != HelpPanelAnimators.AnimatorType.NONE)
            {
                // The enum value indexes Animators, so their order must match AnimatorType.
                GameObject newAnimation = Instantiate(helpPanelAnimators.Animators[(int)details.animatorType]);
                newAnimation.transform.SetParent(helpAnimatorPanel, false);
                newAnimation.SetActive(true);
                oldAnimation = newAnimation;
            }

            // Stays registered for back-key presses until ClosePanel removes it.
            InputController.Instance.AddListener(this);
            SoundManager.Instance.PlayAudio(showModalAudio);
        }

        void ClosePanel()
        {
            panelAnimator.Play("HideAnimation");
            InputController.Instance.RemoveListener(this);
        }

        /// <summary>
        /// The back key behaves like OK: close first, then run the stored action if there is one.
        /// </summary>
        public void OnBackKeyPress()
        {
            ClosePanel();
            if (backKeyAction != null)
            {
                backKeyAction();
            }
        }
    }
}
