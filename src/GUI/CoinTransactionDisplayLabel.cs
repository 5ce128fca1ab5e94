/*
 * Floating transaction label that destroys its GameObject when SelfDestroy is called or when the
 * object is disabled.
 */
using UnityEngine;

namespace Assets.Scripts.GUI {
    class CoinTransactionDisplayLabel : MonoBehaviour {

        public void SelfDestroy() {
            Destroy(gameObject);
        }

        void OnDisable() {
            SelfDestroy();
        }
    }
}
