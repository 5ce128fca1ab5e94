/*
 * Counts a countdown down each frame and shows the remaining share as a circle fill percentage.
 * When time runs out, it reports itself through OnTimerFinished and then destroys its GameObject.
 * Pause and Resume only stop and restart the countdown.
 */
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.GUI
{
    [RequireComponent(typeof(UICircle))]
    class UITimeLeft : MonoBehaviour
    {
        public UnityAction<UITimeLeft> OnTimerFinished;

        private UICircle circle;
        private float timeLeft;
        private float initialTime;
        private bool paused = false;

        // Use this for initialization
        void Start()
        {
            circle = GetComponent<UICircle>();
        }

        public void Show(float timeInSeconds)
        {
            timeLeft = timeInSeconds;
            initialTime = timeInSeconds;
        }

        void Update()
        {
            // Nothing counts until Show sets a positive time; with 0 or less, the timer never
            // finishes and never divides by a zero initialTime.
            if (timeLeft > 0 && !paused)
            {
                timeLeft -= Time.deltaTime;

                if (timeLeft <= 0)
                {
                    if (OnTimerFinished != null)
                    {
                        OnTimerFinished(this);
                    }

                    Destroy(this.gameObject);
                }
                // With 10 s total and 2.31 s left, 23.1 rounds up to 24. On the last frame a small
                // overshoot such as -0.01 s gives CeilToInt(-0.1) = 0.
                circle.SetFillPercent(Mathf.CeilToInt((timeLeft * 100f) / initialTime));
            }
        }

        internal void Pause()
        {
            this.paused = true;
        }

        internal void Resume()
        {
            this.paused = false;
        }
    }
}
