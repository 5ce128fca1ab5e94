/*
 * Execute spawns the explosion effect and pushes every non-trigger movable body within the radius
 * outward. Update plays the sound on the first frame afterwards, then schedules its own
 * destruction once the clip has had time to finish.
 */
using UnityEngine;
using Assets.Scripts.Environment;
using Assets.Scripts.FX;

namespace Assets.Scripts.PlayerPkg.Gears{
	public class GravityPulse : MonoBehaviour {
		public GameObject pulseExplodePrefab;
		public AudioClip explosionAudio;
		bool executed = false;
		bool played = false;

		public float explosionRadius = 15f;

		// Update is called once per frame
		void Update () {
			if (executed) {
				if (played) {
					Destroy (this.gameObject, explosionAudio.length);
					// Clearing executed means the delayed destroy is scheduled once.
					executed = false;
				} else if (!played) {
					SoundManager.Instance.PlayAudio (explosionAudio);
					played = true;
				}
			}
		}

		public void Execute(float force){

			GameObject go = Instantiate(pulseExplodePrefab);
			go.transform.position = this.transform.position;
		
			Collider2D[] colliders = Physics2D.OverlapCircleAll (transform.position, explosionRadius);
			for(int i=0; i< colliders.Length; i++){
				if (colliders [i].isTrigger) {
					continue;
				}
				MovimentableObject mo = colliders [i].GetComponent<MovimentableObject> ();
				if (mo != null) {
					Vector3 distance = colliders [i].transform.position - this.transform.position;
					// Falls off linearly with distance, e.g. radius 15 and distance 6 give 0.6,
					// and 0 at the edge.
					float multiplier = 1 - (distance.magnitude / explosionRadius);
					mo.AddForce (distance.normalized * force * multiplier, "gravity_pulse");
				}
			}

			executed = true;
		}
	}
}
