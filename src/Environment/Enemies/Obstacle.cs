/*
 * Holds a per-obstacle speed and a hit damage value, 30 by default, as inspector data.
 */
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies {
    public class Obstacle : MonoBehaviour {

        public float velocity;

        public byte hitDamage = 30;
        
    }

}
