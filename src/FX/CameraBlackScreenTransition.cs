/*
 * Runs a full-screen hide animation while game time is paused, as a singleton that survives scene
 * loads. Show saves the current time scale, sets it to 0 and stores a callback. OnFinished
 * restores the saved scale and runs the callback, so it must be called once the transition ends.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.FX {
    class CameraBlackScreenTransition : MonoBehaviour {

        public Animator animator;

        public static CameraBlackScreenTransition Instance;

        private UnityAction onFinishedCallback;
        private float lastTimeScale = 1;

        void Awake() {
            if(Instance == null) {
                Instance = this;
            } else {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        public void Show(UnityAction onFinished) {
            gameObject.SetActive(true);
            animator.Play("CameraHideTransition");
            onFinishedCallback = onFinished;
            lastTimeScale = Time.timeScale;
            // Pausing means gameplay stops while the screen darkens, until OnFinished restores
            // lastTimeScale.
            Time.timeScale = 0;
        }

        public void Hide() {
            gameObject.SetActive(true);
            // After this, OnFinished resumes at normal speed and not at the scale saved by Show.
            lastTimeScale = 1; //unity seta para o estado padrao apos o loadLevel
        }

        public void OnFinished() {
            Time.timeScale = lastTimeScale;
            if(onFinishedCallback != null)
                onFinishedCallback();
        }

    }

}
