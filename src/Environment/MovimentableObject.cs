/*
 * Applies 2D physics forces to the attached Rigidbody2D only while IsAcceptingForces is true. Each
 * AddForce overload ends in the two-argument version, which is virtual so subclasses can change
 * how forces are taken.
 */
using UnityEngine;

namespace Assets.Scripts.Environment {
    [RequireComponent(typeof(Rigidbody2D))]
    public class MovimentableObject : MonoBehaviour {

        private bool isAcceptingForces = true;

        public bool IsAcceptingForces {
            get { return isAcceptingForces; }
            set { isAcceptingForces = value; }
        }

        public virtual void AddForce(Vector2 force, bool cancelMoves) {

            if(IsAcceptingForces)
                GetComponent<Rigidbody2D>().AddForce(force);

        }

        public virtual void AddForce(Vector2 force) {
            AddForce(force, false);
        }

        public virtual void AddForce(Vector2 force, string boosterTag) {
            AddForce(force);
        }

    }

}
