/*
 * On each shot, spawns the bullet prefab at the gear's position and rotation, turns off its
 * collision with the player's collider, and plays the shot sound.
 */
using UnityEngine;
using Assets.Scripts.FX;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class ArmamentWeaponGear : WeaponGear {

		public Transform bulletPrefab;
		public AudioClip OnShootSound;

		protected override void OnShot(){
			Transform bullet = Instantiate (bulletPrefab);
			Physics2D.IgnoreCollision (bullet.GetComponent<Collider2D> (), Player.Instance.GetComponent<Collider2D> ());
			bullet.position = this.transform.position;
			bullet.rotation = this.transform.rotation;
			SoundManager.Instance.PlayAudio (OnShootSound);
		}
	}
}
