/*
 * Turns 2D directions into z-axis rotations and signed angles, using the z of a cross product to
 * pick the turning side.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public sealed class AngleUtils
    {
        private AngleUtils() { }

        public static Quaternion GetAngleToFace(Vector2 direction)
        {
            float angle = Vector2.Angle(Vector2.up, direction);

            if (Vector3.Cross(Vector2.up, direction).z > 0)
            {
                // Example: direction (-1, 0) gives 90 and a positive z, so 270, and Euler(0, 0,
                // -270) turns up toward the left.
                angle = 360f - angle;
            }

            return Quaternion.Euler(0f, 0f, -angle);
        }

        public static float GetAngle(Vector2 v1, Vector2 v2)
        {
            float angle = Vector2.Angle(v1, v2);

            if(Vector3.Cross(v1, v2).z > 0)
            {
                return -angle;
            }

            return angle;
        }

        public static float AngleTo360(float angle)
        {
            return (angle < 0) ? 360 + angle : angle;
        }
    }
}
