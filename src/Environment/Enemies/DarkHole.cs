/*
 * On each physics step it pulls every collider within 15 units that has a MovimentableObject
 * toward the hole's centre, with a force of force divided by distance.
 */
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies
{
    public class DarkHole : MonoBehaviour
    {
        public float force = 100;
        void FixedUpdate()
        {
            Collider2D[] allObjects = Physics2D.OverlapCircleAll(transform.position, 15);
            for (int i = 0; i < allObjects.Length; i++)
            {
                Vector2 direction = transform.position - allObjects[i].transform.position;
                direction.Normalize();
                float distance = Vector2.Distance(transform.position, allObjects[i].transform.position);
                MovimentableObject movimentableObject;
                if (movimentableObject = allObjects[i].GetComponent<MovimentableObject>())
                {
                    // The pull weakens with distance: with force 100, an object 5 units away gets
                    // a force of 20, and one 10 units away gets 10.
                    movimentableObject.AddForce(direction * force / distance);
                }
            }
        }
    }
}
