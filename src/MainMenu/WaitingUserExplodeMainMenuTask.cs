/*
 * Main-menu phase that waits for a touch from the second finger, fires a gravity pulse from the
 * menu player's position and ends the task one second later. If the double-touch tip is enabled,
 * listening starts only when the tip is dismissed, which also turns the tip off for later.
 * Otherwise listening starts in Start. The tagged indicator is shown while waiting and hidden when
 * the pulse fires, and the listener is removed on destroy.
 */
using Assets.Scripts.Core;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.MainMenu
{
    class WaitingUserExplodeMainMenuTask : AbstractMainMenuTask, IInputListener
    {
        private const float WAIT_FOR_EXPLODE_TIME = 1f;
        private const float GRAVITY_PULSE_FORCE = 2000f;
        /// <summary>
        /// The finger whose touches fire the pulse: the second one.
        /// </summary>
        private const byte SECOND_FINGER = 1;

        /// <summary>
        /// Seconds left before the task ends; 0 means no pulse has fired yet.
        /// </summary>
        private float currentTime;

        private HelpTouchIndicator indicator;

        void Start()
        {
            if (GamePreferences.SHOW_DOUBLETOUCH_TIP.GetValue() == true)
            {
                HelpPanel.Instance.ShowHelp(
                    new HelpPanelDetails()
                    {
                        description = LangProvider.GetText("L0024"),
                        animatorType = HelpPanelAnimators.AnimatorType.DOUBLE_TOUCH,
                        backKeyAction = () =>
                        {
                            InputController.Instance.AddListener(this, SECOND_FINGER);
                            GamePreferences.SHOW_DOUBLETOUCH_TIP.SetValue(false);

                            indicator = GameObject.FindGameObjectWithTag("DoubleTouchIndicator").GetComponent<HelpTouchIndicator>();
                            indicator.SetActive(true);
                        }
                    });
            }
            else
            {
                InputController.Instance.AddListener(this, SECOND_FINGER);
                indicator = GameObject.FindGameObjectWithTag("DoubleTouchIndicator").GetComponent<HelpTouchIndicator>();
                indicator.SetActive(true);
            }
        }

        void OnDestroy()
        {
            InputController.Instance.RemoveListener(this, SECOND_FINGER);
        }

        void Update()
        {
            if (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                // With 0.016 s frames, the countdown from 1 reaches 0 or below on about the 63rd
                // frame and the task is finalized once. The value then stays at or below 0, so
                // Update does nothing more.
                if (currentTime <= 0)
                {
                    FinalizeTask();
                }
            }
        }

        public void TouchDown(Vector2 pos)
        {
            // Only a touch while the timer is exactly 0 fires, which holds before the first pulse.
            if (currentTime == 0)
            {
                Transform prefabInstance = Instantiate(PlayerMainMenu.Instance.GravityPulsePrefab);
                prefabInstance.position = PlayerMainMenu.Instance.transform.position;
                GravityPulse gravityPulse = prefabInstance.GetComponent<GravityPulse>();
                gravityPulse.Execute(GRAVITY_PULSE_FORCE);

                currentTime = WAIT_FOR_EXPLODE_TIME;

                // The indicator is looked up in both Start paths together with adding the
                // listener, so it exists by the time a touch arrives.
                indicator.SetActive(false);
            }
        }

        /// <summary>
        /// The remaining touch events are not used and stay empty.
        /// </summary>
        public void TouchUp(Vector2 pos) { }
        public void TouchMoved(Vector2 initialPos, Vector2 newPos) { }
        public void TouchCanceled() { }
    }
}
