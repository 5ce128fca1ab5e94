/*
 * Pushes itself along its up direction with force 3000 and pushes any meteor it touches the same
 * way with force 1100.
 */
using UnityEngine;
using Assets.Scripts.Environment;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class ArmamentWeaponBullet : MonoBehaviour {
		const byte SHOT_DISTANCE = 40;
		const float SHOT_VELOCITY = 3000;
		const byte DESTINY_DISTANCE_TO_DESTROY = 10;
		const float FORCE_TO_PULL = 1100f;

		Vector2 destiny;

		// Use this for initialization
		void Start () {
			destiny = (Vector2)(transform.position + transform.up * SHOT_DISTANCE);
			GetComponent<Rigidbody2D>().AddForce(transform.up * SHOT_VELOCITY);
		}
		
		void FixedUpdate () {
			// Only y is compared with the point 40 units ahead, so a shot whose up points downward
			// is destroyed on the first physics step.
			if (transform.position.y > destiny.y) {
				Destroy (gameObject);
			}
		}

		void OnTriggerEnter2D(Collider2D collider){
			switch (collider.gameObject.tag) {
			case "Meteor":
			case "Meteor_Particle":
				collider.gameObject.GetComponent<MovimentableObject> ().AddForce ((Vector2)(transform.up * FORCE_TO_PULL));
				break;
			}
		}
	}
}
