/*
 * Credits form kept as a single instance. Opening plays the enter sound, runs the base open and
 * triggers the background's Open animation. It then puts the scroll view at its top with the
 * content already moving upward. PlayCloseSound is overridden to play nothing, and StartClose
 * instead plays the inherited back sound and triggers the background's Close animation.
 */
using Assets.Scripts.FX;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    class CreditsModal : MenuForm
    {
        public static CreditsModal Instance;

        public ScrollRect ScrollCredits;

        public Animator BackgroundAnimator;

        public AudioClip enterButtonAudio;

        const float MOVING_VELOCITY = 50f;

        void Awake()
        {

            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public override void PlayCloseSound()
        {
        }

        public override void Open()
        {
            SoundManager.Instance.PlayAudio(enterButtonAudio);
            base.Open();
            BackgroundAnimator.SetTrigger("Open");

            // Vector2.one puts both scroll axes at their end value, which for the vertical axis is
            // the top.
            ScrollCredits.normalizedPosition = Vector2.one;
            // Gives the content an upward speed of 50, so the credits start scrolling without user
            // input.
            ScrollCredits.velocity = Vector2.up * MOVING_VELOCITY;
        }

        public void StartClose()
        {
            SoundManager.Instance.PlayAudio(backButtonAudio);
            BackgroundAnimator.SetTrigger("Close");
        }
    }
}
