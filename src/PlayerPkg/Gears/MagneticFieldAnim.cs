using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class MagneticFieldAnim : MonoBehaviour {
		const float VELOCITY = 0.1f;
		public SpriteRenderer spriteRenderer;
		public Sprite[] sprites; 
		float currentTime = 0f;
		bool animate = false;
		// Use this for initialization
		void Start () {
			SetAnimate (true);
		}
		
		// Update is called once per frame
		void Update () {
			if (animate) {
				if (currentTime <= 0) {
					// Random.Range with ints excludes the max, so any sprite can be chosen.
					spriteRenderer.sprite = sprites [Random.Range (0, sprites.Length)];
					spriteRenderer.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, Random.Range (0, 360)));
					// A new random frame and rotation every 0.1 s.
					currentTime = VELOCITY;
				} else {
					currentTime -= Time.deltaTime;
				}
			}
		}

		public void SetAnimate(bool animate){
			this.animate = animate;
		}
	}
}
