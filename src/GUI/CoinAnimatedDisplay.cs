/*
 * Shows a coin total that counts smoothly toward its latest value; a subclass picks the
 * CoinManager. On enable it registers as a listener and either shows the total at once
 * (StartLoaded) or lets the text count up to it. Each transaction received while active sets a new
 * target and spawns a coloured +N or -N label. Transactions received while inactive jump straight
 * to the total. The animation uses real time, so it still runs when the time scale is 0.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI {
    abstract class CoinAnimatedDisplay : MonoBehaviour, CoinManagerListener {

        private const float VELOCITY = 2f;

        public Text Text;

        public bool StartLoaded;

        public CoinTransactionDisplayLabel TransactionDisplayPrefab;

        public Color IncrementOperationColor;
        public Color DecrementOperationColor;

        private CoinManager coinManager;
        private float actualValue;
        private float actualDestinyValue;

        public abstract CoinManager GetCoinManager();

        /// <summary>
        /// Real elapsed time, measured between Updates.
        /// </summary>
        private float inafectableDeltaTime;
        private float lastTime;

        private void OnEnable() {
            coinManager = GetCoinManager();

            lastTime = Time.realtimeSinceStartup;
            coinManager.AddListener(this);

            if (StartLoaded) {
                UpdateValueFixed();
            } else {
                actualDestinyValue = coinManager.Coins.GetValue();
            }
        }

        private void OnDestroy() {
            coinManager.RemoveListener(this);
        }

        private void OnDisable() {
            coinManager.RemoveListener(this);
        }

        private void Update() {

            // Computed every frame, even with nothing to animate, so lastTime stays current and a
            // later change does not get one large step.
            inafectableDeltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            if (actualValue != actualDestinyValue) {

                // Example: a gap of 100 with a 0.016 s frame moves 100 * 0.032 = 3.2 closer; the
                // steps shrink as the gap closes.
                actualValue = Mathf.Lerp(actualValue, actualDestinyValue, inafectableDeltaTime * VELOCITY);
                UpdateText();
            }
        }

        private void UpdateText() {
            Text.text = Mathf.Round(actualValue).ToString();
        }

        private void UpdateValueFixed() {
            actualDestinyValue = coinManager.Coins.GetValue();
            actualValue = actualDestinyValue;
            UpdateText();
        }

        public void NewTransaction(int pointsModified) {

            if (isActiveAndEnabled) { 
                actualDestinyValue = coinManager.Coins.GetValue();

                GameObject newInstance = Instantiate(TransactionDisplayPrefab.gameObject);
                newInstance.transform.SetParent(transform, false);

                Text text = newInstance.GetComponent<Text>();

                // Zero is treated as a decrement and shows "0" in the decrement colour.
                if (pointsModified > 0) {
                    text.color = IncrementOperationColor;
                    text.text = "+"+ pointsModified;
                } else {
                    text.color = DecrementOperationColor;
                    text.text = pointsModified.ToString();
                }

                newInstance.SetActive(true);

            } else {
                UpdateValueFixed();
            }

        }
    }
}
