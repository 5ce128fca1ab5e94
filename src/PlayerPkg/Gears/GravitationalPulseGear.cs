/*
 * On each shot, spawns the pulse prefab at the gear's position and fires it with
 * GravityPulseForce.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class GravitationalPulseGear : WeaponGear {

		public Transform bulletPrefab;
		public int GravityPulseForce = 4000;

		protected override void OnShot(){
			Transform pulse = Instantiate (bulletPrefab);

			pulse.position = this.transform.position;

			GravityPulse gp = pulse.GetComponent<GravityPulse>();
			gp.Execute (GravityPulseForce);
		}
	}
}
