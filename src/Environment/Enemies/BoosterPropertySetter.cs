/*
 * Applies the optional boost force and rotation properties from a map chunk object to the sibling
 * Booster.
 */
using Assets.Scripts.Environment.Map;
using System.Globalization;
using UnityEngine;


namespace Assets.Scripts.Environment.Enemies
{
    public class BoosterPropertySetter : PropertySetter
    {
        private const string BOOST_FORCE = "boostForce";
        private const string ROTATION = "rotation";
        
        public override void ApplyCustomProperties(ChunkObject chunkObj)
        {
            Booster booster = this.GetComponent<Booster>();
            string val;
            if (chunkObj.TryGetProperty(BOOST_FORCE, out val))
            {
                booster.BoostForce = float.Parse(val, CultureInfo.InvariantCulture);
            }
            if (chunkObj.TryGetProperty(ROTATION, out val))
            {
                // Goes through the Rotation setter, so the angle is added to the prefab's existing
                // rotation.
                booster.Rotation = float.Parse(val, CultureInfo.InvariantCulture);
            }
        }
    }
}
