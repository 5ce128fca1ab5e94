/*
 * Destroys any object tagged Meteor or Meteor_Particle that enters this object's 2D trigger.
 */
using UnityEngine;

namespace Assets.Scripts.Environment.SpawnEnemies
{
    public class DestroyObstacles : MonoBehaviour
    {

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag.Equals("Meteor") || other.gameObject.tag.Equals("Meteor_Particle"))
                Destroy(other.gameObject);
        }

    }

}
