/*
 * Copies optional map properties from a chunk object onto the sibling BombMissiles component and
 * its circle collider; any property the chunk object lacks leaves the current value.
 */
using Assets.Scripts.Environment.Map;
using System.Globalization;
using UnityEngine;


namespace Assets.Scripts.Environment.Enemies {
    public class BombMissilesPropertySetter : PropertySetter {
        private const string EXPLOSION_FORCE_PNAME = "explosionForce";
        private const string NUMBER_MISSILES_PNAME = "numberMissiles";
        private const string EXPLOSION_DELAY_PNAME = "explosionDelay";
        private const string RADIUS_PNAME = "radius";
        public override void ApplyCustomProperties(ChunkObject chunkObj) {
            BombMissiles bomb = GetComponent<BombMissiles>();
            string val;
            if (chunkObj.TryGetProperty(EXPLOSION_FORCE_PNAME, out val))
            {
                // Invariant culture makes "1.5" parse as 1.5 whatever the device locale, whereas
                // int.Parse below uses the current culture.
                bomb.ExplosionForce = float.Parse(val, CultureInfo.InvariantCulture);
            }
            if (chunkObj.TryGetProperty(NUMBER_MISSILES_PNAME, out val))
            {
                bomb.NumberMissiles = int.Parse(val);
            }
            if (chunkObj.TryGetProperty(EXPLOSION_DELAY_PNAME, out val))
            {
                bomb.ExplosionDelay = float.Parse(val, CultureInfo.InvariantCulture);
            }
            if (chunkObj.TryGetProperty(RADIUS_PNAME, out val))
            {
                // Sets the trigger radius, which is how close the player must come to start the
                // burst.
                bomb.GetComponent<CircleCollider2D>().radius = float.Parse(val, CultureInfo.InvariantCulture);
            }
        }
    }
}
