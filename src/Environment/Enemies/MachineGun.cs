/*
 * Places a ring of seeds around the gun and orbits them every frame. While the player is inside
 * the gun's trigger, every seed fires a missile every LaunchMissileDelay seconds. Seed count, ring
 * size and spin direction are read once in Start. Rotation speed, delay and force are read again
 * each frame or volley.
 */
using Assets.Scripts.FX;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Environment.Enemies {
    class MachineGun : MonoBehaviour {

        public Transform MissileSeed;

        public int NumberSeeds,
            RadiusSeeds;

        public float RotationSpeed;

        public float LaunchMissileDelay;

        public int LaunchMissileForce;

        public bool RotationClockwise;

        public AudioClip LaunchSound;
        private List<MachineGunSeed> seeds;

        private bool activeMachineGun;

        private float launchMissileTime;

        private Vector3 rotationClockwiseValue;

        void Start() {
            activeMachineGun = false;

            // Starting at zero makes the first volley fire on the first frame the player is
            // inside.
            launchMissileTime = 0;

            // Stored as an axis so Update can pass it to RotateAround: back for clockwise (a
            // positive turn around forward is counterclockwise on screen), forward otherwise.
            rotationClockwiseValue = RotationClockwise ? Vector3.back : Vector3.forward;

            seeds = new List<MachineGunSeed>(NumberSeeds);

            // The seed distance is RadiusSeeds passed through Deg2Rad, so 90 places seeds about
            // 1.57 units from the centre.
            float radiusInRadians = (RadiusSeeds) * Mathf.Deg2Rad;

            // 7 seeds gives 51.43° steps, so the seeds are evenly spaced.
            float angleToCreateSeed = 360f / NumberSeeds;
            
            for (int i = 0; i < NumberSeeds; i++)
            {
                 Transform seed = GameObject.Instantiate(MissileSeed);
                 // Seeds are siblings of the gun, not its children, so the gun's own transform
                 // does not carry them. Update orbits them by hand.
                 seed.parent = this.transform.parent;

                 // Each seed starts straight above the centre and is then turned i angle steps
                 // around it.
                 seed.position = new Vector3(transform.position.x, transform.position.y + radiusInRadians, transform.position.z);
                 seed.RotateAround(transform.position, Vector3.forward, angleToCreateSeed * i);

                 seeds.Add(seed.GetComponent<MachineGunSeed>());
            }
        }

        void Update() {
            foreach (MachineGunSeed seed in seeds)
            {
                seed.transform.RotateAround(this.transform.position, rotationClockwiseValue, Time.deltaTime * RotationSpeed);
            }

            if (activeMachineGun)
            {
                // The countdown pauses while the player is outside, so leaving and coming back
                // keeps the time left.
                launchMissileTime -= Time.deltaTime;

                if (launchMissileTime <= 0)
                {
                    launchMissileTime = LaunchMissileDelay;
                    LaunchMissiles();
                }
            }
        }

        private void LaunchMissiles()
        {
            foreach(MachineGunSeed seed in seeds)
            {
                // RotateAround turns orientation as well as position, so each seed's up axis turns
                // with the orbit.
                seed.LaunchMissile(seed.transform.up, LaunchMissileForce);

                // The sound plays once per seed, so a volley from 7 seeds plays it 7 times.
                SoundManager.Instance.PlayAudio(LaunchSound, this.transform.position);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            switch(other.tag)
            {
                case "MainPlayer":
                    activeMachineGun = true;
                    break;
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            switch (other.tag)
            {
                case "MainPlayer":
                    activeMachineGun = false;
                    break;
            }
        }
    }
}
