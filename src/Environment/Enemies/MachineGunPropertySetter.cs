/*
 * Copies optional map chunk properties onto the MachineGun on the same object. A missing key keeps
 * the inspector value, and text that does not parse throws.
 */
using System;
using Assets.Scripts.Environment.Map;
using System.Globalization;

namespace Assets.Scripts.Environment.Enemies {
    public class MachineGunPropertySetter : PropertySetter {

        private const String NUMBER_SEEDS_PNAME = "numberSeeds",
            RADIUS_SEEDS_PNAME = "radiusSeeds",
            ROTATION_SPEED_PNAME = "rotationSpeed",
            FIRE_MISSILE_DELAY_PNAME = "fireMissileDelay",
            FIRE_MISSILE_FORCE_PNAME = "fireMissileForce",
            ROTATION_CLOCKWISE_PNAME = "rotationClockwise";

        public override void ApplyCustomProperties(ChunkObject chunkObj) {
            MachineGun MG = GetComponent<MachineGun>();

            string property;

            // NumberSeeds, RadiusSeeds and RotationClockwise are read only in MachineGun.Start, so
            // they take effect only if they are set before it runs. The other three are read
            // during play.
            if (chunkObj.TryGetProperty(NUMBER_SEEDS_PNAME, out property)) {
                MG.NumberSeeds = int.Parse(property);
            }

            if (chunkObj.TryGetProperty(RADIUS_SEEDS_PNAME, out property)) {
                MG.RadiusSeeds = int.Parse(property);
            }

            if (chunkObj.TryGetProperty(ROTATION_SPEED_PNAME, out property)) {
                // Invariant culture makes "1.5" parse the same way on any system locale.
                MG.RotationSpeed = float.Parse(property, CultureInfo.InvariantCulture);
            }

            if(chunkObj.TryGetProperty(FIRE_MISSILE_DELAY_PNAME, out property))
            {
                MG.LaunchMissileDelay = float.Parse(property, CultureInfo.InvariantCulture);
            }

            if (chunkObj.TryGetProperty(FIRE_MISSILE_FORCE_PNAME, out property))
            {
                MG.LaunchMissileForce = int.Parse(property);
            }

            if(chunkObj.TryGetProperty(ROTATION_CLOCKWISE_PNAME, out property))
            {
                // bool.Parse accepts true or false in any letter case.
                MG.RotationClockwise = bool.Parse(property);
            }
        }
        
    }

    
}
