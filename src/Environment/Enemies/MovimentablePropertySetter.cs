/*
 * Gives a placed object an initial push from optional x and y velocity properties.
 */
using Assets.Scripts.Environment.Map;
using System.Globalization;
using System;
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies {
    public class MovimentablePropertySetter : PropertySetter {

        private const String VELOCITY_X_PNAME = "x-velocity",
            VELOCITY_Y_PNAME = "y-velocity";

        public override void ApplyCustomProperties(ChunkObject chunkObj) {
            String property;

            // A missing axis counts as 0, so setting only x gives a purely horizontal push.
            Vector2 startVelocity = new Vector2(chunkObj.TryGetProperty(VELOCITY_X_PNAME, out property) ? float.Parse(property, CultureInfo.InvariantCulture) : 0,
                                                  chunkObj.TryGetProperty(VELOCITY_Y_PNAME, out property) ? float.Parse(property, CultureInfo.InvariantCulture) : 0);

            if (startVelocity != Vector2.zero) {
                // The value goes to AddForce in its default force mode, not into velocity. A zero
                // vector skips the call.
                GetComponent<Rigidbody2D>().AddForce(startVelocity);
            }
        }
        
    }
}
