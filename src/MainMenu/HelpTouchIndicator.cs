/*
 * Shows a touch hint once timeToShow seconds pass with no touch while the indicator is active.
 * SetActive(true) starts the countdown and registers for input with the configured finger count,
 * and SetActive(false) stops both. Each TouchDown hides the hint and restarts the countdown, and
 * Update counts it down frame by frame.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.PlayerPkg;
    using UnityEngine;

    internal class HelpTouchIndicator : MonoBehaviour, IInputListener
    {
        public byte fingers;
        public Transform indicatorGameObject;
        /// <summary>
        /// Seconds left before the hint appears. Zero or less means the countdown is stopped.
        /// </summary>
        private float currentTime;

        public float timeToShow = 5;

        public bool IsShowing { get; private set; }

        public bool IsActive { get; private set; }

        private void Start()
        {
            // Starts inactive: hidden, not counting and not listening until SetActive(true) is
            // called.
            SetActive(false);
        }

        private void OnDestroy()
        {
            InputController.Instance.RemoveListener(this, fingers);
        }

        private void Update()
        {
            // For example, with timeToShow 5 and no touches, the hint appears on the frame where
            // the time crosses zero, after about 5 seconds. After that the time stays at or below
            // zero, so counting stops.
            if (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                if (currentTime <= 0 && !IsShowing)
                {
                    indicatorGameObject.gameObject.SetActive(true);
                    IsShowing = true;
                }
            }
        }

        public void SetActive(bool active)
        {
            IsActive = active;
            // Both branches hide the hint, so toggling always resets its visibility.
            Hide();

            if (!active)
            {
                this.currentTime = 0;
                InputController.Instance.RemoveListener(this, fingers);
            }
            else
            {
                this.currentTime = timeToShow;
                InputController.Instance.AddListener(this, fingers);
            }
        }

        private void Hide()
        {
            IsShowing = false;
            indicatorGameObject.gameObject.SetActive(false);
        }

        /// <summary>
        /// Any touch for the registered finger count hides the hint and restarts the full delay.
        /// </summary>
        public void TouchDown(Vector2 pos)
        {
            if (IsShowing)
            {
                Hide();
            }
            this.currentTime = timeToShow;
        }

        /// <summary>
        /// Only touch-down matters for the hint, so the other input callbacks do nothing.
        /// </summary>
        public void TouchUp(Vector2 pos)
        {

        }

        public void TouchMoved(Vector2 initialPos, Vector2 newPos)
        {

        }

        public void TouchCanceled()
        {

        }
    }
}
