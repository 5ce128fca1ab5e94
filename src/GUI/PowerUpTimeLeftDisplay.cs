/*
 * Keeps one scene-wide instance that spawns countdown widgets as its children and tracks the live
 * ones so they can be paused and resumed together. Each widget reports back through the callback
 * set in ShowTimer just before it destroys itself. Finished widgets therefore leave the list, and
 * Pause and Resume reach only the timers still running.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.GUI
{
    class PowerUpTimeLeftDisplay : MonoBehaviour
    {

        public UITimeLeft prefab;

        public static PowerUpTimeLeftDisplay Instance { get; private set; }
        private LinkedList<UITimeLeft> timerList = new LinkedList<UITimeLeft>();

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                // A later copy destroys its whole GameObject, so the first one stays as Instance.
                Destroy(this.gameObject);
            }
        }

        public void ShowTimer(float timeInSeconds)
        {
            GameObject timerGO = Instantiate(prefab.gameObject);

            // Passing false keeps the prefab's local layout under the new parent instead of
            // preserving its world position.
            timerGO.transform.SetParent(this.transform, false);

            timerGO.SetActive(true);

            UITimeLeft timerScript = timerGO.GetComponent<UITimeLeft>();

            timerScript.Show(timeInSeconds);
            timerScript.OnTimerFinished = OnTimerFinished;
            timerList.AddLast(timerScript);
        }

        void OnTimerFinished(UITimeLeft timer)
        {
            timerList.Remove(timer);
        }

        internal void Pause()
        {
            foreach (UITimeLeft timer in timerList)
            {
                timer.Pause();
            }
        }

        internal void Resume()
        {
            foreach (UITimeLeft timer in timerList)
            {
                timer.Resume();
            }
        }
    }
}
