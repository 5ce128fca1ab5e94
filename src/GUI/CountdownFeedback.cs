/*
 * Shows an on-screen countdown and runs a callback when it ends, as a singleton. ShowCountdown
 * sets the starting number, shows the label and triggers its Change animation. Update uses real
 * time, so the countdown still works while the game is paused. It drops the number once per second
 * and, on reaching zero, triggers Stop, hides the label and calls the callback. Example: 3 shows
 * 3, 2 and 1, then calls back after about three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.GUI
{
    public class CountdownFeedback : MonoBehaviour
    {

        public GameObject LabelGO;
        public Text LabelText;
        public Animator LabelAnimator;

        public static CountdownFeedback Instance;

        private float initialTime;
        private byte countdownSeconds;

        private UnityAction callback;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(this.gameObject);
        }

        // Use this for initialization
        void Start()
        {
            LabelGO.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            if (countdownSeconds > 0)
            {
                float time = Time.realtimeSinceStartup - initialTime;

                // Ticks at most one second per frame, and the timer restarts from the current
                // time, not from the exact tick time.
                if (time >= 1) {
                    countdownSeconds--;

                    if(countdownSeconds > 0) {

                        LabelText.text = countdownSeconds.ToString();
                                                
                        initialTime = Time.realtimeSinceStartup;

                    } else {
                        LabelAnimator.SetTrigger("Stop");
                        LabelGO.SetActive(false);

                        if(callback != null)
                            callback();

                    }

                }
                
            }
        }

        public void ShowCountdown(byte seconds, UnityAction callback)
        {
            initialTime = Time.realtimeSinceStartup;
            countdownSeconds = seconds;
            LabelText.text = countdownSeconds.ToString();

            LabelGO.SetActive(true);

            this.callback = callback;

            LabelAnimator.SetTrigger("Change");
        }

    }

}
