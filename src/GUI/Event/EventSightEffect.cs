/*
 * Spins four UI images at their own speeds and directions on each fixed step. Each rotation is set
 * absolutely from fixedTime * velocity degrees wrapped to 360, so it never builds up error. The
 * flag picks the sign of the z angle. Example: a velocity of 30 at fixedTime 13 gives 390, which
 * wraps to 30 degrees. SetActive shows or hides only the four images; this component keeps
 * running.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.Event {
    public class EventSightEffect : MonoBehaviour {

        public RectTransform ahAImg;
        public byte ahAVelocity;
        public bool ahAClockwise;

        public RectTransform ahBImg;
        public byte ahBVelocity;
        public bool ahBClockwise;

        public RectTransform ahCImg;
        public byte ahCVelocity;
        public bool ahCClockwise;

        public RectTransform hImg;
        public byte hVelocity;
        public bool hClockwise;

        void FixedUpdate() {
            Spin(hImg, hVelocity, hClockwise);
            Spin(ahAImg, ahAVelocity, ahAClockwise);
            Spin(ahBImg, ahBVelocity, ahBClockwise);
            Spin(ahCImg, ahCVelocity, ahCClockwise);
        }

        private void Spin(RectTransform rect, byte velocity, bool clockwise) {
            float angle = Mathf.Repeat(Time.fixedTime * velocity, 360f);
            rect.rotation = Quaternion.Euler(new Vector3(0f, 0f, clockwise ? angle : -angle));
        }

        public void SetActive(bool active) {
            ahAImg.gameObject.SetActive(active);
            ahBImg.gameObject.SetActive(active);
            ahCImg.gameObject.SetActive(active);
            hImg.gameObject.SetActive(active);
        }
    }

}
