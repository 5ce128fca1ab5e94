/*
 * Reads the explode force, countdown and trigger radius from a map chunk object and applies them
 * to the sibling Bomb and its circle collider.
 */
using Assets.Scripts.Environment.Map;
using System.Globalization;
using UnityEngine;


namespace Assets.Scripts.Environment.Enemies
{
    public class BombPropertySetter : PropertySetter
    {

        private const string EXPLODE_FORCE_PNAME = "explodeForce";
        private const string EXPLODE_IN_RADIUS_PNAME = "explodeInRadius";
        private const string TIME_TO_EXPLODE_PNAME = "timeToExplode";

        public override void ApplyCustomProperties(ChunkObject chunkObj)
        {
            Bomb bomb = this.GetComponent<Bomb>();
            bomb.explosionForce = float.Parse(chunkObj.GetProperty(EXPLODE_FORCE_PNAME), CultureInfo.InvariantCulture);
            // Bomb.Start treats a value above zero as countdown mode and disables the collider.
            bomb.timeToExplode = float.Parse(chunkObj.GetProperty(TIME_TO_EXPLODE_PNAME), CultureInfo.InvariantCulture);

            //Atualiza raio da bomba
            this.GetComponent<CircleCollider2D>().radius = float.Parse(chunkObj.GetProperty(EXPLODE_IN_RADIUS_PNAME), CultureInfo.InvariantCulture);
        }
    }
}
