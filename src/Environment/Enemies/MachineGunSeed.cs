/*
 * Fires one pooled missile from the seed's MissileSeed point, copying that point's position and
 * rotation.
 */
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies {
    class MachineGunSeed : MonoBehaviour {

        public Transform MachineGunMissile, MissileSeed;

        public void LaunchMissile(Vector3 direction, int launchMissileForce) {
            Transform machineGunMissiles = ObjectPool.Instance.GetObject(MachineGunMissile.gameObject).transform;
            machineGunMissiles.parent = this.transform.parent;

            machineGunMissiles.position = MissileSeed.position;
            machineGunMissiles.rotation = MissileSeed.rotation;
           
            // The direction is not normalised here, so its length scales the push. MachineGun
            // passes the seed's up axis, which has unit length.
            machineGunMissiles.GetComponent<Rigidbody2D>().AddForce(direction * launchMissileForce);

        }
    }
}
