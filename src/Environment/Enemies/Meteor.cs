/*
 * Base meteor behaviour: it picks a random sprite and is returned to the pool on hitting a
 * DarkHole-tagged body. It deactivates on leaving the camera. Subclasses add collision handling
 * through InternalOnCollisionEnter2D.
 */
using UnityEngine;
using Assets.Scripts.Core;

namespace Assets.Scripts.Environment.Enemies
{
    public class Meteor : MovimentableObject
    {

        public Sprite[] sprites;

        void Start()
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            // The int form of Range excludes the maximum, so every index is valid, but sprites
            // must not be empty. Start runs once per component, so a reused meteor keeps its
            // sprite.
            renderer.sprite = sprites[Random.Range(0, sprites.Length)];
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            InternalOnCollisionEnter2D(collision);
        }

        protected virtual void InternalOnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.tag.Equals("DarkHole"))
            {
                GetComponent<IPoolableObject>().Dispose();
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag.Equals("MainCamera"))
            {
                // On leaving the camera the meteor is deactivated, not disposed.
                gameObject.SetActive(false);
            }
        }

    }
}
