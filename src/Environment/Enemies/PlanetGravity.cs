/*
 * Pulls nearby player-tagged objects toward the planet every physics step. It sets the planet's
 * sprite from the background colour when the planet comes on screen.
 */
using UnityEngine;
using Assets.Scripts.FX;

namespace Assets.Scripts.Environment.Enemies {
    public class PlanetGravity : MonoBehaviour {

        public float gravityForce = 10;
        public Sprite[] planetColors;

        void FixedUpdate() {
            // Scans a fixed 15-unit radius. A player with several colliders in range is pulled
            // once for each of them.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, 15);
            for (int i = 0; i < colliders.Length; i++) {
                if (colliders[i].tag.Equals("MainPlayer")) {
                    Vector2 direction = this.transform.position - colliders[i].transform.position;
                    direction.Normalize();

                    float distance = Vector2.Distance(this.transform.position, colliders[i].transform.position);

                    var movimentable = colliders[i].GetComponent<MovimentableObject>();
                    if (movimentable && movimentable.IsAcceptingForces){
                        // Strength falls off with distance: gravityForce 10 at 5 units gives 2.
                        // Objects not accepting forces are skipped.
                        movimentable.AddForce(direction * this.gravityForce / distance);
                    }
                }
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag.Equals("MainCamera"))
            {
                // The colour value from BackgroundControl is used as an index into planetColors,
                // so the array needs an entry for each value.
                GetComponent<SpriteRenderer>().sprite = planetColors[(int) BackgroundControl.Instance.GetColorOfPos(this.transform.position)];
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag.Equals("MainCamera"))
            {
                // On leaving the camera the planet is deactivated, not destroyed.
                gameObject.SetActive(false);
            }
        }
    }
}
